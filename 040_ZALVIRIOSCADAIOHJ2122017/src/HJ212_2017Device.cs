/*
 * Receives HJ212-2017 text packets over a network channel and turns their name=value fields into
 * tag values. Connect opens a NetChannel whose DataArrived handler appends raw bytes to
 * ReceiveBuffer, and Start builds addressDic and launches the Scan thread. Every 10 ms Scan calls
 * GetData, which cuts one CRLF-terminated packet off the buffer, drops it on an MN mismatch, and
 * looks up each field as "CN_name" in addressDic. Init must run before Start, because LoadFactors
 * fills the factor list and the register patterns that Start reads. Read and write commands do no
 * I/O.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.HJ212_2017
{
    /// <summary>
    ///     HJ212-2017 环保数据传输协议驱动
    /// </summary>
    public class HJ212_2017Device : VirtualDevice
    {
        private HJ212_2017Config _protocolConfig;
        private NetChannel _channel;
        private Thread _thread;
        private bool _isWork;
        /// <summary>
        /// Maps a tag's Register name to a format pattern whose {0} receives a factor code.
        /// </summary>
        private Dictionary<string,string> regStr;
        /// <summary>
        /// Factor list from the embedded table; each entry is matched against a tag's ExAddress by
        /// current or old code.
        /// </summary>
        private List<WRYZ> wryz;

        public override string ClassType
        {
            get => typeof(HJ212_2017Device).FullName + "," + typeof(HJ212_2017Device).Assembly.ManifestModule.Name;
            set { }
        }

        /// <summary>
        /// Filled by the DataArrived handler and drained by the Scan thread.
        /// </summary>
        public ConcurrentList<byte> ReceiveBuffer { get; set; }

        /// <summary>
        /// Used only by the Scan thread to hold the packet currently being decoded.
        /// </summary>
        private List<byte> HandlerBuffer { get; set; }

        /// <summary>
        /// 协议接受配置
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get => _protocolConfig;
            // The `as` cast stores null when the value is another config type.
            set => _protocolConfig = value as HJ212_2017Config;
        }

        internal HJ212_2017Config Hj212Config => _protocolConfig;

        public override ControlStrategy ControlType => ControlStrategy.ReadAndWrite;

        public override void Init()
        {
            ReceiveBuffer = new ConcurrentList<byte>();
            HandlerBuffer = new List<byte>();
            LoadFactors();

            base.Init();
        }

        /// <summary>
        /// Fills the pollutant table and the register patterns from the table shipped in this
        /// assembly (HJ212_2017.Factors.json).
        /// </summary>
        private void LoadFactors()
        {
            using (var stream = typeof(HJ212_2017Device).Assembly.GetManifestResourceStream("HJ212_2017.Factors.json"))
            using (var reader = new System.IO.StreamReader(stream, Encoding.UTF8))
            {
                // The JSON needs a "Factors" array of objects with Code, Name, OldCode and Unit,
                // and a "Registers" object mapping register names to patterns.
                var table = Newtonsoft.Json.Linq.JObject.Parse(reader.ReadToEnd());
                wryz = table["Factors"].ToObject<List<WRYZ>>();
                regStr = table["Registers"].ToObject<Dictionary<string, string>>();
            }
        }


        public override void Start()
        {
            _isWork = true;
            base.Start();
            addressDic = new Dictionary<string, IIOTag>();

            // Log tags are skipped; every other tag may produce several keys, one set per matching
            // factor.
            foreach (var item in IoTags.Values.Where(t=> t.TagType != TagType.Log))
            {
                foreach (var wry in wryz.Where(t=>t.Code == item.Address.ExAddress || t.OldCode == item.Address.ExAddress))
                {
                    if (regStr.TryGetValue(item.Address.Register, out string reg))
                    {
                        // Keys use the form RegNo_pattern. With RegNo "2011", a pattern "{0}-Rtd"
                        // and code "a21026", the key is "2011_a21026-Rtd", which GetData matches
                        // against CN plus field name.
                        var newReg = item.Address.RegNo + "_" + string.Format(reg, wry.Code);
                        // A second key for the old code makes packets that use either code reach
                        // the same tag.
                        var oldReg = item.Address.RegNo + "_" + string.Format(reg, wry.OldCode);
                        // The first tag registered for a key wins, and later duplicates are
                        // ignored. The else branch below instead overwrites, so there the last tag wins.
                        if (!addressDic.ContainsKey(newReg))
                        {
                            addressDic[newReg] = item;
                        }
                        if (!addressDic.ContainsKey(oldReg))
                        {
                            addressDic[oldReg] = item;
                        }
                    }
                    else
                    {
                        // Here the Register itself is the key, so it only matches in GetData when
                        // it already has the form CN_name.
                        addressDic[item.Address.Register] = item;
                    }
                }   
            }

            //创建扫描线程
            if (!IsRunning) return;
            // Resetting LastScanTime starts the 120 s silence window from the moment scanning
            // begins.
            LastScanTime = DateTime.Now;
            _thread = new Thread(Scan);
            _thread.Start();
        }

        private Dictionary < string, IIOTag> addressDic { get; set; }


        private void Scan(object obj)
        {
            while (_isWork)
            {
                try
                {
                    //先设置为成功，在有探针超过120s没刷新接收数据时，设置为结束循环
                    if (_channel == null ||  !_channel.IsConnected  || (DateTime.Now - LastScanTime).TotalSeconds > 120)
                    {
                        // A missing or disconnected channel, or more than 120 s without 6 or more
                        // buffered bytes, clears the buffer, marks the device Failure and breaks
                        // the loop, so this thread ends.
                        ReceiveBuffer.Clear();
                        ChannelErrorHandler();
                        OnNeedReset();

                        DeviceRunState = RunState.Failure;
                        break;
                    }
                    DeviceRunState = RunState.Normal;

                    //读取数据
                    GetData();
                }
                catch
                {
                    // ignored
                }

                // The 10 ms pause sets the polling rate and runs after exceptions too, which are
                // swallowed.
                Thread.Sleep(10);
            }
        }

        private void GetData()
        {
            // Under 6 bytes is never treated as a packet, and this path also leaves LastScanTime
            // unchanged.
            if (ReceiveBuffer.Count < 6)
            {
                return;
            }
            LastScanTime = DateTime.Now;
            HandlerBuffer.Clear();
            //获取到一串完整的数据
            bool isOk = false;
            int pos = 0;
            // Finds the first CR LF. If bytes 10 and 11 are 0x0D 0x0A, pos is 12 and bytes 0 to 11
            // are removed; anything after them waits for the next pass.
            for (var i = 0; i < ReceiveBuffer.Count - 1; i++)
            {
                if (ReceiveBuffer[i] == 0x0D && ReceiveBuffer[i + 1] == 0x0A)
                {
                    isOk = true;
                    pos = i + 2;
                    break;
                }
            }

            if (!isOk)
            {
                return;
            }

            HandlerBuffer.AddRange(ReceiveBuffer.GetAndRemoveRange(0, pos));
            string packStr = Encoding.UTF8.GetString(HandlerBuffer.ToArray());

            var dics = packStr.Split(';');
            // Substring(3) skips "MN=", so the field "MN=ABC" yields "ABC". A packet with no MN
            // field is dropped, even though it has already left the buffer.
            var mn = dics.FirstOrDefault(t => t.StartsWith("MN"))?.Substring(3);
            if (mn == null)
                return;

            // An empty configured MN accepts packets from any station.
            if (!string.IsNullOrEmpty(Hj212Config.MN) )
            {
                if (mn != Hj212Config.MN)
                    return;
            }

            var values = new List<WRYZItem>();
            foreach (var dic in dics)
            {
                // Fields are split on ';' and then on ',', so each name=value pair becomes its own
                // item.
                var items = dic.Split(',');
                foreach (var item in items)
                {
                    WRYZItem wRYZItem = new WRYZItem();
                    // The name is the non-blank run before '=', and the value the non-blank run
                    // after it. "a=1" gives name "a" and value "1"; an item without '=' has an
                    // empty name and is skipped.
                    wRYZItem.Name = Regex.Match(item, @"^\S{1,}(?=\=)").Value;
                    wRYZItem.Value = Regex.Match(item, @"(?<=\=)\S{1,}$").Value;
                    if (!string.IsNullOrEmpty(wRYZItem.Name))
                    {
                        values.Add(wRYZItem);
                    }
                }
            }


            List<IOTagValueInfo> list = new List<IOTagValueInfo>();

            // Tags whose Register is the literal "报文" receive the whole packet text.
            foreach (var item in IoTags.Values.Where(t => t.Address.Register == "报文"))
            {
                list.Add(new IOTagValueInfo { AddressId = item.Identity, Value = packStr, QualityStamp = DataQuality.Good });
            }


            // CN is the four digits between "CN=" and ';'. When there are none, cn is empty and
            // lookup keys start with "_".
            string cn = Regex.Match(packStr, @"(?<=CN\=)\d{4}(?=\;)").Value;
            foreach (var w in values)
            {
                var addr = cn + "_" + w.Name;
                if (addressDic.TryGetValue(addr, out IIOTag tag))
                {
                    list.Add(new IOTagValueInfo { AddressId = tag.Identity, Value = w.Value, QualityStamp = DataQuality.Good, TimeStamp = DateTime.Now });
                }
            }

            // Raw and field values are pushed together in one update per packet.
            UpdateIOTagValue(list.ToArray());
        }

        protected override InvokeResult Connect()
        {
            // Dropping any previous channel first removes its DataArrived subscription, so a
            // reconnect does not add a second handler.
            Disconnect();
            if (!string.IsNullOrEmpty(Hj212Config.IP))
            {
                NetHelper.ResolveIp(Hj212Config.IP);
            }
            else
            {
                NetHelper.GetDefaultAddress();
            }

            _channel = new NetChannel();

            // The channel uses the configured IP as written, along with the configured port.
            _channel.RemoteConfig = new NetConfig { Ip = Hj212Config.IP, Port = Hj212Config.Port };

            _channel.Init();

            _channel.DataArrived += ChannelOnDataArrived;

            var result = _channel.Open();

            ChannelStatus = ChannelStatus.Open;

            return result;
        }

        private void ChannelOnDataArrived(object sender, EventArgs eventArgs)
        {

            try
            {

                // Bytes are appended in arrival order; GetData consumes them from the front.
                var bytes = Read();
                ReceiveBuffer.AddRange(bytes);

            }
            catch
            {
                // ignored
            }

        }


        protected override InvokeResult Disconnect()
        {
            var result = new InvokeResult();
            if (_channel != null)
            {
                _channel.Close();
                // The handler is detached before the reference is cleared, so the closed channel
                // no longer feeds ReceiveBuffer.
                _channel.DataArrived -= ChannelOnDataArrived;
                _channel = null;
            }

            return result;
        }


        public override void Stop()
        {
            // Clearing the flag lets Scan leave its loop after its current pass.
            _isWork = false;
            base.Stop();
        }

        internal byte[] Read()
        {
            // Reads exactly the bytes reported as available. If 20 are available but 15 are read,
            // a 15-byte copy is returned.
            var available = _channel.Available;
            if (available <= 0)
            {
                return null;
            }
            byte[] receBuffer = new byte[available];
            int receiveCount = _channel.Read(receBuffer, 0, available);
            if (receiveCount != available)
            {
                byte[] data = new byte[receiveCount];
                Array.Copy(receBuffer, data, receiveCount);
                return data;
            }
            return receBuffer;
        }

        #region 重写


        /// <summary>
        /// Every address may join a read package, but no write package, and no command is ever
        /// built from either, because data arrives unrequested on the channel.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return null;
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }

        public override Channel CreateDefalutChannel()
        {
            var channel = base.CreateDefalutChannel();

            // When no driver info exists for DeviceType, the base channel is returned unchanged.
            var driveInfo = DriveInfo.GetDriveInfo(DeviceType);
            if (driveInfo == null) return channel;

            //设置通道的默认IP,端口为driverInfo中的值
            if (channel.RemoteConfig is NetConfig config)
            {
                config.Ip = driveInfo.DefaultIp;
                config.Port = driveInfo.DefaultPort;
            }
            return channel;
        }


        /// <summary>
        /// Both commands report success without touching the channel.
        /// </summary>
        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult{IsSuccess = true};
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult { IsSuccess = true };
        }

        #endregion
    }


    /// <summary>
    /// One entry of the factor table; Start matches both Code and OldCode against a tag's
    /// ExAddress.
    /// </summary>
    class WRYZ
    {
        public string Code { get; set; }   
        public string Name { get; set; }
        public string OldCode { get; set; }
        public string Unit { get; set; }
    }

    /// <summary>
    /// One name=value pair cut from a received packet.
    /// </summary>
    class WRYZItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
