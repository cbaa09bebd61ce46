/*
 * Runs one Modbus device on top of RealDevice: it decides which IO addresses may share a read or
 * write package, turns packages into commands, and checks and applies the replies. Init must run
 * after ProtocolConfig is set, because it creates the ModbusProtocol from the current config and
 * links it back to this device. Every command builder and response handler then goes through that
 * protocol instance. The config is kept only when it is a ModbusConfig; any other type is stored
 * as null.
 */
using System;
using System.Linq;

using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Error;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Config.Drivers;

namespace ZALVIRIO.SCADA.IO.Modbus
{
    /// <summary>
    /// Modbus设备
    /// </summary>
    public class ModbusDevice : RealDevice
    {
        private ModbusConfig _protocolConfig;
        private ModbusProtocol _modbusProtocol;

        public override string ClassType
        {
            get { return typeof(ModbusDevice).FullName + "," + typeof(ModbusDevice).Assembly.ManifestModule.Name; }
            set { }
        }

        /// <summary>
        /// 设备一次最大写包长
        /// </summary>
        public override int MaxWritePackageLength
        {
            get { return 1; }
        }

        /// <summary>
        /// 协议配置
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get { return _protocolConfig; }
            set { _protocolConfig = value as ModbusConfig; }
        }

        internal ModbusConfig ModbusConfig
        {
            get { return _protocolConfig; }
        }

        public override ControlStrategy ControlType
        {
            get
            {
                return ControlStrategy.SerialControl;
            }
        }

        /// <summary>
        /// 初始化设备中的协议
        /// </summary>
        public override void Init()
        {
            base.Init();
            _modbusProtocol = new ModbusProtocol(this.ModbusConfig);
            _modbusProtocol.Device = this;
        }

