/*
 * Carries one record of component use at a station as plain text: board and line identity, pick
 * counts, component and shape, and the feeder position the part came from. Every property starts
 * null and none is validated.
 */
namespace ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy
{
    public class MaterialConsume
    {
        public string BoardID { get; set; }
        public string SN { get; set; }
        public string Recipe { get; set; }
        public string LineName { get; set; }
        public string StationName { get; set; }
        public string StationID { get; set; }
        public string ConveyorStatus { get; set; }
        /// <summary>
        /// AccessTotal, RejectIdent and RejectVacuum are held as text rather than numbers, so any
        /// reader must parse them before doing arithmetic.
        /// </summary>
        public string AccessTotal { get; set; }
        public string RejectIdent { get; set; }
        public string RejectVacuum { get; set; }
        public string ComponentName { get; set; }
        public string ComponentShapeFullPath { get; set; }
        public string ComponentShapeName { get; set; }
        public string Divsion { get; set; }
        public string FeederType { get; set; }
        public string Level { get; set; }
        public string TableLocation { get; set; }
        public string Tower { get; set; }
        public string Track { get; set; }
        public string FeederId { get; set; }
    }
}
