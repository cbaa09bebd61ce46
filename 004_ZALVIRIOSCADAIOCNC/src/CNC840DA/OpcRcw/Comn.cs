using System;
using System.Runtime.InteropServices;

namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.OpcRcw.Comn
{
    /// <summary>
    /// The OPC Common server browser interface (OpcEnum), declared up to the members ServerEnum
    /// calls, in their vtable order.
    /// </summary>
    [ComImport, Guid("9DD0B56C-AD9E-43ee-8305-487F3188BF7A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOPCServerList2
    {
        void EnumClassesOfCategories(
            int cImplemented,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Guid[] rgcatidImpl,
            int cRequired,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] Guid[] rgcatidReq,
            [MarshalAs(UnmanagedType.Interface)] out IOPCEnumGUID ppenumClsid);

        void GetClassDetails(
            ref Guid clsid,
            [MarshalAs(UnmanagedType.LPWStr)] out string ppszProgID,
            [MarshalAs(UnmanagedType.LPWStr)] out string ppszUserType,
            [MarshalAs(UnmanagedType.LPWStr)] out string ppszVerIndProgID);
    }

    /// <summary>
    /// The class id enumerator IOPCServerList2 hands out (Next only).
    /// </summary>
    [ComImport, Guid("55C382C8-21C7-4e88-96C1-BECFB1E3F483"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOPCEnumGUID
    {
        void Next(int celt, IntPtr rgelt, out int pceltFetched);
    }
}
