/*
 * Adds no fields or encoding, so parsing and encoding are left wholly to BaseSxFx.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S4F10 : BaseSxFx
    {

        public S4F10() { }

        public S4F10(List<byte> bytes)
            : base(bytes) { }

    }
}
