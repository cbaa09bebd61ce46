/*
 * Declares the start and stop contract for an HMI service.
 */
namespace ZALVIRIO.SCADA.HMI.Interfaces
{
    interface IHMIService
    {
        void Start();

        void Stop();
    }
}
