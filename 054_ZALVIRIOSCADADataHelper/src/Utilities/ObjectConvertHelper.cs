/*
 * Converts a value to a target type given either as a Type or as a type-name string. Enums are
 * parsed from the value's text and other types go through Convert.ChangeType, while inputs it
 * cannot handle come back unchanged.
 */
using System;


namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    public class ObjectConvertHelper
    {
        public static object? ChangeType(object? value, Type type)
        {

            // TypeCode Empty, Object and DBNull sort below Boolean, so class targets and
            // Nullable<T> return the value as is. An enum reports its underlying code, for example
            // Int32, and so reaches the enum branch.
            if (Type.GetTypeCode(type) >= TypeCode.Boolean)
            {
                if (type.IsEnum)
                {
                    try
                    {
                        // If parsing fails, the original value is returned unchanged.
                        return Enum.Parse(type, value?.ToString());
                    }
                    catch (Exception)
                    {
                        return value;
                    }

                }
                return System.Convert.ChangeType(value, type);
            }
            return value;
        }


        /// <summary>
        /// 重写
        ///获取目标类型，并转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="typeFullName"></param>
        /// <returns></returns>
        public static object? ChangeType(object? value, string? typeFullName)
        {
            if (typeFullName == null || value == null)
            {
                return value;
            }
            // With throwOnError false, an unknown type name yields null, so the value passes
            // through unconverted.
            var type = Type.GetType(typeFullName, false);
            if (type == null)
            {
                return value;
            }
            return ChangeType(value, type);


        }
    }
}
