/*
 * Numeric tag contract that adds limits, a deadband, a unit and a digit count to ITag. The generic
 * form redeclares the limits and the deadband as T, which must implement IComparable.
 */
using ZALVIRIO.SCADA.Common.Object;
using System;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 实数量标签接口
    /// </summary>
    public interface IRealTag : ITag, IBaseObject
    {
        object MaxValue { get; set; }
        object MinValue { get; set; }
        object Deadband { get; set; }
        string Unit { get; set; }
        byte Digits { get; set; }
    }
    /// <summary>
    /// 实数量标签接口
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IRealTag<T> : IRealTag, ITag<T> where T : IComparable
    {
        new T MaxValue { get; set; }
        new T MinValue { get; set; }
        new T Deadband { get; set; }
    }
}
