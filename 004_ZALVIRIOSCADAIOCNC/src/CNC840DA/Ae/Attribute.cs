using System;

namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.Ae
{
    /// <summary>
    /// An event attribute an OPC alarms-and-events server offers for a category.
    /// </summary>
    public class Attribute
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public Type DataType { get; set; }
    }
}
