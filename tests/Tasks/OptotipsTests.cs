/*
 * Checks that SetActiveItem on a one-row ItemMatrix moves the selection by column and returns the
 * previous cell to Normal. It also checks that, with state-possibility None, a click on another
 * cell leaves the selection where it was.
 */
using System.Runtime.CompilerServices;
using FrameworkClasses.Utils;
using Module.Tasks.TaskOptotips;
using Xunit;

namespace Tests.Tasks
{
    // The target row of TaskOptotipsMain: idents are column + 1 and the target is set by column.
    public class OptotipsTests
    {
        /// <summary>
        /// GetUninitializedObject gives each item a Data object without running OneItemData's
        /// constructor, so the matrix cells need no further setup.
        /// </summary>
        class Item : ItemOne { public Item() { Data = (OneItemData)RuntimeHelpers.GetUninitializedObject(typeof(OneItemData)); } }

        [Fact]
        public void ActiveItemMovesAlongTheFilledRow()
        {
            ItemMatrix<Item> targets = new ItemMatrix<Item>(EnumPieceType.Image, EnuItemStatePossible.None);
            targets.CreateMatrixWith(4, 1, (item, x, y) => { item.Data.Ident = x + 1; });

            targets.SetActiveItem(3 - 1, 0);
            Assert.Equal(3, targets.SelectedItem.Data.Ident);
            Assert.Equal(2, targets.SelectedX);

            targets.SetActiveItem(0, 0);
            Assert.Equal(1, targets.SelectedItem.Data.Ident);
            Assert.Equal(EnuItemStateActual.Normal, targets.items[2, 0].Data.StateActual);
            Assert.Equal(EnuItemStateActual.Selected, targets.items[0, 0].Data.StateActual);

            targets.Click(targets.items[1, 0]);
            Assert.Same(targets.items[0, 0], targets.SelectedItem);
        }
    }
}
