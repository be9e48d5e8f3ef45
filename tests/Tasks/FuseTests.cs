using System;
using System.IO;
using Module.Tasks.TaskFuse;
using XUtils.DirsAndFiles;
using XUtils.Setup;
using Xunit;

namespace Tests.Tasks
{
    // TaskFuseMain holds WPF types; its setup is read back the way TaskClassBase keeps it (SetupWrapper).
    public class FuseTests
    {
        [Fact]
        public void SetupXmlIsReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "FuseTests" + Guid.NewGuid().ToString("N"));
            try
            {
                SetupWrapper<TaskFuseSetup> saved = new SetupWrapper<TaskFuseSetup>(false) { FilePath = dir, FileName = "SetupTaskBase", LocationType = SpecialDirs.EnumLocationType.InPath };
                saved.Items.taskType = TaskFuseMain.EnumTaskType.AutoFromUser;
                saved.Items.ImageSizeCm = 6.5;
                saved.Items.PenSizeCm = 0.25;
                saved.Items.ImageShiftY = 2;
                saved.Save();
                Assert.Contains("<TaskType>AutoFromUser</TaskType>", File.ReadAllText(saved.FullFileName));

                SetupWrapper<TaskFuseSetup> loaded = new SetupWrapper<TaskFuseSetup>(false) { FilePath = dir, FileName = "SetupTaskBase", LocationType = SpecialDirs.EnumLocationType.InPath };
                loaded.LoadOrCreate();
                Assert.Equal(TaskFuseMain.EnumTaskType.AutoFromUser, loaded.Items.taskType);
                Assert.Equal(6.5, loaded.Items.ImageSizeCm);
                Assert.Equal(0.25, loaded.Items.PenSizeCm);
                Assert.Equal(2, loaded.Items.ImageShiftY);
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
