using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalDataV4.Values;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.InfGroups
{
    /// <summary>
    /// Named group of info values
    /// </summary>
    public class InfoGroup : DataValueHighBase
    {
        public InfoGroup() : this(string.Empty) { }

        public InfoGroup(string name) : base(EnumDataValueType.InfGrp, name) { }

        [XmlArray("Items")]
        public DataValueCollection<DataValueExtBase> Items { get; } = new DataValueCollection<DataValueExtBase>();

        public override IEnumerable<DataValueExtBase> ItemsAllBase => Items;

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            Items.CopyTo(((InfoGroup)target).Items);
        }
    }

    /// <summary>
    /// Info groups of an info value, found by name
    /// </summary>
    public class InfoGroupCollection : DataValueCollection<InfoGroup>
    {
        public InfoGroup Add(string name) => Add<InfoGroup>(name);

        public InfoGroup Get(string name) => Get<InfoGroup>(name);

        public InfoGroup GetOrCreate(string name) => GetOrCreate<InfoGroup>(name);

        /// <summary>
        /// Item of the group, null when the group or the item is missing
        /// </summary>
        public T GetGroupAndItem<T>(string group, string item) where T : DataValueExtBase => Get(group)?.Items.Get<T>(item);

        public IEnumerable<InfoGroup> GetAll() => this;
    }
}
