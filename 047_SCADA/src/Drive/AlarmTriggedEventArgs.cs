/*
 * Event arguments that carry the Alarm that was raised to its handlers.
 */
using Newtonsoft.Json;
using System;

namespace SCADA.Drive
{
    public class AlarmTriggedEventArgs : EventArgs
    {
        public Alarm Alarm { get; set; }
    }
}
