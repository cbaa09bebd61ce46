/*
 * Polls a CNC controller on a background thread and copies what it reads into SCADA tags. Connect
 * loads a remote CNC library by reflection from a folder named after the configured version, and
 * creates a client bound to the configured IP address. Start builds a map from register name to
 * tag IDs, then starts the scan thread. Each cycle calls six update steps in a fixed order; each
 * step reads one group of values from the client and pushes them to every tag mapped to that
 * register name. Active alarms carry over between cycles in a dictionary, so alarms are raised and
 * recovered only when they change. Stop clears the loop flag and joins the thread.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.CNC.Syntec
{
    public class SyntecDevice : BaseCNCDevice
    {
        /// <summary>
        /// Alarm messages that were active after the last cycle. Each key and its value are the
        /// same message text, as GetCurrentAlarm builds them.
        /// </summary>
        private Dictionary<string, string> AlarmInfo { get; set; } = new Dictionary<string, string>();
        private Thread _thread;
        /// <summary>
        /// Written by Stop and read by the scan thread on every loop test; volatile makes the scan
        /// thread see the change without stale caching.
        /// </summary>
        private volatile bool _isWork;
        /// <summary>
        /// Typed as dynamic because the client type exists only in the assembly loaded at run time.
        /// Calls are bound when they run, so a missing method or a mismatched signature throws at
        /// the call. In the scan loop, that exception is caught like any other.
        /// </summary>
        private dynamic CNC { get; set; }
        /// <summary>
        /// Maps a register name to every tag ID that uses it, so several tags can share one
        /// register. An unknown key returns an empty sequence, not an exception. The lookup is
        /// built in Start.
        /// </summary>
        private ILookup<string, long> tagAddress;
        /// <summary>
        /// Produces the type's full name, a comma, and the module file name of its assembly. The
        /// setter ignores any value.
        /// </summary>
        public override string ClassType { get => typeof(SyntecDevice).FullName + "," + typeof(SyntecDevice).Assembly.ManifestModule.Name; set { } }
        public override int MaxWritePackageLength { get; }

        [JsonIgnore]
        internal SyntecConfig _SyntecConfig { get; private set; }
        /// <summary>
        /// The `as` cast stores null when the given config is not a SyntecConfig.
        /// </summary>
        public override ZALVIRIO.SCADA.IOCore.Device.ProtocolConfig ProtocolConfig { get { return _SyntecConfig; } set { _SyntecConfig = value as SyntecConfig; } }
        /// <summary>
        /// These overrides turn down every address and build no command, and the response handlers
        /// report failure. Values here come only from the scan thread.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress) { return false; }
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress) { return false; }
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage) { return null; } 
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage) { return null; }
        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data) { return new InvokeResult() { IsSuccess = false }; }
        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data) { return new InvokeResult() { IsSuccess = false }; }
        public override void Start()
        {
            base.Start();
            // Must be built before the thread starts, because every update step reads this lookup.
            tagAddress = Addresses.Values.ToLookup(t => t.Register, t => t.TagId);
            _isWork = true;
            // The thread is a foreground thread by default, so it keeps the process alive until
            // Stop ends the loop.
            _thread = new Thread(OnScan);
            _thread.Start();
        }
        protected override InvokeResult Connect()
        {
            InvokeResult result = base.Connect();
            if (result.IsSuccess)
            {
                // GetFullPath resolves the folder against the current working directory. For
                // example, Version "2" gives the relative path SyntecLib_2 plus
                // Syntec.RemoteCNC.dll before it is resolved.
                Type type = Assembly.LoadFrom(System.IO.Path.GetFullPath(System.IO.Path.Combine($"SyntecLib_{_SyntecConfig.Version}", "Syntec.RemoteCNC.dll"))).GetType("Syntec.Remote.SyntecRemoteCNC");
                CNC = Activator.CreateInstance(type, _SyntecConfig.IpAddress);
            }
            return new InvokeResult() { IsSuccess = true };
        }
        public override IEnumerable<string> GetSystemPara()
        {
            // Returns a new list with 23 register names on each call.
            List<string> addresses = new List<string> {
                "Information\\Axes",
                "Information\\CncType",
                "Information\\MaxAxes",
                "Information\\Series",
                "Information\\NC_Ver",
                "Information\\MainProg",
                "Information\\CurrentProg",
                "Information\\CurrentSeq",
                "Information\\Mode",
                "Information\\Status",
                "Information\\Alarm",
                "Information\\EMG",
                "Information\\OvFeed",
                "Information\\OvSpindle",
                "Information\\ActFeed",
                "Information\\ActSpindle",
                "Information\\PowerOnTime",
                "Information\\AccumulateCuttingTime",
                "Information\\CuttingTimePerCycle",
                "Information\\WorkTime",
                "Information\\PartCount",
                "Information\\RequirePartCount",
                "Information\\TotalPartCount"
            };
            return addresses;
        }
        private void OnScan()
        {
            while (_isWork)
            {
                // If any step throws, the rest of the steps in that cycle are skipped. The loop
                // goes on after the sleep.
                try
                {
                    UpdateIsUSBExist();
                    // This is the only step that sets DeviceStatus. A return code of 0 sets
                    // Normal, and any other code sets CommunicationError. If an earlier step
                    // throws, the status keeps its previous value.
                    UpdateInfo();
                    UpdateStatus();
                    UpdateTime();
                    UpdateCount();
                    UpdateSpeedAndFeed();
                }
                catch (Exception)
                {
                }
                // PollRate is in milliseconds. Stop can wait up to one full sleep for the thread
                // to end.
                Thread.Sleep(_SyntecConfig.PollRate);
            }
        }

        private void UpdateIsUSBExist()
        {
            string regNo = "Information.IsUSBExist";
            if (tagAddress[regNo] != null)
            {
                var value = CNC.isUSBExist();
                UpdateTagValue(regNo, value);
            }
        }
        private void UpdateTagValue(string regNo, object value)
        {
            // Sends one batch per register, with one entry per mapped tag. A register with no tags
            // sends an empty array.
            List<IOTagValueInfo> infos = new List<IOTagValueInfo>();
            foreach (var tagid in tagAddress[regNo])
            {
                infos.Add(new IOTagValueInfo(tagid, value));
            }
            UpdateIOTagValue(infos.ToArray());
        }
        private void UpdateInfo()
        {
            string Axes = "Information.Axes";
            string CncType = "Information.CncType";
            string MaxAxes = "Information.MaxAxes";
            string Series = "Information.Series";
            string NC_Ver = "Information.NC_Ver";

            if (CNC.READ_information(out short Axes_, out string CncType_, out short MaxAxes_, out string Series_, out string NC_Ver_, out string[] SoftSpec) == 0)
            {
                UpdateTagValue(Axes, Axes_);
                UpdateTagValue(CncType, CncType_);
                UpdateTagValue(MaxAxes, MaxAxes_);
                UpdateTagValue(Series, Series_);
                UpdateTagValue(NC_Ver, NC_Ver_);

                DeviceStatus = ZALVIRIO.SCADA.IOCore.Device.DeviceStatus.Normal;
            }
            else
            {
                DeviceStatus = ZALVIRIO.SCADA.IOCore.Device.DeviceStatus.CommunicationError;
            }
        }
        private void UpdateStatus()
        {
            string MainProg = "Information.MainProg";
            string CurrentProg = "Information.CurrentProg";
            string CurrentSeq = "Information.CurrentSeq";
            string Mode = "Information.Mode";
            string Status = "Information.Status";
            string Alarm = "Information.Alarm";
            string EMG = "Information.EMG";

            // The return code of this read is not checked. The out values are sent to the tags
            // whatever the code is.
            CNC.READ_status(out string MainProg_, out string CurrentProg_, out int CurrentSeq_, out string Mode_, out string Status_, out string Alarm_, out string EMG_);

            UpdateTagValue(MainProg, MainProg_);
            UpdateTagValue(CurrentProg, CurrentProg_);
            UpdateTagValue(CurrentSeq, CurrentSeq_);
            UpdateTagValue(Mode, Mode_);
            UpdateTagValue(Status, Status_);
            UpdateTagValue(Alarm, Alarm_);
            UpdateTagValue(EMG, EMG_);

            // The alarm branch runs only when the text is exactly "ALARM"; any other text counts
            // as no alarm. Example: with stored {A, B} and current {B, C}, dic starts as {B}. C is
            // raised and added, A is recovered, and the stored set becomes {B, C}.
            if (Alarm_ == "ALARM")
            {
                Dictionary<string, string> CurrentDic = GetCurrentAlarm();
                // Intersect compares whole key-value pairs. Each key equals its value, so this is
                // the same as matching on the message.
                Dictionary<string, string> dic = AlarmInfo.Intersect(CurrentDic).ToDictionary(t => t.Key, t => t.Value);
                foreach (var kvp in CurrentDic)
                {
                    if (!dic.ContainsKey(kvp.Key))
                    {
                        this.AddAlarm(kvp.Key, kvp.Value);
                        dic.Add(kvp.Key, kvp.Value);
                    }
                }
                foreach (var kvp in AlarmInfo)
                {
                    if (!dic.ContainsKey(kvp.Key))
                    {
                        this.RecoveryAlarm(kvp.Key, kvp.Value);
                    }
                }
                // The stored set is replaced, not merged, so the next cycle compares against the
                // alarms that are active now.
                AlarmInfo = dic;
            }
            else
            {
                // With no alarm state, every stored alarm is recovered once, and clearing the set
                // stops it from being recovered again.
                foreach (var kvp in AlarmInfo)
                {
                    this.RecoveryAlarm(kvp.Key, kvp.Value);
                }
                AlarmInfo.Clear();
            }
        }
        private void UpdateSpeedAndFeed()
        {
            string OvFeed = "Information.OvFeed";
            string OvSpindle = "Information.OvSpindle";
            string ActFeed = "Information.ActFeed";
            string ActSpindle = "Information.ActSpindle";

            CNC.READ_spindle(out float OvFeed_, out float OvSpindle_, out float ActFeed_, out int ActSpindle_);

            UpdateTagValue(OvFeed, OvFeed_);
            UpdateTagValue(OvSpindle, OvSpindle_);
            UpdateTagValue(ActFeed, ActFeed_);
            UpdateTagValue(ActSpindle, ActSpindle_);
        }
        private void UpdateTime()
        {
            string PowerOnTime = "Information.PowerOnTime";
            string AccumulateCuttingTime = "Information.AccumulateCuttingTime";
            string CuttingTimePerCycle = "Information.CuttingTimePerCycle";
            string WorkTime = "Information.WorkTime";

            CNC.READ_time(out int PowerOnTime_, out int AccumulateCuttingTime_, out int CuttingTimePerCycle_, out int WorkTime_);

            UpdateTagValue(PowerOnTime, PowerOnTime_);
            UpdateTagValue(AccumulateCuttingTime, AccumulateCuttingTime_);
            UpdateTagValue(CuttingTimePerCycle, CuttingTimePerCycle_);
            UpdateTagValue(WorkTime, WorkTime_);
        }
        private void UpdateCount()
        {
            string PartCount = "Information.PartCount";
            string RequirePartCount = "Information.RequirePartCount";
            string TotalPartCount = "Information.TotalPartCount";

            CNC.READ_part_count(out int PartCount_, out int RequirePartCount_, out int TotalPartCount_);

            UpdateTagValue(PartCount, PartCount_);
            UpdateTagValue(RequirePartCount, RequirePartCount_);
            UpdateTagValue(TotalPartCount, TotalPartCount_);
        }
        public bool SetMainProgram(string programName)
        {
            // Reports success only when the library returns 0.
            return CNC.WRITE_nc_main(programName) == 0;
        }
        public List<string[]> ProgramList()
        {
            CNC.READ_nc_mem_list(out string[][] result);
            // Each row is the string array the library gives for one program entry.
            return result.ToList();
        }
        public bool UpLoadProgram(string programFileName)
        {
            return false;
        }
        private void WaitForUploadFile(object cnc)
        {

        }
        /// <summary>
        /// If the read fails, an empty dictionary is returned. During an "ALARM" state in
        /// UpdateStatus, that causes every stored alarm to be recovered. Repeated messages collapse
        /// into one entry, and the alarm dates are not used.
        /// </summary>
        public Dictionary<string,string> GetCurrentAlarm()
        {
            CNC.READ_alm_current(out bool success, out string[] errorMsg, out DateTime[] errorDate);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (success)
            {
                for (int i = 0; i < errorMsg.Length; i++)
                {
                    if (!dictionary.ContainsKey(errorMsg[i]))
                        dictionary.Add(errorMsg[i], errorMsg[i]);
                }
            }
            return dictionary;
        }
        public void GetHistoryAlarm()
        {
            string[] errorMsg = null;
            DateTime[] errorDate = null;
            CNC.READ_alm_history(out errorMsg, out errorDate);
            CNC.READ_alm_current(out bool success, out errorMsg, out errorDate);
        }

        public override void Stop()
        {
            base.Stop();

            // Set after base.Stop, then waits for the scan thread to finish its current cycle and
            // sleep, unless Stop runs on the scan thread itself.
            _isWork = false;
            if (_thread != Thread.CurrentThread)
                _thread?.Join();
        }
    }
}
