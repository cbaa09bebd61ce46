/*
 * Disposable publish/subscribe manager. Subscribe returns an int id, and ReSubscribe, UnSubscribe
 * and GetSubscribedMessage take that id back.
 */
using System;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public interface IPubSubManager: IDisposable
    {
        void Start();
        void Stop();
        int Subscribe(SubSetting subscribeSetting);
        void ReSubscribe(int subscribeId, SubSetting subscribeSetting);
        void UnSubscribe(int id);
        SubscribedMessage GetSubscribedMessage(int id);

        SubClientManager GetSubClientManager();
    }
}
