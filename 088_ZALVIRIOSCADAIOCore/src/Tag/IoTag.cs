/*
 * Adapts a generic tag to a device I/O point, keeping a raw engineer value from the device, a
 * converted tag value, and an optional linked tag in step. Device reads enter through
 * UpdateIoTagValue, which stores the engineer value, converts it to the tag value through
 * CalcTagValue and pushes a derived value to the linked tag. Writes from an HMI go the other way
 * through WriteTagValue or WriteIoTagValue, which convert the tag value back to an engineer value
 * with CalcEngineerValue and either hand it to the owning manager or return it to the caller.
 * While a device write is pending, WriteValueStatus is Writing and incoming device updates are
 * dropped, so a stale readback cannot overwrite the value just written. Changes made on the linked
 * tag flow back through LinkTagOnValueChanged, which skips updates that this tag itself sent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.Tag;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// T must be IComparable. Subclasses can override CalcTagValue and CalcEngineerValue to convert
    /// between engineer value and tag value; here both pass the value through unchanged.
    /// </summary>
    public abstract class IOTag<T> : Tag<T>, IIOTag where T : IComparable
    {
        #region property event

        public event EventHandler<TagChangedEventArgs> EngineerValueChanged;

        /// <summary>
        /// trigger property value changed event
        /// </summary>
        /// <param name="args"></param>
        public void OnEngineerValueChanged(TagChangedEventArgs args)
        {
            // Handler exceptions are swallowed, so a failing subscriber cannot abort
            // UpdateIoTagValue before it converts and stores the tag value.
            try
            {
                EngineerValueChanged?.Invoke(this, args);
            }
            catch
            {
            }
        }

        #endregion

        #region global property

        /// <summary>
        /// The lock object is created on first access, and JsonIgnore keeps it out of serialized
        /// tag data. UpdateTagValue, UpdateQAndS and both write methods lock on it to guard _value,
        /// the stamps and WriteValueStatus.
        /// </summary>
        [JsonIgnore]
        protected object WriteLockObject => _writeLockObject ?? (_writeLockObject = new object());

        private IOAddress _address;

        private object _writeLockObject;

        private ITag _linkTag;

        private ReadWriteMode _readWriteMode;

        private WriteValueStatus _writeValueStatus;

        private object _engineerValue;

        private string _linkTagFullName;

        private string _iOTagToEngineerExpression;

        private string _engineerToIOTagExpression;

        public override long Identity
        {
            get => base.Identity;
            // Keeps Address.TagId equal to the tag identity, so an address assigned before the
            // identity still carries the current id afterwards.
            set
            {
                base.Identity = value;
                if (Address != null)
                {
                    Address.TagId = Identity;
                }
            }
        }

        public IOAddress Address
        {
            get => _address;
            // A null assignment is ignored, so an address once set can be replaced but never
            // cleared. The new address gets TagId stamped from the current Identity.
            set
            {
                if (value != null)
                {
                    _address = value;
                    _address.TagId = Identity;
                    OnPropertyChanged(nameof(Address));
                }
            }
        }

        [Script("关联变量名", VisibleLevel = VisibleLevel.Model)]
        [Reference("关联变量", false)]
        public string LinkTagFullName
        {
            get => _linkTagFullName;
            set
            {
                if (_linkTagFullName != value)
                {
                    _linkTagFullName = value;
                    OnPropertyChanged(nameof(LinkTagFullName));
                }
            }
        }

        /// <summary>
        /// linked Tag
        /// </summary>
        [JsonIgnore]
        public ITag LinkTag
        {
            get => _linkTag;
            // Goes through SetLinkTag, so the ValueChanged subscription moves from the old linked
            // tag to the new one.
            set => SetLinkTag(value);
        }

        [Script("读写模式", VisibleLevel = VisibleLevel.Model)]
        public ReadWriteMode ReadWriteMode
        {
            get => _readWriteMode;
            set
            {
                if (_readWriteMode != value)
                {
                    _readWriteMode = value;
                    OnPropertyChanged(nameof(ReadWriteMode));
                }
            }
        }

        [Script("是否只读", VisibleLevel = VisibleLevel.Model)]
        [JsonIgnore]
        public override bool IsReadOnly
        {
            // Derived only from ReadWriteMode. The setter still passes the value to the base
            // class, but this getter never reads it back.
            get => ReadWriteMode == ReadWriteMode.ReadOnly;
            set { base.IsReadOnly=value; }
        }

        [Script("是否只写", VisibleLevel = VisibleLevel.Model)]
        [JsonIgnore]
        public override bool IsWriteOnly
        {
            // Same as IsReadOnly: the answer comes from ReadWriteMode alone, so IsReadOnly and
            // IsWriteOnly can never both be true.
            get => ReadWriteMode == ReadWriteMode.WriteOnly;
            set { base.IsWriteOnly=value; }
        }

        [Script("工程值", VisibleLevel = VisibleLevel.Model)]
        [JsonIgnore]
        public object EngineerValue
        {
            get
            {
                // In script edit mode an unset engineer value reads as boxed default(T), for
                // example 0 for an integer tag, instead of null.
                if (_engineerValue == null && PythonScriptHelper.IsScriptEditMode)
                {
                    return default(T);
                }

                return _engineerValue;
            }
            set
            {
                // No equality check here, so every assignment raises PropertyChanged, even when
                // the value is the same.
                _engineerValue = value;
                OnPropertyChanged(nameof(EngineerValue));
            }
        }


        /// <summary>
        /// 所属的管理器
        /// </summary>
        [JsonIgnore]
        public IOTagManager Owner { get; set; }

        #endregion

        #region convert Property

        /// <summary>
        /// writeback value status
        /// </summary>
        [JsonIgnore]
        [Script("写入值状态", VisibleLevel = VisibleLevel.Model)]
        public WriteValueStatus WriteValueStatus
        {
            get => _writeValueStatus;
            set
            {
                if (_writeValueStatus != value)
                {
                    _writeValueStatus = value;
                    OnPropertyChanged(nameof(WriteValueStatus));
                }
            }
        }

        public IoDataConvertType ConvertType { get; set; }

        public IoDataConverterMode ConverterMode { get; set; }

        [Reference("变量值工程值转换", true)]
        public string IOTagToEngineerExpression
        {
            get => _iOTagToEngineerExpression;
            set
            {
                if (_iOTagToEngineerExpression != value)
                {
                    _iOTagToEngineerExpression = value;
                    OnPropertyChanged(nameof(IOTagToEngineerExpression));
                }
            }
        }

        [Reference("工程值变量值转换", true)]
        public string EngineerToIOTagExpression
        {
            get => _engineerToIOTagExpression;
            set
            {
                if (_engineerToIOTagExpression != value)
                {
                    _engineerToIOTagExpression = value;
                    OnPropertyChanged(nameof(EngineerToIOTagExpression));
                }
            }
        }

        #endregion

        #region update data from io

        /// <summary>
        ///     仅更新工程值，不更新_value对应的Value
        /// </summary>
        /// <param name="engineerValue"></param>
        /// <param name="qualityStamp"></param>
        /// <param name="timeStamp"></param>
        public void UpdateIoTagValue(object engineerValue, ushort qualityStamp, DateTime timeStamp)
        {
            // The old value is taken before assignment so that EngineerValueChanged reports both
            // sides of the change.
            var oldValue = EngineerValue;
            EngineerValue = engineerValue;

            OnEngineerValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateIOTagValue, oldValue,
                EngineerValue, FullName));
            // If the engineer value cannot be cast to T, the method stops here. The engineer value
            // and its event have already been updated, but the tag value and the linked tag stay
            // as they were.
            if (!Cast(engineerValue, out var value))
            {
                return;
            }

            // When CalcTagValue fails, the tag is still updated, but with quality stamp 5 in place
            // of the one supplied by the device.
            var calcSuccess = CalcTagValue(value, out var tagValue);
            UpdateTagValue(tagValue, calcSuccess ? qualityStamp : (ushort)5, timeStamp, FullName);

            // The linked value is computed from Value after the update, not from the raw engineer
            // value. Passing FullName as the source lets LinkTagOnValueChanged recognise this echo
            // and ignore it.
            calcSuccess = CalcLinkTagValue(Value, out var linkTagValue);
            LinkTag?.UpdateTagValue(linkTagValue, calcSuccess ? qualityStamp : (ushort)5, timeStamp,
                FullName);
        }

        #endregion

        #region direct method

        public virtual bool CalcLinkTagValue(object tagvalue, out object linkTagValue)
        {
            // The default result is the current Value property, not the parameter. Modes that
            // return true without assigning, such as Linear, ValueTable and BCD8421, or any
            // ConvertType other than TagValueConvertToLinkTag, therefore hand the linked tag this
            // tag's own Value.
            linkTagValue = Value;
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                return true;
            }

            switch (ConverterMode)
            {
                // Only None passes the argument through unchanged.
                case IoDataConverterMode.None:
                    linkTagValue = tagvalue;
                    return true;
                case IoDataConverterMode.Linear:
                    return true;
                case IoDataConverterMode.Sqrt:
                    // Sqrt squares the value, for example 3.0 becomes 9.0. The value is converted
                    // to double first, so integer and float tags are handled as well.
                    linkTagValue = Convert.ToDouble(tagvalue) * Convert.ToDouble(tagvalue);
                    return true;
                case IoDataConverterMode.ValueTable:
                    return true;
                case IoDataConverterMode.Expression:
                    // An empty expression falls back to passing the value through. Otherwise the
                    // script result becomes the linked value, and a failed script returns false,
                    // which makes UpdateIoTagValue use quality 5 for the linked tag.
                    if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                    {
                        linkTagValue = tagvalue;
                    }
                    else
                    {
                        if (!ExecuteExpression(EngineerToIOTagExpression, out linkTagValue))
                            return false;
                    }
                    
                    return true;
                case IoDataConverterMode.BCD8421:
                    return true;
                default:
                    //not supported
                    return false;
            }
        }

        public virtual bool CalcBackLinkTagValue(object linkTagValue, out T tagvalue)
        {
            // The incoming linked value is cast to T before the mode is checked, so every branch
            // that returns true without assigning uses that cast result.
            Cast(linkTagValue, out tagvalue);
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    return true;
                case IoDataConverterMode.Linear:
                    return true;
                case IoDataConverterMode.Sqrt:
                    return true;
                case IoDataConverterMode.ValueTable:
                    return true;
                case IoDataConverterMode.Expression:
                    // The reverse direction uses IOTagToEngineerExpression, while CalcLinkTagValue
                    // uses EngineerToIOTagExpression.
                    if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                    {
                        Cast(linkTagValue, out tagvalue);
                    }
                    else
                    {
                        if (!ExecuteExpression(IOTagToEngineerExpression, out T exprValue))
                            return false;
                        tagvalue = exprValue;
                    }
                    return true;
                case IoDataConverterMode.BCD8421:
                    return true;
                default:
                    //not supported
                    return false;
            }
        }

        public override void UpdateTagValue(T value, ushort qualityStamp, DateTime timeStamp, string updateSourceName)
        {
            lock (WriteLockObject)
            {
                // While a device write is pending, device updates are dropped entirely, including
                // quality and timestamp. Otherwise a readback taken before the write completes
                // would overwrite the value just written.
                if (WriteValueStatus == WriteValueStatus.Writing)
                {
                    return;
                }
            }

            // A value that fails IsValidValue leaves the value unchanged, and only quality and
            // timestamp are refreshed.
            if (!IsValidValue(value, out var validValue))
            {
                base.UpdateQAndS(timeStamp, qualityStamp);
                return;
            }

            // OnValueChanging returning true cancels the change. As with an invalid value, only
            // quality and timestamp are refreshed.
            if (OnValueChanging(new TagChangingEventArgs(this)))
            {
                base.UpdateQAndS(timeStamp, qualityStamp);
                return;
            }

            lock (WriteLockObject)
            {
                // An equal value does not raise ValueChanged. It only goes through UpdateQAndS,
                // which also ignores it if the quality is unchanged.
                if (!EqualityComparer<T>.Default.Equals(_value, validValue))
                {
                    var oldValue = _value;
                    _value = validValue;
                    //值变化质量和时间戳也需要修改，否则可能出现值相同但质量戳和时间戳未改变的情况
                    _qualityStamp = qualityStamp;
                    // Quality and timestamp are set together with the value, so subscribers
                    // reacting to the Value notification see matching stamps.
                    TimeStamp = timeStamp;
                    OnPropertyChanged(nameof(Value));
                    OnPropertyChanged(nameof(QualityStamp));
                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateIOTagValue, oldValue, _value,
                        updateSourceName));
                }
                else
                {
                    base.UpdateQAndS(timeStamp, qualityStamp);
                }
            }
        }

        public override void UpdateQAndS(DateTime timeStamp, ushort qualityStamp)
        {
            // Returns early when the quality is unchanged, so the timestamp is not refreshed
            // either, and nothing is passed on to the linked tag.
            if (QualityStamp == qualityStamp)
            {
                return;
            }

            lock (WriteLockObject)
            {
                QualityStamp = qualityStamp;
                TimeStamp = timeStamp;
            }

            // Called outside the lock, so the linked tag's update does not run while this tag's
            // lock is held.
            LinkTag?.UpdateQAndS(timeStamp, qualityStamp);
        }



        /// <summary>
        /// Runs the expression in the current project's script manager. A result that is already a
        /// T is returned directly; any other result is cast to T. Exceptions are logged as warnings
        /// and give default(T) with false.
        /// </summary>
        public virtual bool ExecuteExpression(string expression, out T returnValue)
        {
            try
            {
                var project = ServerHostManager.GetServerHost().Project;
                var obj = project.ScriptManager.Execute(expression, project);
                // Returns success right away only when the runtime type is exactly T or assignable
                // to it. Boxed numeric types of other widths take the Cast path below.
                if (obj is T tObj)
                {
                    returnValue = tObj;
                    return true;
                }
                T t=default(T);
                var castOk = false;
                if(obj is BigInteger)
                {
                    BigInteger valueStr=(BigInteger)obj;
                    // An unconvertible result yields default(T) and returns false.
                    castOk = Cast(valueStr.ToString(),out t);
                }    
                else
                    castOk = Cast(obj,out t);
                returnValue = t;
                return castOk;
            }
            catch (Exception ex)
            {
                Logger.Warn($"IOTag {FullName} execute expression converter fail: {Environment.NewLine}{ex.Message}");
            }
            returnValue = default(T);
            return false;
        }

        /// <summary>
        /// Unlike the typed overload, any script result counts as success and is returned as an
        /// object. Only a BigInteger result is turned into T, going through its decimal string.
        /// </summary>
        public virtual bool ExecuteExpression(string expression, out object returnValue)
        {
            try
            {
                var project = ServerHostManager.GetServerHost().Project;
                var obj = project.ScriptManager.Execute(expression, project);
                if (obj is BigInteger)
                {
                    BigInteger valueStr=(BigInteger)obj;
                    Cast(valueStr.ToString(),out T t);
                    obj=t;
                }
                returnValue = obj;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Warn($"IOTag {FullName} execute expression converter fail: {Environment.NewLine}{ex.Message}");
            }
            returnValue = default(T);
            return false;
        }

        #endregion

        #region write method from HMI or others

        public KeyValuePair<long, object>? WriteIoTagValue(object value, ushort qualityStamp, DateTime timeStamp)
        {
            // A value that cannot be cast to T is rejected with null, before any state changes.
            if (!Cast(value, out T validValue))
            {
                return null;
            }

            var project = ServerHostManager.GetServerHost().Project;
            IsValidValue(validValue, out var newVal);
            // Read-only tags are writable only while the project is not Running. System tags are
            // never writable through this path.
            if ((IsReadOnly && project.State == ProjectState.Running) || IsSysTag)
            {
                return null;
            }

            if (OnValueChanging(new TagChangingEventArgs(this)))
            {
                return null;
            }

            // Unlike WriteTagValue, nothing is sent to a device here. The caller receives
            // (Identity, engineerValue) and must forward it itself; null means nothing should be
            // written.
            lock (WriteLockObject)
            {
                var oldValue = _value;
                _value = newVal;
                OnPropertyChanged(nameof(Value));
                TimeStamp = timeStamp;
                
                // If converting back to an engineer value fails, the tag keeps the new value but
                // its quality becomes 6. ValueChanged is still raised, and the method returns
                // null.
                if (CalcEngineerValue(_value, out var engineerValue))
                {
                    _qualityStamp = qualityStamp;
                    OnPropertyChanged(nameof(QualityStamp));
                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateTagValue, oldValue, _value, ""));

                    return new KeyValuePair<long, object>(Identity, engineerValue);
                }
                else
                {
                    _qualityStamp = 6;
                    OnPropertyChanged(nameof(QualityStamp));
                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateTagValue, oldValue, _value, ""));
                }
            }

            return null;
        }

        public override void WriteTagValue(T value, ushort qualityStamp, DateTime timeStamp)
        {
            var project = ServerHostManager.GetServerHost().Project;
            IsValidValue(value, out var newVal);
            // Read-only in Running and system tags stop here, unless the tag is write-only.
            // Because IsReadOnly and IsWriteOnly exclude each other, this exception can only let a
            // write-only system tag through.
            if ((IsReadOnly && project.State == ProjectState.Running) || IsSysTag)
            {
                if (!IsWriteOnly)
                    return;
            }

            var device=Parent as BaseDevice;
            
            // Writing requires the parent to be a BaseDevice that is running. Otherwise the write
            // is refused and WriteValueStatus becomes Bad, leaving the value untouched.
            if (device?.IsRunning != true)
            {
                WriteValueStatus = WriteValueStatus.Bad;
                return;
            }

            if (OnValueChanging(new TagChangingEventArgs(this)))
            {
                return;
            }

            lock (WriteLockObject)
            {
                var oldValue = _value;
                _value = newVal;
                OnPropertyChanged(nameof(Value));
                TimeStamp = timeStamp;
                
                if (CalcEngineerValue(_value, out var engineerValue))
                {
                    _qualityStamp = qualityStamp;
                    OnPropertyChanged(nameof(QualityStamp));
                    if ((project == null || project.State != ProjectState.Configure))
                    {
                        // Writing is set before the device write is requested, so UpdateTagValue
                        // ignores device readbacks from this point on. Outside Configure state,
                        // that readback suppression lasts until something sets WriteValueStatus to
                        // another value.
                        WriteValueStatus = WriteValueStatus.Writing;
                    }

                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateTagValue, oldValue, _value, ""));

                    if ((project == null || project.State != ProjectState.Configure))
                    {
                        // In Configure state the value changes locally only, and no device write
                        // is issued.
                        Owner?.WriteTagValueToDevice(Identity, engineerValue);
                    }
                }
                else
                {
                    // A failed engineer conversion stores the value with quality 6 and sends
                    // nothing to the device.
                    _qualityStamp = 6;
                    OnPropertyChanged(nameof(QualityStamp));
                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateTagValue, oldValue, _value, ""));
                }

                // The OperationValueChanged event on the IO module is triggered after both
                // branches, including a failed conversion, as long as a project instance exists.
                var projectInstance = ServerHostManager.GetServerHost().Project;
                if (projectInstance == null)
                    return;
                IEventServer eventServer = projectInstance.EventManager.EventServer;
                var eventInfo = new EventInfo();
                eventInfo.ModuleName = "IO";
                eventInfo.EventName = "OperationValueChanged";

                var eventData = new EventValueArg();
                eventData.TimeStamp = TimeStamp;
                eventData.FullName = FullName;
                eventData.OldValue = oldValue;
                eventData.Value = _value;
                eventData.ValueType = ValueType.FullName;
                eventServer.Trigger(eventInfo, eventData);
            }
        }

        /// <summary>
        /// Default conversion from engineer value to tag value is identity; with it,
        /// UpdateIoTagValue never uses quality 5 for the tag value.
        /// </summary>
        public virtual bool CalcTagValue(T engineerValue, out T tagValue)
        {
            tagValue = engineerValue;
            return true;
        }

        /// <summary>
        /// Default conversion from tag value to engineer value is identity; with it, both write
        /// methods never set quality 6.
        /// </summary>
        public virtual bool CalcEngineerValue(T tagValue, out T engineerValue)
        {
            engineerValue = tagValue;
            return true;
        }
        #endregion

        #region link tag method

        public void SetLinkTag(ITag linkTag)
        {
            // Clearing first removes the handler from the previous linked tag, so assigning the
            // same tag twice does not attach the handler twice.
            ClearLinkTag();
            _linkTag = linkTag;
            if (_linkTag != null)
            {
                _linkTag.ValueChanged += LinkTagOnValueChanged;
            }
        }

        public void ClearLinkTag()
        {
            if (_linkTag != null)
            {
                _linkTag.ValueChanged -= LinkTagOnValueChanged;
                _linkTag = null;
            }
        }

        private void LinkTagOnValueChanged(object sender, TagChangedEventArgs e)
        {
            // HMI-style writes on the linked tag are always accepted. Device-style updates are
            // accepted unless their source name is this tag's FullName; those are this tag's own
            // pushes from UpdateIoTagValue, and applying them would loop back.
            if (e.EventType == ValueChangedType.UpdateTagValue ||
                (e.EventType == ValueChangedType.UpdateIOTagValue && e.UpdateSourceName != FullName))
            {
                // The result of CalcBackLinkTagValue is ignored, so the value it produces is
                // written even when an expression fails. It goes through the base WriteTagValue,
                // not this class's override, so no device write or WriteValueStatus change happens
                // here.
                CalcBackLinkTagValue(e.Value, out var value);
                base.WriteTagValue(value);
            }
        }

        #endregion

        #region Other method

        public override bool SetPropertyValue(string propertyName, object value)
        {
            var isSucess = false;
            switch (propertyName)
            {
                case "EngineerValue":
                    EngineerValue = value;
                    isSucess = true;
                    break;
                // Goes through the ITag interface's Value, which takes an object rather than T.
                case "Value":
                    ((ITag)this).Value = value;
                    isSucess = true;
                    break;
                case "TimeStamp":
                    // Accepts either a DateTime or anything whose ToString parses as a date; null
                    // or unparsable input leaves TimeStamp unchanged and reports false.
                    if (value is DateTime)
                    {
                        DateTime time = (DateTime)value;
                        TimeStamp = time;
                        isSucess = true;
                    }
                    else
                    {
                        if (DateTime.TryParse(value?.ToString(), out DateTime time))
                        {
                            TimeStamp = time;
                            isSucess = true;
                        }
                    }
                    break;
                case "QualityStamp":
                    // Only values whose text fits a ushort are accepted, for example "192"; "-1"
                    // or "70000" return false.
                    if (ushort.TryParse(value?.ToString(), out ushort quality))
                    {
                        QualityStamp = quality;
                        isSucess = true;
                    }
                    break;
                case "WriteValueStatus":
                    // Enum.TryParse accepts a member name or a numeric string, and matches names
                    // case-sensitively.
                    if (Enum.TryParse(value?.ToString(), out WriteValueStatus valueStatus))
                    {
                        WriteValueStatus = valueStatus;
                        isSucess = true;
                    }
                    break;
                default:
                    // Any other property name is handed to the base class, which decides whether
                    // it succeeded.
                    isSucess = base.SetPropertyValue(propertyName, value);
                    break;
            }

            return isSucess;
        }

        /// <summary>
        /// 根据属性名获取属性的值对象
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns>属性的值对象</returns>
        public override object GetPropertyValue(string propertyName)
        {
            // Returns null for a null name before the switch, instead of passing it on to the base
            // class.
            if (propertyName == null)
            {
                return null;
            }

            switch (propertyName)
            {
                // Returns EngineerValue through its getter, so in script edit mode an unset value
                // comes back as default(T).
                case "EngineerValue":
                    return EngineerValue;
                case "Value":
                    return Value;
                case "TimeStamp":
                    return TimeStamp;
                case "QualityStamp":
                    return QualityStamp;
                case "WriteValueStatus":
                    return WriteValueStatus;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion
    }

}
