/*
 * Reuses S2F2's decoding and encoding unchanged, adding no members.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;

    public class S2F40 : S2F2
    {
        public S2F40() : base()
        {
        }

        public S2F40(List<byte> bytes) : base(bytes)
        {
        }
    }
}
