using System;

namespace ZALVIRIO.SCADA.Gateway.SystemTag
{
    /// <summary>
    /// 系统变量
    /// </summary>
    public interface ISystemTag
    {
        /// <summary>
        /// Members are get-only; the value changes only through SetSystemValue, which takes an
        /// untyped object.
        /// </summary>
        Guid Id { get; }

        string Name { get; }

        string Desc { get; }

        /// <summary>
        /// 设置系统变量的值
        /// </summary>
        /// <param name="value"></param>
        void SetSystemValue(object value);
    }
}
