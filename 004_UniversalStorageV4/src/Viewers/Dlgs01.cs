/*
 * Shows a small modal dialog for an optional note on a device record. The text box starts with the
 * note already stored in the record's basic info group. The text is written back into that same
 * item only when the dialog ends with OK.
 */
using System.Windows;
using System.Windows.Controls;
using UniversalDataV4.Constants;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using XUtils.DialogsSimple;

namespace XUtilsUniStore
{
    /// <summary>
    /// Dialogs of the store.
    /// </summary>
    public static class Dlgs01
    {
        public enum EnumDlgToWhat { CommentSaveData }

        /// <summary>
        /// Asks for an optional note and writes it into the record's basic group (OK only).
        /// </summary>
        public static void CommentToInfoItem(Window owner, Utils01.EnumToWhat toWhat, DataValueInfoDevice device, EnumDlgToWhat dlgToWhat)
        {
            DataValuePrimitiveString note = device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Basic).Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.BasicItems.Note);
            TextBox text = new TextBox() { Text = note.Value, AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 100 };
            Button ok = new Button() { Content = " OK ", IsDefault = true, MinWidth = 80, Margin = new Thickness(5) };
            // Centres on the owner when one is given, otherwise on the screen, because CenterOwner
            // needs an owner to centre on.
            Window dlg = new Window() { Title = "Poznámka k ukládaným datům (nepovinná)", Width = 450, SizeToContent = SizeToContent.Height, Owner = owner, WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen };
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            ok.Click += (sender, e) => { dlg.DialogResult = true; };
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button() { Content = " Bez poznámky ", IsCancel = true, Margin = new Thickness(5) });
            StackPanel panel = new StackPanel() { Margin = new Thickness(10) };
            panel.Children.Add(text);
            panel.Children.Add(buttons);
            dlg.Content = panel;
            // Only OK writes back; the "Bez poznámky" button and the window's close box leave the
            // note unchanged. An empty text confirmed with OK still overwrites it.
            if (dlg.ShowDialog() == true) { note.Value = text.Text; }
        }
    }
}
