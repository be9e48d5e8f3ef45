/*
 * Builds the module's menu tree and ties each configured task to the code that runs it. Init first
 * merges the extra items from ConfigMain into TasksInModule, creating missing sections and groups.
 * It then walks every section, group, block and item from last to first and sets each Enable flag
 * through IsInEnabledItem, which checks the current user's type and group flags against
 * ConfigMain.enItems. For each task item it reads the TaskEntries array of the named class by
 * reflection, keeps the entries whose subTask matches, and fills in their back-link, type and
 * internal name. Init must run before the instance IsInEnabledItem, because that method reads
 * iFrameworkTask.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using XUtils.Security;
using XUtils.Infos;

namespace FrameworkClasses.ModuleBase
{
  public class ModuleMainBase : IModulesMain
  {
    /// <summary>
    /// Set only by Init; the instance IsInEnabledItem reads ConfigMain through it.
    /// </summary>
    protected Common.IFrameworkTask iFrameworkTask;
    public virtual void Init(Common.IFrameworkTask iFrameworkTaskIn) //called from FrameworkModuleTask
    { //enable framework tasks and application tasks
      iFrameworkTask = iFrameworkTaskIn;

      //add ConfigMain.exItems to iFrameworkTask.TasksInModule
      foreach (ConfigMainExItem exItem in iFrameworkTask.ConfigMain.exItems)
      { //find (or add new) the section
        FrmSection section = null;
        // First throws when no section has the name, and the catch turns that into null, so a
        // missing section is created below. The catch also maps any other failure of the lookup to
        // null.
        try { section = iFrameworkTask.TasksInModule.sections.First(item => item.Name == exItem.section); } catch { section = null; }
        if (section == null)
        {
          section = new FrmSection() { Name = exItem.section, groups = new List<FrmGroup>() };
          // First inserts at index 0; Last and None both append.
          switch (exItem.posSection)
          {
            case ConfigMainExItem.EnumPos.First: iFrameworkTask.TasksInModule.sections.Insert(0, section); break;
            case ConfigMainExItem.EnumPos.Last:
            case ConfigMainExItem.EnumPos.None://like last
              iFrameworkTask.TasksInModule.sections.Add(section);
              break;
            default: break;
          }
        }

        //new group to add
        FrmGroup newGroup = new FrmGroup()
        { Name = exItem.group,
          blocks = new List<FrmBlock>() {
              new FrmBlock() {
                // Each merged group holds exactly one block with one text item that points at
                // exItem.text.
                tasks = new List<FrmItemBase>() {
                  new FrmTextConfig() { File = exItem.text }
                }
              }
            }
        };
        // A group is added only if the section has no group of the same name yet. With a
        // duplicate, the existing group is kept unchanged and this exItem's text is not added.
        if (section.groups.FindLast(item => item.Name == newGroup.Name) == null)
        {
          switch (exItem.posGroup)
          {
            case ConfigMainExItem.EnumPos.First: section.groups.Insert(0, newGroup); break;
            case ConfigMainExItem.EnumPos.Last:
            case ConfigMainExItem.EnumPos.None://like last
              section.groups.Add(newGroup);
              break;
            default: break;
          }
        }
      }

      //for framework tasks and application tasks: set enable and initialize items in ModuleItemLabel and ModuleItemTask
      for (int i1 = iFrameworkTask.TasksInModule.sections.Count - 1; i1 >= 0; i1--)
      {
        // A disabled section is skipped with its children untouched, so its groups keep their
        // earlier Enable values and no task entries are loaded for it.
        FrmSection section = iFrameworkTask.TasksInModule.sections[i1];
        section.Enable = IsInEnabledItem(section.Ident);
        if (!section.Enable)
          continue;
        for (int i2 = section.groups.Count - 1; i2 >= 0; i2--)
        {
          FrmGroup group = section.groups[i2];
          // Unlike a section, a disabled group does not stop the walk, so its blocks and tasks are
          // still flagged and their entries still loaded.
          group.Enable = IsInEnabledItem(group.Ident);
          for (int i3 = group.blocks.Count - 1; i3 >= 0; i3--)
          {
            FrmBlock block = group.blocks[i3];
            block.Enable = IsInEnabledItem(block.Ident);
            for (int i4 = block.tasks.Count - 1; i4 >= 0; i4--)
            {
              FrmItemBase item = block.tasks[i4];
              item.Enable = IsInEnabledItem(item.Ident);
              if (item is FrmTaskConfig)
              {
                FrmTaskConfig frmTaskConfig = (FrmTaskConfig)item;

                // The class is looked up in this assembly when its name starts with
                // "FrameworkClasses", and otherwise in the application assembly. The "TaskEntries"
                // field is requested, and the result is used below as TaskEntry[].
                object obj = FrameworkUtils.InvokeDynamic(
                  frmTaskConfig.Class.StartsWith("FrameworkClasses") ? Assembly.GetExecutingAssembly() : iFrameworkTask.ProgAppAssembly,
                  frmTaskConfig.Class, "TaskEntries", BindingFlags.GetField);

                if (obj != null)
                { //TaskEntry[] set list of entry in class for button instane of 
                  // notFramework defaults to true, so only entries of classes in this assembly are
                  // marked as framework entries.
                  if (frmTaskConfig.Class.StartsWith("FrameworkClasses"))
                  { //framework class not in separate task (*.dll) - in main assembly
                    foreach (TaskEntry tSync in (TaskEntry[])obj)
                      tSync.notFramework = false;
                  }

                  //frmTaskConfig .moduleItems is initialize with list items belong task - frmTaskConfig.Class
                  if (frmTaskConfig.moduleItems == null)
                    frmTaskConfig.moduleItems = new List<TaskEntry>();
                  foreach (TaskEntry t in (TaskEntry[])obj)
                  {
                    // An entry with a null subTask belongs to every sub task of the class.
                    // Otherwise it must equal the config's SubTask exactly.
                    if (t.subTask == null || t.subTask == frmTaskConfig.SubTask)
                    {
                      frmTaskConfig.moduleItems.Add(t);
                      t.frmTask = frmTaskConfig;

                      //create t.taskType
                      //remove last: entry
                      string tmpClass = frmTaskConfig.Class;
                      // Drops a suffix after the last '-': "A.B.Task-2" gives "A.B.Task". Because
                      // the test is i > 0, a '-' at index 0 is left in place.
                      int i = tmpClass.LastIndexOf('-');
                      if (i > 0)
                        tmpClass = tmpClass.Substring(0, i);
                      // The name is built as "Namespace.Class,AssemblyFullName". If GetType finds
                      // no such type it returns null, and the following InvokeMember call then
                      // throws.
                      t.taskType = System.Type.GetType(tmpClass + "," +
                        (frmTaskConfig.Class.StartsWith("FrameworkClasses") ?
                          Assembly.GetExecutingAssembly().FullName : iFrameworkTask.ProgAppAssembly.FullName));

                      //create t.taskName
                      object obj1 = t.taskType.InvokeMember("TaskInternalName", BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField, null, null, null);
                      // Read from the public static field TaskInternalName of the resolved type
                      // and cast to string.
                      t.taskName = (string)obj1;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Requires Init to have set iFrameworkTask, since it reads that task's ConfigMain.
    /// </summary>
    protected bool IsInEnabledItem(string ident)
    {
      return IsInEnabledItem(iFrameworkTask.ConfigMain, ident);
    }
    /// <summary>
    /// A blank ident is always enabled. An ident with no enItem is disabled. Otherwise the user
    /// needs at least the required UserType, and for each non-None group mask needs at least one
    /// shared bit: mask 0b0101 with user groups 0b0010 gives 0, so the item is false.
    /// </summary>
    public static bool IsInEnabledItem(ConfigMain configMain, string ident)
    {
      if (string.IsNullOrWhiteSpace(ident))
        return true;
      //ConfigMainEnItem
      ConfigMainEnItem enItem = null;
      // Only the first enItem with the matching UserIdent is used; later duplicates are ignored.
      try { enItem = configMain.enItems.First(item => item.UserIdent == ident); } catch { enItem = null; }
      if (enItem == null)
        return false;
      if (InfoUserStatic.Info.UserType < enItem.UserType)
        return false;
      if (enItem.ExtraGroup != UserIdentAndPsw.EnumAddGroups.None && (enItem.ExtraGroup & InfoUserStatic.Info.ExtraGroups) == UserIdentAndPsw.EnumAddGroups.None)
        return false;
      if (enItem.ExpermGroup != UserIdentAndPsw.EnumAddGroups.None && (enItem.ExpermGroup & InfoUserStatic.Info.ExpermGroups) == UserIdentAndPsw.EnumAddGroups.None)
        return false;
      return true;
    }

    public string DialogText { get { return FrameworkCommon.GetText("FWAppHdrTxt"); } }
    /// <summary>
    /// The fallback text is used only when "Desc" gives null, not when it gives an empty string.
    /// </summary>
    public string Info { get { return FrameworkCommon.GetText("Desc") ?? FrameworkCommon.GetText("NoDesc"); } }

    /// <summary>
    /// Keyed by task type; Init does not fill it.
    /// </summary>
    protected Dictionary<System.Type, IModuleTask> iModulesAndTasks = new Dictionary<System.Type, IModuleTask>();
    public Dictionary<System.Type, IModuleTask> IModulesAndTasks { get { return iModulesAndTasks; } }
  }

  public class ModuleItemPermit
  { //Permission for the item of module based User. 
    public XUtils.Security.UserIdentAndPsw.EnumUserType requestUserType;//set mimimum user type for using the item of module
    public FrameworkConstsBase.EnumTaskEnabled enabled;//disable / enable
  }

  public class ModuleGroup : ModuleItemPermit
  {
    public string name = string.Empty;
    public List<ModuleItem> items = new List<ModuleItem>();
  }

  public class ModuleItem : ModuleItemPermit
  {
    public bool spaceAfter;//+50pix
  }

  public class ModuleItemText : ModuleItem
  {
    public string[] texts = null;
    public int fontSize = 20;
    public System.Windows.Media.Color color = System.Windows.Media.Colors.Black;
  }

  public class ModuleItemBlock : ModuleItem
  {
    public enum EnumBlock { None, BeginVer, BeginHor, End }
    public EnumBlock block = EnumBlock.None;
  }

  public class ModuleItemImage : ModuleItem
  { public string[] names = null;
    public int width = 320, height = 240;
  }

  public class ModuleItemLine : ModuleItem
  {
    public int width = 100;
    public int StrokeThickness = 5;
    public System.Windows.Media.Color color = System.Windows.Media.Colors.Black;
  }

  /// <summary>
  /// Init sets frmTask, taskType and taskName for each kept entry. notFramework is cleared only for
  /// classes whose name starts with "FrameworkClasses".
  /// </summary>
  public class TaskEntry
  {
    public FrmTaskConfig frmTask;//! simple and complex task item
    public string taskName;  //task name: string name of class
    public System.Type taskType; //real type
    public string subTask; //next my:subTask loaded from ProfileIn
    public TaskParamsBase taskParam;
    public bool defaultBackground;
    public bool noHorLines;
    public string pictureName = string.Empty;
    public bool notFramework = true;
  }
}
