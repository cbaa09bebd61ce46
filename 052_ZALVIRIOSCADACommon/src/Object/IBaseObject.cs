using System;
using System.ComponentModel;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Message;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.Object
{
    /// <summary>
    /// Base contract for every system object: naming, parent link, change notification, disposal
    /// and cloning.
    /// </summary>
    public interface IBaseObject : IJsonSerialize, INotifyPropertyChanged, IDisposable, ICloneable
    {
        string ClassType { get; set; }

        string Name { get; set; }

        /// <summary>
        /// Numeric identity kept separately from Name.
        /// </summary>
        long Identity { get; set; }

        string Description { get; set; }

        /// <summary>
        /// Left out of JSON so serializing does not walk back up the object tree and loop.
        /// </summary>
        [JsonIgnore]
        IBaseObject Parent { get; set; }
        /// <summary>
        /// Path built from the parent chain. It is not serialized and is rebuilt after loading.
        /// </summary>
        [JsonIgnore]
        string FullName { get; }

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

        /// <summary>
        /// Raised when the object produces a message.
        /// </summary>
        event EventHandler<MsgEventArgs> NotifyMessage;
        /// <summary>
        /// Raised after Name changes, so lookups keyed by name can be updated.
        /// </summary>
        event EventHandler<RenamedEventArgs> Renamed;

        /// <summary>
        /// 名称是否合法
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool IsValidName(string name);

        /// <summary>
        /// 名称是否重复
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        bool IsUniqueName(string name, IObjCollection parent);


        /// <summary>
        /// 深克隆
        /// </summary>
        /// <returns></returns>
        IBaseObject DeepClone();


        /// <summary>
        /// 浅克隆
        /// </summary>
        /// <returns></returns>
        IBaseObject ShallowClone();

    }

    /// <summary>
    /// Adds a name for display, separate from Name.
    /// </summary>
    public interface IDisplayObject
    {
        string DisplayName { get; set; }
    }
}
