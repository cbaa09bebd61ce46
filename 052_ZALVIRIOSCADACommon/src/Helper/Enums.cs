/*
 * MethodType values are distinct powers of two, so they can be OR-ed into a mask; for example,
 * IO|Alarm is 0x05. The other enums list access modes and operating systems.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Helper
{
    [Serializable]
    public enum MethodType
    {
        IO = 0x01,
        Tag = 0x02,
        Alarm = 0x04,
        Rddc = 0x08,
        /// <summary>
        /// 与权限相关的功能
        /// 只针对客户端
        /// 根据登录的用户权限判断是否能进行某功能
        /// 控制方法修改系统的状态,例写标签值，修改用户配置之类
        /// </summary>
        Permission = 0x10
    }

    public enum ReadWriteMode
    {
        ReadWrite,
        ReadOnly,
        WriteOnly,
    }

    public enum OperatingSystemType
    {
        Windows,
        Linux
    }
}
