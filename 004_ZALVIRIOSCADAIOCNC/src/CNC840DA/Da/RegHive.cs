/*
 * Holds two registry hive handles as static UIntPtr fields shared by callers.
 */
using System;

namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.Da
{
    public static class  RegHive
    {
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);

    }
}
