/*
 * Declares the contract for a data store that saves, updates and loads DataValueExtBase values in
 * a directory, either singly, by file name, by number or as arrays, and writes them as XML. A
 * progress event is declared alongside the Item, StepItems and StopRequest properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalDataV4.Values;

namespace UniversalDataV4.DataStore {
    public interface IDataStoreBase {
        event DelegateEventProgress OnEventProgress;
        int StepItems { get; set; }
        int Item { get; set; }
        /// <summary>
        /// The request get and set from and to the Data store.
        /// </summary>
        bool StopRequest { get; set; }
        int Items(string path);
        void Save(string directory, DataValueExtBase dataValueBase);
        /// <summary>
        /// The UInt16 number pairs with the Load overload that takes a number.
        /// </summary>
        void Save(string directory, DataValueExtBase dataValueBase, UInt16 number);
        void Save(string directory, DataValueExtBase[] dataValueBases);
        void Update(string directory, string fileName, DataValueExtBase dataValueBase);
        void Update(string directory, DataValueExtBase[] dataValueBases);
        DataValueExtBase Load(string directory, bool all);
        DataValueExtBase Load(string directory, string fileName, bool all);
        DataValueExtBase Load(string directory, UInt16 number, bool all);
        List<DataValueExtBase> LoadMany(string directory, bool all);
        void ValuesToXml(string directory, string subDir, DataValueExtBase[] eataValueExtBases);
        /// <summary>
        /// Unlike ValuesToXml, this returns its result as a string.
        /// </summary>
        string ValueToXml(string directory, ushort item, DataValueExtBase dataValueBase, bool onlyThis);
    }
}
