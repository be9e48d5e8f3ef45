using System;
using System.Collections.Generic;
using System.Linq;
using UniversalDataV4.Constants;
using UniversalDataV4.InfGroups;
using UniversalDataV4.PersonalInfo;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalDataV4.ValuesItems;

namespace UniversalDataV4.Measure
{
    /// <summary>
    /// Data of a task run: a device record named after the task, with one set per run part and in each set the
    /// lists named by <see cref="AddListNames"/>
    /// </summary>
    public class MeasureData
    {
        readonly string name;
        readonly List<string> listNames = new List<string>();
        InfoGroup userGroup;

        public DataValueInfoDevice Device;
        public DateTime TimeStart;
        public SupVisionInfo supVision;

        public MeasureData(string name)
        {
            this.name = name;
            Reset();
        }

        /// <summary>
        /// Number of sets the run is to have
        /// </summary>
        public int Count { get; set; }

        public void AddListNames(string[] names) => listNames.AddRange(names.Except(listNames));

        /// <summary>
        /// Empty device record (with the user group taken from the patient)
        /// </summary>
        public void Reset()
        {
            Device = new DataValueInfoDevice(name);
            if (userGroup != null) Device.InfoGroups.Add(userGroup);
        }

        /// <summary>
        /// New measurement: empty record, start time now
        /// </summary>
        public void Start()
        {
            Reset();
            Device.DateTime = TimeStart = DateTime.Now;
        }

        /// <summary>
        /// New set holding the named lists
        /// </summary>
        public void AddSet(string name)
        {
            DataValueInfoSet set = new DataValueInfoSet(name);
            foreach (string listName in listNames) set.Items.Add(new DataValueInfoList(listName));
            Device.Items.Add(set);
        }

        /// <summary>
        /// List of the name in the last set, null when there is none
        /// </summary>
        public DataValueInfoList GetList(string list) => Device.Items.Count == 0 ? null : Device.Items[Device.Items.Count - 1].Items.Get<DataValueInfoList>(list);

        public void AddValueToList(string list, DataValueExtBase value) => GetList(list).Items.Add(value);

        /// <summary>
        /// Adds the item to the first item collection of the list in the set of the index
        /// </summary>
        public void AddItemTimeSpanValue(string list, int setIndex, ItemTimeSpanValueBase item)
        {
            Device.Items[setIndex].Items.Get<DataValueInfoList>(list).Items.OfType<DataValueItemsAnyValueBase>().First().AddValue(item);
        }

        /// <summary>
        /// The basic info group of the patient goes into the record as the user's
        /// </summary>
        public void UserFromPatient(DataValueInfoPatient patient)
        {
            InfoGroup basic = patient.InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
            if (basic == null) return;
            if (userGroup != null) Device.InfoGroups.Remove(userGroup);
            userGroup = (InfoGroup)basic.Clone();
            Device.InfoGroups.Add(userGroup);
        }
    }
}
