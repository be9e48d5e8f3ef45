/*
 * Supplies string constants through the partial FrameworkConstants class and its nested classes.
 * These cover config parameter names, text-source identifiers, ready-made control-button layouts,
 * the missing-config dialog texts, server and local access settings, and directory and file names.
 * They also cover theme brush keys, control-button names, text keys for framework, application and
 * task texts, an image-variant bit set and sound file names. The ControlButtons values are const,
 * so the static layout arrays can use them even though ControlButtons is declared further down.
 */
using System;

namespace FrameworkClasses.Common {

    public partial class FrameworkConstants {

        #region MainConfig parameters

        /// <summary>
        /// The two parameter names are plain strings, so any code that reads them must match this
        /// exact text, including case.
        /// </summary>
        public const string mainConfigNameParam = "MainConfigName";
        public const string mainLanguageParam = "MainLanguage";

        #endregion

        /// <summary>
        /// A string of ten '0' characters.
        /// </summary>
        public const string userCodeNone = "0000000000";

        /// <summary>
        /// Two-letter identifiers for the three text sources. Many keys in TextConstsFramework
        /// begin with FW and many in TextConstsApplication begin with AP, the same letters as the
        /// first two.
        /// </summary>
        public const string TextIdentFramework = "FW";
        public const string TextIdentApplication = "AP";
        public const string TextIdentTask = "TS";
        /// <summary>
        /// The literal text None, which is separate from the None members of the enums in this
        /// class.
        /// </summary>
        public const string None = "None";

        // FrameworkConstants

        #region FrameworkControlButton

        public static string[] ControlButtonsDefault =
            new string[] { ControlButtons.Start, ControlButtons.Stop, ControlButtons.Separator,
                    ControlButtons.LevelMinus, ControlButtons.LevelPlus, ControlButtons.Separator,
                    ControlButtons.Settings, ControlButtons.Info, ControlButtons.Separator,
                    ControlButtons.FullScreen, ControlButtons.Back };

        /// <summary>
        /// ControlButtonsDefault without Start: ten entries, with separators still after LevelPlus
        /// and Info. Each array here is a shared static object, so writing to one of its elements
        /// changes it for every reader.
        /// </summary>
        public static string[] ControlButtonsDefaultNoStart =
            new string[] { ControlButtons.Stop, ControlButtons.Separator,
                    ControlButtons.LevelMinus, ControlButtons.LevelPlus, ControlButtons.Separator,
                    ControlButtons.Settings, ControlButtons.Info, ControlButtons.Separator,
                    ControlButtons.FullScreen, ControlButtons.Back };

        /// <summary>
        /// ControlButtonsDefault without Stop: ten entries, with separators after Start, LevelPlus
        /// and Info.
        /// </summary>
        public static string[] ControlButtonsDefaultNoStop =
            new string[] { ControlButtons.Start, ControlButtons.Separator,
                    ControlButtons.LevelMinus, ControlButtons.LevelPlus, ControlButtons.Separator,
                    ControlButtons.Settings, ControlButtons.Info, ControlButtons.Separator,
                    ControlButtons.FullScreen, ControlButtons.Back };

        /// <summary>
        /// Ten entries with a single Separator, after Stop, so the level, settings, info, help and
        /// full-screen buttons follow one another with no further gaps.
        /// </summary>
        public static string[] ControlButtonsDefaultWithHelp =
            new string[] { ControlButtons.Start, ControlButtons.Stop, ControlButtons.Separator,
                    ControlButtons.LevelMinus, ControlButtons.LevelPlus,
                    ControlButtons.Settings, ControlButtons.Info, ControlButtons.Help,
                    ControlButtons.FullScreen, ControlButtons.Back };

        /// <summary>
        /// Eleven entries: Stop, then the level pair, settings, info and help groups, then full
        /// screen and back, with a separator between each group.
        /// </summary>
        public static string[] ControlButtonsDefaultWithHelpNoStart =
            new string[] { ControlButtons.Stop, ControlButtons.Separator,
                    ControlButtons.LevelMinus, ControlButtons.LevelPlus, ControlButtons.Separator,
                    ControlButtons.Settings, ControlButtons.Info, ControlButtons.Help, ControlButtons.Separator,
                    ControlButtons.FullScreen, ControlButtons.Back };

