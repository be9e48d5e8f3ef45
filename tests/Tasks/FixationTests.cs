using System;
using System.IO;
using Module.Tasks.TaskFixation;
using XUtils.DirsAndFiles;
using XUtils.Setup;
using Xunit;

namespace Tests.Tasks
{
    // TaskFixationMain holds WPF types: its setup is read back the way TaskClassBase keeps it (SetupWrapper).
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
    }
}
