/*
 * Mirrors a SCADA device that lives on another host, reached through RPC calls on a BaseRpcComm. A
 * local instance of the device type T parses register names, lays out registers and encodes write
 * bytes. Values, bit sets and writes are sent to the remote side using the remote device id. Each
 * scan polls the remote device info and fetches listened register values only when the remote
 * change time passes a local watermark. A disconnect resets that watermark so the next fetch
 * starts from scratch. The DTO classes carry annotations and register snapshots over the wire,
 * using short JSON property names.
 */
using Newtonsoft.Json;
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Communications;
using SCADA.Communications.Extersion;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using static SCADA.Drive.RemoteDataSource;

namespace SCADA.Drive.Remote
{




    /// <summary>
    /// Transfer form of RegAnnotation. Its two implicit conversions copy the same fifteen members
    /// field by field, so any new member must be added to both operators.
    /// </summary>
    public class RegAnnotationDto
    {

        #region 应用字段
        /// <summary>
        /// Scale defaults to 1 and Offset defaults to 0. Both are nullable, so an explicit null
        /// survives a round trip through the DTO.
        /// </summary>
        [DisplayName("缩放"), XmlAttribute("Scale")]
        [JsonProperty("S")]
        public double? Scale { get; set; } = 1f;
        [DisplayName("偏移")]
        [XmlAttribute("Offset")]
        [JsonProperty("O")]
        public double? Offset { get; set; } = 0f;


        [DisplayName("分组")]
        [JsonProperty("GN")]

        public string GroupName { get; set; }

        [JsonProperty("RN")]
        public string RegName { get; set; }
        [DisplayName("数据类型")]
        [XmlAttribute("ViewType")]
        [JsonProperty("VT")]
        public RegViewType ViewType { get; set; }

        [DisplayName("只读")]
        [JsonProperty("RO")]
        public bool IsReadOnly { get; set; }
        [DisplayName("注释")]

        [JsonProperty("Ann")]
        public string Annotation { get; set; }

        [DisplayName("变量名称")]
        [JsonProperty("Var")]
        public string Variable { get; set; }


        [XmlAttribute("Unit")]
        [DisplayName("单位")]

        [JsonProperty("U")]
        public string Unit { get; set; }

        [XmlAttribute("StringLength")]
        [JsonProperty("SL")]
        public int? StringLength { get; set; }

        [XmlAttribute("StringSquence")]
        [DisplayName("字符串顺序")]
        [JsonProperty("SS")]
        public StringSeq? StringSquence { get; set; }
        [DisplayName("字节顺序")]
        [JsonProperty("BS")]
        public int ByteSequence { get; set; }

        [XmlAttribute("StringEncoding")]
        [DisplayName("字符编码")]

        [JsonProperty("SE")]
        public StringEncoding? StringEncoding { get; set; }


        [XmlAttribute("OutputLog")]
        [DisplayName("输出日志")]
        [JsonProperty("OL")]
        public bool OutputLog { get; set; }

        [DisplayName("格式化")]
        [JsonProperty("SF")]
        public string StringFormat { get; set; }
        #endregion


        public static implicit operator RegAnnotationDto(RegAnnotation annotation)
        {
            return new RegAnnotationDto()
            {
                Scale = annotation.Scale.Value,
                Offset = annotation.Offset.Value,
                Annotation = annotation.Annotation,
                Unit = annotation.Unit,
                Variable = annotation.Variable,
                ViewType = annotation.ViewType,
                RegName = annotation.RegName,
                StringLength = annotation.StringLength,
                StringSquence = annotation.StringSquence,
                IsReadOnly = annotation.IsReadOnly,
                GroupName = annotation.GroupName,
                OutputLog = annotation.OutputLog,
                ByteSequence = annotation.ByteSequence,
                StringEncoding = annotation.StringEncoding,
                StringFormat = annotation.StringFormat
            };
        }

        public static implicit operator RegAnnotation(RegAnnotationDto dto)
        {
            return new RegAnnotation()
            {
                Scale = dto.Scale,
                Offset = dto.Offset,
                Annotation = dto.Annotation,
                Unit = dto.Unit,
                Variable = dto.Variable,
                ViewType = dto.ViewType,
                RegName = dto.RegName,
                StringLength = dto.StringLength,
                StringSquence = dto.StringSquence,
                IsReadOnly = dto.IsReadOnly,
                GroupName = dto.GroupName,
                OutputLog = dto.OutputLog,
                ByteSequence = dto.ByteSequence,
                StringEncoding = dto.StringEncoding,
                StringFormat = dto.StringFormat
            };
        }
    }

