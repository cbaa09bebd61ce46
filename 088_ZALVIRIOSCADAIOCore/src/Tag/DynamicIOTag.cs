/*
 * Holds an IO tag that keeps three values in step: an engineering value, a tag value and the value
 * of an optional linked tag. Incoming data arrives through UpdateIoTagValue, which stores the
 * engineering value and converts it with CalcTagValue. It then commits the result through
 * UpdateTagValue and pushes a value from CalcLinkTagValue to the linked tag. Writes go the other
 * way through WriteTagValue or WriteIoTagValue: each stores the value and derives an engineering
 * value with CalcEngineerValue, then either hands it to Owner or returns it to the caller. Changes
 * on the linked tag come back through LinkTagOnValueChanged, and a failed conversion sets quality
 * 6 in place of the caller's quality.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// 动态变量，特指IO变量，挂在IO设备下，由IO设备驱动更改变量值
    /// </summary>
    public class DynamicIOTag : DynamicTag, IIOTag
    {
        private IOAddress _address;
        /// <summary>
        /// Backing store for WriteLockObject; it stays null until that property is first read.
        /// </summary>
        private object _writeLockObject;
        /// <summary>
        /// Linked tag whose ValueChanged event this tag subscribes to; only SetLinkTag and
        /// ClearLinkTag change it, so the subscription always matches the field.
        /// </summary>
        private ITag _linkTag;
        private ReadWriteMode _readWriteMode;
        private WriteValueStatus _writeValueStatus;

        /// <summary>
        /// Last engineering value stored by UpdateIoTagValue or SetPropertyValue; the write paths
        /// compute an engineering value but do not store it here.
        /// </summary>
        private object _engineerValue;
        private string _linkTagFullName;
        private string _iOTagToEngineerExpression;
        private string _engineerToIOTagExpression;

        public override string ClassType { get; set; } = "DynamicIOTag";

        public event EventHandler<TagChangedEventArgs> EngineerValueChanged;
        /// <summary>
        /// Exceptions from subscribers are discarded; a throwing subscriber still stops the
        /// remaining handlers in the invocation list.
        /// </summary>
        public void OnEngineerValueChanged(TagChangedEventArgs args)
        {
            try
            {
                EngineerValueChanged?.Invoke(this, args);
            }
            catch
            { }
        }


        /// <summary>
        /// 写锁对象
        /// </summary>
        [JsonIgnore]
        protected object WriteLockObject => _writeLockObject ?? (_writeLockObject = new object());
        /// <summary>
        /// Keeps Address.TagId equal to Identity when Identity changes after an address was
        /// assigned; the Address setter covers the opposite order.
        /// </summary>
        public override long Identity
        {
            get => base.Identity;
            set
            {
                base.Identity = value;
                if (Address != null)
                {
                    Address.TagId = Identity;
                }
            }
        }

        /// <summary>
        /// 变量地址
        /// </summary>
        public IOAddress Address
        {
            get => _address;
            set
            {
                // A null assignment is ignored, so an address can be replaced but never cleared;
                // each new address takes the current Identity as its TagId.
                if (value != null)
                {
                    _address = value;
                    _address.TagId = Identity;
                    OnPropertyChanged(nameof(Address));
                }
            }
        }

        /// <summary>
        /// 关联变量全名
        /// </summary>
        [Script("关联变量名", VisibleLevel = VisibleLevel.Out)]
        [Reference("关联变量", false)]
        public string LinkTagFullName
        {
            get => _linkTagFullName;
            set
            {
                // Only the name is stored; setting it does not look up or attach LinkTag, which is
                // set separately.
                if (_linkTagFullName != value)
                {
                    _linkTagFullName = value;
                    OnPropertyChanged(nameof(LinkTagFullName));
                }
            }
        }
        /// <summary>
        /// 关联变量
        /// </summary>
        [JsonIgnore]
        public ITag LinkTag
        {
            get => _linkTag;
            // Goes through SetLinkTag so the previous tag's handler is removed before the new one
            // is attached.
            set => SetLinkTag(value);
        }

        /// <summary>
        /// 读写模式
        /// </summary>
        [Script("读写模式", VisibleLevel = VisibleLevel.Out)]
        public ReadWriteMode ReadWriteMode
        {
            get => _readWriteMode;
            set
            {
                if (_readWriteMode != value)
                {
                    _readWriteMode = value; OnPropertyChanged(nameof(ReadWriteMode));
                }
            }
        }

        /// <summary>
        /// The getter reports only ReadWriteMode; a value given to the setter goes to the base
        /// property and does not change what this getter returns.
        /// </summary>
        [Script("是否只读", VisibleLevel = VisibleLevel.Out)]
        [JsonIgnore]
        public override bool IsReadOnly { get => ReadWriteMode == ReadWriteMode.ReadOnly; set => base.IsReadOnly = value; }

        /// <summary>
        /// 工程值=只有ConvertType为BaseConvert此值与Value一致
        /// </summary>
        [Script("工程值", VisibleLevel = VisibleLevel.Out)]
        [JsonIgnore]
        public object EngineerValue
        {
            get
            {
                // With no engineering value yet and script edit mode on, each read returns a new
                // placeholder object instead of null, while the field itself stays null.
                if (this._engineerValue == null && PythonScriptHelper.IsScriptEditMode)
                {
                    return new object();
                }

                return _engineerValue;
            }
            set
            {
                _engineerValue = value;
                OnPropertyChanged(nameof(EngineerValue));
            }
        }
        /// <summary>
        /// Receives engineering values from WriteTagValue; when it is null, WriteTagValue still
        /// updates this tag but forwards nothing.
        /// </summary>
        [JsonIgnore]
        public IOTagManager Owner { get; set; }

        /// <summary>
        /// 变量值写回状态
        /// </summary>
        [JsonIgnore]
        public WriteValueStatus WriteValueStatus
        {
            get => _writeValueStatus;
            set
            {
                _writeValueStatus = value;
                OnPropertyChanged(nameof(WriteValueStatus));
            }
        }
        /// <summary>
        /// 转换类型
        /// </summary>
        public IoDataConvertType ConvertType { get; set; }
        /// <summary>
        /// 数据转换模式
        /// </summary>
        public IoDataConverterMode ConverterMode { get; set; }
        /// <summary>
        /// 变量IO值=》工程值
        /// </summary>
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

        /// <summary>
        /// 工程值=》变量IO值
        /// </summary>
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

        /// <summary>
        /// Io驱动更新值接口
        /// </summary>
        /// <param name="engineerValue">工程值</param>
        /// <param name="qualityStamp"></param>
        /// <param name="timeStamp"></param>
        public void UpdateIoTagValue(object engineerValue, ushort qualityStamp, DateTime timeStamp)
        {
            // Captured before the update so EngineerValueChanged can carry the previous
            // engineering value.
            object oldValue = EngineerValue;

            //通过工程值计算值
            if (engineerValue != null && engineerValue.GetType().IsValueType && Value != null)
            {
                object castValue;
                Cast(engineerValue, Value.GetType(), out castValue);
                EngineerValue = castValue;
            }
            else
            {
                EngineerValue = engineerValue;
            }

            OnEngineerValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateValueChanged, oldValue, EngineerValue, FullName));

            // CalcTagValue fails only when a conversion expression throws; tagValue then falls
            // back to the current Value, which is committed with quality 6 instead of the supplied
            // quality.
            var isValid = CalcTagValue(EngineerValue, out var tagValue);

            UpdateTagValue(tagValue, isValid ? qualityStamp : (ushort)6, timeStamp, FullName);

            // Reads Value after UpdateTagValue, so the linked tag gets the newly committed value,
            // or the previous one if UpdateTagValue rejected it. FullName is passed as the update
            // source, and LinkTagOnValueChanged ignores update events carrying that source name.
            object linkTagValue;
            var isValid2 = CalcLinkTagValue(Value, out linkTagValue);
            //如果有关联的变量则同时更改该变量的值
            LinkTag?.UpdateTagValue(linkTagValue, isValid2 ? qualityStamp : (ushort)6, timeStamp, FullName);
        }




        /// <summary>
        /// 执行类型转换，若发生异常则不转换，并返回原值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="type"></param>
        /// <param name="castValue"></param>
        /// <returns>是否转换成功</returns>
        public bool Cast(object value, Type type, out object castValue)
        {
            // Convert.ChangeType rounds and range-checks: 3.7 to int gives 4, while 1e10 to int
            // throws OverflowException. Non-convertible input also throws, and any failure returns
            // the input unchanged together with false.
            try
            {
                castValue = Convert.ChangeType(value, type);
                return true;
            }
            catch (Exception) //Convert.ChangeType may throw;
            {
                castValue = value;
                return false;
            }
        }
        /// <summary>
        /// 计算关联变量值
        /// </summary>
        /// <param name="tagvalue"></param>
        /// <param name="linkTagValue"></param>
        /// <returns>是否计算成功</returns>
        public virtual bool CalcLinkTagValue(object tagvalue, out object linkTagValue)
        {
            // Pass-through is the default: unless ConvertType is TagValueConvertToLinkTag, the tag
            // value goes to the linked tag unchanged and the call succeeds.
            linkTagValue = tagvalue;
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.Expression:
                    // An empty expression means no conversion. Otherwise the output comes only
                    // from running EngineerToIOTagExpression through the project's script manager,
                    // and the input value is not passed in. On failure linkTagValue holds the
                    // placeholder from ExecuteExpression.
                    if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                    {
                        linkTagValue = tagvalue;
                    }
                    else
                    {
                        if (!ExecuteExpression(EngineerToIOTagExpression, out linkTagValue))
                        {
                            return false;
                        }
                    }
                    break;

                default:
                    // Other modes pass the value through; only a mode whose underlying number is
                    // above 4 reports failure, so 5 returns false with linkTagValue still equal to
                    // the input.
                    if ((int)ConverterMode > 4)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }
        /// <summary>
        /// 关联变量值计算变量值
        /// </summary>
        /// <param name="linkTagValue"></param>
        /// <param name="tagvalue"></param>
        /// <returns></returns>
        public virtual bool CalcBackLinkTagValue(object linkTagValue, out object tagvalue)
        {
            // Mirrors CalcLinkTagValue for values coming back from the linked tag, but uses
            // IOTagToEngineerExpression; the same ConvertType gate and mode-number limit apply.
            tagvalue = linkTagValue;
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.Expression:
                    if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                    {
                        tagvalue = linkTagValue;
                    }
                    else
                    {
                        if (!ExecuteExpression(IOTagToEngineerExpression, out tagvalue))
                        {
                            return false;
                        }
                    }
                    break;

                default:
                    if ((int)ConverterMode > 4)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }
        /// <summary>
        /// 更新变量值，当变量发生变
        /// </summary>
        /// <param name="value">经过Io驱动计算后的变量值</param>
        /// <param name="qualityStamp"></param>
        /// <param name="timeStamp"></param>
        /// <param name="updateSourceName">来自于链路上的变量全名</param>
        public override void UpdateTagValue(object value, ushort qualityStamp, DateTime timeStamp, string updateSourceName)
        {
            object valueCast = null;

            // The timestamp is set before validation, so even a rejected value moves TimeStamp
            // forward.
            lock (WriteLockObject)
            {
                TimeStamp = timeStamp;
            }

            //转换类型
            if (!IsValidValue(value, out valueCast))
            {
                UpdateQAndS(timeStamp, qualityStamp);
                return;
            }

            // A true result from OnValueChanging acts as a veto: the value is dropped and only
            // quality and timestamp are refreshed.
            if (OnValueChanging(new TagChangingEventArgs(this)))
            {
                UpdateQAndS(timeStamp, qualityStamp);
                return;
            }

            // The backing fields are written directly and notifications are raised while the lock
            // is held, so handlers run inside it. ValueChanged fires even when the new value
            // equals the old one.
            lock (WriteLockObject)
            {
                //为了执行效率，被动更新变量值的时候默认是没有脚本的，也不允许写脚本
                var oldValue = _value;

                //由于不用脚本于是直接更改变量的值
                _value = valueCast;

                _qualityStamp = qualityStamp;

                OnPropertyChanged(nameof(Value));

                OnPropertyChanged(nameof(QualityStamp));

                OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateValueChanged, oldValue, _value, updateSourceName));
            }
        }
        /// <summary>
        /// 更新变量的品质和时间戳
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="qualityStamp"></param>
        public override void UpdateQAndS(DateTime timeStamp, ushort qualityStamp)
        {
            // An unchanged quality returns at once, so TimeStamp is not updated and the linked tag
            // is not notified; this check runs outside the lock.
            if (QualityStamp == qualityStamp)
            {
                return;
            }
            lock (WriteLockObject)
            {
                QualityStamp = qualityStamp;
                TimeStamp = timeStamp;
            }

            //如果有关联的变量则同时更改该变量的值
            LinkTag?.UpdateQAndS(timeStamp, qualityStamp);
        }

        /// <summary>
        /// 计算工程值值
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public virtual bool ExecuteExpression(string expression, out object returnValue)
        {
            try
            {
                // The script runs against the current project from the server host, and its result
                // is the output. Any exception, including one from reaching the host or project,
                // is logged as a warning and yields false with a new placeholder object.
                var project = ServerHostManager.GetServerHost().Project;

                returnValue = project.ScriptManager.Execute(expression, project);
                return true;
            }
            catch (Exception e)
            {
                Logger.Warn($"IOTag {FullName} execute expression converter fail: {Environment.NewLine}{e.Message}");
                returnValue = new object();
                return false;
            }
        }

        /// <summary>
        /// Write path that hands the device value back to the caller: it returns Identity paired
        /// with the engineering value on success and null otherwise. Null comes back for a
        /// read-only tag while the project is Running, a system tag, a value IsValidValue rejects,
        /// an OnValueChanging veto, or a failed CalcEngineerValue; in that last case the value is
        /// still stored, with quality 6.
        /// </summary>
        public KeyValuePair<long, object>? WriteIoTagValue(object value, ushort qualityStamp, DateTime timeStamp)
        {
            var project = ServerHostManager.GetServerHost().Project;

            // Read-only blocks writes only while the project is Running; in any other state the
            // write proceeds.
            if (IsReadOnly && project.State == ProjectState.Running)
            {
                return null;
            }

            if (IsSysTag)
            {
                return null;
            }

            if (!IsValidValue(value, out var valueCast))
            {
                //设置变量值的时候类型错误不允许修改值
                return null;
            }

            if (OnValueChanging(new TagChangingEventArgs(this)))
            {
                return null;
            }

            lock (WriteLockObject)
            {
                var oldValue = _value;

                // The validated valueCast is stored.
                _value = valueCast;

                OnPropertyChanged(nameof(Value));
                //如果变量值改变则改变ts
                TimeStamp = timeStamp;
                // The timestamp is already set, so it changes whether or not the engineering value
                // can be computed.
                object engineerValue;
                if (CalcEngineerValue(_value, out engineerValue))
                {
                    _qualityStamp = qualityStamp;

                    OnPropertyChanged(nameof(QualityStamp));

                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.Write, oldValue, _value));

                    return new KeyValuePair<long, object>(Identity, engineerValue);
                }

                // Conversion failed: the value stays stored, quality is forced to 6 and nothing is
                // returned for the device.
                _qualityStamp = 6;

                OnPropertyChanged(nameof(QualityStamp));

                OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.Write, oldValue, _value));

                return null;
            }
        }

        public override void WriteTagValue(object value, ushort qualityStamp, DateTime timeStamp)
        {
            var project = ServerHostManager.GetServerHost().Project;

            // Same checks as WriteIoTagValue; because of short-circuiting, IsValidValue runs only
            // after the read-only and system-tag checks pass.
            if (IsReadOnly && project.State == ProjectState.Running || IsSysTag || !IsValidValue(value, out var valueCast))
            {
                return;
            }

            if (OnValueChanging(new TagChangingEventArgs(this)))
            {
                return;
            }

            lock (WriteLockObject)
            {
                var oldValue = _value;

                _value = valueCast;

                OnPropertyChanged(nameof(Value));

                TimeStamp = timeStamp;

                object engineerValue;
                if (CalcEngineerValue(_value, out engineerValue))
                {
                    _qualityStamp = qualityStamp;

                    OnPropertyChanged(nameof(QualityStamp));

                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.Write, oldValue, _value));

                    // A null Owner leaves the new value on this tag without forwarding it.
                    Owner?.WriteTagValueToDevice(Identity, engineerValue);
                }
                else
                {
                    _qualityStamp = 6;

                    OnPropertyChanged(nameof(QualityStamp));

                    OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.Write, oldValue, _value));
                }
            }
        }

        public virtual bool CalcTagValue(object engineerValue, out object tagValue)
        {
            // tagValue starts as the current Value, which is what remains if the expression fails.
            // Any non-default ConvertType passes the engineering value through, and only the
            // default ConvertType consults ConverterMode.
            tagValue = Value;

            if (ConvertType != default(IoDataConvertType))
            {
                tagValue = engineerValue;

                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    tagValue = engineerValue;

                    break;

                case IoDataConverterMode.Expression:
                    // Converts with EngineerToIOTagExpression, the same expression
                    // CalcLinkTagValue uses; the result does not depend on engineerValue.
                    if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                    {
                        tagValue = engineerValue;
                    }
                    else
                    {
                        if (!ExecuteExpression(EngineerToIOTagExpression, out var o))
                        {
                            return false;
                        }
                        tagValue = o;
                    }
                    break;

                default:
                    // Unlike CalcEngineerValue, an unlisted mode here passes the value through and
                    // succeeds.
                    tagValue = engineerValue;

                    break;
            }

            return true;
        }

        public virtual bool CalcEngineerValue(object tagValue, out object engineerValue)
        {
            // Reverse of CalcTagValue, used by both write paths. A non-default ConvertType passes
            // the value through; with the default ConvertType, None passes through and Expression
            // runs IOTagToEngineerExpression.
            engineerValue = tagValue;

            if (ConvertType != default(IoDataConvertType))
            {
                engineerValue = tagValue;

                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    engineerValue = tagValue;

                    break;

                case IoDataConverterMode.Expression:
                    if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                    {
                        engineerValue = tagValue;
                    }
                    else
                    {
                        if (!ExecuteExpression(IOTagToEngineerExpression, out var o))
                        {
                            return false;
                        }

                        engineerValue = o;
                    }

                    break;

                default:
                    // Any other mode fails, which makes both write paths set quality 6 and send
                    // nothing on.
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 设置关联变量
        /// </summary>
        /// <param name="linkTag"></param>
        public void SetLinkTag(ITag linkTag)
        {
            // Clearing first removes the handler from the previous tag, so re-linking, even to the
            // same tag, never leaves two subscriptions; passing null only unlinks.
            ClearLinkTag();
            _linkTag = linkTag;
            if (_linkTag !=null)
            {
                _linkTag.ValueChanged += LinkTagOnValueChanged;
            }
        }

        /// <summary>
        /// 清除关联变量
        /// </summary>
        public void ClearLinkTag()
        {
            if (_linkTag != null)
            {
                // Acts only when a tag is linked, so a second call does nothing.
                _linkTag.ValueChanged -= LinkTagOnValueChanged;
                _linkTag = null;
            }
        }

        /// <summary>
        /// 关联的变量值变化，一定要通知到设备上
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkTagOnValueChanged(object sender, TagChangedEventArgs e)
        {
            // Write events always pass. Update events pass only when their source name differs
            // from this tag's FullName, the source UpdateIoTagValue uses when pushing to the
            // linked tag, so that push is not written back here.
            if (e.EventType == ValueChangedType.Write ||
                (e.EventType == ValueChangedType.UpdateValueChanged && e.UpdateSourceName != FullName))
            {
                //计算变量值
                CalcBackLinkTagValue(e.Value, out var value);

                // The success flag of CalcBackLinkTagValue is not checked; on failure value holds
                // the input or the expression placeholder, and it goes through the one-argument
                // WriteTagValue.
                WriteTagValue(value);
            }
        }
        /// <summary>
        /// Returns true only for a recognised name whose value could be applied; other names go to
        /// the base class. EngineerValue is assigned directly, with no cast and no
        /// EngineerValueChanged event.
        /// </summary>
        public override bool SetPropertyValue(string propertyName, object value)
        {
            var result = false;

            if (propertyName == nameof(EngineerValue))
            {
                EngineerValue = value;

                result = true;
            }
            else if (propertyName == nameof(Value))
            {
                Value = value;

                result = true;
            }
            else if (propertyName == nameof(TimeStamp))
            {
                // Accepts a DateTime or any text DateTime.TryParse can read; null or unparsable
                // input leaves TimeStamp unchanged and returns false.
                if (value is DateTime time)
                {
                    TimeStamp = time;

                    result = true;
                }
                else if (DateTime.TryParse(value?.ToString(), out var d))
                {
                    TimeStamp = d;

                    result = true;
                }
            }
            else if (propertyName == nameof(QualityStamp))
            {
                // Parsed from the text form, so 192 or its string gives 192, while 70000 or -1
                // falls outside the ushort range and returns false.
                if (ushort.TryParse(value?.ToString(), out var s))
                {
                    QualityStamp = s;

                    result = true;
                }
            }
            else if (propertyName == nameof(WriteValueStatus))
            {
                // Enum.TryParse accepts a member name or a numeric string; null text fails.
                if (Enum.TryParse<WriteValueStatus>(value?.ToString(), out var s))
                {
                    WriteValueStatus = s;

                    result = true;
                }
            }
            else
            {
                result = base.SetPropertyValue(propertyName, value);

            }


            return result;
        }
        public override object GetPropertyValue(string propertyName)
        {
            // A null name returns null before the switch or the base class is reached.
            if (propertyName == null)
            {
                return null;
            }

            return propertyName switch
            {
                nameof(EngineerValue) => EngineerValue,
                nameof(Value) => Value,
                nameof(TimeStamp) => TimeStamp,
                nameof(QualityStamp) => QualityStamp,
                nameof(WriteValueStatus) => WriteValueStatus,

                _ => base.GetPropertyValue(propertyName),
            };
        }
    }
}
