using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
/// @seeResponse
/// Document : sci_response (anonymous)
/// </summary>
public class Response
{
    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("refer_to")]
    public string Refer_To { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("status")]
    public string Status { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("description")]
    public string Description { get; set; }

}
