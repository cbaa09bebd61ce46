namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 应用公用字符串
    /// </summary>
    public class AppCommonString
    {
       

        /// <summary>
        /// 系统产品版本号
        /// </summary>
        public const string ProductVersion = "11.1.0.20260128154918";

        /// <summary>
        /// 文件版本号
        /// </summary>
        public const string FileVersion = "11.1.0.0";

        /// <summary>
        /// 系统模组配置文件路径
        /// </summary>
        public const string ModuleCfgPath = "Modules.syscfg";

        /// <summary>
        /// 自定义模组配置文件路径
        /// </summary>
        public const string CustomModuleCfgPath = "CustomModules.syscfg";
       

        /// <summary>
        /// 启动配置文件路径
        /// </summary>
        public const string StartupCfgPath = "Startup.syscfg";

        /// <summary>
        /// IO驱动配置文件路径
        /// </summary>
        public const string IODriveCfgPath = "IODrives.syscfg";
    }
}
