/*
 * Internal enum mapping two type identifiers to their fixed numeric codes.
 */
namespace ZALVIRIO.SCADA.IO.IEC102
{
    internal enum TypeIds
    {
        M_ME_NC_1 = 13,
        C_CI_NA_1 = 15
    }
}
