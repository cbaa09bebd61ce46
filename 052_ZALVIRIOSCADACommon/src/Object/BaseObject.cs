/*
 * Base for named, identified project objects: each gets a long id through UidResource and is
 * registered by its dotted full name in the project's Objects map, with name clashes parked in
 * CacheObjects. The Name and Parent setters drive that registry by removing the object under its
 * old full name, changing the field, then adding it back under the new one. DisableRegister,
 * seeded from ThreadRegisterManager for the constructing thread, bypasses this. A missing or
 * loading project also bypasses it. Property changes, renames and messages are raised as events
 * that Dispose detaches.
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.RDDC;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.Object
{
    /// <summary>
    /// 基础对象类，所有对象的基类
    /// </summary>
    public abstract class BaseObject : IBaseObject, IJsonSerialize
    {
        public event EventHandler<MsgEventArgs> NotifyMessage;

        public event EventHandler<RenamedEventArgs> Renamed;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Static list shared by all instances; the Name setter appends a non-server object here
        /// when it is named while no project exists or the project is still loading, instead of
        /// validating and registering it.
        /// </summary>
        protected static ConcurrentList<IBaseObject> ObjectInstances = new ConcurrentList<IBaseObject>();
        public virtual string ClassType { get; set; }

        public BaseObject()
        {
            // Assigns the field rather than the property, so the DisableRegister setter's
            // Add/Remove does not run during construction; an object built on a thread registered
            // with ThreadRegisterManager starts with registration disabled.
            _disableRegister = ThreadRegisterManager.HasRegister();
        }

        #region UID

        private long _identity;

        /// <summary>
        /// 对象的唯一编号
        /// </summary>
        private void GetNextUid(bool isCreateNew = false)
        {
            if (isCreateNew || _identity > int.MaxValue || _identity <= 0)
            {
                Identity = UidResource.GetNextUid(this);
            }
            else
            {
                UidResource.UpdateUid(FullName, _identity);
            }
            UidResource.UpdateSubObjFullNameIdMap(this as IObjCollection);
        }
        #endregion

        #region Desc
        /// <summary>
        /// 描述
        /// </summary>
        private string _description = string.Empty;

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                // PropertyChanged is raised only on a real change, so assigning the same text is
                // silent.
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        #endregion

        #region Method

        public virtual object GetPropertyValue(string propertyName)
        {
            return DynamicEmitCallsExtensions.GetPropertyValueExtension(this, propertyName);
        }

        public virtual bool SetPropertyValue(string propertyName, object value)
        {
            return DynamicEmitCallsExtensions.SetPropertyValueExtension(this, propertyName, value);
        }

        public virtual bool IsValidName(string name)
        {
            return NameValidationHelper.IsValidName(name);
        }

        /// <summary>
        /// A null parent counts as unique; otherwise the parent's own IsUniqueName decides, called
        /// with a null parent argument.
        /// </summary>
        public virtual bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent == null)
            {
                return true;
            }
            if (parent.IsUniqueName(name, null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 发出通知消息
        /// </summary>
        /// <param name="msg"></param>
        public void OnNotifyMessage(Msg msg)
        {
            NotifyMessage?.Invoke(this, new MsgEventArgs(msg));
        }

        /// <summary>
        /// 通知层次名称修改
        /// </summary>
        /// <param name="oldName"></param>
        public void OnRenamed(string oldName)
        {
            Renamed?.Invoke(this, new RenamedEventArgs(this, oldName));
        }

        /// <summary>
        /// JSon字符串
        /// </summary>
        /// <returns></returns>
        public virtual string JsonSerialize()
        {
            return JsonHelper.TransferObjectJsonSerialize(this, true);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raises PropertyChanged only when object.Equals finds the values different, so two nulls
        /// or two equal values raise nothing.
        /// </summary>
        protected virtual void NotifyPropertyChanged<T>(string propertyName, T propertyValue, T oldPropertyValue, bool isNotifyMessage = true)
        {
            if (object.Equals(propertyValue, oldPropertyValue))
            {
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Releases the id from UidResource, then unsubscribes each handler of the three events one
        /// delegate at a time, and clears the RDDC notify manager when the object implements
        /// IRDDCNotify.
        /// </summary>
        public virtual void Dispose()
        {
            UidResource.RemoveUidObj(Identity);

            if (PropertyChanged != null)
            {
                foreach (var prop in PropertyChanged.GetInvocationList())
                {
                    PropertyChanged -= prop as PropertyChangedEventHandler;
                }
            }
            if (Renamed != null)
            {
                foreach (var prop in Renamed.GetInvocationList())
                {
                    Renamed -= prop as EventHandler<RenamedEventArgs>;
                }
            }
            if (NotifyMessage != null)
            {
                foreach (var prop in NotifyMessage.GetInvocationList())
                {
                    NotifyMessage -= prop as EventHandler<MsgEventArgs>;
                }
            }

            if (this is IRDDCNotify obj)
            {
                obj.RDDCNotifyManager = null;
            }
        }
        #endregion
        /// <summary>
        /// Object之间的拷贝，属于浅拷贝，假如是向量一类对象，会造成拷贝出来的对象会被修改影响
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Copies by serializing and deserializing as the runtime type, so the copy holds only what
        /// that JSON round trip carries; Clone and ShallowClone instead share every referenced
        /// object with the original.
        /// </summary>
        public virtual IBaseObject DeepClone()
        {
            return (JsonHelper.JsonDeserialize(JsonHelper.JsonSerialize(this), this.GetType()) as BaseObject);
        }

        public virtual IBaseObject ShallowClone()
        {
            return Clone() as BaseObject;
        }

        #region 引用计数


        /// <summary>
        /// 定制名称
        /// </summary>
        [Category("Name")]
        [ReadOnly(true)]
        public virtual string FullName
        {
            // Built recursively up the parent chain: only an IObjCollection parent with a
            // non-blank FullName, plus a non-blank own Name, yields a dotted path. Example: parent
            // FullName "Ch1" and Name "Tag1" give "Ch1.Tag1"; a non-collection parent or a blank
            // Name gives just Name.
            get
            {
                if (Parent is IObjCollection == false)
                {
                    return Name;
                }

                if (string.IsNullOrWhiteSpace(this.Parent?.FullName) || string.IsNullOrWhiteSpace(this.Name))
                {
                    return Name;
                }

                return Parent.FullName + "." + Name;
            }
        }

        [JsonIgnore]
        public ObjectStatus ObjectState { get; set; }

        private string _name;

        /// <summary>
        /// 名称
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _name;
            }
            // Three paths. With DisableRegister, the name is only stored. For a non-server object
            // with no project or a loading project, it is stored unvalidated and queued in
            // ObjectInstances. Otherwise, it must pass IsValidName and IsUniqueName against the
            // parent, and a rejected name leaves the old one in place.
            set
            {
                if (object.Equals(_name, value))
                {
                    return;
                }

                if (DisableRegister)
                {
                    _name = value;
                    return;
                }

                if (!(this is IServer))
                {
                    var project = ServerHostManager.GetServerHost()?.Project;
                    if (project == null || project.IsLoading)
                    {
                        _name = value;
                        ObjectInstances.Add(this);
                        return;
                    }
                }

                if (IsValidName(value) && IsUniqueName(value, Parent as IObjCollection))
                {
                    // The old registry entry must go before _name changes because FullName is
                    // computed from Name; server objects skip the registry here, and a first
                    // naming has no entry to remove.
                    if (!(this is IServer) && !string.IsNullOrEmpty(_name))
                    {
                        Remove(FullName, this);
                    }

                    string oldName = _name;

                    // The child-group entry is removed while the old name is still set and
                    // re-added once the new name is stored.
                    UidResource.RemoveChildGroupObject(this as IObjCollection);
                    _name = value;
                    UidResource.AddChildGroupObject(this as IObjCollection);

                    // Renamed fires with the previous name before the object is registered under
                    // its new full name.
                    OnRenamed(oldName);

                    if (!(this is IServer))
                    {
                        Add(FullName, this);
                    }
                }
            }
        }

        /// <summary>
        /// Object实例的全局唯一ID
        /// 生成规则;
        /// 1. 不同的类有着不同的UID生成器
        /// 2. Server中所有对象唯一，服务端不会有相同的UID
        /// 3. 其他情况：服务器向客户端传输对象，其UID与Server的内容保持一致；
        /// 3.1.客户端提交无UID对象时，分配供其他对象使用的相同类的UID时不应该存在与其上传时相同的UID值
        /// 
        /// (假如A对象的UID为2,则分配的新的对象的GUID不能为2，因为服务端会保存该新对象，在其传输到客户端的过程中客户端可能要将该对象赋予旧对象A时可能会发生数据冲突)
        /// 3.2.控件上传的对象，原始为无UID对象，当客户端分配UID后检查是否有冲突
        /// </summary>
        [JsonIgnore]
        public virtual long Identity
        {
            // If the requested id already maps to an object in UidResource, a fresh GetUid value
            // is used instead, keeping ids distinct: setting 2 while 2 is taken gives the next
            // drawn id. Only positive ids are registered back.
            set
            {
                //保障UID唯一
                if (_identity != value)
                {
                    if (UidResource.GetObjByUid(value) != null)
                    {
                        _identity = UidResource.GetUid();
                    }
                    else
                    {
                        _identity = value;
                    }

                    if (_identity > 0)
                    {
                        UidResource.AddUidObj(_identity, this);
                    }
                }
            }
            // Reading Identity when no id is set draws and registers one, so the first read
            // changes UidResource.
            get
            {
                if (_identity == 0)
                {
                    _identity = UidResource.GetUid();
                    UidResource.AddUidObj(_identity, this);
                }

                return _identity;
            }
        }

        private bool _disableRegister;


        [JsonIgnore]
        public bool DisableRegister
        {
            get { return _disableRegister; }
            // Re-enabling registration adds the object under its current FullName; disabling
            // removes that entry; setting the same value does nothing.
            set
            {
                if (value != _disableRegister)
                {
                    _disableRegister = value;
                    if (!_disableRegister)
                    {
                        Add(FullName, this);
                    }
                    else
                    {
                        Remove(FullName, this);
                    }
                }
            }
        }


        private IBaseObject _parent;

        [JsonIgnore]
        [MessageJsonIgnore]
        public IBaseObject Parent
        {
            get { return _parent; }
            // The RDDC notify manager is taken from the current project before the loading check,
            // so it is updated even while loading and becomes null with no project. With a live
            // project, the object is removed under its old FullName and moved to the new parent.
            // It is re-registered only when that parent is non-null and the new FullName is
            // non-empty and differs from the old one.
            set
            {
                if (_parent == value)
                {
                    return;
                }
                if (DisableRegister)
                {
                    _parent = value;
                    return;
                }
                var project = ServerHostManager.GetServerHost()?.Project;
                if (this is IRDDCNotify obj)
                {
                    obj.RDDCNotifyManager = project?.RDDCNotifyManager;
                }
                if (project == null || project.IsLoading)
                {
                    _parent = value;
                    return;
                }
                if (!string.IsNullOrEmpty(this.FullName))
                {
                    Remove(this.FullName, this);
                }

                if (_parent != value)
                {
                    // Captured before the swap because FullName is computed through the parent.
                    var oldFullName = FullName;
                    UidResource.RemoveChildGroupObject(this as IObjCollection);
                    _parent = value;
                    if (_parent != null)
                    {
                        UidResource.AddChildGroupObject(this as IObjCollection);
                        if (!string.IsNullOrEmpty(FullName) && FullName != oldFullName)
                        {
                            Add(this.FullName, this);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 注册对象
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="obj"></param>
        internal static bool Add(string fullName, IBaseObject obj)
        {
            var project = ServerHostManager.GetServerHost()?.Project;
            if (project == null)
            {
                return false;
            }

            if (project.Objects.ContainsKey(fullName))
            {
                if (object.Equals(project.Objects[fullName], obj))
                {
                    return false;
                }

                if (project.CacheObjects.ContainsKey(fullName))
                {
                    project.CacheObjects[fullName].Add(obj);
                }
                else
                {
                    project.CacheObjects.TryAdd(fullName, new List<IBaseObject>() { obj });
                }

                return false;
            }
            else
            {
                bool result = project.Objects.TryAdd(fullName, obj);
                if (result)
                {
                    project.MsgCache.Listen(obj);
                    project.References?.Listen(obj as IRefObject);
                }
                return result;
            }
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="obj"></param>
        internal static bool Remove(string fullName, IBaseObject obj)
        {
            var project = ServerHostManager.GetServerHost()?.Project;
            if (project == null)
            {
                return false;
            }

            if (project.Objects.ContainsKey(fullName))
            {
                bool result = false;
                if (object.Equals(obj, project.Objects[fullName]))
                {
                    result = project.Objects.TryRemove(fullName, out var bObj);
                    if (result)
                    {
                        project.MsgCache.UnListen(bObj);
                        project.References?.UnListen(bObj as IRefObject);
                    }
                }

                if (project.CacheObjects.ContainsKey(fullName))
                {
                    if (project.CacheObjects[fullName].Contains(obj))
                    {
                        project.CacheObjects[fullName].Remove(obj);
                        if (project.CacheObjects[fullName].Count == 0)
                        {
                            project.CacheObjects.TryRemove(fullName, out var list);
                        }
                    }
                }
                return result;
            }
            return false;
        }

        #endregion

    }

    /// <summary>
    /// Wraps any single value so it can go through IJsonSerialize; JsonSerialize passes false to
    /// JsonHelper where BaseObject passes true.
    /// </summary>
    public class CanSerializeObject<T> : IJsonSerialize
    {
        public T Value { get; set; }

        public CanSerializeObject() { }

        public CanSerializeObject(T value)
        {
            Value = value;
        }

        public string JsonSerialize()
        {
            return JsonHelper.TransferObjectJsonSerialize(this, false);
        }
    }
}
