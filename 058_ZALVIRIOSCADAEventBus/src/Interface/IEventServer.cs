/*
 * Server-side publisher contract that registers event descriptions with connected sessions and
 * triggers events by description rather than guid.
 */
namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IEventServer
    {
        bool IsStarted { get; }
        IEventServerConfig Config { get; }
        void Connect(string ip, int port);
        void Connect(IServerSession session);
        void DisConnect();

        /// <summary>
        /// 注册服务
        /// </summary>
        void Register(IEventInfo eventInfo);

        /// <summary>
        /// 服务端触发事件
        /// </summary>
        void Trigger(IEventInfo eventInfo, IEventData eventData);
        void Start();
        void Stop();
    }
}
