/*
 * Event data carrying one parsed process sample.
 */
using System;

namespace SCADA.Drive.UPTON
{
    public class LT_LinkProcessDataReceivedEventArgs:EventArgs
    {
        public LT_LinkProcessData ProcessData { get; set; }
    }
}
