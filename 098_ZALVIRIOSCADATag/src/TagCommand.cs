/*
 * Exposes the tag server to scripts and remote callers: reading and writing tag values by full
 * path, counting tags, querying extended-domain lists, pinging hosts, keeping per-service trees of
 * network tag groups, and building entity trees for an HMI. Every lookup goes through the
 * TagServer passed to the constructor. That mainly means its TagManager maps (full path to tag,
 * domain name to tag list), its RootTagGroup and its NetServiceTagGroups dictionary. Reads and
 * writes find tags once TagManager.Start has filled those maps. Each change to the network service
 * groups is followed by SaveNetServiceGroups so the trees are persisted.
 */
namespace ZALVIRIO.SCADA.Tag
{
    using ZALVIRIO.SCADA.Common;
    using ZALVIRIO.SCADA.Common.Attributes;
    using ZALVIRIO.SCADA.Common.Collection;
    using ZALVIRIO.SCADA.Common.Command;
    using ZALVIRIO.SCADA.Common.Helper;
    using ZALVIRIO.SCADA.Common.Log;
    using ZALVIRIO.SCADA.Common.Object;
    using ZALVIRIO.SCADA.Common.Script;
    using ZALVIRIO.SCADA.Tag.HMIModels;
    using ZALVIRIO.SCADA.Helper;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    [Serializable]
    public class TagCommand : BaseObject, IBaseCommand
    {
        readonly TagServer _tagServer;
        /// <summary>
        /// The server is stored twice: as Parent for the object tree, and in _tagServer for typed
        /// access to its TagManager, RootTagGroup and NetServiceTagGroups.
        /// </summary>
        public TagCommand(string name, TagServer tagServer)
        {
            Parent = tagServer;
            _tagServer = tagServer;
            Name = name;
        }

        /// <summary>
        /// Writes each (full path, value, quality, timestamp) entry; a failed or throwing entry is
        /// logged, the others are still written, and the result is false.
        /// </summary>
        public bool WriteTags(Tuple<string, object, ushort, DateTime>[] values)
        {
            bool ret = true;
            foreach (var tag in values)
            {
                try
                {
                    // Goes through the four-argument WriteTag, which returns false without logging
                    // for an unknown path, so this warning is the only trace of it.
                    if (!WriteTag(tag.Item1, tag.Item2, tag.Item3, tag.Item4))
                    {
                        Logger.Warn($"Write {tag.Item1} fail");
                        ret = false;
                    }
                }
                catch
                {
                    // A thrown exception is handled like a false result, but only the path is
                    // logged here; its details are dropped, unlike in the dictionary overload.
                    Logger.Warn($"Write {tag.Item1} fail");
                    ret = false;
                }

            }

            return ret;
        }

