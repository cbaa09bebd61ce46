/*
 * Extends ResponseInfo with an array of key features, each an int paired with a byte.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Command
{
    public class PushResponseInfo : ResponseInfo
    {
        public KeyValuePair<int, byte>[] KeyFeatures { get; set; }
    }
}
