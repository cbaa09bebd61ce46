// Plain stand-in for the placement line's server (a server that commands placement machines, not rebuilt), run as
// its own program: the monitoring subscription manager on 127.0.0.1:1405 and the line control on 127.0.0.1:1406,
// over the stand-ins' plain transport (Cyretix.As.Oib.Common PlainTcp.cs: TCP, one JSON line per call and reply).
// Start: dotnet run --project stubs/Cyretix.As.Oib.LineServer -- Line1=S1,S2 [Line2=S3 ...]   (its lines and stations)
// Commands, one a line on its console:
//   board {BoardProcessedData as JSON}       a board-processed event, sent to every subscriber
//   station {StationEventComposite as JSON}  a station event, sent to every subscriber
//   status <line>                             the line's status as the line control answers it
//   subscriptions                             the subscriptions it holds
using System;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.Monitoring.Proxy.Business;
using Cyretix.As.Oib.Monitoring.Proxy.StandIn;
using Cyretix.As.Oib.SiplacePro.LineControl.StandIn;

namespace Cyretix.As.Oib.LineServer
{
    public sealed class LineServer : IDisposable
    {
        public const string Topic = "Siemens_Siplace_OIB_Monitoring_New";
        public MonitoringEventService Events { get; } = new MonitoringEventService("http://127.0.0.1:1405/Cyretix.As.Oib.WS.Eventing.Services/SubscriptionManager");
        public LineControlService Lines { get; } = new LineControlService();
        private readonly PlainTcpHost _events;
        private readonly PlainTcpHost _lines;

        /// <summary>Serves the lines given as "Line=Station,Station" (a line alone has one station of its own name).</summary>
        public LineServer(params string[] lines)
        {
            foreach (var line in lines.Select(l => l.Split('=')))
                Lines.AddLine(line[0], line.Length > 1 ? line[1].Split(',') : new[] { line[0] });
            _events = new PlainTcpHost(new[] { IPAddress.Loopback }, 1405, Events);
            _lines = new PlainTcpHost(new[] { IPAddress.Loopback }, 1406, Lines);
        }

        public static void Main(string[] args)
        {
            using (var server = new LineServer(args))
            {
                Console.WriteLine("Line server stand-in: subscriptions on 127.0.0.1:1405, line control on 127.0.0.1:1406");
                string command;
                while ((command = Console.ReadLine()) != null) Console.WriteLine(server.Execute(command));
                // with no more input it serves until stopped (Ctrl+C)
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>Runs one console command and returns its answer.</summary>
        public string Execute(string command)
        {
            string[] parts = command.Trim().Split(new[] { ' ' }, 2);
            try
            {
                switch (parts[0])
                {
                    case "board": return "sent to " + Events.Publish(Topic, JsonSerializer.Deserialize<BoardProcessedData>(parts[1])) + " subscriber(s)";
                    case "station": return "sent to " + Events.Publish(Topic, JsonSerializer.Deserialize<StationEventComposite>(parts[1])) + " subscriber(s)";
                    case "status": return string.Join(", ", Lines.GetLineStatus(parts[1]).LineControlStationStati.Select(s => s.Name + ": " + s.RightConveyorStatus.ProcessState));
                    case "subscriptions": return string.Join(Environment.NewLine, Events.Subscriptions.Select(s => s.ToString()));
                    case "": return "";
                    default: return "commands: board <json>, station <json>, status <line>, subscriptions";
                }
            }
            catch (Exception e) { return "error: " + e.Message; }
        }

        public void Dispose()
        {
            _events.Dispose();
            _lines.Dispose();
        }
    }
}
