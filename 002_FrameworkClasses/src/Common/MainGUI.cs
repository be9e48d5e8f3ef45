/*
 * Gathers references to the root grid, the total, main and task-control panels and the task-space
 * grid in one object.
 */
using System.Windows.Controls;
using FrameworkClasses.GUI;

namespace FrameworkClasses.Common {
    //=========================================================
    public class MainGUI {    //  All public references for application
        public UCPanelTotal panelTotal;
        public Grid GridRoot;
        public UCPanelMain panelMain;
        public UCPanelTaskControl panelTaskControl;
        public Grid panelTaskSpaceGrid;
    }
}
