/*
 * Carries the module name, trigger time and reason of an RDDC switch notification, which
 * RDDCNotifyManager logs and raises.
 */
using System;

namespace ZALVIRIO.SCADA.Common.RDDC
{
    public class RDDCNotifyInfo : IRDDCNotifyInfo
    {
        public string ModuleName { get; set; }

        public DateTime Trigger { get; set; }

        public string Reason { get; set; }
    }
}
