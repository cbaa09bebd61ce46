using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOTService.Helper;
using System;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    /// <summary>
    /// An IOT property (pid) of an entity mapped to a project tag; a propertyupdate order writes
    /// the value it carries for this pid to LinkTag.
    /// </summary>
    public class PropertyModel
    {
        /// <summary>属性ID (pid)</summary>
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>Full name of the tag the property is mapped to.</summary>
        public string LinkTag { get; set; }

        /// <summary>Entity id + property id, the key orders are matched on.</summary>
        [JsonIgnore]
        public string UnqueId { get; set; }

        /// <summary>
        /// A property takes part in orders only when it has an id and a mapped tag.
        /// </summary>
        public bool Check()
        {
            return !string.IsNullOrEmpty(Id) && !string.IsNullOrEmpty(LinkTag);
        }

        /// <summary>
        /// Writes value to the mapped tag; error says why it was not written.
        /// </summary>
        public bool SetValue(object value, out string error)
        {
            error = null;
            ITag tag = null;
            var objects = ServerHostManager.GetServerHost()?.Project?.Objects;
            if (objects != null && objects.TryGetValue(LinkTag, out var obj))
            {
                tag = obj as ITag;
            }

            if (tag == null)
            {
                error = string.Format(IOTConst.OrderIssuedErrorMsg, Id, "未找到点位" + LinkTag);
                return false;
            }

            try
            {
                tag.Value = tag.ValueType == null || value == null ? value : Convert.ChangeType(value, tag.ValueType);
                return true;
            }
            catch (Exception e)
            {
                error = string.Format(IOTConst.OrderIssuedErrorMsg, Id, e.Message);
                return false;
            }
        }
    }
}
