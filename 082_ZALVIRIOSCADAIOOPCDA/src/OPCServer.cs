/*
 * Wraps a GodSharp OPC DA client for one OpcDaDevice. Connect builds a single subscribed group
 * from the device's readable registers and opens it through the OPC Automation client. If the
 * failure text matches known COM errors, it falls back to the OPC .NET API client. Data-change
 * callbacks stamp LastChangeTime and are re-raised as OPCUADataChanged, and server shutdown
 * callbacks are re-raised as ShutdownRequested. DisConnect and Dispose share one path: it
 * disconnects the client on a worker thread, waits up to 120 seconds, then drops the client so the
 * next Connect builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;
using GodSharp.Opc.Da;
using GodSharp.Opc.Da.Options;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ZALVIRIO.SCADA.IO.OPCDA
{
    // Inside ZALVIRIO.SCADA the name Tag is the namespace ZALVIRIO.SCADA.Tag; the DA item is meant.
    using Tag = GodSharp.Opc.Da.Options.Tag;

    public class OPCServer : IDisposable
    {
        #region 变量
        /// <summary>
        /// Null until the first Connect and again after Dispose; Connect uses this to decide
        /// whether to build a client, and IsClosed uses it to report closed.
        /// </summary>
        private IOpcDaClient _opcServer;
        private IConnectionPoint _shutDownPoint;
        private int _shutDownCookie;
        private readonly OpcDAConfig _opcDaConfig;
        private readonly OpcDaDevice _opcDaDevice;
        private Thread _disconnectThread;
        private Thread _disposeThread;
        /// <summary>
        /// Set by CheckDisconnect and cleared by the worker or by the timeout. It tells the waiting
        /// caller the worker is done and makes overlapping Dispose calls return early.
        /// </summary>
        private bool isDisconnect = false;
        /// <summary>
        /// Only CheckDispose sets this, and Dispose returns early while it is true.
        /// </summary>
        private bool isDisposed = false;
        #endregion

        /// <summary>
        /// Raised from the client's data-change callback with a null sender; OpcDaDevice subscribes
        /// before scanning starts.
        /// </summary>
        public event EventHandler<OPCData> OPCUADataChanged;
        /// <summary>
        /// ConnStatus is set to true on a successful connect and never reset in this class, so
        /// after one success this is true only while _opcServer is null, as after Dispose.
        /// </summary>
        public bool IsClosed => _opcServer == null || (!_opcServer.Connected && !ConnStatus);
        #region 属性
        public string ServerName { get; set; }
        public bool ConnStatus { get; private set; }
        /// <summary>
        /// Refreshed by every connect attempt and every data change; the device watchdog reads it
        /// to detect 120 seconds without data.
        /// </summary>
        public DateTime LastChangeTime { get; private set; } = DateTime.Now;
        #endregion
        #region 公开方法
        public OPCServer(OpcDAConfig opcDaConfig, OpcDaDevice device)
        {
            _opcDaConfig = opcDaConfig;
            ServerName = _opcDaConfig.ServerHost;
            _opcDaDevice = device;
        }
        /// <summary>
        /// Builds a client only when none exists, so a retry after a failure that left a client
        /// just calls Connect on it again. On failure it returns whether a client exists and
        /// reports connected. If the fallback throws, the exception leaves this method.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (_opcServer == null)
                {
                    int resultID = 1;
                    // Item client handles start at 100000 and grow by one per added tag.
                    int handleClient = 100000;
                    // Write-only addresses are kept out of the subscription.
                    var addrs = _opcDaDevice.Addresses.Values.Where(o => o.RwMode != Common.Helper.ReadWriteMode.WriteOnly);
                    List<string> regs = new List<string>();
                    int idx = 1;
                    List<GroupData> groupDatas = new List<GroupData>();
                    // The name is always "group0" because groupDatas is still empty here.
                    GroupData groupData = new GroupData
                    {
                        Name = "group" + groupDatas.Count,
                        UpdateRate = 1000,
                        ClientHandle = resultID,
                        IsSubscribed = true,
                        Tags = new List<Tag>()
                    };
                    foreach (var addr in addrs)
                    {
                        // Blank registers and repeats are skipped. For example, registers A, B, A,
                        // blank give two tags: A with handle 100000 and B with 100001.
                        if (!string.IsNullOrWhiteSpace(addr.Register) && !regs.Contains(addr.Register))
                        {
                            groupData.Tags.Add(new Tag(addr.Register, handleClient, VarEnum.VT_EMPTY));
                            handleClient++;
                            idx++;
                            regs.Add(addr.Register);
                        }
                    }
                    // With no readable registers, no group is added and the server is created with
                    // an empty group list.
                    if (groupData.Tags.Count > 0)
                    {
                        groupDatas.Add(groupData);
                    }
                    // The server entry gets a fresh GUID name each time it is built.
                    ServerData daServer = new ServerData
                    {
                        Name = Guid.NewGuid().ToString(),
                        Host = _opcDaConfig.ServerHost,
                        ProgId = _opcDaConfig.ProgramId,
                        Groups = groupDatas
                    };
                    Logger.Info(_opcDaDevice.FullName + " 开始连接" + daServer.Host + "/" + daServer.ProgId);
                    _opcServer = DaClientFactory.Instance.CreateOpcAutomationClient(new DaClientOptions(daServer, OnDataChangedHandler, OnShoutdownHandler, OnAsyncReadCompletedHandler, OnAsyncWriteCompletedHandler));
                }
                // Runs for both a newly built client and an existing one.
                _opcServer.Connect();
                ConnStatus = true;
                Logger.Info($"设备 {_opcDaDevice.FullName}连接opcda 成功, conn status:{_opcServer.Connected}");
            }
            catch (Exception ex)
            {
                Logger.Warn("设备 " + _opcDaDevice.FullName + "连接opcda " + _opcDaConfig.ServerHost + " 失败");
                Logger.WarnException(ex);
                var msg = ex.ToString();
                // The fallback is chosen by text matching on the whole exception string, inner
                // exceptions included. The matches are the E_FAIL COM message, E_ACCESSDENIED, or
                // a localized COM activation error; any other failure just returns.
                if (msg.Contains("Error HRESULT E_FAIL has been returned from a call to a COM component") ||
                    msg.Contains("E_ACCESSDENIED") ||
                    msg.Contains("因为配置标识不正确，系统无法开始服务器进程"))
                {
                    Logger.Info("设备 " + _opcDaDevice.FullName + " OPCAutomation连接失败，尝试用OPCDA.APINET连接");
                    ConnectWithApiNet();
                }
                // Set even on failure, which gives a fresh 120-second window before the device
                // watchdog treats the connection as stale.
                LastChangeTime = DateTime.Now;
                return _opcServer != null && _opcServer.Connected;
            }
            LastChangeTime = DateTime.Now;
            return true;
        }
        /// <summary>
        /// Fallback connection through the OPC .NET API client. It first tears down any existing
        /// client through DisConnect, which waits for the disconnect worker and nulls _opcServer.
        /// It then rebuilds the same single group as Connect.
        /// </summary>
        private void ConnectWithApiNet()
        {
            try
            {
                DisConnect();
                int resultID = 1;
                int handleClient = 100000;
                List<string> regs = new List<string>();
                var addrs = _opcDaDevice.Addresses.Values.Where(o => o.RwMode != Common.Helper.ReadWriteMode.WriteOnly);
                int idx = 1;
                List<GroupData> groupDatas = new List<GroupData>();
                GroupData groupData = new GroupData
                {
                    Name = "group" + groupDatas.Count,
                    UpdateRate = 1000,
                    ClientHandle = resultID,
                    IsSubscribed = true,
                    Tags = new List<Tag>()
                };
                foreach (var addr in addrs)
                {
                    if (!string.IsNullOrWhiteSpace(addr.Register) && !regs.Contains(addr.Register))
                    {
                        groupData.Tags.Add(new Tag(addr.Register, handleClient, VarEnum.VT_EMPTY));
                        handleClient++;
                        idx++;
                        regs.Add(addr.Register);
                    }
                }
                if (groupData.Tags.Count > 0)
                {
                    groupDatas.Add(groupData);
                }
                ServerData daServer = new ServerData
                {
                    Name = Guid.NewGuid().ToString(),
                    Host = _opcDaConfig.ServerHost,
                    ProgId = $"{_opcDaConfig.ProgramId}/{{{_opcDaConfig.CLSID.ToString()}}}",
                    Groups = groupDatas
                };
                Logger.Info(_opcDaDevice.FullName + " 开始连接" + daServer.Host + "/" + daServer.ProgId);
                _opcServer = DaClientFactory.Instance.CreateOpcNetApiClient(new DaClientOptions(daServer, OnDataChangedHandler, OnShoutdownHandler, OnAsyncReadCompletedHandler, OnAsyncWriteCompletedHandler));
                _opcServer.Connect();
                ConnStatus = true;
                Logger.Info($"设备 {_opcDaDevice.FullName}连接opcda 成功, conn status:{_opcServer.Connected}");
            }
            catch (Exception ex)
            {
                var msg = ex.ToString();
                // The same three messages are rethrown as a plain Exception holding the full text,
                // so the caller of Connect sees them; anything else is only logged.
                if (msg.Contains("Error HRESULT E_FAIL has been returned from a call to a COM component") ||
                    msg.Contains("E_ACCESSDENIED") ||
                    msg.Contains("因为配置标识不正确，系统无法开始服务器进程"))
                {
                    throw new Exception(msg);
                }
                Logger.Warn($"设备 {_opcDaDevice.FullName}连接opcda 订阅点位异常{ex}");
            }
        }
        /// <summary>
        /// Asks every group of the current client to refresh asynchronously, so current values come
        /// back through the data-change callback. Each group's failure is logged on its own, so one
        /// failure does not stop the rest. Does nothing without a client.
        /// </summary>
        public void Refresh()
        {
            if (_opcServer != null)
            {
                foreach (var group in _opcServer.Groups.Values)
                {
                    try
                    {
                        Logger.Info(_opcDaDevice.FullName + " " + group.Group.Name + " 刷新点位");
                        group.RefreshAsync();
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"{_opcDaDevice.FullName} 刷新点位异常：{ex}");
                    }
                }
            }
        }
        #endregion

        private void OnAsyncWriteCompletedHandler(AsyncWriteCompletedOutput obj)
        {
        }

        private void OnAsyncReadCompletedHandler(AsyncReadCompletedOutput obj)
        {
        }

        /// <summary>
        /// Server shutdown notification, forwarded as ShutdownRequested; OpcDaDevice handles it by
        /// shutting itself down.
        /// </summary>
        private void OnShoutdownHandler(Server arg1, string reason)
        {
            Logger.Info("设备 " + _opcDaDevice.FullName + "断开opcda 连接, 原因：" + reason);
            ShutdownRequested?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Every change, including one for an item the device does not map, resets the staleness
        /// clock before the event is raised.
        /// </summary>
        private void OnDataChangedHandler(DataChangedOutput obj)
        {
            LastChangeTime = DateTime.Now;
            OPCUADataChanged?.Invoke(null, new OPCData(obj));
        }
        /// <summary>
        /// Same path as Dispose.
        /// </summary>
        public void DisConnect()
        {
            Dispose();
        }
        /// <summary>
        /// Returns at once, with a log entry, while a disconnect or dispose is already running.
        /// Otherwise it blocks the caller until the worker finishes or 120 seconds pass. It then
        /// sets _opcServer to null, so IsClosed reports closed and the next Connect creates a new
        /// client.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (isDisconnect || isDisposed)
                {
                    Logger.Warn(_opcDaDevice.FullName + " 正在停止opc连接");
                    return;
                }
                CheckDisconnect();
                _opcServer = null;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }
        /// <summary>
        /// Runs DisconnectOpcServer on its own thread and polls the shared flag every 50 ms, so a
        /// hung COM disconnect holds the caller at most about 120 seconds. On timeout it tries to
        /// abort the thread, logs any exception from that, and clears the flag so later Dispose
        /// calls are not refused.
        /// </summary>
        private void CheckDisconnect()
        {
            isDisconnect = true;
            var start = DateTime.Now;
            _disconnectThread = new Thread(DisconnectOpcServer);
            _disconnectThread.Start();
            while (true)
            {
                if (!isDisconnect)
                {
                    break;
                }
                if ((DateTime.Now - start).TotalSeconds > 120)
                {
                    Logger.Warn("设备 " + _opcDaDevice.FullName + "断开opcda 连接超过120秒");
                    try
                    {
                        _disconnectThread.Abort();
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"设备 {_opcDaDevice.FullName} _disconnectThread Abort{ex}");
                    }
                    isDisconnect = false;
                    break;
                }
                Thread.Sleep(50);
            }
            _disconnectThread = null;
        }

        /// <summary>
        /// Works like CheckDisconnect but runs DisposeOpcServer. On a 120-second timeout it ends
        /// the whole process with Environment.Exit(0) instead of aborting the thread.
        /// </summary>
        private void CheckDispose()
        {
            isDisposed = true;
            var start = DateTime.Now;
            _disposeThread = new Thread(DisposeOpcServer);
            _disposeThread.Start();
            while (true)
            {
                if (!isDisposed)
                {
                    break;
                }
                if ((DateTime.Now - start).TotalSeconds > 120)
                {
                    Logger.Warn("设备 " + _opcDaDevice.FullName + "断开opcda 连接超过120秒");
                    try
                    {
                        Environment.Exit(0);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"设备 {_opcDaDevice.FullName} _disposeThread Abort{ex}");
                    }
                    isDisposed = false;
                    break;
                }
                Thread.Sleep(50);
            }
            _disposeThread = null;
        }
        /// <summary>
        /// The null-conditional calls allow a missing client. The flag is cleared after the try
        /// block, whether the disconnect succeeds or throws, which releases the waiting caller.
        /// </summary>
        private void DisconnectOpcServer()
        {
            try
            {
                _opcServer?.Disconnect();
                _opcServer?.Dispose();
                Logger.Info($"设备 {_opcDaDevice.FullName}断开opcda 连接");
            }
            catch (Exception ex)
            {
                Logger.Warn($"{_opcDaDevice.FullName} Disconnect fail:{ex}");
            }
            isDisconnect = false;
        }
        /// <summary>
        /// Clears isDisposed only when Dispose returns normally; after an exception, the
        /// CheckDispose loop keeps waiting until its timeout.
        /// </summary>
        private void DisposeOpcServer()
        {
            try
            {
                _opcServer.Dispose();
                Logger.Info($"设备 {_opcDaDevice.FullName} Dispose");
                isDisposed = false;
            }
            catch (Exception ex)
            {
                Logger.Warn($"{_opcDaDevice.FullName} Dispose fail:{ex}");
            }
        }

        public event EventHandler ShutdownRequested;
        /// <summary>
        /// Lets outside code raise ShutdownRequested with a logged reason, just as a server
        /// shutdown callback does.
        /// </summary>
        public void ShutdownRequest(string reason)
        {
            Logger.Warn($"{_opcDaConfig.ServerHost} 断开连接：{reason}");
            ShutdownRequested?.Invoke(this, new EventArgs());
        }
        public DANode Browse()
        {
            return new DANode();
        }
    }
}
