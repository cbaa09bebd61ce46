/*
 * Writes a string to a path as UTF-8 text, creating the file or replacing it. Encoding.UTF8 adds a
 * byte order mark at the start.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Helper
{
    using System.IO;
    using System.Text;

    public class FileHelper
    {
        /// <summary>
        /// 内容保存为文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="content">文件内容</param>
        public static void SaveFile(string path, string content)
        {
            File.WriteAllText(path, content, Encoding.UTF8);
        }
    }
}
