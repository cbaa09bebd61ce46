using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;

/// <summary>
/// Inside Command this is written as a "startBatch" element. Quantity is passed through as text,
/// unchecked.
/// </summary>
public class StartBatchById
{
    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("batchId")]
    public string BatchId { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("layerName")]
    public string LayerName { get; set; }

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("quantity")]
    public string Quantity { get; set; }
}
