/*
 * Expands one reference property into its list of reference values.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Reference
{
    public interface IRefPropertyConvert
    {
        List<RefValue> GetRefValues(RefProperty refProperty);
    }
}
