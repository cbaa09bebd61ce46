/*
 * Builds the byte headers of an ISO-on-TCP frame, a TPKT header and a COTP header with its
 * variable parameters, and each class returns its own byte list. Multi-byte fields are cut to 16
 * bits and their bytes reversed, which gives big-endian order on a little-endian host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    class TPKT
    {
        public byte Version { get; set; } = 0x03;
        public byte Reserved { get; set; }
        public int Length { get; set; }
        /// <summary>
        /// Emits version, reserved, then Length as two bytes, so a Length of 22 gives 03 00 00 16.
        /// </summary>
        public List<byte> Encoding()
        {
            return new List<byte>() { Version, Reserved }
            .Concat(BitConverter.GetBytes((short)Length).Reverse()).ToList();
        }
    }
    class COTP
    {
        public PDUType PDUType { get; set; }
        public int Destination { get; set; }
        public int Source { get; set; } = 0x0001;
        public bool Extended { get; set; }
        public bool NoExplicitFlowControl { get; set; }
        public List<COTPParameter> Parameters { get; set; }
            = new List<COTPParameter>();
        public List<byte> Encoding()
        {
            var returmBytes = new List<byte>() { (byte)PDUType }
            .Concat(BitConverter.GetBytes((short)Destination).Reverse())
            .Concat(BitConverter.GetBytes((short)Source).Reverse())
            .Concat(new List<byte>()
            {
                (byte)((Convert.ToInt32(Extended) << 4) +
                Convert.ToInt32(NoExplicitFlowControl))
            })
            .ToList();
            Parameters.ForEach(t => returmBytes.AddRange(t.Encoding()));
            // The leading length byte counts every byte after it, so with no parameters it is
            // 1+2+2+1 = 6.
            returmBytes.Insert(0, (byte)returmBytes.Count);
            return returmBytes;
        }
    }
    class COTPParameter
    {
        public byte Code { get; set; }
        /// <summary>
        /// Cast to byte, so more than 255 parameter bytes wraps around.
        /// </summary>
        public byte Length => (byte)Parameters.Count;
        public List<byte> Parameters { get; set; } = new List<byte>();
        public List<byte> Encoding() =>
            (new List<byte>() { Code, Length }).Concat(Parameters).ToList();
    }
    enum FunctionCode { Read = 0x04, Write = 0x05 };
    /// <summary>
    /// Codes of the COTP connection-request parameters (084 names them; 022 and 034 write the
    /// bytes): 0xC0 TPDU size, 0xC1 calling TSAP, 0xC2 called TSAP.
    /// </summary>
    static class COTPParameterCode
    {
        public const byte TerminalNumber = 0xC0;
        public const byte SrcTsap = 0xC1;
        public const byte DstTsap = 0xC2;
    }
    enum PDUType { CC = 0xD0, CR = 0xE0, DT = 0xF0 };
}
