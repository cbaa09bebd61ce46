namespace ZALVIRIO.SCADA.Common.Script
{
    /// <summary>
    /// 脚本管理
    /// </summary>
    public class ScriptManager
    {
        /// <summary>
        /// 真正执行脚本的管理器
        /// </summary>
        public IScriptManager Manager { get; set; }
        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            // Start, Stop and the non-generic Execute do nothing, or return null, when no Manager
            // is set.
            Manager?.Start();
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            Manager?.Stop();
        }
        /// <summary>
        /// 执行脚本
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        public object Execute(string expression, IProject project)
        {
            return Manager?.Execute(expression, project);
        }
        /// <summary>
        /// 执行泛型脚本
        /// </summary>
        /// <typeparam name="TR"></typeparam>
        /// <param name="expression"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        public TR Execute<TR>(string expression, IProject project)
        {
            // Unlike the non-generic overload, there is no null check, so this throws when Manager
            // is unset.
            return Manager.Execute<TR>(expression, project);
        }
    }
}
