/*
 * Reads an electronic scale over a serial link that sends text lines ending in CR LF. The
 * constructor registers four readings (State, Model, Data, Unit), sets the comm's framing to that
 * end flag and subscribes to its connection and data events. Each received line is split by commas
 * into those readings, then OnScanCompleted is raised. Writes send nothing.
 */
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace SCADA.Drive.YingZhan
{
    [DisplayName("上海英展(DZJK)")]
    [Description("此协议支持上海英展AWH系列电子称,默认参数1200,N,8,1")]
    [DefaultCommWay(typeof(SerialComm), BaudRate = 1200, DataBits = 8, Parity = System.IO.Ports.Parity.None, StopBits = System.IO.Ports.StopBits.One)]
    public class AWH : BaseDevice
    {
        public AWH(IComm comm, int addr)
        {
            Comm = comm;
            DeviceAddress = addr;
            ListenReg.Add("State", new RegInfo() { RegName = "State", Comment = new RegAnnotation() { ViewType = RegViewType.String, Annotation = "状态" } });
            ListenReg.Add("Model", new RegInfo() { RegName = "Model", Comment = new RegAnnotation() { ViewType = RegViewType.String, Annotation = "模式" } });
            ListenReg.Add("Data", new RegInfo() { RegName = "Data", Comment = new RegAnnotation() { ViewType = RegViewType.Float, Annotation = "数据" } });
            ListenReg.Add("Unit", new RegInfo() { RegName = "Unit", Comment = new RegAnnotation() { ViewType = RegViewType.String, Annotation = "单位" } });
            // With a null comm the readings exist but never update, and ConnectState is not set
            // here.
            if (comm != null)
            {
                comm.ResponseInfos = new List<ResponseInfo>() { new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x0D, 0x0A } } };
                ConnectState = comm.ConnectState;
                comm.ConnectStateChanged += Comm_ConnectStateChanged;
                comm.DataReceived += Comm_DataReceived;
            }
        }

        public AWH(IComm comm, string addr) : this(comm, int.Parse(addr))
        {
        }

        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            try
            {
                // A line such as "ST,GS,+  12.50kg" gives State "ST", Model "GS", Data 12.5 and
                // Unit "kg": the number is a sign, one or more spaces and digits or dots, the
                // spaces are removed before parsing, and the rest of the third field is the unit.
                var str = e.ReceiveMsg.Trim();
                var strs = str.Split(',');
                ListenReg["State"].StringValue = strs[0];
                ListenReg["Model"].StringValue = strs[1];
                var data = Regex.Match(strs[2], @"^[\+\-]\s{1,}[0-9\.]{1,}").Value;
                var unit = strs[2].Substring(data.Length);
                ListenReg["Data"].Float = float.Parse(data.Replace(" ", ""));
                ListenReg["Unit"].StringValue = unit;
                OnScanCompleted();
            }
            catch (Exception ex)
            {
                // A short line or a third field without that pattern ends here; State and Model
                // may already be updated, but OnScanCompleted is skipped.
                Trace.WriteLine(ex.ToString());
            }
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = e.ConnectState;
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // Reports success without sending anything.
            return true;
        }
    }
}