    /// <summary>
    /// Snapshot of a RegInfo for transport. Protocol is replaced by a PropotcolDto that holds only
    /// the id, target, address and connect state, not the device object.
    /// </summary>
    public class RegInfoDto
    {
        public RegInfoDto() { }
        /// <summary>
        /// Copies values, states and times from reg. Float and Double are not copied and keep 0.
        /// reg.Protocol is dereferenced, so it must not be null.
        /// </summary>
        public RegInfoDto(RegInfo reg)
        {
            RegName = reg.RegName;
            Value = reg.Value;
            Short = reg.Short;
            OldValue = reg.OldValue;
            Int32 = reg.Int32;
            Int64 = reg.Int64;
            LastUpdateTime = reg.LastUpdateTime;
            Address = reg.Address;
            AreaName = reg.AreaName;
            Comment = reg.Comment;
            Reading = reg.Reading;
            State = reg.State;
            StringValue = reg.StringValue;
            LastValueChangeTime = reg.LastValueChangeTime;
            Protocol = new PropotcolDto()
            {
                DeviceID = reg.Protocol.DeviceID,
                TargetDevice = reg.Protocol.TargetDevice,
                DeviceAddress = reg.Protocol.DeviceAddress,
                ConnectState = reg.Protocol.ConnectState
            };
        }
        public string AreaName { get; set; }
        public int Address { get; set; }
        public int? Value { get; set; }
        public int? OldValue { get; set; }
        public string RegName { get; set; }
        public int Int32 { get; set; }
        public float Float { get; set; }
        public long Int64 { get; set; }
        public double Double { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public DateTime LastValueChangeTime { get; set; }
        public RegState State { get; set; }
        public PropotcolDto Protocol { get; set; }
        public string Reading { get; set; }
        public RegAnnotation Comment { get; set; }
        public short Short { get; set; }
        public string StringValue { get; set; }

        /// <summary>
        /// Rebuilds only the name, the numeric values, the address, the area, the comment and both
        /// times. State, StringValue, OldValue, Reading and Protocol are left at their defaults, so
        /// ReadNReg sets Protocol afterwards.
        /// </summary>
        public RegInfo ToRegInfo()
        {
            return new RegInfo()
            {
                RegName = RegName,
                Short = Short,
                Value = Value,
                Int32 = Int32,
                Int64 = Int64,
                Address = Address,
                Comment = Comment,
                AreaName = AreaName,
                LastUpdateTime = LastUpdateTime,
                LastValueChangeTime = LastValueChangeTime
            };

        }

    }
    /// <summary>
    ///  rpc客户端，实现远程连接访问，
    ///  远程设备中可以保存数据源，访问寄存器集
    /// </summary>
    /// 
    [DisplayName("远程设备")]
    [Description("此协议支持SCADA远程设备")]
    [DefaultCommWay(typeof(TcpComm), Port = 7880)]
    public class RpcRemoteDevice<T> : BaseDevice where T : BaseDevice
    {

        public bool IsCommunicationEstablished { get; set; } = false;
        /// <summary>
        /// Cache behind SubListenReg. It is built on first access and is not rebuilt afterwards.
        /// </summary>
        private List<RegInfo> _subListenReg;
        private BaseRpcComm RpcComm { get; }
        /// <summary>
        /// Watermark sent with GetNewListenRegValue and compared with the remote
        /// LastValueChangeTime. MinValue means no complete fetch has succeeded yet.
        /// </summary>
        private DateTime lastUpdateDate = DateTime.MinValue;
        /// <summary>
        /// Id of the device on the remote side. It is sent as the first argument of most RPC calls.
        /// </summary>
        private string DevcieAddress = "";
        private RpcRemoteDevice()
        {

        }
        /// <summary>
        /// 传递真实设备对象
        /// </summary>
        public T RealDevice { get; set; }


        /// <summary>
        /// RealDevice, RpcComm, the device id and the disconnect handler are set only when commWay
        /// is a BaseRpcComm. Otherwise RpcComm stays null. T must have a constructor that accepts
        /// the arguments (null, "0").
        /// </summary>
        public RpcRemoteDevice(IComm commWay, string deviceID)
        {
            this.Comm = commWay;
            if (commWay is BaseRpcComm comm)
            {
                RealDevice = (T)Activator.CreateInstance(typeof(T), null, "0");
                RpcComm = comm;
                DevcieAddress = deviceID;
                RpcComm.ConnectStateChanged += RpcComm_ConnectStateChanged;
            }
        }

        /// <summary>
        /// After a disconnect, the next OnScan fetches values from MinValue again. That fetch also
        /// marks registers missing from the reply as Bad.
        /// </summary>
        private void RpcComm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            if (e.ConnectState == ConnectStates.UnConnect)
            {
                lastUpdateDate = DateTime.MinValue;
            }
        }


