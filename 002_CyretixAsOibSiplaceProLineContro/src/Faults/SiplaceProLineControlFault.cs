using System.Runtime.Serialization;

namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Faults
{
    /// <summary>
    /// Fault detail the line-control service returns (FaultContract of ILineControlInternal).
    /// </summary>
    [DataContract(Namespace = "http://www.siplace.com/OIB/2008/05/SiplacePro/LineControl/Contracts/Faults")]
    public class SiplaceProLineControlFault
    {
        [DataMember] public string Message { get; set; }
        [DataMember] public string Details { get; set; }
        public override string ToString() => Message;
    }
}
