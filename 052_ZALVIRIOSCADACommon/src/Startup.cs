/*
 * Holds the default and current project paths stored in the startup configuration file. Both start
 * as empty strings, and the project lookup treats an empty current path as unset and falls back to
 * the default.
 */
namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 启动项目配置
    /// </summary>
    public class Startup
    {
        #region Constructors
        /// <summary>
        /// 初始化项目启动配置
        /// </summary>
        public Startup()
        {
            DefaultProject = string.Empty;
            CurrentProject = string.Empty;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// 获取或设置默认项目完整路径
        /// </summary>
        public string DefaultProject { set; get; }

        /// <summary>
        /// 获取或设置当前项目完整路径
        /// </summary>
        public string CurrentProject { set; get; }
        #endregion Properties
    }
}
