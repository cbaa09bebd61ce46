namespace ZALVIRIO.SCADA.IO.FX
{
    /// <summary>
    /// Fx系列PLC类型
    /// </summary>
    public enum FXTypes
    {
        /// <summary>
        /// Values start at 1, so a default of 0 matches no model.
        /// </summary>
        FX0N = 1,
        FX1S = 2,
        FX1N = 3,
        FX2N = 4,
        FX3U = 5,
        FX3G = 6,
        // Models FXCmd names: FX3UC is framed as FX3U; AX and Q are refused ("暂时不支持此CPU").
        FX3UC = 7,
        AX = 8,
        Q = 9
    }
}
