/*
 * Holds the labyrinth task's settings: an auto start/stop flag plus colour and size for walls, pen
 * and line, defaulting to red walls of size 5, a green pen of 20 and green lines of 5.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using XUtils.Graphics;
using XUtils.Controls;
using XUtils.DialogsSimple;
using XUtils.Collections;


using FrameworkClasses.TaskBase;
using FrameworkClasses.Common;

namespace Module.Tasks.TaskLabyrinth
{
    public class TaskLabyrinthSetup : TaskSetupBase
    {
        public bool AutoStartStop { get; set; }


        public YColor wallColor = new YColor(System.Windows.Media.Colors.Red);
        public int wallSize = 5;
        public YColor penColor = new YColor(System.Windows.Media.Colors.Green);
        public int penSize = 20;
        public YColor lineColor = new YColor(System.Windows.Media.Colors.Green);
        public int lineSize = 5;

    }
}
