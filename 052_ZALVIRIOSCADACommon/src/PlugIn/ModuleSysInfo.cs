using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.PlugIn
{
    /// <summary>
    /// 插件系统配置信息
    /// </summary>
    public class ModuleSysInfo
    {
        /// <summary>
        /// Only IsEnable gets a default here. RunMode is not set, so it keeps the enum's default
        /// value.
        /// </summary>
        public ModuleSysInfo()
        {
            IsEnable = true;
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
        /// 驱动类型： Server、HMI   是否需要在服务器上创建此通道，此处用于HMI创建底层设备
        /// </summary>
        public string DevType { set; get; }
        /// <summary>
        /// 信息类型： Export、Import  插件类型用于前台管理分类
        /// </summary>
        public string InfoType { set; get; }
        /// <summary>
        /// 宿主类型： Server、Engine的Server控制器类
        /// </summary>
        public string ContextType { set; get; }
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { set; get; }
        /// <summary>
        /// 插件运行环境
        /// </summary>
        public RunMode RunMode { set; get; }
        /// <summary>
        /// 文件名，用于加载和删除
        /// </summary>
        public string FileName { set; get; }
        /// <summary>
        /// 插件图片文件名，显示导出配置的添加通道的图片
        /// </summary>
        public string ImageFileName { set; get; }
        /// <summary>
        /// 显示名称:外部配置软件，导出，导入显示的通道区分
        /// </summary>
        public string DisplayName { set; get; }
        /// <summary>
        /// 依赖插件模块
        /// </summary>
        public string DependencyModules { set; get; }
        /// <summary>
        /// 复制插件，插件文件
        /// </summary>
        private List<string> _files;
        /// <summary>
        /// Never returns null. A missing list, or one set to null, is replaced with an empty list
        /// on the next read, so callers can add files without checking.
        /// </summary>
        public List<string> Files
        {
            get => _files ?? (_files = new List<string>());
            set => _files = value;
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { set; get; }
        /// <summary>
        /// 系统配置
        /// </summary>
        public int Index { set; get; }
        public int RunIndex { set; get; }
    }
}
