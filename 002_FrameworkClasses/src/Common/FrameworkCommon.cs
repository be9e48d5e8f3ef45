/*
 * Builds and runs the main window of a WPF application that hosts task modules. Init hooks the
 * window events and then starts a chain of calls, most of them async void, that runs in order:
 * main config, language texts, optional theme, per-task texts, app setup, building the GUI,
 * activation and validation checks, and finally AppStart. AppStart shows a menu of sections,
 * groups and task buttons read from TasksInModule. Starting a task creates its IModuleTask once,
 * stores it in Modules.IModulesAndTasks under its taskType, places its GUI items in rows of the
 * task space grid and passes key, mouse, touch, size, drop and button events on to it.
 * moduleActual is the shared state that every forwarding handler checks through IsModuleCorrect.
 * Helpers look up text keys with fallbacks, build data and setup paths, and send data to lazily
 * created server storages.
 */
using FrameworkClasses.ModuleBase;
using FrameworkClasses.GUI;
using static FrameworkClasses.Common.FrameworkConstants;
using FrameworkClasses.TaskBase;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using UniversalDataV4.PersonalInfo;
using UniversalStorageV4.AppExt;
using XUtils.Battery;
using XUtils.Collections;
using XUtils.Classes;
using XUtils.Delegates;
using XUtils.DialogsSimple;
using XUtils.DirsAndFiles;
using XUtils.Enums;
using XUtils.FileStorage;
using XUtils.Graphics;
using XUtils.Infos;
using XUtils.Others;
using XUtils.Profile;
using XUtils.Resources;
using XUtils.Security;
using XUtils.Setup;
using XUtils.Xml;
using static XUtils.Delegates.DelegatesUniversal;
using static XUtils.Security.UserIdentAndPsw;
using Brushes = XUtils.Graphics.Brushes;

namespace FrameworkClasses.Common
{
  /// <summary>
  /// Implements IFrameworkTask. StartTaskWithParams hands this instance to each task it creates
  /// through the task's Framework property.
  /// </summary>
  public class FrameworkCommon : IFrameworkTask
  {
    public enum EnumFrameworkParams { None = 0, NoDataSend = 1 }
    /// <summary>
    /// TargetAraeAndLocation makes GetSetupPathFile insert the user's target area and target
    /// location folders after the profile folder.
    /// </summary>
    public enum EnumPathParams { None = 0, TargetAraeAndLocation = 1 }

    public static bool ShowDebugMsgs = false;

    /// <summary>
    /// WinMain, AppConfigMain and ProgAppAssembly have to be assigned before Init. Init reads
    /// WinMain and AppConfigMain directly, and the loading chain it starts reads ProgAppAssembly
    /// when it cuts the assembly name for resource lookups.
    /// </summary>
    public Window WinMain { get; set; }
    public ConfigMain ConfigMain { get; set; }
    public AppConfigMain AppConfigMain { get; set; }
    public FrmModuleTasksConfig TasksInModule { get; set; }
    public IModulesMain Modules { get; set; }
    /// <summary>
    /// Set in LoadFrameworkAndModuleFiles, which falls back to a default GraphicsTheme when none is
    /// configured or it deserializes to null. The GUI code reads brushes from it by key, such as
    /// "BrushTasks" or "BrushGroups".
    /// </summary>
    private GraphicsTheme graphicsTheme = null;

    /// <summary>
    /// The entry of the task last started by StartTaskWithParams. Its taskType is the dictionary
    /// key that every forwarding handler uses. Back does not clear it.
    /// </summary>
    protected TaskEntry moduleActual = null;
    /// <summary>
    /// False when no task has been started, when the taskType key is missing (the lookup throws and
    /// the catch turns that into false), or when the stored instance is null, as it stays after a
    /// failed creation.
    /// </summary>
    protected bool IsModuleCorrect { get { if (moduleActual == null) return false; try { return Modules.IModulesAndTasks[moduleActual.taskType] != null; } catch { return false; } } }

    /// <summary>
    /// The host grid passed to Init. InitNext adds panelTotal to it, and FullScreen switches its
    /// margin between 3 and 0.
    /// </summary>
    private Grid mainControl = null;

    /// <summary>
    /// Flags that add optional parts of the GUI. In InitNext the Battery flag binds the battery
    /// control and widens its column.
    /// </summary>
    public EnumExtraItems ExtraItems { get; set; }
    /// <summary>
    /// Each flag set here, except None, becomes an extra button in the main panel, inserted in enum
    /// order.
    /// </summary>
    public EnumExtraMainButtons ExtraButtons = EnumExtraMainButtons.None;

    /// <summary>
    /// Taken when the object is constructed. PanelMainGroupSelection shows it in the main info
    /// label as dd.MM.yyyy.
    /// </summary>
    public DateTime dateTimeActual = DateTime.Now;

    public Assembly ProgAppAssembly { get; set; }

    public EnumFrameworkParams FrameworkParams { get; set; }
    /// <summary>
    /// The current state for Uspora, which returns early when asked for the state it already has.
    /// The long-press handler in InitNext flips it.
    /// </summary>
    bool uspora = false;

