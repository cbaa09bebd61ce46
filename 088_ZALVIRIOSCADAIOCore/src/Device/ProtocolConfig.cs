/*
 * Base for protocol settings, serialized polymorphically through BaseJsonConverter and linked to
 * its owning device through Parent. Its default CalcIOAddress expands a decimal register number
 * into consecutive copies of an address.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.IOCore.Tag;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 协议参数
    /// </summary>
    [JsonConverter(typeof(BaseJsonConverter<ProtocolConfig>))]
    public abstract class ProtocolConfig
    {
        [JsonIgnore]
        public BaseDevice Parent { get; set; }

        public virtual List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            var list = new List<IOAddress>();
            int val = 0;
            // A RegNo that is not a decimal integer makes this return null, not an empty list.
            if (!int.TryParse(ioAddress.RegNo,out val))
            {
                return null;
            }
            // Produces count + 1 addresses, since count is inclusive. Example: RegNo 100 with
            // count 3 gives 100 through 103, each copying every other field of the original.
            for (int i = 0; i <= count; i++)
            {
                string regNo = "";
                regNo = (i + val).ToString();
                list.Add(new IOAddress()
                {
                    Register = ioAddress.Register,
                    DataType = ioAddress.DataType,
                    Cycle = ioAddress.Cycle,
                    Length = ioAddress.Length,
                    RwMode = ioAddress.RwMode,
                    RegNo = regNo,
                    BitNo = ioAddress.BitNo,
                    ExAddress = ioAddress.ExAddress,
                    ExType = ioAddress.ExType
                });
            }
            return list;
        }

        public abstract string ClassType { get; set; }
    }
}
