/*
 * Describes one tag's device address (register area, register number, bit, extended address and
 * type) together with its data type, read/write mode, filter, refresh, unit and cycle settings,
 * and converts raw values into the CLR type that DataType selects. SetWriteValue stores a single
 * value in _writeValue, which GetWriteValue later returns as stored or converted to a caller's
 * type. Conversions run through ConvertValue, which tries Convert.ChangeType and then a same-width
 * sign reinterpretation, returning null instead of throwing. BCD values are decoded by reading
 * their hex digits as decimal, and ToString joins the non-empty address parts with commas.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using System;
using System.Text;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class IOAddress
    {
        /// <summary>
        /// Shared only by SetWriteValue and the two GetWriteValue overloads; it is null until a
        /// value is set, and each set replaces the previous one.
        /// </summary>
        private object _writeValue;

        /// <summary>
        /// 标签唯一标识
        /// </summary>
        [JsonIgnore]
        public long TagId { get; set; }

        /// <summary>
        /// id,区(D,W,自定义等)
        /// </summary>
        public string Register { get; set; }

        /// <summary>
        /// id,区要求integer
        /// </summary>
        public string RegNo { get; set; }

        /// <summary>
        /// id,bit要求为空或者integer
        /// </summary>
        public string BitNo { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// 读写模式
        /// </summary>
        public ReadWriteMode RwMode { get; set; }

        /// <summary>
        /// 数据过滤的条件SQL语句，(过滤条件用{i}号替换)
        /// 注:
        ///     1).当数据表为用于历史查询(历史查询中Command的Tablename不为空)时,此条件不为空则替换历史查询条件
        /// </summary>
        public string FilterString { get; set; }

        /// <summary>
        /// 读取刷新模型，read mode有效
        /// </summary>
        public RefreshModel RefreshModel { get; set; }

        /// <summary>
        /// 时间戳列Id，针对MaxValue和MinValue时生效，为空时取第一列
        /// </summary>
        public string TimeStampColumn { get; set; }

        /// <summary>
        /// 数据单位,当此不为空时会根据此单位进行单位换算
        /// </summary>
        public string Unit { get; set; }

        #region 针对字符串类型

        /// <summary>
        /// 字符串长度
        /// </summary>
        public int Length { get; set; } = 1;

        #endregion 针对字符串类型

        #region 数据采集周期

        /// <summary>
        /// 读取的周期时间，单位为毫秒。
        /// </summary>
        public int Cycle { get; set; } = 500;

        #endregion 数据采集周期

        #region 扩展地址

        /// <summary>
        /// Appended by ToString after the register, number, bit and length parts, each only when
        /// non-empty.
        /// </summary>
        public string ExAddress { get; set; }
        public string ExType { get; set; }

        #endregion 扩展地址

        /// <summary>
        /// Every instance receives a new id here; because TagId is marked JsonIgnore, an instance
        /// built by deserialization keeps this fresh id rather than one from the JSON.
        /// </summary>
        public IOAddress()
        {
            TagId = GenerateUid.GenerateSnowFlake();
        }

        #region 公共操作方法

        /// <summary>
        /// Stores the value as given, including null, with no type check against DataType; the
        /// result is always true.
        /// </summary>
        internal bool SetWriteValue(object value)
        {
            _writeValue = value;
            return true;
        }

        public object GetWriteValue()
        {
            return _writeValue;
        }

        /// <summary>
        /// Returns false when nothing has been stored, when ConvertValue yields null, or when the
        /// cast to T throws; on any false result, value is left as default(T).
        /// </summary>
        public bool GetWriteValue<T>(out T value)
        {
            value = default(T);
            if (_writeValue == null)
                return false;
            var targetType = typeof(T);
            try
            {
                object result = ConvertValue(_writeValue, targetType);
                if (result == null)
                    return false;
                value = (T)result;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Picks the target type from DataType and converts through ConvertValue, so a failed
        /// conversion gives null rather than an exception; a DataType with no case here also gives
        /// null.
        /// </summary>
        public object ConvertToUserTypeValue(object value)
        {
            object userValue = null;
            switch (DataType)
            {
                case DataType.Boolean:
                    // Text such as "true" or "False" is parsed directly; anything else, for
                    // example the number 1, falls back to a numeric conversion. A null value
                    // throws here, because ToString is called before any conversion.
                    userValue = bool.TryParse(value.ToString(), out var boolValue) ? boolValue : ConvertValue(value, typeof(bool));
                    break;

                case DataType.Long:
                    userValue = ConvertValue(value, typeof(long));
                    break;

                case DataType.ULong:
                    userValue = ConvertValue(value, typeof(ulong));
                    break;

                case DataType.Double:
                    userValue = ConvertValue(value, typeof(double));
                    break;

                case DataType.String:
                    userValue = ConvertValue(value, typeof(string));
                    break;

                case DataType.BCD:
                    // BCD results are ulong here, while ConvertToType maps BCD to long.
                    userValue = ConvertBcdValue(value, typeof(ulong));
                    break;

                case DataType.SByte:
                    userValue = ConvertValue(value, typeof(SByte));
                    break;

                case DataType.Byte:
                    userValue = ConvertValue(value, typeof(byte));
                    break;

                case DataType.Int16:
                    userValue = ConvertValue(value, typeof(short));
                    break;

                case DataType.Int32:
                    userValue = ConvertValue(value, typeof(int));
                    break;

                case DataType.Uint16:
                    userValue = ConvertValue(value, typeof(ushort));
                    break;

                case DataType.Uint32:
                    userValue = ConvertValue(value, typeof(uint));
                    break;

                case DataType.Float:
                    userValue = ConvertValue(value, typeof(float));
                    break;

                case DataType.Datetime:
                    userValue = ConvertValue(value, typeof(DateTime));
                    break;

                // Dynamic passes the raw value through unchanged, with no conversion.
                case DataType.Dynamic:
                    userValue = value;
                    break;
            }
            return userValue;
        }

        /// <summary>
        /// Accepts only integer source types; each is first turned into the unsigned type of the
        /// same width. A negative signed value makes that step throw, which is caught, and floating
        /// point, string or other sources also give null.
        /// </summary>
        private object ConvertBcdValue(object value, Type type)
        {
            object result;
            try
            {
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.SByte:
                        result = ConvertToBCD(Convert.ToByte(value), type);
                        break;

                    case TypeCode.Byte:
                        result = ConvertToBCD(Convert.ToByte(value), type);
                        break;

                    case TypeCode.Int16:
                        result = ConvertToBCD(Convert.ToUInt16(value), type);
                        break;

                    case TypeCode.UInt16:
                        result = ConvertToBCD(Convert.ToUInt16(value), type);
                        break;

                    case TypeCode.Int32:
                        result = ConvertToBCD(Convert.ToUInt32(value), type);
                        break;

                    case TypeCode.UInt32:
                        result = ConvertToBCD(Convert.ToUInt32(value), type);
                        break;

                    case TypeCode.Int64:
                        result = ConvertToBCD(Convert.ToUInt64(value), type);
                        break;

                    case TypeCode.UInt64:
                        result = ConvertToBCD(Convert.ToUInt64(value), type);
                        break;

                    default:
                        result = null;
                        break;
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Formats the number as hex and, if no digit is A to F, reads those hex digits as a
        /// decimal number. Example: 4660 is "1234" in hex and becomes 1234; 26 is "1A" in hex and
        /// yields null because it is not valid BCD.
        /// </summary>
        private object ConvertToBCD(object value, Type type)
        {
            try
            {
                string str = ((ulong)Convert.ChangeType(value, type)).ToString("X");
                if (str.IndexOf('A') == -1 && str.IndexOf('B') == -1 && str.IndexOf('C') == -1 && str.IndexOf('D') == -1 && str.IndexOf('E') == -1 && str.IndexOf('F') == -1)
                {
                    return Convert.ToUInt64(str);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Joins the non-empty parts with commas. Example: Register "D", RegNo "100", empty BitNo,
        /// Length 1 and no extended parts give "D,100,1"; an instance with every part empty gives
        /// an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strAddress = new StringBuilder();
            if (!string.IsNullOrEmpty(Register))
            {
                strAddress.Append(Register);
                strAddress.Append(",");
            }
            if (!string.IsNullOrEmpty(RegNo))
            {
                strAddress.Append(RegNo);
                strAddress.Append(",");
            }
            if (!string.IsNullOrEmpty(BitNo))
            {
                strAddress.Append(BitNo);
                strAddress.Append(",");
            }
            // Length is written only when a register number is present, so a bare register gives
            // no length part.
            if (Length != 0 && !string.IsNullOrEmpty(RegNo))
            {
                strAddress.Append(Length);
                strAddress.Append(",");
            }
            if (!string.IsNullOrEmpty(ExAddress))
            {
                strAddress.Append(ExAddress);
                strAddress.Append(",");
            }
            if (!string.IsNullOrEmpty(ExType))
            {
                strAddress.Append(ExType);
                strAddress.Append(",");
            }
            // Each part is appended with a trailing comma, so the last comma is removed; the
            // length check avoids removing from an empty builder.
            if (strAddress.Length > 0)
            {
                strAddress.Remove(strAddress.Length - 1, 1);
            }
            return strAddress.ToString();
        }

        #endregion 公共操作方法

        #region 私有方法

        /// <summary>
        /// First tries a direct Convert.ChangeType; only when that fails does it reinterpret
        /// integers across signedness at the same width, so a failed direct conversion of a
        /// negative value can still succeed. Any exception, including one from a null value,
        /// results in null.
        /// </summary>
        private static object ConvertValue(object value, Type type)
        {
            object obj = ConvertTo(value, type);
            if (obj != null)
                return obj;
            try
            {
                TypeCode sourceCode = Type.GetTypeCode(value.GetType());
                TypeCode targetCode = Type.GetTypeCode(type);
                switch (sourceCode)
                {
                    // Example: sbyte -1 cannot convert directly to uint, so it is cast to byte 255
                    // and then converted to 255. The cast keeps the same width, so a value that is
                    // still too large for a narrower target still fails and yields null.
                    case TypeCode.SByte:
                        if (targetCode == TypeCode.UInt64 || targetCode == TypeCode.UInt32 || targetCode == TypeCode.UInt16 || targetCode == TypeCode.Byte)
                            return ConvertTo((byte)Convert.ToSByte(value), type);
                        break;

                    case TypeCode.Byte:
                        if (targetCode == TypeCode.Int64 || targetCode == TypeCode.Int32 || targetCode == TypeCode.Int16 || targetCode == TypeCode.SByte)
                            return ConvertTo((SByte)Convert.ToByte(value), type);
                        break;

                    case TypeCode.Int16:
                        if (targetCode == TypeCode.UInt64 || targetCode == TypeCode.UInt32 || targetCode == TypeCode.UInt16 || targetCode == TypeCode.Byte)
                            return ConvertTo((UInt16)Convert.ToInt16(value), type);
                        break;

                    case TypeCode.UInt16:
                        if (targetCode == TypeCode.Int64 || targetCode == TypeCode.Int32 || targetCode == TypeCode.Int16 || targetCode == TypeCode.SByte)
                            return ConvertTo((Int16)Convert.ToUInt16(value), type);
                        break;

                    case TypeCode.Int32:
                        if (targetCode == TypeCode.UInt64 || targetCode == TypeCode.UInt32 || targetCode == TypeCode.UInt16 || targetCode == TypeCode.Byte)
                            return ConvertTo((UInt32)Convert.ToInt32(value), type);
                        break;

                    case TypeCode.UInt32:
                        if (targetCode == TypeCode.Int64 || targetCode == TypeCode.Int32 || targetCode == TypeCode.Int16 || targetCode == TypeCode.SByte)
                            return ConvertTo((Int32)Convert.ToUInt32(value), type);
                        break;

                    case TypeCode.Int64:
                        if (targetCode == TypeCode.UInt64 || targetCode == TypeCode.UInt32 || targetCode == TypeCode.UInt16 || targetCode == TypeCode.Byte)
                            return ConvertTo((UInt64)Convert.ToInt64(value), type);
                        break;

                    case TypeCode.UInt64:
                        if (targetCode == TypeCode.Int64 || targetCode == TypeCode.Int32 || targetCode == TypeCode.Int16 || targetCode == TypeCode.SByte)
                            return ConvertTo((Int64)Convert.ToUInt64(value), type);
                        break;

                    // Reached only when the direct conversion of a string failed. The text is
                    // left-padded with '0' to at least eight characters, and the ASCII codes of
                    // its first four characters are read as a UInt32 in the machine's byte order,
                    // which is then converted to the target type.
                    case TypeCode.String:
                        string str = value.ToString();
                        str = str.PadLeft(8, '0');
                        return ConvertTo(BitConverter.ToUInt32(Encoding.ASCII.GetBytes(str), 0), type);
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Wraps Convert.ChangeType so that any conversion error (invalid cast, overflow, bad
        /// format, null into a value type) becomes null for the callers to test.
        /// </summary>
        private static object ConvertTo(object value, Type type)
        {
            try
            {
                return Convert.ChangeType(value, type);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each DataType to its CLR type; Dynamic and any value without a case here map to
        /// object.
        /// </summary>
        public static Type ConvertToType(DataType dataType)
        {
            Type type = null;
            switch (dataType)
            {
                case DataType.Boolean:
                    type = typeof(bool);
                    break;

                case DataType.Int16:
                    type = typeof(short);
                    break;

                case DataType.Uint16:
                    type = typeof(UInt16);
                    break;

                case DataType.Int32:
                    type = typeof(int);
                    break;

                case DataType.Uint32:
                    type = typeof(UInt32);
                    break;

                case DataType.Long:
                    type = typeof(long);
                    break;

                case DataType.ULong:
                    type = typeof(UInt64);
                    break;

                case DataType.Double:
                    type = typeof(double);
                    break;

                case DataType.String:
                    type = typeof(string);
                    break;

                case DataType.BCD:
                    type = typeof(long);
                    break;

                case DataType.Float:
                    type = typeof(float);
                    break;

                case DataType.Datetime:
                    type = typeof(DateTime);
                    break;

                case DataType.Byte:
                    type = typeof(byte);
                    break;

                case DataType.SByte:
                    type = typeof(sbyte);
                    break;

                default:
                    type = typeof(object);
                    break;
            }
            return type;
        }

        #endregion 私有方法
    }
}
