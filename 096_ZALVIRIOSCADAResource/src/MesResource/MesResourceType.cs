namespace ZALVIRIO.SCADA.Resource.MesResource
{
    /// <summary>
    ///     承载方式枚举
    /// </summary>
    public enum MesResourceType
    {
        /// <summary>
        ///     Url模式
        /// </summary>
        Url = 0,

        /// <summary>
        ///     文件模式
        /// </summary>
        File = 1
    }
}
