/*
 * Declares FX0N, an FX2N driver that inherits FX2N's register areas unchanged. Its constructor
 * overwrites the FxType and TargetDevice that FX2N set.
 */
namespace SCADA.Drive.Mitsubishi.FX
{
    [Attr.Company("三菱电机(Mitsubishi)")]
    [System.ComponentModel.DisplayName("三菱FX0N CPU")]
    [System.ComponentModel.Description("三菱FX0N通信,可以通过编程口通信,默认串口通信,参数 9600,E,7,1")]
    [Attr.DefaultCommWay(typeof(Comm.SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.One)]
    public class FX0N : FX2N
    {
        public FX0N(string comName) : this(new Comm.SerialComm(new System.IO.Ports.SerialPort(comName, 9600, System.IO.Ports.Parity.Even, 7)), 1) { }

        /// <summary>
        /// int.Parse throws on a null or empty address here.
        /// </summary>
        protected FX0N(Comm.IComm comm, string address) : this(comm, int.Parse(address)) { }

        public FX0N(Comm.IComm CommWay, int Address) : base(CommWay, Address)
        {
            FxType = FxType.FX0N;
            TargetDevice = "FX0N";
        }
    }
}
