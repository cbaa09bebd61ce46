namespace ZALVIRIO.SCADA.Event
{
    /// <summary>
    /// 命令服务
    /// </summary>
    public class EventCommand : ZALVIRIO.SCADA.Common.Object.BaseObject, ZALVIRIO.SCADA.Common.Command.IBaseCommand
    {

        /// <summary>
        /// 事件服务器
        /// </summary>
        private readonly EventServer _server;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="server">事件服务</param>
        /// <param name="name">命令名称</param>
        public EventCommand(EventServer server, string name = "EventCommand")
        {
            // Parent and _server hold the same server; Parent links the command into the object
            // tree, and _server keeps the concrete EventServer type.
            Parent = server;
            _server = server;
            this.Name = name;
        }

    }
}
