/*
 * Graphs a device's three-axis accelerometer, gyroscope and magnetometer series offline, and
 * declares the XML-serialized settings classes. Show reads the first set of the device and turns
 * each series in lists named "AGM" into three graph items through Point3D. Point3D takes colors
 * from a counter that Show shares with it. Show tracks the longest series length, creates the
 * items, sets up the offline graph with that length, lets the dispatcher catch up and then loads
 * the data. The setup classes hold only fields and properties with defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using XUtils.Graph.VersionV2;
using XUtils.Setup;

namespace UniversalStorageV4 {
    public class GraphData {

        /// <summary>
        /// Expects a DataValueInfoDevice, and any other subtype makes the cast throw. Only the set
        /// at Items[0] is read, so series in later sets are not graphed.
        /// </summary>
        public static void Show(DataValueExtBase dataValueExtBase) {
            UniversalDataV4.ValuesInfos.DataValueInfoDevice dataValueInfoDevice = (UniversalDataV4.ValuesInfos.DataValueInfoDevice)dataValueExtBase;
            UniversalDataV4.ValuesInfos.DataValueInfoSet dataValueInfoSetMain = dataValueInfoDevice.Items[0];
            List<GraphSimpleItem> items = new List<GraphSimpleItem>();

            // colorNum is passed by ref so each Point3D call continues the color sequence.
            // imageCount ends as the longest ValueCount among the graphed series and becomes the
            // graph's sample count.
            int colorNum = 0;
            int imageCount = 0;
            foreach (UniversalDataV4.ValuesInfos.DataValueInfoList dataValueInfoList in dataValueInfoSetMain.Items.All) {
                if (dataValueInfoList.Name == "AGM") {
                    UniversalDataV4.ValuesItems.DataValueItemsNumberPoint3DDouble accel = dataValueInfoList.Items.Get<UniversalDataV4.ValuesItems.DataValueItemsNumberPoint3DDouble>("Accel");
                    UniversalDataV4.ValuesItems.DataValueItemsNumberPoint3DDouble gyro = dataValueInfoList.Items.Get<UniversalDataV4.ValuesItems.DataValueItemsNumberPoint3DDouble>("Gyro");
                    UniversalDataV4.ValuesItems.DataValueItemsNumberPoint3DDouble mag = dataValueInfoList.Items.Get<UniversalDataV4.ValuesItems.DataValueItemsNumberPoint3DDouble>("Mag");

                    // Missing or empty series add no items and use no colors. Because ValueCount
                    // is positive here, the imageCount test takes the maximum: with Accel at 500
                    // samples and Gyro at 800, imageCount ends at 800.
                    if (accel != null && accel.ValueCount > 0) {
                        // Accel gets a fixed axis range of -15 to 15, and Gyro and Mag below get
                        // -200 to 200.
                        items.AddRange(Point3D(accel, "Accel", ref colorNum, -15, 15));
                        if (imageCount == 0 || imageCount < accel.ValueCount) {
                            imageCount = accel.ValueCount;
                        }
                    }
                    if (gyro != null && gyro.ValueCount > 0) {
                        items.AddRange(Point3D(gyro, "Gyro", ref colorNum, -200, 200));
                        if (imageCount == 0 || imageCount < gyro.ValueCount) {
                            imageCount = gyro.ValueCount;
                        }
                    }
                    if (mag != null && mag.ValueCount > 0) {
                        items.AddRange(Point3D(mag, "Mag", ref colorNum, -200, 200));
                        if (imageCount == 0 || imageCount < mag.ValueCount) {
                            imageCount = mag.ValueCount;
                        }
                    }
                }
            }
            // Items must exist before GraphOffLineInit sizes the graph. GraphOffLineData runs last
            // and pulls the values through each item's FetchValueExt.
            GraphSimpleUtils.GraphCreateItems(items.ToArray());
            GraphSimpleUtils.GraphOffLineInit(null, dataValueInfoDevice.Name, imageCount);
            // Each synchronous Invoke of an empty delegate at Background priority returns only
            // after the dispatcher has handled queued work of higher priority, such as layout and
            // rendering. This lets the newly set up graph be processed before data is loaded. It
            // needs a running WPF Application.
            for (int i = 0; i < 100; i++) {
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
            }
            GraphSimpleUtils.GraphOffLineData();
        }

        /// <summary>
        /// Builds X, Y and Z items, named like "Gyro.X", and advances colorNum by three. For Accel
        /// then Gyro, Accel gets colors 0 to 2 and Gyro gets 3 to 5.
        /// </summary>
        static GraphSimpleItem[] Point3D(UniversalDataV4.ValuesItems.DataValueItemsNumberPoint3DDouble accel, string itemName, ref int colorNum, double rangeMin, double rangeMax) {
            GraphSimpleItem[] items = new GraphSimpleItem[]
            {
                new GraphSimpleItem () { Name = itemName + ".X", PenColor = GraphSimpleUtils.GetColor(colorNum++), ValueMin = rangeMin, ValueMax = rangeMax },
                new GraphSimpleItem () { Name = itemName + ".Y", PenColor = GraphSimpleUtils.GetColor(colorNum++), ValueMin = rangeMin, ValueMax = rangeMax },
                new GraphSimpleItem () { Name = itemName + ".Z", PenColor = GraphSimpleUtils.GetColor(colorNum++), ValueMin = rangeMin, ValueMax = rangeMax }
            };
            // Each delegate captures the series and reads sample i on demand. An index at or past
            // ValueCount yields 0 instead of throwing, so a series shorter than imageCount is
            // padded with zeros.
            items[0].FetchValueExt += delegate (int i) { return accel == null || accel.ValueCount <= i ? 0 : accel.Values[i].valueX; };
            items[1].FetchValueExt += delegate (int i) { return accel == null || accel.ValueCount <= i ? 0 : accel.Values[i].valueY; };
            items[2].FetchValueExt += delegate (int i) { return accel == null || accel.ValueCount <= i ? 0 : accel.Values[i].valueZ; };
            return items;
        }
    }

    /// <summary>
    /// Global settings read and written with XmlSerializer. The serializer builds the object
    /// through its parameterless constructor before filling in the elements it finds, so any
    /// element missing from a file keeps its initializer default. Public fields and public
    /// properties are both serialized.
    /// </summary>
    public class SetupGlobal {

        [XmlElement("NamesSelectionYes")]
        public bool NamesSelectionYes { get; set; }
        [XmlElement("NamesSelectionAll")]
        public bool NamesSelectionAll { get; set; }
        [XmlElement("NamesSelectionButChars")]
        public int NamesSelectionButChars = 2;

        [XmlElement("VisitAndMeasureHide")]
        public bool VisitAndMeasureHide = false;

        [XmlArray("TaskNames")]
        [XmlArrayItem("TaskName", typeof(string))]
        public List<string> taskNames = new List<string>();

        [XmlElement("XmlDatabaseDir")]
        public string xmlDatabaseDir = string.Empty;
        [XmlElement("XmlDefaultSubDir")]
        public bool xmlDefaultSubDir = true;

        [XmlElement("XmlDatabaseRootNode")]
        public UniversalDataV4.Node.DataNodeBase.EnumType xmlDatabaseRootNode = UniversalDataV4.Node.DataNodeBase.EnumType.Level1;
        [XmlElement("DatabaseBackUpDir")]
        public string databaseBackUpDir = string.Empty;

        [XmlElement("StorageVersion")]
        public Constants.EnumStorageVersion version = Constants.EnumStorageVersion.Version4;
        [XmlElement("FontSize")]
        public double SelectFontSize = 20;
        [XmlElement("SelectBackColor")]
        public SetupColor SelectBackColor { get; set; } = new SetupColor() { Color = Colors.Blue };
        [XmlElement("SelectTextColor")]
        public SetupColor SelectTextColor { get; set; } = new SetupColor() { Color = Colors.Black };
    }

    /// <summary>
    /// XmlSerializer stores these enums by member name, not by number. Renaming a member breaks
    /// loading of files that hold the old name.
    /// </summary>
    public class SetupExport {

        [XmlElement("MainTarget")]
        public EnumMainTarget mainTarget;
        public enum EnumMainTarget {
            Excel = 0,
            Images = 1
        }
        [XmlElement("NumberOfFiles")]
        public EnumNumberOfFiles numberOfFiles;
        public enum EnumNumberOfFiles {
            DataSetToOneFile = 0,
            DataSetToManyFile = 1
        }
        [XmlElement("TimeFormat")]
        public EnumTimeFormat timeFormat;
        public enum EnumTimeFormat {
            String = 0,
            IntMillis = 1,
            FloatSeconds = 2
        }

        /// <summary>
        /// The other enum fields default to their zero member, but this one defaults to FromZero.
        /// </summary>
        [XmlElement("TimeToOutput")]
        public EnumTimeToOutput timeToOutput = EnumTimeToOutput.FromZero;
        public enum EnumTimeToOutput {
            NoTime = 0,
            ExistTime = 1,
            FromZero = 2,
        }
        [XmlElement("ImageType")]
        public EnumImageTypes imageType;
        public enum EnumImageTypes {
            Png = 0,
            Bmp = 1,
            Jpg = 2,
            Gif = 3,
        };

        [XmlElement("ImageSizeTimes")]
        public int imageSizeTimes = 1;

        [XmlElement("LastExportDir")]
        public string lastExportDir = string.Empty;
        [XmlElement("LastImportDir")]
        public string lastImportDir = string.Empty;
    }

    public class SetupLastUsedProfile {
        [XmlElement("AskForNameOfProfile")]
        public bool askForNameOfProfile = true;

        [XmlElement("LastUsedNameOfProfile")]
        public string lastUsedNameOfProfile = string.Empty;
    }
}
