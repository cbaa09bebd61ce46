/*
 * Keeps a process-wide registry that links object full names, numeric IDs and live objects. Three
 * maps are kept: full name to id (the only one saved to and loaded from disk), id to full name,
 * and id to object. IDs up to MaxAutoId come from a counter that is raised to the highest stored
 * id seen. Objects without a parent or a name get snowflake IDs instead. Update keeps the two name
 * maps in step on renames, and the group helpers walk collection trees recursively through
 * BaseObject.Add and Remove. LockObj guards the counter and Clear; other reads and writes go
 * straight to the concurrent dictionaries.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using NLog;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Repository;

namespace ZALVIRIO.SCADA.Common.Object
{
    public static class UidResource
    {
        /// <summary>
        /// The file name used by both Save and Load inside the given directory.
        /// </summary>
        const string FileName = "UIDResource.SConfig";
        
        //当前自动递增id
        static long _nextId;

        //自动递增id上限
        public const long MaxAutoId = int.MaxValue;

        /// <summary>
        /// Not readonly because Load replaces the whole dictionary with the one read from disk.
        /// </summary>
        static ConcurrentDictionary<string, long> _stringIdMap = new ConcurrentDictionary<string, long>();

        //始终保留
        static readonly ConcurrentDictionary<long, string> IdFullNameMap = new ConcurrentDictionary<long, string>();
        static readonly ConcurrentDictionary<long, IBaseObject> IdObjectMap = new ConcurrentDictionary<long, IBaseObject>();

        /// <summary>
        /// Guards the _nextId counter and the three-map Clear.
        /// </summary>
        static readonly object LockObj = new object();

        public static void Clear()
        {
            lock (LockObj)
            {
                // _nextId is not reset here, so new auto IDs continue above those issued before
                // the clear.
                _stringIdMap.Clear();
                IdObjectMap.Clear();
                IdFullNameMap.Clear();
            }
        }

        /// <summary>
        /// Null gives 0. No parent or a blank name gives a fresh snowflake id. A name already
        /// mapped returns its stored id. Anything else takes the next counter value: with _nextId
        /// at 41, a new child "Line1.Pump" gets 42. This method does not record the new id in any
        /// map.
        /// </summary>
        public static long GetNextUid(IBaseObject obj)
        {
            if (obj == null)
            {
                return 0;
            }

            if (obj.Parent == null || string.IsNullOrWhiteSpace(obj.FullName))
            { 
                return GetUid();
            }

            if (_stringIdMap.ContainsKey(obj.FullName))
            {
                return _stringIdMap[obj.FullName];
            }

            lock (LockObj)
            {
                return ++_nextId;
            }
        }

        /// <summary>
        /// 只处理子对象的UID情况
        /// </summary>
        /// <returns></returns>
        public static long GetCurrentGerUid()
        {
            // Read without the lock, so a concurrent GetNextUid may already have moved past the
            // returned value.
            return _nextId;
        }

        /// <summary>
        /// 生成雪花id
        /// </summary>
        /// <returns></returns>
        public static long GetUid()
        {
            long id = 0;
            do
            {
                // Regenerates until the id is not already bound to an object, so a snowflake id
                // never collides with a registered object.
                id = GenerateUid.GenerateSnowFlake();
                
            } while (IdObjectMap.ContainsKey(id));

            return id;
        }


        public static void UpdateUid(string fullName, long uid)
        {
            lock (LockObj)
            {
                // Only IDs between the counter and MaxAutoId raise it: with _nextId at 42, uid 100
                // sets it to 100, while a snowflake id above int.MaxValue leaves it unchanged.
                if (uid > _nextId && uid < MaxAutoId)
                {
                    _nextId = uid;
                }
            }

            // Runs outside the lock; the concurrent dictionaries handle each single call.
            Update(fullName, uid);
        }

        /// <summary>
        /// Depth-first: each child is removed under its current FullName before its own children
        /// are visited.
        /// </summary>
        internal static void RemoveChildGroupObject(IObjCollection parent)
        {
            if (parent == null)
            {
                return;
            }
           
            //对于Group对象，其子节点fullName可能没有更新
            //需要尽可能完善IDMap
            var children = parent.GetValues();
            var project = ServerHostManager.GetServerHost()?.Project;
            foreach (var obj in children)
            {
                BaseObject.Remove(obj.FullName, obj);
                if (obj is IObjCollection coll)
                {
                    RemoveChildGroupObject(coll);
                }
            }
        }

        /// <summary>
        /// Mirrors RemoveChildGroupObject, registering every descendant under its current FullName,
        /// parents before children.
        /// </summary>
        public static void AddChildGroupObject(IObjCollection parent)
        {
            if (parent == null)
            {
                return;
            }
            
            //对于Group对象，其子节点fullName可能没有更新，
            //主机没有启动订阅子节点，子节点的改名完全叫交Group处理。
            //因此需要尽可能完善IDMap
            var children = parent.GetValues();
            var project = ServerHostManager.GetServerHost()?.Project;
            foreach (var obj in children)
            {
                BaseObject.Add(obj.FullName, obj);
                if (obj is IObjCollection coll)
                {
                    AddChildGroupObject(coll);
                }
            }
        }

        /// <summary>
        /// Re-registers descendants whose FullName no longer maps to them in the project. For each
        /// such child, every dotted suffix after the first part is removed, then the full name is
        /// added. "Group1.Sub.Tag" removes "Sub.Tag", then "Tag", and stops when no dot is left,
        /// then adds "Group1.Sub.Tag". A name without a dot removes the whole name, because IndexOf
        /// gives -1 and Substring(0) keeps it all.
        /// </summary>
        public static void UpdateSubObjFullNameIdMap(IObjCollection parent)
        {
            if (parent == null)
            {
                return;
            }

            var children = parent.GetValues();
            var project = ServerHostManager.GetServerHost()?.Project;
            foreach (var obj in children)
            {
                if (project != null)
                {
                    // Compares references, so another object registered under the same name also
                    // triggers re-registration.
                    if (!project.Objects.TryGetValue(obj.FullName, out var objInPro) || objInPro != obj)
                    {
                        var remainName = obj.FullName.Substring(obj.FullName.IndexOf('.') + 1);
                        while (!string.IsNullOrEmpty(remainName))
                        {
                            BaseObject.Remove(remainName, obj);

                            var index = remainName.IndexOf('.') + 1;
                            if (index == 0)
                            {
                                break;
                            }
                            remainName = remainName.Substring(index);
                        }
                        
                        BaseObject.Add(obj.FullName, obj);
                    }
                
                }

                // Recursion happens even when no project is available, so deeper levels are still
                // visited.
                if (obj is IObjCollection coll)
                {
                    UpdateSubObjFullNameIdMap(coll);
                }

            }
        }

        /// <summary>
        /// For a known uid whose name changed, the old name entry is dropped and any other uid
        /// holding the new name is evicted from both maps. Example: uid 7 "A.X" renamed to "A.Y",
        /// which uid 9 held, leaves only "A.Y"→7 and 7→"A.Y". For an unknown uid, the name is bound
        /// or rebound to it and the reverse entry is added.
        /// </summary>
        static void Update(string fullName, long uid)
        {
            if (IdFullNameMap.ContainsKey(uid))
            {
                var oldFullName = IdFullNameMap[uid];
                //名字已经发送改变
                if (oldFullName != fullName)
                {
                    _stringIdMap.TryRemove(IdFullNameMap[uid], out _);
                    
                    if (_stringIdMap.ContainsKey(fullName))
                    {
                        var removeId = _stringIdMap[fullName];
                        _stringIdMap.TryRemove(fullName, out _);
                        if (IdFullNameMap.ContainsKey(removeId))
                        {
                            IdFullNameMap.TryRemove(removeId, out _);
                        }
                    }

                    _stringIdMap.TryAdd(fullName, uid);
                    IdFullNameMap[uid] = fullName;
                }
            }
            else
            {
                if (_stringIdMap.ContainsKey(fullName))
                {
                    _stringIdMap[fullName] = uid;
                }
                else
                {
                    _stringIdMap.TryAdd(fullName, uid);
                }

                IdFullNameMap.TryAdd(uid, fullName);
            }
        }

        /// <summary>
        /// 维护map只有在属性改变时才会触发，动态变化没有
        /// </summary>
        /// <param name="obj"></param>
        public static void AddUidObj(long uid,IBaseObject obj)
        {
            if (IdObjectMap.ContainsKey(uid))
            {
                IdObjectMap[uid] = obj;
            }
            else
            {
                IdObjectMap.TryAdd(uid, obj);
            }
        }

        /// <summary>
        /// Always drops the live object. Name mappings are kept for IDs 1 to MaxAutoId, so a
        /// counter-issued name keeps its id across removal; snowflake, zero or negative IDs lose
        /// both name entries.
        /// </summary>
        public static void RemoveUidObj(long uid)
        {
            if (IdObjectMap.ContainsKey(uid))
            {
                var obj = IdObjectMap[uid];
                IdObjectMap.TryRemove(uid, out _);
            }

            //删除INDEX，不需要减少最大INDEX
            if (uid <= MaxAutoId && uid > 0)
            {
                //不移除已经生成的固定species的id
            }
            else
            {
                if (IdFullNameMap.ContainsKey(uid))
                {
                    _stringIdMap.TryRemove(IdFullNameMap[uid], out _);
                    IdFullNameMap.TryRemove(uid, out _);
                }
            }
        }

        /// <summary>
        /// Reads the name from the live object rather than IdFullNameMap, so it reflects renames
        /// not yet passed to Update; an id with no object gives an empty string.
        /// </summary>
        public static string GetFullName(long uid)
        {
            if (!IdObjectMap.ContainsKey(uid))
            {
                return string.Empty;
            }
            return IdObjectMap[uid].FullName;
        }

        /// <summary>
        /// 通过uid号获取
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static IBaseObject GetObjByUid(long uid)
        {
            if (!IdObjectMap.ContainsKey(uid))
            {
                return null;
            }
           
            return IdObjectMap[uid];
        }

        /// <summary>
        /// 通过fullName返回对象
        /// </summary>
        /// <param name="fullName"></param>
        /// <returns></returns>
        public static IBaseObject GetObjByFullName(string fullName)
        {
            // An unknown name gives uid 0, so the result is null unless an object was registered
            // under 0.
            var uid = GetUid(fullName);
            
            if (!IdObjectMap.ContainsKey(uid))
            {
                return null;
            }

            return IdObjectMap[uid];
        }

        public static  long GetUid(string fullName)
        {
            if (!_stringIdMap.ContainsKey(fullName))
            {
                return 0;
            }

            return _stringIdMap[fullName];
        }

        public static void Save(string fileDir)
        {
            if (!Directory.Exists(fileDir))
            {
                Directory.CreateDirectory(fileDir);
            }

            // Only the name-to-id map is written; the reverse and object maps are rebuilt or
            // registered at runtime.
            var json = new JsonRepository(Path.Combine(fileDir, FileName), _stringIdMap, false);
            json.Save();
        }

        public static void Load(string fileDir)
        {
            var filePath = Path.Combine(fileDir, FileName);

            if (!File.Exists(filePath))
            {
                return;
            }

            var json = new JsonRepository(filePath);
            json.Load(typeof(ConcurrentDictionary<string, long>));

            // If the file cannot be read as this dictionary type, the in-memory maps stay as they
            // were.
            if (!(json.Model is ConcurrentDictionary<string, long>))
            {
                return;
            }

            // Replaces the name map wholesale. The counter is only raised to the largest stored id
            // below MaxAutoId, never lowered, and each pair is copied into the reverse map.
            _stringIdMap = (ConcurrentDictionary<string, long>)json.Model;
            foreach (var pair in _stringIdMap)
            {
                if (pair.Value > _nextId && pair.Value < MaxAutoId)
                {
                    _nextId = pair.Value;
                }

                if (IdFullNameMap.ContainsKey(pair.Value))
                {
                    IdFullNameMap[pair.Value] = pair.Key;
                }
                else
                {
                    IdFullNameMap.TryAdd(pair.Value,pair.Key) ;
                }
            }
        }
    }
}
