/*
 * Drives a SECS equipment link over an HSMS-style framed byte stream: Connect performs the select
 * handshake, sends the configured start-up messages and starts two threads. The poll thread
 * (QueryVariable) periodically sends S1F3 and S2F13 requests for the tag addresses collected in
 * Start. The Scan thread moves bytes from the controller's receive buffer into ReceiveBuffer;
 * GetData then cuts out one length-prefixed message at a time and HandlerData dispatches it by
 * stream and function. Handled replies update tag values, raise or clear alarms, refresh the
 * status-variable name list or are queued for ReadSecsCommandFromBuffer, and every data message is
 * also raised through SecsCmdReceived. Both loops run only while _isWork is true, and outgoing
 * session ids come from one counter advanced with Interlocked.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IO.SECSHelper;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore;
using System.Diagnostics;

namespace ZALVIRIO.SCADA.IO.SECS
{
    public class SECSDevice : RealDevice
    {
        /// <summary>
        /// Signalled each time an S1F12 reply has refilled StatusVariableNameList.
        /// </summary>
        AutoResetEvent SVNRWaiter = new AutoResetEvent(false);
        /// <summary>
        /// Maps SVID text to the name the equipment reported in S1F12; rebuilt from scratch on
        /// every S1F12.
        /// </summary>
        private Dictionary<string, string> StatusVariableNameList = new Dictionary<string, string>();
        /// <summary>
        /// SVIDs of read-only S1F3 tags, in the order they are sent in the S1F3 poll; S1F4 values
        /// are matched to tags by this same position.
        /// </summary>
        List<string> TagSVIDs = new List<string>();
        /// <summary>
        /// ECIDs of read-only S2F13 tags, in poll order; S2F14 values are matched to tags by
        /// position in this list.
        /// </summary>
        List<string> TagCEIDs = new List<string>();
        /// <summary>
        /// Built in Start from every S1F3 address, not only read-only ones; one SVID can map to
        /// several tag ids when tags share a RegNo.
        /// </summary>
        private ILookup<string, long> SVIDToTagId;
        private ILookup<string, long> CEIDToTagId;
        /// <summary>
        /// Shared counter for outgoing session ids, advanced with Interlocked because the poll
        /// thread and the write paths both draw from it.
        /// </summary>
        private int sessionId;

        /// <summary>
        /// Holds bytes not yet framed; Scan and GetData append from IOController.ReceiveBuffer, and
        /// GetData removes whole messages from the front.
        /// </summary>
        public ConcurrentList<byte> ReceiveBuffer
        {
            get; set;
        }
        /// <summary>
        /// Holds exactly one message while it is handled: 4 length bytes, 10 header bytes, then the
        /// body. GetData clears and refills it, so its content is valid only until the next message
        /// is framed.
        /// </summary>
        private List<byte> HandlerBuffer
        {
            get;set;
        }
        /// <summary>
        /// Data messages with no built-in handler, keyed by arrival time; ReadSecsCommandFromBuffer
        /// drains them oldest first.
        /// </summary>
        private ConcurrentDictionary<DateTime, byte[]> ResponseCommandBuffer = new ConcurrentDictionary<DateTime, byte[]>();
        private Thread _thread;
        private Thread _queryThread;
        /// <summary>
        /// Loop flag for both Scan and QueryVariable; Start sets it and Stop clears it.
        /// </summary>
        private bool _isWork = false;

        /// <summary>
        /// Raised on the Scan thread for every data message after the built-in handling, whether or
        /// not that handling succeeded.
        /// </summary>
        public event EventHandler<SecsCmdReceivedEventArgs> SecsCmdReceived;
        public override string ClassType
        {
            // Full type name, a comma, then the manifest module file name; the setter ignores
            // assignments.
            get { return typeof(SECSDevice).FullName + "," + typeof(SECSDevice).Assembly.ManifestModule.Name; }
            set { }
        }

        [JsonIgnore]
        internal SECSConfig SECSConfig { get; private set; }
        /// <summary>
        /// Assigning a config of another type leaves SECSConfig null, because the as cast yields
        /// null.
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return SECSConfig;
            }
            set
            {
                this.SECSConfig = value as SECSConfig;
            }
        }

        /// <summary>
        /// Each write package holds one address, and CreateWriteCommand reads only IoAddresses[0].
        /// </summary>
        public override int MaxWritePackageLength
        {
            get { return 1; }
        }

        /// <summary>
        /// Every address joins the read package; values arrive through the poll thread and
        /// HandlerData, since CreateReadCommand returns null.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        /// <summary>
        /// Sends an S7F3 process program; bodyType picks the SECS format, and ppbody is unboxed to
        /// the matching CLR type. Unboxing needs the exact boxed type, so a boxed int passed with
        /// Integer_8 throws InvalidCastException. A format code not listed here leaves the body
        /// null. Returns true once the message is written, without waiting for a reply.
        /// </summary>
        public bool DownLoadProgram(int bodyType, int ppid, object ppbody)
        {
            object value = null;
            if (bodyType == (int)SecsFormatCode.Binary)
            {
                value = ((byte[])ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.Ascii)
            {
                value = ((string)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.Integer_8)
            {
                value = ((long)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.Integer_1)
            {
                value = ((sbyte)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.Integer_2)
            {
                value = ((short)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.Integer_4)
            {
                value = ((int)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.UInteger_8)
            {
                value = ((ulong)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.UInteger_1)
            {
                value = ((byte)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.UInteger_2)
            {
                value = ((ushort)ppbody);
            }
            else if (bodyType == (int)SecsFormatCode.UInteger_4)
            {
                value = ((uint)ppbody);
            }
            S7F3 ppdata = new S7F3()
            {
                PPID = ppid,
                PPIBODY = value
            };
            SendCommand(ppdata);
            return true;
        }


        public override ControlStrategy ControlType
        {
            get { return ControlStrategy.MasterSlave; }
        }

        /// <summary>
        /// Creates both buffers before base.Init, so they exist before any connection or scan uses
        /// them.
        /// </summary>
        public override void Init()
        {
            this.ReceiveBuffer = new ConcurrentList<byte>();
            this.HandlerBuffer = new List<byte>();
            base.Init();
        }

        /// <summary>
        /// Opens the channel and performs the select handshake. Once a 14-byte reply arrives, it
        /// starts the poll and scan threads and sends the start-up messages.
        /// </summary>
        protected override InvokeResult Connect()
        {
            if (base.Connect().IsSuccess)
            {
                // Drops bytes left from an earlier session so the first frame read is the select
                // reply.
                this.ReceiveBuffer.Clear();
                SecsHeader header1 = new SecsHeader()
                {
                    DeviceID = 65535,
                    SType = SType.SelectReq,
                    RequireReply = false,
                    SessionID = 1
                };
                List<byte> data1 = header1.Encoding();
                // Prefixes the 4-byte message length. BitConverter gives host byte order, and
                // Reverse makes it big-endian on little-endian hosts; for a 10-byte header the
                // prefix is 00 00 00 0A.
                data1.InsertRange(0, BitConverter.GetBytes(data1.Count).Reverse());
                base.IOController.Session.Write(data1.ToArray());
                var data2 = new byte[14];
                // Gives the equipment 500 ms to answer in a single attempt; fewer than 14 bytes by
                // then makes Connect fail.
                Thread.Sleep(500);
                data2 = base.IOController.ReceiveBuffer.GetAndRemoveRange(0, data2.Length);
                if (data2 != null && data2.Length == 14)
                {
                    // Bytes 4 to 13 are the header; the length prefix is skipped.
                    SecsHeader header2 = new SecsHeader(data2.Skip(4).ToList());
                    // A reply of another type still counts as connected; only the link test
                    // request is skipped.
                    if (header2.SType == SType.SelectRsp)
                    {
                        SecsHeader header3 = new SecsHeader()
                        {
                            DeviceID = 65535,
                            SType = SType.LinkTestReq,
                            RequireReply = false,
                            SessionID = 2
                        };
                        List<byte> data3 = header3.Encoding();
                        data3.InsertRange(0, BitConverter.GetBytes(data3.Count).Reverse());
                        base.IOController.Session.Write(data3.ToArray());
                    }
                    // Each Connect starts a new poll thread, and assigning _queryThread makes any
                    // earlier poll thread leave its loop.
                    _queryThread = new Thread(QueryVariable);
                    _queryThread.Start();
                    // The scan thread starts only while the device is running; LastScanTime is
                    // reset first, so the 120-second silence check in Scan counts from now.
                    if (this.IsRunning)
                    {
                        base.LastScanTime = DateTime.Now;
                        _thread = new Thread(Scan);
                        _thread.Start();
                    }
                    // Start-up messages go out in configuration order. A malformed number in a
                    // Parameter makes ushort.Parse or bool.Parse throw out of Connect after the
                    // threads have started.
                    foreach (SecsStartSetupItem item in this.SECSConfig.SecsStartSetups)
                    {

                        BaseSxFx cmd = null;
                        if (item.CommandName.ToUpper() == "S1F13")
                        {
                            cmd = new S1F13()
                            {
                                MDLN = "",
                                SOFTREV = ""
                            };
                        }
                        else if (item.CommandName.ToUpper() == "S1F17")
                        {
                            cmd = new S1F17();
                        }
                        else if (item.CommandName.ToUpper() == "S2F33")
                        {
                            // First segment lists RPTIDs; each later segment holds the VIDs of the
                            // report at the same position. Example "10,11;1,2;3" defines report 10
                            // with VIDs 1 and 2 and report 11 with VID 3; a report with no segment
                            // gets an empty VID list.
                            var ps = item.Parameter.Split(';');
                            var RPTIDs = ps[0].Split(',').Select(t => (object)ushort.Parse(t)).ToArray();
                            var RPTIDVs = ps.Skip(1).ToArray();
                            List<DR> DRs = new List<DR>();
                            for (int i = 0; i < RPTIDs.Length; i++)
                            {
                                if (RPTIDVs.Length > i)
                                    DRs.Add(new DR()
                                    {
                                        RPTID = RPTIDs[i],
                                        VIDs = RPTIDVs[i].Split(',').Select(t => (object)ushort.Parse(t)).ToList()
                                    });
                                else
                                    DRs.Add(new DR()
                                    {
                                        RPTID = RPTIDs[i],
                                        VIDs = new List<object>()
                                    });
                            }
                            cmd = new S2F33()
                            {
                                DATAID = (ushort)0,
                                DRs = DRs
                            };
                        }
                        else if (item.CommandName.ToUpper() == "S2F37")
                        {
                            // Parameter "true;100,101" sets CEED true for CEIDs 100 and 101; with
                            // a missing or empty second segment, the CEID list stays as S2F37
                            // creates it.
                            var ps = item.Parameter.Split(';');
                            cmd = new S2F37()
                            {
                                CEED = bool.Parse(ps[0])
                            };
                            if (ps.Length >= 2 && ps[1].Length > 0)
                            {
                                ((S2F37)cmd).CEIDs = ps[1].Split(',').Select(t => (object)ushort.Parse(t)).ToList();
                            }
                        }
                        else if (item.CommandName.ToUpper() == "S2F35")
                        {
                            // Same layout as S2F33: the first segment holds CEIDs, and each later
                            // segment holds the RPTIDs linked to the CEID at that position. For
                            // example, "100,101;10;11,12" links 100 to report 10 and 101 to
                            // reports 11 and 12.
                            var ps = item.Parameter.Split(';');
                            var CEIDs = ps[0].Split(',').Select(t => (object)ushort.Parse(t)).ToArray();
                            var RPTIDs = ps.Skip(1).ToArray();
                            List<LER> LERs = new List<LER>();
                            for (int i = 0; i < CEIDs.Length; i++)
                            {
                                if (RPTIDs.Length > i)
                                    LERs.Add(new LER()
                                    {
                                        CEID = CEIDs[i],
                                        RPTIDs = RPTIDs[i].Split(',').Select(t => (object)ushort.Parse(t)).ToList()
                                    });
                                else
                                    LERs.Add(new LER()
                                    {
                                        CEID = CEIDs[i],
                                        RPTIDs = new List<object>()
                                    });
                            }
                            cmd = new S2F35()
                            {
                                DATAID = (ushort)0,
                                LERs = LERs
                            };
                        }
                        else if (item.CommandName.ToUpper() == "S5F3")
                        {
                            // Parameter "0" disables all alarms; any other text, including an
                            // empty one, enables all.
                            if (item.Parameter == "0")
                            {
                                cmd = new S5F3()
                                {
                                    Action = AlarmAction.Disable,
                                    AlarmType = AlarmType.All,
                                    ALID = 0
                                };
                            }
                            else
                            {
                                cmd = new S5F3()
                                {
                                    Action = AlarmAction.Enable,
                                    AlarmType = AlarmType.All,
                                    ALID = 0
                                };
                            }
                        }
                        if (cmd != null)
                        {
                            Logger.Info($"Init:{cmd.SxFx}");
                            // Written straight to the session, so these start-up messages bypass
                            // SendCommand's trace log.
                            base.IOController.Session.Write(cmd.Encoding().ToArray());
                            // The configured delay paces the equipment before the next start-up
                            // message.
                            if (item.ExcuteDelay > 0)
                            {
                                Thread.Sleep(item.ExcuteDelay);
                            }
                        }
                    }
                    return new InvokeResult() { IsSuccess = true };
                }
            }
            // Reached when the base connect fails or the select reply is not exactly 14 bytes.
            return new InvokeResult() { IsSuccess = false };
        }

        /// <summary>
        /// Oldest received message left in ResponseCommandBuffer (length, header and body), or null; IOCommand.ReadSecsCommandFromBuffer calls it.
        /// </summary>
        public byte[] ReadSecsCommandFromBuffer()
        {
            // Keys are sorted ascending, so the oldest message comes first. If another reader
            // removed a key in the meantime, the next oldest is tried; returns null when nothing
            // is queued.
            foreach (var key in ResponseCommandBuffer.Keys.OrderBy(t => t))
            {
                if (ResponseCommandBuffer.TryRemove(key, out var cmd))
                    return cmd;
            }
            return null;
        }

        /// <summary>
        /// Returns the SVID strings, which are the dictionary keys from the last S1F12, not the
        /// names.
        /// </summary>
        public IEnumerable GetStatusVariableName()
        {
            return StatusVariableNameList.Select(t=>t.Key);
        }
        /// <summary>
        /// Always succeeds, because replies are handled on the Scan thread rather than through read
        /// commands.
        /// </summary>
        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return new InvokeResult() { IsSuccess = true, Message = null };
        }
        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }
        /// <summary>
        /// Runs on the thread Connect starts. Each pass moves all pending controller bytes into
        /// ReceiveBuffer and frames at most one message.
        /// </summary>
        private void Scan(object obj)
        {
            while (_isWork)
            {
                try
                {
                    // The loop ends for good when the channel is missing or down, or when
                    // LastScanTime has not moved for 120 s; before exiting it clears pending
                    // bytes, reports a channel error and requests a reset.
                    if (this.Channels[0] == null || (this.Channels[0] != null && !this.Channels[0].IsConnected) ||
                    (System.DateTime.Now - base.LastScanTime).TotalSeconds > 120.0)
                    {
                        this.ReceiveBuffer.Clear();
                        base.ChannelErrorHandler();
                        base.OnNeedReset();
                        break;
                    }
                    while (this.IOController.ReceiveBuffer.Count > 0)
                    {
                        int count = this.IOController.ReceiveBuffer.Count;
                        this.ReceiveBuffer.AddRange(this.IOController.ReceiveBuffer.GetAndRemoveRange(0, count));
                    }
                    this.GetData();

                }
                catch
                {
                   
                }
                // Exceptions from framing or handling are swallowed, and the loop continues after
                // this 10 ms pause.
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Frames one message by reading the 4-byte big-endian length, then waiting until that many
        /// further bytes are buffered. Example: prefix 00 00 00 0C means a 10-byte header plus a
        /// 2-byte body.
        /// </summary>
        private void GetData()
        {
            if (this.ReceiveBuffer.Count < 4)
            {
                return;
            }
            this.HandlerBuffer.Clear();
            DateTime dt = DateTime.Now;
            this.HandlerBuffer.AddRange(ReceiveBuffer.GetAndRemoveRange(0, 4));
            int messageLength = BitConverter.ToInt32(HandlerBuffer.Take(4).Reverse().ToArray(), 0);
            // A length under 10 cannot hold a header, so the stream is treated as out of step and
            // every buffered byte is dropped.
            if (messageLength < 10)
            {
                ReceiveBuffer.Clear();
                return;
            }
            int size = ReceiveBuffer.Count;
            while (true)
            {
                // The 5-second limit counts from the last time the buffer grew, so a slow but
                // steady message is not cut off. On timeout, the partial message and anything
                // after it are discarded, and its length prefix is already gone.
                if (ReceiveBuffer.Count >= messageLength)
                {
                    byte[] data = ReceiveBuffer.GetAndRemoveRange(0, messageLength);
                    HandlerBuffer.AddRange(data);
                    this.HandlerData();
                    break;
                }
                else if ((System.DateTime.Now - dt).TotalSeconds > 5.0)
                {
                    ReceiveBuffer.Clear();
                    break;
                }
                // New bytes are pulled in here as well, because Scan stays inside this loop while
                // a message is incomplete.
                while (this.IOController.ReceiveBuffer.Count > 0)
                {
                    var count = this.IOController.ReceiveBuffer.Count;
                    this.ReceiveBuffer.AddRange(this.IOController.ReceiveBuffer.GetAndRemoveRange(0, count));
                }
                if (size != ReceiveBuffer.Count)
                {
                    dt = DateTime.Now;
                    size = ReceiveBuffer.Count;
                }
                Thread.Sleep(10);
            }
        }
        private void HandlerData()
        {
            // Any framed message, data or control, refreshes LastScanTime while scanning, which
            // keeps Scan's 120-second check from firing.
            if (DeviceStatus == DeviceStatus.Scanning)
            {
                LastScanTime = DateTime.Now;
            }
            if (HandlerBuffer.Count >= 14)
            {
                SecsHeader header = new SecsHeader(HandlerBuffer.Skip(4).Take(10).ToList());
                // The length is read again only for the trace lines.
                int messageLength = BitConverter.ToInt32(HandlerBuffer.Take(4).Reverse().ToArray(), 0);
                if (header.SType == SType.DataMsg)
                {
                    BaseSxFx reply = null;
                    List<byte> messageBody = HandlerBuffer.Skip(14).ToList();
                    var message = new SecsBody(messageBody);
                    Logger.Trace($@"{this.FullName} RECV {header.Desc ?? header.SxFx}:{header.SxFx} [D={header.DeviceID}] [Len={messageLength}] [SB={header.SessionID}] 
" + (message.Format(1)?.ToString()));
                    Logger.Trace($@"{this.FullName} RECV {header.Desc ?? header.SxFx}:{header.SxFx} [D={header.DeviceID}] [Len={messageLength}] [SB={header.SessionID}]");

                    try
                    {
                        if (header.SxFx == "S1F4")
                        {
                            List<IOTagValueInfo> upDatas = new List<IOTagValueInfo>();
                            var S1F4 = new S1F4(HandlerBuffer);
                            // S1F4 values line up with TagSVIDs because the S1F3 poll was built
                            // from that list in the same order; Math.Min ignores surplus or
                            // missing values. Each value goes to every tag whose RegNo equals that
                            // SVID.
                            for (var i = 0; i < Math.Min(S1F4.SV.Count, TagSVIDs.Count); i++)
                            {
                                foreach (var key in SVIDToTagId[TagSVIDs[i]])
                                {
                                    if (S1F4.MessageBody.SubMessageBody[i].FormatCode == SecsFormatCode.List)
                                    {
                                        upDatas.Add(new IOTagValueInfo(key, S1F4.SV[i] ));
                                    }
                                    else
                                    {
                                        upDatas.Add(new IOTagValueInfo(key, S1F4.SV[i]));
                                    }
                                }
                            }
                            UpdateIOTagValue(upDatas.ToArray());
                        }
                        else if (header.SxFx == "S2F14")
                        {
                            List<IOTagValueInfo> upDatas = new List<IOTagValueInfo>();
                            var S2F14 = new S2F14(HandlerBuffer);
                            // Same positional matching as S1F4, pairing ECVs with TagCEIDs from
                            // the S2F13 poll.
                            for (var i = 0; i < Math.Min(S2F14.ECVs.Count, TagCEIDs.Count); i++)
                            {
                                foreach (var key in CEIDToTagId[TagCEIDs[i]])
                                {
                                    if (S2F14.MessageBody.SubMessageBody[i].FormatCode == SecsFormatCode.List)
                                    {
                                        upDatas.Add(new IOTagValueInfo(key, S2F14.ECVs[i]));
                                    }
                                    else
                                    {
                                        upDatas.Add(new IOTagValueInfo(key, S2F14.ECVs[i]));
                                    }
                                }
                            }
                            UpdateIOTagValue(upDatas.ToArray());

                        }
                        else if (header.SxFx == "S5F1")
                        {
                            var secsAlarm = new S5F1(HandlerBuffer);
                            // An ALCD of 128 or more (high bit set) raises the alarm, and anything
                            // lower clears it; both cases are acknowledged with S5F2 and ACKC5 0.
                            if (secsAlarm.ALCD >= 128)
                            {
                                this.AddAlarm(secsAlarm);
                            }
                            else if (secsAlarm.ALCD < 128)
                            {
                                this.RecoveryAlarm(secsAlarm);
                            }
                            reply = new S5F2() { ACKC5 = (byte)0 };
                        }
                        else if (header.SxFx == "S6F11")
                        {
                            S6F11 S6F11 = new S6F11(HandlerBuffer);
                            List<IOTagValueInfo> upDatas = new List<IOTagValueInfo>();
                            foreach (var report in S6F11.Reports)
                            {
                                for (int i = 0; i < report.V.Count; i++)
                                {
                                    // S6F11 values reach tags through RegNo "CEID;RPTID;position"
                                    // with a 1-based position. For example, the second value of
                                    // report 10 for event 100 matches "100;10;2"; values with no
                                    // matching tag are dropped.
                                    string refID = $"{S6F11.CEID};{report.RPTID};{i + 1}";
                                    var value = report.V[i];
                                    IIOTag iiOTag = IoTags.Values.Where(t => t.Address.RegNo == refID).FirstOrDefault();
                                    if (iiOTag != null)
                                        upDatas.Add(new IOTagValueInfo(iiOTag.Identity,value));
                                }
                            }
                            UpdateIOTagValue(upDatas.ToArray());
                            reply = new S6F12() { ACKC6 = (byte)0 };
                        }
                        else if (header.SxFx == "S1F12")
                        {
                            S1F12 S1F12 = new S1F12(messageBody);
                            // The list is rebuilt on every S1F12. A duplicate SVID makes
                            // Dictionary.Add throw, and the catch below logs it, leaving the list
                            // partial and the waiter unsignalled.
                            StatusVariableNameList.Clear();
                            foreach (var item in S1F12.SVNRR)
                            {
                                StatusVariableNameList.Add(item.SVID.ToString(), item.SVNAME);
                            }
                            SVNRWaiter.Set();
                        }
                        else
                        {
                            // Messages the driver does not handle itself (e.g. S2F42 to a command sent through IOCommand.SendSecsCommand) wait for ReadSecsCommandFromBuffer.
                            ResponseCommandBuffer[DateTime.Now] = HandlerBuffer.ToArray();
                        }
                        // Copying the device and session id from the received header lets the
                        // equipment match this reply to its primary message.
                        if (reply != null)
                        {
                            reply.Header.DeviceID = header.DeviceID;
                            reply.Header.SessionID = header.SessionID;
                            SendCommand(reply);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Trace(ex?.ToString());
                    }

                    // Subscribers receive HandlerBuffer itself, which GetData clears for the next
                    // message, so its bytes must be copied to be kept.
                    var data = new SxFx(HandlerBuffer);
                    SecsCmdReceived?.Invoke(this, new SecsCmdReceivedEventArgs()
                    {
                        Header = header,
                        Message = this.HandlerBuffer,
                        MessageBody = data.MessageBody
                    });
                }
                else if(header.SType == SType.SelectRsp)
                {
                    // A select response arriving after Connect is answered with a link test
                    // request through SendCommand(byte[]).
                    Logger.Trace($@"{this.FullName} RECV {header.Desc ?? header.SxFx}:{header.SxFx} [D={header.DeviceID}] [Len={messageLength}] [SB={header.SessionID}]");
                    SecsHeader header2 = new SecsHeader()
                    {
                        DeviceID = 65535,
                        SType = SType.LinkTestReq,
                        RequireReply = false,
                        SessionID = 1
                    };
                    List<byte> data2 = header2.Encoding();
                    data2.InsertRange(0, BitConverter.GetBytes(data2.Count).Reverse());
                    this.SendCommand(data2.ToArray());
                }


            }
        }
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        /// <summary>
        /// Finds the project object named AlarmCommand and calls its AddAlarm(Dictionary&lt;string,
        /// object&gt;) through a generated invoker. The ALID becomes the alarm type and ALTX the
        /// content, and the link path ties the alarm to this device.
        /// </summary>
        private void AddAlarm(S5F1 secsAlarm)
        {

            IBaseObject objAlarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];
            FastInvokeHandler addAlarmHandler =
                DynamicEmitCalls.GetMethodInvoker(objAlarmCommand.GetType().GetMethod("AddAlarm", new[] { typeof(Dictionary<string, object>) }));
            Dictionary<string, object> alarmParameters = new Dictionary<string, object>
            {
                ["AlarmType"] = secsAlarm.ALID.ToString(),
                ["AlarmLevel"] = "Info",
                ["AlarmValue"] = 0,
                ["LimitValue"] = 0,
                ["AlarmSource"] = Environment.MachineName,
                ["AlarmContent"] = secsAlarm.ALTX,
                ["LinkAlarmPath"] = $"Alarm.{FullName}"
            };
            object[] objArray = { alarmParameters };
            addAlarmHandler.Invoke(objAlarmCommand, objArray);

        }
        /// <summary>
        /// Clears an alarm the same way, keyed by ALID and link path, through
        /// RecoveryAlarm(Dictionary&lt;string, object&gt;, object) with 0 as the second argument.
        /// </summary>
        private void RecoveryAlarm(S5F1 secsAlarm)
        {

            IBaseObject objAlarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];
            FastInvokeHandler recoveryAlarmHandler =
                DynamicEmitCalls.GetMethodInvoker(objAlarmCommand.GetType().GetMethod("RecoveryAlarm", new[] { typeof(Dictionary<string, object>), typeof(object) }));
            Dictionary<string, object> alarmParameters = new Dictionary<string, object>
            {
                ["AlarmType"] = secsAlarm.ALID.ToString(),
                ["LinkAlarmPath"] = $"Alarm.{FullName}",
                ["AlarmContent"] = secsAlarm.ALTX
            };
            object[] objArray = { alarmParameters, 0 };
            recoveryAlarmHandler.Invoke(objAlarmCommand, objArray);

        }

        /// <summary>
        /// Each cycle sends one S1F3 for all read-only SVID tags and one S2F13 for all read-only
        /// ECID tags, skipping either when its list is empty. The requests are built from the lists
        /// present when the thread starts, so later changes to them are not polled by this thread.
        /// </summary>
        private void QueryVariable()
        {
            S1F3 cmd = new S1F3() { SVID = TagSVIDs.Select(t => (object)ushort.Parse(t)).ToList() };
            S2F13 cmd2 = new S2F13() { ECIDs = TagCEIDs.Select(t => (object)ushort.Parse(t)).ToList() };
            // The period is the largest Cycle among the addresses, used as milliseconds by
            // Thread.Sleep.
            int cycle = Addresses.Max(t => t.Value.Cycle);
            cmd.Header.DeviceID = this.SECSConfig.DeviceNo;
            cmd2.Header.DeviceID = this.SECSConfig.DeviceNo;
            // A later Connect's poll thread takes over, so this one ends at its next cycle.
            while (_isWork && _queryThread == Thread.CurrentThread)
            {
                try
                {
                    if (IOController != null)
                    {
                        if (cmd.SVID.Count > 0)
                        {
                            // The same message objects are reused each cycle, and each send gets a
                            // fresh session id.
                            cmd.Header.SessionID = Interlocked.Increment(ref sessionId);
                            this.SendCommand(cmd);
                        }

                        if (cmd2.ECIDs.Count > 0)
                        {
                            cmd2.Header.SessionID = Interlocked.Increment(ref sessionId);
                            this.SendCommand(cmd2); 
                        }
                    }
                    Thread.Sleep(cycle);
                }
                catch (Exception)
                {
                }
            }
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return null;
        }

        /// <summary>
        /// Writes a pre-encoded frame and returns a one-byte status. It returns 0 when the frame
        /// was written, or was sent with a reply expected; 1 when it is shorter than the 14-byte
        /// prefix and header; 3 when the write failed; and 4 when the channel is not connected.
        /// </summary>
        public byte[] SendCommand(byte[] cmd)
        {
            int ret = 0;
            if (cmd.Length < 14)
            {
                Logger.Error("secs 命令长度小于14");
                ret = 1; ;
            }
            else
            {
                if (Channels[0].IsConnected)
                {
                    // Header bytes 4 to 13 are parsed only to read RequireReply. The session id
                    // counter advances, but the bytes in cmd are written as given, and no reply is
                    // awaited.
                    if (new SecsHeader(cmd.Skip(4).Take(10).ToList()) { SessionID = Interlocked.Increment(ref sessionId) }.RequireReply)
                    {
                        var sendatr = new AutoResetEvent(false);
                        bool success = this.IOController.Session.Write(cmd).IsSuccess;
                    }
                    else
                    {
                        if (this.IOController.Session.Write(cmd).IsSuccess)
                        {
                            ret = 0;
                        }
                        else
                        {
                            ret = 3;
                        }
                    }
                }
                else
                    ret = 4;
            }
            return new byte[] { (byte)ret };
        }

        /// <summary>
        /// Sends an S2F6 carrying the given bytes with the configured device number and a new
        /// session id; returns true without waiting for a reply.
        /// </summary>
        public bool LoadProgram(byte[] program)
        {
            S2F6 S2F6 = new S2F6() { SPD = program.ToList() };
            S2F6.Header.DeviceID = this.SECSConfig.DeviceNo;
            S2F6.Header.SessionID = Interlocked.Increment(ref sessionId);
            this.SendCommand(S2F6);
            return true;
        }
        /// <summary>
        /// Writes go out directly as SECS messages, and null is returned in every case. The tag's
        /// write status is set to success one second later on a background task, without checking
        /// any reply.
        /// </summary>
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            if (ioPackage.Register == "S7F3")
            {
                // The first address's RegNo is the PPID, and its write value, read as a string, is
                // the program body.
                S7F3 S7F3 = new S7F3() { PPID = ioPackage.IoAddresses[0].RegNo };
                string value;
                ioPackage.IoAddresses[0].GetWriteValue(out value);
                S7F3.PPIBODY = value;
                SendCommand(S7F3);
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(1000);
                    UpdateTagWriteStatus(ioPackage.IoAddresses, WriteValueStatus.WritingSucess);
                });
            }
            else if (ioPackage.Register == "S10F3")
            {
                S10F3 S10F3 = new S10F3() ;
                string value;
                ioPackage.IoAddresses[0].GetWriteValue(out value);
                // Write value format is "TID;text"; for example, "1;Hello" sends terminal 1 the
                // text Hello. Text after a second semicolon is dropped, and a value without a
                // semicolon throws.
                S10F3.TID = byte.Parse(value.Split(';')[0]);
                S10F3.Text = value.Split(';')[1];
                SendCommand(S10F3);

                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(1000);
                    UpdateTagWriteStatus(ioPackage.IoAddresses, WriteValueStatus.WritingSucess);
                });
            }
            return null;
        }

        /// <summary>
        /// Logs the message with its formatted body, then writes its encoding; device and session
        /// ids are whatever the caller set on the header.
        /// </summary>
        public void SendCommand(BaseSxFx cmd)
        {
            Logger.Trace($@"{this.FullName} SEND {cmd.Header.Desc ?? cmd.Header.SxFx}:{cmd.Header.SxFx} [D={cmd.Header.DeviceID}] [Len={cmd.MessageLength}] [SB={cmd.Header.SessionID}] 
" + (cmd.Format(0)));
            this.IOController.Session.Write(cmd.Encoding().ToArray());
        }
        /// <summary>
        /// Reads whatever the first channel reports as available. Returns null when nothing is
        /// pending, and a trimmed copy when fewer bytes were read than reported.
        /// </summary>
        internal byte[] Read()
        {
            int length = this.Channels[0].Available;
            if (length <= 0)
            {
                return null;
            }
            byte[] data = new byte[length];
            int read = this.Channels[0].Read(data, 0, length);
            if (read != length)
            {
                byte[] newData = new byte[read];
                Array.Copy(data, newData, read);
                return newData;
            }
            else
            {
                return data;
            }

        }
        /// <summary>
        /// Forces the first channel into asynchronous mode, sets _isWork and builds the tag lookups
        /// from each address's Register and RegNo. QueryVariable uses the lists built here only
        /// when a later Connect starts its thread.
        /// </summary>
        public override void Start()
        {
            this.Channels[0].ChannelConfig.ChannelMode = ChannelMode.Asyn;
            _isWork = true;
            SVIDToTagId = Addresses.Where(t => t.Value.Register == "S1F3").ToLookup(t => t.Value.RegNo, t => t.Key);
            CEIDToTagId = Addresses.Where(t => t.Value.Register == "S2F13").ToLookup(t => t.Value.RegNo, t => t.Key);
            // Only read-only addresses with a RegNo are polled, whereas the lookups above include
            // every address of that register.
            TagSVIDs = Addresses.Where(t => t.Value.Register == "S1F3" && t.Value.RegNo != null && t.Value.RwMode == ReadWriteMode.ReadOnly).Select(t => t.Value.RegNo).ToList();
            TagCEIDs = Addresses.Where(t => t.Value.Register == "S2F13" && t.Value.RegNo != null && t.Value.RwMode == ReadWriteMode.ReadOnly).Select(t => t.Value.RegNo).ToList();
            base.Start();
        }
        public override void Stop()
        {
            // Clearing the flag ends both loops at their next check; the threads are not joined.
            _isWork = false;
            base.Stop();
        }
    }
}
