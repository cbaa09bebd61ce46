using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;

/// <summary>
/// The defaults are the schema version announced in the handshake, major 1 and minor 5.
/// </summary>
public class handshake
{
    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("schema_version_major")]
    public string VersionMajor { get; set; } = "1";

    /// <summary>
    /// Element or attribute documentation in schema document
    /// </summary>
    [XmlElement("schema_version_minor")]
    public string VersionMinor { get; set; } = "5";
}
