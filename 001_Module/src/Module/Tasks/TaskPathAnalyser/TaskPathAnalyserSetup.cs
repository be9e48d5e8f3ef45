/*
 * Holds default drawing settings for the path analyser task: six colours in pairs, each with a
 * CamColored counterpart, and integer widths and sizes that the constructor sets, such as a
 * picture line width of 7 and a pen line width of 15. All of them are public and settable, so
 * callers can override the defaults.
 */
using System.Windows;
using System.Windows.Media;


using FrameworkClasses;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkClasses.Utils;

using XUtils.Graphics;


namespace Module.Tasks.TaskPathAnalyser
{
	public class TaskPathAnalyserSetup : TaskSetupBase
	{
		#region 0+ Constructor
		public YColor pictureColor = new YColor( Colors.Red );
		public YColor pictureColorCamColored = new YColor( Colors.Blue );
		public YColor penColor = new YColor( Colors.Green );
		public YColor penColorCamColored = new YColor( Colors.Magenta );
		public YColor lineColor = new YColor( Colors.Green );
		public YColor lineColorCamColored = new YColor( Colors.Magenta );
		public TaskPathAnalyserSetup()
		{
			{
				PictureLineWidth = 7;
				PenLineWidth = 15;
				PenSizeMultiply = 1;
				LineSize = 6;
				PictureSize = 100;
			}
		}
		#endregion
		//////////////////////
		#region 1+ Public
		public int PictureLineWidth { get;set; }
		public int PenLineWidth { get;set; }
		public int PenSizeMultiply { get;set; }
		public int LineSize { get;set; }
		public int PictureSize { get;set; }
		#endregion
	}
}
