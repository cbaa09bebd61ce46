/*
 * Format 4 variant of MCF1. It overwrites MCType after MCF1's constructor has set Format1 and laid
 * out the register areas.
 */
using SCADA.Attr;
using SCADA.Comm;
using System.ComponentModel;
using System.IO.Ports;
namespace SCADA.Drive.Mitsubishi.MC
{

    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱MC 格式4")]
    [Description("三菱MC协议通信,可与三菱FX系列 232DB,485DB,QJ71C24 模块通信,通信参数请与配置保持一致")]
    public class MCF4 : MCF1 
    {
        public MCF4(string comName) : this(new SerialComm(new System.IO.Ports.SerialPort(comName, 9600, Parity.Even, 7)), 1)
        {

        }


        public MCF4(IComm comm, string address) : this(comm, int.Parse(address))
        {
        }


        public MCF4(IComm commWay, int address) : base(commWay, address)
        {
            MCType = MCTypes.Format4;

        }
    }
}
