using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
/// @seeMessage
/// Document : sci_message (anonymous)
/// </summary>
public class Data
{
    /// <summary>
    /// Nested element or attribute name
    /// </summary>
    [XmlElement("handshake", typeof(handshake))]
    [XmlElement("response", typeof(Response))]
    [XmlElement("command", typeof(Command))]
    [XmlElement("alarm", typeof(Alarm))]
    public object Body { get; set; }
}
