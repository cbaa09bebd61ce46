/*
 * Polls a CNC through Focas1 on its own thread and pushes the readings into tags. Start builds two
 * lookups from the configured addresses: register text to tag ids, and macro registers to their
 * bracketed numbers. It then starts OnScan, which opens the shared CNChandl when needed, refreshes
 * the system, feed, count, status and macro tags through UpdateTagValue, and diffs the current
 * alarms against the cached set. The package-based read and write hooks are disabled. Program
 * upload and download, and tool life, open and free their own handle. Stop clears the work flag
 * and joins the thread.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CNC.Fanuc.Enum;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;


namespace ZALVIRIO.SCADA.IO.CNC.Fanuc
{
    public class FanucDevice : BaseCNCDevice
    {
        /// <summary>
        /// Set only through the ProtocolConfig setter. If a config of another type is assigned
        /// there, this becomes null.
        /// </summary>
        [JsonIgnore]
        internal FanucConfig _FanucConfig { get; private set; }

        private Thread _thread;

        /// <summary>
        /// volatile, so the scan thread sees Stop clearing the flag instead of reusing a cached
        /// true.
        /// </summary>
        private volatile bool _isWork;

        /// <summary>
        /// Maps register text to tag ids and is built in Start. Several tags may share one
        /// register, and UpdateTagValue writes to all of them.
        /// </summary>
        private ILookup<string, long> tagAddress;

        /// <summary>
        /// Holds only registers that start with Information.Macro. Each one maps to the short
        /// parsed from between its square brackets, e.g. Information.Macro[100] maps to 100.
        /// </summary>
        private ILookup<string, short> macroTag;

        /// <summary>
        /// Holds alarms that have been raised and not yet recovered, keyed by type name plus alarm
        /// number with the message as value. OnScan replaces it on each pass.
        /// </summary>
        private Dictionary<string, string> AlarmInfo { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// 最大单次写包长度0表示不限制
        /// </summary>
        public override int MaxWritePackageLength { get; }

        /// <summary>
        /// 驱动设备类型标识（此处为驱动全限定名）
        /// </summary>
        public override string ClassType
        {
            get { return typeof(FanucDevice).FullName + "," + typeof(FanucDevice).Assembly.ManifestModule.Name; }
            set { }
        }

        /// <summary>
        /// Scan handle shared by the OnScan helpers. A value of 0 means no connection is open, and
        /// OnScan then tries to allocate one on its next pass.
        /// </summary>
        ushort CNChandl = 0;

        /// <summary>
        /// Set from sys.cnc_type by UpdateInfo. Upload and download compare it with " 0" and "30"
        /// to choose the *4 variants; before the first successful system read it is null, so the
        /// other path is taken.
        /// </summary>
        private string CNCType { get; set; }

        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return _FanucConfig;
            }

            set
            {
                _FanucConfig = value as FanucConfig;
            }
        }

        /// <summary>
        /// Always false. Together with the null commands and failed handlers below, no package path
        /// produces values; OnScan supplies them instead.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return null;
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }

        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return new InvokeResult() { IsSuccess = false };
        }

        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return new InvokeResult() { IsSuccess = false };
        }

        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {
            base.Start();
            // Every address goes into this lookup, including those with empty registers. It has to
            // exist before the thread starts because UpdateTagValue indexes it.
            tagAddress = Addresses.Values.ToLookup(t => t.Register, t => t.TagId);
            // short.Parse throws on a macro register with no numeric bracketed part, e.g.
            // Information.Macro alone. That exception leaves Start before the thread is created.
            macroTag = Addresses.Values.Where(t => !string.IsNullOrEmpty(t.Register) && t.Register.StartsWith("Information.Macro"))
                .ToLookup(t => t.Register, t => short.Parse(System.Text.RegularExpressions.Regex.Match(t.Register, @"(?<=\[)\S+(?=\])").Value));
            // Set before the thread starts so the OnScan loop does not exit at once.
            _isWork = true;
            _thread = new Thread(OnScan);
            // A new Thread is a foreground thread by default, so the process stays alive until
            // Stop ends the loop.
            _thread.Start();
        }

        protected override InvokeResult Connect()
        {
            // The base result is ignored and success is reported regardless. The Focas1 connection
            // itself is opened later by OnScan.
            var r = base.Connect();
            return new InvokeResult() { IsSuccess = true };
        }

        /// <summary>
        /// 系统环境变量配置
        /// </summary>
        public override IEnumerable<string> GetSystemPara()
        {
            // Register names offered for configuration. The scan code uses the same names with
            // dots, e.g. Information.Mode.
            return new List<string>() { @"Information\Axes", @"Information\CncType", @"Information\MaxAxes"
                , @"Information\Series", @"Information\NC_Ver", @"Information\CurrentProg"
                , @"Information\Mode", @"Information\Status", @"Information\Alarm"
                , @"Information\EMG", @"Information\ActFeed", @"Information\ActSpindle"
                , @"Information\SpindleLoadRate", @"Information\PartCount", @"Information\RequirePartCount"
                , @"Information\ToolNumber", @"Information\Macro"};
        }

        private void OnScan()
        {
            while (_isWork)
            {
                try
                {
                    // Runs only while no handle is held and passes 10 as the connect timeout. The
                    // out parameter writes CNChandl even when the call fails, so the next line
                    // resets it to 0 before the pass goes on to sleep.
                    if (CNChandl == 0 && Focas1.cnc_allclibhndl3(_FanucConfig.IpAddress, (ushort)_FanucConfig.Port, 10, out CNChandl) != (int)Focas1.focas_ret.EW_OK)
                    {
                        CNChandl = 0;
                        DeviceStatus = DeviceStatus.CommOff;
                    }

                    if (CNChandl != 0)
                    {
                        // A failed system info read decides the status below; otherwise the
                        // result of UpdateSpeedAndFeed does.
                        var r = UpdateInfo();
                        var feedResult = UpdateSpeedAndFeed();
                        if (r == (short)Focas1.focas_ret.EW_OK)
                            r = feedResult;
                        // UpdateCount and UpdateStatus return no code, so their Focas1 results
                        // never change the device status.
                        UpdateCount();

                        UpdateStatus();

                        //读取宏变量
                        foreach (var kv in macroTag)
                        {
                            foreach (var t in kv)
                            {
                                // Resolves to GetMacroValue(short), which opens and frees its own
                                // handle instead of using CNChandl. A null result leaves the tag
                                // unchanged.
                                var v = GetMacroValue(t);
                                if (v.HasValue)
                                    UpdateTagValue(kv.Key, v);
                            }
                        }

                        //报警信息
                        var nowAlarm = GetCurrentAlarm();
                        // An empty current list recovers every cached alarm. GetCurrentAlarm also
                        // returns an empty list when its read fails, so a failed read recovers
                        // them as well.
                        if (nowAlarm.Count <= 0)
                        {
                            //历史报警恢复
                            foreach (var kv in AlarmInfo)
                            {
                                RecoveryAlarm(kv.Key, kv.Value);
                            }
                            AlarmInfo.Clear();
                        }
                        else
                        {
                            // Intersect compares whole key and message pairs. Example: cache
                            // {A1:x, B2:z} and current {A1:x, C3:w} give newCache {A1:x}, then
                            // AddAlarm for C3 and RecoveryAlarm for B2. With cache {A1:x} and
                            // current {A1:y}, newCache starts empty, A1:y is added and raised, and
                            // A1:x is not recovered because newCache now holds the key A1.
                            Dictionary<string, string> newCache = AlarmInfo.Intersect(nowAlarm).ToDictionary(t => t.Key, t => t.Value);
                            foreach (var kv in nowAlarm)
                            {
                                if (!newCache.ContainsKey(kv.Key))
                                {
                                    AddAlarm(kv.Key, kv.Value);
                                    newCache.Add(kv.Key, kv.Value);
                                }
                            }

                            //恢复报警
                            foreach (var kv in AlarmInfo)
                            {
                                if (!newCache.ContainsKey(kv.Key))
                                {
                                    RecoveryAlarm(kv.Key, kv.Value);
                                }
                            }

                            // The cache is replaced rather than changed in place, and only after
                            // both loops have read the old one.
                            AlarmInfo = newCache;
                        }
                        if (r == (short)Focas1.focas_ret.EW_OK)
                        {
                            DeviceStatus = DeviceStatus.Connected;
                        }
                        else
                        {
                            // On failure the handle is freed and reset, so the next pass allocates
                            // a fresh one. Error stays visible during the 10 second wait, and then
                            // the status becomes CommOff.
                            DeviceStatus = DeviceStatus.Error;
                            Focas1.cnc_freelibhndl(CNChandl);
                            CNChandl = 0;
                            Logger.Error($"{_FanucConfig.IpAddress}:{_FanucConfig.Port} 发生异常，请检查,异常码{r}");
                            //异常了等十秒
                            Thread.Sleep(10 * 1000);
                            DeviceStatus = DeviceStatus.CommOff;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception marks CommOff but keeps CNChandl, so the next pass reuses the
                    // same handle. One example is int.Parse in UpdateInfo.
                    DeviceStatus = DeviceStatus.CommOff;
                }

                // Runs after every pass, so a failed pass waits 10.5 seconds in total before the
                // next attempt.
                Thread.Sleep(500);
            }
            // Runs once the loop ends, so Stop's Join also waits for this release of the scan
            // handle.
            Focas1.cnc_freelibhndl(CNChandl);
            CNChandl = 0;
        }

        private void UpdateStatus()
        {
            //设备模式
            string modeTag = "Information.Mode";
            //设备状态
            string statusTag = "Information.Status";
            //设备报警
            string alarmTag = "Information.Alarm";
            //设备急停
            string emgTag = "Information.EMG";
            Focas1.ODBST a = new Focas1.ODBST();
            // Return codes are not checked here. A failed call still writes the fields of the
            // newly created structs to the tags.
            Focas1.cnc_statinfo(CNChandl, a);

            UpdateTagValue(modeTag, (int)a.aut);
            UpdateTagValue(statusTag, (int)a.run);
            UpdateTagValue(alarmTag, (int)a.alarm);
            UpdateTagValue(emgTag, (int)a.emergency);

            string progTag = "Information.CurrentProg";
            Focas1.ODBEXEPRG exename = new Focas1.ODBEXEPRG();
            Focas1.cnc_exeprgname(CNChandl, exename);
            // The name is a fixed char array, so the NUL padding is stripped, e.g. "O1234\0\0"
            // becomes "O1234".
            UpdateTagValue(progTag, new string(exename.name).Replace("\0", ""));
        }

        private void UpdateTagValue(string regNo, object value)
        {
            List<IOTagValueInfo> ioTagValueInfos = new List<IOTagValueInfo>();
            // A register with no configured tag yields an empty group from the lookup, and an
            // empty array is still passed to UpdateIOTagValue.
            foreach (long item in tagAddress[regNo])
            {
                ioTagValueInfos.Add(new IOTagValueInfo(item, value));
            }
            UpdateIOTagValue(ioTagValueInfos.ToArray());
        }

        private short UpdateInfo()
        {
            string axesTag = "Information.Axes";
            string cncTypeTag = "Information.CncType";
            string maxAxesTag = "Information.MaxAxes";
            string seriesTag = "Information.Series";
            string ncVerTag = "Information.NC_Ver";

            Focas1.ODBSYS sys = new Focas1.ODBSYS();
            var result = Focas1.cnc_sysinfo(CNChandl, sys);
            if (result == (short)Focas1.focas_ret.EW_OK)
            {
                // Kept so upload and download can choose their transfer variant.
                CNCType = new string(sys.cnc_type);

                // int.Parse throws if sys.axes is not numeric text. OnScan's catch then marks the
                // device CommOff.
                UpdateTagValue(axesTag, int.Parse(new string(sys.axes)));
                UpdateTagValue(cncTypeTag, new string(sys.cnc_type));
                UpdateTagValue(maxAxesTag, sys.max_axis);
                UpdateTagValue(seriesTag, new string(sys.series));
                UpdateTagValue(ncVerTag, new string(sys.version));
            }
            return result;
        }

        private short UpdateSpeedAndFeed()
        {
            string feedTag = "Information.ActFeed";
            string spindleTag = "Information.ActSpindle";
            string spindleLoadTag = "Information.SpindleLoadRate";
            // Starts at 0, which is the EW_OK value, so with none of the three tags configured the
            // result counts as success. Each call overwrites code, so only the last configured
            // read decides: a failed cnc_actf followed by a successful cnc_acts returns success.
            short code = 0;
            // One ODBACT is shared by the feed and spindle reads. Each value is pushed before the
            // next call overwrites it.
            Focas1.ODBACT act = new Focas1.ODBACT();
            if (tagAddress.Contains(feedTag))
            {
                //读取主程序运行速度Fon记录
                code = Focas1.cnc_actf(CNChandl, act);
                UpdateTagValue(feedTag, act.data);
            }
            if (tagAddress.Contains(spindleTag))
            {
                //主轴转速
                code = Focas1.cnc_acts(CNChandl, act);
                UpdateTagValue(spindleTag, act.data);
            }

            if (tagAddress.Contains(spindleLoadTag))
            {
                //主轴负载

                Focas1.ODBSPN spn = new Focas1.ODBSPN();
                code = Focas1.cnc_rdspload(CNChandl, 0, spn);
                // Only the first entry of spn.data is published.
                UpdateTagValue(spindleLoadTag, spn.data[0]);
            }
            return code;
        }

        private void UpdateCount()
        {
            string comCountTag = "Information.PartCount";
            string rarCountTag = "Information.RequirePartCount";
            string toolNumTag = "Information.ToolNumber";

            // Macro numbers 3901, 3902 and 4120 feed the three tags below. A failed read pushes
            // null, because the results are not checked.
            var comCount = GetMacroValue(CNChandl, 3901);
            var rarCount = GetMacroValue(CNChandl, 3902);
            var toolNum = GetMacroValue(CNChandl, 4120);

            UpdateTagValue(comCountTag, comCount);
            UpdateTagValue(rarCountTag, rarCount);
            UpdateTagValue(toolNumTag, toolNum);
        }

        /// <summary>
        /// Opens a separate handle per call with the same timeout and frees it after the read.
        /// Returns null when that handle cannot be opened, and never touches CNChandl.
        /// </summary>
        public double? GetMacroValue(short macroNo)
        {
            ushort tempHndl;
            if (Focas1.cnc_allclibhndl3(_FanucConfig.IpAddress, (ushort)_FanucConfig.Port, 10, out tempHndl) == (int)Focas1.focas_ret.EW_OK)
            {
                var value = GetMacroValue(tempHndl, macroNo);
                Focas1.cnc_freelibhndl(tempHndl);
                return value;
            }
            return null;
        }

        public double? GetMacroValue(ushort hndl, short macroNo)
        {
            Focas1.ODBM macro = new Focas1.ODBM();

            // Any non-OK code gives null, so callers can tell a failed read from a zero value.
            if (Focas1.cnc_rdmacro(hndl, macroNo, 10, macro) == (short)Focas1.focas_ret.EW_OK)
            {
                // Scales the integer by the decimal-place count, e.g. mcr_val 12345 with dec_val 3
                // gives 12.345.
                return macro.mcr_val * Math.Pow(10, -1 * macro.dec_val);
            }
            return null;
        }

        #region 操作控制

        public bool SetMainProgram(string programName)
        {
            return false;
        }

        public List<string[]> ProgramList()
        {
            return null;
        }

        public byte[] UploadProgram(string programName)
        {
            // These two type codes go to UploadProgram4. Otherwise the number is every digit left
            // after removing each 'O', e.g. "O1234" gives 1234. A value above 32767 or any other
            // letter fails TryParse.
            if (CNCType == " 0" || CNCType == "30")
                return UploadProgram4(programName);
            if (short.TryParse(programName?.Replace("O", ""), out var index))
            {
                var code = Focas1.cnc_allclibhndl3(_FanucConfig.IpAddress, (ushort)_FanucConfig.Port, 10, out ushort hndl);
                if (code != 0)
                {
                    Logger.Error($"上传程序时链接错误,错误码是{code},位置1");
                    return null;
                }

                List<byte> buffer = new List<byte>();

                char[] data = new char[256];
                // The 256-char buffer is reused for each chunk.
                Focas1.ODBUP mainPrg = new Focas1.ODBUP { dummy = new short[2], data = data };
                code = Focas1.cnc_upstart(hndl, index);
                if (code != 0)
                {
                    Logger.Error($"上传程序时链接错误,错误码是{code},位置2");
                    Focas1.cnc_freelibhndl(hndl);
                    return null;
                }
                ushort len;
                do
                {
                    // Reset before each call because cnc_upload writes back how many chars it
                    // returned.
                    len = 256;
                    code = Focas1.cnc_upload(hndl, mainPrg, ref len);
                    if (code == 0)
                    {
                        // Convert.ToByte throws for a char above 255.
                        buffer.AddRange(mainPrg.data.Take(len).Select(t => Convert.ToByte(t)));
                    }
                } while (mainPrg.data[len - 1] != '%' && code == 0);

                // Saved because code is reused for cnc_upend, whose result is not checked. The
                // handle is freed on both outcomes.
                var uploadCode = code;
                code = Focas1.cnc_upend(hndl);
                Focas1.cnc_freelibhndl(hndl);
                if (uploadCode != 0)
                {
                    Logger.Error($"上传程序时链接错误,错误码是{uploadCode},位置3");
                    return null;
                }

                return buffer.ToArray();
            }
            else
            {
                Logger.Error("上传程序时链接错误,程序名称错误:" + programName + ",位置3");
                return null;
            }
        }

        /// <summary>
        /// 上传第四代CNC程序
        /// </summary>
        /// <param name="programName"></param>
        /// <returns></returns>
        private byte[] UploadProgram4(string programName)
        {
            var code = Focas1.cnc_allclibhndl3(_FanucConfig.IpAddress, (ushort)_FanucConfig.Port, 10, out ushort hndl);
            if (code != 0)
            {
                Logger.Error($"上传程序时链接错误,错误码是{code},位置1");
                return null;
            }
            if (!short.TryParse(programName?.Replace("O", ""), out var index))
            {
                Focas1.cnc_freelibhndl(hndl);
                Logger.Error("上传程序时链接错误,程序名" + programName + "不合法,位置1");
                return null;
            }

            List<byte> buffer = new List<byte>();
            byte[] data = new byte[1280];
            int len;
            // Start and end are both index, so the range covers that one program.
            code = Focas1.cnc_upstart3(hndl, 0, index, index);
            if (code != 0)
            {
                Logger.Error($"上传程序时链接错误,错误码是{code},位置2");
                Focas1.cnc_freelibhndl(hndl);
                return null;
            }
            do
            {
                len = 1280;
                do
                {
                    // Repeated with the same buffer for as long as the call returns EW_BUFFER.
                    code = Focas1.cnc_upload3(hndl, ref len, data);
                } while (code == (int)Focas1.focas_ret.EW_BUFFER);
                if (code == 0)
                {
                    buffer.AddRange(data.Take(len));
                }
            } while (data[len - 1] != '%' && code == 0);

            var uploadCode = code;
            code = Focas1.cnc_upend3(hndl);
            Focas1.cnc_freelibhndl(hndl);
            // An upend failure is only logged. The buffer is still returned when the upload itself
            // succeeded.
            if (code != 0)
            {
                Logger.Error($"上传程序时链接错误,错误码是{code} ,位置3");
            }
            if (uploadCode != 0)
            {
                Logger.Error($"上传程序时链接错误,错误码是{uploadCode},位置3");
                return null;
            }
            return buffer.ToArray();
        }

        /// <summary>
        /// CNC不支持带参数下载
        /// </summary>
        /// <param name="data">包含\r\n换行符字节流</param>
        /// <returns></returns>
        public bool DownCNCProgram(byte[] data)
        {
            short ncIndex = 0; //主程序编号
            using (MemoryStream stream = new MemoryStream(data))
            using (StreamReader sr = new StreamReader(stream))
            {
                string readStr = "";
                //前两行指定是程序名
                for (int i = 0; i < 2; i++)
                {
                    readStr = sr.ReadLine();
                }
                // Takes the digits after an O on the second line, e.g. "O1234(PART)" gives 1234.
                // With no match, or a value above 32767, ncIndex stays 0. With fewer than two
                // lines readStr is null and Regex.Match throws.
                short.TryParse(System.Text.RegularExpressions.Regex.Match(readStr, @"(?<=O)\d{1,}").Value, out ncIndex);
            }

            if (CNCType == " 0" || CNCType == "30")
                return DownCNCProgram4(data, ncIndex);
            var code = Focas1.cnc_allclibhndl3(_FanucConfig.IpAddress, (ushort)_FanucConfig.Port, 10, out ushort hndl);
            if (code != 0)
            {
                Logger.Error($"下载程序时链接错误,错误码是{code},位置1");
                return false;
            }

            // A positive number first deletes that program on the CNC, and the delete result is
            // ignored. With 0 nothing is deleted.
            if (ncIndex > 0)
            {
                code = Focas1.cnc_delete(hndl, ncIndex);
            }

            Focas1.focas_ret ret;

            ret = (Focas1.focas_ret)Focas1.cnc_dwnstart(hndl);
            if (ret != Focas1.focas_ret.EW_OK)
            {
                Focas1.cnc_freelibhndl(hndl);
                return false;
            }
            // Reads the same bytes again from the start and sends up to 256 chars per call. ret
            // keeps only the last chunk's code, and a failing chunk does not stop the loop.
            using (MemoryStream stream = new MemoryStream(data))
            {
                char[] templet = new char[256];
                using (StreamReader sr = new StreamReader(stream))
                {
                    var len = sr.Read(templet, 0, templet.Length);
                    while (len > 0)
                    {
                        var cl = new string(templet, 0, len);
                        ret = (Focas1.focas_ret)Focas1.cnc_download(hndl, cl, (short)len);
                        len = sr.Read(templet, 0, templet.Length);
                    }
                }
            }
            if (ret != Focas1.focas_ret.EW_OK)
            {
                Logger.Error($"下载程序时链接错误,错误码是{(short)ret},位置2");
            }
            // The return value is taken from cnc_dwnend. Chunk errors are only logged above.
            ret = (Focas1.focas_ret)Focas1.cnc_dwnend(hndl);

            Focas1.cnc_freelibhndl(hndl);
            if (ret != Focas1.focas_ret.EW_OK)
            {
                Logger.Error($"下载程序时链接错误,错误码是{(short)ret},位置3");
            }
            return ret == Focas1.focas_ret.EW_OK;
        }
        /// <summary>
        /// 传输第四代CNC-文本字符串.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool DownCNCProgram4(byte[] data, short progIndex)
        {
            //建立链接
            var code = Focas1.cnc_allclibhndl3(_FanucConfig.IpAddress, (ushort)_FanucConfig.Port, 10, out ushort hndl);
            if (code != 0)
            {
                Logger.Error($"下载程序时链接错误,错误码是{code},位置4");
                return false;
            }

            // 传送资料
            string ncData = System.Text.Encoding.UTF8.GetString(data);

            // total length
            int tLength = 0;
            // packet length
            int pLength = 0;

            if (progIndex > 0)
            {
                code = Focas1.cnc_delete(hndl, progIndex);
            }

            code = Focas1.cnc_dwnstart3(hndl, 0);

            if (code != 0)
            {
                Focas1.cnc_freelibhndl(hndl);
                return false;
            }

            tLength = ncData.Length;

            while (tLength > 0)
            {
                do
                {
                    pLength = tLength;
                    // pLength goes in as the remaining length and comes back as the count the CNC
                    // accepted. The call is repeated while it returns EW_BUFFER.
                    code = Focas1.cnc_download3(hndl, ref pLength, ncData);
                } while (code == (int)Focas1.focas_ret.EW_BUFFER);
                if (code == 0)
                {
                    // Cuts off the accepted prefix, e.g. 1000 chars with 600 accepted leave 400
                    // for the next call.
                    ncData = ncData.Substring(pLength);
                    tLength -= pLength;
                }

                if (code != 0)
                {
                    // Any other error ends the transfer. cnc_dwnend3 still runs, and its code
                    // decides the result.
                    break;
                }
            }

            code = Focas1.cnc_dwnend3(hndl);

            Focas1.cnc_freelibhndl(hndl);
            if (code != 0)
            {
                Logger.Error($"下载程序时链接错误,错误码是{code},位置5");
            }
            return code == 0;
        }

        #endregion 操作控制

        public Dictionary<string, string> GetCurrentAlarm()
        {
            Focas1.ODBALMMSG2 msg2 = new Focas1.ODBALMMSG2();
            short type = -1;
            // Goes in as 10, matching the ten message slots read below, and comes back as the
            // number of alarms returned.
            short maxNum = 10;
            //报警类型,报警数量,报警表示
            short ret = Focas1.cnc_rdalmmsg2(CNChandl, type, ref maxNum, msg2);
            Dictionary<string, string> alarmList = new Dictionary<string, string>();
            if (ret == (short)Focas1.focas_ret.EW_OK && maxNum > 0)
            {
                if (maxNum > 0)
                {
                    // Keys are the FanucAlarmType name followed by the alarm number. Two alarms
                    // with the same type and number collide; Add then throws, and OnScan's catch
                    // turns that into CommOff.
                    alarmList.Add($"{(FanucAlarmType)msg2.msg1.type}{msg2.msg1.alm_no}", msg2.msg1.alm_msg);
                }

                if (maxNum > 1)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg2.type}{msg2.msg2.alm_no}", msg2.msg2.alm_msg);
                }

                if (maxNum > 2)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg3.type}{msg2.msg3.alm_no}", msg2.msg3.alm_msg);
                }

                if (maxNum > 3)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg4.type}{msg2.msg4.alm_no}", msg2.msg4.alm_msg);
                }

                if (maxNum > 4)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg5.type}{msg2.msg5.alm_no}", msg2.msg5.alm_msg);
                }

                if (maxNum > 5)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg6.type}{msg2.msg6.alm_no}", msg2.msg6.alm_msg);
                }

                if (maxNum > 6)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg7.type}{msg2.msg7.alm_no}", msg2.msg7.alm_msg);
                }

                if (maxNum > 7)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg8.type}{msg2.msg8.alm_no}", msg2.msg8.alm_msg);
                }

                if (maxNum > 8)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg9.type}{msg2.msg9.alm_no}", msg2.msg9.alm_msg);
                }

                if (maxNum > 9)
                {
                    alarmList.Add($"{(FanucAlarmType)msg2.msg10.type}{msg2.msg10.alm_no}", msg2.msg10.alm_msg);
                }
            }
            return alarmList;
        }

        public object GetToolLife(int toolNum)
        {
            // Opens its own handle. The results of cnc_rdlife and cnc_rdcount are not checked, and
            // the anonymous object carries the data fields of the two structs.
            var code = Focas1.cnc_allclibhndl3(_FanucConfig.IpAddress, (ushort)_FanucConfig.Port, 10, out ushort hndl);
            if (code != 0)
            {
                Logger.Error($"获取刀具寿命时链接错误,错误码是{code}");
                return null;
            }
            Focas1.ODBTLIFE3 life = new Focas1.ODBTLIFE3();
            Focas1.cnc_rdlife(hndl, (short)toolNum, life);
            Focas1.ODBTLIFE3 cntA = new Focas1.ODBTLIFE3();
            Focas1.cnc_rdcount(hndl, (short)toolNum, cntA);
            Focas1.cnc_freelibhndl(hndl);
            return new { toolNo = toolNum, Count = cntA.data, Life = life.data };
        }

        public void GetHistoryAlarm()
        {
        }

        public override void Stop()
        {
            base.Stop();
            // Cleared after base.Stop, then waits for the thread to finish its current pass and sleep.
            _isWork = false;
            // Not joined when Stop runs on the scan thread itself, which would wait on itself.
            if (_thread != Thread.CurrentThread)
                _thread?.Join();
        }
    }
}
