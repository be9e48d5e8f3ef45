/*
 * Adds more enums to the partial FrameworkConstants class: path categories for data and setup
 * files, user permission state, author type, configuration sections, main control buttons,
 * code-and-password settings, and server-side user and app status. The plain enums number their
 * members from zero in declaration order, so inserting a member shifts the values after it. The
 * [Flags] enums are bit sets whose members combine with |.
 */
using System;


namespace FrameworkClasses.Common {
    public partial class FrameworkConstants {

        #region EnumDatDataPathType 
        public enum EnumDataPathType {
            Common,
            CommonText,
            CommonDoc,
            CommonData,
            CommonSound,
            CommonPictures,
            Prog,
            ProgText,
            ProgDoc,
            ProgData,
            ProgDataTask,
            ProgSound,
            Proj,
            ProjDoc,
            Theme,
        }
        #endregion

        #region EnumSetupPathType

        public enum EnumSetupPathType {
            NoneOrBasic,
            FrmSetup,
            UniStoreSetup,
            AppSetups,
            AppSetupMain,
            AppSetupTasks,
            AppSetupTask,
        }

        #endregion

        #region EnumUserPermissionState
        /// <summary>
        /// None has no bit, so HasFlag(None) is always true. Test for None with == instead.
        /// </summary>
        [Flags]
        public enum EnumUserPermissionState {
            None = 0x00,
            Active = 0x01,
            Stoped = 0x02,
        }
        #endregion

        #region EnumAutorType

        public enum EnumAutorType {
            Framework,
            Application,
            Task
        }
        #endregion

        #region EnumConfigEnable

        /// <summary>
        /// All (255) is the OR of the eight single bits 0x01 through 0x80, so it includes every
        /// section. Activation | Monitor, for example, is 0x09.
        /// </summary>
        [Flags]
        public enum EnumConfigEnable {
            None = 0,
            Activation = 0x01,
            UserInfo = 0x02,
            Pacient = 0x04,
            Monitor = 0x08,
            NextConfig = 0x10,
            Message = 0x20,
            DevelopCode = 0x40,
            Info = 0x80,
            All = 255
        }
        #endregion

        #region MainControlButton

        public enum MainControlButton {
            None,
            GBInfo,
            GBCfgBasic,
            GBCfgNext,
            GBProfile,
            GBMsg,
            GBFullScr
        }
        #endregion

        #region SettingCodeAndPsw

        /// <summary>
        /// PreSetOnly is 0x01 | 0x02 = 0x03, so HasFlag(CodeAndPswRequire) and
        /// HasFlag(PreSetToTimeValit) are both true for PreSetOnly.
        /// </summary>
        [Flags]
        public enum EnumSettingCodeAndPsw {
            None = 0x00,
            CodeAndPswRequire = 0x01,
            PreSetToTimeValit = 0x02,
            PreSetOnly = CodeAndPswRequire | PreSetToTimeValit
        }

        #endregion

        #region == EnumSrvUsrStatus & EnumSrvAppStatus ================================
        //=========================================================  

        public enum EnumSrvUsrStatus {
            None,
            Active,
            Stop,
            End
        }

        /// <summary>
        /// Like EnumSrvUsrStatus, it starts at None (0), the value that an unassigned field of this
        /// type holds.
        /// </summary>
        public enum EnumSrvAppStatus {
            None,
            Active,
            Old,
            End
        }
        #endregion
    }
}
