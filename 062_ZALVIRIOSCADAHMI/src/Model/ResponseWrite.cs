/*
 * Plain reply object reporting whether a write succeeded, with an identifier and explanatory text.
 */
namespace ZALVIRIO.SCADA.HMI.Model
{
    public class ResponseWrite
    { 
        public string Desc { get; set; }

        public string Id { get; set; }

        public bool IsSucceed { get; set; }

        public string Reason { get; set; }
    }
}
