using System;

namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts
{
    /// <summary>
    /// Conveyor lane(s) a download applies to (DownloadEvent's Lanes).
    /// </summary>
    [Flags]
    public enum ConveyorLanes
    {
        None = 0,
        Left = 1,
        Right = 2,
        Both = Left | Right
    }
}
