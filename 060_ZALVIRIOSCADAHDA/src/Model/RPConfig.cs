/*
 * A named retention policy. AggregationsWorker stores it by Name and applies it when a query
 * rule's RetentionPolicyName matches that name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Enums;
using ZALVIRIO.SCADA.DataHelper.Interfaces;
using ZALVIRIO.SCADA.DataHelper;

namespace ZALVIRIO.SCADA.HDA.Model
{
    public class RPConfig : BaseObject
    {
        public RetentionPolicyConfig RetentionPolicyConfig { get; set; }
    }
}
