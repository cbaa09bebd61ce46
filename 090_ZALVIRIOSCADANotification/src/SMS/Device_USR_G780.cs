/*
 * SMS sender for a serial modem driven by text AT commands. Each call opens the port, talks to the
 * modem and closes the port in finally, so the port is held only for a single exchange. Replies
 * are read either by polling after a fixed delay or through the DataReceived handler.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Notification.SMS
{
    public class Device_USR_G780: ISMSHelper
    {
        private SerialPort _serialPort;
        private string _pwd;
        private AutoResetEvent _autoResetEvent;
        private bool _connection;

        public Device_USR_G780(SerialPort serialPort, string pwd= "admin")
        {
            _serialPort = serialPort;
            _pwd = pwd;
        }

        public bool TestConnection()
        {
            try
            {
                // Reset first; set below when the reply read back contains ok.
                _connection = false;
                 _serialPort.Open();
                 if (_serialPort.IsOpen)
                 {
                     // Sends a bare AT, waits 500 ms and reads whatever has arrived; any reply
                     // containing ok, in any letter case, counts as connected.
                     _serialPort.Write("AT\r");
                     Thread.Sleep(500);
                     _connection = _serialPort.ReadExisting().ToLower().Contains("ok");
                 }
                 else
                 {
                     bool open = _serialPort.IsOpen;
                     Logger.Debug(open.ToString());
                 }
                 return _connection;
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
                return false;
            }
            finally
            {
                if (_serialPort.IsOpen)
                    _serialPort.Close();
            }
        }
        
        public void SendMessage(string centerNumber, string targetNum, string mes)
        {
            // The wait handle is created once and reused across sends.
            if (_autoResetEvent == null) _autoResetEvent = new AutoResetEvent(false);
            // The handler is subscribed before the port opens so no reply is missed, and removed
            // in finally so repeated sends do not stack handlers.
            _serialPort.DataReceived += sp_DataReceived;
            try
            {
                _serialPort.Open();
                if (_serialPort.IsOpen)
                {
                    // The password is prefixed to the command. For example, password P, target 123
                    // and message hi give PAT+SMSEND=123,hi followed by a space and
                    // Environment.NewLine.
                    string data = $"{_pwd}AT+SMSEND={targetNum},{mes} {Environment.NewLine}";
                    //支持中文
                    byte[] bs = Encoding.GetEncoding("gb2312").GetBytes(data);
                    _serialPort.Write(bs, 0, bs.Length);
                    // Waits at most 1 s for the handler to see a newline. A timeout is not treated
                    // as an error, and the method carries on.
                    _autoResetEvent.WaitOne(1000);
                    //接收数据是处理不同平台不通字符编码的等待时间
                    Thread.Sleep(500);
                }
                else
                {
                    Logger.Debug(_serialPort.IsOpen.ToString());
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
            finally
            {
                if (_serialPort.IsOpen)
                    _serialPort.Close();
                _serialPort.DataReceived -= sp_DataReceived;
            }
        }

        private void  sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the serial port's event thread. Each chunk read can set _connection, and it
            // wakes SendMessage once the chunk contains a newline.
            string s = _serialPort.ReadExisting();
            if (s.ToLower().Contains("ok"))
            {
                _connection = true;
            }
            if (s.Contains("\n"))
            {
                _autoResetEvent.Set();
            }
        }
    }
}
