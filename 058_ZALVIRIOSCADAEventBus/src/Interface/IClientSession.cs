/*
 * Transport contract that EventClient calls to bind, unbind, trigger and shut down a single
 * connection.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IClientSession
    {

        /// <summary>
        /// 客户端监听事件
        /// </summary>
        void Binding(List<IEventClientInfo> clientInfos);


        /// <summary>
        /// 客户端取消监听事件
        /// </summary>
        void Unbinding(List<string> guids);

        /// <summary>
        /// Called from the EventClient Receive thread, once for each queued message.
        /// </summary>
        void Trigger(string guid, IEventData eventData);
        void Stop();
    }
}
