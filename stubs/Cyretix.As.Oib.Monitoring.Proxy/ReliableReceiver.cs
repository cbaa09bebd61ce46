// Part of the stand-in for the OIB Monitoring proxy (outside code, not served by any registry): the event receiver
// and the board/station event data it hands on. The .NET WCF client packages cannot host a listener, so the
// receiver listens on its callback endpoint's host and port over the stand-ins' plain transport (Cyretix.As.Oib.Common
// PlainTcp.cs: TCP, one JSON line per call and reply); the line server (or its stand-in, stubs/Cyretix.As.Oib.LineServer)
// sends each notification there as the action BoardProcessed or StationEvent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.Monitoring.Proxy.Business;
using Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs;

namespace Cyretix.As.Oib.Monitoring.Proxy.Business
{
    public class Station { public string Name { get; set; } public string MachineId { get; set; } }
    public class ProcessedBoard { public string Barcode { get; set; } public int BoardNumber { get; set; } public DateTime StationTime { get; set; } }
    public class PickupError { public string FeederId { get; set; } public string ErrorType { get; set; } }
    public class ExtendedRejects { public int IdentError_Int { get; set; } public int VacuumError_Int { get; set; } }
    public class TrackEntry { public string ComponentName { get; set; } public int Track { get; set; } }
    public class UsedDetail
    {
        public int AccessTotal_Int { get; set; }
        public ExtendedRejects ExtendedRejects { get; set; } = new ExtendedRejects();
        public TrackEntry TrackEntry { get; set; } = new TrackEntry();
        public string FeederId { get; set; }
    }
    public class Recipe { public string Name { get; set; } public int Conveyor { get; set; } }

    /// <summary>One board-processed notification of a station.</summary>
    public class BoardProcessedData
    {
        public Station Station { get; set; } = new Station();
        public Recipe Recipe { get; set; } = new Recipe();
        public List<ProcessedBoard> ProcessedBoards { get; set; } = new List<ProcessedBoard>();
        public List<PickupError> PickupErrors { get; set; } = new List<PickupError>();
        public List<UsedDetail> UsedDetails { get; set; } = new List<UsedDetail>();
    }

    public class StateTransition { public int ProcessingArea { get; set; } public string StationState { get; set; } }
    /// <summary>One station-event notification (state transitions of the station's processing areas).</summary>
    public class StationEventComposite
    {
        public Station Station { get; set; } = new Station();
        public List<StateTransition> StateTransitions { get; set; } = new List<StateTransition>();
    }
}

namespace Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs
{
    public class BoardProcessedEventArgs : System.EventArgs
    {
        public BoardProcessedEventArgs(BoardProcessedData data) { BoardProcessedData = data; }
        public BoardProcessedData BoardProcessedData { get; }
    }

    public class StationEventArgs : System.EventArgs
    {
        public StationEventArgs(StationEventComposite composite) { StationEventComposite = composite; }
        public StationEventComposite StationEventComposite { get; }
    }
}

namespace Cyretix.As.Oib.Monitoring.Proxy.Business.BaseClasses
{
    /// <summary>Receiver of the monitoring notifications sent to one callback endpoint. Its listener stays open for the
    /// process; a later receiver at the same endpoint takes the notifications from then on.</summary>
    public class ReliableReceiver
    {
        private static readonly ConcurrentDictionary<string, ReliableReceiver> s_receivers = new ConcurrentDictionary<string, ReliableReceiver>(StringComparer.OrdinalIgnoreCase);
        private static readonly ConcurrentDictionary<string, PlainTcpHost> s_listeners = new ConcurrentDictionary<string, PlainTcpHost>(StringComparer.OrdinalIgnoreCase);

        public ReliableReceiver(EndpointAddress callbackEndpoint, Binding binding, bool marshalEventsToCreatorThread)
        {
            CallbackEndpointString = callbackEndpoint.Uri.ToString();
            s_receivers[CallbackEndpointString] = this;
            var uri = callbackEndpoint.Uri;
            s_listeners.GetOrAdd(CallbackEndpointString, endpoint => new PlainTcpHost(
                Dns.GetHostAddresses(uri.Host).Where(a => a.AddressFamily == AddressFamily.InterNetwork).Distinct(), uri.Port, new Sink(endpoint)));
        }

        /// <summary>The actions the line server sends to the callback endpoint.</summary>
        private sealed class Sink
        {
            private readonly string _endpoint;
            internal Sink(string endpoint) { _endpoint = endpoint; }
            public bool BoardProcessed(BoardProcessedData data) => Deliver(_endpoint, data);
            public bool StationEvent(StationEventComposite data) => Deliver(_endpoint, data);
        }

        public string CallbackEndpointString { get; }
        public event EventHandler<BoardProcessedEventArgs> BoardProcessedEventReceived;
        public event EventHandler<StationEventArgs> StationEventReceived;

        /// <summary>Delivers a notification to the receiver at the endpoint; false when none listens there.</summary>
        private static bool Deliver(string callbackEndpoint, object notification)
        {
            if (!s_receivers.TryGetValue(new Uri(callbackEndpoint).ToString(), out var receiver)) return false;
            if (notification is BoardProcessedData board) receiver.BoardProcessedEventReceived?.Invoke(receiver, new BoardProcessedEventArgs(board));
            else if (notification is StationEventComposite station) receiver.StationEventReceived?.Invoke(receiver, new StationEventArgs(station));
            else return false;
            return true;
        }
    }
}
