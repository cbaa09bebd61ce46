using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// AddRange for the IList-typed collections of the IO core (IoGroups, command groups).
    /// </summary>
    public static class CollectionExtension
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                list.Add(item);
            }
        }
    }
}
