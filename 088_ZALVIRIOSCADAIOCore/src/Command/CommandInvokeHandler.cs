/*
 * Pumps queued device commands from the owning IOController to its devices. When the session is
 * not single-threaded, a thread-pool timer runs the work; otherwise work happens only when
 * ExecuteDeviceCommand or ExecuteCommand is called directly. Each pass picks a synchronous or
 * asynchronous loop from the channel work mode. The synchronous path sends a command, then polls
 * its response flags until they are set or a timeout passes, and runs any chained follow-up
 * command. The shared _isRunning flag, set by Start and cleared by Stop, lets every loop exit.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Error;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore.Command
{
    public class CommandInvokeHandler
    {
        /// <summary>
        /// Created only by Start in multi-thread mode and set back to null by Stop, so a later
        /// Start can create a fresh timer.
        /// </summary>
        private Timer _executeCommandTimer;
        /// <summary>
        /// True while no callback is inside ExecuteDeviceCommand; it is tested and cleared under
        /// _callbackLock so that overlapping 10 ms ticks return at once instead of running a second
        /// pump in parallel.
        /// </summary>
        private bool _isTimerCallbackEnd;
        private readonly object _callbackLock = new object();
        private readonly IOController _owner;

        public CommandInvokeHandler(IOController ioController)
        {
            _owner = ioController;
        }

        /// <summary>
        /// Checked by every execution and wait loop in this class, so they stop soon after Stop
        /// clears it.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// Set each time a tick enters the execution path; the watchdog in ExecuteCommandCallback
        /// measures against it.
        /// </summary>
        DateTime lastCommandExcuteTime = DateTime.Now;

        public void Start()
        {
            _isRunning = true;
            lastCommandExcuteTime = DateTime.Now;
            // A repeated Start only re-arms the running flag and the watchdog clock; the existing
            // timer keeps running.
            if(_executeCommandTimer!=null)return;
            if (!_owner.Session.IsSingleThread)
            {
                _isTimerCallbackEnd = true;
                // Fires at once, then every 10 ms on a thread-pool thread.
                _executeCommandTimer = new Timer(ExecuteCommandCallback, null, 0, 10); 
            }
        }
        
        private void ExecuteCommandCallback(Object state)
        {
            // Watchdog: a tick that is skipped because another tick is still running does not
            // refresh lastCommandExcuteTime. So once one pass has run more than 60 seconds while
            // commands are still buffered, later ticks ask the first device in the owner's
            // collection to reset.
            if ((DateTime.Now - lastCommandExcuteTime).TotalSeconds > 60)
            {
                if (_owner?.ReadCommandBuffer.Count > 0 || _owner?.ReadCommandBuffer.Count > 0)
                {
                    var device = _owner.Devices.Values.First();
                    Logger.Warn($@"{device.Name} 命令执行超过60秒,设备将被重启");
                    device.OnNeedReset();
                }
                
            }
            // Only the tick that finds the flag true goes on; the others leave before touching the
            // timestamp.
            lock (_callbackLock)
            {
                if(!_isTimerCallbackEnd)return;
                _isTimerCallbackEnd = false;
            }
            lastCommandExcuteTime = DateTime.Now;
            try
            {
                ExecuteDeviceCommand();
            }
            catch (Exception ex)
            {
                // Exceptions raised after Stop are dropped without logging, because they usually
                // come from interrupted waits.
                if (_isRunning == false) return;
                Logger.ErrorException(ex);
            }
            finally
            {
                // Reopens the gate even after an exception, so the next tick can run.
                _isTimerCallbackEnd = true;
            }
        }

        public void Stop()
        {
            try
            {
                // Cleared before the timer is disposed, so a callback still in flight sees the
                // flag and leaves its loop.
                _isRunning = false;
                if (_executeCommandTimer != null)
                {
                    _executeCommandTimer.Dispose();
                    _executeCommandTimer = null;
                }
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException))
                    Logger.Debug(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 执行设备命令
        /// </summary>
        internal void ExecuteDeviceCommand()
        {
            if (_owner?.Session == null) return;
            // Work modes other than Sync and Asyn run nothing.
            switch (_owner.Session.GetWorkMode())
            {
                case ChannelMode.Sync:
                    SyncExecuteCommand();
                    break;
                case ChannelMode.Asyn:
                    AsynExecuteCommand();
                    break;
            }
        }

        /// <summary>
        /// 同步执行命令
        /// </summary>
        private void SyncExecuteCommand()
        {
            DateTime startDateTime = DateTime.Now;
            // Capped at about one second per pass so the callback returns and frees the gate; an
            // idle queue is polled every 15 ms.
            while (CanExecuteCommand() && (DateTime.Now - startDateTime).TotalSeconds <= 1)
            {
                var deviceCmds = _owner.GetInvokeCommand();

                if (deviceCmds == null || deviceCmds.Length == 0)
                {
                    //IO管理器没有需要处理的命令
                    Thread.Sleep(15);
                    continue;
                }
                
                var invokeResult = SyncExecuteCommand(deviceCmds);
                // A null result or a failure marks every command in the batch as answered but
                // failed; SetCmdStatus also raises each command's RepeatCount.
                if (invokeResult == null || invokeResult.IsSuccess == false)
                {
                    foreach (var deviceCommand in deviceCmds)
                    {
                        //命令执行失败，并且响应为false
                        deviceCommand.SetCmdStatus(isSucceed: false, isResponsed: true);
                        var device = _owner.Devices.FirstOrDefault(t => t.Key == deviceCommand.DeviceId);
                        var realDevice = device.Value as RealDevice;
                        // Tag write status becomes Bad only for write commands whose result is
                        // present and false, not for a null result.
                        if (realDevice != null && invokeResult?.IsSuccess == false &&
                            deviceCommand.CommandType == CommandType.Write)
                        {
                            realDevice.UpdateTagWriteStatus(deviceCommand.IoPackage.IoAddresses, WriteValueStatus.Bad);
                        }
                    }
                }

            }
        }


        /// <summary>
        /// 异步执行命令
        /// </summary>
        private void AsynExecuteCommand()
        {
            // Has no time cap; it runs until CanExecuteCommand returns false.
            while (CanExecuteCommand())
            {
                var deviceCmds = _owner.GetInvokeCommand();
                if (deviceCmds == null)
                {
                   // 无命令要执行
                    Thread.Sleep(15);
                    continue;
                }
                if (_isRunning == false) return;

                // A batch of one is sent without waiting for a reply. Larger batches, and an empty
                // array (which returns a default success result), go through the sequential
                // waiting path.
                InvokeResult invokeResult = deviceCmds.Length == 1 ? AsynExecuteCommand(deviceCmds) : SyncExecuteCommand(deviceCmds);
                if (invokeResult == null || invokeResult.IsSuccess == false)
                {
                    foreach (var item in deviceCmds)
                    {
                        item.SetCmdStatus(false, true);
                    }
                }
            }
        }

        /// <summary>
        /// 同步请求
        /// </summary>
       private InvokeResult SyncExecuteCommand(DeviceCommand[] deviceCmds)
        {
            var result = new InvokeResult();
            // Works as a queue. A successful command that has a NextCommandInfo, and has responded
            // and succeeded, makes a follow-up command with the same IoPackage and CommandId. That
            // command goes to the front, so a chain such as A→A2 then B runs in the order A, A2,
            // B.
            var reqQueue = deviceCmds.ToList();
            while (reqQueue.Count > 0)
            {
                var curCmd = reqQueue[0];
                if (_isRunning==false)
     
                {
                    Trace.WriteLine("isrunning is false");
                    result.IsSuccess = false;
                    break;
                }
                reqQueue.RemoveAt(0);
                // A failure does not stop the loop; the remaining commands still run, and the
                // returned result is that of the last command run.
                result = SyncExecuteCommand(curCmd);
                if (result != null && result.IsSuccess)
                {
                    if (curCmd.CommandInfo.NextCommandInfo != null && curCmd.IsRespond && curCmd.IsSucceed)
                    {
                        var device = _owner.Devices[curCmd.DeviceId] as RealDevice;
                        if (device != null)
                        {
                            var addCmd = device.CreateDeviceCommand(curCmd.IoPackage, curCmd.CommandInfo.NextCommandInfo, curCmd.CommandId);
                            reqQueue.Insert(0, addCmd);
                        }
                    }
                    else if (_owner.Session.ChannelConfig.CommandInterval > 0)
                    {
                        // The configured pause between commands applies only when no chained
                        // command follows.
                        Thread.Sleep(_owner.Session.ChannelConfig.CommandInterval);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 同步请求返回响应
        /// </summary>
        /// <param name="deviceCmd"></param>
        /// <returns></returns>
        private InvokeResult SyncExecuteCommand(DeviceCommand deviceCmd)
        {
            // Clears the receive buffer before sending so that bytes left over from an earlier
            // exchange are not taken as this command's reply.
            _owner.ReceiveBuffer?.Clear();
            DateTime startDateTime = DateTime.Now;
            var invokeResult = DeviceExecute(deviceCmd, deviceCmd.CommandType);
            if (invokeResult.IsSuccess)
            {
                DeviceCommand command = deviceCmd;
                // Polls every 15 ms until the response side sets IsRespond or clears IsValid, the
                // handler stops, the device drops to Standby, or the wait passes twice the device
                // Timeout in milliseconds. For example, Timeout 1000 gives up after 2000 ms.
                while (command.IsValid && !command.IsRespond)
                {
                    if (_owner.Session.IsSingleThread)
                    {
                        // In single-thread mode no other thread reads replies, so the wait loop
                        // drives the response handler itself.
                        _owner.ResponseHandler?.CheckReadbuffer();
                    }
                    if (_isRunning == false || _owner.Devices[deviceCmd.DeviceId].DeviceStatus == DeviceStatus.Standby)
                    {
                        invokeResult.IsSuccess = false;
                        break;
                    }
                    if (DateTime.Now.Subtract(startDateTime).TotalMilliseconds > _owner.Devices[deviceCmd.DeviceId].Timeout * 2)
                    {
                        invokeResult.IsSuccess = false;
                        Logger.Error($"{_owner.Devices[deviceCmd.DeviceId].FullName} 命令执行超时{_owner.Devices[deviceCmd.DeviceId].Timeout}");
                        break;
                    }
                    invokeResult.IsSuccess = command.IsSucceed;
                    Thread.Sleep(15);
                }
            }
            else
            {
                // When sending fails, the owner checks the write retry count.
                _owner.CheckWriteCommandRetryCount(deviceCmd, _owner.Devices[deviceCmd.DeviceId]);
            }
            return invokeResult;
        }

        /// <summary>
        /// 同步请求返回响应
        /// </summary>
        /// <param name="deviceCmd"></param>
        /// <returns></returns>
        public bool ExecuteCommand(DeviceCommand deviceCmd)
        {
            // Same send-and-wait as the private single-command overload. Unlike that overload, a
            // failed send does not trigger the retry-count check here, and chained commands run by
            // recursion.
            _owner.ReceiveBuffer?.Clear();
            DateTime startDateTime = DateTime.Now;
            var invokeResult = DeviceExecute(deviceCmd, deviceCmd.CommandType);
            if (invokeResult.IsSuccess)
            {
                DeviceCommand command = deviceCmd;
                while (command.IsValid && !command.IsRespond)
                {
                    if (_owner.Session.IsSingleThread)
                    {
                        _owner.ResponseHandler?.CheckReadbuffer();
                    }
                    if (_isRunning == false || _owner.Devices[deviceCmd.DeviceId].DeviceStatus == DeviceStatus.Standby)
                    {
                        invokeResult.IsSuccess = false;
                        break;
                    }
                    if (DateTime.Now.Subtract(startDateTime).TotalMilliseconds > _owner.Devices[deviceCmd.DeviceId].Timeout * 2)
                    {
                        invokeResult.IsSuccess = false;
                        Logger.Error($"{_owner.Devices[deviceCmd.DeviceId].FullName} 命令执行超时{_owner.Devices[deviceCmd.DeviceId].Timeout}");
                        break;
                    }
                    invokeResult.IsSuccess = command.IsSucceed;
                    Thread.Sleep(15);
                }
            }
            if (invokeResult.IsSuccess)
            {
                if (deviceCmd.CommandInfo.NextCommandInfo != null && deviceCmd.IsRespond && deviceCmd.IsSucceed)
                {
                    var device = _owner.Devices[deviceCmd.DeviceId] as RealDevice;
                    if (device != null)
                    {
                        var addCmd = device.CreateDeviceCommand(deviceCmd.IoPackage, deviceCmd.CommandInfo.NextCommandInfo, deviceCmd.CommandId);
                        // The chained command's outcome replaces this one's, so the whole chain
                        // reports success only if its last link succeeds.
                        invokeResult.IsSuccess = ExecuteCommand(addCmd);
                    }
                }
                else if (_owner.Session.ChannelConfig.CommandInterval > 0)
                {
                    Thread.Sleep(_owner.Session.ChannelConfig.CommandInterval);
                }
            }
            return invokeResult.IsSuccess;
        }



        /// <summary>
        /// 异步请求
        /// </summary>
        /// <returns></returns>
        private InvokeResult AsynExecuteCommand(DeviceCommand[] deviceCmds)
        {
            var invokeResult = new InvokeResult();
            foreach (var deviceCmd in deviceCmds)
            {
                // Stops at the first null or failed result and returns it; the remaining commands
                // are not sent.
                if (_isRunning == false)
                {
                    invokeResult.IsSuccess = false;
                    break;
                }

                invokeResult = AsynExecuteCommand(deviceCmd, deviceCmd.CommandType);

                if ((invokeResult == null) || (invokeResult.IsSuccess == false))
                {
                    break;
                }
            }
            return invokeResult;
        }

        /// <summary>
        /// 异步请求
        /// </summary>
        private InvokeResult AsynExecuteCommand(DeviceCommand deviceCmd, CommandType cmdType)
        {
            InvokeResult invokeResult = DeviceExecute(deviceCmd, cmdType);
            // Waits the device's DelayTime after every send, whether or not the send succeeded, so
            // commands are paced without waiting for replies.
            Thread.Sleep(_owner.Devices[deviceCmd.DeviceId].DelayTime);
            return invokeResult;
        }

        /// <summary>
        /// 设备请求
        /// </summary>
        private InvokeResult DeviceExecute(DeviceCommand deviceCmd, CommandType cmdType)
        {
            BaseDevice device = _owner.Devices[deviceCmd.DeviceId];
            var invokeResult = device.InvokeDeviceCommand(deviceCmd, cmdType);
            // Read commands stamp LastScanTime after the call, whatever the result.
            if (cmdType == CommandType.Read)
                device.LastScanTime = DateTime.Now;
            return invokeResult;
        }

        /// <summary>
        /// 是否可命令执行
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteCommand()
        {
            if (_isRunning == false)
                return false;

            // A controller in error may still run commands while Stopping or in Maintain, unless
            // its channel has failed. One that is not in error is held back only when Locked.
            if (_owner.IsError())
            {
                if (_owner.Status == ControllerStatus.Stopped)
                    return false;
                if (_owner.Status == ControllerStatus.Stopping || _owner.Status == ControllerStatus.Maintain)
                {
                    if (_owner.Session.Status == ChannelStatus.Failure) return false;
                }
            }
            else
            {
                if (_owner.Status == ControllerStatus.Locked)
                    return false;
            }
            // All state checks passed, so the answer depends only on whether the owner has queued
            // commands.
            return _owner.HasDeviceCommand();
        }

    }
}
