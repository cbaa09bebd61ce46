/*
 * A header-only message with no body fields of its own.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F9 : BaseSxFx
    {
        public S1F9() { }
        public S1F9(List<byte> bytes) : base(bytes) { }
    }
}
