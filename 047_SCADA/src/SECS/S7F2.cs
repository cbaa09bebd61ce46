/*
 * Carries the single grant byte PPGNT. It is read from the first byte of the body and written back
 * as a one-byte item; its even function code means the base constructor marks it as needing no
 * reply.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    /// <summary>
    /// 是否允许下载PPID，0表示允许PPID可以下载
    /// </summary>
    public class S7F2 : BaseSxFx
    {
        public GrantStatus PPGNT { get; set; }

        public S7F2() { }

        public S7F2(List<byte> bytes) : base(bytes)
        {
            PPGNT = (GrantStatus)((List<byte>)MessageBody.Message)[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new List<byte> { (byte)PPGNT }.ObjToMessage();
            }
            var list = base.Encoding();
            return list;
        }
    }
}
