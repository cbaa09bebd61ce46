/*
 * Base for devices reached over a real channel. It turns a command's content into a byte array,
 * sends it through IOController, and later routes the reply by command type to ReadResponseHandler
 * or WriteResponseHandler, or routes unsolicited data to PushDataHandler. After each outcome it
 * updates tag quality or write status and calls one of the shared success or error handlers, so
 * subclasses only decode frames. Exceptions thrown by the subclass handlers become failed
 * InvokeResults. The default channel's class comes from the driver's .dcfg file, looked up by
 * DeviceType.
 */
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Error;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 真实硬件设备的父类
    /// </summary>
    public abstract class RealDevice : BaseDevice
    {
        #region Properties

        /// <summary>
        /// 设备数据实体
        /// </summary>
        private PushResponseInfo[] _pushResponseInfos;

        #endregion

        #region Abstract & Virtual Methods

        /// <summary>
        /// 请求响应命令处理方法
        /// </summary>
        /// <param name="deviceCommand">命令</param>
        /// <param name="data">响应数据</param>
        /// <returns>响应结果</returns>
        protected abstract InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data);

        /// <summary>
        /// 写响应命令处理方法
        /// </summary>
        /// <param name="deviceCommand">命令</param>
        /// <param name="data">响应数据</param>
        /// <returns>响应结果</returns>
        protected abstract InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data);

        /// <summary>
        /// 推送数据响应数据体
        /// </summary>
        internal PushResponseInfo[] PushResponseInfos => _pushResponseInfos ?? (_pushResponseInfos = BuildPushDataInfo());

        /// <summary>
        /// 构造推送数据响应数据体（虚拟方法）
        /// </summary>
        /// <returns></returns>
        protected virtual PushResponseInfo[] BuildPushDataInfo() { return null; }

        /// <summary>
        /// 推送数据处理方法(虚拟方法）
        /// </summary>
        /// <param name="data">响应数据</param>
        /// <returns>推送响应结果</returns>
        protected virtual InvokeResult PushDataHandler(byte[] data) { return null; }

        /// <summary>
        /// 推送数据响应处理方法
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal InvokeResult PushDataInfoHandler(byte[] data)
        {
            InvokeResult result;
            // An exception from the subclass handler becomes a failed result carrying the
            // exception message, so the status update below still runs.
            try { result = PushDataHandler(data); }
            catch (Exception ex) { result = new InvokeResult { IsSuccess = false, Message = ex.Message }; }

            if (!result.IsSuccess)
            {
                // A failed push stamps all of Addresses with BadCommunicationError and the current
                // time, because pushed data is not tied to any one package.
                UpdateQualityAndTime(Addresses.Values, DateTime.Now, (int)DataQuality.BadCommunicationError);
                // ConvertErrorCode chooses the counter: true calls ResponseErrorHandler, and false
                // clears the no-response count, since data did arrive.
                if (ConvertErrorCode(result.ErrorCode))
                {
                    ResponseErrorHandler();
                }
                else
                {
                    ClearNoResponseErrorCount();
                }
            }
            else
                ChannelSuccessHandler();
            return result;
        }

        /// <summary>
        /// 执行读命令
        /// </summary>
        /// <param name="deviceCommand"></param>
        /// <returns></returns>
        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            // Reads and writes share one sending path; the command type matters only later, when
            // CommandResponseHandler handles the reply.
            return InvokeCommand(deviceCommand.CommandInfo);
        }

        /// <summary>
        /// 执行写命令
        /// </summary>
        /// <param name="deviceCommand"></param>
        /// <returns></returns>
        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            return InvokeCommand(deviceCommand.CommandInfo);
        }

        /// <summary>
        /// Normalizes Content to byte[] and sends it. A List&lt;byte&gt; is converted and stored
        /// back into the CommandInfo, so later sends of the same command skip the conversion.
        /// </summary>
        private InvokeResult InvokeCommand(CommandInfo cmdInfo)
        {
            InvokeResult invokeResult = new InvokeResult();
            try
            {
                // A null Content throws here, and the catch reports it as a failed result with the
                // exception message.
                if (cmdInfo.Content.GetType() != typeof(byte[]))
                {
                    if (cmdInfo.Content is List<byte> lstContent)
                        cmdInfo.Content = lstContent.ToArray();
                }
                // Any content other than a byte array or List<byte> makes this cast throw
                // InvalidCastException, which the catch turns into a failure.
                byte[] data = (byte[])cmdInfo.Content;
                // An empty array is not sent and gives a failed result with no message.
                if (data == null || data.Length == 0)
                    invokeResult.IsSuccess = false;
                else
                    invokeResult = Send(data);
            }
            catch (Exception ex)
            {
                invokeResult.IsSuccess = false;
                invokeResult.Message = ex.Message;
            }
            return invokeResult;
        }
        #endregion End Abstract

        #region BaseDevice 

        /// <summary>
        /// 设备控制类型
        /// </summary>
        public override ControlStrategy ControlType
        {
            // Returns Poll whatever the device's state or configuration.
            get { return ControlStrategy.Poll; }
        }

        /// <summary>
        /// 执行设备指令
        /// </summary>
        /// <param name="deviceCommand"></param>
        /// <param name="cmdType"></param>
        /// <returns></returns>
        internal override InvokeResult InvokeDeviceCommand(DeviceCommand deviceCommand, CommandType cmdType)
        {
            // When the base call fails, the no-response handler runs and the command is taken out
            // of IOController.InvokeCommandBuffer, so a failed command does not stay in that
            // buffer.
            InvokeResult invokeResult = base.InvokeDeviceCommand(deviceCommand, cmdType);
            if (!invokeResult.IsSuccess)
            {
                NoResponseErrorHandler();
                IOController.InvokeCommandBuffer.Remove(deviceCommand);
            }
            return invokeResult;
        }
        #endregion BaseDevice End
        /// <summary>
        /// 发送报文
        /// </summary>
        /// <param name="data">当前报文</param>
        /// <returns></returns>
        protected InvokeResult Send(byte[] data)
        {
            return IOController.Send(data);
        }

        /// <summary>
        /// 请求响应处理方法
        /// </summary>
        /// <param name="deviceCommand"></param>
        /// <param name="cmdType"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        internal InvokeResult CommandResponseHandler(DeviceCommand deviceCommand, CommandType cmdType, byte[] data)
        {
            InvokeResult result;
            try
            {
                // Any other command type gives a failed result without calling either handler.
                switch (cmdType)
                {
                    case CommandType.Read:
                        result = ReadResponseHandler(deviceCommand, data);
                        break;
                    case CommandType.Write:
                        result = WriteResponseHandler(deviceCommand, data);
                        break;
                    default:
                        result = new InvokeResult { IsSuccess = false };
                        break;
                }
            }
            catch (Exception ex)
            {
                result = new InvokeResult { Message = ex.Message, IsSuccess = false };
            }
            if (!result.IsSuccess)
            {
                // A read failure marks only the addresses of this command's package with
                // BadCommunicationError; a read without a package skips the quality update.
                if (deviceCommand.IoPackage != null && cmdType == CommandType.Read)   //读操作
                    UpdateQualityAndTime(deviceCommand.IoPackage.IoAddresses, DateTime.Now, (int)DataQuality.BadCommunicationError);
                if (cmdType == CommandType.Write)       //写操作
                    UpdateTagWriteStatus(deviceCommand.IoPackage.IoAddresses, WriteValueStatus.Bad);
                if (ConvertErrorCode(result.ErrorCode))       //对于Net通道需要进行状态切换
                {
                    ResponseErrorHandler();
                }
                else
                {
                    ClearNoResponseErrorCount();
                }
            }
            else
            {
                ChannelSuccessHandler();
                // For a chained write, Good is set only when the last link, the one with no
                // NextCommandInfo, succeeds; earlier links count only as channel success.
                if (cmdType == CommandType.Write && deviceCommand.CommandInfo.NextCommandInfo == null)
                {
                    UpdateTagWriteStatus(deviceCommand.IoPackage.IoAddresses, WriteValueStatus.Good);
                }
            }
            return result;
        }

        /// <summary>
        /// 命令响应超时处理方法
        /// </summary>
        /// <param name="deviceCommand"></param>
        /// <param name="cmdType"></param>
        /// <param name="isResponse"></param>
        internal void ChannelTimeoutHandler(DeviceCommand deviceCommand, CommandType cmdType, bool isResponse)
        {
            // A timeout is ignored unless the device is running and in Scanning status, so a
            // timeout after a stop, or in any other status, changes nothing.
            if (!IsRunning)
                return;
            if (DeviceStatus != DeviceStatus.Scanning)
                return;
            if (deviceCommand?.IoPackage != null && cmdType == CommandType.Read)  //读操作
                UpdateQualityAndTime(deviceCommand.IoPackage.IoAddresses, DateTime.Now, (int)DataQuality.BadCommunicationError);
            else if (deviceCommand?.IoPackage != null && cmdType == CommandType.Write)  //写操作
                UpdateTagWriteStatus(deviceCommand.IoPackage.IoAddresses, WriteValueStatus.Bad);
            // isResponse decides which error handler counts the timeout.
            if (!isResponse)
            {
                NoResponseErrorHandler();
            }
            else
            {
                ResponseErrorHandler();
            }

        }

        /// <summary>
        /// 构造默认通道
        /// </summary>
        /// <returns></returns>
        public override Channel.Channel CreateDefalutChannel()
        {
            // DriveInfo.GetDriveInfo reads the driver's .dcfg file on each call to get the channel
            // class name. The channel is named NetChannel1 when it is a NetChannel and
            // SerialChannel1 for any other type.
            Channel.Channel channel = CreateInstanceHelper.CreateInstance<Channel.Channel>(DriveInfo.GetDriveInfo(DeviceType).ChannelType);
            if (channel is NetChannel)
            {
                channel.Name = "NetChannel1";
            }
            else
                channel.Name = "SerialChannel1";
            return channel;
        }
    }
}
