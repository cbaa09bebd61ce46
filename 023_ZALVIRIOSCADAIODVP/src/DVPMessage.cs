/*
 * A response command type that only passes its device and register area to PlcResponseCommand.
 */
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.IO.DVP
{
    public class DVPMessage : PlcResponseCommand
    {
        public DVPMessage(PlcDevice device, RegArea regArea) : base(device, regArea)
        {
        }
    }
}
