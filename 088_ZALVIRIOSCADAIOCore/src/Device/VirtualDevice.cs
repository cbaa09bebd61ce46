/*
 * Base for software devices that have no byte protocol. Read and write commands carry the
 * IOPackage itself as content, and each executed command is taken out of IOController right after
 * the base call. Subclasses report outcomes through UpdateInvokeCommandResult, which sets the
 * command status and the tag write status and calls the shared success and error handlers. Call
 * and CustomCall throw unless overridden, and UpLoadEapData returns a failed result unless
 * overridden.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Error;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 虚拟硬件设备的父类,
    /// </summary>
    public abstract class VirtualDevice : BaseDevice
    {
        #region Properties

        /// <summary>
        /// 虚拟设备的写入包长度
        /// </summary>
        public override int MaxWritePackageLength => 1;

        #endregion

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // The package object is the content itself, so a subclass reads addresses from it
            // rather than from an encoded frame.
            return new CommandInfo(ioPackage, CommandType.Read);
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return new CommandInfo(ioPackage, CommandType.Write);
        }

        internal override InvokeResult InvokeDeviceCommand(DeviceCommand deviceCommand, CommandType cmdType)
        {
            InvokeResult invokeResult = base.InvokeDeviceCommand(deviceCommand, cmdType);
            // The command is removed whatever the result of the base call.
            IOController.RemoveInvokeCmd(deviceCommand);
            return invokeResult;
        }
        #region BaseDevice

        /// <summary>
        /// 构造默认通道
        /// </summary>
        /// <returns></returns>
        public override Channel.Channel CreateDefalutChannel()
        {
            return new VirtualChannel { Name = "VirtualChannel1" };
        }

        protected void UpdateInvokeCommandResult(DeviceCommand deviceCommand, InvokeResult invokeResult)
        {
            // The command status uses a looser test than IsSuccess: only verification failures set
            // it false. Any other error code still sets it true, while the else branch below still
            // runs the error handlers.
            bool result = ConvertResponseResult(invokeResult);
            deviceCommand.SetCmdStatus(result, true);

            if (invokeResult.IsSuccess)
            {
                // A success that arrives after the device has stopped updates the command status
                // but skips the channel and tag updates.
                if (!IsRunning)
                    return;
                ChannelSuccessHandler();
                if (deviceCommand.CommandType == CommandType.Write)
                    UpdateTagWriteStatus(deviceCommand.IoPackage.IoAddresses, WriteValueStatus.Good);
            }
            else
            {
                if (deviceCommand.CommandType == CommandType.Write)
                    UpdateTagWriteStatus(deviceCommand.IoPackage.IoAddresses, WriteValueStatus.Bad);
                // True from ConvertErrorCode sends the failure to ResponseErrorHandler; false
                // counts it as no response.
                if (ConvertErrorCode(invokeResult.ErrorCode))
                    ResponseErrorHandler();
                else
                {
                    NoResponseErrorHandler();
                }
            }
        }

        private bool ConvertResponseResult(InvokeResult invokeResult)
        {
            if (invokeResult.IsSuccess)
                return true;
            // For example, a failed result with VerifyFailed gives false, while a failed result
            // with any other code gives true.
            switch (invokeResult.ErrorCode)
            {
                case ErrorCode.DeviceVerifyFailed:
                case ErrorCode.VerifyFailed:
                    return false;
            }
            return true;
        }
        #endregion End BaseDevice

        /// <summary>
        /// 调用硬件方法,例如：抓拍、报警、输出
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="methodId"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public virtual object Call(string objectId, string methodId, List<ValueData> args)
        {
            throw new NotImplementedException("设备未实现此方法");
        }

        /// <summary>
        /// 调用自定义的方法
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="methodId"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public virtual object CustomCall(string objectId, string methodId, params object[] args)
        {
            throw new NotImplementedException("设备未实现此方法");
        }

        /// <summary>
        /// 上传EAP数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual InvokeResult UpLoadEapData(JObject data)
        {
            // Returns a failed result instead of throwing, unlike Call and CustomCall, so callers
            // must check IsSuccess.
            return new InvokeResult { IsSuccess = false, Message = "设备上不存在UploadEapData的方法" };
        }
    }
}
