/*
 * One component record in comp_data. The device copies the designator, both codes and the image to
 * tags, and the two results only for files without board_data. Part, package and type are not
 * read.
 */
namespace ZALVIRIO.SCADA.IO.VELRIRO.Model
{
    public class Comp_dataItem
    {
        public string comp_designator { get; set; }
        public string comp_part { get; set; }
        public string comp_package { get; set; }
        public string comp_type { get; set; }
        public string comp_robot_code { get; set; }
        public string comp_robot_result { get; set; }
        public string comp_user_code { get; set; }
        public string comp_user_result { get; set; }
        public string comp_image { get; set; }
    }

}