        public RpcRemoteDevice(IComm commWay, int deviceAdderss)
        {

        }


        RemoteDeviceInfo GetDeviceInfo()
        {
            return RpcComm.RpcCall<RemoteDeviceInfo>("GetDeviceInfo", new object[] { DevcieAddress }, 3000);
        }
        Dictionary<string, RegInfoDto> GetListenReg()
        {
            // Sends the device id and the current watermark, with a 3000 timeout like the other
            // calls.
            return RpcComm.RpcCall<Dictionary<string, RegInfoDto>>("GetNewListenRegValue", new object[] { DevcieAddress, lastUpdateDate }, 3000);
        }

        /// <summary>
        /// RealDevice builds its listen dictionary from regNames, and this wrapper then shares that
        /// same dictionary as its own ListenReg. This must run before the first OnScan, because
        /// SubListenReg caches its list from ListenReg on first use.
        /// </summary>
        public override bool OnBeforeScan(List<string> regNames)
        {
            (RealDevice as BaseDevice)?.OnBeforeScan(regNames);
            ListenReg = RealDevice.ListenReg;
            RegReadingRegister();

            return base.OnBeforeScan(regNames);
        }

        private List<RegInfo> SubListenReg
        {
            get
            {
                // Keeps only entries whose key equals the register's own RegName, so a RegInfo
                // stored under a different key is left out of the update loops.
                return _subListenReg ?? (_subListenReg = ListenReg.Where(t => t.Key == t.Value.RegName).Select(t => t.Value).ToList());
            }
        }

