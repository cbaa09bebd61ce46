/*
 * Picks the concrete IFormat class during JSON deserialization from the text of the FormatType
 * property: "0" gives JsonFormat, "1" XmlFormat, "2" CustomFormat, and a missing property gives
 * JsonFormat.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Repository;
using System;

namespace ZALVIRIO.SCADA.DataService.Templates
{
    /// <summary>
    /// 报文格式反序列化
    /// </summary>
    public class ResourceJsonConverter : BaseJsonConverter<IFormat>
    {
        public override IFormat CreateObject(JObject jObject, Type objectType)
        {

            var temp = jObject.GetValue(nameof(FormatType));
            if (temp != null)
            {
                switch (temp.ToString())
                {
                    case "0":
                        return new JsonFormat();
                    case "1":
                        return new XmlFormat();
                    case "2":
                        return new CustomFormat();
                    // Any other text, including an enum name written as a string, falls through to
                    // the base converter.
                    default:
                        break;
                }
            }
            else
            {
                return new JsonFormat();
            }

            return base.CreateObject(jObject, objectType);
        }
    }
}
