/*
 * Holds the Fixation settings as XML elements: the number of points in a run and whether, and how
 * far, the cross jumps between them.
 */
using System.Xml.Serialization;
using FrameworkClasses.TaskBase;
using static FrameworkClasses.Common.FrameworkCommon;
using XUtils.Xml;

namespace Module.Tasks.TaskFixation
{
    /// <summary>Fixation - Setting of task</summary>
    public class TaskFixationSetup : TaskSetupBase
    {
        public TaskFixationSetup()
        {
            Points = 10;
            CrossJumpYes = true;
        }

        [XmlElement("Points")]
        public int Points { get; set; }
        [XmlElement("CrossJumpYes")]
        public bool CrossJumpYes { get; set; }
        /// <summary>
        /// Jump limits in px, the minimum and maximum distance DrawKross uses when it picks a new
        /// cross position.
        /// </summary>
        [XmlElement("CrossJumpMin")]
        public int crossJumpMin = 50;
        [XmlElement("CrossJumpMax")]
        public int crossJumpMax = 100;
    }
}
