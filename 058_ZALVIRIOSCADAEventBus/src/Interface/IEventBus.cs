/*
 * Contract for the in-process dispatcher that SessionManager forwards Binding and Unbinding calls
 * to. Register returns the guid string that Trigger and Unbinding use later.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IEventBus
    {
        bool IsStarted { get; }
        ISessionManager SessionManager { get; }
        /// <summary>
        /// 注册服务
        /// </summary>
        string Register(IEventInfo eventInfo);

        /// <summary>
        /// 获取全部注册的服务
        /// </summary>
        List<IEventInfo> GetEventInfos();

        /// <summary>
        /// 客户端监听事件
        /// </summary>
        List<string> Binding(List<IEventClientInfo> clientInfos, string sessionId);


        /// <summary>
        /// 客户端取消监听事件
        /// </summary>
        void Unbinding(List<string> guids, string sessionId);

        /// <summary>
        /// 服务端触发事件
        /// </summary>
        void Trigger(string guid, IEventData eventData);
        void Start();
        void Stop();

        /// <summary>
        /// Declared on the interface as well, so code holding only an IEventBus can still dispose
        /// it.
        /// </summary>
        void Dispose();
    }
}
