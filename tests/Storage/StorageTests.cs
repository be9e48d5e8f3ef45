/*
 * Tests the disk store through its node layer: a patient, visit, measure and device record are
 * written under a temporary folder, then read again through a fresh DataNodeXmlRoot. The checks
 * cover node types, the patient's last name, the series values, removing a record, and removing a
 * part of a record. SaveRecord builds the tree for every test, and Dispose deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using UniversalDataV4;
using UniversalDataV4.Constants;
using UniversalDataV4.InfGroups;
using UniversalDataV4.Measure;
using UniversalDataV4.Node;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalDataV4.ValuesItems;
using UniversalStorageV4;
using UniversalXmlV4.Node;
using Xunit;

namespace Tests.Storage
{
    // StorageMain and SetupGlobal hold WPF types (windows, dialogs, colours) and cannot load here;
    // the store is tested through the node layer the way StorageMain drives it.
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "StorageTests" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit calls Dispose after each test, which removes that test's folder and everything in
        /// it.
        /// </summary>
        public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

        // CreatePatient's chain, then SaveWithProgress: a new child of the Measure node, written by Update
        DataNodeBase SaveRecord(out DataNodeBase measure)
        {
            // The patient carries the Basic group with first and last name; the last name is
            // checked after reading back.
            DataValueInfoPatient patient = new DataValueInfoPatient("Patient");
            InfoGroup basic = patient.InfoGroups.Add(ConstantItems.Patient.InfoGroups.Basic);
            basic.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.NameFirst).Value = "Jan";
            basic.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.NameLast).Value = "Novák";
            // Each AddChild returns the new child, so the chain goes root, patient, visit, measure
            // and keeps the measure node.
            measure = new DataNodeXmlRoot(dir).AddChild(patient).AddChild(new DataValueInfoVisit("Visit")).AddChild(new DataValueInfoMeasure("Measure"));

            MeasureData data = new MeasureData("Fixation");
            data.AddListNames(new[] { "Task" });
            data.Start();
            data.AddSet("Set1");
            data.AddValueToList("Task", new DataValueItemsTimeSpanPoint2DInt32() { Name = "Position" });
            data.AddItemTimeSpanValue("Task", 0, new ItemTimeSpanPoint2DInt32(10, 20, TimeSpan.FromMilliseconds(15)));
            data.AddItemTimeSpanValue("Task", 0, new ItemTimeSpanPoint2DInt32(30, 40, TimeSpan.FromMilliseconds(35)));

            // The new child starts without a value; the device is put into it and written by
            // Update.
            DataNodeBase record = measure.CreateChild(DataNodeBase.EnumAddChildType.WithCreateTicks);
            record.Value = data.Device;
            record.Update();
            return record;
        }

        [Fact]
        public void RecordUnderPatientIsReadBackFromDisk()
        {
            SaveRecord(out _);

            // A new root over the same folder reads from disk, not from the nodes built in memory.
            DataNodeBase root = new DataNodeXmlRoot(dir);
            Assert.Equal(ConstantTypes.EnumDataValueType.User, root.Value.DataType);
            DataNodeBase patient = root.GetChildren().Single();
            Assert.Equal(DataNodeBase.EnumType.Patient, patient.Type);
            Assert.Equal("Novák", Opravy.GetNameLast(((DataValueInfoPatient)patient.Value).InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic)));

            // Index 0 twice: from the patient to its visit, then to the visit's measure.
            DataNodeBase measure = patient.GetChildren()[0].GetChildren()[0];
            Assert.Equal(DataNodeBase.EnumType.Measure, measure.Type);
            DataNodeBase record = measure.GetChildren().Single();
            Assert.Equal(DataNodeBase.EnumType.Device, record.Type);

            // The info is given the record and, through AddPath, the patient node; Load fills it,
            // and GetPathNodeType must return that same patient instance.
            StorageDataValueInfo info = new StorageDataValueInfo(record.Value, record);
            info.AddPath(new StorageDataValue(patient.Value, patient));
            info.Load();
            Assert.Same(patient, info.GetPathNodeType(DataNodeBase.EnumType.Patient).dataNode);
            DataValueInfoDevice device = (DataValueInfoDevice)info.value.dataValue;
            Assert.Equal("Fixation", device.Name);
            // The series is reached as device, first set, list "Task", series "Position".
            DataValueItemsTimeSpanPoint2DInt32 series = device.Items[0].Items.Get<DataValueInfoList>("Task").Items.Get<DataValueItemsTimeSpanPoint2DInt32>("Position");
            Assert.Equal(new[] { 10, 30 }, series.Values.Select(v => v.valueX));
            Assert.Equal(new[] { 20, 40 }, series.Values.Select(v => v.valueY));
            Assert.Equal(TimeSpan.FromMilliseconds(35), series.Values[1].time);
        }

        [Fact]
        public void RemovedRecordIsGoneFromDisk()
        {
            DataNodeBase record = SaveRecord(out DataNodeBase measure);
            // A second device under the same measure, so exactly one child remains after the
            // removal.
            DataNodeBase second = measure.AddChild(new DataValueInfoDevice("Mosaic"));

            // Removing the record is checked both in a fresh read and in the measure's folder.
            measure.RemoveChild(record);

            DataNodeBase measureRead = new DataNodeXmlRoot(dir).GetChildren()[0].GetChildren()[0].GetChildren()[0];
            Assert.Equal("Mosaic", measureRead.GetChildren().Single().Value.Name);
            // Only one subfolder remains in the measure's folder, so the removed record's folder
            // was deleted from disk.
            Assert.Single(Directory.GetDirectories(((DataNodeXml)measure).DirPath));
        }

        // The viewer opens a record: its sets, a set's lists, a list's values; removing a part stores the record
        [Fact]
        public void RecordPartsAreItsChildNodes()
        {
            SaveRecord(out _);
            // Each call reads the record again from disk, so later checks see what was stored, not
            // what is in memory.
            Func<DataNodeBase> readRecord = () => new DataNodeXmlRoot(dir).GetChildren()[0].GetChildren()[0].GetChildren()[0].GetChildren().Single();

            // A record's children are its sets, a set's children are its lists, and a list's
            // children are its value series.
            DataNodeBase set = readRecord().GetChildren().Single();
            Assert.Equal(ConstantTypes.EnumDataValueType.Set, set.Value.DataType);
            Assert.Equal("Set1", set.Value.Name);
            DataNodeBase list = set.GetChildren().Single();
            Assert.Equal("Task", list.Value.Name);
            DataNodeBase value = list.GetChildren().Single();
            Assert.Equal(new[] { 20, 40 }, ((DataValueItemsTimeSpanPoint2DInt32)value.Value).Values.Select(v => v.valueY));
            // A value series is a leaf node and has no children.
            Assert.Empty(value.GetChildren());

            // Removing the series stores the record again, so a fresh read shows the list empty.
            list.RemoveChild(value);
            Assert.Empty(readRecord().GetChildren().Single().GetChildren().Single().GetChildren());
        }
    }
}