    public FrameworkCommon()
    {
      // Modules is a settable property, so a caller can replace this default before Init. AppStart
      // calls Modules.Init(this) only when it is not null.
      Modules = new ModuleMainBase();
    }
    /// <summary>
    /// Returns before loading finishes. The async void chain it starts keeps running on the
    /// dispatcher and ends with the GUI built and AppStart called once the checks pass. InputEnable
    /// starts as true, so task input is passed on from the first task onward.
    /// </summary>
    public void Init(Grid mainControl)
    {
      InputEnable = true;
      InitGUI();
      this.mainControl = mainControl;
      mainControl.Margin = new Thickness(3);

      // Profiles get the window as owner and the setup folder found under the program location
      // from appFilesSetupPath. The actual profile folder is used later by GetSetupPathFile and
      // AppStart.
      ProfileStatic.Profiles.Init(WinMain, SpecialDirs.GetDirectoryFullPath(SpecialDirs.EnumLocationType.Prog, AppConfigMain.appFilesSetupPath), null);

      // The window position is restored on Loaded and saved together with the whole app setup on
      // Closing. OnAppClose runs after the save.
      WinMain.Loaded += (sender, e) => 
      {
        FrameworkStatic.SetupApp.Items.WindowPosition.SetValues(WinMain);
      };
      WinMain.Closing += (sender, e) =>
      {
        FrameworkStatic.SetupApp.Items.WindowPosition.GetValues(WinMain);
        FrameworkStatic.SetupApp.Save();
        if (OnAppClose != null)
          OnAppClose();
      };
      // The result of the task's TaskKey becomes e.Handled, so a task can consume a key. Before a
      // task exists, or after it failed to be created, keys pass through untouched.
      WinMain.KeyDown += (sender, e) =>
      {
        if (IsModuleCorrect)
          e.Handled = Modules.IModulesAndTasks[moduleActual.taskType].TaskKey(EnumKeyAction.Down, e.Key);
      };
      WinMain.KeyUp += (sender, e) =>
      {
        if (IsModuleCorrect)
          e.Handled = Modules.IModulesAndTasks[moduleActual.taskType].TaskKey(EnumKeyAction.Up, e.Key);
      };

      // GetFileNameWithLanguageAndExtension appends this code to every language-dependent file
      // name, so the configs, texts and manuals loaded below all get the suffix.
      AppConfigMain.appLanguageActual = "CZ";

      // A local storage rooted at appFilesDataPath. Framework, module, theme, per-task and XAML
      // text files are all read from it.
      ServerAppDataFiles = new FileStorageLocal(AppConfigMain.appFilesDataPath) { Pswd = "PASSWORD_PLACEHOLDER" };
      // ServerInit has an empty body, so Init goes straight on to GetMainConfigFile.
      ServerInit();
      GetMainConfigFile();
    }
    void GetMainConfigFile()
    {
      // The embedded resource is read from the program assembly. Its simple name is the part of
      // FullName before the first comma, for example "App" from "App, Culture=neutral, …". With
      // language "CZ" and appConfigName "X", the file is "ConfigModuleXCZ.xml".
      ConfigMain = ResourceHelper.GetXmlFileAsClass<ConfigMain>("AppConfigs/ConfigModule/" + GetFileNameWithLanguageAndExtension("ConfigModule" + AppConfigMain.appConfigName, EnumExtensionType.XML), ProgAppAssembly.FullName.Substring(0, ProgAppAssembly.FullName.IndexOf(',')));

      // App info and the author list are copied into static stores. The authors are later rendered
      // in place of the ###AppAutors### placeholder in XAML texts.
      InfoAppStatic.Info.From(ConfigMain.App);
      foreach (var item in ConfigMain.Autors)
      {
        InfoAuthorsStatic.Infos.Add(item);
      }
      LoadFrameworkAndModuleFiles();
    }
    /// <summary>
    /// async void. It continues the chain by calling InitModuleTasksTexts, so no caller awaits or
    /// sees exceptions from it.
    /// </summary>
    async void LoadFrameworkAndModuleFiles()
    {
      TasksInModule = ResourceHelper.GetXmlFileAsClass<FrmModuleTasksConfig>("AppConfigs/ConfigTasks/ConfigTasks" + AppConfigMain.appConfigName + ".xml", ProgAppAssembly.FullName.Substring(0, ProgAppAssembly.FullName.IndexOf(',')));
      // The order of entries decides the index into texts below. The framework texts are always
      // first, then the module texts if configured, then the theme if configured. For example,
      // with no module texts and a theme set, the list is [fw, theme], so texts[0] goes to "FW"
      // and texts[1] to the theme.
      List<string> pathAndFileNames = new List<string>(new string[] { GetFileNameWithLanguageAndExtension(ConfigMain.frameworkTextsFile, EnumExtensionType.TXT) });
      if (!string.IsNullOrWhiteSpace(ConfigMain.moduleTextsFile))
        pathAndFileNames.Add(GetFileNameWithLanguageAndExtension(ConfigMain.moduleTextsFile, EnumExtensionType.TXT));
      if (!string.IsNullOrWhiteSpace(ConfigMain.graphicsThemeDirAndFile))
        pathAndFileNames.Add(ConfigMain.graphicsThemeDirAndFile);

      for (int i = 0; i < pathAndFileNames.Count; i++)
      {
        // Turns a "Type:rest" entry into a relative path under the data root. Entries without a
        // colon stay unchanged.
        pathAndFileNames[i] = GetDataPathFileSymb(pathAndFileNames[i]);
      }

      string[] texts = await ServerAppDataFiles.LoadFilesAsText(pathAndFileNames.ToArray());
      int actualIndex = 0;


      // actualIndex advances under the same conditions that built the list, which keeps each text
      // matched to its own file.
      LanguagesTexts.texts.Add("FW", texts[actualIndex++], null);
      if (!string.IsNullOrWhiteSpace(ConfigMain.moduleTextsFile))
        LanguagesTexts.texts.Add("AP", texts[actualIndex++], null);

      if (!string.IsNullOrWhiteSpace(ConfigMain.graphicsThemeDirAndFile))
      {
        graphicsTheme = XmlSerialization.XmlStringToClass<GraphicsTheme>(texts[actualIndex++]);
      }
      if (graphicsTheme == null)
        graphicsTheme = new GraphicsTheme();
      // Init runs on whatever theme object results, either deserialized or the default.
      graphicsTheme.Init();


      // Per-task text files are found through reflection on each task class's TaskInternalName.
      // The result is null when there are none.
      var extFiles = TextFileForTasks("AP", TasksInModule, ProgAppAssembly, Assembly.GetExecutingAssembly());
      InitModuleTasksTexts(extFiles);
    }
    /// <summary>
    /// Loads extra text files and registers each one under its own key, then continues the chain
    /// with LoadAppAndUserSetup. The othersTexts files are awaited one at a time. The extFiles are
    /// fetched in a single batch.
    /// </summary>
    async void InitModuleTasksTexts(List<KeyAndValue<string, string>> extFiles)
    {
      if (ConfigMain.othersTexts != null && ConfigMain.othersTexts.Count > 0)
      {
        foreach (var item in ConfigMain.othersTexts)
        {
          // Rewrites the config item in place to the resolved path. The language suffix and .txt
          // are appended afterwards. For example, "ProgText:Foo" becomes
          // Programs/<ProgName>/Texts/Foo, and the file loaded is that name plus "CZ.txt".
          item.value = GetDataPathFileSymb(item.value);

          string textFileTxt = await ServerAppDataFiles.LoadFileAsText(string.Empty, GetFileNameWithLanguageAndExtension(item.value, EnumExtensionType.TXT));
          LanguagesTexts.texts.Add(item.key, textFileTxt, null);
        }
      }

      if (extFiles != null)
      {
        List<string> filesToLoad = new List<string>();
        // All is used only to visit the items. The lambda always returns true, so every extFile is
        // added. Here the suffix comes before path resolution: "ProgText:Foo" becomes
        // "ProgText:FooCZ.txt" and then resolves to the same file as in the loop above.
        extFiles.All(item => { filesToLoad.Add(GetFileNameWithLanguageAndExtension(item.Value, EnumExtensionType.TXT)); return true; });
        for (int i = 0; i < filesToLoad.Count; i++)
        {
          filesToLoad[i] = GetDataPathFileSymb(filesToLoad[i]);
        }
        string[] texts = await ServerAppDataFiles.LoadFilesAsText(filesToLoad.ToArray());

        for (int i = 0; i < filesToLoad.Count; i++)
        {
          // Texts are matched to keys by position, so texts[i] is registered under the
          // TaskInternalName of the task whose file was at request position i.
          LanguagesTexts.texts.Add(extFiles[i].Key, texts[i], null);
        }
      }

      LoadAppAndUserSetup();
    }
    void LoadAppAndUserSetup()
    {
      // The setup path comes from the profile folder plus "<AppNameShort><AppIdent>/AppMain". It
      // has to be set before SetupLoad reads from it.
      FrameworkStatic.SetupPath(GetSetupPathFile(EnumSetupPathType.AppSetupMain));
      FrameworkStatic.SetupLoad();
      InitNext();
    }
    void InitNext()
    {
      // Creates the main panel tree, finds its named parts, wires events and adds it to
      // mainControl last. Adding it raises Loaded, which applies the theme brushes and starts the
      // activation check.
      mainGUI = new MainGUI();

      mainGUI.panelTotal = new UCPanelTotal() { Name = "PanelTotal" };
      Application.Current.MainWindow.Title = InfoAppStatic.Info.Desc.Full;
      mainGUI.panelTotal.Loaded += (sender, e) =>
      {
        mainGUI.panelMain.BrushMainInfoText.Background = graphicsTheme.GetBrush("BrushMainInfoText");
        mainGUI.panelMain.BrushMainControlButtons.Background = graphicsTheme.GetBrush("BrushMainControlButtons");
        mainGUI.panelTaskControl.PanelTaskControlGridFirst.Background = graphicsTheme.GetBrush("BrushTaskInfoText");
        mainGUI.panelTaskControl.BrushTaskButtonsFirst.Background = graphicsTheme.GetBrush("BrushTaskControlButtonsFirst");
        mainGUI.panelTaskControl.BrushTaskButtonsSecond.Background = graphicsTheme.GetBrush("BrushTaskControlButtonsSecond");
        // Row 0 of GridRoot is the main info and button panel, shown at 50 px while the checks
        // run. Row 1 holds the task control buttons and stays at 0 until a task starts.
        mainGUI.GridRoot.RowDefinitions[0].Height = new GridLength(50);

        mainGUI.panelTaskSpaceGrid.Background = graphicsTheme.GetBrush("BrushTasks");
        mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(0);

        // Subscribed in Loaded, so the activation check only starts once the panel is in the
        // visual tree.
        AppActivationUtils.OnActivatonEvent += (value) => OnActivationEvent(value);
        AppActivationCheck();
      };
      mainGUI.panelTotal.Unloaded += (sender, e) =>
      {
      };
      // The lookups run right after construction and before Loaded, so the handlers and the extra
      // buttons below can use these parts.
      mainGUI.GridRoot = GUIComponents.FindVisualChildByName<Grid>(mainGUI.panelTotal, "GridRoot");
      mainGUI.panelMain = (UCPanelMain)GUIComponents.FindVisualChildByName<UserControl>(mainGUI.panelTotal, "PanelMain");
      mainGUI.panelTaskControl = GUIComponents.FindVisualChildByName<UCPanelTaskControl>(mainGUI.panelTotal, "PanelTaskControl");
      mainGUI.panelTaskSpaceGrid = GUIComponents.FindVisualChildByName<Grid>(mainGUI.panelTotal, "PanelTaskSpaceGrid");

      if (ExtraItems.HasFlag(EnumExtraItems.Battery))
      {
        Battery01.ControlBattery = mainGUI.panelTaskControl.ucbBattery;
        // Column 1 of the first task control row gets a star width so the battery control has
        // room.
        mainGUI.panelTaskControl.PanelTaskControlGridFirst.ColumnDefinitions[1].Width = new GridLength(10, GridUnitType.Star);
      }


      mainGUI.panelTaskSpaceGrid.SizeChanged += (object sender, SizeChangedEventArgs e) =>
      {
        if (IsModuleCorrect)
          Modules.IModulesAndTasks[moduleActual.taskType].TaskSizeChange(EnumSizeChange.TaskSpace);
      };
      if (ExtraButtons != EnumExtraMainButtons.None)
      {
        // Extra buttons go into GlobalButtons from index 4 on. For example, with two flags set,
        // the first set flag in enum order lands at index 4 and the second at index 5. Each
        // button's text comes from the framework key "FW" plus the flag name.
        int actualColumn = 4;
        foreach (var pushButton in Enum.GetValues(typeof(EnumExtraMainButtons)))
        {
          if ((EnumExtraMainButtons)pushButton == EnumExtraMainButtons.None)
            continue;
          if ((ExtraButtons & (EnumExtraMainButtons)pushButton) == (EnumExtraMainButtons)pushButton)
          {
            Button extraButton = new Button()
            {
              Content = $"  {GetText("FW" + pushButton.ToString(), "FW")}  ",
              Tag = pushButton.ToString(),
              Height = 30,
              FontSize = 20,
              Margin = new Thickness(2, 0, 2, 0)
            };
            mainGUI.panelMain.GlobalButtons.Children.Insert(actualColumn++, extraButton);
            // The Tag holds the flag name, and clicks go to the panel's own OnButtonClick handler.
            extraButton.Click += mainGUI.panelMain.OnButtonClick;
          }
        }
      }

      mainGUI.panelTaskControl.OnMouseDownAndUp += (TimeSpan time) =>
      {
        // Only a press held longer than one second toggles Uspora. Shorter presses are ignored.
        if (time > TimeSpan.FromMilliseconds(1000))
        {
          Uspora(!uspora);
        }
      };
      mainGUI.GridRoot.SizeChanged += (object sender, SizeChangedEventArgs e) =>
      {
        if (IsModuleCorrect)
          Modules.IModulesAndTasks[moduleActual.taskType].TaskSizeChange(EnumSizeChange.App);
      };
      mainGUI.panelMain.OnButtonClickEnum += (MainControlButton panelMainButton) =>
      {
        switch (panelMainButton)
        {
          case MainControlButton.GBInfo: ShowManual(GetFileNameWithLanguageAndExtension(ConfigMain.manualName, EnumExtensionType.PDF)); break;
          // Basic settings always include activation, patient, monitor, next config and info. The
          // user-info page is added for users whose type is at or above ASupervisor, compared by
          // enum value, and the develop-code page only for Developer.
          case MainControlButton.GBCfgBasic: EnumConfigEnable onlyActivation = EnumConfigEnable.Activation | EnumConfigEnable.Pacient | EnumConfigEnable.Monitor| EnumConfigEnable.NextConfig|EnumConfigEnable.Info;
            if(((int)InfoUserStatic.Info.UserType) >= (int)EnumUserType.ASupervisor)
              onlyActivation |= EnumConfigEnable.UserInfo;
            if (InfoUserStatic.Info.UserType == EnumUserType.Developer)
              onlyActivation |= EnumConfigEnable.DevelopCode;
            ConfigBasicShow(onlyActivation);
            break;
          case MainControlButton.GBCfgNext: ConfigNextShow(); break;
          // Choosing a profile restarts the app through the profile store.
          case MainControlButton.GBProfile: ProfileStatic.Profiles.SelectAndAppRestart(WinMain); break;
          case MainControlButton.GBMsg: ConfigBasicShow(EnumConfigEnable.Message); break;
          case MainControlButton.GBFullScr: FullScreen(); break;
        }
      };
      mainGUI.panelMain.OnButtonExtraClick += (EnumExtraMainButtons extraButton) =>
      {
      };
      // Dropped files go to the task as FileInfo objects. A drop without file data leaves files
      // null, and the exception this causes is swallowed along with any error thrown by the task.
      mainGUI.panelTaskSpaceGrid.Drop += (object sender, DragEventArgs e) =>
       {
         if (IsModuleCorrect)
           try
           {
             var files = (string[])e.Data.GetData(DataFormats.FileDrop, true);
             FileInfo[] fileInfos = new FileInfo[files.Length];
             for (int i = 0; i < files.Length; i++)
             {
               fileInfos[i] = new FileInfo(files[i]);
             }
             Modules.IModulesAndTasks[moduleActual.taskType].TaskDropFile(fileInfos);
           }
           catch { }
       };
      mainControl.Children.Add(mainGUI.panelTotal);
    }
    void OnActivationEvent(AppActivationUtils.EnumActivationEvent action)
    {
    }
    /// <summary>
    /// Runs only when activation flags are configured. The Next button shown after a failed check
    /// still continues to AppValidationCheck, so a failed activation delays the start but does not
    /// block it.
    /// </summary>
    async void AppActivationCheck()
    {
      AppActivationUtils.SetupDirectory = FrameworkStatic.SetupApp.InPath;
      if (InfoAppStatic.Info.AppActivation.Flags == AppActConstants.EnumAppActFlags.None)
      {
        AppValidationCheck();
        return;
      }
      mainGUI.panelMain.InfoLabel.Text = GetText("FWAppCheckActivation");
      if (!string.IsNullOrWhiteSpace(InfoUserStatic.Info.Ident))
        InfoUserStatic.Info.Ident = "0000000011";
      AppActivationUtils.Check();
      // AppLocalOnly continues to validation whatever the activation state is.
      if (AppActivationUtils.ActivationState == AppActivationUtils.EnumActivationState.Correct || InfoAppStatic.Info.AppActivation.Flags == AppActConstants.EnumAppActFlags.AppLocalOnly)
      {
        AppValidationCheck();
      }
      else
      {
        AppShowMessage(GetText("FWAppCheckActivErr"), null, true, () => { AppValidationCheck(); });
      }
    }
    /// <summary>
    /// Asks the validation service for the app's state and builds a message for the user. The user
    /// reaches UserValidationCheck through the Next button, or directly when there is nothing to
    /// show. The '|' separators in result become separate lines in AppShowMessage.
    /// </summary>
    async void AppValidationCheck()
    {
      if (InfoAppStatic.Info.AppValidation.Flags == AppValidConstants.EnumAppValidFlags.None)
      {
        UserValidationCheck();
        return;
      }
      mainGUI.panelMain.InfoLabel.Text = GetText("FWAppCheckValidation");
      await AppValidationUtils.Validate(true);

      string result = string.Empty;
      if (AppValidationUtils.ValidationState != EnumValidationState.Correct)
      {
        result = GetText("FWAppCheckValidErr");
        // For example, a failed validation gives "<FWAppCheckValidErr>|[<state description>]",
        // which shows as two red lines.
        result += "|["+EnumGlobal.GetItemDescription(AppValidationUtils.ValidationState)+"]";
      }
      else
      {
        switch (AppValidationUtils.ValidationInfo.State)
        {
          case InfoValidation.EnumValidation.NewVersion:
            result = GetText("FWAppCheckValidIsNew");
            try
            {
              if (AppValidationUtils.ValidationInfo.DateEndExt != null)
              {
                // The dots are escaped in the format string, so the date always uses dots whatever
                // the current culture's separator is. The catch drops the date line if anything in
                // this step throws.
                result += "|" + GetText("FWAppCheckValidDateEnd") + " " + AppValidationUtils.ValidationInfo.DateEndExt.Value.ToString(@"dd\.MM\.yyyy");
                result += ".";
              }
            }
            catch { }
            break;
          case InfoValidation.EnumValidation.NewMsgToUser:
            // A new-message state with an empty message has nothing to show, so the chain
            // continues without stopping at a screen.
            if (string.IsNullOrWhiteSpace(AppValidationUtils.ValidationInfo.Msg))
            {
              UserValidationCheck();
              return;
            }
            break;
          default:
            result = GetText("FWAppCheckValidNone");
            break;
        }
      }

      // The blue message section is shown only when validation info exists and carries a non-blank
      // message.
      AppShowMessage(result, AppValidationUtils.ValidationInfo!=null && !string.IsNullOrWhiteSpace(AppValidationUtils.ValidationInfo.Msg) ? AppValidationUtils.ValidationInfo.Msg : null, true, () => { UserValidationCheck(); });
    }
    async void UserValidationCheck()
    {
      // With no user-validation flags, the app starts directly.
      if (InfoAppStatic.Info.UserValidation.Flags == UserValidConstants.EnumUserValidFlags.None)
      {
        AppStart(true);
        return;
      }
    }
    /// <summary>
    /// Replaces the task space with a centered message screen: red main lines, blue message lines
    /// under a header line, and an optional Next button that runs onClick.
    /// </summary>
    void AppShowMessage(string textMain, string textMsg, bool nextYes, Action onClick = null)
    {
      mainGUI.GridRoot.RowDefinitions[0].Height = new GridLength(50);

      mainGUI.panelTaskSpaceGrid.Children.Clear();
      mainGUI.panelTaskSpaceGrid.ColumnDefinitions.Clear();
      mainGUI.panelTaskSpaceGrid.Background = graphicsTheme.GetBrush("BrushTasks");

      StackPanel spTask = new StackPanel() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, };
      mainGUI.panelTaskSpaceGrid.Children.Add(spTask);

