/*
 * Watches the controller's receive buffer and decides when its bytes form a complete response.
 * Start takes the control strategy of the first device and, outside single-thread mode, runs
 * CheckReadbuffer from a 20 ms timer. A running controller is checked by strategy; in any other
 * state only a pending invoked command is checked. Each check polls the buffer every 15 ms, up to
 * a timeout, against ResponseInfo framing rules. It then removes the matched bytes from the front
 * of the buffer and passes them to the device's response or push handler, or reports a timeout.
 * Stop clears _isRunning, which makes every wait give up.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.IOCore.Command
{
    /// <summary>
    /// 命令响应处理
    /// </summary>
    public class ResponseHandler
    {
        private readonly IOController _owner;
        /// <summary>
        /// Created only by Start in multi-thread mode; Stop disposes it and clears it.
        /// </summary>
        private Timer _responseCheckTimer = null;
        /// <summary>
        /// Cleared by Stop. Every wait loop and result path checks it, so a stop abandons work in
        /// progress.
        /// </summary>
        private bool _isRunning = false;
        /// <summary>
        /// Copied from the first device at Start and not refreshed afterwards, so picking up a
        /// changed strategy needs a Stop and a new Start.
        /// </summary>
        private ControlStrategy _commType;
        /// <summary>
        /// True when no callback is doing work. It is read and cleared under _callbackLock, so only
        /// one tick runs a check at a time.
        /// </summary>
        private bool _isTimerCallbackEnd = false;
        private readonly object _callbackLock = new object();
        private DeviceCommand _deviceCommand;

        public ResponseHandler(IOController ioController)
        {
            _owner = ioController;
        }

        public void Start()
        {
            // Repeated Start calls do nothing while running. First throws if the controller has no
            // devices.
            if (_responseCheckTimer != null || _isRunning) return;

            _isRunning = true;
            BaseDevice baseDev = _owner.Devices.Values.First();
            _commType = baseDev.ControlType;
            // In single-thread mode no timer is created, so CheckReadbuffer runs only when called
            // directly.
            if (!_owner.Session.IsSingleThread)
            {
                _isTimerCallbackEnd = true;
                // The callback runs every 20 ms on a pool thread. A tick that arrives during a
                // slow check returns at once, because the flag is cleared before work begins.
                _responseCheckTimer = new Timer(ExecuteCommandCallback, null, 0, 20);
            }
        }

        private void ExecuteCommandCallback(object state)
        {
            lock (_callbackLock)
            {
                if (!_isTimerCallbackEnd) return;
                _isTimerCallbackEnd = false;
            }

            try
            {
                CheckReadbuffer();
            }
            catch (Exception ex)
            {
                // Exceptions raised after Stop are not logged.
                if (!_isRunning) return;

                ZALVIRIO.SCADA.Common.Log.Logger.ErrorException(ex);
            }
            finally
            {
                // Reset in finally, so a failed check does not block later ticks.
                _isTimerCallbackEnd = true;
            }
        }

        internal void CheckReadbuffer()
        {
            // A running controller (IOController.Start sets Running) checks according to the device
            // strategy. In any other state, only a pending invoked command is checked as a poll response.
            if (_owner.Status == ControllerStatus.Running)
            {
                CheckScanning();
            }
            else
            {
                CheckNotScanning();
            }
        }

        public void Stop()
        {
            try
            {
                // Cleared before the timer is disposed, so a check already in progress leaves its
                // wait loops and skips its handlers.
                _isRunning = false;
                if (_responseCheckTimer != null)
                {
                    _responseCheckTimer.Dispose();
                    _responseCheckTimer = null;
                }
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException))
                {
                    ZALVIRIO.SCADA.Common.Log.Logger.Debug(ex.Message + ex.StackTrace);
                }
            }
        }

        private void CheckNotScanning()
        {
            // With no pending invoked command there is nothing to check.
            DeviceCommand deviceCommand = _owner.GetInvokeCmd();
            if (deviceCommand == null) return;

            CheckPollResponse(deviceCommand);
        }

        private void CheckScanning()
        {
            switch (_commType)
            {
                case ControlStrategy.Poll:
                    {
                        DeviceCommand deviceCommand = _owner.GetInvokeCmd();
                        if (deviceCommand == null)
                            return;

                        CheckPollResponse(deviceCommand);
                        break;
                    }
                case ControlStrategy.PollAndPush:
                    {
                        CheckPollAndPushResponse();
                        break;
                    }
                case ControlStrategy.EventPush:
                case ControlStrategy.CycleAndEventPush:
                    // Event push is checked only once bytes have arrived. Cycle push is checked on
                    // every tick and reports a timeout when nothing comes.
                    if (_owner.ReceiveBuffer.Count > 0)
                        CheckEventPushData();
                    break;
                case ControlStrategy.CyclePush:
                    CheckCyclePushData();
                    break;
                default:
                    break;
            }
        }

        private void CheckEventPushData()
        {
            RealDevice baseDevice = _owner.Devices.Values.FirstOrDefault() as RealDevice;
            if (baseDevice == null)
                return;

            byte[] data;
            // PushResponseInfos is passed where a ResponseInfo array is expected. A match hands
            // the framed bytes to PushDataInfoHandler. Otherwise the timeout handler is told
            // whether any unmatched bytes were taken from the buffer.
            var checkResult = CheckDeviceCmdResponse(baseDevice.PushResponseInfos, baseDevice.Timeout, out data);
            // A result found after Stop is dropped.
            if (!_isRunning) return;

            if (checkResult)
            {
                baseDevice.PushDataInfoHandler(data);
            }
            else
            {
                var dataLength = data != null && data.Length > 0;
                baseDevice.ChannelTimeoutHandler(null, CommandType.Read, dataLength);
            }
        }

        private void CheckPollAndPushResponse()
        {
            DeviceCommand deviceCommand = _owner.GetInvokeCmd();
            if (deviceCommand == null)
            {
                // With no command pending, any buffered bytes are treated as pushed data.
                if (_owner.ReceiveBuffer.Count > 0)
                {
                    if (!_isRunning) return;

                    CheckEventPushData();
                }
                return;
            }

            RealDevice baseDevice = _owner.Devices.Values.FirstOrDefault() as RealDevice;
            if (baseDevice == null)
                return;

            bool hasPushData = false;
            // The key-feature probe runs only when some push rule has key features. A hit routes
            // the buffer to push handling instead of the pending command's response check.
            if (baseDevice.PushResponseInfos != null && baseDevice.PushResponseInfos.Length > 0 && HasKeyFeature(baseDevice.PushResponseInfos))
            {
                bool isTimeout;
                hasPushData = CheckPushData(baseDevice.PushResponseInfos, baseDevice.Timeout, out isTimeout);
            }

            if (!_isRunning) return;

            //事件处理
            if (hasPushData)
            {
                CheckEventPushData();
            }
            else//轮询命令响应处理
            {
                CheckPollResponse(deviceCommand);
            }
        }

        private bool HasKeyFeature(PushResponseInfo[] pushResponseInfos)
        {
            foreach (PushResponseInfo pushResponseInfo in pushResponseInfos) 
            {
                if (pushResponseInfo.KeyFeatures != null && pushResponseInfo.KeyFeatures.Length > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks each key feature against the buffer as it is now, without waiting. The first
        /// feature whose offset exists and whose byte matches returns true. isTimeout is set only
        /// if the deadline passes while features are still being scanned; a timeout of 0 or less
        /// means 10000 ms.
        /// </summary>
        private bool CheckPushData(PushResponseInfo[] pushResponseInfos, int timeout, out bool isTimeout)
        {
            isTimeout = false;

            DateTime start = DateTime.Now;
            DateTime end = start.AddMilliseconds(timeout <= 0 ? 10000 : timeout);

            foreach (var pushResponseInfo in pushResponseInfos)
            {
                if (pushResponseInfo.KeyFeatures != null && pushResponseInfo.KeyFeatures.Length > 0)
                {
                    foreach (var keyFeature in pushResponseInfo.KeyFeatures)
                    {
                        if (IsTimeout(start, end))
                        {
                            isTimeout = true;
                            return false;
                        }

                        // keyFeature.Key is used as a buffer offset, and the byte there is compared
                        // with the loop variable's value.
                        if (_owner.ReceiveBuffer.Count > keyFeature.Key && _owner.ReceiveBuffer[keyFeature.Key] == keyFeature.Value)
                            return true;
                    }
                }
            }

            return false;
        }

        private void CheckCyclePushData()
        {
            RealDevice baseDevice = _owner.Devices.Values.FirstOrDefault() as RealDevice;
            if (baseDevice == null)
                return;

            byte[] data;
            // Cycle push allows three device timeouts per rule; for example, Timeout 1000 waits up
            // to 3000 ms. A Timeout of 0 still becomes 10000 ms inside the checks.
            var checkResult = CheckDeviceCmdResponse(baseDevice.PushResponseInfos, baseDevice.Timeout * 3, out data);
            if (!_isRunning) return;

            if (checkResult)
            {
                baseDevice.PushDataInfoHandler(data);
            }
            else
            {
                var dataLength = data != null && data.Length > 0;
                baseDevice.ChannelTimeoutHandler(null, CommandType.Read, dataLength);
            }
        }

        private void CheckPollResponse(DeviceCommand deviceCommand)
        {
            RealDevice baseDevice = _owner.Devices[deviceCommand.DeviceId] as RealDevice;
            // Only RealDevice targets are checked; any other device returns here without changing
            // the command status.
            if (baseDevice == null)
                return;
            try
            {
                byte[] receiveBoundDatas;
                var isMatch = CheckDeviceCmdResponse(deviceCommand.CommandInfo.ResponseInfos, baseDevice.Timeout, out receiveBoundDatas);

                // After Stop the command status is left untouched, but retry checking below still
                // runs.
                if (_isRunning)
                {
                    if (isMatch)
                    {
                        InvokeResult invokeResult = baseDevice.CommandResponseHandler(deviceCommand, deviceCommand.CommandType, receiveBoundDatas);
                        var isSuccess = ConvertResponseResult(invokeResult);
                        deviceCommand.SetCmdStatus(isSuccess, true);
                    }
                    else
                    {
                        //当通道接收到了非控制器数据时，并且通道状态异常时，设置通道状态正常
                        var dataLength = receiveBoundDatas != null && receiveBoundDatas.Length > 0;
                        baseDevice.ChannelTimeoutHandler(deviceCommand, deviceCommand.CommandType, dataLength);
                        deviceCommand.SetCmdStatus(false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the command as failed but responded, then falls through to
                // retry checking.
                deviceCommand.SetCmdStatus(false, true);
                if (!(ex is ThreadAbortException))
                {
                    ZALVIRIO.SCADA.Common.Log.Logger.Debug(ex.Message + ex.StackTrace);
                }
            }

            // Only a successful, responded command that has a follow-up command skips retry
            // checking; every other outcome goes to CheckWriteCommandRetryCount.
            if (deviceCommand.IsSucceed && deviceCommand.IsRespond && deviceCommand.CommandInfo.NextCommandInfo != null)
                return;

            // 校验重试次数是否已达到最大值    
            _owner.CheckWriteCommandRetryCount(deviceCommand, baseDevice);
        }

        /// <summary>
        /// Only verification errors count as failure. A result with IsSuccess false and any other
        /// ErrorCode still counts as success.
        /// </summary>
        private bool ConvertResponseResult(InvokeResult invokeResult)
        {
            if (invokeResult.IsSuccess)
                return true;
            if (invokeResult.ErrorCode == Error.ErrorCode.DeviceVerifyFailed || invokeResult.ErrorCode == Error.ErrorCode.VerifyFailed)
                return false;
            return true;
        }

        /// <summary>
        /// 检查设备命令响应数据
        /// </summary>
        /// <param name="responseInfos"></param>
        /// <param name="timeout"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool CheckDeviceCmdResponse(ResponseInfo[] responseInfos, int timeout, out byte[] data)
        {
            data = null;
            int dataCount = 0;
            // On a match, the matched bytes are removed from the front of the buffer and returned.
            // With no match, the count the last rule reported is still removed and logged, so
            // stale bytes do not block the next check. data stays null only when that count is 0.
            var isResponseMatched = IsResponseMatched(responseInfos, timeout, ref dataCount);
            if (isResponseMatched)
            {
                data = _owner.ReceiveBuffer.GetAndRemoveRange(0, dataCount);
                return isResponseMatched;
            }
            if (dataCount > 0)
            {
                data = _owner.ReceiveBuffer.GetAndRemoveRange(0, dataCount);
                ZALVIRIO.SCADA.Common.Log.Logger.Error(string.Format("timeout {0} {1}", timeout, BitConverter.ToString(data)));
            }
            return isResponseMatched;
        }

        private bool IsResponseMatched(ResponseInfo[] responseInfos, int timeout, ref int dataCount)
        {
            bool isMatch = false;
            // Rules are tried in order and each may wait its full timeout, so three rules can wait
            // up to three timeouts. dataCount comes from the last rule tried, and an empty array
            // gives false with dataCount 0.
            foreach (var responseInfo in responseInfos)
            {
                if (!_isRunning) return false;

                isMatch = CheckResponseInfo(responseInfo, timeout, out dataCount);
                if (isMatch) break;
            }
            return isMatch;
        }

        /// <summary>
        /// 校验响应数据
        /// </summary>
        /// <param name="resInfo"></param>
        /// <param name="timeout"></param>
        /// <param name="dataCount">匹配的数据字节数</param>
        /// <returns></returns>
        private bool CheckResponseInfo(ResponseInfo resInfo, int timeout, out int dataCount)
        {
            dataCount = 0;
            var result = false;
            // A ResponseType not listed here leaves the result false with dataCount 0.
            switch (resInfo.ResponseType)
            {
                case ResponseType.Length:
                    result = CheckLength(0, resInfo.Length, timeout, out dataCount);
                    break;
                case ResponseType.EndFlag:
                    result = CheckEndFlag(0, resInfo.EndFlags, timeout, out dataCount);
                    break;
                case ResponseType.FlagAndKnownLength:
                    result = CheckFlagAndKnownLength(resInfo.EndFlags, resInfo.Length, timeout, out dataCount);
                    break;
                case ResponseType.FlagAndUnknownLength:
                    result = CheckFlagAndUnknownLength(resInfo, timeout, out dataCount);
                    break;
                case ResponseType.LengthAndUnknownLength:
                    result = CheckLengthAndUnknownLength(resInfo, timeout, out dataCount);
                    break;
                case ResponseType.LengthAndUnknownFlag:
                    result = CheckLengthAndUnknownFlag(resInfo, timeout, out dataCount);
                    break;
                case ResponseType.FlagAndUnknownFlag:
                    result = CheckFlagAndUnknownFlag(resInfo, timeout, out dataCount);
                    break;
                case ResponseType.UnKnown:
                    result = CheckUnknown(resInfo, timeout, out dataCount);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Polls every 15 ms until at least length bytes sit past checkStartIndex. On success
        /// dataCount is exactly length, leaving extra bytes for later: length 8 with 10 buffered
        /// gives 8. On timeout it holds the byte count seen past the start. A timeout of 0 or less
        /// means 10000 ms. After Stop the loop ends after one pass.
        /// </summary>
        private bool CheckLength(int checkStartIndex, int length, int timeout, out int dataCount)
        {
            dataCount = 0;
            var result = false;

            DateTime start = DateTime.Now;
            DateTime end = start.AddMilliseconds(timeout <= 0 ? 10000 : timeout);
            do
            {
                dataCount = _owner.ReceiveBuffer.Count - checkStartIndex;
                if (dataCount >= length)
                {
                    result = true;
                    break;
                }

                if (IsTimeout(start, end))
                    break;
                
                Thread.Sleep(15);
            } while (_isRunning);

            if (result)
            {
                dataCount = length;
            }

            return result;
        }

        private bool CheckEndFlag(int checkStartIndex, byte[] endFlags, int timeout, out int dataCount)
        {
            dataCount = 0;
            // A negative start or a missing or empty flag fails at once, without waiting.
            if (checkStartIndex < 0 || endFlags == null || endFlags.Length == 0)
                return false;

            DateTime timeStart = DateTime.Now;
            DateTime timeEnd = DateTime.Now.AddMilliseconds(timeout <= 0 ? 10000 : timeout);
            while (!IsTimeout(timeStart, timeEnd))
            {
                if (_isRunning)
                {
                    // The buffer is rescanned only when its count changes. On timeout or Stop the
                    // result is false and dataCount holds the last buffer count seen.
                    if (dataCount != _owner.ReceiveBuffer.Count)
                    {
                        dataCount = _owner.ReceiveBuffer.Count;

                        byte[] recv = new byte[dataCount - checkStartIndex];
                        _owner.ReceiveBuffer.CopyTo(checkStartIndex, recv, 0, dataCount - checkStartIndex);
                        // Both arrays become "XX-YY" hex text, where byte i starts at character
                        // 3i, so the character end of the flag maps back to a byte count as (end +
                        // 1) / 3. For example, buffer 01 02 0D 0A with flag 0D 0A gives
                        // "01-02-0D-0A", a match at 6, end 11 and a count of 4, measured from
                        // checkStartIndex.
                        string responseDataStr = BitConverter.ToString(recv);
                        string endFlagsStr = BitConverter.ToString(endFlags);
                        if (!string.IsNullOrEmpty(responseDataStr) && !string.IsNullOrEmpty(endFlagsStr) && responseDataStr.Contains(endFlagsStr))
                        {
                            int lastSu = responseDataStr.IndexOf(endFlagsStr) + endFlagsStr.Length;
                            dataCount = (lastSu + 1) / 3;
                            return true;
                        }
                    }
                    Thread.Sleep(15);
                }
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// With no end rule, this always waits the full timeout, then succeeds if any bytes
        /// arrived, taking all of them. Stopping early returns false.
        /// </summary>
        private bool CheckUnknown(ResponseInfo resInfo, int timeout, out int dataCount)
        {
            dataCount = 0;
            var result = false;
            DateTime start = DateTime.Now;
            DateTime end = start.AddMilliseconds(timeout <= 0 ? 10000 : timeout);
            do
            {
                dataCount = _owner.ReceiveBuffer.Count;
                if (IsTimeout(start, end))
                {
                    result = dataCount != 0;
                    break;
                }
                    Thread.Sleep(15);
            } while (_isRunning);

            if (result)
            {
                dataCount = _owner.ReceiveBuffer.Count;
            }
            return result;
        }

        /// <summary>
        /// Finds the flag first, then waits for length more bytes after it with a fresh timeout, so
        /// the total wait can reach two timeouts. For example, a flag ending at byte 2 and a length
        /// of 6 give dataCount 8.
        /// </summary>
        private bool CheckFlagAndKnownLength(byte[] endFlags, int length, int timeout, out int dataCount)
        {
            dataCount = 0;
            int lengthCount = 0;
            bool result = CheckEndFlag(0, endFlags, timeout, out dataCount);
            if (result)
            {
                result = CheckLength(dataCount, length, timeout, out lengthCount);
            }

            dataCount = dataCount + lengthCount;
            return result;
        }

        private bool CheckFlagAndUnknownLength(ResponseInfo resInfo, int timeout, out int dataCount)
        {
            dataCount = 0;
            int lengthCount = 0;
            bool checkResult = CheckEndFlag(0, resInfo.EndFlags, timeout, out dataCount);
            if (checkResult)
            {
                byte[] backdata = new byte[dataCount];
                _owner.ReceiveBuffer.CopyTo(0, backdata, 0, dataCount);
                // The remaining length comes from the delegate, given the bytes up to and
                // including the flag. A length of 0 or less accepts the flag part alone.
                int length = resInfo.ComputeLengthFromData(backdata);
                if (length > 0)
                    checkResult = CheckLength(dataCount, length, timeout, out lengthCount);
            }

            dataCount = dataCount + lengthCount;
            return checkResult;
        }

        private bool CheckLengthAndUnknownLength(ResponseInfo resInfo, int timeout, out int dataCount)
        {
            dataCount = 0;
            int lengthCount = 0;
            // Same as the flag variant above, except that the header is a fixed Length bytes
            // instead of ending at a flag.
            bool checkResult = CheckLength(0, resInfo.Length, timeout, out dataCount);
            if (checkResult)
            {
                byte[] backdata = new byte[dataCount];
                _owner.ReceiveBuffer.CopyTo(0, backdata, 0, dataCount);
                int length = resInfo.ComputeLengthFromData(backdata);
                if (length > 0)
                    checkResult = CheckLength(dataCount, length, timeout, out lengthCount);
            }

            dataCount = dataCount + lengthCount;
            return checkResult;
        }

        private bool CheckLengthAndUnknownFlag(ResponseInfo resInfo, int timeout, out int dataCount)
        {
            dataCount = 0;
            int flagCount = 0;
            bool result = CheckLength(0, resInfo.Length, timeout, out dataCount);
            if (result)
            {
                byte[] backdata = new byte[dataCount];
                _owner.ReceiveBuffer.CopyTo(0, backdata, 0, dataCount);

                // The delegate derives the end flags from the fixed-length header, and the search
                // starts at the header's end. Null or empty flags accept the header alone.
                byte[] flags = resInfo.ComputeFlagsFromData(backdata);
                if (flags != null && flags.Length > 0)
                    result = CheckEndFlag(dataCount, flags, timeout, out flagCount);
            }

            dataCount = dataCount + flagCount;
            return result;
        }

        private bool CheckFlagAndUnknownFlag(ResponseInfo resInfo, int timeout, out int dataCount)
        {
            dataCount = 0;
            int flagCount = 0;
            // Same as CheckLengthAndUnknownFlag, except that the header ends at the first EndFlags
            // match.
            bool result = CheckEndFlag(0, resInfo.EndFlags, timeout, out dataCount);
            if (result)
            {
                byte[] backdata = new byte[dataCount];
                _owner.ReceiveBuffer.CopyTo(0, backdata, 0, dataCount);

                byte[] flags = resInfo.ComputeFlagsFromData(backdata);
                if (flags != null && flags.Length > 0)
                    result = CheckEndFlag(dataCount, flags, timeout, out flagCount);
            }

            dataCount = dataCount + flagCount;
            return result;
        }

        private bool IsTimeout(DateTime startTime, DateTime endTime)
        {
            bool result = false;
            DateTime now = DateTime.Now;
            // Also true when the clock reads earlier than the start, so a backward clock change
            // ends a wait instead of stretching it.
            if (now < startTime || now > endTime)
                result = true;
            return result;
        }
    }
}
