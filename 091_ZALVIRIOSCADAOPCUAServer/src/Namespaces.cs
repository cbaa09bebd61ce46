/*
 * Defines one namespace URI as a constant string.
 */
namespace ZALVIRIO.SCADA.OPCUAServer
{
    public static class Namespaces
    {
        public const string ReferenceApplications = "http://opcfoundation.org/Quickstarts/ReferenceApplications";
    }
}
