/*
 * Adds no fields; empty and byte-parsed instances come wholly from BaseSxFx.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S1F17 : BaseSxFx
    {
        public S1F17()
        {
        }

        public S1F17(List<byte> bytes) : base(bytes)
        {
        }
    }
}
