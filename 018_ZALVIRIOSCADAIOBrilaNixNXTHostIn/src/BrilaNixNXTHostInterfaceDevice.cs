/*
 * Receives host-interface messages that the peer pushes over a single channel and turns them into
 * read-only tag values; no read or write commands are ever built. Start maps each tag's Register
 * to its ids and starts a Scan thread. That thread moves bytes from the IOController's buffer into
 * ReceiveBuffer, cuts length-prefixed frames out of them in GetData, and hands each frame to
 * HandlerData. HandlerData builds the command object named by the frame's first field and copies
 * its properties into the matching tags. Scan ends on Stop, and asks the base for a reset when the
 * channel drops or no frame has been handled for over two minutes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    public class BrilaNixNXTHostInterfaceDevice : RealDevice
    {
        public override int MaxWritePackageLength => 1;
        #region 基类实现

        public override string ClassType
        {
            // Joins the type's full name and its module file name with a comma; the setter
            // discards any value.
            get => typeof(BrilaNixNXTHostInterfaceDevice).FullName + "," + typeof(BrilaNixNXTHostInterfaceDevice).Assembly.ManifestModule.Name;
            set { }
        }

        [JsonIgnore]
        internal BrilaNixNXTHostInterfaceDeviceConfig BrilaNixNXTHostInterfaceDeviceConfig { get; private set; }

        public override ProtocolConfig ProtocolConfig
        {
            get => BrilaNixNXTHostInterfaceDeviceConfig;
            // Because of the as cast, a config of any other type is stored as null.
            set => BrilaNixNXTHostInterfaceDeviceConfig = value as BrilaNixNXTHostInterfaceDeviceConfig;
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        /// <summary>
        /// No read commands are sent, since CreateReadCommand returns null; data arrives only
        /// through the Scan thread.
        /// </summary>
        public override ControlStrategy ControlType => ControlStrategy.Passive;

        public override void Init()
        {
            // Both buffers are replaced on every Init, so bytes left over from an earlier run are
            // dropped.
            ReceiveBuffer = new ConcurrentList<byte>();
            this.HandlerBuffer = new List<byte>();

            base.Init();

            foreach (var ioAddress in base.Addresses)
            {
                //状态变量都只允许读
                ioAddress.Value.RwMode = ReadWriteMode.ReadOnly;
            }
        }

        protected override InvokeResult Connect()
        {
            return base.Connect();
        }

        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return new InvokeResult()
            {
                IsSuccess = true,
                Message = null
            };
        }

        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }

        #endregion

        #region 私有字段

        private int sessionId;

        private AutoResetEvent SVNRWaiter = new AutoResetEvent(false);

        private Dictionary<string, string> StatusVariableNameList = new Dictionary<string, string>();

        private bool _isWork = false;

        private List<string> TagSVIDs = new List<string>();
        private readonly ConcurrentDictionary<int, byte[]> ResponseBuffer = new ConcurrentDictionary<int, byte[]>();
        private readonly ConcurrentDictionary<int, AutoResetEvent> CommandWaiter = new ConcurrentDictionary<int, AutoResetEvent>();
        private readonly ConcurrentDictionary<DateTime, byte[]> ResponseCommandBuffer = new ConcurrentDictionary<DateTime, byte[]>();
        #endregion

        #region 接收数据

        private Thread _thread;

        /// <summary>
        /// 接收数据缓存
        /// </summary>
        public ConcurrentList<byte> ReceiveBuffer { get; set; }
        /// <summary>
        /// 处理用的List
        /// </summary>
        private List<byte> HandlerBuffer { get; set; }

        /// <summary>
        /// Maps each tag Register, which is a command name such as RECOVERYUP, to the ids of the
        /// tags bound to it; it is filled in Start before Scan runs.
        /// </summary>
        private ILookup<string, long> SVIDToTagId;

        private void Scan(object obj)
        {
            while (_isWork)
            {
                // Any exception, such as a parse error thrown by a command constructor, is
                // swallowed and the loop goes on after the 10 ms sleep.
                try
                {
                    // HandlerData refreshes LastScanTime on each parsed frame, so 120 seconds
                    // without a complete frame counts as a dead link, the same as a dropped
                    // channel.
                    if (Channels[0] == null || !Channels[0].IsConnected || (DateTime.Now - LastScanTime).TotalSeconds > 120)
                    {
                        ReceiveBuffer.Clear();
                        //清除未应答命令;
                        ChannelErrorHandler();
                        base.OnNeedReset();
                        break;
                    }

                    TakeReceived();

                    GetData();
                }
                catch
                {
                }

                System.Threading.Thread.Sleep(10);
            }
        }

        private void TakeReceived()
        {
            // Each pass removes the count seen at its start, and bytes that arrive meanwhile are
            // taken on the next pass.
            while (IOController.ReceiveBuffer.Count > 0)
            {
                int count = IOController.ReceiveBuffer.Count;
                ReceiveBuffer.AddRange(IOController.ReceiveBuffer.GetAndRemoveRange(0, count));
            }
        }

        private void GetData()
        {
            // A frame starts with a four-byte length, so nothing is taken until at least four
            // bytes are there.
            if (ReceiveBuffer.Count < 4)
                return;
            this.HandlerBuffer.Clear();
            DateTime start = DateTime.Now;
            //长度
            this.HandlerBuffer.AddRange(ReceiveBuffer.GetAndRemoveRange(0, 4));
            // The length is read big-endian on a little-endian host: bytes 00 00 00 1A are
            // reversed for BitConverter and give 26, the number of bytes that follow.
            var length = BitConverter.ToInt32(HandlerBuffer.Take(4).Reverse().ToArray(), 0);
            if (length < 0)
                return;
            // The five-second limit counts from the last time the buffer grew, so a slow but
            // steady sender is still waited for. On timeout the four length bytes are already
            // removed, and what has arrived stays in ReceiveBuffer.
            int preSize = ReceiveBuffer.Count;
            while (true)
            {
                TakeReceived();
                if (ReceiveBuffer.Count >= length)
                {
                    // Exactly length bytes are taken, and any following bytes stay for the next
                    // frame.
                    byte[] buff = ReceiveBuffer.GetAndRemoveRange(0, length);
                    this.HandlerBuffer.AddRange(buff);
                    // HandlerBuffer now holds the four length bytes and then the body, which is
                    // why HandlerData skips four.
                    HandlerData();
                    break;
                }
                else if ((DateTime.Now - start).TotalSeconds > 5)
                {
                    break;
                }
                if (preSize != ReceiveBuffer.Count)
                {
                    start = DateTime.Now;
                    preSize = ReceiveBuffer.Count;
                }
                Thread.Sleep(100);
            }
        }

        private void HandlerData()
        {
            LastScanTime = DateTime.Now;
            //命令名称
            int nameLength = HandlerBuffer.Count;
            // After the length comes the command as CommandWarp frames it: STX, the tab-separated
            // text, ETX. The message class named like the command parses the text, and tags whose
            // Register is that name take the property their RegNo names.
            var text = System.Text.Encoding.ASCII.GetString(HandlerBuffer.Skip(4).ToArray()).Trim('\x02', '\x03');
            // The first tab field picks the class, so text starting "RECOVERYUP" and a tab
            // resolves to RECOVERYUP in this namespace. An unknown name, or a type not deriving
            // from HostInterfaceCommand, drops the frame.
            var type = GetType().Assembly.GetType(typeof(HostInterfaceCommand).Namespace + "." + text.Split('\t')[0]);
            if (type == null || !typeof(HostInterfaceCommand).IsAssignableFrom(type))
                return;
            // Calls the constructor that takes a string, passing it the text without STX and ETX.
            var command = Activator.CreateInstance(type, text);
            // A command name with no tags yields an empty lookup group, so nothing is updated;
            // tags whose RegNo matches no public property, compared case-sensitively, are skipped.
            UpdateIOTagValue(SVIDToTagId[type.Name].Where(id => type.GetProperty(Addresses[id].RegNo) != null)
                .Select(id => new IOTagValueInfo(id, type.GetProperty(Addresses[id].RegNo).GetValue(command))).ToArray());
        }

        #endregion

        #region 发送

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress) => false;

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage) => null;
        /// <summary>
        /// Returns the bytes the channel has available, or null when there are none, trimmed to the
        /// count Read actually returned.
        /// </summary>
        internal byte[] Read()
        {
            int readLen = this.Channels[0].Available;

            if (readLen <= 0)
            {
                return null;
            }

            byte[] bys = new byte[readLen];
            int len = this.Channels[0].Read(bys, 0, readLen);

            if (len != readLen)
            {
                byte[] ret = new byte[len];
                Array.Copy(bys, ret, len);
                return ret;
            }
            return bys;
        }
        public override void Start()
        {
            // Asynchronous mode, set before base.Start opens the channel, pushes received frames to
            // the device; the channel listens when its NetConfig Role makes it the server.
            Channels[0].ChannelConfig.ChannelMode = ChannelMode.Asyn;
            this._isWork = true;
            // Built before base.Start and before the Scan thread, so HandlerData always finds it
            // set.
            this.SVIDToTagId = this.Addresses.ToLookup(t => t.Value.Register, t => t.Key);
            this.TagSVIDs = this.Addresses.Select(t => t.Value.Register).ToList();
            base.Start();
            // The Scan thread starts only if base.Start left the device running; LastScanTime is
            // reset first so the two-minute check does not fire at once.
            if (IsRunning)
            {
                LastScanTime = DateTime.Now;
                _thread = new Thread(Scan);
                _thread.Start();
            }
        }

        public override void Stop()
        {
            // Scan sees the flag at its next loop test and exits without asking for a reset.
            this._isWork = false;
            base.Stop();
        }
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage) => null;

        #endregion


    }
}
