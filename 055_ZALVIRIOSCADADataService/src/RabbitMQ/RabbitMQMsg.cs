/*
 * Pairs a value with the item whose exchange and topic it is published to, for queuing by
 * RabbitMQSendClient.
 */
namespace ZALVIRIO.SCADA.DataService.RabbitMQ
{
    public class RabbitMQMsg : IValueItemMsg
    {
        public ValueItem ValueItem { get; set; }
        public RabbitMQItem RabbitMQItem { get; set; }
        public RabbitMQMsg(ValueItem value, RabbitMQItem rabbitMQItem)
        {
            ValueItem = value;
            RabbitMQItem = rabbitMQItem;
        }
    }
}
