using System;
using System.Collections.Concurrent;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 可扩展对象接口
    /// </summary>
    interface IExtensible
    {
        /// <summary>
        /// 扩展属性集
        /// </summary>
        ConcurrentDictionary<string, object> ExtensionProperties { get; set; }
        /// <summary>
        /// 扩展方法集
        /// </summary>
        ConcurrentDictionary<string, Delegate> ExtensionMethods { get; set; }
        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        void AddProperty(string propertyName, object value);
        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool SetProperty(string propertyName, object value);
        /// <summary>
        /// 查询属性是否存在
        /// </summary>
        /// <param name="propertyName"></param>
        void HasProperty(string propertyName);
        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="propertyName"></param>
        void RemoveProperty(string propertyName);
        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        object GetProperty(string propertyName);
    }

}
