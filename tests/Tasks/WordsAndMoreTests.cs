using System.Runtime.CompilerServices;
using FrameworkClasses.Utils;
using Module.Tasks.TaskWordsAndMore;
using Xunit;

namespace Tests.Tasks
{
    // The letter grid of TaskWordsAndMoreMain: a click reports its cell to the task and selects nothing;
    // the end of the text clears the asked letter.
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
    }
}
