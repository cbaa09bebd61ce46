/*
 * Uses the same single binary byte ACKC3 body as S3F6, inherited without change.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S3F8 : S3F6
    {
        public S3F8() { }

        public S3F8(List<byte> bytes)
            : base(bytes) { }
    }
}
