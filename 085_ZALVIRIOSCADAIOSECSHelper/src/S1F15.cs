/*
 * Adds no fields; both building and parsing from bytes are left entirely to BaseSxFx.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S1F15 : BaseSxFx
    {
        public S1F15()
        {
        }

        public S1F15(List<byte> bytes)
            : base(bytes)
        {
        }
    }
}
