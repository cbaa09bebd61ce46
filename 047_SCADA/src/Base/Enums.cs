namespace SCADA
{
    /// <summary>
    /// 数据流向
    /// </summary>
    public enum DataDirect
    {
        Read,
        Write,
    }

    /// <summary>
    /// 地址码制: each plain value is its radix, so (int)type is the number base.
    /// </summary>
    public enum AddressType
    {
        BIN = 2,
        OCT = 8,
        DEC = 10,
        HEX = 16,
        /// <summary>
        /// word.bit addresses: a decimal word number and a hexadecimal bit number (HR10.F).
        /// </summary>
        MixHex = 17,
        /// <summary>
        /// decimal word number and octal bit number.
        /// </summary>
        MixOct = 18,
    }

    /// <summary>
    /// 地址宽度: the width of one address unit in bits.
    /// </summary>
    public enum AddressWidth
    {
        AddressLayoutBit = 1,
        AddressLayoutHalfByte = 4,
        AddressLayoutByte = 8,
        AddressLayoutInt16 = 16,
        AddressLayoutInt32 = 32,
        AddressLayoutLong = 64,
    }

    /// <summary>
    /// 寄存器数据格式: the register width in bits.
    /// </summary>
    public enum RegDataType
    {
        Bit = 1,
        Byte = 8,
        Word = 16,
        DoubleWord = 32,
    }

    /// <summary>
    /// 编码方式: whether address and data travel as binary, ASCII text or BCD.
    /// </summary>
    public enum CodeType
    {
        Bin = 1,
        ASCII = 2,
        BCD = 3,
    }

    /// <summary>
    /// 地址对齐: the value is the alignment unit.
    /// </summary>
    public enum AddressAlignmentType
    {
        OCT = 8,
        HEX = 16,
    }

    /// <summary>
    /// 两字节顺序. The values match RegAnnotation.ByteSequence, where 0 means "area default".
    /// </summary>
    public enum TowByteSeq
    {
        BA = 1,
        AB = 2,
    }

    /// <summary>
    /// 四字节顺序 (values as RegAnnotation.ByteSequence)
    /// </summary>
    public enum FourByteSeq
    {
        ABCD = 1,
        CDAB = 2,
    }

    /// <summary>
    /// 八字节顺序 (values as RegAnnotation.ByteSequence)
    /// </summary>
    public enum OCTByteSeq
    {
        ABCDEFGH = 1,
        EFGHABCD = 2,
    }

    /// <summary>
    /// ASCII 控制字符
    /// </summary>
    public enum ASCII : byte
    {
        NUL = 0x00,
        SOH = 0x01,
        STX = 0x02,
        ETX = 0x03,
        EOT = 0x04,
        ENQ = 0x05,
        ACK = 0x06,
        BEL = 0x07,
        BS = 0x08,
        HT = 0x09,
        LF = 0x0A,
        VT = 0x0B,
        FF = 0x0C,
        CR = 0x0D,
        SO = 0x0E,
        SI = 0x0F,
        DLE = 0x10,
        DC1 = 0x11,
        DC2 = 0x12,
        DC3 = 0x13,
        DC4 = 0x14,
        NAK = 0x15,
        SYN = 0x16,
        ETB = 0x17,
        CAN = 0x18,
        EM = 0x19,
        SUB = 0x1A,
        ESC = 0x1B,
        FS = 0x1C,
        GS = 0x1D,
        RS = 0x1E,
        US = 0x1F,
    }
}

namespace SCADA.Drive
{
    /// <summary>
    /// 寄存器状态. The values follow ConnectStates, so a connection state casts to a register state.
    /// </summary>
    public enum RegState
    {
        UnKonwn = 0,
        Good = 1,
        /// <summary>045 RemoteIO names a good register Succeed.</summary>
        Succeed = Good,
        Bad = 2,
    }

    /// <summary>
    /// 寄存器显示类型
    /// </summary>
    public enum RegViewType
    {
        Default,
        Short,
        UShort,
        Int32,
        UInt32,
        Float,
        Long,
        ULong,
        Double,
        String,
        BCD,
    }

    /// <summary>
    /// 字符编码 (RegAnnotation maps the upper-cased name to an Encoding)
    /// </summary>
    public enum StringEncoding
    {
        ANSI,
        ASCII,
        GB2312,
        UTF8,
        UNICODE,
    }

    /// <summary>
    /// 寄存器种类: a device register, an in-memory variable or a constant.
    /// </summary>
    public enum RegKind
    {
        Register,
        Memnory,
        Const,
    }

    /// <summary>
    /// 字符串字节顺序
    /// </summary>
    public enum StringSeq
    {
        Sequence,
        Reverse,
    }

    /// <summary>
    /// 脉冲类型: Pulse writes 1 then 0, Negative writes 0 then 1.
    /// </summary>
    public enum PluseType
    {
        Pulse,
        Negative,
    }
}

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// Modbus 功能码
    /// </summary>
    public enum ModbusFunCode : byte
    {
        ReadMultipleCoil = 0x01,
        ReadInputStatus = 0x02,
        ReadMultipleHoldRegister = 0x03,
        ReadInputRegister = 0x04,
        WriteSingleCoil = 0x05,
        WriteSingleRegister = 0x06,
        WriteMultipleCoil = 0x0F,
        WriteMultipleRegister = 0x10,
        /// <summary>WS2812 灯带控制 (custom function code, treated as a write)</summary>
        Ws2812Control = 0x41,
    }

    /// <summary>
    /// Modbus 区域; the value is the area's read function code.
    /// </summary>
    public enum ModbusAddressType : byte
    {
        C = 0x01,
        DI = 0x02,
        HR = 0x03,
        IR = 0x04,
    }
}
