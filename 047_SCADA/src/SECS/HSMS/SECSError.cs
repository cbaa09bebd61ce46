/*
 * Pairs an error code byte with its text, as S14F2 reports them.
 */
namespace SCADA.SECS.HSMS
{
    public class SECSError
    {
        public byte ErrorCode { get; set; }
        public string ErrorText { get; set; }
    }
}
