/*
 * One notification record: module name, trigger time and reason text.
 */
using System;

namespace ZALVIRIO.SCADA.Common.RDDC
{
    public interface IRDDCNotifyInfo
    {
        string ModuleName { get; set; }
        DateTime Trigger { get; set; }
        string Reason { get; set; }
    }
}
