/*
 * Holds the protocol settings for this driver and adds a slot number, 1 by default. CalcIOAddress
 * ignores count and returns only the address it was given.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.S71200
{
    public class S71200Config : PlcProtocolConfig
    {
        public int SLOT { get; set; } = 1;

        public override string ClassType
        {
            get
            {
                // The setter discards its value, so this always gives the class's full name plus
                // its assembly's module name.
                return typeof(S71200Config).FullName + "," + typeof(S71200Config).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

        public override string ToString()
        {
            return $"{this.StringFormat},{this.MaxPackageLength},{this.SLOT}";
        }

        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            return new List<IOAddress>() { ioAddress };
        }
    }
}
