using System;
using System.Net;
using System.Runtime.InteropServices;

namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA
{
    /// <summary>
    /// Creates and releases the COM objects of the OPC servers (Windows only; elsewhere the type
    /// lookup throws PlatformNotSupportedException).
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// An instance of the COM class clsid on host; credentials are not used for a local host.
        /// </summary>
        public static object CreateInstance(Guid clsid, string host, NetworkCredential credential)
        {
            var type = string.IsNullOrEmpty(host) || host == "localhost"
                ? Type.GetTypeFromCLSID(clsid, true)
                : Type.GetTypeFromCLSID(clsid, host, true);
            return Activator.CreateInstance(type);
        }

        public static void ReleaseObject(object comObject)
        {
            if (comObject != null && OperatingSystem.IsWindows() && Marshal.IsComObject(comObject))
                Marshal.ReleaseComObject(comObject);
        }
    }
}
