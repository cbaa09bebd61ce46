using System.Collections.Generic;
using SCADA.Drive;

namespace SCADA
{
    /// <summary>
    /// 寄存器区域: one address area of a device (name, width, byte orders, address ranges).
    /// </summary>
    public class RegArea
    {
        private RegArea _ParentRegArea;

        public string AreaName { get; set; }

        public string AreaDescription { get; set; }

        /// <summary>
        /// 寄存器示例, shown to the user as the address format of the area.
        /// </summary>
        public string RegSample { get; set; }

        public bool IsReadOnly { get; set; }

        public List<RegRange> RegRanges { get; set; }

        /// <summary>
        /// The area whose registers are read to get this area's values (the word area of a bit
        /// area). A root area is its own parent.
        /// </summary>
        public RegArea ParentRegArea
        {
            get => _ParentRegArea ?? this;
            set => _ParentRegArea = value;
        }

        public TowByteSeq TowByteSeq { get; set; } = TowByteSeq.BA;

        /// <summary>
        /// Byte order of a word sent as ASCII text; BA swaps the two bytes of each word.
        /// </summary>
        public TowByteSeq ASCIITowByteSeq { get; set; } = TowByteSeq.AB;

        public FourByteSeq ASCIIFourByteSeq { get; set; } = FourByteSeq.CDAB;

        public FourByteSeq FourByteSeq { get; set; } = FourByteSeq.CDAB;

        public OCTByteSeq OCTByteSeq { get; set; } = OCTByteSeq.EFGHABCD;

        public StringSeq StringSeq { get; set; } = StringSeq.Sequence;

        /// <summary>
        /// 一次最多读取的地址数
        /// </summary>
        public int OnceReadCnt { get; set; } = 100;

        public RegDataType RegDataType { get; set; }

        public AddressWidth AddressWidth { get; set; } = AddressWidth.AddressLayoutByte;

        public AddressType AddressType { get; set; } = AddressType.DEC;

        /// <summary>
        /// Named registers of a tag-based area (Logix tags), by name.
        /// </summary>
        public Dictionary<string, RegInfo> RegisterNames { get; set; } = new Dictionary<string, RegInfo>();

        public override string ToString() => AreaName;
    }

    /// <summary>
    /// 寄存器地址区间, both ends included.
    /// </summary>
    public class RegRange
    {
        public RegRange(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int Min { get; set; }

        public int Max { get; set; }

        public int RangeLength => Max - Min + 1;

        /// <summary>
        /// The aligned range actually read when this range is part of a larger word read.
        /// </summary>
        public RegRange ParentRegRang { get; set; }

        public override string ToString() => $"{Min}~{Max}";
    }
}
