using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using SCADA.Comm;
using SCADA.Drive;

namespace SCADA
{
    /// <summary>
    /// 设备基类: a device reached through an IComm channel, with its register areas, the
    /// registers it listens to, a scan thread, and the read/write surface the protocols fill in.
    /// </summary>
    public abstract class BaseDevice : BaseNotifyPropertyChanged, IDisposable
    {
        private IComm _comm;
        private ConnectStates _connectState = ConnectStates.UnKonwn;
        private Thread _scanThread;
        private readonly object _scanLock = new object();

        protected BaseDevice()
        {
            Log = LogManager.GetLogger(GetType());
        }

        #region 属性

        /// <summary>
        /// 设备ID, the name the device is known by.
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// 设备类型名称
        /// </summary>
        public string TargetDevice { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        public int DeviceAddress { get; set; }

        public CodeType CodeType { get; set; } = CodeType.Bin;

        public ILog Log { get; set; }

        /// <summary>
        /// 仿真: writes go to the listened registers instead of the device.
        /// </summary>
        public bool Simulated { get; set; }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// The channel. Setting it follows the channel's connection state.
        /// </summary>
        public IComm Comm
        {
            get => _comm;
            set
            {
                if (_comm == value) return;
                if (_comm != null)
                {
                    _comm.ConnectStateChanged -= Comm_ConnectStateChanged;
                }
                _comm = value;
                if (_comm != null)
                {
                    _comm.ConnectStateChanged += Comm_ConnectStateChanged;
                    ConnectState = _comm.ConnectState;
                }
                OnPropertyChanged(nameof(Comm));
            }
        }

        public ConnectStates ConnectState
        {
            get => _connectState;
            set
            {
                if (value != _connectState)
                {
                    _connectState = value;
                    OnPropertyChanged(nameof(ConnectState));
                    ConnectStateChanged?.Invoke(this, new ConnectStateChangedEventArgs() { ConnectState = value });
                }
            }
        }

        public List<RegArea> RegAreas { get; protected set; } = new List<RegArea>();

        /// <summary>
        /// 寄存器注释, by register name.
        /// </summary>
        public Dictionary<string, RegAnnotation> RegAnnotations { get; protected set; } = new Dictionary<string, RegAnnotation>();

        /// <summary>
        /// 变量注释, by variable name.
        /// </summary>
        public Dictionary<string, RegAnnotation> VariableInfos { get; protected set; } = new Dictionary<string, RegAnnotation>();

        /// <summary>
        /// 监听的寄存器, by register name or variable name (both keys point at one RegInfo).
        /// </summary>
        public Dictionary<string, RegInfo> ListenReg { get; set; } = new Dictionary<string, RegInfo>();

        /// <summary>
        /// Encoded commands kept by key so a repeated read reuses its frame.
        /// </summary>
        protected ConcurrentDictionary<string, BaseCmd> CmdBuffer { get; } = new ConcurrentDictionary<string, BaseCmd>();

        /// <summary>
        /// "name_length" to range text, so a repeated ReadNReg(name, length) skips the parsing.
        /// </summary>
        protected ConcurrentDictionary<string, string> RegLenRegRangeName { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// 扫描周期 (ms)
        /// </summary>
        public int PollRate { get; set; } = 500;

        public bool IsBeginScan { get; protected set; }

        /// <summary>
        /// 心跳寄存器: a bit the scan toggles.
        /// </summary>
        public string HeartHeatRegName { get; set; }

        /// <summary>
        /// 连续读取失败次数
        /// </summary>
        public int ReadNGCnt { get; set; }

        /// <summary>
        /// 读取成功次数
        /// </summary>
        public long ReadCount { get; set; }

        /// <summary>
        /// Consecutive failed reads of a package after which its registers turn Bad.
        /// </summary>
        public int ReadNGCntOut { get; set; } = 10;

        #endregion

        #region 事件

        public event EventHandler<ConnectStateChangedEventArgs> ConnectStateChanged;

        /// <summary>
        /// A listened register's value changed; sender is the RegInfo.
        /// </summary>
        public event EventHandler<RegValueChangedEventArgs> RegValueChanged;

        /// <summary>
        /// One scan of all listened registers has finished.
        /// </summary>
        public event EventHandler ScanCompleted;

        protected virtual void OnScanCompleted()
        {
            ScanCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnRegValueChanged(RegInfo reg, RegValueChangedEventArgs e)
        {
            RegValueChanged?.Invoke(reg, e);
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = e.ConnectState;
        }

        private void Reg_RegValueChanged(object sender, RegValueChangedEventArgs e)
        {
            OnRegValueChanged(sender as RegInfo, e);
        }

        /// <summary>
        /// Hooks the device's RegValueChanged to every listened register (once each).
        /// </summary>
        protected void RegReadingRegister()
        {
            foreach (var reg in ListenReg.Values.Distinct())
            {
                reg.RegValueChanged -= Reg_RegValueChanged;
                reg.RegValueChanged += Reg_RegValueChanged;
            }
        }

        #endregion

        #region 寄存器解析

        /// <summary>
        /// The area name at the start of a register name ("HR" of "HR10").
        /// </summary>
        internal virtual string AreaParse(string regName)
        {
            return TagExtersion.AreaParse(regName);
        }

        internal virtual RegRange GetRegRange(string regNameRange, AddressType addressType = AddressType.DEC)
        {
            var areaName = AreaParse(regNameRange);
            return TagExtersion.RangeParse(regNameRange.Trim().Substring(areaName.Length), addressType);
        }

        /// <summary>
        /// The area a register name (or variable name) belongs to; null when there is none.
        /// </summary>
        public virtual RegArea GetRegArea(string regName)
        {
            if (VariableInfos.TryGetValue(regName, out var annotation))
            {
                regName = annotation.RegName;
            }
            var areaName = AreaParse(regName);
            return RegAreas.FirstOrDefault(t => t.AreaName == areaName);
        }

        protected virtual string RegNameFormat(RegArea regArea, int address)
        {
            return TagExtersion.IntToAddr(address, regArea);
        }

        /// <summary>
        /// "HR1,HR5~9;X0" to its parts.
        /// </summary>
        protected virtual List<string> RegGroupSplit(string regNames)
        {
            return TagExtersion.SplitRegNames(regNames);
        }

        /// <summary>
        /// The registers of one range name ("HR0~9"), without reading the device.
        /// </summary>
        internal virtual Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            var regs = new Dictionary<string, RegInfo>();
            var regArea = GetRegArea(regNameRange);
            if (regArea == null) return regs;
            var range = GetRegRange(regNameRange, regArea.AddressType);
            for (int i = range.Min; i <= range.Max; i++)
            {
                var regName = RegNameFormat(regArea, i);
                regs[regName] = new RegInfo(this, regName, regArea, i);
            }
            return regs;
        }

        /// <summary>
        /// The registers of a range name or variable name. A variable gives its register under
        /// the variable name.
        /// </summary>
        public virtual Dictionary<string, RegInfo> GetRegisters(string regNameRange)
        {
            var name = regNameRange.Trim();
            if (VariableInfos.TryGetValue(name, out var annotation))
            {
                var regs = GetRegistersByRangeName(annotation.RegName);
                return regs.ToDictionary(t => name, t => t.Value);
            }
            return GetRegistersByRangeName(name);
        }

        #endregion

        #region 监听

        protected void AddVarToListenReg(string key, RegInfo reg)
        {
            if (!ListenReg.ContainsKey(key))
            {
                ListenReg.Add(key, reg);
            }
        }

        protected void RemoveListenReg(string key)
        {
            if (ListenReg.TryGetValue(key, out var reg))
            {
                ListenReg.Remove(key);
                if (!ListenReg.Values.Contains(reg))
                {
                    reg.RegValueChanged -= Reg_RegValueChanged;
                }
            }
        }

        /// <summary>
        /// Puts the named registers into ListenReg before scanning starts.
        /// </summary>
        public virtual bool OnBeforeScan(List<string> regNames)
        {
            foreach (var name in regNames.Where(t => !string.IsNullOrEmpty(t)))
            {
                foreach (var reg in GetRegisters(name))
                {
                    AddVarToListenReg(reg.Key, reg.Value);
                }
            }
            return true;
        }

        /// <summary>
        /// One pass over the listened registers; true when all were read.
        /// </summary>
        protected virtual bool OnScan()
        {
            return true;
        }

        protected virtual List<ListenPackage> GetRegsRange(Dictionary<string, RegInfo> regs)
        {
            return new List<ListenPackage>();
        }

        /// <summary>
        /// Listens to the named registers ("HR0~9,C1") every pollRate ms.
        /// </summary>
        public virtual void BeginListen(string regNames, int pollRate = 500)
        {
            BeginListen(RegGroupSplit(regNames), pollRate);
        }

        public virtual void BeginListen(List<string> regNames, int pollRate = 500)
        {
            PollRate = pollRate;
            OnBeforeScan(regNames);
            RegReadingRegister();
            lock (_scanLock)
            {
                if (IsBeginScan || IsDisposed) return;
                IsBeginScan = true;
                _scanThread = new Thread(ScanLoop) { IsBackground = true, Name = $"{GetType().Name} {DeviceID} scan" };
                _scanThread.Start();
            }
        }

        private void ScanLoop()
        {
            while (IsBeginScan && !IsDisposed)
            {
                try
                {
                    OnScan();
                }
                catch (Exception ex)
                {
                    ex.Print();
                }
                if (!IsBeginScan || IsDisposed) break;
                OnScanCompleted();
                Thread.Sleep(Math.Max(PollRate, 1));
            }
        }

        #endregion

        #region 读写

        /// <summary>
        /// Reads length registers from regName; null when nothing came back.
        /// </summary>
        public virtual Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            var regs = GetRegisters(regName);
            return regs.Count > 0 ? regs.Take(length).ToDictionary(t => t.Key, t => ListenReg.TryGetValue(t.Key, out var r) ? r : t.Value) : null;
        }

        public virtual Dictionary<string, RegInfo> ReadMulReg(params string[] regNames)
        {
            var regs = new Dictionary<string, RegInfo>();
            foreach (var name in regNames.SelectMany(RegGroupSplit).Where(t => !string.IsNullOrEmpty(t)))
            {
                foreach (var reg in GetRegisters(name))
                {
                    regs[reg.Key] = ListenReg.TryGetValue(reg.Key, out var r) ? r : reg.Value;
                }
            }
            return regs;
        }

        /// <summary>
        /// The value of one register; null when it could not be read.
        /// </summary>
        public virtual ExecuteResult<int?> ReadReg(string regName)
        {
            var regs = ReadNReg(regName, 1);
            if (regs == null || regs.Count == 0)
            {
                return new ExecuteResult<int?>() { IsSucceed = false, ErrorMessage = regName + " 读取时没有返回数据" };
            }
            if (regs.TryGetValue(regName, out var reg)) return reg.Value;
            return regs.Values.First().Value;
        }

        /// <summary>
        /// Devices that take writes override this; the base refuses.
        /// </summary>
        public virtual ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return new ExecuteResult<bool>() { IsSucceed = false, ReturnValue = false, ErrorMessage = GetType().Name + " 不支持写入" };
        }

