/*
 * Maps between enum T and text. Convert returns the value only if it is already a boxed T;
 * anything else gives null, including every input when T is not an enum.
 */
using System;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// 枚举类型 的转换器
    /// </summary>
    public class EnumConverter<T> : IExcelConverter where T : struct
    {
        public object Convert(object value)
        {
            Type type = typeof(T);
            if (!type.IsEnum)
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            if (value is T)
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// 将excel数据 拼凑 成可识别的 枚举
        /// </summary>
        public object ConvertBack(object value)
        {
            if (value == null)
            {
                return null;
            }

            Type type = typeof(T);
            if (!type.IsEnum)
            {
                return null;
            }

            //先进行原始的枚举判断
            foreach (T item in Enum.GetValues(type))
            {
                // Matching is by exact, case-sensitive member name after trimming, so " Red "
                // matches Red, but "red" or the number "1" gives null.
                if (item.ToString() == value.ToString().Trim())
                {
                    return item;
                }
            }

            return null;
        }
    }
}
