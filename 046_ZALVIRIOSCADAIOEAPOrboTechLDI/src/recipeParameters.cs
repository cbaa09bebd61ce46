using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
/// @seerecipeParameters
/// Document : sci_event_command (anonymous)
/// </summary>
public class RecipeParameters
{

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("copies")]
    public string Copies { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("setupFile")]
    public string SetupFile { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("initialSerialNumber")]
    public string InitialSerialNumber { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("panelThickness")]
    public string PanelThickness { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("judgeRadius")]
    public string JudgeRadius { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("customerName")]
    public string CustomerName { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("partNumber")]
    public string PartNumber { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("resistType")]
    public string ResistType { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("formatName")]
    public string FormatName { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("treatment")]
    public string Treatment { get; set; }
}
