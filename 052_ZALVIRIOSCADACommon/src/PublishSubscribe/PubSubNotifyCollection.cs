/*
 * Abstract base for notifying collections. It supplies identity properties, collection and message
 * events, property access by name, JSON serialization and cloning, and leaves Add, Clear, Remove
 * and Replace to subclasses. Subclasses call the Notify methods to raise the matching events.
 * Property reads try an emitted getter from DynamicEmitCalls first and fall back to reflection.
 * Dispose detaches handlers from several events and removes the object from UidResource by its
 * Identity.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.RDDC;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public abstract class PubSubNotifyCollection : ICollectionNotify, IBaseObject, IJsonSerialize, INotifyPropertyChanged,
        IDisposable, ICloneable
    {
        public abstract void Add(object item);
        public abstract void Clear();
        public abstract void Remove(object item);
        public abstract void Replace(object item);

        public virtual string Name { get; set; }

        /// <summary>
        /// There is no setter, so FullName is null here unless a subclass overrides it.
        /// </summary>
        public virtual string FullName { get; }

        public string ClassType { get; set; }
        public long Identity { get; set; }
        public string Description { get; set; }
        public IBaseObject Parent { get; set; }

        public event EventHandler<CollectionChangedArgs> ItemAdded;

        public event EventHandler<CollectionChangedArgs> ItemCleared;

        public event EventHandler<CollectionChangedArgs> ItemRemoved;

        public event EventHandler<CollectionChangedArgs> ItemReplaced;
        public event EventHandler<MsgEventArgs> NotifyMessage;
        public event EventHandler<RenamedEventArgs> Renamed;

        public void NotifyItemCleared()
        {
            // ItemCleared passes the collection itself as the argument, while the other three
            // events pass the affected item.
            ItemCleared?.Invoke(this, new CollectionChangedArgs(this));
        }

        public void NotifyItemRemoved(object item)
        {
            ItemRemoved?.Invoke(this, new CollectionChangedArgs(item));
        }

        public void NotifyItemAdded(object item)
        {
            ItemAdded?.Invoke(this, new CollectionChangedArgs(item));
        }

        public void NotifyItemReplaced(object item)
        {
            ItemReplaced?.Invoke(this, new CollectionChangedArgs(item));
        }

        /// <summary>
        /// When no property has the name, a field of that name is used instead; an empty name gives
        /// null, and an unknown name gives null through the ?. chain.
        /// </summary>
        public virtual object GetPropertyValue(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            var type = GetType();
            var pi = DynamicEmitCalls.GetPropertyInfo(type, propertyName);
            if (pi == null)
            {
                return DynamicEmitCalls.GetFieldInfo(type, propertyName)?.GetValue(this);
            }

            try
            {
                // The emitted getter is tried first; if it throws, the value is read again through
                // plain reflection.
                return DynamicEmitCalls.GetPropertyGetter(pi)(this);
            }
            catch
            {
                return pi.GetValue(this, null);
            }
        }

        /// <summary>
        /// Returns false for an empty name or when no public property has that name, and true after
        /// the setter runs; exceptions from the setter are not caught here.
        /// </summary>
        public virtual bool SetPropertyValue(string propertyName, object value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            PropertyInfo propertyInfo = GetType().GetProperty(propertyName);
            if (propertyInfo == null)
            {
                return false;
            }

            DynamicEmitCalls.GetPropertySetter(propertyInfo)(this, value);
            return true;
        }

        public virtual bool IsValidName(string name)
        {
            return NameValidationHelper.IsValidName(name);
        }

        /// <summary>
        /// With no parent collection any name counts as unique; otherwise the parent decides, with
        /// null passed as its own parent argument.
        /// </summary>
        public virtual bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent == null)
            {
                return true;
            }

            return parent.IsUniqueName(name, null);
        }

        public void OnNotifyMessage(Msg msg)
        {
            NotifyMessage?.Invoke(this, new MsgEventArgs(msg));
        }

        public void OnRenamed(string oldName)
        {
            Renamed?.Invoke(this, new RenamedEventArgs(this, oldName));
        }

        public virtual string JsonSerialize()
        {
            return JsonHelper.TransferObjectJsonSerialize(this);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }   

        /// <summary>
        /// PropertyChanged is raised only when the two values differ by object.Equals, so setting
        /// an equal value raises nothing.
        /// </summary>
        protected virtual void NotifyPropertyChanged<T>(string propertyName, T propertyValue, T oldPropertyValue,
            bool isNotifyMessage = true)
        {
            if (!Equals(propertyValue, oldPropertyValue))
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Each handler in the invocation lists of PropertyChanged, Renamed and NotifyMessage is
        /// removed in turn, so none of them is called after disposal.
        /// </summary>
        public virtual void Dispose()
        {
            UidResource.RemoveUidObj(Identity);
            if (PropertyChanged != null)
            {
                foreach (var del in PropertyChanged.GetInvocationList())
                {
                    PropertyChanged -= del as PropertyChangedEventHandler;
                }
            }

            if (Renamed != null)
            {
                foreach (var del in Renamed.GetInvocationList())
                {
                    Renamed -= del as EventHandler<RenamedEventArgs>;
                }
            }

            if (NotifyMessage != null)
            {
                foreach (var del in NotifyMessage.GetInvocationList())
                {
                    NotifyMessage -= del as EventHandler<MsgEventArgs>;
                }
            }

            // An object that also implements IRDDCNotify loses its RDDCNotifyManager reference.
            if (this is IRDDCNotify rddc)
            {
                rddc.RDDCNotifyManager = null;
            }
        }

        public virtual object Clone()
        {
            // MemberwiseClone copies fields only, so the clone starts with the same event
            // subscribers and shares reference-type members with the original.
            return MemberwiseClone();
        }

        public virtual IBaseObject DeepClone()
        {
            // The deep copy is a JSON round trip, so only what JsonHelper serializes survives; the
            // result is null if the deserialized object is not an IBaseObject.
            return JsonHelper.JsonDeserialize(JsonHelper.JsonSerialize(this), GetType()) as IBaseObject;
        }

        public virtual IBaseObject ShallowClone()
        {
            return Clone() as IBaseObject;
        }
    }
}
