/*
 * Carries one pick-up error report as plain text: where it happened (line, station, gantry, head,
 * segment, nozzle), when it happened, which component and shape were involved, and the feeder
 * location it came from. Every property is a string that starts null.
 */
namespace ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy
{
   public class PickupErrorData
    {
        public string StationName { get; set; }
        public string StationID { get; set; }
        public string LineName { get; set; }
        public string ErrorDescription { get; set; }
        public string ErrorType { get; set; }
        public string Gantry { get; set; }
        public string Head { get; set; }
        public string Segment { get; set; }
        public string Nozzle { get; set; }
        /// <summary>
        /// Kept as text, so any reader that compares or sorts times must parse it first.
        /// </summary>
        public string StationTime { get; set; }
        public string ComponentFullPath { get; set; }
        public string ComponentName { get; set; }
        public string ComponentShapeFullPath { get; set; }
        public string ComponentShapeName { get; set; }
        public string Division { get; set; }
        public string FeederType { get; set; }
        public string Level { get; set; }
        public string TableLocation { get; set; }
        public string Tower { get; set; }
        public string Track { get; set; }
        public string FeederID { get; set; }
    }
}
