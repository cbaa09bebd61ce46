/*
 * Carries one command to send: its content object, its read or write type, the responses it may
 * expect, and an optional link to a following command, so commands can form a chain.
 */
namespace ZALVIRIO.SCADA.IOCore.Command
{
    /// <summary>
    /// 指令信息
    /// </summary>
    public class CommandInfo
    {
        public object Content { get; set; }
        public ResponseInfo[] ResponseInfos { get; set; }
        public CommandInfo NextCommandInfo { get; set; }
        public CommandType CommandType { get; set; }
        public CommandInfo(object content, CommandType commandType)
        {
            Content = content;
            CommandType = commandType;
        }

        public CommandInfo(object content, CommandType commandType, params ResponseInfo[] responses)
        {
            Content = content;
            CommandType = commandType;
            ResponseInfos = responses;
        }
    }
}
