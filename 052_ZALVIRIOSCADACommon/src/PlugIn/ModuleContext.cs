/*
 * Carries the host project and host directory handed to a module.
 */
namespace ZALVIRIO.SCADA.Common.PlugIn
{
    public class ModuleContext
    {
        public IProject Host { set; get; }

        public string HostDir { set; get; }
       
    }
}
