/*
 * Holds WPF helpers for the module framework and the permission pass over module groups.
 * ButtonToEnum turns a button's Tag text into an enum value, GetFrmTaskConfig walks the loaded
 * menu configuration to find a task item, and InvokeDynamic calls a public static member found by
 * type name through reflection. UserAndPerms.SetTaskEnabled sets the enabled state of groups,
 * blocks and items from the current user's type in InfoUserStatic, using CheckPermissionForTask
 * for each comparison.
 */
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using XUtils.Infos;
using static XUtils.Security.UserIdentAndPsw;
using static FrameworkClasses.ModuleBase.ModuleItemBlock;

namespace FrameworkClasses.Common
{
    public class FrameworkUtils
    {
        /// <summary>
        /// The sender must be a Button whose Tag is a string, and the tag is parsed ignoring case,
        /// so Tag "start" matches a member named Start. An unknown name, including a null tag,
        /// yields default(T), plus a message box showing the tag when showWarning is set.
        /// </summary>
        public static T ButtonToEnum<T>(object sender, bool showWarning = true)
        {
            string buttonName = (string)((Button)sender).Tag;

            T output = default;

            try
            {
                output = (T)Enum.Parse(typeof(T), buttonName, true);
            }
            catch
            {
                output = default;
                if (showWarning)
                    MessageBox.Show("PanelMain - Chybne tlacitko: '" + buttonName + "'");
            }
            return output;
        }

