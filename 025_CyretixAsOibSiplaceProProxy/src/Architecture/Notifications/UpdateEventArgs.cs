/*
 * Holds what changed in one update notification for a session: whether it was local, whether a
 * general event triggered it, and which property ids, association ids and object types were
 * remapped. Instances are built from a session id, from supplied id lists, or by copying another
 * instance. Equals, GetHashCode and the == and != operators give them value-style comparison.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications
{
    public class UpdateEventArgs : IEquatable<UpdateEventArgs>
    {
        readonly Session _session;
        readonly List<PropertyId> _mappedPids;
        readonly List<AssociationId> _mappedAids;
        readonly List<ObjectType> _remappedObjectTypes; 
        public readonly bool Local;
        internal readonly bool TriggeredByGeneralEvent;

        /// <summary>
        /// Used by derived types. Each list is copied into a new list, so later changes to the
        /// source's lists do not show here. The session reference itself is shared.
        /// </summary>
        protected UpdateEventArgs(UpdateEventArgs args)
        {
            _session = args.Session;
            Local = args.Local;
            _mappedAids = new List<AssociationId>(args.RemappedAssociationIds);
            _mappedPids = new List<PropertyId>(args.RemappedPropertyIds);
            _remappedObjectTypes = new List<ObjectType>(args.RemappedObjectTypes);
        }

        /// <summary>
        /// The session is found by id, and all three lists start empty.
        /// </summary>
        internal UpdateEventArgs(string sessionId, bool local)
        {
            _session = SessionManager.GetSessionById(sessionId);
            Local = local;
            _mappedPids = new List<PropertyId>();
            _mappedAids = new List<AssociationId>();
            _remappedObjectTypes = new List<ObjectType>();
        }

        /// <summary>
        /// Null lists become empty lists, so the list properties never return null. Supplied lists
        /// are kept as given, not copied, so the caller's later changes show through.
        /// </summary>
        internal UpdateEventArgs(Session session, List<PropertyId> remappedPropertyIds, List<AssociationId> remappedAssociationIds, bool local, bool triggeredByGeneralEvent)
        {
            _session = session;
            Local = local;
            TriggeredByGeneralEvent = triggeredByGeneralEvent;
            _mappedPids = remappedPropertyIds ?? new List<PropertyId>();
            _mappedAids = remappedAssociationIds ?? new List<AssociationId>();
            _remappedObjectTypes = new List<ObjectType>();
        }

        public string SessionId
        {
            get { return _session.SessionId; }
        }

        public Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Each list property returns the stored list itself, so callers can add to it.
        /// </summary>
        public List<PropertyId> RemappedPropertyIds
        {
            get { return _mappedPids; }
        }

        public List<AssociationId> RemappedAssociationIds
        {
            get { return _mappedAids; }
        }

        public List<ObjectType> RemappedObjectTypes
        {
            get { return _remappedObjectTypes; }
        }

        public bool Equals(UpdateEventArgs other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // List<T> does not override Equals, so the id lists match only when both sides hold
            // the same list instances. Remapped object types are not compared.
            return other.TriggeredByGeneralEvent.Equals(TriggeredByGeneralEvent) && other.Local.Equals(Local) && Equals(other._mappedAids, _mappedAids) && Equals(other._mappedPids, _mappedPids) && Equals(other._session, _session);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type test means an instance of a derived type never equals one through
            // this overload, even when all fields match.
            if (obj.GetType() != typeof (UpdateEventArgs)) return false;
            return Equals((UpdateEventArgs) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field's hash is mixed in by multiplying by 397 and XOR-ing, with overflow
                // wrapping under unchecked. With TriggeredByGeneralEvent false and Local true, the
                // value after two steps is 0*397 ^ 1 = 1.
                int result = TriggeredByGeneralEvent.GetHashCode();
                result = (result*397) ^ Local.GetHashCode();
                result = (result*397) ^ (_mappedAids != null ? _mappedAids.GetHashCode() : 0);
                result = (result*397) ^ (_mappedPids != null ? _mappedPids.GetHashCode() : 0);
                result = (result*397) ^ (_session != null ? _session.GetHashCode() : 0);
                return result;
            }
        }

        public static bool operator ==(UpdateEventArgs left, UpdateEventArgs right)
        {
            // The static object.Equals returns true when both are null, false when only one is,
            // and otherwise calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(UpdateEventArgs left, UpdateEventArgs right)
        {
            return !Equals(left, right);
        }
    }
}
