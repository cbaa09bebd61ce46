/*
 * Format 4 driver with sum check. The constructor chain sets Format1, then Format4, and then turns
 * on IsIncluedCheckSum.
 */
using SCADA.Attr;
using SCADA.Comm;
using System.ComponentModel;
using System.IO.Ports;
namespace SCADA.Drive.Mitsubishi.MC
{

    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱MC 格式4(带和校验)")]
    [Description("三菱MC协议通信,可与三菱232DB,485DB,QJ71C24 模块通信,通信参数请与配置保持一致")]
    public class MCF4CheckSum : MCF4
    {
        public MCF4CheckSum(string comName) : this(new SerialComm(new SerialPort(comName, 9600, Parity.Even, 7)), 1)
        {

        }


        public MCF4CheckSum(IComm comm, string address) : this(comm, int.Parse(address))
        {
        }

        public MCF4CheckSum(IComm CommWay, int Address) : base(CommWay, Address)
        {
            this.IsIncluedCheckSum = true;
        }

    }
}
