using System;
using System.Collections.Generic;
using UniversalDataV4.Node;
using UniversalDataV4.Values;

namespace UniversalDataV4.NodeMemory
{
    /// <summary>
    /// A node held in memory only (a value not yet stored); loading and updating do nothing.
    /// </summary>
    public class DataNodeMemory : DataNodeBase
    {
        public DataNodeMemory(DataValueExtBase value) : this(null, value) { }
        DataNodeMemory(DataNodeBase parent, DataValueExtBase value) : base(parent) { Value = value; }

        protected override List<DataNodeBase> ReadChildren() { return new List<DataNodeBase>(); }
        protected override DataNodeBase NewChild(EnumAddChildType addChildType) { return new DataNodeMemory(this, null); }
        protected override void Delete(DataNodeBase node) { }
        public override void Load() { }
        public override void Update() { }
    }
}
