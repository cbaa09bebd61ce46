using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// SECS-II stream 2, function 28
    /// </summary>
    public class S2F28 : S2F22
    {
        /// <summary>
        /// Reuses S2F22's single untyped CMDA item for both decoding and encoding.
        /// </summary>
        public S2F28() { }
        /// <summary>
        /// SECS-II stream 2, function 28
        /// </summary>
        public S2F28(List<byte> bytes) : base(bytes)
        {
        }
    }
}
