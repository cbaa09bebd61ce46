using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.PlugIn
{
    /// <summary>
    /// Lifecycle contract: Init before Start, then Stop and Exit.
    /// </summary>
    public interface IController  
    {

        /// <summary>
        /// Runtime state left out of JSON.
        /// </summary>
        [JsonIgnore] bool IsRunning { get; }

        [JsonIgnore] ControllerStatus Status { get; }
        
        /// <summary>
        /// 组件启动前初始化
        /// </summary>
        /// <returns></returns>
        bool Init();

        /// <summary>
        /// 启动
        /// </summary>
        /// <returns>是否启动成功</returns>
        bool Start();

        /// <summary>
        /// 停止
        /// </summary>
        /// <returns>是否停止成功</returns>
        bool Stop();
        /// <summary>
        /// Final shutdown after Stop.
        /// </summary>
        bool Exit();
    }
}
