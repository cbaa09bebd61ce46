/*
 * Describes a project and builds new projects from the module catalogues kept in JSON
 * configuration files. Plug-in catalogue entries (ModuleSysInfo) are read through JsonRepository
 * from a system file and a custom file, and RegisterPlugIn appends only to the system file. The
 * three factory methods start from either an empty instance or a template file. Each runs the
 * project through InitProjectConfig to stamp its name, identity, times, versions and user. The
 * empty-instance paths then copy catalogue entries into Modules as ModuleInfo objects. The
 * catalogue paths are relative, so the File.Exists checks resolve them against the process working
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.Repository;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 项目信息
    /// </summary>
    public class ProjectInfo
    {
        #region Properties

        /// <summary>
        ///  获取或设置项目名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        ///  获取或设置项目创建时间
        /// </summary>
        public DateTime CreateTime { set; get; }

        /// <summary>
        ///  获取或设置项目的创建者
        /// </summary>
        public string Creator { set; get; }

        /// <summary>
        ///  获取或设置项目修改时间
        /// </summary>
        public DateTime ModifyTime { set; get; }

        /// <summary>
        ///  获取或设置项目的修改者
        /// </summary>
        public string Modifier { set; get; }

        /// <summary>
        ///  获取或设置项目版本
        /// </summary>
        public string ProjVersion { set; get; }

        /// <summary>
        ///  获取或设置组态版本（项目生成时候的系统软件的版本）
        /// </summary>
        public string ProductVersion { set; get; }

        /// <summary>
        ///  获取或设置项目唯一标识
        /// </summary>
        public string Guid { set; get; }

        /// <summary>
        ///  获取或设置项目在启动运行时候的启动模式
        /// </summary>
        public RunMode ProjectMode { set; get; }

        /// <summary>
        /// 项目的状态（已发布，未发布）
        /// </summary>
        public ProjectState ProjectState { set; get; }

        /// <summary>
        /// 获取或设置项目密码
        /// </summary>
        public string Password { set; get; }

        /// <summary>
        /// 获取或设置项目描述
        /// </summary>
        public string Description { set; get; }

        /// <summary>
        /// 插件模块（插件管理器）
        /// </summary>
        private List<ModuleInfo> _modules;

        /// <summary>
        /// 插件模块（插件管理器）
        /// </summary>
        public List<ModuleInfo> Modules
        {
            set => _modules = value;
            // Setting null is allowed. The getter then creates a fresh empty list on the next
            // read, so callers never see null.
            get => _modules ?? (_modules = new List<ModuleInfo>());
        }

        #endregion Properties

        #region PlugIn Manager

        /// <summary>
        /// 注册系统插件
        /// </summary>
        /// <param name="moduleInfo"></param>
        /// <returns></returns>
        public static bool RegisterPlugIn(ModuleSysInfo moduleInfo)
        {
            // Rejects a null entry, or one with an empty Name, FileName or RunType. Other fields,
            // such as Version, may be empty.
            if ((moduleInfo == null) || string.IsNullOrEmpty(moduleInfo.Name) || string.IsNullOrEmpty(moduleInfo.FileName) ||
                string.IsNullOrEmpty(moduleInfo.RunType))
            {
                return false;
            }

            // The catalogue is reloaded from disk on every call. If the loaded model is not a
            // list, an empty list is used, and the save below writes a catalogue that holds only
            // this entry.
            var list = GetSystemPlugIns();
            // Names are compared case-sensitively and only against the system catalogue, so a name
            // that already exists in the custom catalogue is not detected here.
            if (list.FirstOrDefault(m => m.Name == moduleInfo.Name) != null)
            {
                return false;
            }

            list.Add(moduleInfo);
            // The whole list, including the new entry, is written back over the system catalogue
            // file.
            var jsonRepository = new JsonRepository(AppCommonString.ModuleCfgPath, list);
            // Any save failure is swallowed and reported only as a false return value.
            try
            {
                jsonRepository.Save();
                return true;
            }
            catch (Exception)
            {
                //无日志
            }

            return false;
        }

        /// <summary>
        /// 获取所有插件
        /// </summary>
        /// <returns></returns>
        public static List<ModuleSysInfo> GetAllPlugIns()
        {
            // System entries come first and custom entries are appended after them. Duplicates
            // across the two files are kept, so the same name can appear twice.
            var list = GetSystemPlugIns();
            list.AddRange(GetCustomPlugIns());
            return list;
        }

        /// <summary>
        /// 获取系统插件
        /// </summary>
        /// <returns></returns>
        public static List<ModuleSysInfo> GetSystemPlugIns()
        {
            var jsonRepository = new JsonRepository(AppCommonString.ModuleCfgPath);
            jsonRepository.Load(typeof(List<ModuleSysInfo>));
            // The as cast turns a missing or mistyped model into an empty list rather than null.
            return jsonRepository.Model as List<ModuleSysInfo> ?? new List<ModuleSysInfo>();
        }

        /// <summary>
        /// 获取自定义插件
        /// </summary>
        /// <returns></returns>
        public static List<ModuleSysInfo> GetCustomPlugIns()
        {
            var jsonRepository = new JsonRepository(AppCommonString.CustomModuleCfgPath);
            jsonRepository.Load(typeof(List<ModuleSysInfo>));
            // Same fallback as the system catalogue: a model that is not a list gives an empty
            // list.
            return jsonRepository.Model as List<ModuleSysInfo> ?? new List<ModuleSysInfo>();
        }

        #endregion PlugIn Manager

        #region  Factory Create Project

        /// <summary>
        /// 创建项目
        /// </summary>
        /// <param name="projectName">项目名称</param>
        /// <param name="description">描述</param>
        /// <param name="plugIns"> *表示所有插件，其他指定插件名称</param>
        /// <returns></returns>
        public static ProjectInfo CreateProject(string projectName, string description, string plugIns)
        {
            // Identity fields are stamped on a new empty project first. Modules are then filled
            // from the system catalogue only, so custom plug-ins are not added on this path.
            var projectInfo = InitProjectConfig(projectName, description, new ProjectInfo());
            var list = GetSystemPlugIns();
            // The literal "*" adds every catalogue entry, in catalogue order.
            if (plugIns == "*")
            {
                foreach (var moduleSysInfo in list)
                {
                    projectInfo.Modules.Add(ConvertToModuleInfo(moduleSysInfo));
                }
            }
            else
            {
                // Splits on commas without trimming, so "IO, Tag" looks up "IO" and " Tag". The
                // second fails the exact-name match and is skipped. A null plugIns throws at
                // Split.
                var arr = plugIns.Split(',');
                foreach (var plugInName in arr)
                {
                    // Unknown names are ignored without any message. A name that is repeated adds
                    // the module once per occurrence.
                    var module= list.FirstOrDefault(m => m.Name == plugInName);
                    if (module != null)
                    {
                        projectInfo.Modules.Add(ConvertToModuleInfo(module));
                    }
                }
            }

            return projectInfo;
        }


        /// <summary>
        /// Copies nine fields from the catalogue entry. RunIndex is not among them and keeps its
        /// default value. Returns null for a null entry.
        /// </summary>
        private static ModuleInfo ConvertToModuleInfo(ModuleSysInfo moduleSysInfo)
        {
            if (moduleSysInfo == null)
            {
                return null;
            }
            return new ModuleInfo()
            {
                 Name = moduleSysInfo.Name,
                 ContextType = moduleSysInfo.ContextType,
                 Description = moduleSysInfo.Description,
                 DevType = moduleSysInfo.DevType,
                 FileName = moduleSysInfo.FileName,
                 IsEnable = moduleSysInfo.IsEnable,
                 RunMode = moduleSysInfo.RunMode,
                 RunType = moduleSysInfo.RunType,
                 Version = moduleSysInfo.Version,
            };
        }

        /// <summary>
        /// 创建项目
        /// </summary>
        /// <param name="projectName">项目名称</param>
        /// <param name="description"></param>
        /// <param name="templatePath">模版库路径</param>
        /// <returns></returns>
        public static ProjectInfo CreateProjectByTemplate(string projectName, string description, string templatePath)
        {
            // A missing template file yields null instead of an exception.
            if (!File.Exists(templatePath))
            {
                return null;
            }

            var jsonRepository = new JsonRepository(templatePath);
            jsonRepository.Load(typeof(ProjectInfo));
            // Null is also returned when the file does not load as a ProjectInfo.
            if (!(jsonRepository.Model is ProjectInfo projectInfo))
            {
                return null;
            }

            // The template's Modules, ProjectMode, ProjectState, Password and other content are
            // kept. Only the name, description, times, Guid, versions and user fields are
            // overwritten, which gives the copy its own identity.
            var model = InitProjectConfig(projectName, description, projectInfo);
            return model;
        }

        /// <summary>
        /// 创建默认项目
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static ProjectInfo CreateDefaultProject(string projectName, string description)
        {
            // Unlike CreateProject, a missing system catalogue is logged and returns null, rather
            // than producing a project with no modules.
            if (!File.Exists(AppCommonString.ModuleCfgPath))
            {
                Logger.Error($"\"{AppCommonString.ModuleCfgPath}\"文件不存在");
                return null;
            }

            var model = InitProjectConfig(projectName, description, new ProjectInfo());
            var jsonRepository = new JsonRepository(AppCommonString.ModuleCfgPath);
            jsonRepository.Load(typeof(List<ModuleSysInfo>));
            // A file that exists but does not deserialize to a module list is also logged and
            // returns null.
            if (!(jsonRepository.Model is List<ModuleSysInfo>))
            {
                Logger.Error($"\"{AppCommonString.ModuleCfgPath}\"文件不存在模组信息");
                return null;
            }

            var list = (List<ModuleSysInfo>)jsonRepository.Model;
            foreach (var moduleSysInfo in list)
            {
                // Every module takes its catalogue RunMode and RunIndex, as in the other
                // create path.
                model.Modules.Add(new ModuleInfo()
                {
                    Name = moduleSysInfo.Name,
                    ContextType = moduleSysInfo.ContextType,
                    Description = moduleSysInfo.Description,
                    DevType = moduleSysInfo.DevType,
                    FileName = moduleSysInfo.FileName,
                    IsEnable = moduleSysInfo.IsEnable,
                    RunMode = moduleSysInfo.RunMode,
                    RunType = moduleSysInfo.RunType,
                    Version = moduleSysInfo.Version,
                    RunIndex=moduleSysInfo.RunIndex
                });
            }

            return model;
        }


        /// <summary>
        /// 初始化项目配置
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="description"></param>
        /// <param name="projectInfo"></param>
        /// <returns></returns>
        private static ProjectInfo InitProjectConfig(string projectName, string description, ProjectInfo projectInfo)
        {
            if (projectInfo == null)
            {
                return null;
            }

            // A blank or whitespace name falls back to "Project" plus a twelve-digit local
            // timestamp (two-digit year down to seconds). Two projects created in the same second
            // get the same name, but their Guid still differs.
            projectInfo.Name = !string.IsNullOrWhiteSpace(projectName)
                ? projectName
                : "Project" + DateTime.Now.ToString("yyMMddHHmmss"); //项目名称
            projectInfo.Description = description;
            // CreateTime and ModifyTime read the clock separately, so they can differ by a few
            // ticks.
            projectInfo.CreateTime = DateTime.Now;
            projectInfo.ModifyTime = DateTime.Now;
            // A new Guid is generated on every call, so a project built from a template never
            // shares the template's identifier.
            projectInfo.Guid = System.Guid.NewGuid().ToString();
            // Every created project restarts at version "0.1" and records the product version
            // constant of the running software.
            projectInfo.ProjVersion = "0.1";
            projectInfo.ProductVersion = AppCommonString.ProductVersion;
            // Creator and Modifier both take the user name of the current process user.
            projectInfo.Creator = Environment.UserName;
            projectInfo.Modifier = Environment.UserName;
            return projectInfo;
        }

        #endregion  Factory Create Project
    }
}
