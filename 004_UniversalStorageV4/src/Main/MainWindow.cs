/*
 * Builds a settings dialog by reflection over the two setup objects of a store: each bool, enum,
 * string, int or double property or field becomes a labelled editor row, and members of other
 * types get none. Each editor registers a write-back action; the setups stay unchanged until OK
 * runs all actions in order and then saves, while Cancel just closes. Lock flags disable chosen
 * editors by their displayed name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace UniversalStorageV4.Main
{
    /// <summary>
    /// Storage configuration window: one row per plain setting of SetupGlobal and SetupExport
    /// (yes/no, choice, text or number). Locked items are shown but cannot be changed. OK writes
    /// the values and saves the setup files.
    /// </summary>
    public class MainWindow : Window
    {
        [Flags]
        public enum EnumLockItem { None = 0, MainLocation = 1, XmlMainNodeType = 2 }

        /// <summary>
        /// One write-back action per editor, run only on OK.
        /// </summary>
        private List<Action> apply = new List<Action>();

        public MainWindow(StorageMain storage, EnumLockItem lockItems)
        {
            Width = 550;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Owner = storage.Owner;

            StackPanel panel = new StackPanel() { Margin = new Thickness(10) };
            AddItems(panel, storage.SetupGlobal, lockItems);
            panel.Children.Add(new Separator());
            AddItems(panel, storage.SetupExportImport, lockItems);

            Button bOk = new Button() { Content = " OK ", MinWidth = 80, IsDefault = true, Margin = new Thickness(5) };
            bOk.Click += (sender, e) =>
            {
                // Values are written before SetupSave so that the saved files hold the edited
                // settings.
                foreach (Action action in apply) { action(); }
                storage.SetupSave();
                DialogResult = true;
            };
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(bOk);
            buttons.Children.Add(new Button() { Content = " Zrušit ", MinWidth = 80, IsCancel = true, Margin = new Thickness(5) });
            panel.Children.Add(buttons);
            Content = panel;
        }

        void AddItems(Panel panel, object setup, EnumLockItem lockItems)
        {
            // Properties are listed before fields, which sets the row order.
            List<MemberInfo> members = new List<MemberInfo>(setup.GetType().GetProperties());
            members.AddRange(setup.GetType().GetFields());
            foreach (MemberInfo member in members)
            {
                FieldInfo field = member as FieldInfo;
                PropertyInfo property = member as PropertyInfo;
                // Each member is either a field or a property, so property is set whenever field
                // is null.
                Type type = field != null ? field.FieldType : property.PropertyType;
                // field and property are declared inside the loop, so each row's lambdas keep
                // their own member.
                Func<object> get = () => field != null ? field.GetValue(setup) : property.GetValue(setup);
                Action<object> set = value => { if (field != null) { field.SetValue(setup, value); } else { property.SetValue(setup, value); } };
                XmlElementAttribute xmlElement = member.GetCustomAttribute<XmlElementAttribute>();
                // The XmlElement name, when present, is both the label and the key matched by the
                // lock flags.
                string name = xmlElement != null ? xmlElement.ElementName : member.Name;

                Control editor;
                if (type == typeof(bool))
                {
                    CheckBox checkBox = new CheckBox() { IsChecked = (bool)get() };
                    apply.Add(() => set(checkBox.IsChecked == true));
                    editor = checkBox;
                }
                else if (type.IsEnum)
                {
                    ComboBox comboBox = new ComboBox() { ItemsSource = Enum.GetNames(type), SelectedItem = get().ToString() };
                    // The combo holds the enum's names, so the chosen name parses back to its
                    // value.
                    apply.Add(() => set(Enum.Parse(type, (string)comboBox.SelectedItem)));
                    editor = comboBox;
                }
                else if (type == typeof(string) || type == typeof(int) || type == typeof(double))
                {
                    // Invariant culture in both directions, so a double shows and parses with '.',
                    // e.g. 0.5.
                    TextBox textBox = new TextBox() { Text = System.Convert.ToString(get(), CultureInfo.InvariantCulture) };
                    apply.Add(() =>
                    {
                        // A number that does not parse keeps the old value.
                        try { set(System.Convert.ChangeType(textBox.Text, type, CultureInfo.InvariantCulture)); }
                        catch (FormatException) { }
                    });
                    editor = textBox;
                }
                else { continue; }

                // MainLocation locks the two folder settings and XmlMainNodeType the root node
                // setting; a locked editor shows its value, and its action still writes that shown
                // value back on OK.
                editor.IsEnabled = !(lockItems.HasFlag(EnumLockItem.MainLocation) && (name == "XmlDatabaseDir" || name == "XmlDefaultSubDir"))
                    && !(lockItems.HasFlag(EnumLockItem.XmlMainNodeType) && name == "XmlDatabaseRootNode");
                DockPanel row = new DockPanel() { Margin = new Thickness(0, 2, 0, 2) };
                Label label = new Label() { Content = name, Width = 220 };
                row.Children.Add(label);
                row.Children.Add(editor);
                panel.Children.Add(row);
            }
        }
    }
}
