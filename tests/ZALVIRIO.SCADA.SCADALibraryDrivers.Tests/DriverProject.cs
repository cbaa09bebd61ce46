using System;
using System.IO;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.SCADALibraryDrivers.Tests
{
    /// <summary>
    /// The device and tag entries of the drivers under test and their tags; the project (Tag and IO
    /// modules) is the shared DriverProjectFixture's.
    /// </summary>
    internal static class DriverProject
    {
        /// <summary>
        /// A device entry as the IO module saves it: the driver's device and protocol-config classes,
        /// a virtual channel (these drivers open their own TCP link), and the tags.
        /// </summary>
        public static JObject Device(string name, string deviceType, string deviceClass, string configClass, JObject config, params JObject[] tags)
        {
            config["ClassType"] = configClass;
            return new JObject
            {
                ["ClassType"] = deviceClass,
                ["Name"] = name,
                ["DeviceType"] = deviceType,
                ["DeviceGroupName"] = "IO",
                ["Enable"] = true,
                ["ReadWriteMode"] = "ReadWrite",
                ["ProtocolConfig"] = config,
                ["Channels"] = new JArray(VirtualChannel()),
                ["IoTags"] = new JArray(tags)
            };
        }

        public static JObject IoTagOf(string classType, string name, string register, string regNo, string tagType = "IO")
            => IoTagJson(name, classType, register, regNo, null, "ReadOnly", -1000000000, 1000000000, cycle: 500, tagType: tagType);

        public static ITag IoTag(IProject project, string fullName) => project.Objects.TryGetValue(fullName, out var o) ? o as ITag : null;
    }

    /// <summary>
    /// A device on 127.0.0.1 at a port the system picks: each accepted client is served by the
    /// test's handler on its own thread.
    /// </summary>
    internal sealed class FakePeer : IDisposable
    {
        private readonly LoopbackListener _listener;
        private volatile bool _stopped;

        public FakePeer(Action<NetworkStream> serve)
        {
            _listener = new LoopbackListener(client => serve(new NetworkStream(client)));
        }

        public int Port => _listener.Port;

        public bool Stopped => _stopped;

        /// <summary>Reads exactly count bytes.</summary>
        public static byte[] Read(NetworkStream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("closed");
                read += n;
            }
            return buffer;
        }

        public void Dispose()
        {
            _stopped = true;
            _listener.Dispose();
        }
    }
}
