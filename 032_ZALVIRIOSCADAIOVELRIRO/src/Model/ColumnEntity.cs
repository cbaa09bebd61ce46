/*
 * Defines the tags the VELRIRO device publishes, one property per tag. The device fills them from
 * Board_data_Root or Root, and adds the file's directory and a processing status.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.VELRIRO.Model
{
    /// <summary>
    /// Tag schema. Each Description text is the tag key used by VELRIRODevice, and "当前文件" receives
    /// the directory of the file, not its full name.
    /// </summary>
    [TagRegister("VELRIRO")]
    public class ColumnEntity
    {
        [Description("当前文件")]
        public string CurFileFullName { get; set; }
        /// <summary>
        /// Cleared at the start of each file. It is then set to the empty-file notice, an exception
        /// message, or "OK" once all tags for the file are written.
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }

        [Description("pcb_project_name")]
        public string pcb_project_name { get; set; }

        /// <summary>
        /// Both JSON models hold this value as a string, and the device passes that string
        /// unchanged to the tag.
        /// </summary>
        [Description("pcb_test_time")]
        public DateTime pcb_test_time { get; set; }

        [Description("pcb_sn")]
        public string pcb_sn { get; set; }

        /// <summary>
        /// pcb_robot_result and pcb_user_result are written only for files that contain board_data.
        /// </summary>
        [Description("pcb_robot_result")]
        public string pcb_robot_result { get; set; }

        [Description("pcb_user_result")]
        public string pcb_user_result { get; set; }

        [Description("board_robot_result")]
        public string board_robot_result { get; set; }

        [Description("board_user_result")]
        public string board_user_result { get; set; }

        [Description("board_sn")]
        public string board_sn { get; set; }

        /// <summary>
        /// comp_robot_result and comp_user_result are written only for files without board_data.
        /// </summary>
        [Description("comp_robot_result")]
        public string comp_robot_result { get; set; }

        [Description("comp_user_result")]
        public string comp_user_result { get; set; }

        [Description("comp_designator")]
        public string comp_designator { get; set; }

        [Description("comp_robot_code")]
        public string comp_robot_code { get; set; }

        [Description("comp_user_code")]
        public string comp_user_code { get; set; }

        [Description("comp_image")]
        public string comp_image { get; set; }
    }

}