        /// <summary>
        /// Same layout as ControlButtonsDefaultWithHelpNoStart, with Start in place of Stop.
        /// </summary>
        public static string[] ControlButtonsDefaultWithHelpNoStop =
            new string[] { ControlButtons.Start, ControlButtons.Separator,
                    ControlButtons.LevelMinus, ControlButtons.LevelPlus, ControlButtons.Separator,
                    ControlButtons.Settings, ControlButtons.Info, ControlButtons.Help, ControlButtons.Separator,
                    ControlButtons.FullScreen, ControlButtons.Back };

        #endregion

        #region Dialog NoMainConfig

        /// <summary>
        /// Literal English dialog texts, unlike the key strings in the TextConsts classes.
        /// </summary>
        public const string NoMainConfigDlgHeader = "!!! Application config error !!!";
        public const string NoMainConfigDlgText = "No main config file for this application!";

        #endregion


        #region SrvBasicAcces
        /// <summary>
        /// Remote server settings: a base address, two top-level data directories, and directory
        /// and script pairs for authentication, task data and technical messages. Task data and
        /// technical messages name the same script file in different directories.
        /// </summary>
        public class ServerAcces {
            public const string srvScriptPassword = "<SERVER_SCRIPT_PASSWORD>";
            public const string srvAdrBase = @"https://webapps.example/~owner";

            public const string srvDirAppData = "WebAppsData4";
            public const string srvDirUserData = "WebUsersData4";

            public const string srvScriptUtilsName = "ServerUtilsV5.php";

            public const string srvDirAuth = "Projekty/Strabismus/Authentication";
            public const string srvScriptUtilsNameX = "ServerAuthentV02.00.001.php";

            public const string srvDirDataTasks = "Projekty/00Users";
            public const string srvScriptDataTasks = "ServerFilesUtilsV5.php";

            public const string srvDirTechMsgs = "Projekty/00TechMsgs";
            public const string srvScriptTechMsgs = "ServerFilesUtilsV5.php";
        }
        #endregion

        #region LocalBasicAcces
        /// <summary>
        /// Counterpart to ServerAcces for the local server, holding a single constant.
        /// </summary>
        public class LocalAcces {
            public const string locScriptPassword = "<LOCAL_SCRIPT_PASSWORD>";
        }
        #endregion

        #region Directories
        /// <summary>
        /// Folder names: two for main configs and themes, and one each for permission, start-up,
        /// set-code, task-score, task-data, user and app technical messages. dirTaskScore is
        /// TasksScore while Files.fileTaskScore is TaskScore, so use the constants rather than
        /// retyping the text.
        /// </summary>
        public class Directories {
            public const string dirMainConfigs = "00Configs";
            public const string dirMainThemes = "00Themes";
            public const string dirPermission = "Permission";
            public const string dirStartUp = "StartUp";
            public const string dirSetCode = "SetCode";
            public const string dirTaskScore = "TasksScore";
            public const string dirTaskData = "DataTasks";
            public const string dirTechMsgUser = "TechMsgUser";
            public const string dirTechMsgApp = "TechMsgApp";
        }
        #endregion

        #region Files
        /// <summary>
        /// Base file names with no extension. Most equal their directory counterparts, with
        /// TaskScore as the exception.
        /// </summary>
        public class Files {
            public const string filePermission = "Permission";
            public const string fileStartUp = "StartUp";
            public const string fileSetCode = "SetCode";
            public const string fileTaskScore = "TaskScore";
            public const string fileTechMsgUser = "TechMsgUser";
            public const string fileTechMsgApp = "TechMsgApp";
        }
        #endregion

        #region GraphicsThemeItems
        /// <summary>
        /// Resource keys for theme brushes. brushTaskControlButtonsSeconds holds the text
        /// BrushTaskControlButtonsSecond, so the key is the value, not the field name.
        /// </summary>
        public class GraphicsThemeItems {
            public const string brushMainInfoText = "BrushMainInfoText";            // UIElement
            public const string brushMainControlButtons = "BrushMainControlButtons";      // UIElement, default "DarkGreen"    

