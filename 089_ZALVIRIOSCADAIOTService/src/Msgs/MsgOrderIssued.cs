/*
 * Order-issue message: the base message fields plus its order payload.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOTService.Msgs
{
    public class MsgOrderIssued : BaseMessage
    {
        public DataOrderIssued Data { get; set; }
    }
}
