/*
 * Represents one node of the tag tree: a named object holding child groups and tags in two
 * separate collections, each created on first access with this group as its owner. Keys, values
 * and name lookup combine both collections with groups first, so a group hides a tag of the same
 * name. Name uniqueness is checked against the siblings in the parent group, across both groups
 * and tags.
 */
namespace ZALVIRIO.SCADA.Tag
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZALVIRIO.SCADA.Common;
    using ZALVIRIO.SCADA.Common.Collection;
    using ZALVIRIO.SCADA.Common.Log;
    using ZALVIRIO.SCADA.Common.Object;
    using Newtonsoft.Json;

    [Serializable]
    public sealed class TagGroup : BaseObjCollection<IBaseObject>
    {
        public TagGroup()
        {
        }

        public TagGroup(string name)
        {
            Name = name;
        }

        #region 属性

        private ObjectCollection<TagGroup, TagGroup> _tagGroups;

        /// <summary>
        /// 变量组集合
        /// </summary>
        public ObjectCollection<TagGroup, TagGroup> TagGroups
        {
            // Created on first get, so a group built by either constructor or by a deserializer
            // never exposes null here; the setter replaces the whole collection.
            get => _tagGroups ?? (_tagGroups = new ObjectCollection<TagGroup, TagGroup>(this));
            set => _tagGroups = value;
        }

        private TagCollection _tags;

        /// <summary>
        /// 变量集合
        /// </summary>
        public TagCollection Tags
        {
            get => _tags ?? (_tags = new TagCollection(this));
            set => _tags = value;
        }
        #endregion

        #region 方法

        /// <summary>
        /// 获得所有的键集合
        /// </summary>
        /// <returns></returns>
        public override List<string> GetKeys()
        {
            List<string> names = TagGroups.Keys;
            // Group names come before tag names.
            names.AddRange(Tags.Keys);
            return names;
        }

        /// <summary>
        /// 获得所有的值集合
        /// </summary>
        /// <returns></returns>
        public override List<IBaseObject> GetValues()
        {
            List<IBaseObject> objs = TagGroups.Values.OfType<IBaseObject>().ToList();
            objs.AddRange(Tags.Values.OfType<IBaseObject>().ToList());
            return objs;
        }

        /// <summary>
        /// 根据名称获取对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override IBaseObject this[string name]
        {
            get
            {
                IBaseObject obj = TagGroups[name];
                return obj ?? Tags[name];
            }
        }

        /// <summary>
        /// 检查所在父集合下Name唯一
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // An Identity of long.MinValue marks a request passed down from a child. A normal call
            // hands the check to the parent with such a marker, and the parent then checks its own
            // groups and tags. A null parent means there are no siblings, so any name is unique.
            if (parent != null && parent.Identity == long.MinValue)
            {
                return TagGroups[name] == null && Tags[name] == null;
            }
            return parent == null || parent.IsUniqueName(name, new TagGroup { Identity = long.MinValue });
        }

        #endregion
    }
}
