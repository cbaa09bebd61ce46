/*
 * Storage strategy settings. The defaults are an elapsed time of "3d" and a disk-percent check
 * that is off, with a threshold of 0.8.
 */
using System;
namespace ZALVIRIO.SCADA.HDA
{
    public partial class Strategies:IEquatable<Strategies>
    {
        public DiskPercentCheck DiskPercentCheck { get; set; }

        public string ElapsedTime { get; set; } = "3d";
    }

    public class DiskPercentCheck
    {
        public bool Enable { get; set; }
        public double Percent { get; set; } = 0.8;
    }
}
