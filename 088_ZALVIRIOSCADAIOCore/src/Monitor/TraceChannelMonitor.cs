/*
 * Formats each block of channel traffic as one line and writes that line to both the diagnostics
 * trace and the application log. The line holds a millisecond timestamp, the controller's identity
 * and first device name, the direction, and the bytes in hexadecimal.
 */
using ZALVIRIO.SCADA.IOCore.RDDC;
using System.Diagnostics;

namespace ZALVIRIO.SCADA.IOCore.Monitor
{
    using ZALVIRIO.SCADA.Common.Log;
    using System;

    public class TraceChannelMonitor : IChannelMonitor
    {
        public void DataMonitor(IOController ioController, DataOrientation dataOrientation, byte[] data)
        {
            // BitConverter renders the bytes as hyphen-separated hex pairs, so { 0x01, 0xAB }
            // becomes "01-AB".
            string dataHexStr = BitConverter.ToString(data);

            string flag = ioController?.Identity + "   " + ioController?.FirstDeviceName + "   " + ioController.Session.SharedKey(); 
            string traceStr;
            // Every orientation other than Receive is labelled as Send.
            if (dataOrientation == DataOrientation.Receive)
            {
                traceStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + flag + " Recevie >>" + dataHexStr;
            }
            else
            {
                traceStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + flag + " Send >>" + dataHexStr;
            }
            Trace.WriteLine(traceStr);
            Logger.Trace(traceStr);
        }
    }
}
