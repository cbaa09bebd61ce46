/*
 * Maps between integer codes and the member names of enum T. With members A = 0 and B = 1,
 * Convert(1) or Convert("1") gives "B", and ConvertBack(" B ") gives 1. Every failed lookup
 * returns null.
 */
using System;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// 既检测int 也检测str
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class IntAndStringEnumConverter<T> : IExcelConverter where T : struct
    {
        /// <summary>
        /// 将int值转换为对应的枚举名称
        /// </summary>
        public object Convert(object value)
        {
            Type type = typeof(T);
            if (!type.IsEnum)
            {
                return null;
            }

            // The value's text must be an integer, so passing a T itself fails here, because a
            // boxed enum's ToString is its name.
            if (!int.TryParse(value?.ToString(), out int val))
            {
                return null;
            }

            foreach (T item in Enum.GetValues(type))
            {
                // Convert.ToInt32 throws OverflowException for a member outside int range.
                if (System.Convert.ToInt32(item) == val)
                {
                    return item.ToString();
                }
            }

            return null;
        }


        /// <summary>
        /// ConvertBack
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
                if (item.ToString() == value.ToString().Trim())
                {
                    return System.Convert.ToInt32(item);
                }
            }

            return null;
        }
    }
}
