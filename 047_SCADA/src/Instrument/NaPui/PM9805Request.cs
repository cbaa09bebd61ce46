/*
 * Encodes a PM9805 request as function code, device address and a fixed byte, followed by a
 * checksum byte over those three.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SCADA.Instrument.NaPui
{
    public class PM9805Request: InstrumentRequestPara
    {
        private PM9805FuntionTypes _funtion;
        private int _deviceAddress;

        public PM9805Request(int deviceAddress, PM9805FuntionTypes fun )
        {
            _deviceAddress = deviceAddress;
            _funtion = fun;
        }
        /// <summary>
        /// 编码，得到字节数据
        /// </summary>
        public override List<byte> Encoding()
        {
            // The (byte) casts keep only the low eight bits, so an address of 258 is sent as 2.
            // The checksum text round trip turns values 0 to 255 back into the same byte.
            var result = new List<byte>() {(byte) _funtion,(byte)_deviceAddress, 0x10};
            var str = result.CheckSum(0,int.MaxValue).ToString("X2");
            result.Add(Convert.ToByte("0x" + str, 16));
            return result;
        }
    }   
}
