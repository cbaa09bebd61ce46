/*
 * Builds the path of the Web folder under the process's current working directory.
 */
using System.IO;

namespace ZALVIRIO.SCADA.HMI.Common
{
    public static class Helper
    {
        public static string GetWebDir()
        {
            return System.IO.Path.Combine(System.Environment.CurrentDirectory, NameHelper.WebDir);
        }
    }
}
