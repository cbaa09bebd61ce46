using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// 通讯端口
    /// </summary>
    public abstract class SocketListener : ISocketListener
    {
        #region 事件

        public event NewClientAcceptHandler NewClientAccepted;     //发生新的连接事件

        public event ErrorHandler Error;        //发生异常事件

        public event EventHandler Stopped;      //通讯端口停止事件

        #region 事件触发器
        protected void OnError(Exception e)
        {
            // The error is only delivered to subscribers; with no subscriber it is dropped.
            this.Error?.Invoke(this, e);
        }

        protected void OnError(string errorMessage)
        {
            OnError(new Exception(errorMessage));
        }

        /// <summary>
        /// 发生新的连接事件触发器
        /// </summary>
        /// <param name="socket">套接字</param>
        /// <param name="state">状态</param>
        protected virtual void OnNewClientAccepted(Socket socket, object state)
        {
            // Subclasses may override this to filter or wrap accepted sockets before subscribers
            // see them.
            this.NewClientAccepted?.Invoke(this, socket, state);
        }

        /// <summary>
        /// 异步发生新的连接事件触发器
        /// </summary>
        /// <param name="socket">套接字</param>
        /// <param name="state">状态</param>
        protected void OnNewClientAcceptedAsync(Socket socket, object state)
        {
            // Unlike OnNewClientAccepted, this raises the event on a pool thread and does not
            // guard against a null handler list.
            Task.Factory.StartNew(() => NewClientAccepted.Invoke(this, socket, state));
        }

        /// <summary>
        /// 停止触发器
        /// </summary>
        protected void OnStopped()
        {
            Stopped?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #endregion

        #region 属性

        /// <summary>
        /// 接收缓冲区大小
        /// </summary>
        public int NetReceiveBufferSize { get; set; }

        /// <summary>
        /// IP地址和端口号
        /// </summary>
        [JsonIgnore]
        public IPEndPoint LocalIpEndPoint { get; set; }

        /// <summary>
        /// 监听端口
        /// </summary>
        public int ListenPort => LocalIpEndPoint?.Port ?? 0;

        /// <summary>
        /// 线程等待队列
        /// </summary>
        public int BackLog { get; set; }

        /// <summary>
        /// 套接字类型
        /// </summary>
        public SocketMode SocketMode { get; protected set; }

        /// <summary>
        /// 套接字
        /// </summary>
        public Socket ListenSocket { get; protected set; }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="localEndPoint">本机IP地址和端口号</param>
        /// <param name="backLog">线程等待队列</param>
        protected SocketListener(IPEndPoint localEndPoint, int backLog)
        {
            // The endpoint is stored as given; a null endpoint makes ListenPort report 0.
            LocalIpEndPoint = localEndPoint;
            BackLog = backLog;
        }

        /// <summary>
        /// 启动通讯端口
        /// </summary>
        /// <returns>启动状态</returns>
        public abstract bool Start();

        /// <summary>
        /// 停止通讯端口
        /// </summary>
        public abstract void Stop();
    }
}
