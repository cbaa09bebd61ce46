/*
 * Reuses the two-item PTN and MID body of S4F1 without any change.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S4F17 : S4F1
    {
        public S4F17() { }

        public S4F17(List<byte> bytes)
            : base(bytes) { }
    }
}
