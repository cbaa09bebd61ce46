using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.IO.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag and IO modules, a Simulator device) as the runner does:
    /// working directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class IOFixture
    {
        public static IProject Start(Action<JObject> editIoLink = null) => StartProject(editIoLink ?? (ioLink => { }));

        public static bool WaitFor(Func<bool> condition, int ms = 10000) => DriverProjectFixture.WaitFor(condition, ms);

        /// <summary>
        /// Collects the FullNames carried by an event of the module "IO" raised on the project's bus.
        /// </summary>
        public static List<string> Listen(IProject project, string eventName)
        {
            var handler = new Handler();
            project.EventManager.EventClient.Binding(new List<IEventClientInfo>
            {
                new EventClientInfo(new EventInfo { ModuleName = "IO", EventName = eventName, EventSource = "" }, handler, null)
            });
            return handler.FullNames;
        }

        private class Handler : IEventHandle
        {
            public List<string> FullNames { get; } = new List<string>();

            public void Handle(IEventData eventData)
            {
                lock (FullNames)
                {
                    FullNames.Add((eventData as EventArg)?.FullName);
                }
            }
        }
    }
}
