/*
 * Gives access to the container's Grub and ClientGrub instances.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Interface;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public partial interface IContainer
    {
        IGrub Grub { get; }

        IClientGrub ClientGrub { get; }

    }
}
