namespace ZALVIRIO.SCADA.IOCore.Tag
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    using ZALVIRIO.SCADA.Common;
    using ZALVIRIO.SCADA.Common.Helper;

    /// <summary>
    /// 标签接口定义
    /// </summary>
    [JsonConverter(typeof(IOTagJsonConverter))]
    public interface IIOTag : ITag
    {
        /// <summary>
        /// Raised when the engineering value changes, after conversion from the raw value.
        /// </summary>
        event EventHandler<TagChangedEventArgs> EngineerValueChanged;

        /// <summary>
        /// IO标签所在地址
        /// </summary>
        IOAddress Address { get; set; }

        /// <summary>
        /// 关联标签
        /// </summary>
        string LinkTagFullName { get; set; }

        /// <summary>
        /// 关联标签
        /// </summary>
        [JsonIgnore]
        ITag LinkTag { get; set; }

        /// <summary>
        /// 读写模式
        /// </summary>
        ReadWriteMode ReadWriteMode { get; set; }

        /// <summary>
        /// 转换方式
        /// </summary>
        IoDataConvertType ConvertType { get; set; }

        /// <summary>
        /// 工程换算方式
        /// </summary>
        IoDataConverterMode ConverterMode { get; set; }

        /// <summary>
        /// IO观察模式时公式
        /// </summary>
        string IOTagToEngineerExpression { get; set; }

        /// <summary>
        /// IO操作模式时公式
        /// </summary>
        string EngineerToIOTagExpression { get; set; }

        /// <summary>
        /// 工程有符号值
        /// </summary>
        [JsonIgnore]
        object EngineerValue { get; set; }
 
        /// <summary>
        /// 当前标签的管理器
        /// </summary>
        [JsonIgnore]
        IOTagManager Owner { get; set; }

        /// <summary>
        /// 当前标签写值状态
        /// </summary>
        [JsonIgnore]
        WriteValueStatus WriteValueStatus { get; set; }

        /// <summary>
        /// 根据工程化数值更新标签
        /// </summary>
        /// <param name="engineerValue">工程化数值</param>
        /// <param name="qualityStamp"></param>
        /// <param name="timeStamp"></param>
        void UpdateIoTagValue(object engineerValue, ushort qualityStamp, DateTime timeStamp);

        /// <summary>
        /// 写标签值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="qualityStamp"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        KeyValuePair<long, object>? WriteIoTagValue(object value, ushort qualityStamp, DateTime timeStamp);
    }

    /// <summary>
    /// 转换方式
    /// </summary>
    public enum IoDataConvertType
    {
        /// <summary>
        /// 工程转原始
        /// </summary>
        EngineerConvertToTagValue,

        /// <summary>
        /// 原始转工程
        /// </summary>
        TagValueConvertToLinkTag
    }

    /// <summary>
    /// 工程换算方式
    /// </summary>
    public enum IoDataConverterMode
    {
        /// <summary>
        ///  无转换
        /// </summary>
        [EnumDescription("无转换")]
        None,

        /// <summary>
        ///  线性转换
        /// </summary>
        [EnumDescription("线性转换")]
        Linear,

        /// <summary>
        /// 开方转换
        /// </summary>
        [EnumDescription("开方转换")]
        Sqrt,

        /// <summary>
        /// 值表转换
        /// </summary>
        [EnumDescription("值表转换")]
        ValueTable,

        /// <summary>
        /// BCD8421转换
        /// </summary>
        [EnumDescription("BCD8421")]
        BCD8421,

        /// <summary>
        ///     工程转表达式
        /// </summary>
        [EnumDescription("表达式")]
        Expression
    }

    /// <summary>
    /// 组内写值状态
    /// </summary>
    public enum WriteValueStatus
    {
        /// <summary>
        /// 未知状态
        /// </summary>
        Unknown,
        /// <summary>
        /// 成功
        /// </summary>
        Good,
        /// <summary>
        /// 失败
        /// </summary>
        Bad,
        /// <summary>
        /// 写入中
        /// </summary>
        Writing,
        /// <summary>
        /// 已被取消
        /// </summary>
        Cancelled,

        // Other names callers use for a finished write.
        Success = Good,
        WritingSucess = Good
    }
}
