using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// Moves the files of the gateway's calls on FileTransferPort: the tool sends a project zip or an
    /// update package to the folder GetDownloadProDir / GetUpdateSoftwareTmpDir gave (UploadFile) and
    /// fetches the zip UpLoadProject / UpLoadLog made (DownloadFile). RPC requests as on the gateway
    /// port; the content is sent as bytes (base64 in the JSON). Only paths under the gateway's data
    /// folder, where all those files lie, are served.
    /// </summary>
    public class GatewayFileTransfer : IDisposable
    {
        private readonly SocketServer _server;
        private readonly ILookup<string, LocalMethod> _methods;

        public GatewayFileTransfer()
        {
            _methods = new[] { nameof(UploadFile), nameof(DownloadFile) }
                .Select(name => GetType().GetMethod(name))
                .Select(m => new LocalMethod { MethodName = m.Name, ExecObj = this, Method = m, Handler = DynamicEmitCalls.GetMethodInvoker(m) })
                .ToLookup(m => m.MethodName);
            _server = new SocketServer(new SocketServerConfig { Ip = GatewayServiceManager.GetInstance().ListenIp, ListenPort = DefaultPortInfos.FileTransferPort });
            _server.MessageRecevied += Server_MessageRecevied;
            _server.Error += (s, e) => Logger.Warn("GatewayFileTransfer: " + e.Error);
            _server.Start();
        }

        public InvokeMessage UploadFile(string path, byte[] content)
        {
            var fullPath = CheckPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllBytes(fullPath, content ?? new byte[0]);
            return new InvokeMessage { IsSuccess = true, ReturnBody = fullPath };
        }

        public byte[] DownloadFile(string path)
        {
            return File.ReadAllBytes(CheckPath(path));
        }

        private static string CheckPath(string path)
        {
            var root = Path.GetFullPath(ScadaEnvironment.OSCommand.GetMELLARIADataDir()).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(ScadaEnvironment.OSCommand.FormatDirectorySeparatorChar(path ?? ""));
            if (!fullPath.StartsWith(root, StringComparison.Ordinal))
            {
                throw new UnauthorizedAccessException("Not a gateway file: " + path);
            }
            return fullPath;
        }

        private void Server_MessageRecevied(object sender, MessageArgs e)
        {
            try
            {
                var request = e.AppMessage.GetObject<RpcRequest>();
                if (request?.RequestId == null || request.RpcPara == null)
                {
                    return;
                }
                var method = _methods[request.RpcPara.MethodName ?? ""].FirstOrDefault();
                var value = method?.Invoke(request);
                var result = method == null
                    ? new Response<object> { Error = new Error("FileTransfer Method not found:" + request.RpcPara.MethodName) }
                    : value as Response<object> ?? new Response<object> { Data = value };
                result.RequestId = request.RequestId;
                e.AppSession.Send(result.JsonSerialize());
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        public void Dispose()
        {
            _server.Stop();
        }
    }
}
