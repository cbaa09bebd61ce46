namespace ZALVIRIO.SCADA.IO.IEC104
{
    /// <summary>
    /// Type identification values as they appear in byte 6 of a received frame, the first byte
    /// after the six-byte APCI.
    /// </summary>
    enum TypeIds
    {
        M_ME_NC_1 = 13, //测量值，短浮点数
        C_CI_NA_1=15,//累积量
        M_ME_ND_1=21//不带品质描述的归一化值
    }
}
