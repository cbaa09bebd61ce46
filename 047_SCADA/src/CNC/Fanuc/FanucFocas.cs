/*
 * Polls a Fanuc CNC through the FOCAS library instead of the supplied IComm, whose socket address
 * is kept only to open FOCAS sessions. Each OnScan opens a library handle if none is held,
 * retrying at most every 30 seconds after a failure. It then reads system info, status, feed and
 * spindle values, spindle load, the running program name and three macro variables into ListenReg,
 * marking each group Good or Bad by its call result. Alarm sets are compared between scans to
 * raise trigger and reset events. Program upload and download open their own short-lived handles,
 * while StartCNC uses the polling handle.
 */
using rf.CncFaces;
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Threading;

namespace SCADA.CNC.Fanuc
{
    [Company("发那科(Fanuc)")]
    [DisplayName("发那科(Focas)")]
    [Description("此协议支持Fanuc CNC 默认端口8193")]
    [DefaultCommWay(typeof(TcpComm), Port = 8193)]
    public class FanucFocas : BaseCNCDevice
    {
        const string SpindleLoadRate = "SpindleLoadRate";
        string ipaddr;
        ushort port;
        /// <summary>
        /// UTC time of the last failed open; its default DateTime.MinValue lets the first scan try
        /// to connect at once.
        /// </summary>
        DateTime lastConnectFailTime { get; set; }
        /// <summary>
        /// Alarms seen as active at the previous scan, keyed as in ReadCurrentAlarm, used to tell
        /// new alarms from cleared ones.
        /// </summary>
        Dictionary<string, string> AlarmInfo { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Handle of the polling session; 0 marks no open session, and every failure path sets it
        /// back to 0.
        /// </summary>
        ushort Flibhndl = 0;
        public FanucFocas(IComm comm, int addr) : base(comm)
        {
            this.ListenReg.Add(SpindleLoadRate, new RegInfo() { Comment = new RegAnnotation() { ViewType = RegViewType.Float, Unit = "", Annotation = "主轴负载率" }, RegName = SpindleLoadRate });

            // The socket connection is disposed and only its address and port are kept, because
            // all reads go through FOCAS sessions opened from ipaddr and port. For any other IComm
            // type both stay at their defaults.
            if (comm is BaseSocketComm socketComm)
            {
                socketComm.Dispose();
                Thread.Sleep(1000);
                ipaddr = socketComm.IPAddress;
                port = (ushort)socketComm.Port;
            }
        }
        public FanucFocas(IComm comm, string addr) : this(comm, int.Parse(addr))
        {
        }
        protected override bool OnScan()
        {

            // Reconnects only while no handle is held and 30 seconds have passed since the last
            // failure. Example: a failed open at 10:00:00 UTC blocks retries until scans at or
            // after 10:00:30.
            if (Flibhndl == 0 && (DateTime.UtcNow - lastConnectFailTime).TotalSeconds >= 30)
            {
                short result = Focas1.cnc_allclibhndl3(ipaddr, port, 10, out Flibhndl);
                if (result != 0)
                {
                    Flibhndl = 0;
                    ConnectState = ConnectStates.UnConnect;
                    Log?.Error($"Focas 连接 {Comm.CommInfo} 时出现错误,错误是 {(Focas1.focas_ret)result}");
                    lastConnectFailTime = DateTime.UtcNow;
                    Focas1.cnc_freelibhndl(Flibhndl);
                    Flibhndl = 0;
                }
                else
                {
                    Log?.Info($"Focas 连接 {ipaddr}:{port} 成功,端口是:{port},句柄:{Flibhndl}");
                }
            }
            if (Flibhndl != 0)
            {
                string error;
                try
                {
                    short ret = 0;
                    ret = 0;
                    // Connected is set before any read; any failure further down switches it back
                    // to UnConnect.
                    ConnectState = ConnectStates.Connected;
                    Focas1.ODBSYS sysInfo = new Focas1.ODBSYS();

                    ret = Focas1.cnc_sysinfo(Flibhndl, sysInfo);
                    DateTime dt = DateTime.Now;
                    RegState state1;
                    if (ret == 0)
                    {
                        state1 = RegState.Good;
                        // The axes field is parsed from its characters, so text int.Parse rejects
                        // throws into the catch below and drops the session.
                        ListenReg[Axes].Value = int.Parse(new string(sysInfo.axes).ToString());
                        ListenReg[Axes].LastUpdateTime = dt;

                        ListenReg[MaxAxes].Value = sysInfo.max_axis;
                        ListenReg[MaxAxes].LastUpdateTime = dt;

                        ListenReg[SeriesNo].StringValue = new string(sysInfo.series).ToString();
                        ListenReg[SeriesNo].LastUpdateTime = dt;

                        ListenReg[Version].StringValue = new string(sysInfo.version).ToString();
                        ListenReg[Version].LastUpdateTime = dt;

                        ListenReg[CncType].StringValue = new string(sysInfo.mt_type).ToString();
                        ListenReg[CncType].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    // One state covers all fields filled from the sysinfo call.
                    ListenReg[Axes].State = state1;
                    ListenReg[CncType].State = state1;
                    ListenReg[MaxAxes].State = state1;
                    ListenReg[Version].State = state1;

                    Focas1.ODBST statInfo = new Focas1.ODBST();
                    ret = Focas1.cnc_statinfo(Flibhndl, statInfo);
                    if (ret == 0)
                    {
                        state1 = RegState.Good;
                        // Run mode and status are cast to enums and stored as names; a value
                        // without an enum member is stored as its number.
                        ListenReg[CurrentRunMode].StringValue = ((FanucRunMode)statInfo.aut).ToString();
                        ListenReg[CurrentRunMode].LastUpdateTime = dt;

                        // The Alarm register holds "ALARM" while statInfo.alarm is nonzero and an
                        // empty string otherwise.
                        ListenReg[Alarm].StringValue = statInfo.alarm == 0 ? "" : "ALARM";
                        ListenReg[Alarm].LastUpdateTime = dt;

                        ListenReg[Emergency].Value = statInfo.emergency;
                        ListenReg[Emergency].LastUpdateTime = dt;

                        ListenReg[Status].StringValue = ((FanucStatus)statInfo.mstb).ToString();
                        ListenReg[Status].LastUpdateTime = dt;

                        // Series reuses sysInfo from the first call, so it keeps whatever that
                        // call left if it failed.
                        ListenReg[Series].StringValue = new string(sysInfo.mt_type).ToString();
                        ListenReg[Series].LastUpdateTime = dt;

                        // Compares the alarms now reported with AlarmInfo. Example: with SV401
                        // held and SV401 plus OT500 reported, only OT500 fires OnAlarmTrigger. If
                        // SV401 then disappears, it fires OnAlarmReset. An empty result from
                        // ReadCurrentAlarm resets every held alarm.
                        if (statInfo.alarm != 0)
                        {
                            var alarmInfos = ReadCurrentAlarm(Flibhndl);
                            // A copy is edited and swapped in at the end, so AlarmInfo itself is
                            // replaced rather than changed in place.
                            var oldtDic = AlarmInfo.ToDictionary(t => t.Key, t => t.Value);
                            foreach (var kv in alarmInfos)
                            {
                                if (oldtDic.ContainsKey(kv.Key) == false)
                                {
                                    OnAlarmTrigger(new Alarm() { AlarmCode = kv.Key, Desc = kv.Value });
                                    oldtDic.Add(kv.Key, kv.Value);
                                }
                            }
                            // ToList snapshots the entries so Remove can run inside the loop.
                            foreach (var kv in oldtDic.ToList())
                            {
                                if (alarmInfos.ContainsKey(kv.Key) == false)
                                {
                                    OnAlarmReset(new Alarm() { AlarmCode = kv.Key, Desc = kv.Value });
                                    oldtDic.Remove(kv.Key);
                                }
                            }
                            AlarmInfo = oldtDic;
                        }
                        else
                        {
                            // With no alarm flagged, every held alarm is reset once and the set is
                            // emptied, so the next alarm starts fresh.
                            foreach (var kv in AlarmInfo)
                            {
                                OnAlarmReset(new Alarm() { AlarmCode = kv.Key, Desc = kv.Value });
                            }
                            AlarmInfo.Clear();
                            ListenReg[AlarmMessage].StringValue = string.Empty;
                        }
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[CurrentRunMode].State = state1;
                    ListenReg[Alarm].State = state1;
                    ListenReg[Emergency].State = state1;
                    ListenReg[Status].State = state1;
                    ListenReg[Series].State = state1;

                    Focas1.ODBACT odactf = new Focas1.ODBACT();
                    // The same ODBACT instance serves feed rate here and spindle speed below; each
                    // call overwrites data before it is read.
                    ret = Focas1.cnc_actf(Flibhndl, odactf);
                    if (ret == 0)
                    {
                        state1 = RegState.Good;
                        ListenReg[ActFeedRate].Float = odactf.data;
                        ListenReg[ActFeedRate].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[ActFeedRate].State = state1;

                    ret = Focas1.cnc_acts(Flibhndl, odactf);
                    if (ret == 0)
                    {
                        state1 = RegState.Good;
                        ListenReg[ActSpindleSpeed].Int32 = odactf.data;
                        ListenReg[ActSpindleSpeed].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[ActSpindleSpeed].State = state1;


                    Focas1.ODBSPN odbspn = new Focas1.ODBSPN();
                    // Only the first element of data is stored as the load rate.
                    ret = Focas1.cnc_rdspload(Flibhndl, 0, odbspn);
                    if (ret == 0)
                    {
                        state1 = RegState.Good;
                        ListenReg[SpindleLoadRate].Float = (float)odbspn.data[0];
                        ListenReg[SpindleLoadRate].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[SpindleLoadRate].State = state1;

                    Focas1.ODBEXEPRG programName = new Focas1.ODBEXEPRG();
                    ret = Focas1.cnc_exeprgname(Flibhndl, programName);
                    if (ret == 0)
                    {
                        state1 = RegState.Good;
                        // The name buffer is padded with NUL characters, which Trim removes.
                        ListenReg[CurrentProgram].StringValue = new string(programName.name).Trim('\0');
                        ListenReg[CurrentProgram].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[CurrentProgram].State = state1;

                    // Macro 3901 feeds PartCount, 3902 RequirePartCount and 4120 ToolNumber; a
                    // null from GetMacroValue marks only that register Bad.
                    var macroValue = GetMacroValue(Flibhndl, 3901);
                    if (macroValue != null)
                    {
                        state1 = RegState.Good;
                        // The cast drops the fraction, so 12.7 becomes 12.
                        ListenReg[PartCount].Int32 = (int)macroValue;
                        ListenReg[PartCount].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[PartCount].State = state1;
                    macroValue = GetMacroValue(Flibhndl, 3902);
                    if (macroValue != null)
                    {
                        state1 = RegState.Good;
                        ListenReg[RequirePartCount].Int32 = (int)macroValue;
                        ListenReg[RequirePartCount].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[RequirePartCount].State = state1;

                    macroValue = GetMacroValue(Flibhndl, 4120);
                    if (macroValue != null)

                    {
                        state1 = RegState.Good;
                        ListenReg[ToolNumber].StringValue = macroValue.ToString();
                        ListenReg[ToolNumber].LastUpdateTime = dt;
                    }
                    else
                    {
                        state1 = RegState.Bad;
                    }
                    ListenReg[ToolNumber].State = state1;
                    // GetMacroValue does not assign ret, so here it still holds the cnc_exeprgname
                    // result; only that call decides the scan's success.
                    if (ret == 0)
                    {
                        return true;
                    }
                    else
                    {
                        error = ((Focas1.focas_ret)ret).ToString();
                    }
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
                // A failed cnc_exeprgname and an exception during the scan both drop the session
                // the same way; only the logged error differs.
                ConnectState = ConnectStates.UnConnect;
                Log?.Error($"Focas 通信错误,错误是 {error},{Flibhndl}");
                if (Flibhndl != 0)
                {
                    Focas1.cnc_freelibhndl(Flibhndl);
                }
                Flibhndl = 0;
            }
            return false;
        }

        /// <summary>
        /// Returns mcr_val scaled down by dec_val decimal places, or null if the read fails.
        /// </summary>
        public double? GetMacroValue(ushort hndl, short macroNo)
        {
            Focas1.ODBM odbm = new Focas1.ODBM();
            short ret = Focas1.cnc_rdmacro(hndl, macroNo, 10, odbm);
            if (ret == 0)
            {
                // Example: mcr_val 12345 with dec_val 2 gives 12345 × 10^-2 = 123.45.
                return odbm.mcr_val * Math.Pow(10, odbm.dec_val * -1);
            }
            return null;
        }

        /// <summary>
        /// Asks for up to 10 alarms, which fills the ten slots of ODBALMMSG2. num returns the
        /// actual count. Keys are the alarm type name followed by its number, for example
        /// "SV401", and a duplicate key would throw in Add. The first alarm is also written to
        /// AlarmMessage.
        /// </summary>
        public Dictionary<string, string> ReadCurrentAlarm(ushort hndl)
        {
            Focas1.ODBALMMSG2 almMsg2 = new Focas1.ODBALMMSG2();
            short alarmNo = -1;
            short num = 10;
            var ret = Focas1.cnc_rdalmmsg2(hndl, alarmNo, ref num, almMsg2);
            var alarms = new Dictionary<string, string>();
            // On a failed read or a zero count, the message is cleared and an empty set is
            // returned; OnScan then resets every held alarm.
            if (ret != 0 || num <= 0)
            {
                ListenReg[AlarmMessage].StringValue = string.Empty;
                return alarms;
            }

            // Format is type name, number, two spaces, then the trimmed text.
            ListenReg[AlarmMessage].StringValue = $"{(FanucAlarmType)almMsg2.msg1.type}{almMsg2.msg1.alm_no}  {almMsg2.msg1.alm_msg.Trim()}";
            // Slot msgN is read only when num exceeds N-1, so a count of 3 fills msg1 to msg3.
            if (num > 0)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg1.type}{almMsg2.msg1.alm_no}", almMsg2.msg1.alm_msg);
            }
            if (num > 1)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg2.type}{almMsg2.msg2.alm_no}", almMsg2.msg2.alm_msg);
            }
            if (num > 2)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg3.type}{almMsg2.msg3.alm_no}", almMsg2.msg3.alm_msg);
            }
            if (num > 3)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg4.type}{almMsg2.msg4.alm_no}", almMsg2.msg4.alm_msg);
            }
            if (num > 4)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg5.type}{almMsg2.msg5.alm_no}", almMsg2.msg5.alm_msg);
            }
            if (num > 5)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg6.type}{almMsg2.msg6.alm_no}", almMsg2.msg6.alm_msg);
            }
            if (num > 6)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg7.type}{almMsg2.msg7.alm_no}", almMsg2.msg7.alm_msg);
            }
            if (num > 7)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg8.type}{almMsg2.msg8.alm_no}", almMsg2.msg8.alm_msg);
            }
            if (num > 8)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg9.type}{almMsg2.msg9.alm_no}", almMsg2.msg9.alm_msg);
            }
            if (num > 9)
            {
                alarms.Add($"{(FanucAlarmType)almMsg2.msg10.type}{almMsg2.msg10.alm_no}", almMsg2.msg10.alm_msg);
            }
            return alarms;
        }

        /// <summary>
        /// Start
        /// </summary>
        /// <returns></returns>
        public short StartCNC()
        {
            // Uses the polling handle, so it only reaches the CNC while OnScan holds an open
            // session. It returns the raw FOCAS code, with 0 for success.
            return Focas1.cnc_start(Flibhndl);
        }

        /// <summary>
        /// 程序上传
        /// </summary>
        /// <param name="programName">程序名称</param>
        /// <returns>程序的二进制流</returns>
        public List<byte> UpLoadProgram(string programName)
        {
            ushort hndl;
            // Opens a separate session so the transfer does not share the polling handle.
            var r = Focas1.cnc_allclibhndl3(ipaddr, port, 10, out hndl);
            if (r != Focas1.EW_OK)
            {
                Log?.Error($"上传程序时链接错误,错误码是{r}");
                return null;
            }
            string str = "";

            string CurrentProgramToTrans = programName;
            var bytes = new List<byte>();
            // Each read asks for up to 1280 bytes; num is reset before every chunk because the
            // call rewrites it with the count actually delivered.
            byte[] codes = new byte[1280];
            int num;
            // An error from upstart frees the session and returns null.
            var rs = Focas1.cnc_upstart4(hndl, 0, CurrentProgramToTrans);
            if (rs != Focas1.EW_OK)
            {
                Focas1.cnc_freelibhndl(hndl);
                return null;
            }
            do
            {
                num = 1280;
                // Repeats the same read while the library reports EW_BUFFER.
                do
                {
                    rs = Focas1.cnc_upload4(hndl, ref num, codes);
                } while (rs == Focas1.EW_BUFFER);
                if (rs == Focas1.EW_OK)
                {
                    for (int j = 0; j < num; j++)
                        str += Convert.ToString(Convert.ToChar(codes[j]));
                    bytes.AddRange(codes.Take(num));
                }
                // The transfer stops once a chunk ends with byte 0x25, or when a read returns
                // anything other than OK.
                if (codes[num - 1] == 0x25)
                {
                    break;
                }
            } while (rs == Focas1.EW_OK);

            // After either exit the transfer is ended and the session freed, and the bytes
            // gathered so far are returned.
            rs = Focas1.cnc_upend4(hndl);
            Focas1.cnc_freelibhndl(hndl);
            return bytes;
        }

        /// <summary>
        /// 程序下载
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool DownLoadProgram(byte[] data)
        {
            // Uses a separate session just like upload. A failure at start frees it and returns
            // false.
            ushort hndl;
            var r = Focas1.cnc_allclibhndl3(ipaddr, port, 10, out hndl);
            if (r != Focas1.EW_OK)
            {
                Log?.Error($"下载程序时链接错误,错误码是{r}");
                return false;
            }
            // The bytes are decoded as UTF-8 and sent as a string, so lengths below count
            // characters, not bytes.
            var str = Encoding.UTF8.GetString(data);
            int CodeLength = 0;
            int remainLength = 0;
            var rs = Focas1.cnc_dwnstart3(hndl, 0);
            if (rs != Focas1.EW_OK)
            {
                Focas1.cnc_freelibhndl(hndl);
                return false;
            }
            CodeLength = str.Length;
            // Each pass offers everything left; the value returned in remainLength is taken as the
            // number of characters accepted. Example: 5000 characters with 1400 accepted leave
            // 3600 for the next pass.
            while (CodeLength > 0)
            {
                remainLength = CodeLength;
                // EW_BUFFER retries the same text; any other non-OK code leaves the loop.
                rs = Focas1.cnc_download3(hndl, ref remainLength, str);
                if (rs == Focas1.EW_BUFFER)
                {
                    continue;
                }
                if (rs == Focas1.EW_OK)
                {
                    str = str.Substring(remainLength);
                    CodeLength -= remainLength;
                }
                if (rs != Focas1.EW_OK)
                {
                    break;
                }
            }

            rs = Focas1.cnc_dwnend3(hndl);
            Focas1.cnc_freelibhndl(hndl);
            if (rs != Focas1.EW_OK)
            {
                Log?.Error($"下载程序时链接错误,错误码是{rs}");
            }
            // The result reflects only cnc_dwnend3, after the session has been freed.
            return rs == Focas1.EW_OK;
        }

        public override void Dispose()
        {
            base.Dispose();
            try
            {
                // Frees the polling handle; any exception from the library call is swallowed.
                Focas1.cnc_freelibhndl(Flibhndl);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
