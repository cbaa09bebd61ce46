/*
 * Encodes the parameter block: a function code byte, an item count byte, then each item's encoding
 * in list order.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// S7协议递送参数
    /// </summary>
    internal class S7CommParameter
    {
        public FunctionCode FunctionCode { get; set; } = FunctionCode.Read;
        /// <summary>
        /// Taken from the list, so it always matches the items written; only the low 8 bits of the
        /// count are kept.
        /// </summary>
        public byte ItemCount => (byte)S7CommParameterItems.Count;
        public List<S7CommParameterItem> S7CommParameterItems { get; set; } = new List<S7CommParameterItem>();

        public List<byte> Encoding()
        {
            var paraByte = new List<byte>
            {
                (byte)FunctionCode,
                ItemCount
            };
            S7CommParameterItems.ForEach(t => paraByte.AddRange(t.Encoding()));
            return paraByte;
        }
    }
}
