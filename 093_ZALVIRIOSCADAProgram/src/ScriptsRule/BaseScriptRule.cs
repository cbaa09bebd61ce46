/*
 * Base for start and stop rules. Start and Stop do nothing by default, and Invoke raises
 * RuleInvoke with the optional EventSender as sender, which ScriptStrategy then reads as trigger
 * data.
 */
using System;
using ZALVIRIO.SCADA.Common.Object;


namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public abstract class BaseScriptRule : BaseObject, IScriptRule
    {
        public abstract ScriptConditionMode ScriptMode { get; }


        public event EventHandler RuleInvoke;

        public virtual void Start()
        {

        }

        public virtual void Stop()
        {

        }

        public virtual void Invoke(EventSender eventSender = null)
        {
            RuleInvoke?.Invoke(eventSender, new EventArgs());
        }
    }
}
