/*
 * Round-trips TaskPuzzleSetup through SetupWrapper in a fresh temporary directory. LoadOrCreate on
 * a missing file yields the defaults, and Save writes the changed fields. A second wrapper on the
 * same path then reads them back from the XML.
 */
using System;
using System.IO;
using Module.Tasks.TaskPuzzle;
using XUtils.Setup;
using Xunit;

namespace Tests.Tasks
{
  public class PuzzleTests
  {
    [Fact]
    public void SetupDefaultsWhenMissingAndReadsBackItsXml()
    {
      // The GUID suffix keeps runs apart, so the first load never finds a file left by an earlier
      // run.
      string dir = Path.Combine(Path.GetTempPath(), "PuzzleSetup" + Guid.NewGuid().ToString("N"));
      SetupWrapper<TaskPuzzleSetup> setup = new SetupWrapper<TaskPuzzleSetup>(false) { FilePath = dir, FileName = "SetupTaskBase" };
      setup.LoadOrCreate();
      Assert.Equal(TaskPuzzleSetup.EnumEffect.RotateShift, setup.Items.effect);
      Assert.Equal(TaskPuzzleSetup.EnumDropToler.OneFromFive, setup.Items.dropToler);

      setup.Items.effect = TaskPuzzleSetup.EnumEffect.None;
      setup.Items.dropToler = TaskPuzzleSetup.EnumDropToler.OneFromTwo;
      setup.Items.helpMainType = TaskPuzzleSetup.EnumHelpTypeBasic.FrameOnlyCorners;
      setup.Items.HelpLineToTarget = true;
      setup.Save();

      SetupWrapper<TaskPuzzleSetup> read = new SetupWrapper<TaskPuzzleSetup>(false) { FilePath = dir, FileName = "SetupTaskBase" };
      read.LoadOrCreate();
      // The raw file text is checked too, so the effect must be stored as an Effect element and
      // not only restored in memory.
      Assert.Contains("<Effect>None</Effect>", File.ReadAllText(read.FullFileName));
      Assert.Equal(TaskPuzzleSetup.EnumEffect.None, read.Items.effect);
      Assert.Equal(TaskPuzzleSetup.EnumDropToler.OneFromTwo, read.Items.dropToler);
      Assert.Equal(TaskPuzzleSetup.EnumHelpTypeBasic.FrameOnlyCorners, read.Items.helpMainType);
      Assert.True(read.Items.HelpLineToTarget);
      // HelpPointInTarget is never set, so it is expected to read back false.
      Assert.False(read.Items.HelpPointInTarget);
      Directory.Delete(dir, true);
    }
  }
}
