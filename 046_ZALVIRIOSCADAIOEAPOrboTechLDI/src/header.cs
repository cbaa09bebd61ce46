using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
///@seeMessage 
/// Document : sci_message (anonymous)
/// </summary>
public class Header
{
    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("msg_name")]
    public string Msg_name { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("time")]
    public string Time { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("machine_type")]
    public string Machine_Type { get; set; } = "machine_type1";

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("from")]
    public string From { get; set; } = "MES";

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("to")]
    public string To { get; set; } = "to1";

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("msg_type")]
    public string Msg_type { get; set; } = "request";

}
