/*
 * Lets JSON deserialization of ITag choose the concrete tag class from the object's ClassType
 * property and create an empty instance of that type; class names not listed here go to the base
 * converter.
 */
namespace ZALVIRIO.SCADA.Tag
{
    using Newtonsoft.Json.Linq;
    using ZALVIRIO.SCADA.Common;
    using ZALVIRIO.SCADA.Common.Repository;
    using System;

    /// <summary>
    /// TagJsonConverter
    /// </summary>
    public class TagJsonConverter : BaseJsonConverter<ITag>
    {
        /// <summary>
        /// 创建特定接口的对象
        /// </summary>
        public override ITag CreateObject(JObject jObject, Type objectType)
        {
            // The property name matches ignoring case, but its value must match a class name
            // exactly: "Int32Tag" works, while "int32tag" falls through to the base. The object
            // must contain ClassType, since GetValue gives null for a missing property and
            // ToString is called on the result.
            switch (jObject.GetValue("ClassType", StringComparison.OrdinalIgnoreCase).ToString())
            {
                case "BoolTag":
                    return new BoolTag();
                case "StringTag":
                    return new StringTag();
                case "SByteTag":
                    return new SByteTag();
                case "ByteTag":
                    return new ByteTag();
                case "Int16Tag":
                    return new Int16Tag();
                case "UInt16Tag":
                    return new UInt16Tag();
                case "Int32Tag":
                    return new Int32Tag();
                case "UInt32Tag":
                    return new UInt32Tag();
                case "LongTag":
                    return new LongTag();
                case "ULongTag":
                    return new ULongTag();
                case "FloatTag":
                    return new FloatTag();
                case "DoubleTag":
                    return new DoubleTag();
                case "DateTimeTag":
                    return new DateTimeTag();
                case "DynamicTag":
                    return new DynamicTag(); 
            }
            return base.CreateObject(jObject, objectType);
        }
    }
}
