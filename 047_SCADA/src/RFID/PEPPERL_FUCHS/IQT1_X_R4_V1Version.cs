/*
 * Holds the five CRLF-separated fields of the reader's version reply, filled in order by
 * IQT1_X_R4_V1.ReadVersion.
 */
namespace SCADA.RFID.PEPPERL_FUCHS
{
    public class IQT1_X_R4_V1Version
    {
        public string Status { get; set; }
        public string TypeCode { get; set; }
        public string PartNo { get; set; }
        public string SWNo { get; set; }
        public string Date { get; set; }
    }
}
