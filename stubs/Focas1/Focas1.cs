// Stand-in for FANUC's FOCAS library: the Focas1 class (the .NET wrapper over the native
// Fwlib32/fwlib library), with only the calls and data classes the Fanuc driver (004) uses. It
// reaches no controller: opening a handle answers EW_SOCKET with handle 0, and every call on a
// handle answers EW_HANDLE, leaving the data classes at their defaults. Nothing it returns is
// machine data.
public class Focas1
{
    public enum focas_ret
    {
        EW_PROTOCOL = -17,
        EW_SOCKET = -16,
        EW_HANDLE = -8,
        EW_OK = 0,
        EW_BUFFER = 10
    }

    private static short NoController(out ushort handle)
    {
        handle = 0;
        return (short)focas_ret.EW_SOCKET;
    }

    private const short NoHandle = (short)focas_ret.EW_HANDLE;

    public static short cnc_allclibhndl3(string ipaddr, ushort port, int timeout, out ushort FlibHndl) => NoController(out FlibHndl);
    public static short cnc_freelibhndl(ushort FlibHndl) => NoHandle;
    public static short cnc_statinfo(ushort FlibHndl, ODBST a) => NoHandle;
    public static short cnc_exeprgname(ushort FlibHndl, ODBEXEPRG a) => NoHandle;
    public static short cnc_sysinfo(ushort FlibHndl, ODBSYS a) => NoHandle;
    public static short cnc_actf(ushort FlibHndl, ODBACT a) => NoHandle;
    public static short cnc_acts(ushort FlibHndl, ODBACT a) => NoHandle;
    public static short cnc_rdspload(ushort FlibHndl, short a, ODBSPN b) => NoHandle;
    public static short cnc_rdmacro(ushort FlibHndl, short a, short b, ODBM c) => NoHandle;
    public static short cnc_upstart(ushort FlibHndl, short a) => NoHandle;
    public static short cnc_upload(ushort FlibHndl, ODBUP a, ref ushort b) => NoHandle;
    public static short cnc_upend(ushort FlibHndl) => NoHandle;
    public static short cnc_upstart3(ushort FlibHndl, short a, int b, int c) => NoHandle;
    public static short cnc_upload3(ushort FlibHndl, ref int a, byte[] b) => NoHandle;
    public static short cnc_upend3(ushort FlibHndl) => NoHandle;
    public static short cnc_delete(ushort FlibHndl, short a) => NoHandle;
    public static short cnc_dwnstart(ushort FlibHndl) => NoHandle;
    public static short cnc_download(ushort FlibHndl, string a, short b) => NoHandle;
    public static short cnc_dwnend(ushort FlibHndl) => NoHandle;
    public static short cnc_dwnstart3(ushort FlibHndl, short a) => NoHandle;
    public static short cnc_download3(ushort FlibHndl, ref int a, string b) => NoHandle;
    public static short cnc_dwnend3(ushort FlibHndl) => NoHandle;
    public static short cnc_rdalmmsg2(ushort FlibHndl, short a, ref short b, ODBALMMSG2 c) { b = 0; return NoHandle; }
    public static short cnc_rdlife(ushort FlibHndl, short a, ODBTLIFE3 b) => NoHandle;
    public static short cnc_rdcount(ushort FlibHndl, short a, ODBTLIFE3 b) => NoHandle;

    /// <summary>cnc_statinfo: mode, run state, alarm and emergency flags.</summary>
    public class ODBST
    {
        public short aut;
        public short run;
        public short alarm;
        public short emergency;
    }

    /// <summary>cnc_exeprgname: the running program's name.</summary>
    public class ODBEXEPRG
    {
        public char[] name = new char[36];
    }

    /// <summary>cnc_sysinfo: the controller's system information.</summary>
    public class ODBSYS
    {
        public short addinfo;
        public short max_axis;
        public char[] cnc_type = new char[2];
        public char[] mt_type = new char[2];
        public char[] series = new char[4];
        public char[] version = new char[4];
        public char[] axes = new char[2];
    }

    /// <summary>cnc_actf/cnc_acts: actual feed or spindle speed.</summary>
    public class ODBACT
    {
        public int data;
    }

    /// <summary>cnc_rdspload: spindle loads.</summary>
    public class ODBSPN
    {
        public short[] data = new short[4];
    }

    /// <summary>cnc_rdmacro: a macro variable as a scaled integer.</summary>
    public class ODBM
    {
        public int mcr_val;
        public short dec_val;
    }

    /// <summary>cnc_upload: a block of program text.</summary>
    public class ODBUP
    {
        public short[] dummy;
        public char[] data;
    }

    /// <summary>cnc_rdalmmsg2: up to ten current alarms.</summary>
    public class ODBALMMSG2
    {
        public ODBALMMSG2_data msg1 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg2 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg3 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg4 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg5 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg6 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg7 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg8 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg9 = new ODBALMMSG2_data();
        public ODBALMMSG2_data msg10 = new ODBALMMSG2_data();
    }

    public class ODBALMMSG2_data
    {
        public int alm_no;
        public short type;
        public short axis;
        public short dummy;
        public short msg_len;
        public string alm_msg;
    }

    /// <summary>cnc_rdlife/cnc_rdcount: tool life and use count.</summary>
    public class ODBTLIFE3
    {
        public short datano;
        public short dummy;
        public int data;
    }
}