        /// <summary>
        /// Searches depth-first through sections, groups, blocks and their items, and returns the
        /// first FrmTaskConfig whose first module entry matches obj. A TaskParamsBase is compared
        /// with == against taskParam and a string against taskName; any other obj, or no match,
        /// returns null. Every list along the path must be non-null.
        /// </summary>
        public static FrmTaskConfig GetFrmTaskConfig(FrmModuleTasksConfig tasksInModule, object obj)
        {
            foreach (FrmSection section in tasksInModule.sections)
            {
                foreach (FrmGroup group in section.groups)
                {
                    foreach (FrmBlock block in group.blocks)
                    {
                        foreach (FrmItemBase item in block.tasks)
                        {
                            if (item is FrmTaskConfig)
                            {
                                FrmTaskConfig config = (FrmTaskConfig)item;
                                if (obj is TaskParamsBase && config.moduleItems[0].taskParam == (TaskParamsBase)obj)
                                {
                                    return config;
                                }
                                else if (obj is string && config.moduleItems[0].taskName == (string)obj)
                                {
                                    return config;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Dynamicke vyvolani staticke funkce
        /// string typeName = "MyNamespace.Module";
        /// string methodName = "HelloWorld";
        /// </summary>
        /// <param name="typeName">trida</param>
        /// <param name="methodName">metoda</param>
        /// <returns></returns>
        public static object InvokeDynamic(Assembly assembly, string typeName, string methodName, BindingFlags bindingType)
        {
            try
            {
                // Drops the text from the last '-' on, so "MyNamespace.Module-2" looks up
                // "MyNamespace.Module"; a '-' at index 0 is left in place.
                if (typeName.LastIndexOf('-') > 0)
                {
                    typeName = typeName.Substring(0, typeName.LastIndexOf('-'));
                }

                // Builds an assembly-qualified name from the type and the given assembly, and
                // always adds Public and Static to the caller's flags, so only public static
                // members are reached. Any failure, such as an unknown type or member, is caught
                // and returns null.
                return Type.GetType(typeName + "," + assembly.FullName).InvokeMember(methodName, bindingType | BindingFlags.Public | BindingFlags.Static, null, null, null);
            }
            catch
            {
                // muze i ne existovat
                return null;
            }
        }
    }

    public class UserAndPerms
    {
        public static UserPermission userPermission;

        public static void CheckUserPermissionFromServer(string userIdent, string usetPswd)
        {
        }

        /// <summary>
        /// A group whose own permission resolves to Hide is skipped, and its items keep their
        /// previous state. A group with no required user type starts as Hide but is still walked,
        /// and becomes Yes if any item is enabled. Within a group, Begin and End markers delimit
        /// blocks; at End both markers get YesCannotenabled when at least one item inside was
        /// enabled and the block itself is not hidden, otherwise Hide.
        /// </summary>
        public static void SetTaskEnabled(List<ModuleBase.ModuleGroup> groups)
        {
            foreach (ModuleGroup group in groups)
            {
                if (group.requestUserType != EnumUserType.None)
                {
                    // kontrola povoleni
                    group.enabled = CheckPermissionForTask(InfoUserStatic.Info.UserType, group.requestUserType);
                    if (group.enabled == FrameworkConstsBase.EnumTaskEnabled.Hide)
                    {
                        continue;
                    }
                }
                else
                {
                    group.enabled = FrameworkConstsBase.EnumTaskEnabled.Hide;
                }

                ModuleItem blockActual = null;
                bool blockBeginEnableAll = false;
                // Unlike blockBeginEnableAll, this is never reset inside the group, so one enabled
                // item anywhere, inside or outside a block, enables the whole group.
                bool blockBeginAll = false;
                bool blockBeginHide = false;

                foreach (ModuleItem item in group.items)
                {
                    if (item is ModuleItemBlock)
                    {
                        if (((ModuleItemBlock)item).block == EnumBlock.BeginHor || ((ModuleItemBlock)item).block == EnumBlock.BeginVer)
                        {
                            blockActual = item;
                            blockBeginEnableAll = false;
                            blockBeginHide = false;

                            if (item.requestUserType != EnumUserType.None)
                            {
                                item.enabled = CheckPermissionForTask(InfoUserStatic.Info.UserType, item.requestUserType);
                                if (item.enabled == FrameworkConstsBase.EnumTaskEnabled.Hide)
                                {
                                    blockBeginHide = true;
                                }
                            }
                        }
                        else if (((ModuleItemBlock)item).block == EnumBlock.End)
                        {
                            if (blockActual != null)
                            {
                                if (blockBeginHide)
                                {
                                    blockBeginEnableAll = false;
                                }
                                // Overwrites whatever permission result the Begin marker got, so a
                                // permitted block with no enabled item still ends up Hide.
                                blockActual.enabled = item.enabled = blockBeginEnableAll ? FrameworkConstsBase.EnumTaskEnabled.YesCannotenabled : FrameworkConstsBase.EnumTaskEnabled.Hide;
                            }
                            blockActual = null;
                            blockBeginEnableAll = false;
                            blockBeginHide = false;
                        }
                    }
                    else
                    {
                        // kontrola povoleni
                        item.enabled = CheckPermissionForTask(InfoUserStatic.Info.UserType, item.requestUserType);

                        if (item.enabled == FrameworkConstsBase.EnumTaskEnabled.Yes && !blockBeginHide)
                        {
                            blockBeginAll = blockBeginEnableAll = true;
                        }
                    }
                }

                if (blockBeginAll)
                {
                    group.enabled = FrameworkConstsBase.EnumTaskEnabled.Yes;
                }
            }
        }

        //jednoduchá verze pro kontrolu uživatele
        public static FrameworkConstsBase.EnumTaskEnabled CheckPermissionForTask(EnumUserType userType, EnumUserType taskType)
        {
            FrameworkConstsBase.EnumTaskEnabled retEnabled = FrameworkConstsBase.EnumTaskEnabled.Hide;

            if (userType >= taskType)
            {
                retEnabled = FrameworkConstsBase.EnumTaskEnabled.Yes;
            }
            else if ((userType & taskType) != EnumUserType.None)
            {
                //vlastni kontrola povoleni
                retEnabled = FrameworkConstsBase.EnumTaskEnabled.Yes;
            }
            return retEnabled;
        }
    }
}
