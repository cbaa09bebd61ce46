/*
 * Maps S7 CPU families and memory-area names to their one-byte protocol codes.
 */
namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    public enum S7Type : byte { S7_200 = 0x01, S7_300 = 0x02, S7_400 = 0x03 }
    /// <summary>
    /// Aliases share values, so casting a code back yields one of several names, not necessarily
    /// the one used.
    /// </summary>
    enum S7AddressType : byte
    {
        I = 0x81, IB = 0x81, IW = 0x81, ID = 0x81,
        Q = 0x82, QB = 0x82, QW = 0x82, QD = 0x82,
        AI = 0x06, AIW = 0x06,
        AQ = 0x07, AQW = 0x07,
        V = 0x84, VB = 0x84, VW = 0x84, VD = 0x84, DBX = 0x84, DBB = 0x84,
        DBW = 0x84, DBD = 0x84,
        M = 0x83, MB = 0x83, MW = 0x83, MD = 0x83,
        SM = 0x05, SMB = 0x05, SMW = 0x05, SMD = 0x05,
        S = 0x04, SB = 0x04, SW = 0x04, SD = 0x04,
        C = 0x1E,
        T = 0x1F,
        K = 0x64,
        Undefine = 0x00
    }
}
