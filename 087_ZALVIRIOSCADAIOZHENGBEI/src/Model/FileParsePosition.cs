/*
 * One parse-progress record: the CSV path as ID, the last pushed row's ID value and that row's
 * time.
 */
using System;

namespace ZALVIRIO.SCADA.IO.ZHENGBEI.Model
{
    public class FileParsePosition
    {
        public string ID { get; set; }
        public string DeviceName { get; set; }
        public int CursorRow { get; set; }
        public DateTime ParseTime { get; set; } = DateTime.Now;
    }
}
