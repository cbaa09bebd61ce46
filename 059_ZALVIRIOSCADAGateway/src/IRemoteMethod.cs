/*
 * Contract for a named operation that handles an RPC request and returns an object.
 */
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.Gateway
{
    interface IRemoteMethod
    {
        string MethodName { get; set; }

        object Invoke(RpcRequest request);
    }
}
