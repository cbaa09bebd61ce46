/*
 * Declares FX1N, a serial FX2N variant, and FX1NENET, which defaults to a TCP connection. Both
 * reuse FX2N's register areas; FX1NENET's commands differ only because CreateCmd finds "ENET" in
 * its type name.
 */
namespace SCADA.Drive.Mitsubishi.FX
{
    [Attr.Company("三菱电机(Mitsubishi)")]
    [System.ComponentModel.DisplayName("三菱FX1N CPU")]
    [System.ComponentModel.Description("三菱FX1N通信,可以通过编程口通信,默认串口通信,参数 9600,E,7,1")]
    [Attr.DefaultCommWay(typeof(Comm.SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.One)]
    public class FX1N : FX2N
    {
        public FX1N(string comName) : this(new Comm.SerialComm(new System.IO.Ports.SerialPort(comName, 9600, System.IO.Ports.Parity.Even, 7)), 1) { }

        protected FX1N(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address)) { }

        public FX1N(Comm.IComm CommWay, int Address) : base(CommWay, Address)
        {
            // This runs after FX2N has built its areas, so it does not change their OnceReadCnt,
            // which already used the default of 32.
            MaxPackageWordLength = 32;
            FxType = FxType.FX1N;
            TargetDevice = "FX1N";
        }

 
    }

    [Attr.Company("三菱电机(Mitsubishi)")]
    [System.ComponentModel.DisplayName("三菱FX1N ENET模块")]
    [System.ComponentModel.Description("三菱 FX1N PLC 使用 ENET模块通信,模块使用GxWorks端口,ENET-ADP 默认端口5556,ENET-L 默认端口5551")]
    [Attr.DefaultCommWay(typeof(Comm.TcpComm), IPAddress = "127.0.0.1", Port = 5556)]
    public class FX1NENET : FX1N
    {
        public FX1NENET(Comm.IComm comm, string address) : this(comm, int.Parse(address)) { }

        public FX1NENET(Comm.IComm commWay, int addr) : base(commWay, addr)
        {
            FxType = FxType.FX1N;
        }
    }
}
