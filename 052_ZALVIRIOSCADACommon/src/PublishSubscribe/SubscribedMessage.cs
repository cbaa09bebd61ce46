/*
 * Result of a subscription request: success flag, optional subscription id and returned messages.
 */
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Message;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public class SubscribedMessage
    {
        public bool Succeed { get; set; }
        public int? SubscribeId { get; set; }
        public List<Msg> Data { get; set; }
    }
}
