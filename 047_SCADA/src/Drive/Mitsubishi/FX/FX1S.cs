/*
 * Declares FX1S, an FX2N driver that only replaces FxType and TargetDevice after FX2N has set
 * them; its register areas and serial defaults are FX2N's.
 */
namespace SCADA.Drive.Mitsubishi.FX
{
    [Attr.Company("三菱电机(Mitsubishi)")]
    [System.ComponentModel.DisplayName("三菱FX1S CPU")]
    [System.ComponentModel.Description("三菱FX1S通信,可以通过编程口通信,默认串口通信,参数 9600,E,7,1")]
    [Attr.DefaultCommWay(typeof(Comm.SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.One)]
    public class FX1S : FX2N
    {
        public FX1S(string comName) : this( new Comm.SerialComm(new System.IO.Ports.SerialPort(comName, 9600, System.IO.Ports.Parity.Even, 7)), 1){ }

        /// <summary>
        /// A null or empty address becomes 0.
        /// </summary>
        public FX1S(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address)) { }

        public FX1S(Comm.IComm CommWay, int Address) : base(CommWay, Address)
        {
            FxType = FxType.FX1S;
            TargetDevice = "FX1S";
        }
    }
}
