/*
 * Abort Transaction for stream 1, which adds no items of its own; parsing and encoding are left
 * entirely to BaseSxFx.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS.HSMS
{
    /// <summary>
    /// Abort Transaction (S1F0) 
    /// </summary>
    [Description("Abort Transaction (S1F0) ")]
    public class S1F0 : BaseSxFx
    {
        public S1F0()
        {
        }

        public S1F0(List<byte> bytes) : base(bytes)
        {
        }
    }
}
