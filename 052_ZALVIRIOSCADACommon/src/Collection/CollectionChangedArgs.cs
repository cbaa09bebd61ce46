/*
 * Carries the item a collection change concerns; for a clear, the notifying collection passes
 * itself.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Collection
{
    /// <summary>
    /// 集合通知事件参数
    /// </summary>
    public sealed class CollectionChangedArgs : EventArgs
    {
        public CollectionChangedArgs(object item)
        {
            Item = item;
        }

        /// <summary>
        ///改变事件集合项
        /// </summary>
        public object Item { get; private set; }
    }
}
