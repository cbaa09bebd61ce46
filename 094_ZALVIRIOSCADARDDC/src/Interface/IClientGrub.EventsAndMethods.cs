/*
 * Client side of the node-to-node link. After Start, it sends header-and-content messages tagged
 * with an AsyncCommandAction, and it reports back through the ServiceConnect, MessageRecevied and
 * StateIsSameEvent events. It also keeps a retry flag and a separate reachability probe.
 */
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.RDDC.Interface
{
    /// <summary>
    /// 用于主备节点相互通迅的 Grub
    /// </summary>
    public partial interface IClientGrub
    {
        event EventHandler<ConnectedArgs> ServiceConnect;
        event EventHandler<MessageArgs> MessageRecevied;
        event EventHandler<StateIsSameArgs> StateIsSameEvent;

        /// <summary>
        /// 如果发送失败后需要重试会置这个值
        /// </summary>
        bool LastFailed { get; set; }
        /// <summary>
        /// 服务是否启动
        /// </summary>
        bool Running { get; }
        /// <summary>
        /// 中间变量，判断服务是否可用
        /// </summary>
        bool? Connected { get; }
        bool IsConnected();
        /// <summary>
        /// 只是测试用的，不要使用这个方法
        /// </summary>
        bool TestConnect();
        void Start();
        /// <summary>
        /// AsyncCommandAction is a flags value, so Communication and Operation can be combined,
        /// giving 3.
        /// </summary>
        void Send(Dictionary<string, string> headers, string content, AsyncCommandAction asyncCommandAction);
        /// <summary>        
        /// 探测地址是否通，不影响 Connected 的值
        /// </summary>
        /// <returns></returns>
        bool TestHostReachabled();
        void Stop();
    }
}
