namespace FrameworkClasses.TaskBase
{
  /// <summary>
  /// Shared info-panel facts for the tasks.
  /// </summary>
  public class ControlPanelShared
  {
    /// <summary>
    /// Position of a default info item in the full default list that InfoItemsAdd builds
    /// (State, TaskName, Pacient, Level, Round, Errors, ...); an extra item added at this position
    /// goes in front of that item, or at the end when fewer defaults are set.
    /// </summary>
    public enum IGItemDefaultIndex
    {
      IMistakes = 5
    }
  }
}
