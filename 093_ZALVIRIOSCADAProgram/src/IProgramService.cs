/*
 * Receives each finished script run's outcome, sent from ScriptNoInfo.End.
 */
using ZALVIRIO.SCADA.Program.IOT;

namespace ZALVIRIO.SCADA.Program
{
    public interface IProgramService
    {
        void Trigger(ProgramExecuteResult result);

    }
}
