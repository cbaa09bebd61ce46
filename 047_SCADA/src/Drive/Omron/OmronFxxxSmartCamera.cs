/*
 * Drives a vision camera over a line-based text protocol. Start sends a measure request on a
 * background task, waits for an OK line, then reads a comma-separated result line. Each value is
 * stored in the listen registers Item0 onward and collected into the TestCompleted event args. The
 * connection state is copied at construction and kept current through the channel's change event,
 * and Start proceeds only while the state is Connected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Omron;
using System.Linq;

namespace SCADA.Drive.Omron
{
    [DisplayName("欧姆龙智能相机")]
    [Description("欧姆龙FH系列智能相机")]
    [DefaultCommWay(typeof(TcpComm), Port = 9600)]
    public class FxxxSmartCamera : BaseDevice
    {

        public FxxxSmartCamera(IComm comm, int addr)
        {
            this.Comm = comm;
            this.DeviceAddress = addr;
            //默认支持20个
            for (int i = 0; i < 20; i++)
            {
                this.ListenReg.Add($"Item{i}", new RegInfo()
                {
                    RegName = $"Item{i}",
                    Comment = new RegAnnotation() { ViewType = RegViewType.Float }
                });
            }
            // With no channel, no handler is attached, and Start returns false because the
            // null-conditional state check is not Connected.
            if (comm != null)
            {
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
                this.ConnectState = this.Comm.ConnectState;
            }

        }
        void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            this.ConnectState = e.ConnectState;
        }
        /// <summary>
        /// The address text must be a decimal integer, or Int32.Parse throws.
        /// </summary>
        public FxxxSmartCamera(IComm comm, string addr) : this(comm, Int32.Parse(addr)) { }
        /// <summary>
        /// The camera is only read here, so every write returns false without sending anything.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            //无需写操作
            return false;
        }

        public event EventHandler<SmartCameraTestComplted> TestCompleted;
        public event EventHandler<EventArgs> TestStart;

        public bool Start()
        {
            if (this.Comm?.ConnectState == ConnectStates.Connected)
            {
                Task.Factory.StartNew(() =>
                {
                    // The lock keeps any other exchange that locks the same channel from
                    // interleaving between this request and its two replies.
                    lock (this.Comm)
                    {
                        this.TestStart?.Invoke(this, new EventArgs());
                        List<byte> MS = new List<byte>() { 0x4D, 0x0D, 0X0A };
                        // Sends a three-byte request ending in CR LF, then reads up to the 0x0D
                        // end flag set by CreateResponseFlag.
                        List<byte> result = this.Comm.ReadBytes(MS, CreateResponseFlag());
                        if (result != null)
                        {
                            string strresult = Encoding.ASCII.GetString(result.ToArray()).Trim();
                            if (strresult == "OK")
                            {
                                SmartCameraTestComplted scResult = new SmartCameraTestComplted();
                                result = this.Comm.ReadBytes(CreateResponseFlag());
                                if (result?.Count > 0)
                                {
                                    string strValue = Encoding.ASCII.GetString(result.ToArray()).Trim();

                                    strValue = Encoding.ASCII.GetString(result.ToArray()).Trim();
                                    ProcessStrMsg(strValue, scResult);
                                }
                                // After an OK, TestCompleted is raised even when the second reply
                                // is empty, and TestItem is then an empty list.
                                this.TestCompleted?.Invoke(this, scResult);
                                return true;
                            }
                        }
                        return false;
                    }
                });
                // True only means the task was queued; the measurement results arrive through
                // TestCompleted.
                return true;
            }
            return false;
        }

        void ProcessStrMsg(string str, SmartCameraTestComplted testComplted)
        {
            string[] strParam = str.Trim().Split(',');
            for (int i = 0; i < strParam.Length; i++)
            {
                // For 1.5,2,3 this sets Item0 to Item2 to 1.5, 2 and 3. float.Parse uses the
                // current culture and throws on a non-numeric field.
                var tempValue = float.Parse(strParam[i]);
                this.ListenReg[$"Item{i}"].Float = tempValue;
                this.ListenReg[$"Item{i}"].LastUpdateTime = DateTime.Now;
                testComplted.TestItem.Add(tempValue);
            }
        }


        private ResponseInfo CreateResponseFlag()
        {
            ResponseInfo responseInfo = new ResponseInfo(ResponseType.EndFlag);

            responseInfo.EndFlags = new byte[] { 0x0D };
            return responseInfo;
        }

    }

    public class SmartCameraTestComplted : EventArgs
    {
        public List<float> TestItem { get; set; } = new List<float>();
    }
}
