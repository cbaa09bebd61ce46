/*
 * Gives scripts access to project objects by full name. GetObject looks the name up in the
 * project's Objects map, and the property and invoke helpers build on it. Each helper answers a
 * missing project or a missing object with null or false instead of throwing.
 */
using ZALVIRIO.SCADA.Common.Object;
using System.Reflection;

namespace ZALVIRIO.SCADA.Common.Script
{
    /// <summary>
    /// HMISystem访问目标对象
    /// </summary>
    public class ScriptObject
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public IProject Project { get; private set; }

        /// <summary>
        /// 初始化HMIObject的新实例。
        /// </summary>
        public ScriptObject(IProject project, string name)
        {
            Name = name;
            Project = project;
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="fullName"></param>
        /// <returns></returns>
        public IBaseObject GetObject(string fullName)
        {
            if (Project == null)
            {
                return null;
            }

            // The key is checked before indexing, so an unknown full name gives null rather than
            // an exception.
            if (Project.Objects.ContainsKey(fullName))
            {
                return Project.Objects[fullName];
            }

            return null;
        }

        /// <summary>
        /// 获取属性值
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public object GetPropertyValue(string fullName, string propertyName)
        {
            var hmiObject = GetObject(fullName);
            // Null covers both a missing object and a property value that is itself null.
            return hmiObject?.GetPropertyValue(propertyName);
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetPropertyValue(string fullName, string propertyName, object value)
        {
            var hmiObject = GetObject(fullName);
            // Returns false both when the object is missing and when the object's own
            // SetPropertyValue returns false.
            return (hmiObject != null) && hmiObject.SetPropertyValue(propertyName, value);
        }

        /// <summary>
        /// 调用对象方法
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="methodName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object Invoke(string fullName, string methodName, params object[] parameters)
        {
            var hmiObject = GetObject(fullName);
            if (hmiObject == null)
            {
                return null;
            }

            // Only public instance methods are found, by exact name. Overloads that share the name
            // make GetMethod throw AmbiguousMatchException.
            var methodInfo = hmiObject.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
            // Null means there is no such method or the method returns void. Parameters are passed
            // to MethodInfo.Invoke as given, and exceptions from the target arrive wrapped in
            // TargetInvocationException.
            return methodInfo == null ? null : methodInfo.Invoke(hmiObject, parameters);
        }
    }
}
