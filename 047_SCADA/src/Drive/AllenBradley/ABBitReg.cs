/*
 * Holds a two-part register position and folds it into a single bit index.
 */
namespace SCADA.Drive.AllenBradley
{
    class ABBitReg
    {
        public ABBitReg(int ByteAddr, int BitAddr)
        {
            this.ByteAddr = ByteAddr;
            this.BitAddr = BitAddr;
        }
        public int ByteAddr { get; set; }
        public int BitAddr { get; set; }
        /// <summary>
        /// Sixteen bits per ByteAddr step: ByteAddr 3 with BitAddr 5 gives 3 * 16 + 5 = 53.
        /// </summary>
        public int StartAddress => ByteAddr * 16 + BitAddr;
    }
}
