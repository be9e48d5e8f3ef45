using System.Linq;
using System.Runtime.CompilerServices;
using FrameworkClasses.Utils;
using Module.Tasks.TaskCrossWords;
using Xunit;

namespace Tests.Tasks
{
    // The word grid of TaskCrossWordsMain: a hidden word is found (Help, click check) by the word of its cells.
    public class CrossWordsTests
    {
        class Item : ItemOne { public Item() { Data = (OneItemData)RuntimeHelpers.GetUninitializedObject(typeof(OneItemData)); } }

        [Fact]
        public void FindVisitsEveryCellOfTheWord()
        {
            ItemMatrix<Item> grid = new ItemMatrix<Item>(EnumPieceType.Text, EnuItemStatePossible.Action);
            grid.CreateMatrixWith(4, 2, (item, x, y) => item.Word = y == 1 && x > 0 ? "OKO" : null);

            var cells = grid.Find((item, x, y) => item.Word == "OKO");

            Assert.Equal(3, cells.Count);
            Assert.Equal(new[] { grid.items[1, 1], grid.items[2, 1], grid.items[3, 1] }, cells.ToArray());
            Assert.Equal(4, grid.ItemsX);
            Assert.Equal(2, grid.ItemsY);
        }
    }
}
