/*
 * Address areas stored as shorts. Value 8 is skipped because CC is pinned to 9, and K through CCL
 * take 100–104.
 */
namespace ZALVIRIO.SCADA.IO.FX
{
    /// <summary>
    /// Fx地址类型
    /// </summary>
    public enum FxAddressTypes : short
    {
        Undefine,
        X,
        Y,
        M,
        S,
        T,
        C,
        D,
        CC = 9,
        TC,
        K = 100,
        TO,
        CO,
        R,
        CCL
    }
}
