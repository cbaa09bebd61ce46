/*
 * Keeps a parent's children both in an ordered list and in a dictionary keyed by name, so they can
 * be enumerated in order and found by name. Every add, insert and replace requires a non-empty
 * name not already used by another child. Each of these operations stamps the collection's parent
 * onto the item, indexes it, subscribes to its Renamed event and raises the parent's added event
 * through ICollectionNotify. Remove undoes those steps and disposes the item, and a rename re-keys
 * the dictionary through item_Renamed. Object values pass through Cast, which also turns a
 * Json.NET container into T.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Collection
{
    [Serializable]
    public class ObjectCollection<TC, T> : IList where TC : IObjCollection where T : class, IBaseObject
    {
        /// <summary>
        /// Kept in step with _collectionList by every add, insert, replace, remove and clear here,
        /// and by renames.
        /// </summary>
        private readonly ConcurrentDictionary<string, T> _collectionDictionary;
        private readonly List<T> _collectionList;
        /// <summary>
        /// Excluded from serialization; SetParent restores it and re-stamps every child.
        /// </summary>
        [NonSerialized] private TC _parent;


        public ObjectCollection() : this(default(TC))
        {
        }

        public ObjectCollection(TC parent)
        {
            _parent = parent;
            _collectionList = new List<T>();
            _collectionDictionary = new ConcurrentDictionary<string, T>();
        }

        public T this[string key]
        {
            get
            {
                // A missing key leaves t null, and an entry whose Name is null is treated as
                // missing, so both cases return default.
                _collectionDictionary.TryGetValue(key, out T t);
                if (t?.Name == null)
                {
                    return default(T);
                }

                return t;
            }
        }

        public void SetParent(TC parent)
        {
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
            // The list is checked first: an item not in the list returns false without touching
            // the dictionary or raising events.
            if (item == null || !_collectionList.Remove(item)) return false;
            item.Renamed -= item_Renamed;
            // The dictionary key is the item's current Name, which item_Renamed keeps in step.
            _collectionDictionary.TryRemove(item.Name, out var t);
            ((ICollectionNotify)_parent)?.NotifyItemRemoved(item);
            item.Parent = null;
            item.Dispose();
            return true;
        }

        #region System.Collections.ICollection Members
        public void CopyTo(Array array, int index)
        {
            _collectionList.CopyTo((T[])array, index);
        }
        public int Count => _collectionList.Count;
        public object SyncRoot { get; private set; }
        public bool IsSynchronized { get; private set; }
        #endregion

        #region System.Collections.IList Members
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
            // Clear detaches each child without disposing it and raises one cleared event instead
            // of per-item removed events.
            foreach (T obj in _collectionList)
            {
                obj.Renamed -= item_Renamed;
                obj.Parent = null;
            }

            _collectionList.Clear();
            _collectionDictionary.Clear();
            ((ICollectionNotify)_parent)?.NotifyItemCleared();
        }

        public int IndexOf(object value)
        {
            return _collectionList.IndexOf(Cast(value));
        }

        public void Insert(int index, object value)
        {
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
            // An index at or past Count is ignored.
            if (index >= _collectionList.Count)
                return;
            Remove(_collectionList[index]);
        }

        object IList.this[int index]
        {
            get => _collectionList[index];
            // This replaces the child in both the list and the dictionary, as the typed indexer does.
            set => ReplaceAt(index, Cast(value));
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
            // Duplicate names are refused before any state changes, so a failed add leaves the
            // list, the dictionary and the item untouched. For example, with "Pump1" present,
            // adding another "Pump1" logs a warning and throws.
            if (string.IsNullOrEmpty(item.Name) || _collectionDictionary.ContainsKey(item.Name))
            {
                Logger.Warn($"name: {item.Name} is null or name already exists");
                throw new Exception($"name: {item.Name} is null or name already exists");
            }

            item.Parent = _parent;
            // Read before the add, so it is the new item's position; with three items present,
            // this returns 3.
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
            // The same name rule as Add, but without the warning log.
            if (string.IsNullOrEmpty(item.Name) || _collectionDictionary.ContainsKey(item.Name))
                throw new Exception("name is null or name already exists");
            item.Parent = _parent;
            _collectionList.Insert(index, item);
            AddItemToDictionary(item);
        }
        public T this[int index]
        {
            get => _collectionList[index];
            // Setting by index detaches the old child and indexes the new one by name.
            set => ReplaceAt(index, value);
        }

        private void ReplaceAt(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            T old = _collectionList[index];
            // Assigning the same instance back is a no-op, so that instance is not unhooked and
            // re-added.
            if (ReferenceEquals(old, item))
                return;
            // The new item may reuse the old item's name; any other name must be free. Replacing
            // "A" with a new "A" passes, while a new "B" fails if "B" already exists.
            if (string.IsNullOrEmpty(item.Name) || (item.Name != old.Name && _collectionDictionary.ContainsKey(item.Name)))
                throw new Exception("name is null or name already exists");
            // The old child is unhooked, removed from the index, reported as removed and detached,
            // but it is not disposed as Remove would do.
            old.Renamed -= item_Renamed;
            _collectionDictionary.TryRemove(old.Name, out _);
            (_parent as ICollectionNotify)?.NotifyItemRemoved(old);
            old.Parent = null;
            item.Parent = _parent;
            _collectionList[index] = item;
            AddItemToDictionary(item);
        }

        #endregion
        #region protected
        protected virtual T Cast(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (value is JContainer)
            {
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
                throw new ArgumentException(typeof(T).FullName + "is error");
            }
        }

        private void AddItemToDictionary(T item)
        {
            // TryAdd does not overwrite an existing entry, which is why callers check the name
            // first.
            _collectionDictionary.TryAdd(item.Name, item);
            item.Renamed += item_Renamed;

            (_parent as ICollectionNotify)?.NotifyItemAdded(item);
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
            IBaseObject element = e.Item;
            // Re-keys the child from its old name to its new one; TryAdd keeps any existing entry
            // already stored under the new name.
            _collectionDictionary.TryRemove(e.OldName, out _);
            _collectionDictionary.TryAdd(element.Name, (T)element);
        }

        /// <summary>
        /// Keys is a snapshot copy; Values is the live list, so changes made through it bypass the
        /// dictionary.
        /// </summary>
        public List<string> Keys => _collectionDictionary.Keys.ToList();
        public List<T> Values => _collectionList;
    }
}
