using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Repository;

namespace ZALVIRIO.SCADA.Common.PlugIn
{
    /// <summary>
    /// Loads from and saves to a file through a repository.
    /// </summary>
    public interface IPersistence 
    {
        /// <summary>
        /// 数据操作类
        /// </summary>
        IRepository Repository { get; set; }

        /// <summary>
        /// 加载本地文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool Load(string fileName);

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <returns></returns>
        bool Save();

        /// <summary>
        /// 另存为
        /// </summary>
        bool SaveAs(string fileName);
    }
}
