using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.CustomHelper.Extend
{
    /// <summary>
    /// Builds a custom driver's tags from a model class: every property with [Description] (or
    /// [TagName]) becomes a read-only IO tag of the property's type, named
    /// "&lt;prefix&gt;&lt;class Description&gt;_&lt;property Description&gt;" (the class part only when the
    /// class has a [Description]); the [TagRegister] name is the tags' register.
    /// </summary>
    public static class IoTagsExtend
    {
        public static void Add<TModel>(this ObjectCollection<BaseDevice, IIOTag> ioTags, string prefix = "")
        {
            var modelType = typeof(TModel);
            var register = modelType.GetCustomAttribute<TagRegisterAttribute>()?.Name ?? modelType.Name;
            var classDescription = modelType.GetCustomAttribute<DescriptionAttribute>()?.Description;
            var groupPrefix = (prefix ?? "") + (string.IsNullOrEmpty(classDescription) ? "" : classDescription + "_");
            foreach (var property in modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var tagName = property.GetCustomAttribute<TagNameAttribute>();
                var description = property.GetCustomAttribute<DescriptionAttribute>()?.Description;
                string name;
                if (tagName != null)
                {
                    name = tagName.IsAbsolute ? tagName.Name : groupPrefix + tagName.Name;
                }
                else if (!string.IsNullOrEmpty(description))
                {
                    name = groupPrefix + description;
                }
                else
                {
                    continue;
                }

                if (ioTags[name] != null)
                {
                    continue;
                }

                var tag = CreateTag(property.PropertyType);
                tag.Name = name;
                tag.Description = description;
                tag.TagType = TagType.IO;
                tag.ReadWriteMode = ReadWriteMode.ReadOnly;
                tag.Address = new IOAddress
                {
                    Register = register,
                    RegNo = property.Name,
                    RwMode = ReadWriteMode.ReadOnly
                };
                ioTags.Add(tag);
            }
        }

        public static void UpdateIoTagValue(this IIOTag ioTag, object value, QualityStatus qualityStatus, DateTime timeStamp)
        {
            ioTag?.UpdateIoTagValue(value, (ushort)qualityStatus, timeStamp);
        }

        /// <summary>
        /// A good value stamped with the given time, or now.
        /// </summary>
        public static void UpdateIoTagValue(this IIOTag ioTag, object value, DateTime? time = null)
        {
            ioTag?.UpdateIoTagValue(value, (ushort)QualityStatus.Good, time ?? DateTime.Now);
        }

        /// <summary>
        /// True while another process holds the file open.
        /// </summary>
        public static bool IsFileLocked(this string filePath)
        {
            return Service.Helper.IsFileLocked(filePath);
        }

        private static IIOTag CreateTag(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return new BoolIOTag();
                case TypeCode.SByte: return new SByteIOTag();
                case TypeCode.Byte: return new ByteIOTag();
                case TypeCode.Int16: return new Int16IOTag();
                case TypeCode.UInt16: return new UInt16IOTag();
                case TypeCode.Int32: return new Int32IOTag { MaxValue = int.MaxValue, MinValue = int.MinValue };
                case TypeCode.UInt32: return new UInt32IOTag { MaxValue = uint.MaxValue };
                case TypeCode.Int64: return new LongIOTag { MaxValue = long.MaxValue, MinValue = long.MinValue };
                case TypeCode.UInt64: return new ULongIOTag { MaxValue = ulong.MaxValue };
                case TypeCode.Single: return new FloatIOTag { MaxValue = float.MaxValue, MinValue = float.MinValue };
                case TypeCode.Double: return new DoubleIOTag { MaxValue = double.MaxValue, MinValue = double.MinValue };
                case TypeCode.DateTime: return new DateTimeIOTag { MaxValue = DateTime.MaxValue, MinValue = DateTime.MinValue };
                default: return new StringIOTag();
            }
        }
    }
}
