/*
 * Front end for subscriptions: it turns a subscription setting into a client holding exact paths
 * and regular expressions, refuses settings that could match nothing, and hands the client to a
 * SubClientManager for storage and Start/Stop. Subscribe returns the new id. Callers then either
 * pull buffered messages with GetSubscribedMessage, which empties the client's buffer, or rely on
 * a push setting. ReSubscribe and UnSubscribe find clients by that id.
 */
using System;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public class PubSubManager : IPubSubManager, IDisposable
    {
        private readonly IProject _project;
        private readonly SubClientManager _subscribeClientManager;

        public PubSubManager(IProject project)
        {
            _project = project;
            _subscribeClientManager = new SubClientManager(project);
        }

        public void Start()
        {
            _subscribeClientManager.Start();
        }

        public int Subscribe(SubSetting subscribeSetting)
        {
            if (subscribeSetting == null)
            {
                return -1;
            }

            var subscribeClient = ConvertToClient(subscribeSetting);
            // A setting with no exact paths and no pattern (wildcard or regex) could never match,
            // so it is refused with the same -1 as a null setting.
            if ((subscribeClient.ObjectPaths == null || subscribeClient.ObjectPaths.Count == 0) &&
                (subscribeClient.RegexPatterns == null || subscribeClient.RegexPatterns.Count == 0))
            {
                return -1;
            }

            // The id is set before AddClient, and setting it also names the client s followed by
            // the id.
            subscribeClient.Id = _subscribeClientManager.GetNextCounter();
            _subscribeClientManager.AddClient(subscribeClient);
            return subscribeClient.Id;
        }

        private SubClient ConvertToClient(SubSetting subscribeSetting)
        {
            // Exact paths go into the client's dictionary as true, meaning a known match;
            // wildcards are converted first, and raw regex patterns are appended after them.
            var subscribeClient = new SubClient() {SubscribeSetting = subscribeSetting};
            if (subscribeSetting != null && subscribeSetting.ObjectPaths != null)
            {
                foreach (var objPath in subscribeSetting.ObjectPaths)
                {
                    subscribeClient.ObjectPaths.TryAdd(objPath, true);
                }
            }

            subscribeClient.ConvertWildCardToRegular();
            if (subscribeClient.RegexPatterns == null)
            {
                // Makes sure the list exists even when no wildcards were given, so AddRange below
                // has a target.
                subscribeClient.RegexPatterns = new System.Collections.Generic.List<string>();
            }

            if (subscribeSetting.RegexPatterns != null)
            {
                subscribeClient.RegexPatterns.AddRange(subscribeSetting.RegexPatterns);
            }

            return subscribeClient;
        }

        public void ReSubscribe(int subscribeId, SubSetting subscribeSetting)
        {
            if (subscribeSetting == null)
            {
                return;
            }

            var subscribeClient = ConvertToClient(subscribeSetting);
            if ((subscribeClient.ObjectPaths == null || subscribeClient.ObjectPaths.Count == 0) &&
                (subscribeClient.RegexPatterns == null || subscribeClient.RegexPatterns.Count == 0))
            {
                return;
            }

            // A null or empty setting is ignored silently, and the existing client stays as it
            // was.
            _subscribeClientManager.UpdateClient(subscribeId, subscribeClient);
        }

        public void UnSubscribe(int id)
        {
            _subscribeClientManager.RemoveClient(id);
        }

        public void Stop()
        {
            _subscribeClientManager.Stop();
        }

        public void Dispose()
        {
            _subscribeClientManager.Dispose();
        }

        public SubscribedMessage GetSubscribedMessage(int id)
        {
            // An unknown id returns a result with Succeed, SubscribeId and Data left unset.
            var result = new SubscribedMessage();
            var subscribeClient = _subscribeClientManager.GetSubscribeClient(id);
            if (subscribeClient == null)
            {
                return result;
            }

            result.Succeed = true;
            result.SubscribeId = id;
            result.Data = subscribeClient.GetAndClearData();
            return result;
        }

        public SubClientManager GetSubClientManager()
        {
            return _subscribeClientManager;
        }
    }
}
