using Newtonsoft.Json.Linq;
using System;

namespace ZALVIRIO.SCADA.Helper
{
    public class ObjectConvertHelper
    {

        public static object ChangeType(object value, Type type)
        {
            // TypeCode Empty, Object and DBNull sort below Boolean, so non-primitive targets get
            // the value back unchanged.
            if (Type.GetTypeCode(type) < TypeCode.Boolean)
                return value;
            object retObj;
            if (type.IsEnum)
            {
                try
                {
                    // Accepts a member name or numeric text. On a parse failure the original value
                    // is returned.
                    retObj = Enum.Parse(type, value?.ToString());
                }
                catch (Exception)
                {
                    retObj = value;
                }
            }
            else
            {
                return Convert.ChangeType(value, type);
            }
            return retObj;
        }
        public static object ChangeType(object value, string typeFullName)
        {
            if (typeFullName == null || value == null)
                return value;
            // Unknown names give null and the value is returned unconverted. Types outside the
            // calling assembly and mscorlib need an assembly-qualified name.
            var type = Type.GetType(typeFullName, false);
            if (type == null)
                return value;
            else
                return ChangeType(value, type);
        }

        /// <summary>
        /// A JObject is deserialised into T. Anything else is cast directly, giving null if the
        /// cast fails.
        /// </summary>
        public static T Cast<T>(object item) where T : class
        {
            var jObject = item as JObject;
            if (jObject != null)
            {
                return jObject.ToObject<T>();
            }
            var t = item as T;
            if (t != null)
            {
                return t;
            }
            return null;
        }

    }
}
