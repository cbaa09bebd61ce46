/*
 * Drives communication for a group of devices that share one channel. Init creates the command
 * buffers and subscribes to device events. Start launches a worker thread that opens the session,
 * or reuses an already open or shared one. It then starts the command and response handlers and
 * the owned devices, and loops in WorkThreadHandler, which retries devices in CommErrorDevices.
 * Queued writes and reads are taken by GetInvokeCommand, and finished commands come back through
 * RemoveInvokeCmd, which requeues or fails writes. Session and device failures feed
 * CommErrorDevices and the parent's automatic switching, and raise Failed, Disabled, StartFailed
 * or NeedReset.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Monitor;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore;

using RJCP.IO.Ports;
using Newtonsoft.Json;

public class IOController : BaseObject, IController
{
    /// <summary>
    /// Keyed by device Identity. It can hold devices currently assigned to another controller,
    /// which is why most members filter on IOController == this.
    /// </summary>
    private Dictionary<long, BaseDevice> _devices;
    private Channel.Channel _session;

    /// <summary>
    /// Loop flag for WorkThreadHandler. SessionOpenSuccessHandler sets it and StopThread clears it.
    /// </summary>
    private bool _isThreadRunning;
    /// <summary>
    /// The current worker. A loop running on any other thread sees a mismatched ManagedThreadId and
    /// exits.
    /// </summary>
    private Thread _workThread;

    /// <summary>
    /// Keeps consecutive failed session opens from logging the same warning again; a successful
    /// open resets it.
    /// </summary>
    private bool _isLog;

    /// <summary>
    /// Set to the command last taken by GetInvokeCmd.
    /// </summary>
    private DeviceCommand _currentExcuteCommand;

    /// <summary>
    /// Tag ids with a write pending; all access locks on its SyncRoot.
    /// </summary>
    private List<long> _writeIdList;

    private ControllerStatus _status;

    /// <summary>
    /// Devices in communication error, keyed by Identity. The worker loop periodically restarts
    /// them, and IsError and IsAllDevicesUnavailable count them.
    /// </summary>
    private ConcurrentDictionary<long, BaseDevice> _commErrorDevices;


    #region Property

    public bool IsChannelMonitor { get; set; } = true;

    [JsonIgnore]
    internal CommandInvokeHandler CommandInvokeHandler { get; private set; }

    /// <summary>
    /// Created in Init only when the first device is a RealDevice; otherwise it stays null.
    /// </summary>
    public ConcurrentList<byte> ReceiveBuffer { get; set; }


    internal ConcurrentList<DeviceCommand> ReadCommandBuffer { get; set; }

    internal ConcurrentList<DeviceCommand> WriteCommandBuffer { get; set; }

    /// <summary>
    /// Like ReceiveBuffer, this exists only for RealDevice controllers, hence the null-conditional
    /// access on it elsewhere.
    /// </summary>
    internal ConcurrentList<DeviceCommand> InvokeCommandBuffer { get; set; }

    public event EventHandler<IOControllerErrorInfo> Failed;

    public event EventHandler StartFailed;

    public event EventHandler Disabled;

    public event EventHandler NeedReset;

    private void OnFailed(IOControllerErrorInfo args)
    {
        // Failures seen while Starting, Stopping or Ready are not raised to subscribers.
        if (Status != ControllerStatus.Running)
        {
            return;
        }

        Failed?.Invoke(this, args);
    }

    private void OnStartFailed()
    {
        // Status falls back to Ready before subscribers run, so a handler that retries Start is
        // not blocked by the Starting check.
        Status = ControllerStatus.Ready;
        Logger.Trace($"{FirstDeviceName} IOController:{Identity},{FullName} Event StartFailed");
        StartFailed?.Invoke(this, EventArgs.Empty);
    }

    private void OnDisabled()
    {
        Logger.Trace($"IOController:{Identity},{FullName} Event Disabled");
        Disabled?.Invoke(this, EventArgs.Empty);
    }

    internal void OnNeedReset()
    {
        Logger.Trace($"IOController:{Identity},{FullName} Event NeedReset");
        NeedReset?.Invoke(this, EventArgs.Empty);
    }

    [JsonIgnore]
    internal ConcurrentDictionary<long, BaseDevice> CommErrorDevices =>
        _commErrorDevices ??= new ConcurrentDictionary<long, BaseDevice>();

    [JsonIgnore]
    public IChannelMonitor ChannelMonitor { get; set; }

    [JsonIgnore]
    internal ResponseHandler ResponseHandler { get; private set; }

    public bool IsResetStop { get; set; }

    [Obsolete]
    public bool CanStart { get; set; }

    public bool IsRunning { get; private set; }

    public string FirstDeviceName { get; private set; }

    public ControllerStatus Status
    {
        get => _status;
        set
        {
            // Only stores the value; no event is raised on change.
            if (_status != value)
            {
                _status = value;
            }
        }
    }

    private List<long> WriteTagIds => _writeIdList ??= new List<long>();

    #endregion

    #region Public Method

    public Channel.Channel Session
    {
        get => _session;
        set
        {
            // Null and the same instance are ignored. The old session's handlers are detached so
            // its events no longer reach this controller.
            if (_session != value && value != null)
            {
                if (_session != null)
                {
                    _session.Failed -= SessionOnFailed;
                    _session.DataArrived -= SessionOnDataArrived;
                }

                _session = value;
                _session.Failed += SessionOnFailed;
                _session.DataArrived += SessionOnDataArrived;

                foreach (var device in Devices)
                {
                    device.Value.CurrentChannelName = Session?.Name;
                }
            }
        }
    }

    public bool HoldDevices()
    {
        return Devices.Any(kv =>
            kv.Value.IOController == this && kv.Value.Enable && kv.Value.DeviceStatus != DeviceStatus.Disabled);
    }

    /// <summary>
    /// Start uses this to decide whether there is anything to start; devices in Standby do not
    /// count.
    /// </summary>
    public bool HoldDevicesNotStandby()
    {
        return Devices.Any(kv =>
            kv.Value.IOController == this && kv.Value.Enable && kv.Value.DeviceStatus != DeviceStatus.Disabled &&
            kv.Value.DeviceStatus != DeviceStatus.Standby);
    }

    /// <summary>
    /// Unlike the two checks above, this ignores which controller a device is assigned to.
    /// </summary>
    public bool HasDevices()
    {
        return Devices.Any(kv => kv.Value.Enable && kv.Value.DeviceStatus != DeviceStatus.Disabled);
    }

    #endregion

    #region Session-TCP

    private void SessionOnDataArrived(object sender, EventArgs eventArgs)
    {
        // A channel can be shared, and only its current owner consumes the incoming bytes.
        if (Session.Owner != this)
        {
            return;
        }

        if (Session.Available > 0)
        {
            var data = Session.Read();
            ReceiveBuffer.AddRange(data);
        }
    }

    private void SessionOnFailed(object sender, EventArgs eventArgs)
    {
        if (Session.Owner != this)
        {
            return;
        }

        foreach (var device in Devices.Values)
        {
            if (device.Enable && device.IOController == this)
            {
                // Each enabled device of this controller gets the channel error, and the parent's
                // switch manager may move it elsewhere before Failed is raised.
                device.ChannelErrorHandler();
                (Parent as DAQManager)?.RDDCManager.AutoSwitch(device, SwitchReason.CommError);
            }
        }

        OnFailed(new IOControllerErrorInfo()
        {
            SourceType = SourceType.Channel, RelatedObject = sender, IOController = this,
            SwitchReason = SwitchReason.CommError
        });
    }

    /// <summary>
    /// The listening session accepted a peer. Real devices take the peer's data, and a controller
    /// still waiting on its listener (IOControllerRunning leaves the devices stopped) now starts
    /// them as on an opened session.
    /// </summary>
    internal void SessionAccepted(Channel.Channel client)
    {
        // A null ReceiveBuffer means Init found no RealDevice, so an accepted peer is not wired
        // up.
        if (ReceiveBuffer == null)
        {
            return;
        }

        client.DataArrived += SessionOnDataArrived;
        // IOControllerRunning skips the start when a TCP server has no socket yet, which leaves
        // Status at Starting; the accept completes the start here.
        if (IsRunning && Status == ControllerStatus.Starting)
        {
            // Replacing _workThread lets the new thread pass the thread-id check in
            // WorkThreadHandler.
            _workThread = new Thread(SessionOpenSuccessHandler);
            _workThread.Start();
        }
    }

    #endregion

    #region IController

    public Dictionary<long, BaseDevice> Devices
    {
        get => _devices ??= new Dictionary<long, BaseDevice>();
        set => _devices = value;
    }

    public ITagUpdater TagUpdater { get; set; }

    public void ChannelMonitorData(DataOrientation dataOrientation, byte[] data)
    {
        if (IsChannelMonitor)
        {
            ChannelMonitor?.DataMonitor(this, dataOrientation, data);
        }
    }

    /// <summary>
    /// Preconditions are that Devices is not empty (First throws otherwise) and that Session is
    /// set. The first device's ControlType and runtime type decide the handlers for the whole
    /// controller. It always returns true.
    /// </summary>
    public bool Init()
    {
        ReadCommandBuffer = new ConcurrentList<DeviceCommand>();
        WriteCommandBuffer = new ConcurrentList<DeviceCommand>();
        var firstDevice = Devices.Values.First();
        FirstDeviceName = firstDevice.Name;
        Logger.Trace($"{FirstDeviceName}----IOController:{Identity}");
        if (firstDevice.ControlType == ControlStrategy.PollOnly ||
            firstDevice.ControlType == ControlStrategy.PollAndPush)
        {
            // For other strategies CommandInvokeHandler stays null, and every later call on it is
            // skipped through ?.
            CommandInvokeHandler = new CommandInvokeHandler(this);
        }

        Session.Init();
        if (firstDevice is RealDevice)
        {
            InvokeCommandBuffer = new ConcurrentList<DeviceCommand>();
            ReceiveBuffer = new ConcurrentList<byte>();
            ResponseHandler = new ResponseHandler(this);
        }

        // Every device in the dictionary is subscribed, not only owned ones; each handler filters
        // by IOController itself.
        foreach (var device in Devices)
        {
            device.Value.Failed += DeviceFailed;
            device.Value.Succeeded += DeviceSucceeded;
            device.Value.Disabled += DeviceDisabled;
            device.Value.NeedReset += DeviceNeedReset;
            device.Value.StartFailed += DeviceStartFailed;
            device.Value.CurrentChannelName = Session?.Name;
        }

        return true;
    }

    private void DeviceNeedReset(object sender, EventArgs e)
    {
        if (sender is BaseDevice device && device.IOController == this)
        {
            // Reset requests are forwarded only while Running or Starting. Status becomes
            // ResetDevice before NeedReset is raised.
            if (Status != ControllerStatus.Running && Status != ControllerStatus.Starting)
            {
                return;
            }

            Status = ControllerStatus.ResetDevice;
            OnNeedReset();
        }
    }

    private void DeviceStartFailed(object sender, EventArgs e)
    {
        if (sender is not BaseDevice device || device.IOController != this)
        {
            return;
        }

        // If the switch manager takes the device over, it is not queued for a retry here.
        var autoSwitch = (Parent as DAQManager).RDDCManager.AutoSwitch(device, SwitchReason.DeviceError);
        if (autoSwitch)
        {
            return;
        }

        // A second device with the same Identity but another FullName is logged and left out of
        // the retry set.
        if (CommErrorDevices.TryGetValue(device.Identity, out var dev))
        {
            if (dev.FullName != device.FullName)
            {
                Logger.Error($"设备ID {device.Identity} 存在多个设备{device.FullName}和{dev.FullName}");
                return;
            }
        }
        else
        {
            CommErrorDevices.TryAdd(device.Identity, device);
        }
    }

    /// <summary>
    /// This is true when no device of this controller is usable. Because All over an empty
    /// dictionary is true, an empty Devices also counts as all unavailable.
    /// </summary>
    private bool IsAllDevicesUnavailable()
    {
        return Devices.All(d => d.Value.DeviceStatus == DeviceStatus.Disabled ||
                                d.Value.DeviceStatus == DeviceStatus.Resetting ||
                                CommErrorDevices.ContainsKey(d.Value.Identity) ||
                                d.Value.Enable == false ||
                                d.Value.IOController != this ||
                                d.Value.IsLowSpeedScanning
        );
    }

    private void DeviceDisabled(object sender, EventArgs e)
    {
        if (sender is BaseDevice device && device.IOController == this)
        {
            // Pending commands for the device are dropped, and it leaves the retry set, since a
            // disabled device is not retried.
            CleanBuffer(device.Identity);
            CommErrorDevices.TryRemove(device.Identity, out _);
            if (IsAllDevicesUnavailable())
            {
                OnDisabled();
            }
        }
    }

    private void CleanBuffer(long deviceId)
    {
        if (InvokeCommandBuffer != null)
        {
            // In-flight invoke commands are not removed but marked invalid.
            // CheckWriteCommandRetryCount then cancels their write tags instead of retrying them.
            foreach (var m in InvokeCommandBuffer.FindAll(m => m.DeviceId == deviceId))
            {
                m.IsValid = false;
            }
        }

        ReadCommandBuffer?.RemoveAll(m => m.DeviceId == deviceId);
        WriteCommandBuffer?.RemoveAll(m => m.DeviceId == deviceId);
    }

    private void DeviceSucceeded(object sender, EventArgs e)
    {
        if (sender is not BaseDevice device || device.IOController != this)
        {
            return;
        }

        // A success restores normal scanning speed and takes the device out of the retry set.
        device.IsLowSpeedScanning = false;
        CommErrorDevices.TryRemove(device.Identity, out _);
        device.DeviceStatus = DeviceStatus.Scanning;
    }

    private void DeviceFailed(object sender, EventArgs eventArgs)
    {
        // Device failures are handled only while Running.
        if (Status != ControllerStatus.Running || sender is not BaseDevice device || device.IOController != this)
        {
            return;
        }

        if ((Parent as DAQManager).RDDCManager.AutoSwitch(device, SwitchReason.DeviceError))
        {
            return;
        }

        // The flag is set before the check below, so the failing device itself counts as
        // unavailable. For example, with two owned devices where A is already low-speed, a failure
        // of B makes all unavailable and raises Failed.
        device.IsLowSpeedScanning = true;

        if (IsAllDevicesUnavailable())
        {
            foreach (var d in Devices.Values)
            {
                if (d.IOController == this)
                {
                    d.DeviceErrorHandler();
                }
            }

            OnFailed(new IOControllerErrorInfo()
            {
                SourceType = SourceType.Device, RelatedObject = device, IOController = this,
                SwitchReason = SwitchReason.CommError
            });
        }
        else
        {
            // Some device is still usable, so only this one is handed to the worker's periodic
            // retry.
            CommErrorDevices.TryAdd(device.Identity, device);
            device.DeviceErrorHandler();
        }
    }

    public bool Start()
    {
        // With no owned, enabled, non-standby device, the call succeeds without starting anything.
        if (!HoldDevicesNotStandby())
        {
            Logger.Trace("The controller " + FullName + " HoldDevicesNotStandby is false, start method return true");
            return true;
        }

        if (Status == ControllerStatus.Starting)
        {
            Logger.Trace("The controller " + FullName + " Status is Starting, start method return true");
            return true;
        }

        // A start requested during Stopping is treated as a start failure.
        if (Status == ControllerStatus.Stopping)
        {
            Logger.Trace("The controller " + FullName + " start method return false");
            StartError();
            return false;
        }

        Logger.Trace($"{FirstDeviceName}----IOController:{Identity} begin start");

        // Queued reads are dropped and pending writes are failed, so a restart begins with empty
        // queues.
        ReadCommandBuffer.Clear();
        // IsRunning is set before StopThread. That way the Starting check inside StopThread's wait
        // applies to this start, not to an older one.
        IsRunning = true;
        StopThread();
        CommErrorDevices.Clear();
        //清除寄存器写缓冲
        CheckWriteBufferTimeout();

        if (_workThread != null && _workThread.IsAlive)
        {
            Logger.Trace($"IOController: {Identity} _workThread stop failed");
        }

        _workThread = new Thread(IOControllerRunning);
        _workThread.Start();

        return true;
    }

    private void CheckWriteBufferTimeout()
    {
        // Takes every queued write at once. Each is failed, which cancels its tags and marks them
        // Bad.
        var reads = WriteCommandBuffer.GetAndRemoveRange(0, WriteCommandBuffer.Count);

        if (reads == null)
        {
            return;
        }

        try
        {
            for (var i = 0; i < reads.Length; i++)
            {
                var read = reads[i];
                var dev = Devices[read.DeviceId];
                FailWrite(read, dev);
                Logger.Error($"寄存器 {read.IoPackage.IoAddresses.FirstOrDefault()?.RegNo},写失败,位置 9");
            }
        }
        catch
        {
            // ignored
        }
    }

    private void StopThread()
    {
        // The old loop exits at its next check of the flag. The wait polls every 15 ms for up to
        // 30 s and ends early once a new start has set Status to Starting.
        _isThreadRunning = false;
        CommErrorDevices.Clear();
        if (_workThread != null)
        {
            var now = DateTime.Now;
            while (_workThread.IsAlive && Status != ControllerStatus.Starting && (DateTime.Now - now).TotalSeconds < 30)
            {
                Thread.Sleep(15);
            }

            if (_workThread.IsAlive)
            {
                Logger.Trace($"IOController： {Identity} stop Thread {_workThread.ManagedThreadId} timeout 30S");
            }

            // The reference is dropped even if the thread is still alive. Any remaining loop then
            // fails the thread-id check and returns.
            _workThread = null;
        }
    }

    private void WorkThreadHandler()
    {
        var sessionInitTick = 0;
        while (_isThreadRunning)
        {
            try
            {
                if (IsRunning == false)
                {
                    break;
                }

                if (_workThread == null || Thread.CurrentThread.ManagedThreadId != _workThread.ManagedThreadId)
                {
                    Logger.Trace($"IOController {Identity} Thread Id Error, current thread id is {_workThread?.ManagedThreadId}, stop old thread {Thread.CurrentThread.ManagedThreadId}");
                    return;
                }

                // Counts 15 ms iterations, so error devices are retried roughly every 1.5 s plus
                // loop work.
                sessionInitTick++;

                // try scan again
                if (CommErrorDevices != null && CommErrorDevices.Count > 0 && sessionInitTick > 100)
                {
                    sessionInitTick = 0;
                    var tDevs = CommErrorDevices.Values.ToList();
                    // The set is emptied before the restarts, so devices that fail again are added
                    // back by the device event handlers.
                    CommErrorDevices.Clear();

                    foreach (var t in tDevs)
                    {
                        if (!IsRunning)
                        {
                            break;
                        }

                        // Devices removed since the failure, put in Standby, or moved to another
                        // controller are skipped.
                        if (Devices.ContainsKey(t.Identity) && t.DeviceStatus != DeviceStatus.Standby &&
                            t.IOController == this)
                        {
                            try
                            {
                                t.Stop();
                            }
                            catch
                            {
                            }

                            t.Start();
                        }
                    }
                }

                // For a single-thread session, this loop itself drives command execution.
                if (Session.IsSingleThread && _isThreadRunning)
                {
                    CommandInvokeHandler?.ExecuteDeviceCommand();
                }
            }
            catch (Exception e)
            {
                if (e is ThreadAbortException)
                {
                    return;
                }

                Logger.ErrorException(e);
            }

            Thread.Sleep(15);
        }


        // After the loop ends, it re-enters only if the controller should still run and this is
        // still the current worker.
        if (IsRunning && _isThreadRunning && _workThread != null &&
            Thread.CurrentThread.ManagedThreadId == _workThread.ManagedThreadId)
        {
            WorkThreadHandler();
        }
    }

    /// <summary>
    /// 运行设备采集周期
    /// </summary>
    private void IOControllerRunning()
    {
        try
        {
            Status = ControllerStatus.Starting;
            var result = new InvokeResult();
            // A session that is already running, or owned by another controller, is not opened
            // again; the devices are started on it directly.
            if (Session.IsRunning == false && Session.Owner == this)
            {
                result = Session.Open();

                if (result.IsSuccess)
                {
                    _isLog = false;
                    var netChannel = Session as NetChannel;
                    // Anything that is not a TCP server still waiting for its peer starts now. A
                    // waiting server is finished later by SessionAccepted.
                    if (netChannel is not { NetHandler: TcpServerHandler { Socket: null } }) //Tcp
                    {
                        SessionOpenSuccessHandler();
                    }
                }
                else
                {
                    if (_isLog == false)
                    {
                        _isLog = true;
                        Logger.Warn($"{result.ErrorCode} {result.Message}");
                    }

                    SessionOpenFailedHandler();
                }
            }
            else
            {
                SessionOpenSuccessHandler();
            }
        }
        catch (Exception e)
        {
            if (e is not ThreadAbortException)
            {
                Logger.Error(e.Message + e.StackTrace);
            }
        }

        Logger.Trace($"IOController: {Identity}  Thread {Thread.CurrentThread.ManagedThreadId} is Stopped");
    }

    private void StartError()
    {
        var parent = this.Parent as DAQManager;
        // Nothing happens unless a running DAQManager is the parent.
        if (parent == null || parent.IsRunning == false)
        {
            Logger.Trace($"{"IOController"} {"StartError"} {nameof(_isThreadRunning)}={_isThreadRunning}");
            return;
        }

        // 启动过程中收到通道故障的反馈，在这里处理
        SwitchByCommError();
    }

    private void SessionOpenFailedHandler()
    {
        SwitchByCommError();
    }

    private void SwitchByCommError()
    {
        // The controller returns to Ready and each enabled owned device gets the channel error and
        // a switch request. OnStartFailed then raises StartFailed.
        IsRunning = false;
        Status = ControllerStatus.Ready;
        foreach (var device in Devices.Values.ToArray())
        {
            if (device.Enable == false || device.IOController != this)
            {
                continue;
            }

            device.ChannelErrorHandler();
            (Parent as DAQManager)?.RDDCManager.AutoSwitch(device, SwitchReason.CommError);
        }

        OnStartFailed();
    }

    private void SessionOpenSuccessHandler()
    {
        // The handlers start before the devices so their first commands have consumers. This call
        // then blocks the thread in WorkThreadHandler for the rest of the run.
        CommandInvokeHandler?.Start();
        ResponseHandler?.Start();

        foreach (var device in Devices.Values.ToArray())
        {
            if (device.Enable && device.IOController == this && device.DeviceStatus != DeviceStatus.Standby)
            {
                device.Start();
            }
        }

        Status = ControllerStatus.Running;
        _isThreadRunning = true;
        WorkThreadHandler();
    }


    public bool Stop()
    {
        // The worker is stopped before the devices and the session. Stop always returns true.
        try
        {
            StopThread();
        }
        catch (Exception e)
        {
            Logger.Debug(e.Message + e.StackTrace);
        }

        StopController();
        return true;
    }

    private void StopController()
    {
        IsRunning = false;
        Status = ControllerStatus.Stopping;
        try
        {
            // Every device in the dictionary is stopped, whatever its controller.
            foreach (var device in Devices)
            {
                device.Value.Stop();
            }

            Logger.Info(Devices.FirstOrDefault().Value.FullName + " is stoped");
            var now = DateTime.Now;
            // Waits up to about 2 s for in-flight invoke commands to drain before the handlers
            // stop and the session closes.
            while ((InvokeCommandBuffer?.Count > 0))
            {
                Thread.Sleep(15);
                if ((DateTime.Now - now).TotalSeconds > 2)
                {
                    Logger.Info("InvokeCommandBuffer is not empty,but timeout");
                    break;
                }
            }

            Logger.Info("CommandInvokeHandler is stoping");
            CommandInvokeHandler?.Stop();
            ResponseHandler?.Stop();
            _session?.Close();
        }
        catch (Exception e)
        {
            Logger.Debug(e.Message + e.StackTrace);
        }
        finally
        {
            // Ready is restored even when stopping throws, so a later Start is not refused as
            // Stopping.
            Status = ControllerStatus.Ready;
        }
    }

    public bool Exit()
    {
        Dispose();
        return true;
    }

    public override void Dispose()
    {
        if (_session != null)
        {
            _session.Failed -= SessionOnFailed;
            _session.DataArrived -= SessionOnDataArrived;
            // Ownership is released only if this controller held it, so a shared channel stays
            // with its other owner.
            if (_session.Owner == this)
            {
                _session.Owner = null;
            }

            _session = null;
        }

        foreach (var device in Devices)
        {
            if (device.Value.IOController == this)
            {
                device.Value.Exit();
            }

            device.Value.Failed -= DeviceFailed;
            device.Value.Succeeded -= DeviceSucceeded;
            device.Value.Disabled -= DeviceDisabled;
            device.Value.NeedReset -= DeviceNeedReset;
            device.Value.StartFailed -= DeviceStartFailed;
            // Devices are exited and detached only if this controller owns them, but all are
            // unsubscribed.
            if (device.Value.IOController == this)
            {
                device.Value.IOController = null;
            }
        }

        Devices.Clear();

        base.Dispose();
    }

    #endregion

    #region Buffer

    internal InvokeResult Send(byte[] buffer)
    {
        return Session.Write(buffer);
    }

    internal bool AddReadCommand(params DeviceCommand[] deviceCmds)
    {
        var cmdDict = new Dictionary<CommandInfo, List<DeviceCommand>>();
        for (var i = 0; i < ReadCommandBuffer.Count; i++)
        {
            try
            {
                var readCmd = ReadCommandBuffer.GetAt(i);
                if (readCmd == null)
                {
                    continue;
                }

                if (cmdDict.ContainsKey(readCmd.CommandInfo))
                {
                    cmdDict[readCmd.CommandInfo].Add(readCmd);
                }
                else
                {
                    cmdDict.Add(readCmd.CommandInfo, new List<DeviceCommand>() { readCmd });
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
        }

        foreach (var deviceCmd in deviceCmds)
        {
            if (!cmdDict.ContainsKey(deviceCmd.CommandInfo) || cmdDict[deviceCmd.CommandInfo].Count < 1)
            {
                ReadCommandBuffer.Add(deviceCmd);
            }
        }

        return true;
    }


    internal bool AddWriteCommand(params DeviceCommand[] deviceCmds)
    {
        // Writes are queued in order, without deduplication.
        WriteCommandBuffer.AddRange(deviceCmds);
        return true;
    }

    #region Write

    internal DeviceCommand[] GetDeviceWriteCommands(long deviceId)
    {
        var writeCmds = WriteCommandBuffer.FindAll(item => item.DeviceId == deviceId)?.ToArray();
        WriteCommandBuffer.RemoveAll(item => item.DeviceId == deviceId);
        return writeCmds;
    }

    private int GetDeviceDisabledCount()
    {
        return Devices.Values.Count(device => device.Enable == false || device.IOController != this);
    }

    internal bool IsError()
    {
        int deviceDisabledCount = GetDeviceDisabledCount();
        // True when every enabled owned device is in error, or the session reports Failure. For
        // example, with 5 devices of which 2 are disabled or elsewhere, 3 error devices give true;
        // with no active devices and an empty set, 0 == 0 also gives true.
        return CommErrorDevices.Count == Devices.Count - deviceDisabledCount ||
               Session.Status == ChannelStatus.Failure;
    }

    #endregion

    #region InvokeCmdBuffer

    internal void AddInvokeCmd(DeviceCommand deviceCommand)
    {
        InvokeCommandBuffer?.Add(deviceCommand);
    }

    internal void RemoveInvokeCmd(DeviceCommand deviceCommand)
    {
        try
        {
            InvokeCommandBuffer?.Remove(deviceCommand);
            // Exceptions, such as an unknown DeviceId, are swallowed after removal.
            CheckWriteCommandRetryCount(deviceCommand, Devices[deviceCommand.DeviceId]);
        }
        catch
        {
            // ignored
        }
    }

    public void CheckWriteCommandRetryCount(DeviceCommand deviceCommand, BaseDevice device)
    {
        // Only writes on enabled devices are tracked here.
        if (deviceCommand.CommandType != CommandType.Write || !device.Enable)
        {
            return;
        }

        // Writes that succeeded or were invalidated by CleanBuffer just release their tags.
        if (deviceCommand.IsSucceed || deviceCommand.IsValid == false)
        {
            foreach (var address in deviceCommand.IoPackage.IoAddresses)
            {
                RemoveWriteTag(address.TagId);
            }

            return;
        }

        // With CommandRetryCount 3, a write with RepeatCount 0, 1 or 2 is requeued at the front,
        // so it is taken before other writes; at 3 it fails.
        if (deviceCommand.RepeatCount < device.FaultConfig.CommandRetryCount)
        {
            deviceCommand.IsSucceed = false;
            deviceCommand.IsRespond = false;
            WriteCommandBuffer.Insert(0, deviceCommand);
        }
        else
        {
            FailWrite(deviceCommand, device);
        }
    }

    /// <summary>
    /// A write that failed for good: its tags are cancelled and marked Bad.
    /// </summary>
    private void FailWrite(DeviceCommand deviceCommand, BaseDevice device)
    {
        foreach (var address in deviceCommand.IoPackage.IoAddresses)
        {
            //如果失败，取消写标签
            RemoveWriteTag(address.TagId);
        }

        // RemoveWriteTag has just reported Cancelled; this then sets Bad, so Bad is the final
        // status.
        device.UpdateTagWriteStatus(deviceCommand.IoPackage.IoAddresses, WriteValueStatus.Bad);
    }

    internal DeviceCommand GetInvokeCmd()
    {
        if (InvokeCommandBuffer.Count <= 0 || IsRunning == false)
        {
            return null;
        }

        // Takes the oldest invoke command. Null is returned when the buffer is empty or the
        // controller is stopping.
        var invokeCmd = InvokeCommandBuffer.GetAndRemoveAt(0);
        _currentExcuteCommand = invokeCmd;
        // A command with no expected response counts as done as soon as it is taken, and null is
        // returned so the caller waits on nothing.
        if (invokeCmd is { CommandInfo.ResponseInfos: null })
        {
            //需要执行，不需响应的命令（为立即等待响应的命令）
            invokeCmd.IsSucceed = true;
            invokeCmd.IsRespond = true;
            invokeCmd = null;
        }

        return invokeCmd;
    }

    private bool IsTimeUp(long deviceId)
    {
        var flag = true;
        var time = Devices[deviceId].LastScanTime;
        // RetryInterval is in seconds. For example, 5 gives 5000 ms, and a device last scanned 3 s
        // ago is not yet due.
        if ((DateTime.Now - time).TotalMilliseconds < Devices[deviceId].FaultConfig.RetryInterval * 1000f)
        {
            flag = false;
        }

        return flag;
    }

    /// <summary>
    /// Takes from the front the commands that are eligible and share the first taken CommandId.
    /// Commands of low-speed devices that are not due are left in place and skipped. For example,
    /// [A id7, B id7 not due, C id7, D id9] yields A and C, with B and D left. Null is returned if
    /// the controller stops mid-scan.
    /// </summary>
    private IList<DeviceCommand> GetInvokeCmdGroup(ConcurrentList<DeviceCommand> cmdBuffer)
    {
        var i = 0;
        var list = new List<DeviceCommand>();
        for (; i < cmdBuffer.Count; i++)
        {
            if (IsRunning == false)
            {
                return null;
            }

            var cmd = cmdBuffer.GetAt(i);
            var device = Devices[cmd.DeviceId];
            if (!device.IsLowSpeedScanning || cmd.CommandType == CommandType.Write ||
                IsTimeUp(device.Identity))
            {
                if (list.Count > 0 && cmd.CommandId != list[0].CommandId)
                {
                    break;
                }

                list.Add(cmd);
                // Removing shifts later items down, so i-- keeps the next item from being skipped.
                cmdBuffer.RemoveAt(i);
                i--;
            }
        }

        return list;
    }

    internal DeviceCommand[] GetInvokeCommand()
    {
        if (IsRunning == false)
        {
            return null;
        }

        // Writes come first in the batch; the reads may carry a different CommandId than the
        // writes.
        var writeCmdGroup = GetInvokeCmdGroup(WriteCommandBuffer);
        var readCmdGroup = GetInvokeCmdGroup(ReadCommandBuffer);

        writeCmdGroup.AddRange(readCmdGroup);

        return writeCmdGroup.ToArray();
    }

    public bool HasDeviceCommand()
    {
        return InvokeCommandBuffer?.Count > 0 ||
               ReadCommandBuffer.Count > 0 ||
               WriteCommandBuffer.Count > 0;
    }

    public bool WriteDeviceValue(BaseDevice device, params KeyValuePair<long, object>[] writeValues)
    {
        if (!IsRunning)
        {
            return false;
        }

        // Other strategies cannot take writes, so the tags are cancelled at once.
        if (device.ControlType != ControlStrategy.PollOnly && device.ControlType != ControlStrategy.PollAndPush)
        {
            foreach (var valuePair in writeValues)
            {
                RemoveWriteTag(valuePair.Key);
            }

            return false;
        }

        return device.Write(writeValues);
    }

    internal void RemoveWriteTag(long tagId)
    {
        lock (((ICollection)WriteTagIds).SyncRoot)
        {
            if (WriteTagIds.Contains(tagId))
            {
                WriteTagIds.Remove(tagId);
            }
            // Cancelled is reported even if the tag was not cached.
            TagUpdater.UpdateTagWriteStatus(tagId, WriteValueStatus.Cancelled);
        }
    }

    internal void CacheWriteTag(long tagId)
    {
        lock (((ICollection)WriteTagIds).SyncRoot)
        {
            // Writing is reported only on the first cache, so repeated writes to a pending tag are
            // silent.
            if (WriteTagIds.Contains(tagId) == false)
            {
                WriteTagIds.Add(tagId);
                TagUpdater.UpdateTagWriteStatus(tagId, WriteValueStatus.Writing);
            }
        }
    }

    internal void ClearWriteTag()
    {
        lock (((ICollection)WriteTagIds).SyncRoot)
        {
            WriteTagIds.Clear();
        }
    }

    internal bool IsContainsWriteTag(long tagId)
    {
        lock (((ICollection)WriteTagIds).SyncRoot)
        {
            return WriteTagIds.Contains(tagId);
        }
    }

    internal void ClearDeviceCommands(long deviceId)
    {
        CommErrorDevices.TryRemove(deviceId, out _);
        // Unlike CleanBuffer, this also removes invoke commands instead of just marking them
        // invalid.
        ReadCommandBuffer?.RemoveAll(d => d.DeviceId == deviceId);
        WriteCommandBuffer?.RemoveAll(d => d.DeviceId == deviceId);
        InvokeCommandBuffer?.RemoveAll(d => d.DeviceId == deviceId);
    }

    #endregion

    #endregion
}
