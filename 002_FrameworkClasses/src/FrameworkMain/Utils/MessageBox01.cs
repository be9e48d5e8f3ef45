/*
 * Builds a WPF message panel: a grid with one row per text and a bottom row of light-gray
 * clickable button cells, wrapped in a thick black rounded border. Each button cell stores its
 * 1-based position in its Tag. A mouse-down on any button raises the static OnUserEvent with that
 * number, so every panel built here reports to the same shared handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XUtils.Controls;

namespace FrameworkMain.Utils
{
    public class MessageBox01
    {
        public delegate void DelUserEvent(int index);
        /// <summary>
        /// Static, so all panels share one handler; assigning it with = replaces the earlier
        /// subscriber instead of adding one.
        /// </summary>
        public static DelUserEvent OnUserEvent;
        public static bool MessageYes { get; set; }
        public static UIElement MessageBox(string[] texts, string[] buttons)
        {
            Grid grid = new Grid();
            // One extra row holds the buttons, e.g. 2 texts and 3 buttons give 3 rows and 3
            // columns.
            grid.AddRows(texts.Length + 1);
            grid.AddColumns(buttons.Length);
            for (int i = 0; i < texts.Length; i++)
            {
                Label label = new Label() { Content = texts[i], FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, HorizontalContentAlignment = HorizontalAlignment.Center, VerticalContentAlignment = VerticalAlignment.Center };
                // Each text goes in row i, column 0, and buttons.Length (the column count) is
                // passed as the last argument.
                grid.AddItem(new Viewbox() { Child = label, HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch }, i, 0, 0, buttons.Length);
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                Label label = new Label() { Content = buttons[i], FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, HorizontalContentAlignment = HorizontalAlignment.Center, VerticalContentAlignment = VerticalAlignment.Center };
                Viewbox viewbox = new Viewbox() { Child = label, HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
                Border border = new Border()
                {
                    Margin = new Thickness(5),
                    Child = viewbox,
                    Background = System.Windows.Media.Brushes.LightGray,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch
                };
                // Buttons all sit in the row after the last text, one per column.
                grid.AddItem(border, texts.Length, i, 0, 0);
                // Tag is 1-based, so for buttons {"Yes","No"} a click on Yes reports 1 and a click
                // on No reports 2.
                border.Tag = i + 1;
                border.MouseDown += UserEvent;
            }
            return new Border()
            {
                Child = grid,
                BorderThickness = new Thickness(10),
                BorderBrush = System.Windows.Media.Brushes.Black,
                CornerRadius = new CornerRadius(10),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
        }

        private static void UserEvent(object sender, MouseButtonEventArgs e)
        {
            // With no subscriber the click is ignored; the cast relies on the handler being
            // attached only to Borders whose Tag holds an int.
            OnUserEvent?.Invoke((int)((Border)sender).Tag);
        }
    }
}
