/*
 * Turns one stored value into text lines and shows them in a list window, modal or not. Values
 * with items give one line per item, and time-stamped items are formatted as date and time. List
 * values give one line per index through ValueToString, and any other value becomes a single line
 * from ToString.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using UniversalDataV4.Convert;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesItems;

namespace UniversalDataV4.Viewers
{
    /// <summary>
    /// Universal viewer of one value: its items (time series), list entries or its text, one per line.
    /// </summary>
    public static class ViewerDataBase
    {
        /// <summary>
        /// Shows the value; true = shown.
        /// </summary>
        public static bool View(DataValueExtBase value, bool modal)
        {
            List<string> lines = new List<string>();
            // The item-collection check comes first, so a value matching both types is shown as
            // items.
            if (value is DataValueItemsAnyValueBase items)
            {
                foreach (ItemAnyValueBase item in items.ValuesBase)
                {
                    ItemTimeSpanValueBase itemTime = item as ItemTimeSpanValueBase;
                    lines.Add(itemTime != null ? itemTime.ToString(DataConvert.EnumOutType.NotNull, DataConvert.EnumStringFormat.yyyy_mm_dd__hh_mm_ss) : item.ToString());
                }
            }
            else if (value is DataValueListBase list)
            {
                for (int i = 0; i < list.ValueCount; i++)
                {
                    list.ValueToString(i, out string text, DataConvert.EnumStringFormat.yyyy_mm_dd__hh_mm_ss);
                    lines.Add(text);
                }
            }
            else { lines.Add(value.ToString()); }

            Window window = new Window() { Title = value.Name, Width = 500, Height = 600, Content = new ListBox() { ItemsSource = lines } };
            if (modal) { window.ShowDialog(); }
            else { window.Show(); }
            // Returns true on every path once the window has been shown.
            return true;
        }
    }
}
