using System.Runtime.CompilerServices;
using FrameworkClasses.Utils;
using Module.Tasks.TaskLittlePictures;
using Xunit;

namespace Tests.Tasks
{
    // TaskLittlePicturesMain holds WPF types: its sample row (ItemMatrix) is used directly.
    public class LittlePicturesTests
    {
        // OneItemData builds WPF graphics data in its constructor, so the tile data comes without it.
        class Item : ItemOne { public Item() { Data = (OneItemData)RuntimeHelpers.GetUninitializedObject(typeof(OneItemData)); } }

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
