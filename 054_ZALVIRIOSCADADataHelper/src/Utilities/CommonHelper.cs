/*
 * Lets a sequence be deduplicated by one projected key: Compare runs a key selector on both items
 * and tests equality and hash codes on the selected value with the key type's default comparer,
 * and MyDistinct hands such a comparer to LINQ Distinct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    public class Compare<T, C> : IEqualityComparer<T>
    {

        private Func<T, C> _getField; //委托必须实例化赋值后才能使用

        public Compare(Func<T, C> getfield)
        {
            this._getField = getfield;
        }
        public bool Equals(T x, T y)
        {
            return EqualityComparer<C>.Default.Equals(this._getField(x), this._getField(y));//泛型类型C的默认相等比较器
        }

        public int GetHashCode(T obj)
        {
            return EqualityComparer<C>.Default.GetHashCode(this._getField(obj));
        }
    }

    public static class CommonHelper
    {
        public static IEnumerable<T> MyDistinct<T, C>(this IEnumerable<T> source, Func<T, C> getfield)
        {
            // Distinct keeps the first element it meets for each key, in source order.
            return source.Distinct(new Compare<T, C>(getfield));//根据指定字段去重
        }
    }
}
