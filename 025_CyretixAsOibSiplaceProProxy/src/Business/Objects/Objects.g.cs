namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Tracing of property writes: the app setting "Cyretix.As.Oib.SiplacePro.Proxy.TraceSetters" switches it on;
    /// traced lines name the writing client and are raised to Info so they show without debug logging.
    /// </summary>
    public static partial class TraceSessionHelper
    {
        public static global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel MessageAlternativeLogLevel(global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel level, bool traceValue)
        {
            return traceValue && level == global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug ? global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info : level;
        }

        public static string ClientNameFromRoot(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        {
            return global::System.Environment.MachineName + "/" + global::System.Diagnostics.Process.GetCurrentProcess().ProcessName;
        }

        public static bool GetValueFromRoot(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        {
            bool value;
            return bool.TryParse(global::System.Configuration.ConfigurationManager.AppSettings["Cyretix.As.Oib.SiplacePro.Proxy.TraceSetters"], out value) && value;
        }
    }
}
