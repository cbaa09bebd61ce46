namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    public enum FolderServerType {  }
    /// <summary>
    /// Configuration section "SIPLACEProProxyConfigurationSection" giving the callback endpoints of the
    /// notification services, e.g. &lt;SIPLACEProProxyConfigurationSection SystemMonitorCallback="net.tcp://..." /&gt;.
    /// </summary>
    public partial class SIPLACEProProxyConfigurationSection : global::System.Configuration.ConfigurationSection
    {
        public const string SectionName = "SIPLACEProProxyConfigurationSection";

        [global::System.Configuration.ConfigurationProperty("SystemMonitorCallback")]
        public string SystemMonitorCallback { get { return (string)this["SystemMonitorCallback"]; } set { this["SystemMonitorCallback"] = value; } }

        [global::System.Configuration.ConfigurationProperty("ClientUpdateServiceCallback")]
        public string ClientUpdateServiceCallback { get { return (string)this["ClientUpdateServiceCallback"]; } set { this["ClientUpdateServiceCallback"] = value; } }

        [global::System.Configuration.ConfigurationProperty("TransactionNotificationServiceCallback")]
        public string TransactionNotificationServiceCallback { get { return (string)this["TransactionNotificationServiceCallback"]; } set { this["TransactionNotificationServiceCallback"] = value; } }

        [global::System.Configuration.ConfigurationProperty("SubscriptionServiceCallback")]
        public string SubscriptionServiceCallback { get { return (string)this["SubscriptionServiceCallback"]; } set { this["SubscriptionServiceCallback"] = value; } }

        /// <summary>The section from the application's configuration file, or null when there is none.</summary>
        public static SIPLACEProProxyConfigurationSection GetSection()
        {
            return global::System.Configuration.ConfigurationManager.GetSection(SectionName) as SIPLACEProProxyConfigurationSection;
        }
    }
}
