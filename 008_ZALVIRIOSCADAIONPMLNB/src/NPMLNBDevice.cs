/*
 * Runs a background loop that turns bytes pushed into the controller's receive buffer into framed
 * XML messages and tag values, rather than polling through read commands. Start switches channel 0
 * to asynchronous mode and, if the base device reports running, starts Scan on its own thread.
 * Scan moves bytes into ReceiveBuffer, and GetData cuts one frame into HandlerBuffer: a 0x01
 * marker, an 8-byte length prefix, then the body. HandlerData decodes the body with NPMMessage,
 * updates matching tags and raises alarms for machine events. LastScanTime, refreshed on each
 * handled frame, decides when the loop gives up and requests a reset. No read or write commands
 * are created, and every address is made read-only.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using JsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.NPMLNB
{
    public class NPMLNBDevice : RealDevice
    {
        public override int MaxWritePackageLength => 1;
        /// <summary>
        /// Scan thread created by Start; _isWork is checked on every Scan pass and cleared by Stop.
        /// </summary>
        private Thread _thread;
        private bool _isWork;
        private int sessionId;
        /// <summary>
        /// 接收设备的消息
        /// </summary>
        public ConcurrentList<byte> ReceiveBuffer { get; set; }
        /// <summary>
        /// Holds exactly one frame (prefix plus body) for HandlerData; cleared before each frame is
        /// built.
        /// </summary>
        private List<byte> HandlerBuffer { get; set; }
        /// <summary>
        /// Always derived from the type's full name and module name; the setter discards assigned
        /// values.
        /// </summary>
        public override string ClassType
        {
            get
            {
                return typeof(NPMLNBDevice).FullName + "," + typeof(NPMLNBDevice).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }
        [JsonIgnore]
        /// <summary>
        /// 协议设备的配置
        /// </summary>
        internal NPMLNBDeviceConfig NPMLNBDeviceConfig { get; private set; }

        /// <summary>
        /// 设备的配置
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get { return NPMLNBDeviceConfig; }
            set
            {
                // The "as" cast leaves NPMLNBDeviceConfig null, rather than throwing, when a
                // config of another type is assigned.
                NPMLNBDeviceConfig = value as NPMLNBDeviceConfig;
            }
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        public override ControlStrategy ControlType
        {
            get { return ControlStrategy.Loop; }
        }
        public override void Init()
        {
            // Buffers exist before base.Init runs; the addresses present after it are all forced
            // read-only.
            ReceiveBuffer = new ConcurrentList<byte>();
            HandlerBuffer = new List<byte>();
            base.Init();
            foreach (KeyValuePair<long, IOAddress> v in Addresses)
            {
                v.Value.RwMode = ReadWriteMode.ReadOnly;
            }
        }

        #region 覆盖连接、读取运行值、写入值、读完成后处理

        protected override InvokeResult Connect()
        {
            return base.Connect();
        }
        /// <summary>
        /// Reports success without reading data, since tag values arrive only through Scan.
        /// </summary>
        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return new InvokeResult() { IsSuccess = true, Message = null };
        }
        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }
        #endregion
        /// <summary>
        /// Polls every 10 ms until Stop clears _isWork or the link is judged lost. Exceptions,
        /// including a bad length prefix from GetData, are swallowed so the loop keeps running.
        /// </summary>
        private void Scan(object obj)
        {

            while (_isWork)
            {
                try
                {
                    // The link counts as lost when channel 0 is missing or disconnected, or when
                    // more than 120 seconds have passed since LastScanTime.
                    if (Channels[0] != null && Channels[0].IsConnected && !((DateTime.Now - LastScanTime).TotalSeconds > 120))
                    {
                        TakeReceived();
                        GetData();
                    }
                    else
                    {
                        // Drops partial data, reports the channel error and requests a reset; the
                        // break then ends this thread, and only Start creates another.
                        ReceiveBuffer.Clear();
                        ChannelErrorHandler();
                        OnNeedReset();
                        break;
                    }
                }
                catch (Exception ex)
                {
                }

                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Repeats until the controller's buffer is empty, because bytes can arrive while a range
        /// is being moved.
        /// </summary>
        private void TakeReceived()
        {
            while (IOController.ReceiveBuffer.Count > 0)
            {
                int dataLength = IOController.ReceiveBuffer.Count;
                ReceiveBuffer.AddRange(IOController.ReceiveBuffer.GetAndRemoveRange(0, dataLength));
            }
        }

        private void GetData()
        {
            // Skips noise until a 0x01 start marker.
            while (ReceiveBuffer.Count > 0 && ReceiveBuffer[0] != 0x01)
            {
                ReceiveBuffer.RemoveAt(0);
            }

            // A partial prefix stays buffered until a later pass.
            if (ReceiveBuffer.Count < 8) return;
            HandlerBuffer.Clear();
            var tmpTime = DateTime.Now;

            var msgLength = ReceiveBuffer.GetAndRemoveRange(0, 8);//消息长度
            // The 8-byte prefix is the 0x01 start marker and ASCII digits, possibly space-padded,
            // giving the body length; one extra byte is read past it, so "\x010000120" means 121
            // bytes follow. A non-numeric prefix makes int.Parse throw, which Scan catches after
            // those 8 bytes are already removed.
            int cmdLength = int.Parse(System.Text.Encoding.ASCII.GetString(msgLength.ToArray()).TrimStart('\x01').Trim()) + 1;//命令长度
            // Buffer size is recorded so that growth can be detected while waiting for the body.
            int startTemp = ReceiveBuffer.Count;

            // HandlerBuffer starts with the prefix, which is why HandlerData skips 8 bytes.
            HandlerBuffer.AddRange(msgLength);
            while (true)
            {
                #region 消息数量
                // Takes exactly cmdLength bytes, so bytes of the next frame stay in ReceiveBuffer.
                if (ReceiveBuffer.Count >= cmdLength)
                {

                    var messBuffer = ReceiveBuffer.GetAndRemoveRange(0, cmdLength);
                    HandlerBuffer.AddRange(messBuffer);
                    HandlerData();
                    break;
                }
                else
                {
                    TakeReceived();
                    // Gives up after 5 seconds without growth; the prefix is already consumed, so
                    // leftover body bytes are later discarded up to the next 0x01.
                    if ((DateTime.Now - tmpTime).TotalSeconds > 5)
                    {
                        break;
                    }
                    else
                    {
                        // Any new data restarts the 5-second wait. For example, a body arriving
                        // slowly over 20 seconds still completes.
                        if (startTemp != ReceiveBuffer.Count)
                        {
                            tmpTime = DateTime.Now;
                            startTemp = ReceiveBuffer.Count;
                        }
                    }

                    Thread.Sleep(100);
                }
                #endregion
            }
        }
        private void HandlerData()
        {
            // Updated before the size check, so any complete frame keeps the link alive for Scan.
            LastScanTime = DateTime.Now;
            if (HandlerBuffer.Count < 10)
            {
                return;
            }
            NPMMessage message = new NPMMessage();
            // Strips the 8-byte prefix and the final extra byte. For example, prefix "…120" gives
            // cmdLength 121 and 129 buffered bytes, and bytes 8 to 127 (120 bytes) are decoded.
            message.Decoding(HandlerBuffer.Skip(8).Take(HandlerBuffer.Count - 9).ToList());
            // Tags whose Register is the command name take the property their RegNo names; a
            // machine event raises an alarm with its event code.
            foreach (var item in message.NPMCommand)
            {
                var type = item.GetType();
                // Each tag value is read by reflection from the command object's property named by
                // RegNo; addresses without such a property are skipped.
                UpdateIOTagValue(Addresses.Where(a => a.Value.Register == type.Name && type.GetProperty(a.Value.RegNo) != null)
                    .Select(a => new IOTagValueInfo(a.Key, type.GetProperty(a.Value.RegNo).GetValue(item))).ToArray());
                if (item is MachineEvent machineEvent)
                    AddAlarm(new { ALID = machineEvent.EventCode, ALTX = $"{machineEvent.EventCode}-{machineEvent.EventDetailCode}" });
            }
        }
        #region 覆盖创建写入命令
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }
        /// <summary>
        /// Looks up the project's "AlarmCommand" object and its AddAlarm(Dictionary) method on
        /// every call. It reads ALID and ALTX from the passed object dynamically and sends an Info
        /// alarm sourced from this machine, linked to "Alarm." plus FullName.
        /// </summary>
        private void AddAlarm(object secsAlarm)
        {
            IBaseObject AlarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];
            FastInvokeHandler Adda = DynamicEmitCalls.GetMethodInvoker(AlarmCommand.GetType().GetMethod("AddAlarm",
                new[] { typeof(Dictionary<string, object>) }));
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("AlarmType", ((dynamic)secsAlarm).ALID.ToString());
            d.Add("AlarmLevel", "Info");
            d.Add("AlarmValue", 0);
            d.Add("LimitValue", 0);
            d.Add("AlarmSource", Environment.MachineName);
            d.Add("AlarmContent", ((dynamic)secsAlarm).ALTX);
            d.Add("LinkAlarmPath", "Alarm." + FullName);
            Adda(AlarmCommand, new object[] { d });
        }
        /// <summary>
        /// Same lookup pattern as AddAlarm, but it calls RecoveryAlarm(Dictionary, object) with 0
        /// as the second argument.
        /// </summary>
        private void RecoveryAlarm(object secsAlarm)
        {
            IBaseObject AlarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];
            FastInvokeHandler Recovery = DynamicEmitCalls.GetMethodInvoker(AlarmCommand.GetType().GetMethod("RecoveryAlarm",
                new[] { typeof(Dictionary<string, object>), typeof(object) }));
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("AlarmType", ((dynamic)secsAlarm).ALID.ToString());
            d.Add("LinkAlarmPath", "Alarm." + FullName);
            d.Add("AlarmContent", ((dynamic)secsAlarm).ALTX);
            Recovery(AlarmCommand, new object[] { d, 0 });
        }
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return null;
        }
        /// <summary>
        /// Never touches the channel. It returns one byte: {1} for a command shorter than 14 bytes
        /// (for example 10 bytes), otherwise {4}.
        /// </summary>
        public byte[] SendCommand(byte[] cmd)
        {
            int code = 0;
            if (cmd.Length < 14)
            {
                code = 1;
            }
            else
            {
                code = 4;
            }
            return new byte[] { (byte)code };
        }
        /// <summary>
        /// Reads whatever channel 0 reports as available and returns null when nothing is waiting.
        /// A short read is copied into an exact-size array, for example Available 50 and read 30
        /// gives 30 bytes.
        /// </summary>
        internal byte[] Read()
        {
            int dataLength = Channels[0].Available;
            if (dataLength <= 0) return null;

            byte[] resp = new byte[dataLength];
            int recvLen = Channels[0].Read(resp, 0, dataLength);
            if (recvLen != dataLength)
            {
                var resp2 = new byte[recvLen];
                Array.Copy(resp, resp2, recvLen);

                return resp2;
            }

            return resp;
        }
        public override void Start()
        {
            // Asynchronous mode is set before base.Start so received frames are pushed to the device; the channel listens when its NetConfig Role makes it the server.
            Channels[0].ChannelConfig.ChannelMode = IOCore.Channel.ChannelMode.Asyn;
            // The flag is set before base.Start so that a started Scan thread does not exit at
            // once.
            _isWork = true;
            base.Start();
            if (IsRunning)
            {
                // Starts the 120-second window from now, so Scan does not reset before the first
                // frame arrives.
                LastScanTime = DateTime.Now;
                _thread = new Thread(Scan);
                _thread.Start();
            }
        }
        public override void Stop()
        {
            // Scan sees the cleared flag on its next pass and leaves its loop.
            _isWork = false;
            base.Stop();
        }
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }
        #endregion
        #region 全双工用到的变量
        private readonly ConcurrentDictionary<int, byte[]> ResponseBuffer = new ConcurrentDictionary<int, byte[]>();
        private readonly ConcurrentDictionary<int, AutoResetEvent> CommandWaiter = new ConcurrentDictionary<int, AutoResetEvent>();
        private readonly ConcurrentDictionary<DateTime, byte[]> ResponseCommandBuffer = new ConcurrentDictionary<DateTime, byte[]>();
        #endregion 全双工用到的变量
    }
}
