using System.Runtime.CompilerServices;
using FrameworkClasses.Utils;
using Module.Tasks.TaskWordsAndMore;
using Xunit;

namespace Tests.Tasks
{
    // The letter grid of TaskWordsAndMoreMain: a click reports its cell to the task and selects nothing;
    // the end of the text clears the asked letter; Help marks every cell of the asked letter (Find visits them all).
    public class WordsAndMoreTests
    {
        class Item : ItemOne { public Item() { Data = (OneItemData)RuntimeHelpers.GetUninitializedObject(typeof(OneItemData)); } }

        [Fact]
        public void ClickReportsTheCellAndEndClearsTheLetter()
        {
            ItemMatrix<Item> letters = new ItemMatrix<Item>(EnumPieceType.Text, EnuItemStatePossible.Action);
            letters.CreateMatrixWith(3, 2, null);
            Item clicked = null;
            letters.onAction += item => { clicked = item; return EnumActionNext.Continue; };

            letters.Click(letters.items[1, 1]);
            Assert.Same(letters.items[1, 1], clicked);
            Assert.Equal(1, letters.SelectedX);
            Assert.Equal(1, letters.SelectedY);
            Assert.Null(letters.SelectedItem);

            letters.SetActiveItem(2, 0);
            letters.SetActiveItem(null);
            Assert.Null(letters.SelectedItem);
            Assert.Equal(EnuItemStateActual.Normal, letters.items[2, 0].Data.StateActual);
        }

        [Fact]
        public void HelpReachesEveryCellOfTheLetter()
        {
            ItemMatrix<Item> letters = new ItemMatrix<Item>(EnumPieceType.Text, EnuItemStatePossible.Action);
            letters.CreateMatrixWith(4, 2, (item, x, y) => item.Data.Ident = y == 1 && x > 0 ? 1 : 0);

            var cells = letters.Find((item, x, y) => item.Data.Ident == 1);

            Assert.Equal(new[] { letters.items[1, 1], letters.items[2, 1], letters.items[3, 1] }, cells.ToArray());
        }
    }
}
