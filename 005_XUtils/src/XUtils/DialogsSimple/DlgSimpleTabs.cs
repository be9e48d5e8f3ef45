/*
 * Builds and shows a modal settings dialog whose tabs are XAML pages loaded by relative URI. A
 * page takes part if it implements ITabControlItemInfoUserControl, either as the named main
 * element or as the loaded root. It gets its tab's data followed by OthersClasses, fills its
 * controls at once, and on OK writes them back in tab order before the dialog closes. Pages
 * without the interface are still shown but get no data; OnDlgClosed reports the outcome after the
 * modal loop ends.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XUtils.Others;

namespace XUtils.DialogsSimple
{
  /// <summary>
  /// Stranka dialogu s kartami: dostane data, naplni prvky (SetValues), po OK je zapise (GetValues)
  /// </summary>
  public interface ITabControlItemInfoUserControl
  {
    void ClassesToDlg(List<object> objs);
    void SetValues();
    void GetValues();
  }

  /// <summary>
  /// Jedna karta: tabContent ... XAML stranky (relativni URI v sestave programu),
  /// mainControlName ... jmeno prvku stranky s ITabControlItemInfoUserControl
  /// </summary>
  public class TabControlItemInfo
  {
    public string tabName;
    public string tabContent;
    public string mainControlName;
    public object[] dataToFromPage;
  }

  /// <summary>
  /// Seznam karet
  /// </summary>
  public class TabControlItemInfosStore
  {
    readonly List<TabControlItemInfo> tabs = new List<TabControlItemInfo>();

    public bool IsTabs { get { return tabs.Count > 0; } }

    public TabControlItemInfo[] Tabs { get { return tabs.ToArray(); } }

    public void Add(params TabControlItemInfo[] items) { tabs.AddRange(items); }
  }

  /// <summary>
  /// Modalni dialog s kartami nastaveni
  /// </summary>
  public class DlgSimpleTabsUtils
  {
    public int WidthDlg { get; set; } = 600;
    public int HeightDlg { get; set; } = 600;
    public Window Owner { get; set; }
    public WindowStartupLocation StartupLocation { get; set; } = WindowStartupLocation.CenterOwner;
    public string Header { get; set; }
    public bool NoCancelButton { get; set; }
    public bool OKButtonStrech { get; set; }

    /// <summary>
    /// Dalsi objekty predavane vsem strankam (za dataToFromPage)
    /// </summary>
    public object[] OthersClasses { get; set; }

    /// <summary>
    /// Po zavreni: true ... OK
    /// </summary>
    public event Action<bool> OnDlgClosed;

    public void Show(TabControlItemInfo[] tabs)
    {
      Window window = new Window() { Title = Header ?? string.Empty, Width = WidthDlg, Height = HeightDlg, WindowStartupLocation = StartupLocation, ShowInTaskbar = false };
      // Without an owner, a CenterOwner start location is replaced by centring on the screen.
      if (Owner != null) { window.Owner = Owner; }
      else if (StartupLocation == WindowStartupLocation.CenterOwner) { window.WindowStartupLocation = WindowStartupLocation.CenterScreen; }

      List<ITabControlItemInfoUserControl> pages = new List<ITabControlItemInfoUserControl>();
      TabControl tabControl = new TabControl();
      // A null array gives a dialog with buttons only.
      foreach (TabControlItemInfo tab in tabs ?? new TabControlItemInfo[0])
      {
        // The cast throws if the loaded root is not a FrameworkElement.
        FrameworkElement content = (FrameworkElement)Application.LoadComponent(new Uri(tab.tabContent, UriKind.Relative));
        // The root is used when its own Name matches; otherwise the named element is searched
        // among its visual children, and the next line falls back to the root if that finds no
        // page.
        DependencyObject main = content.Name == tab.mainControlName ? content : GUIComponents.FindVisualChildByName<FrameworkElement>(content, tab.mainControlName);
        ITabControlItemInfoUserControl page = (main as ITabControlItemInfoUserControl) ?? (content as ITabControlItemInfoUserControl);
        if (page != null)
        {
          // The tab's own objects come first, then the shared ones. For example, dataToFromPage
          // {a} and OthersClasses {b, c} give [a, b, c].
          List<object> objs = new List<object>();
          if (tab.dataToFromPage != null) { objs.AddRange(tab.dataToFromPage); }
          if (OthersClasses != null) { objs.AddRange(OthersClasses); }
          page.ClassesToDlg(objs);
          // Controls are filled before the window is shown.
          page.SetValues();
          pages.Add(page);
        }
        tabControl.Items.Add(new TabItem() { Header = tab.tabName, Content = content });
      }

      Grid buttons = new Grid() { Margin = new Thickness(5) };
      Button ok = new Button() { Content = "OK", IsDefault = true, MinWidth = 80, Height = 30 };
      ok.Click += (s, e) =>
      {
        // GetValues runs only on OK, page by page in tab order; Cancel or the close box leaves the
        // data untouched.
        foreach (ITabControlItemInfoUserControl page in pages) { page.GetValues(); }
        window.DialogResult = true;
      };
      if (OKButtonStrech) { ok.HorizontalAlignment = HorizontalAlignment.Stretch; }
      else { ok.HorizontalAlignment = HorizontalAlignment.Right; }
      // Without Cancel the grid has no columns, so OK sits alone, right-aligned or stretched
      // across the full width.
      if (NoCancelButton) { buttons.Children.Add(ok); }
      else
      {
        buttons.ColumnDefinitions.Add(new ColumnDefinition());
        // OK stays in column 0 and Cancel goes to column 1. With stretching, the two star columns
        // share the width equally; otherwise column 1 is only as wide as Cancel, and OK is
        // right-aligned next to it.
        buttons.ColumnDefinitions.Add(new ColumnDefinition() { Width = OKButtonStrech ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
        Button cancel = new Button() { Content = "Zrušit", IsCancel = true, MinWidth = 80, Height = 30, Margin = new Thickness(5, 0, 0, 0) };
        Grid.SetColumn(cancel, 1);
        buttons.Children.Add(ok);
        buttons.Children.Add(cancel);
      }

      DockPanel panel = new DockPanel();
      // The buttons must be added before the tab control, because a DockPanel's last child fills
      // the remaining space.
      DockPanel.SetDock(buttons, Dock.Bottom);
      panel.Children.Add(buttons);
      panel.Children.Add(tabControl);
      window.Content = panel;

      // Cancel and the close box both give false here.
      bool result = window.ShowDialog() == true;
      OnDlgClosed?.Invoke(result);
    }
  }
}
