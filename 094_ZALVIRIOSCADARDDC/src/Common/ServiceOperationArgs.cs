/*
 * Event arguments carrying one operation name, fixed at construction.
 */
using System;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public class ServiceOperationArgs:EventArgs
    {
        public string Operation { get; }        

        public ServiceOperationArgs(string operaiton)
        {
            Operation = operaiton;
        }
    }
}
