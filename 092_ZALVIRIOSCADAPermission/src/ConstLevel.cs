using System;

namespace ZALVIRIO.SCADA.Permission
{
    /// <summary>
    /// Values are powers of two so levels combine bitwise; Default is zero and has no bit to test.
    /// </summary>
    [Flags]
    public enum Level
    {
        /// <summary>
        ///     未登录
        /// </summary>
        Default = 0,

        /// <summary>
        ///     普通用户
        /// </summary>
        Normal = 1,

        /// <summary>
        ///     管理员
        /// </summary>
        Administrator = 2,

        /// <summary>
        ///     系统管理员
        /// </summary>
        SysAdministrator = 4,
    }

    public enum Reslut
    {
        Success = 0,
        Fail = 1,
    }
}
