/*
 * Writes string values keyed by reference value and returns a bool result.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Reference
{
    public interface IRefPropertyWriteConvert
    {
        bool Write(Dictionary<RefValue, string> keyValuePairs);
    }
}
