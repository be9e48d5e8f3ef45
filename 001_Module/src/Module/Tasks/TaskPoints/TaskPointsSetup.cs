using FrameworkClasses.TaskBase;

namespace Module.Tasks.TaskPoints
{
  /// <summary>
  /// Setup of the Points page (the page has no task); the page binds nothing to it yet.
  /// </summary>
  public class TaskPointsSetup : TaskSetupBase
  {
  }
}
