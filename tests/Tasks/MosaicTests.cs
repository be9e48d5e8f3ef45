/*
 * Tests ItemMatrix's end check: TestEnd passes only when every cell passes, with or without a
 * custom comparison.
 */
using System.Runtime.CompilerServices;
using FrameworkClasses.Utils;
using Module.Tasks.TaskMosaic;
using Xunit;

namespace Tests.Tasks
{
    // The end test of TaskMosaicMain: the pattern is done when every cell passes the comparison.
    public class MosaicTests
    {
        class Item : ItemOne { public Item() { Data = (OneItemData)RuntimeHelpers.GetUninitializedObject(typeof(OneItemData)); } }

        [Fact]
        public void EndTestNeedsEveryCell()
        {
            ItemMatrix<Item> task = new ItemMatrix<Item>(EnumPieceType.Rectangle, EnuItemStatePossible.None);
            // A 3×2 grid of six cells: every cell is Ok except (2,1), so five pass.
            task.CreateMatrixWith(3, 2, (item, x, y) => item.Data.Ok = x != 2 || y != 1);

            // With a null comparison the built-in check runs and fails on cell (2,1).
            Assert.False(task.TestEnd(null));
            // The custom comparison also accepts (2,1), so all six cells pass.
            Assert.True(task.TestEnd((item, x, y) => item.Data.Ok == true || (x == 2 && y == 1)));

            task.items[2, 1].Data.Ok = true;
            Assert.True(task.TestEnd(null));
            Assert.Equal(6, task.AllItemsToList().Count);
        }
    }
}
