/*
 * Command bytes 48, 49, 55 and 56, which are the ASCII codes for '0', '1', '7' and '8'.
 */
namespace ZALVIRIO.SCADA.IO.FX
{
    /// <summary>
    /// Fx Command
    /// </summary>
    public enum FXCommands : byte
    {
        FxCmdRead = 48,
        FxCmdWrite = 49,
        FxCmdForceOn = 55,
        FxCmdForceOff = 56
    }
}
