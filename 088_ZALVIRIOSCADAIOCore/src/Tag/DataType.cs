namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// 支持的数据类型
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Boolean
        /// </summary>
        Boolean,
        /// <summary>
        /// Long
        /// </summary>
        Long,
        /// <summary>
        /// ULong
        /// </summary>
        ULong,
        /// <summary>
        /// Double
        /// </summary>
        Double,

        /// <summary>
        /// String
        /// </summary>
        String,
        /// <summary>
        ///  BCD
        /// </summary>
        BCD,
        /// <summary>
        ///  SByte
        /// </summary>
        SByte,
        /// <summary>
        ///  Byte
        /// </summary>
        Byte,
        /// <summary>
        /// Int16
        /// </summary>
        Int16,
        /// <summary>
        /// Uint16
        /// </summary>
        Uint16,
        /// <summary>
        /// Int32
        /// </summary>
        Int32,
        /// <summary>
        /// Uint32
        /// </summary>
        Uint32,
        /// <summary>
        /// 是浮点 float
        /// </summary>
        Float,
        /// <summary>
        /// 日期时间
        /// </summary>
        Datetime,
        /// <summary>
        /// 动态类型
        /// </summary>
        Dynamic,
        Undefined,

        // Other names the MC 1E driver uses for the same types: HEX reads the register's hex digits
        // as a decimal number (BCD), Word/SWord/DWord are unsigned/signed 16 and unsigned 32 bits.
        Bool = Boolean, HEX = BCD, Word = Uint16, SWord = Int16, DWord = Uint32, Binary = Int16, GB2312 = String
    }
}
