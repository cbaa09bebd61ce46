/*
 * Listens for pushed result text rather than polling. The comm object cuts frames at CR LF, each
 * frame is split on commas, and every item that yields a quoted key and a trailing number updates
 * FinalTorque, FinalAngle or Status. A key's first letter may arrive in any case, because it is
 * upper-cased before matching. Connection state follows the comm's events, and WriteReg always
 * reports false.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace SCADA.Drive.Atlas
{
    [Company("阿特拉斯(Atlas)")]
    [DisplayName("Atlas PF600")]
    [Description("Atlas PF600 系列 驱动 ")]
    [DefaultCommWay(typeof(TcpServerComm), Port = 2002)]
    public class PF600 : BaseDevice
    {
        public PF600(IComm comm, int address)
        {
            Comm = comm;
            DeviceAddress = address;
            // With a null comm the three registers are still created, but nothing ever updates
            // them or the connection state.
            if (comm != null)
            {
                comm.ResponseInfos = new List<SCADA.Comm.ResponseInfo>()
                {
                    new ResponseInfo(ResponseType.EndFlag)
                    {
                        EndFlags=new byte[]{0x0D,0x0A },
                    }
                };
                comm.DataReceived += Comm_DataReceived; ;
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
            }
            ListenReg.Add("FinalTorque", new RegInfo
            {
                RegName = "FinalTorque",
                Protocol = this,
                Comment = new RegAnnotation
                {
                    ViewType = RegViewType.Float,
                    Annotation = "最终扭矩"
                }

            });
            ListenReg.Add("FinalAngle", new RegInfo
            {
                RegName = "FinalAngle",
                Protocol = this,

                Comment = new RegAnnotation
                {
                    ViewType = RegViewType.Float,
                    Annotation = "最终角度"
                }

            });
            ListenReg.Add("Status", new RegInfo
            {
                RegName = "Status",
                Protocol = this,

                Comment = new RegAnnotation
                {
                    ViewType = RegViewType.Default,
                    Annotation = "状态"
                }

            });
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            this.ConnectState = e.ConnectState;
        }

        /// <summary>
        /// Whatever the address string holds, this overload sets DeviceAddress to 0.
        /// </summary>
        public PF600(IComm comm, string addr) : this(comm, 0) { }

        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            // The frame '"finalTorque" 12.5,"finalAngle" 30,"status" 2.9' gives three items. The
            // first parses to key finalTorque and value 12.5, and its key becomes FinalTorque,
            // whose Float is set. Status stores (int)2.9 = 2.
            var values = e.ReceiveMsg.Trim().Split(new char[] { ',' });
            foreach (var v in values)
            {
                if (ItemParse(v, out string k, out float f))
                {
                    // A key not among the three registers, or an empty key, is skipped.
                    if (string.IsNullOrEmpty(k))
                        continue;
                    var key = k.Substring(0, 1).ToUpper() + k.Substring(1);
                    if (!ListenReg.ContainsKey(key))
                        continue;
                    if (key == "Status")
                        ListenReg[key].Value = (int)f;
                    else
                        ListenReg[key].Float = f;
                }

            }
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return (ExecuteResult<bool>)false;
        }

        /// <summary>
        /// The key is a run of non-space characters enclosed in quotes, and the value is the last
        /// whitespace-separated token. If there is no such token, float.Parse throws and the method
        /// returns false.
        /// </summary>
        private bool ItemParse(string src, out string key, out float value)
        {
            key = "";
            value = 0;
            try
            {
                key = Regex.Match(src, "(?<=\")\\S{1,}(?=\")").Value;
                value = float.Parse(Regex.Match(src, "(?<=\\s)\\S{1,}$").Value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

}
