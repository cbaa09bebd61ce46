/*
 * A node in the view tree for one file, storing its base name and extension and deriving its full
 * path from the parent folder.
 */
using System.IO;

namespace ZALVIRIO.SCADA.HMI
{
    public class HMIFile
    {
        private string _extensions;
        public HMIFolder Parent { get; set; }
        /// <summary>
        /// Resolved on every read from Parent.FullPath, so Parent must be set before use; FileType
        /// is likewise recomputed from the stored extension.
        /// </summary>
        public string FullPath => Path.Combine(Parent.FullPath, FileName + _extensions);

        public string FileName { get; set; }

        public HMIFileType FileType => GetFileType(_extensions);

        public HMIFile(string name, string extensions)
        {
            this.FileName = name;
            this._extensions = extensions;
        }
        /// <summary>
        /// 获取文件类型
        /// </summary>
        /// <param name="extensions"></param>
        /// <returns></returns>
        public static HMIFileType GetFileType(string extensions)
        {
            if (extensions == null)
            {
                return HMIFileType.Unknown;
            }
            // The comparison ignores case: ".SVG" and ".svg" both give Svg; null or any other
            // extension gives Unknown.
            switch (extensions.ToLowerInvariant())
            {
                case ".html":
                    return HMIFileType.Html;
                case ".svg":
                    return HMIFileType.Svg;
                default:
                    return HMIFileType.Unknown;
            }
        }
        /// <summary>
        /// 根据文件类型获取扩展名
        /// </summary>
        /// <param name="hmiFileType"></param>
        /// <returns></returns>
        private static string GetExtensions(HMIFileType hmiFileType)
        {
            switch (hmiFileType)
            {   
                case HMIFileType.Html:
                    return ".html";
                case HMIFileType.Svg:
                    return ".svg";
                default:
                    // Unknown and any unlisted type map to an empty string.
                    return string.Empty;
            }
        }
    }
}
