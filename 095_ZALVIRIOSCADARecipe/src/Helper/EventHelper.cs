/*
 * Registers the Recipe module's five events with the event server of the current server host's
 * project. RegisterEvent builds one EventInfo per event name, all under the module name "Recipe".
 * The downloaded and value-changed events also carry the "Common" filter values and name the
 * Recipe type as their source, while the added, deleted and failed events set only the module and
 * event names. The name constants are public, so code that raises these events can use the same
 * strings.
 */
using ZALVIRIO.SCADA.EventBus.Interface;

using System;
using System.Collections.Generic;

using ZALVIRIO.SCADA.EventBus;

using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Recipe.Helper
{
    public class EventHelper
    {
        public const string ModuleName = "Recipe";

        public const string RecipeAdded = "RecipeAdded";
        public const string RecipeDeleted = "RecipeDeleted";
        public const string RecipeDownloaded = "RecipeDownloaded";
        public const string RecipeDownloadFailed = "RecipeDownloadFailed";

        public const string ValueChanged = "ValueChanged";

        /// <summary>
        /// RecipeServer.Init calls this, so the events are registered again on each Init.
        /// </summary>
        public static void RegisterEvent()
        {

            EventInfo addedEvent = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = RecipeAdded,
            };

            EventInfo deletedEvent = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = RecipeDeleted,
            };

            // Apart from the event name, this and the value-changed event are the only two that
            // carry filters and a source type.
            EventInfo downloadedEvent = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = RecipeDownloaded,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<Type>() { typeof(Recipe) }
            };
            EventInfo failedEvent = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = RecipeDownloadFailed,
            };


            EventInfo valueChangedEvent = new EventInfo()
            {
                ModuleName = ModuleName,
                EventName = ValueChanged,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<Type>() { typeof(Recipe) }
            };
            // Each of the five calls looks up the host again through ServerHostManager, in the
            // order the events were built.
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(addedEvent);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(deletedEvent);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(downloadedEvent);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(failedEvent);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(valueChangedEvent);
        }

    }
}
