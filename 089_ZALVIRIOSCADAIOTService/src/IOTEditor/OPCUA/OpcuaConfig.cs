using ZALVIRIO.SCADA.IOTService.IOT.Editor;
using System;

namespace ZALVIRIO.SCADA.IOTService.IOTEditor.OPCUA
{
    /// <summary>
    /// UAServer
    /// </summary>
    public class OpcuaConfig : IDeviceConfig
    {
        /// <summary>
        /// Login mode is an int code; values are interpreted by the caller.
        /// </summary>
        public int LoginMode { get; set; }
        /// <summary>
        /// Defaults to the local host when not set.
        /// </summary>
        public string ServerHost { get; set; } = "127.0.0.1";
        public string UAServerName { get; set; } = string.Empty;
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CertPath { get; set; }
        public string CertKey { get; set; }
        public Boolean UseSecurity { get; set; }
        /// <summary>
        /// Kept as a string, so parse and validate it before connecting.
        /// </summary>
        public string Port { get; set; }

    }

}
