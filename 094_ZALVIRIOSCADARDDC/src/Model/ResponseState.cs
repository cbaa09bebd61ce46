/*
 * Outcomes of a request: acknowledged, connect or operation timeout, canceled.
 */
namespace ZALVIRIO.SCADA.RDDC.Model
{
    public enum ResponseState
    {
        NormalAck,
        ConnectTimeout,
        OperationTimeout,
        Canceled,
    }
}
