/*
 * Reuses S2F18's body layout, decoding and encoding unchanged, and adds no members.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;

    public class S2F31 : S2F18
    {
        public S2F31() : base()
        {
        }

        public S2F31(List<byte> bytes) : base(bytes)
        {
        }
    }
}
