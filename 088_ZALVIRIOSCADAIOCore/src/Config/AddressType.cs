namespace ZALVIRIO.SCADA.IOCore.Config
{
    using System;

    /// <summary>
    /// 地址码制类型，OCT 0 八进制 HEX 1 十六进制
    /// </summary>
    public enum AddressAlignmentType
    {
        /// <summary>
        /// The values equal the number base (8 and 16), so a cast gives the radix to use when
        /// parsing.
        /// </summary>
        OCT = 8,
        HEX = 16,
        // Other names callers use.
        Alignment16 = HEX,
        WORD = HEX,
    }

    /// <summary>
    /// 枚举定义：所有驱动地址码制类型枚举
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// Each value equals its radix, so (int)type can be passed straight to number parsing.
        /// </summary>
        BIN = 2,
        OCT = 8,
        DEC = 10,
        HEX = 16,

        // Other names callers use for the same bases (one enum for the whole tree).
        Decimal = DEC, DECIMAL = DEC, DecNo = DEC, NumberBase10 = DEC, 十进制 = DEC, FPDEC = DEC,
        Octal = OCT, NumberBase8 = OCT, 八进制 = OCT,
        Hex = HEX, Hexadecimal = HEX, NumberBase16 = HEX, 十六进制 = HEX, RADIX = HEX,
        BinaryCoded = BIN,
        DoubleOrUShort = DEC,   // S7-200 Smart (022) areas, decimal like 047's S7 twin

        #region -----自动方式

        /// <summary>
        /// 17 is not a radix. It lies outside 2 to 16 so it is never mistaken for one, and it must
        /// be special-cased before any cast to a base.
        /// </summary>
        MixHex = 17,
        MIXHEX = MixHex,

        #endregion
    }

    /// <summary>
    /// The values are the address unit width in bits.
    /// </summary>
    public enum AddressWidth
    {
        /// <summary>
        /// 位类型
        /// </summary>
        AddressLayoutBit = 1,
        /// <summary>
        /// 半字节类型：4位
        /// </summary>
        AddressLayoutHalfByte = 4,
        /// <summary>
        /// 字节类型：8位
        /// </summary>
        AddressLayoutByte = 8,
        /// <summary>
        /// 十六位类型
        /// </summary>
        AddressLayoutInt16 = 16,
        /// <summary>
        /// 三十二位类型
        /// </summary>
        AddressLayoutInt32 = 32,

        // Other names callers use for the same widths (one enum for the whole tree).
        Bit = AddressLayoutBit, BIT = AddressLayoutBit, Bit1 = AddressLayoutBit, _1 = AddressLayoutBit, One = AddressLayoutBit,
        Width1 = AddressLayoutBit, Width001 = AddressLayoutBit, Bool = AddressLayoutBit, PointType = AddressLayoutBit, 一位 = AddressLayoutBit,
        四位 = AddressLayoutHalfByte,
        Byte = AddressLayoutByte, AW8 = AddressLayoutByte, _8 = AddressLayoutByte, Width008 = AddressLayoutByte, ByteType = AddressLayoutByte,
        Octal = AddressLayoutByte, 八位 = AddressLayoutByte,
        Word = AddressLayoutInt16, Bit16 = AddressLayoutInt16, _16 = AddressLayoutInt16, Width16 = AddressLayoutInt16, Width016 = AddressLayoutInt16,
        AW16 = AddressLayoutInt16, WordType = AddressLayoutInt16, DbWord = AddressLayoutInt16, Int = AddressLayoutInt16, Hex = AddressLayoutInt16,
        Hexadecimal = AddressLayoutInt16, 十六位 = AddressLayoutInt16, FPRegister = AddressLayoutInt16,
        DWord = AddressLayoutInt32, AW32 = AddressLayoutInt32, Width032 = AddressLayoutInt32, DwordType = AddressLayoutInt32, 三十二位 = AddressLayoutInt32,
        Decimal = 10,
        FPInput = 2,
        Double = 64,
    }

    //只有操作枚举都如下定义；
    public enum RegDataType
    {
        /// <summary>
        /// The values are the register width in bits, so they can be used directly in bit-count
        /// arithmetic.
        /// </summary>
        Bit = 1,
        Byte = 8,
        Word = 16,
        DoubleWord = 32,

        // Other names callers use for the same sizes (one enum for the whole tree).
        BIT = Bit, bit = Bit, Bool = Bit, BOOL = Bit, Boolean = Bit, _1 = Bit, Unit01 = Bit, Point = Bit,
        Unit08 = Byte,
        WORD = Word, int16 = Word, INT16 = Word, UINT = Word, _16 = Word, Unit16 = Word, UShortAB = Word,
        DWord = DoubleWord, Dword = DoubleWord, int32 = DoubleWord, Real = DoubleWord, Long = DoubleWord,
        Double = 64,
        Hex = 100,
        Bin = 101,
    }

    /// <summary>
    /// 枚举定义：两字节顺序转换关系
    /// </summary>
    public enum TowByteSeq
    {
        /// <summary>
        /// 顺序不转换
        /// </summary>
        BA,
        /// <summary>
        /// 顺序转换
        /// </summary>
        AB,
        // Other names the Mitsubishi drivers use: low byte first (SLMP binary) and byte 2 first.
        DEC_LH = BA,
        _21 = AB
    }

    /// <summary>
    /// 枚举定义：四字节顺序转换关系
    /// </summary>
    public enum FourByteSeq
    {
        /// <summary>
        /// 顺序不转换
        /// </summary>
        ABCD,
        /// <summary>
        /// 顺序转换
        /// </summary>
        CDAB,
        // High word first, high byte first: the same order as ABCD.
        H2_H1_L2_L1 = ABCD,
        // Other names the Mitsubishi drivers use; their word pairs are low word first (D0 low, D1
        // high), CDAB, which also leaves single words unswapped on writes. _1234 is in order.
        DEAB = CDAB, DCBA = CDAB, _4321 = CDAB, _1234 = ABCD
    }

    /// <summary>
    /// 枚举定义：地址编码方式
    /// </summary>
    public enum CodeType
    {
        /// <summary>
        /// Whether address and data travel as raw binary or as ASCII text.
        /// </summary>
        Bin = 1,
        ASCII = 2,
        // Other names callers use for binary coding.
        Binary = Bin, 二进制 = Bin,
    }

    /// <summary>
    /// 八字节顺序类型，主要针对改进地址一起使用
    /// </summary>
    public enum OCTByteSeq
    {
        /// <summary>
        /// 顺序不转换
        /// </summary>
        ABCDEFGH,
        /// <summary>
        /// 顺序转换
        /// </summary>
        EFGJABCD
    }
}
