using System;

namespace ZALVIRIO.SCADA.DataHelper.Enums
{
    /// <summary>
    /// The value kind a stored object's table is chosen by; each maps to one measurement suffix
    /// (_INT, _FLOAT, _BOOL, _STR).
    /// </summary>
    [Flags]
    public enum TableType
    {
        None = 0,
        Int = 1,
        Float = 2,
        Boolean = 4,
        String = 8
    }
}
