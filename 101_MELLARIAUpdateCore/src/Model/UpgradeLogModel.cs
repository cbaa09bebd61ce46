using System;

namespace MELLARIAUpdateCore.Model
{
    /// <summary>
    /// One record per backup in upgradeLog.json. BackupPath is the zip used by a restore, and
    /// UpgradeTime orders the entries when they are read.
    /// </summary>
    public class UpgradeLogModel
    {
        /// <summary>
        /// 来源路径
        /// </summary>
        public string SourcePath { get; set; }

        /// <summary>
        /// 备份路径
        /// </summary>
        public string BackupPath { get; set; }

       
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpgradeTime { get; set; }

        /// <summary>
        /// 更新结果
        /// </summary>
        public bool UpgradeResult { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
