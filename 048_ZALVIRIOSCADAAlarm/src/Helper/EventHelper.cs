/*
 * Registers one event with the event server of the current server host's project, built from the
 * two constants below: the module name "ProgramServer" and the event name "ProgramError".
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.EventBus;

namespace ZALVIRIO.SCADA.Alarm.Helper
{
    public class EventHelper
    {

        public const string ModuleName = "ProgramServer";
        public const string ProgramError = "ProgramError";
        public static void RegisterEvent()
        {
            var eventInfo = new ZALVIRIO.SCADA.EventBus.EventInfo()
            {
                ModuleName = ModuleName,
                EventName = ProgramError


            };

            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(eventInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(eventInfo);
        }
    }
}
