/*
 * Speaks IEC 60870-5-104 to one outstation over TCP and turns received measurement frames into tag
 * value updates. Connect creates the link once and sends the start-data and general-interrogation
 * frames, which Comm_Connected also sends on each connection event. Received frames pass through
 * Comm_DataReceived into GetData, which records the peer's send number in sIndex and decodes type
 * 13, 15 and 21 ASDUs by object address. A Scan thread, started by Start and stopped by Stop,
 * sends S frames and counter interrogations numbered from sendIndex, and calls Restart on the link
 * after a minute without decoded data.
 */
using Newtonsoft.Json;
using SCADA.Comm;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.IEC104
{
    /// <summary>
    /// IEC-60870-5-104 设备
    /// 使用TCP/IP协议进行通讯
    /// </summary>
    public class IEC104Device : VirtualDevice
    {


        /// <summary>
        /// 设备通讯类型
        /// </summary>
        public override string ClassType { get => typeof(IEC104Device).FullName + "," + typeof(IEC104Device).Assembly.ManifestModule.Name; set { } }
        public override ControlStrategy ControlType => ControlStrategy.Cycle;
        private TcpComm comm;

        /// <summary>
        /// Later calls reuse the existing link. After a one-second wait, the result reports the
        /// connect state, and the start sequence is sent only when connected.
        /// </summary>
        protected override InvokeResult Connect()
        {
            if (comm == null)
            {
                // Framing reads a two-byte header and takes byte 1, the APDU length byte, as the
                // count of bytes that follow.
                comm = new TcpComm(IEC104Config.IpAddress, IEC104Config.Port, new global::SCADA.Comm.ResponseInfo(global::SCADA.Comm.ResponseType.LengthAndUnknownLength) { Length = 2, ComputeLengthFromData = (data) => { return data[1]; } });
                comm.Connected += Comm_Connected;
                comm.DataReceived += Comm_DataReceived;
            }
            Thread.Sleep(1000);
            if (comm.ConnectState == ConnectStates.Connected)
            {
                SendSubscribe();
            }
            return new InvokeResult { IsSuccess = comm.ConnectState == ConnectStates.Connected };
        }

        /// <summary>
        /// Sends STARTDT activation (control byte 7), waits three seconds, then sends a general
        /// interrogation with send number 0. The caller is blocked for about three seconds.
        /// </summary>
        private void SendSubscribe()
        {
            List<byte> command = new List<byte>
            {
                104,
                //长度
                4,
                //启动激活
                7,
                0,
                0,
                0
            };
            comm.SendBytes(command.ToArray());
            Thread.Sleep(3000);
            //总召唤
            List<byte> command1 = new List<byte>
            {
                104,
                14,
                0,
                0,
                0,
                0,
                100,
                1,
                6,
                
                0,
                1,
                0,
                0,
                0,
                0,
                20
            };
            // Type 100, one object, cause 6, common address 1, object address 0, qualifier 20.
            // Length 14 counts the 4 control bytes and 10 ASDU bytes.
            comm.SendBytes(command1.ToArray());
            sendIndex = 1;

        }

        private void Comm_Connected(object sender, EventArgs e)
        {
            SendSubscribe();
        }

        /// <summary>
        /// Decoding exceptions are swallowed, so a malformed frame updates no tags and leaves
        /// LastScanTime unchanged.
        /// </summary>
        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            try
            {
                GetData(e.ReceivedData.ToList());
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Set through ProtocolConfig, where a config of another type becomes null.
        /// </summary>
        [JsonIgnore]
        internal IEC104Config IEC104Config { get; private set; }
        /// <summary>
        /// 设备协议配置
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => IEC104Config; set => IEC104Config = value as IEC104Config; }
        public override int MaxWritePackageLength => throw new NotSupportedException();
        /// <summary>
        /// No address ever joins a read package, so no polling is built and values come only from
        /// GetData.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }
        public override void Init()
        {
            base.Init();
        }
        /// <summary>
        /// _isWork is set before base.Start so the loop condition holds. The timers restart from
        /// now, and Scan runs only if the base marked the device running.
        /// </summary>
        public override void Start()
        {
            _isWork = true;
            base.Start();
            lastSframeSendTime = DateTime.Now;
            if (IsRunning)
            {
                LastScanTime = DateTime.Now;
                lastYaoMaiTime = LastScanTime;
                _thread = new Thread(Scan);

                _thread.Start();
            }
        }

        /// <summary>
        /// Loops once a second until _isWork clears, and swallows errors per pass. The watchdog
        /// relies on LastScanTime, which only decoded type 13, 15 and 21 frames move. After
        /// OnFailed and Restart, the loop breaks and this thread ends.
        /// </summary>
        private void Scan(object obj)
        {
            while (_isWork)
            {
                try
                {
                    // An S frame (control byte 1) is sent roughly every three seconds. Its receive
                    // sequence number is the last seen I-frame number plus one, shifted left one
                    // bit and little-endian. For example, sIndex 5 gives 6 << 1 = 12, which goes
                    // out as bytes 12, 0. Received frames do not push this timer forward, so
                    // received I frames are acknowledged at least every three seconds.
                    if ((DateTime.Now - lastSframeSendTime).TotalSeconds > 3)
                    {
                        lastSframeSendTime = DateTime.Now;
                        List<byte> command = new List<byte>(6)
                    {
                        104,
                         //长度
                        4,
                        1,
                        0
                    };
                        int re_sIndex = sIndex + 1;
                        command.AddRange(BitConverter.GetBytes((short)(re_sIndex << 1)));
                        comm.SendBytes(command.ToArray());

                        Logger.Info($"发送s帧,序号:{re_sIndex}");
                    }
                    if ((DateTime.Now - LastScanTime).TotalSeconds > 60)//一分钟没数据主动断开，然后重连
                    {
                        OnFailed();
                        comm.Restart();
                        DeviceRunState = RunState.Disconnected;
                        break;
                    }
                    // The 15-second timer resets even when no tag uses the 遥脉 register, and then
                    // nothing is sent.
                    if ((DateTime.Now - lastYaoMaiTime).TotalSeconds > 15)
                    {
                        lastYaoMaiTime = DateTime.Now;
                        if(this.IoTags.Values.Any(t=>t.Address.Register== "遥脉"))
                        {
                            //读取遥脉值
                            List<byte> command = new List<byte>
                    {
                        104,
                        14,
                        0,
                        0,
                        0,
                        0,
                        101,
                        1,

                        6,
                        0,
                        1,
                        0,
                        0,
                        0,
                        0,
                        5
                    };
                            // Type 101, cause 6, common address 1, qualifier 5. N(S) and N(R) are
                            // shifted left one bit, little-endian: sendIndex 1 and sIndex 5 give
                            // bytes 2, 0, 12, 0.
                            byte[] ns = BitConverter.GetBytes((short)(sendIndex << 1));
                            byte[] nr = BitConverter.GetBytes((short)(((sIndex + 1) & 0x7FFF) << 1));
                            command[2] = ns[0];
                            command[3] = ns[1];
                            command[4] = nr[0];
                            command[5] = nr[1];
                            // Wraps within 15 bits, so 32767 becomes 0.
                            sendIndex = (sendIndex + 1) & 0x7FFF;
                            comm.SendBytes(command.ToArray());
                        }
                        
                    }
                }
                catch
                {

                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// body is the whole APDU: 104, the length, four control bytes, then the ASDU with type at
        /// 6, qualifier at 7, cause at 8 and first object address at 12. Six-byte S and U frames
        /// fall under the length check.
        /// </summary>
        private void GetData(List<byte> body)
        {
            if (body.Count < 7)
            {
                return;
            }
            byte typeId = 0;
            try
            {
                typeId = body[6];
            }
            catch (Exception)
            {
                throw;
            }
            //可变结构限定词 SQ
            int SQ = body[7] >> 7;
            //I帧
            if ((body[5] & 1) == 0)
            {
                // By precedence this is ((body[3] << 8) + body[2]) >> 1, so bytes 10, 0 give 5. S
                // frames acknowledge sIndex + 1.
                sIndex = (body[3] << 8) + body[2] >> 1;
                Logger.Info($"收到I帧,序号:{sIndex}");
            }
            // Keeps the low six bits and drops the test and negative-confirm bits.
            int cot = body[8] & 0B00111111;
            if (typeId == (int)TypeIds.M_ME_NC_1 || typeId == (int)TypeIds.C_CI_NA_1)
            {
                // Causes 3 (spontaneous), 20 (station interrogation) and 37 (counter
                // interrogation) are decoded. Other causes still refresh LastScanTime.
                if (cot == 20 || cot == 3 || cot == 37)
                {
                    if (SQ == 1)
                    {
                        //起始地址
                        //信息对象地址	本131 站远动终端遥测地址分配表
                        byte[] startB = body.Skip(12).Take(4).ToArray();
                        // Zeroing byte 3 leaves a three-byte little-endian address, so 0x01, 0x40,
                        // 0x00 gives 16385.
                        startB[3] = 0;
                        int start = BitConverter.ToInt32(startB.ToArray(), 0);
                        // Elements follow the address bytes at 12 to 14. Each is 5 bytes: a 4-byte
                        // little-endian value and a quality byte.
                        byte[] bodyContent = body.Skip(15).ToArray();
                        // A lookup lets several tags share one RegNo, which must equal the decimal
                        // address string, and each of them gets the value.
                        var ioTagDic = this.IoTags.Values.ToLookup(t => t.Address.RegNo);
                        int index = 0;
                        List<IOTagValueInfo> valueInfos = new List<IOTagValueInfo>();
                        // Element n gets address start + n. A partial trailing element makes
                        // BitConverter throw, so the whole frame is dropped.
                        for (int i = 0; i < bodyContent.Length; i += 5)
                        {
                            int addres = start + index;
                            string regNo = addres.ToString();
                            object value = null;
                            if (typeId == (int)TypeIds.M_ME_NC_1)
                            {
                                value = BitConverter.ToSingle(bodyContent, i);
                            }
                            else
                            if (typeId == (int)TypeIds.C_CI_NA_1)
                            {
                                value = BitConverter.ToInt32(bodyContent, i);
                            }
                            DataQuality dataQuality = bodyContent[i + 4] == 0 ? DataQuality.Good : DataQuality.Bad;
                            if (ioTagDic.Contains(regNo))
                            {
                                foreach (var tag in ioTagDic[regNo])
                                {
                                    valueInfos.Add(new IOTagValueInfo { AddressId = tag.Identity, Value = value, QualityStamp = dataQuality });
                                }
                            }
                            index += 1;
                        }
                        this.UpdateIOTagValue(valueInfos.ToArray());
                    }
                    else
                    {
                        byte[] bodyContent = body.Skip(12).ToArray();
                        var ioTagDic = this.IoTags.Values.ToLookup(t => t.Address.RegNo);
                        int index = 0;
                        List<IOTagValueInfo> valueInfos = new List<IOTagValueInfo>();
                        // Both types give 8: a 3-byte address, a 4-byte value and 1 quality byte.
                        int spaceLen = 8;
                        if (typeId == (int)TypeIds.M_ME_NC_1)
                        {
                            spaceLen = 4 + 3 + 1;
                        }
                        else
                        if (typeId == (int)TypeIds.C_CI_NA_1)
                        {
                            spaceLen = 3 + 4 + 1;
                        }
                        for (int i = 0; i < bodyContent.Length; i += spaceLen, index++)
                        {
                            //起始地址
                            //信息对象地址	本131 站远动终端遥测地址分配表
                            byte[] startB = bodyContent.Skip(i).Take(4).ToArray();
                            startB[3] = 0;
                            int start = BitConverter.ToInt32(startB.ToArray(), 0);


                            int addres = start;
                            string regNo = addres.ToString();
                            object value = null;
                            DataQuality dataQuality = DataQuality.Good;
                            if (typeId == (int)TypeIds.M_ME_NC_1)
                            {
                                value = BitConverter.ToSingle(bodyContent, i + 3);

                                dataQuality = bodyContent[i + 3 + 4] == 0 ? DataQuality.Good : DataQuality.Bad;
                            }
                            else if (typeId == (int)TypeIds.C_CI_NA_1)
                            {
                                value = BitConverter.ToInt32(bodyContent, i + 3);
                                dataQuality = bodyContent[i + 7] == 0 ? DataQuality.Good : DataQuality.Bad;
                            }
                            if (value is float)
                            {
                                var valueFlot = (float)value;
                                // Floats below 1 at addresses 16466 to 16498 are skipped. continue
                                // still runs i += spaceLen.
                                if (valueFlot < 1 && int.Parse(regNo) < 16499 && int.Parse(regNo) >= 16466)
                                {
                                    continue;
                                }
                            }
                            if (ioTagDic.Contains(regNo))
                            {
                                foreach (var tag in ioTagDic[regNo])
                                {
                                    valueInfos.Add(new IOTagValueInfo { AddressId = tag.Identity, Value = value, QualityStamp = dataQuality });
                                }
                            }

                        }
                        this.UpdateIOTagValue(valueInfos.ToArray());
                    }
                }

                // Runs for every type 13 or 15 frame that decodes without throwing, whatever its
                // cause, and keeps the Scan watchdog from firing.
                LastScanTime = DateTime.Now;
            }
            else if (typeId == (int)TypeIds.M_ME_ND_1)
            {
                if (cot == 20 || cot == 3)
                {
                    ProcessM_ME_ND_1Data(SQ, body);
                }
                LastScanTime = DateTime.Now;
            }
        }


        /// <summary>
        /// Values are signed 16-bit little-endian, passed unscaled. Only causes 3 and 20 reach
        /// here.
        /// </summary>
        private void ProcessM_ME_ND_1Data(int SQ, List<byte> body)
        {
            if (SQ == 1)
            {
                //起始地址
                //信息对象地址	本131 站远动终端遥测地址分配表
                byte[] startB = body.Skip(12).Take(4).ToArray();
                startB[3] = 0;
                int start = BitConverter.ToInt32(startB.ToArray(), 0);
                byte[] bodyContent = body.Skip(15).ToArray();
                var ioTagDic = this.IoTags.Values.ToLookup(t => t.Address.RegNo);
                int index = 0;
                List<IOTagValueInfo> valueInfos = new List<IOTagValueInfo>();
                // When SQ=1 each normalized element is treated as two bytes. Both bytes are read
                // as a little-endian value, and the quality is always reported as Good.
                for (int i = 0; i < bodyContent.Length; i += 2)
                {
                    int addres = start + index;
                    string regNo = addres.ToString();
                    object value = null;
                    DataQuality dataQuality = DataQuality.Good;
                    value = BitConverter.ToInt16(bodyContent, i);
                    if (ioTagDic.Contains(regNo))
                    {
                        foreach (var tag in ioTagDic[regNo])
                        {
                            valueInfos.Add(new IOTagValueInfo { AddressId = tag.Identity, Value = value, QualityStamp = dataQuality });
                        }
                    }
                    index += 1;
                }
                this.UpdateIOTagValue(valueInfos.ToArray());
            }
            else
            {
                byte[] bodyContent = body.Skip(12).ToArray();
                var ioTagDic = this.IoTags.Values.ToLookup(t => t.Address.RegNo);
                int index = 0;
                List<IOTagValueInfo> valueInfos = new List<IOTagValueInfo>();
                // Each element is a 3-byte address plus a 2-byte value, so address 0x4001 followed
                // by 0x00, 0x40 gives tag 16385 the value 16384.
                int spaceLen = 5;
                for (int i = 0; i < bodyContent.Length; i += spaceLen, index++)
                {
                    //起始地址
                    //信息对象地址	本131 站远动终端遥测地址分配表
                    byte[] startB = bodyContent.Skip(i).Take(4).ToArray();
                    startB[3] = 0;
                    int start = BitConverter.ToInt32(startB.ToArray(), 0);


                    int addres = start;
                    string regNo = addres.ToString();
                    object value = null;
                    DataQuality dataQuality = DataQuality.Good;
                    value = BitConverter.ToInt16(bodyContent, i + 3);
                    if (ioTagDic.Contains(regNo))
                    {
                        foreach (var tag in ioTagDic[regNo])
                        {
                            valueInfos.Add(new IOTagValueInfo { AddressId = tag.Identity, Value = value, QualityStamp = dataQuality });
                        }
                    }

                }
                this.UpdateIOTagValue(valueInfos.ToArray());
            }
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
        /// <summary>
        /// Scan exits after its current one-second sleep, and the thread is not joined.
        /// </summary>
        public override void Stop()
        {
            _isWork = false;
            base.Stop();
        }

        /// <summary>
        /// comm is null when Connect never ran.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            comm?.Dispose();
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            throw new NotSupportedException();
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The peer's last I-frame send number. Outgoing frames acknowledge one more than this.
        /// </summary>
        private int sIndex { get; set;} = 1;
        /// <summary>
        /// The next outgoing I-frame number. The interrogation used 0, then SendSubscribe sets it
        /// to 1 for the counter requests.
        /// </summary>
        private int sendIndex;
        private DateTime lastYaoMaiTime { get;  set; }
        private DateTime lastSframeSendTime { get; set; }

        private bool _isWork;

        private Thread _thread;
    }


}
