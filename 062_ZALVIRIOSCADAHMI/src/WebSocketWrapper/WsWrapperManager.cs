/*
 * Tracks open WsWrapper sessions for one project and routes socket events to them. A new socket is
 * registered and sent a summary. Incoming text goes to WsWrapper.AddMessage, with any exception
 * logged. Closing removes the wrapper and cancels its subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper
{
    public class WsWrapperManager
    {
        private readonly ZALVIRIO.SCADA.Common.IProject _project;

        private readonly HMIServer _hmiServer;

        public ZALVIRIO.SCADA.Common.IProject Project => _project;

        ConcurrentDictionary<WsWrapper, object> _onlineSessions = new ConcurrentDictionary<WsWrapper, object>();

        public WsWrapperManager(ZALVIRIO.SCADA.Common.IProject project, HMIServer hmiServer)
        {
            _project = project;
            _hmiServer = hmiServer;
        }

        public void NewSocket(WsWrapper wsWrapper)
        {
            _onlineSessions.TryAdd(wsWrapper, null);
            var dic = GetSystemInfo();
            wsWrapper.SendSummary(dic);
        }

        private Dictionary<string, object> GetSystemInfo()
        {
            var dic = new Dictionary<string, object> { { "guid", _hmiServer.Guid } };

            // Module names come from the command keys, lowercased and with a trailing "command"
            // removed, so "HMICommand" becomes "hmi". The query is lazy and runs when the summary
            // is serialized.
            var modules = _project.Commands.Keys.Select((string c) =>
            {
                c = c.ToLowerInvariant();
                if (c.EndsWith("command"))
                {
                    c = c.Substring(0, c.Length - "command".Length);
                }
                return c;
            });

            dic.Add("modules", modules);
            return dic;
        }

        public void CloseSocket(WsWrapper wsWrapper)
        {
            _onlineSessions.TryRemove(wsWrapper, out _);
            wsWrapper.Stop();
        }

        public void NewMessage(WsWrapper wsWrapper, string message)
        {
            try
            {
                // Input such as non-JSON text throws in AddMessage; catching it here keeps the
                // exception from propagating to the caller.
                wsWrapper.AddMessage(message);
            }
            catch (Exception e)
            {
                ZALVIRIO.SCADA.Common.Log.Logger.Exception(e);
            }
        }
    }
}
