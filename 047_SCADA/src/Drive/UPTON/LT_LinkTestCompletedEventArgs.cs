/*
 * Event data for a finished test: the parsed result and the run's process sample list.
 */
using System;
using System.Collections.Generic;

namespace SCADA.Drive.UPTON
{
    public class LT_LinkTestCompletedEventArgs:EventArgs
    {
        public LT_LinkTestResult Result { get; set; }
        /// <summary>
        /// The list is the device's live list, which the next successful start clears.
        /// </summary>
        public List<LT_LinkProcessData>  ProcessData { get; internal set; }

    }
}
