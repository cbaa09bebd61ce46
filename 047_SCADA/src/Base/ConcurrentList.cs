using System.Collections.Generic;

namespace SCADA
{
    /// <summary>
    /// 线程安全集合: every member locks, so a read-and-remove is one step.
    /// </summary>
    public class ConcurrentList<T>
    {
        private readonly object _syncRoot = new object();

        private readonly List<T> _list = new List<T>();

        public T this[int index]
        {
            get
            {
                lock (_syncRoot)
                {
                    if (index < 0 || index >= _list.Count)
                        return default(T);
                    return _list[index];
                }
            }
        }

        public int Count
        {
            get
            {
                lock (_syncRoot)
                {
                    return _list.Count;
                }
            }
        }

        public void Add(T item)
        {
            lock (_syncRoot)
            {
                _list.Add(item);
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            lock (_syncRoot)
            {
                _list.AddRange(items);
            }
        }

        /// <summary>
        /// A copy of all elements, left in place.
        /// </summary>
        public List<T> GetAll()
        {
            lock (_syncRoot)
            {
                return new List<T>(_list);
            }
        }

        public T GetAndRemoveAt(int index)
        {
            lock (_syncRoot)
            {
                if (_list.Count <= 0 || index >= _list.Count)
                    return default(T);
                T t = _list[index];
                _list.RemoveAt(index);
                return t;
            }
        }

        /// <summary>
        /// Null when fewer than index + count elements are held.
        /// </summary>
        public T[] GetAndRemoveRange(int index, int count)
        {
            lock (_syncRoot)
            {
                if (_list.Count <= 0 || (index + count) > _list.Count)
                    return null;
                T[] ts = new T[count];
                _list.CopyTo(index, ts, 0, count);
                _list.RemoveRange(index, count);
                return ts;
            }
        }

        public void CopyTo(int index, T[] array, int arrayIndex, int count)
        {
            lock (_syncRoot)
            {
                if (_list.Count > 0 && index + count <= _list.Count)
                {
                    _list.CopyTo(index, array, arrayIndex, count);
                }
            }
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _list.Clear();
            }
        }
    }
}
