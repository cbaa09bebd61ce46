namespace ZALVIRIO.SCADA.DataHelper.Enums
{
    /// <summary>
    /// OnlyCache is zero and so the default; reordering members changes every stored numeric value.
    /// </summary>
    public enum QueryDataMode
    {
        /// <summary>
        /// 值缓存在内存中
        /// </summary>
        OnlyCache,

        /// <summary>
        /// 值存储在硬盘中
        /// </summary>
        OnlyDatabase,

        /// <summary>
        /// 先写内存，后台定时写数据库。数据不会丢失，但是如果一直没写成功可能会占用大量内存
        /// </summary>
        CacheAndDatabase,

        /// <summary>
        /// 离线暂存模式，不存储历史数据，只保存需要存储的离线值。先写内存，后台定时写数据库
        /// </summary>
        OfflineAndDatabase,

        /// <summary>
        /// The names history queries switch on: a range reaching into the cache window reads both,
        /// one inside it reads memory, an older one reads the database (GetDataMode gives
        /// OfflineAndDatabase for that).
        /// </summary>
        Data_Mix = CacheAndDatabase,
        Data_Mem = OnlyCache,
        Data_Database = OfflineAndDatabase
    }
}
