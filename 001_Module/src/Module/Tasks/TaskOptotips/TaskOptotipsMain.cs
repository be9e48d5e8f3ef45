/*
 * Declares the task's base class with the default setup and params types, and declares ItemOne,
 * the item type both matrices hold.
 */
using System.Reflection;

using FrameworkClasses;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkClasses.Utils;
using XUtils.Graphics;
using XUtils.Resources;

namespace Module.Tasks.TaskOptotips
{
	public partial class TaskOptotipsMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
	{
	}

	public class ItemOne : FrameworkClasses.Utils.ItemOneBase
	{
	}
}
