using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace ZALVIRIO.SCADA.Common.Helper
{
    /// <summary>
    /// Compiled, cached delegates for reading and writing properties and invoking methods by
    /// reflection info.
    /// </summary>
    public static class DynamicEmitCalls
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        private static readonly ConcurrentDictionary<PropertyInfo, FastPropertyGetHandler> Getters = new ConcurrentDictionary<PropertyInfo, FastPropertyGetHandler>();
        private static readonly ConcurrentDictionary<PropertyInfo, FastPropertySetHandler> Setters = new ConcurrentDictionary<PropertyInfo, FastPropertySetHandler>();
        private static readonly ConcurrentDictionary<MethodInfo, FastInvokeHandler> Invokers = new ConcurrentDictionary<MethodInfo, FastInvokeHandler>();

        public static PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            // The most derived declaration wins where a property is hidden by "new".
            return type.GetProperties(Flags).Where(p => p.Name == propertyName)
                .OrderByDescending(p => Depth(p.DeclaringType)).FirstOrDefault();
        }

        public static FieldInfo GetFieldInfo(Type type, string fieldName)
        {
            return type.GetField(fieldName, Flags);
        }

        public static FastPropertyGetHandler GetPropertyGetter(PropertyInfo propertyInfo)
        {
            return Getters.GetOrAdd(propertyInfo, p =>
            {
                var target = Expression.Parameter(typeof(object), "target");
                var getter = p.GetGetMethod(true);
                var instance = getter.IsStatic ? null : Expression.Convert(target, p.DeclaringType);
                var body = Expression.Convert(Expression.Property(instance, p), typeof(object));
                return Expression.Lambda<FastPropertyGetHandler>(body, target).Compile();
            });
        }

        public static FastPropertySetHandler GetPropertySetter(PropertyInfo propertyInfo)
        {
            return Setters.GetOrAdd(propertyInfo, p =>
            {
                var target = Expression.Parameter(typeof(object), "target");
                var value = Expression.Parameter(typeof(object), "parameter");
                var setter = p.GetSetMethod(true);
                var instance = setter.IsStatic ? null : Expression.Convert(target, p.DeclaringType);
                var body = Expression.Call(instance, setter, Expression.Convert(value, p.PropertyType));
                return Expression.Lambda<FastPropertySetHandler>(body, target, value).Compile();
            });
        }

        public static FastInvokeHandler GetMethodInvoker(MethodInfo methodInfo)
        {
            return Invokers.GetOrAdd(methodInfo, m =>
            {
                var target = Expression.Parameter(typeof(object), "target");
                var args = Expression.Parameter(typeof(object[]), "parameters");
                var paras = m.GetParameters().Select((p, i) => (Expression)Expression.Convert(
                    Expression.ArrayIndex(args, Expression.Constant(i)), p.ParameterType)).ToArray();
                var instance = m.IsStatic ? null : Expression.Convert(target, m.DeclaringType);
                Expression call = Expression.Call(instance, m, paras);
                call = m.ReturnType == typeof(void)
                    ? (Expression)Expression.Block(call, Expression.Constant(null))
                    : Expression.Convert(call, typeof(object));
                return Expression.Lambda<FastInvokeHandler>(call, target, args).Compile();
            });
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (; type != null; type = type.BaseType)
                depth++;
            return depth;
        }
    }
}
