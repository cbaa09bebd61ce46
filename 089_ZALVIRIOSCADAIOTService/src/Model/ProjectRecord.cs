using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    /// <summary>
    /// 项目管理记录模型
    /// </summary>
    public class ProjectRecord
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string ModifyTime { get; set; }

        /// <summary>
        /// 项目路径
        /// </summary>
        public string ProjectPath { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }

    /// <summary>
    /// Wrapper holding the list of project records.
    /// </summary>
    public class ProjectScfg
    {
        /// <summary>
        /// Null unless assigned or present in the loaded data.
        /// </summary>
        public List<ProjectRecord> ProjectRecords { get; set; }
    }
}
