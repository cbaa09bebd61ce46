/*
 * Reads barcode text from a connected session and stores it in one read-only string tag. Start
 * launches a thread that subscribes to the session's DataArrived event and writes a one-byte
 * packet every second while connected. When the session is missing or disconnected, the thread
 * reports a channel error, requests a reset and ends. Each arrival drains the controller's receive
 * buffer into pending bytes. Once those bytes end with the configured terminator, the frame is
 * checked, its delimiters are stripped, and the decoded text goes to the tag whose register is
 * "Barcode".
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.ScanReader
{
    public class ScanReaderDevice : PlcDevice
    {
        public ConcurrentList<byte> ReceiveBuffer { get; set; }
        /// <summary>
        /// Bytes of a frame not yet closed by its terminator; cleared when a frame completes or
        /// when a chunk begins with the configured start byte.
        /// </summary>
        private List<byte> HandlerBuffer { get; set; } = new List<byte>();
        public override string ClassType
        {
            get => typeof(ScanReaderDevice).FullName + "," + typeof(ScanReaderDevice).Assembly.ManifestModule.Name;
            set { }
        }
        public override ProtocolConfig ProtocolConfig
        {
            get => ScanReaderConfig;
            set => ScanReaderConfig = value as ScanReaderConfig;
        }



        public override void Init()
        {
            base.Init();
        }

        private Thread _thread;
        /// <summary>
        /// Set before base.Start so the scan thread sees it true on its first loop check.
        /// </summary>
        private bool _isWork = false;
        public override void Start()
        {
            _isWork = true;
            base.Start();
            if (IsRunning)
            {
                LastScanTime = DateTime.Now;
                _thread = new Thread(Scan);
                _thread.Start();
            }
        }

        private void Scan(object obj)
        {
            var session = IOController.Session;
            if (session != null)
            {
                session.DataArrived += Session_DataArrived;
            }
            while (_isWork)
            {
                try
                {
                    if (session == null || !session.IsConnected)
                    {
                        ChannelErrorHandler();
                        OnNeedReset();
                        break;
                    }
                    // Sends a single zero byte each pass; any exception is swallowed, and the loop
                    // sleeps and tries again.
                    IOController.Session.Write(new byte[1]);
                }
                catch
                {

                }
                Thread.Sleep(1000);
            }
        }

        private void Session_DataArrived(object sender, EventArgs e)
        {


            // Takes the whole buffer at once and appends it to the pending bytes until a
            // terminator closes the frame.
            int count = IOController.ReceiveBuffer.Count;
            byte[] data = IOController.ReceiveBuffer.GetAndRemoveRange(0, count);

            // Terminator to match: CR_LF gives {CR, LF}; ETX gives {0x03}.
            byte[] EndCode;
            if (ScanReaderConfig.EndChar == EndFlag.CR_LF)
            {
                EndCode = new byte[] { (byte)EndFlag.CR, (byte)EndFlag.LF };
            }
            else
            {
                EndCode = new byte[] { (byte)ScanReaderConfig.EndChar };
            }
            // Nothing arrived; incomplete frames stay pending until the terminator arrives.
            if (data == null || count == 0)
            {
                return;
            }
            // A start byte begins a new frame, so bytes of a frame that never ended are dropped.
            if (ScanReaderConfig.StartChar != StartFlag.None && (byte)ScanReaderConfig.StartChar == data[0])
            {
                HandlerBuffer.Clear();
            }
            HandlerBuffer.AddRange(data);
            // Keeps waiting until the pending bytes end with the terminator. For example, with CR
            // and pending 'A','B', the method returns; after '\r' arrives, 'A','B','\r' is taken
            // as one frame.
            if (HandlerBuffer.Count < EndCode.Length || !HandlerBuffer.Skip(HandlerBuffer.Count - EndCode.Length).SequenceEqual(EndCode))
            {
                return;
            }
            data = HandlerBuffer.ToArray();
            count = data.Length;
            HandlerBuffer.Clear();
            bool isValid = true;
            // Only the first byte needs checking here when a start flag is set, because the
            // terminator loop repeats the check already made above.
            if (ScanReaderConfig.StartChar == StartFlag.None || (byte)ScanReaderConfig.StartChar == data[0])
            {

                for (int i = 0; i < EndCode.Length; i++)
                {
                    if (EndCode[i] != data[count - EndCode.Length + i])
                    {
                        isValid = false;
                    }
                }
            }
            else
            {
                isValid = false;
            }
            if (isValid)
            {
                int start;
                // Skips the start byte when one is configured. For example, the STX frame 02 'A'
                // 'B' 0D gives count 4 and start 1, so 4-1-1 = 2 bytes decode to "AB".
                if (ScanReaderConfig.StartChar == StartFlag.None)
                {
                    start = 0;
                }
                else
                {
                    start = 1;
                }
                string value = GetEncoding(ScanReaderConfig.StringFormat).GetString(data.Skip(start).Take(count - start - EndCode.Length).ToArray());
                // Takes the first address with register "Barcode", the one CreateDefaultAddresses
                // adds.
                var address = Addresses.Values.Where(t => t.Register == "Barcode").FirstOrDefault();
                UpdateIOTagValue(new IOTagValueInfo(address.TagId, value));


            }
        }

        [Newtonsoft.Json.JsonIgnore]
        internal ScanReaderConfig ScanReaderConfig { get; private set; }

        /// <summary>
        /// No read commands are built; values arrive only through DataArrived.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            return null;
        }

        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        /// <summary>
        /// The address with the highest GetRegAddr gives RegNo plus Length; for example, RegNo "10"
        /// and Length 4 give 14. int.Parse throws if RegNo is not an integer.
        /// </summary>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            var address = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            return int.Parse(address.RegNo) + address.Length;
        }
        /// <summary>
        /// 获取点位结束地址
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected int GetRegEndAddr(IOAddress address)
        {
            return int.Parse(address.RegNo) + address.Length;
        }


        public override void CreateDefaultAddresses()
        {
            base.CreateDefaultAddresses();
            // Adds the read-only string tag whose "Barcode" register the data handler looks up.
            this.IoTags.Add(new StringIOTag()
            {
                Name = "条码",
                IsReadOnly = true,
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = Common.TagType.Measurement,
                Address = new IOAddress()
                {
                    RegNo = "条码",
                    Register = "Barcode",
                    RwMode = ReadWriteMode.ReadOnly
                }
            });
        }
    }
}
