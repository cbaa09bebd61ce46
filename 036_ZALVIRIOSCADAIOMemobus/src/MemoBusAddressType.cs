namespace ZALVIRIO.SCADA.IO.Memobus
{
    /// <summary>
    /// 软组件起始地址数据类型
    /// </summary>
    internal enum MemoBusAddressType
    {
        ///M寄存器
        M = 0x4D,
        ///G寄存器
        G = 0x47,
        ///I寄存器
        I = 0x49,
        ///O寄存器
        O = 0x4F,
        ///S寄存器
        S = 0x53,
    }
}
