namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// 取值器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ValueHolder<T>
    {
        /// <summary>
        /// 参数
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="value"></param>
        public ValueHolder(T value)
        {
            // A reference wrapper, so a value can be shared and changed across closures or
            // callbacks.
            Value = value;
        }
    }
}
