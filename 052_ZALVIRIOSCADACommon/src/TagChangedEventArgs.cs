using System;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 数据改变事件参数
    /// </summary>
    public class TagChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tag"></param>
        public TagChangedEventArgs(ITag tag)
        {
            // Only Tag is set here; EventType, OldValue and Value keep their defaults, so handlers
            // cannot tell a change kind from this form.
            Tag = tag;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="eventType"></param>
        /// <param name="oldValue">旧值</param>
        /// <param name="value">新值</param>
        /// <param name="updateSourceName">变量名称变更源</param>
        public TagChangedEventArgs(ITag tag, ValueChangedType eventType, object oldValue, object value, string updateSourceName = "")
        {
            // Values are stored as passed, with no comparison of old and new; a caller may raise
            // the event even when they are equal.
            Tag = tag;
            EventType = eventType;
            OldValue = oldValue;
            Value = value;
            // Defaults to an empty string rather than null when no source name is supplied, so
            // handlers can test it without a null check.
            UpdateSourceName = updateSourceName;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// tag对象
        /// </summary>
        public ITag Tag { set; get; }

        /// <summary>
        /// tag事件类型
        /// </summary>
        public ValueChangedType EventType { set; get; }

        /// <summary>
        /// 变化前的值
        /// </summary>
        public object OldValue { set; get; }

        /// <summary>
        /// 变化后的值
        /// </summary>
        public object Value { set; get; }

        /// <summary>
        /// 更新源变量名称
        /// </summary>
        public string UpdateSourceName { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// 数据更改时事件参数
    /// </summary>
    public class TagChangingEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tag"></param>
        public TagChangingEventArgs(ITag tag)
        {
            // Cancel starts false here, so the change goes ahead unless a handler sets it.
            Tag = tag;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tag"></param>
        public TagChangingEventArgs(ITag tag, bool isCancel)
        {
            // Lets the sender pre-set cancellation; a handler can still flip Cancel either way
            // before the sender reads it back.
            Tag = tag;
            Cancel = isCancel;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// tag对象
        /// </summary>
        public ITag Tag { set; get; }

        /// <summary>
        /// 是否取消更改
        /// </summary>
        public bool Cancel { set; get; } = false;

        #endregion Properties
    }
}
