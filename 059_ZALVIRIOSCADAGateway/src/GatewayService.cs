/*
 * Runs a gateway that takes JSON RPC requests over a socket server, maps each method name to a
 * public method of this class or to a method fetched from a local Web API, and sends the result
 * back on the same session. Before a method runs, its name is checked against a permission table,
 * and the token is checked through a remote "RpcInvoke" entry. Start must run first: it builds the
 * method lookup, opens the socket, starts the embedded Web API server and starts a twelve-hour
 * cleanup timer. Later, ReceiveWebApiIpPort rebuilds the lookup so it also holds the Web API
 * methods. The public methods cover project packaging and deployment, software updates, runner
 * start and stop, logs, licensing, NTP and network settings, and most report back through an
 * InvokeMessage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.LogInfo;
using ZALVIRIO.SCADA.Common.SystemConfiguration;
using ZALVIRIO.SCADA.Gateway.Monitor;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Helper.OS;
using ZALVIRIO.SCADA.Helper.ZipHelper;
using ZALVIRIO.SCADA.Permission;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Command;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Rpc;
using ZALVIRIO.SCADA.SuperSocket.Server;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// Each request runs on the thread pool, so several requests can touch the same state at once,
    /// such as remoteMethod, webApi, logStatus and _updateSoftwareTmpDir. No lock guards that state
    /// here.
    /// </summary>
    public class GatewayService
    {
        /// <summary>
        /// Folder that DownLoadProject extracts projects into. The whole folder is deleted before
        /// each extraction, so nothing else should be kept in it.
        /// </summary>
        public static readonly string
            Str_OutputBaseDir = ZALVIRIO.SCADA.Helper.ScadaEnvironment.OSCommand.GetGatewayOutputBaseDir();

        /// <summary>
        /// Prefix put in front of a method name to form its permission key, for example
        /// "_GatewayService_" + "SetIp". InvokeRequest uses the same form to test whether a call
        /// needs a permission.
        /// </summary>
        private const string _permissionFrontStr = "_GatewayService_";

        /// <summary>
        /// Created in Start and set to null in Stop, which lets Stop run more than once.
        /// </summary>
        private ISockectServer _sockectServer;

        /// <summary>
        /// 用于暴露可远程调用的方法
        /// </summary>
        private ILookup<string, IRemoteMethod> remoteMethod;


        /// <summary>
        /// 删除os Temp 文件夹中相应的文件
        /// </summary>
        private Timer _deleteTmpDirFileTimer;

        private DateTime lastDisConnectReportTime = DateTime.Now.AddDays(-1);
        private TimeSpan disConnectedNotifyInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Starts at the loopback address and default port. Only the port is replaced later, by
        /// ReceiveWebApiIpPort, and it is used to build the Invoke and GetAllApi URLs.
        /// </summary>
        private WebapiConfig RunnerWebApiConfig { get; set; } = new WebapiConfig("127.0.0.1", DefaultPortInfos.DefaultWebApi);

        /// <summary>
        /// Client for the runner's Invoke endpoint. RegisterPermission posts through it, and it is
        /// rebuilt whenever the reported port changes.
        /// </summary>
        private WebApi webApi;

        /// <summary>
        /// Supplies Version, SN and OSVersion to the fallback object that GetGatewayInfo returns
        /// when the runner cannot be asked.
        /// </summary>
        private GatewayInfo _gateWayInfo = new GatewayInfo();

        /// <summary>
        /// 更新软件的临时目录
        /// </summary>
        private string _updateSoftwareTmpDir;


        /// <summary>
        /// 远程方法权限
        /// </summary>
        private readonly Dictionary<string, ZALVIRIO.SCADA.Permission.Level> _permission = new Dictionary<string, ZALVIRIO.SCADA.Permission.Level>
        {
            { _permissionFrontStr + nameof(GetDownloadProDir), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(UpLoadProject), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(StopRunner), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(RestartRunner), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(DownLoadProject), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(UpdateSoftware), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(UpdateWinPackage), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(SetIp), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(EnableDHCP), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(SetNTP), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(RestartSSHServer), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(StopWebApiServer), ZALVIRIO.SCADA.Permission.Level.Administrator },
            { _permissionFrontStr + nameof(Stop), ZALVIRIO.SCADA.Permission.Level.Administrator },
        };

        /// <summary>
        /// 0 表示获取成功
        /// 1 表示获取失败
        /// 255 表示只显示过一次日志
        /// </summary>
        private byte logStatus = 0;

        /// <summary>
        /// 启动服务，开始监听端口
        /// </summary>
        public void Start(int port = DefaultPortInfos.TCPGatewayPort)
        {
            // Heartbeat is turned off, so a silent client is not dropped by this server's own
            // checks.
            var socketConfig = new SocketServerConfig
            {
                Ip = GatewayServiceManager.GetInstance().ListenIp,
                ListenPort = port,
                IsEnableHeartBeat = false,
            };


            // The lookup is built before the socket starts so that the first message already finds
            // the local methods. Passing null registers only this class's public methods until
            // ReceiveWebApiIpPort adds the Web API list.
            InitRemoteMethod(null);

            // The handlers are attached before Start so that no early message or error is lost.
            _sockectServer = new SocketServer(socketConfig);
            _sockectServer.MessageRecevied += SockectServer_MessageRecevied;
            _sockectServer.Error += SockectServer_Error;
            _sockectServer.Start();

            // The first client targets the default loopback config. ReceiveWebApiIpPort replaces
            // it when the runner reports a different port.
            webApi = new WebApi($@"http://{RunnerWebApiConfig.IP}:{RunnerWebApiConfig.Port}/DataService/WebApi/Invoke");

            // First run after 2000 ms, then every 12 × 60 × 60 × 1000 = 43,200,000 ms, which is
            // twelve hours.
            _deleteTmpDirFileTimer = new Timer(DeleteTmpDirFileTimer, null, 2000, 12 * 60 * 60 * 1000);

            // The return value is ignored, so Start logs success even if the Web API server fails
            // to start.
            StartWebApiServer();

            Logger.Info("GatewayService Start");
        }

        WebApiServer _webApiServer;

        public bool StartWebApiServer()
        {
            // Reads the config from the manager each time it is called, so a restart picks up any
            // config changed since the last start.
            _webApiServer = new WebApiServer { WebApiConfig = GatewayServiceManager.GetInstance().WebApiConfig };

            _webApiServer.Init();

            return _webApiServer.Start();
        }

        public void StopWebApiServer()
        {
            // Null-conditional, so calling this when the server was never started, or was already
            // stopped, does nothing.
            _webApiServer?.Stop();

            _webApiServer = null;
        }

        /// <summary>
        /// 错误消息的处理
        /// </summary>
        private void SockectServer_Error(object sender, SocketErrorArgs e)
        {
            // e.Exception is dereferenced here without a check, so this handler expects every
            // error event to carry an exception.
            Logger.Warn(string.Format("服务节点服务器发生错误：{0},具体内容：{1}", e.Error, e.Exception.StackTrace));
        }

        /// <summary>
        /// 服务节点接收消息后，消息如何处理
        /// </summary>
        private void SockectServer_MessageRecevied(object sender, MessageArgs e)
        {
            // Work is moved off the socket's receive thread so that a slow method does not hold up
            // further messages.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // InvokeRequest queues its own inner task, so this catch only sees failures
                    // that happen while queuing. Errors thrown inside the inner task are not
                    // logged here.
                    InvokeRequest(e);
                }
                catch (Exception exception)
                {
                    // Only the first 300 characters of the message are logged, so a large payload
                    // does not flood the log.
                    Logger.Info(e.AppSession.SessionID + " exception Invoke / " + (e.AppMessage.Content.Length > 300 ? e.AppMessage.Content.Substring(0, 300) : e.AppMessage.Content));
                    Logger.ErrorException(exception);
                }
            });
        }

        /// <summary>
        /// Rebuilds the whole name-to-method lookup. It holds this class's public instance methods
        /// declared on its runtime type, plus any Web API methods passed in. The result replaces
        /// remoteMethod in one assignment, so a reader sees either the old lookup or the new one.
        /// </summary>
        private void InitRemoteMethod(List<WebapiMethod> webapiMethod)
        {
            // Each method gets a LocalMethod that holds a cached invoker from DynamicEmitCalls
            // bound to this instance. Overloads share a name, and the lookup keeps every one under
            // that key.
            var methods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Select(t => (IRemoteMethod)new LocalMethod
                {
                    MethodName = t.Name,
                    ExecObj = this,
                    Method = t,
                    Handler = DynamicEmitCalls.GetMethodInvoker(t)
                }).ToList();
            if (webapiMethod != null)
            {
                methods.AddRange(webapiMethod.OfType<IRemoteMethod>());
            }

            // Keys are grouped with the default comparer, which is case-sensitive, so
            // remoteMethod["name"] needs exact case. InvokeRequest first maps the requested name
            // to the stored casing.
            remoteMethod = methods.ToLookup(t => t.MethodName);
        }

        /// <summary>
        /// 调用方法和返回结果
        /// </summary>
        private void InvokeRequest(MessageArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // A request with no RequestId is dropped with no reply, because there would be no
                // id to answer to.
                var request = e.AppMessage.GetObject<RpcRequest>() ?? null;
                if (request?.RequestId != null)
                {

                    // Resolves the stored name in three steps. First it tries a case-insensitive
                    // exact match. Next it takes the first key that contains the requested text,
                    // ignoring case. Last it keeps the name as sent. For example, "restartrunner"
                    // resolves to "RestartRunner". A bare fragment such as "Runner" could match
                    // whichever key containing it comes first in lookup order.
                    var methodName = (remoteMethod.FirstOrDefault(t => t.Key.Equals(request.RpcPara.MethodName, StringComparison.OrdinalIgnoreCase))
                        ?? remoteMethod.FirstOrDefault(t => t.Key.ToLower().Contains(request.RpcPara.MethodName.ToLower())))?.Key ?? request.RpcPara.MethodName;
                    // The check uses the resolved name, so a call with the wrong case or a partial
                    // name still hits the permission gate of the method it resolves to.
                    if (_permission.ContainsKey(_permissionFrontStr + methodName))//如果包含就是需要权限的方法
                    {
                        // Takes the first permission key that ends with the method name. With the
                        // keys listed in _permission, that is the same entry that ContainsKey just
                        // found.
                        var per = _permission.Where(t => t.Key.EndsWith(methodName)).FirstOrDefault();
                        if (per.Key?.Length > 0)
                        {
                            string tokenID = "";
                            // If there is no TokenId header, an empty token is sent to the
                            // permission check.
                            if (request.RpcPara?.Headers?.ContainsKey("TokenId") == true)
                            {
                                tokenID = request.RpcPara.Headers["TokenId"];
                            }

                            //验证权限
                            var returnJo = CheckPermission(tokenID, per.Key);

                            if (!returnJo.IsSuccess)
                            {
                                Logger.Error("用户没有执行 " + methodName + " 的权限");
                                // The denial reply keeps the request id, so the client can match
                                // it, and carries the whole check result as Data.
                                e.AppSession.Send(new Response<InvokeMessage>
                                {
                                    RequestId = request.RequestId,
                                    IsSuccess = false,
                                    Error = new Error(returnJo.ErrorMsg),
                                    Data = returnJo
                                }.JsonSerialize());
                                return;
                            }
                        }

                    }


                    IRemoteMethod findMethod = null;

                    // Indexing an ILookup with a missing key gives an empty sequence, not an
                    // exception, so FirstOrDefault returns null for names that are not registered.
                    findMethod = remoteMethod[methodName].FirstOrDefault();
                    // Names that are not registered fall through to the "RpcInvoke" entry, when
                    // one exists. That entry receives the original request and can forward it
                    // elsewhere.
                    if (findMethod == null && remoteMethod.Contains("RpcInvoke"))
                    {
                        findMethod = remoteMethod["RpcInvoke"].First();
                    }


                    Response<Object> result = null;
                    if (findMethod != null)
                    {
                        var invokeResult = findMethod.Invoke(request);

                        // A Response returned by the method is copied with the caller's RequestId
                        // put in. Any other return value, including null from void-like methods,
                        // is wrapped as Data.
                        if (invokeResult is Response<Object> result2)
                        {
                            result = new Response<object>(result2) { RequestId = request.RequestId };
                        }
                        else
                        {
                            result = new Response<object>
                            {
                                RequestId = request.RequestId,
                                Data = invokeResult
                            };
                        }
                    }
                    else
                    {
                        // Reached only when no method matched and no "RpcInvoke" entry is
                        // registered.
                        result = new Response<object>()
                        {
                            IsSuccess = false,
                            RequestId = request.RequestId,
                            Error = new Error("Gateway Method not found:" + methodName)
                        };
                    }
                    // The reply goes back on the session the request came in on.
                    e.AppSession.Send(result.JsonSerialize());
                }
            });
        }

        /// <summary>
        ///  服务节点调用webApi，其内部有服务节点取验证权限
        /// </summary>
        public Response<Object> InvokeWebAPI(RpcRequest request)
        {
            // Starts as a failure, so a null request or a name that is not registered returns
            // IsSuccess false.
            Response<Object> result = new Response<object> { IsSuccess = false };

            if (request == null)
            {
                return result;
            }

            string methodName = request.RpcPara?.MethodName;
            if (string.IsNullOrEmpty(methodName))
            {
                result.Error = new Error() { Message = "MethodName is null" };
                return result;
            }

            try
            {
                // Unlike InvokeRequest, this looks up the exact case-sensitive name only, and does
                // not fall back to "RpcInvoke".
                var findMethod = remoteMethod[methodName].FirstOrDefault();

                if (findMethod != null)
                {
                    var invokeResult = findMethod.Invoke(request);

                    if (invokeResult is Response<Object> result2)
                    {
                        // Same wrapping as in InvokeRequest: the method's own Response is kept,
                        // with RequestId overwritten.
                        result = new Response<object>(result2) { RequestId = request.RequestId };
                    }
                    else
                    {
                        result = new Response<object>()
                        {
                            RequestId = request.RequestId,
                            Data = invokeResult
                        };
                    }
                }
                else
                {
                    result.Error = new Error { Message = methodName + " 方法没有被注册" };
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                result.Error = new Error { Message = ex?.Message };
            }

            return result;
        }

        /// <summary>
        /// Packs the folder that holds the given project file into a zip in the system temp folder
        /// and returns the zip's path in ReturnBody. It does not send the zip anywhere. Paths
        /// listed in the DownOrUploadExcludePaths config are left out of the copy.
        /// </summary>
        public InvokeMessage UpLoadProject(string projectPath)
        {
            var returnMsg = new InvokeMessage() { IsSuccess = false };
            try
            {
                Logger.Info($"{DateTime.Now} 服务节点调用上传工程");

                //字符串为空
                if (string.IsNullOrEmpty(projectPath))
                {
                    returnMsg.ErrorMsg = string.Format("调用上传工程时，无法获取到当前正在运行的工程路径");
                    return returnMsg;
                }

                //判断文件是否存在
                if (!File.Exists(projectPath))
                {
                    returnMsg.ErrorMsg = string.Format("调用上传工程时，当前正在运行的工程路径不存在工程文件（{0}）", projectPath);
                    return returnMsg;
                }

                //格式化路径
                projectPath = projectPath.Replace('\\', '/');

                // Backslashes were turned into forward slashes above, so the directory is taken
                // from the normalised path.
                string projectDir = Path.GetDirectoryName(projectPath);
                string excludePath = SystemConfigService.GetInstance().SystemConfig.DownOrUploadExcludePaths;
                string copyTmpDir = string.Empty;
                string zipTmpFile = string.Empty;

                //拷贝工程所在文件夹内容到临时文件夹，排除配置中指定的路径
                try
                {
                    //复制文件及文件夹内容
                    copyTmpDir = FolderAndFileHelper.CopyFolder(projectDir, ScadaEnvironment.OSCommand.GetSystemTmpDir(), excludePath);
                    // The copy helper reports failure by giving back a folder that does not exist,
                    // so the check is on the folder and not on an exception.
                    if (!Directory.Exists(copyTmpDir))
                    {
                        var msg = $"读取工程时，服务节点复制工程({projectDir})到临时文件夹({ScadaEnvironment.OSCommand.GetSystemTmpDir()})不成功";
                        Logger.Error(msg);
                        returnMsg.ErrorMsg = msg ?? "";
                        return returnMsg;
                    }
                }
                catch (Exception ex)
                {
                    // A copy exception is reported apart from the outer catch so that the message
                    // can point to an open folder as the likely cause.
                    var msg = $"读取工程时，服务节点拷贝工程到临时文件夹出错，原因可能为打开了相应目录";
                    Logger.Error(msg);
                    Logger.Exception(ex);
                    returnMsg.ErrorMsg = msg + "详情：" + ex.Message;
                    return returnMsg;
                }

                //需要进行压缩的文件
                zipTmpFile = copyTmpDir + ".zip";

                // An old zip from an earlier call is removed first, so the existence check below
                // proves this run made the zip.
                if (File.Exists(zipTmpFile))
                {
                    File.Delete(zipTmpFile);
                }

                //压缩工程
                ZipHelper.Compress(copyTmpDir, zipTmpFile, true);

                //删除临时文件夹
                if (Directory.Exists(copyTmpDir))
                {
                    // The unzipped copy is removed whether or not the zip worked. Only the zip is
                    // left for the caller.
                    Directory.Delete(copyTmpDir, true);
                }

                // Compress gives no status here, so success is judged by whether the zip file
                // exists.
                if (File.Exists(zipTmpFile))
                {
                    returnMsg.IsSuccess = true;
                    returnMsg.ReturnBody = zipTmpFile;
                }
                else
                {
                    returnMsg.ErrorMsg = string.Format("调用读取工程时，读取前的压缩未能成功");
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                returnMsg.ErrorMsg = string.Format("调用读取工程时，发生异常：" + ex?.Message);
            }
            return returnMsg;
        }

        /// <summary>
        /// 获取更新软件的路径
        /// </summary>
        public InvokeMessage GetUpdateSoftwarePath()
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            Logger.Info(@"更新软件：获取 UpdateSoftWare.exe 文件位置");
            try
            {
                invokeMessage.IsSuccess = true;
                // Builds the path from the parent of the system temp folder, joined with a
                // backslash. It does not check that the file is there.
                invokeMessage.ReturnBody = Path.GetDirectoryName(ScadaEnvironment.OSCommand.GetSystemTmpDir()) + @"\UpdateSoftWare.exe";
                Logger.Info(@"下载工程：调用获取 UpdateSoftWare.exe 路径为：" + invokeMessage.ReturnBody);
            }
            catch (Exception ex)
            {
                var msg = "下载工程：调用获取UpdateSoftWare.exe放置目录出现异常，错误详情：" + ex?.Message;
                Logger.Info(msg);
                Logger.Exception(ex);
                invokeMessage.ErrorMsg = msg;
            }

            return invokeMessage;
        }

        /// <summary>
        /// 获取下载工程的临时目录
        /// </summary>
        /// <returns>下载工程的临时目录</returns>
        public InvokeMessage GetDownloadProDir()
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            Logger.Info(@"下载工程：调用获取放置下载工程的目录");
            try
            {
                invokeMessage.IsSuccess = true;

                // Names a new folder with a GUID under the system temp folder, so each download
                // gets its own folder. The folder is not created here. DownLoadProject later
                // deletes a zip's folder only if it lies under this same temp folder and starts
                // with the same prefix.
                invokeMessage.ReturnBody = ScadaEnvironment.OSCommand.GetSystemTmpDir() + "/MELLARIA_ProDir_" + GenerateUid.GenerateGuid().ToString();

                Logger.Info(@"下载工程：调用获取放置下载工程的目录为：" + invokeMessage.ReturnBody);
            }
            catch (Exception ex)
            {
                var msg = "下载工程：调用获取放置下载工程的目录出现异常，错误详情：" + ex?.Message;
                Logger.Info(msg);
                Logger.Exception(ex);
                invokeMessage.ErrorMsg = msg;
            }

            return invokeMessage;
        }



        /// <summary>
        /// 下载工程（异步，异步会调用停止 / 重启运合）
        /// </summary>
        public InvokeMessage DownLoadProject(string zipFilePath)
        {
            try
            {
                Logger.Info("下载工程：调用下载工程");

                // The separator characters are normalised before the path is captured by the
                // background task.
                zipFilePath = ZALVIRIO.SCADA.Helper.ScadaEnvironment.OSCommand.FormatDirectorySeparatorChar(zipFilePath);
                Logger.Info("下载工程：工程压缩文件路径：" + zipFilePath);

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        //停止运行
                        GatewayServiceManager.GetInstance()?.MonitorRun?.StopRun("下载工程后停止运行时");

                        //删除原工程的文件内容
                        if (Directory.Exists(Str_OutputBaseDir))
                        {
                            Logger.Info("下载工程，删除原有工程文件所在文件夹：" + Str_OutputBaseDir);

                            //删除整个文件夹
                            Directory.Delete(Str_OutputBaseDir, true);
                        }


                        //解压压缩文件
                        Logger.Info("下载工程，工程压缩文件解压路径：" + Str_OutputBaseDir);
                        // The zip must hold a top-level folder named after the zip file. For
                        // example, "Proj.zip" must unpack to Str_OutputBaseDir/Proj, because that
                        // is where the .sproj file is searched for next.
                        ZipHelper.UnZip(zipFilePath, Str_OutputBaseDir, false);

                        //重启运行
                        string dirProPath = Path.Combine(Str_OutputBaseDir, Path.GetFileNameWithoutExtension(zipFilePath));

                        string[] proFileList = Directory.GetFiles(dirProPath);

                        // Takes the first file ending in ".sproj" (the check is case-sensitive).
                        // Other project files in the folder are ignored.
                        var sprojStrName = proFileList.FirstOrDefault(s => s.EndsWith(".sproj"));
                        if (sprojStrName != null)
                        {
                            // The project is set as both current and default before the restart,
                            // so the runner loads it now and also on later starts.
                            ServerHostManager.SetCurrentProject(Path.Combine(dirProPath, sprojStrName));
                            ServerHostManager.SetDefaultProject(Path.Combine(dirProPath, sprojStrName));

                            //重新启动运行时
                            InvokeMonitorService("RestartRun", "下载工程后重启运行时");
                        }
                        else
                        {
                            Logger.Warn("工程下载后工程不存在");
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.Exception(exc);
                    }
                    finally
                    {
                        // The folder that held the uploaded zip is cleaned up whether or not
                        // deployment succeeded.
                        string cfgDir = Path.GetDirectoryName(zipFilePath);

                        // The folder is deleted only if its full path starts with the system temp
                        // folder joined to the fixed prefix that GetDownloadProDir uses. A zip
                        // supplied from any other place keeps its folder.
                        if (!string.IsNullOrEmpty(cfgDir) && Directory.Exists(cfgDir) && Path.GetFullPath(cfgDir).StartsWith(Path.Combine(Path.GetFullPath(ScadaEnvironment.OSCommand.GetSystemTmpDir()), "MELLARIA_ProDir_")))
                        {
                            Directory.Delete(cfgDir, true);
                        }
                    }
                });

                return new InvokeMessage { IsSuccess = true };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new InvokeMessage { IsSuccess = false, ErrorMsg = "服务节点调用下载工程，发生异常：" + ex?.Message };
            }
        }



        /// <summary>
        /// 压缩项目模块文件
        /// </summary>
        public InvokeMessage ZipProjectModulesFile(string projectFilePath)
        {
            // Copies IOLink.scfg and TagInfo.scfg from the project's Modules folder into a temp
            // Modules folder, zips them to Modules.zip in the system temp folder, and returns that
            // path. Each file is copied only if it exists, so the zip may hold one file, both, or
            // none.
            var returnMsg = new InvokeMessage() { IsSuccess = false };

            //字符串为空
            if (string.IsNullOrEmpty(projectFilePath))
            {
                returnMsg.ErrorMsg = "传到服务节点的工程路径为空";
                return returnMsg;
            }

            //字符串存在，但不是以工程结尾
            if (!projectFilePath.EndsWith(".sproj"))
            {
                returnMsg.ErrorMsg = "传到服务节点的工程路径为非工程文件路径：" + projectFilePath;
                return returnMsg;
            }

            try
            {
                //变量声明
                var ioLinkFileName = "IOLink.scfg";
                var tagInfoName = "TagInfo.scfg";
                var fromDir = Path.Combine(Path.GetDirectoryName(projectFilePath), "Modules");
                fromDir = fromDir.Replace('\\', '/');

                // Removes any Modules.zip inside the project's own Modules folder. This happens
                // before the temp zip is built.
                if (File.Exists(Path.Combine(fromDir, "Modules.zip")))
                {
                    File.Delete(Path.Combine(fromDir, "Modules.zip"));
                }

                var toDir = Path.Combine(ScadaEnvironment.OSCommand.GetSystemTmpDir(), "Modules");
                var zipFile = Path.Combine(ScadaEnvironment.OSCommand.GetSystemTmpDir(), "Modules.zip");
                toDir = toDir.Replace('\\', '/');
                zipFile = zipFile.Replace('\\', '/');


                //声明出需要用到的文件路径
                string fromIpFile = Path.Combine(fromDir, ioLinkFileName);
                fromIpFile = fromIpFile.Replace('\\', '/');

                string fromTagFile = Path.Combine(fromDir, tagInfoName);
                fromTagFile = fromTagFile.Replace('\\', '/');

                string toIpFilePath = Path.Combine(toDir, ioLinkFileName);
                toIpFilePath = toIpFilePath.Replace('\\', '/');

                string toTagFilePath = Path.Combine(toDir, tagInfoName);
                toTagFilePath = toTagFilePath.Replace('\\', '/');


                //生成项目模块文件所在的文件夹
                if (!Directory.Exists(toDir))
                {
                    // CreateDirectory is skipped when the folder already exists. Files left there
                    // from an earlier run would then be zipped too, because the folder is only
                    // deleted after compressing.
                    Directory.CreateDirectory(toDir);
                }

                //拷贝IOLink.scfg
                if (File.Exists(fromIpFile))
                {
                    File.Copy(fromIpFile, toIpFilePath, true);
                }

                //拷贝TagInfo.scfg
                if (File.Exists(fromTagFile))
                {
                    File.Copy(fromTagFile, toTagFilePath, true);
                }

                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                //压缩
                ZipHelper.Compress(toDir, zipFile, true);

                //删除临时文件
                if (Directory.Exists(toDir))
                {
                    Directory.Delete(toDir, true);
                }
                // Success is reported without checking that the zip exists, unlike UpLoadProject.
                returnMsg.IsSuccess = true;
                returnMsg.ReturnBody = zipFile;
                return returnMsg;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                returnMsg.ErrorMsg = "压缩工程模组文件出现异常，详情：" + ex?.Message;
                return returnMsg;
            }
        }

        /// <summary>
        /// Returns a new GUID-named path under the gateway's UpdateSoftwareTmp folder. The folder
        /// is not created. The method also stores the parent path in _updateSoftwareTmpDir, which
        /// UpdateSoftware and UpdateWinPackage later pass to StartUpdate, so callers are expected
        /// to call this first. It returns null on any exception.
        /// </summary>
        public string GetUpdateSoftwareTmpDir()
        {
            Logger.Info(@"更新软件：调用获取放置更新软件的目录");
            try
            {
                var dir = ScadaEnvironment.OSCommand.GetGatewayBaseDir();
                _updateSoftwareTmpDir = Path.Combine(dir, @"UpdateSoftwareTmp");

                if (Directory.Exists(_updateSoftwareTmpDir))
                {
                    System.IO.DirectoryInfo dirInfo = new DirectoryInfo(_updateSoftwareTmpDir);
                    var childDir = dirInfo?.GetDirectories();

                    if (childDir != null && childDir.Length > 0)
                    {
                        foreach (var cDir in childDir)
                        {
                            // TimeSpan.Days counts whole days only. A folder 47 hours old gives 1
                            // and is kept; one 48 hours old gives 2 and is removed.
                            if ((DateTime.Now - cDir.CreationTime).Days >= 2)
                            {
                                cDir.Delete(true);
                            }
                        }
                    }
                }


                //获取guid值
                string resultDir = _updateSoftwareTmpDir + "/" + GenerateUid.GenerateGuid().ToString();

                Logger.Info(@"更新软件：调用获取放置更新软件的目录为：" + resultDir);

                return resultDir;
            }
            catch (Exception ex)
            {
                Logger.Warn(@"更新软件：调用获取放置更新软件的目录，发生异常：" + ex?.Message);
                Logger.Exception(ex);
                return null;
            }
        }


        /// <summary>
        /// win包更新
        /// </summary>
        public InvokeMessage UpdateWinPackage(string filePath)
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            try
            {
                var dir = ScadaEnvironment.OSCommand.GetGatewayBaseDir();

                var subTmpDir = Path.GetDirectoryName(filePath);
                // "UpdateSoftware.exe" is a relative path, so it is read from the process's
                // current working directory. The target is joined with a backslash.
                File.Copy("UpdateSoftware.exe", subTmpDir + @"\UpdateSoftware.exe", true);

                //让Runner退出，执行dos命令重启Runner
                Task.Factory.StartNew(() =>
                {
                    // Uses the _updateSoftwareTmpDir value stored by the latest
                    // GetUpdateSoftwareTmpDir call.
                    ScadaEnvironment.OSCommand.StartUpdate(_updateSoftwareTmpDir, subTmpDir);
                });

                invokeMessage.IsSuccess = true;
            }
            catch (Exception ex)
            {
                invokeMessage.ErrorMsg = ex.ToString();
                invokeMessage.IsSuccess = false;
            }

            return invokeMessage;
        }

        /// <summary>
        /// 更新软件：异步， 执行 updatesoftware.exe 文件
        /// </summary>
        public InvokeMessage UpdateSoftware(string filePath)
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            try
            {
                Logger.Info(@"更新软件：调用执行更新软件");

                filePath = ScadaEnvironment.OSCommand.FormatDirectorySeparatorChar(filePath);
                Logger.Info("路径：" + filePath);
                //文件名为空
                if (string.IsNullOrEmpty(filePath))
                {
                    var infoMsg = @"更新软件：调用执行更新软件,传输到服务节点的文件名为空";
                    Logger.Info(infoMsg);
                    invokeMessage.ErrorMsg = infoMsg;
                    return invokeMessage;
                }

                //获取文件所在目录
                var subTmpDir = Path.GetDirectoryName(filePath);

                //有其他更新或安装在执行时不允许更新
                var checkOtherUpdate = CheckOtherUpdate();
                // A non-empty ReturnBody means another install or update was found. ReturnBody
                // then holds that process's command, which is echoed back to the caller.
                if (checkOtherUpdate != null && checkOtherUpdate.IsSuccess && !string.IsNullOrEmpty(checkOtherUpdate.ReturnBody))
                {
                    invokeMessage.ErrorMsg = "系统正在更新或其他软件在执行安装，命令为：" + checkOtherUpdate.ReturnBody + "，请稍后再试！";

                    // The rejected upload is removed only if it lies under UpdateSoftwareTmp. The
                    // trailing "/" stops a sibling such as "UpdateSoftwareTmpOld" from matching
                    // the prefix.
                    if (Directory.Exists(subTmpDir) && Path.GetFullPath(subTmpDir).StartsWith(Path.GetFullPath(Path.Combine(ScadaEnvironment.OSCommand.GetGatewayBaseDir(), "UpdateSoftwareTmp") + "/")))
                    {
                        Directory.Delete(subTmpDir, true);
                    }

                    return invokeMessage;
                }
                else
                {
                    Task.Factory.StartNew(() =>
                    {
                        // The lowercase match means "x.ZIP" is also unzipped. The test is on "zip"
                        // with no dot, so any name ending in those letters counts.
                        if (filePath.ToLower().EndsWith("zip"))
                        {
                            ZipHelper.UnZip(filePath, subTmpDir, false);
                        }
                        ScadaEnvironment.OSCommand.StartUpdate(_updateSoftwareTmpDir, subTmpDir);
                    });
                }

                invokeMessage.IsSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                invokeMessage.IsSuccess = false;
                invokeMessage.ErrorMsg = $"服务节点调用更新软件，发生异常：" + ex?.Message;
            }

            return invokeMessage;
        }

        /// <summary>
        /// 更新软件：检查是否有其他软件进程在执行安装过程
        /// </summary>
        private InvokeMessage CheckOtherUpdate()
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            try
            {
                Logger.Info("更新软件：检查是否有其他软件更新或者系统在执行安装或者更新");
                ScadaEnvironment.OSCommand.CheckOtherUpdate(invokeMessage);

                invokeMessage.IsSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                invokeMessage.IsSuccess = false;
                invokeMessage.ErrorMsg = $"更新软件，发生异常：检查是否有其他软件更新或者系统在执行安装或者更新：" + ex?.Message;
            }

            return invokeMessage;
        }

        /// <summary>
        /// 获取SSHService状态
        /// </summary>
        public FunctionState GetSSHServerState()
        {
            return ScadaEnvironment.OSCommand.GetSSHServerState();
        }

        /// <summary>
        /// 重启SSHService
        /// </summary>
        public object RestartSSHServer()
        {
            // Always returns null, so the RPC reply carries no status for the restart.
            ScadaEnvironment.OSCommand.RestartSSHServer();
            return null;
        }

        /// <summary>
        /// 获取WebApi端口ip
        /// </summary>
        public InvokeMessage ReceiveWebApiIpPort(WebapiConfig config)
        {
            Logger.Trace("服务节点获取WebapiIP端口");
            InvokeMessage invokeMessage = new InvokeMessage { IsSuccess = false };
            try
            {
                if (config != null)
                {
                    // The client is rebuilt only when the port changes. The IP always stays at the
                    // loopback default set at construction.
                    if (RunnerWebApiConfig.Port != config.Port)
                    {
                        Logger.Trace($"WebApiPort Changed,OldPort:{RunnerWebApiConfig.Port}NewPort:{config.Port} New WebApi");
                        RunnerWebApiConfig.Port = config.Port;
                        webApi = new WebApi($@"http://{RunnerWebApiConfig.IP}:{RunnerWebApiConfig.Port}/DataService/WebApi/Invoke");
                    }

                    // Permissions are registered before the API list is fetched, so the runner
                    // knows the gated names before any forwarded call can arrive.
                    RegisterPermission();

                    var m = new WebApi($@"http://{RunnerWebApiConfig.IP}:{RunnerWebApiConfig.Port}/DataService/WebApi/GetAllApi");
                    List<WebapiMethod> lstMethod = m.GET<List<WebapiMethod>>(null).Data;
                    if (lstMethod != null)
                    {
                        foreach (var method in lstMethod)
                        {
                            // Each fetched method gets the host it came from, so it can call back
                            // to the same runner.
                            method.Host = $@"http://{RunnerWebApiConfig.IP}:{RunnerWebApiConfig.Port}";
                        }
                        // Rebuilds the lookup from scratch with local methods plus this list, so
                        // methods from an earlier list that are not in this one disappear.
                        InitRemoteMethod(lstMethod);

                        Logger.Info($"webApi 远程方法注册成功,功注册方法{lstMethod.Count}个");
                        invokeMessage.IsSuccess = true;
                    }
                    else
                    {
                        Logger.Trace("webApi webApi 远程方法获取失败");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                invokeMessage.IsSuccess = false;
                invokeMessage.ErrorMsg = $"服务节点调用接收WebApiIpPort，发生异常：" + ex?.Message;
            }

            return invokeMessage;
        }

        private void RegisterPermission()
        {
            // Sends every key in _permission to the runner at Administrator level. The reply is
            // not read, so a failed registration goes unnoticed here.
            webApi.POST(new InvokeMessage()
            {
                MethodType = MethodType.Permission,
                MethodName = "AddPermission",
                Paras = new object[]
                {
                    _permission.Keys.ToList(),//权限名称列表
                    Level.Administrator //权限等级
                }
            });
        }

        /// <summary>
        /// 获取NTP信息
        /// </summary>
        public NTPInfo GetNTPInfo()
        {
            Logger.Info("获取时间同步的设置信息");
            try
            {
                var hasNtp = new NTPInfo();
                // GetNTP fills the new object in place, and the filled object is returned as the
                // RPC result.
                hasNtp.GetNTP();
                return hasNtp;
            }
            catch (Exception ex)
            {
                Logger.Warn("获取时间同步的设置信息，发生异常：" + ex?.Message);
                Logger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// 设置NTP信息
        /// </summary>
        public InvokeMessage SetNTP(NTPInfo ntpInfo)
        {
            var returnMsg = new InvokeMessage { IsSuccess = false };
            try
            {
                Logger.Info($"{DateTime.Now} 调用设置时间同步");

                if (ntpInfo == null)
                {
                    var str = "传递过来的NTPInfo为null";
                    returnMsg.ErrorMsg = str;
                    Logger.Info(str);
                    return returnMsg;
                }

                // Applying the settings is left to NTPInfo.SetNTP. Any exception it throws becomes
                // the error message.
                ntpInfo.SetNTP();
                returnMsg.IsSuccess = true;
                return returnMsg;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                returnMsg.ErrorMsg = string.Format("调用设置时间同步，发生异常：" + ex?.Message);
            }

            return returnMsg;
        }


        /// <summary>
        /// 服务节点验证权限
        /// </summary>
        /// <param name="tokenid">当前tokenid</param>
        /// <param name="permissionName">服务节点暴露的远程方法</param>
        private InvokeMessage CheckPermission(string tokenid, string permissionName)
        {
            // Starts as denied, so any path that does not set success denies the call.
            var result = new InvokeMessage { IsSuccess = false };

            // The check is forwarded through the "RpcInvoke" entry. Without that entry every gated
            // method is refused with a "not register" message.
            if (remoteMethod.Contains("RpcInvoke"))//需要调用的后台方法
            {
                var m1 = remoteMethod["RpcInvoke"].First();
                var r = m1.Invoke(new RpcRequest
                {
                    RpcPara = new RpcPara
                    {
                        MethodName = "PermissionVerification",
                        Paras = new object[] { tokenid, new List<string> { permissionName } }
                    }
                });
                // A reply that is not a Response<Object> leaves the result as denied.
                if (r is Response<Object> result1)
                {
                    // Access is granted when the remote side reports that the verification method
                    // is not found, or when Data is exactly true. Any other reply, such as false
                    // or null, is a denial.
                    if (result1.Error.SearchError("Method is not found", true) || true.Equals(result1.Data))//后台方法没有找到
                    {
                        result.IsSuccess = true;
                    }
                    else
                    {
                        result.IsSuccess = false;
                        result.ErrorMsg = "权限校验失败";
                    }
                }
            }
            else
            {
                result.IsSuccess = false;
                result.ErrorMsg = "PermissionVerification method not register";
            }

            return result;
        }

        /// <summary>
        /// 启动运行时，异步执行
        /// </summary>
        /// <returns></returns>
        public InvokeMessage StartRunner()
        {
            return InvokeMonitorService("StartRun", "服务节点调用启动运行时命令");
        }

        /// <summary>
        /// 停止运行时，异步执行
        /// </summary>
        /// <returns></returns>
        public InvokeMessage StopRunner()
        {
            return InvokeMonitorService("StopRun", "服务节点调用停止运行时命令");
        }

        /// <summary>
        /// 重启动运行时，异步执行
        /// </summary>
        /// <returns></returns>
        public InvokeMessage RestartRunner()
        {
            return InvokeMonitorService("RestartRun", "服务节点调用重启运行时命令");
        }

        /// <summary>
        /// 监听服务：调用 monitor 的 Stop/Restart/Start 方法： 启动、关闭、重启运行时
        /// </summary>
        private InvokeMessage InvokeMonitorService(string functionName, string reason)
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            try
            {
                Logger.Info($@"{reason}");
                var monitorRun = GatewayServiceManager.GetInstance()?.MonitorRun;

                if (monitorRun != null)
                {
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            switch (functionName)
                            {
                                case "RestartRun":
                                    monitorRun.RestartRun(reason);
                                    break;
                                case "StartRun":
                                    monitorRun.StartRun(reason);
                                    break;
                                case "StopRun":
                                    monitorRun.StopRun(reason);
                                    break;
                                default:
                                    // The message has usually been returned to the caller by the
                                    // time this runs, so this error text shows up only in the log.
                                    invokeMessage.ErrorMsg = "未能处理该方法" + functionName;
                                    Logger.Warn(invokeMessage.ErrorMsg);
                                    break;
                            }
                        }
                        catch (Exception exception)
                        {
                            Logger.Exception(exception);
                        }
                    });
                }
                else
                {
                    invokeMessage.ErrorMsg = "MonitorRun可能为null，有可能未开启监听服务！";
                    Logger.Warn(invokeMessage.ErrorMsg);
                    return invokeMessage;
                }

                invokeMessage.IsSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                invokeMessage.IsSuccess = false;
                invokeMessage.ErrorMsg = $@"{reason},发生异常";
            }

            return invokeMessage;
        }

        /// <summary>
        /// 获取服务节点指纹信息
        /// </summary>
        /// <returns>服务节点指纹信息（已加密），获取失败则为null</returns>
        public InvokeMessage GetGatewayFingerprintInfo()
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            try
            {
                Logger.Info($"{DateTime.Now} 调用获取服务节点指纹信息");

                //加密的字符串
                var encryptedString = SoftAuthorizationHelper.GenerateEncryptHardwareInfo();

                if (string.IsNullOrEmpty(encryptedString))
                {
                    invokeMessage.ErrorMsg = string.Format("服务节点调用获取指纹信息时，无法获取到相应的指纹信息");
                }
                else
                {
                    invokeMessage.IsSuccess = true;
                    invokeMessage.ReturnBody = encryptedString;
                }

                return invokeMessage;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                invokeMessage.ErrorMsg = string.Format("调用获取服务节点指纹信息，发生异常：" + ex?.Message);
            }

            return invokeMessage;
        }

        /// <summary>
        /// 重新安装授权
        /// </summary>
        /// <param name="authorizationContent">授权内容</param>
        public InvokeMessage AddAuthorization(byte[] authorizationContent)
        {
            var returnMsg = new InvokeMessage { IsSuccess = false };
            try
            {
                Logger.Info($"{DateTime.Now} 调用安装授权");

                var currentDir = string.Empty;
                currentDir = ScadaEnvironment.OSCommand.GetGatewayCurrentDir();

                Logger.Info($"{"安装路径："} {currentDir}");
                var authorizationDir = Path.Combine(currentDir, SoftAuthorizationHelper.AuthorizationDir);

                // Creates the folder on first install so that the write below has a target.
                if (!Directory.Exists(authorizationDir))
                {
                    Directory.CreateDirectory(authorizationDir);
                }

                var authorizationName = SoftAuthorizationHelper.FingerprintName + "." + SoftAuthorizationHelper.FingerprintCertificateExtension;
                StreamCompress.BytesToFile(authorizationContent, authorizationDir, authorizationName);

                returnMsg.IsSuccess = true;

                // InvokeMonitorService already queues its own task, so this outer task only adds
                // one more hop.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        InvokeMonitorService("StartRun", "安装授权调用启动运行时命令");
                    }
                    catch (Exception exception)
                    {
                        Logger.Exception(exception);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                returnMsg.IsSuccess = false;
                returnMsg.ErrorMsg = string.Format("服务节点调用安装授权，发生异常：" + ex?.Message);
            }


            return returnMsg;
        }

        /// <summary>
        /// 获取服务节点信息
        /// </summary>
        public object GetGatewayInfo()
        {
            var invokeMessage = new InvokeMessage();
            try
            {
                // This entry exists only after ReceiveWebApiIpPort has loaded the Web API list, so
                // before that the fallback object is returned.
                var func = remoteMethod["GetGateWayInfo"].FirstOrDefault();
                if (func != null)
                {
                    try
                    {
                        var r = func.Invoke(new RpcRequest
                        {
                            RpcPara = new RpcPara
                            {
                                MethodName = "GetGateWayInfo",
                            }
                        });
                        if (r is Response<Object> result && result.IsSuccess)
                        {
                            // 255 means a failure was already logged, so the first success after
                            // it is logged once and resets the state to 0.
                            if (logStatus == 255)
                            {
                                Logger.Trace($"Runner 状态获取成功");
                                logStatus = 0;
                            }
                            return result.Data;
                        }
                        else
                        {
                            // The first failure moves 0 to 1. The block below logs it and moves to
                            // 255, so later failures add no "failed" trace until a success resets
                            // the state.
                            if (logStatus == 0)
                            {
                                logStatus = 1;
                            }
                            Logger.Trace(r.JsonSerialize());
                        }
                    }
                    catch (Exception)
                    {
                        if (logStatus == 0)
                        {
                            logStatus = 1;
                        }
                    }
                }
                else
                {
                    Logger.Trace("GetGateWayInfo 方法没有被注册");
                }

                if (logStatus == 1)
                {
                    Logger.Trace($"Runner 状态获取失败");
                    logStatus = 255;
                }
                // Fallback values used when the runner cannot be reached. AppRunning is false and
                // the counts are zero, but version, serial and OS version still come from this
                // gateway. GetLastRunnerInfo is set to true.
                return new
                {
                    RepairCount = 1,
                    LicenseMsg = "",
                    LicenseBegin = DateTime.MinValue,
                    LicenseEnd = DateTime.MinValue,
                    AppRunning = false,
                    Custom = 0,
                    RepairedCount = 0,
                    DeviceCount = 0,
                    VariableCount = 0,
                    Version = _gateWayInfo.Version,
                    AuthorizationStatus = AuthorizationStatus.Undefined,
                    SN = _gateWayInfo.SN,
                    OSVersion = _gateWayInfo.OSVersion,
                    GetLastRunnerInfo = true,
                    ComputerName = System.Environment.MachineName,
                };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                invokeMessage.IsSuccess = false;
                invokeMessage.ErrorMsg = string.Format("获取服务节点信息，发生异常：" + ex?.Message);
            }

            return invokeMessage;
        }

        /// <summary>
        /// 上传日志
        /// </summary>
        /// <returns>如果上传成功，其返回体为其压缩的日志地址</returns>
        public InvokeMessage UpLoadLog(LogInfo logInfo)
        {
            var returnMsg = new InvokeMessage { IsSuccess = false };
            try
            {
                Logger.Info($"{DateTime.Now} 服务节点调用上传日志");

                if (logInfo == null)
                {
                    returnMsg.ErrorMsg = "传入的参数LogInfo为Null";
                    return returnMsg;
                }

                if (logInfo.Days <= 0)
                {
                    returnMsg.ErrorMsg = "参数：要上传的日志天数小于或者等于0";
                    return returnMsg;
                }

                //日志文件所在文件夹
                var logDir = ScadaEnvironment.OSCommand.GetLogDir();

                //获取所有的日志文件
                DirectoryInfo dir = new DirectoryInfo(logDir);
                // Compares calendar dates, not times. Days = 1 keeps only today's files
                // (difference 0), and Days = 3 keeps today and the two days before. The filter
                // needs the extension to end in "slog", ignoring case.
                var logSrcFiles = dir.GetFiles()
                               .Where(@file => @file.Extension.ToLower().EndsWith("slog")
                                               && ((DateTime.Now.Date - @file.CreationTime.Date).TotalDays < logInfo.Days)).ToList();

                if (logSrcFiles == null || logSrcFiles.Count <= 0)
                {
                    returnMsg.ErrorMsg = "服务节点中没有对应的日志";
                    return returnMsg;
                }

                //目标文件所在文件夹
                string logRes = logDir + "/TmpLog";

                //目标文件所在文件夹存在，则删除
                if (Directory.Exists(logRes))
                {
                    // Any earlier TmpLog folder is wiped, so only the files chosen this time are
                    // zipped.
                    Directory.Delete(logRes, true);
                }

                //目标文件所在文件夹
                Directory.CreateDirectory(logRes);


                //复制文件至目标文件夹
                foreach (var fileInfo in logSrcFiles)
                {
                    fileInfo.CopyTo(logRes + "/" + fileInfo.Name);
                }

                //zip文件的完整路径
                var zipFile = logRes + ".zip";

                //如果zip文件存在，则删除
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                //zip途径
                ZipHelper.Compress(logRes, zipFile, true);

                // Compress gives no status here, so success is judged by whether the zip exists.
                // The staging folder is removed afterwards either way.
                if (File.Exists(zipFile))
                {
                    returnMsg.IsSuccess = true;
                    returnMsg.ReturnBody = zipFile;
                }
                else
                {
                    returnMsg.ErrorMsg = string.Format("调用上传日志时，上传前的压缩未能成功");
                }

                if (Directory.Exists(logRes))
                {
                    Directory.Delete(logRes, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                returnMsg.ErrorMsg = string.Format("调用上传日志时，发生异常：" + ex?.Message);
            }

            return returnMsg;
        }

        /// <summary>
        /// 删除因为上传日志产生的临时文件
        /// </summary>
        public InvokeMessage DeleteLogTmpFile()
        {
            var returnMsg = new InvokeMessage { IsSuccess = false };

            try
            {
                Logger.Info($"{DateTime.Now} 服务节点调用删除因上传日志产生的临时文件");

                //删除文件
                var logTmpDir = SystemConfigService.GetInstance().SystemConfig.LogConfig.LocalLogPath + "/TmpLog";

                if (Directory.Exists(logTmpDir))
                {
                    Directory.Delete(logTmpDir, true);
                }

                //zip文件的完整路径
                var zipFile = logTmpDir + ".zip";

                //如果zip文件存在，则删除
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }
                returnMsg.IsSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                returnMsg.ErrorMsg = string.Format("服务节点调用删除因上传日志产生的临时文件时，发生异常：" + ex?.Message);
            }

            return returnMsg;
        }

        /// <summary>
        /// 系统临时目录删除文件定时器的回调
        /// </summary>
        private void DeleteTmpDirFileTimer(object state)
        {
            try
            {
                if (!Directory.Exists(ScadaEnvironment.OSCommand.GetSystemTmpDir()))
                {
                    return;
                }

                string[] fileSystemEntries =
                    Directory.GetFileSystemEntries(ScadaEnvironment.OSCommand.GetSystemTmpDir());

                foreach (var fileOrDir in fileSystemEntries)
                {
                    //对文件夹的操作
                    if (Directory.Exists(fileOrDir))
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(fileOrDir);

                        // TotalDays is fractional, so the limit is exactly 72 hours. A folder is
                        // removed with all its contents, whatever their own age.
                        if ((DateTime.Now - directoryInfo.CreationTime).TotalDays >= 3)
                        {
                            Directory.Delete(fileOrDir, true);
                        }
                    }
                    else //对文件的操作
                    {
                        FileInfo fileInfo = new FileInfo(fileOrDir);

                        if ((DateTime.Now - fileInfo.CreationTime).TotalDays >= 3)
                        {
                            File.Delete(fileOrDir);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a file that is still in use, ends this pass. Later entries
                // are retried on the next tick.
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Detaches the handlers before stopping the socket so that no message is dispatched during
        /// shutdown. Each part is checked or set to null, so calling Stop twice is harmless.
        /// </summary>
        public void Stop()
        {
            if (_sockectServer != null)
            {
                _sockectServer.MessageRecevied -= SockectServer_MessageRecevied;
                _sockectServer.Error -= SockectServer_Error;
                _sockectServer.Stop();
                _sockectServer = null;
            }

            // Change(-1, -1) turns off any future callbacks before Dispose. A callback that is
            // already running still runs to its end.
            _deleteTmpDirFileTimer?.Change(-1, -1);
            _deleteTmpDirFileTimer?.Dispose();
            _deleteTmpDirFileTimer = null;

            StopWebApiServer();
        }

        /// <summary>
        /// 当前系统不支持修改IP地址
        /// </summary>
        /// <returns></returns>
        public bool NotSupportIPManager()
        {
            //true 不支持
            return !ScadaEnvironment.OSCommand.IsSupportIPManager();
        }

        /// <summary>
        /// 获取网卡硬件信息（包括IP、子网掩码、DNS、网关等）
        /// </summary>
        /// <returns></returns>
        public List<NetworkInfo> GetNetworkInfo()
        {
            List<NetworkInfo> result = new List<NetworkInfo>();

            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    NetworkInfo info = new NetworkInfo()
                    {
                        Message = NetworkMessage.Success.ToString(),
                        Name = adapter.Name,
                        Description = adapter.Description,
                        PhysicalAddress = adapter.GetPhysicalAddress()?.ToString(),
                        Status = adapter.OperationalStatus.ToString()
                    };

                    // GetIp decides whether this adapter is added, so adapters that the OS command
                    // cannot describe are left out of the result.
                    GetIp(adapter, info, result);
                }
            }

            if (result.Count == 0)
            {
                NetworkInfo info = new NetworkInfo
                {
                    Message = NetworkMessage.Failed.ToString(),
                    Description = $"can not find any Network"
                };
                result.Add(info);
            }

            return result;
        }

        /// <summary>
        /// 获取ip地址以及是否自动获取IP地址
        /// </summary>
        /// <returns></returns>
        private void GetIp(NetworkInterface adapter, NetworkInfo info, List<NetworkInfo> list)
        {
            if (adapter == null || info == null)
            {
                return;
            }

            IPInterfaceProperties properties = adapter.GetIPProperties();

            // An adapter with several addresses of one family keeps only the last one read, so one
            // IPv4 and one IPv6 value are reported per adapter.
            foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
            {
                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)//ipv4地址
                {
                    info.Ipv4 = ip.Address?.ToString();
                    info.SubnetMask = ip.IPv4Mask?.ToString();
                }
                else if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)//ipv6地址
                {
                    info.Ipv6 = ip.Address?.ToString();
                }
            }

            // The IPv4 address found above is passed in, so the address loop must run first. A
            // null result means the adapter is skipped.
            var res = ScadaEnvironment.OSCommand.GetAutoAndDns(adapter.Name, properties, info.Ipv4);
            if (res != null)
            {
                info.IsDHCP = res.Item1;
                info.DnsAuto = res.Item2;
                info.Dns.AddRange(res.Item3);

                //获取网关地址
                foreach (GatewayIPAddressInformation gatewayAddress in properties.GatewayAddresses)
                {
                    info.GatewayAddresses = gatewayAddress.Address?.ToString() == "0.0.0.0" ? "" : gatewayAddress.Address?.ToString();
                    break;
                }

                list.Add(info);
            }
            else
            {
                list.Remove(info);
            }
        }

        /// <summary>
        /// 根据指定的网卡名称及 ipv4地址设置 IP地址 子网掩码 网关 DNS服务器地址
        /// </summary>
        /// <param name="info">网络信息</param>
        /// <param name="dnsAuto">是否自动获取DNS</param>
        /// <param name="dchpAuto">是否自动获取IP</param>
        public InvokeMessage SetIp(NetworkInfo info, bool dnsAuto, bool dchpAuto)
        {
            var invokeMessage = new InvokeMessage { IsSuccess = false };
            if (info == null)
            {
                invokeMessage.ErrorMsg = $"info is empty null";
                invokeMessage.IsSuccess = false;
                return invokeMessage;
            }

            var res = NetworkSetting.SetIPAddress(info.Ipv4, info.EditIpv4, info.SubnetMask, info.GatewayAddresses, info.Dns.ToArray(), dnsAuto, dchpAuto, info.PhysicalAddress);

            invokeMessage.IsSuccess = res;
            return invokeMessage;
        }

        /// <summary>
        /// 修改IP地址为自动获取
        /// </summary>
        /// <param name="name">网卡名字</param>
        /// <param name="identifyIp">确认修改IP的ipv4地址</param>
        /// <param name="dnsAuto">自动获取DNS</param>
        /// <param name="dnsArray">DNS地址</param>
        /// <returns></returns>
        public InvokeMessage EnableDHCP(string name, string identifyIp, bool dnsAuto, List<string> dnsArray)
        {
            var invokeMessage = new InvokeMessage();
            invokeMessage.IsSuccess = false;
            // dnsArray must not be null, because ToArray is called on it before anything else
            // runs.
            invokeMessage.IsSuccess = NetworkSetting.EnableDHCP(name, identifyIp, dnsAuto, dnsArray.ToArray());
            return invokeMessage;
        }

        /// <summary>
        /// 比较安装包与当前Runner的版本号
        /// </summary>
        /// <param name="path">安装包地址</param>
        /// <returns></returns>
        public InvokeMessage CheckInstallerVersion(string path)
        {
            string runnerPackageVersion = string.Empty;

            var invokeMessage = new InvokeMessage { IsSuccess = false };
            try
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    invokeMessage.ErrorMsg = path + "  安装包地址不存在";
                    return invokeMessage;
                }

                // The version is read from the installer's file version resource. An empty value
                // is refused.
                runnerPackageVersion = FileVersionInfo.GetVersionInfo(path).FileVersion;

                if (string.IsNullOrEmpty(runnerPackageVersion))
                {
                    invokeMessage.ErrorMsg = "版本号为空";
                    return invokeMessage;
                }

                var runnerVersion = (GetGatewayInfo() as JObject)["FileVersion"]?.ToString();

                if (string.IsNullOrEmpty(runnerVersion))
                {
                    invokeMessage.ErrorMsg = "当前运行时版本获取失败";
                    return invokeMessage;
                }

                var runner = runnerVersion.Split('.').ToList();
                if (runner.Count >= 4)
                {
                    runner.RemoveAt(2);
                }
                var packageVersion = runnerPackageVersion.Split('.');
                var comparisonResult = true;
                // The loop runs once per installer part and stops at the first part that differs.
                // Runner 2.1.400 against installer 2.1.300 is refused as newer. Runner 2.1.300
                // against 2.1.400 gives success with no message.
                for (int i = 0; i < packageVersion.Length; i++)
                {
                    var runnerVersionNum = Convert.ToUInt64(runner[i]);
                    var packageVersionNum = Convert.ToUInt64(packageVersion[i]);
                    if (runnerVersionNum != packageVersionNum)
                    {
                        if (runnerVersionNum > packageVersionNum)
                        {
                            invokeMessage.ErrorMsg = $"当前运行版本（{runnerVersion}）大于选择版本（{runnerPackageVersion}）\r\n";
                            return invokeMessage;
                        }
                        else if (runnerVersionNum == packageVersionNum)
                        {
                            break;
                        }
                        else
                        {
                            comparisonResult = false;
                            break;
                        }
                    }
                }
                if (comparisonResult)
                {
                    // Equal versions still count as success. The note about equal versions is
                    // added to ErrorMsg so the caller can show it.
                    invokeMessage.ErrorMsg += $"当前运行版本（{runnerVersion}）与选择版本（{runnerPackageVersion}）相同\r\n";
                }
            }
            catch (Exception ex)
            {
                invokeMessage.ErrorMsg = ex.ToString();
                invokeMessage.IsSuccess = false;
                return invokeMessage;
            }

            invokeMessage.IsSuccess = true;
            return invokeMessage;
        }
    }
}
