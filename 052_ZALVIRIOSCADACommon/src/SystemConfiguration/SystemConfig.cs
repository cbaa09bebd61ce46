/*
 * Holds system-wide settings and loads them once per process through a singleton service.
 * SystemConfigService reads SystemConfig.syscfg on the first GetInstance call and falls back to
 * defaults. Callers then read or replace its SystemConfig property, and Save writes a given
 * configuration back to the same file. Unknown JSON properties are kept in ExtensionData, so they
 * survive a load and save round trip.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Helper;
using System.Text;

namespace ZALVIRIO.SCADA.Common.SystemConfiguration
{   
    /// <summary>
    /// 系统配置
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// Every section gets a default instance, so a fresh config, or a file that omits a
        /// section, still has non-null sections.
        /// </summary>
        public SystemConfig()
        {
            LogConfig = new LogConfig();
            ProjectConfig = new ProjectConfig();
            ListenerCheckConfig = new ListenerCheckConfig();
            RunnerCheckConfig = new RunnerCheckConfig();
        }

        /// <summary>
        /// 时效性监视有效开关
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool EnableMortoring { set; get; } = true;


        /// <summary>
        /// 获取是否使用WPF平台
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool UseWPFVersion { set; get; } = true;

        /// <summary>
        /// 语言
        /// </summary>
        public string Language { get; set; } = "zh-cn";

        /// <summary>
        /// 日志配置
        /// </summary>
        public LogConfig LogConfig { get; set; }

        /// <summary>
        /// 项目配置
        /// </summary>
        public ProjectConfig ProjectConfig { get; set; }
        /// <summary>
        /// 监听者检测配置
        /// </summary>
        public ListenerCheckConfig ListenerCheckConfig { get; set; }

        /// <summary>
        /// 运行时检测配置
        /// </summary>
        public RunnerCheckConfig RunnerCheckConfig { get; set; }

        /// <summary>
        /// 下载或上传项目排除内容
        /// </summary>
        public string DownOrUploadExcludePaths { get; set; } = "Runtime";

        /// <summary>
        /// 退出运行时是否需要密码
        /// </summary>
        public bool RunnerExitNeedPassword { get; set; } = false;

        /// <summary>
        /// 退出运行时密码
        /// </summary>
        public string RunnerExitPassword { get; set; } = "";
        /// <summary>
        /// 日志显示配置
        /// </summary>
        public string LogViewConfig { get; set; } = string.Empty;

        /// <summary>
        /// 额外JSON数据，保存不在配置部分的信息
        /// </summary>
        [JsonExtensionData]
        public JObject ExtensionData { get; set; }
    }


    /// <summary>
    /// 系统配置服务
    /// </summary>
    public class SystemConfigService
    {
        private static SystemConfigService _service=null;

        /// <summary>
        /// Shared lock object that guards singleton creation.
        /// </summary>
        public static readonly object obj = new object();

        /// <summary>
        /// A relative name, so the file is read and written in the process working directory.
        /// </summary>
        private readonly string FilePath = "SystemConfig.syscfg";
        private SystemConfigService() 
        {
            Init();
        }

        private void Init()
        {
            try
            {
                // A null result or any exception, such as from a missing or malformed file, falls
                // back to defaults. Failures are not reported.
                SystemConfig = JsonHelper.JsonDeserializeFromFile(FilePath, typeof(SystemConfig), Encoding.UTF8) as SystemConfig;
                if (SystemConfig == null)
                {
                    SystemConfig = new SystemConfig();
                }
            }
            catch
            {
                SystemConfig = new SystemConfig();
            }
        }

        public static SystemConfigService GetInstance()
        {
            // Double-checked creation: the outer test skips the lock once the instance exists. The
            // inner test stops two threads that both passed the outer test from each creating an
            // instance.
            if (_service == null)
            {
                lock (obj)
                {
                    if (_service == null)
                    {
                        _service= new SystemConfigService();
                    }
                }
            }
            return _service;
        }

        public SystemConfig SystemConfig
        {
            get; set;
        }

        public void Save(SystemConfig systemConfig)
        {
            // Writes only to disk and does not update the SystemConfig property, so callers assign
            // it themselves to keep the in-memory copy in step.
            JsonHelper.JsonSerializeToFile(systemConfig, FilePath, Encoding.UTF8);
        }
    }
}
