/*
 * Extends the base matrix item with a Word property that names the placed word a cell's letter
 * belongs to.
 */
using System.Windows;

using XUtils.Graphics;

using FrameworkClasses.Utils;

namespace Module.Tasks.TaskCrossWords
{
  public class ItemOne : ItemOneBase
  {
    public string Word { get; set; }

    // Konstruktor
    public ItemOne() : base()
    {
    }
  }
}
