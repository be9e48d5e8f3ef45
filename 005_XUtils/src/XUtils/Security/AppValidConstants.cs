/*
 * Flag values for validation settings: None and one ValidationReq bit.
 */
using System;

namespace XUtils.Security
{
    public class AppValidConstants
    {
        [Flags]
        public enum EnumAppValidFlags
        {
            None = 0x00,
            ValidationReq = 0x01,
        }
    }
}
