/*
 * Builds tag objects during JSON deserialization: CreateObject reads the ClassType property and
 * returns a newly constructed instance of the matching concrete tag class. The strings it matches
 * are the ClassType defaults that the tag classes declare, such as "DoubleIOTag", so renaming one
 * means changing both places. Any name it does not list goes to the base converter.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Repository;
using System;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// 标签序列化工具，用于标签的序列化和反序列化
    /// </summary>
    public class IOTagJsonConverter : BaseJsonConverter<IIOTag>
    {
        /// <summary>
        /// 根据标签类型创建具体的IIOTag对象
        /// </summary>
        /// <param name="jObject">Json对象</param>
        /// <param name="objectType">IIOTag具体类型</param>
        /// <returns></returns>
        public override IIOTag CreateObject(JObject jObject, Type objectType)
        {
            // Reads the PascalCase property first and falls back to camelCase; if neither exists
            // classType is null and the switch takes the default branch.
            string classType = (jObject.GetValue("ClassType") ?? jObject.GetValue("classType"))?.ToString();
            switch (classType)
            {
                case "BoolIOTag":
                    return new BoolIOTag();
                case "StringIOTag":
                    return new StringIOTag();
                case "SByteIOTag":
                    return new SByteIOTag();
                case "ByteIOTag":
                    return new ByteIOTag();
                case "Int16IOTag":
                    return new Int16IOTag();
                case "UInt16IOTag":
                    return new UInt16IOTag();
                case "Int32IOTag":
                    return new Int32IOTag();
                case "UInt32IOTag":
                    return new UInt32IOTag();
                case "LongIOTag":
                    return new LongIOTag();
                case "ULongIOTag":
                    return new ULongIOTag();
                case "FloatIOTag":
                    return new FloatIOTag();
                case "DoubleIOTag":
                    return new DoubleIOTag();
                case "DateTimeIOTag":
                    return new DateTimeIOTag();
                case "DynamicIOTag":
                    return new DynamicIOTag();
                default:
                    // Unknown, missing or differently cased names end up here, because the string
                    // switch is an exact, case-sensitive match.
                    return base.CreateObject(jObject, objectType);
            }
        }
    }
}
