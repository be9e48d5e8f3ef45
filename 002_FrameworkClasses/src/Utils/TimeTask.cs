/*
 * Tracks elapsed time and runs countdowns or waits, all driven by the caller invoking TimeTick
 * periodically. A Flags state records which jobs are active. Measure updates timeTotal from
 * dateTimeStart. ToZero reports the remaining time and fires a timeout delegate. Wait reports
 * elapsed time, completes the task returned by Wait and fires the same delegate. Time and Wait
 * assign the state outright, so starting a countdown or wait stops measuring, while TimeStart only
 * adds Measure. Callbacks run while lock(this) is held.
 */
using System;
using System.Threading.Tasks;
using XUtils.Delegates;




namespace FrameworkClasses.Utils
{
  public class TimeTask
  {
    [Flags]
    public enum EnumTimeState
    {
      None = 0x00,
      Measure = 0x01,
      ToZero = 0x02,
      Wait = 0x04,
    }

    protected DateTime dateTimeStart = DateTime.Now;
    public DateTime DateTimeStart => dateTimeStart;

    protected TimeSpan timeTotal;
    public TimeSpan TimeTotal => timeTotal;

    protected DateTime dateTimeStartWait;
    protected TimeSpan timeToWait;
    protected DelegatesUniversal.DelegateUniversalObjectToVoid delegateTimeOut;
    protected DelegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> delegateTimeStep;
    protected object delegateTimeOutTag;
    private EnumTimeState timeState;
    public bool IsMeasureRun => (timeState & EnumTimeState.Measure) == EnumTimeState.Measure;
    public bool IsTimeRun => timeState != EnumTimeState.None;

    #region Public

    /// <summary>
    /// Resets the total and restarts the clock without changing the state, so a running measurement
    /// continues from zero.
    /// </summary>
    public void TimeClear()
    {
      timeTotal = TimeSpan.FromSeconds(0.0);
      dateTimeStart = DateTime.Now;
    }



    public void TimeStart()
    {
      TimeClear();
      timeState |= EnumTimeState.Measure;
    }


    public void TimeStop()
    {
      // Captures the final elapsed time through TimeLeft before the Measure flag is removed. The
      // flag is subtracted only when it is set, since subtracting an unset flag would yield a
      // different state value.
      timeTotal = TimeLeft;
      if((timeState & EnumTimeState.Measure) == EnumTimeState.Measure)
        timeState -= EnumTimeState.Measure;
    }


    public void TimeTick()
    {
      lock (this)
      {

        if ((timeState & EnumTimeState.Measure) != 0)
        {
          timeTotal = DateTime.Now - dateTimeStart;
        }


        if ((timeState & EnumTimeState.ToZero) == EnumTimeState.ToZero)
        {
          TimeSpan timeWaitIn = DateTime.Now - dateTimeStartWait;
          // A timeout needs strictly more than timeToWait to have elapsed. The delegate is nulled
          // before it runs, so it fires once, and a callback that starts a new countdown keeps its
          // new delegate.
          if (timeWaitIn > timeToWait)
          {
            timeState -= EnumTimeState.ToZero;
            if (delegateTimeOut != null)
            {
              var delActionOut = delegateTimeOut;
              delegateTimeOut = null;
              delActionOut(delegateTimeOutTag);
            }
          }
          else
          {
            // The step receives the time still left: with 5 seconds set and 2 gone, it gets 3
            // seconds.
            delegateTimeStep?.Invoke(timeToWait - timeWaitIn);
          }
        }





        if ((timeState & EnumTimeState.Wait) == EnumTimeState.Wait)
        {
          TimeSpan timeWaitIn = DateTime.Now - dateTimeStartWait;
          if (timeWaitIn > timeToWait)
          {
            timeState -= EnumTimeState.Wait;
            // Completes the task returned by Wait; continuations may run inside this lock. The task
            // is taken and nulled, so a later TimeToWait does not complete it a second time.
            var taskWaitOut = taskToWait;
            taskToWait = null;
            taskWaitOut?.SetResult(1);
            if (delegateTimeOut != null)
            {
              var delActionOut = delegateTimeOut;
              delegateTimeOut = null;
              delActionOut(delegateTimeOutTag);
            }
          }
          else
          {
            // Unlike ToZero, the Wait step receives the elapsed time, which is 2 seconds in the
            // same example.
            delegateTimeStep?.Invoke(timeWaitIn);
          }
        }




      }
    }


    public void TimeToZero(TimeSpan timeToAction, DelegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> timeStep = null, DelegatesUniversal.DelegateUniversalObjectToVoid timeOut = null, object tag = null)
    {
      Time(EnumTimeState.ToZero, timeToAction, timeStep, timeOut, tag);
    }


    public void TimeToWait(TimeSpan timeToAction, DelegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> timeStep = null, DelegatesUniversal.DelegateUniversalObjectToVoid timeOut = null, object tag = null)
    {
      Time(EnumTimeState.Wait, timeToAction, timeStep, timeOut, tag);
    }


    /// <summary>
    /// Returns the elapsed measured time, refreshed from dateTimeStart while Measure is set and
    /// otherwise the last stored total.
    /// </summary>
    public TimeSpan TimeLeft
    {
      get
      {
        lock (this)
        {
          if ((timeState & EnumTimeState.Measure) != 0)
            timeTotal = DateTime.Now - dateTimeStart;
          return timeTotal;
        }
      }
    }


    private TaskCompletionSource<int> taskToWait = null;

    /// <summary>
    /// Replaces any running state including Measure and ToZero, and a pending timeout delegate; the
    /// task completes only through TimeTick.
    /// </summary>
    public Task Wait(TimeSpan timeToWait)
    {
      lock (this)
      {
        timeState = EnumTimeState.Wait;
        this.timeToWait = timeToWait;
        delegateTimeOut = null;
        dateTimeStartWait = DateTime.Now;
        taskToWait = new TaskCompletionSource<int>();
        return taskToWait.Task;
      }
    }

    #endregion


    /// <summary>
    /// Shared setup for TimeToZero and TimeToWait; it replaces the whole state, the step and
    /// timeout delegates and the tag. It creates no task, so a TimeToWait run completes only a task
    /// still pending from an earlier Wait call.
    /// </summary>
    protected void Time(EnumTimeState timeStateIn, TimeSpan timeToAction, DelegatesUniversal.DelegateUniversalGenerToVoid<TimeSpan> timeStep = null, DelegatesUniversal.DelegateUniversalObjectToVoid timeOut = null, object tag = null)
    {
      lock (this)
      {
        timeState = timeStateIn;
        this.timeToWait = timeToAction;
        delegateTimeOut = timeOut;
        delegateTimeStep = timeStep;
        delegateTimeOutTag = tag;
        dateTimeStartWait = DateTime.Now;
      }
    }


  }
}
