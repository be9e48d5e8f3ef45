/*
 * Declares enums shared by the framework as nested types of the partial FrameworkConstants class,
 * plus one enum in a separate FrameworkConstsBase class. In this file two of them are [Flags] bit
 * sets whose members combine with |, such as the server-communication switches. The others are
 * plain ordinals numbered from zero in declaration order, so inserting a member shifts the values
 * of those after it.
 */
using System;

namespace FrameworkClasses.Common {
    public partial class FrameworkConstants {

        #region EnumCommunWithServer

        /// <summary>
        /// Values combine bitwise: ServerCommunEnable | StartUpInfo | TaskData is 0x01 + 0x02 +
        /// 0x200 = 0x203. No member uses 0x20, 0x40 or 0x80, so the values jump from TechMsgUser
        /// (0x10) to Permission (0x100).
        /// </summary>
        [Flags]
        public enum EnumCommunWithServer {
            None = 0x00,
            ServerCommunEnable = 0x01,
            StartUpInfo = 0x02,        //  sending StartUp info after start
            SetCodeInfo = 0x04,        //  sending SetCode info after close
            TechMsgApp = 0x08,
            TechMsgUser = 0x10,
            Permission = 0x100,
            TaskData = 0x0200,  //  constants for TaskData block                            
            TaskScore = 0x0400,  //  constants for TaskScore block
            LocalOnly = 0x800,  //  server communication only to local IIS                                                        
        }

        #endregion

        public enum EnumAppAction {
            None,
            Created,
            Init,
            UnLoaded,
            Close
        }

        #region EnumKeyAction & EnumMouseAction & EnumSizeChange 

        public enum EnumKeyAction {
            None,
            Down,
            Up
        }

        public enum EnumMouseAction {
            None,
            LeftDown,
            LeftUp,
            RightDown,
            RightUp,
            MiddleDown,
            MiddleUp,
            Move,
            Wheel
        }

        public enum EnumSizeChange {
            None,
            App,
            TaskSpace,
            TaskBorder,
            TaskGrid,
            TaskCanvas
        }

        #endregion

        #region EnumMainGUIRows
        public enum EnumMainGUIRows {
            PanelMain,
            PanelTaskControl,
            PanelTaskSpace
        }
        #endregion

        #region EnumExtraItems & ExtraMainButton

        public enum EnumExtraItems {
            None = 0x00,
            Battery = 0x01
        }

        /// <summary>
        /// Patient is the only bit, and None (0) means no extra main button.
        /// </summary>
        [Flags]
        public enum EnumExtraMainButtons {
            None = 0x00,
            Patient = 0x01
        }
        #endregion
    }

    public class FrameworkConstsBase {
        /// <summary>
        /// Four ordinals from Hide (0) to YesCannotenabled (3). It sits outside FrameworkConstants,
        /// so code refers to it as FrameworkConstsBase.EnumTaskEnabled.
        /// </summary>
        public enum EnumTaskEnabled {
            Hide,
            No,
            Yes,
            YesCannotenabled
        }
    }
}
