/*
 * Starts a local HMI server executable as a child process on the first free port from 40000
 * upward, then sends it commands over HTTP on localhost. Load fills the shared static Port and
 * process, so it must run before SwitchProject(projectPath) or Stop, which otherwise use port 0.
 * SwitchProject and Stop log failed HTTP calls as warnings and do not rethrow them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Helper;
using static ZALVIRIO.SCADA.Helper.ScadaEnvironment;

namespace ZALVIRIO.SCADA.HMI.Common
{
    /// <summary>
    /// 管理开发期HMI服务器进程
    /// </summary>
    public class HMIDevService
    {
        public static readonly string HMIServerPath = Path.Combine(Environment.CurrentDirectory, "HMIServer", "HMIServer.exe");

        private static Process process;

        public static int Port { get; private set; }

        public static void Load()
        {
            //启动HMI服务进程
            Port = GetAvailablePort(40000);
            // The chosen port, as text, is the only argument passed to the server executable.
            process = OSCommand.StartProcess(HMIServerPath, false, true, Port.ToString());
            Logger.Info($"HMI dev server : locahost:{Port}");
        }

        public static void SwitchProject(string projectPath)
        {
            try
            {
                new WebApiHelper($"http://localhost:{Port}/api/projects/pro_switch?projectPath={projectPath}").GET<string>(projectPath);
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }
        /// <summary>
        /// This overload takes the port as a string instead of the stored Port, so it can target a
        /// server that Load did not start.
        /// </summary>
        public static void SwitchProject(string port, string projectPath)
        {
            try
            {
                new WebApiHelper($"http://localhost:" + port + "/api/projects/pro_switch?projectPath=" + projectPath).GET<string>(projectPath);
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        public static void Stop()
        {
            try
            {
                // Process.Close only releases this side's handle and does not end the process, so
                // the server is then asked to shut itself down through dev_close.
                process?.Close();
                new WebApiHelper($"http://localhost:{Port}/api/projects/dev_close").POST<string>(null);
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        /// <summary>
        /// Find the first available port available
        /// </summary>
        /// <param name="startingPort">Usually set to 40000</param>
        /// <returns>First available port</returns>
        public static int GetAvailablePort(int startingPort)
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            var tcpConnectionPorts = ipGlobalProperties.GetActiveTcpConnections()
                .Where(n => n.LocalEndPoint.Port >= startingPort)
                .Select(n => n.LocalEndPoint.Port);

            var tcpListenerPorts = ipGlobalProperties.GetActiveTcpListeners()
                .Where(n => n.Port >= startingPort)
                .Select(n => n.Port);

            var udpListenerPorts = ipGlobalProperties.GetActiveUdpListeners()
                .Where(n => n.Port >= startingPort)
                .Select(n => n.Port);

            // The three snapshots are taken once, and candidates are tested in ascending order
            // against TCP connections, TCP listeners and UDP listeners; for example, if 40000 and
            // 40001 are in use, 40002 is returned.
            return Enumerable.Range(startingPort, ushort.MaxValue).Where(i => !tcpConnectionPorts.Contains(i)).Where(i => !tcpListenerPorts.Contains(i)).Where(i => !udpListenerPorts.Contains(i)).FirstOrDefault();
        }
    }
}
