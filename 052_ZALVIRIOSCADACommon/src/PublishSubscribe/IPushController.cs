/*
 * CanPush reports a bool, and Push takes one subscribed message.
 */
namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public interface IPushController
    {
        bool CanPush();

        void Push(SubscribedMessage subscribedMessage);
    }
}
