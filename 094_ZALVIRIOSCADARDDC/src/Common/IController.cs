/*
 * Lifecycle contract with Start, Stop and a CanExecute check.
 */
namespace ZALVIRIO.SCADA.RDDC.Common
{
    public interface IController
    {
        void Start();
        bool CanExecute();
        void Stop();
    }
}
