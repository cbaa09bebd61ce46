using System;
using System.ComponentModel;
using ZALVIRIO.SCADA.DataHelper.Enums;

namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    public static class TableNameHelper
    {
        /// <summary>
        /// bool → Boolean, string → String, integer types → Int, float/double/decimal → Float,
        /// anything else → None. Nullable types count as their underlying type.
        /// </summary>
        public static TableType GetTableType(Type valueType)
        {
            if (valueType == null) return TableType.None;
            valueType = Nullable.GetUnderlyingType(valueType) ?? valueType;
            switch (Type.GetTypeCode(valueType))
            {
                case TypeCode.Boolean:
                    return TableType.Boolean;
                case TypeCode.String:
                case TypeCode.Char:
                    return TableType.String;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return valueType.IsEnum ? TableType.None : TableType.Int;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return TableType.Float;
                default:
                    return TableType.None;
            }
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The [Description] text of an enum value, or its name when it has none; for example
        /// RecordType.Alarm gives "Alarm", RecordType.IO gives "TagRecord".
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute?.Description ?? value.ToString();
        }
    }
}
