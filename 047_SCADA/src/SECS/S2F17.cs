/*
 * Declares no body fields of its own and relies wholly on the base class.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S2F17 : BaseSxFx
    {
        public S2F17() { }
        public S2F17(List<byte> bytes) : base(bytes) { }
    }
}
