/*
 * Five log level names as string constants, each equal to its field name.
 */
namespace ZALVIRIO.SCADA.Program.ScriptPools
{
    public class loglevel
    {
        public const string Debug = "Debug";
        public const string Info = "Info";
        public const string Trace = "Trace";
        public const string Warn = "Warn";
        public const string Error = "Error";
    }
}
