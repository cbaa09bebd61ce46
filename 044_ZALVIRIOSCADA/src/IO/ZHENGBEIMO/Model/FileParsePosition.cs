/*
 * One saved resume point: the row reached in a CSV file, keyed by its path, and when.
 */
using System;

namespace ZALVIRIO.SCADA.IO.ZHENGBEIMO.Model
{
    public class FileParsePosition
    {
        public string ID { get; set; }

        public string DeviceName { get; set; }

        public int CursorRow { get; set; }

        public DateTime ParseTime { get; set; } = DateTime.Now;
    }
}
