/*
 * Abstract base for a communication channel. Subclasses supply the transport: open, close, read,
 * write, available bytes and a sharing key. The base class holds the shared ChannelConfig and
 * tracks Status, raising IO events on the server's event manager when the channel enters or leaves
 * Normal. It also picks a sync or async work mode from the configuration, the parent device type
 * and the threading flag. OnFailed marks the channel failed before raising Failed. The internal
 * Read pulls whatever Available reports in a single call. Dispose disposes the base, then closes
 * and exits the channel.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.IOCore.Command;
using System;

namespace ZALVIRIO.SCADA.IOCore.Channel
{
    [JsonConverter(typeof(BaseJsonConverter<Channel>))]
    public abstract class Channel : BaseObject
    {
         #region fields

        private ChannelConfig _channelConfig;
        private ChannelStatus _status;

        #endregion

        #region propty
        /// <summary>
        /// 通道本地配置
        /// </summary>
        public abstract ChannelExConfig LocalConfig { get; set; }
        /// <summary>
        /// 通道远端配置
        /// </summary>
        public abstract ChannelExConfig RemoteConfig { get; set; }
        /// <summary>
        /// 通道公共配置
        /// </summary>
        public ChannelConfig ChannelConfig  
        {  
            get  
            {
                // The getter never returns null: if null was assigned, the next read stores and
                // returns a fresh default config.
                return _channelConfig ?? (_channelConfig = new ChannelConfig());
            }  
            set  
            {
                _channelConfig = value;
            }  
        }
        #endregion
        /// <summary>
        /// 是否启用通道共享
        /// </summary>
        public virtual bool EnableShared { get; set; }
        [JsonIgnore]
        public ChannelStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Only real changes are handled, so assigning the current value raises nothing.
                // Leaving Normal raises ChannelError, and entering Normal from any other state
                // raises ChannelConnected. A move between two non-Normal states raises nothing.
                // For example, Normal→Failure raises ChannelError, Failure→UnKnown raises nothing,
                // and UnKnown→Normal raises ChannelConnected.
                if (_status != value)
                {
                    var oldValue = _status;
                    // The field is updated before an event is triggered, so anything that reads
                    // Status during the event sees the new value.
                    _status = value;

                    if (oldValue == ChannelStatus.Normal)
                        ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(new EventInfo { ModuleName = "IO", EventName = "ChannelError" }, new EventArg { FullName = FullName });
                    else if (_status == ChannelStatus.Normal)
                        ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(new EventInfo { ModuleName = "IO", EventName = "ChannelConnected" }, new EventArg { FullName = FullName });
                }
            }
        }

        /// <summary>
        /// Only code in this assembly can set it; VirtualChannel reports it as its connection
        /// state.
        /// </summary>
        [JsonIgnore] public bool IsRunning { get; internal set; }

        [JsonIgnore]
        public IOController Owner { get; set; }

        #region events

        public event EventHandler DataArrived;

        public event EventHandler Failed;

        #endregion

        #region method

        public abstract void Init();
        public abstract void BeforeOpen();
        public abstract InvokeResult Open();
        public abstract InvokeResult BeginOpen(AsyncCallback callback, object state);
        public abstract InvokeResult Close();
        public abstract void AfterClose();
        public abstract void Exit();
        [JsonIgnore]
        public abstract bool IsConnected { get; }

        protected virtual void OnDataArrived(EventArgs e)
        {
            // Copying the delegate to a local means an unsubscribe on another thread cannot null
            // it between the check and the call.
            var handler = DataArrived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnFailed(EventArgs e)
        {
            // Status is set first, so a channel that was Normal raises the ChannelError event
            // before Failed subscribers run.
            Status = ChannelStatus.Failure;
            Logger.Trace($"Channel:{this.Name} Event Failed IOController:{Owner?.Identity}");
            var handler = Failed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// 通道共享键
        /// </summary>
        /// <returns></returns>
        public abstract string SharedKey();

        [JsonIgnore]
        public abstract int Available { get; }
        public abstract int Read(byte[] buffer, int offset, int size);

        /// <summary>
        /// Reads everything Available reports in one call and returns null when nothing is waiting.
        /// A short read is trimmed: for example, if Available is 10 but Read returns 7, the result
        /// is a 7-byte copy.
        /// </summary>
        internal byte[] Read()
        {
            int availableLen = Available;
            if (availableLen <= 0)
                return null;
            byte[] buff = new byte[availableLen];
            int actualLen = Read(buff, 0, availableLen);
            if (actualLen != availableLen)
            {
                byte[] rst = new byte[actualLen];
                Array.Copy(buff, rst, actualLen);
                return rst;
            }
            return buff;
        }

        public abstract InvokeResult Write(byte[] data);

        /// <summary>
        /// Sync stays Sync. Asyn is kept only for a RealDevice parent in multi-thread mode and
        /// otherwise falls back to Sync. Auto is decided by CalculateAutoMode, and any other value
        /// yields Sync. Because IsSingleThread defaults to true, Asyn gives Sync unless that flag
        /// is cleared.
        /// </summary>
        public ChannelMode GetWorkMode()
        {
            var result = ChannelMode.Sync;
            switch (this.ChannelConfig.ChannelMode)
            {
                case ChannelMode.Sync:
                    result = ChannelMode.Sync;
                    break;
                case ChannelMode.Asyn:
                    {
                        if (Parent is ZALVIRIO.SCADA.IOCore.Device.RealDevice && IsSingleThread == false)
                        {
                            result = ChannelMode.Asyn;
                        }
                        else
                        {
                            result = ChannelMode.Sync;
                        }
                        break;
                    }
                case ChannelMode.Auto:
                    result = CalculateAutoMode();
                    break;
            }
            return result;
        }

        private ChannelMode CalculateAutoMode()
        {
            ChannelMode result;
            // Single-thread mode or an EventPush parent forces Sync. When IsSingleThread is false
            // the cast to BaseDevice runs, so Parent must then be a BaseDevice or the cast throws.
            if (IsSingleThread || ((ZALVIRIO.SCADA.IOCore.Device.BaseDevice)Parent).ControlType == ZALVIRIO.SCADA.IOCore.Device.ControlStrategy.EventPush)
            {
                result = ChannelMode.Sync;
            }
            else if (Parent is ZALVIRIO.SCADA.IOCore.Device.RealDevice)
            {
                result = ChannelMode.Asyn;
            }
            else
            {
                result = ChannelMode.Sync;
            }
            return result;
        }
        /// <summary>
        /// 是否单线程模式
        /// </summary>
        public virtual bool IsSingleThread { get; set; } = true;

        public override void Dispose()
        {
            base.Dispose();

            // Close runs before Exit, and both run after base.Dispose.
            this.Close();
            this.Exit();
        }
        #endregion
    }
}
