/*
 * Reads electricity meter values over a serial line with DL/T645-2007 frames, one request per
 * register. OnBeforeScan turns each requested register name that appears in the FuntionCode table
 * into a listened register. Each OnScan then walks those registers. For each one, ReadPointValue
 * builds a read frame with CreateCommand, sends it through Comm and decodes the reply into a
 * double. The table entry for a name supplies the four identifier bytes, how many value bytes to
 * take and where the decimal point goes. MeterAddress must hold 12 hex digits before any scan,
 * because every frame embeds it.
 */
using SCADA;
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;

namespace SCADA.Drive.DL
{
    /// <summary>
    /// DLT645_2007
    /// </summary>
    [DisplayName("DL/T645-2007")]
    [Description("此协议支持国符合网 DL/L645-2007 规约的电表")]
    [DefaultCommWay(typeof(SerialComm), BaudRate = 9600, DataBits = 8, Parity = Parity.Even
    , StopBits = StopBits.One)]
    public class DLT645 : BaseProtocol
    {
        /// <summary>
        /// Twelve hex digits, two per address byte. The string constructor sets it, cutting or
        /// zero-padding the text, and CreateCommand sends it lowest byte first.
        /// </summary>
        public string MeterAddress { get; set; }

        /// <summary>
        /// Maps each supported register name to its read request. FunctionCode is the data
        /// identifier written most significant byte first, and CreateCommand reverses it. ByteCount
        /// is how many value bytes follow the identifier in the reply, and DecimalPlaces is how
        /// many decoded digits go after the point; the phase voltages use 2 bytes with 1 place.
        /// Only names found here are accepted by OnBeforeScan and GetRegisters, and OnScan looks
        /// registers up here by name.
        /// </summary>
        private Dictionary<string, DLT645DetectionItem> FuntionCode { get; } = new Dictionary<string, DLT645DetectionItem>()
        {
            {"当前组合有功总电能",new DLT645DetectionItem(){ByteCount=4,DecimalPlaces=2,FunctionCode=new List<byte>(){0x00,0x00,0x00,0x00}} },
            {"当前组合有功费率1电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x01,0x00}} },
            {"当前组合有功费率2电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x02,0x00}} },
            {"当前组合有功费率3电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x03,0x00}} },
            {"当前组合有功费率4电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x04,0x00}} },
            {"当前组合有功费率5电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x05,0x00}} },
            {"当前组合有功费率6电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x06,0x00}} },
            {"当前组合有功费率7电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x07,0x00}} },
            {"当前组合有功费率8电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x08,0x00}} },
            {"上1结算日组合有功总电能",new DLT645DetectionItem(){ByteCount=4,DecimalPlaces=2,FunctionCode=new List<byte>(){0x00,0x00,0x00,0x01}} },
            {"上1结算日组合有功费率1电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x01,0x01}} },
            {"上1结算日组合有功费率2电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x02,0x01}} },
            {"上1结算日组合有功费率3电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x03,0x01}} },
            {"上1结算日组合有功费率4电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x04,0x01}} },
            {"上1结算日组合有功费率5电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x05,0x01}} },
            {"上1结算日组合有功费率6电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x06,0x01}} },
            {"上1结算日组合有功费率7电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x07,0x01}} },
            {"上1结算日组合有功费率8电能",new DLT645DetectionItem { ByteCount=4, DecimalPlaces=2,FunctionCode=new List<byte> { 0x00,0x00,0x08,0x01}} },
            {"A相电压",new DLT645DetectionItem { ByteCount=2, DecimalPlaces=1,FunctionCode=new List<byte> { 0x02,0x01,0x01,0x00}} },
            {"B相电压",new DLT645DetectionItem { ByteCount=2, DecimalPlaces=1,FunctionCode=new List<byte> { 0x02,0x01,0x02,0x00}} },
            {"C相电压",new DLT645DetectionItem { ByteCount=2, DecimalPlaces=1,FunctionCode=new List<byte> { 0x02,0x01,0x03,0x00}} },
            {"A相电流",new DLT645DetectionItem { ByteCount=3, DecimalPlaces=3,FunctionCode=new List<byte> { 0x02,0x02,0x01,0x00}} },
            {"B相电流",new DLT645DetectionItem { ByteCount=3, DecimalPlaces=3,FunctionCode=new List<byte> { 0x02,0x02,0x02,0x00}} },
            {"C相电流",new DLT645DetectionItem { ByteCount=3, DecimalPlaces=3,FunctionCode=new List<byte> { 0x02,0x02,0x03,0x00}} },
            {"瞬时总有功功率",new DLT645DetectionItem { ByteCount=3, DecimalPlaces=4,FunctionCode=new List<byte> { 0x02,0x03,0x00,0x00}} },
            {"瞬时A相有功功率",new DLT645DetectionItem { ByteCount=3, DecimalPlaces=4,FunctionCode=new List<byte> { 0x02,0x03,0x01,0x00}} },
            {"瞬时B相有功功率",new DLT645DetectionItem { ByteCount=3, DecimalPlaces=4,FunctionCode=new List<byte> { 0x02,0x03,0x02,0x00}} },
            {"瞬时C相有功功率",new DLT645DetectionItem { ByteCount=3, DecimalPlaces=4,FunctionCode=new List<byte> { 0x02,0x03,0x03,0x00}} },

        };

        /// <summary>
        /// Leaves MeterAddress null. CreateCommand reads MeterAddress, so it must be set before
        /// scanning, for example through the string constructor.
        /// </summary>
        public DLT645(IComm comm, int address = 1) : base(null, address)
        {
            Comm = comm;
            TargetDevice = "DLT645";
        }

        public DLT645(IComm comm, string address) : this(comm, 0)
        {
            // Text longer than 12 characters keeps its first 12, and shorter text is left-padded
            // with '0', so "123" becomes "000000000123". The characters must be hex digits or
            // Convert.ToByte in CreateCommand throws.
            if (address.Length >= 12)
            {
                MeterAddress = address.Substring(0, 12);
            }
            else
            {
                MeterAddress = address.PadLeft(12, '0');
            }
        }

        protected override bool OnScan()
        {
            // Sends one request per listened register, in ListenReg order. The first failed read
            // stops the scan with false, and the registers after it keep their previous values for
            // this pass.
            foreach (var reg in ListenReg)
            {
                var data = ReadPointValue(FuntionCode[reg.Key]);
                if (data == null)
                    return false;
                reg.Value.Double = data.Value;
            }
            return true;
        }

        private double? ReadPointValue(DLT645DetectionItem detectionItem)
        {
            try
            {
                // The first 14 bytes are read, then the byte at index 9 gives the data length;
                // 4 of those data bytes are already read, and adding 2 covers the checksum and
                // the trailing 0x16.
                var response = Comm.ReadBytes(CreateCommand(detectionItem.FunctionCode),
                     new ResponseInfo(ResponseType.LengthAndUnknownLength)
                     {
                         Length = 14,
                         ComputeLengthFromData = (data) => data[9] - 4 + 2
                     });
                // A null reply means nothing usable came back, so the parsing below is skipped.
                if (response == null) return null;
                byte controlcode = response[8];
                var dLT645datas = response.Skip(10).Take(4);
                // Bytes 10 to 13 echo the identifier, and the value starts at index 14. If fewer
                // than ByteCount bytes arrived, the loop below indexes past the end of the list,
                // and the swallowed exception turns the result into null.
                List<byte> data = response.Skip(14).Take(detectionItem.ByteCount).ToList();
                string value = "";
                for (int i = 0; i < data.Count; i++)
                {
                    // Each byte has 0x33 removed and is printed as two hex digits, last byte
                    // first, so packed decimal digits become a digit string. For a voltage, reply
                    // bytes 0x55 0x55 give 0x22 0x22 and the string "2222".
                    value += string.Format("{0:X2}", data[detectionItem.ByteCount - i - 1] - 0x33);
                }
                // DecimalPlaces digits go after the point, so "2222" with one place becomes
                // "222.2" and parses as 222.2. A byte whose hex digits are not 0 to 9 makes
                // double.Parse throw, which also ends in null.
                value = value.Insert(value.Length - detectionItem.DecimalPlaces, ".");
                double result = double.Parse(value);//数据格式 如42.01     
                return result;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private List<byte> CreateCommand(List<byte> functioncode)
        {
            // Frame layout: 0x68, six address bytes, 0x68, control byte 0x11, data length 4, the
            // four identifier bytes, the checksum, then 0x16.
            List<byte> data = new List<byte> { 0x68 };
            for (int i = 0; i < MeterAddress.Length; i += 2)
            {
                // Pairs are taken from the right end of MeterAddress, so the lowest address byte
                // goes first: "000000000001" yields 01 00 00 00 00 00.
                data.Add(Convert.ToByte(MeterAddress.Substring(12 - i - 2, 2), 16));
            }

            data.Add(0x68);
            data.Add(0x11);
            data.Add(0x04);
            var newcode = new List<byte>();
            // The identifier goes out in reverse order with 0x33 added to each byte, which mirrors
            // the subtraction done when decoding replies. A相电压 {02 01 01 00} is sent as 33 34 34
            // 35.
            foreach (var item in Enumerable.Reverse(functioncode))
            {
                newcode.Add((byte)(item + 0x33));
            }
            data.AddRange(newcode);
            // Asked for from index 0 with int.MaxValue as the span, over the frame built so far
            // with both 0x68 markers included. It is appended before the end byte.
            byte checksun = ScadaExtersion.CheckSum(data, 0, int.MaxValue);
            data.Add(checksun);
            data.Add(0x16);
            return data;
        }

        public override bool OnBeforeScan(List<string> regNames)
        {
            // Base setup runs first. Only names present in FuntionCode then get a listened
            // register; any other name is skipped without error, and the method still returns
            // true.
            base.OnBeforeScan(regNames);
            foreach (var reg in regNames)
            {
                if (FuntionCode.ContainsKey(reg))
                {
                    // OnScan finds the request by the register's name, so an empty RegArea and
                    // address 0 are enough here. ViewType Double matches the value OnScan stores.
                    var listenReg = new RegInfo(this, reg, new RegArea(), 0)
                    {
                        Comment = new RegAnnotation() { Annotation = reg, ViewType = RegViewType.Double }
                    };
                    ListenReg.Add(reg, listenReg);
                }
            }
            return true;
        }

        public override Dictionary<string, RegInfo> GetRegisters(string regNameRange)
        {
            // Accepts only an exact table name and returns a one-entry dictionary for it. Ranges
            // and unknown names give null.
            if (FuntionCode.ContainsKey(regNameRange))
            {
                Dictionary<string, RegInfo> dictionary = new Dictionary<string, RegInfo>();
                var listenReg = new RegInfo(this, regNameRange, new RegArea(), 0)
                {
                    Comment = new RegAnnotation() { Annotation = regNameRange }
                };
                dictionary.Add(regNameRange, listenReg);
                return dictionary;
            }
            return null;
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            return base.ReadNReg(regName, length);
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return false;
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            return null;
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            return null;
        }
    }

    /// <summary>
    /// Describes one read request; see FuntionCode for how the three values are used. With the
    /// default DecimalPlaces of 0, ReadPointValue inserts the point at the end of the digit string.
    /// </summary>
    class DLT645DetectionItem
    {
        public int ByteCount { get; set; }
        public List<byte> FunctionCode { get; set; }
        public int DecimalPlaces { get; set; } = 0;
    }
}
