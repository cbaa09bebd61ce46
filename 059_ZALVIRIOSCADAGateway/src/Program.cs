using System;
using System.Runtime.InteropServices;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// The service node agent's start: GatewayServiceManager runs until Ctrl+C or SIGTERM, then
    /// stops. An optional first argument is the address the gateway ports listen on (e.g. 127.0.0.1).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var stop = new ManualResetEventSlim(false);
            // Ctrl+C (SIGINT) and SIGTERM end the wait; Main then stops the services itself.
            using var sigInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, ctx => { ctx.Cancel = true; stop.Set(); });
            using var sigTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, ctx => { ctx.Cancel = true; stop.Set(); });

            var manager = GatewayServiceManager.GetInstance();
            if (args.Length > 0)
            {
                manager.ListenIp = args[0];
            }
            manager.Start();
            Logger.Info("Gateway service node started");
            stop.Wait();
            manager.Stop();
            MqttService.GetInstance().Stop();
            Logger.Info("Gateway service node stopped");
        }
    }
}
