/*
 * Turns a cron expression string into its next trigger DateTime.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    public interface ITimeCron
    {
       DateTime GetNextTriggerTime(string cron);
    }
}
