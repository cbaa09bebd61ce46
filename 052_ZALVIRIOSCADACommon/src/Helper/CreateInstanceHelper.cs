/*
 * Loads an assembly file from the working directory or its Lib, Drives or Modules subfolder, then
 * either creates an instance of a named type from it or returns the Type itself. The string
 * overloads all reduce to CreateInstance(fullName, assemblyName), which does the file search,
 * loading and construction. GetType runs its own search in the same folder order, and when no file
 * is found it loads the assembly by name instead. Failures are logged through Logger and returned
 * as default(T) or null, so callers must check the result rather than catch.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;


namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class CreateInstanceHelper
    {
        /// <summary>
        /// The list is built on the first call and the same instance is returned afterwards, so
        /// adding to or removing from it changes the search of every later lookup in this class.
        /// </summary>
        public static List<string> GetDllPaths()
        {
            return _dllPaths ?? (_dllPaths = new List<string>
            {
                "Lib",
                "Drives",
                "Modules"
            });
        }

        private static List<string> _dllPaths;

        /// <summary>
        ///     根据组合名称 反射创建对象
        /// </summary>
        /// <param name="fullName">命名空间及类名 例如：ZALVIRIO.SCADA.Monitor.Test</param>
        /// <param name="assemblyName">文件（组合）名 例如：ZALVIRIO.SCADA.Monitor.Test.dll</param>
        /// <returns></returns>
        public static T CreateInstance<T>(string fullName, string assemblyName)
        {
            try
            {
                // The working directory is tried first, and the subfolders are searched only when
                // the file is not there. If no folder has the file, dllpath ends as the Modules
                // candidate.
                var dllpath = Path.Combine(Environment.CurrentDirectory, assemblyName);
                if (!File.Exists(dllpath))
                {
                    foreach (var path in GetDllPaths())
                    {
                        dllpath = Path.Combine(Environment.CurrentDirectory, path, assemblyName);
                        if (File.Exists(dllpath))
                        {
                            break;
                        }
                    }
                }
                // Logging does not stop the method: LoadFrom then throws for the missing path, the
                // catch logs the exception, and default(T) is returned.
                if (!File.Exists(dllpath))
                {
                    Logger.Error($"{assemblyName} 文件找不到");
                }
                var assemply = Assembly.LoadFrom(dllpath);
                // Returns null when the assembly has no type by that name; the type needs a public
                // parameterless constructor.
                var instance = assemply.CreateInstance(fullName); //反射创建实例
                if (instance == null)
                {
                    Logger.Error($"{fullName} 类型不存在");
                }
                // For a reference T, a null instance passes through as null. For a value T the
                // unboxing of null throws, and the catch turns that into default(T). An instance
                // of an unrelated type throws InvalidCastException, which also ends in default(T).
                return (T)instance;
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
            }
            return default(T);
        }

        /// <summary>
        ///     根据组合名称 反射创建对象
        /// </summary>
        /// <param name="assemblyName">文件（组合）名 例如：ZALVIRIO.SCADA.Monitor.Test.dll</param>
        /// <param name="nameSpace">命名空间 例如：ZALVIRIO.SCADA.Monitor</param>
        /// <param name="className">类名 例如：Test</param>
        /// <returns></returns>
        public static T CreateInstance<T>(string assemblyName, string nameSpace, string className)
        {
            return CreateInstance<T>(nameSpace + "." + className, assemblyName);
        }

        /// <summary>
        ///     根据组合名称 反射创建对象
        /// </summary>
        /// <param name="assemblyQualifiedName">组合 例如：ZALVIRIO.SCADA.Monitor.Test,ZALVIRIO.SCADA.Monitor.Test.dll</param>
        /// <returns></returns>
        public static T CreateInstance<T>(string assemblyQualifiedName)
        {
            try
            {
                if (string.IsNullOrEmpty(assemblyQualifiedName))
                {
                    return default(T);
                }
                // Only the first two comma-separated parts are used, and neither is trimmed. A
                // string without a comma throws on [1], and the catch returns default(T).
                var fullname = assemblyQualifiedName.Split(',')[0];
                var assemblyName = assemblyQualifiedName.Split(',')[1];
                return CreateInstance<T>(fullname, assemblyName);
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
                return default(T);
            }
        }

        /// <summary>
        ///     The type named by "Namespace.Type,File.dll". The file is searched like CreateInstance
        ///     does; a file found nowhere is loaded by assembly name. Null when the type is missing.
        /// </summary>
        public static Type GetType(string assemblyQualifiedName)
        {
            try
            {
                var fullname = assemblyQualifiedName.Split(',')[0].Trim();
                var assemblyName = assemblyQualifiedName.Split(',')[1].Trim();
                string dllpath = null;
                // Prepending "" makes the working directory the first candidate, followed by Lib,
                // Drives and Modules. dllpath is reset to null after each miss, so null after the
                // loop means no file was found.
                foreach (var path in new List<string> { "" }.Concat(GetDllPaths()))
                {
                    dllpath = Path.Combine(Environment.CurrentDirectory, path, assemblyName);
                    if (File.Exists(dllpath)) break;
                    dllpath = null;
                }
                // With no file found, the assembly is loaded by name: for example "Foo.Bar.dll"
                // becomes Assembly.Load("Foo.Bar"), so an assembly the runtime can resolve by
                // itself is still usable.
                var assembly = dllpath != null ? Assembly.LoadFrom(dllpath) : Assembly.Load(Path.GetFileNameWithoutExtension(assemblyName));
                var type = assembly.GetType(fullname);
                if (type == null)
                {
                    Logger.Error($"{fullname} 类型不存在");
                }
                return type;
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
                return null;
            }
        }
    }
}