      if(!string.IsNullOrWhiteSpace(textMain))
      {
        // The added '|' makes Split return a trailing empty item, which becomes an empty spacer
        // TextBlock. For example, "A|B" becomes "A|B|", which gives the items "A", "B" and "", so
        // three TextBlocks.
        textMain += "|";
        var items = textMain.Split('|');
        foreach (var item in items)
        {
          spTask.Children.Add(new TextBlock()
          {
            Text = item,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 26,
            FontWeight = FontWeights.Bold,
            TextAlignment = TextAlignment.Center,
            Foreground = Brushes.GetSolidColorBrush(Colors.Red)
          });
        }
      }
      if (!string.IsNullOrWhiteSpace(textMsg))
      {
        // The message section gets a header line built from the FWAppCheckValidMsg text before its
        // own lines.
        textMsg = $"[{GetText("FWAppCheckValidMsg")}]|" + textMsg;
        textMsg += "|";
        var items = textMsg.Split('|');
        foreach (var item in items)
        {
          spTask.Children.Add(new TextBlock()
          {
            Text = item,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 26,
            FontWeight = FontWeights.Bold,
            TextAlignment = TextAlignment.Center,
            Foreground = Brushes.GetSolidColorBrush(Colors.Blue)
          });
        }
      }
      if (nextYes)
      {
        Button bnNext = new Button()
        {
          Margin = new Thickness(20),
          Content = new TextBlock()
          {
            Text = $"   {GetText("FWAppCheckNext")}   ",
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 26,
            FontWeight = FontWeights.Bold,
          },
        };
        bnNext.Click += (sender, e) =>
        {
          // A null onClick leaves the Next button with no effect.
          if (onClick != null)
            onClick();
        };
        spTask.Children.Add(bnNext);
      }
    }
    /// <summary>
    /// Sets up UniStoreSimple with the profile's folder as setup path and a USData folder next to
    /// the program folder as default data path. Then it lets Modules initialize against this
    /// instance and shows the group menu.
    /// </summary>
    void AppStart(bool fromAppStart = false)
    {
      Application.Current.MainWindow.Title = InfoAppStatic.Info.Desc.Full;
      UniStoreSimple.PathSetup = ProfileStatic.Profiles.ProfileActualExtDir;
      UniStoreSimple.PathDataDefault = SpecialDirs.GetDirectoryFullPath(SpecialDirs.EnumLocationType.Prog, "..", "USData");
      UniStoreSimple.Init();
      UniStoreSimple.Storage.Owner = WinMain;

      // Reset so that PanelMainGroupSelection opens the first group of the first section.
      frmGroupLast = null;
      if (Modules != null)
        Modules.Init(this);

      PanelMainGroupSelection();
    }
    protected FrmGroup frmGroupLast = null;

    /// <summary>
    /// True when the settingsServer flags include ServerCommunEnable. DataToServerInt checks the
    /// same flag before sending anything.
    /// </summary>
    public bool ServerCommunEnabled => ConfigMain.settingsServer.HasFlag(EnumCommunWithServer.ServerCommunEnable);
    public bool UserDataSend { get => false; }
    public SupVisionInfo SupVisionInfo => FrameworkStatic.SetupInfo.Items;
    public string UserTypeStr => GetText("FWUserType" + InfoUserStatic.Info.UserType.ToString());
    public DateTime DateTimeActual => dateTimeActual;
    public bool InputEnable { get; set;}
    public void AskAction(EnumFrameworkAskAction askAction)
    {
      // Lets a running task ask for its control buttons to be rebuilt. The row height is then set
      // from the value TaskControlButtons returns.
      if (askAction == EnumFrameworkAskAction.UpDateTaskControlButtons)
      {
        int taskControlButtonsRowHeight = TaskControlButtons(moduleActual);
        mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(taskControlButtonsRowHeight);
      }
    }

    /// <summary>
    /// Shows the modal settings dialog for the pages in configEnable and does nothing for None.
    /// After OK, only the parts whose pages were enabled are saved.
    /// </summary>
    void ConfigBasicShow(EnumConfigEnable configEnable)
    {
      if (configEnable == EnumConfigEnable.None)
        return;
      DlgFrameworkConfig dCodeSetup = new DlgFrameworkConfig();
      dCodeSetup.Closed += (sender, e) =>
      {
        if (dCodeSetup.DialogResult == true)
        {
          if (configEnable.HasFlag(EnumConfigEnable.UserInfo))
            FrameworkStatic.SetupInfo.Save();
          if (configEnable.HasFlag(EnumConfigEnable.Monitor))
            FrameworkStatic.SetupMonitor.Save();
          if (configEnable.HasFlag(EnumConfigEnable.Activation))
            mainControl.Dispatcher.BeginInvoke(new Action(() => { AppActivationCheck(); }));
        }
      };
      dCodeSetup.Framework = this;
      dCodeSetup.ConfigEnable = configEnable;
      dCodeSetup.Owner = WinMain;
      dCodeSetup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      dCodeSetup.ShowDialog();
    }
    DlgSimpleTabsUtils configNextDlg;
    /// <summary>
    /// Opens a tab dialog built from ConfigNextTabs, or shows a notice when there are no tabs.
    /// OnConfigNextChanged fires whenever the dialog closes.
    /// </summary>
    protected void ConfigNextShow()
    {
      if(!ConfigNextTabs.IsTabs)
      {
        System.Windows.MessageBox.Show(GetText("FWNoConfig"), "Konfigurace aplikace", MessageBoxButton.OK);
        return;
      }
      // Width and height of the dialog are both set from MainPanelRefButtonWidth (600).
      configNextDlg = new DlgSimpleTabsUtils() { WidthDlg = MainPanelRefButtonWidth, HeightDlg = MainPanelRefButtonWidth, Owner = WinMain, StartupLocation = WindowStartupLocation.CenterOwner, Header = $"{InfoAppStatic.Info.Base.AppNameShort} {InfoAppStatic.Info.Base.ProgVer} - Konfigurace", NoCancelButton = true };
      configNextDlg.OnDlgClosed += (bool value) =>
      {
        if (OnConfigNextChanged != null)
          OnConfigNextChanged();
      };
      configNextDlg.Show(ConfigNextTabs.Tabs);
    }
    /// <summary>
    /// Builds a text with one line per author field. The key is the field name plus the author
    /// type, looked up among the task's texts first. GetText never returns null, so a missing key
    /// adds its "[taskIdent//key]" form as a line.
    /// </summary>
    public string GetAuthorItems(string taskIdent, EnumAutorType autorType)
    {
      string[] authorItems = new string[] { "AuthorName", "AuthorDate", "AuthorVers", "AuthorCont", "AuthorDesc" };
      string autorStr = string.Empty;
      foreach (var item in authorItems)
      {
        var text = GetText(item + autorType.ToString(), taskIdent);
        if (text != null)
          autorStr += text + "\n";
      }
      return autorStr;
    }
    /// <summary>
    /// Switches between a compact control row (20 px, 15 pt label) and the normal one. The normal
    /// height is 80 px, or 115 px when the second button row has items, the same values
    /// TaskControlButtons produces. After the layout refresh, the running task gets a TaskSpace
    /// size change.
    /// </summary>
    public void Uspora(bool usporaYes = false)
    {
      if (usporaYes == uspora)
        return;
      uspora = usporaYes;

      if (uspora)
      {
        mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(20);
        mainGUI.panelTaskControl.InfoLabel.FontSize = 15;
        mainGUI.panelTaskControl.InfoLabel.Height = 20;
      }
      else
      {
        if (mainGUI.panelTaskControl.StackPanelButtons2.Children.Count == 0)
        {
          mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(80);
        }
        else
        {
          mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(115);
        }
        mainGUI.panelTaskControl.InfoLabel.FontSize = 26;
        // NaN makes the label height automatic again.
        mainGUI.panelTaskControl.InfoLabel.Height = Double.NaN;
      }

      mainGUI.GridRoot.InvalidateArrange();
      mainGUI.GridRoot.UpdateLayout();
      if (IsModuleCorrect)
        Modules.IModulesAndTasks[moduleActual.taskType].TaskSizeChange(EnumSizeChange.TaskSpace);
    }
    /// <summary>
    /// Walks every section, group and block of TasksInModule. For each FrmTaskConfig, it reads the
    /// static TaskInternalName field of the configured class by reflection. Class names starting
    /// with "FrameworkClasses" are looked up in the framework assembly, all others in the program
    /// assembly. Tasks whose field yields null are left out.
    /// </summary>
    List<KeyAndValue<string, string>> TextFileForTasks(string ident, FrmModuleTasksConfig frmModuleTasksConfig, Assembly assembly = null, Assembly assemblyFrm = null)
    {
      List<KeyAndValue<string, string>> result = new List<KeyAndValue<string, string>>();

      foreach (var section in TasksInModule.sections)
      {
        foreach (var group in section.groups)
        {
          foreach (var block in group.blocks)
          {
            if (block.tasks != null)
            {
              foreach (var item in block.tasks)
              {
                if (item is FrmTaskConfig)
                {
                  FrmTaskConfig tc = (FrmTaskConfig)item;
                  object tIdent = FrameworkUtils.InvokeDynamic(tc.Class.StartsWith("FrameworkClasses") ? assemblyFrm : assembly, tc.Class, "TaskInternalName", BindingFlags.GetField);
                  if (tIdent != null)
                  {
                    string tIdentStr = (string)tIdent;
                    result.Add(new KeyAndValue<string, string>() { Key = tIdentStr, Value = tc.Texts });
                  }
                }
              }
            }
          }
        }
      }
      // An empty list is turned into null, and InitModuleTasksTexts skips the per-task text
      // loading when it gets null.
      if (result != null && result.Count > 0)
        return result;
      return null;
    }
    protected void InitGUI()
    {
    }
    protected MainGUI mainGUI;
    /// <summary>
    /// Sizes in pixels for task buttons and reference buttons. MainPanelRefButtonWidth also sizes
    /// the next-config dialog.
    /// </summary>
    protected const int MainPanelButtonWidth = 200;
    protected const int MainPanelButtonHeight = 100;
    protected const int MainPanelRefButtonWidth = 600;
    protected const int MainPanelRefButtonHeight = 50;
    /// <summary>
    /// Margin of the block titles in the task column.
    /// </summary>
    Thickness polozkykMargin = new Thickness(20, 0, 20, 0);

