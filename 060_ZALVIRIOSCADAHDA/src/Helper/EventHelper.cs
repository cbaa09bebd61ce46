using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Database.DataCache;
using ZALVIRIO.SCADA.EventBus;

namespace ZALVIRIO.SCADA.HDA.Helper
{
    /// <summary>
    /// The HDA module's events: the disk-limit warnings its database engines raise
    /// (DBEngine's IAsyncNotify, see StoreWorker.AsyncNotify).
    /// </summary>
    public class EventHelper
    {
        public const string ModuleName = "HDA";

        public static void RegisterEvent()
        {
            var eventServer = ServerHostManager.GetServerHost().Project.EventManager.EventServer;
            eventServer.Register(new EventInfo { ModuleName = ModuleName, EventName = DiskLimitManagerFactory.DiskSpaceLimitWarn });
            eventServer.Register(new EventInfo { ModuleName = ModuleName, EventName = DiskLimitManagerFactory.DiskSpaceCeilingReached });
        }

        public static void Trigger(string eventName, string fullName, string message)
        {
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(
                new EventInfo { ModuleName = ModuleName, EventName = eventName },
                new EventValueArg { FullName = fullName, Value = message });
        }
    }
}
