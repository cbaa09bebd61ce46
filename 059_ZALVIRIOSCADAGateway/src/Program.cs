using System;
using System.Runtime.InteropServices;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// The service node agent's start (dotnet MELLARIAListener.dll): GatewayServiceManager runs until
    /// Ctrl+C or SIGTERM, then stops. The environment variable MELLARIA_LISTEN_IP may name the address
    /// the gateway ports listen on (e.g. 127.0.0.1); it is no argument, since the runner's
    /// ListenMonitor finds the listener by the last word of its command line.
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
            manager.ListenIp = Environment.GetEnvironmentVariable("MELLARIA_LISTEN_IP");
            manager.Start();
            Logger.Info("Gateway service node started");
            stop.Wait();
            manager.Stop();
            MqttService.GetInstance().Stop();
            Logger.Info("Gateway service node stopped");
        }
    }
}
