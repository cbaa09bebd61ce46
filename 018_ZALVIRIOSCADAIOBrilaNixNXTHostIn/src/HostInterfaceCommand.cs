/*
 * Base of the host messages; CommandName defaults to the runtime class name, the same name
 * HandlerData looks up and the parsers check.
 */
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    public abstract class HostInterfaceCommand : BasePlcCommand
    {
        protected HostInterfaceCommand()
        {
            this.CommandName = this.GetType().Name;
        }
        public string CommandName { get; set; }
        public int SeqID { get; set; }
    }
}
