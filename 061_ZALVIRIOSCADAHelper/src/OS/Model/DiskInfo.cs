/*
 * Plain data holder with no calculation. ToString labels the sizes with G and Rate with %, so
 * whoever fills it must store whole gigabytes and a whole-number percentage, since all three are
 * long.
 */
namespace ZALVIRIO.SCADA.Helper.OS.Model
{
    public class DiskInfo
    {
        /// <summary>
        /// 磁盘名称
        /// </summary>
        public string DiskName { get; set; }

        /// <summary>
        /// 磁盘总大小
        /// </summary>
        public long TotalSize { get; set; }

        /// <summary>
        /// 磁盘剩余空间
        /// </summary>
        public long TotalFreeSpace { get; set; }

        /// <summary>
        /// 总大小与剩余空间的比值（使用率）
        /// </summary>
        public long Rate { get; set; }

        public override string ToString()
        {
            return $"磁盘名：{DiskName},总空间：{TotalSize}G，剩余空间：{TotalFreeSpace}G，使用率：{Rate}%";
        }
    }
}