        protected virtual ExecuteResult<bool> WriteBit(string regName, bool value)
        {
            return WriteReg(regName, value ? 1 : 0);
        }

        public virtual ExecuteResult<bool> SetBit(string regName)
        {
            return WriteBit(regName, true);
        }

        public virtual ExecuteResult<bool> ResetBit(string regName)
        {
            return WriteBit(regName, false);
        }

        /// <summary>
        /// SetBit, tried up to retryCount times, interval ms apart, until it succeeds.
        /// </summary>
        public Task<ExecuteResult<bool>> SetBitWithRetry(string regName, int retryCount = 3, int interval = 100)
        {
            return Task.Run(() => Retry(() => SetBit(regName), retryCount, interval));
        }

        /// <summary>
        /// ResetBit, tried up to retryCount times, interval ms apart, until it succeeds.
        /// </summary>
        public Task<ExecuteResult<bool>> ResetBitWithRetry(string regName, int retryCount = 3, int interval = 100)
        {
            return Task.Run(() => Retry(() => ResetBit(regName), retryCount, interval));
        }

        private static ExecuteResult<bool> Retry(Func<ExecuteResult<bool>> write, int retryCount, int interval)
        {
            ExecuteResult<bool> result = null;
            for (int i = 0; i < Math.Max(retryCount, 1); i++)
            {
                try
                {
                    result = write();
                }
                catch (Exception ex)
                {
                    result = new ExecuteResult<bool>() { IsSucceed = false, ReturnValue = false, ErrorMessage = ex.Message };
                }
                if (result != null && result.IsSucceed && result.ReturnValue)
                {
                    return result;
                }
                Thread.Sleep(interval);
            }
            return result;
        }

