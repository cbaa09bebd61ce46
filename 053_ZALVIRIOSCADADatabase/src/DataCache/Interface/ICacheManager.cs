namespace ZALVIRIO.SCADA.Database.DataCache.Interface
{
    /// <summary>
    /// Marks the write cache in front of a database client (CacheManager).
    /// </summary>
    public interface ICacheManager
    {
    }
}
