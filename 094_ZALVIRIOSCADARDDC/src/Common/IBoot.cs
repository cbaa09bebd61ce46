/*
 * Creates the client-side grub, and sets up a grub from a service manager.
 */
using ZALVIRIO.SCADA.RDDC.Interface;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public interface IBoot
    {
        IClientGrub CreateClientGrub();
        IGrub Setup(object serviceManager);
    }
}
