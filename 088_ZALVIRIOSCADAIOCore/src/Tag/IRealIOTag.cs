namespace ZALVIRIO.SCADA.IOCore.Tag
{
    using System;

    using ZALVIRIO.SCADA.Common;
    using ZALVIRIO.SCADA.Common.Helper;

    /// <summary>
    /// AOM实数类型标签接口定义
    /// </summary>
    public interface IRealIOTag : IIOTag, IRealTag
    {
        /// <summary>
        /// 量程上限
        /// </summary>      
        object MaxEngineerValue { get; set; }

        /// <summary>
        /// 量程下限
        /// </summary>        
        object MinEngineerValue { get; set; }
    }

    /// <summary>
    /// AOM实数类型标签接口定义
    /// </summary>
    public interface IRealIOTag<T> : IRealIOTag, IIOTag, IRealTag<T> where T : IComparable
    {
        /// <summary>
        /// 量程上限
        /// </summary>      
        new T MaxEngineerValue { get; set; }

        /// <summary>
        /// 量程下限
        /// </summary>        
        new T MinEngineerValue { get; set; }
    }
}
