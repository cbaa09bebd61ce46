/*
 * Receives CDT telecontrol frames over TCP and turns them into tag values, while every read and
 * write command hook returns false, returns null or throws. Connect creates one TcpComm that cuts
 * the stream into frames and raises DataReceived, which stamps LastScanTime and hands the bytes to
 * GetData. GetData checks the sync word, decodes each 6-byte info word into values keyed by a
 * label plus a register number, matches those keys to Data tags and pushes the matches through
 * UpdateIOTagValue. Start launches a Scan thread that marks the device failed after 30 seconds
 * with no frame. lastReviceDate, written by GetData and read by Scan, is the state the two threads
 * share, and Stop ends the loop by clearing _isWork.
 */
using Newtonsoft.Json;
using SCADA.Comm;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.CDT
{
    public class CDTDevice : VirtualDevice
    {
        private TcpComm comm;
        private bool _isWork;
        private Thread _thread;
        private List<byte> HandlerBuffer { get; set; }
        private DateTime lastReviceDate { get; set; }
        private DateTime lastSframeSendTime { get; set; }

        public override string ClassType { get => typeof(CDTDevice).FullName + "," + typeof(CDTDevice).Assembly.ManifestModule.Name; set { } }

        public override ControlStrategy ControlType => ControlStrategy.NONE;

        protected override InvokeResult Connect()
        {
            // The connection and its event handler are created only once, so later reconnect
            // attempts reuse the same TcpComm and do not subscribe the handler twice.
            if (comm == null)
            {
                // Every frame starts with 12 fixed bytes: a 6-byte sync word plus a 6-byte control
                // word. Byte 8 holds the info-word count, so a frame with 4 words reads 12 + 4*6 =
                // 36 bytes.
                comm = new TcpComm(CDTConfig.IpAddress, CDTConfig.Port, new global::SCADA.Comm.ResponseInfo(global::SCADA.Comm.ResponseType.LengthAndUnknownLength)
                {
                    Length = 12,
                    ComputeLengthFromData = (data) => data[8] * 6
                });
                comm.DataReceived += Comm_DataReceived;
            }
            // The connect state is read only after a one-second wait; success means ConnectState
            // reports Connected at that moment.
            Thread.Sleep(1000);
            return new InvokeResult { IsSuccess = comm.ConnectState == ConnectStates.Connected };
        }

        /// <summary>
        /// Runs for each framed message that TcpComm delivers.
        /// </summary>
        private void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {
            // Exceptions are swallowed here, so a malformed frame is dropped and never reaches the
            // code that raised the event.
            try
            {
                LastScanTime = DateTime.Now;
                GetData(e.ReceivedData.ToList());
            }
            catch (Exception)
            {
            }
        }

        [JsonIgnore]
        internal CDTConfig CDTConfig { get; private set; }

        public override ProtocolConfig ProtocolConfig { get => CDTConfig; set => CDTConfig = value as CDTConfig; }
        public override int MaxWritePackageLength => throw new NotSupportedException();

        /// <summary>
        /// Returning false keeps every address out of read packages, so tag values arrive only
        /// through received frames.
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
        /// _isWork is set before the thread exists, so the Scan loop starts in its running state.
        /// </summary>
        public override void Start()
        {
            _isWork = true;
            base.Start();
            lastSframeSendTime = DateTime.Now;

            // The watchdog thread is started only when IsRunning is true after base.Start.
            if (IsRunning)
            {
                LastScanTime = DateTime.Now;
                // Seeding the receive time here makes the 30-second timeout count from start-up
                // rather than from a zero date.
                lastReviceDate = DateTime.UtcNow;

                _thread = new Thread(Scan);
                _thread.Start();
            }
        }

        /// <summary>
        /// Loops without sleeping until Stop clears _isWork.
        /// </summary>
        private void Scan(object obj)
        {
            while (_isWork)
            {
                if ((DateTime.UtcNow - lastReviceDate).TotalSeconds >= 30)
                {
                    if ((DateTime.UtcNow - lastReviceDate).TotalSeconds > 30)
                    {
                        // Resetting lastReviceDate means a silent link is reported once per
                        // 30-second window. For example, with the last frame at t=0, failures are
                        // raised just after t=30 and again just after t=60, and not on every pass.
                        lastReviceDate = DateTime.UtcNow;
                        OnFailed();
                        DeviceRunState = RunState.Failed;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the frame into 6-byte words, with index counting words and i counting bytes. Word
        /// 0 is the sync word, word 1 is the control word, and every later word is an info word
        /// whose first byte is the function code.
        /// </summary>
        private void GetData(List<byte> body)
        {
            try
            {
                lastReviceDate = DateTime.UtcNow;
                DateTime updateTime = DateTime.Now;
                int index = 0;
                string type = "";
                Dictionary<string, IOTagValueInfo> regValueInfos = new Dictionary<string, IOTagValueInfo>();
                for (int i = 0; i < body.Count; index++, i += 6)
                {
                    byte[] bufferTemp = body.Skip(i).Take(6).ToArray();

                    if (index == 0)
                    {
                        // A sync word other than EB 90 EB 90 EB 90 rejects the whole frame before
                        // any value is decoded.
                        if (bufferTemp[0] != 0xEB || bufferTemp[1] != 0x90 || bufferTemp[2] != 0xEB || bufferTemp[3] != 0x90 || bufferTemp[4] != 0xEB || bufferTemp[5] != 0x90)
                        {
                            Logger.Error($"CDT 协议头不正确,{BitConverter.ToString(bufferTemp)}");
                            return;
                        }
                        continue;
                    }
                    if (index == 1)
                    {
                        // Byte 1 of the control word selects the frame type, which is only logged;
                        // decoding below depends solely on each info word's function code.
                        if (bufferTemp[1] == 0x61)
                        {
                            Logger.Info($"重要遥测(A帧)");
                        }
                        else if (bufferTemp[1] == 0xC2)
                        {
                            Logger.Info($"次要遥测(B帧)");
                        }
                        else if (bufferTemp[1] == 0xB3)
                        {
                            Logger.Info($"一般遥测(C帧)");
                        }
                        else if (bufferTemp[1] == 0xF4)
                        {
                            Logger.Info($"遥信状态(D1帧)");
                        }
                        else if (bufferTemp[1] == 0x85)
                        {
                            Logger.Info($"电能脉冲记数值(D2帧)");
                        }
                        else
                        {
                            Logger.Warn($"未定义功能码{bufferTemp[1]}");
                        }
                        continue;
                    }
                    else
                    {
                        // The function code's range picks the label used as the key prefix:
                        // 0x00–0x7F, 0xA0–0xDF and 0xF0–0xFF each map to their own label.
                        if (bufferTemp[0] >= 0x00 && bufferTemp[0] <= 0x7F)
                        {
                            type = "遥测";
                        }
                        else if (bufferTemp[0] >= 0xA0 && bufferTemp[0] <= 0xDF)
                        {
                            type = "遥脉";
                        }
                        else if (bufferTemp[0] >= 0xF0 && bufferTemp[0] <= 0xFF)
                        {
                            type = "遥信";
                        }

                        if (type == "遥测")
                        {
                            // Each telemetry word carries two values, so function code n yields
                            // registers 2n and 2n+1. For example, 0x05 produces keys 遥测10 from
                            // bytes 1–2 and 遥测11 from bytes 3–4.
                            byte innDex = bufferTemp[0];
                            var kv1 = DecodeToYaoCeReg($"{type}{(innDex) * 2}", bufferTemp.Skip(1).Take(2).ToList(), updateTime);
                            var kv2 = DecodeToYaoCeReg($"{type}{(innDex) * 2 + 1}", bufferTemp.Skip(3).Take(2).ToList(), updateTime);
                            regValueInfos[kv1.Key] = kv1.Value;
                            regValueInfos[kv2.Key] = kv2.Value;
                        }
                        else if (type == "遥信")
                        {
                            // Bytes 1–4 are read as one integer, least significant byte first on
                            // little-endian hosts, and each of its 32 bits becomes a 0 or 1 value.
                            var value = BitConverter.ToInt32(bufferTemp, 1);
                            for (int tempI = 0; tempI < 32; tempI++)
                            {
                                // The block offset is the function code minus 0xF0, so 0xF1 covers
                                // keys 遥信32 through 遥信63.
                                var kvAddress = $"遥信{(bufferTemp[0] - 0xf0) * 32 + tempI}";
                                regValueInfos[kvAddress] = new IOTagValueInfo
                                {
                                    Value = value >> tempI & 1,
                                    QualityStamp = DataQuality.Good
                                };
                            }
                        }
                        else if (type == "遥脉")
                        {
                            // The function code minus 0xA0 is the counter number, so 0xA3 becomes
                            // 遥脉3.
                            var innerIndex = bufferTemp[0] - 0xa0;

                            var kv = DecodeToYaoMaiReg($"遥脉{innerIndex}", bufferTemp.Skip(1).Take(4).ToList(), updateTime);

                            regValueInfos[kv.Key] = kv.Value;
                        }
                    }
                }


                // Maps "Register + RegNo" strings to Data tags. For example, Register 遥测 with
                // RegNo 10 matches the key 遥测10. If two tags share an address, only the first is
                // kept.
                var addressTagIndex = IoTags.Values.Where(t => t.TagType == TagType.Data).ToLookup(t => $"{t.Address.Register}{t.Address.RegNo}").ToDictionary(t => t.Key, t => t.FirstOrDefault());
                List<IOTagValueInfo> tagValues = new List<IOTagValueInfo>();
                // Decoded values with no matching tag are dropped. A key repeated within the frame
                // keeps the value from the later word.
                foreach (var item in regValueInfos)
                {
                    IIOTag iOTag;
                    if (addressTagIndex.TryGetValue(item.Key, out iOTag))
                    {
                        item.Value.AddressId = iOTag.Identity;
                        tagValues.Add(item.Value);
                    }
                }

                UpdateIOTagValue(tagValues.ToArray());
                    
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an 11-bit magnitude from src[0] and the low three bits of src[1], and bit 3 of
        /// src[1] acts as the sign. For example, {0xFF, 0x0F} gives 0x7FF = 2047, minus 0x800 gives
        /// -1, while {0x10, 0x01} gives 256 + 16 = 272.
        /// </summary>
        private KeyValuePair<string, IOTagValueInfo> DecodeToYaoCeReg(string address, List<byte> src, DateTime updateTime)
        {
            int litteValue = 0;
            //遥测值为负值
            if (((src[1] >> 3) & 0x01) == 0x01)
            {
                litteValue = ((src[1] & 0x07) << 8) + src[0] - 0x800;
            }
            else
            {
                litteValue = ((src[1] & 0x07) << 8) + src[0];
            }

            // The value is marked BadQuality if bit 7 or bit 6 of the high byte is set.
            var quality = ((src[1] >> 7) & 0x01) == 0x01 || ((src[1] >> 6) & 0x01) == 0x01;
            return new KeyValuePair<string, IOTagValueInfo>(address, new IOTagValueInfo
            {
                AddressId = 0,
                Value = litteValue,
                QualityStamp = quality ? DataQuality.BadQuality : DataQuality.Good
            });
        }

        private KeyValuePair<string, IOTagValueInfo> DecodeToYaoMaiReg(string address, List<byte> src, DateTime updateTime)
        {
            // The mask keeps only the low 27 bits (0x7FFFFFF), and the invalid flag is bit 31
            // (bit 7 of the fourth byte).
            int litteValue = BitConverter.ToInt32(src.ToArray(), 0) & 0x7FFFFFF;
            // For example, the bytes {0x10, 0x00, 0x00, 0x80} give the value 16, marked
            // BadQuality.
            var quality = ((src[3] >> 7) & 0x01) == 0x01;
            return new KeyValuePair<string, IOTagValueInfo>(address, new IOTagValueInfo
            {
                AddressId = 0,
                Value = litteValue,
                QualityStamp = quality ? DataQuality.BadQuality : DataQuality.Good
            });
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
        /// Clearing _isWork lets the Scan thread leave its loop on its next check. The TCP
        /// connection stays open until Dispose.
        /// </summary>
        public override void Stop()
        {
            _isWork = false;
            base.Stop();
        }

        /// <summary>
        /// The connection is disposed after the base device has been disposed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            comm?.Dispose();
        }

        private  int sIndex { get; set; } = 1;

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            throw new NotSupportedException();
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            throw new NotSupportedException();
        }
    }
}
