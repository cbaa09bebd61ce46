/*
 * Declares no fields or encoding of its own, so BaseSxFx handles the body entirely.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S4F12 : BaseSxFx
    {
        public S4F12() { }

        public S4F12(List<byte> bytes)
            : base(bytes) { }
    }
}
