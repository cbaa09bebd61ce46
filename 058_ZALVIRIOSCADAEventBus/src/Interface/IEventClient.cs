/*
 * Client-side facade over one or more sessions. It binds, unbinds and triggers events by guid and
 * starts or stops its delivery thread.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IEventClient
    {
        bool IsStarted { get; }
        IEventClientConfig Config { get; }
        void Connect(string ip, int port);
        /// <summary>
        /// Attaches an existing session object instead of connecting to an address.
        /// </summary>
        void Connect(IClientSession session);
        void DisConnect();

        /// <summary>
        /// 客户端监听事件
        /// </summary>
        void Binding(List<IEventClientInfo> clientInfos);


        /// <summary>
        /// 客户端取消监听事件
        /// </summary>
        void Unbinding(List<string> guids);

        /// <summary>
        /// 触发事件
        /// </summary>
        void Trigger(string guid, IEventData eventData);
        void Start();
        void Stop();
    }
}
