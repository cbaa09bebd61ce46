/*
 * Command object for the HMI module; HMIServer.Init creates it with the owning server and stores
 * it as Command.
 */
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.HMI
{
    public class HMICommand : BaseObject, IBaseCommand
    {
        private readonly HMIServer _hmiServer;

        public HMICommand(HMIServer hmiServer)
        {
            Name = "HMICommand";
            _hmiServer = hmiServer;
        }
    }
}
