/*
 * Hands out one process-wide GccollectManager, created lazily by the first call using
 * double-checked locking.
 */
using ZALVIRIO.SCADA.Database.Interfaces;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    public static class GccollectManagerFactory
    {
        private static object singleton_Lock = new object();
        private static GccollectManager _instances;
        private const int _DefaultInterval = 2;

        /// <summary>
        /// Only the first call's gcInterval and dbLog are used. dBClient is never read, and later
        /// calls get the same instance whatever they pass.
        /// </summary>
        public static GccollectManager GetGcCollectManager(IDBClient dBClient, int gcInterval, IDbLog dbLog)
        {
            if (_instances == null)
            {
                lock (singleton_Lock)
                {
                    if (_instances == null) 
                    {   
                        _instances = new GccollectManager(gcInterval, dbLog); 
                    }
                }
            }
            return _instances;
        }

        public static void Reset()
        {
            
        }
    }
}
