/*
 * Pairs a value with its OPC UA server address for SendClient's queue, first stripping
 * "DataService." from the value's key; Replace removes every occurrence, e.g.
 * DataService.Line1.Temp becomes Line1.Temp.
 */
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.DataService.OPCUAServer
{
    public class OPCUAServerDataMsg : IValueItemMsg
    {
        /// <summary>
        /// Value实体对象
        /// </summary>
        public ValueItem ValueItem { get; set; }

        public OPCUAServerAddrItem OPCUAServerAddrItem { get; set; }

        public OPCUAServerDataMsg(ValueItem value, OPCUAServerAddrItem  oPCUAServerAddrItem)
        {
            this.ValueItem = value;
            if (value.Key.Contains("DataService."))
            {
                value.Key = value.Key.Replace("DataService.", "");
            }

            this.OPCUAServerAddrItem = oPCUAServerAddrItem ;
        }

    }
}
