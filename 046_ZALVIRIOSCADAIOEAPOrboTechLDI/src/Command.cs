using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI
{
    /// <summary>
    /// @seeCommand
    /// Document : sci_event_command (anonymous)
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Nested element or attribute name
        /// </summary>
        [XmlElement("goLocal", typeof(Golocal))]
        [XmlElement("goRemote", typeof(GoRemote))]
        [XmlElement("startBatch", typeof(StartBatchById))]
        [XmlElement("setRecipeForBatchId", typeof(SetRecipeForBatchId))]
        public object CommandBody { get; set; }
    }
}
