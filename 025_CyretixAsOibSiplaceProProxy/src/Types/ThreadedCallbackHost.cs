using System.Collections.Generic;
using Cyretix.As.Oib.Common.ServiceModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Types
{
    /// <summary>
    /// Hosts the client's notification callbacks. .NET has no server-side WCF, so a callback object is served at its
    /// address by the in-process transport (inproc://); each hosted callback gets an id to stop it with.
    /// </summary>
    public static class ThreadedCallbackHost
    {
        private static readonly Dictionary<int, string> s_hosted = new Dictionary<int, string>();
        private static int s_nextId;

        public static int StartCallback(string address, object callback)
        {
            lock (s_hosted)
            {
                InProcessServer.Register(address, callback);
                s_hosted.Add(++s_nextId, address);
                return s_nextId;
            }
        }

        public static void StopCallback(int callbackId)
        {
            lock (s_hosted)
            {
                string address;
                if (s_hosted.TryGetValue(callbackId, out address))
                {
                    InProcessServer.Unregister(address);
                    s_hosted.Remove(callbackId);
                }
            }
        }
    }
}
