using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
/// @seeStartBatchByJob
/// Document : sci_event_command (anonymous)
/// </summary>
public class StartBatchByJob
{
    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("jobName")]
    public string JobName { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("layerName")]
    public string LayerName { get; set; }
}
