/*
 * Kinds of message template: JSON, XML or free-form custom text.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.DataService.Templates
{
    /// <summary>
    /// 消息模板的定义
    /// </summary>
    public enum FormatType
    {
        Json,
        Xml,
        Custom,
    }
}
