/*
 * Argument guards that return the value unchanged when it is valid, so they can be used inline in
 * expressions. A null value throws ArgumentNullException, and the other failures throw
 * ArgumentException naming the parameter.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 参数校验.
    /// </summary>
    public class Check
    {
        /// <summary>
        /// 校验参数不为空.
        /// </summary>
        public static T NotNull<T>(T value, string parameterName)
        {
            // For a non-nullable value type T, this comparison is never true, so the guard always
            // passes. A Nullable<T> with no value does throw.
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }

            return value;
        }

        /// <summary>
        /// 校验字符串不为null或空.
        /// </summary>
        public static string NotNullOrEmpty(string value, string parameterName)
        {
            // Rejects both null and ""; a string of spaces such as "  " is accepted.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(parameterName + " can not be null or empty!", parameterName);
            }

            return value;
        }

        /// <summary>
        /// 校验字符串不为null、空或空白.
        /// </summary>
        public static string NotNullOrWhiteSpace(string value, string parameterName)
        {
            // Also rejects strings made only of whitespace, so "  " throws here.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException(parameterName + " can not be null, empty or white space!", parameterName);
            }

            return value;
        }

        /// <summary>
        /// 校验集合不为null或空.
        /// </summary>
        public static ICollection<T> NotNullOrEmpty<T>(ICollection<T> value, string parameterName)
        {
            // Rejects a null or empty collection. The elements themselves are not checked, so a
            // collection holding one null passes.
            if (value == null || value.Count == 0)
            {
                throw new ArgumentException(parameterName + " can not be null or empty!", parameterName);
            }

            return value;
        }
    }
}
