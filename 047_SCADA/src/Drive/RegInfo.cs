using SCADA.DataDictionary;
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using SCADA.Drive;
using System.Text;
using System.Text.RegularExpressions;
using SCADA.Drive.Modbus;

namespace SCADA.Drive
{

    /// <summary>
    /// One device register that keeps separate typed stores (Value, Short, Int32, Int64, Float,
    /// Double and text). The annotation's ViewType selects which store feeds ScaleValue and
    /// Reading. Setters notify only on an actual change.
    /// </summary>
    public class RegInfo : INotifyPropertyChanged
    {
        #region 属性变更通知接口

        /// <summary>
        /// 属性变更通知接口
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性通知
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged runs outside the try, so an exception from its handlers reaches the
            // setter's caller. Only the value and reading events are caught and printed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            try
            {
                if ("Value" == propertyName)
                {
                    // Only the "Value" notification raises this event, and OldValue has already
                    // been updated by the time it fires.
                    RegValueChanged?.Invoke(this, new RegValueChangedEventArgs() { NewValue = Value, OldValue = OldValue });
                }
                else if ("Reading" == propertyName)
                {
                    // The setters assign OldReading before raising the "Reading" notification, so
                    // this event carries the previous reading.
                    RegReadValueChanged?.Invoke(this, new RegReadValueChangedEventArgs() { NewValue = Reading, OldValue = OldReading });
                }
            }
            catch (Exception ex)
            {
                ex.Print();
            }
        }

        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event EventHandler<RegValueChangedEventArgs> RegValueChanged;

        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event EventHandler<RegReadValueChangedEventArgs> RegReadValueChanged;

        /// <summary>
        /// 发生自定义事件
        /// </summary>
        public event EventHandler<RegCustomerEventTriggerEventArgs> CustomerEventTrigger;

        /// <summary>
        /// 寄存器状态 默认为 Good
        /// </summary>
        public RegState State
        {
            get => _State;
            set
            {
                if (value != _State)
                {
                    _State = value;
                    OnPropertyChanged(nameof(State));
                }
            }
        }


        public RegKind RegKind
        {
            get => _RegKind;
            set
            {
                if (value != _RegKind)
                {
                    _RegKind = value;
                    OnPropertyChanged(nameof(RegKind));
                }
            }
        }
        #endregion
        private RegKind _RegKind;
        private RegState _State = RegState.Good;
        private RegInfo _parentReg = null;
        private string _ascII = null;
        private string _StringValue = null;

        public RegInfo() : base()
        {
        }
        ~RegInfo()
        {

        }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string AreaName { get; set; }
        /// <summary>
        /// 实际地址
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// 父寄存器，对于根节点寄存器而言，可能会存在没有父节点寄存器
        /// </summary>
        public RegInfo ParentReg
        {
            // This never returns null: with no parent assigned, or after assigning null, the
            // register acts as its own parent.
            get => _parentReg ?? this;
            set
            {
                _parentReg = value;
            }
        }

        private ObservableCollection<RegHistoryValue> _HistoryValues;
        /// <summary>
        /// 寄存器的历史值记录
        /// </summary>
        public ObservableCollection<RegHistoryValue> HistoryValues => _HistoryValues ?? (_HistoryValues = new ObservableCollection<RegHistoryValue>());

        private string _TagName;

        /// <summary>
        /// 寄存器的名称
        /// </summary>
        public string RegName { get => _TagName;
            set
            {
                if (value != _TagName)
                {
                    _TagName = value;
                    OnPropertyChanged(nameof(RegName));
                }
            }
        }


