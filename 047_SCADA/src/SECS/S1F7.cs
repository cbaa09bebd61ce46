using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// Same layout as S1F6: one binary byte with no reply expected.
    /// </summary>
    public class S1F7 : S1F6
    {
        public S1F7() { }
        public S1F7(List<byte> bytes) : base(bytes) { }
    }
}
