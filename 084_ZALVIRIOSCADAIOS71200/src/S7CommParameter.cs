/*
 * Encodes the parameter block as the function code byte, then the item count, then each parameter
 * item's bytes in list order.
 */
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.S71200
{
    class S7CommParameter
    {

        public FunctionCode FunctionCode { get; set; } = FunctionCode.Read;
        public byte ItemCount
        {
            get
            {
                // Cast to byte, so a list of more than 255 items would report its count modulo
                // 256.
                return (byte)S7CommParameterItems.Count;
            }

        }
        public List<S7CommParameterItem> S7CommParameterItems { get; set; } = new List<S7CommParameterItem>();

        public List<byte> Encoding()
        {
            var paraByte = new List<byte>()
            {
                (byte)FunctionCode,
                ItemCount
            };
            S7CommParameterItems.ForEach(t =>
            {
                paraByte.AddRange(t.Encoding());
            });
            return paraByte;
        }


    }
}
