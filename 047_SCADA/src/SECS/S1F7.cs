using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// Same layout as S1F6: one binary byte; as a request it asks for a reply.
    /// </summary>
    public class S1F7 : S1F6
    {
        public S1F7() { Header.RequireReply = true; }
        public S1F7(List<byte> bytes) : base(bytes) { }
    }
}
