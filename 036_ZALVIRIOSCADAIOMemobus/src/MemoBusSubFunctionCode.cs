namespace ZALVIRIO.SCADA.IO.Memobus
{
    /// <summary>
    /// 子功能码
    /// </summary>
    internal enum MemoBusSubFunctionCode
    {
        ///读位.
        ReadBit = 0x41,
        ///写单个位.
        WriteSingleCoil = 0x45,
        ///写单个字.
        WriteSingleRegister = 0x46,
        ///读字.
        ReadRegister = 0x49,
        ///写入多个字.
        WriteMulRegister = 0x4B,
        ///写位.
        WritMulBit = 0x4F
    }
}
