namespace ZALVIRIO.SCADA.Helper.Utility
{
    /// <summary>
    /// Contract for cached items, which are identified by their NO value.
    /// </summary>
    public interface CacheItem
    {
        /// <summary>
        /// No 在数据库中的OBID
        /// </summary>
        string NO { get; set; }
    }
}

namespace ZALVIRIO.SCADA.Helper
{
    #region license register

    /// <summary>
    /// 授权书状态(机床程序专用)
    /// </summary>
    public enum AuthorizationStatus
    {
        Unauthorized = 0,
        Authorized = 1,
        AuthorizedExpired = 2,//授权已过载
        IllegalOperation = 3,//取消授权非法
        Unknown = 4,

        // The names the runner (AuthHelper) and the gateway wait for, joined to the statuses raised:
        // no licence starts the two-hour trial; LicenseManager raises AuthorizedExpired both when a
        // licence expires and when the trial ends ("授权过期或者试用时间结束").
        None = Unauthorized,
        Expire = AuthorizedExpired,
        TrialOver = AuthorizedExpired,
        Undefined = Unknown,
    }
    #endregion
}
