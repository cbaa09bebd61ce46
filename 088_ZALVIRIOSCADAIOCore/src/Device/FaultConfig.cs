/*
 * Fault-handling settings for a device. The constructor sets defaults of 10 errors, a duration of
 * 60, a retry interval of 120, Continue handling and 3 command retries; units are not fixed here.
 */
namespace ZALVIRIO.SCADA.IOCore.Device
{
    public class FaultConfig
    {
        public int ErrorCounts { get; set; }
        public HandleTypes HandleType { get; set; }
        public int RetryInterval { get; set; }
        public int Duration { get; set; }
        public int CommandRetryCount { get; set; }

        public FaultConfig()
        {
            ErrorCounts = 10;
            Duration = 60;
            RetryInterval = 120;
            HandleType = HandleTypes.Continue;
            CommandRetryCount = 3;
        }

       
        
    }
}
