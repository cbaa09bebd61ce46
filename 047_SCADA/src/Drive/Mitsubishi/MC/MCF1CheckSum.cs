/*
 * Format 1 driver with the sum check on: it sets IsIncluedCheckSum after MCF1's constructor has
 * set the format and the register areas.
 */
using SCADA.Attr;
using SCADA.Comm;
using System.ComponentModel;
namespace SCADA.Drive.Mitsubishi.MC
{

    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱MC 格式1(带和校验)")]
    [Description("三菱MC协议通信,可与三菱232DB,485DB,QJ71C24 模块通信,通信参数请与配置保持一致")]
    public class MCF1CheckSum : MCF1 
    {
        public MCF1CheckSum(string comName) : this(new SerialComm(new System.IO.Ports.SerialPort(comName, 9600, System.IO.Ports.Parity.Even, 7)), 1)
        {

        }


        public MCF1CheckSum(IComm comm, string address) : this(comm, int.Parse(address))
        {
        }
      

        public MCF1CheckSum(IComm CommWay, int Address) : base(CommWay, Address)
        {
            this.IsIncluedCheckSum = true;
        }
    }
}
