/*
 * Defines the event data the system monitor raises: one record per server-side change, with
 * operation type, time, user and machine, the affected object, property or association ids, and
 * old and new values as text. SystemMonitor's Process methods use one constructor and fill the
 * public fields afterwards. The other constructor copies a packet from the server contract and
 * maps absent values to 0, enum defaults or DateTime.MinValue.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SystemMonitor
{
    /// <summary>
    /// Mutable record; every field except Identity can change after construction, as SystemMonitor
    /// does when it rewrites values per operation type.
    /// </summary>
    public class SystemMonitorUpdateArgs : UpdateEventArgs
    {
        #region Fields

        public OperationType OperationType;
        public DateTime DateTimeStamp;
        public string User;
        public int ServerObjectId;
        public string ServerObjectPathName;
        /// <summary>
        /// Holds an object id, a sub-object id or an alias id depending on the operation; alias
        /// moves and object deletions set it to 0.
        /// </summary>
        public int OidOrAlias;
        public string OidPathName;
        public ObjectType Subobject;
        public PropertyId PropertyId;
        public AssociationId AssociationId;
        public string NewValue;
        public string OldValue;
        public string ComputerName;
        public string WindowsUserName;
        public readonly Identity Identity;

        #endregion

        #region Constructors

        /// <summary>
        /// Remapped property and association ids go to the base UpdateEventArgs together with the
        /// local flag, and either list may be null.
        /// </summary>
        internal SystemMonitorUpdateArgs(Session session, List<PropertyId> remappedPiDs, List<AssociationId> remappedAiDs, 
            bool local, Identity identity)
            : base(session, remappedPiDs, remappedAiDs, local, false)
        {
            this.Identity = identity;
        }

        /// <summary>Builds the event from a packet the server's system monitor sent.</summary>
        internal SystemMonitorUpdateArgs(Session session,
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SystemMonitor.SystemMonitorUpdateArgs args,
            Identity identity)
            : this(session, null, null, false, identity)
        {
            // Enums are converted through int, so contract and proxy enum values are matched by
            // number.
            OperationType = (OperationType)(int)args.OperationType;
            // A missing timestamp becomes DateTime.MinValue and a missing id becomes 0, e.g. a
            // packet without ServerObjectId yields ServerObjectId 0.
            DateTimeStamp = args.DateTimeStamp == null ? DateTime.MinValue : (DateTime)args.DateTimeStamp;
            User = (string)args.User;
            ServerObjectId = args.ServerObjectId == null ? 0 : (int)args.ServerObjectId;
            ServerObjectPathName = (string)args.ServerObjectPathName;
            OidOrAlias = args.OidOrAlias == null ? 0 : (int)args.OidOrAlias;
            OidPathName = (string)args.OidPathName;
            Subobject = args.Subobject == null ? default(ObjectType) : (ObjectType)(int)args.Subobject;
            PropertyId = args.PropertyId == null ? default(PropertyId) : (PropertyId)(int)args.PropertyId;
            AssociationId = args.AssociationId == null ? default(AssociationId) : (AssociationId)(int)args.AssociationId;
            // Values become text through ToString, but a null value stays null here, unlike
            // SystemMonitor.ProcessUpdateObject, which turns null into an empty string.
            NewValue = args.NewValue == null ? null : args.NewValue.ToString();
            OldValue = args.OldValue == null ? null : args.OldValue.ToString();
            ComputerName = (string)args.ComputerName;
            WindowsUserName = (string)args.WindowsUserName;
        }

        #endregion
    }
}
