/*
 * Protocol settings for the socket device: which reply format to parse (Json by default) and which
 * text encoding to use for it (GB2312 by default).
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.EAP.SOCKET
{
    public class SocketConfig : ProtocolConfig
    {
        /// <summary>
        /// Reports the full type name plus the assembly's module file name; the setter discards any
        /// assigned value.
        /// </summary>
        public override string ClassType { get => typeof(SocketConfig).FullName + "," + typeof(SocketConfig).Assembly.ManifestModule.Name; set { } }

        public override string ToString()
        {
            return ContentType ?? "";
        }

        public string ContentType { get; set; } = "Json";

        public StringFormat StringFormat { get; set; } = StringFormat.GB2312;
    }
}
