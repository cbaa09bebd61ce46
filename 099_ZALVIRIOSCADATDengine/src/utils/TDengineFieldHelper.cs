/*
 * Provides two text-building aids: FieldValueStringHelper.Replice turns any value into a
 * single-quoted literal with backslashes and quotes escaped, and ValueStringBuilder is a mutable
 * struct that writes characters into a char array. The builder tracks its write position in _pos
 * and, when full, rents a larger array from ArrayPool<char>.Shared, copies what was written and
 * returns the previous rented array. A caller-supplied initial buffer is never returned to the
 * pool. Because it is a struct, a copy shares the array but keeps its own position, so ToString
 * has to be read before Dispose resets the instance.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;


namespace ZALVIRIO.SCADA.TDengine.utils
{
    public class FieldValueStringHelper
    {
        /// <summary>
        /// 转译某些特殊的字段或值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Replice(object value)
        {
            // A null value throws here, and an empty string becomes the literal ''.
            var val = value.ToString();
            if (val == string.Empty) return "''";
            //该情况字符 不显示 不可见
            val = val.Replace((char)0, ' ');

            //反斜杠在tdengine中属于特殊字符不能直接显示
            if (val.Contains(@"\"))
                val = val.Replace(@"\", @"\\");
            //单引号需要转译
            if (val.Contains("'"))
                val = val.Replace("'", @"\'");
            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again, e.g. a'b\c becomes a\'b\\c and then 'a\'b\\c'. Double
            // quotes are escaped after wrapping, and since the wrapping quotes are single they
            // stay untouched: x"y gives 'x\"y'.
            val = "'" + val + "'";
            if (val.Contains("\""))
                val = val.Replace("\"", @"\""");
            return val;
        }
    }

    /// <summary>
    /// 高效字符串 构造器
    /// </summary>
    public struct ValueStringBuilder
    {
        /// <summary>
        /// Null while the builder writes into a caller-supplied buffer and has not grown yet;
        /// otherwise it is the rented array that Grow and Dispose return to the pool.
        /// </summary>
        private char[] ? _arrayToReturnToPool;
        #nullable disable
        private char[] _chars;
        private int _pos;

        /// <summary>
        /// The caller keeps ownership of initialBuffer; it is written into but never returned to
        /// the pool.
        /// </summary>
        public ValueStringBuilder(char[] initialBuffer)
        {
            _arrayToReturnToPool = null;
            _chars = initialBuffer;
            _pos = 0;
        }

        public ValueStringBuilder(int initialCapacity)
        {
            // Rent can hand back a larger array than asked for, so Capacity may exceed
            // initialCapacity.
            _arrayToReturnToPool = ArrayPool<char>.Shared.Rent(initialCapacity);
            _chars = _arrayToReturnToPool;
            _pos = 0;
        }

        public int Length => _pos;

        public int Capacity => _chars.Length;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Append(char c)
        {
            // Grow at least doubles the buffer, so appending characters one at a time costs
            // amortized constant time.
            if (_pos >= _chars.Length)
            {
                Grow(1);
            }

            _chars[_pos] = c;
            _pos++;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Append(string s)
        {
            if (s == null)
            {
                return;
            }

            if (_pos + s.Length > _chars.Length)
            {
                Grow(s.Length);
            }

            for (int i = 0; i < s.Length; i++)
            {
                _chars[_pos++] = s[i];
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Append(object obj)
        {
            // A null object appends nothing rather than text such as "null".
            if (obj == null) return;
           Append(obj.ToString());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Append(char[] value, int start, int length)
        {
            if (_pos + length > _chars.Length)
            {
                Grow(length);
            }

            for (int i = 0; i < length; i++)
            {
                _chars[_pos++] = value[start + i];
            }
        }

        /// <summary>
        /// Only the position is reset; the buffer and its ownership are kept for reuse.
        /// </summary>
        public void Clear()
        {
            _pos = 0;
        }

        /// <summary>
        /// Moves the write position back, so the removed characters stay in the array and are
        /// overwritten by the next append.
        /// </summary>
        public void RemoveLast(int count)
        {
            if (count <= _pos)
            {
                _pos -= count;
            }
            else
            {
                throw new ArgumentOutOfRangeException(paramName: "count", message: "Cannot remove more characters than are in the builder.");
            }
        }

        /// <summary>
        /// Copies the written characters into a new string without changing the builder, so it can
        /// be called repeatedly.
        /// </summary>
        public override string ToString()
        {
            return new string(_chars, 0, _pos);
        }


        /// <summary>
        /// Resize the internal buffer either by doubling current buffer size or
        /// by adding <paramref name="additionalCapacity"/> to
        /// <see cref="_pos">_pos</see> whichever is greater.
        /// </summary>
        /// <param name="additionalCapacity">
        /// The number of additional chars that the new buffer should be able to
        /// accommodate.
        /// </param>
        private void Grow(int additionalCapacity)
        {
            // Example: with a 16-char buffer, _pos 10 and 20 more chars needed, newCapacity is
            // max(30, 32) = 32.
            int newCapacity = Math.Max(
                _pos + additionalCapacity,
                _chars.Length * 2);
            char[] poolArray = ArrayPool<char>.Shared.Rent(newCapacity);

            // Only the written prefix is copied; the rest of the old buffer is not needed.
            Array.Copy(_chars, 0, poolArray, 0, _pos);

            char[] ? toReturn = _arrayToReturnToPool;
            // The fields point at the new array before the old one goes back to the pool, so the
            // builder never keeps a reference to a returned array.
            _chars = _arrayToReturnToPool = poolArray;
            if (toReturn != null)
            {
                ArrayPool<char>.Shared.Return(toReturn);
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Append(char value, int repeatCount)
        {
            if (_pos + repeatCount > _chars.Length)
            {
                Grow(repeatCount);
            }

            for (int i = 0; i < repeatCount; i++)
            {
                _chars[_pos++] = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AppendJoin(char separator, string[] values)
        {
            // A null array throws on Length; an empty one appends nothing, not even a separator.
            if (values.Length == 0)
            {
                return;
            }

            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0)
                {
                    Append(separator);
                }

                Append(values[i]);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AppendJoin(char separator, char[][] values)
        {
            if (values.Length == 0)
            {
                return;
            }

            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0)
                {
                    Append(separator);
                }

                // Each element is copied whole, and a null element throws on its Length.
                Append(values[i], 0, values[i].Length);
            }
        }

        /// <summary>
        /// Call once when done; after this the instance is default, so ToString must be read before
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            char[] ? toReturn = _arrayToReturnToPool;
            this = default; // for safety, to avoid using pooled array if this instance is erroneously appended to again
            if (toReturn != null)
            {
                ArrayPool<char>.Shared.Return(toReturn);
            }
        }
    }
}
