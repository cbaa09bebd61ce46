/*
 * Collection of ITag items owned by an optional TagGroup, whose Cast turns incoming objects into
 * tags. A JSON container is deserialized into the concrete tag class named by its ClassType field,
 * which each tag class initializes to its own class name, so JSON carrying ClassType "ByteTag"
 * becomes a ByteTag.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// TAG集合
    /// </summary>
    public class TagCollection : ObjectCollection<TagGroup, ITag>
    {
        #region Public Constructors

        /// <summary>
        /// 新建一个默认<see cref="TagCollection"/>实例.
        /// </summary>
        public TagCollection()
            : this(null)
        {
        }

        /// <summary>
        /// 新建一个默认<see cref="TagCollection"/>实例.
        /// </summary>
        public TagCollection(TagGroup tagGroup)
            : base(tagGroup)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <inheritdoc />
        protected override ITag Cast(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            //反序列化
            if (value is JContainer jContainer)
            {
                var json = value.ToString();
                // Both capitalizations are accepted, which covers JSON written with camel-case
                // property names.
                var typeName = (jContainer["ClassType"] ?? jContainer["classType"]).Value<string>();
                // The type name is resolved inside the ZALVIRIO.SCADA.Tag namespace without an
                // assembly name, so Type.GetType searches only the calling assembly and mscorlib.
                var type = Type.GetType($"{nameof(ZALVIRIO)}.{nameof(SCADA)}.{nameof(Tag)}.{typeName}");
                value = JsonConvert.DeserializeObject(json, type);
            }
            try
            {
                // An object that is not an ITag, or a deserialization that yields null, surfaces
                // as ArgumentException: the null check throws inside the try, and the catch
                // rethrows with the same message.
                var tagCollection = (ITag)value;
                if (tagCollection == null)
                {
                    throw new ArgumentException(typeof(ITag).FullName + "is error");
                }
                return tagCollection;
            }
            catch (Exception)
            {
                throw new ArgumentException(typeof(ITag).FullName + "is error");
            }
        }

        #endregion Protected Methods
    }
}
