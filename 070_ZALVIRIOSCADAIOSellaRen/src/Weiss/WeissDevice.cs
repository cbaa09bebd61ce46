/*
 * Polls a device over TCP for a fixed set of read-only string tags, bypassing the base class's
 * package mechanism. The package and command hooks are stubs that build nothing or report success,
 * and Connect opens no socket. Start sets the work flag and launches a thread running OnScan,
 * which opens a fresh connection for each Variable tag, sends an ASCII request built from the
 * tag's address parts, and stores the field between the first and second '?' of the reply. After
 * each full pass, the loop sets the device status and run state from how long ago the last
 * exchange completed. Stop ends the loop by clearing the flag.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.SellaRen.Weiss
{
    /// <summary>
    /// No socket is kept between polls; all device traffic happens on the scan thread started by
    /// Start.
    /// </summary>
    public class WeissDevice : VirtualDevice
    {
        private DateTime lastDataReceive;

        /// <summary>
        /// 最大发送包的长度
        /// </summary>
        public override int MaxWritePackageLength { get; } = 1;
        /// <summary>
        /// Set true by Start before the scan thread exists and false by Stop; OnScan checks it only
        /// once per full pass over the tags.
        /// </summary>
        private bool _iswork;

        private List<byte> ReceiveBuffer { get; set; } = new List<byte>();
        /// <summary>
        /// 类型标识，用于动态加载驱动
        /// </summary>
        public override string ClassType { get => typeof(WeissDevice).FullName + "," + typeof(WeissDevice).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// The setter uses a type-test cast, so a config of another type leaves WeissConfig null;
        /// every later Connect call in OnScan then throws and is swallowed, so no tag is ever
        /// updated.
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return this.WeissConfig;
            }
            set
            {
                this.WeissConfig = value as WeissConfig;
            }
        }

        public override void Init()
        {
            base.Init();
        }
        
        /// <summary>
        /// 控制类型
        /// </summary>
        public override ControlStrategy ControlType => ControlStrategy.Ioaddress;

        /// <summary>
        /// 进行具体的连接，不同的驱动实现需要重载当前方法
        /// </summary>
        /// <returns>连接结果</returns>
        protected override InvokeResult Connect()
        {
            // Reports success without touching the network, because OnScan opens its own
            // connection for every poll.
            return new InvokeResult { IsSuccess = true };
        }
        /// <summary>
        /// 判断IOADDRESS是否可增加到写IoPackage，根据IoPackage的条件进行判定
        /// </summary>
        /// <param name="ioPackage">IO包</param>
        /// <param name="ioAddress">IO地址</param>
        /// <returns>是否可增加到写IoPackage</returns>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Always false, so no address is ever accepted into a write package; tag values are
            // set only by OnScan.
            return false;
        }
        /// <summary>
        /// 判断IOADDRESS是否可增加到读IoPackage，根据IoPackage的条件进行判定
        /// </summary>
        /// <param name="ioPackage">IO包</param>
        /// <param name="ioAddress">IO地址</param>
        /// <returns>是否可增加到读IoPackage</returns>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Always false for the same reason: reads are driven by the scan thread, not by
            // packages.
            return false;
        }
        /// <summary>
        /// 进行具体的读取数据命令的创建，不同的驱动实现需要重载当前方法
        /// </summary>
        /// <param name="ioPackage">IO包</param>
        /// <returns>读取命令</returns>
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // No read command is ever built, so InvokeReadCommand below has nothing real to
            // execute.
            return null;
        }
        /// <summary>
        /// 进行具体的调用读命令，不同的驱动实现需要重载当前方法
        /// </summary>
        /// <param name="deviceCommand">命令</param>
        /// <returns>读取结果</returns>
        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult { IsSuccess = true };
        }
        /// <summary>
        ///进行具体的写入数据命令的创建，不同的驱动实现需要重载当前方法
        /// </summary>
        /// <param name="ioPackage">IO包</param>
        /// <returns>写入命令</returns>
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            // No write command is built either; every tag added by CreateDefaultAddresses is
            // read-only.
            return null;
        }
        
        /// <summary>
        /// 进行具体的调用写命令，不同的驱动实现需要重载当前方法
        /// </summary>
        /// <param name="deviceCommand">命令</param>
        /// <returns>写入结果</returns>
        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult { IsSuccess = true };
        }

        /// <summary>
        /// TCP设备配置
        /// </summary>
        [JsonIgnore]
        internal WeissConfig WeissConfig { get; private set; }


        #region 生命管理
        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {
            // The base start runs first, so the scan thread only begins after the base class has
            // done its own start work.
            base.Start();
            _iswork = true;
            // A new thread is created on every Start call and is a foreground thread by default,
            // so it keeps the process alive until the loop sees the cleared flag.
            Thread thread = new Thread(OnScan);
            thread.Start();
        }

        /// <summary>
        /// 结束
        /// </summary>
        public override void Stop()
        {
            // The scan thread is not joined; it can finish its current pass, including a blocking
            // read, after Stop returns.
            _iswork = false;
            base.Stop();
        }
        #endregion

        #region 主要的实现代码
        /// <summary>
        /// 创建默认的IoTag
        /// </summary>
        public override void CreateDefaultAddresses()
        {
            // Base defaults are added first, then 24 tags: six groups of four sharing the same
            // four RegNo values and told apart only by ExAddress 1 to 6.
            base.CreateDefaultAddresses();

            this.IoTags.Add(new StringIOTag() { Name = "TEMPERATURE_SETPOINT", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11002", Register = "1", ExAddress = "1" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "TEMPERATURE_ACTUAL_VALUE", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11004", Register = "1", ExAddress = "1"}, Description = ""}); this.IoTags.Add(new StringIOTag() { Name = "TEMPERATURE_INPUT_LIMIT_MIN", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11007", Register = "1", ExAddress = "1" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "TEMPERATURE_INPUT_LIMIT_MAX", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11009", Register = "1", ExAddress = "1" }, Description = "" });
            this.IoTags.Add(new StringIOTag() { Name = "RelHumidity_SETPOINT", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11002", Register = "1", ExAddress = "2" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "RelHumidity_ACTUAL_VALUE", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11004", Register = "1", ExAddress = "2"}, Description = ""}); this.IoTags.Add(new StringIOTag() { Name = "RelHumidity_INPUT_LIMIT_MIN", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11007", Register = "1", ExAddress = "2" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "RelHumidity_INPUT_LIMIT_MAX", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11009", Register = "1", ExAddress = "2" }, Description = "" });
            this.IoTags.Add(new StringIOTag() { Name = "AbsHumidity_SETPOINT", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11002", Register = "1", ExAddress = "3" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "AbsHumidity_ACTUAL_VALUE", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11004", Register = "1", ExAddress = "3"}, Description = ""}); this.IoTags.Add(new StringIOTag() { Name = "AbsHumidity_INPUT_LIMIT_MIN", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11007", Register = "1", ExAddress = "3" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "AbsHumidity_INPUT_LIMIT_MAX", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11009", Register = "1", ExAddress = "3" }, Description = "" });
            this.IoTags.Add(new StringIOTag() { Name = "Pressure_SETPOINT", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11002", Register = "1", ExAddress = "4" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "Pressure_ACTUAL_VALUE", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11004", Register = "1", ExAddress = "4"}, Description = ""}); this.IoTags.Add(new StringIOTag() { Name = "Pressure_INPUT_LIMIT_MIN", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11007", Register = "1", ExAddress = "4" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "Pressure_INPUT_LIMIT_MAX", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11009", Register = "1", ExAddress = "4" }, Description = "" });
            this.IoTags.Add(new StringIOTag() { Name = "FAN_Circ_SETPOINT", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11002", Register = "1", ExAddress = "5" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "FAN_Circ_ACTUAL_VALUE", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11004", Register = "1", ExAddress = "5"}, Description = ""}); this.IoTags.Add(new StringIOTag() { Name = "FAN_Circ_INPUT_LIMIT_MIN", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11007", Register = "1", ExAddress = "5" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "FAN_Circ_INPUT_LIMIT_MAX", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11009", Register = "1", ExAddress = "5" }, Description = "" });
            this.IoTags.Add(new StringIOTag() { Name = "FAN_Exhaust_SETPOINT", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11002", Register = "1", ExAddress = "6" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "FAN_Exhaust_ACTUAL_VALUE", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11004", Register = "1", ExAddress = "6"}, Description = ""}); this.IoTags.Add(new StringIOTag() { Name = "FAN_Exhaust_INPUT_LIMIT_MIN", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11007", Register = "1", ExAddress = "6" }, Description = "" }); this.IoTags.Add(new StringIOTag() { Name = "FAN_Exhaust_INPUT_LIMIT_MAX", IsReadOnly = true, TagType = Common.TagType.Variable, Address = new IOAddress() { RegNo = "11009", Register = "1", ExAddress = "6" }, Description = "" });
        }

        /// <summary>
        /// Runs on the thread from Start until _iswork is false. Each pass polls every Variable tag
        /// in turn, then judges the device's health from the time of the last completed exchange.
        /// </summary>
        public void OnScan()
        {
            // This local, not the field, tracks contact; it starts at the loop's start, so the
            // device counts as reachable until ten seconds pass with no exchange.
            DateTime lastDataReceive = DateTime.Now;
            while (_iswork)
            {

                // ToList takes a snapshot, so a pass is unaffected by tags added or removed while
                // it runs.
                foreach (var t in this.IoTags.Values.Where(t => t.TagType == Common.TagType.Variable).ToList())
                {
                    // The using block disposes the connection after each tag, so every tag costs a
                    // new TCP connect.
                    using (TcpClient tcpClient = new TcpClient())
                    {
                        try
                        {
                            // No connect timeout is set; a failure throws, is swallowed by the
                            // empty catch, and leaves the contact time unchanged.
                            tcpClient.Connect(WeissConfig.HostIp, WeissConfig.Port);
                            // Bounded by the ten-second offline threshold used below.
                            tcpClient.ReceiveTimeout = 10000;

                            var RegNo = t.Address.RegNo;
                            var Register = t.Address.Register;
                            var cmd = t.Address.ExAddress;
                            // For TEMPERATURE_SETPOINT the request is "11002", 0xB6, "1", 0xB6,
                            // "1", 0xB6, 0x0D: RegNo, Register and ExAddress, each followed by the
                            // separator byte, then a carriage return.
                            List<byte> bytes = new List<byte>();
                            bytes.AddRange(Encoding.ASCII.GetBytes(RegNo));
                            bytes.Add(0xB6);
                            bytes.AddRange(Encoding.ASCII.GetBytes(Register));
                            bytes.Add(0xB6);
                            bytes.AddRange(Encoding.ASCII.GetBytes(cmd));
                            bytes.Add(0xB6);
                            bytes.Add(0xd);
                            var ResponseInfo = new ResponseInfo() { ResponseType = ResponseType.Fixed, EndFlags = new byte[] { 0xd, 0xa } };

                            Thread.Sleep(1);
                            if (tcpClient.Connected)
                            {
                                // The whole request goes out in one write on the connection's
                                // stream.
                                tcpClient.GetStream().Write(bytes.ToArray(), 0, bytes.Count);

                                byte[] response = new byte[1024];
                                // A single read is made, so only the bytes that arrived in that
                                // call, at most 1024, are parsed.
                                int bytesRead = tcpClient.GetStream().Read(response, 0, response.Length);

                                if (bytesRead > 0)
                                {
                                    // A reply of "A?23.5\r\n?" splits into "A", "23.5\r\n" and "",
                                    // and Trim turns the second part into "23.5". If the reply has
                                    // no '?', indexing the second element throws and the tag is
                                    // skipped by the catch.
                                    string[] vs = Encoding.ASCII.GetString(response, 0, bytesRead).Split(new char[] { '?' });

                                    // The value is stored as a string under the tag's TagId.
                                    this.UpdateIOTagValue(new IOTagValueInfo[] { new IOTagValueInfo(t.Address.TagId, vs[1]?.Trim()) });
                                }
                                // Any read that returns, even one with zero bytes, counts as
                                // contact; a read that times out throws first, so the contact time
                                // is not refreshed.
                                lastDataReceive = DateTime.Now;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // A 100 ms gap after each tag gives a pass over the 24 default tags at least
                    // 2.4 s of pauses.
                    Thread.Sleep(100);
                }

                // The health check runs only once per pass, after this extra one-second pause.
                Thread.Sleep(1000);
                // If every connect fails at once, each pass takes about 3.4 s. The first pass ends
                // with about 3.4 s elapsed and the second with 6.8 s, both judged healthy, and the
                // third at about 10.2 s switches to Error.
                if ((DateTime.Now - lastDataReceive).TotalSeconds > 10)
                {
                    this.DeviceStatus = DeviceStatus.Error;
                    this.DeviceRunState = RunState.Off;
                }
                else
                {
                    this.DeviceStatus = DeviceStatus.Succeeded;
                    this.DeviceRunState = RunState.Running;
                }
            }
        }
        #endregion
    }
}