        protected override bool OnScan()
        {
            // Three outcomes: the link is down, the remote device is unconnected or gave no reply,
            // or the remote device is connected. Only the last returns true.
            if (Comm.State == CommWayState.Good)
            {
                //获取设备连接状态

                var info = GetDeviceInfo();
                if (info != null && info.ConnectState == ConnectStates.Connected)
                {
                    // Fetches values when the remote has changed since the watermark or the local
                    // connect state differs. Right after start or a disconnect the watermark is
                    // MinValue, so the first connected scan always fetches.
                    if (info.LastValueChangeTime > lastUpdateDate || ConnectState != info.ConnectState)
                    {
                        //变化时读取设备的新值

                        ConnectState = info.ConnectState;
                        foreach (var key in SubListenReg)
                        {
                            // Every register first takes the connect state cast to RegState.
                            // Registers found in the reply then overwrite it with their own state.
                            key.State = (RegState)info.ConnectState;
                        }
                        var newValues = GetListenReg();
                        if (newValues != null)
                        {
                            foreach (var key in SubListenReg)
                            {
                                if (newValues.ContainsKey(key.RegName))
                                {
                                    key.Value = newValues[key.RegName].Value;
                                    key.Short = newValues[key.RegName].Short;
                                    key.Int32 = newValues[key.RegName].Int32;
                                    key.Int64 = newValues[key.RegName].Int64;
                                    key.StringValue = newValues[key.RegName].StringValue;
                                    // LastUpdateTime is the local receive time, while
                                    // LastValueChangeTime comes from the remote side.
                                    key.LastUpdateTime = DateTime.Now;
                                    key.State = newValues[key.RegName].State;
                                    key.LastValueChangeTime = newValues[key.RegName].LastValueChangeTime;
                                }
                                else
                                {
                                    // A register absent from the reply is marked Bad only on a
                                    // fetch from MinValue. On later fetches it keeps its last
                                    // value and state.
                                    if (lastUpdateDate == DateTime.MinValue)
                                    {
                                        key.State = RegState.Bad;
                                    }
                                }
                            }
                            // Advanced only after a non-null reply, so a failed fetch is retried
                            // with the same watermark on the next scan.
                            lastUpdateDate = info.LastValueChangeTime;
                        }
                    }
                    else
                    {
                        foreach (var key in ListenReg)
                        {
                            // With no change, only Good registers get a fresh LastUpdateTime. Bad
                            // ones keep their old time.
                            if (key.Value.State == RegState.Good)
                            {
                                key.Value.LastUpdateTime = DateTime.Now;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(HeartHeatRegName))
                    {

                        // Heartbeat: the named bit is set on the remote device on every connected
                        // scan, and a failed result counts toward ReadNGCnt.
                        if (!(bool)SetBit(HeartHeatRegName))
                            ReadNGCnt++;
                    }
                    return true;
                }
                else
                {
                    // Clears this device's own LastValueChangeTime, not the watermark. The
                    // watermark is reset only by the disconnect handler.
                    LastValueChangeTime = DateTime.MinValue;
                    ConnectState = ConnectStates.UnConnect;

                    foreach (var key in ListenReg)
                    {
                        key.Value.State = RegState.Bad;
                    }
                    return false;
                }
            }
            else
            {
                // When the link is not Good, every register is marked Bad and ConnectState is left
                // unchanged.
                foreach (var key in ListenReg)
                {
                    key.Value.State = RegState.Bad;
                }
                return false;
            }
        }

        private void RPCClient_RegValueChanged(object sender, RegValueChangedEventArgs e)
        {
            // sender must be a RegInfoDto, or the cast throws InvalidCastException.
            RegInfoDto reg = (RegInfoDto)sender;
            OnRegValueChanged(reg.ToRegInfo(), e);
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            // The argument list is the register name and length, without the device id that the
            // other calls send.
            var dt = RpcComm.RpcCall<Dictionary<string, RegInfoDto>>("ReadNReg", new object[] { regName, length }, 3000);
            if (dt == null)
            {
                return null;
            }
            Dictionary<string, RegInfo> dic = dt.ToDictionary(t => t.Key, t => t.Value.ToRegInfo());
            foreach (var key in dic)
            {
                // Returned registers report this wrapper as their protocol, because ToRegInfo
                // leaves Protocol unset.
                key.Value.Protocol = this;
            }
            return dic;
        }

        public override ExecuteResult<bool> ResetBit(string regName)
        {

            // ResetBit, SetBit and WriteReg are forwarded unchanged, with the device id in front
            // of the arguments.
            return RpcComm.RpcCall<ExecuteResult<bool>>("ResetBit", new object[] { DevcieAddress, regName }, 3000);
        }

        public override ExecuteResult<bool> SetBit(string regName)
        {
            return RpcComm.RpcCall<ExecuteResult<bool>>("SetBit", new object[] { DevcieAddress, regName }, 3000);
        }
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return RpcComm.RpcCall<ExecuteResult<bool>>("WriteReg", new object[] { DevcieAddress, regName, @params }, 3000);
        }

        public override ExecuteResult<bool> WriteObject(string regName, System.Text.Encoding encoding, params object[] objs)
        {
            // Register lookup and byte encoding run locally on RealDevice. Only the final WriteReg
            // goes over RPC.
            var dicReg = RealDevice.GetRegisters(regName);

            if (dicReg.Count > 0)
            {
                // Bit-addressed areas are rejected with an exception, while an unparsable name
                // returns a failed result instead of throwing.
                if (dicReg.FirstOrDefault().Value.RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    throw new Exception($"{regName} 是位寄存器不支持字符串写入");
                }
                var regInfo = dicReg.FirstOrDefault();

                var bytelen = (int)dicReg.First().Value.RegArea.RegDataType / 8;
                var datas = RealDevice.GetWriteByte(regInfo.Value, encoding, objs);

                return WriteReg(regName, datas.ToArray());

            }
            else
            {
                return new ExecuteResult<bool>() { IsSucceed = false, ErrorMessage = regName + " 寄存器地址格式不正确" };
            }
        }
        public override bool WriteMulReg(Dictionary<string, string> values, System.Text.Encoding encoding = null)
        {
            // The encoding object itself is passed as an RPC argument, and the result is converted
            // to bool.
            return (bool)RpcComm.RpcCall<ExecuteResult<bool>>("WriteMulReg", new object[] { DevcieAddress, values, encoding }, 3000);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        public override Dictionary<string, RegInfo> GetRegisters(string regNameRanges)
        {
            // Register names are parsed locally by RealDevice. Each result is then pointed at this
            // wrapper as its protocol.
            Dictionary<string, RegInfo> dic = RealDevice.GetRegisters(regNameRanges);
            if (dic != null)
            {
                foreach (var key in dic)
                {
                    key.Value.Protocol = this;
                }
            }
            return dic;
        }
        public override void SetRegAnnotation(IEnumerable<RegAnnotation> regAnnotations)
        {
            (RealDevice as BaseDevice)?.SetRegAnnotation(regAnnotations);
        }

        public override RegArea GetRegArea(string regName)
        {
            // Returns null when RealDevice is null.
            return (RealDevice as BaseDevice)?.GetRegArea(regName);
        }
    }
    /// <summary>
    /// Reply of the GetDeviceInfo call. OnScan uses ConnectState and LastValueChangeTime from it.
    /// </summary>
    internal class RemoteDeviceInfo
    {
        ///// <summary>
        ///// 设备名
        ///// </summary>
        public string Device { get; set; }
        ///// <summary>
        ///// 设备连接状态
        ///// </summary>
        public ConnectStates ConnectState { get; set; }
        ///// <summary>
        ///// 设备连接方式
        ///// </summary>
        public string CommInfo { get; set; }
        ///// <summary>
        ///// 设备上个数据变化时间
        ///// </summary>
        public DateTime LastValueChangeTime { get; set; }
    }
}
