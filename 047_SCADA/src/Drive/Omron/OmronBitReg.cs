/*
 * Holds a parsed word.bit PLC address and turns it into a flat bit index, and pairs a start
 * address with an end address.
 */
namespace SCADA.Drive.Omron
{
    internal class OmronBitReg
    {
        public OmronBitReg(int ByteAddr, int BitAddr)
        {
            this.ByteAddr = ByteAddr;
            this.BitAddr = BitAddr;
        }

        public int ByteAddr { get; set; }
        public int BitAddr { get; set; }

        /// <summary>
        /// Each word holds 16 bits, so 9.10 gives 9*16+10 = 154.
        /// </summary>
        public int StartAddress { get { return this.ByteAddr * 16 + this.BitAddr; } }
    }

    internal class OmronBitRegRange
    {
        public OmronBitReg StartReg { get; set; }
        public OmronBitReg EndReg { get; set; }

        public OmronBitRegRange(OmronBitReg StartReg, OmronBitReg EndReg)
        {
            this.StartReg = StartReg;
            this.EndReg = EndReg;
        }
    }
}
