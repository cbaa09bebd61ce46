/*
 * Pairs each collection change (add, clear, remove, replace) with a Notify method and an event
 * carrying CollectionChangedArgs. Clear takes no item, so its notify call takes none either.
 * FullName identifies the collection.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Collection
{
    public interface ICollectionNotify
    {
        event EventHandler<CollectionChangedArgs> ItemAdded;
        event EventHandler<CollectionChangedArgs> ItemCleared;
        event EventHandler<CollectionChangedArgs> ItemRemoved;
        event EventHandler<CollectionChangedArgs> ItemReplaced;

        void NotifyItemCleared();
        void NotifyItemRemoved(object item);
        void NotifyItemAdded(object item);
        void NotifyItemReplaced(object item);

        string FullName { get; }
        void Add(object item);
        void Clear();
        void Remove(object item);
        void Replace(object item);
        
    }
}
