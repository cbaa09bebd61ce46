/*
 * Protocol settings for one OPC DA connection (host, name, CLSID and ProgID), which OPCServer
 * reads when it builds the client.
 */
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.OPCDA
{
    public class OpcDAConfig : ProtocolConfig
    {
        /// <summary>
        /// The setter ignores input, so the value is always this type's full name, a comma, and the
        /// assembly's manifest module file name.
        /// </summary>
        public override string ClassType
        {
            get { return typeof(OpcDAConfig).FullName + "," + typeof(OpcDAConfig).Assembly.ManifestModule.Name; }
            set { }
        }
        public string ServerHost { get; set; }
        public string Name { get; set; }
        public Guid CLSID { get; set; }
        public string ProgramId { get; set; }
        /// <summary>
        /// Both host and ProgID set gives "Name,ServerHost"; only ProgramId gives the server-name
        /// label with Name; only ServerHost gives the IP label with the host; neither gives null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(ServerHost) && !string.IsNullOrEmpty(ProgramId))
            {
                return Name + "," + ServerHost;
            }
            else if (string.IsNullOrEmpty(ServerHost) && !string.IsNullOrEmpty(ProgramId))
            {
                return "服务器名:" + Name;
            }
            else if (string.IsNullOrEmpty(ProgramId) && !string.IsNullOrEmpty(ServerHost))
            {
                return "IP: " + ServerHost;
            }
            return null;
        }
    }
}
