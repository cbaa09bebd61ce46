using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.IO.SMT
{
    public interface ISMTDevice
    {
        /// <summary>
        ///     拾取坐标数据
        /// </summary>
        SMTPickUpInfo SMTData { get; set; }

        /// <summary>
        ///     MESID\唯一编码
        /// </summary>
        string MesDeviceId { get; set; }


        /// <summary>
        ///     启用拉住
        /// </summary>
        bool IsRemoteIOEnable { get; }


        /// <summary>
        ///     远程执行停机
        /// </summary>
        InvokeResult StopSMTDevice();

        /// <summary>
        ///     启动
        /// </summary>
        /// <returns></returns>
        InvokeResult StartSMTDevice();

        /// <summary>
        /// Returns readable text describing line state or why it cannot be read.
        /// </summary>
        string GetConntrolState();

        object GetDeviceStatus();

        void Stop();
    }
}