            public const string brushTaskInfoText = "BrushTaskInfoText";           // UIElement default
            public const string brushTaskControlButtonsFirst = "BrushTaskControlButtonsFirst";  // UIElement, default "Blue"
            public const string brushTaskControlButtonsSeconds = "BrushTaskControlButtonsSecond"; // UIElement, default "HotPink"
            public const string brushGroups = "BrushGroups";                  // UIElement, default "Blue"
            public const string brushTasks = "BrushTasks";                   // (void)
            public const string brushTaskButton = "BrushTaskButton";              // UIElement, default "FC9F23"
        }
        #endregion

        #region ControlButtons

        /// <summary>
        /// Button and label names that make up the task-panel layouts. Field names and values
        /// mostly match, but FullScreen's value is FullScr.
        /// </summary>
        public class ControlButtons {
            // Control buttons into task panel
            public const string Start = "Start";
            public const string Start2 = "Start2";
            public const string Stop = "Stop";
            public const string Finish = "Finish";
            public const string Next = "Next";
            public const string Reset = "Reset";
            public const string Measure = "Measure";
            public const string Show = "Show";
            public const string Clear = "Clear";
            public const string Camera = "Camera";
            public const string LevelMinus = "LevelMinus";
            public const string LevelPlus = "LevelPlus";
            public const string TimeMinus = "TimeMinus";
            public const string TimePlus = "TimePlus";
            public const string SenseMinus = "SenseMinus";
            public const string SensePlus = "SensePlus";
            public const string Settings = "Settings";
            public const string Table = "Table";
            public const string Graph = "Graph";
            public const string Picture = "Picture";
            public const string Print = "Print";
            public const string Info = "Info";
            public const string Help = "Help";
            public const string Edit = "Edit";
            public const string DBPatient = "DBPatient";
            public const string DBLoad = "DBLoad";
            public const string DBSave = "DBSave";
            public const string FullScreen = "FullScr";
            public const string Back = "Back";
            /// <summary>
            /// Five X characters, used in the layout arrays to mark a gap between button groups.
            /// </summary>
            public const string Separator = "XXXXX";
            public const string TextBlock = "@";
            // Text lables into task panel
            public const string Load = "Load";
            public const string Save = "Save";
            public const string ZoomIn = "ZoomIn";
            public const string ZoomOut = "ZoomOut";
            public const string Type = "Type";
            public const string Data = "Data";
            public const string Calib = "Calib";
            public const string CalibZero = "CalibZero";
            public const string CalibStart = "CalibStart";
            public const string CalibStop = "CalibStop";
            public const string CalibRange = "CalibRange";
            public const string RangeMinus = "RangeMinus";
            public const string RangePlus = "RangePlus";
            public const string SubTask01 = "SubTask01";
            public const string SubTask02 = "SubTask02";
            public const string SubTask03 = "SubTask03";
            public const string SubTask04 = "SubTask04";
            public const string SubTask05 = "SubTask05";
            public const string Test01x = "Test01x";
            public const string Test02x = "Test02x";
            public const string Test03x = "Test03x";
            public const string Test04x = "Test04x";
            public const string Test05x = "Test05x";
            public const string Time01min = "Time01min";
            public const string Time02min = "Time02min";
            public const string Time05min = "Time05min";
            public const string Time10min = "Time10min";
            public const string Time15min = "Time15min";
            public const string Time20min = "Time20min";
            public const string Time30min = "Time30min";
            public const string Time60min = "Time60min";
            public const string Input1 = "Input1";
            public const string Input2 = "Input2";
            public const string Input3 = "Input3";
            public const string Input4 = "Input4";
            public const string Input5 = "Input5";
        }
        #endregion

        #region TextConstsFramework

