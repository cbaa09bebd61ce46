/*
 * Cancelable reachability probe for one host with a timeout.
 */
namespace ZALVIRIO.SCADA.RDDC.Interface
{
    public interface ITestHostReachabledCommand
    {
        string HostName { get; }
        int Timeout { get; }
        bool Execute();
        void Cancel();
    }
}
