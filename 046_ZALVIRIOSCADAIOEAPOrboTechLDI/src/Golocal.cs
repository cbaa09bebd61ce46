/*
 * Empty body type serialized as the goLocal command element.
 */
namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;

public class Golocal
{
}
