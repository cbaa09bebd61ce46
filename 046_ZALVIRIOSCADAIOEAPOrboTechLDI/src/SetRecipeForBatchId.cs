using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
/// @seeSetRecipeForBatchId
/// Document : sci_event_command (anonymous)
/// </summary>
public class SetRecipeForBatchId
{
    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("batchId")]
    public string BatchId { get; set; }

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

    /// <summary>
    /// Nested element or attribute name
    /// </summary>
    [XmlElement("recipeParameters")]
    public RecipeParameters RecipeParameters { get; set; }
}
