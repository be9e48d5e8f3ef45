/*
 * Holds the trainer task's settings and defines how XmlSerializer writes them to and reads them
 * from XML. Plain values are public fields or auto properties with defaults set inline, except
 * AroundCenter and ShowGridInStop, which the constructor turns on; the other flags start false.
 * Colors are not serialized directly: each Color property is ignored, and a uint property carrying
 * the XML element name converts it through GraphicsUtils01 in both directions.
 */
namespace Module.Tasks.TaskTrainer
{
  public class TaskTrainerSetup : FrameworkClasses.TaskBase.TaskSetupBase
  {
    /// <summary>
    /// XmlSerializer stores enum values by member name, so renaming a member here or in
    /// EnumSkipBackType makes values saved under the old name unreadable.
    /// </summary>
    public enum EnumTrainerMoveType
    {
      MaximalLimits,
      MaunalFromCenter
    }

    public enum EnumSkipBackType
    {
      DistCm,
      DistAngle,
    }

    [System.Xml.Serialization.XmlElement("ShowGridInStop")]
    public bool ShowGridInStop { get; set; }

    [System.Xml.Serialization.XmlElement("ShowGridInRun")]
    public bool ShowGridInRun { get; set; }

    [System.Xml.Serialization.XmlElement("ShowStimulInStop")]
    public bool ShowStimulInStop { get; set; }

    [System.Xml.Serialization.XmlElement("AroundCenter")]
    public bool AroundCenter { get; set; }

    [System.Xml.Serialization.XmlElement("SetPointColorRandom")]
    public bool SetPointColorRandom { get; set; }

    [System.Xml.Serialization.XmlIgnore]
    public System.Windows.Media.Color SetPointColor { get; set; } = System.Windows.Media.Colors.Red;

    /// <summary>
    /// Serialization proxy for SetPointColor: the getter packs the color into a uint on save and
    /// the setter unpacks it on load, so the two stay in sync, and Red remains the value when the
    /// element is absent.
    /// </summary>
    [System.Xml.Serialization.XmlElement("SetPointColor")]
    public uint SetPointColorInt32
    {
      get => XUtils.Graphics.GraphicsUtils01.MediaColorToUInt32(SetPointColor);
      set => SetPointColor = XUtils.Graphics.GraphicsUtils01.UInt32ToMediaColor(value);
    }

    [System.Xml.Serialization.XmlIgnore]
    public System.Windows.Media.Color SetPathColor { get; set; } = System.Windows.Media.Colors.Blue;

    [System.Xml.Serialization.XmlElement("SetPathColor")]
    public uint SetPathColorInt32
    {
      get => XUtils.Graphics.GraphicsUtils01.MediaColorToUInt32(SetPathColor);
      set => SetPathColor = XUtils.Graphics.GraphicsUtils01.UInt32ToMediaColor(value);
    }

    [System.Xml.Serialization.XmlElement("MarksDist")]
    public float MarksDist = 1.0f;

    [System.Xml.Serialization.XmlElement("MarksSize")]
    public float MarksSize = 0.5f;

    [System.Xml.Serialization.XmlIgnore]
    public System.Windows.Media.Color MarksColor { get; set; } = System.Windows.Media.Colors.White;

    [System.Xml.Serialization.XmlElement("MarksColor")]
    public uint MarksColorInt32
    {
      get => XUtils.Graphics.GraphicsUtils01.MediaColorToUInt32(MarksColor);
      set => MarksColor = XUtils.Graphics.GraphicsUtils01.UInt32ToMediaColor(value);
    }

    /// <summary>
    /// The XML element names differ from the field names here, so stored files use LineTaskType and
    /// LineSkipBackType; the attribute strings, not the field names, must stay stable.
    /// </summary>
    [System.Xml.Serialization.XmlElement("LineTaskType")]
    public EnumTrainerMoveType trainerMoveType = EnumTrainerMoveType.MaximalLimits;

    [System.Xml.Serialization.XmlElement("LineSkipBackType")]
    public EnumSkipBackType skipBackType = EnumSkipBackType.DistCm;

    [System.Xml.Serialization.XmlElement("StimulSizePoint")]
    public float stimulSizePoint = 3.0f;

    [System.Xml.Serialization.XmlElement("StimulSizePicture")]
    public float stimulSizePicture = 5.0f;

    [System.Xml.Serialization.XmlElement("StimulLineSpeed")]
    public ushort stimulLineSpeed = 20;

    [System.Xml.Serialization.XmlElement("StimulEllipseSpeed")]
    public ushort stimulEllipseSpeed = 20;

    [System.Xml.Serialization.XmlElement("BackgroundLevel")]
    public ushort backgroundLevel = 3;

    [System.Xml.Serialization.XmlElement("TimeShift")]
    public ushort timeShift = 60;

    [System.Xml.Serialization.XmlElement("TimeTotal")]
    public ushort timeTotal = 600;

    [System.Xml.Serialization.XmlElement("LineSkipBackDistance")]
    public float lineSkipBackDistance = 10.0f;

    [System.Xml.Serialization.XmlElement("LineSkipBackAngle")]
    public float lineSkipBackAngle = 20.0f;

    public TaskTrainerSetup()
    {
      AroundCenter = ShowGridInStop = true;
    }
  }
}
