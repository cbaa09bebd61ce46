/*
 * One named reading: the record command byte whose reply carries it, and its 1-based position
 * among that record's values.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.IEC102
{
    class IEC102DetectionItem
    {
        public int Index { get; set; }
        public int DecimalPlaces { get; set; }
        public int ByteCount { get; set; }

        public int CmdNum { get; set; }
        public List<byte> FunctionCode { get; set; }
    }
}
