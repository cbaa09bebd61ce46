namespace ZALVIRIO.SCADA.ApiGateway.Helper
{
    /// <summary>
    /// TCP is member zero, so it is the default value.
    /// </summary>
    public enum PortType
    { 
        /// <summary>
        /// tcp
        /// </summary>
        TCP,
        /// <summary>
        /// udp
        /// </summary>
        UDP
    }
}
