/*
 * When reading JSON, this converter picks the concrete MES resource class from the text of the
 * stored MesResourceType value.
 */
using System;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Repository;

namespace ZALVIRIO.SCADA.Resource.MesResource
{
    public class MesConfigJsonConverter : BaseJsonConverter<BaseMesResourceItem>
    {
        public override BaseMesResourceItem CreateObject(JObject jObject, Type objectType)
        {
            var mesResourceType = jObject.GetValue("MesResourceType").ToString();
            // A numeric enum value gives "0" or "1" here, so a type written as a name such as
            // "Url" matches neither case.
            switch (mesResourceType)
            {
                case "0":
                    return new MesUrlResource();
                case "1":
                    return new FileResource();
            }

            // Any unmatched value is left to the base converter's own creation.
            return base.CreateObject(jObject, objectType);
        }
    }
}
