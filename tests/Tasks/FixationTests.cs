using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FileServer;
using Module.Tasks.TaskFixation;
using UniversalDataV4.Measure;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalDataV4.ValuesItems;
using XUtils.DirsAndFiles;
using XUtils.FileStorage;
using XUtils.Setup;
using XUtils.Xml;
using Xunit;

namespace Tests.Tasks
{
    // TaskFixationMain holds WPF types: its setup is read back the way TaskClassBase keeps it (SetupWrapper),
    // and its result is built with the calls of TaskOnStart/TaskOnNext and sent the way MeasureSendData does.
    public class FixationTests
    {
        [Fact]
        public void SetupXmlIsReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "FixationTests" + Guid.NewGuid().ToString("N"));
            try
            {
                SetupWrapper<TaskFixationSetup> saved = new SetupWrapper<TaskFixationSetup>(false) { FilePath = dir, FileName = "SetupTaskBase", LocationType = SpecialDirs.EnumLocationType.InPath };
                saved.LoadOrCreate();
                Assert.Equal(10, saved.Items.Points);
                saved.Items.Points = 7;
                saved.Items.CrossJumpYes = false;
                saved.Items.crossJumpMax = 60;
                saved.Save();
                Assert.Contains("<Points>7</Points>", File.ReadAllText(saved.FullFileName));

                SetupWrapper<TaskFixationSetup> loaded = new SetupWrapper<TaskFixationSetup>(false) { FilePath = dir, FileName = "SetupTaskBase", LocationType = SpecialDirs.EnumLocationType.InPath };
                loaded.LoadOrCreate();
                Assert.Equal(7, loaded.Items.Points);
                Assert.False(loaded.Items.CrossJumpYes);
                Assert.Equal(50, loaded.Items.crossJumpMin);
                Assert.Equal(60, loaded.Items.crossJumpMax);
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public async Task ResultReachesFileServerAsXml()
        {
            MeasureData data = new MeasureData("Fixation");
            data.AddListNames(new[] { "CrossAngle", "User" });
            data.Count = 1;
            data.Start();
            data.AddSet("1");
            data.AddValueToList("CrossAngle", new DataValueItemsTimeSpanPrimitiveInt32("Angle") { Name = "Angle" });
            data.AddValueToList("User", new DataValueItemsTimeSpanPoint2DInt32() { Name = "User" });
            data.AddItemTimeSpanValue("CrossAngle", 0, new ItemTimeSpanPrimitiveInt32(36, TimeSpan.FromSeconds(1)));
            data.AddItemTimeSpanValue("User", 0, new ItemTimeSpanPoint2DInt32(20, -5, TimeSpan.FromSeconds(1)));
            string xml = XmlSerialization.ClassToXmlString<DataValueInfoDevice>(data.Device, XmlSerialization.EnumParams.OmitXmlDescription);

            string folder = Path.Combine(Path.GetTempPath(), "FixationServer" + Guid.NewGuid().ToString("N"));
            int port = 20000 + new Random().Next(20000);
            FileServerStub server = new FileServerStub(port, folder, "pswd");
            server.Start();
            try
            {
                FileStorageServer storage = new FileStorageServer("http://127.0.0.1:" + port, "Projekty/00Users", "ServerFilesUtilsV5.php") { Pswd = "pswd" };
                await storage.StoreFileAsText("CZ/Domov/0000/000000/DataTasks", "0000000000 Zrak Fixation.xml", xml);
                DataValueInfoDevice back = XmlSerialization.XmlStringToClass<DataValueInfoDevice>(await storage.LoadFileAsText("CZ/Domov/0000/000000/DataTasks", "0000000000 Zrak Fixation.xml"));
                DataValueItemsTimeSpanPoint2DInt32 user = (DataValueItemsTimeSpanPoint2DInt32)back.Items[0].Items.Get<DataValueInfoList>("User").Items[0];
                Assert.Equal(new[] { 20, -5 }, new[] { user.Values.Single().valueX, user.Values.Single().valueY });
            }
            finally
            {
                server.Stop();
                Directory.Delete(folder, true);
            }
        }
    }
}