        private string _Annotation;
        /// <summary>
        /// 备注信息
        /// </summary>
        [Obsolete("此属性已过时 请使用 Comment.Annotation 替代")]
        public string Annotation
        {
            get { return _Annotation; }
            set
            {
                if (value != _Annotation)
                {
                    _Annotation = value;
                    OnPropertyChanged("Annotation");
                }
            }
        }
        private RegAnnotation _Comment;
        /// <summary>
        /// 寄存器的注释信息
        /// </summary>
        public RegAnnotation Comment
        {
            get { return _Comment; }
            set
            {
                if (value != this._Comment)
                {
                    _Comment = value;
                    // Any change on the annotation re-raises ScaleValue and Reading, because
                    // scale, offset, format and dictionary all feed those two values.
                    _Comment.PropertyChanged += (s, e) =>
                    {
                        OnPropertyChanged(nameof(ScaleValue));
                        OnPropertyChanged(nameof(Reading));
                    };
                    OnPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// 旧的原始值 
        /// </summary>
        public int? OldValue { get; set; }

        /// <summary>
        /// 旧的处理后值
        /// </summary>
        public double? OldScaleValue { get; set; }

        /// <summary>
        /// 旧的值
        /// </summary>
        public object OldReading { get; set; }


        private byte[] _OriginalBytes;

        /// <summary>
        /// 直接数据类型为字节数组的值
        /// 为了提高效率，直接获取属性，但是此属性不能保存，因此当
        /// </summary>
        public byte[] OriginalBytes
        {
            get
            {
                // The bytes are built lazily from Value in the platform's byte order and cut to
                // RegDataType/8 bytes; a RegDataType below 8 yields an empty array. The result
                // stays cached until Value changes or Copy runs.
                if (_OriginalBytes == null && this.RegArea != null && Value.HasValue)
                {
                    var len = (int)this.RegArea.RegDataType / 8;
                    _OriginalBytes = BitConverter.GetBytes(this.Value.Value);
                    _OriginalBytes = _OriginalBytes.Take(len).ToArray();
                }
                return _OriginalBytes;
            }
        }

        private int? _Value;

        /// <summary>
        /// 寄存器原始值数据-有符号整数
        /// 如果是仿真模式下，当读取没有值的寄存器时，返回0
        /// </summary>
        public int? Value
        {
            // In simulation a missing value reads as 0, so consumers never see null there, but
            // _Value itself stays null.
            get => (_Value == null && (Protocol?.Simulated ?? false)) ? 0 : _Value;
            set
            {
                // The comparison uses the backing field, not the getter, so writing 0 to an empty
                // simulated register still counts as a change.
                if (value == _Value) { return; }
                OldValue = _Value;
                // OldScaleValue must be captured before _Value changes so that it holds the
                // previous engineering value.
                OldScaleValue = ScaleValue;
                _Value = value;
                // Clearing the cache makes OriginalBytes and ASCII rebuild from the new value.
                _OriginalBytes = null;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(OldValue));
                OnPropertyChanged(nameof(ASCII));
                OnPropertyChanged(nameof(BCDCode));
                // Only the Default and BCD views derive Reading from Value; other views read typed
                // fields, so a Value change does not refresh their Reading or UpdateCount.
                if (Comment?.ViewType == RegViewType.Default || Comment?.ViewType == RegViewType.BCD)
                {
                    // The change time is copied from whatever LastUpdateTime holds at the moment
                    // of assignment, so a caller that wants the current poll time recorded must
                    // set LastUpdateTime first.
                    LastValueChangeTime = LastUpdateTime;
                    OldReading = OldScaleValue;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
                // History is recorded only when a previous engineering value existed, so the first
                // assignment to an empty register adds no entry. Memory and Const registers read 0
                // when empty and record from their first change.
                if (OldScaleValue != null)
                {
                    try
                    {
                        // Locking serializes concurrent setters adding and trimming entries; code
                        // that enumerates the collection without this lock is not covered.
                        lock (HistoryValues)
                        {
                            HistoryValues.Add(new RegHistoryValue()
                            {
                                TimeStamp = LastValueChangeTime,
                                OldValue = OldValue,
                                NewValue = _Value
                            });

                            // At most 10 entries are kept, and the oldest is dropped first.
                            if (HistoryValues.Count > 10)
                            {
                                HistoryValues.RemoveAt(0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A history failure is logged, not rethrown; the value has already changed
                        // by this point.
                        Trace.TraceError(($"{RegName}:{ex}"));
                    }
                }
            }
        }
        /// <summary>
        /// 原始值的十六进制代码【BCD码】
        /// </summary>
        public string BCDCode
        {
            get
            {
                var val = Value;
                // Hex text of the raw value with no padding: 0x1234 gives "1234", 5 gives "5", and
                // -1 gives "FFFFFFFF".
                return val == null ? (string)null : val.Value.ToString("X");
            }
        }

        private short _short;
        private ushort? _UShort;
        /// <summary>
        /// 寄存器原始值数据-双字节 有符号数据
        /// </summary>
        public short Short
        {
            get => _short;
            set
            {
                if (value == _short)
                {
                    return;
                }
                short modBusVal;
                // Reading is captured before the change so it can become OldReading once the new
                // value is in place.
                var reading = Reading;
                OldScaleValue = ScaleValue;
                byte[] buff = BitConverter.GetBytes(value);
                // Bytes are swapped only for Short and UShort views, and only when ByteSequence is
                // nonzero and equals the area's two-byte order.
                if ((Comment?.ViewType == RegViewType.Short || Comment?.ViewType == RegViewType.UShort) && Comment.ByteSequence != 0 && Comment.ByteSequence == (int?)this.RegArea?.TowByteSeq)
                {
                    buff = buff.TowByteSwap((int)this.RegArea.AddressWidth / 8);
                    modBusVal = BitConverter.ToInt16(buff, 0);
                }
                else
                {
                    modBusVal = value;
                }
                // This is a second comparison after the optional swap, so a swapped value equal to
                // the stored one raises no notification.
                if (modBusVal == _short)
                {
                    return;
                }
                _short = modBusVal;
                _UShort = BitConverter.ToUInt16(BitConverter.GetBytes(_short), 0);

                OnPropertyChanged(nameof(Short));
                OnPropertyChanged(nameof(UShort));
                if (Comment?.ViewType == RegViewType.Short || Comment?.ViewType == RegViewType.UShort)
                {
                    OldReading = reading;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
        }

        /// <summary>
        /// 寄存器原始值数据-双字节 无符号数据
        /// </summary>
        public ushort UShort => BitConverter.ToUInt16(BitConverter.GetBytes(Short), 0);


        private bool? isModbus;

        internal bool IsModbus
        {
            get
            {
                if (isModbus == null)
                {
                    Type type = Protocol?.GetType();
                    // The result is cached on the first read. If Protocol is null at that point,
                    // false stays cached. Only these exact types count, so subclasses are not
                    // treated as Modbus.
                    isModbus = type == typeof(ModbusTcp) || type == typeof(ModbusRtu) || type == typeof(ModbusASCII);
                }
                return isModbus == true;
            }
        }

        /// <summary>
        /// 寄存器原始值数据-4字节 有符号数据
        /// </summary>
        private int _Int32 { get; set; }

        /// <summary>
        /// 寄存器原始值数据-4字节 有符号数据
        /// </summary>
        public int Int32
        {
            get => _Int32;
            set
            {
                if (value == _Int32)
                {
                    return;
                }
                int modBusVal;
                byte[] buff = BitConverter.GetBytes(value);
                // The swap applies only to Int32, UInt32 and Float views on a Modbus protocol,
                // when ByteSequence is nonzero and differs from the area's four-byte order.
                if ((Comment?.ViewType == RegViewType.Int32 || Comment?.ViewType == RegViewType.UInt32 || Comment?.ViewType == RegViewType.Float) && Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)this.RegArea?.FourByteSeq && IsModbus)
                {
                    buff = buff.FourByteSwap((int)this.RegArea.AddressWidth / 8);
                    modBusVal = BitConverter.ToInt32(buff, 0);
                }
                else
                {
                    modBusVal = value;
                }
                if (modBusVal == _Int32)
                {
                    return;
                }
                OldScaleValue = ScaleValue;
                _Int32 = modBusVal;
                _UInt32 = BitConverter.ToUInt32(buff, 0);

                OnPropertyChanged(nameof(Int32));
                OnPropertyChanged(nameof(UInt32));
                // Float is notified too, because it reinterprets the Int32 bits until Float is
                // assigned directly.
                OnPropertyChanged(nameof(Float));
                if (Comment?.ViewType == RegViewType.Int32 || Comment?.ViewType == RegViewType.UInt32 || Comment?.ViewType == RegViewType.Float)
                {
                    OldReading = OldScaleValue;
                    LastValueChangeTime = LastUpdateTime;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
        }


        /// <summary>
        /// 寄存器原始值数据-4字节 无符号数据
        /// </summary>
        public uint UInt32 => BitConverter.ToUInt32(BitConverter.GetBytes(_Int32), 0);
        private uint? _UInt32;

        private long _Int64;
        /// <summary>
        /// 寄存器原始值数据-8字节 有符号数据
        /// </summary>
        public long Int64
        {
            get => _Int64;
            set
            {
                if (Comment?.ViewType == RegViewType.Long || Comment?.ViewType == RegViewType.ULong || Comment?.ViewType == RegViewType.Double)
                {
                    // For 8-byte views, OldReading is set to the raw stored value even when the
                    // write turns out to be equal and returns early.
                    OldReading = _Int64;
                }

                if (value == _Int64)
                {
                    return;
                }
                long modBusVal;
                byte[] buff = BitConverter.GetBytes(value);
                // The swap applies only to Long, ULong and Double views on a Modbus protocol, when
                // ByteSequence is nonzero and equals the area's eight-byte order.
                if ((Comment?.ViewType == RegViewType.Long || Comment?.ViewType == RegViewType.ULong || Comment?.ViewType == RegViewType.Double) && Comment.ByteSequence != 0 && Comment.ByteSequence == (int?)this.RegArea?.OCTByteSeq && IsModbus)
                {
                    buff = buff.OCTByteSwap((int)this.RegArea.AddressWidth / 8);
                    modBusVal = BitConverter.ToInt64(buff, 0);
                }
                else
                {
                    modBusVal = value;
                }
                if (modBusVal == _Int64)
                {
                    return;
                }
                OldScaleValue = ScaleValue;
                _Int64 = modBusVal;
                _UInt64 = BitConverter.ToUInt64(buff, 0);

                OnPropertyChanged(nameof(Int64));
                OnPropertyChanged(nameof(UInt64));
                // Double is notified too, because it reinterprets the Int64 bits until Double is
                // assigned directly.
                OnPropertyChanged(nameof(Double));
                if (Comment?.ViewType == RegViewType.Long || Comment?.ViewType == RegViewType.ULong || Comment?.ViewType == RegViewType.Double)
                {
                    LastValueChangeTime = LastUpdateTime;
                    OldReading = OldScaleValue;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
        }

        /// <summary>
        /// 【原子】寄存器原始值数据-8字节 无符号数据
        /// </summary>
        public ulong UInt64 => BitConverter.ToUInt64(BitConverter.GetBytes(_Int64), 0);
        private ulong? _UInt64;

        private float? _float;
        /// <summary>
        /// 寄存器原始值数据-4字节 浮点数
        /// </summary>
        public float Float
        {
            // Once Float has been assigned, _float takes precedence over the Int32 bits for good,
            // and later Int32 updates no longer change Float. Until then the Int32 bits are
            // reinterpreted: 0x3F800000 reads as 1.0f.
            get => (_float ?? BitConverter.ToSingle(BitConverter.GetBytes(Int32), 0));
            set
            {
                if (_float == value) { return; }
                OldScaleValue = ScaleValue;
                float? val = _float;
                _float = value;
                LastValueChangeTime = LastUpdateTime;
                OnPropertyChanged("Float");
                if (Comment?.ViewType == RegViewType.Float)
                {
                    OldReading = val;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
        }

        private double? _double;

        /// <summary>
        /// 寄存器原始值数据-8字节 浮点数
        /// </summary>
        public double Double
        {
            // Once Double has been assigned, _double takes precedence over the Int64 bits. Until
            // then the bits are reinterpreted: 0x3FF0000000000000 reads as 1.0.
            get => (_double ?? BitConverter.Int64BitsToDouble(Int64));
            set
            {
                if (_double == value) { return; }
                OldScaleValue = ScaleValue;
                _double = value;
                LastValueChangeTime = LastUpdateTime;
                OnPropertyChanged("Double");
                if (Comment?.ViewType == RegViewType.Double)
                {
                    OldReading = OldScaleValue;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
        }

        /// <summary>
        /// 用于表达寄存器绑定的协议对象
        /// </summary>
        public BaseDevice Protocol { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="protocol">寄存器挂靠的设备接口对象</param>
        /// <param name="regName">寄存器名称</param>
        /// <param name="regAreaName">寄存器区域名称</param>
        /// <param name="address">寄存器离基地址偏移量</param>
        [Obsolete()]
        public RegInfo(BaseDevice protocol, string regName, string regAreaName, int address) : this()
        {
            this.Protocol = protocol;
            this.RegName = regName;
            this.AreaName = regAreaName;
            this.Address = address;
            this.RegArea = Protocol.GetRegArea(this.AreaName);
            // GetComment looks up RegName on Protocol, so both must be assigned before this call.
            this.Comment = GetComment();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="protocol">寄存器挂靠的设备接口对象</param>
        /// <param name="regName">寄存器名称</param>
        /// <param name="regArea">寄存器区域对象</param>
        /// <param name="address">寄存器离基地址偏移量</param>
        public RegInfo(BaseDevice protocol, string regName, RegArea regArea, int address) : this()
        {
            this.Protocol = protocol;
            this.RegName = regName;
            this.AreaName = regArea.AreaName;
            this.Address = address;
            this.RegArea = regArea;
            this.Comment = GetComment();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="protocol">寄存器挂靠的设备接口对象</param>
        /// <param name="regName">寄存器名称</param>
        /// <param name="address">寄存器离基地址偏移量</param>
    
        public RegInfo(BaseDevice protocol, string regName, int address) : this()
        {
            this.Protocol = protocol;
            this.RegName = regName;
            // The area name is parsed from the register name, and the area is resolved from it.
            this.AreaName = TagExtersion.AreaParse(this.RegName);
            this.Address = address;
            this.RegArea = protocol.GetRegArea(this.AreaName);
            this.Comment = GetComment();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="protocol">寄存器挂靠的设备接口对象</param>
        /// <param name="regName">寄存器名称</param>
        public RegInfo(BaseDevice protocol, string regName) : this(protocol, regName, TagExtersion.AddrParse(regName, AddressType.DEC))
        {
        }


        /// <summary>
        /// 从注释字典中表中获取注释信息
        /// </summary>
        /// <returns></returns>
        RegAnnotation GetComment()
        {
            if (Protocol.RegAnnotations.TryGetValue(RegName, out RegAnnotation res))
            {
                return res.Clone();
            }
            else
            {
                // Unknown names get Scale 1 and Offset 0, so the engineering value equals the raw
                // value, and Comment is never null after construction.
                return new RegAnnotation() { Scale = 1, Offset = 0, RegName = RegName };
            }
        }

        /// <summary>
        /// 清除某个bit位
        /// </summary>
        /// <param name="bitIndex">当前寄存器的第几个bit位，从左往右为1的开始往上，最多32位</param>
        /// <returns>成功返回真，异常返回假</returns>
        public bool ResetBit(int bitIndex = 0)
        {
            // Index 0 addresses the bit register by name through the protocol, and this call does
            // not branch on simulation.
            if (bitIndex == 0)
            {
                return (bool)Protocol.ResetBit(RegName);
            }
            else
            {
                if (RegArea.RegDataType == RegDataType.Bit)
                {
                    // For a Bit area the index is ignored and the register is toggled: a value of
                    // 1 is reset and anything else is set. Overload resolution picks the
                    // parameterless ResetBit and SetBit, which handle simulation.
                    return Value == 1 ? ResetBit() : SetBit();
                }
                else
                {
                    // This path requires Value to hold a value; a null Value throws
                    // InvalidOperationException.
                    return (bool)Protocol.WriteReg(RegName, BitHelper.ReSetBit(Value.Value, bitIndex));
                }
            }
        }

        /// <summary>
        /// 重置某个bit位
        /// </summary>
        /// <returns>
        /// 如果设备处于仿真模式下，直接写入0值即可
        /// 否则通过ResetBit重置
        /// </returns>
        public bool ResetBit()
        {
            // In simulation the bit is written as the text "0" through the listened register,
            // which goes through that register's string write and its scaling.
            return Protocol.Simulated == false ? (bool)Protocol.ResetBit(this.RegName) : Protocol.ListenReg[RegName].WriteReg("0");
        }

        /// <summary>
        /// 设置某个bit位
        /// </summary>
        /// <param name="bitIndex">当前寄存器的第几个bit位，从左往右为1的开始往上，最多32位</param>
        /// <returns>成功返回真，异常返回假</returns>
        public bool SetBit(int bitIndex = 0)
        {
            if (bitIndex == 0)
            {
                return (bool)Protocol.SetBit(RegName);
            }
            else
            {
                return (bool)Protocol.WriteReg(RegName, BitHelper.SetBit(Value.Value, bitIndex));
            }
        }

        /// <summary>
        /// 设置某个bit位
        /// </summary>
        /// <returns>
        /// 如果设备处于仿真模式下，直接写入1值即可
        /// 否则通过SetBit置位
        /// </returns>
        public bool SetBit()
        {
            return Protocol.Simulated == false ? (bool)Protocol.SetBit(this.RegName) : Protocol.ListenReg[RegName].WriteReg("1");
        }

        /// <summary>
        /// 向某个寄存器写入一个值
        /// </summary>
        /// <param name="writeParams">要写入的值，通过可变长参数传参，默认只支持4个字节【自动转换字节序】。</param>
        /// <returns>
        /// 如果设备处于仿真模式下，通过递增的方式写入值
        /// </returns>
        public bool WriteReg(params int[] writeParams)
        {
            // A real device receives all the values in one call. In simulation each value is
            // written as text to the next consecutive address in the same area.
            if (Protocol.Simulated == false)
            {
                return (bool)Protocol.WriteReg(this.RegName, writeParams);
            }
            else
            {
                IList<int> writeVals = writeParams;
                RegInfo regInfo = Protocol.ListenReg[this.RegName];
                for (int i = 0; i < writeVals.Count; i++)
                {
                    if (regInfo != null)
                    {
                        regInfo.WriteReg($"{writeVals[i]}");
                        var nextAddress = regInfo.Address + 1;
                        // The walk stops silently at the first address that is not registered;
                        // this is a linear search of ListenReg for each value.
                        regInfo = Protocol.ListenReg.Values.FirstOrDefault(t => t.RegArea == regInfo.RegArea && t.Address == nextAddress);
                    }
                }
                // In simulation the result is always true, even when no register was found to
                // write.
                return true;
            }
        }


        /// <summary>
        /// 写入任意值
        /// </summary>
        /// <param name="encoding">字符编码</param>
        /// <param name="objs">写入的值的集合</param>
        /// <returns>写入是否成功</returns>
        public bool WriteObject(Encoding encoding, params object[] objs)
        {

            return (bool)Protocol.WriteObject(this.RegName, encoding, objs);
        }

        /// <summary>
        /// 写入脉冲信号
        /// </summary>
        /// <param name="pluseWidth">脉冲宽度，单位是ms</param>
        /// <param name="pluseType">脉冲类型,正脉冲还是负脉冲，默认为正脉冲</param>
        /// <returns>写入是否成功</returns>
        public Task<bool> WritePluse(int pluseWidth, PluseType pluseType = PluseType.Pulse)
        {
            return Task.Factory.StartNew(() =>
            {
                // Locking the register keeps two pulses on the same register from interleaving
                // their edges. The thread-pool thread stays blocked for the whole pulse width.
                lock (this)
                {
                    // If the first edge fails, the second is never written and the task returns
                    // false.
                    if (!WriteReg(pluseType == PluseType.Pulse ? 1 : 0)) { return false; }
                    // A width of 0 only yields the thread, -1 sleeps forever, and any other
                    // negative value throws ArgumentOutOfRangeException inside the task.
                    System.Threading.Thread.Sleep(pluseWidth);//高电平脉冲时长
                    return WriteReg(pluseType == PluseType.Pulse ? 0 : 1);
                }
            });
        }

        /// <summary>
        /// 写入幅度为1的负脉冲信号
        /// </summary>
        /// <param name="pluseWidth"></param>
        /// <returns></returns>
        public Task<bool> WriteRising(int pluseWidth = 10)
        {
            // This writes 0, waits for the width, then writes 1.
            return WritePluse(pluseWidth, PluseType.Negative);
        }


        /// <summary>
        /// 写入幅度为1的正脉冲信号
        /// </summary>
        /// <param name="pluseWidth"></param>
        /// <returns></returns>
        public Task<bool> WriteFalling(int pluseWidth = 10)
        {
            // This writes 1, waits for the width, then writes 0.
            return WritePluse(pluseWidth, PluseType.Pulse);
        }

        /// <summary>
        /// 适合写入枚举-int类型的数
        /// </summary>
        /// <param name="writeStr">要写入的数据</param>
        /// <returns>写入是否成功</returns>
        public bool WriteReg(string writeStr)
        {

            if (Comment.ViewType == RegViewType.Default)
            {
                if (string.IsNullOrEmpty(writeStr))
                {
                    ("写入的值不能为空,寄存器:" + Protocol?.DeviceID + "." + RegName).PrintTraceError(); return false;
                }
                // double.Parse is culture dependent and throws FormatException on non-numeric
                // text; only null or empty input is rejected gracefully.
                double d_writeValue = double.Parse(writeStr);
                double to_write_value;
                if (Comment.Scale < 1)//作用是对于小数进行展宽
                {
                    // This inverts the read formula. With Scale 0.1 and Offset 2, "12.3" becomes
                    // (12.3 - 2) * 10 = 103, which reads back as 12.3. A Scale of exactly 1 only
                    // removes Offset. Offset must have a value whenever Scale differs from 1.
                    to_write_value = (d_writeValue - Comment.Offset.Value) * (1 / Comment.Scale.Value);
                }
                else if (Comment.Scale > 1)//作用是对于小数进行展宽
                {
                    to_write_value = (d_writeValue - Comment.Offset.Value) / Comment.Scale.Value;
                }
                else
                {
                    to_write_value = d_writeValue - Comment.Offset.Value;
                }


                if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol?.Simulated == true)
                {
                    // Math.Round uses banker's rounding here, so 2.5 stores 2 and 3.5 stores 4.
                    Value = (int)Math.Round(to_write_value);
                    LastUpdateTime = DateTime.Now;
                    return true;
                }
                else
                {
                    // The device path receives the original text, not to_write_value; the scaling
                    // computed above is used only for the local store.
                    return Protocol.WriteMulReg(new Dictionary<string, string> { { RegName, writeStr } });
                }
            }
            else
            {
                writeStr = writeStr ?? "";
                var dateLength = 1;
                if (RegArea != null)
                {
                    dateLength = (int)RegArea.AddressWidth / 8;
                }
                double destVal = 0;//此变量用于做一次中间转换，尤其是浮点数，枚举类型的数据

                // Text that does not parse leaves destVal at 0, so "abc" written to a numeric view
                // writes 0. A String view skips this conversion entirely.
                if (RegViewType.String != Comment.ViewType && double.TryParse(writeStr, out double dblVal))
                {
                    if (Comment.ViewType != RegViewType.Float && Comment.ViewType != RegViewType.Double)
                    {
                        // Integer views round to the nearest whole raw value: with Scale 0.1 and
                        // Offset 0, "12.34" gives 123.4, which is stored as 123. Float and Double
                        // keep the fraction. Scale and Offset must both have values here.
                        destVal = Math.Round((dblVal - Comment.Offset.Value) / Comment.Scale.Value);
                    }
                    else
                    {
                        destVal = ((dblVal - Comment.Offset.Value) / Comment.Scale.Value);
                    }
                }

                // LastUpdateTime is stamped before any typed setter below runs, because those
                // setters copy LastUpdateTime into LastValueChangeTime.
                if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                {
                    this.LastUpdateTime = DateTime.Now;
                }
                //通用寄存器
                {
                    switch (Comment.ViewType)
                    {
                        case RegViewType.BCD:
                            ushort sBin = 0;
                            //经过转换生成最终的二进制码值
                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.TowByteSeq && IsModbus)
                            {
                                sBin = BitConverter.ToUInt16(BitConverter.GetBytes((short)destVal).TowByteSwap(dateLength), 0);
                            }
                            else
                            {
                                sBin = (ushort)destVal;
                            }
                            // The decimal digits are reinterpreted as hex digits, so 1234 becomes
                            // 0x1234 (4660). Five or more digits such as 12345 exceed 0xFFFF and
                            // Convert.ToUInt16 throws OverflowException.
                            sBin = Convert.ToUInt16($"{sBin}", 16);
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                this.Short = BitConverter.ToInt16(BitConverter.GetBytes(sBin), 0);
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, sBin);

                        case RegViewType.Short:
                            short sWriteV = 0;//经过转换生成最终的二进制码值

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.TowByteSeq && IsModbus)
                            {
                                sWriteV = BitConverter.ToInt16(BitConverter.GetBytes((short)destVal).TowByteSwap(dateLength), 0);
                            }
                            else
                            {
                                sWriteV = (short)destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                this.Short = sWriteV;
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, sWriteV);

                        case RegViewType.UShort:
                            ushort nwBin = 0;//经过转换生成最终的二进制码值

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.TowByteSeq && IsModbus)
                            {
                                nwBin = BitConverter.ToUInt16(BitConverter.GetBytes((ushort)destVal).TowByteSwap(dateLength), 0);
                            }
                            else
                            {
                                nwBin = (ushort)destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                // The ushort is stored through Short's bits, so 65535 is kept as
                                // -1.
                                this.Short = BitConverter.ToInt16(BitConverter.GetBytes(nwBin), 0);
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, nwBin);

                        case RegViewType.Int32:
                            int inWVal = 0;//经过转换生成最终的二进制码值

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.FourByteSeq && IsModbus)
                            {
                                inWVal = BitConverter.ToInt32(BitConverter.GetBytes((int)destVal).FourByteSwap(dateLength), 0);
                            }
                            else
                            {
                                inWVal = (int)destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                this.Int32 = inWVal;
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, inWVal);

                        case RegViewType.UInt32:
                            uint niWVal = 0;//经过转换生成最终的二进制码值

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.FourByteSeq && IsModbus)
                            {
                                niWVal = BitConverter.ToUInt32(BitConverter.GetBytes((uint)destVal).FourByteSwap(dateLength), 0);
                            }
                            else
                            {
                                niWVal = (uint)destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                // The uint is stored through Int32's bits, so 4294967295 is kept
                                // as -1.
                                this.Int32 = BitConverter.ToInt32(BitConverter.GetBytes(niWVal), 0);
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, niWVal);

                        case RegViewType.Float:
                            float fWVal = 0;

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int)RegArea?.FourByteSeq && IsModbus)
                            {
                                fWVal = BitConverter.ToSingle(BitConverter.GetBytes((float)destVal).FourByteSwap(dateLength), 0);
                            }
                            else
                            {
                                fWVal = (float)destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                this.Float = fWVal;
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, fWVal);

                        case RegViewType.Long:
                            long lWVal = 0;

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.OCTByteSeq && IsModbus)
                            {
                                lWVal = BitConverter.ToInt64(BitConverter.GetBytes((long)destVal).OCTByteSwap(dateLength), 0);
                            }
                            else
                            {
                                lWVal = (long)destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                this.Int64 = lWVal;
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, lWVal);

                        case RegViewType.ULong:
                            ulong ulwVal = 0;//经过转换生成最终的二进制码值

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.OCTByteSeq && IsModbus)
                            {
                                ulwVal = BitConverter.ToUInt64(BitConverter.GetBytes((ulong)destVal).OCTByteSwap(dateLength), 0);
                            }
                            else
                            {
                                ulwVal = (ulong)destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                // The ulong is stored through Int64's bits.
                                this.Int64 = BitConverter.ToInt64(BitConverter.GetBytes(ulwVal), 0);
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, ulwVal);

                        case RegViewType.Double:
                            double dWVal = 0;

                            if (Comment.ByteSequence != 0 && Comment.ByteSequence != (int?)RegArea?.OCTByteSeq && IsModbus)
                            {
                                dWVal = BitConverter.ToDouble(BitConverter.GetBytes(destVal).OCTByteSwap(dateLength), 0);
                            }
                            else
                            {
                                dWVal = destVal;
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol.Simulated)
                            {
                                this.Double = dWVal;
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, Encoding.Default, dWVal);

                        case RegViewType.String:
                            var encoding = GetEncoding();
                            var sBytes = encoding.GetBytes(writeStr);
                            // A StringLength of null or 0 means the whole encoded text is written.
                            var reallySlen = (Comment.StringLength.HasValue && Comment.StringLength.Value != 0) ? Comment.StringLength.Value : sBytes.Length;


                            // For names matching DTL followed by digits, the full encoded length
                            // is used and StringLength is ignored.
                            if (Regex.IsMatch(RegName, @"DTL\d{1,}"))
                            {
                                // Truncation counts bytes, not characters. A cut through a
                                // multibyte character decodes back as a replacement character.
                                reallySlen = sBytes.Length;
                            }
                            //字符串类型寄存器需要截断所有字节长度，并填充正确的结束符
                            var dest_value = encoding.GetBytes(writeStr).Take(reallySlen).ToArray();
                            // A VirtualDevice always forwards the write to the protocol. This
                            // check comes before the local store, so it overrides Memory, Const
                            // and simulation.
                            if (Protocol is VirtualDevice)
                            {
                                return (bool)Protocol.WriteObject(RegName, encoding, encoding.GetString(dest_value));
                            }
                            if (RegKind == RegKind.Memnory || RegKind == RegKind.Const || Protocol?.Simulated == true)
                            {
                                this.StringValue = encoding.GetString(dest_value);
                                return true;
                            }
                            return (bool)Protocol.WriteObject(RegName, encoding, encoding.GetString(dest_value));
                    }
                }
                // Reaching here means the view type has no case above; nothing is written and
                // false is returned.
                return false;
            }
        }

        /// <summary>
        /// 换向功能
        /// </summary>
        /// <returns></returns>
        public bool Reverse()
        {
            if (Protocol?.Simulated == true)
            {
                // In simulation a null Value reads as 0 and therefore becomes 1. Outside
                // simulation a null Value is written as 0, and any nonzero value also becomes 0.
                Value = Value == 0 ? 1 : 0;
                return true;
            }
            else
            {
                return WriteReg(Value == 0 ? 1 : 0);
            }
        }

        private DateTime _LastValueChangeTime;
        /// <summary>
        /// 【只读】属性，最后的属性更改时间
        /// </summary>
        public DateTime LastValueChangeTime
        {
            get
            {
                // The first read stamps the current time without going through the setter, so the
                // property never returns DateTime.MinValue and that first stamp raises no
                // notification.
                if (_LastValueChangeTime == DateTime.MinValue)
                {
                    _LastValueChangeTime = DateTime.Now;
                }
                return _LastValueChangeTime;
            }
            set
            {
                if (value != _LastValueChangeTime)
                {
                    // The interval is computed only once an old raw value exists. Changes at
                    // 10:00:00.000 and 10:00:01.500 give 1500.
                    if (OldValue != null)
                    {
                        UpdateInterval = (int)(value - _LastValueChangeTime).TotalMilliseconds;
                    }
                    _LastValueChangeTime = value;
                    OnPropertyChanged(nameof(LastValueChangeTime));
                }
            }
        }

        private DateTime _LastUpdateTime;
        /// <summary>
        /// 【只读】属性，最后读取时间
        /// </summary>
        public DateTime LastUpdateTime
        {
            get => _LastUpdateTime;
            set
            {
                if (value != _LastUpdateTime)
                {
                    // This is the milliseconds between consecutive updates: 10:00:00.000 followed
                    // by 10:00:00.200 gives 200.
                    UpdateRate = (int)(value - _LastUpdateTime).TotalMilliseconds;
                    _LastUpdateTime = value;
                    OnPropertyChanged(nameof(LastUpdateTime));
                }
            }
        }

        /// <summary>
        /// 获取绑定的寄存器区对象【内部缓存】
        /// </summary>
        public RegArea RegArea
        {
            get;
            set;
        }

        /// <summary>
        /// 如果是ASCII编码的寄存器数据，则转换DW1的数据为字符串
        /// 注释：POC的WinCE 的STRING[10]的数据默认编码是GB2312
        /// 对应Windows桌面应用编程USC-2的编码。
        /// </summary>
        public string ASCII
        {
            get
            {
                // An explicitly assigned text takes precedence over the bytes of Value until it is
                // set back to null.
                if (_ascII != null) return _ascII;
                else if (OriginalBytes == null) return null;
                else if (Value != null && RegArea != null)
                {
                    // Reverse order flips the bytes before decoding. Encoding.ASCII turns bytes
                    // above 0x7F into '?'.
                    if (RegArea.StringSeq == StringSeq.Reverse)
                    {
                        return Encoding.ASCII.GetString(OriginalBytes.Reverse().ToArray());
                    }
                    else
                    {
                        return Encoding.ASCII.GetString(OriginalBytes);
                    }
                }
                else return null;
            }
            set
            {
                if (_ascII != value)
                {
                    _ascII = value;
                    // Outside a String view the text is stored silently, with no notification,
                    // time stamp or count.
                    if (Comment?.ViewType == RegViewType.String)
                    {
                        // The backing field is set directly, which skips the UpdateInterval
                        // calculation, so the notification has to be raised by hand.
                        this._LastValueChangeTime = LastUpdateTime;
                        OnPropertyChanged(nameof(ASCII));
                        OnPropertyChanged(nameof(LastValueChangeTime));
                        UpdateCount++;
                    }
                }
            }
        }

        /// <summary>
        /// 字符串
        /// </summary>
        public string StringValue
        {
            // With no explicit string, the text decoded from Value is used.
            get => _StringValue ?? ASCII;
            set
            {
                if (_StringValue != value)
                {
                    OldReading = _StringValue;
                    _StringValue = value;
                    if (Comment?.ViewType == RegViewType.String)
                    {
                        LastValueChangeTime = LastUpdateTime;
                        OnPropertyChanged(nameof(ScaleValue));
                        OnPropertyChanged(nameof(Reading));
                    }
                }
            }
        }

        int _UpdateRate;
        /// <summary>
        /// 寄存器刷新的频率
        /// </summary>
        public int UpdateRate
        {
            get => _UpdateRate;
            internal set
            {
                if (value != this._UpdateRate)
                {
                    _UpdateRate = value;
                    OnPropertyChanged("UpdateRate");
                }
            }
        }

        /// <summary>
        /// 【只读】数据工程处理后的值
        /// 通过公式ScaleValue = Text * Factor.Scale + Factor.Offset
        /// 可以计算出最终的工程值
        /// </summary>
        public double? ScaleValue
        {
            get
            {
                double? val = null;
                if (Comment != null)
                {
                    #region 第一步计算工程值

                    if (Comment?.ViewType == RegViewType.Default && !string.IsNullOrEmpty(Comment?.ValueType))
                    {
                        // The type names are matched as case-insensitive substrings, in the order
                        // short, float, int32, double, int64, and the first match wins. So
                        // "ushort" reads Short, "uint32" reads Int32 and "uint64" reads Int64. A
                        // ValueType that matches none leaves val null, and there is no fallback to
                        // Value.
                        if (System.Text.RegularExpressions.Regex.IsMatch(Comment.ValueType, "short", RegexOptions.IgnoreCase))
                        {
                            val = Short;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(Comment.ValueType, "float", RegexOptions.IgnoreCase))
                        {
                            val = Float;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(Comment.ValueType, "int32", RegexOptions.IgnoreCase))
                        {
                            val = Int32;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(Comment.ValueType, "double", RegexOptions.IgnoreCase))
                        {
                            val = Double;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(Comment.ValueType, "int64", RegexOptions.IgnoreCase))
                        {
                            val = Int64;
                        }
                    }
                    else if (Comment.ViewType != RegViewType.Default)
                    {
                        switch (Comment.ViewType)
                        {
                            case RegViewType.Short: val = Short; break;
                            case RegViewType.UShort: val = UShort; break;
                            case RegViewType.Int32: val = Int32; break;
                            case RegViewType.UInt32: val = UInt32; break;
                            case RegViewType.Float: val = Float; break;
                            case RegViewType.Long: val = Int64; break;
                            case RegViewType.ULong: val = UInt64; break;
                            case RegViewType.Double: val = Double; break;
                            case RegViewType.String: break;
                            case RegViewType.BCD:
                                int? scle = Value;
                                if (scle != null)
                                {
                                    var bcd = scle.Value;
                                    // BCD reads the hex digits of Value as a decimal number,
                                    // padded to four digits: 0x1234 gives 1234 and 5 gives 5. Any
                                    // digit from A to F, or a negative Value ("FFFFFFFF"), fails
                                    // TryParse and leaves the result null.
                                    if (double.TryParse(bcd.ToString("X4"), out double v))
                                    {
                                        val = v;
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        // A Default view without a ValueType uses the raw Value.
                        val = (Value == null ? default(double?) : Value.GetValueOrDefault());
                    }
                    if (val == null)
                    {
                        // Memory and Const registers with no value read as 0. That 0 is returned
                        // as is, without Scale and Offset applied; a string view still yields
                        // null.
                        if ((RegKind == RegKind.Memnory || RegKind == RegKind.Const) && Comment.ViewType != RegViewType.String)
                        {
                            val = 0;
                        }
                        return val;
                    }
                    // Engineering value = raw * Scale + Offset, with a missing Scale taken as 1
                    // and a missing Offset as 0. For example, raw 123 with Scale 0.1 and Offset 2
                    // gives 14.3.
                    return (val.Value * (Comment?.Scale ?? 1) + (Comment?.Offset ?? 0));
                    #endregion
                }
                else
                {
                    // With no annotation the raw value is returned without scaling.
                    return (Value == null ? default(double?) : Value.GetValueOrDefault());
                }
            }
        }

        /// <summary>
        /// 阅读文字，通过格式化规则来获取最终的值
        /// </summary>
        public string Reading
        {
            get
            {
                if (Comment != null)
                {
                    if (Comment.ViewType == RegViewType.String)
                    {
                        if (!string.IsNullOrEmpty(Comment.StringFormat))
                        {
                            // A StringFormat without a placeholder returns the format text itself.
                            return string.Format(Comment.StringFormat, StringValue);
                        }
                        else
                        {
                            return StringValue;
                        }
                    }
                    else if (Comment.ViewType == RegViewType.BCD)
                    {
                        // BCD views show the hex text of the raw value, not the scaled value.
                        return BCDCode;
                    }
                    else
                    {
                        if (Comment?.DataDictionary != null)
                        {
                            // Dictionary items are tried in order and the first match wins; a null
                            // engineering value matches none of them.
                            foreach (DictionaryItem item in Comment.DataDictionary)
                            {
                                if (item.DictionaryType == DictionaryType.ValueTable)
                                {
                                    // Value-table keys must equal the engineering value exactly,
                                    // as doubles.
                                    if (ScaleValue == item.Key)
                                        return item.Value ?? "";
                                }
                                else if (item.DictionaryType == DictionaryType.RangeTable)
                                {
                                    if (item.MinValue != null && item.MaxValue != null)
                                    {
                                        // Range bounds are exclusive: with Min 0 and Max 10, both
                                        // 0 and 10 fail to match.
                                        if (ScaleValue > item.MinValue
                                            && ScaleValue < item.MaxValue)
                                        {
                                            return item.Value ?? "";
                                        }
                                    }
                                    else if (item.MinValue != null)
                                    {
                                        if (ScaleValue > item.MinValue)
                                        {
                                            return item.Value ?? "";
                                        }
                                    }
                                    else if (item.MaxValue != null)
                                    {
                                        if (ScaleValue < item.MaxValue)
                                        {
                                            return item.Value ?? "";
                                        }
                                    }
                                }
                            }
                        }

                        if (ScaleValue == null) return "";

                        // A format that parses as a number, such as "0.00", is used as a custom
                        // numeric format: 3.14159 gives "3.14". A non-empty Unit is appended after
                        // one space.
                        if (double.TryParse(Comment.StringFormat, out double result))
                        {
                            return ScaleValue.Value.ToString(Comment.StringFormat) + (string.IsNullOrEmpty(Comment.Unit) ? "" : " ") + Comment?.Unit;
                        }
                        else if (!string.IsNullOrEmpty(Comment.StringFormat))
                        {
                            string val = "";
                            // The D and X specifiers need an integer, so the value is truncated
                            // toward zero: 12.7 with "{0:X4}" gives "000C".
                            if (Regex.IsMatch(Comment.StringFormat, @"{\d+\:[d|D|x|X]\d+}"))
                            {
                                val = string.Format(Comment.StringFormat, (long)ScaleValue.Value);
                            }
                            else if (Regex.IsMatch(Comment.StringFormat, @"{\d+\:\S\d+}"))
                            {
                                val = string.Format(Comment.StringFormat, ScaleValue);
                            }
                            else if (Regex.IsMatch(Comment.StringFormat, @"{\d+}"))
                            {
                                val = string.Format(Comment.StringFormat, ScaleValue);
                            }
                            else if (Regex.IsMatch(Comment.StringFormat, @"^[d|D|x|X]\d+$"))
                            {
                                // A bare D or X format works the same way: 255 with "X4" gives
                                // "00FF".
                                val = ((long)ScaleValue.Value).ToString(Comment.StringFormat);
                            }
                            else
                            {
                                val = ScaleValue.Value.ToString(Comment.StringFormat);
                            }
                            return val + (string.IsNullOrEmpty(Comment.Unit) ? "" : " ") + Comment?.Unit;
                        }
                        else
                        {
                            // Without a format, six significant digits are used: 1234567 gives
                            // "1.23457E+06".
                            return ScaleValue.Value.ToString("G6") + (string.IsNullOrEmpty(Comment.Unit) ? "" : " ") + Comment?.Unit;
                        }
                    }
                }
                else
                {
                    // With no annotation the raw value is shown unscaled with six significant
                    // digits, or an empty string when there is none.
                    return ScaleValue?.ToString("G6") ?? "";
                }
            }
        }


        internal object Extend { get; set; } = null;

        /// <summary>
        /// 获取编码
        /// </summary>
        /// <returns></returns>
        public Encoding GetEncoding()
        {
            // Encoding.Default depends on the runtime the library is loaded into.
            return Comment?.GetEncoding() ?? Encoding.Default;
        }


        /// <summary>
        /// 重写【约定优于配置】
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{RegName}:【{Comment?.Variable}】 {Reading}";
        }

        /// <summary>
        /// 【只读】属性，返回当前寄存器是否被用户标记过
        /// </summary>
        public bool IsUserDefined => Comment.Variable != RegName;


        /// <summary>
        /// 用于给当前寄存器注册一个事件消息
        /// </summary>
        /// <param name="regCustomerEventTrigger"></param>
        public void OnCustomEventTrigger(RegCustomerEventTriggerEventArgs regCustomerEventTrigger)
        {
            this.CustomerEventTrigger?.Invoke(this, regCustomerEventTrigger);
        }

        #region 从其他实例中拷贝属性
        /// <summary>
        /// 从其他实例中拷贝属性
        /// </summary>
        /// <param name="src"></param>
        public void Copy(RegInfo src)
        {
            // State is copied first, so handlers of the later notifications see the new state.
            State = src.State;
            // The field is compared with src's getter, which returns 0 for an empty simulated
            // source.
            if (this._Value != src.Value)
            {
                OldValue = this._Value;
                string reading = Reading;
                _Value = src.Value;
                _OriginalBytes = null;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(OldValue));
                OnPropertyChanged(nameof(ASCII));
                OnPropertyChanged(nameof(BCDCode));//通过值来获取
                if (Comment?.ViewType == RegViewType.Default || Comment.ViewType == RegViewType.BCD)
                {
                    OldScaleValue = OldValue == null ? default(double?) : OldValue.GetValueOrDefault();
                    // The change time comes from the source's read time, not from this register's
                    // own time.
                    LastValueChangeTime = src.LastUpdateTime;
                    OldReading = reading;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
            // Copy writes backing fields directly. It bypasses the setters' byte swapping and
            // history, and it leaves _float and _double untouched, so directly assigned Float and
            // Double values keep precedence.
            if (this._short != src.Short)
            {
                OldScaleValue = ScaleValue;
                _short = src.Short;
                OnPropertyChanged(nameof(Short));
                OnPropertyChanged(nameof(UShort));
                if (Comment?.ViewType == RegViewType.Short || Comment?.ViewType == RegViewType.UShort)
                {
                    LastValueChangeTime = src.LastUpdateTime;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
            if (this._Int32 != src.Int32)
            {
                OldScaleValue = ScaleValue;
                _Int32 = src.Int32;
                OnPropertyChanged(nameof(Int32));
                OnPropertyChanged(nameof(UInt32));
                OnPropertyChanged(nameof(Float));
                if (Comment?.ViewType == RegViewType.Int32 || Comment?.ViewType == RegViewType.UInt32 || Comment?.ViewType == RegViewType.Float)
                {
                    LastValueChangeTime = src.LastUpdateTime;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
            if (this._Int64 != src.Int64)
            {
                OldScaleValue = ScaleValue;
                this._Int64 = src.Int64;
                OnPropertyChanged(nameof(Int64));
                OnPropertyChanged(nameof(UInt64));
                OnPropertyChanged(nameof(Double));
                if (Comment?.ViewType == RegViewType.Long || Comment?.ViewType == RegViewType.ULong || Comment?.ViewType == RegViewType.Double)
                {
                    LastValueChangeTime = src.LastUpdateTime;
                    OnPropertyChanged(nameof(ScaleValue));
                    OnPropertyChanged(nameof(Reading));
                    UpdateCount++;
                }
            }
            // LastUpdateTime is set last, so UpdateRate is measured from this register's previous
            // read to the source's read.
            this.LastUpdateTime = src.LastUpdateTime;
        }

        #endregion


        int _UpdateCount;
        /// <summary>
        /// 【只读】属性，寄存器更新的次数
        /// </summary>
        public int UpdateCount
        {
            get => _UpdateCount;
            set
            {
                if (value != _UpdateCount)
                {
                    _UpdateCount = value;
                    OnPropertyChanged("UpdateCount");
                }
            }
        }

        private int _UpdateInterval;
        /// <summary>
        /// 【只读】属性，寄存器值变化的间隔，单位毫秒
        /// </summary>
        public int UpdateInterval
        {
            get => _UpdateInterval;
            set
            {
                if (value != _UpdateInterval)
                {
                    _UpdateInterval = value;
                    OnPropertyChanged("UpdateInterval");
                }
            }
        }
        /// <summary>
        /// 获取寄存器的值
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public object GetValue(string propertyName)
        {
            // A null or empty name, or any unknown name, returns the engineering value. A raw
            // Value that is empty comes back as null.
            if (string.IsNullOrEmpty(propertyName) || propertyName == nameof(ScaleValue))
            {
                return ScaleValue;
            }
            else if (propertyName == nameof(Reading))
            {
                return Reading;
            }
            else if (propertyName == nameof(Value))
            {
                return Value;
            }
            else if (propertyName == nameof(Short))
            {
                return Short;
            }
            else if (propertyName == nameof(UShort))
            {
                return UShort;
            }
            else if (propertyName == nameof(Int32))
            {
                return Int32;
            }
            else if (propertyName == nameof(UInt32))
            {
                return UInt32;
            }
            else if (propertyName == nameof(Int64))
            {
                return Int64;
            }
            else if (propertyName == nameof(UInt64))
            {
                return UInt64;
            }
            else if (propertyName == nameof(Float))
            {
                return Float;
            }
            else if (propertyName == nameof(Double))
            {
                return Double;
            }
            else if (propertyName == nameof(BCDCode))
            {
                return BCDCode;
            }
            else if (propertyName == nameof(UpdateInterval))
            {
                return UpdateInterval;
            }
            else if (propertyName == nameof(UpdateCount))
            {
                return UpdateCount;
            }
            return ScaleValue;
        }
    }
}
