/*
 * Defines the record types of the data tree: every record carries info groups, and device, set and
 * list records also hold children, nesting device, then sets, then lists, then values. Patient,
 * visit and measure differ from the base only by the type flag they pass. Copying runs through
 * CopyTo: each level first calls its base copy, then copies its own children into the target's
 * collection. The target must be of the same class, or the cast throws.
 */
using System.Xml.Serialization;
using UniversalDataV4.InfGroups;
using UniversalDataV4.Values;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.ValuesInfos
{
    /// <summary>
    /// Info value: a record of the tree (patient, visit, measure, device, set, list) with its info groups
    /// </summary>
    public class DataValueInfoHighBase : DataValueHighBase
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object when reading.
        /// </summary>
        public DataValueInfoHighBase() { }

        public DataValueInfoHighBase(EnumDataValueType dataValueType, string name) : base(dataValueType, name) { }

        /// <summary>
        /// Get-only, so XmlSerializer fills the existing collection when reading; it is created
        /// with the object and is never null.
        /// </summary>
        [XmlArray("InfoGroups")]
        public InfoGroupCollection InfoGroups { get; } = new InfoGroupCollection();

        /// <summary>
        /// Exposes the info groups as the generic items; records with Items still return only their
        /// info groups here, not their sets, lists or values.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<DataValueExtBase> ItemsAllBase => InfoGroups;

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            // The cast throws InvalidCastException when target is not a DataValueInfoHighBase.
            InfoGroups.CopyTo(((DataValueInfoHighBase)target).InfoGroups);
        }
    }

    public class DataValueInfoPatient : DataValueInfoHighBase
    {
        public DataValueInfoPatient() : this(string.Empty) { }

        public DataValueInfoPatient(string name) : base(EnumDataValueType.Patient, name) { }
    }

    public class DataValueInfoVisit : DataValueInfoHighBase
    {
        public DataValueInfoVisit() : this(string.Empty) { }

        public DataValueInfoVisit(string name) : base(EnumDataValueType.Visit, name) { }
    }

    public class DataValueInfoMeasure : DataValueInfoHighBase
    {
        public DataValueInfoMeasure() : this(string.Empty) { }

        public DataValueInfoMeasure(string name) : base(EnumDataValueType.Measure, name) { }
    }

    /// <summary>
    /// Record of one task run (device): info groups and the sets of the measured data
    /// </summary>
    public class DataValueInfoDevice : DataValueInfoHighBase
    {
        public DataValueInfoDevice() : this(string.Empty) { }

        public DataValueInfoDevice(string name) : base(EnumDataValueType.RsProgram, name) { }

        [XmlArray("Sets")]
        public DataValueCollection<DataValueInfoSet> Items { get; } = new DataValueCollection<DataValueInfoSet>();

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            // Sets are copied after the info groups, into the target's own Items, which requires
            // target to be a DataValueInfoDevice.
            Items.CopyTo(((DataValueInfoDevice)target).Items);
        }
    }

    /// <summary>
    /// Data set: lists found by name
    /// </summary>
    public class DataValueInfoSet : DataValueInfoHighBase
    {
        public DataValueInfoSet() : this(string.Empty) { }

        public DataValueInfoSet(string name) : base(EnumDataValueType.Set, name) { }

        [XmlArray("Lists")]
        public DataValueCollection<DataValueInfoList> Items { get; } = new DataValueCollection<DataValueInfoList>();

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            // Same order as in the device: info groups first, then the lists.
            Items.CopyTo(((DataValueInfoSet)target).Items);
        }
    }

    /// <summary>
    /// List of values found by name
    /// </summary>
    public class DataValueInfoList : DataValueInfoHighBase
    {
        public DataValueInfoList() : this(string.Empty) { }

        public DataValueInfoList(string name) : base(EnumDataValueType.List, name) { }

        [XmlArray("Values")]
        public DataValueCollection<DataValueExtBase> Items { get; } = new DataValueCollection<DataValueExtBase>();

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            Items.CopyTo(((DataValueInfoList)target).Items);
        }
    }
}
