/*
 * Defines the string tags a TPTSMART device fills: one for the file being read, one for a status
 * message, and one for each bracketed section of a .dat file. The device looks each tag up by its
 * Description text, so a section header must match a Description once its spaces are removed.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.TPTSMART.Model
{
    [TagRegisterAttribute("TPTSMART")]
    public class ColumnEntity
    {
        /// <summary>
        /// Receives the full path of the file being parsed before any of its sections are written.
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }
        [Description("Message")]
        public string Message { get; set; }
        [Description("GammaInfo")]
        public string GammaInfo { get; set; }
        [Description("WorkSheetInfo")]
        public string WorkSheetInfo { get; set; }
        [Description("ArrayInfo")]
        public string ArrayInfo { get; set; }
        [Description("MachineInfo")]
        public string MachineInfo { get; set; }
        [Description("ProcessInfo")]
        public string ProcessInfo { get; set; }
        [Description("Head")]
        public string Head { get; set; }
        [Description("Nozzle")]
        public string Nozzle { get; set; }
        [Description("TapeFeeder")]
        public string TapeFeeder { get; set; }
        [Description("StickFeeder")]
        public string StickFeeder { get; set; }
        [Description("TrayFeeder")]
        public string TrayFeeder { get; set; }
    }
}
