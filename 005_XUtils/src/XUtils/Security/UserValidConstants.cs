/*
 * Flag values for user validation: None and one ValidationReq bit.
 */
using System;

namespace XUtils.Security
{
    public class UserValidConstants
    {
        [Flags]
        public enum EnumUserValidFlags
        {
            None = 0x00,
            ValidationReq = 0x01,
        }
    }
}
