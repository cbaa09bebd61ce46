namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// A script expression that is checked while started.
    /// </summary>
    public interface ICode
    {
        string Expression { get; set; }
        bool IsStarted { get; }
        void Start();
        void Stop();
    }
}
