/*
 * Process-wide static helpers that locate the server host and read or write which project to
 * start. The server host is cached in a static field. It is either injected through SetServerHost
 * or loaded by reflection on first use from the server assembly in the working directory. Project
 * paths live in the startup configuration file: GetProject reads it, and SetProject rewrites it
 * while keeping the other path intact. Module catalogue entries from ProjectInfo are also cached
 * once in a dictionary keyed by name.
 */
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 服务管理器引用
    /// </summary>
    public class ServerHostManager
    {
        /// <summary>
        /// 获取服务对象
        /// </summary>
        /// <returns></returns>
        public static IServer GetServerHost()
        {
            if (_serverHost == null)
            {
                // The assembly is looked up in the working directory, not next to the entry
                // assembly.
                var serverDll = Path.Combine(Environment.CurrentDirectory, "ZALVIRIO.SCADA.Server.dll");
                // A missing assembly returns null without caching anything, so every later call
                // checks the file again.
                if (!File.Exists(serverDll)) return null;
                var type = Assembly.LoadFrom(serverDll).GetType("ZALVIRIO.SCADA.Server.ServerHost");
                // Calls the public static GetInstance with false. A missing method, or a result
                // that is not an IServer, leaves the cache null.
                _serverHost = type.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public)?.Invoke(null, new object[] { false }) as
                    IServer;
            }
            return _serverHost;
        }

        /// <summary>
        /// 设置Server对象
        /// </summary>
        public static void SetServerHost(IServer server)
        {
            // Replaces the cached host, so later GetServerHost calls skip assembly loading.
            // Passing null makes the next call try loading again.
            _serverHost = server;
        }

        /// <summary>
        /// 获取启动项目
        /// </summary>
        /// <returns></returns>
        public static string GetStartupProject()
        {
            return GetProject(AccessMode.CurrentFirst);
        }

        /// <summary>
        /// 获取当前项目
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentProject()
        {
            return GetProject(AccessMode.Current);
        }


        /// <summary>
        /// 获取默认项目
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultProject()
        {
            return GetProject(AccessMode.Default);
        }

        /// <summary>
        /// 获取Demo.sproj
        /// </summary>
        /// <returns></returns>
        public static string GetDemoProject()
        {
            return Path.Combine(Environment.CurrentDirectory, "Demo/Demo.sproj");
        }


        /// <summary>
        /// 获取项目的方式
        /// </summary>
        /// <param name="accessMode"></param>
        /// <returns></returns>
        private static string GetProject(AccessMode accessMode)
        {
            // The startup file path is relative to the working directory. A missing file, or a
            // model that is not a Startup, gives string.Empty.
            if (File.Exists(AppCommonString.StartupCfgPath))
            {
                var jsonRepository = new JsonRepository(AppCommonString.StartupCfgPath);
                jsonRepository.Load(typeof(Startup));
                if (jsonRepository.Model is Startup startup)
                {
                    switch (accessMode)
                    {
                        case AccessMode.Current:
                            return startup.CurrentProject;

                        case AccessMode.Default:
                            return startup.DefaultProject;

                        // CurrentFirst: with CurrentProject "" and DefaultProject "D.sproj", the
                        // result is "D.sproj". Any non-empty current path wins over the default.
                        default:
                            return !string.IsNullOrEmpty(startup.CurrentProject)
                                ? startup.CurrentProject
                                : startup.DefaultProject;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置当前项目
        /// </summary>
        /// <param name="projectPath"></param>
        public static void SetCurrentProject(string projectPath)
        {
            SetProject(AccessMode.Current, projectPath);
        }


        /// <summary>
        /// 设置默认项目
        /// </summary>
        /// <param name="projectPath"></param>
        public static void SetDefaultProject(string projectPath)
        {
            SetProject(AccessMode.Default, projectPath);
        }

        /// <summary>
        /// 获取入口程序集所在目录
        /// </summary>
        public static string EntryAssemblyDirectory
        {
            get
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // Returns an empty string when there is no managed entry assembly, for example
                // when called from unmanaged code.
                return entryAssembly == null
                    ? ""
                    : System.IO.Path.GetDirectoryName(entryAssembly.Location);
            }
        }

        /// <summary>
        /// 设置项目
        /// </summary>
        /// <param name="accessMode"></param>
        /// <param name="projectPath"></param>
        private static void SetProject(AccessMode accessMode, string projectPath)
        {
            Startup startup = null;
            var jsonRepository = new JsonRepository(AppCommonString.StartupCfgPath);
            // Reads the existing file first, so that setting one path keeps the other path as
            // stored.
            if (File.Exists(AppCommonString.StartupCfgPath))
            {
                jsonRepository.Load(typeof(Startup));
                startup = jsonRepository.Model as Startup;
            }
            // With no readable file, a fresh Startup with both paths empty is used and then
            // written.
            if (startup == null) startup = new Startup();

            // Only Default and Current change a field. Any other mode rewrites the file with its
            // content unchanged.
            switch (accessMode)
            {
                case AccessMode.Default:
                    startup.DefaultProject = projectPath;
                    break;

                case AccessMode.Current:
                    startup.CurrentProject = projectPath;
                    break;
            }
            jsonRepository.Model = startup;
            jsonRepository.Save();
        }

        /// <summary>
        /// 获取模组信息配置
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, ModuleSysInfo> GetModuleSysInfos()
        {
            // Built once per process from the system and custom catalogues, so later changes to
            // those files are not seen.
            if (_moduleSysInfos == null)
            {
                _moduleSysInfos = new Dictionary<string, ModuleSysInfo>();
                var moduleSysInfos = ProjectInfo.GetAllPlugIns();
                foreach (var moduleSysInfo in moduleSysInfos)
                {
                    // Add throws on a repeated name, so names must be unique across both catalogue
                    // files.
                    _moduleSysInfos.Add(moduleSysInfo.Name, moduleSysInfo);
                }
            }
            return _moduleSysInfos;
        }

        /// <summary>
        /// 服务器引用
        /// </summary>
        private static IServer _serverHost;

        /// <summary>
        /// 系统模组配置信息
        /// </summary>
        private static Dictionary<string, ModuleSysInfo> _moduleSysInfos;
    }
}
