/*
 * Carries one status reading that is serialized to JSON: a timestamp, per-axis RMS speed,
 * peak-to-peak shift and peak acceleration, and temperature.
 */
namespace ZALVIRIO.SCADA.IO.VBL10
{
    public class SinglePoint
    {
        public long ts { get; set; }
        public SiglePointValues values { get; set; } = new SiglePointValues();
    }

    public class SiglePointValues
    {
        public double speed_rms_x { get; set; }
        public double speed_rms_y { get; set; }
        public double speed_rms_z { get; set; }
        public double shift_pp_x { get; set; }
        public double shift_pp_y { get; set; }

        public double shift_pp_z { get; set; }

        public double acc_peak_x { get; set; }
        public double acc_peak_y { get; set; }
        public double acc_peak_z { get; set; }
        public double temperature { get; set; }
        /// <summary>
        /// VBL10Device.GetPoint fills only the axis values and temperature, so voltage, sleep_time,
        /// sample_freq, lqi and ver are always written with these defaults.
        /// </summary>
        public double voltage { get; set; } = 3.6;
        public double sleep_time { get; set; } = 1800;
        public double sample_freq { get; set; } = 1;
        public double lqi { get; set; } = 70;
        public double ver { get; set; } = 308;
    }
}
