/*
 * One board entry inside board_data. VELRIRODevice copies its two results and board_sn to tags and
 * walks comp_data; board_no and board_final_result are not read.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.VELRIRO.Model
{
    public class Board_dataItem
    {
        public string board_sn { get; set; }
        public string board_no { get; set; }
        public string board_robot_result { get; set; }
        public string board_user_result { get; set; }
        public string board_final_result { get; set; }
        public List<Comp_dataItem> comp_data { get; set; }
    }

}
