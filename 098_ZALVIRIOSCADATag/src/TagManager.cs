/*
 * Builds and clears the two lookup maps that the tag commands read: full path to tag, and
 * extended-domain name to the tags in that domain. Start walks the whole group tree given to the
 * constructor and also resets every tag to its InitValue. Stop empties both maps without replacing
 * them. Both maps are created on first access and are left out of JSON.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Tag
{
    using Common;
    using Common.Log;
    using Common.Repository;
    using IBaseCommand = ZALVIRIO.SCADA.Common.Command.IBaseCommand;
    using IBaseObject = Common.Object.IBaseObject;

    public class TagManager : BaseObject
    {
        private TagGroup _tagGroup;

        public TagManager(TagGroup tagGroup)
        {
            _tagGroup = tagGroup;
        }

        private Dictionary<string, ITag> _tagFullNameMap;
        private ConcurrentDictionary<string, List<ITag>> _extendedDomainMap;

        #region 属性

        /// <summary>
        /// 变量路径字典
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, ITag> TagFullNameMap
        {
            get => _tagFullNameMap ?? (_tagFullNameMap = new Dictionary<string, ITag>()); 
            set => _tagFullNameMap = value;
        }


        /// <summary>
        /// 扩展域字典
        /// </summary>
        [JsonIgnore]
        public ConcurrentDictionary<string, List<ITag>> ExtendedDomainMap
        {
            get=> _extendedDomainMap ?? (_extendedDomainMap = new ConcurrentDictionary<string, List<ITag>>()); 
            set => _extendedDomainMap = value;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            InitMap(_tagGroup);
        }

        public void InitMap(TagGroup tagGroup)
        {
            foreach (ITag tag in tagGroup.Tags)
            {
                // A duplicate full path keeps the first tag in the map, but the later tag still
                // gets its value reset and its domains listed.
                if (!TagFullNameMap.ContainsKey(tag.FullName))
                {
                    TagFullNameMap.Add(tag.FullName, tag);
                }
                tag.Value = tag.InitValue;

                if (string.IsNullOrEmpty(tag.ExtendedDomain))
                {
                    continue;
                }
                // ExtendedDomain is a comma-separated list and each part becomes its own key,
                // untrimmed: "Alarm,Disable" adds the tag under "Alarm" and "Disable", while
                // "Alarm, Disable" uses " Disable". Calling Start again without Stop appends each
                // tag to its domain lists a second time.
                string[] domainArr = tag.ExtendedDomain.Split(',');
                foreach (var domain in domainArr)
                {
                    if (ExtendedDomainMap.ContainsKey(domain))
                    {
                        ExtendedDomainMap[domain].Add(tag);
                    }
                    else
                    {
                        ExtendedDomainMap.TryAdd(domain, new List<ITag> { tag });
                    }
                }
            }

            foreach (var tGroup in tagGroup.TagGroups)
            {
                InitMap(tGroup);
            }
        }


        /// <summary>
        /// 终止
        /// </summary>
        public void Stop()
        {
            // Also drops the domain#group lists that TagCommand caches in ExtendedDomainMap.
            TagFullNameMap.Clear();
            ExtendedDomainMap.Clear();
        }
        #endregion

    }
}
