using FrameworkClasses.Common;
using FrameworkUtils.ColorGlasses;
using XUtils.DialogsSimple;

namespace Module
{
  public partial class MainWindow
  {
    /// <summary>
    /// Stranka barevnych bryli: upravuje GlassesMain.setup, ze ktereho Fuse a Trainer berou barvy (GlassesColors).
    /// Setup se nacte po Init (profil je znam) a ulozi po zavreni dialogu.
    /// </summary>
    partial void ConfigNextTabsAdd(FrameworkCommon framework)
    {
      GlassesMain.Init(framework);
      framework.ConfigNextTabs.Add(new TabControlItemInfo()
      {
        tabName = "Barevné brýle",
        tabContent = "/src/FrameworkUtils/ColorGlasses/ColorGlassesConfigUC.xaml",
        mainControlName = "ColorGlassesTabConfigBase",
        dataToFromPage = new object[] { GlassesMain.setup }
      });
      framework.OnConfigNextChanged = () => GlassesMain.setup.Save();
    }
  }
}
