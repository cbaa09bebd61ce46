using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IOCore.Command
{
    /// <summary>
    /// One request to a device. IsRespond and IsSucceed are set by whoever handles the reply and
    /// are polled by CommandInvokeHandler.
    /// </summary>
    public class DeviceCommand
    {

        /// <summary>
        /// 设备ID
        /// </summary>
        public long DeviceId { get; set; }

        /// <summary>
        /// 命令信息
        /// </summary>
        public CommandInfo CommandInfo { get; set; }

        /// <summary>
        /// 包中所有地址
        /// </summary>
        public IOPackage IoPackage { get; set; }

        /// <summary>
        /// 命令类型
        /// </summary>
        public CommandType CommandType { get; set; }

        /// <summary>
        /// 执行命令是否成功
        /// </summary>
        public bool IsSucceed { get; set; }

        /// <summary>
        /// 执行命令是否返回
        /// </summary>
        public bool IsRespond { get; set; }

        /// <summary>
        /// 命令是否有效
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 命令ID
        /// </summary>
        public long CommandId { get; set; }

        /// <summary>
        /// 命令重复次数
        /// </summary>
        public byte RepeatCount { get; set; }

        public DeviceCommand()
        {
            IsValid = true;
            RepeatCount = 0 ;
        }

        /// <summary>
        /// 设置命令状态
        /// </summary>
        /// <param name="isSucceed"></param>
        /// <param name="isResponsed"></param>
        public void SetCmdStatus(bool isSucceed, bool isResponsed)
        {
            IsRespond = isResponsed;
            IsSucceed = isSucceed;
            // Any failed or unanswered outcome counts as a repeat. RepeatCount is a byte, so it
            // wraps to 0 after 255.
            if (!IsSucceed || !isResponsed)
            {
                RepeatCount += 1;
            }

        }
    }
}
