/*
 * Bit flags: Communication is 1 and Operation is 2, combinable to 3.
 */
using System;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    [Flags]
    public enum AsyncCommandAction
    {
        Communication = 1,
        Operation = 1 << 1,
    }
}
