/*
 * Polls a robot controller over a text protocol. Each scan sends a torque query and then a
 * position query, parses six comma-separated numbers from each reply into the J1 to J6 registers,
 * and sets the connection state from whether each reply came back. Channel state changes are also
 * mirrored into ConnectState between scans.
 */
namespace SCADA.Robot
{
    using SCADA.Attr;
    using SCADA.Comm;
    using SCADA.Drive;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    [DisplayName("珞石机器人系统")]
    [Description("此协议支持珞石机器人Titanite控制系统通信,默认端口8080")]
    [DefaultCommWay(typeof(TcpComm), Port = 8080)]
    public class Rokae : BaseRobot
    {
        public Rokae(IComm comm, int addr) : base(comm)
        {
            comm.ConnectStateChanged += Comm_ConnectStateChanged;
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = Comm.ConnectState;
        }

        public Rokae(IComm comm, string addr) : this(comm, int.Parse(addr))
        {
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return false;
        }

        protected override bool OnScan()
        {
            try
            {
                // Each query is ASCII text ending in a carriage return, and the reply is read
                // until the next carriage return.
                var magicHeader = Comm.ReadBytes(Encoding.ASCII.GetBytes("jnt_trq\r").ToList(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new[] { (byte)'\r' } });
                if (magicHeader != null)
                {
                    var str = magicHeader.ListToString().Trim();
                    var strs = str.Split(',');

                    // The first six fields are parsed with the invariant culture, so
                    // "1.5,2,3,4,5,6" sets J1Torque to 1.5; fewer fields or non-numeric text
                    // throws, and the scan returns false.
                    for (int i = 0; i < 6; i++)
                    {
                        ListenReg[$"J{i + 1}Torque"].Double = double.Parse(strs[i], CultureInfo.InvariantCulture);
                        ListenReg[$"J{i + 1}Torque"].LastUpdateTime = DateTime.Now;
                    }
                    ConnectState = ConnectStates.Connected;
                }
                else
                {
                    ConnectState = ConnectStates.UnConnect;
                }
                // The position reply decides the final ConnectState, and torques already stored
                // stay updated even if this step fails.
                magicHeader = Comm.ReadBytes(Encoding.ASCII.GetBytes("jnt_pos\r").ToList(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new[] { (byte)'\r' } });
                if (magicHeader != null)
                {
                    var str = magicHeader.ListToString().Trim();
                    var strs = str.Split(',');

                    for (int i = 0; i < 6; i++)
                    {
                        ListenReg[$"J{i + 1}Angle"].Double = double.Parse(strs[i], CultureInfo.InvariantCulture);
                        ListenReg[$"J{i + 1}Angle"].LastUpdateTime = DateTime.Now;
                    }
                    ConnectState = ConnectStates.Connected;
                }
                else
                {
                    ConnectState = ConnectStates.UnConnect;
                }
                // True means both queries were handled, even when one or both replies were null.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
