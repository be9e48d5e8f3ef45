using System;
using System.IO;
using System.Reflection;
using System.Windows;
using FrameworkClasses.Common;

namespace Module
{
  /// <summary>
  /// Hlavni okno (pristup A z DlgFrameworkConfig: App.xaml StartupUri = toto okno, framework ve statice).
  /// Vytvori framework, preda mu okno, assembly programu a konfiguraci a spusti ho pred Loaded.
  /// </summary>
  public partial class MainWindow : Window
  {
    public const string AppConfigName = "Zrak";   // AppConfigs/ConfigModule/ConfigModuleZrakCZ.xml, AppConfigs/ConfigTasks/ConfigTasksZrak.xml
    public const string DataDir = "Data";         // <program dir>/Data
    public const string SetupDir = "ZrakSetup";   // <program dir>/ZrakSetup (profily)

    public static FrameworkCommon Framework { get; private set; }

    public MainWindow()
    {
      InitializeComponent();
      Application.Current.MainWindow = this;

      // ProfileUtils01.Init lists the setup folder, so it has to exist on the first run.
      Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, SetupDir));

      Framework = new FrameworkCommon()
      {
        WinMain = this,
        ProgAppAssembly = Assembly.GetExecutingAssembly(),
        AppConfigMain = new AppConfigMain() { appFilesDataPath = Path.Combine(AppContext.BaseDirectory, DataDir), appFilesSetupPath = SetupDir, appConfigName = AppConfigName }
      };
      Framework.Init(MainGrid);
      ConfigNextTabsAdd(Framework);
    }

    /// <summary>
    /// Stranky tlacitka "Dalsi nastaveni" (FrameworkCommon.ConfigNextTabs), viz MainWindowConfigNext.cs.
    /// </summary>
    partial void ConfigNextTabsAdd(FrameworkCommon framework);
  }
}
