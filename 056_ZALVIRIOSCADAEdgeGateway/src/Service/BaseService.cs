/*
 * Generic base for the gateway's services that gives each closed type T one lazily created shared
 * instance. GetInstance creates it under a lock with a double null check, and ClearInstance drops
 * it so the next call constructs a new one.
 */
using ZALVIRIO.SCADA.EdgeGateway.Config;

namespace ZALVIRIO.SCADA.EdgeGateway.Service
{
    public abstract class BaseService<T> where T : new()
    {
        private static T _instance;
        private static readonly object Lock = new object();
        public abstract bool Start();
        public abstract bool Stop();
        public abstract bool ReStart();
        protected abstract bool Init();

        public BaseService()
        {
            // Init runs from the base constructor, before the derived constructor's body.
            Init();
        }

        public static T GetInstance()
        {
            if (_instance == null)
                lock (Lock)
                    if (_instance == null) _instance = new T();
            return _instance;
        }

        public static void ClearInstance()
        {
            _instance = default;
        }

        public int State { get; set; }
        public bool IsRunning { get; set; }
        public BaseConfig Config { get; set; }
    }
}
