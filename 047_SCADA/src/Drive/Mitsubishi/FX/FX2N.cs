/*
 * Defines FX2N, the serial driver the other CPU classes derive from, by listing its register
 * areas. It also defines FX3GA, which adds a larger package size and the R areas. Each area's
 * OnceReadCnt comes from MaxPackageWordLength: bit areas read MaxPackageWordLength * 16 points per
 * request, word areas MaxPackageWordLength words. The areas are built inside the FX2N constructor,
 * so they see whatever the virtual property returns then. That includes a subclass's property
 * initializer but not an assignment in a subclass constructor body.
 */
using System.Collections.Generic;


namespace SCADA.Drive.Mitsubishi.FX
{
    [Attr.Company("三菱电机(Mitsubishi)")]
    [System.ComponentModel.DisplayName("三菱FX2N CPU")]
    [System.ComponentModel.Description("三菱FX2N通信,可以通过编程口通信,默认串口通信,参数 9600,E,7,1")]
    [Attr.DefaultCommWay(typeof(Comm.SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.One)]
    public class FX2N : BaseFxPLC
    {
        /// <summary>
        /// Opens the named port at 9600 baud, even parity and 7 data bits (one stop bit by the
        /// SerialPort default), using device address 1.
        /// </summary>
        public FX2N(string portName) : this(new Comm.SerialComm(new System.IO.Ports.SerialPort(portName, 9600, System.IO.Ports.Parity.Even, 7)), 1) { }

        /// <summary>
        /// A null or empty address becomes 0; other non-numeric text makes int.Parse throw.
        /// </summary>
        public FX2N(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address)) { }

        /// <summary>
        /// 最大包字长
        /// </summary>
        protected virtual int MaxPackageWordLength { get; set; } = 32;

        /// <summary>
        /// Comm is assigned again after the base constructor has received commWay. D and CC each
        /// appear twice under the same AreaName, told apart by width. D is both 16-bit words and
        /// MixHex bits such as "D1.0". CC is 16-bit for 0–199 and 32-bit for 200–255, matching the
        /// split in GetRegistersByRangeName.
        /// </summary>
        public FX2N(Comm.IComm commWay, int address) : base(commWay, address)
        {
            // Derived constructors run after this and may overwrite FxType and TargetDevice.
            FxType = FxType.FX2N;
            TargetDevice = "FX2N/FX2NC";
            Comm = commWay;
            // X and Y are addressed in octal. With the default 32-word package, one request covers
            // up to 32 * 16 = 512 points.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.X.ToString(),
                AreaDescription = "输入继电器(X)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.OCT,
                OnceReadCnt = MaxPackageWordLength * 16,
                RegSample = "X1",
                RegRanges = new List<RegRange>() { new RegRange(0, 255) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.Y.ToString(),
                AreaDescription = "输出继电器(Y)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.OCT,
                OnceReadCnt = MaxPackageWordLength * 16,
                RegSample = "Y1",
                RegRanges = new List<RegRange>() { new RegRange(0, 255) }
            });
            // M sets no AddressType, so it keeps the RegArea default.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.M.ToString(),
                AreaDescription = "内部继电器(M)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = MaxPackageWordLength * 16,
                RegSample = "M1",
                RegRanges = new List<RegRange>() { new RegRange(0, 3071) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.S.ToString(),
                AreaDescription = "状态继电器(S)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = MaxPackageWordLength * 16,
                RegSample = "S1",
                RegRanges = new List<RegRange>() { new RegRange(0, 999) }

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.T.ToString(),
                AreaDescription = "定时器(T)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = MaxPackageWordLength * 16,
                RegSample = "T1",
                RegRanges = new List<RegRange>() { new RegRange(0, 255) }

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.C.ToString(),
                AreaDescription = "计数器(C)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = MaxPackageWordLength * 16,
                RegSample = "C1",
                RegRanges = new List<RegRange>() { new RegRange(0, 255) }

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.D.ToString(),
                AreaDescription = "数据寄存器(D)",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                OnceReadCnt = MaxPackageWordLength,
                RegSample = "D1",
                RegRanges = new List<RegRange>() { new RegRange(0, 7999) }
            });
            // The MixHex type sends SetBit, ResetBit and single-value WriteReg on this area
            // through read-modify-write of the word, and makes ReadNReg fetch whole words.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.D.ToString(),
                AreaDescription = "数据寄存器(D)位",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.MixHex,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                OnceReadCnt = MaxPackageWordLength*16,
                RegSample = "D1.0~1.F",
                RegRanges = new List<RegRange>() { new RegRange(0, 7999) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.TC.ToString(),
                AreaDescription = "定时器当前值(TC)",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                OnceReadCnt = MaxPackageWordLength,
                RegSample = "TC1",
                RegRanges = new List<RegRange>() { new RegRange(0, 255) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.CC.ToString(),
                AreaDescription = "计数器当前值(CC0~199)",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                OnceReadCnt = MaxPackageWordLength,
                RegSample = "CC1",
                RegRanges = new List<RegRange>() { new RegRange(0, 199) }
            });
            // GetRegistersByRangeName finds this area by its Int32 width, not by position in the
            // list.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.CC.ToString(),
                AreaDescription = "计数器当前值(CC200~255)",
                AddressWidth = AddressWidth.AddressLayoutInt32,
                RegDataType = RegDataType.DoubleWord,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                OnceReadCnt = MaxPackageWordLength,
                RegSample = "CC200",
                RegRanges = new List<RegRange>() { new RegRange(200, 255) }
            });
        }

    }

    /// <summary>
    /// 三菱FX3GA
    /// </summary>
    [Attr.Company("三菱电机(Mitsubishi)")]
    [System.ComponentModel.DisplayName("三菱FX3GA CPU")]
    [System.ComponentModel.Description("三菱FX3GA 通信,可以通过编程口通信,默认串口通信,参数 9600,E,7,1")]
    [Attr.DefaultCommWay(typeof(Comm.SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.One)]
    public class FX3GA : FX2N
    {
        /// <summary>
        /// Same serial defaults as FX2N, with device address 1.
        /// </summary>
        public FX3GA(string comName) : this(new Comm.SerialComm(new System.IO.Ports.SerialPort(comName, 9600, System.IO.Ports.Parity.Even, 7)), 1)
        {
        }

        /// <summary>
        /// Unlike FX2N's string constructor, this one throws on a null or empty address.
        /// </summary>
        public FX3GA(Comm.IComm comm, string address) : this(comm, int.Parse(address)) { }

        /// <summary>
        /// The initializer runs before the FX2N constructor, so the areas built there already use
        /// 64: bit areas read 64 * 16 = 1024 points per request, word areas 64 words.
        /// </summary>
        protected override int MaxPackageWordLength { get; set; } = 64;
        public FX3GA(Comm.IComm CommWay, int Address) : base(CommWay, Address)
        {
            // FxCmd for this driver is built with FxType.FX3U.
            FxType = FxType.FX3U;
            TargetDevice = "FX3U/FX3G/FX3S";
            // Init runs after the FX2N areas exist, so the R areas are appended last.
            Init();
        }

        void Init()
        {
            // R is added as 16-bit words and, below, as MixHex bits ("R1.0"), the same
            // word-and-bit pairing used for D.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.R.ToString(),
                AreaDescription = "扩展寄存器(R)",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                OnceReadCnt = MaxPackageWordLength,
                RegSample = "R1",
                RegRanges = new List<RegRange>() { new RegRange(0, 32768) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressType.R.ToString(),
                AreaDescription = "扩展寄存器(R)位",
                AddressWidth = AddressWidth.AddressLayoutBit,
                AddressType = AddressType.MixHex,
                RegDataType = RegDataType.Bit,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                OnceReadCnt = MaxPackageWordLength * 16,
                RegSample = "R1.0",
                RegRanges = new List<RegRange>() { new RegRange(0, 32768) }
            });
        }




    }
}
