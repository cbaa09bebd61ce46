namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using global::ApiGateway.Logger;
    using ZALVIRIO.SCADA.ApiCommon;
    using ZALVIRIO.SCADA.ApiGateway.Config;

    /// <summary>
    /// Base of the gateway services: one instance per T (Instance, also found by ApiInvoke through
    /// reflection), a shared logger, and Init run once from the constructor.
    /// </summary>
    public abstract class BaseService<T> where T : class, new()
    {
        private static T _instance;
        private static readonly object Lock = new object();

        public static T Instance
        {
            get
            {
                if (_instance == null)
                    lock (Lock)
                        if (_instance == null) _instance = new T();
                return _instance;
            }
        }

        protected BaseService()
        {
            Logger = ApiGatewayLogger.CreateGatewayLogger();
            Init();
        }

        public ILog Logger { get; protected set; }

        public bool IsRunning { get; set; }

        public BaseConfig Config { get; set; }

        protected abstract bool Init();

        public abstract bool Start();

        public abstract bool Stop();

        public abstract bool Restart();

        public abstract void InitConfig(BaseConfig config);
    }
}
