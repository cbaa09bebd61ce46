/*
 * One queued run: the program's full name used for object lookup, the script text, and the event
 * sender, which may be null.
 */
using ZALVIRIO.SCADA.Program.ScriptsRule;

namespace ZALVIRIO.SCADA.Program.ScriptPools
{
    public class ScriptInfo
    {
        public string FullName { get; set; }

        public string Content { get; set; }

        public EventSender EventSender { get; set; }

        public ScriptInfo(string fullName, string content, EventSender sender)
        {
            FullName = fullName;
            Content = content;
            EventSender = sender;
        }
    }
}
