using System.Runtime.InteropServices;
using System.Threading;

namespace ZALVIRIO.SCADA.ApiGateway
{
    /// <summary>
    /// Start of the service node: starts ApiGatewayService (ApiGateway.config beside the dll) and
    /// runs until Ctrl+C or SIGTERM, then stops it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var stop = new ManualResetEventSlim();
            using var sigInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
            using var sigTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
            var service = ApiGatewayService.Instance;
            service.Start();
            stop.Wait();
            service.Stop();
        }
    }
}
