/*
 * Declares the task's entry list: a single TaskEntry that names the picture resource for this
 * task.
 */
using System.Xml.Serialization;

using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkClasses.Utils;
using Microsoft.Win32;
using XUtils.Graphics;

namespace Module.Tasks.TaskOptotips
{
	public partial class TaskOptotipsMain
	{
		public static TaskEntry[] TaskEntries =
		{
			new TaskEntry{
				pictureName = "Tasks/Optotips/01TaskButtonsPics/OptotypesPic"
			}
		};
	}
}
