/*
 * Request message with no fields; construction and decoding are left to BaseSxFx.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F15 : BaseSxFx
    {
        public S1F15() : base() { }

        public S1F15(List<byte> bytes) : base(bytes) { }
    }
}
