/*
 * Declares the contracts between the framework, its modules and their tasks, plus the small enums
 * they pass around. IFrameworkTask is what the framework offers a task: server and file storage
 * access, paths, button control, configuration and the main window. IModulesMain is a module's
 * entry point, initialised with that framework object and exposing its tasks keyed by Type.
 * IModuleTask is the set of callbacks a task answers for actions, size changes, mouse, keys,
 * buttons and dropped files.
 */
using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using XUtils.FileStorage;

namespace FrameworkClasses.Common
{

    public enum EnumControlButtonState
    {
        None,
        Normal,
        EnableOn,
        EnableOff,
        VisibleOn,
        VisibleOff,
        SelectFirst
    }

    /// <summary>
    /// These are flags, so slots can be combined: First | Second is 0x03. The same type keys
    /// IModuleTask.TaskGUIItems and is passed to ButtonsSetEnable and the mouse callbacks.
    /// </summary>
    [Flags]
    public enum EnumNumber
    {
        None = 0,
        First = 0x01,
        Second = 0x02,
        Third = 0x04
    }

    public enum EnumExtensionType
    {
        None,
        TXT,
        XML,
        PDF
    }

    public enum EnumFrameworkAskAction
    {
        None,
        UpDateTaskControlButtons
    }

    public interface IFrameworkTask
    {

        bool ServerCommunEnabled { get; }
        bool UserDataSend { get; }
        UniversalDataV4.PersonalInfo.SupVisionInfo SupVisionInfo { get; }
        IFileStorage ServerAppDataFiles { get; }
        IFileStorage ServerDataTasks { get; }

        string GetFileNameWithLanguageAndExtension(string fileNameBase, EnumExtensionType extensionType);
        void AskAction(EnumFrameworkAskAction askAction);
        string GetAuthorItems(string taskIdent, FrameworkConstants.EnumAutorType autorType);
        Assembly ProgAppAssembly { get; }

        bool ControlButtonsState(EnumControlButtonState controlButtonState, params string[] buttonsNames);
        void ButtonsSetEnable(EnumNumber number, bool visible);

        /// <summary>
        /// The generic form accepts only reference types with a parameterless constructor as data.
        /// Both forms default fileName and data to null.
        /// </summary>
        void DataToServerClass<T>(FrameworkConstants.EnumCommunWithServer sendToServer, string fileName = null, T data = null) where T : class, new();
        void DataToServer(FrameworkConstants.EnumCommunWithServer sendToServer, string fileName = null, object data = null);

        DateTime DateTimeActual { get; }

        void Uspora(bool usporaYes = false);

        // property pro Framework
        Window WinMain { get; set; }
        FrmModuleTasksConfig TasksInModule { get; }
        bool InputEnable { get; set; }

        /// <summary>
        /// Zpristupneni teto konfigurace pro vsechny tasky v modulu
        /// </summary>
        ConfigMain ConfigMain { get; set; }
        /// <summary>
        /// Zpristupneni konfigurace aplikace
        /// </summary>
        AppConfigMain AppConfigMain { get; set; }

        /// <summary>
        /// Both path methods take trailing directory names as a params array, so callers can pass
        /// none or several.
        /// </summary>
        string GetDataPathFile(FrameworkConstants.EnumDataPathType dirType, string taskName, params string[] dirs);
        string GetSetupPathFile(FrameworkConstants.EnumSetupPathType dirType, FrameworkCommon.EnumPathParams pathParams, string taskName, params string[] dirs);
    }
}

namespace FrameworkClasses.ModuleBase
{
    public interface IModulesMain
    {
        void Init(IFrameworkTask iFrameworkTask);
        string DialogText { get; }
        string Info { get; }

        /// <summary>
        /// Maps each task Type to one task object, so a module offers at most one task instance per
        /// type.
        /// </summary>
        Dictionary<Type, IModuleTask> IModulesAndTasks { get; }
    }
}

namespace FrameworkClasses.TaskBase
{
    public interface IModuleTask
    {
        void StartUpParams(FrameworkClasses.ModuleBase.TaskEntry taskEntry);

        void TaskMainAction(FrameworkClasses.Common.FrameworkConstants.EnumAppAction appAction);
        void TaskSizeChange(FrameworkClasses.Common.FrameworkConstants.EnumSizeChange item);

        void TaskCanvasMousePosition(FrameworkClasses.Common.FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number);
        void TaskCanvasMouseWheel(FrameworkClasses.Common.FrameworkConstants.EnumMouseAction mouseAction, int delta, EnumNumber number);

        void TaskGridMousePosition(FrameworkClasses.Common.FrameworkConstants.EnumMouseAction mouseAction, int col, int row, EnumNumber number);

        bool TaskKey(FrameworkClasses.Common.FrameworkConstants.EnumKeyAction keyAction, System.Windows.Input.Key key);
        void TaskButton(string buttonName);
        void TaskDropFile(System.IO.FileInfo[] droppedFiles);

        /// <summary>
        /// Write-only properties: the framework hands the task its label, global grid and framework
        /// object, and none of them can be read back through this interface.
        /// </summary>
        TextBlock MainLabel { set; }

        string[] ControlButtonsToGUI(int row);

        Grid GridTaskGlobal { set; }

        Dictionary<EnumNumber, TaskGUIItem> TaskGUIItems { get; }

        IFrameworkTask Framework { set; }
        object TaskDescItemGet(EnumTaskDescItem item);
    }

    public enum EnumTaskDescItem
    {
        Name,
        Desc,
        Author,
        Created,
        Version
    }

    public interface IDlgWebConfigure
    {
        TaskSetupBase SetupConfig { set; }
        void Show();
    }

}
