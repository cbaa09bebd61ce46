/*
 * Holds the per-register settings that say how a raw register value is interpreted and shown.
 * These cover its name and variable alias, numeric or string view type, scaling, unit, string
 * layout and encoding, logging flag and data dictionary link. The notifying setters raise a change
 * only when the value differs. Several getters depend on other properties, so ViewType and RegKind
 * also announce the properties whose visible value they control. String-only settings read as null
 * for numeric views and scale and offset read as null for string views, while the stored values
 * are kept underneath. The same file declares event argument types for bit changes and custom
 * register triggers.
 */
using SCADA.DataDictionary;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace SCADA.Drive {
    /// <summary>
    /// 寄存器说明
    /// </summary>
    [XmlRoot("Annotation")]
    public class RegAnnotation : BaseNotifyPropertyChanged {

        /// <summary>
        /// 分组名
        /// </summary>
        private string _GroupName ="默认组";

        private string _RegName;
        private string _ValueType ="";
        private bool _IsReadOnly;
        private string _Annotation;
        private string _Expression;
        private string _Variable;
        private RegViewType _ViewType= RegViewType.Default;
        /// <summary>
        /// A new annotation starts with scale 1 and offset 0.
        /// </summary>
        private double _Scale = 1;
        private double _Offset = 0;
        private string _Unit = "";
        private int _stringLength;
        private StringSeq _StringSquence = StringSeq.Sequence;
        private int _ByteSequence;
        private StringEncoding _StringEncoding = SCADA.Drive.StringEncoding.ANSI;
        private bool _OutputLog = false;
        private string _StringFormat;
        private string _DataDictionaryName;
        /// <summary>
        /// Starts at the enum's zero value. RegName reads as null unless this holds
        /// RegKind.Register.
        /// </summary>
        private RegKind _RegKind;

        public RegAnnotation() {

        }

        /// <summary>
        /// Used by Clone to carry both the encoding enum and the already resolved Encoding object.
        /// The copy therefore keeps the same Encoding without going through the lookup in the
        /// StringEncoding setter.
        /// </summary>
        private RegAnnotation(StringEncoding stringencoding, Encoding encoding) {
            _StringEncoding = stringencoding;
            _encoding = encoding;
        }

        [DisplayName("分组")]
        [XmlAttribute("GroupName")]
        public string GroupName {
            get {
                return _GroupName;
            }
            set {
                if (value != _GroupName) {
                    _GroupName = value;
                    OnPropertyChanged("GroupName");
                }
            }
        }

        [DisplayName("寄存器名称")]
        [XmlAttribute("RegName")]
        public string RegName {
            get {
                // The name is exposed only when RegKind is Register. For other kinds the stored
                // name is kept but reads as null.
                return (RegKind == RegKind.Register) ? _RegName : null;
            }
            set {
                if (value != _RegName) {
                    _RegName = value;
                    OnPropertyChanged("RegName");
                }
            }
        }

        /// <summary>
        /// 值类型
        /// </summary>
        [XmlAttribute("ValueType")]
        [Obsolete("此属性已弃用,请用DataType代替")]
        public string ValueType {
            get {
                return _ValueType;
            }
            set {
                if (value != _ValueType) {
                    _ValueType = value;
                    OnPropertyChanged("ValueType");
                }
            }
        }

        [DisplayName("数据类型")]
        [XmlAttribute("ViewType")]
        public RegViewType ViewType {
            get {
                return _ViewType;
            }
            set {
                if (value != _ViewType) {
                    _ViewType = value;
                    // Changing the view type zeroes the byte order. It also re-announces Scale,
                    // Offset and the string settings, because their getters switch between a value
                    // and null depending on ViewType.
                    _ByteSequence = 0;
                    OnPropertyChanged("ViewType");
                    OnPropertyChanged("Scale");
                    OnPropertyChanged("Offset");
                    OnPropertyChanged("StringLength");
                    OnPropertyChanged("StringSquence");
                    OnPropertyChanged("StringEncoding");
                }
            }
        }

        [DisplayName("只读")]
        [XmlAttribute]
        public bool IsReadOnly {
            get {
                return _IsReadOnly;
            }
            set {
                if (value != _IsReadOnly) {
                    _IsReadOnly = value;
                    OnPropertyChanged("IsReadOnly");
                }
            }
        }

        [XmlAttribute("Annotation")]
        [DisplayName("注释")]
        public string Annotation {
            get {
                return _Annotation;
            }
            set {
                if (value != _Annotation) {
                    _Annotation = value;
                    OnPropertyChanged("Annotation");
                }
            }
        }

        [XmlAttribute("Expression")]
        [DisplayName("表达式")]
        public string Expression {
            get {
                return _Expression;
            }
            set {
                if (value != _Expression) {
                    _Expression = value;
                    OnPropertyChanged("Expression");
                }
            }
        }

        [XmlAttribute("Variable")]
        [DisplayName("变量名称")]
        public string Variable {
            get {
                // Falls back to RegName when no variable is set. A kind that hides RegName
                // therefore also yields null here unless a variable was given.
                return (string.IsNullOrEmpty(_Variable) ? RegName : _Variable);
            }
            set {
                if (value != _Variable) {
                    // Stored trimmed, while the equality check above compares the untrimmed input.
                    _Variable = value?.Trim();
                    OnPropertyChanged("Variable");
                }
            }
        }

        [XmlAttribute("Scale")]
        [DisplayName("缩放")]
        public double? Scale {
            get {
                // String views have no scaling, so Scale reads as null there. The stored factor is
                // kept and reappears when the view type changes back.
                if (ViewType == RegViewType.String) {
                    return null;
                } else {
                    return _Scale;
                }
            }
            set {
                // A null write is ignored, so writing back the null shown for string views leaves
                // the stored factor unchanged.
                if (value == null) {
                    return;
                }

                if (value != _Scale) {
                    _Scale = value.Value;
                    OnPropertyChanged("Scale");
                }
            }
        }

        [DisplayName("偏移")]
        [XmlAttribute("Offset")]
        public double? Offset {
            get {
                // Same rule as Scale: null for string views, with the stored offset kept.
                if (ViewType == RegViewType.String) {
                    return null;
                } else {
                    return _Offset;
                }
            }
            set {
                // Ignoring null keeps the stored offset, as for Scale.
                if (value == null) {
                    return;
                }

                if (value != _Offset) {
                    _Offset = value.Value;
                    OnPropertyChanged("Offset");
                }
            }
        }

        [XmlAttribute("Unit")]
        [DisplayName("单位")]
        public string Unit {
            get {
                return _Unit;
            }
            set {
                if (value != _Unit) {
                    _Unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }

        [XmlAttribute("StringLength")]
        [DisplayName("字符串长度")]
        public int? StringLength {
            get {
                // Only string views have a length; numeric views read null here.
                if (ViewType == RegViewType.String) {
                    return _stringLength;
                } else {
                    return null;
                }
            }
            set {
                if (value == null) {
                    return;
                }

                // The setter does not check ViewType, so a length can be stored while a numeric
                // view hides it. Clone relies on this to copy it.
                if (value != _stringLength) {
                    _stringLength = value.Value;
                    OnPropertyChanged("StringLength");
                }
            }
        }

        [XmlAttribute("StringSquence")]
        [DisplayName("字符串顺序")]
        public StringSeq? StringSquence {
            get {
                // The string order is visible only for string views, and the stored order survives
                // switching views.
                if (ViewType == RegViewType.String) {
                    return _StringSquence;
                } else {
                    return null;
                }
            }
            set {

                if (value == null) {
                    return;
                }

                if (value != _StringSquence) {
                    _StringSquence = value.Value;
                    OnPropertyChanged("StringSquence");
                }
            }
        }

        /// <summary>
        /// The ViewType setter zeroes this whenever the view type changes, so assign it after
        /// ViewType.
        /// </summary>
        [DisplayName("字节顺序")]
        public int ByteSequence {
            get {
                return _ByteSequence;
            }
            set {
                if (value != _ByteSequence) {
                    _ByteSequence = value;
                    OnPropertyChanged("ByteSequence");
                }
            }
        }

        [XmlAttribute("StringEncoding")]
        [DisplayName("字符串编码")]
        public StringEncoding? StringEncoding {
            get {
                // Reads null for numeric views; the enum value and the resolved Encoding stay
                // stored.
                if (ViewType == RegViewType.String) {
                    return _StringEncoding;
                } else {
                    return null;
                }
            }
            set {

                if (value == null) {
                    return;
                }

                if (value != _StringEncoding) {
                    _StringEncoding = value.Value;
                    // Resolves the Encoding object from the upper-cased enum name. Any name
                    // without a matching case falls back to Encoding.Default. This runs only when
                    // the enum value actually changes.
                    switch (_StringEncoding.ToString().ToUpper()) {
                        case "ASNI":
                            _encoding = Encoding.Default;
                            break;

                        case "ASCII":
                            _encoding = Encoding.ASCII;
                            break;

                        case "GB2312":
                            _encoding = Encoding.GetEncoding("gb2312");
                            break;

                        case "UTF8":
                            _encoding = Encoding.GetEncoding("utf-8");
                            break;

                        case "UNICODE":
                            _encoding = Encoding.GetEncoding("utf-16");
                            break;

                        default:
                            _encoding = Encoding.Default;
                            break;
                    }
                    OnPropertyChanged("StringEncoding");
                }
            }
        }

        [XmlAttribute("OutputLog")]
        [DisplayName("输出日志")]
        public bool OutputLog {
            get {
                return _OutputLog;
            }
            set {
                if (value != _OutputLog) {
                    _OutputLog = value;
                    OnPropertyChanged("OutputLog");
                }
            }
        }

        [DisplayName("格式化")]
        public string StringFormat {
            get {
                return _StringFormat;
            }
            set {
                if (value != _StringFormat) {
                    _StringFormat = value;
                    OnPropertyChanged("StringFormat");
                }
            }
        }

        public RegAnnotation Clone() {
            // Builds the copy through the private constructor so the resolved Encoding is carried
            // over, and the later StringEncoding assignment with the same value changes nothing.
            // Order matters in the initializer. ByteSequence follows ViewType because the ViewType
            // setter zeroes it when the source view differs from the new object's Default. Backing
            // fields are read rather than getters, so Variable does not absorb the RegName
            // fallback and string-only values survive for numeric views. DataDictionary is
            // assigned the same list reference.
            return new RegAnnotation(_StringEncoding, _encoding) {
                Scale = _Scale,
                Offset = _Offset,
                Annotation = _Annotation,
                Unit = _Unit,
                Variable = _Variable,
                ViewType = this._ViewType,
                Expression = _Expression,
                RegName = _RegName,
                StringLength = _stringLength,
                StringSquence = _StringSquence,
                IsReadOnly = _IsReadOnly,
                GroupName = _GroupName,
                OutputLog = _OutputLog,
                ByteSequence = _ByteSequence,
                StringEncoding = _StringEncoding,
                StringFormat = _StringFormat,
                DataDictionaryName = _DataDictionaryName,
                DataDictionary = DataDictionary,
            };
        }

        internal object Extend { get; set; }

        /// <summary>
        /// The resolved text encoding. It is set by the private constructor and by the
        /// StringEncoding setter when the enum value changes, and GetEncoding returns it as is.
        /// </summary>
        protected Encoding _encoding { get; set; }

        /// <summary>
        /// 获取字符的编码
        /// </summary>
        /// <returns></returns>
        public Encoding GetEncoding() {
            return _encoding;
        }

        [DisplayName("数据字典")]
        [XmlAttribute("DataDictionaryName")]
        public string DataDictionaryName {
            get {
                return _DataDictionaryName;
            }
            set {
                if (value != _DataDictionaryName) {
                    _DataDictionaryName = value;
                    OnPropertyChanged("DataDictionaryName");
                }
            }
        }

        [DisplayName("寄存器类型")]
        [XmlAttribute("RegKind")]
        public RegKind RegKind {
            get {
                return _RegKind;
            }
            set {
                if (value != this._RegKind) {
                    _RegKind = value;
                    OnPropertyChanged("RegKind");
                    // RegName is re-announced because its getter depends on RegKind.
                    OnPropertyChanged("RegName");
                }
            }
        }

        /// <summary>
        /// Neither the JSON nor the XML serializer writes this list, while DataDictionaryName is
        /// written.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public List<DictionaryItem> DataDictionary { get; set; }

        /// <summary>
        /// Maps the view type to the CLR type of its value. Default maps to int, and the sized
        /// integer and floating types map to their matching types. String, BCD and any other value
        /// map to string.
        /// </summary>
        private Type GetValueType() {
            switch (ViewType) {
                case RegViewType.Default:
                    return typeof(int);
                case RegViewType.Short:
                    return typeof(Int16);
                case RegViewType.UShort:
                    return typeof(UInt16);
                case RegViewType.Int32:
                    return typeof(Int32);
                case RegViewType.UInt32:
                    return typeof(UInt32);
                case RegViewType.Float:
                    return typeof(Single);
                case RegViewType.Long:
                    return typeof(Int64);
                case RegViewType.ULong:
                    return typeof(UInt64);
                case RegViewType.Double:
                    return typeof(Double);
                case RegViewType.String:
                    return typeof(string);
                case RegViewType.BCD:
                    return typeof(string);
                default:
                    return typeof(string);

            }
        }
    }

    /// <summary>
    /// 寄存器触发器时间
    /// </summary>
    public class RegBitChangeEventArgs : EventArgs {
        /// <summary>
        /// 位名称
        /// </summary>
        public string BitName { get; set; }

        /// <summary>
        /// 位的地址
        /// </summary>
        public int BitAddr { get; set; }

        /// <summary>
        /// The new bit value; OldValue holds the previous one.
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// 原值
        /// </summary>
        public bool OldValue { get; set; }
    }

    /// <summary>
    /// 寄存器自定义事件触发器
    /// </summary>
    public class RegCustomerEventTriggerEventArgs : EventArgs {

        /// <summary>
        /// 寄存器
        /// </summary>
        public RegInfo Reg { get; set; }


        /// <summary>
        /// 新值
        /// </summary>
        public object NewValue { get; set; }

        /// <summary>
        /// 原值
        /// </summary>
        public object OldValue { get; set; }

        /// <summary>
        /// 寄存器名称
        /// </summary>
        public string RegName { get; set; }

        /// <summary>
        /// 变量名称
        /// </summary>
        public string Variable { get; set; }


        /// <summary>
        /// 触发模式  =0等于某值,=1大于某值,=2小于某值，=3大小等于某值,4,越界判断
        /// </summary>
        public int TriggerModel { get; set; }
    }
}
