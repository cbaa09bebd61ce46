using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;

namespace ZALVIRIO.SCADA.OPC.Tests
{
    /// <summary>
    /// The OPC tag entries, free ports and the OPC UA link's helper process; the project copy, device
    /// and channel are the shared DriverProjectFixture's (Project holds IO.sproj and Bridge.sproj).
    /// </summary>
    internal static class OpcFixture
    {
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static JObject IoTag(string name, string classType, string register, string dataType, string rwMode = "ReadWrite")
            => IoTagJson(name, classType, register, "0", dataType, rwMode, -1000, 1000);

        /// <summary>
        /// A process the DataService OPC UA link takes for the helper (it looks for
        /// "dotnet ... SMDCOPCUAService.dll"), so the link does not try to start the systemd unit.
        /// </summary>
        public static Process FakeHelperProcess()
        {
            var dir = Path.Combine(Path.GetTempPath(), "opcua-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var dll = Path.Combine(dir, "SMDCOPCUAService.dll");
            File.WriteAllText(dll, "");
            return Process.Start("/bin/bash", new[] { "-c", "exec -a dotnet tail -f \"$0\"", dll });
        }

        /// <summary>The bridge's port 7678 is fixed; another test run may hold it for a while.</summary>
        public static bool WaitPortFree(int port, int ms)
        {
            return WaitFor(() =>
            {
                var listener = new TcpListener(IPAddress.Any, port);
                try
                {
                    listener.Start();
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
                finally
                {
                    listener.Stop();
                }
            }, ms);
        }
    }
}
