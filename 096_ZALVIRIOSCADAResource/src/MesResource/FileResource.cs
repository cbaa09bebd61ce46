/*
 * An MES resource that points to a file, given by its path and whether that path is absolute or
 * relative.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Resource.MesResource
{
    /// <summary>
    ///     文件模式
    /// </summary>
    public class FileResource : BaseMesResourceItem
    {
        public FileResource()
        {
            // The File (1) tag lets the converter recreate a FileResource from JSON.
            MesResourceType = MesResourceType.File;
        }


        /// <summary>
        ///     上传 的文件路径
        /// </summary>
        [JsonProperty]
        public string FilePath { get; set; }

        /// <summary>
        ///     文件路径方式 绝对路径或相对路径
        /// </summary>
        [JsonProperty]
        public PathType PathType { get; set; }
    }
}
