/*
 * Holds a zero-based word address and a bit within it; StartAddress flattens them, so word 3, bit
 * 5 gives 53.
 */
namespace SCADA.Drive.Modbus
{
    class ModbusDataBitReg
    {
        //寄存器地址，从0开始
        public int ByteAddr { get; set; }

        //向寄存器字节的哪一位设置数据，从0开始
        public int BitAddr { get; set; }

        //绝对偏移
        public int StartAddress => ByteAddr * 16 + BitAddr;

        public ModbusDataBitReg(int ByteAddr, int BitAddr)
        {
            this.ByteAddr = ByteAddr;
            this.BitAddr = BitAddr;
        }
    }
}
