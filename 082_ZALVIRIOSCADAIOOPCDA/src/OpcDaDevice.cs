/*
 * Connects a VirtualDevice's IO tags to an OPC DA subscription through one OPCServer. Init indexes
 * tag addresses by register and creates the server. Connect opens it and hooks its shutdown event,
 * and scan start hooks the data-change event and starts a watchdog timer. Each data change is
 * routed by item name to the matching addresses and pushed as tag values with converted quality.
 * The watchdog fails the device after 120 seconds without data and otherwise runs one refresh per
 * scan start; a server shutdown marks channel and device as failed and disconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GodSharp.Opc.Da;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.OPCDA
{
    public class OpcDaDevice : VirtualDevice
    {
        private OpcDAConfig _protocolConfig;
        private OPCServer _opcServer;
        private System.Threading.Timer _timer;
        /// <summary>
        /// False until the watchdog has run Refresh after a scan start; reset whenever scanning
        /// starts or stops.
        /// </summary>
        private bool _hasSub = false;
        /// <summary>
        /// Maps an OPC item name (the register) to every address using it, since several tags may
        /// read the same item; filled in Init.
        /// </summary>
        private Dictionary<string, List<IOAddress>> _addressMap = new Dictionary<string, List<IOAddress>>();
        /// <summary>
        /// The setter ignores input, so the value is always this type's full name, a comma, and the
        /// assembly's manifest module file name.
        /// </summary>
        public override string ClassType
        {
            get { return typeof(OpcDaDevice).FullName + "," + typeof(OpcDaDevice).Assembly.ManifestModule.Name; }
            set { }
        }
        public override ProtocolConfig ProtocolConfig
        {
            get { return _protocolConfig; }
            // A config of any other type becomes null through the as cast.
            set { _protocolConfig = value as OpcDAConfig; }
        }

        [JsonIgnore]
        public OpcDAConfig OpcDaConfig { get { return _protocolConfig; } }

        public override ControlStrategy ControlType => ControlStrategy.OnlyInOut;

        /// <summary>
        /// Must run before Connect or scanning, since it creates the OPCServer they use. Tags with
        /// blank registers are skipped, and tags sharing a register are collected under one key.
        /// </summary>
        public override void Init()
        {
            _opcServer = new OPCServer(OpcDaConfig, this);
            foreach (var ioTag in IoTags)
            {
                var address = ioTag.Address;
                if (string.IsNullOrWhiteSpace(address.Register))
                {
                    continue;
                }
                if (!_addressMap.ContainsKey(address.Register))
                {
                    _addressMap.Add(address.Register, new List<IOAddress>());
                }
                _addressMap[address.Register].Add(address);
            }
            base.Init();
        }

        protected override void BeforeStartScan()
        {
            // Hooked in before scanning starts and removed again in BeforeStopScan.
            _opcServer.OPCUADataChanged += OPCUADataChanged;
        }

        private void OPCUADataChanged(object sender, OPCData e)
        {
            UpdateTags(e.Value);
        }

        protected override void AfterStartScan()
        {
            // Prevents a second timer if scanning is started again without being stopped.
            if (_timer != null)
            {
                return;
            }
            _hasSub = false;
            // First check after 3 seconds, then every 10 seconds.
            _timer = new System.Threading.Timer(CheckOpcServerLoop, null, 3000, 10000);
        }
        /// <summary>
        /// Marks the channel healthy on every callback, even for an item name not in the map. Each
        /// mapped address yields one value converted by that address, so an item read by two tags
        /// gives two entries. A missing timestamp becomes the local time now.
        /// </summary>
        private void UpdateTags(DataChangedOutput value)
        {
            ChannelSuccessHandler();
            List<IOTagValueInfo> list = new List<IOTagValueInfo>();
            if (_addressMap.ContainsKey(value.Data.ItemName))
            {
                foreach (IOAddress abstractAddress in _addressMap[value.Data.ItemName])
                {
                    list.Add(new IOTagValueInfo
                    {
                        Value = abstractAddress.ConvertToUserTypeValue(value.Data.Value),
                        AddressId = abstractAddress.TagId,
                        QualityStamp = GetItemOriginalQuality(value.Data.Quality),
                        TimeStamp = value.Data.Timestamp??DateTime.Now
                    });
                }
            }
            if (list.Count > 0)
            {
                UpdateIOTagValue(list.ToArray());
            }
        }
        /// <summary>
        /// Null, or any value other than Good, Bad or Uncertain, is reported as Good.
        /// </summary>
        private DataQuality GetItemOriginalQuality(Quality? quality)
        {
            DataQuality dataQuality = DataQuality.Good;
            if (quality != null)
            {
                switch ((Quality)quality)
                {
                    case Quality.Good:
                        dataQuality = DataQuality.Good;
                        break;
                    case Quality.Bad:
                        dataQuality = DataQuality.Bad;
                        break;
                    case Quality.Uncertain:
                        dataQuality = DataQuality.UnCertain;
                        break;
                }
            }
            return dataQuality;
        }

        /// <summary>
        /// Undoes BeforeStartScan and AfterStartScan, so a later start creates a fresh timer and
        /// runs a new refresh.
        /// </summary>
        protected override void BeforeStopScan()
        {
            _opcServer.OPCUADataChanged -= OPCUADataChanged;
            _timer?.Dispose();
            _timer = null;
            _hasSub = false;
        }
        /// <summary>
        /// Timer callback. With LastChangeTime at 10:00:00, a tick at 10:02:01 is 121 seconds
        /// later, over 120, so OnFailed is called. Otherwise the first healthy tick after a start
        /// calls Refresh once. Any exception also leads to OnFailed.
        /// </summary>
        private void CheckOpcServerLoop(object status)
        {
            if (!IsRunning)
            {
                return;
            }
            try
            {
                if ((DateTime.Now - _opcServer.LastChangeTime).TotalSeconds > 120)
                {
                    Logger.Warn($"#OPCDA {FullName} 未获取到数据超过 120s， 重新连接");
                    OnFailed();
                }
                else
                {
                    Logger.Trace($"设备 {FullName} 连接正常，最新获取数据时间：{_opcServer.LastChangeTime}");
                    if (!_hasSub)
                    {
                        Logger.Info(FullName + " 刷新点位");
                        _opcServer.Refresh();
                        _hasSub = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"#OPCDA {FullName} get status fail: {ex}");
                OnFailed();
            }
        }
        /// <summary>
        /// Reports failure when Connect throws or the server still reports closed. The shutdown
        /// handler is attached only after a successful connect.
        /// </summary>
        protected override InvokeResult Connect()
        {
            InvokeResult invokeResult = new InvokeResult();
            try
            {
                _opcServer.Connect();
                if (_opcServer.IsClosed)
                {
                    invokeResult.IsSuccess = false;
                }
                else
                {
                    _opcServer.ShutdownRequested += OpcServerShutdownRequested;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"#OPCDA {FullName}连接失败：{ex}");
                invokeResult.IsSuccess = false;
            }
            return invokeResult;
        }
        protected override InvokeResult Disconnect()
        {
            try
            {
                if (_opcServer != null)
                {
                    Logger.Trace("#OPCDA " + FullName + " disconnecting");
                    // Detached before disconnecting, so a shutdown event raised during teardown
                    // does not run ShutDown again.
                    _opcServer.ShutdownRequested -= OpcServerShutdownRequested;
                    _opcServer.DisConnect();
                    Logger.Trace("#OPCDA " + FullName + " disconnect end");
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"#OPCDA {FullName}断开连接失败：{ex}");
            }
            // Returns a fresh InvokeResult whether or not the disconnect threw.
            return new InvokeResult();
        }

        /// <summary>
        /// The finally makes ShutDown run even if setting a status throws. Every exception,
        /// including one from ChannelErrorHandler, is swallowed, so none escapes into the OPC
        /// client's shutdown callback.
        /// </summary>
        private void OpcServerShutdownRequested(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    ChannelStatus = ChannelStatus.NotAvailable;
                    DeviceStatus = DeviceStatus.Error;
                }
                finally
                {
                    ShutDown();
                }
                ChannelErrorHandler();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Used by both the shutdown handler and Dispose.
        /// </summary>
        public void ShutDown()
        {
            AfterStopScan();
            Disconnect();
        }
        public override void Dispose()
        {
            ShutDown();
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            base.Dispose();
        }
        /// <summary>
        /// Values arrive only through the subscription, so no read command is built.
        /// </summary>
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return null;
        }
        /// <summary>
        /// An empty package accepts any address. Otherwise both the new address and the package's
        /// first address must be write-only, so a read-write address never joins a package that
        /// starts with a write-only one.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            IOAddress abstractAddress = ioPackage.IoAddresses.FirstOrDefault();
            if (abstractAddress == null)
            {
                return true;
            }
            if (ioAddress.RwMode == ReadWriteMode.WriteOnly && abstractAddress.RwMode == ReadWriteMode.WriteOnly)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Any address with a non-blank register may join, whatever the package already holds.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return !string.IsNullOrWhiteSpace(ioAddress?.Register);
        }

        /// <summary>
        /// Both invocations return a fresh InvokeResult without contacting the server.
        /// </summary>
        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult();
        }
        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult();
        }
    }
}
