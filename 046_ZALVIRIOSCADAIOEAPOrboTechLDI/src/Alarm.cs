using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
/// <summary>
/// Repeated occurrence of the same alarm can be sent independently
/// @seeAlarm
/// Document : sci_event_alarm (anonymous)
/// </summary>
public class Alarm
{
    /// <summary>
    /// Nested element or attribute name
    /// </summary>
    [XmlElement(ElementName = "name")]

    public string Name { get; set; }

    /// <summary>
    /// Nested element or attribute name
    /// 单行描述错误
    /// </summary>
    [XmlElement(ElementName = "description")]
    public string Description { get; set; }

    /// <summary>
    /// Nested element or attribute name
    /// 多行描述
    /// </summary>
    [XmlElement(ElementName = "details")]
    public string Details { get; set; }

    /// <summary>
    /// Specifies severity of alarm.
    /// </summary>
    [XmlElement(ElementName = "serverity")]
    public string Serverity { get; set; }

    /// <summary>
    /// Nested element or attribute name
    /// </summary>
    [XmlElement(ElementName = "status")]
    public string Status { get; set; }

    /// <summary>
    /// 阻塞
    /// </summary>
    [XmlElement(ElementName = "blocking")]
    public string Blocking { get; set; }


}
