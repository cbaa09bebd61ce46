/*
 * Panel proxies are built here and kept in step with the server's panel data. The public
 * constructor asks the server to create a panel, retrying on communication or socket failures. The
 * internal constructors build an instance from data already received, from a create notification,
 * or with no data at all. LoadData copies the scalar fields under LockObject and then reconciles
 * the child-panel dictionary, the polygon-point list and the two fiducial lists against the
 * incoming data, reusing existing instances where it can. Reload fetches fresh data with the same
 * retry loop, and the collection event handlers send each local change to the server inside a
 * transaction.
 */
using Cyretix.As.Oib.SiplacePro.Types;
#region Using Directives

using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
using PanelData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Panel;
using PanelMatrixData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix;
using PolygonPointData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolygonPoint;
using FiducialListData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialList;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    ///   Panel.
    /// </summary>
    public sealed partial class Panel : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Public Constructors

        /// <summary>
        ///   Initializes a new instance of the Panel class which will create a new instance of an object on the server side and return the object.
        /// </summary>
        public Panel(Session session)
            : base(session)
        {
            // The debug message is only written when debug logging is enabled.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel()");
            }

            // Counts attempts for the retry loop. Inside the loop it only changes through the ref
            // calls to ReliableChannelHelper, so those calls decide when the retries run out. The
            // loop otherwise ends through the break after a successful create.
            int resultRetry = 0;
            while (resultRetry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the session is marked dead and is not initializing, no create is sent;
                    // the attempt is spent on an alive check instead. During initialization the
                    // create goes ahead even if the service is flagged as not alive.
                    if (SessionInstance.IsServiceAlive == false &&
                        SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref resultRetry);
                    }
                    else
                    {
                        // Asks the server to create the panel, then loads its reply into this
                        // instance, which gives the proxy its OID and fields.
                        var notificationCreate = GetChannel().Create();
                        LoadData(notificationCreate);
                        // A successful round trip marks the service alive again, so later calls
                        // take the direct path instead of the alive check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    // A communication failure goes to the shared helper with the retry counter,
                    // and the loop then tries again unless the counter has reached the maximum.
                    ReliableChannelHelper.HandleCommunicationError(ref resultRetry, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    // Socket failures get the same retry handling as communication failures.
                    ReliableChannelHelper.HandleCommunicationError(ref resultRetry, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any other exception is logged and rethrown with its original stack, so it
                    // ends the constructor without further retries.
                    Logger.DoLog("Panel(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a proxy from panel data already received. It is the only constructor here that
        /// passes true to SetParent. Registration in the parent's sub-object cache comes after
        /// LoadData, so the OID that LoadData sets is already in place.
        /// </summary>
        internal Panel(PanelData data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor, but it passes false to SetParent and records the
        /// association id after the data is loaded.
        /// </summary>
        internal Panel(PanelData data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            this._aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Builds the proxy from a create notification that the base class also receives. The
        /// object type is set before any embedded update notification is processed. No LoadData
        /// runs here, so the collections are created empty and wired up directly.
        /// </summary>
        internal Panel(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.Panel);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // A one-element list holding false, the same argument every DictionaryProxy in this
            // file gets.
            List<bool> readOnly = new List<bool>();
            readOnly.Add(false);
            this._fieldChildPanels = new DictionaryProxy<string, PanelMatrix>(SessionInstance, this, AssociationId.Panel_m_spChildPanels, false, readOnly);
            // With these handlers attached, adding, removing or clearing child panels on the proxy
            // calls the server through the handlers below.
            this._fieldChildPanels.DictionaryAdding += new DictionaryChangeEvent(this.OnChildPanelsAdding);
            this._fieldChildPanels.DictionaryRemoving += new DictionaryChangeEvent(this.OnChildPanelsRemoving);
            this._fieldChildPanels.DictionaryClearing += new DictionaryChangeEvent(this.OnChildPanelsClearing);
            // Polygon points get handlers for add, remove, clear, swap and move, so each of these
            // list operations is sent to the server.
            this._fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, AssociationId.Panel_m_spPolygonPoints, false, false);
            this._fieldPolygonPoints.ListAdding += new ListChangeEvent(this.OnPolygonPointsAdding);
            this._fieldPolygonPoints.ListRemoving += new ListChangeEvent(this.OnPolygonPointsRemoving);
            this._fieldPolygonPoints.ListClearing += new ListChangeEvent(this.OnPolygonPointsClearing);
            this._fieldPolygonPoints.ListSwapping += new ListChangeEvent(this.OnPolygonPointsSwapping);
            this._fieldPolygonPoints.ListMoving += new ListChangeEvent(this.OnPolygonPointsMoving);

            // Marked loaded by hand because no LoadData call ran to set the flag.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds an empty panel under a parent with the given association id. It has no fiducial
        /// lists and no placement-list data, and its collections are empty but already forward
        /// changes to the server.
        /// </summary>
        internal Panel(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.Panel);

            List<bool> readOnly = new List<bool>();
            readOnly.Add(false);
            this._fieldChildPanels = new DictionaryProxy<string, PanelMatrix>(SessionInstance, this, AssociationId.Panel_m_spChildPanels, false, readOnly);
            this._fieldChildPanels.DictionaryAdding += new DictionaryChangeEvent(this.OnChildPanelsAdding);
            this._fieldChildPanels.DictionaryRemoving += new DictionaryChangeEvent(this.OnChildPanelsRemoving);
            this._fieldChildPanels.DictionaryClearing += new DictionaryChangeEvent(this.OnChildPanelsClearing);
            this._fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, AssociationId.Panel_m_spPolygonPoints, false, false);
            this._fieldPolygonPoints.ListAdding += new ListChangeEvent(this.OnPolygonPointsAdding);
            this._fieldPolygonPoints.ListRemoving += new ListChangeEvent(this.OnPolygonPointsRemoving);
            this._fieldPolygonPoints.ListClearing += new ListChangeEvent(this.OnPolygonPointsClearing);
            this._fieldPolygonPoints.ListSwapping += new ListChangeEvent(this.OnPolygonPointsSwapping);
            this._fieldPolygonPoints.ListMoving += new ListChangeEvent(this.OnPolygonPointsMoving);

            this._aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion Public Constructors


        #region Internal Methods

        /// <summary>
        /// Accepts base-typed data but loads only PanelData; any other type is ignored without
        /// error.
        /// </summary>
        internal override void LoadDataFromBase(ObjectBaseData data)
        {
            var concreteData = data as PanelData;
            if (concreteData != null)
            {
                LoadData(concreteData);
            }
        }

        /// <summary>
        /// Fills or refreshes this proxy from server data. The whole load runs under LockObject, so
        /// concurrent loads of the same panel are serialized.
        /// </summary>
        internal void LoadData(PanelData data)
        {
            lock (LockObject)
            {
                // A resource object that has already loaded ignores every later load, including
                // those from Reload.
                if (IsLoaded && IsResourceObject)
                    return;
                Logger.DoLog("Loading Panel with OID: {0}", data.OID);

                // IsLoaded stays false for the whole load and is only set back to true at the end.
                // If an exception escapes partway through, the flag stays false.
                IsLoaded = false;

                // Negative OIDs that appear in the session's MapOids are replaced by the mapped
                // id. The incoming data object is changed in place. For example, OID -5 mapped to
                // 1200 makes both data.OID and this proxy's OID 1200.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

                this._fieldColor = data.Color;
                // The integers are cast straight to enums with no range check, so an unknown
                // server value becomes an undefined enum value rather than an error.
                this._fieldCoordSys = (CoordSys)data.CoordSys_Int;
                this._fieldOffsetZeroPointX = data.OffsetZeroPointX;
                this._fieldOffsetZeroPointY = data.OffsetZeroPointY;
                this._fieldHeight = data.Height;
                this._fieldTransparent = data.Transparent;
                this._fieldTransparencyLevel = data.TransparencyLevel;
                this._fieldCorrectionMethod = (PositionCorrectionMethod)data.CorrectionMethod_Int;
                this._fieldCountAsAssembledPCB = data.CountAsAssembledPCB;
                this._fieldAngle = data.Angle;
                this._fieldOffsetX = data.OffsetX;
                this._fieldOffsetY = data.OffsetY;
                // The panel is put in the object cache under its final OID before the base data
                // and the sub-objects are loaded.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

                base.LoadData(data);

                // On first load the dictionary is created. A resource object gets a proxy with no
                // association id and no change handlers, so its edits are not sent to the server.
                if (this._fieldChildPanels == null)
                {
                    List<bool> readOnly = new List<bool>();
                    readOnly.Add(false);

                    if (IsResourceObject)
                    {
                        this._fieldChildPanels = new DictionaryProxy<string, PanelMatrix>(SessionInstance, this, false, readOnly);
                    }
                    else
                    {
                        this._fieldChildPanels = new DictionaryProxy<string, PanelMatrix>(SessionInstance, this, AssociationId.Panel_m_spChildPanels, false, readOnly);
                        this._fieldChildPanels.DictionaryAdding += new DictionaryChangeEvent(this.OnChildPanelsAdding);
                        this._fieldChildPanels.DictionaryRemoving += new DictionaryChangeEvent(this.OnChildPanelsRemoving);
                        this._fieldChildPanels.DictionaryClearing += new DictionaryChangeEvent(this.OnChildPanelsClearing);
                    }

                    // A null ChildPanels on first load leaves the new dictionary empty.
                    if (data.ChildPanels != null)
                    {
                        foreach (var kvp in data.ChildPanels)
                        {
                            string key = kvp.Key;
                            string localKey1 = key;
                            var data1 = kvp.Value;
                            // Each matrix is fetched from the session or created, with the
                            // dictionary as its parent.
                            PanelMatrix newTmp1 = ObjectInstanceHelper.GetOrCreateNonserver<PanelMatrixData, PanelMatrix>(SessionInstance, data1, _fieldChildPanels, AssociationId.Panel_m_spChildPanels, false);
                            _fieldChildPanels.AddInternal(localKey1, newTmp1, -1);
                        }
                    }
                }
                else
                {
                    // On later loads the existing dictionary is reconciled in place, so outside
                    // references to ChildPanels keep seeing the same instance.
                    if (data.ChildPanels != null)
                    {

                        Dictionary<string, PanelMatrixData> itemsToBeAdded;
                        // The helper returns the entries whose keys are to be removed and fills
                        // itemsToBeAdded through the out parameter.
                        Dictionary<string, PanelMatrix> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(this._fieldChildPanels, data.ChildPanels, out itemsToBeAdded);

                        foreach (var kvp in data.ChildPanels)
                        {
                            string key = kvp.Key;
                            string localKey2 = key;
                            var data2 = kvp.Value;
                            // GetOrCreateNonserver runs for every incoming entry, even when its
                            // key is left untouched below.
                            PanelMatrix newTmp2 = ObjectInstanceHelper.GetOrCreateNonserver<PanelMatrixData, PanelMatrix>(SessionInstance, data2, this._fieldChildPanels, AssociationId.Panel_m_spChildPanels, false);

                            // A key that is not present yet is added. A key listed in
                            // itemsToBeAdded is replaced by removing it and then re-adding it. Any
                            // other existing key keeps its current value.
                            if (!this._fieldChildPanels.ContainsKey(localKey2))
                            {
                                this._fieldChildPanels.AddInternal(localKey2, newTmp2, -1);
                            }

                            else if (itemsToBeAdded.ContainsKey(localKey2))
                            {
                                this._fieldChildPanels.RemoveInternal(localKey2);
                                this._fieldChildPanels.AddInternal(localKey2, newTmp2, -1);
                            }
                        }

                        // Removals run only after every incoming key has been handled.
                        foreach (var kvp in itemsToBeRemoved)
                        {
                            this._fieldChildPanels.RemoveInternal(kvp.Key);
                        }

                        // Each removed matrix has its parent set back to the dictionary and is
                        // registered again in the sub-object cache. A null value is skipped.
                        foreach (var kvp in itemsToBeRemoved)
                        {
                            if (kvp.Value != null)
                            {
                                kvp.Value.SetParent(_fieldChildPanels, false);
                                kvp.Value.AddToServerObjectSubObjectCache(_fieldChildPanels);
                            }

                        }
                    }
                    else
                    {
                        // Null ChildPanels on a later load means empty, so the dictionary is
                        // cleared rather than kept.
                        this._fieldChildPanels.ClearInternal();
                    }
                }
                // If the current fiducial list has the same OID and object type as the incoming
                // one, it is reloaded in place and keeps its instance. Otherwise a matching
                // instance is fetched or created. A null in the data drops the reference.
                if (data.FiducialList != null)
                {
                    if (this._fieldFiducialList != null && this._fieldFiducialList.OID == data.FiducialList.OID && (int)this._fieldFiducialList.ObjectType == data.FiducialList.ObjectType_Int)
                    {
                        this._fieldFiducialList.LoadData(data.FiducialList);
                    }
                    else
                    {
                        this._fieldFiducialList = ObjectInstanceHelper.GetOrCreateNonserver<FiducialListData, FiducialList>(SessionInstance, data.FiducialList, this, AssociationId.Panel_m_spFiducialList, false);
                    }
                }
                else
                {
                    this._fieldFiducialList = null;
                }
                // Polygon points follow the same first-load pattern as the child panels. Resource
                // objects get an unhooked list, and other panels get one that forwards its changes
                // to the server.
                if (this._fieldPolygonPoints == null)
                {
                    if (IsResourceObject)
                    {
                        this._fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        this._fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, AssociationId.Panel_m_spPolygonPoints, false, false);
                        this._fieldPolygonPoints.ListAdding += new ListChangeEvent(this.OnPolygonPointsAdding);
                        this._fieldPolygonPoints.ListRemoving += new ListChangeEvent(this.OnPolygonPointsRemoving);
                        this._fieldPolygonPoints.ListClearing += new ListChangeEvent(this.OnPolygonPointsClearing);
                        this._fieldPolygonPoints.ListSwapping += new ListChangeEvent(this.OnPolygonPointsSwapping);
                        this._fieldPolygonPoints.ListMoving += new ListChangeEvent(this.OnPolygonPointsMoving);
                    }

                    if (data.PolygonPoints != null)
                    {
                        foreach (var data3 in data.PolygonPoints)
                        {
                            var newTmp3 = ObjectInstanceHelper.GetOrCreateNonserver<PolygonPointData, PolygonPoint>(SessionInstance, data3, _fieldPolygonPoints, AssociationId.Panel_m_spPolygonPoints, false);
                            // Points are appended in the order the data lists them.
                            _fieldPolygonPoints.AddInternal( newTmp3, -1);
                        }
                    }
                }
                else
                {
                    if (data.PolygonPoints != null)
                    {
                        // The helper maps positions in the incoming list to proxy instances that
                        // can be reused. For example, with three incoming points and a map holding
                        // positions 0 and 2, those two instances are reloaded, position 1 is
                        // fetched or created, and tmplist1 ends up with three points in data
                        // order.
                        Dictionary<int, PolygonPoint> newIndexesAndObjects1 = CollectionHelper.GetNewIndexesAndObjects(this._fieldPolygonPoints, data.PolygonPoints);
                        List<PolygonPoint> tmplist1 = new List<PolygonPoint>(data.PolygonPoints.Count);

                        int i = 0;
                        foreach (var data4 in data.PolygonPoints)
                        {
                            PolygonPoint newTmp4 = null;
                            if (newIndexesAndObjects1.ContainsKey(i))
                            {
                                newTmp4 = newIndexesAndObjects1[i];
                                newTmp4.LoadData(data4);
                            }
                            else
                            {
                                newTmp4 = ObjectInstanceHelper.GetOrCreateNonserver<PolygonPointData, PolygonPoint>(SessionInstance, data4, this._fieldPolygonPoints, AssociationId.Panel_m_spPolygonPoints, false);
                            }
                            tmplist1.Add(newTmp4);
                            i++;
                        }

                        // The list is synced in one step from the fully built list, instead of
                        // being changed one item at a time.
                        this._fieldPolygonPoints.SyncInternal(tmplist1);
                    }
                    else
                    {
                        // Null PolygonPoints on a later load clears the list.
                        this._fieldPolygonPoints.ClearInternal();
                    }
                }
                // Height measurement points use the same type and the same rules as the fiducial
                // list: reload in place when OID and object type match, fetch or create otherwise,
                // and clear on null.
                if (data.HeightMeasurementPoints != null)
                {
                    if (this._fieldHeightMeasurementPoints != null && this._fieldHeightMeasurementPoints.OID == data.HeightMeasurementPoints.OID && (int)this._fieldHeightMeasurementPoints.ObjectType == data.HeightMeasurementPoints.ObjectType_Int)
                    {
                        this._fieldHeightMeasurementPoints.LoadData(data.HeightMeasurementPoints);
                    }
                    else
                    {
                        this._fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserver<FiducialListData, FiducialList>(SessionInstance, data.HeightMeasurementPoints, this, AssociationId.Panel_m_spHeightMeasurementPoints, false);
                    }
                }
                else
                {
                    this._fieldHeightMeasurementPoints = null;
                }
                // Only the placement list's OID is kept. The cached object is set to null, so it
                // is resolved again from the new id.
                this._fieldPlacementListId.SetOID(data.PlacementList, SessionInstance);
                this._fieldPlacementList = null;
                // Resource objects are also put in the static non-server cache, the same set that
                // makes later loads return early.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }
                // The object type is set again after the base class has loaded its data.
                UpdateObjectType(ObjectType.Panel);

                // The completion hook runs while IsLoaded is still false and the lock is still
                // held.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Fetches the current panel from the server by OID, parent id and server object id, then
        /// loads it with the same retry loop and error handling as the public constructor. For a
        /// loaded resource object the fetched data is dropped, because LoadData returns early.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel.Reload()");
            }

            int resultRetry = 0;
            while (resultRetry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false &&
                        SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref resultRetry);
                    }
                    else
                    {
                        // The server is addressed by OID, ParentId and ServerObjectId, so all
                        // three must already be set by an earlier load.
                        var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref resultRetry, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref resultRetry, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Panel.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion


        #region EventHandlers

        /// <summary>
        /// Each handler makes its server call inside a TransactionScope and commits only after the
        /// call returns. If the call throws, the scope is disposed without a commit and the
        /// exception propagates. Each handler returns -1.
        /// </summary>
        private int OnChildPanelsAdding(Object sender, DictionaryChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // The value must belong to this panel's session before its OID is sent to the
                // server.
                ValidateObjectSessionInstances(args.Value);
                // The key is sent as a string and the value as its PanelMatrix OID, so any other
                // types fail the cast.
                GetChannel().ChildPanelsAdd(OID, ParentId, ServerObjectId, (string)args.Key, ((PanelMatrix)args.Value).OID);
                transaction.Commit();
            }
            return result;
        }

        private int OnChildPanelsRemoving(Object sender, DictionaryChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // Removal goes to the server by key alone.
                GetChannel().ChildPanelsRemove(OID, ParentId, ServerObjectId, (string)args.Key);
                transaction.Commit();
            }
            return result;
        }

        private int OnChildPanelsClearing(Object sender, DictionaryChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // The clear goes to the server as one call, not as separate removals.
                GetChannel().ChildPanelsClear(OID, ParentId, ServerObjectId);
                transaction.Commit();
            }
            return result;
        }

        private int OnPolygonPointsAdding(Object sender, ListChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().PolygonPointsAdd(OID, ParentId, ServerObjectId, ((PolygonPoint)args.Item).OID);
                transaction.Commit();
            }
            return result;
        }

        private int OnPolygonPointsRemoving(Object sender, ListChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // The server removes by position, so the point's index is looked up in the current
                // PolygonPoints list at the time the handler runs.
                GetChannel().PolygonPointsRemove(OID, ParentId, ServerObjectId, PolygonPoints.IndexOf((PolygonPoint)args.Item));
                transaction.Commit();
            }
            return result;
        }

        private int OnPolygonPointsClearing(Object sender, ListChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // Clearing is sent as a single server call.
                GetChannel().PolygonPointsClear(OID, ParentId, ServerObjectId);
                transaction.Commit();
            }
            return result;
        }

        private int OnPolygonPointsSwapping(Object sender, ListChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 from the event are passed unchanged to the server swap.
                GetChannel().PolygonPointsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                transaction.Commit();
            }
            return result;
        }
        private int OnPolygonPointsMoving(Object sender, ListChangeArgs args)
        {
            int result = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed unchanged to the server move, in the same order as
                // for the swap.
                GetChannel().PolygonPointsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                transaction.Commit();
            }
            return result;
        }
        #endregion

        /// <summary>
        ///   Panel collection (child panels). Use this object property link to the PanelCollection, which works with PanelMatrix objects.  PanelMatrix objects are used when either a Board or a Panel on a Board contains one or more instances of the same Panel.
        /// </summary>
        [Documentation("Panel collection (child panels). Use this object property link to the PanelCollection, which works with PanelMatrix objects.  PanelMatrix objects are used when either a Board or a Panel on a Board contains one or more instances of the same Panel.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
        [CollectionType("PanelMatrix", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        public DictionaryProxy<string, PanelMatrix> ChildPanels
        {
            // Once it has been created, the dictionary is reconciled in place by LoadData rather
            // than replaced, so this property returns the same instance across reloads.
            get { return this._fieldChildPanels; }
        }
    }
}
