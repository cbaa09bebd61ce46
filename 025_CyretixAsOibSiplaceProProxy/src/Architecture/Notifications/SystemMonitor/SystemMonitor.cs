/*
 * Turns server change notifications into SystemMonitorUpdateArgs events raised through Update, but
 * only while the monitor is started. Each Process method returns at once unless Start has been
 * called. Otherwise it builds one args object per reported change, stamps it with the PRO user,
 * Windows user, computer name and local time, and passes it to FireUpdate. A notification that
 * carries remodeled extensions fans out into a main event plus one event per extension, and each
 * of those events lists the association or property ids of its siblings. EnquePacket serialises
 * packets from server callbacks so they are delivered one at a time in arrival order. FireUpdate
 * then either calls the handlers directly or routes them through the session's callback.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using System;
using System.Collections.Generic;
using System.Globalization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SystemMonitor
{
    /// <summary>
    /// Event source for the system monitor that holds only the owning session and a started flag,
    /// so a new instance delivers nothing until Start is called.
    /// </summary>
    public class SystemMonitor : IDisposable, IProxy
    {
        #region Fields

        /// <summary>
        /// Owning session, used for identity lookups and for deciding how handlers are invoked;
        /// Dispose sets it to null.
        /// </summary>
        Session _session = null;
        /// <summary>
        /// Checked by every Process method and again by FireUpdate; false by default.
        /// </summary>
        bool _bStarted = false;

        #endregion

        #region Events

        /// <summary>
        /// Raised once per reported change; when the session asks for a send-or-post callback,
        /// handlers are invoked inside the callback given to the session's SendCallback instead of
        /// directly.
        /// </summary>
        public event SystemMonitorUpdateEvent Update;

        #endregion

        #region Properties

        internal bool Started { get { return _bStarted; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the session; the monitor begins stopped.
        /// </summary>
        internal SystemMonitor(Session session)
        {
            _session = session;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enables delivery; notifications processed before this call are dropped, not buffered.
        /// </summary>
        public void Start()
        {
            _bStarted = true;
        }

        /// <summary>
        /// Stops delivery; packets still waiting in EnquePacket's queue are dequeued and then
        /// discarded by FireUpdate's own Started check.
        /// </summary>
        public void Stop() { Stop(true); }
        private void Stop(bool bCheckDisposed)
        {
            _bStarted = false;

        }

        /// <summary>
        /// Reports creation of a top-level object: the server id fills both ServerObjectId and
        /// OidOrAlias, and the path name and subobject type come from ident only when it is
        /// non-null.
        /// </summary>
        internal void ProcessCreateObject(string sessionId,
                                        Identity ident,
                                        int serverId,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        bool local)
        {
            if (Started)
            {
                SystemMonitorUpdateArgs args =
                     new SystemMonitorUpdateArgs(_session, null, null, local, ident)
                     {
                         OperationType = OperationType.CreateObject,
                         ServerObjectId = serverId,
                         OidOrAlias = serverId,
                         PropertyId = PropertyId.Undefined,
                         User = proUser,
                         WindowsUserName = strUserName,
                         ComputerName = strComputerName,
                         DateTimeStamp = DateTime.Now
                     };

                args.NewValue = args.ServerObjectPathName;

                if (ident != null)
                {
                    args.ServerObjectPathName = ident.FullTypePath;
                    args.Subobject = ident.ObjectType;
                }

                FireUpdate(args);
            }
        }

        /// <summary>
        /// Reports an alias change; the operation type is taken from the notification, and the
        /// switch below decides which of the old name, alias name or default index end up in
        /// OldValue and NewValue.
        /// </summary>
        internal void ProcessUpdateAlias(string sessionId,
                                        NotificationUpdateIdentity update, 
                                        string strOldName,
                                        int defaultIndex,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        bool local)
        {
            if (Started)
            {
                // The lookup may yield null; the event is then raised without a path name or
                // subobject type.
                Identity ident = _session.GetIdentityNoRetry(update.OID, true);
                SystemMonitorUpdateArgs args =
                    new SystemMonitorUpdateArgs(_session, null, null, local, ident)
                    {
                        OperationType = (OperationType)update.OperationType_Int,
                        ServerObjectId = update.OID,
                        OidOrAlias = update.AliasID,
                        PropertyId = PropertyId.Undefined,
                        NewValue = update.AliasName
                    };

                if (ident != null)
                {
                    args.ServerObjectPathName = ident.FullTypePath;
                    args.Subobject = ident.ObjectType;
                }
                // Operation types not listed here keep the alias name as NewValue and leave
                // OldValue unset.
                switch (args.OperationType)
                {
                    case OperationType.RenameAlias:
                        {
                            args.OldValue = strOldName;

                            break;
                        }
                    // A moved alias is reported with OidOrAlias cleared to 0 and the previous name
                    // as OldValue.
                    case OperationType.MoveAlias:
                        {
                            args.OidOrAlias = 0;
                            args.OldValue = strOldName;

                            break;
                        }
                    // For a deletion the old name replaces the alias name from the notification in
                    // NewValue, and OldValue stays unset.
                    case OperationType.DeleteAlias:
                        {
                            args.NewValue = strOldName;

                            break;
                        }
                    // Listeners see this as MoveAlias with the default index as invariant-culture
                    // text, e.g. defaultIndex 3 gives NewValue "3"; unlike a real MoveAlias,
                    // OidOrAlias keeps the alias id.
                    case OperationType.SetDefaultAlias:
                        {
                            args.OperationType = OperationType.MoveAlias;
                            args.OldValue = strOldName;
                            args.NewValue = defaultIndex.ToString(CultureInfo.InvariantCulture);

                            break;
                        }
                    case OperationType.SetUserText:
                        {
                            //NOTE: here we get an alias operation, not selected by spec (6.4.25) but anyway needed for monitor dialog
                            args.OperationType = OperationType.SetUserText;
                            args.OldValue = strOldName;
                            args.NewValue = defaultIndex.ToString(CultureInfo.InvariantCulture);

                            break;
                        }
                }

                // Filled after the switch, so the user, machine and timestamp are the same for
                // every alias operation type.
                args.User = proUser;
                args.WindowsUserName = strUserName;
                args.ComputerName = strComputerName;
                args.DateTimeStamp = DateTime.Now;
                FireUpdate(args);
            }
        }


        /// <summary>
        /// Reports deletion of a top-level object; ServerObjectId, path name and type come from
        /// ident, so with a null ident ServerObjectId stays 0 and the others stay unset.
        /// </summary>
        internal void ProcessDeleteObject(string sessionId,
                                        Identity ident,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        bool local)
        {
            if (Started)
            {
                SystemMonitorUpdateArgs args =
                     new SystemMonitorUpdateArgs(_session, null, null, local, ident)
                     {
                         OperationType = OperationType.DeleteObject,
                         OidOrAlias = 0,
                         PropertyId = PropertyId.Undefined,
                         User = proUser,
                         WindowsUserName = strUserName,
                         ComputerName = strComputerName,
                         DateTimeStamp = DateTime.Now
                     };

                args.OidPathName = args.ServerObjectPathName;
                if (ident != null)
                {
                    args.ServerObjectId = ident.OID; // event has no object id
                    args.ServerObjectPathName = ident.FullTypePath;
                    args.Subobject = ident.ObjectType;
                }

                FireUpdate(args);
            }
        }

        /// <summary>
        /// Reports a swap of sub-objects nOid and nOid2 under serverOid. It raises one event for
        /// the main association nAid and then one per remodeled extension packet. Old and new
        /// values carry the two object ids as invariant-culture text, e.g. 12 and 15 become "12"
        /// and "15".
        /// </summary>
        internal void ProcessSwapObject(string sessionId,
                                        int serverOid,
                                        int nOid,
                                        int nOid2,
                                        ObjectType ot,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        AssociationId nAid,
                                        bool local,
                                        List<Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationSwapSubObject> remodeledExtensions)
        {
            if (Started)
            {
                Identity ident = _session.GetIdentityNoRetry(serverOid, true);
                // A null identity gives an empty path rather than null, so every event from this
                // method carries a string path.
                string strObjPathName = ident != null ? ident.FullTypePath : "";
                // Distinct association ids of the extensions; an id repeated across packets is
                // added once.
                List<AssociationId> list = new List<AssociationId>();
                if (remodeledExtensions != null)
                {
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationSwapSubObject packet in remodeledExtensions)
                    {
                        AssociationId associationId = (AssociationId)packet.AID_Int;
                        if (!list.Contains(associationId))
                        {
                            list.Add(associationId);
                        }
                    }
                }

                // Main event: its remapped association list holds only the extension ids, e.g.
                // nAid A with extensions B and C gives [B, C].
                SystemMonitorUpdateArgs args = new SystemMonitorUpdateArgs(_session, null, list, local, ident)
                {
                    AssociationId = nAid,
                    OperationType = OperationType.SwapObject,
                    ServerObjectId = serverOid,
                    OidOrAlias = nOid,
                    Subobject = ot,
                    PropertyId = PropertyId.Undefined,
                    OldValue = nOid.ToString(CultureInfo.InvariantCulture),
                    NewValue = nOid2.ToString(CultureInfo.InvariantCulture),
                    User = proUser,
                    WindowsUserName = strUserName,
                    ComputerName = strComputerName,
                    DateTimeStamp = DateTime.Now,
                    ServerObjectPathName = strObjPathName
                };

                FireUpdate(args);

                // Adding the main id after the first event lets each extension event list all
                // other associations; continuing the example, list becomes [B, C, A], so B's event
                // gets [C, A] and C's gets [B, A].
                list.Add(nAid);
                if (remodeledExtensions != null)
                {
                    // This loop walks the raw packets, so an extension repeated in the
                    // notification produces one event per occurrence.
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationSwapSubObject packet in remodeledExtensions)
                    {
                        AssociationId associationId = (AssociationId)packet.AID_Int;
                        // Each event gets its own copy, so removing one id leaves later iterations
                        // unaffected; Remove drops only the first match, so if nAid equals an
                        // extension id that id stays once in the reduced list.
                        List<AssociationId> reducedList = new List<AssociationId>(list);
                        reducedList.Remove(associationId);

                        SystemMonitorUpdateArgs argsExt =
                            new SystemMonitorUpdateArgs(_session, null, reducedList, local, ident)
                            {
                                AssociationId = associationId,
                                OperationType = OperationType.SwapObject,
                                ServerObjectId = serverOid,
                                OidOrAlias = packet.OID,
                                Subobject = (ObjectType)packet.ObjectType_Int,
                                PropertyId = PropertyId.Undefined,
                                OldValue = packet.OID.ToString(CultureInfo.InvariantCulture),
                                NewValue = packet.OID2.ToString(CultureInfo.InvariantCulture),
                                User = proUser,
                                WindowsUserName = strUserName,
                                ComputerName = strComputerName,
                                DateTimeStamp = DateTime.Now,
                                ServerObjectPathName = strObjPathName
                            };

                        FireUpdate(argsExt);
                    }
                }
            }
        }

        /// <summary>
        /// Reports deletion of sub-object subId under serverId, using the same main-plus-extensions
        /// fan-out as ProcessSwapObject; no old or new values are set.
        /// </summary>
        internal void ProcessDeleteSubObject(string sessionId,
                                        int serverId,
                                        int subId,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        AssociationId nAssociationId,
                                        bool local,
                                        ObjectType objectType,
                                        List<Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationDeleteSubObject> remodeledExtensions)
        {
            if (Started)
            {
                List<AssociationId> list = new List<AssociationId>();
                Identity ident = _session.GetIdentityNoRetry(serverId, true);
                string strObjPathName = ident != null ? ident.FullTypePath : "";
                if (remodeledExtensions != null)
                {
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationDeleteSubObject packet in remodeledExtensions)
                    {
                        AssociationId associationId = (AssociationId)packet.AID_Int;
                        if (!list.Contains(associationId))
                        {
                            list.Add(associationId);
                        }
                    }
                }

                // Main event lists only the distinct extension association ids, not nAssociationId
                // itself.
                SystemMonitorUpdateArgs args = new SystemMonitorUpdateArgs(_session, null, list, local, ident)
                {
                    AssociationId = nAssociationId,
                    OperationType = OperationType.DeleteSubObject,
                    ServerObjectId = serverId,
                    OidOrAlias = subId,
                    Subobject = objectType,
                    PropertyId = PropertyId.Undefined,  //NOTE: if undefinedid is needed for monitor dialog
                    User = proUser,
                    WindowsUserName = strUserName,
                    ComputerName = strComputerName,
                    DateTimeStamp = DateTime.Now,
                    ServerObjectPathName = strObjPathName
                };

                FireUpdate(args);

                // From here on the main association is included, so each extension event names it
                // among its siblings.
                list.Add(nAssociationId);
                if (remodeledExtensions != null)
                {
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationDeleteSubObject packet in remodeledExtensions)
                    {
                        AssociationId associationId = (AssociationId)packet.AID_Int;
                        List<AssociationId> reducedList = new List<AssociationId>(list);
                        reducedList.Remove(associationId);

                        SystemMonitorUpdateArgs argsExt = new SystemMonitorUpdateArgs(_session, null, reducedList, local, ident)
                        {
                            AssociationId = associationId,
                            OperationType = OperationType.DeleteSubObject,
                            ServerObjectId = serverId,
                            OidOrAlias = packet.OID,
                            Subobject = (ObjectType)packet.ObjectType_Int,
                            PropertyId = PropertyId.Undefined,  //NOTE: if undefinedid is needed for monitor dialog
                            User = proUser,
                            WindowsUserName = strUserName,
                            ComputerName = strComputerName,
                            DateTimeStamp = DateTime.Now,
                            ServerObjectPathName = strObjPathName
                        };

                        FireUpdate(argsExt);
                    }
                }
            }
        }

        /// <summary>
        /// Reports moving sub-object nOid with the same fan-out as ProcessSwapObject; OldValue is
        /// the object id and NewValue is nKeyTo, e.g. nOid 7 and nKeyTo 2 give "7" and "2".
        /// </summary>
        internal void ProcessMoveObject(string sessionId,
                                        int serverOid,
                                        int nOid,
                                        int nKeyTo,
                                        ObjectType ot,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        AssociationId nAid,
                                        bool local,
                                        List<Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationMoveSubObject> remodeledExtensions)
        {
            if (Started)
            {
                List<AssociationId> list = new List<AssociationId>();
                Identity ident = _session.GetIdentityNoRetry(serverOid, true);
                string strObjPathName = ident != null ? ident.FullTypePath : "";
                if (remodeledExtensions != null && remodeledExtensions.Count > 0)
                {
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationMoveSubObject packet in remodeledExtensions)
                    {
                        AssociationId associationId = (AssociationId)packet.AID_Int;
                        if (!list.Contains(associationId))
                        {
                            list.Add(associationId);
                        }
                    }
                }

                SystemMonitorUpdateArgs args = new SystemMonitorUpdateArgs(_session, null, list, local, ident)
                {
                    AssociationId = nAid,
                    OperationType = OperationType.MoveObject,
                    ServerObjectId = serverOid,
                    OidOrAlias = nOid,
                    Subobject = ot,
                    PropertyId = PropertyId.Undefined,
                    OldValue = nOid.ToString(CultureInfo.InvariantCulture),
                    NewValue = nKeyTo.ToString(CultureInfo.InvariantCulture),
                    User = proUser,
                    WindowsUserName = strUserName,
                    ComputerName = strComputerName,
                    DateTimeStamp = DateTime.Now,
                    ServerObjectPathName = strObjPathName
                };

                FireUpdate(args);

                // Main id joins the list only after the main event, matching the sibling lists
                // built in ProcessSwapObject.
                list.Add(nAid);
                if (remodeledExtensions != null)
                {
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationMoveSubObject packet in remodeledExtensions)
                    {
                        AssociationId associationId = (AssociationId)packet.AID_Int;
                        List<AssociationId> reducedList = new List<AssociationId>(list);
                        reducedList.Remove(associationId);

                        // Extension events take the packet's own OID, KeyTo and type but keep
                        // serverOid and the shared path name.
                        SystemMonitorUpdateArgs argsExt = new SystemMonitorUpdateArgs(_session, null, reducedList, local, ident)
                        {
                            AssociationId = associationId,
                            OperationType = OperationType.MoveObject,
                            ServerObjectId = serverOid,
                            OidOrAlias = packet.OID,
                            Subobject = (ObjectType)packet.ObjectType_Int,
                            PropertyId = PropertyId.Undefined,
                            OldValue = packet.OID.ToString(CultureInfo.InvariantCulture),
                            NewValue = packet.KeyTo.ToString(CultureInfo.InvariantCulture),
                            User = proUser,
                            WindowsUserName = strUserName,
                            ComputerName = strComputerName,
                            DateTimeStamp = DateTime.Now,
                            ServerObjectPathName = strObjPathName
                        };

                        FireUpdate(argsExt);
                    }
                }
            }
        }

        /// <summary>
        /// Raises one ImportObject event per overwritten identity, in list order; an empty list
        /// raises nothing. The list and its entries are dereferenced without null checks, so both
        /// must be non-null.
        /// </summary>
        internal void ProcessXMLOverwriteObject(string sessionId,
                                        List<Identity> overwrittenIdents,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        bool local)
        {
            if (!Started)
                return;

            foreach(Identity ident in overwrittenIdents)
            {
                string strObjPathName = ident.FullTypePath;

                SystemMonitorUpdateArgs args = new SystemMonitorUpdateArgs(_session, null, null, local, ident)
                {
                    OperationType = OperationType.ImportObject,
                    ServerObjectId = ident.OID,
                    OidOrAlias = ident.OID,
                    Subobject = ident.ObjectType,
                    PropertyId = PropertyId.Undefined,
                    User = proUser,
                    WindowsUserName = strUserName,
                    ComputerName = strComputerName,
                    DateTimeStamp = DateTime.Now,
                    ServerObjectPathName = strObjPathName,
                    OldValue = "", //if updatedianalog needs object values too, then they must be set here
                    NewValue = ""
                };

                FireUpdate(args);
            }

        }

        /// <summary>
        /// Reports property changes of one object. Each packet in update.Packets yields a main
        /// event for its property, plus one event per remodeled packet. Each event's remapped
        /// property list names the other properties that changed with it.
        /// </summary>
        internal void ProcessUpdateObject(string sessionId,
                                        NotificationUpdate update,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        bool local)
        {
            if (Started)
            {
                // Looked up once per notification and shared by all packets and their remodeled
                // events.
                Identity ident = _session.GetIdentityNoRetry(update.ServerId, true);
                string strObjPathName = ident != null ? ident.FullTypePath : "";

                foreach (var packet in update.Packets)
                {
                    // Built fresh for each packet, so a remapped list never mixes properties from
                    // different packets.
                    List<PropertyId> list = new List<PropertyId>();
                    if (packet.RemodeledNotificationUpdatePackets != null)
                    {
                        foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationUpdatePacket remodeledNotificationUpdatePacket in packet.RemodeledNotificationUpdatePackets)
                        {
                            PropertyId id = (PropertyId)remodeledNotificationUpdatePacket.PropertyId_Int;
                            if (!list.Contains(id))
                            {
                                list.Add(id);
                            }
                        }
                    }

                    // Old and new values are rendered with Logger.GetInvariantString, and a null
                    // value becomes an empty string rather than null.
                    SystemMonitorUpdateArgs args = new SystemMonitorUpdateArgs(_session, list, null, local, ident)
                    {
                        OperationType = OperationType.UpdateObject,
                        ServerObjectId = update.ServerId,
                        OidOrAlias = update.OID,
                        Subobject = (ObjectType)update.ObjectType_Int,
                        PropertyId = (PropertyId)packet.PropertyId_Int,
                        User = proUser,
                        WindowsUserName = strUserName,
                        ComputerName = strComputerName,
                        DateTimeStamp = DateTime.Now,
                        ServerObjectPathName = strObjPathName,
                        OldValue = packet.OldValue != null ? Logger.GetInvariantString(packet.OldValue) : "",
                        NewValue = packet.NewValue != null ? Logger.GetInvariantString(packet.NewValue) : ""
                    };

                    FireUpdate(args);

                    // Example: main property P with remodeled properties R1 and R2; the main event
                    // got [R1, R2], the list becomes [R1, R2, P], and R1's event gets [R2, P].
                    list.Add((PropertyId)packet.PropertyId_Int);
                    if (packet.RemodeledNotificationUpdatePackets != null)
                    {
                        foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationUpdatePacket remodeledNotificationUpdatePacket in packet.RemodeledNotificationUpdatePackets)
                        {
                            PropertyId id = (PropertyId)remodeledNotificationUpdatePacket.PropertyId_Int;
                            List<PropertyId> reducedList = new List<PropertyId>(list);
                            reducedList.Remove(id);

                            // Remodeled events use the remodeled packet's own OID, type and values
                            // but keep update.ServerId as the server object.
                            SystemMonitorUpdateArgs args2 = new SystemMonitorUpdateArgs(_session, reducedList, null, local, ident)
                            {
                                OperationType = OperationType.UpdateObject,
                                ServerObjectId = update.ServerId,
                                OidOrAlias = remodeledNotificationUpdatePacket.OID,
                                Subobject = (ObjectType)remodeledNotificationUpdatePacket.ObjectType_Int,
                                PropertyId = id,
                                User = proUser,
                                WindowsUserName = strUserName,
                                ComputerName = strComputerName,
                                DateTimeStamp = DateTime.Now,
                                ServerObjectPathName = strObjPathName,
                                OldValue = remodeledNotificationUpdatePacket.OldValue != null ? Logger.GetInvariantString(remodeledNotificationUpdatePacket.OldValue) : "",
                                NewValue = remodeledNotificationUpdatePacket.NewValue != null ? Logger.GetInvariantString(remodeledNotificationUpdatePacket.NewValue) : ""
                            };

                            FireUpdate(args2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports creation of sub-object create.OID under create.ServerId, fanning out over
        /// RemodeledNotificationCreateSubObjects the same way as ProcessSwapObject; old and new
        /// values stay unset.
        /// </summary>
        internal void ProcessCreateSubObject(string sessionId,
                                        NotificationCreateSubObject create,
                                        string proUser,
                                        string strComputerName,
                                        string strUserName,
                                        bool local)
        {
            if (Started)
            {
                AssociationId associationId = (AssociationId)create.AID_Int;
                List<AssociationId> list = new List<AssociationId>();
                Identity ident = _session.GetIdentityNoRetry(create.ServerId, true);
                string strObjPathName = ident != null ? ident.FullTypePath : "";
                if (create.RemodeledNotificationCreateSubObjects != null)
                {
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationCreateSubObject packet in create.RemodeledNotificationCreateSubObjects)
                    {
                        AssociationId id = (AssociationId)packet.AID_Int;
                        if (!list.Contains(id))
                        {
                            list.Add(id);
                        }
                    }
                }

                SystemMonitorUpdateArgs args = new SystemMonitorUpdateArgs(_session, null, list, local, ident)
                {
                    AssociationId = associationId,
                    OperationType = OperationType.CreateSubObject,
                    ServerObjectId = create.ServerId,
                    OidOrAlias = create.OID,
                    Subobject = (ObjectType)create.ObjectType_Int,
                    PropertyId = PropertyId.Undefined,
                    User = proUser,
                    WindowsUserName = strUserName,
                    ComputerName = strComputerName,
                    DateTimeStamp = DateTime.Now,
                    ServerObjectPathName = strObjPathName
                };

                FireUpdate(args);

                // Main association added only after the main event, so it appears in the extension
                // events' sibling lists but not in its own.
                list.Add(associationId);
                if (create.RemodeledNotificationCreateSubObjects != null)
                {
                    foreach (Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationCreateSubObject packet in create.RemodeledNotificationCreateSubObjects)
                    {
                        AssociationId id2 = (AssociationId)packet.AID_Int;
                        List<AssociationId> reducedList = new List<AssociationId>(list);
                        reducedList.Remove(id2);

                        SystemMonitorUpdateArgs args2 = new SystemMonitorUpdateArgs(_session, null, reducedList, local, ident)
                        {
                            AssociationId = id2,
                            OperationType = OperationType.CreateSubObject,
                            ServerObjectId = create.ServerId,
                            OidOrAlias = packet.OID,
                            Subobject = (ObjectType)packet.ObjectType_Int,
                            PropertyId = PropertyId.Undefined,  //NOTE: if undefinedid is needed for monitor dialog
                            User = proUser,
                            WindowsUserName = strUserName,
                            ComputerName = strComputerName,
                            DateTimeStamp = DateTime.Now,
                            ServerObjectPathName = strObjPathName
                        };

                        FireUpdate(args2);
                    }
                }
            }
        }

        /// <summary>
        /// Packets waiting for delivery; this queue object is also the lock that guards _bDraining.
        /// </summary>
        readonly Queue<SystemMonitorUpdateArgs> _packets = new Queue<SystemMonitorUpdateArgs>();
        /// <summary>
        /// True while one caller is draining the queue; read and written only under the lock on
        /// _packets.
        /// </summary>
        bool _bDraining;

        /// <summary>
        /// Queues a packet from the server callback and delivers queued packets in arrival order;
        /// a callback that arrives while another is delivering only adds its packet.
        /// </summary>
        internal void EnquePacket(SystemMonitorUpdateArgs args)
        {
            lock (_packets)
            {
                _packets.Enqueue(args);
                // Another caller is already draining and will deliver this packet, so this call
                // returns at once. This also covers a handler calling back in on the same thread:
                // the lock is re-entrant, and the outer loop picks the packet up next.
                if (_bDraining)
                    return;
                _bDraining = true;
            }
            // The loop takes the lock only to dequeue, so handlers never run while it is held and
            // other threads can keep enqueuing.
            while (true)
            {
                SystemMonitorUpdateArgs next;
                lock (_packets)
                {
                    // Clearing the flag inside the same lock as the empty check means a packet
                    // enqueued right afterwards is drained by its own caller instead of left
                    // waiting.
                    if (_packets.Count == 0)
                    {
                        _bDraining = false;
                        return;
                    }
                    next = _packets.Dequeue();
                }
                // FireUpdate catches handler exceptions, so one failing handler neither ends this
                // loop nor leaves _bDraining set.
                FireUpdate(next);
            }
        }

        /// <summary>
        /// Delivers one event only if the monitor is started and has subscribers; checking Started
        /// here too drops queued packets after Stop.
        /// </summary>
        internal void FireUpdate(SystemMonitorUpdateArgs args)
        {
            try{
                if (Started)
                {
                    if (Update != null)
                    {
                        // When the session requires it, the handler call is wrapped in a
                        // SendOrPostCallback and passed to SendCallback; the callback ignores its
                        // state argument and uses the captured args.
                        if (_session.NeedSendOrPostCallback)
                        {
                            System.Threading.SendOrPostCallback send = (object b) =>
                                {
                                    Update(this, args);
                                };
                            _session.SendCallback(send);
                        }
                        else
                        {
                            Update(this, args);
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                // Exceptions from handlers or from the dispatch are logged at Exc level and
                // swallowed, so callers never see them.
                Logger.DoLog("ISystemMonitor:FireUpdate callback got exception: " + exc, Logger.LogLevel.Exc);
            }

        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only drops the session reference; it neither stops the monitor nor removes Update
        /// subscribers.
        /// </summary>
        public void Dispose()
        {
            _session = null;
        }

        #endregion

        #region IProxy Members

        /// <summary>
        /// Returns null, so this monitor exposes no underlying proxy object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return null;
        }

        #endregion
    }
}
