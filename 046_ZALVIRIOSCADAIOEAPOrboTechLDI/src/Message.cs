using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
/// Orbotech Message Header Structure to all events
/// Document : sci_message (anonymous)
/// </summary>
[XmlRoot("message")]
public class Message
{
    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("header")]
    public Header Header { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("data")]
    public Data Data { get; set; }

}
