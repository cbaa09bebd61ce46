/*
 * Chooses the serial port implementation by operating system: WinSerialPort on Windows and
 * LinuxSerialPort everywhere else, both built from the same SerialPortInfo.
 */
using System.Runtime.InteropServices;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    class SerialPortManager
    {
        public static ISerialPort GetSerialPort(SerialPortInfo serialPortInfo)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return new WinSerialPort(serialPortInfo);
            }
            else
            {
                return new LinuxSerialPort(serialPortInfo);
            }
        }
    }
}
