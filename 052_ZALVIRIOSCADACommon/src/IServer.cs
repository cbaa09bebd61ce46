using System;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// Hosts at most one open project and manages creating, loading, saving and closing it.
    /// </summary>
    public interface IServer : IBaseObject
    {
        /// <summary>
        /// 在工程加载及其它操作的发送异常
        /// </summary>
        event EventHandler<ExceptionArgs> Error;

        /// <summary>
        /// 版本号
        /// </summary>
        string Version { get; }

       
        /// <summary>
        /// 当前打开的系统
        /// </summary>
        IProject Project { get; }

        /// <summary>
        /// This is the Common RunMode (Runtime or Designer), not the PlugIn RunMode.
        /// </summary>
        RunMode RunMode { get; }

        /// <summary>
        /// 模板创建系统
        /// </summary>
        /// <param name="projectName">系统名称</param>
        /// <param name="description">描述</param>
        /// <param name="projectPath">存放系统的上一级目录</param>
        /// <returns></returns>
        IProject CreateProjectByTemplate(string projectName, string description, string projectPath,string template);


        /// <summary>
        /// 创建一个系统 
        /// </summary>
        /// <param name="projectName">系统名称</param>
        /// <param name="description">系统描述</param>
        /// <param name="projectPath">系统存放的上级路径，系统存放路径是上一级目录加以系统名称组成</param>
        /// <param name="plugIns">系统默认的组件列表，以逗号分隔</param>
        /// <returns></returns>
        IProject CreateProject(string projectName, string description, string projectPath, string plugIns);

        /// <summary>
        /// 发送异常
        /// </summary>
        /// <param name="error"></param>
        /// <param name="isExitProject"></param>
        void NotifyError(Exception error, bool isExitProject=false);


        /// <summary>
        /// Tells listeners that the server is exiting.
        /// </summary>
        void NotifyExit();

       
        /// <summary>
        /// 加载系统
        /// </summary>
        /// <param name="projectPath">保存系统文件的目录，非系统文件目录</param>
        /// <returns></returns>
        IProject LoadProject(string projectPath);


        /// <summary>
        /// 保存系统
        /// </summary>
        void SaveProject();


        /// <summary>
        /// 关闭系统
        /// </summary>
        void CloseProject();
    }
}
