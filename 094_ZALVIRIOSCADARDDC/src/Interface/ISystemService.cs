using ZALVIRIO.SCADA.Common.Message;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.RDDC.Interface
{
    /// <summary>
    /// 系统服务
    /// </summary>
    public interface ISystemService
    {
        /// <summary>
        /// The service name identifies this system service; the members below depend on
        /// ServiceManager to work.
        /// </summary>
        string ServiceName { get; }
        #region 注意 相关逻辑由ServiceManager 实现
        /// <summary>
        /// 判断一个消息是否是系统服务下的消息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        bool IsSystemServiceMsg(Msg msg);
        /// <summary>
        /// 订阅一个系统服务
        /// </summary>
        void Subscribe();
        /// <summary>
        /// 反订阅系统服务
        /// </summary>
        void UnSubscribe();
        /// <summary>
        /// 获取该系统服务的所有订阅消息
        /// </summary>
        /// <returns></returns>
        List<Msg> GetSubscribedMessage();
        /// <summary>
        /// 收到订阅的消息由此方法处理
        /// </summary>
        /// <param name="msg"></param>
        void ResolveSubscribedMessage(Msg msg);
        #endregion
    }
}
