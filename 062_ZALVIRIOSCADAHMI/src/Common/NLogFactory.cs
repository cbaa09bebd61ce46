/*
 * Supplies SuperSocket with a single shared logger wrapping the application logger, whatever name
 * is asked for.
 */
using System.Threading;
using SuperSocket.SocketBase.Logging;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.HMI.Common
{
    public class NLogFactory : ILogFactory
    {
        private ILog _log;

        public ILog GetLog(string name)
        {
            // A wrapper is stored only while _log is still null, so racing first calls all get one
            // instance.
            Interlocked.CompareExchange<ILog>(ref _log, new CustomNLog(Logger.Log.GetLogger()), null);
            return _log;
        }
    }
}
