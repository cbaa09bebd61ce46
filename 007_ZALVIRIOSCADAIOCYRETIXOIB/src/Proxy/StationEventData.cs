/*
 * Holds one station event as plain text: entry and station times, station, line, board and
 * conveyor identity, plus area, mode and event type. Every property starts null.
 */
namespace ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy
{
    public class StationEventData
    {
        public string InTime { get; set; }
        public string StationName { get; set; }
        public string StationID { get; set; }
        public string LineName { get; set; }
        public string BoardNumber { get; set; }
        public string Conveyor { get; set; }
        public string ProcessiongArea { get; set; }
        public string ProcessiongMode { get; set; }
        public string StationEventType { get; set; }
        public string StationTime { get; set; }
    }
}
