/*
 * Base for message model entries, giving each one an Id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALVIRIO.SCADA.IOTService.Msgs
{
    public class BaseModels
    {
        public string Id { get; set; }
    }
}
