using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback
{
    /// <summary>One property value to put back: the property and the value it had before the change.</summary>
    [Serializable]
    public class UndoProperty
    {
        public UndoProperty(PropertyId id, object value)
        {
            Id = id;
            Value = value;
        }

        public PropertyId Id { get; set; }

        /// <summary>The stored value; IUndo.Undo swaps it with the current one, so undoing twice redoes.</summary>
        public object Value { get; set; }
    }

    /// <summary>The property values one change of an object touched, handed to the object's IUndo.Undo.</summary>
    [Serializable]
    public class UndoOperation
    {
        private readonly List<UndoProperty> _properties = new List<UndoProperty>();

        public UndoOperation(params UndoProperty[] properties)
        {
            _properties.AddRange(properties);
        }

        public UndoProperty this[int index]
        {
            get { return _properties[index]; }
            set { _properties[index] = value; }
        }

        public int Count
        {
            get { return _properties.Count; }
        }
    }
}

namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

    /// <summary>
    /// Records, per session, the old values of the properties changed in the open transaction. A rollback hands them
    /// back to their objects, newest first; a commit forgets them.
    /// </summary>
    public class RollbackManager : IDisposable
    {
        private readonly Stack<KeyValuePair<IUndo, UndoOperation>> _undo = new Stack<KeyValuePair<IUndo, UndoOperation>>();
        private readonly object _lock = new object();

        /// <summary>Remembers that <paramref name="owner"/>'s property <paramref name="id"/> had <paramref name="oldValue"/>.</summary>
        public void Set(object oldValue, PropertyId id, IUndo owner)
        {
            if (owner == null)
                return;
            lock (_lock)
            {
                _undo.Push(new KeyValuePair<IUndo, UndoOperation>(owner, new UndoOperation(new UndoProperty(id, oldValue))));
            }
        }

        /// <summary>Number of recorded changes.</summary>
        public int Count
        {
            get { lock (_lock) { return _undo.Count; } }
        }

        /// <summary>Puts every recorded old value back, newest first, and forgets them.</summary>
        public void Rollback()
        {
            while (true)
            {
                KeyValuePair<IUndo, UndoOperation> entry;
                lock (_lock)
                {
                    if (_undo.Count == 0)
                        return;
                    entry = _undo.Pop();
                }
                entry.Key.Undo(entry.Value);
            }
        }

        /// <summary>Forgets every recorded change (after a commit).</summary>
        public void ClearStacks()
        {
            lock (_lock)
            {
                _undo.Clear();
            }
        }

        public void Dispose()
        {
            ClearStacks();
        }
    }
}
