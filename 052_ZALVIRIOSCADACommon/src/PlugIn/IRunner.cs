/*
 * A plug-in that also carries a settable network service description.
 */
namespace ZALVIRIO.SCADA.Common.PlugIn
{
    public interface IRunner : IPlugIn
    {
        INetService NetService { get; set; }
    }
}
