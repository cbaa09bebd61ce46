/*
 * Holds a numeric reading paired with its timestamp; no behavior.
 */
using System;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IO.IEC102
{
    class IEC102ValueItem
    {
        public double Value { get; set; }

        /// <summary>
        /// Stays DateTime.MinValue unless assigned.
        /// </summary>
        public DateTime TimeFlag { get; set; }
    }
}
