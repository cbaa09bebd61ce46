namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.Ae
{
    /// <summary>
    /// An event category of an OPC alarms-and-events server.
    /// </summary>
    public class Category
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
}
