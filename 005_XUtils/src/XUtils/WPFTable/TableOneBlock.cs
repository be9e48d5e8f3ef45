/*
 * Holds one table cell's text, flags and visuals.
 */
using System.Windows.Controls;

namespace XUtils.WPFTable
{
  public class TableOneBlock
  {
    public Border border;
    public TextBlock textBlock;

    private string text = string.Empty;

    public WPFTableMain.EnumTextsFlags TextFlags { get; set; }


    public string Text
    {
      get { return text; }
      set
      {
        text = value;
        // Before CreateVisibleTable creates the TextBlock, only the field is stored; the text
        // reaches the screen when the visual is built.
        if (textBlock != null)
        {
          textBlock.Text = text;
        }
      }
    }
  }
}
