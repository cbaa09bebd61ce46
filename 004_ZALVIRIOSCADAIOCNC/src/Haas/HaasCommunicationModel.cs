namespace ZALVIRIO.SCADA.IO.CNC.Haas
{
    /// <summary>
    /// How the Haas controller is reached: its RS-232 port (a serial channel) or Ethernet (a TCP
    /// channel); the two frame the end of a reply differently.
    /// </summary>
    public enum HaasCommunicationModel
    {
        EIA232,
        Ethernet
    }
}
