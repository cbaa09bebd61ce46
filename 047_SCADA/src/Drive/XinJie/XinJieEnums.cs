namespace SCADA.Drive.XinJie
{
    /// <summary>
    /// 信捷PLC系列; selects the Modbus address shift table of XinJieAddress.
    /// </summary>
    public enum XinJieTypes
    {
        XD,
    }

    /// <summary>
    /// 信捷地址区; the member name is the area name.
    /// </summary>
    public enum XinJieAddressType
    {
        X, Y, M, HM, S, SM, SEM, T, HT, C, HC, HSC, ET, HS, SFD, FS,
        D, HD, SD, HSD, ID, QD, TD, HTD, CD, HCD, HSCD, ETD, FD,
    }
}
