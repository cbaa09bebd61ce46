namespace SCADA.Drive.FBs
{
    /// <summary>
    /// 永宏FBs地址区; the member name is the area name.
    /// </summary>
    public enum FBsAddressType
    {
        R,
    }
}
