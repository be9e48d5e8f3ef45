/*
 * Puzzle-task settings stored as XML by XmlSerializer under the attribute element names; a missing
 * element leaves the field at its initializer default, and enum values are written by member name.
 */
using FrameworkClasses.TaskBase;
using System.Xml.Serialization;

namespace Module.Tasks.TaskPuzzle
{
  public class PolozkaInfo
  {
    public int angle;
    public bool pohyb;
    public int zamychanoX;
    public int zamychanoY;
    public System.Windows.Point movetStartPoint;
  }

  public class TaskPuzzleSetup : TaskSetupBase
  {
    [XmlElement("HelpPointInTarget")]
    public bool HelpPointInTarget { get; set; }
    [XmlElement("HelpLineToTarget")]
    public bool HelpLineToTarget { get; set; }
    [XmlElement("HelpType")]
    public EnumHelpTypeBasic helpMainType = EnumHelpTypeBasic.FrameWholePicture;
    [XmlElement("Effect")]
    public EnumEffect effect = EnumEffect.RotateShift;
    [XmlElement("DropToler")]
    public EnumDropToler dropToler = EnumDropToler.OneFromFive;


    /// <summary>
    /// Flag values combine: 1|2 gives 3, which has no name and serializes as both names separated
    /// by a space.
    /// </summary>
    [System.Flags]
    public enum EnumHelpTypeBasic
    {
      None = 0,
      FrameOnlyCorners = 1,
      FrameWholePicture = 2,
    }

    public enum EnumEffect
    {
      None = 0,
      Shift = 1,
      RotateShift = 2
    }
    public enum EnumDropToler
    {
      OneFromFive = 5,
      OneFromFour = 4,
      OneFromThree = 3,
      OneFromTwo = 2
    }
  }
}
