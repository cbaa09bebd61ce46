/*
 * Plain data holder for one driver: its maker, model, driver name and the register areas it
 * exposes.
 */
using System.Collections.Generic;

namespace SCADA.Drive {
    public class DriverInfo {
        public string Corporation { get; set; }
        public string Model { get; set; }
        public string DriverName { get; set; }
        public List<RegArea> RegAreas { get; set; }
    }
}
