/*
 * Guard helpers that throw when an argument is missing and otherwise return it unchanged, so a
 * check can sit inside an assignment.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace ZALVIRIO.SCADA.Common.Helper
{
    public class Check
    {
        public static string NotNullOrWhiteSpace(string param, string paramName)
        {
            // Unlike NotNullOrEmpty below, a string of only spaces or tabs is rejected here.
            if (string.IsNullOrWhiteSpace(param))
            {
                throw new ArgumentException(paramName + " is null or white Space", paramName);
            }

            return param;
        }

        public static string NotNullOrEmpty(string param, string paramName)
        {
            if (string.IsNullOrEmpty(param))
            {
                throw new ArgumentException(paramName + " is null or empty", paramName);
            }

            return param;
        }

        public static T NotNull<T>(T param, string paramName)
        {
            if (param == null)
            {
                throw new ArgumentNullException(paramName);
            }

            return param;
        }

        public static ICollection<T> NotNullOrEmpty<T>(ICollection<T> param, string paramName)
        {
            // A null collection raises ArgumentException here, not ArgumentNullException as
            // NotNull does; a Count of zero fails too.
            if (param == null || param.Count <= 0)
            {
                throw new ArgumentException(paramName + " is null or empty", paramName);
            }
            return param;
        }
    }
}
