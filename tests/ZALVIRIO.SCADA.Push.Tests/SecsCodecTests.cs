using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZALVIRIO.SCADA.IO.SECSHelper;

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>085 HSMS framing: header fields and SECS-II items as SEMI E5/E37 lay them out.</summary>
    public class SecsCodecTests
    {
        [Fact]
        public void S1F14FromEquipment_Decodes_AndS1F13RoundTrips()
        {
            // S1F14, device 1, system bytes 7: L2 <B 0> L2 <A "EQ1"> <A "1.0">
            var bytes = new List<byte> { 0, 0, 0, 0, 0x00, 0x01, 0x01, 0x0E, 0, 0, 0, 0, 0, 7,
                0x01, 2, 0x21, 1, 0, 0x01, 2, 0x41, 3, (byte)'E', (byte)'Q', (byte)'1', 0x41, 3, (byte)'1', (byte)'.', (byte)'0' };
            int len = bytes.Count - 4;
            bytes[3] = (byte)len;
            var reply = new S1F14(bytes);
            Assert.Equal(1, reply.Header.DeviceID);
            Assert.Equal(7, reply.Header.SessionID);
            Assert.False(reply.Header.RequireReply);
            Assert.Equal("S1F14", reply.Header.SxFx);
            Assert.Equal(new byte[] { 0 }, reply.COMMACK.ToArray());
            Assert.Equal("EQ1", reply.MDLN);
            Assert.Equal("1.0", reply.SOFTREV);

            var request = new S1F13 { MDLN = "H", SOFTREV = "2" };
            request.Header.DeviceID = 1;
            request.Header.SessionID = 9;
            var encoded = request.Encoding();
            Assert.Equal(new byte[] { 0x00, 0x01, 0x81, 0x0D, 0, 0, 0, 0, 0, 9 }, encoded.Skip(4).Take(10).ToArray());
            var back = new S1F13(encoded);
            Assert.True(back.Header.RequireReply);
            Assert.Equal("H", back.MDLN);
            Assert.Equal("2", back.SOFTREV);
        }

        [Fact]
        public void ZeroLengthNumericItem_Decodes()
        {
            // S1F4, device 1: L2 <U4> (no values) <A "x">
            var bytes = new List<byte> { 0, 0, 0, 17, 0x00, 0x01, 0x01, 0x04, 0, 0, 0, 0, 0, 3, 0x01, 2, 0xB1, 0, 0x41, 1, (byte)'x' };
            var message = new SxFx(bytes);
            Assert.Null((object)message.MessageBody.SubMessageBody[0].Message);
            Assert.Equal("x", (string)message.MessageBody.SubMessageBody[1].Message);
        }

        [Fact]
        public void MultiValueNumericItem_DecodesEveryValue()
        {
            // S1F4, device 1: L2 <U4 1 2> <I1 -1>
            var bytes = new List<byte> { 0, 0, 0, 25, 0x00, 0x01, 0x01, 0x04, 0, 0, 0, 0, 0, 3, 0x01, 2, 0xB1, 8, 0, 0, 0, 1, 0, 0, 0, 2, 0x65, 1, 0xFF };
            var body = new SxFx(bytes).MessageBody;
            Assert.Equal(new uint[] { 1, 2 }, (uint[])body.SubMessageBody[0].Message);
            Assert.Equal((sbyte)-1, (sbyte)body.SubMessageBody[1].Message);
            Assert.Contains("'1 2'", body.Format().ToString());
        }

        [Fact]
        public void S14F2_ObjackAsU1OrBinary_Decodes()
        {
            var encoded = new S14F2 { Objs = new List<AttrObject>(), OBJACK = 1 }.Encoding();
            Assert.Equal(1, new S14F2(encoded).OBJACK);
            // S14F2 from equipment: L2 <L0> L2 <B 1> <L0>
            var bytes = new List<byte> { 0, 0, 0, 21, 0x00, 0x01, 0x0E, 0x02, 0, 0, 0, 0, 0, 5, 0x01, 2, 0x01, 0, 0x01, 2, 0x21, 1, 1, 0x01, 0 };
            Assert.Equal(1, new S14F2(bytes).OBJACK);
        }
    }
}