    /// <summary>
    /// Set by a canvas TouchDown. The next canvas left mouse down, which can be the mouse event
    /// promoted from that touch, is skipped once and clears the flag.
    /// </summary>
    bool touchYes = false;
    /// <summary>
    /// Window bounds saved by FullScreen when it enters full screen and restored when it leaves.
    /// </summary>
    Int32Rect windowOldPosition;

    public DelegateUniversalVoidToVoid OnConfigNextChanged;
    public DelegateUniversalVoidToVoid OnAppClose;

    /// <summary>
    /// IsTabs decides both whether the next-config button is visible and whether ConfigNextShow
    /// opens a dialog.
    /// </summary>
    public TabControlItemInfosStore ConfigNextTabs = new TabControlItemInfosStore();



    /// <summary>
    /// Rebuilds the task space as a 220 px group column and a star-width task column. The info row
    /// grows to 95 px and the control row is hidden. The group shown is frmGroupIn if given,
    /// otherwise frmGroupLast, otherwise the first group of the first section. TasksInModule must
    /// have at least one section with at least one group.
    /// </summary>
    protected void PanelMainGroupSelection(FrmGroup frmGroupIn = null)
    {
      // Grid - Main
      mainGUI.GridRoot.RowDefinitions[0].Height = new GridLength(95);
      mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(0);

      mainGUI.panelMain.GBCfgNext.Visibility = ConfigNextTabs.IsTabs? Visibility.Visible: Visibility.Collapsed;

      mainGUI.panelMain.GBProfile.Visibility = FrameworkStatic.SetupApp.Items.ProfileEnable? Visibility.Visible: Visibility.Collapsed;
      // The short description is preferred, with the modules' DialogText as fallback, followed by
      // the startup date in parentheses as dd.MM.yyyy.
      mainGUI.panelMain.InfoLabel.Text = (!string.IsNullOrWhiteSpace(InfoAppStatic.Info.Desc.Short) ? InfoAppStatic.Info.Desc.Short : Modules.DialogText) + " (" + dateTimeActual.ToString(@"dd\.MM\.yyyy") + ")";
      // Panel Spece - Group/Items
      mainGUI.panelTaskSpaceGrid.Children.Clear();
      mainGUI.panelTaskSpaceGrid.ColumnDefinitions.Clear();
      mainGUI.panelTaskSpaceGrid.RowDefinitions.Clear();

      mainGUI.panelTaskSpaceGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(220) });
      mainGUI.panelTaskSpaceGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });
      mainGUI.panelTaskSpaceGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) });
      mainGUI.panelTaskSpaceGrid.UpdateLayout();
      mainGUI.panelTaskSpaceGrid.Background = Brushes.GetSolidColorBrush(System.Windows.Media.Colors.White);

      ScrollViewer canvasGroup = new ScrollViewer() { MinHeight = 100, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Margin = new Thickness(0, 0, 3, 0) };
      mainGUI.panelTaskSpaceGrid.Children.Add(canvasGroup);
      Grid.SetRow(canvasGroup, 0);
      Grid.SetColumn(canvasGroup, 0);

      StackPanel stackPanelButtons = new StackPanel() { Orientation = Orientation.Vertical, FlowDirection = FlowDirection.LeftToRight };
      canvasGroup.Content = stackPanelButtons;
      canvasGroup.Background = graphicsTheme.GetBrush("BrushGroups");


      ScrollViewer canvasTask = new ScrollViewer() { MinHeight = 100, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
      mainGUI.panelTaskSpaceGrid.Children.Add(canvasTask);
      Grid.SetRow(canvasTask, 0);
      Grid.SetColumn(canvasTask, 1);

      StackPanel stackPanelTasks = new StackPanel() { Orientation = Orientation.Vertical, FlowDirection = FlowDirection.LeftToRight, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
      canvasTask.Content = stackPanelTasks;
      canvasTask.Background = graphicsTheme.GetBrush("BrushTasks");

      bool groupYesEnable = false;
      Style btnStlGroupF = (Style)mainGUI.panelMain.Resources["ButStlGroups"];
      foreach (var section in TasksInModule.sections)
      {
        // Sections and groups that are both disabled and hidden are left out. Disabled ones that
        // are not hidden are shown with a disabled button.
        if (section.Enable == false && section.Hide == true)
          continue;
        StackPanel stackPanelTest = new StackPanel() { Orientation = Orientation.Vertical, FlowDirection = FlowDirection.LeftToRight, VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch };
        var sectionName = GetText(section.Name, "AP");
        stackPanelButtons.Children.Add(new GroupBox() { Content = stackPanelTest, Header = sectionName, Margin = new Thickness(2), FontSize = 22, FontWeight = FontWeights.Bold, BorderBrush = Brushes.GetSolidColorBrush(Colors.Black) });
        foreach (var group in section.groups)
        {
          if (group.Enable == false && group.Hide == true)
            continue;
          Button grupBut = new Button() { Content = GetText(group.Name, "AP"), Height = 40, MinWidth = 100, Margin = new Thickness(3, 2, 3, 2), Tag = group, Style = btnStlGroupF };
          stackPanelTest.Children.Add(grupBut);
          grupBut.Click += (object sender, RoutedEventArgs e) =>
          {
            // The group is read back from the button's Tag and remembered, so Back and later
            // redraws return to it.
            frmGroupLast = (FrmGroup)((Button)sender).Tag;
            PanelMainTaskSelection(stackPanelButtons, stackPanelTasks, frmGroupLast);
          };
          groupYesEnable = true;
          if (group.Enable == false && group.Hide == false)
            grupBut.IsEnabled = false;
        }
      }
      if (frmGroupIn != null)
        frmGroupLast = frmGroupIn;
      // When no group button was created at all, the first group is used even if a group was
      // passed in.
      if (frmGroupLast == null || groupYesEnable == false)
        frmGroupLast = TasksInModule.sections[0].groups[0];
      PanelMainTaskSelection(stackPanelButtons, stackPanelTasks, frmGroupLast);
    }
    protected TextBlock taskInfoText;
    /// <summary>
    /// Fills the task column for one group. A block can show a title, then a horizontal row of task
    /// and reference buttons, with text items (read-only rich text) added to the column itself. The
    /// selected group's button is colored red and the others black. Loading text files is awaited,
    /// so the column can fill in over several dispatcher turns.
    /// </summary>
    protected async void PanelMainTaskSelection(StackPanel stackPanelButtons, StackPanel stackPanel, FrmGroup frmGroupIn)
    {
      Assembly assemblyFramework = Assembly.GetExecutingAssembly();
      Style buttonTaskStyle = (Style)mainGUI.panelMain.Resources["ButStlTask"];

      // The group buttons sit in each section's group box; a button's Tag holds its group.
      foreach (Button button in stackPanelButtons.Children.OfType<GroupBox>().SelectMany(groupBox => ((StackPanel)groupBox.Content).Children.OfType<Button>()))
      {
        if (button.Tag == frmGroupIn)
          button.Foreground = Brushes.GetSolidColorBrush(Colors.Red);
        else
          button.Foreground = Brushes.GetSolidColorBrush(Colors.Black);
      }

      bool taskYes = false;

      stackPanel.Children.Clear();
      // Each call clears the column first, so choosing another group fully replaces its contents.
      stackPanel.Background = new SolidColorBrush(Colors.Transparent);

      var actGroup = frmGroupIn;
      if (actGroup == null)
        actGroup = TasksInModule.sections[0].groups[0];

      var taskStackPanel = stackPanel;
      bool blockYes = false;
      foreach (var block in actGroup.blocks)
      {
        if (block.Enable == false && block.Hide == true)
          continue;

        if (!string.IsNullOrWhiteSpace(block.Name))
        {
          TextBlock textBlock = new TextBlock() { Text = GetText(block.Name, "AP"), FontSize = block.FontSize, Margin = polozkykMargin, Foreground = new SolidColorBrush(block.color), FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Padding = new Thickness(5) };
          stackPanel.Children.Add(textBlock);
        }
        // Every block that is not both disabled and hidden gets its own centered horizontal row,
        // even when it has no tasks.
        taskStackPanel = new StackPanel() { Orientation = Orientation.Horizontal, FlowDirection = FlowDirection.LeftToRight, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
        stackPanel.Children.Add(taskStackPanel);

        if (block.tasks == null || block.tasks.Count == 0)
          continue;
        {
          stackPanel.Children.Add(new TextBlock() { Height = 10 });
          // From the first block with tasks on, blockYes stays true. Every task button after that,
          // in this block and in later ones, is followed by a thick vertical separator line.
          blockYes = true;
        }

        foreach (var frmItem in block.tasks)
        {
          // A text item loads a XAML fragment from the data storage into a transparent read-only
          // RichTextBox. Placeholders are filled in first when the app-text or authors markers are
          // present.
          if (frmItem is FrmTextConfig)
          {
            FrmTextConfig txtf = (FrmTextConfig)frmItem;
            RichTextBox textBox = new RichTextBox() { IsReadOnly = true , Background = new SolidColorBrush(Colors.Transparent), BorderBrush= null};
            stackPanel.Children.Add(textBox);

            string textFileXaml = GetDataPathFileSymb(txtf.File);
            string textFileXamlText = await ServerAppDataFiles.LoadFileAsText(string.Empty, textFileXaml);

            bool thisAppTextExist = false;
            // Only these two markers start placeholder replacement. A file with other placeholders
            // but neither marker is loaded unchanged.
            if (textFileXamlText.Contains("###AppTextFull###") || textFileXamlText.Contains("###AppAutors###"))
                {
              // New personalized text
              StringBuilder adjustedText = new StringBuilder(textFileXamlText);

              if (textFileXamlText.Contains("###AppTextFull###"))
                {
                // The inserted values can contain XAML such as "<LineBreak />", so the loaded text
                // has to stay a valid XAML flow fragment after replacement. The short text,
                // name/version, profile, target and user placeholders are only replaced inside
                // this branch.
                adjustedText.Replace("###AppTextFull###", InfoAppStatic.Info.Desc.Full);
                adjustedText.Replace("###AppTextShort###", InfoAppStatic.Info.Desc.Short);
                adjustedText.Replace("###AppNameVer###", InfoAppStatic.Info.Base.AppNameShort + " " + InfoAppStatic.Info.Base.AppIdent + " / " + InfoAppStatic.Info.Base.ProgVer + " / " + InfoAppStatic.Info.Base.System + " / " + InfoAppStatic.Info.Base.Language);
                adjustedText.Replace("###ProfileName###", FrameworkStatic.SetupApp.Items.ProfileEnable ? "Profil: " + ProfileStatic.Profiles.ProfileActual + "<LineBreak />" : string.Empty);
                adjustedText.Replace("###TargetArea###", !string.IsNullOrWhiteSpace(InfoUserStatic.Info.TargetArea) ? "Oblast: " + InfoUserStatic.Info.TargetArea + "<LineBreak />" : string.Empty);
                adjustedText.Replace("###TargetLoc###", !string.IsNullOrWhiteSpace(InfoUserStatic.Info.TargetLocation) ? "Zaměření: " + InfoUserStatic.Info.TargetLocation + "<LineBreak />" : string.Empty);
                // User lines stay empty when activation is off, or when activation is local-only
                // and no user type is set.
                if (InfoAppStatic.Info.AppActivation.Flags == AppActConstants.EnumAppActFlags.None || (InfoAppStatic.Info.AppActivation.Flags.HasFlag(AppActConstants.EnumAppActFlags.AppLocalOnly) && InfoUserStatic.Info.UserType == EnumUserType.None))
                  {
                  adjustedText.Replace("###UserType###", string.Empty);
                  adjustedText.Replace("###UserIdent###", string.Empty);
                  adjustedText.Replace("###UserValidTo###", string.Empty);
                  }
                else
                  {
                  adjustedText.Replace("###UserType###", "Typ uživatele: " + UserTypeStr);
                  adjustedText.Replace("###UserIdent###", InfoUserStatic.Info.UserType == EnumUserType.None ? "<LineBreak/>(Musíte aktivovat aplikaci v 'Základní nastavení')" : ("<LineBreak/>Kód uživatele: " + InfoUserStatic.Info.Ident));
                  // The valid-to date comes from the valid items of the stored password. Null
                  // gives a fixed "unlimited" text, and when no user type is set the line is left
                  // empty.
                  DateTime? dtt = UserIdentAndPsw.ValidTimeTo(UserIdentAndPsw.GetOnlyValidItems(InfoUserStatic.Info.Psw, false, true));
                  adjustedText.Replace("###UserValidTo###", InfoUserStatic.Info.UserType== EnumUserType.None? string.Empty: ("<LineBreak/>Platnost do: " + (dtt==null?"Neomezeno":dtt.Value.ToString("dd'.'MM'.'yyyy"))));
                  }
                adjustedText.Replace("###AppTextDesc###", InfoAppStatic.Info.Desc.Info);


                var sss = string.Empty;
                // The configured task lines are joined with "<LineBreak />" without a trailing
                // break. For example, ["A", "B"] gives "A<LineBreak />B".
                for (int i = 0; i < ConfigMain.appTextTasks.Count; i++)
                  {
                  sss += ConfigMain.appTextTasks[i];
                    if (i < ConfigMain.appTextTasks.Count - 1)
                      sss += "<LineBreak />";
                  }
                adjustedText.Replace("###AppTextTasks###", sss);
                }
              if (textFileXamlText.Contains("###AppAutors###"))
              {
                // Builds one centered bold Paragraph for all authors. For each author: a green
                // header line, info, bold name followed by contact, address and note. Blank fields
                // are skipped, and each written part ends with a line break.
                StringBuilder adjustedTextAuth = new StringBuilder();
                adjustedTextAuth.Append("<Paragraph FontSize=\"20\" TextAlignment=\"Center\" FontWeight=\"Bold\" Margin=\"0\">");
                {
                  foreach (var autorItem in InfoAuthorsStatic.Infos)
                  {
                    if (!string.IsNullOrWhiteSpace(autorItem.Header))
                    {
                      adjustedTextAuth.Append("<LineBreak />");
                      adjustedTextAuth.Append("<Span FontSize=\"25\" Foreground=\"Green\" FontWeight=\"ExtraBold\">");
                      adjustedTextAuth.Append("--- ").Append(autorItem.Header).Append(" ---");
                      adjustedTextAuth.Append("</Span>");
                      adjustedTextAuth.Append("<LineBreak />");
                    }
                    if (!string.IsNullOrWhiteSpace(autorItem.Info))
                    {
                      adjustedTextAuth.Append(autorItem.Info).Append("<LineBreak />");
                    }
                    if (!string.IsNullOrWhiteSpace(autorItem.Name) || !string.IsNullOrWhiteSpace(autorItem.Contact))
                    {
                      if (!string.IsNullOrWhiteSpace(autorItem.Name))
                      {
                        adjustedTextAuth.Append("<Span FontSize=\"23\" FontWeight=\"ExtraBold\">");
                        adjustedTextAuth.Append(autorItem.Name);
                        adjustedTextAuth.Append("</Span> ");
                      }
                      if (!string.IsNullOrWhiteSpace(autorItem.Contact))
                      {
                        adjustedTextAuth.Append(autorItem.Contact);
                      }
                      adjustedTextAuth.Append("<LineBreak />");
                    }
                    if (!string.IsNullOrWhiteSpace(autorItem.Address))
                    {
                      adjustedTextAuth.Append(autorItem.Address).Append("<LineBreak />");
                    }
                    if (!string.IsNullOrWhiteSpace(autorItem.Note))
                    {
                      adjustedTextAuth.Append(autorItem.Note).Append("<LineBreak />");
                    }
                  }
                }
                adjustedTextAuth.Append("</Paragraph>");

                adjustedText.Replace("###AppAutors###", adjustedTextAuth.ToString());
                }


              MemoryStream mss = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(adjustedText.ToString()));
                // Set before loading, so if loading the adjusted text fails, the error is shown
                // and the raw text is not tried as well.
                thisAppTextExist = true;

                try
                  {
                  TextRange tr = new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd);
                  tr.Load(mss, DataFormats.Xaml);
                  taskYes = true;
                }
                catch (Exception ee)
                  {
                  System.Windows.MessageBox.Show(ee.ToString());
                  }
              }
            // Files without either marker are loaded as they are. A parse error shows the
            // exception text in a message box.
            if (thisAppTextExist == false)
              try
                {
                TextRange tr = new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd);
                    MemoryStream mss = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(textFileXamlText));
                    tr.Load(mss, DataFormats.Xaml);
                    taskYes = true;
                }
                catch (Exception ee)
                  {
                  System.Windows.MessageBox.Show(ee.ToString());
                  }
            }
          //......... FrmTaskConfig
          if (frmItem is FrmTaskConfig)
          {
            // taskYes is set before the hide check, so a group whose only tasks are hidden still
            // does not show the empty-group message.
            taskYes = true;
            FrmTaskConfig frmTaskConfig = (FrmTaskConfig)frmItem;
            if (frmTaskConfig.Enable == false && frmTaskConfig.Hide == true)
              continue;

            // An entry bound with the configured SubTask is preferred; an entry without a subtask
            // serves every config of its class. Items never bound (disabled section) are skipped.
            TaskEntry oneItem = frmTaskConfig.moduleItems?.FirstOrDefault(item => item.subTask == frmTaskConfig.SubTask) ?? frmTaskConfig.moduleItems?.FirstOrDefault();
            if (oneItem == null)
              continue;
            // The Tag carries the chosen TaskEntry, which the click handler passes to
            // StartTaskWithParams.
            Button btn = new Button() { VerticalAlignment = VerticalAlignment.Center, Width = 200, Height = 100, FontSize = 50, FontWeight = FontWeights.Bold, Tag = oneItem, Padding = new Thickness(2, 2, 5, 5), Style = buttonTaskStyle };

            // The picture resource falls back to "0Images/None". ".png" is appended, and it is
            // loaded from the framework assembly, or from the program assembly for entries with
            // notFramework set.
            string picture = @"0Images/None";
            if (!string.IsNullOrEmpty(oneItem.pictureName))
              picture = oneItem.pictureName;
            Assembly assembly = oneItem.notFramework ? ProgAppAssembly : assemblyFramework;
            StackPanel spBut = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Vertical, FlowDirection = System.Windows.FlowDirection.LeftToRight, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Left };
            spBut.Width = btn.Width - 7;
            spBut.Height = btn.Height - 7;
            spBut.Children.Add(new System.Windows.Controls.Image() { Source = ResourceHelper.GetBitmapImage(picture + ".png", ResourceHelper.EnumLocation.AssemblyDir, assembly), Stretch = Stretch.Uniform, Height = 63, VerticalAlignment = System.Windows.VerticalAlignment.Stretch });
            // The short title is looked up with the task's own text key and subtask first, so
            // per-task files registered in InitModuleTasksTexts take priority over the shared AP
            // and FW texts.
            spBut.Children.Add(new TextBlock() { Text = GetText("TitleShort", oneItem.taskName, oneItem.subTask), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom, FontSize = 20 });
            btn.Content = spBut;

            if (!string.IsNullOrWhiteSpace(oneItem.taskName))
              System.Windows.Controls.ToolTipService.SetToolTip(btn, GetText("Title", oneItem.taskName, oneItem.subTask));
            taskStackPanel.Children.Add(btn);
            btn.Click += (object sender, RoutedEventArgs e) =>
            {
              if ((ConfigMain.settingsServer & EnumCommunWithServer.ServerCommunEnable) != 0)
              {
                System.Windows.MessageBox.Show(GetText("FWCodeErrTxt"), GetText("FWCodeErrHdr"), MessageBoxButton.OK);
              }

              StartTaskWithParams((TaskEntry)((Button)sender).Tag);
            };
            if (blockYes)
            {
              taskStackPanel.Children.Add(new System.Windows.Shapes.Line() { Stroke = Brushes.GetSolidColorBrush(Colors.Black), StrokeThickness = 10, Width = 10 });
            }

            // Disabled tasks that are not hidden stay visible with a disabled button.
            if (frmTaskConfig.Enable == false && frmTaskConfig.Hide == false)
              btn.IsEnabled = false;
          }
          //............ FrmRefConfig
          if (frmItem is FrmRefConfig)
          {
            // A reference item becomes a wide 600×50 button whose text is scaled to fit by a
            // Viewbox. Clicking it opens the referenced PDF with the language suffix appended.
            FrmRefConfig frmRef = (FrmRefConfig)frmItem;
            Button btn = new Button()
            {
              VerticalAlignment = VerticalAlignment.Center,
              Width = MainPanelRefButtonWidth,
              Height = MainPanelRefButtonHeight,
              Padding = new Thickness(2, 0, 2, 0),
              Margin = new Thickness(1),
              Tag = frmRef,
            };
            btn.Content = new Viewbox() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Child = new TextBlock() { Text = GetText(frmRef.Text, "AP"), FontWeight = FontWeights.Bold } }; 
            taskStackPanel.Children.Add(btn);
            btn.Click += (object sender, RoutedEventArgs e) =>
            {
              FrmRefConfig r = (FrmRefConfig)((Button)sender).Tag;
              ShowManual(GetFileNameWithLanguageAndExtension(r.File, EnumExtensionType.PDF));
            };
            taskYes = true;

          }
        }
      }
      if (taskYes == false)
      {
        TextBlock tb = new TextBlock() { Text = FrameworkCommon.GetText("FWNoModuleInGroup"), TextWrapping = TextWrapping.Wrap, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, FontSize = 40, FontWeight = FontWeights.Bold, TextAlignment = TextAlignment.Center };
        stackPanel.Children.Add(tb);
      }
    }
    /// <summary>
    /// Switches the task space from the menu to a task. It creates the task instance on first use,
    /// lays out the task's GUI items in rows and wires their input to the task, then sends the Init
    /// action. It returns false when the instance cannot be created. Every return path calls
    /// EndInit to match the BeginInit at the start.
    /// </summary>
    protected bool StartTaskWithParams(TaskEntry oneItem)
    {
      mainGUI.GridRoot.BeginInit();
      mainGUI.panelTaskSpaceGrid.Background = oneItem.defaultBackground?graphicsTheme.GetBrush("BrushTasks"): Brushes.GetSolidColorBrush(Colors.White);
      moduleActual = oneItem;

      #region Pridani do pole TaskMain... +++++++++++++++++++++++++++
      // The info row is hidden. 3 × 45 px is a starting height for the control row, replaced below
      // by the height TaskControlButtons returns.
      mainGUI.GridRoot.RowDefinitions[0].Height = new GridLength(0);
      mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(3 * 45);

      try
      {
        if (mainGUI != null && mainGUI.panelTaskSpaceGrid != null && mainGUI.panelTaskSpaceGrid.Children.Count > 0)
        {
          while (mainGUI.panelTaskSpaceGrid.Children.Count > 0)
          {
            mainGUI.panelTaskSpaceGrid.Children.RemoveAt(0);
          }
        }
        mainGUI.panelTaskSpaceGrid.ColumnDefinitions.Clear();
        mainGUI.panelTaskSpaceGrid.RowDefinitions.Clear();
      }
      catch
      {
      }

      mainGUI.panelTaskSpaceGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });

      // A null placeholder is stored first so the creation step below can fill it. After a failed
      // creation the null stays, and IsModuleCorrect reports false for that task.
      if (!Modules.IModulesAndTasks.ContainsKey(moduleActual.taskType))
        Modules.IModulesAndTasks.Add(moduleActual.taskType, null);
      if (Modules.IModulesAndTasks[moduleActual.taskType] == null)
      {
        if (oneItem.notFramework)
        {
          try
          {
            // The task type is created by full name from the program assembly, or from the
            // framework assembly below, and cast to IModuleTask. A failure shows the exception and
            // aborts the start.
            Modules.IModulesAndTasks[moduleActual.taskType] = (IModuleTask)ProgAppAssembly.CreateInstance(moduleActual.taskType.FullName);
          }
          catch(Exception ee)
          {
            System.Windows.MessageBox.Show(ee.ToString());
            mainGUI.GridRoot.EndInit();
            return false;
          }
        }
        else
        {
          try
          {
            Modules.IModulesAndTasks[moduleActual.taskType] = (IModuleTask)Assembly.GetExecutingAssembly().CreateInstance(moduleActual.taskType.FullName);
          }
          catch (Exception ee)
          {
            System.Windows.MessageBox.Show(ee.ToString());
            mainGUI.GridRoot.EndInit();
            return false;
          }
        }
        if (Modules.IModulesAndTasks[moduleActual.taskType] == null)
        {
          mainGUI.GridRoot.EndInit();
          return false;
        }
        // Only a newly created task gets Framework, its first StartUpParams and the Created
        // action. Later starts reuse the stored instance and skip this block.
        Modules.IModulesAndTasks[moduleActual.taskType].Framework = this;
        Modules.IModulesAndTasks[moduleActual.taskType].StartUpParams(oneItem);
        Modules.IModulesAndTasks[moduleActual.taskType].TaskMainAction(EnumAppAction.Created);
      }
      // Runs on every start, so a new instance receives StartUpParams twice and a reused one gets
      // the parameters of the entry now being started.
      Modules.IModulesAndTasks[moduleActual.taskType].StartUpParams(oneItem);

      int taskControlButtonsRowHeight = TaskControlButtons(oneItem);
      mainGUI.GridRoot.RowDefinitions[1].Height = new GridLength(taskControlButtonsRowHeight);

      int actualRow = 0;
      // Items are laid out in dictionary order, with a 10 px spacer row between them. For example,
      // three items take rows 0, 2 and 4, with spacers in rows 1 and 3, each holding a disabled 1
      // px black line unless noHorLines is set.
      foreach(var gui in Modules.IModulesAndTasks[moduleActual.taskType].TaskGUIItems.Values)
      {
        if (actualRow > 0)
        {
          mainGUI.panelTaskSpaceGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(10, GridUnitType.Pixel) });
          if (!oneItem.noHorLines)
          {
            GridSplitter gridSplitter = new GridSplitter() { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Center, Background = new SolidColorBrush(Colors.Black), Height = 1, IsEnabled = false };
            mainGUI.panelTaskSpaceGrid.Children.Add(gridSplitter);
            Grid.SetRow(gridSplitter, actualRow);
          }
          ++actualRow;
        }
        // Int32.MaxValue as the item's height means star sizing. Any other value is a fixed height
        // in pixels.
        mainGUI.panelTaskSpaceGrid.RowDefinitions.Add(new RowDefinition() { Height = gui.height == Int32.MaxValue ? new GridLength(10, GridUnitType.Star) : new GridLength(gui.height, GridUnitType.Pixel) });

        #region Grid
        // Exactly one GUI kind is used per item, checked in this order: Grid, then Canvas, then
        // Viewport3D, then a plain control.
        if ((gui.guiItem & EnumGUIItem.Grid) != 0)
        {
          Grid gridTask = new Grid() { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch, Tag = gui };
          Border gridBorder = new Border() { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch, Child = gridTask };

          mainGUI.panelTaskSpaceGrid.Children.Add(gridBorder);
          Grid.SetRow(gridBorder, actualRow);

          gridBorder.SizeChanged += (sender, e) =>
          {
            Modules.IModulesAndTasks[moduleActual.taskType].TaskSizeChange(EnumSizeChange.TaskBorder);
          };

          gui.grid = gridTask;
          gridTask.MouseLeftButtonDown += (object sender, MouseButtonEventArgs e) =>
          {
            if (!InputEnable)
              return;
            // Passes on the column and row of the clicked element inside the task grid and the
            // item's number taken from the Tag. Clicks are dropped while InputEnable is false.
            Modules.IModulesAndTasks[moduleActual.taskType].TaskGridMousePosition(EnumMouseAction.LeftDown,
              Grid.GetColumn((FrameworkElement)e.OriginalSource), Grid.GetRow((FrameworkElement)e.OriginalSource), ((TaskGUIItem)((Grid)sender).Tag).number);
          };
          gridTask.SizeChanged += (object sender, SizeChangedEventArgs e) =>
          {
            Modules.IModulesAndTasks[moduleActual.taskType].TaskSizeChange(EnumSizeChange.TaskGrid);
          };
        }
        #endregion
        #region Canvas
        else if ((gui.guiItem & EnumGUIItem.Canvas) != 0)
        {
          Canvas canvasTask = new Canvas() { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch, Tag = gui };

          if (gui.grid != null)
            gui.grid.Children.Add(canvasTask);
          mainGUI.panelTaskSpaceGrid.Children.Add(canvasTask);
          Grid.SetRow(canvasTask, actualRow);

          gui.canvas = canvasTask;
          canvasTask.SizeChanged += (object sender, SizeChangedEventArgs e) =>
          {
            Modules.IModulesAndTasks[moduleActual.taskType].TaskSizeChange(EnumSizeChange.TaskCanvas);
          };

          // Leaving e.Handled false lets the click keep bubbling to parent elements after the task
          // has seen it.
          canvasTask.MouseLeftButtonDown += (object sender, MouseButtonEventArgs e) =>
          {
            if (touchYes)
            {
              touchYes = false;
              return;
            }
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.LeftDown, e.GetPosition(canvasTask), ((TaskGUIItem)((Canvas)sender).Tag).number);
            e.Handled = false;
          };
          canvasTask.MouseLeftButtonUp += (object sender, MouseButtonEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.LeftUp, e.GetPosition(canvasTask), ((TaskGUIItem)((Canvas)sender).Tag).number);
          };
          canvasTask.MouseMove += (object sender, MouseEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.Move, e.GetPosition(canvasTask), ((TaskGUIItem)((Canvas)sender).Tag).number);
          };
          canvasTask.MouseRightButtonDown += (object sender, MouseButtonEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.RightDown, e.GetPosition(canvasTask), ((TaskGUIItem)((Canvas)sender).Tag).number);
            e.Handled = false;
          };
          canvasTask.MouseRightButtonUp += (object sender, MouseButtonEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.RightUp, e.GetPosition(canvasTask), ((TaskGUIItem)((Canvas)sender).Tag).number);
          };
          canvasTask.MouseWheel += (object sender, MouseWheelEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMouseWheel(EnumMouseAction.Wheel, e.Delta, ((TaskGUIItem)((Canvas)sender).Tag).number);
          };
          // A touch is reported as a left down. Handling it and setting touchYes keeps the
          // following mouse down from reaching the task a second time.
          canvasTask.TouchDown += (object sender, TouchEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.LeftDown, e.GetTouchPoint(canvasTask).Position, ((TaskGUIItem)((Canvas)sender).Tag).number);
            e.Handled = true;
            touchYes = true;
          };
          canvasTask.TouchUp += (object sender, TouchEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.LeftUp, e.GetTouchPoint(canvasTask).Position, ((TaskGUIItem)((Canvas)sender).Tag).number);
            e.Handled = true;
          };
        }
        #endregion
        #region ViewPort3D
        else if ((gui.guiItem & EnumGUIItem.ViewPort3D) != 0)
        {
          // The 3D viewport sits in a white Border. Mouse positions are measured against the
          // Border and reported through TaskCanvasMousePosition.
          Viewport3D panelTaskSpaceCanvas = new Viewport3D() { MinWidth = 500, MinHeight = 500, Tag = gui };
          Border border = new Border() { Child = panelTaskSpaceCanvas, Background = new SolidColorBrush(Colors.White), Tag = gui };

          mainGUI.panelTaskSpaceGrid.Children.Add(border);
          Grid.SetRow(border, actualRow);

          gui.viewport3D = panelTaskSpaceCanvas;

          border.MouseLeftButtonDown += (object sender, MouseButtonEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.LeftDown, e.GetPosition(border), ((TaskGUIItem)((Border)sender).Tag).number);
            e.Handled = false;
          };
          border.MouseLeftButtonUp += (object sender, MouseButtonEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.LeftUp, e.GetPosition(border), ((TaskGUIItem)((Border)sender).Tag).number);
          };
          border.MouseMove += (object sender, MouseEventArgs e) =>
          {
            if (!InputEnable)
              return;
            Modules.IModulesAndTasks[moduleActual.taskType].TaskCanvasMousePosition(EnumMouseAction.Move, e.GetPosition(border), ((TaskGUIItem)((Border)sender).Tag).number);
          };
        }
        #endregion

        else if (gui.control != null)
        {
          // A task-supplied control is placed in its row as it is.
          mainGUI.panelTaskSpaceGrid.Children.Add(gui.control);
          Grid.SetRow(gui.control, actualRow);
        }
        ++actualRow;
      }
      mainGUI.panelTaskSpaceGrid.UpdateLayout();
      #endregion
      // These are assigned after the layout update, so when the task handles Init its label, grid
      // and GUI items are already in place.
      Modules.IModulesAndTasks[moduleActual.taskType].MainLabel = mainGUI.panelTaskControl.InfoLabel;
      Modules.IModulesAndTasks[moduleActual.taskType].GridTaskGlobal = mainGUI.panelTaskSpaceGrid;
      Modules.IModulesAndTasks[moduleActual.taskType].TaskMainAction(EnumAppAction.Init);

      mainGUI.GridRoot.EndInit();
      return true;
    }
    /// <summary>
    /// Shows or hides one task control button row. Values of number other than First and Second
    /// change nothing.
    /// </summary>
    public void ButtonsSetEnable(EnumNumber number, bool visible)
    {
      switch (number)
      {
        case EnumNumber.First:
          // Rows 1 and 2 of PanelTaskControlGrid are the first and second button rows, each 35 px
          // tall when shown.
          mainGUI.panelTaskControl.PanelTaskControlGrid.RowDefinitions[1].Height = new GridLength(visible ? 35 : 0);
          break;
        case EnumNumber.Second:
          mainGUI.panelTaskControl.PanelTaskControlGrid.RowDefinitions[2].Height = new GridLength(visible ? 35 : 0);
          break;
      }
    }
    /// <summary>
    /// Closes the running task, clears the children of its canvases and grids, and redraws the menu
    /// at the last group. The instance stays in Modules.IModulesAndTasks, so starting the same task
    /// type again reuses it without a new Created action.
    /// </summary>
    protected void Back()
    {
      if (!IsModuleCorrect)
        return;
      Modules.IModulesAndTasks[moduleActual.taskType].TaskMainAction(EnumAppAction.Close);

      foreach (var gui in Modules.IModulesAndTasks[moduleActual.taskType].TaskGUIItems.Values)
      {
        if (gui.canvas != null)
          gui.canvas.Children.Clear();
        if (gui.grid != null)
          gui.grid.Children.Clear();
      }

      PanelMainGroupSelection(frmGroupLast);
    }
    List<Button> actualControlButtons = new List<Button>();

    /// <summary>
    /// Rebuilds the task control buttons from what the running task returns for rows 0 and 1 and
    /// returns the height the control row needs. The base is 45 px plus 35 px for each row with
    /// items. For example, items only in row 0 give 80, and items in both rows give 115.
    /// </summary>
    protected int TaskControlButtons(TaskEntry taskEntry)
    {
      actualControlButtons.Clear();
      int taskControlButtonsRowHeight = 45 * 1;

      mainGUI.panelTaskControl.StackPanelButtons.BeginInit();
      mainGUI.panelTaskControl.StackPanelButtons2.BeginInit();

      mainGUI.panelTaskControl.StackPanelButtons.Children.Clear();
      mainGUI.panelTaskControl.PanelTaskControlGrid.RowDefinitions[1].Height = new GridLength(35);
      mainGUI.panelTaskControl.StackPanelButtons2.Children.Clear();
      mainGUI.panelTaskControl.PanelTaskControlGrid.RowDefinitions[2].Height = new GridLength(0);

      Style style = (Style)mainGUI.panelMain.Resources["ButStlTaskCtrl"];

      // Pass 0 fills StackPanelButtons (grid row 1) and pass 1 fills StackPanelButtons2 (grid row
      // 2). Row 2 stays at height 0 unless the module returns items for pass 1.
      for (int inout = 0; inout < 2; inout++)
      {
        string[] controlButtonItems = Modules.IModulesAndTasks[moduleActual.taskType].ControlButtonsToGUI(inout);
        if (controlButtonItems != null && controlButtonItems.Length != 0)
        {
          if (inout == 1)
            mainGUI.panelTaskControl.PanelTaskControlGrid.RowDefinitions[2].Height = new GridLength(35);
          taskControlButtonsRowHeight += 35;
          foreach (var item in controlButtonItems)
          {
            // "XXXXX" adds a plain spacer text. "@Label" adds the label text "   Label: ". Neither
            // becomes a button.
            if (item == "XXXXX" || item.StartsWith("@"))
            {
              string addText = "   ";
              if (item.StartsWith("@"))
                addText += item.Substring(1) + ": ";
              TextBlock tb = new TextBlock() { Text = addText, FontSize = 20, Height = 30, FontWeight = FontWeights.Bold };

              if (inout == 0)
                mainGUI.panelTaskControl.StackPanelButtons.Children.Add(tb);
              else if (inout == 1)
                mainGUI.panelTaskControl.StackPanelButtons2.Children.Add(tb);
            }
            else
            {
              // Button texts use the key "X2" plus the item, looked up in the task's own texts
              // first.
              string buttonName = GetText("X2" + item, taskEntry.taskName, taskEntry.subTask);
              Button btn = new Button() { Content = $"  {buttonName}  ", Name = item, FontSize = 20, Height = 30, Tag = item, Margin = new Thickness(2, 0, 2, 0), BorderThickness = new Thickness(2) };
              btn.Style = style;

              btn.Click += (object sender, RoutedEventArgs e) =>
              {
                if (!IsModuleCorrect)
                  return;
                string param = (string)((Button)sender).Tag;
                // "FullScr", "Back" and "Info" are handled here. Every other name goes to the
                // task's TaskButton. Info opens the PDF manual of the entry's FrmTaskConfig.
                if (param == "FullScr")
                {
                  FullScreen();
                }
                else if (param == "Back")
                {
                  Back();
                }
                else if (param == "Info")
                  ShowManual(GetFileNameWithLanguageAndExtension(taskEntry.frmTask.Manual, EnumExtensionType.PDF));
                else
                  Modules.IModulesAndTasks[moduleActual.taskType].TaskButton((string)((Button)sender).Tag);
              };
              // Kept so that ControlButtonsState can find the current task's buttons by Name.
              actualControlButtons.Add(btn);

              if (inout == 0)
                mainGUI.panelTaskControl.StackPanelButtons.Children.Add(btn);
              else if (inout == 1)
                mainGUI.panelTaskControl.StackPanelButtons2.Children.Add(btn);
            }
          }
        }
      }
      mainGUI.panelTaskControl.StackPanelButtons.EndInit();
      mainGUI.panelTaskControl.StackPanelButtons2.EndInit();
      return taskControlButtonsRowHeight;
    }

    /// <summary>
    /// Changes only the current task's buttons whose Name is in buttonsNames and returns false when
    /// none match. SelectFirst marks the button named buttonsNames[0] extra-bold and blue and
    /// resets the other matched buttons to normal and black. Normal only makes them visible and
    /// black and does not touch IsEnabled or FontWeight.
    /// </summary>
    public bool ControlButtonsState(EnumControlButtonState controlButtonState, params string[] buttonsNames)
    {
      List<Button> controlButtonsTemp = new List<Button>();

      actualControlButtons.All((item) =>
      {
        if (buttonsNames.Contains(item.Name))
          controlButtonsTemp.Add(item);
        return true;
      });
      if (controlButtonsTemp.Count == 0)
        return false;
      controlButtonsTemp.All((item) =>
      {
        switch (controlButtonState)
        {
          case EnumControlButtonState.Normal:
            item.Visibility = Visibility.Visible;
            item.Foreground=Brushes.GetSolidColorBrush(Colors.Black);
            break;
          case EnumControlButtonState.EnableOn:
            item.IsEnabled = true;
            break;
          case EnumControlButtonState.EnableOff:
            item.IsEnabled = false;
            break;
          case EnumControlButtonState.VisibleOn:
            item.Visibility = Visibility.Visible;
            break;
          case EnumControlButtonState.VisibleOff:
            item.Visibility = Visibility.Collapsed;
            break;
          case EnumControlButtonState.SelectFirst:
            item.FontWeight= item.Name == buttonsNames[0]? FontWeights.ExtraBold: FontWeights.Normal;
            item.Foreground= Brushes.GetSolidColorBrush(item.Name == buttonsNames[0] ? Colors.Blue : Colors.Black);
            break;
        }
        return true;
      });
      return true;
    }
    void FullScreen()
    {
      // Full screen is recognised by a WindowStyle of None. Entering saves the window bounds,
      // truncated to whole numbers. Leaving restores them along with a resizable single-border
      // style.
      if (Application.Current.MainWindow.WindowStyle != WindowStyle.None)
      {
        windowOldPosition.X = (int)Application.Current.MainWindow.Left;
        windowOldPosition.Y = (int)Application.Current.MainWindow.Top;
        windowOldPosition.Width = (int)Application.Current.MainWindow.Width;
        windowOldPosition.Height = (int)Application.Current.MainWindow.Height;

        // Uses the screen that contains the window. The window takes that screen's working-area
        // left, width and height, with its top set to 0.
        var screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(WinMain).Handle);
        Application.Current.MainWindow.WindowStyle = WindowStyle.None;
        Application.Current.MainWindow.ResizeMode = ResizeMode.NoResize;

        Application.Current.MainWindow.Left = screen.WorkingArea.Left;
        Application.Current.MainWindow.Top = 0;
        Application.Current.MainWindow.Width = screen.WorkingArea.Width;
        Application.Current.MainWindow.Height = screen.WorkingArea.Height;
      }
      else
      {
        Application.Current.MainWindow.WindowStyle = WindowStyle.SingleBorderWindow;
        Application.Current.MainWindow.ResizeMode = ResizeMode.CanResize;

        Application.Current.MainWindow.Left = windowOldPosition.X;
        Application.Current.MainWindow.Top = windowOldPosition.Y;
        Application.Current.MainWindow.Width = windowOldPosition.Width;
        Application.Current.MainWindow.Height = windowOldPosition.Height;
      }
      // The host margin follows the mode: 3 in a normal window, 0 in full screen.
      mainControl.Margin = new Thickness(Application.Current.MainWindow.WindowStyle != WindowStyle.None ? 3 : 0);
    }
    /// <summary>
    /// Turns "Type:rest" into a relative data path and returns anything without a colon unchanged.
    /// For example, "ProgText:Foo.txt" maps to Programs/&lt;ProgName&gt;/Texts/Foo.txt. Only the
    /// part after the first colon is used, and Enum.Parse throws for a type name that is not in
    /// EnumDataPathType.
    /// </summary>
    string GetDataPathFileSymb(string pathIn)
    {
      if (pathIn.IndexOf(':') < 0)
        return pathIn;
      var sss = pathIn.Split(':');
      if (sss.Length == 1)
        return pathIn;
      EnumDataPathType dirBase = (EnumDataPathType)Enum.Parse(typeof(EnumDataPathType), sss[0]);
      string result = GetDataPathFile(dirBase, null, sss[1]);

      return result;
    }
    /// <summary>
    /// Builds the path from the innermost folder outward, starting with an empty string that
    /// Path.Combine drops, and appends dirs at the end. For example, ProgDataTask with taskName "T"
    /// and dirs ["a.xml"] gives Programs/&lt;ProgName&gt;/Data/T/a.xml. A null taskName becomes "",
    /// and an unlisted type returns only the joined dirs.
    /// </summary>
    public string GetDataPathFile(EnumDataPathType dirBase, string taskName, params string[] dirs)
    {
      string result = string.Empty;
      switch (dirBase)
      {
        case EnumDataPathType.Theme:
          result = Path.Combine("00Themes", result);
          break;

        case EnumDataPathType.Proj:
          result = Path.Combine("Projects", InfoAppStatic.Info.Base.ProjName, result);
          break;
        case EnumDataPathType.ProjDoc:
          result = Path.Combine("Docs", result);
          result = Path.Combine("Projects", InfoAppStatic.Info.Base.ProjName, result);
          break;


        case EnumDataPathType.Prog:
          result = Path.Combine(InfoAppStatic.Info.Ext.ProgName, result);
          result = Path.Combine("Programs", result);
          break;
        case EnumDataPathType.ProgDoc: result = Path.Combine("Docs", result);
          result = Path.Combine(InfoAppStatic.Info.Ext.ProgName, result);
          result = Path.Combine("Programs", result);
          break;
        case EnumDataPathType.ProgData: result = Path.Combine("Data", result);
          result = Path.Combine(InfoAppStatic.Info.Ext.ProgName, result);
          result = Path.Combine("Programs", result);
          break;
        case EnumDataPathType.ProgText:
          result = Path.Combine("Texts", result);
          result = Path.Combine(InfoAppStatic.Info.Ext.ProgName, result);
          result = Path.Combine("Programs", result);
          break;
        case EnumDataPathType.ProgSound:
          result = Path.Combine("Sounds", result);
          result = Path.Combine(InfoAppStatic.Info.Ext.ProgName, result);
          result = Path.Combine("Programs", result);
          break;

        case EnumDataPathType.ProgDataTask:
          result = Path.Combine(taskName + "", result);
          result = Path.Combine("Data", result);
          result = Path.Combine(InfoAppStatic.Info.Ext.ProgName, result);
          result = Path.Combine("Programs", result);
          break;


        case EnumDataPathType.Common:
          result = Path.Combine("50Commons", result);
          break;
        case EnumDataPathType.CommonPictures:
          result = Path.Combine("Pictures", result);
          result = Path.Combine("50Commons", result);
          break;
        case EnumDataPathType.CommonDoc:
          result = Path.Combine("Docs", result);
          result = Path.Combine("50Commons", result);
          break;
        case EnumDataPathType.CommonData:
          result = Path.Combine("Data", result);
          result = Path.Combine("50Commons", result);
          break;
        case EnumDataPathType.CommonText:
          result = Path.Combine("Texts", result);
          result = Path.Combine("50Commons", result);
          break;
        case EnumDataPathType.CommonSound:
          result = Path.Combine("Sounds", result);
          result = Path.Combine("50Commons", result);
          break;
      }
      if (dirs != null)
        foreach (var item in dirs)
          result = Path.Combine(result, item);
      return result;
    }
    /// <summary>
    /// Builds a setup path from the optional appFilesSetupPath, the actual profile folder,
    /// optionally the target area and location, a folder for dirType, and then dirs. For example,
    /// AppSetupTask with taskName "T" gives
    /// &lt;setup&gt;/&lt;profile&gt;/&lt;AppNameShort&gt;&lt;AppIdent&gt;/AppTasks/T. AppSetupTask
    /// needs a non-null taskName, because Path.Combine rejects null. Types not listed add no
    /// folder.
    /// </summary>
    public string GetSetupPathFile(EnumSetupPathType dirType, EnumPathParams pathParams = EnumPathParams.None, string taskName = null, params string[] dirs)
    {
      string result = string.Empty;

      if (!String.IsNullOrWhiteSpace(AppConfigMain.appFilesSetupPath))
        result = Path.Combine(result, AppConfigMain.appFilesSetupPath);
      result = Path.Combine(result, ProfileStatic.Profiles.ProfileActualDir);

      if (pathParams.HasFlag(EnumPathParams.TargetAraeAndLocation))
      {
      if (!string.IsNullOrWhiteSpace(InfoUserStatic.Info.TargetArea))
        result = Path.Combine(result, InfoUserStatic.Info.TargetArea);
      if (!string.IsNullOrWhiteSpace(InfoUserStatic.Info.TargetLocation))
        result = Path.Combine(result, InfoUserStatic.Info.TargetLocation);
      }
      switch (dirType)
      {
        case EnumSetupPathType.FrmSetup:
          result = Path.Combine(result, "Framework");
          break;
        case EnumSetupPathType.UniStoreSetup:
                  result = Path.Combine(result, "UniversalStorage");
          break;
        case EnumSetupPathType.AppSetupMain:
          result = Path.Combine(result, InfoAppStatic.Info.Base.AppNameShort + InfoAppStatic.Info.Base.AppIdent, "AppMain");
          break;
        case EnumSetupPathType.AppSetupTasks:
          result = Path.Combine(result, InfoAppStatic.Info.Base.AppNameShort + InfoAppStatic.Info.Base.AppIdent, "AppTasks");
          break;
        case EnumSetupPathType.AppSetupTask:
          result = Path.Combine(result, InfoAppStatic.Info.Base.AppNameShort + InfoAppStatic.Info.Base.AppIdent, "AppTasks", taskName);
          break;
      }
      if (dirs != null)
        foreach (var item in dirs)
          result = Path.Combine(result, item);
      return result;
    }


    #region  Server





    /// <summary>
    /// The server storages are created on first access from ConfigMain.filesServer, so ConfigMain
    /// must be loaded before any of them is used. Each instance is then cached in its backing
    /// field.
    /// </summary>
    public IFileStorage ServerAppAuth
    {
      get
      {
        if (serverAppAuth == null)
        {
          serverAppAuth = new FileStorageServer(ConfigMain.filesServer, "Projekty/Strabismus/Authentication", "ServerAuthentV02.00.001.php") { Pswd = "PASSWORD_PLACEHOLDER" };
        }
        return serverAppAuth;
      }
    }
    /// <summary>
    /// The local data storage created in Init. The text and XAML loaders read through it.
    /// </summary>
    public IFileStorage ServerAppDataFiles { get; set; }

    public IFileStorage ServerDataTasks
    {
      get
      {
        if (serverDataTasks == null)
        {
          serverDataTasks = new FileStorageServer(ConfigMain.filesServer, "Projekty/00Users", "ServerFilesUtilsV5.php") { Pswd = "PASSWORD_PLACEHOLDER" };
        }
        return serverDataTasks;
      }
    }
    public IFileStorage ServerTechMsgs
    {
      get
      {
        if (serverTechMsgs == null)
        {
          serverTechMsgs = new FileStorageServer(ConfigMain.filesServer, "Projekty/00TechMsgs", "ServerFilesUtilsV5.php") { Pswd = "PASSWORD_PLACEHOLDER" };
        }
        return serverTechMsgs;
      }
    }
    private IFileStorage serverAppAuth;
    private IFileStorage serverDataTasks;
    private IFileStorage serverTechMsgs;

    void ServerInit()
    {
    }
    #endregion  Server



    /// <summary>
    /// Sent through the tech-message storage as a TechMsgUser record. It is dropped unless the
    /// network and the config flags allow it.
    /// </summary>
    public void ServerSendTechMsgs(string message)
    {
      DataToServerInt(ServerTechMsgs, EnumCommunWithServer.TechMsgUser, data: message);
    }

    /// <summary>
    /// data is serialized to XML without the XML declaration and sent as task data under fileName.
    /// </summary>
    public void DataToServerClass<T>(EnumCommunWithServer sendToServer, string fileName = null, T data = null)
      where T : class, new()
    {
      string actualDataXml = XmlSerialization.ClassToXmlString<T>(data, XmlSerialization.EnumParams.OmitXmlDescription);

      DataToServerInt(ServerDataTasks, sendToServer, fileName: fileName, data: actualDataXml);
    }
    public void DataToServer(EnumCommunWithServer sendToServer, string fileName = null, object data = null)
    {
      DataToServerInt(ServerDataTasks, sendToServer, fileName: fileName, data: data);
    }
    /// <summary>
    /// async void, so callers neither wait for the send nor see its errors. It sends nothing when
    /// no network is available, when server communication or the given kind is not enabled in
    /// settingsServer, or when no storage is given. Kinds other than the two tech messages and
    /// TaskData are not handled.
    /// </summary>
    async void DataToServerInt(IFileStorage iFileStorage, EnumCommunWithServer sendToServer, string fileName = null, object data = null)
    {
      if (!NetworkInterface.GetIsNetworkAvailable())
        return;
      if (!ConfigMain.settingsServer.HasFlag(EnumCommunWithServer.ServerCommunEnable))
        return;
      if (!ConfigMain.settingsServer.HasFlag(sendToServer))
        return;
      if (iFileStorage == null)
        return;


      switch (sendToServer)
      {
        case EnumCommunWithServer.TechMsgApp:
        case EnumCommunWithServer.TechMsgUser:
          // A tech message is stored in the program's folder as "<AppNameShort> <ProgVer>
          // TechMsgUser.xml" or "… TechMsgApp.xml", wrapped in SrvTechMsg with the basic info
          // filled in.
          await iFileStorage.StoreFileAsXmlClass(InfoAppStatic.Info.Ext.ProgName, InfoAppStatic.Info.Base.AppNameShort+ " " +InfoAppStatic.Info.Base.ProgVer+" "+ (sendToServer == EnumCommunWithServer.TechMsgUser ? "TechMsgUser" : "TechMsgApp") + ".xml", SetInfoBasic(new SrvTechMsg() { Text = (string)data }));
          break;
        case EnumCommunWithServer.TaskData:
          // Task data goes to the user's folder from PathForFile, named "<ident> <AppNameShort>
          // <fileName>.xml". data must be a string here.
          await iFileStorage.StoreFileAsText(PathForFile("DataTasks"), UserIdentAndPsw.GetOnlyValidItems(InfoUserStatic.Info.Ident, true, false)+ " "+InfoAppStatic.Info.Base.AppNameShort+" "+fileName+".xml", (string)data);
          break;
      }
      return;
    }
    /// <summary>
    /// Builds area/location/ident folders from the valid ident, and any ident that is not exactly
    /// 10 characters is replaced by ten zeros. For example, "1234567890" with subDir "DataTasks"
    /// gives &lt;area&gt;/&lt;loc&gt;/12/34/567890/DataTasks. An ident starting with "0000" gives
    /// &lt;area&gt;/&lt;loc&gt;/0000/&lt;last six&gt;/DataTasks.
    /// </summary>
    string PathForFile(string subDir)
    {
      string ident = UserIdentAndPsw.GetOnlyValidItems(InfoUserStatic.Info.Ident, true, false);
      if (ident.Length != 10)
        ident = "0000000000";
      return InfoUserStatic.Info.TargetArea + "/" + InfoUserStatic.Info.TargetLocation + "/" + (ident.StartsWith("0000") ? "0000" : ident.Substring(0, 2) + "/" + ident.Substring(2, 2)) + "/" + ident.Substring(4, 6) + "/" + subDir;
    }

    /// <summary>
    /// Fills only the fields that are blank, keeping values the caller already set, and creates a
    /// new T when none is passed. The password field gets only the first part of the stored
    /// password.
    /// </summary>
    T SetInfoBasic<T>(T t = null) where T : SrvInfoBase, new()
    {
      if (t == null)
        t = new T();
      if (String.IsNullOrWhiteSpace(t.ProgName))
        t.ProgName = InfoAppStatic.Info.Ext.ProgName;
      if (String.IsNullOrWhiteSpace(t.ProgVer))
        t.ProgVer = InfoAppStatic.Info.Base.ProgVer;
      if (String.IsNullOrWhiteSpace(t.ProjName))
        t.ProjName = InfoAppStatic.Info.Base.ProjName;

      if (String.IsNullOrWhiteSpace(t.AppName))
        t.AppName = InfoAppStatic.Info.Base.AppNameShort;
      if (String.IsNullOrWhiteSpace(t.AppCode))
        t.AppCode = InfoAppStatic.Info.Base.AppIdent;
      if (String.IsNullOrWhiteSpace(t.AppLang))
        t.AppLang = AppConfigMain.appLanguageActual;

      if (String.IsNullOrWhiteSpace(t.TargetArea))
        t.TargetArea = InfoUserStatic.Info.TargetArea;
      if (String.IsNullOrWhiteSpace(t.TargetLoc))
        t.TargetLoc = InfoUserStatic.Info.TargetLocation;

      if (String.IsNullOrWhiteSpace(t.UserIdent))
        t.UserIdent = UserIdentAndPsw.GetOnlyValidItems(InfoUserStatic.Info.Ident, true, false);
      if (String.IsNullOrWhiteSpace(t.UserPswd))
        t.UserPswd = UserIdentAndPsw.GetUserPswFirstPart(InfoUserStatic.Info.Psw);
      return t;
    }



    /// <summary>
    /// Static, so it works without an instance. The lookup order is: the given ident with subtask,
    /// the ident alone, AP with subtask, AP, FW with subtask, FW. Exceptions from lookups are
    /// swallowed. When every lookup fails, it returns "[ident/subtask/key]". For example,
    /// GetText("FWNoConfig") with the key missing gives "[//FWNoConfig]".
    /// </summary>
    public static string GetText(string textKey, string textIdent = null, string textSubTask = null, string defaultStr = null)
    {
      string retStr = null;
      // Without an ident the AP texts are searched before the FW ones below.
      if (textIdent != null)
        try
        {
          retStr = LanguagesTexts.texts.GetText(textKey, textIdent, textSubTask);
        }
        catch
        { }
      if (retStr == null && textIdent != null)
        try
        {
          retStr = LanguagesTexts.texts.GetText(textKey, textIdent);
        }
        catch
        { }
      if (retStr == null)
        try
        {
          retStr = LanguagesTexts.texts.GetText(textKey, "AP", textSubTask);
        }
        catch
        { }
      if (retStr == null)
        try
        {
          retStr = LanguagesTexts.texts.GetText(textKey, "AP");
        }
        catch
        { }
      if (retStr == null)
        try
        {
          retStr = LanguagesTexts.texts.GetText(textKey, "FW", textSubTask);
        }
        catch
        { }
      if (retStr == null)
        try
        {
          retStr = LanguagesTexts.texts.GetText(textKey, "FW");
        }
        catch
        { }

      if (retStr == null)
        retStr = $"[{textIdent}/{textSubTask}/{textKey}]";
      return retStr;
    }
    /// <summary>
    /// Appends the language code and then the lower-case extension. For example, "Manual" with PDF
    /// and language "CZ" gives "ManualCZ.pdf". With EnumExtensionType.None, only the language is
    /// appended.
    /// </summary>
    public string GetFileNameWithLanguageAndExtension(string fileNameBase, EnumExtensionType extensionType)
    {
      if (!string.IsNullOrWhiteSpace(AppConfigMain.appLanguageActual))
        fileNameBase += AppConfigMain.appLanguageActual;
      if (extensionType != EnumExtensionType.None)
        fileNameBase += "." + extensionType.ToString().ToLower();
      return fileNameBase;
    }
    /// <summary>
    /// A string argument is treated as a data-relative name, which may be in "Type:rest" form,
    /// under appFilesDataPath. Any other argument selects a task config whose Manual is taken
    /// relative to the basic setup path. The file is opened with the shell's default application.
    /// Any exception, including one from a blank string name, ends in the error message box.
    /// </summary>
    public void ShowManual(object manualNameIdent)
    {
      try
      {
        string fileName = null;
        if (manualNameIdent is string)
        {
          string fName = (string)manualNameIdent;
          if (!string.IsNullOrWhiteSpace(fName))
            fileName = fName;
          fileName = GetDataPathFileSymb(fileName);
          fileName = Path.Combine(AppConfigMain.appFilesDataPath, fileName);
        }
        else
        {
          FrmTaskConfig frmTaskConfigItem = FrameworkUtils.GetFrmTaskConfig(TasksInModule, manualNameIdent);
          if (frmTaskConfigItem != null)
            fileName = frmTaskConfigItem.Manual;
          if (String.IsNullOrWhiteSpace(fileName))
          {
            System.Windows.MessageBox.Show("Pozadovany manual nebyl nelezen!", "!!! Manual nenalezen !!!", System.Windows.MessageBoxButton.OK);
            return;
          }
          fileName = Path.Combine(GetSetupPathFile(EnumSetupPathType.NoneOrBasic), fileName);
        }
        var process = new Process();
        process.StartInfo.FileName = fileName;
        process.StartInfo.UseShellExecute = true;
        process.Start();
      }
      catch
      {
        System.Windows.MessageBox.Show($"Pri otevirani manualu / navodu / popisu / doslo k chybe!\n\n({manualNameIdent})", "!!! Manual nenalezen !!!", System.Windows.MessageBoxButton.OK);
      }
    }


  }
}
