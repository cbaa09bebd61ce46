/*
 * Provides the shared request/response machinery for communication channels. Derived classes
 * append incoming bytes to ReceiveBuffer and call OnDataReceived, which signals SocketWait,
 * updates the counters and either raises DataReceived once per framed response or drains the whole
 * buffer. Synchronous callers use the ReadBytes overloads: they take _communicationLock,
 * optionally call the abstract SendBytes, then pull bytes one at a time or through
 * ResponseInfo.CheckResponseInfo until an end flag matches or the wait runs out. Failed reads
 * raise NoResponseCnt, and past 10 misses while State is Good, Restart cycles the abstract Pause
 * and Resume. A self-rearming timer polls RouteOK to keep State current.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace SCADA.Comm
{
    /// <summary>
    /// Carries a snapshot of ReceiveBuffer, taken by OnBeginDataReceive just before newly arrived
    /// bytes are appended.
    /// </summary>
    public class BeginDataReceiveEventArg : EventArgs
    {
        /// <summary>
        /// 即将接受的数据
        /// </summary>
        public List<byte> BufferData { get; set; }
    }

    /// <summary>
    /// 通讯基类
    /// </summary>
    public abstract class BaseComm : BaseNotifyPropertyChanged, IComm
    {
        /// <summary>
        /// Shared between the receive path, which appends, and the readers, which remove from index
        /// 0. Readers take whole frames off the front, so leftover bytes stay put for the next
        /// frame.
        /// </summary>
        public ConcurrentList<byte> ReceiveBuffer { get; protected set; } = new ConcurrentList<byte>();

        private long _SendCount = 0;

        /// <summary>
        /// Running total of bytes sent. Like the other counters, its setter raises PropertyChanged
        /// only when the value really changes.
        /// </summary>
        public long SendCount
        {
            get => _SendCount;
            protected set
            {
                if (value != _SendCount)
                {
                    _SendCount = value;
                    OnPropertyChanged(nameof(SendCount));
                }
            }
        }

        private long _ReceiveCount;

        /// <summary>
        /// Total bytes received; OnDataReceived adds each arrival's length.
        /// </summary>
        public long ReceiveCount
        {
            get => _ReceiveCount;
            protected set
            {
                if (value != _ReceiveCount)
                {
                    _ReceiveCount = value;
                    OnPropertyChanged(nameof(ReceiveCount));
                }
            }
        }

        private long _SendPackagesCount = 0;

        /// <summary>
        /// Number of successful send calls, counted by the derived SendBytes.
        /// </summary>
        public long SendPackagesCount
        {
            get => _SendPackagesCount;
            protected set
            {
                if (value != _SendPackagesCount)
                {
                    _SendPackagesCount = value;
                    OnPropertyChanged(nameof(SendPackagesCount));
                }
            }
        }

        private long _ReceivePackagesCount;

        /// <summary>
        /// Number of arrivals handled by OnDataReceived, one per call whatever its size.
        /// </summary>
        public long ReceivePackagesCount
        {
            get => _ReceivePackagesCount;
            protected set
            {
                if (value != _ReceivePackagesCount)
                {
                    _ReceivePackagesCount = value;
                    OnPropertyChanged(nameof(ReceivePackagesCount));
                }
            }
        }

        /// <summary>
        /// Exposed through MinInterval; changing it rebuilds CommInfo via OnCommInfoChanged.
        /// </summary>
        private int _minInterval = 0;

        /// <summary>
        /// Milliseconds that reads wait for the next byte or frame. It is also the age after which
        /// OnBeginDataReceive treats buffered bytes as stale. The default is 500.
        /// </summary>
        private int _respondTimeOut = 500;

        #region CommId

        /// <summary>
        /// 通讯ID 用于区分通讯来至于不通讯对象
        /// </summary>
        public string CommId { get; set; }

        #endregion

        #region CommInfo

        /// <summary>
        /// 通讯信息 通讯方式：
        /// IP：PORT: xxxxx
        /// IP：RemotePort:nnn,localPort:mmm
        /// ComName: Baud, CheckBit, DataBits, StopBits
        /// </summary>
        public string CommInfo { get; protected set; }

        #endregion

        /// <summary>
        /// Marked obsolete with error set to true, so any reference to EFs fails to compile;
        /// ResponseInfos takes its place.
        /// </summary>
        [Obsolete("已经被 List<ResponseInfo> ResponseInfos { get; set; } 取代", true)]
        public List<CommEndFlag> EFs { get; set; }

        /// <summary>
        /// Set by the receive path after bytes arrive. OnBeginDataReceive compares it with
        /// RespondTimeOut to decide whether the leftover buffer is stale.
        /// </summary>
        internal DateTime LastDataReceivedTime { get; set; }

        /// <summary>
        /// When true, a socket channel that obtains no socket reports Connected anyway and stops
        /// retrying.
        /// </summary>
        public bool Simulated { get; set; } = false;

        /// <summary>
        /// When non-empty, OnDataReceived splits incoming data into frames with these descriptors
        /// instead of handing over the whole buffer.
        /// </summary>
        public List<ResponseInfo> ResponseInfos { get; set; }

        public int MinInterval
        {
            get => _minInterval;
            set
            {
                _minInterval = value;
                OnPropertyChanged(nameof(MinInterval));
                OnCommInfoChanged();
            }
        }

        public int RespondTimeOut
        {
            get => _respondTimeOut;
            set
            {
                _respondTimeOut = value;
                OnPropertyChanged(nameof(RespondTimeOut));
                OnCommInfoChanged();
            }
        }

        /// <summary>
        /// Hook for derived classes to rebuild CommInfo; it is called whenever timing or address
        /// properties change.
        /// </summary>
        internal virtual void OnCommInfoChanged()
        {
        }

        #region 事件

        /// <summary>
        /// Raised from OnDataReceived on the receiving thread, either once per matched frame or
        /// once with everything buffered.
        /// </summary>
        public event EventHandler<DataReceivedEventArg> DataReceived;

        public event EventHandler<BeginDataReceiveEventArg> BeginDataReceive;

        /// <summary>
        /// Raised by OnConnected with null event args.
        /// </summary>
        public event EventHandler Connected;

        public virtual void OnBeginConnect()
        {
        }

        public virtual void OnConnected()
        {
            Connected?.Invoke(this, null);
        }

        public virtual void OnUnConnected()
        {
        }

        #endregion


        #region 属性

        public int ReconnectTime { get; set; } = 10000;



        /// <summary>
        /// Set by Pause and cleared by Resume in derived classes. While it is true, the reconnect
        /// loops stop.
        /// </summary>
        protected bool IsPaused { get; set; }

        #endregion



        #region 方法

        /// <summary>
        /// Stops both timers and detaches the interval handler. Setting IsDisposed first also ends
        /// the loops in ReceiveBytes, CheckCommSate, Restart and the derived connect code.
        /// </summary>
        public virtual void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                _communicationInterval.Enabled = false;
                _communicationInterval.Elapsed -= CommunicationInterval_Elapsed;
                CurrentResponseInfo?.Dispose();
                tm_CheckRoute.Enabled = false;
                tm_CheckRoute.Dispose();
                Debug.WriteLine($"{CommInfo} is disposed ,IsDisposed state :{IsDisposed}");
            }
        }

        /// <summary>
        /// Maps FailCode values to descriptions. It is filled by InitErrorDic overrides during
        /// construction.
        /// </summary>
        internal Dictionary<int, string> _ErrorDic = new Dictionary<int, string>();

        internal virtual void InitErrorDic()
        {
        }

        /// <summary>
        /// Manual-reset event. OnDataReceived sets it when bytes arrive. SendBytes resets it, and
        /// so does ReceiveByte when it takes the last byte, so a waiting ReceiveByte blocks until
        /// data exists.
        /// </summary>
        protected ManualResetEvent SocketWait { get; set; } = new ManualResetEvent(false);

        /// <summary>
        /// Returns the oldest buffered byte, or null if nothing arrives in time. When the buffer is
        /// empty it first waits up to RespondTimeOut on SocketWait. Resetting the event when
        /// exactly one byte remains makes the next call on an empty buffer block instead of
        /// returning immediately.
        /// </summary>
        public virtual byte? ReceiveByte()
        {
            if (ReceiveBuffer.Count <= 0)
            {
                //如果接收字节个数为零就等待
                SocketWait.WaitOne(RespondTimeOut);
            }

            if (ReceiveBuffer.Count > 0)
            {
                if (ReceiveBuffer.Count == 1)
                    SocketWait.Reset();
                return ReceiveBuffer.GetAndRemoveAt(0);
            }

            return null;
        }

        public virtual int BytesToRead() => ReceiveBuffer.Count;

        #endregion

        #region 成员变量

        /// <summary>
        /// Starts ten minutes in the past, so the first reconnect attempt logs at once; TryConnect
        /// then logs at most once a minute.
        /// </summary>
        protected DateTime LastPrintConnectLogTime { get; set; } = DateTime.UtcNow.AddMinutes(-10);

        /// <summary>
        /// One-shot 10 ms timer (AutoReset off) that sets _communicationLock once when it fires.
        /// </summary>
        internal System.Timers.Timer _communicationInterval = new System.Timers.Timer(10);

        /// <summary>
        /// Serializes the ReadBytes calls. It starts signaled, and each ReadBytes waits on it and
        /// sets it again when done, so only one send/receive exchange runs at a time.
        /// </summary>
        internal AutoResetEvent _communicationLock = new AutoResetEvent(true);

        #endregion

        #region 构造函数

        /// <summary>
        /// InitErrorDic is virtual, so a derived override runs here, before the derived constructor
        /// body. The route check runs once on a background task after 10 ms, then on tm_CheckRoute.
        /// That timer is one-shot and its handler re-enables it, so checks never overlap. An
        /// exception from a check is swallowed and followed by a 2 s pause.
        /// </summary>
        protected BaseComm()
        {
            InitTimer();
            InitErrorDic();
            tm_CheckRoute = new System.Timers.Timer(3000) {AutoReset = false, Enabled = true};
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(10);
                CheckCommSate();
            });
            tm_CheckRoute.Elapsed += (s, e) =>
            {
                if (!IsDisposed)
                {
                    try
                    {
                        CheckCommSate();
                    }
                    catch (Exception exception)
                    {
                        Thread.Sleep(2000);
                    }

                    if (!IsDisposed)
                        tm_CheckRoute.Enabled = true;
                }
            };
        }


        internal System.Timers.Timer tm_CheckRoute = null;

        /// <summary>
        /// Sets State from RouteOK. On a good route it then sleeps about 2 s (20 × 100 ms, cut
        /// short by disposal). With the 3 s timer, a good route is therefore rechecked roughly
        /// every 5 s and a broken one every 3 s.
        /// </summary>
        private void CheckCommSate()
        {
            var state = RouteOK() ? CommWayState.Good : CommWayState.Break;
            if (state == CommWayState.Good)
            {
                if (State != state)
                {
                    State = state;
                }

                int oo = 0;
                while (!IsDisposed && oo < 20)
                {
                    Thread.Sleep(100);
                    oo++;
                }
            }
            else
            {
                State = state;
            }
        }

        private void CommunicationInterval_Elapsed(object sender, ElapsedEventArgs e)
        {
            _communicationLock.Set();
        }

        #endregion

        #region 初始化

        internal void InitTimer()
        {
            _communicationInterval.AutoReset = false;
            _communicationInterval.Enabled = true;
            _communicationInterval.Elapsed += CommunicationInterval_Elapsed;
        }

        #endregion

        #region 访问

        /// <summary>
        /// Looks up another channel's FailCode in this instance's _ErrorDic; a zero or negative
        /// code yields null.
        /// </summary>
        internal string GetErrorDes(IComm iCommuication) =>
            iCommuication.FailCode > 0 ? _ErrorDic[iCommuication.FailCode] : null;

        #endregion

        #region 接收数据

        /// <summary>
        /// Accumulates bytes until one of these happens: EF.CheckEndFlag accepts the message, the
        /// channel is disposed, FailCode becomes nonzero, or RespondTimeOut passes since the last
        /// byte with the buffer empty. The timeout counts idle time, so each byte restarts it. For
        /// example, with 500 ms, a reply trickling in at one byte every 400 ms keeps being read. On
        /// no match the partial bytes are still returned and NoResponseCnt goes up, which can
        /// trigger Restart.
        /// </summary>
        internal List<byte> ReceiveBytes(CommEndFlag EF)
        {
            List<byte> messagebody = new List<byte>();
            bool isSuccess = false;
            DateTime lastReceiveTime = DateTime.UtcNow;
            while (!IsDisposed && (FailCode == 0) && (BytesToRead() > 0 ||
                                                      ((DateTime.UtcNow - lastReceiveTime).TotalMilliseconds <
                                                       RespondTimeOut)))
            {
                byte? value = ReceiveByte();
                if (value != null)
                {
                    messagebody.Add(value.Value);
                    if (EF.CheckEndFlag(messagebody))
                    {
                        isSuccess = true;
                        break;
                    }

                    lastReceiveTime = DateTime.UtcNow;
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            if (!isSuccess)
            {
                NoResponseCnt++;
            }
            else
            {
                NoResponseCnt = 0;
            }
            return messagebody;
        }

        /// <summary>
        /// Same idle-timeout loop as the single-flag version, but it stops as soon as any flag
        /// matches and leaves NoResponseCnt untouched. With no sleep of its own, the loop is paced
        /// by the wait inside ReceiveByte.
        /// </summary>
        internal List<byte> ReceiveBytes(List<CommEndFlag> efs)
        {
            List<byte> messagebody = new List<byte>();
            byte? value = null;
            int currentTimer = Environment.TickCount;
            while (!IsDisposed && (FailCode == 0) && ((BytesToRead() > 0) ||
                                                      (Environment.TickCount - currentTimer < RespondTimeOut)))
            {
                value = ReceiveByte();
                if (value != null)
                {
                    messagebody.Add(value.Value);
                    if (efs.Exists(t => t.CheckEndFlag(messagebody)))
                    {
                        break;
                    }

                    currentTimer = Environment.TickCount;
                }
            }

            return messagebody;
        }

        /// <summary>
        /// Integer view of _commFailCode. Any nonzero value ends the byte-level ReceiveBytes loops.
        /// </summary>
        public int FailCode => (int) _commFailCode;

        /// <summary>
        /// Route health, set by CheckCommSate and the derived connect logic. NoResponseCnt triggers
        /// Restart only while it is Good.
        /// </summary>
        public CommWayState State { get; internal set; }

        private ConnectStates _ConnectState = ConnectStates.UnKonwn;

        public virtual ConnectStates ConnectState
        {
            get => _ConnectState;
            set
            {
                if (value != _ConnectState)
                {
                    ConnectStates oldState = value;
                    _ConnectState = value;
                    OnPropertyChanged(nameof(ConnectState));
                    OnConnectStateChanged(_ConnectState, oldState);
                }
            }
        }

        public event EventHandler<ConnectStateChangedEventArgs> ConnectStateChanged;

        /// <summary>
        /// Overridable hook that raises ConnectStateChanged with the new state and an optional
        /// reason.
        /// </summary>
        protected virtual void OnConnectStateChanged(ConnectStates state, ConnectStates oldState,string reason="")
        {
            ConnectStateChanged?.Invoke(this, new ConnectStateChangedEventArgs() { ConnectState = state,Reason = reason});
        }

        public bool IsDisposed { get; set; }


        /// <summary>
        /// Gives the shared ReceiveBuffer to the descriptor and asks CheckResponseInfo, passing
        /// RespondTimeOut, whether a full frame is there and how long it is. Only that many bytes
        /// are removed from the front, leaving any surplus for the next read. It returns null when
        /// disposed or on a miss, and updates NoResponseCnt on both success and miss.
        /// </summary>
        internal List<byte> ReceiveBytes(ResponseInfo responseInfo)
        {
            if (IsDisposed)
            {
                return null;
            }

            responseInfo.ReceiveBuffer = ReceiveBuffer;
            CurrentResponseInfo = responseInfo;
            if (responseInfo.CheckResponseInfo(RespondTimeOut, out int enoughLength))
            {
                NoResponseCnt = 0;
                return ReceiveBuffer.GetAndRemoveRange(0, enoughLength).ToList();
            }
            else
            {
                NoResponseCnt++;
            }

            return null;
        }

        /// <summary>
        /// The descriptor most recently used for matching; Dispose disposes it.
        /// </summary>
        private ResponseInfo CurrentResponseInfo;

        /// <summary>
        /// Tries each descriptor in order and returns the first frame any of them accepts. Each
        /// attempt is passed the full RespondTimeOut, not a share of it. Unlike the
        /// single-descriptor version, a miss leaves NoResponseCnt unchanged.
        /// </summary>
        public List<byte> ReceiveBytes(IEnumerable<ResponseInfo> responseInfos)
        {
            foreach (ResponseInfo responseInfo in responseInfos)
            {
                responseInfo.ReceiveBuffer = ReceiveBuffer;
                CurrentResponseInfo = responseInfo;
                if (responseInfo.CheckResponseInfo(RespondTimeOut, out int enoughLength))
                {
                    NoResponseCnt = 0;
                    return ReceiveBuffer.GetAndRemoveRange(0, enoughLength).ToList();
                }

                if (IsDisposed)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Backing value for FailCode. A value above zero is looked up in _ErrorDic by GetErrorDes.
        /// </summary>
        public CommErrors _commFailCode;

        /// <summary>
        /// Checks ContainsKey first, so a code with no registered text yields null.
        /// </summary>
        public string GetErrorDes()
        {
            if ((int) _commFailCode > 0)
            {
                if (_ErrorDic.ContainsKey((int) _commFailCode))
                {
                    return _ErrorDic[(int) _commFailCode];
                }
            }

            return null;
        }

        #endregion

        #region 数据通讯相关函数

        /// <summary>
        /// Sends, then reads up to the end flag while holding _communicationLock. If SendBytes
        /// fails nothing is read and an empty list comes back; an exception yields null. The
        /// finally block releases the lock on every path.
        /// </summary>
        [Obsolete("已经被 ReceiveBytes(ResponseInfo responseInfo) 取代")]
        public virtual List<byte> ReadBytes(List<byte> bytesToSend, CommEndFlag ef)
        {
            if (IsDisposed)
            {
                return null;
            }

            try
            {
                _communicationLock.WaitOne();
                List<byte> result = new List<byte>();
                if (SendBytes(bytesToSend))
                {
                    result = ReceiveBytes(ef);
                }

                return result;
            }
            catch (Exception e)
            {
                e.Print();
                return null;
            }
            finally
            {
                _communicationLock.Set();
            }
        }

        private int _NoReponseCnt;

        /// <summary>
        /// Counts consecutive failed reads. On the eleventh miss while State is Good, Restart runs
        /// on the caller's thread and the count resets to zero. From ReadBytes this happens while
        /// the caller still holds _communicationLock, and the base Restart blocks for about 3 s.
        /// When State is not Good the count keeps climbing without a restart.
        /// </summary>
        protected int NoResponseCnt
        {
            get => _NoReponseCnt;
            set
            {
                _NoReponseCnt = value;
                if (_NoReponseCnt > 10)
                {
                    if (State == CommWayState.Good)
                    {
                        Restart();
                        _NoReponseCnt = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the path to the device is usable; CheckCommSate turns the answer into
        /// State.
        /// </summary>
        public abstract bool RouteOK();

        /// <summary>
        /// Ignores the result of SendBytes, so a failed send still waits for a response. The lock
        /// is released explicitly on both the normal and the exception path.
        /// </summary>
        public virtual List<byte> ReadBytes(List<byte> bytesToSend, ResponseInfo responseInfo)
        {
            if (IsDisposed)
            {
                return null;
            }

            try
            {
                _communicationLock.WaitOne();
                SendBytes(bytesToSend);

                List<byte> result = ReceiveBytes(responseInfo);
                _communicationLock.Set();

                return result;
            }
            catch (Exception e)
            {
                _communicationLock.Set();
                return null;
            }
        }

        #region 不主动发送数据的读取方式

        /// <summary>
        /// Listen-only read for data that arrives without a request: it waits for a frame without
        /// sending. Exceptions are swallowed and give null.
        /// </summary>
        public virtual List<byte> ReadBytes(CommEndFlag ef)
        {
            try
            {
                _communicationLock.WaitOne();
                List<byte> result = ReceiveBytes(ef);
                return result;
            }
            catch (Exception e)
            {
            }
            finally
            {
                _communicationLock.Set();
            }

            return null;
        }

        /// <summary>
        /// Listen-only counterpart of the ResponseInfo read. It returns null on disposal, a miss or
        /// an exception.
        /// </summary>
        public virtual List<byte> ReadBytes(ResponseInfo responseInfo)
        {
            if (IsDisposed)
            {
                return null;
            }

            try
            {
                _communicationLock.WaitOne();
                List<byte> result = ReceiveBytes(responseInfo);

                return result;
            }
            catch (Exception e)
            {
            }
            finally
            {
                _communicationLock.Set();
            }

            return null;
        }

        #endregion

        #region 根据应答返回信息读取

        /// <summary>
        /// Sends, then stops at the first of several end flags. The read step does not update
        /// NoResponseCnt.
        /// </summary>
        public List<byte> ReadBytes(List<byte> bytesToSend, List<CommEndFlag> efs)
        {
            if (IsDisposed)
            {
                return null;
            }

            try
            {
                _communicationLock.WaitOne();
                SendBytes(bytesToSend);
                List<byte> result = ReceiveBytes(efs);
                _communicationLock.Set();
                return result;
            }
            catch (Exception e)
            {
                _communicationLock.Set();
                return null;
            }
        }

        /// <summary>
        /// Sends once, then tries each ResponseInfo in order through ReceiveBytes(IEnumerable).
        /// </summary>
        public List<byte> ReadBytes(List<byte> bytesToSend, List<ResponseInfo> responseInfos)
        {
            if (IsDisposed)
            {
                return null;
            }

            try
            {
                _communicationLock.WaitOne();
                SendBytes(bytesToSend);
                List<byte> result = ReceiveBytes(responseInfos);
                _communicationLock.Set();
                return result;
            }
            catch (Exception e)
            {
                _communicationLock.Set();
                return null;
            }
        }

        #endregion

        #region 不主动发送数据的读取方式

        /// <summary>
        /// Listen-only read that stops at the first matching end flag; exceptions give null.
        /// </summary>
        public List<byte> ReadBytes(List<CommEndFlag> efs)
        {
            if (IsDisposed)
            {
                return null;
            }

            try
            {
                _communicationLock.WaitOne();
                List<byte> result = ReceiveBytes(efs);
                return result;
            }
            catch (Exception e)
            {
            }
            finally
            {
                _communicationLock.Set();
            }

            return null;
        }

        /// <summary>
        /// Listen-only read over several descriptors, taking the first frame any of them accepts.
        /// </summary>
        public List<byte> ReadBytes(List<ResponseInfo> responseInfos)
        {
            if (IsDisposed)
            {
                return null;
            }

            try
            {
                _communicationLock.WaitOne();
                List<byte> result = ReceiveBytes(responseInfos);
                return result;
            }
            catch (Exception e)
            {
            }
            finally
            {
                _communicationLock.Set();
            }

            return null;
        }

        #endregion

        #region 发送字节

        /// <summary>
        /// Implementations report whether all bytes went out. The ReadBytes overloads call it while
        /// holding _communicationLock.
        /// </summary>
        public abstract bool SendBytes(IEnumerable<byte> bytes);

        #endregion

        #endregion

        #region 多线程解析报文

        /// <summary>
        /// 重启
        /// </summary>
        public virtual void Restart()
        {
            // Pauses, then waits about 3 s in 100 ms steps so that disposal can cut the wait
            // short, then resumes. If the channel is disposed during the wait, it returns without
            // resuming.
            if (!IsDisposed)
            {
                Pause();
                for (int oo = 0; oo < 30; oo++)
                {
                    Thread.Sleep(100);
                    if (IsDisposed) return;
                }

                Resume();
                Debug.WriteLine(CommInfo + " restart");
            }
        }

        /// <summary>
        /// Pause must stop traffic and Resume must restart it; Restart relies on this pair.
        /// </summary>
        public abstract void Pause();

        public abstract void Resume();


        /// <summary>
        /// Called before new bytes are appended. If more than RespondTimeOut has passed since the
        /// last arrival, whatever is still buffered is treated as an abandoned partial frame: it is
        /// logged in hex and discarded, so the new data starts a fresh frame. For example, with 500
        /// ms, 3 leftover bytes from 800 ms ago are dropped. Subscribers then get a snapshot of
        /// what remains.
        /// </summary>
        public virtual void OnBeginDataReceive()
        {
            List<byte> bufferData;
            lock (ReceiveBuffer)
            {
                if ((DateTime.UtcNow - LastDataReceivedTime).TotalMilliseconds > RespondTimeOut &&
                    ReceiveBuffer.Count > 0)
                {
                    var needDrop = ReceiveBuffer.GetAll();
                    (CommInfo + " 数据因为超时而丢弃,丢弃的数据是 " + needDrop.ByteToHexStr()).PrintDebugLine();
                    ReceiveBuffer.Clear();
                }
            }

            bufferData = ReceiveBuffer.GetAll();
            BeginDataReceive?.Invoke(this, new BeginDataReceiveEventArg() {BufferData = bufferData});
        }

        /// <summary>
        /// Wakes any waiting ReceiveByte first, then updates the counters. Without a DataReceived
        /// subscriber the bytes stay buffered for synchronous ReadBytes callers. With
        /// ResponseInfos, each descriptor is checked with a timeout argument of 1 and may emit
        /// several frames in a row, each removed from the front. Without them, the whole buffer is
        /// drained into one event.
        /// </summary>
        protected void OnDataReceived(DataArrived newDatas)
        {
            SocketWait.Set();
            ReceiveCount += newDatas.ArrivedDataCount;
            ReceivePackagesCount++;

            if (DataReceived != null)
            {
                if (ResponseInfos?.Count > 0)
                {
                    foreach (ResponseInfo responseInfo in ResponseInfos)
                    {
                        responseInfo.ReceiveBuffer = ReceiveBuffer;
                        CurrentResponseInfo = responseInfo;
                        while (responseInfo.CheckResponseInfo(1, out int enoughLength) == true)
                        {
                            var buff = ReceiveBuffer.GetAndRemoveRange(0, enoughLength).ToList();
                            DataReceived.Invoke(this,
                                new DataReceivedEventArg() {ReceivedData = buff, ResponseInfo = responseInfo});
                        }
                    }
                }
                else
                {
                    DataReceived.Invoke(this,
                        new DataReceivedEventArg()
                        {
                            ReceivedData = ReceiveBuffer.GetAndRemoveRange(0, ReceiveBuffer.Count).ToList(),
                            ResponseInfo = null,
                        });
                }
            }
        }

        #endregion
    }
}
