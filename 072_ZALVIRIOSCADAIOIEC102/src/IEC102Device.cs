/*
 * Polls an energy meter over TCP and pushes the decoded readings into the tag system. Start turns
 * each tag whose Register name is a key of FuntionCode into an entry of regCmdIndex, keyed by
 * RegNo, the record command byte and the item position, and then starts the Scan thread. Scan
 * calls PowerUpdaete for records 0x10, 0x11 and 0x13 every second. Each call sends a time-stamped
 * query, reads reply frames, decodes BCD values block by block, and looks tags up with the same
 * key shape. BeforeConnect creates the TcpComm whose Connected event triggers HandShark, and Stop
 * disposes it. The framework's read and write packaging is switched off, so in this class tags are
 * updated by the polling thread.
 */
using Newtonsoft.Json;
using SCADA.Comm;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.IEC102
{
    public class IEC102Device : VirtualDevice
    {
        /// <summary>
        /// Appended to by _channel_DataArrived with the bytes that Read returns.
        /// </summary>
        public ConcurrentList<byte> ReceiveBuffer { get; set; } = new ConcurrentList<byte>();
        /// <summary>
        /// Created in BeforeConnect only while it is null, and disposed and set to null in Stop, so
        /// the next connect cycle builds a fresh one from the current config.
        /// </summary>
        private TcpComm TcpComm { get; set; }
        private List<byte> HandlerBuffer { get; set; }
        /// <summary>
        /// Time of the last TcpComm.Restart triggered by a 0x85 reply. PowerUpdaete restarts again
        /// only once 60 seconds have passed since this value.
        /// </summary>
        private DateTime lastResetTime { get; set; } = DateTime.Now;
        //IEC102设备功能码字典
        private Dictionary<string, IEC102DetectionItem> FuntionCode { get; } = new Dictionary<string, IEC102DetectionItem>
        {
            { "正向有功总", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=1,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x00,0x00}} },
            { "正向有功峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=2,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x00,0x00}} },
            { "正向有功平", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=3,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x01,0x00}} },
            { "正向有功谷", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=4,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x02,0x00}} },
            { "正向有功尖峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=5,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x03,0x00}} },
            { "感性无功总", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=6,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x04,0x00}} },
            { "感性无功峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=7,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x04,0x00}} },
            { "感性无功平", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=8,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x05,0x00}} },
            { "感性无功谷", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=9,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x06,0x00}} },
            { "感性无功尖峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=10,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x07,0x00}} },
            { "容性无功总", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=11,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x08,0x00}} },
            { "容性无功峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=12,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x00,0x01}} },
            { "容性无功平", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=13,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x01,0x01}} },
            { "容性无功谷", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=14,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x02,0x01}} },
            { "容性无功尖峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=15,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x03,0x01}} },
            { "反向有功总", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=16,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x04,0x01}} },
            { "反向有功峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=17,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x05,0x01}} },
            { "反向有功平", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=18,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x06,0x01}} },
            { "反向有功谷", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=19,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x07,0x01}} },
            { "反向有功尖峰", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x11, Index=20,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x00,0x08,0x01}} },
            { "正向有功总电量", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x10, Index=1,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x01,0x00,0x01}} },
            { "感性无功总电量", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x10, Index=2,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x01,0x00,0x01}} },
            { "容性无功总电量", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x10, Index=3,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x01,0x01,0x01}} },
            { "反向有功总电量", new IEC102DetectionItem(){ ByteCount = 4, CmdNum = 0x10, Index=4,DecimalPlaces = 2,FunctionCode = new List<byte>{0x00,0x01,0x01,0x01}} },
            { "瞬时总有功功率", new IEC102DetectionItem(){ ByteCount = 3, CmdNum = 0x13, Index=1,DecimalPlaces = 4,FunctionCode = new List<byte>{0x02,0x03,0x00,0x00}} },
            { "瞬时A相有功功率", new IEC102DetectionItem(){ ByteCount = 3, CmdNum = 0x13, Index=2,DecimalPlaces = 4,FunctionCode = new List<byte>{0x02,0x03,0x01,0x00}} },
            { "瞬时B相有功功率", new IEC102DetectionItem(){ ByteCount = 3, CmdNum = 0x13, Index=3,DecimalPlaces = 4,FunctionCode = new List<byte>{0x02,0x03,0x02,0x00}} },
            { "瞬时C相有功功率", new IEC102DetectionItem(){ ByteCount = 3, CmdNum = 0x13, Index=4,DecimalPlaces = 4,FunctionCode = new List<byte>{0x02,0x03,0x03,0x00}} },
            { "瞬时无功功率", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=5,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x05,0x00,0x00}} },
            { "瞬时A相无功功率", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=6,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x05,0x01,0x00}} },
            { "瞬时B相无功功率", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=7,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x05,0x02,0x00}} },
            { "瞬时C相无功功率", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=8,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x05,0x03,0x00}} },
            { "瞬时总功率因数", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=9,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x06,0x00,0x00}} },
            { "瞬时A相功率因素", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=10,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x06,0x01,0x00}} },
            { "瞬时B相功率因素", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=11,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x06,0x02,0x00}} },
            { "瞬时C相功率因素", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=12,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x06,0x03,0x00}} },
            { "A相电流", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=13,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x05,0x00,0x00}} },
            { "B相电流", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=14,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x05,0x01,0x00}} },
            { "C相电流", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=15,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x05,0x02,0x00}} },
            { "A相电压", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=16,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x01,0x01,0x00}} },
            { "B相电压", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=17,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x01,0x02,0x00}} },
            { "C相电压", new IEC102DetectionItem(){ ByteCount = 2, CmdNum = 0x13, Index=18,DecimalPlaces = 2,FunctionCode = new List<byte>{0x02,0x01,0x03,0x00}} },
            { "频率", new IEC102DetectionItem(){ ByteCount = 2, Index = 2, FunctionCode = new List<byte>{ 0x02, 0x80, 0x00, 0x02 } } },
            { "组合无功1总电能", new IEC102DetectionItem(){ ByteCount = 4, Index = 2, FunctionCode = new List<byte>{ 0x00, 0x03, 0x00, 0x00 } }}
        };
        /// <summary>
        /// Maps "{RegNo}_{command byte as two hex digits}_{Index}" to the tag that receives that
        /// value. It is rebuilt in Start and read after each poll in PowerUpdaete. For example,
        /// RegNo 1234 with register 正向有功峰 (CmdNum 0x11, Index 2) gives the key 1234_11_2.
        /// </summary>
        Dictionary<string, IIOTag> regCmdIndex = new Dictionary<string, IIOTag>();
        /// <summary>
        /// 设备类型名称
        /// </summary>
        public override string ClassType
        {
            get
            {
                // The setter ignores its value; the name is always rebuilt from this type's full
                // name and its assembly's manifest module name, separated by a comma.
                return typeof(IEC102Device).FullName + "," + typeof(IEC102Device).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }

        /// <summary>
        /// 控制策略
        /// </summary>
        public override ControlStrategy ControlType => ControlStrategy.ON_REQUEST;

        protected override void BeforeConnect()
        {
            base.BeforeConnect();

            // TcpComm survives reconnects and is rebuilt only after Stop has nulled it, so the
            // Connected handler is attached once per TcpComm and HandShark is not subscribed
            // twice.
            if (TcpComm == null)
            {
                TcpComm = new TcpComm(IEC102Config.IpAddress, IEC102Config.Port);
                // This is the response timeout used by the ReadBytes calls in HandShark and
                // PowerUpdaete.
                TcpComm.RespondTimeOut = 3000;
                TcpComm.Connected += TcpComm_Connected;
                // Connect itself does not wait; it reads ConnectState once. This pause happens
                // only when a new TcpComm was just created.
                Thread.Sleep(3000);
            }
        }

        private void TcpComm_Connected(object sender, EventArgs e)
        {
            // Every Connected event sends the handshake frame again. So if a TcpComm.Restart from
            // PowerUpdaete raises Connected, a fresh handshake follows.
            HandShark();
        }

        protected override InvokeResult Connect()
        {
            // Success reflects only the current ConnectState; no frame is exchanged here.
            return new InvokeResult
            {
                IsSuccess = TcpComm.ConnectState == ConnectStates.Connected ? true : false
            };
        }
        /// <summary>
        /// Set by Start and cleared by Stop. Scan checks it only between full poll cycles, so a
        /// cycle already under way still makes its three PowerUpdaete calls first.
        /// </summary>
        private bool _isWork;

        #region 通道
        private NetChannel _channel;


        private void _channel_DataArrived(object sender, EventArgs e)
        {
            // Any exception from Read or AddRange is swallowed, so a failed read on the channel
            // simply adds nothing to ReceiveBuffer.
            try
            {
                var dataBytes = Read();
                ReceiveBuffer.AddRange(dataBytes);
            }
            catch
            {

            }
        }
        #endregion
        #region  属性
        /// <summary>
        /// OutPut 通信配置
        /// </summary>
        [JsonIgnore]
        internal IEC102Config IEC102Config { get; private set; }
        /// <summary>
        /// 通信规约配置
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get => IEC102Config;
            // The cast uses as, so assigning any ProtocolConfig that is not an IEC102Config leaves
            // IEC102Config null.
            set => IEC102Config = value as IEC102Config;
        }

        public override int MaxWritePackageLength
        {
            // Reading this property throws NotImplementedException.
            get => throw new NotImplementedException();
        }

        /// <summary>
        /// 当前IO地址在打包时，是否可添加到当前读IO数据包
        /// 每个规约都可以重写这个方法，在添加前进行一些， 特殊业务判断处理，如功能码等
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Returning false keeps every address out of read packages. Values reach tags through
            // the Scan thread and PowerUpdaete instead of the framework's command path.
            return false;
        }


        #endregion

        #region 通信相关
        /// <summary>
        /// Runs Scan. It is started in Start without setting IsBackground, so it is a foreground
        /// thread that keeps the process alive until _isWork goes false and the loop ends.
        /// </summary>
        private Thread _thread;

        public override void Init()
        {
            base.Init();

        }

        public override void Start()
        {
            _isWork = true;

            base.Start();
            // Polling and the tag map are set up only when base.Start has left the device running.
            if (IsRunning)
            {
                LastScanTime = DateTime.Now;
                // Cleared so that a restart does not keep keys from the tags of a previous run,
                // and Add below does not meet old keys.
                regCmdIndex.Clear();
                _thread = new Thread(Scan);
                _thread.Start();

                foreach (var item in IoTags)
                {
                    // Tags with no Register name, or whose name is not a key of FuntionCode, get
                    // no entry and are never updated by the poll.
                    if (!string.IsNullOrEmpty(item.Address.Register))
                    {
                        if (FuntionCode.TryGetValue(item.Address.Register, out IEC102DetectionItem detectionItem))
                        {
                            // Start reads CmdNum and Index from the matched entry. X2 turns 0x11
                            // into "11", the same text PowerUpdaete builds from recordAddr.
                            // Dictionary.Add throws on a repeated key, so two tags whose RegNo,
                            // CmdNum and Index all match make Start throw.
                            regCmdIndex.Add($"{item.Address.RegNo}_{detectionItem.CmdNum.ToString("X2")}_{detectionItem.Index}", item);
                        }
                    }
                }
            }
        }

        public override void Stop()
        {
            _isWork = false;
            TcpComm.Dispose();
            // Nulling it makes the next BeforeConnect build a new connection from the current
            // config.
            TcpComm = null;
            base.Stop();
        }
        /// <summary>
        /// 握手
        /// </summary>
        private void HandShark()
        {
            //上行
            List<byte> data = new List<byte> { 0x68, 0x11, 0x00, 0x68, 0x4E, 0xFF, 0x69, 0x01, 0x05, 0x00, 0x00, 0x70, 0x08, 213, 213, 213, 213, 213, 213, 213, 213, 0xDC, 0x16 };
            // The same fixed frame is sent on every connect. After a successful send, one six-byte
            // reply is read and then discarded; its content does not change what Connect reports.
            if (TcpComm.SendBytes(data))
            {
                var readBytes = TcpComm.ReadBytes(new List<global::SCADA.Comm.ResponseInfo>
                {
                    //长度6
                    new global::SCADA.Comm.ResponseInfo(global::SCADA.Comm.ResponseType.Length){ Length=6},
                });

            }
        }
        /// <summary>
        /// 数据更新
        /// </summary>
        /// <param name="recordAddr">0x10/0x11/0x13</param>
        /// <param name="bodyItemLen">第一个地址项之后的数据长度</param>
        /// <param name="itemCount">数据项数量</param>
        private void PowerUpdaete(byte recordAddr, int bodyItemLen, int itemCount)
        {
            // Any exception anywhere in the poll is swallowed here, so one bad exchange ends this
            // call without stopping Scan. Values gathered before the failure are then not pushed,
            // because UpdateIOTagValue runs only at the end.
            try
            {

                //下行查询
                List<byte> downData = new List<byte> { 0x68, 0x0E, 0x00, 0x68, 0x4B, 0xFF, 0x66, 0x01, 0x05, 0x01, 0x00, recordAddr, 0xFF };
                // The query carries the time 15 minutes before now, in BCD. Each two-digit decimal
                // field is printed and re-read as hex, so minute 52 becomes 0x52 and hour 9
                // becomes 0x09. The year is first reduced to its last two digits.
                DateTime time = DateTime.Now.AddMinutes(-15);
                var year = Convert.ToByte((time.Year % 100).ToString("D2"), 16);
                var month = Convert.ToByte((time.Month).ToString("D2"), 16);
                var day = Convert.ToByte((time.Day).ToString("D2"), 16);
                var hour = Convert.ToByte((time.Hour).ToString("D2"), 16);
                var minute = Convert.ToByte((time.Minute).ToString("D2"), 16);
                downData.Add(year);
                downData.Add(month);
                downData.Add(day);
                downData.Add(hour);
                downData.Add(minute);
                //SX = +倒数第二位所有字节求和；
                var sx = (downData.Skip(4).ToList().Sum(t => t)) & 0xFF;
                downData.Add((byte)sx);
                downData.Add(0x16);



                if (TcpComm.SendBytes(downData))
                {
                    // Collects decoded values per register address across all frames of this poll.
                    // A later block with the same address replaces the earlier list.
                    Dictionary<string, List<double>> keyValues = new Dictionary<string, List<double>>();
                    while (true)
                    {
                        //上行
                        var readBytes = TcpComm.ReadBytes(new List<global::SCADA.Comm.ResponseInfo>
                        {
                            // Three bytes are read first, then the lambda supplies the length. It
                            // returns 3 when the first byte is 0x10; otherwise it reads bytes 1
                            // and 2 as a little-endian count and adds 3, so 0x3A, 0x00 gives 58 +
                            // 3 = 61.
                            new global::SCADA.Comm.ResponseInfo(global::SCADA.Comm.ResponseType.LengthAndUnknownLength){ Length = 3,  ComputeLengthFromData = data=>
                                {

                                //当下行齐是无数据应答时，返回3
                                if (data[0] == 0x10)
                                    {
                                        return 3;
                                    }
                                    else
                                    {
                                        return (data[2] << 8) + data[1] + 3;
                                    }
                                }
                            },
                        });
                        // A default result ends the read loop; values collected so far are still
                        // pushed below.
                        if (readBytes == default)
                        {
                            break;
                        }
                        else if (readBytes.Count > 12)
                        {

                            // Byte 11 sits where the query carried recordAddr, so it is compared
                            // with that. A frame for another record is ignored and the loop reads
                            // the next frame. The body starts at byte 12.
                            byte reqAddr = readBytes[11];
                            byte[] bodyData = readBytes.Skip(12).ToArray();
                            if (reqAddr == recordAddr)
                            {
                                // Blocks are bodyItemLen apart: 9 header bytes plus the values,
                                // giving 9 + 4×4 = 25 for 0x10, 9 + 20×4 = 89 for 0x11 and 9 + 4×3
                                // + 14×2 = 49 for 0x13. The strict < parses a block only if more
                                // bytes follow it. With a 52-byte body the limit is 52 − 25 = 27,
                                // so i takes 0 and 25 and stops at 50.
                                for (int i = 0; i < bodyData.Length - bodyItemLen; i += bodyItemLen)
                                {
                                    
                                        // A failure in any item of the block, such as a non-BCD
                                        // byte, discards the whole block, because the inner catch
                                        // rethrows to this one.
                                        try
                                        {
                                            // A block whose first byte is 0xE1 is skipped and
                                            // leaves no entry in keyValues.
                                            if (bodyData[i] != 0xe1)
                                            {
                                                // The register address is bytes i+2 and i+1 as hex,
                                                // high byte first. Bytes 0x34, 0x12 give "1234",
                                                // which must equal the tag's RegNo text for a key to
                                                // match.
                                                var addr = bodyData[i + 2].ToString("X2") + bodyData[i + 1].ToString("X2");//寄存器
                                                List<double> values = new List<double>();
                                            //功能码
                                            Console.WriteLine(BitConverter.ToString(bodyData.Skip(i + 3).Take(6).ToArray()));

                                                for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
                                                {
                                                    try
                                                    {

                                                        //DR故障查询，只返回项目使用到的电能、电流、功率
                                                        if (reqAddr == 0x10 || reqAddr == 0x11)
                                                        {
                                                            //前9个为上行数据头结构
                                                            var itemStartIndex = i + 9 + itemIndex * 4;
                                                            // Bytes are taken in reverse, joined as hex and
                                                            // parsed as a decimal number. Little-endian BCD
                                                            // 0x56, 0x34, 0x12, 0x00 gives "00123456", then
                                                            // 123456, and 1234.56 after dividing by 100. A
                                                            // nibble above 9 makes double.Parse throw.
                                                            string value = "";
                                                            for (int kk = 0; kk < 4; kk++)
                                                            {
                                                                value += bodyData[itemStartIndex + 4 - 1 - kk].ToString("X2");
                                                            }
                                                            var v1 = double.Parse(value) / Math.Pow(10, 2);
                                                            values.Add(v1);
                                                        }
                                                        //实时数据UA,UB,UC,IA,IB,IC,PA,PB,PC,QA,QB,QC
                                                        else if (reqAddr == 0x13)
                                                        {
                                                            //前4项为有功功率，每项3个Byte
                                                            if (itemIndex <= 3)
                                                            {
                                                                //前9个为上行数据头结构
                                                                var itemStartIndex = i + 9 + itemIndex * 3;
                                                                // Items 0 to 3 take three bytes each from i+9. They
                                                                // are decoded like the energy values but divided by
                                                                // 10^4, so 0x78, 0x56, 0x34 gives 345678 / 10000 =
                                                                // 34.5678.
                                                                string value = "";
                                                                for (int kk = 0; kk < 3; kk++)
                                                                {
                                                                    value += bodyData[itemStartIndex + 3 - 1 - kk].ToString("X2");
                                                                }
                                                                var v1 = double.Parse(value) / Math.Pow(10, 4);
                                                                values.Add(v1);
                                                            }
                                                            //第5项到第18项，每项2个Byte
                                                            else if (itemIndex > 3)
                                                            {
                                                                // Items 4 to 17 start after the 12 bytes of the
                                                                // three-byte items. Item 4 begins at i + 21 and each
                                                                // later item 2 bytes further on, so item 17 ends at
                                                                // i + 48, the last byte of a 49-byte block.
                                                                var itemStartIndex = i + 9 + 12 + (itemIndex - 4) * 2;
                                                                //小端模式排序
                                                                string value = "";
                                                                for (int kk = 0; kk < 2; kk++)
                                                                {
                                                                    value += bodyData[itemStartIndex + 2 - 1 - kk].ToString("X2");
                                                                }

                                                                // The divisor depends on the item: 100 for items
                                                                // 4–7, 1000 for 8–11, 100 for 12–14 and 10 for
                                                                // 15–17. Bytes 0x50, 0x22 at item 15 give 2250 / 10
                                                                // = 225.0.
                                                                if (itemIndex <= 7)
                                                                {
                                                                    var d = double.Parse(value) / Math.Pow(10, 2);
                                                                    values.Add(d);

                                                                }
                                                                else if (itemIndex <= 11)
                                                                {
                                                                    var d = double.Parse(value) / Math.Pow(10, 3);
                                                                    values.Add(d);
                                                                }
                                                                else if (itemIndex <= 14)
                                                                {
                                                                    var d = double.Parse(value) / Math.Pow(10, 2);
                                                                    values.Add(d);
                                                                }
                                                                else if (itemIndex <= 17)
                                                                {
                                                                    var d = double.Parse(value) / Math.Pow(10, 1);
                                                                    values.Add(d);
                                                                }
                                                            }
                                                        }

                                                    }
                                                    catch (Exception)
                                                    {
                                                        // Rethrowing hands the failure to the block-level
                                                        // catch, which drops this block's values.
                                                        throw;
                                                    }
                                                }
                                                // The list is stored only after all itemCount values
                                                // decoded, in order, so position s in the list is
                                                // item s of the block.
                                                keyValues[addr] = values;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                           
                                        }
                                   
                                }
                                // After a matching frame, only record 0x10 keeps reading; its loop
                                // runs until a default result or a frame of 12 bytes or fewer.
                                // Records 0x11 and 0x13 stop after their first matching frame.
                                if (reqAddr != 0x10)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A frame of 12 bytes or fewer ends the poll. When its second byte is
                            // 0x85, TcpComm is restarted, at most once per 60 seconds as tracked
                            // by lastResetTime.
                            if (readBytes[1] == 0x85)
                            {
                                if ((DateTime.Now - lastResetTime).TotalSeconds >= 60)
                                {
                                    lastResetTime = DateTime.Now;
                                    TcpComm.Restart();
                                }
                            }
                            break;
                        }
                    }

                    //更新值
                    List<IOTagValueInfo> valueInfos = new List<IOTagValueInfo>();
                    foreach (var item in keyValues)
                    {
                        for (int s = 0; s < item.Value.Count; s++)
                        {
                            // Rebuilds the key from Start using the address, the record byte and
                            // the 1-based position. The second value from register 1234 in a 0x11
                            // reply looks up 1234_11_2. A value with no matching tag is dropped.
                            var regDro = $"{item.Key}_{recordAddr.ToString("X2")}_{s + 1}";
                            if (regCmdIndex.TryGetValue(regDro, out var tag))
                            {
                                valueInfos.Add(new IOTagValueInfo()
                                {
                                    AddressId = tag.Identity,
                                    Value = item.Value[s],
                                    QualityStamp = IOCore.Device.DataQuality.Good,
                                });
                            }
                        }
                    }
                    // Runs even when no tag matched, passing an empty array.
                    UpdateIOTagValue(valueInfos.ToArray());
                }

            }
            catch
            {

            }
        }
       
        private void Scan(object obj)
        {
            while (_isWork)
            {
                // One cycle polls records 0x10, 0x11 and 0x13 in that order, each with its block
                // length and item count, then pauses one second. A failed poll ends only that
                // call, because PowerUpdaete swallows its exceptions.
                PowerUpdaete(0x10, 25, 4);
                PowerUpdaete(0x11, 89, 20);
                PowerUpdaete(0x13, 49, 18);
                Thread.Sleep(1000);
            }
        }

        private void GetData()
        {
        }
        #endregion


        /// <summary>
        /// 当前IO地址在打包时，是否可添加到当前写IO数据包
        /// 每个规约都可以重写这个方法，在添加前进行一些， 特殊业务判断处理，如功能码等
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Returning false keeps every address out of write packages too. With
            // CreateWriteCommand returning null and InvokeWriteCommand throwing, this device
            // offers no write path.
            return false;
        }

        /// <summary>
        /// 读数据 打包后，创建 读命令  
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <returns></returns>
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // No read command is built; readings come from the Scan thread.
            return null;
        }

        private List<byte> CreateCommand(List<byte> functioncode)
        {
            return null;

        }
        /// <summary>
        /// 写数据 打包后，创建 写命令 
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <returns></returns>
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }

        /// <summary>
        /// Returns null when nothing is waiting, and otherwise the bytes read.
        /// </summary>
        internal byte[] Read()
        {
            int count = _channel.Available;

            if (count <= 0)
            {
                return null;
            }

            byte[] bytes = new byte[count];

            var readCount = _channel.Read(bytes, 0, count);

            // If the read returns fewer bytes than Available reported, the array is trimmed to
            // readCount so that no unfilled zero bytes are passed on.
            if (readCount != count)
            {
                byte[] buffer = new byte[readCount];
                Array.Copy(bytes, buffer, readCount);
                return buffer;
            }
            return bytes;
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            throw new NotImplementedException();
        }


        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            throw new NotImplementedException();
        }
    }
}
