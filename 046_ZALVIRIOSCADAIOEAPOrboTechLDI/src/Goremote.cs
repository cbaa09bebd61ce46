/*
 * Empty body type serialized as the goRemote command element.
 */
namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;

public class GoRemote
{
}
