using System.ComponentModel;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.Object
{
    /// <summary>
    /// Object watched by IReference, found through FullName.
    /// </summary>
    public interface IRefObject : INotifyPropertyChanged
    {
        string Name { get; set; }

        /// <summary>
        /// 对象的路径名称
        /// </summary>
        [JsonIgnore]
        string FullName { get; }

        /// <summary>
        /// 对象状态
        /// </summary>
        [JsonIgnore]
        ObjectStatus ObjectState { get; set; }

        /// <summary>
        /// 获得某属性的值
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        object GetPropertyValue(string propertyName);


        /// <summary>
        /// 设置某属性值
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool SetPropertyValue(string propertyName, object value);
    }
}
