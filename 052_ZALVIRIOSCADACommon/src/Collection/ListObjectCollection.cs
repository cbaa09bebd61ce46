/*
 * Keeps a parent's children in an ordered list, implementing the non-generic IList plus typed
 * overloads. Adding or inserting stamps the collection's parent onto the item and subscribes to
 * its Renamed event. When the parent is a BaseObjCollection<T>, it also raises that parent's added
 * event. Removing reverses these steps and disposes the item. Object values pass through Cast,
 * which also turns a Json.NET container into T. Unlike ObjectCollection, there is no name index,
 * so several children may share a name; only a missing name is refused.
 */
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALVIRIO.SCADA.Common.Collection
{
    [Serializable]
    public class ListObjectCollection<TC, T> : IList where TC : IObjCollection where T : class, IBaseObject
    {
        private readonly List<T> _collectionList;
        /// <summary>
        /// Excluded from serialization; SetParent restores it and re-stamps every child.
        /// </summary>
        [NonSerialized] private TC _parent;
        public ListObjectCollection() : this(default(TC))
        {
        }

        public ListObjectCollection(TC parent)
        {
            _parent = parent;
            _collectionList = new List<T>();
        }

        public void SetParent(TC parent)
        {
            // A null parent is ignored, keeping both the current parent and the children's Parent
            // values.
            if (parent == null)
                return;
            this._parent = parent;
            foreach (T element in _collectionList)
            {
                element.Parent = _parent;
            }
        }

        #region IEnumerator<T> GetEnumerator()
        public IEnumerator<T> GetEnumerator()
        {
            return _collectionList.GetEnumerator();
        }
        #endregion

        public bool Remove(T item)
        {
            // The parent is notified while the item still has its Parent, then the item is
            // detached and disposed. An item not in the list is left alone and false is returned.
            if (item == null || !_collectionList.Remove(item)) return false;
            item.Renamed -= item_Renamed;
            (_parent as BaseObjCollection<T>)?.NotifyItemRemoved(item);
            item.Parent = null;
            item.Dispose();
            return true;
        }

        #region System.Collections.ICollection Members
        public void CopyTo(Array array, int index)
        {
            // The array must be a T[]; any other array type fails the cast.
            _collectionList.CopyTo((T[])array, index);
        }
        public int Count => _collectionList.Count;
        public object SyncRoot { get; private set; }
        public bool IsSynchronized { get; private set; }
        #endregion

        #region System.Collections.IList Members
        /// <summary>
        /// Returns the index where the item landed, which for Add is always the end of the list.
        /// </summary>
        public int Add(object value)
        {
            return AddHelper(Cast(value));
        }

        public void Add(T value)
        {
            AddHelper(value);
        }

        public bool Contains(object value)
        {
            return _collectionList.Contains(Cast(value));
        }

        public void Clear()
        {
            // Clear detaches each child and drops its Renamed handler. Unlike Remove, it does not
            // dispose the children or raise per-item removed events; a single cleared event
            // follows instead.
            foreach (T obj in _collectionList)
            {
                obj.Renamed -= item_Renamed;
                obj.Parent = null;
            }

            _collectionList.Clear();
            (_parent as BaseObjCollection<T>)?.NotifyItemCleared();
        }

        public int IndexOf(object value)
        {
            return _collectionList.IndexOf(Cast(value));
        }

        public void Insert(int index, object value)
        {
            // A null value is ignored here, while the typed Insert throws for null.
            if (value == null) return;
            T inserted_value = Cast(value);
            Insert(index, inserted_value);
        }

        public void Remove(object value)
        {
            Remove(Cast(value));
        }

        public void RemoveAt(int index)
        {
            // An index at or past Count is ignored; Remove then carries out the detach, notify and
            // dispose steps.
            if (index >= _collectionList.Count)
                return;
            Remove(_collectionList[index]);
        }

        object IList.this[int index]
        {
            get => _collectionList[index];
            set => _collectionList[index] = Cast(value);
        }

        public bool IsReadOnly { get; private set; }

        public bool IsFixedSize { get; private set; }
        #endregion

        /// <summary>
        /// Add Helper
        /// </summary>
        /// <param name="item"></param>
        /// <returns>The index the item is inserted at</returns>
        private int AddHelper(T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (string.IsNullOrEmpty(item.Name))
                throw new Exception("name is null");
            item.Parent = _parent;
            // Count is read before the add, so it is the new item's index; with three items
            // present, this returns 3.
            int index = _collectionList.Count;
            _collectionList.Add(item);
            AddItemToDictionary(item);
            return index;
        }


        #region IList<T>
        public bool Contains(T item)
        {
            return _collectionList.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _collectionList.CopyTo(array, arrayIndex);
        }

        public int IndexOf(T item)
        {
            return _collectionList.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (string.IsNullOrEmpty(item.Name))
                throw new Exception("name is null");
            // Parent is set before insertion and before the added event, so listeners already see
            // the item attached.
            item.Parent = _parent;
            _collectionList.Insert(index, item);
            AddItemToDictionary(item);
        }
        public T this[int index]
        {
            get => _collectionList[index];
            set => _collectionList[index] = value;
        }

        #endregion
        #region protected
        protected virtual T Cast(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (value is JContainer)
            {
                // A Json.NET container is rebuilt as T from its JSON text before the cast, so JSON
                // payloads can be added directly.
                value = JsonConvert.DeserializeObject<T>(value.ToString());
            }
            try
            {
                T t = (T)value;
                if (t == null)
                    throw new ArgumentException(typeof(T).FullName + "is error");
                return t;
            }
            catch (Exception)
            {
                // Any cast failure, and a null result from deserialization, surfaces as an
                // ArgumentException naming T.
                throw new ArgumentException(typeof(T).FullName + "is error");
            }
        }

        private void AddItemToDictionary(T item)
        {
            item.Renamed += item_Renamed;
            // Only a BaseObjCollection<T> parent is notified; a parent of any other type gets no
            // event.
            if (_parent is BaseObjCollection<T> objCollection)
                objCollection.NotifyItemAdded(item);
        }

        public void Sort(Comparison<T> comparison)
        {
            _collectionList.Sort(comparison);
        }

        public T Find(Predicate<T> match)
        {
            return _collectionList.Find(match);
        }

        public void ForEach(Action<T> action)
        {
            _collectionList.ForEach(action);
        }
        #endregion
        #region IEnumerable 成员

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _collectionList.GetEnumerator();
        }
        #endregion
        private void item_Renamed(object sender, RenamedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the backing list itself, so changes made through it bypass parent stamping and
        /// events.
        /// </summary>
        public List<T> Values => _collectionList;
    }
}
