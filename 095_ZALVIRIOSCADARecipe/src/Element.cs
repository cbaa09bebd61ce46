/*
 * Describes one typed column of a recipe. It holds a data type from a fixed list, a default value
 * for that type and an optional linked tag name. It reads and writes its own slot in the owning
 * recipe's records by position, by record name or by record object. Changing the data type runs a
 * fixed chain: the default is rebuilt for the new type, each record's non-null value is converted
 * with that default as fallback, and the linked tag name is checked against the current project.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Recipe
{
    public class Element : BaseObject
    {
        private Type _dataType;
        private string _linkTagFullName;
        private object _defaultValue;
        public Type DataType
        {
            get { return _dataType; }
            set
            {
                // Unsupported types, null included, are ignored without error and the old type
                // stays, so an element given an unknown type remains int.
                if (value != _dataType && IsValidType(value))
                {
                    _dataType = value;
                    // The default must be rebuilt first because ConvertDataValues falls back to it
                    // for values that fail to convert: int to bool turns 5 into true, while int to
                    // DateTime cannot convert 5 and gives DateTime.MinValue.
                    ResetDefaultValue();
                    ConvertDataValues();
                    ResetTagFullName();
                    this.OnPropertyChanged("DataType");
                }
            }
        }
        public string LinkTagFullName
        {
            get { return _linkTagFullName; }
            set
            {
                if (_linkTagFullName != value)
                {
                    _linkTagFullName = value;
                    this.OnPropertyChanged("LinkTagFullName");
                }
            }
        }
        public object DefaultValue
        {
            get { return _defaultValue; }
        }
        /// <summary>
        /// These are the only types DataType accepts, and ConvertToDataType searches this same
        /// list.
        /// </summary>
        public static List<Type> SupportDataTypes { get; private set; }
        static Element()
        {
            SupportDataTypes = new List<Type>
            {
                typeof(bool),
                typeof(byte),
                typeof(sbyte),
                typeof(short),
                typeof(ushort),
                typeof(int),
                typeof(uint),
                typeof(long),
                typeof(ulong),
                typeof(float),
                typeof(double),
                typeof(string),
                typeof(DateTime),
            };
        }
        internal Recipe Recipe
        {
            get; set;
        }
        public object[] Values
        {
            get
            {
                // With no records this yields null rather than an empty array; otherwise the
                // entries follow record order.
                if (Recipe.Records.Count == 0) return null;
                List<object> result = new List<object>();
                foreach (Record record in Recipe.Records)
                {
                    result.Add(record[this]);
                }
                return result.ToArray();
            }
            set
            {
                // The array must hold exactly one entry per record, matched by position, and any
                // other length throws before anything is written.
                if (value.Length != Recipe.Records.Count)
                {
                    throw new Exception();
                }
                for (int i = 0; i < value.Length; ++i)
                {
                    var record = Recipe.Records[i];
                   if(record !=null) record[this] = value[i];
                }
            }
        }
        public Element() : this(null)
        {
        }

        /// <summary>
        /// The element starts as int with default 0, set through the fields so no conversion, tag
        /// check or change notice runs.
        /// </summary>
        public Element(Recipe recipe)
        {
            _dataType = typeof(int);
            _defaultValue = 0;
            Recipe = recipe;
        }
        public object this[int index]
        {
            get
            {
                if (Recipe.Records.Count < index)
                    throw new IndexOutOfRangeException("recipe Name " + Recipe.Name);
                return Recipe.Records[index][this];
            }
            set { Recipe.Records[index][this] = value; }
        }
        public object this[string recordName]
        {
            get
            {
                Record record = Recipe.Records[recordName];
                // An unknown record name gives null here.
                return record?[this];
            }
            set { Recipe.Records[recordName][this] = value; }
        }
        public object this[Record record]
        {
            get { return record[this]; }
            set { record[this] = value; }
        }
        bool IsValidType(Type type)
        {
            return SupportDataTypes.Contains(type);
        }
        //验证变量是否合法
        void ResetTagFullName()
        {
            // If the current project lacks this name, or there is no project, the name is cleared
            // to empty, which raises a LinkTagFullName change; a name the project holds is kept.
            if (!string.IsNullOrEmpty(LinkTagFullName))
            {
                var project = ServerHostManager.GetServerHost().Project;
                if (project != null && project.Objects[LinkTagFullName] != null)
                {
                    ITag tag = project.Objects[LinkTagFullName] as ITag;
                    if (tag != null)
                    {
                        bool isDataTypeMatch = tag.ValueType == DataType;
                    }
                }
                else
                {
                    //默认链接变量不存在时，清空链接变量的名称
                    LinkTagFullName = string.Empty;
                }
            }
        }
        void ConvertDataValues()
        {
            if (Recipe == null) return;
            foreach (Record record in Recipe.Records)
            {
                // Null values are left null; only set values are converted.
                if (record[this] != null)
                {
                    object oldValue = record[this];
                    object newValue = ConvertDataValue(oldValue);
                    record[this] = newValue;
                }
            }
        }
        internal object ConvertDataValue(object oldValue)
        {
            // Null and any value Convert.ChangeType rejects both map to the current default, so
            // "abc" converted to int gives 0.
            if (oldValue == null) return _defaultValue;
            try
            {
                return Convert.ChangeType(oldValue, DataType);
            }
            catch
            {
                return _defaultValue;
            }
        }
        public static Type ConvertToDataType(string descriptor)
        {
            foreach (Type type in SupportDataTypes)
            {
                // This matches the full name that Type.ToString gives, so "System.Int32" yields
                // int, while "int" or an unsupported type yields null.
                if (type.ToString() == descriptor) return type;
            }
            return null;
        }
        void ResetDefaultValue()
        {
            // Zero is converted to the new type so the default is boxed as that exact type, for
            // example 0f for float or 0UL for ulong.
            if (_dataType == typeof(bool)) _defaultValue = false;
            else if (_dataType == typeof(string)) _defaultValue = string.Empty;
            else if (_dataType == typeof(DateTime)) _defaultValue = DateTime.MinValue;
            else _defaultValue = Convert.ChangeType(0, DataType);
        }
    }
}
