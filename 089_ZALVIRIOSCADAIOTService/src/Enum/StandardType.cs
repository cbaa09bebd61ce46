using System;

namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    /// 控制类型
    /// </summary>
    public enum StandardType
    {
        /// <summary>
        /// 重启
        /// </summary>
        zalvirio_reboot,

        /// <summary>
        /// 唤醒
        /// </summary>
        zalvirio_rouse,

        /// <summary>
        /// 关机
        /// </summary>
        zalvirio_turnoff,

        /// <summary>
        /// NTP校时
        /// </summary>
        zalvirio_ntp,

        /// <summary>
        /// 休眠
        /// </summary>
        zalvirio_sleep,

        /// <summary>
        /// 软重启
        /// </summary>
        zalvirio_soft_reboot,

        /// <summary>
        /// 硬重启
        /// </summary>
        zalvirio_hard_reboot
    }
}
