/*
 * Message types written by name as three letters into each frame header.
 */
namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI
{
    public enum OrbotechMessageType
    {
        Pri,
        Sec,
        Nrp,
    }
}
