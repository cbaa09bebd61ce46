/*
 * Polls a device over UDP, one ASCII request per tag, and writes each ASCII reply into that tag.
 * Init casts the protocol config to SYTAFENDeviceSetting. Start maps every tag except the two
 * system tags to a command and launches the polling loop. Each pass of the loop opens a new
 * UdpClient, handles the tags one after another (start receive, send, await reply, wait ScanRate),
 * then closes the socket and pauses 5 s. Stop only raises a flag that the loop checks between
 * passes.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.SYTAFEN.Model;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IO.SYTAFEN
{
    using Log = ZALVIRIO.SCADA.Common.Log;
    public class SYTAFENDevice : VirtualDevice<SYTAFENDevice>
    {
        /// <summary>
        /// Cleared by Init when the protocol config is missing, so Start then skips the tag mapping
        /// and the loop.
        /// </summary>
        bool isValid = true;

        public SYTAFENDevice()
        {
          
        }


        /// <summary>
        /// 设备的通讯设置
        /// </summary>
        SYTAFENDeviceSetting SYTAFENDeviceSetting  { get; set; }
        /// <summary>
        /// 创建IOTag
        /// </summary>
        public override void CreateDefaultAddresses()
        {
            IoTags.Add<ColumnEntity>("");
        }

        /// <summary>
        /// 初始化设备，获取设备的通讯配置
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                // The as-cast yields null when the config is absent or of another type, which the
                // next check catches.
                SYTAFENDeviceSetting = ProtocolConfig as SYTAFENDeviceSetting;
                if (SYTAFENDeviceSetting == null)
                {
                    isValid = false;
                    Log.Logger.Fatal("[" + Name + "]" + "未找到协议配置GDWHXDeviceSetting");
                    return;
                }
                //通过调用CreateDefaultAddresses函数，实现自动生成IOTag
                if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                {
                    CreateDefaultAddresses();
                }
            }
        }


        /// <summary>
        /// The loop reads this only in its while condition, so Stop takes effect once the current
        /// pass and its 5 s pause finish.
        /// </summary>
        bool _isStop = false;

        /// <summary>
        /// Bumped by each polling loop as it begins, so an older loop ends; each loop waits for the one before it.
        /// </summary>
        int _loopGeneration;

        /// <summary>
        /// Holds the previous loop; a new loop awaits it before polling, so two loops never share
        /// udpClient.
        /// </summary>
        Task _loopTask;

        
        UdpClient udpClient;

        /// <summary>
        /// 设置设备的连接IP和端口
        /// </summary>
        IPEndPoint serverEndPoint;


        /// <summary>
        /// 开启设备，数据采集的时候会调用这个函数
        /// </summary>
        public override void Start()
        {
            try
            {
                 

                base.Start();

                if (isValid)
                {
                  

                    _isStop = false;

                    foreach (var IOTag in IoTags)
                    {
                        // The two system tags are never polled.
                        if(IOTag.Name== "System_WorkState"|| IOTag.Name == "System_IsOnLine")
                        {
                            continue;
                        }

                        // The command is the register number followed by "?", e.g. RegNo "TEMP"
                        // gives "TEMP?"; the indexer overwrites, so repeated Starts never
                        // duplicate entries.
                        var DataTypeAddress = IOTag.Address.RegNo+ "?";
                        if (!string.IsNullOrWhiteSpace(DataTypeAddress))
                        {
                            IOTag_Command_Dic[IOTag]= DataTypeAddress;
                        }

                    }
                    // The new loop runs synchronously up to its first await, so it still sees the
                    // older task in _loopTask before this assignment.
                    _loopTask = StartSendingAndListening();

                    Log.Logger.Info("[" + Name + "]"+"["+ Description+"]"+ "启动成功");

                }
            }
            catch (Exception ex)
            {
                // Start failures are only logged, never rethrown.
                Log.Logger.Info(string.Format("[{0}]Start报错:{1}", Name, ex));
            }

        }

        private Dictionary<IIOTag, string> IOTag_Command_Dic = new Dictionary<IIOTag, string>();

        private async Task StartSendingAndListening()
        {
            // Incrementing first makes any older loop fail its generation check on its next pass.
            var generation = ++_loopGeneration;
            if (_loopTask != null)
            {
                await _loopTask;
            }
            while(!_isStop && generation == _loopGeneration)
            {
                try
                {
                    // Port 0 lets the OS choose the local port.
                    udpClient = new UdpClient(0);
                    // A bad IP or port throws here; the outer catch logs it and the pass is
                    // retried after the 5 s pause.
                    serverEndPoint = new IPEndPoint(IPAddress.Parse(SYTAFENDeviceSetting.IP), Convert.ToInt32(SYTAFENDeviceSetting.Port));
                    // Set ReceiveTimeout property
                    udpClient.Client.ReceiveTimeout = 5000; // 5 seconds
                    foreach (var item in IOTag_Command_Dic)
                    {
                       
                        var IOTag = item.Key;
                        var Command = item.Value;
                        
                        try
                        {
                            // Receive is started before the send so the reply is not missed; it
                            // passes serverEndPoint by ref, which overwrites it with the sender's
                            // address for later sends in this pass.
                            var receiveTask = Task.Run(() =>
                            {
                                // 接收服务端的回应
                                var serverResponse = udpClient.Receive(ref serverEndPoint);
                                string asciiDataString = Encoding.ASCII.GetString(serverResponse);

                                // The whole decoded reply is passed on, not split per field.
                                IOTag.UpdateIoTagValue(asciiDataString, 1, DateTime.Now);
                            });

                            await Task.Delay(100);

                            var sendBytes = Encoding.ASCII.GetBytes(Command);

                            await udpClient.SendAsync(sendBytes, sendBytes.Length, serverEndPoint);

                            // Awaiting here lets a receive timeout (SocketException after 5 s)
                            // reach the per-tag catch, so one silent tag does not end the pass.
                            await receiveTask;
                        }
                        catch(Exception exx)
                        {
                            Log.Logger.Error($"[{Name}][{item.Key}:{item.Value}]接收/发送数据发生错误:{exx.Message}");

                        }
                        finally
                        {
                            // Runs after every tag, success or failure: a pass over 5 tags at
                            // ScanRate 2000 takes at least 5 × (100 + 2000) = 10500 ms.
                            await Task.Delay(SYTAFENDeviceSetting.ScanRate);
                        }
                        
                        
                    }
                    
                }
                catch (Exception ex)
                {
                    Log.Logger.Error("[" + Name + "]StartSendingAndListening报错:" + ex.Message);
                }
                finally
                {
                    
                    udpClient?.Close();
                    udpClient?.Dispose();
                    // Also the retry pause after any error in the pass.
                    await Task.Delay(5000);
                }

            }
        }




        /// <summary>
        /// 关闭设备，停止数据采集的时候回调用这个函数
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            // Set after base.Stop; the loop exits only at its next while check.
            _isStop = true;

            
            Log.Logger.Info("设备" + "[" + Name + "]" + "[" + Description + "]" + "停止");
        }
    }

}
