/*
 * Plain settings record holding an error count, a validity time and a logout time.
 */
using System;

namespace ZALVIRIO.SCADA.Permission
{
    public class UserConfig
    {
        public int PasswordError { get; set; }

        public DateTime TimeOfValidity { get; set; }

        public int LogoutTime { get; set; }
    }
}