        #region override

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }

                // For registers that ModbusProtocol.IsBitRegister accepts, the limit is
                // MaxPackageLength times 8, which is 480 at the default 60. For other registers it
                // is MaxPackageLength itself. The combined span may equal the limit.
                var maxRegCount = ModbusProtocol.IsBitRegister(ioPackage.Register) ? this.ModbusConfig.MaxPackageLength * 8 : this.ModbusConfig.MaxPackageLength;

                var allLength = this.GetCombineLength(ioPackage, ioAddress);
                return allLength <= maxRegCount;
            }
            catch
            {
                // Any exception, such as a start address or register number that is not an
                // integer, keeps the address out of this package.
                return false;
            }
        }

        private int GetCombineLength(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Measures the span from the lower start to the higher end, gaps included. A package
            // at 100 with length 10 and an address at 115 with length 2 give min 100 and max(110,
            // 117) = 117, so the span is 17.
            var startAddr = Math.Min(int.Parse(ioPackage.StartAddress), int.Parse(ioAddress.RegNo));
            var endAddr = Math.Max((int.Parse(ioPackage.StartAddress) + ioPackage.Length),
                              (int.Parse(ioAddress.RegNo) + ioAddress.Length));
            return endAddr - startAddr;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            RegisterType registerType = (RegisterType)Enum.Parse(typeof(RegisterType), ioAddress.Register);
            
            // Coil, input status and exception status addresses are never merged into an existing
            // write package here.
            if (ioPackage.Register != ioAddress.Register ||
                registerType == RegisterType.Coil ||
                registerType == RegisterType.InputStatus ||
                registerType == RegisterType.ExceptionStatus)
            {
                return false;
            }
            // Unlike the read check, the span must be strictly below MaxPackageLength, with no bit
            // scaling. The address must also meet the package end to end, with no gap or overlap.
            // A package at 100 with length 4 accepts an address at 104, or one of length 2 at 98,
            // but not one at 105.
            if (this.GetCombineLength(ioPackage, ioAddress) < _protocolConfig.MaxPackageLength)
            {
                var inputStartAddr = int.Parse(ioAddress.RegNo);
                var packageStartAddr = int.Parse(ioPackage.StartAddress);
                if (inputStartAddr + ioAddress.Length == packageStartAddr ||
                    packageStartAddr + ioPackage.Length == inputStartAddr)
                {
                    return true;
                }
            }
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return _modbusProtocol.BuildReadCmdInfo(ioPackage);
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            // Logs the device name, then each written address as register, number, an optional "."
            // plus the extra address, ":" and the value, joined by commas.
            Logger.Info(this.FullName + ", 写入" + string.Join(",", (from t in ioPackage.IoAddresses
                                                                   select string.Format("{0}{1}{2}:{3}",
                                                                                        t.Register, t.RegNo,
                                                                                        ((t.ExAddress == null) ? "" : "." + t.ExAddress),
                                                                                        t.GetWriteValue()))));
            return _modbusProtocol.BuildWriteCmdInfo(ioPackage);
        }

        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            var result = new InvokeResult();

            try
            {
                // The expected reply size comes from the package. CheckReceiveData may overwrite
                // errCode through ref; if it does not, ReceiveFailure stays. The "Check CRC
                // Failed" message is used for anything the check rejects.
                var recvSize = _modbusProtocol.GetReadReceiveSize(deviceCommand.IoPackage);
                ErrorCode errCode = ErrorCode.ReceiveFailure;
                if (!this._modbusProtocol.CheckReceiveData(data, recvSize, ref errCode))
                {
                    result.IsSuccess = false;
                    result.Message = "Check CRC Failed";
                    result.ErrorCode = errCode;
                }
                else
                {
                    IOTagValueInfo[] parsedInfo;
                    if (_modbusProtocol.ParsePackage(deviceCommand.IoPackage, data, out parsedInfo))
                    {
                        if (parsedInfo.Length > 0)
                        {
                            foreach (var item in parsedInfo)
                            {
                                // NUL characters are removed from string values before they reach
                                // the tags, so "AB\0\0" becomes "AB".
                                var strValue = item.Value as string;
                                if (strValue != null)
                                {
                                    item.Value = strValue.Replace("\0", "");
                                }
                            }

                            UpdateIOTagValue(parsedInfo);
                        }
                        // A parse that succeeds but yields no values still counts as success and
                        // updates no tags.
                        result.IsSuccess = true;
                    }
                    else
                    {
                        result.IsSuccess = false;
                        result.Message = "Parse data Failed";
                        result.ErrorCode = ErrorCode.ReceiveFailure;
                    }
                }
                return result;

            }
            catch
            {
                // Exceptions from the size lookup, the check or the parse become ReceiveFailure
                // with no message.
                result.IsSuccess = false;
                result.ErrorCode = ErrorCode.ReceiveFailure;
                return result;
            }
        }

        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            var result = new InvokeResult();

            try
            {
                // Write replies are only checked against the protocol's write reply size. Their
                // content is not parsed and no tags are updated.
                var recvSize = this._modbusProtocol.GetWriteReceiveSize();
                ErrorCode errCode = ErrorCode.ReceiveFailure;
                if (!this._modbusProtocol.CheckReceiveData(data, recvSize, ref errCode))
                {
                    result.IsSuccess = false;
                    result.Message = "Check CRC Failed";
                    result.ErrorCode = errCode;
                }

                return result;
            }
            catch
            {
                result.IsSuccess = false;
                return result;
            }
        }

        public override ZALVIRIO.SCADA.IOCore.Channel.Channel CreateDefalutChannel()
        {
            // Starts from the base channel. When the device type has drive info and the channel's
            // remote config is a NetConfig, the IP and port are filled from that drive info;
            // otherwise the channel is returned as built.
            var channel = base.CreateDefalutChannel();
            var driveInfo = IOCore.Config.DriveInfo.GetDriveInfo(base.DeviceType);
            if (driveInfo == null)
            {
                return channel;
            }
            var netConfig = channel.RemoteConfig as NetConfig;
            if (netConfig != null)
            {
                netConfig.Ip = driveInfo.DefaultIp;
                netConfig.Port = driveInfo.DefaultPort;
            }

            return channel;
        }
        #endregion override
    }
}
