using System.Collections.Generic;
using UniversalDataV4.Values;

namespace UniversalDataV4.Node
{
    /// <summary>
    /// A value together with the node it is stored in.
    /// </summary>
    public class StorageDataValue
    {
        public DataValueExtBase dataValue;
        public DataNodeBase dataNode;

        public StorageDataValue(DataValueExtBase dataValue, DataNodeBase dataNode)
        {
            this.dataValue = dataValue;
            this.dataNode = dataNode;
        }
    }

    /// <summary>
    /// A found / selected value and the path of its ancestors, nearest first.
    /// </summary>
    public class StorageDataValueInfo
    {
        public StorageDataValue value;
        public List<StorageDataValue> path = new List<StorageDataValue>();

        public StorageDataValueInfo(DataValueExtBase dataValue, DataNodeBase dataNode) : this(new StorageDataValue(dataValue, dataNode)) { }
        public StorageDataValueInfo(StorageDataValue value) { this.value = value; }

        public void AddPath(StorageDataValue storageDataValue) { path.Add(storageDataValue); }

        /// <summary>
        /// The path entry of the given level, or null.
        /// </summary>
        public StorageDataValue GetPathNodeType(DataNodeBase.EnumType nodeType)
        {
            return path.Find(c => c.dataNode != null && c.dataNode.Type == nodeType);
        }

        /// <summary>
        /// Reads the full value of the node.
        /// </summary>
        public void Load()
        {
            value.dataNode.Load();
            value.dataValue = value.dataNode.Value;
        }
    }
}
