/*
 * Abort Transaction for stream 2, which adds no items of its own; parsing and encoding are left
 * entirely to BaseSxFx.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS.HSMS
{
    /// <summary>
    /// Abort Transaction (S2F0) 
    /// </summary>
    [Description("Abort Transaction (S2F0) ")]
    public class S2F0 : BaseSxFx
    {
        public S2F0()
        {
        }

        public S2F0(List<byte> bytes) : base(bytes)
        {
        }
    }
}
