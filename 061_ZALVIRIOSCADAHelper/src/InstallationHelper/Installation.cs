/*
 * Reads and edits a project's JSON module list, its device list and the installed plug-in
 * registry. Project files are loaded through JsonRepository as ProjectInfo and written back with
 * JsonConvert as indented UTF-8. Plug-in lists come from ProjectInfo.GetAllPlugIns and
 * GetSystemPlugIns, while device entries are edited as raw JSON. Every method is static, loads and
 * saves on its own and shares no state. A missing project file makes each project method return
 * false, or null for GetProjectModulesInfo.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.Helper.InstallationHelper
{
    public class Installation
    {
        /// <summary>
        /// 获取工程的所有模块
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        public static List<ModuleInfo> GetProjectModulesInfo(string projectPath)
        {
            if (!File.Exists(projectPath))
            {
                return null;
            }
            JsonRepository jsonRepository = new JsonRepository(projectPath);
            jsonRepository.Load(typeof(ProjectInfo));
            // The as cast yields null when the loaded model is not a ProjectInfo, and reading
            // Modules then throws NullReferenceException.
            ProjectInfo projectInfo = jsonRepository.Model as ProjectInfo;
            return projectInfo.Modules;
        }

        /// <summary>
        /// 删除模块
        /// </summary>
        public static bool DeleteModules(string moduleName)
        {
            List<ModuleSysInfo> modulesSysInfoList = new List<ModuleSysInfo>();

            // The list built above is replaced at once by the system plug-in list.
            modulesSysInfoList = ProjectInfo.GetSystemPlugIns();

            for (int i = 0; i < modulesSysInfoList.Count; i++)
            {
                if (modulesSysInfoList[i].Name == moduleName)
                {
                    List<string> files = modulesSysInfoList[i].Files;

                    // Files are resolved against the current working directory, not the
                    // executable's folder, so the process must run from the directory that holds
                    // them.
                    string dllFullPath = Directory.GetCurrentDirectory() + "\\" + modulesSysInfoList[i].FileName;
                    if (File.Exists(dllFullPath))
                    {
                        File.Delete(dllFullPath);
                    }

                    // The entry is dropped from the in-memory list first; its extra files come
                    // from files, read before the removal.
                    modulesSysInfoList.Remove(modulesSysInfoList[i]);

                    foreach (var fileOther in files)
                    {
                        string configFullPath = Directory.GetCurrentDirectory() + "\\" + fileOther;
                        if (File.Exists(configFullPath))
                        {
                            File.Delete(configFullPath);
                        }
                    }
                }
            }

            // The remaining list is always saved to Modules.syscfg in the working directory, even
            // when no name matched, so true only means the save worked. Files already deleted stay
            // deleted if the save fails.
            JsonRepository repository = new JsonRepository("Modules.syscfg", modulesSysInfoList, false);
            try
            {
                repository.Save();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 判断模块是否合法
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        public static bool JudugProjectModulesLegal(string projectPath)
        {
            // The method returns true when the names differ in either direction, so true means a
            // mismatch. Installed {A, B} against project {A} sets b_modelAdded, and project {A, C}
            // against installed {A} sets b_modelDelected. Only names are compared, so version
            // changes go undetected.
            bool b_modelDelected = false;
            bool b_modelAdded = false;

            if (!File.Exists(projectPath))
            {
                return false;
            }

            List<ModuleInfo> ProjectmoduleList = new List<ModuleInfo>();
            JsonRepository jsonRepository = new JsonRepository(projectPath);
            jsonRepository.Load(typeof(ProjectInfo));

            ProjectInfo projectInfoN = jsonRepository.Model as ProjectInfo;
            ProjectmoduleList = projectInfoN.Modules;

            List<string> ProModuleslist = ProjectmoduleList.Select(m => m.Name).ToList();


            List<ModuleSysInfo> moduleList = new List<ModuleSysInfo>();
            moduleList = ProjectInfo.GetAllPlugIns();
            List<string> modulesSysInfoList = moduleList.Select(m => m.Name).ToList();

            foreach (var item in moduleList)
            {
                if (!ProModuleslist.Contains(item.Name))
                {
                    b_modelAdded = true;
                    break;
                }
            }

            foreach (var item in ProjectmoduleList)
            {
                if (!modulesSysInfoList.Contains(item.Name))
                {
                    b_modelDelected = true;
                    break;
                }
            }
            return b_modelAdded || b_modelDelected;
        }

        /// <summary>
        /// 删除模块
        /// </summary>
        /// <param name="projectPath"></param>
        /// <param name="modulesName"></param>
        public static bool DelecteProjectModules(string projectPath, string modulesName)
        {
            bool b_modelDelected = false;

            if (!File.Exists(projectPath))
            {
                return false;
            }

            ProjectInfo projectInfo = new ProjectInfo();
            JsonRepository jsonRepository = new JsonRepository(projectPath);
            jsonRepository.Load(typeof(ProjectInfo));
            projectInfo = jsonRepository.Model as ProjectInfo;

            List<ModuleInfo> ProjectmoduleList = projectInfo.Modules;

            for (int i = 0; i < ProjectmoduleList.Count; i++)
            {
                // The literal marker "(系统不支持)" is stripped from the given name, so a label
                // carrying it still matches the stored module name.
                if (ProjectmoduleList[i].Name == modulesName.Replace("(系统不支持)", ""))
                {
                    ProjectmoduleList.Remove(ProjectmoduleList[i]);
                    b_modelDelected = true;
                }
            }

            // The file is rewritten even when nothing matched; the return value tells whether a
            // module was removed.
            string json_Modelpath = JsonConvert.SerializeObject(projectInfo, Formatting.Indented);
            File.WriteAllText(projectPath, json_Modelpath, Encoding.UTF8);
            return b_modelDelected;
        }

        /// <summary>
        /// 删除驱动
        /// </summary>
        /// <param name="ioLinkProjectPath"></param>
        /// <param name="deviceType"></param>
        public static bool DelectProjectDrivers(string ioLinkProjectPath, string deviceType)
        {
            bool b_modelDelected = false;
            if (!File.Exists(ioLinkProjectPath))
            {
                return false;
            }

            JObject jsonObject;

            using (StreamReader sr = File.OpenText(ioLinkProjectPath))
            {
                // The whole file must parse as a single JSON object; a root array makes the cast
                // throw.
                jsonObject = (JObject)JToken.ReadFrom(new JsonTextReader(sr));
                if (jsonObject.TryGetValue("Devices", out var deviceNode))
                {
                    JArray deviceNodeArry = deviceNode as JArray;
                    for (int i = 0; i < deviceNodeArry.Count; i++)
                    {
                        // Each Devices entry must be an object with a DeviceType; a missing field
                        // makes ToString throw on null.
                        string typeNode = (deviceNodeArry[i] as JObject)["DeviceType"].ToString();
                        if (deviceType == typeNode)
                        {
                            deviceNodeArry.Remove(deviceNodeArry[i]);
                            // Stepping back re-examines the slot the removal shifted into. Types
                            // [X, X, Y] with X become [X, Y] at i = 0, then [Y], and Y is kept.
                            i--;
                            b_modelDelected = true;
                        }
                    }
                }
            }

            // The reader's using block has ended, so File.CreateText can truncate and rewrite the
            // file. The JSON is written back even when nothing was removed.
            using (StreamWriter sw = File.CreateText(ioLinkProjectPath))
            {
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    writer.Formatting = Formatting.Indented;
                    jsonObject.WriteTo(writer);
                    // Setting the flag here makes the result true whenever the file exists and is
                    // written, matched or not.
                    b_modelDelected = true;
                }
            }
            return b_modelDelected;
        }

        /// <summary>
        /// 增加模块
        /// </summary>
        /// <param name="projectPath"></param>
        /// <param name="modulesName"></param>
        public static bool AddProjectModules(string projectPath, string modulesName)
        {
            // Here b_modelDelected means only that a matching plug-in was found.
            bool b_modelDelected = false;
            if (!File.Exists(projectPath))
            {
                return false;
            }
            List<ModuleSysInfo> moduleSysInfoList = ProjectInfo.GetAllPlugIns();
            ModuleInfo sysModule = new ModuleInfo();
            // If no plug-in matches, the project is left as it is and the return is false.
            foreach (var item in moduleSysInfoList)
            {
                // If several plug-ins share the name, the last one's fields win. The module is
                // added even when the project already lists it, which gives a duplicate.
                if (item.Name == modulesName)
                {
                    sysModule.Name = item.Name;
                    sysModule.IsEnable = item.IsEnable;
                    sysModule.RunType = item.RunType;
                    sysModule.DevType = item.DevType;
                    sysModule.Version = item.Version;
                    sysModule.ContextType = item.ContextType;
                    sysModule.FileName = item.FileName;
                    sysModule.Description = item.Description;
                    sysModule.RunIndex = item.RunIndex;
                    b_modelDelected = true;
                }
            }
            if (!b_modelDelected)
            {
                return false;
            }

            ProjectInfo projectInfo = new ProjectInfo();
            JsonRepository jsonRepository = new JsonRepository(projectPath);
            jsonRepository.Load(typeof(ProjectInfo));
            projectInfo = jsonRepository.Model as ProjectInfo;
            projectInfo?.Modules.Add(sysModule);
            string json_Modelpath = JsonConvert.SerializeObject(projectInfo, Formatting.Indented);
            File.WriteAllText(projectPath, json_Modelpath, Encoding.UTF8);
            return b_modelDelected;
        }


        /// <summary>
        /// 增加模块
        /// </summary>
        /// <param name="projectPath"></param>
        /// <param name="moduleName"></param>
        public static bool AddProModule(string projectPath, Dictionary<int, string> moduleName)
        {
            if (!File.Exists(projectPath))
            {
                return false;
            }
            List<ModuleSysInfo> moduleSysInfoList = ProjectInfo.GetAllPlugIns();
            ModuleInfo moduleInfo = new ModuleInfo();
            foreach (var item in moduleSysInfoList)
            {
                // This throws on an empty dictionary; an unknown name adds nothing and returns false.
                if (item.Name == moduleName.Values.ToList()[0])
                {
                    moduleInfo.Name = item.Name;
                    moduleInfo.IsEnable = item.IsEnable;
                    moduleInfo.RunType = item.RunType;
                    moduleInfo.DevType = item.DevType;
                    moduleInfo.Version = item.Version;
                    moduleInfo.ContextType = item.ContextType;
                    moduleInfo.FileName = item.FileName;
                    moduleInfo.Description = item.Description;
                    moduleInfo.RunIndex = item.RunIndex;
                }
            }
            // Name stays null when no plug-in matched, so nothing is written.
            if (moduleInfo.Name == null)
            {
                return false;
            }

            ProjectInfo projectInfo = new ProjectInfo();
            JsonRepository jsonRepository = new JsonRepository(projectPath);
            jsonRepository.Load(typeof(ProjectInfo));
            projectInfo = jsonRepository.Model as ProjectInfo;
            // Only the dictionary's first entry is used: its key is a 1-based position and its
            // value is the module name.
            int index = moduleName.Keys.ToList()[0];
            try
            {
                // With {3: name}, a 5-module project gets it inserted at index 2, so it becomes
                // third, while a 1-module project gets it appended. Key 0 makes Insert(-1) throw,
                // which the catch turns into false.
                if (projectInfo?.Modules.Count >= index)
                {
                    projectInfo.Modules.Insert(index - 1, moduleInfo);
                }
                else
                {
                    projectInfo?.Modules.Add(moduleInfo);
                }
                string json_Modelpath = JsonConvert.SerializeObject(projectInfo, Formatting.Indented);
                File.WriteAllText(projectPath, json_Modelpath, Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                // A failed insert happens before writing, so the file is unchanged and the message
                // reaches only the console.
                Console.WriteLine(ex.Message);
                return false;
            }
        }


        /// <summary>
        /// 判断当前模块是否已经安装
        /// </summary>
        public static bool JudgeModelesExist(string moduleName)
        {
            List<ModuleSysInfo> moduleList = ProjectInfo.GetAllPlugIns();
            // The match is exact and case-sensitive against every plug-in from GetAllPlugIns.
            var configmodule = moduleList.FirstOrDefault(m => m.Name == moduleName);
            if (configmodule == null)
            {
                return false;
            }

            return true;
        }


    }
}
