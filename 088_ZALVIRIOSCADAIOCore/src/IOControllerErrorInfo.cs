using System;

namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// What IOController.Failed reports: which object failed (a channel or a device), the controller
    /// and the reason used for a redundancy switch.
    /// </summary>
    public class IOControllerErrorInfo : EventArgs
    {
        public SourceType SourceType { get; set; }

        public object RelatedObject { get; set; }

        public IOController IOController { get; set; }

        public SwitchReason SwitchReason { get; set; }
    }
}
