using System.Collections.Generic;
using ZALVIRIO.SCADA.Cache.Cfg;

namespace ZALVIRIO.SCADA.Cache.Interface
{
    /// <summary>
    /// Contract for a per-module file cache; keys name caches, fileName arguments name individual
    /// cache files.
    /// </summary>
    public interface ICacheClient
    {
        /// <summary>
        /// 缓存索引初始化
        /// </summary>
        void CacheIndexInit();
        /// <summary>
        /// 创建缓存
        /// </summary>
        /// <param name="config">缓存配置</param>
        void CreateCache(CacheConfig config);
        /// <summary>
        /// 缓存是否存在
        /// </summary>
        bool Exists(string key);
        /// <summary>
        /// 添加缓存数据
        /// </summary>
        void AddCacheData(string key, object obj);

        /// <summary>
        /// 移除缓存
        /// </summary>
        void RemoveCache(string key);

        /// <summary>
        /// 读取单对象缓存
        /// </summary>
        T LoadCacheObject<T>(string fileName);
        /// <summary>
        /// 读取列表缓存
        /// </summary>
        List<T> LoadCacheList<T>(string fileName);
        /// <summary>
        /// 删除缓存文件
        /// </summary>
        void DelCacheFile(string fileName, bool isLock);
        /// <summary>
        /// 缓存是否存在下一个
        /// </summary>
        bool Next(string key);
        /// <summary>
        /// 清空相关的所有缓存文件
        /// </summary>
        void ClearAllCache(string key);
    }
}
