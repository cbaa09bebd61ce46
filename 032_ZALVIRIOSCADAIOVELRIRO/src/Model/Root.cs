/*
 * Deserialization target for JSON files that lack the text "board_data". One board's fields sit
 * beside the PCB-level fields, and comp_data lists its components directly. The device reads the
 * project name, test time, board serial, board results and every component, but not the PCB
 * results.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.VELRIRO.Model
{
    public class Root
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
        public int pcb_comp_number { get; set; }
        public string board_sn { get; set; }
        public string board_no { get; set; }
        public string board_robot_result { get; set; }
        public string board_user_result { get; set; }
        public string board_final_result { get; set; }
        public int board_comp_number { get; set; }
        public int board_comp_robot_ng_number { get; set; }
        public int board_comp_user_ng_number { get; set; }
        public int board_comp_repass_number { get; set; }
        /// <summary>
        /// A missing or null comp_data makes the device's component loop throw after the board tags
        /// are already written.
        /// </summary>
        public List<Comp_dataItem> comp_data { get; set; }
    }

}
