/*
 * Maps Fanuc alarm type codes to English descriptions through a fixed table, with extension
 * methods for the enum and for a raw short cast to it first.
 */
using System.Collections.Generic;

namespace SCADA.CNC.Fanuc
{
    public static class FanucHelper
    {
        private static readonly Dictionary<FanucAlarmType, string> FanucAlarmDesc = new Dictionary<FanucAlarmType, string>()
        {
             { FanucAlarmType.SW, "Parameter switch on" },
             { FanucAlarmType.PW, "Power off parameter set" },
             { FanucAlarmType.IO, "I/O error" },
             { FanucAlarmType.PS, "Foreground P/S" },
             { FanucAlarmType.OT, "Overtravel,External data" },
             { FanucAlarmType.OH, "Overheat alarm" },
             { FanucAlarmType.SV, "Servo alarm" },
             { FanucAlarmType.SR, "Data I/O error" },
             { FanucAlarmType.MC, "Macro alarm" },
             { FanucAlarmType.SP, "Spindle alarm" },
             { FanucAlarmType.DS, "Other alarm(DS)" },
             { FanucAlarmType.IE, "Alarm concerning Malfunction prevent functions" },
             { FanucAlarmType.BG, "Parameter switch on" },
             { FanucAlarmType.SN, "Syncronized error" },
             { FanucAlarmType.EX,"Syncronized error" },
             { FanucAlarmType.PC,"PMC error" }
        };
        public static string FanucAlarmTypeToDesc(this short val) => FanucAlarmTypeToDesc((FanucAlarmType)val);
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type with no entry, so a raw
        /// short outside the table fails here instead of returning text.
        /// </summary>
        public static string FanucAlarmTypeToDesc(this FanucAlarmType val) => FanucAlarmDesc[val];

    }
}
