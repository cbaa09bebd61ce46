/*
 * A message type that adds nothing beyond its base constructor.
 */
namespace SCADA.Drive.Koyo
{
    internal class SJEtherNetMessage : BaseMessage
    {
        public SJEtherNetMessage(BaseProtocol protocol, RegArea regArea)
            : base(protocol, regArea)
        {
        }
    }
}
