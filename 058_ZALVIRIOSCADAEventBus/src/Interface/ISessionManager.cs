/*
 * Tracks connected sessions by the id Connect returns and relays bindings to the bus. EventBus
 * calls Send once per session for each delivered message.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface ISessionManager
    {
        string Connect(ISession session);
        /// <summary>
        /// 客户端监听事件
        /// </summary>
        List<string> Binding(List<IEventClientInfo> clientInfos, string sessionId);


        /// <summary>
        /// 客户端取消监听事件
        /// </summary>
        void Unbinding(List<string> guids, string sessionId);



        void Send(string sessionId, string guid, IEventData eventData);
        void Stop();
    }
}
