using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using FrameworkClasses.Common;
using FrameworkUtils.ColorGlasses;
using XUtils.DialogsSimple;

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
    public const string SetupDir = "ZrakSetup";   // <program dir>/ZrakSetup (profily a jejich nastaveni)

    public static FrameworkCommon Framework { get; private set; }

    public MainWindow()
    {
      InitializeComponent();
      Application.Current.MainWindow = this;
      // Init can open the profile dialog (ProfilesSetup.ShowAlways) with this window as its owner,
      // which WPF allows only once the window has its handle.
      new WindowInteropHelper(this).EnsureHandle();

      Framework = new FrameworkCommon()
      {
        WinMain = this,
        ProgAppAssembly = Assembly.GetExecutingAssembly(),
        AppConfigMain = new AppConfigMain() { appFilesDataPath = Path.Combine(AppContext.BaseDirectory, DataDir), appFilesSetupPath = Path.Combine(AppContext.BaseDirectory, SetupDir), appConfigName = AppConfigName }
      };
      // The setup path is absolute, so the profiles (read under the program dir) and GetSetupPathFile (user setups,
      // licence file, task setups) use one folder, whatever the working folder is.
      Framework.Init(MainGrid);

      // "Dalsi nastaveni": stranka barevnych bryli; upravuje GlassesMain.setup, ze ktereho Fuse a Trainer
      // berou barvy (GlassesColors). Setup se nacte po Init (profil je znam) a ulozi po zavreni dialogu.
      GlassesMain.Init(Framework);
      Framework.ConfigNextTabs.Add(new TabControlItemInfo()
      {
        tabName = "Barevné brýle",
        tabContent = "/src/FrameworkUtils/ColorGlasses/ColorGlassesConfigUC.xaml",
        mainControlName = "ColorGlassesTabConfigBase",
        dataToFromPage = new object[] { GlassesMain.setup }
      });
      Framework.OnConfigNextChanged = () => GlassesMain.setup.Save();
    }
  }
}