        /// <summary>
        /// Keys for framework texts, mostly FW-prefixed. NoTest holds NoText and NoDesc holds
        /// NoDesc; both have no prefix.
        /// </summary>
        public class TextConstsFramework {
            public const string DialogHeaderText = "FWDlgHdrTxt";
            public const string AppHeaderText = "FWAppHdrTxt";
            public const string CodeErrorHeader = "FWCodeErrHdr";
            public const string CodeErrorText = "FWCodeErrTxt";
            public const string CodeErrorIdent = "FWCodeErrIdent";
            public const string CodeErrorPswd = "FWCodeErrPswd";
            public const string CodeErrorApp = "FWCodeErrApp";
            public const string CodeErrorTime = "FWCodeErrTime";
            public const string CodeErrorCrc = "FWCodeErrCrc";
            public const string CodeErrorBlock = "FWCodeErrBlock";
            public const string CodePreSet = "FWCodePreSet";
            public const string CodeCorrect = "FWCodeCorrect";
            public const string CodeNoCorrect = "FWCodeNoCorrect";
            public const string CodeNoUsed = "FWCodeNoUsed";
            public const string CodeGenerated = "FWCodeGenerated";
            public const string UserType = "FWUserType";
            public const string CfgBasicTitle = "FWCfgBscTit";
            public const string CfgApplicationTitle = "FWCfgAppTit";
            public const string CfgMessageTitle = "FWCfgMsgTit";
            public const string MsgToUserDlgTitle = "FWMsgToUserDlgTit";
            public const string MsgToUserDlgInfo = "FWMsgToUserDlgTxt";
            public const string MsgToUserDlgButtons = "FWMsgToUserDlgButs";
            public const string MsgToUserTime = "FWMsgToUserTime";
            public const string MsgToUserText = "FWMsgToUserTxt";
            public const string DataSendProcess = "FWDataSendProcess";
            public const string DataSendDone = "FWDataSendDone";
            public const string DataSendToNext = "FWDataSendToNext";
            public const string NoTest = "NoText";
            public const string NoConfig = "FWNoConfig";
            public const string NoDesc = "NoDesc";
            public const string NoModuleInGroup = "FWNoModuleInGroup";
        }
        #endregion

        #region TextConstsApplication

        /// <summary>
        /// Application text keys. The three InfoText keys use an X1 prefix, Desc has no prefix, and
        /// the rest begin with AP.
        /// </summary>
        public class TextConstsApplication {
            public const string Desc = "Desc";
            public const string TaskDone = "APTaskDone";
            public const string TaskStop = "APTaskStop";     //AskStopTask
            public const string Level = "APLevel";
            public const string Score = "APScore";
            public const string LevelToThis = "APLevelToThis";
            public const string LevelToEasy = "APLevelToEasy";
            public const string LevelToHard = "APLevelToHard";
            public const string InfoTextLevel = "X1Level";
            public const string InfoTextScore = "X1Score";
            public const string InfoTextTime = "X1Time";
            public const string DlgCfgTitle = "APDlgCfgTit";
        }
        #endregion


        #region TextConstsModuleTask

        /// <summary>
        /// Keys for a task module's short and full titles, with no prefix.
        /// </summary>
        public class TextConstsModuleTask {
            public const string TitleShort = "TitleShort";
            public const string Title = "Title";
        }
        #endregion





        #region Image
        //=========================================================
        public class Image {

            #region Images names

            /// <summary>
            /// Bit set of image variants, with A and B in the low bits and transforms from 0x10
            /// upward. A | Rot90 | MirH is 0x01 + 0x10 + 0x100 = 0x111. No member uses bits 0x04
            /// and 0x08.
            /// </summary>
            [Flags]
            public enum EnumImageVariant {
                None          = 0x00,  //  none - default, always for oter use
                A             = 0x01,  //  picture A
                B             = 0x02,  //  picture B
                Rot90         = 0x10,    //   + J  Rotation 090 degree OLD
                Rot180        = 0x20,    //   + N  Rotation 180 degree OLD
                Rot270        = 0x40,    //   + K  Rotation 270 degree OLD
                MirV          = 0x80,    //   + E  Mirror Vertical OLD
                MirH          = 0x100,    //   + U  Mirror Horizontal OLD
            }

            #endregion
        }
        #endregion

        #region Sounds names

        /// <summary>
        /// Sound file names with the .wma extension; they include no folder.
        /// </summary>
        public class CommonSoundNames {
            public const string ResultYes = "AnoSpravne.wma";
            public const string ResultNo = "NeSpatne.wma";
            public const string TaskFinish = "UlohaDokoncena.wma";
        }

        #endregion
    }

}