        /// <summary>
        /// Writes values of any supported type (numbers, strings, lists) from regName on.
        /// </summary>
        public virtual ExecuteResult<bool> WriteObject(string regName, Encoding encoding, params object[] objs)
        {
            var regs = GetRegisters(regName);
            if (regs.Count == 0)
            {
                return new ExecuteResult<bool>() { IsSucceed = false, ErrorMessage = regName + " 寄存器地址格式不正确" };
            }
            var datas = GetWriteByte(regs.First().Value, encoding, objs);
            return WriteReg(regName, datas.ToArray());
        }

        /// <summary>
        /// Writes each register's text value.
        /// </summary>
        public virtual bool WriteMulReg(Dictionary<string, string> values, Encoding encoding = null)
        {
            bool result = true;
            foreach (var item in values)
            {
                var regs = GetRegisters(item.Key);
                if (regs.Count == 0)
                {
                    result = false;
                    continue;
                }
                var reg = regs.First().Value;
                var objs = GetWriteByte(reg, encoding, item.Value);
                result &= (bool)WriteObject(item.Key, encoding, objs.ToArray());
            }
            return result;
        }

        /// <summary>
        /// A text value turned into the typed value(s) the register's view writes.
        /// </summary>
        public virtual List<object> GetWriteByte(RegInfo reg, Encoding encoding, string writeStr)
        {
            return new List<object>() { writeStr };
        }

