using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// Reuses the S1F2 body layout of MDLN and SOFTREV; as a request it asks for a reply.
    /// </summary>
    public class S1F13 : S1F2
    {
        public S1F13() : base() { Header.RequireReply = true; }

        public S1F13(List<byte> bytes) : base(bytes) { }
    }
}
