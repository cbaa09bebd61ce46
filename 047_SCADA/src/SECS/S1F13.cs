using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// Reuses the S1F2 body layout of MDLN and SOFTREV, and inherits its no-reply header setting.
    /// </summary>
    public class S1F13 : S1F2
    {
        public S1F13() : base() { }

        public S1F13(List<byte> bytes) : base(bytes) { }
    }
}
