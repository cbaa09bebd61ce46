namespace ZALVIRIO.SCADA.IO.CNC.Fanuc.Enum
{
    /// <summary>
    /// The alarm type numbers cnc_rdalmmsg2 reports, by the prefixes FANUC shows them with.
    /// </summary>
    public enum FanucAlarmType
    {
        SW = 0,   // parameter switch on
        PW = 1,   // power off parameter set
        IO = 2,   // I/O error
        PS = 3,   // foreground P/S
        OT = 4,   // overtravel, external data
        OH = 5,   // overheat
        SV = 6,   // servo
        SR = 7,   // data I/O error
        MC = 8,   // macro
        SP = 9,   // spindle
        DS = 10,  // other
        IE = 11,  // malfunction prevention
        BG = 12,  // background P/S
        SN = 13,  // synchronized error
        EX = 15,  // external alarm message
        PC = 19   // PMC error
    }
}
