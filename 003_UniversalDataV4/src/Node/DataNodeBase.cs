using System;
using System.Collections.Generic;
using UniversalDataV4.Values;

namespace UniversalDataV4.Node
{
    /// <summary>
    /// One node of the storage tree: root -> patient -> visit -> measure -> device records. The
    /// node type follows from the depth below the root. Children are read from the store on the
    /// first GetChildren; Load reads the full value, Update writes it.
    /// </summary>
    public abstract class DataNodeBase
    {
        /// <summary>
        /// Levels from the root down; User and Level1 are the patient level, Level3 the level of
        /// the device records (the viewer hides visit and measure).
        /// </summary>
        public enum EnumType { Undefined, None, Patient, User = Patient, Level1 = Patient, Visit, Measure, Device, Level3 = Device, Data }
        public enum EnumAddChildType { WithCreateTicks }

        protected List<DataNodeBase> children;

        protected DataNodeBase(DataNodeBase parent)
        {
            Parent = parent;
            Type = parent == null ? EnumType.None : (parent.Type >= EnumType.Data ? EnumType.Data : parent.Type + 1);
        }

        public DataValueExtBase Value { get; set; }
        public EnumType Type { get; }
        public DataNodeBase Parent { get; }

        /// <summary>
        /// Number of values the node holds (steps of a load/save progress).
        /// </summary>
        public int Items { get { return Count(Value); } }

        static int Count(DataValueExtBase value)
        {
            int count = value == null ? 0 : 1;
            if (value is DataValueHighBase high)
            {
                foreach (DataValueExtBase item in high.ItemsAllBase) { count += Count(item); }
            }
            return count;
        }

        public DataNodeBase[] GetChildren()
        {
            if (children == null) { children = ReadChildren(); }
            return children.ToArray();
        }

        public DataNodeBase AddChild(DataValueExtBase value)
        {
            DataNodeBase node = CreateChild(EnumAddChildType.WithCreateTicks);
            node.Value = value;
            node.Update();
            return node;
        }

        public DataNodeBase CreateChild(EnumAddChildType addChildType)
        {
            GetChildren();
            DataNodeBase node = NewChild(addChildType);
            children.Add(node);
            return node;
        }

        public void RemoveChild(DataNodeBase node)
        {
            GetChildren();
            if (children.Remove(node)) { Delete(node); }
        }

        protected abstract List<DataNodeBase> ReadChildren();
        protected abstract DataNodeBase NewChild(EnumAddChildType addChildType);
        protected abstract void Delete(DataNodeBase node);
        public abstract void Load();
        public abstract void Update();
    }
}
