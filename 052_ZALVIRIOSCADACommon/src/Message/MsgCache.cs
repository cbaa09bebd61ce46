/*
 * Turns events on project objects (tag value changes, property changes, notify messages and
 * collection edits) into Msg objects and raises MsgReceived for each. Listen and UnListen attach
 * and detach the handlers for one object; calling Listen twice attaches them twice. Every handler
 * first checks CanListen. That requires the config's EnableListen, the _enable flag (false until
 * EnableListen or Reset) and no tag on the current thread. A thread calls TagCurrentThread before
 * changes it makes should be suppressed and UnTagCurrentThread afterwards; Reset clears every tag
 * and enables forwarding.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Message
{
    public class MsgCacheConfig
    {
        /// <summary>
        /// 是否输出到日志
        /// </summary>
        public bool OutputToLog { get; set; }

        /// <summary>
        /// Include makes a false value still be written, so turning listening off survives a save
        /// and load even when the serializer skips defaults.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool EnableListen { get; set; } = true;

        public int CountCeiling { get; set; } = 100000;

        public int TimeCeiling { get; set; } = 600;

        public MsgCacheConfig()
        {
            Init();
        }

        public void Init()
        {
        }
    }

    public class MsgCache:IMsgCache
    {
        public event EventHandler<MsgEventArgs> MsgReceived;

        public MsgCacheConfig MsgCacheConfig { get; } = new MsgCacheConfig();

        /// <summary>
        /// Starts false, so no message is forwarded until EnableListen or Reset is called, even if
        /// the config allows listening.
        /// </summary>
        bool _enable = false;
        private readonly IProject _parent;

        public MsgCache(IProject parent)
        {
            _parent = parent;
        }

        public void Listen(IBaseObject baseObject)
        {
            if (baseObject == null)
            {
                return;
            }

            // Tags report value changes through ValueChanged; their "Value" property changes are
            // dropped in BaseObject_PropertyChanged so each change yields one message.
            if (baseObject is ITag tag)
            {
                tag.ValueChanged += Tag_ValueChanged;
            }
          
           baseObject.PropertyChanged += BaseObject_PropertyChanged;
           baseObject.NotifyMessage += BaseObject_NotifyMessage;


           if (baseObject is ICollectionNotify notifyObject)
           {
               notifyObject.ItemAdded += ObjCollection_ItemAdded;
               notifyObject.ItemCleared += ObjCollection_ItemCleared;
               notifyObject.ItemRemoved += ObjCollection_ItemRemoved;
               notifyObject.ItemReplaced += ObjCollection_ItemReplaced;
           }
        }


        void AddMsg(Msg msg)
        {
            if (MsgCacheConfig.OutputToLog)
            {
                // Serialising and logging run on a task, off the thread that raised the event, so
                // entries can appear in a different order from the events.
                Task.Factory.StartNew(() => { Log.Logger.Trace(msg.JsonSerialize()); });
            }

            // Subscribers run synchronously on the thread that raised the source event.
            MsgReceived?.Invoke(this, new MsgEventArgs(msg));
        }

        bool CanListen()
        {
            // Thread tags are keyed by managed thread id, so a tag set on one thread does not mute
            // events raised on another.
            return MsgCacheConfig.EnableListen && _enable && !_threadTagManager.HaveTag();
        }

        public void UnListen(IBaseObject baseObject)
        {
            if (baseObject == null)
            {
                return;
            }

            baseObject.PropertyChanged -= BaseObject_PropertyChanged;
            baseObject.NotifyMessage -= BaseObject_NotifyMessage;

            if (baseObject is ICollectionNotify notifyObject)
            {
                notifyObject.ItemAdded -= ObjCollection_ItemAdded;
                notifyObject.ItemCleared -= ObjCollection_ItemCleared;
                notifyObject.ItemRemoved -= ObjCollection_ItemRemoved;
                notifyObject.ItemReplaced -= ObjCollection_ItemReplaced;
            }

            if (baseObject is ITag tag)
            {
                tag.ValueChanged -= Tag_ValueChanged;
            }

        }

        public void TagCurrentThread()
        {
            // Tagging is a set, not a count: tagging twice then untagging once leaves the thread
            // untagged.
            _threadTagManager.Tag();
        }

        public void UnTagCurrentThread()
        {
            _threadTagManager.UnTag();
        }

        public void Reset()
        {
            _threadTagManager.Clear();
            // Clears every thread's tag, not just the caller's, then turns forwarding on.
            EnableListen();
        }

        private void Tag_ValueChanged(object sender, TagChangedEventArgs e)
        {
            if (!CanListen())
            {
                return;
            }

            // A change of quality alone produces no message; value changes, with or without a
            // quality change, do.
            if (e.EventType != ValueChangedType.OnlyQualityChanged)
            {
                ValueMsg msg = new ValueMsg()
                {//非计算节点没有SourceName
                    MsgSource = e.UpdateSourceName, 
                    FullName = e.Tag?.FullName, 
                    TimeStamp = DateTime.Now, 
                    Value = e.Value, 
                    OldValue = e.OldValue, 
                    ValueType = e.Tag?.ValueType?.FullName
                };
                AddMsg(msg);
            }
        }

        private void BaseObject_NotifyMessage(object sender, MsgEventArgs e)
        {
            if (!CanListen())
            {
                return;
            }
            AddMsg(e.Msg);
        }

        private void ObjCollection_ItemReplaced(object sender, CollectionChangedArgs e)
        {
            if (!CanListen())
            {
                return;
            }

            // Events from senders that are not IBaseObject are dropped, since the message needs
            // the sender's FullName.
            if (sender is IBaseObject baseObj)
            {
                CollectionMsg msg = new CollectionMsg()
                {
                    FullName = baseObj.FullName, 
                    TimeStamp = DateTime.Now, 
                    EventName = "Replace",
                    Item = e.Item
                };

                AddMsg(msg);
            }
        }

        private void ObjCollection_ItemRemoved(object sender, CollectionChangedArgs e)
        {
            if (!CanListen())
            {
                return;
            }

            if (sender is IBaseObject baseObj)
            {
                CollectionMsg msg = new CollectionMsg()
                {
                    FullName = baseObj.FullName,
                    TimeStamp = DateTime.Now,
                    EventName = "Remove",
                    Item = e.Item
                };

                AddMsg(msg);
            }
        }

        private void ObjCollection_ItemCleared(object sender, CollectionChangedArgs e)
        {
            if (!CanListen())
            {
                return;
            }

            if (sender is IBaseObject baseObj)
            {
                // Unlike the other collection messages, Item here is whatever the clear event
                // supplies, which may not be a single element.
                CollectionMsg msg = new CollectionMsg()
                {
                    FullName = baseObj.FullName,
                    TimeStamp = DateTime.Now,
                    EventName = "Clear",
                    Item = e.Item
                };

                AddMsg(msg);
            }
        }

        private void ObjCollection_ItemAdded(object sender, CollectionChangedArgs e)
        {
            if (!CanListen())
            {
                return;
            }

            if (sender is IBaseObject baseObj)
            {
                CollectionMsg msg = new CollectionMsg()
                {
                    FullName = baseObj.FullName,
                    TimeStamp = DateTime.Now,
                    EventName = "Add",
                    Item = e.Item
                };

                AddMsg(msg);
            }
        }

        private void BaseObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This check runs before CanListen; "Value" changes of tags are skipped because
            // Tag_ValueChanged already reports them.
            if (e.PropertyName == "Value" && sender is ITag)
            {
                return;
            }
            if (!CanListen())
            {
                return;
            }

            if (sender is IBaseObject baseObj)
            {
                PropertyMsg msg = new PropertyMsg()
                {
                    FullName = baseObj.FullName,
                    TimeStamp = DateTime.Now,
                    PropertyName = e.PropertyName
                };
                // The value is read back from the object after the event rather than taken from
                // the event args; OldValue is left unset.
                msg.Value = baseObj.GetPropertyValue(e.PropertyName);
                // ValueType stays null when the property value is null.
                msg.ValueType = msg.Value?.GetType().FullName;

                AddMsg(msg);
            }
        }

        public void UnEnableListen()
        {
            _enable = false;
        }

        public void EnableListen()
        {
            _enable = true;
        }

        /// <summary>
        /// 线程标签管理器
        /// </summary>
        public class ThreadTagManager
        {
            /// <summary>
            /// 重置
            /// </summary>
            public void Clear()
            {
                // Removes tags of all threads, including ones still inside a tagged section.
                _threadFlagDic.Clear();
            }

            /// <summary>
            /// 标记当前线程
            /// </summary>
            public void Tag()
            {
                // TryAdd does nothing if the thread is already tagged; the stored value is unused
                // and only the key matters.
                _threadFlagDic.TryAdd(System.Threading.Thread.CurrentThread.ManagedThreadId, null);
            }

            /// <summary>
            /// 取消标记
            /// </summary>
            public void UnTag()
            {
                // Does nothing if the current thread has no tag, so it must run on the same thread
                // that tagged.
                _threadFlagDic.TryRemove(System.Threading.Thread.CurrentThread.ManagedThreadId, out var v);
            }

            /// <summary>
            /// 是否当前标记线程
            /// </summary>
            /// <returns></returns>
            public bool HaveTag()
            {
                return _threadFlagDic.ContainsKey(System.Threading.Thread.CurrentThread.ManagedThreadId);
            }
            
            /// <summary>
            /// Concurrent, because handlers and tagging calls can run on many threads at once.
            /// </summary>
            ConcurrentDictionary<int, object> _threadFlagDic = new ConcurrentDictionary<int, object>();
        }
        ThreadTagManager _threadTagManager = new ThreadTagManager();
        object _lockObj = new object();
    }
}
