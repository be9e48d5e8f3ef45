/*
 * Flattens the given info groups into one row per item (group name, item name, item text) and
 * shows them in a modal data grid. The title adds the readable name of the data value type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UniversalDataV4.Constants;
using UniversalDataV4.InfGroups;
using static UniversalDataV4.Constants.ConstantTypes;

namespace ViewersDatabase.InfoGroups
{
    /// <summary>
    /// Window listing the items of info groups (group, item, value).
    /// </summary>
    public static class ViewerInfoGroups
    {
        public enum EnParams { ReadOnly }

        public static void Show(EnumDataValueType dataValueType, string title, EnParams prms, IEnumerable<InfoGroup> infoGroups)
        {
            var rows = infoGroups.SelectMany(g => g.Items.Select(i => new { Skupina = g.Name, Polozka = i.Name, Hodnota = i.ToString() })).ToList();
            DataGrid grid = new DataGrid() { ItemsSource = rows, IsReadOnly = prms == EnParams.ReadOnly, CanUserAddRows = false };
            new Window() { Title = title + " (" + ConstantLanguage.ItemToStringMain(dataValueType, null, null, true) + ")", Width = 600, Height = 500, Content = grid }.ShowDialog();
        }
    }
}
