/*
 * Wraps a serial port as a Channel, taking line settings from a SerialConfig and timeouts and
 * buffer sizes from ChannelConfig. Channels can share one port: Open reuses the port held by the
 * session registered under the same COM name in the DAQManager two levels up. Only the channel
 * that actually opens the port registers that session and relays its DataReceived to
 * OnDataArrived. Close mirrors this: a sharing channel only drops its reference, while the owner
 * removes the session, unsubscribes and disposes the port.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics.Contracts;
using System.IO.Ports;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Monitor;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public class SerialChannel : Channel
    {
        public override string ClassType { get; set; } = typeof(SerialChannel).FullName + "," +
                                                         typeof(SerialChannel).Assembly.ManifestModule.Name;

        private ISerialPort _serialPort;
        private SerialConfig _serialConfig;

        public override ChannelExConfig LocalConfig
        {
            get { return _serialConfig ?? (_serialConfig = new SerialConfig()); }
            set { _serialConfig = value as SerialConfig; }
        }

        public override ChannelExConfig RemoteConfig { get; set; }

        /// <summary>
        ///  是否已连接
        /// </summary>
        [JsonIgnore]
        public override bool IsConnected
        {
            get
            {
                return _serialPort != null && _serialPort.IsOpen;
            }
        }

        /// <summary>
        ///  可用字节数
        /// </summary>
        [JsonIgnore]
        public override int Available
        {
            get
            {
                // Returns 0 while no port is held or the port is closed.
                if (!IsConnected)
                    return 0;
                return _serialPort.BytesToRead;
            }
        }

        [JsonIgnore]
        public ISerialPort SerialPort
        {
            get { return _serialPort; }
        }

        /// <summary>
        ///  构造函数
        /// </summary>
        public SerialChannel()
        {
            // Serial channels are shareable, which lets several of them reuse one port.
            EnableShared = true;
        }

        #region override

        /// <summary>
        ///  初始化，做一些预加工操作
        /// </summary>
        public override void Init()
        {
            // Ensures a config exists, with defaults, before Open reads it.
            if (_serialConfig == null)
                _serialConfig = new SerialConfig();
        }

        /// <summary>
        ///  Open之前执行的操作
        /// </summary>
        public override void BeforeOpen()
        {
        }

        /// <summary>
        ///  连接
        /// </summary>
        public override InvokeResult Open() {
            var result = new InvokeResult();
            try  {
                // The session key is the COM name, which matches SharedKey. If the registered
                // session is not a SerialChannel, the cast gives null and a new port is created
                // below.
                if (Parent?.Parent is DAQManager daqManager && daqManager.Sessions.ContainsKey(_serialConfig.ComPort)) {
                    _serialPort = (daqManager.Sessions[_serialConfig.ComPort] as SerialChannel)?.SerialPort;
                }
                if (_serialPort == null) {
                    // Creates the platform-specific port from the config and channel settings.
                    _serialPort = SerialPortManager.GetSerialPort(new SerialPortInfo {
                        PortName = _serialConfig.ComPort,
                        Parity = _serialConfig.Parity,
                        BaudRate = _serialConfig.BaudRate,
                        DataBits = _serialConfig.DataBits,
                        StopBits = _serialConfig.StopBits,
                        Handshake = _serialConfig.Handshake,
                        RtsEnable = _serialConfig.RtsEnable,
                        DtrEnable = _serialConfig.DtrEnable,
                        ReadTimeout = ChannelConfig.ReadTimeout,
                        WriteTimeout = ChannelConfig.WriteTimeOut,
                        ReadBufferSize = ChannelConfig.ReadBufferSize,
                        WriteBufferSize = ChannelConfig.WriteBufferSize
                    });
                }
                // Only the channel that opens the port registers the session and subscribes to
                // DataReceived. If the port is already open, this channel keeps the shared reference
                // and returns success.
                if (!_serialPort.IsOpen) {
                    _serialPort.Open();
                    (Parent?.Parent as DAQManager)?.AddSession(_serialPort.PortName, this, false);
                    _serialPort.DataReceived += SerialDataReceived;
                }
                // Status is Normal whether this channel opened the port or reused one that was
                // already open.
                Status = ChannelStatus.Normal;
            }
            catch (Exception ex)
            {
                // Any exception from creating or opening the port marks the channel Failure and
                // returns the message with IsSuccess false.
                Status = ChannelStatus.Failure;
                result.IsSuccess = false;
                result.Message = ex.Message;
            }
            return result;
        }

        private void SerialDataReceived(object sender, CustomSerialPortDataReceivedEventArgs e) {
            OnDataArrived(e);
        }

        /// <summary>
        ///  关闭
        /// </summary>
        public override InvokeResult Close()
        {
            var result = new InvokeResult();
            try {
                // With no port assigned there is nothing to close, and the result reports success.
                if (_serialPort == null)
                    return result;
                // A channel that reuses another channel's port only drops its reference.
                if (Parent?.Parent is DAQManager daqManager && daqManager.Sessions.ContainsKey(_serialPort.PortName)
                    && !ReferenceEquals(daqManager.Sessions[_serialPort.PortName], this)) {
                    _serialPort = null;
                    Status = ChannelStatus.UnKnown;
                    return result;
                }
                (Parent?.Parent as DAQManager)?.RemoveSession(_serialPort.PortName);
                _serialPort.DataReceived -= SerialDataReceived;
                _serialPort.Dispose();
                _serialPort = null;
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings, and Status still ends UnKnown.
                Logger.Warn(ex.ToString());
                result.IsSuccess = false;
                result.Message = ex.Message;
            }
            Status = ChannelStatus.UnKnown;
            return result;
        }

        /// <summary>
        ///  Close之后执行的操作
        /// </summary>
        public override void AfterClose()
        {
        }

        /// <summary>
        /// 释放或关联的非托管资源，附加的清理操作
        /// </summary>
        public override void Exit()
        {
        }

        /// <summary>
        /// 将数据写入数据通道
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override InvokeResult Write(byte[] data)
        {
            var result = new InvokeResult();
            // Null or empty data is rejected before the port is touched.
            if (data == null || data.Length == 0)
            {
                result.IsSuccess = false;
                result.Message = "send data is empty";
                return result;
            }
            try
            {
                // The data is reported to the monitor before writing, so it is recorded even if
                // the write fails. Only InvalidOperationException, which SerialPort throws for a
                // closed port, raises OnFailed; other errors only fill the result.
                Owner.ChannelMonitorData(DataOrientation.Send, data);
                _serialPort.Write(data, 0,  data.Length);
            }
            catch (Exception ex) {
                result.IsSuccess = false;
                result.Message = ex.Message;
                if (ex is InvalidOperationException) {
                    OnFailed(EventArgs.Empty);
                }
            }
            return result;
        }

        /// <summary>
        /// 从数据通道读取数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public override int Read(byte[] buffer, int offset, int size) {
            if (buffer == null)
            {
                Logger.Error(" buffer is null"); 
                return 0;
            }

            // Rejects ranges outside the buffer; for example offset 8 with size 4 on a 10-byte
            // buffer fails because 12 > 10.
            if (offset < 0 || size < 0 || offset + size > buffer.Length) {
                Logger.Error(" buffer is out of range");
                return 0;
            }
            try {
                // The monitor gets the whole buffer, not only the bytes read. Other errors, such
                // as a read timeout, return 0; only InvalidOperationException raises OnFailed.
                int result = _serialPort.Read(buffer, offset, size);
                Owner.ChannelMonitorData(DataOrientation.Receive, buffer);
                return result;
            }
            catch (Exception ex) {
                if (ex is InvalidOperationException) {
                    OnFailed(EventArgs.Empty);
                }
            }
            return 0;
        }

        /// <summary>
        /// 返回通道标识
        /// </summary>
        /// <returns></returns>
        public override string SharedKey() {
            // Always a non-empty COM name, because LocalConfig and ComPort both fill in defaults.
            return (LocalConfig as SerialConfig)?.ComPort;
        }

        /// <summary>
        /// 异步连接
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        public override InvokeResult BeginOpen(AsyncCallback callback, object state)
        {
            // Opens synchronously, then calls the callback on the calling thread with [result,
            // state], the same shape NetChannel's OpenCallback passes on.
            var result = Open();
            callback(new ConnectAsyncResult(new object[] { result, state }));
            return result;
        }
        #endregion

        public override string ToString()
        {
            // Formats as Name, the config fields, then Description, and trims the trailing comma
            // left by an empty Description. For example:
            // "Port1,COM3,9600,None,8,One,None,True,True".
            var temp = (SerialConfig)LocalConfig;
            var result = Name + "," + temp + "," + Description;
            while (result.EndsWith(","))
            {
                result = result.Remove(result.Length - 1, 1);
            }
            return result;
        }
    }
}
