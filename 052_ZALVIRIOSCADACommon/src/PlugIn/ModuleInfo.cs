using System;

namespace ZALVIRIO.SCADA.Common.PlugIn
{
    /// <summary>
    /// 插件配置信息
    /// </summary>
    public class ModuleInfo
    {
        /// <summary>
        /// Defaults apply when the configuration omits them: the module is enabled and runs in
        /// RunMode.Net.
        /// </summary>
        public ModuleInfo()
        {
            IsEnable = true;
            RunMode = RunMode.Net;
        }

        /// <summary>
        /// 模块名称
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnable { set; get; }
        /// <summary>
        /// 运行模式：如果插件支持两个版本。有dll插件，又有配置文件插件。
        /// </summary>
        public string RunType { set; get; }
        /// <summary>
        /// 驱动类型: Server、HMI
        /// </summary>
        public string DevType { set; get; }
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { set; get; }
        /// <summary>
        /// 宿主类型： Server、Engine的Server控制器类
        /// </summary>
        public string ContextType { set; get; }
        /// <summary>
        /// 插件运行环境
        /// </summary>
        public RunMode RunMode { set; get; }
        /// <summary>
        /// 文件名，用于加载和删除
        /// </summary>
        public string FileName { set; get; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { set; get; }
        /// <summary>
        /// 系统配置
        /// </summary>

        public int RunIndex { set; get; }
    }
}
