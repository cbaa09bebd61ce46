/*
 * Talks to Delta DVP-ES3 CPUs over Modbus TCP on port 502, inheriting all behaviour from AH500 and
 * setting only the device label and the AH500 type value.
 */
using System.ComponentModel;
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;

namespace SCADA.Drive.Delta
{
    [Company("台达(Delta)")]
    [DisplayName("台达DPV-ES3 CPU(TCP)")]
    [Description("此协议 支持台达 DVP-ESxxx CPU通信,默认端口 502")]
    [DefaultCommWay(typeof(TcpComm), Port = 502)]
    public class DVPES3 : AH500
    {
        public DVPES3(IComm comm, int address) : base(comm, address)
        {
            TargetDevice = "Delta DVPES3 PLC";
            DVPType = DVPTypes.AH500;
        }
    }
}
