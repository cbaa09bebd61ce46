/*
 * Polls a Haas controller by sending ASCII query commands over the IComm and storing the replies
 * in ListenReg. SendCmd frames each command as '?', the command and CR, and reads until an
 * end-flag sequence chosen by the communication model. It then wraps the reply bytes in a
 * HaasMessage whose MessageStr and Value the scan inspects. Most readings are stored only when the
 * reply starts with the expected prefix. Any exception during the scan ends it with UnConnect and
 * false, including the null dereference that follows a missing reply.
 */
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.Globalization;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace SCADA.CNC.Haas
{
    public abstract class BaseHaasCNC : BaseCNCDevice
    {
        /// <summary>
        /// Chooses the end flags in SendCmd; it is set once by the constructor.
        /// </summary>
        CommunicationModel CommunicationModel { get; set; }
        public BaseHaasCNC(IComm comm, CommunicationModel model, int addr) : base(comm)
        {
            this.ConnectStateChanged += HaasCNC_ConnectStateChanged;
            CommunicationModel = model;
        }

        private void HaasCNC_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
        }

        public BaseHaasCNC(IComm comm, CommunicationModel model, string addr) : this(comm, model, int.Parse(addr))
        {
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return true;
        }

        protected override bool OnScan()
        {
            try
            {
                DateTime readDateTime = DateTime.Now;

                // Commands run in a fixed order, and the first one that throws skips all later
                // registers for this scan.
                var msg = SendCmd("Q100");
                if (msg.MessageStr.StartsWith(">SERIAL NUMBER"))
                {
                    ListenReg[SeriesNo].StringValue = msg.Value;
                    ListenReg[SeriesNo].LastUpdateTime = readDateTime;
                }
                msg = SendCmd("Q101");
                if (msg.MessageStr.StartsWith(">SOFTWARE VERSION"))
                {
                    ListenReg[Version].StringValue = msg.Value;
                    ListenReg[Version].LastUpdateTime = readDateTime;
                }
                msg = SendCmd("Q104");
                if (msg.MessageStr.StartsWith(">MODE"))
                {
                    ListenReg[CurrentRunMode].StringValue = msg.Value;
                    ListenReg[CurrentRunMode].LastUpdateTime = readDateTime;
                }
                msg = SendCmd("Q300");
                // This reply has no prefix check. TimeSpanToSecond returns 0 unless the value has
                // three colon-separated parts.
                ListenReg[PowerOnTime].Int32 = TimeSpanToSecond(msg.Value);
                ListenReg[PowerOnTime].LastUpdateTime = readDateTime;

                msg = SendCmd("Q303");
                if (msg.MessageStr.StartsWith(">LAST CYCLE"))
                {
                    // TimeSpan.Parse turns a value such as "00:05:30" into 330 seconds; a value it
                    // cannot parse throws and ends the scan.
                    ListenReg[CuttingTimePerCycle].Int32 = (Int32)TimeSpan.Parse(msg.Value).TotalSeconds;
                    ListenReg[CuttingTimePerCycle].LastUpdateTime = readDateTime;
                }
                msg = SendCmd("Q402");
                if (msg.MessageStr.StartsWith(">M30"))
                {
                    ListenReg[PartCount].Int32 = int.Parse(msg.Value);
                    ListenReg[PartCount].LastUpdateTime = readDateTime;
                }
                msg = SendCmd("Q500");
                if (msg.MessageStr.StartsWith(">PROGRAM"))
                {
                    // A reply starting with ">PROGRAM" yields its third comma field. One starting
                    // with ">STATUS" yields the second space-separated word of Value.
                    ListenReg[Status].StringValue = Regex.Split(msg.MessageStr, ",")[2];
                }
                else if (msg.MessageStr.StartsWith(">STATUS"))
                {
                    ListenReg[Status].StringValue = Regex.Split(msg.Value, " ")[1];
                }
                else
                { 
                
                }
                // The timestamp moves even when neither prefix matched and Status was left
                // unchanged.
                ListenReg[Status].LastUpdateTime = readDateTime;

                // get tool number
                msg = GetMacroValue(1098);
                msg = GetMacroValue(3026);
                // GetMacroValue returns null for a reply not starting with ">MACRO", so the
                // register keeps its old value.
                if (msg != null)
                {
                    ListenReg[ToolNumber].StringValue = msg.Value;
                    ListenReg[ToolNumber].LastUpdateTime = readDateTime;
                }
                msg = GetMacroValue(3027);
                if (msg != null)
                {
                    // Parsing uses the invariant culture and the cast truncates, so "1500.7"
                    // becomes 1500.
                    ListenReg[ActSpindleSpeed].Int32 = (int)float.Parse(msg.Value, CultureInfo.InvariantCulture);
                    ListenReg[ActSpindleSpeed].LastUpdateTime = readDateTime;
                }
                msg = GetMacroValue(3004);



                // Connected is set only when every command above completed without an exception.
                ConnectState = ConnectStates.Connected;
                return true;
            }
            catch (Exception ex)
            {
            }
            ConnectState = ConnectStates.UnConnect;
            return false;

        }

        HaasMessage SendCmd(string cmdStr)
        {
            ResponseInfo responseInfo;
            if (CommunicationModel == CommunicationModel.Tcp)
            {
                // TCP replies end at CR, LF, 0x3E; serial mode adds 0x17 ahead of them.
                responseInfo = new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x0d, 0x0a, 0x3E } };
            }
            else
            {
                responseInfo = new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] {0x17,  0x0d, 0x0a, 0x3E } };
            }
            // Returns null when ReadBytes gives nothing; callers read MessageStr directly, so that
            // null throws into OnScan's catch.
            var rs=Comm.ReadBytes((Encoding.ASCII.GetBytes("?" + cmdStr + "\r").ToList()), responseInfo);
            if (rs != null)
            {
                return new HaasMessage(this, null) { MessageBody = rs };
            }
            return null;
        }
        HaasMessage GetMacroValue(int macroNo)
        {
            // Reads a macro with "Q600" and the number, keeping only replies that start with
            // ">MACRO".
            var msg = SendCmd($"Q600 {macroNo}");
            if (msg.MessageStr.StartsWith(">MACRO"))
            {
                return msg;
            }
            return null;
        }
        int TimeSpanToSecond(string str)
        {
            var ss = Regex.Split(str, ":");
            if (ss.Length == 3)
            {
                // Converts hours:minutes:seconds to seconds. Example: "12:34:56" gives 12×3600 +
                // 34×60 + 56 = 45296.
                return int.Parse(ss[0]) * 3600 + int.Parse(ss[1]) * 60 + int.Parse(ss[2]);
            }
            return 0;
        }
    }
}
