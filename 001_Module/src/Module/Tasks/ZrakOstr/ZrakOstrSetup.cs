using FrameworkClasses.TaskBase;

namespace Module.Tasks.ZrakOstr {
    /// <summary>
    /// Setup of the ZrakOstr page (the page has no task): only the control type it shows.
    /// </summary>
    public class ZrakOstrSetup : TaskSetupBase {
        public enum EnControlUpType {
            None
        }

        public EnControlUpType ControlTypeUpLeft { get; set; }
    }
}
