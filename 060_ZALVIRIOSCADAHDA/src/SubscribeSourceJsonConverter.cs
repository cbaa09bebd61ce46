/*
 * When reading JSON, it builds the concrete subscribe source named by the object's ClassType. It
 * recognises the module and object kinds and passes any other value to the base converter.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.HDA;
using System;

namespace ZALVIRIO.SCADA.HDA
{
    public class SubscribeSourceJsonConverter : BaseJsonConverter<SubscribeSource>
    {
        public override SubscribeSource CreateObject(JObject jObject, Type objectType)
        {
            // The JSON must have a ClassType property. Otherwise GetValue returns null, and
            // ToString throws.
            string classType = jObject.GetValue("ClassType").ToString();
            switch (classType)
            {
                case "ModuleSubscribeSource":
                    return new ModuleSubscribeSource();
                case "ObjectSubscribeSource":
                    return new ObjectSubscribeSource();
                default:
                    return base.CreateObject(jObject, objectType);
            }
        }
    }
}
