/*
 * Deserialization target for JSON files whose text contains "board_data" anywhere. It holds
 * PCB-level results and counts, plus a list of boards that each carry their own components.
 * VELRIRODevice reads only the project name, test time, serial, and the robot and user results at
 * this level.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.VELRIRO.Model
{
    public class Board_data_Root
    {
        public string device_name { get; set; }
        public string pcb_sn { get; set; }
        public int pcb_track_line { get; set; }
        public string pcb_board_side { get; set; }
        public string pcb_test_time { get; set; }
        public double pcb_cycle_time { get; set; }
        public string pcb_project_name { get; set; }
        public string pcb_robot_result { get; set; }
        public string pcb_user_result { get; set; }
        public string pcb_final_result { get; set; }
        public string pcb_repair_user { get; set; }
        public int pcb_board_number { get; set; }
        public int pcb_board_robot_ng_number { get; set; }
        public int pcb_board_user_ng_number { get; set; }
        public int pcb_board_repass_number { get; set; }
        public int pcb_comp_number { get; set; }
        public int pcb_comp_robot_ng_number { get; set; }
        public int pcb_comp_user_ng_number { get; set; }
        public int pcb_comp_repass_number { get; set; }
        /// <summary>
        /// A JSON null here, or a missing key, leaves this null, and the device's loop over it then
        /// throws.
        /// </summary>
        public List<Board_dataItem> board_data { get; set; }
    }

}
