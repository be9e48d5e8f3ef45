using System;
using System.IO;
using System.Runtime.CompilerServices;
using FrameworkClasses.Utils;
using Module.Tasks.TaskLittlePictures;
using XUtils.DirsAndFiles;
using XUtils.Setup;
using Xunit;

namespace Tests.Tasks
{
    // TaskLittlePicturesMain holds WPF types: its setup and its sample row (ItemMatrix) are used directly.
    public class LittlePicturesTests
    {
        // OneItemData builds WPF graphics data in its constructor, so the tile data comes without it.
        class Item : ItemOne { public Item() { Data = (OneItemData)RuntimeHelpers.GetUninitializedObject(typeof(OneItemData)); } }

        [Fact]
        public void SetupXmlIsReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "LittlePicturesTests" + Guid.NewGuid().ToString("N"));
            try
            {
                SetupWrapper<TaskLittlePicturesSetup> saved = new SetupWrapper<TaskLittlePicturesSetup>(false) { FilePath = dir, FileName = "SetupTaskBase", LocationType = SpecialDirs.EnumLocationType.InPath };
                saved.LoadOrCreate();
                Assert.Equal(100, saved.Items.helpLevel);
                saved.Items.helpLevel = 140;
                saved.Items.sound = true;
                saved.Save();
                Assert.Contains("<HelpLevel>140</HelpLevel>", File.ReadAllText(saved.FullFileName));

                SetupWrapper<TaskLittlePicturesSetup> loaded = new SetupWrapper<TaskLittlePicturesSetup>(false) { FilePath = dir, FileName = "SetupTaskBase", LocationType = SpecialDirs.EnumLocationType.InPath };
                loaded.LoadOrCreate();
                Assert.Equal(140, loaded.Items.helpLevel);
                Assert.True(loaded.Items.sound);
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SampleIsSelectedOnlyWhenTheActionContinues()
        {
            ItemMatrix<Item> samples = new ItemMatrix<Item>(EnumPieceType.Image, EnuItemStatePossible.Select);
            samples.CreateMatrixWith(3, 1, null);
            EnumActionNext answer = EnumActionNext.Abort;
            samples.onAction += item => answer;

            samples.Click(samples.items[1, 0]);
            Assert.Null(samples.SelectedItem);

            answer = EnumActionNext.Continue;
            samples.Click(samples.items[2, 0]);
            Assert.Same(samples.items[2, 0], samples.SelectedItem);

            samples.CreateMatrixWith(3, 1, null);
            Assert.Null(samples.SelectedItem);
        }
    }
}
