/*
 * Gathers the constants and enums that describe a task's timer, actions, lifecycle states and
 * default info items. It also holds a parameter holder and a family of info items, each turning a
 * typed value into display text. ValueAsString shows the non-blank outText when there is one;
 * otherwise it falls back to the subclass's ValueAsStringInt formatting.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace FrameworkClasses.TaskBase
{
  public class TaskConstants
  {
    public const int TimerDefautSpeed = 300;// 300msec=0.3sec

    /// <summary>
    /// Flags enum, so its values can be combined with bitwise OR.
    /// </summary>
    [System.Flags]
    public enum EnumConfigurationEnable
    {
      None = 0,
      Adaptation = 1
    }

    public enum EnumControlAction
    {
      None = 0,
      Minus,
      Plus
    }

    /// <summary>
    /// Items combine as bits: State | TaskName | Time is 1 + 2 + 256 = 259.
    /// </summary>
    [System.Flags]
    public enum EnumInfoItemDefault
    { //default info items
      None = 0,
      State = 1,//TaskState
      TaskName = 2,
      Pacient = 4,
      Level = 8,  //only for task with level
      Round = 16, //only for task with round
      Errors = 32, //only for task with detections error
      ScoreCount = 64,//only for task with detections scorecounter
      ScorePercent = 128,//only for task with detections scorecounter
      Time = 256
    }

    public enum EnumLevelChange
    {
      None, Up, Down
    }

    public enum EnumTaskAction
    {
      None = 0,
      //internal from other task
      IntNew,
      //user
      UsrStart,
      //internal from other task or time or task state
      IntStart,
      //user
      UsrNext,
      //internal from current task or user next
      IntNext,
      //user
      UsrStop,
      //internal from other task
      IntStop,
      //internal from other task
      IntFinish,
      //TRes<objectData>: always null, exemple only TimeSpan
      IntData,
      //Data:
      ExtReturn//None
    }

    public enum EnumTaskActionExtra
    {
      None = 0,
      Skip,
      CameraExternal,
      Help,
      LayoutUpdated
    }

    //TEnumting task on return from TaskAction.ExtReturn
    public enum EnumTaskOnReturn : uint
    {
      None = 0x00000000,
      ToNew = 0x00000001,
      ToStart = 0x00000002,
      ToNext = 0x00000003,
      ToStop = 0x00000004,
      ToFinish = 0x00000005,
      /// <summary>
      /// The low byte carries the target action and OK is a separate bit: OK | ToStart is
      /// 0x00010002, and masking with ToMask gives 0x02, which is ToStart.
      /// </summary>
      ToMask = 0x000000ff,
      OK = 0x00010000
    }

    public enum EnumTaskState
    {
      None = 0,
      Create,
      Load,
      Init,
      Ready,
      Run,
      Stop,
      Finish,
      Close
    }
  }

  public class TaskParamsBase
  { //If TaskParam is not simple, the derivered class with simple item is created
    [System.Flags]
    public enum EnumSettings
    {
      None = 0,
      DataSend = 1//data send to server
    }

    /// <summary>
    /// Holds a plain value directly; richer parameters use a derived class.
    /// </summary>
    public object paramSimple;
    /// <summary>
    /// Holds EnumSettings flags.
    /// </summary>
    public EnumSettings moduleServer;

    public TaskParamsBase()
    {
    }
    public TaskParamsBase(object taskParamIn)
    {
      paramSimple = taskParamIn;
    }
  }

  public class InfoItemBase
  {
    public virtual string Name { get; set; }
    public virtual string Unit { get; set; }

    //item value
    public string outText = string.Empty;
    /// <summary>
    /// A null, empty or whitespace outText counts as unset, so the subclass formatting is shown.
    /// </summary>
    public string ValueAsString { get { return string.IsNullOrWhiteSpace(outText) ? ValueAsStringInt : outText; } }
    public virtual string ValueAsStringInt { get { return "---"; } }

    //item params
    public System.Windows.Media.Color Color = Colors.Black;
    public bool Enable = true;

    /// <summary>
    /// Resets only Color; outText and Enable keep their values.
    /// </summary>
    public virtual void Clear()
    {
      Color = Colors.Black;
    }
  }

  public class InfoItemGener<T> : InfoItemBase
  {
    //item value
    public T Value;
    public T ValueMax;
    public override string ValueAsStringInt
    {
      get
      {
        // For a non-nullable value type such as TimeSpan, the null test is always false, so Value
        // is always formatted. When delegateValueAsSpecial is set, it replaces ToString.
        return Value == null ? "---" : (delegateValueAsSpecial == null ? Value.ToString() : delegateValueAsSpecial(Value));
      }
    }

    //item params
    public delegate string DelegateValueAsSpecial(T t);
    public DelegateValueAsSpecial delegateValueAsSpecial;

    public override void Clear()
    {
      // Resets Value to default(T), for example TimeSpan.Zero, or null for a reference type.
      Value = default(T);
    }
  }

  public class InfoItemIntFromInt : InfoItemBase
  {
    public int Value, ValueMax;
    /// <summary>
    /// Value 3 with ValueMax 10 shows "3 z 10".
    /// </summary>
    public override string ValueAsStringInt { get { return Value.ToString() + " z " + ValueMax.ToString(); } }
  }

  public class InfoItemEnumToString<T> : InfoItemBase
  {
    public T Value;
    public Dictionary<T, string> keysValues = new Dictionary<T, string>();
    /// <summary>
    /// Dictionary.Add throws when the same key is added twice.
    /// </summary>
    public void Add(T t, string str)
    {
      keysValues.Add(t, str);
    }
    /// <summary>
    /// Throws KeyNotFoundException when Value was never added through Add.
    /// </summary>
    public override string ValueAsStringInt { get { return keysValues[Value].ToString(); } }
  }

  public class InfoItemDouble : InfoItemBase
  {
    public double Value;
    public int DesDigits = 1;
    /// <summary>
    /// DesDigits sets the number of decimals: 2.36 with DesDigits 1 shows "2.4", using the current
    /// culture's separator.
    /// </summary>
    public override string ValueAsStringInt { get { return Value.ToString("F" + DesDigits.ToString()); } }
  }

  public class InfoItemDoubleAsPercent : InfoItemBase
  {
    public double Value;
    /// <summary>
    /// Adding 0.005 before the cast to int rounds a positive fraction to the nearest whole percent:
    /// 0.994 shows "99%" and 0.996 shows "100%". Negative values are truncated toward zero.
    /// </summary>
    public override string ValueAsStringInt { get { return ((int)((Value + 0.005) * 100.0)).ToString() + "%"; } }
  }

  public class InfoItemOneToX : InfoItemGener<TimeSpan>
  {
    public int value = 1, valueMax = 9;
    public bool OverflowYes = true;
    /// <summary>
    /// Shown as a ratio: value 4 gives "1:4".
    /// </summary>
    public override string ValueAsStringInt { get { return "1:" + value.ToString(); } }
    /// <summary>
    /// Minus raises value up to valueMax, making the ratio smaller, and Plus lowers it down to 1.
    /// Calls past either bound change nothing.
    /// </summary>
    public void Minus() { if (value < valueMax) value++; }
    public void Plus() { if (value > 1) value--; }
  }

  public class InfoItemTime : InfoItemGener<TimeSpan>
  {
    public override string ValueAsStringInt { get { return XUtils.Time.TimeUtil01.TimeSpanToString(Value, XUtils.Time.TimeUtil01.EnumTimeSpanFormat.DDHMMSSF, XUtils.Time.TimeUtil01.EnumDateTimeLang.AsSetLang); } }
  }

  public class InfoItemTimeNew : InfoItemGener<TimeSpan>
  {
    [System.Flags]
    public enum EnumItems
    {
      None = 0,
      Hours = 1,
      Minutes = 2,
      Seconds = 4,
      All = Hours | Minutes | Seconds
    }
    public EnumItems items = EnumItems.All;
    /// <summary>
    /// Each selected part uses the TimeSpan component with two digits, for example 1h5m7s gives
    /// "01h05m07s". Days are dropped, so 25 hours shows "01h". With only Minutes and Seconds set,
    /// the output is "05m07s".
    /// </summary>
    public override string ValueAsStringInt
    { get { return 
        (items.HasFlag(EnumItems.Hours) ? Value.Hours.ToString("D2") + "h" : "") +
        (items.HasFlag(EnumItems.Minutes) ? Value.Minutes.ToString("D2") + "m" : "") +
        (items.HasFlag(EnumItems.Seconds) ? Value.Seconds.ToString("D2") + "s" : ""); } }
  }

}
