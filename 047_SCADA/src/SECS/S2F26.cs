using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// Loopback Diagnostic Acknowledge
    /// </summary>
    public class S2F26 : S2F25
    {
        /// <summary>
        /// Shares S2F25's layout, so the acknowledge carries back the same arbitrary bytes.
        /// </summary>
        public S2F26() { }
        /// <summary>
        /// Loopback Diagnostic Acknowledge
        /// </summary>
        public S2F26(List<byte> bytes) : base(bytes)
        {
        }
    }
}
