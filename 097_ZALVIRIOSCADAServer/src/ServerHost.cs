/*
 * Keeps one shared server host per process, which holds at most one current project at a time.
 * GetInstance creates the shared host lazily under InstanceLock and registers it with
 * ServerHostManager, and Exit disposes and clears it. The create and load methods replace Project.
 * The create methods then load plug-ins and save at once. Failures go through NotifyError, which
 * logs them and raises Error. CloseProject, Dispose and the exit paths release the current
 * project.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;

using RunMode = ZALVIRIO.SCADA.Common.RunMode;

namespace ZALVIRIO.SCADA.Server
{
    public class ServerHost : BaseObject, IServer
    {
        /// <summary>
        /// 用于同步Lock标记
        /// </summary>
        private static readonly object InstanceLock = new object();

        /// <summary>
        /// 服务静态实例
        /// </summary>
        public static ServerHost ServerHostInstance;

        /// <summary>
        /// 错误事件
        /// </summary>
        public event EventHandler<ExceptionArgs> Error;

        /// <summary>
        /// 服务版本
        /// </summary>
        public string Version => "11.1.0.20260128154918";

        /// <summary>
        /// 当前工程
        /// </summary>
        public IProject Project { get; private set; }

        /// <summary>
        /// 运行模式
        /// </summary>
        public RunMode RunMode { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        private ServerHost()
        {
            Name = "SIESCADAServer";
            // Runtime is the default mode until SetRunMode changes it.
            RunMode = RunMode.Runtime;
        }

        /// <summary>
        /// 设置运行模式
        /// </summary>
        /// <param name="runMode"></param>
        public void SetRunMode(RunMode runMode)
        {
            RunMode = runMode;
        }

        /// <summary>
        /// 获取服务静态实例
        /// </summary>
        public static ServerHost GetInstance(bool isNewInstance = false)
        {
            // A host made here is neither stored in ServerHostInstance nor registered with
            // ServerHostManager, so Exit never disposes it and the caller owns it.
            if (isNewInstance)
            {
                return new ServerHost();
            }

            if (ServerHostInstance != null)
                lock (InstanceLock)
                {
                    return ServerHostInstance;
                }
            lock (InstanceLock)
            {
                // This second check inside the lock means that when two threads both see null
                // outside, only the first creates the host and the second returns that same
                // instance.
                if (ServerHostInstance != null)
                    return ServerHostInstance;
                ServerHostInstance = new ServerHost();
                // Only the shared instance is registered, right after it is assigned.
                ServerHostManager.SetServerHost(ServerHostInstance);
                return ServerHostInstance;
            }

        }

        /// <summary>
        /// 释放静态实例
        /// </summary>
        public static void Exit()
        {
            if (ServerHostInstance == null)
                return;
            lock (InstanceLock)
            {
                // The null-conditional covers another thread clearing the instance between the
                // outer check and taking the lock.
                ServerHostInstance?.Dispose();
                ServerHostInstance = null;
            }
        }

        /// <summary>
        /// 根据工程模版创建工程
        /// </summary>
        /// <param name="projectName">工程名称</param>
        /// <param name="description">工程描述</param>
        /// <param name="projectPath">工程路径</param>
        /// <param name="template">工程模版文件名</param>
        /// <returns></returns>
        public IProject CreateProjectByTemplate(string projectName, string description, string projectPath, string template)
        {
            // For example, template "Basic" gives "Template/Basic.sprojtpl", which is resolved
            // against the current working directory.
            var templateProject = $"{template}.sprojtpl";
            var templatePath = Path.Combine("Template", templateProject);
            // A blank or missing template returns null silently, without the NotifyError call made
            // when ProjectInfo fails.
            if (string.IsNullOrWhiteSpace(template) || !File.Exists(templatePath))
            {
                return null;
            }

            var projectInfo = ProjectInfo.CreateProjectByTemplate(projectName, description, templatePath);
            if (projectInfo == null)
            {
                NotifyError(new Exception("工程创建失败"));
                return null;
            }

            var project = new Project(this) { ProjectInfo = projectInfo };
            // Project must be set before SaveProject runs, because SaveProject reads Project and
            // returns early when it is null.
            Project = project;
            // A relative path is resolved against the current directory. For example,
            // "proj/a.sproj" run from "C:\work" gives ProjectDir "C:\work\proj".
            project.ProjectFullPath = Path.GetFullPath(projectPath);
            project.ProjectDir = Path.GetDirectoryName(project.ProjectFullPath);
            project.LoadPlugIns();
            // If saving fails, the failure is only reported, and the new project is still returned
            // as current.
            SaveProject();
            return Project;
        }

        /// <summary>
        /// 创建工程
        /// </summary>
        /// <param name="projectName">工程名称</param>
        /// <param name="description">工程描述</param>
        /// <param name="projectPath">工程路径</param>
        /// <param name="plugIns">插件名称</param>
        /// <returns></returns>
        public IProject CreateProject(string projectName, string description, string projectPath, string plugIns)
        {
            // When plugIns is blank, a default project is built; otherwise the plug-in names are
            // passed to ProjectInfo.
            var projectInfo = string.IsNullOrWhiteSpace(plugIns) ? ProjectInfo.CreateDefaultProject(projectName, description) : ProjectInfo.CreateProject(projectName, description, plugIns);
            if (projectInfo == null)
            {
                NotifyError(new Exception("工程创建失败"));
                return null;
            }

            var project = new Project(this) { ProjectInfo = projectInfo };
            Project = project;
            project.ProjectFullPath = Path.GetFullPath(projectPath);
            project.ProjectDir = Path.GetDirectoryName(project.ProjectFullPath);
            project.LoadPlugIns();
            SaveProject();
            return Project;
        }

        /// <summary>
        /// 加载工程
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        public IProject LoadProject(string projectPath)
        {
            Project = new Project(this);
            // When loading fails, the half-built project is disposed and Project becomes null, so
            // the caller receives null.
            bool bLoad = ((IPersistence)Project).Load(projectPath);
            if (bLoad == false)
            {
                ((IDisposable)Project).Dispose();
                Project = null;
            }

            return Project;
        }

        /// <summary>
        /// 保存工程
        /// </summary>
        public void SaveProject()
        {
            if (Project == null)
            {
                return;
            }
            // Only a false result from Save is reported, through the Error event and the log.
            bool bSave = ((IPersistence)Project).Save();
            if (bSave == false)
            {
                NotifyError(new Exception("保存工程失败，请重试！"));
            }
        }

        /// <summary>
        /// 关闭工程
        /// </summary>
        public void CloseProject()
        {
            if (Project == null)
                return;

            ((IDisposable)Project).Dispose();
            // The manager's current project is updated before Project is cleared.
            ServerHostManager.SetCurrentProject(string.Empty);
            Project = null;
        }

        /// <summary>
        /// 通知错误
        /// </summary>
        /// <param name="error">错误原因</param>
        /// <param name="isExitProject">是否退出工程（释放工程）</param>
        public void NotifyError(Exception error, bool isExitProject = false)
        {
            // The error is logged before subscribers run, so it is recorded even if a handler
            // throws. With isExitProject the project is disposed, but Project still refers to it.
            Logger.ErrorException(error);
            Error?.Invoke(this, new ExceptionArgs(error));
            if (isExitProject)
            {
                (Project as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// 通知强制退出
        /// </summary> 
        public void NotifyExit()
        {
            Logger.Error("通知强制退出应用程序");
            (Project as IDisposable)?.Dispose();
            // Kill ends the process at once, so the project is disposed first and nothing after
            // this call runs.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
            // The project is released before base.Dispose, and Project is cleared so a second
            // Dispose does not release it again.
            if (Project != null)
            {
                ((IDisposable)Project).Dispose();
                Project = null;
            }

            base.Dispose();
        }
    }
}
