/*
 * Stream 2, function 29 reuses S2F13's decoding and encoding unchanged.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// SECS-II stream 2, function 29
    /// </summary>
    public class S2F29 : S2F13
    {
        public S2F29()
        {
        }

        public S2F29(List<byte> bytes) : base(bytes)
        {
        }
    }
}
