/*
 * Entry point that hosts the runner as a Topshelf service. Main first fixes the working directory.
 * It then resolves the project path from Startup.syscfg, writing a file that points to a demo
 * project when none is set. From that path it derives the log project name. It installs a
 * recursive assembly resolver and hands a Service to Topshelf, which calls Start with the path and
 * Stop on shutdown. The order matters: the startup file lookup and creation use relative paths
 * that depend on the working directory, and LogInit needs ProjectPath.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Repository;
using MELLARIARunner;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Topshelf;
using Topshelf.Runtime.DotNetCore;

namespace TopshelfDemo
{
    internal class Program
    {
        /// <summary>
        /// Set once by ProjectPathInit before the host runs; read by LogInit and by the start
        /// callback.
        /// </summary>
        private static string ProjectPath = string.Empty;

        private static void Main(string[] args)
        {
            try
            {
                //Linux下请确保程序位置为/usr/MELLARIARunnerCore
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    // On Linux a fixed directory is used, matching the absolute Startup.syscfg
                    // path in GetProject.
                    Environment.CurrentDirectory = "/usr/MELLARIARunnerCore";
                }
                else //win或者mac
                {
                    string exPath = Environment.ProcessPath;
                    if (!string.IsNullOrWhiteSpace(exPath))
                    {
                        string dir = Path.GetDirectoryName(exPath);
                        if (!string.IsNullOrWhiteSpace(dir))
                        {
                            // Elsewhere the executable's folder becomes the working directory, so
                            // relative paths resolve beside it even when started as a service.
                            Environment.CurrentDirectory = dir;
                        }
                    }
                }

                ProjectPathInit();
                LogInit();
                // Registered before the host starts, so later failed assembly loads are retried
                // from the subfolders of the base directory.
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                HostFactory.Run(x =>
                {
                    // The .NET Core environment builder is used on macOS and Linux; Windows keeps
                    // Topshelf's default.
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX) || RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    {
                        //mac，linux
                        x.UseEnvironmentBuilder(target => new DotNetCoreEnvironmentBuilder(target));
                    }

                    x.Service<Service>(s =>
                    {
                        s.ConstructUsing(name => new Service());
                        s.WhenStarted(tc =>
                        {
                            tc.Start(ProjectPath);
                        });
                        s.WhenStopped(tc =>
                        {
                            tc.Stop();
                        });
                    });

                    // Runs under the local system account, with MELLARIARun as both the service
                    // name and the display name.
                    x.RunAsLocalSystem();
                    x.SetDescription("SMDC边缘侧服务");
                    x.SetDisplayName("MELLARIARun");
                    x.SetServiceName("MELLARIARun");
                });
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 初始化工程路径
        /// </summary>
        private static void ProjectPathInit()
        {
            // The current project wins and the default is the fallback. If both are blank, a
            // startup file with the demo project is written.
            string projectPath = GetProject(AccessMode.Current);
            if (string.IsNullOrWhiteSpace(projectPath))
            {
                projectPath = GetProject(AccessMode.Default);
            }

            if (string.IsNullOrEmpty(projectPath))
            {
                CreateStartupFile(out projectPath);
            }

            ProjectPath = projectPath;
        }

        /// <summary>
        /// 加载目录下所有程序集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs e)
        {
            //dll加载修改为查找程序目录递归向下查找
            var path = GetAllDirectoryFiles(AppDomain.CurrentDomain.BaseDirectory).Where(t => t.EndsWith(e.Name.Split(',')[0] + ".dll")).OrderBy(t => t.Replace("\\", "/").Split("/").Length).FirstOrDefault() ?? "";
            // The simple name is the text before the first comma, so "Foo.Bar, Version=..."
            // matches files ending in Foo.Bar.dll. Among matches, the path with the fewest
            // segments wins, so base/Foo.Bar.dll beats base/lib/Foo.Bar.dll. With no match the
            // handler returns null, and the load fails as usual.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return Assembly.LoadFrom(path);
        }

        private static System.Collections.Generic.List<String> GetAllDirectoryFiles(string dir)
        {
            System.Collections.Generic.List<String> arrFile = new System.Collections.Generic.List<String>();
            // Depth-first: a folder's own files come before its subfolders' files, and every file
            // is listed, not only DLLs.
            foreach (string fileName in Directory.GetFiles(dir))
            {
                arrFile.Add(fileName);
            }

            foreach (string d in Directory.GetDirectories(dir))
            {
                arrFile.AddRange(GetAllDirectoryFiles(d));
            }

            return arrFile;
        }

        /// <summary>
        /// 启动日志
        /// </summary>
        public static void LogInit()
        {
            string projectName = Path.GetFileName(ProjectPath);
            // The name is cut at the first dot: Demo.sproj gives Demo, and A.B.sproj gives A. For
            // a name without a dot, IndexOf returns -1 and Substring throws, and Main's catch
            // prints the error before the host starts.
            projectName = projectName.Substring(0, projectName.IndexOf('.'));
            //支持调试模式下和以Service方式启动
            LoggerBase.ProjectName = projectName;
        }

        /// <summary>
        /// 获取工程
        /// </summary>
        /// <param name="accessMode"></param>
        /// <returns></returns>
        private static string GetProject(AccessMode accessMode)
        {
            var fileName = "Startup.syscfg";
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // On Linux the absolute path is read; elsewhere the path is relative to the
                // working directory set in Main.
                fileName = "/usr/MELLARIARunnerCore/Startup.syscfg";
            }

            if (File.Exists(fileName))
            {
                var repository = new JsonRepository(fileName);
                repository.Load(typeof(Startup));
                if (repository.Model is Startup startupObj)
                {
                    // Default and Current return their field as it is, even when empty.
                    switch (accessMode)
                    {
                        case AccessMode.Default:
                            {
                                return startupObj.DefaultProject;
                            }
                        case AccessMode.Current:
                            {
                                return startupObj.CurrentProject;
                            }
                    }

                    // Reached only for other AccessMode values: Current if set, otherwise Default.
                    if (!string.IsNullOrEmpty(startupObj.CurrentProject))
                    {
                        return startupObj.CurrentProject;
                    }

                    return startupObj.DefaultProject;
                }
            }

            // Also reached when the file exists but does not load as a Startup.
            Console.WriteLine("文件Startup.syscfg不存在");
            return string.Empty;
        }

        private static void CreateStartupFile(out string projectPath)
        {
            // The demo path is relative, so it resolves against the working directory.
            projectPath = "./Demo/Demo.sproj";
            var startupFile = Path.Combine(Environment.CurrentDirectory, "Startup.syscfg").Replace("\\", "/");
            var startup = new Startup()
            {
                DefaultProject = projectPath
            };

            // Written to the working directory, which on Linux is the folder GetProject reads
            // from. Only DefaultProject is set, so the next start finds the project through the
            // Default fallback.
            File.WriteAllText(startupFile, JsonConvert.SerializeObject(startup));
        }
    }
}
