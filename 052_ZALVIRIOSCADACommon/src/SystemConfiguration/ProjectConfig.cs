/*
 * Project settings. The project folder defaults to a folder under the user's Documents directory;
 * it is set in the constructor, so deserialized values can override it.
 */
using System;
using System.IO;

namespace ZALVIRIO.SCADA.Common.SystemConfiguration
{
    /// <summary>
    /// 项目配置
    /// </summary>
    public class ProjectConfig
    {
        public ProjectConfig()
        {
            ProjectDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "MELLARIA Files");
        }

        /// <summary>
        /// 项目目录路径
        /// </summary>
        public string ProjectDirPath { get; set; }
    }
}
