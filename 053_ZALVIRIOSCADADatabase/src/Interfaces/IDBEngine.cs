namespace ZALVIRIO.SCADA.Database.Interfaces
{
    /// <summary>
    /// Marks a storage engine (DBEngine).
    /// </summary>
    public interface IDBEngine
    {
    }

    /// <summary>
    /// Marks the data cache a client may be given.
    /// </summary>
    public interface IDataCache
    {
    }

    /// <summary>
    /// Receives warnings raised off the caller's thread, such as the disk-limit events
    /// "DiskSpaceLimitWarn" and "DiskSpaceCeilingReached".
    /// </summary>
    public interface IAsyncNotify
    {
        void AsyncNotify(object sender, string eventName, string message);
    }
}
