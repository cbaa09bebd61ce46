/*
 * Wraps a List<T> so that each operation runs under one private lock, which makes every single
 * call atomic with respect to the others. Out-of-range requests mostly return a default value,
 * return null or do nothing instead of throwing. A sequence of calls is not atomic as a whole: a
 * Count read followed by GetAt can see a list that another thread changed in between. Combined
 * steps should therefore use the methods that read and remove in one call.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Collection
{
    /// <summary>
    /// 线程安全集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ConcurrentList<T>
    {
        /// <summary>
        /// 同步根对象
        /// </summary>
        private readonly object _syncRoot;
        /// <summary>
        /// 集合
        /// </summary>
        private readonly List<T> _list;
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ConcurrentList()
        {
            _syncRoot = new object();
            _list = new List<T>();
        }

        public T this[int index]
        {
            get
            {
                lock (_syncRoot)
                {
                    // The indexer guards both ends and yields default(T) for any bad index, so a
                    // null or zero result can mean either a stored default or no element at all.
                    if (index < 0 || index >= _list.Count)
                        return default(T);
                    return _list[index];
                }
            }
        }

        /// <summary>
        /// 集合元素数量
        /// </summary>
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

        /// <summary>
        /// 添加一个元素
        /// </summary>
        /// <param name="item"></param>
        public void Add(T item)
        {
            lock (_syncRoot)
            {
                _list.Add(item);
            }
        }

        /// <summary>
        /// 插入一个元素，指定索引
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, T item)
        {
            lock (_syncRoot)
            {
                // Insert has no range check, so an index outside 0 to Count reaches List<T>.Insert
                // and throws, unlike the guarded read methods.
                _list.Insert(index, item);
            }
        }

        /// <summary>
        /// 添加一高级元素
        /// </summary>
        /// <param name="items"></param>
        public void AddRange(IEnumerable<T> items)
        {
            lock (_syncRoot)
            {
                _list.AddRange(items);
            }
        }

        /// <summary>
        /// 根据索引取出一个元素
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T GetAt(int index)
        {
            lock (_syncRoot)
            {
                // Returns default(T) when the list is empty or the index is at or past Count; with
                // Count 3, index 3 gives default(T).
                if (_list.Count <= 0 || index >= _list.Count)
                    return default(T);
                return _list[index];
            }
        }

        /// <summary>
        /// 根据索引取出一个元素，并且移除
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T GetAndRemoveAt(int index)
        {
            lock (_syncRoot)
            {
                // Reading and removing under one lock means two threads calling this with index 0
                // each take a different element, which separate GetAt and RemoveAt calls would not
                // guarantee.
                if (_list.Count <= 0 || index >= _list.Count)
                    return default(T);

                T t = _list[index];
                _list.RemoveAt(index);
                return t;
            }
        }

        /// <summary>
        /// 根据索引移除一个元素
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            lock (_syncRoot)
            {
                // An out-of-range index is ignored silently, so callers cannot tell whether
                // anything was removed.
                if (_list.Count > 0 && index < _list.Count)
                {
                    _list.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// 移除一个元素
        /// </summary>
        /// <param name="item"></param>
        public void Remove(T item)
        {
            lock (_syncRoot)
            {
                if (_list.Count > 0)
                {
                    _list.Remove(item);
                }
            }
        }

        /// <summary>
        ///  Copies the range of elements in the queue to a new array.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="count"></param>
        public void CopyTo(int index, T[] array, int arrayIndex, int count)
        {
            lock (_syncRoot)
            {
                // The whole range must fit or nothing is copied: with Count 5, index 3 and count
                // 3, 3 + 3 = 6 > 5, so the array is left untouched.
                if (_list.Count > 0 && index + count <= _list.Count)
                {
                    _list.CopyTo(index, array, arrayIndex, count);
                }
            }
        }

        /// <summary>
        /// 根据索引从集合中取出一段数据（并移除数据段）
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public T[] GetAndRemoveRange(int index, int count)
        {
            lock (_syncRoot)
            {
                // Returns null rather than a partial array when the range runs past the end; with
                // Count 10, index 8 and count 2, the two items are returned and 8 remain.
                if (_list.Count <= 0 || (index + count) > _list.Count)
                    return null;

                // The copy happens before RemoveRange under the same lock, so the returned items
                // are exactly the ones removed.
                T[] ts = new T[count];
                _list.CopyTo(index, ts, 0, count);
                _list.RemoveRange(index, count);
                return ts;
            }
        }

        /// <summary>
        /// 根据索引从集合中移除一段数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        public void RemoveRange(int index, int count)
        {
            lock (_syncRoot)
            {
                if (_list.Count > 0 && (index + count) <= _list.Count)
                {
                    _list.RemoveRange(index, count);
                }
            }
        }

        /// <summary>
        /// 根据条件查找一个元素
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public T Find(Predicate<T> match)
        {
            lock (_syncRoot)
            {
                // default(T) covers both an empty list and a search with no match.
                return _list.Count > 0 ? _list.Find(match) : default(T);
            }
        }

        /// <summary>
        /// 根据条件查找多个元素
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public List<T> FindAll(Predicate<T> match)
        {
            lock (_syncRoot)
            {
                // An empty list gives null, while a non-empty list with no match gives an empty
                // list, so callers must handle both results.
                return _list.Count > 0 ? _list.FindAll(match) : null;
            }
        }

        /// <summary>
        /// 搜索整个已排序的集合，以查找其元素与指定元素匹配的元素的索引
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="item"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        public int BinarySearch(int index, int count, T item, IComparer<T> comparer)
        {
            lock (_syncRoot)
            {
                // The range must be sorted by the same comparer. A result of -1 here is also what
                // List.BinarySearch returns for an item that would sort before the first element,
                // so treat any negative value as not found.
                if (index < 0 || index + count > _list.Count)
                    return -1;
                return _list.BinarySearch(index, count, item, comparer);
            }
        }

        /// <summary>
        /// 从按照条件移除一个或多个元素
        /// </summary>
        /// <param name="match"></param>
        public void RemoveAll(Predicate<T> match)
        {
            lock (_syncRoot)
            {
                if (_list.Count > 0)
                    _list.RemoveAll(match);
            }
        }

        /// <summary>
        /// 清空元素集合
        /// </summary>
        public void Clear()
        {
            lock (_syncRoot)
            {
                if (_list.Count > 0)
                    _list.Clear();
            }
        }
    }
}
