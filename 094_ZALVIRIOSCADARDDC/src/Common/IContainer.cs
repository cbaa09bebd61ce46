using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Interface;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public interface IContainer
    {
        IGrub Grub { get; }

        IClientGrub ClientGrub { get; }

        IBusinessHandle BusinessHandle { get; }

        IProject Project { get; }

        IMonitor Monitor { get; }
    }
}
