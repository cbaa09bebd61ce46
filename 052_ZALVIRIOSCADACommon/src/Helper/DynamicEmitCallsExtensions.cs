/*
 * Extension methods over DynamicEmitCalls, so its reflection helpers can be called directly on a
 * MethodInfo, PropertyInfo or Type. Two more methods get or set a member by name on any object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;
using System.Runtime.ConstrainedExecution;


namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class DynamicEmitCallsExtensions
    {
        /// <summary>
        /// Extension form of DynamicEmitCalls.GetMethodInvoker, as IOCommand calls it.
        /// </summary>
        public static FastInvokeHandler GetMethodInvoker(this System.Reflection.MethodInfo methodInfo)
        {
            return DynamicEmitCalls.GetMethodInvoker(methodInfo);
        }

        /// <summary>
        /// Extension form of DynamicEmitCalls.GetPropertySetter, as HDA's DeviceStateData calls it.
        /// </summary>
        public static FastPropertySetHandler GetPropertySetter(this PropertyInfo propertyInfo)
        {
            return DynamicEmitCalls.GetPropertySetter(propertyInfo);
        }

        /// <summary>
        /// Extension forms of DynamicEmitCalls.GetPropertyInfo and GetFieldInfo.
        /// </summary>
        public static PropertyInfo GetPropertyInfo(this System.Type type, string propertyName)
        {
            return DynamicEmitCalls.GetPropertyInfo(type, propertyName);
        }

        /// <summary>
        /// Forwards to DynamicEmitCalls.GetFieldInfo for the given type and name.
        /// </summary>
        public static FieldInfo GetFieldInfo(this System.Type type, string fieldName)
        {
            return DynamicEmitCalls.GetFieldInfo(type, fieldName);
        }

        /// <summary>
        /// An empty name returns null. Otherwise a property is looked up first; if there is none, a
        /// field of the same name is tried, and its value, or null if no field exists, is returned.
        /// </summary>
        public static object GetPropertyValueExtension<T>(this T obj, string propertyName)
        {
            Check.NotNull(obj, nameof(obj));
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            var type = obj.GetType();
            var prop = DynamicEmitCalls.GetPropertyInfo(type, propertyName);
            if (prop == null)//判断属性是否为null
            {
                var fi = DynamicEmitCalls.GetFieldInfo(type, propertyName);
                return fi?.GetValue(obj);//不是属性，判断是否是字段
            }

            try
            {
                // If building or running the fast getter throws, the value is read again with
                // plain reflection, so one failing getter does not fail the call. An exception
                // from that second read does reach the caller.
                return DynamicEmitCalls.GetPropertyGetter(prop).Invoke(obj); //快速构建属性值
            }
            catch
            {
                return prop.GetValue(obj, null);//反射
            }
        }

        /// <summary>
        /// Unlike the getter, this uses Type.GetProperty, so only public properties are found and
        /// there is no field fallback. It returns false for an empty name or a missing property;
        /// exceptions thrown by the setter reach the caller.
        /// </summary>
        public static bool SetPropertyValueExtension<T>(this T obj, string propertyName, object value)
        {
            Check.NotNull(obj, nameof(obj));
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }
            var type = obj.GetType();
            var prop = type.GetProperty(propertyName);
            if (prop == null)//判断属性是否为null
            {
                return false;
            }
            DynamicEmitCalls.GetPropertySetter(prop).Invoke(obj, value);
            return true;
        }
    }
}
