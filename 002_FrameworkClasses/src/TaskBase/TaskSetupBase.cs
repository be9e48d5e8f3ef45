/*
 * Holds a task's XML-serialized setup: adaptation is on at level 5 by default, and the changed
 * flag stays out of the XML.
 */
using System.Xml.Serialization;
using System.Windows;

namespace FrameworkClasses.TaskBase
{
  public class TaskSetupBase
  {
    [XmlIgnore]
    public bool changed = false;

    [XmlElement("AdaptationYes")]
    public bool adaptationYes = true;
    [XmlElement("AdaptationLevel")]
    public int adaptationLevel = 5;
  }
}
