/*
 * Start and stop logic that the host calls. Start reports the process to a local multi-process
 * manager on port 7696 as starting. It then begins license checking, loads and starts the project
 * through StartService, reports it as running, and starts a heartbeat to the same manager every 60
 * s. Stop stops the project, cancels the heartbeat token and reports the stopped status.
 */
using ZALVIRIO.SCADA;
using ZALVIRIO.SCADA.Helper.OS;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Server;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MELLARIARunner.Helper;
using ObtaRia;

namespace MELLARIARunner
{
    /// <summary>
    /// 服务启动类
    /// </summary>
    public class Service
    {
        private readonly AuthHelper _authHelper = new AuthHelper();
        /// <summary>
        /// Cancelled by Stop. Heartbeat passes it to each Task.Run, so the next scheduled beat does
        /// not start after cancellation.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        private StartService service;

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="projectPath"></param>
        public void Start(string projectPath)
        {
            Logger.Info("SMDC正在启动");


            Register("正在启动");

            //在程序启动的时候创建一个OSCommand的单例
            OSCommand osCommand = OSCommand.GetNewOSCommand();

            _authHelper.Start();

            // The constructor loads and starts the project synchronously. The running status is
            // reported only after it returns, even when start-up failed and was only logged.
            service = new StartService(projectPath);

            Register("正在运行");

            // Not awaited: each beat schedules the next, so this one call keeps the heartbeat
            // going.
            Heartbeat();

            Logger.Info("SMDC启动完成");
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            Logger.Info("SMDC正在停止");

            service?.StopServer();
            cancellationTokenSource.Cancel();
            Register("停止");

            Logger.Info("SMDC停止完成");
        }

        /// <summary>
        /// 注册SMDC到新的多进程管理器
        /// </summary>
        private static void Register(string status)
        {
            try
            {
                // A null server host throws here; the catch logs it and start-up goes on. The
                // version is the project's Tag.Version value, or 0.0.0 when the project or the tag
                // is missing or is not an ITag.
                var project = ServerHostManager.GetServerHost().Project;
                string version = "0.0.0";
                if (project != null && project.Objects.TryGetValue("Tag.Version", out var obj))
                {
                    if (obj is ITag tagObj)
                    {
                        version = (tagObj.Value).ToString();
                    }
                }

                var url = @$"http://localhost:7696/MultiProcess/RegisterProcess?";
                var processPath = Environment.CurrentDirectory;
                var processId = Environment.ProcessId;
                url = @url +
                    @$"processPath={processPath}&processId={processId}&version={version}&status={status}";

                HttpClient httpClient = new HttpClient();
                Logger.Info("注册url：" + url);
                // Fire and forget: the caller does not wait for the response, and the continuation
                // logs the finished task serialized to JSON.
                httpClient.GetAsync(url).ContinueWith(t =>
                {
                    Logger.Info("注册结果：" + JsonConvert.SerializeObject(t));
                });
            }
            catch (Exception e)
            {
                Logger.Error("注册smdc到多进程管理器失败，原因：" + e);
            }
        }

        private Task Heartbeat()
        {
            return Task.Run(async () =>
            {
                try
                {
                    var project = ServerHostManager.GetServerHost().Project;
                    string version = "0.0.0";
                    if (project != null && project.Objects.TryGetValue("Tag.Version", out var obj))
                    {
                        if (obj is ITag tagObj)
                        {
                            version = (tagObj.Value).ToString();
                        }
                    }
                    var url = @$"http://localhost:7696/MultiProcess/Heartbeat?";
                    var processPath = Environment.CurrentDirectory;
                    var processId = Environment.ProcessId;
                    url = @url +
                        @$"processPath={processPath}&processId={processId}&version={version}";

                    HttpClient httpClient = new HttpClient();
                    // The 3-second timeout keeps a beat from hanging when the manager does not
                    // answer.
                    httpClient.Timeout = new TimeSpan(0, 0, 3);
                    Logger.Debug("心跳url：" + url);
                    var result = await httpClient.GetAsync(url);
                    Logger.Debug("心跳结果：" + JsonConvert.SerializeObject(result));
                }
                catch (Exception e)
                {
                    Logger.Error("smdc心跳失败，原因：" + e);
                }
                finally
                {
                    // The next beat follows 60 s after this one ends, whether it succeeded or not.
                    // The delay cannot be cancelled, but the following Task.Run is skipped once
                    // the token is cancelled.
                    await Task.Delay(60000);
                    Heartbeat();
                }
            }, cancellationTokenSource.Token);
        }
    }
}