        /// <summary>
        /// Values turned into one int per register.
        /// </summary>
        public virtual List<int> GetWriteByte(RegInfo firstReg, Encoding encoding, object[] objs)
        {
            return objs.Select(Convert.ToInt32).ToList();
        }

        #endregion

        public virtual void Dispose()
        {
            IsBeginScan = false;
            IsDisposed = true;
            if (_comm != null)
            {
                _comm.ConnectStateChanged -= Comm_ConnectStateChanged;
            }
        }

        public override string ToString() => $"{TargetDevice} {DeviceID}";
    }

    /// <summary>
    /// 真实设备: a device that talks to hardware through its channel.
    /// </summary>
    public abstract class RealDevcie : BaseDevice
    {
        protected RealDevcie() : base()
        {
        }
    }

    /// <summary>
    /// 虚拟设备: a device whose values are set by the program (or by a non-register protocol).
    /// </summary>
    public abstract class VirtualDevice : BaseDevice
    {
        protected VirtualDevice() : base()
        {
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            if (!ListenReg.TryGetValue(regName, out var reg))
            {
                return new ExecuteResult<bool>() { IsSucceed = false, ReturnValue = false, ErrorMessage = regName + " 不存在" };
            }
            reg.Value = @params.FirstOrDefault();
            reg.LastUpdateTime = DateTime.Now;
            return true;
        }
    }
}