        [Script(VisibleLevel.All, new string[] { "批量写入变量值", "values:字典集合", "键值对：（Key：全路径（string），Value：变量值（Object））", "返回：是否成功（bool）" })]
        [APIAttribute]
        public bool WriteTags(IDictionary<string, object> values)
        {
            // Example: {"A.T1": 5, "A.Missing": 1} writes T1, logs the missing path and returns
            // false; a failed entry never stops the entries after it.
            bool ret = true;
            foreach (var tag in values)
            {
                try
                {
                    // Uses the two-argument WriteTag, so quality and timestamp stay untouched, and
                    // an unknown path is logged twice: once inside WriteTag and once here.
                    if (!WriteTag(tag.Key, tag.Value))
                    {
                        Logger.Warn($"Write {tag.Key} fail");
                        ret = false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn($"Write {tag.Key} fail:" + ex);
                    ret = false;
                }

            }

            return ret;
        }

        public bool WriteTag(string fullName, object value, ushort qualityStamp, DateTime timeStamp)
        {
            // An unknown path returns false without logging; callers such as WriteTags do the
            // logging.
            if (!_tagServer.TagManager.TagFullNameMap.ContainsKey(fullName))
            {
                return false;
            }
            ITag tag = _tagServer.TagManager.TagFullNameMap[fullName];
            tag.Value = value;
            tag.UpdateQAndS(timeStamp, qualityStamp);
            // Success means the stored value reads back with the same invariant-culture text as
            // the requested one. If the tag's setter converts the input, say 1.5 ends up stored as
            // 2, then "2" and "1.5" differ and false is returned. By then the write and the
            // quality/timestamp update have already happened.
            return Convert.ToString(tag.Value, CultureInfo.InvariantCulture) == Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        [Script(VisibleLevel.All, new string[] { "写入变量值", "fullName:变量的全路径名（string）", "value:变量值（object）", "返回：是否成功（bool）" })]
        [APIAttribute]
        public bool WriteTag(string fullName, object value)
        {

            if (!_tagServer.TagManager.TagFullNameMap.ContainsKey(fullName))
            {
                Logger.Warn("写值 " + fullName + " 失败，变量路径不存在");
                return false;
            }
            ITag tag = _tagServer.TagManager.TagFullNameMap[fullName];
            tag.Value = value;
            // Same read-back check as the four-argument overload; quality and timestamp are not
            // updated on this path.
            return Convert.ToString(tag.Value, CultureInfo.InvariantCulture) == Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        [Script(VisibleLevel.All, new string[] { "读变量值", "fullName:变量的全路径名（string）", "返回：变量值（object）" })]
        [APIAttribute]
        public object ReadTag(string fullName)
        {
            if (!_tagServer.TagManager.TagFullNameMap.ContainsKey(fullName))
            {
                // An unknown path returns the boxed bool false rather than null, which is the same
                // result a bool tag holding false gives.
                return false;
            }
            return _tagServer.TagManager.TagFullNameMap[fullName].Value;
        }


        [Script(VisibleLevel.All, new string[] { "批量读变量值", "fullNames:变量的全路径名集合（List<string>）", "返回：变量值集合（List<object>）" })]
        [APIAttribute]
        public IList<object> ReadTags(IList<string> fullNames)
        {
            List<object> valueList = new List<object>();

            // Null or empty input yields an empty list. Otherwise the result has one entry per
            // input path, in the same order, with false for each unknown path.
            if (fullNames == null || fullNames.Count <= 0)
            {
                return valueList;
            }

            foreach (var fullName in fullNames)
            {
                valueList.Add(ReadTag(fullName));
            }

            return valueList;
        }

        [Script(VisibleLevel.All, new string[] { "获取扩展域的所有变量（返回：List<ITag>）", "extendedDomain:扩展域的名称", "返回：变量集合（List<ITag>）" })]
        [APIAttribute]
        public List<ITag> GetTagExtendedDomainList(string extendedDomain)
        {
            // An unknown domain gives a new empty list. A known one returns the list stored in
            // ExtendedDomainMap itself, so changes a caller makes to it show up in later lookups.
            if (!_tagServer.TagManager.ExtendedDomainMap.ContainsKey(extendedDomain))
            {
                return new List<ITag>();
            }
            return _tagServer.TagManager.ExtendedDomainMap[extendedDomain];
        }

        public List<ITag> GetTagExtendedDomainListFromGroup(string extendedDomain, string groupName)
        {
            // The cache key joins domain and group with '#'; e.g. domain "Alarm" and group
            // "Area1.Pumps" give "Alarm#Area1.Pumps". The filtered lists live in the same
            // ExtendedDomainMap as the plain domains.
            string key = extendedDomain + "#" + groupName;
            if (_tagServer.TagManager.ExtendedDomainMap.ContainsKey(key))
            {
                return _tagServer.TagManager.ExtendedDomainMap[key];
            }
            //如果不存在给定扩展域+变量组的字典，则从扩展域字典取出，，根据变量组过滤，并存起来
            if (_tagServer.TagManager.ExtendedDomainMap.ContainsKey(extendedDomain))
            {
                List<ITag> tags = new List<ITag>();
                List<ITag> extendedDomainTagList = _tagServer.TagManager.ExtendedDomainMap[extendedDomain];
                foreach (ITag tag in extendedDomainTagList)
                {
                    // Only tags whose direct parent has exactly this full name match; tags in
                    // subgroups of groupName are left out.
                    if (tag.Parent != null && tag.Parent.FullName == groupName)
                    {
                        tags.Add(tag);
                    }
                }
                // Empty results are not cached, so a group with no tags in the domain is filtered
                // again on every call. If another caller stored the key first, TryAdd keeps that
                // list and this call still returns its own.
                if (tags.Count > 0)
                {
                    _tagServer.TagManager.ExtendedDomainMap.TryAdd(key, tags);
                }
                return tags;
            }
            return new List<ITag>();
        }
        /// <summary>
        /// 获取当前协议类
        /// </summary>
        /// <returns></returns>
        public TagServer GetTagServer()
        {
            return _tagServer;
        }

        [Script(VisibleLevel.All, new string[] { "获取Tag点数", "groupName:变量组名，为空时返回所有Tag点数（string）", "返回：Tag点数（int）" })]
        [APIAttribute]
        public int GetTagCount(string groupName = "")
        {
            // Only system tags whose ExtendedDomain is exactly "Disable" are subtracted. A value
            // such as "Disable,Alarm" does not count, and non-system tags are always counted.
            int DisableCount = 0;
            if (string.IsNullOrEmpty(groupName))
            {
                foreach (var tag in _tagServer.TagManager.TagFullNameMap.Values)
                {
                    if (tag.IsSysTag)
                    {
                        if (tag.ExtendedDomain?.Equals("Disable") ?? false)
                        {
                            DisableCount++;
                        }
                    }
                }
                // Example: 120 tags in the map, 3 of them disabled system tags, gives 117.
                return _tagServer.TagManager.TagFullNameMap.Count - DisableCount;
            }
            else
            {
                // A named group is looked up in the server host's project objects, not in this
                // server's TagManager; unknown names and objects that are not TagGroups give 0.
                if (ServerHostManager.GetServerHost().Project.Objects.ContainsKey(groupName))
                {
                    TagGroup group = ServerHostManager.GetServerHost().Project.Objects[groupName] as TagGroup;
                    if (group != null)
                    {
                        foreach (var tag in group.Tags)
                        {
                            if (tag.IsSysTag)
                            {
                                if (tag.ExtendedDomain?.Equals("Disable") ?? false)
                                {
                                    DisableCount++;
                                }
                            }
                        }
                        // Only the group's direct tags are counted; tags in its subgroups are not.
                        return group.Tags.Count - DisableCount;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// 远程Ping
        /// </summary>
        /// <param name="ip">远程ip</param>
        /// <returns>返回结果</returns>
        [APIAttribute]
        [Script(VisibleLevel.All, new string[] { "远程Ping", "ip:远程ip", "返回：返回结果（bool）" })]
        public bool Ping(string ip)
        {
            // Uses the .NET Ping class on Windows and the system ping command elsewhere. Both
            // paths log and return false on an exception instead of throwing.
            if (!ScadaEnvironment.IsWindows())
            {
                return LinuxPing(ip);
            }
            return WindowsPing(ip);
        }

        /// <summary>
        /// Ping windows
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        private bool WindowsPing(string ip)
        {
            try
            {
                System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
                // Send uses the Ping class's default timeout; a host name that cannot be resolved
                // throws and is handled by the catch below.
                System.Net.NetworkInformation.PingReply rep = pingSender.Send(ip);
                if (rep.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    Logger.Trace("Ping " + ip + " 成功，往返时间为：" + rep.RoundtripTime + "ms");
                    return true;
                }
                else
                {
                    Logger.Trace("Ping " + ip + " 失败，错误信息：" + rep.Status);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return false;
            }
        }

        /// <summary>
        /// Ping linux
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        private bool LinuxPing(string ip)
        {
            try
            {
                // Strings that Uri.CheckHostName classifies as neither an IP address nor a DNS
                // host name are rejected before any process is started.
                if (Uri.CheckHostName(ip) == UriHostNameType.Unknown)
                {
                    Logger.Trace("Ping " + ip + " 失败");
                    return false;
                }
                // Runs ping through bash with four echo requests, so the call blocks until ping
                // has finished all of them.
                System.Diagnostics.Process process = new System.Diagnostics.Process()
                {
                    StartInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "/bin/bash",
                        Arguments = "-c \"ping -c 4 " + ip + "\"",
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                    }
                };
                process.Start();
                // Output is read to the end before WaitForExit, so ping cannot stall on a full
                // output pipe while this thread waits.
                string result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode == 0)
                {
                    Logger.Trace("Ping " + ip + " 成功 " + result);
                }
                else
                {
                    Logger.Trace("Ping " + ip + " 失败");
                }
                // An exit code of 0 from ping counts as reachable; the captured output is logged
                // only in that case.
                return process.ExitCode == 0;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a temporary tree named after the service, with one child group "Tag". That child
        /// holds the root group's own tags plus either all root subgroups or only the selected
        /// ones, and the tree is returned as JSON.
        /// </summary>
        public string GetNetServiceModuleStr(string serviceName, List<string> groups)
        {

            TagGroup tagGroup = new TagGroup(serviceName);
            TagGroup Tag = new TagGroup("Tag");
            tagGroup.TagGroups.Add(Tag);


            foreach (var tag in _tagServer.RootTagGroup.Tags)
            {
                // Disabled system tags are left out, by the same exact-"Disable" rule that
                // GetTagCount uses.
                if (tag.IsSysTag && tag.ExtendedDomain == "Disable")
                {
                    continue;
                }
                Tag.Tags.Add(tag);
            }

            // With no filter the real subgroups are attached as they are, with all their children.
            // With a filter, trimmed copies are built instead.
            if (groups == null || groups.Count == 0)
            {
                foreach (var item in _tagServer.RootTagGroup.TagGroups)
                {
                    Tag.TagGroups.Add(item);
                }
            }
            else
            {
                UpdateNetGroupFromAppointGroups(Tag, _tagServer.RootTagGroup.TagGroups, groups);
            }

            string str = JsonHelper.JsonSerialize(tagGroup);
            //清理变量组引，防止循环嵌套引用
            tagGroup.TagGroups.Clear();
            return str;
        }
        /// <summary>
        /// Copies each selected group (name, description and direct tags) and recurses only into
        /// selected groups. A selected group below an unselected parent is never reached, so a list
        /// naming only a grandchild, without its parent, yields nothing.
        /// </summary>
        private void UpdateNetGroupFromAppointGroups(TagGroup tagGroup, ObjectCollection<TagGroup, TagGroup> tagGroups, List<string> groups)
        {
            foreach (var item in tagGroups)
            {
                if (groups.Contains(item.FullName))
                {
                    TagGroup groupTest = new TagGroup { Name = item.Name, Description = item.Description };
                    foreach (var tag in item.Tags)
                    {
                        groupTest.Tags.Add(tag);
                    }
                    tagGroup.TagGroups.Add(groupTest);

                    UpdateNetGroupFromAppointGroups(groupTest, item.TagGroups, groups);
                }
            }
        }

        /// <summary>
        /// Takes a serialized group tree from a remote service and renames its root to serviceName.
        /// It then merges the tree into the existing one for that service, or stores it as new, and
        /// saves all service groups. Deserialization or save errors are logged and give false.
        /// </summary>
        public bool AddServiceModuleGroup(string serviceName, string serGroup)
        {
            try
            {
                var newTagGroup = JsonHelper.JsonDeserialize<TagGroup>(serGroup);

                if (newTagGroup == null)
                {
                    return false;
                }
                // Keeps the root's Name equal to its NetServiceTagGroups key.
                if (newTagGroup.Name != serviceName)
                {
                    newTagGroup.Name = serviceName;
                }
                if (_tagServer.NetServiceTagGroups.ContainsKey(serviceName))
                {
                    MergeNetServiceTagGroup(_tagServer.NetServiceTagGroups[serviceName], newTagGroup);
                }
                else
                {
                    _tagServer.NetServiceTagGroups.Add(serviceName, newTagGroup);
                }

                _tagServer.SaveNetServiceGroups();

                return true;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return false;
            }
        }

        /// <summary>
        /// With no groups the whole service entry is removed. Otherwise only the named subtrees go,
        /// and the service is dropped once its top level has no groups left. Returns false only for
        /// an unknown service; every other call saves.
        /// </summary>
        public bool DeleteServiceModuleGroup(string serviceName, List<string> groups)
        {
            if (!_tagServer.NetServiceTagGroups.ContainsKey(serviceName))
            {
                return false;
            }
            if (groups == null || groups.Count == 0)
            {
                _tagServer.NetServiceTagGroups.Remove(serviceName);
            }
            else
            {
                DeleteAppointNetServiceGroups(_tagServer.NetServiceTagGroups[serviceName], groups);

                if (_tagServer.NetServiceTagGroups[serviceName].TagGroups.Count == 0)
                {
                    _tagServer.NetServiceTagGroups.Remove(serviceName);
                }
            }

            _tagServer.SaveNetServiceGroups();
            return true;
        }
        private void DeleteAppointNetServiceGroups(TagGroup tagGroup, List<string> groups)
        {

            if (tagGroup.TagGroups.Count == 0)
            {
                return;
            }

            //只需要按子节点遍历，不能用tag的Parent考虑，给定组内，可能有些组自己已经被取消选中
            for (int i = tagGroup.TagGroups.Count - 1; i >= 0; i--)
            {
                // Iterating from the end lets RemoveAt drop an entry without shifting the ones
                // still to visit. A removed group takes its whole subtree with it, so there is no
                // recursion into it.
                if (groups.Contains(tagGroup.TagGroups[i].FullName))
                {
                    tagGroup.TagGroups.RemoveAt(i);
                    continue;
                }
                DeleteAppointNetServiceGroups(tagGroup.TagGroups[i], groups);
            }
        }

        public List<string> GetNetServiceGroups(string serviceName, bool addServiceName = false)
        {
            List<string> list = new List<string>();
            if (_tagServer.NetServiceTagGroups.ContainsKey(serviceName))
            {
                GetServiceTagGroups(_tagServer.NetServiceTagGroups[serviceName], serviceName, list, addServiceName);
            }
            return list;
        }

        /// <summary>
        /// Walks the tree depth-first, parents before children, and adds each group's name once.
        /// </summary>
        private void GetServiceTagGroups(TagGroup tagGroup, string serviceName, List<string> list, bool addServiceName)
        {
            foreach (var item in tagGroup.TagGroups)
            {
                //有些变量需要带服务名
                var name = item.FullName;
                if (!addServiceName)
                {
                    // Cuts the leading "serviceName." off, e.g. service "S1" and full name
                    // "S1.Line.Pump" give "Line.Pump". This relies on every full name starting
                    // with the service name and one separator character.
                    name = item.FullName.Substring(serviceName.Length + 1);
                }
                if (!list.Contains(name))
                {
                    list.Add(name);
                }
                GetServiceTagGroups(item, serviceName, list, addServiceName);
            }
        }

        /// <summary>
        /// Resolves "service.group[.subgroup...].tag": the first segment picks the service tree,
        /// the middle segments walk subgroups and the last one names a tag. Example "S1.G1.T1":
        /// tree S1, then group G1, then Tags["T1"]. A missing group gives null, and a tag directly
        /// under the service root cannot be reached because at least three segments are required.
        /// </summary>
        public ITag GetNetServiceTag(string tagPath)
        {
            if (string.IsNullOrEmpty(tagPath))
            {
                return null;
            }

            string[] splits = tagPath.Split('.');

            //远程Tag路径 必须系统名称开始，变量组，方能访问到具体变量
            if (splits.Length < 3)
            {
                return null;
            }

            if (!_tagServer.NetServiceTagGroups.ContainsKey(splits[0]))
            {
                return null;
            }

            TagGroup tagGroup = _tagServer.NetServiceTagGroups[splits[0]];

            for (int i = 1; i < splits.Length; i++)
            {
                if (i == splits.Length - 1)
                {
                    return tagGroup.Tags[splits[i]];
                }
                tagGroup = tagGroup.TagGroups[splits[i]];

                if (tagGroup == null)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Merges by group name only. An incoming group with no same-named counterpart is attached
        /// whole, and a matching one is merged recursively. Tags of groups that already exist are
        /// not touched, and nothing is removed.
        /// </summary>
        private void MergeNetServiceTagGroup(TagGroup mergeTagGroup, TagGroup tagGroup)
        {
            foreach (var group in tagGroup.TagGroups)
            {
                var mergeGroup = mergeTagGroup.TagGroups[group.Name];
                if (mergeGroup == null)
                {
                    mergeTagGroup.TagGroups.Add(group);
                    continue;
                }

                MergeNetServiceTagGroup(mergeGroup, group);
            }
        }

        /// <summary>
        /// For each requested group it looks up serviceName + "." + groupName among the project
        /// objects and lists that group's direct tags. Example: service "S1" and group "G1" look up
        /// "S1.G1", and tag "S1.G1.T1" comes back as "G1.T1" unless addServiceName is set. Any
        /// exception, including one from a null groups list, is logged and the names gathered so
        /// far are returned.
        /// </summary>
        public List<string> GetNetServiceTagNames(string serviceName, List<string> groups, bool addServiceName)
        {
            List<string> tagNames = new List<string>();
            try
            {
                // The service must be registered in NetServiceTagGroups, but the tag names come
                // from the project objects, not from that tree.
                if (!_tagServer.NetServiceTagGroups.ContainsKey(serviceName))
                {
                    return tagNames;
                }

                var project = ServerHostManager.GetServerHost().Project;

                foreach (string groupName in groups)
                {
                    //设备下变量的fullname有设备名+组名， 组名其实没啥用，后续适配去掉设备名和组名
                    string fullName = serviceName + "." + groupName;
                    if (project.Objects[fullName] is TagGroup group && group.FullName.StartsWith(serviceName))
                    {
                        foreach (var tag in group.Tags)
                        {
                            string tagName = tag.FullName;

                            if (!addServiceName)
                            {
                                tagName = tagName.Substring(serviceName.Length + 1);
                            }
                            tagNames.Add(tagName);
                        }
                    }
                }

                return tagNames;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return tagNames;
            }
        }

        public TagGroup GetNetTagGroup(string netName)
        {
            if (!_tagServer.NetServiceTagGroups.ContainsKey(netName))
            {
                return null;
            }

            return _tagServer.NetServiceTagGroups[netName];
        }

        #region HMI
        /// <summary>
        /// Mirrors the group tree into Entity nodes by name only. Children is created lazily, so
        /// leaf entities keep a null list. TotalCount grows by one for each group at every depth.
        /// </summary>
        private void SearchGroup(Entity entity, TagGroup tagGroup, HMIData hmiData)
        {
            foreach (var group in tagGroup.TagGroups)
            {
                Entity item = new Entity { Name = group.Name };
                entity.Children = entity.Children ?? new List<Entity>();
                entity.Children.Add(item);

                SearchGroup(item, group, hmiData);

                hmiData.TotalCount++;
            }
        }

        public ResponseBody SearchEntities()
        {
            HMIData hmiData = new HMIData { Items = new List<Entity>() };
            ResponseBody responseBody = new ResponseBody { Code = 200, Data = hmiData };

            Entity rootItem = new Entity { Name = _tagServer.RootTagGroup.Name };
            hmiData.Items.Add(rootItem);

            hmiData.TotalCount = 1;//增加根目录

            // Example: a root with two subgroups, each holding one child group, gives TotalCount 1
            // + 4 = 5.
            SearchGroup(rootItem, _tagServer.RootTagGroup, hmiData);

            return responseBody;
        }

        /// <summary>
        /// Returns one page of tag descriptions: over all tags in the full-name map when
        /// entityFullName is empty, or over the direct tags of one group found in the module host's
        /// objects. An unknown name or an object that is not a TagGroup gives code 200 with an
        /// empty item list.
        /// </summary>
        public ResponseBody SearchProperties(string entityFullName, int skipCount, int maxResultCount)
        {
            HMIData hmiData = new HMIData { Items = new List<Entity>() };

            ResponseBody responseBody = new ResponseBody { Code = 200, Data = hmiData };

            if (string.IsNullOrEmpty(entityFullName))
            {
                Entity entity = new Entity { Name = "Tag", Properties = new List<EntityProperty>() };
                hmiData.Items.Add(entity);

                // Pages follow the dictionary's enumeration order, so they line up between calls
                // only while the map is unchanged. TotalCount counts disabled tags too.
                List<ITag> tagList = _tagServer.TagManager.TagFullNameMap.Values.ToList();
                hmiData.TotalCount = tagList.Count;
                for (int i = 0; i < tagList.Count; i++)
                {
                    // The page covers indices skipCount to skipCount + maxResultCount - 1, e.g.
                    // skip 20 and max 10 take indices 20 to 29. Disabled tags inside that window
                    // are dropped afterwards, so a page can hold fewer than maxResultCount
                    // entries.
                    if (i < skipCount)
                    {
                        continue;
                    }

                    if (i >= skipCount + maxResultCount)
                    {
                        break;
                    }

                    ITag tag = tagList[i];
                    //禁用变量不展示
                    if (tag.ExtendedDomain == "Disable")
                    {
                        continue;
                    }

                    EntityProperty entityProperty = new EntityProperty
                    {
                        Name = tag.Name,
                        FullName = tag.FullName,
                        Type = tag.ValueType.Name,
                        Desc = tag.Description
                    };

                    entity.Properties.Add(entityProperty);
                }

                return responseBody;
            }

            if (!_tagServer.ModuleContext.Host.Objects.TryGetValue(entityFullName, out IBaseObject baseObject))
            {
                return responseBody;
            }

            if (!(baseObject is TagGroup tagGroup))
            {
                return responseBody;
            }

            Entity entity1 = new Entity { Name = tagGroup.Name, Properties = new List<EntityProperty>() };
            hmiData.Items.Add(entity1);
            hmiData.TotalCount = tagGroup.Tags.Count;

            for (int i = 0; i < tagGroup.Tags.Count; i++)
            {
                if (i < skipCount)
                {
                    continue;
                }

                if (i >= skipCount + maxResultCount)
                {
                    break;
                }

                ITag tag = tagGroup.Tags[i];
                // Any tag whose ExtendedDomain is exactly "Disable" is hidden here, system tag or
                // not, whereas GetTagCount subtracts only disabled system tags.
                if (tag.ExtendedDomain == "Disable")
                {
                    continue;
                }

                EntityProperty entityProperty = new EntityProperty
                {
                    Name = tag.Name,
                    FullName = tag.FullName,
                    Type = tag.ValueType.Name,
                    Desc = tag.Description
                };

                entity1.Properties.Add(entityProperty);
            }

            return responseBody;
        }

        #endregion
    }
}
