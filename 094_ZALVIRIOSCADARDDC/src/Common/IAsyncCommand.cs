/*
 * Contract for an asynchronous request command: retry and timeout settings, default headers, the
 * socket client it uses, and Execute. Execute sends headers and content for an action, returns a
 * ResponseContent and takes an optional cancellation token.
 */
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public interface IAsyncCommand
    {
        bool RetrySend { get; set; }
        int RetryInterval { get; set; }
        int ConnectTimeout { get; set; }
        int OperationTimeout { get; set; }
        Dictionary<string, string> Headers { get; }
        IClientGrub SocketClient { get; set; }
        Task<ResponseContent> Execute(Dictionary<string, string> headers, string content, AsyncCommandAction communicationAction, CancellationToken? token = null);
    }
}
