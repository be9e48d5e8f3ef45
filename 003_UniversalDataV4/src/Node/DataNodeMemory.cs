using System;
using System.Collections.Generic;
using System.Linq;
using UniversalDataV4.Node;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;

namespace UniversalDataV4.NodeMemory
{
    /// <summary>
    /// A node held in memory only: a value not yet stored, or a part (set, list, value) of a stored
    /// record. Its children are the parts of its value; loading does nothing, updating and removing
    /// a part update the node above it, up to the stored record.
    /// </summary>
    public class DataNodeMemory : DataNodeBase
    {
        public DataNodeMemory(DataValueExtBase value) : this(null, value) { }
        DataNodeMemory(DataNodeBase parent, DataValueExtBase value) : base(parent) { Value = value; }

        /// <summary>
        /// The parts of a record, set or list value as child nodes of the parent: a record's sets, a
        /// set's lists, a list's values; none for any other value.
        /// </summary>
        public static List<DataNodeBase> PartsOf(DataNodeBase parent)
        {
            IEnumerable<DataValueExtBase> parts = parent.Value is DataValueInfoDevice device ? device.Items
                : parent.Value is DataValueInfoSet set ? set.Items
                : parent.Value is DataValueInfoList list ? list.Items : Enumerable.Empty<DataValueExtBase>();
            return parts.Select(part => (DataNodeBase)new DataNodeMemory(parent, part)).ToList();
        }

        /// <summary>
        /// Removes the part's value from the parent's value and updates the parent.
        /// </summary>
        public static void RemovePart(DataNodeBase parent, DataNodeBase part)
        {
            (parent.Value as DataValueInfoDevice)?.Items.Remove(part.Value as DataValueInfoSet);
            (parent.Value as DataValueInfoSet)?.Items.Remove(part.Value as DataValueInfoList);
            (parent.Value as DataValueInfoList)?.Items.Remove(part.Value);
            parent.Update();
        }

        protected override List<DataNodeBase> ReadChildren() { return PartsOf(this); }
        protected override DataNodeBase NewChild(EnumAddChildType addChildType) { return new DataNodeMemory(this, null); }
        protected override void Delete(DataNodeBase node) { RemovePart(this, node); }
        public override void Load() { }
        public override void Update() { Parent?.Update(); }
    }
}
