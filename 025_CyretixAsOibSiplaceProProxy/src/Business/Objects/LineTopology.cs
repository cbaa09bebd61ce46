using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary><par>Complete implementation of an object of type 'LineTopology' on the client.
    /// It stores a local state of the object and can be used to access and update data.
    /// Before using the object to read or update data it needs to be loaded or created. a special
    /// collection provides a way to increase performance when retrieving a huge number of items.
    /// </par></summary>  
    [Serializable()]
    public sealed class LineTopology: NonServerObjectBase,IDeserializationCallback, IProxy, IUndo
    {
        private ListProxy<LineSection> _fieldLineSections;

        #region IDeserializationCallback Members

        /// <summary>
        /// The session is restored first, because the parent and child links rebuilt during
        /// deserialization depend on it.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            //Set session again, we need to do it because parent / child relations are loaded on deserializing
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            if ((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            //Set Back references
            SetParentsAfterDeserialization();
        }

        #endregion

        #region constructors
        #region automatic created overloaded constructors 
        /// <summary>Constructor for root level object. Only use it when using one session of OIB.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LineTopology(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LineTopology()
        {
            // You should not call this constructor yourself
            // Please use the parameterized constructor with Session  as parameter.

            if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology()");

            // This is the shared retry pattern. When the service is marked dead and the session is
            // not initializing, a live check runs and may advance retry. A CommunicationException
            // or SocketException is passed to the error helper, which also advances retry. Any
            // other exception is logged and rethrown. If every attempt fails, the loop simply ends
            // with no data loaded and no exception.
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        continue;
                    }
                    //Use factory LineTopology.Create() method to create LineTopology object proxy.
                    LoadData(GetChannel().Create());
                    // A successful call marks the service alive again, so later calls skip the
                    // live check.
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LineTopology(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }          
        }

        /// <summary>For normal client session, to create the object at the Root level.</summary>
        /// <param name="session"><see cref="Session"/> to use.</param>
        public LineTopology(Session session)
            : base(session)
        {
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology(ProxyArch.Session session)");
            int retry = 0;
            // Same retry rules as the parameterless constructor. The object stays unloaded if all
            // attempts fail.
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        continue;
                    }
                    //Use factory LineTopology.Create() method to create LineTopology object proxy.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LineTopology(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }          
        }

        /// <summary>Create a new <see cref="LineTopology"/> from the data in <see cref="Contracts.Data.Business.Objects.LineTopology"/> with a specified parent <see cref="IObject"/> and <see cref="Session"/> which are not null.</summary>
        /// <param name="data">Data to load into the object.</param>
        /// <param name="parent">Parent object which has a container for this object.</param>
        /// <param name="session">Session to use.</param>
        /// <exception cref="ArgumentNullException">Parameter parent can not be null. If you have a named object then use <see cref="LineTopology.LineTopology(Contracts.Data.Business.Objects.LineTopology, IObject, AssociationId, Session)"/></exception>
        internal LineTopology(Contracts.Data.Business.Objects.LineTopology data, IObject parent, Session session) : base(session)
        {
            // The parent is set before LoadData, so the load and caching steps below see the
            // correct parent.
            SetParent(parent, false);
            
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>Create a new <see cref="LineTopology"/> from the data in <see cref="Contracts.Data.Business.Objects.LineTopology"/> with a specified parent <see cref="IObject"/>,  aid and <see cref="Session"/> which are not null.</summary>
        /// <param name="data">Data to load into the object.</param>
        /// <param name="parent">Parent object which has a container for this object.</param>
        /// <param name="aid">Association ID the reference is valid for.</param>
        /// <param name="session">Session to use.</param>
        /// <exception cref="ArgumentNullException">Parameter parent can not be null. If you have a named object then use <see cref="LineTopology.LineTopology(Contracts.Data.Business.Objects.LineTopology, IObject, AssociationId, Session)"/></exception>
        internal LineTopology(Contracts.Data.Business.Objects.LineTopology data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);

            LoadData(data);
            // _aid is set after LoadData. It is only used when the association changes.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>For when we get a create notification for this object - the OID will already have been set.</summary>
        /// <param name="notificationCreate">NotificationCreateSubObject for this object.</param>
        /// <param name="parent">Parent of this object.</param>
        /// <param name="session"><see cref="Session"/> object this object belongs to.</param>
        internal LineTopology(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LineTopology);

            // A create notification may carry initial property values, and these are applied
            // before the section list exists.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }


            // The list starts empty and marked loaded. Its contents arrive later through create
            // notifications, routed in ProcessCreateNotification.
            _fieldLineSections = new ListProxy<LineSection>(SessionInstance, this, AssociationId.LineTopology_m_spLineSections, false, false);
            _fieldLineSections.ListAdding +=OnLineSectionsAdding;
            _fieldLineSections.ListRemoving +=OnLineSectionsRemoving;
            _fieldLineSections.ListClearing +=OnLineSectionsClearing;
            _fieldLineSections.ListSwapping +=OnLineSectionsSwapping;
            _fieldLineSections.ListMoving +=OnLineSectionsMoving;

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        internal LineTopology(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LineTopology);

            // The list starts empty, like the one created by the notification constructor. The
            // object counts as loaded at once, with no call to the service.
            _fieldLineSections = new ListProxy<LineSection>(SessionInstance, this, AssociationId.LineTopology_m_spLineSections, false, false);
            _fieldLineSections.ListAdding +=OnLineSectionsAdding;
            _fieldLineSections.ListRemoving +=OnLineSectionsRemoving;
            _fieldLineSections.ListClearing +=OnLineSectionsClearing;
            _fieldLineSections.ListSwapping +=OnLineSectionsSwapping;
            _fieldLineSections.ListMoving +=OnLineSectionsMoving;

            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion
        #endregion
        #region LoadDataFromBase
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other type is ignored without error.
            Contracts.Data.Business.Objects.LineTopology dataT = data as Contracts.Data.Business.Objects.LineTopology;
            if (dataT != null)
            {
                LoadData(dataT);
            }
        }
        #endregion
        #region LoadData

        internal void LoadData(Contracts.Data.Business.Objects.LineTopology data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading LineTopology with OID: {0}", data.OID);
                // A resource object that is already loaded is never reloaded, so later data for it
                // is ignored. Every other object is reloaded, and IsLoaded stays false until the
                // load has finished.
                if (IsLoaded && IsResourceObject)
                    return;

                IsLoaded = false;

                // A negative OID marks an object created on the client; if the session has already
                // learned its server OID, that mapped value replaces it, so the object is cached
                // and found under the server OID. A negative OID with no mapping is kept as it
                // stands.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);
                // The object is cached before the base and section data are loaded, so sections
                // created below can resolve this parent by OID.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                //LineSections - should be a dependentcollection
                if (_fieldLineSections == null)
                {
                    // A resource object gets a list with no association and no change handlers, so
                    // edits to it are never sent to the service. Any other object gets a list
                    // whose Add, Remove, Clear, Swap and Move calls are forwarded to the service.
                    if (IsResourceObject)
                    {
                        _fieldLineSections = new ListProxy<LineSection>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldLineSections = new ListProxy<LineSection>(SessionInstance, this, AssociationId.LineTopology_m_spLineSections, false, false);
                        _fieldLineSections.ListAdding +=OnLineSectionsAdding;
                        _fieldLineSections.ListRemoving +=OnLineSectionsRemoving;
                        _fieldLineSections.ListClearing +=OnLineSectionsClearing;
                        _fieldLineSections.ListSwapping +=OnLineSectionsSwapping;
                        _fieldLineSections.ListMoving +=OnLineSectionsMoving;
                    }

                    if (data.LineSections != null)
                    {
                        foreach (Contracts.Data.Business.Objects.LineSection d in data.LineSections)
                        {
                            LineSection obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineSection, LineSection>(SessionInstance, d, _fieldLineSections, AssociationId.LineTopology_m_spLineSections, false);
                            // AddInternal bypasses the ListAdding event, so loading data from the
                            // service never echoes an add back to it.
                            _fieldLineSections.AddInternal(obj, -1);
                        }
                    }
                }
                else
                {
                    if (data.LineSections != null)
                    {
                        // On a reload the existing proxies are reused where possible. dictExisting
                        // maps a position in the incoming data to the proxy already held for that
                        // item. For example, with incoming items [A, B, C] where only B was held
                        // before, it holds {1: B}, and A and C are fetched or created.
                        Dictionary<int,LineSection> dictExisting = CollectionHelper.GetNewIndexesAndObjects(_fieldLineSections, data.LineSections);
                        List<LineSection> listNew = new List<LineSection>(data.LineSections.Count);

                        int counter = 0;                      
                        foreach (Contracts.Data.Business.Objects.LineSection d in data.LineSections)
                        {
                            LineSection obj = null;
                            if (dictExisting.ContainsKey(counter))
                            {
                                obj = dictExisting[counter];
                                obj.LoadData(d);
                            }
                            else
                            {
                                obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineSection, LineSection>(SessionInstance, d, _fieldLineSections, AssociationId.LineTopology_m_spLineSections, false);
                            }

                            listNew.Add(obj);
                            ++counter;
                        }
                        // The list is replaced in the incoming order in one step. It uses
                        // SyncInternal rather than the public list methods, so the change handlers
                        // are not raised and nothing is sent back to the service.
                        _fieldLineSections.SyncInternal(listNew);
                    }
                    else
                    {
                        // If the data has no sections at all, the local list is emptied, again
                        // without notifying the service.
                        _fieldLineSections.ClearInternal();
                    }
                }
                // Resource objects are also put in the static cache, which deserialization fills
                // the same way.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.LineTopology);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        #endregion
        #region other automatic created object funtions 
        /// <summary>Reload <see cref="LineTopology"/> data from server.</summary>
        public override void Reload()
        {
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology.Reload()");

            int retry = 0;
            // Same retry rules. If every attempt fails, the local state stays as it was.
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        continue;
                    }
                    // The OID, parent and server object IDs together identify this sub-object to
                    // the service.
                    Contracts.Data.Business.Objects.LineTopology data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LineTopology.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }          
        }

        #region ListChange event handlers

        /// <summary>
        /// Each change handler runs inside a session transaction. If the service call throws,
        /// Commit is skipped and the exception reaches the caller of the list operation. Every
        /// handler returns -1.
        /// </summary>
        private int OnLineSectionsAdding(object sender, ListChangeArgs args)
        {
            int returnvalue = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Refuses an item that belongs to a different session before the service is asked
                // to add it by OID.
                ValidateObjectSessionInstances(args.Item);
                GetChannel().LineSectionsAdd(OID, ParentId, ServerObjectId, ((LineSection)args.Item).OID);
                ts.Commit();
            }
            return returnvalue;
        }

        private int OnLineSectionsRemoving(object sender, ListChangeArgs args)
        {
            int returnvalue = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The service removes by position, so the index is read while the item is still in
                // the local list.
                GetChannel().LineSectionsRemove(OID, ParentId, ServerObjectId, LineSections.IndexOf((LineSection)args.Item));
                ts.Commit();
            }
            return returnvalue;
        }

        private int OnLineSectionsClearing(object sender, ListChangeArgs args)
        {
            int returnvalue = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                GetChannel().LineSectionsClear(OID, ParentId, ServerObjectId);
                ts.Commit();
            }
            return returnvalue;
        }

        private int OnLineSectionsSwapping(object sender, ListChangeArgs args)
        {
            int returnvalue = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed to the service as received.
                GetChannel().LineSectionsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return returnvalue;
        }

        private int OnLineSectionsMoving(object sender, ListChangeArgs args)
        {
            int returnvalue = -1;
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                GetChannel().LineSectionsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return returnvalue;
        }



        #endregion

        #endregion
        #region LineSections

        /// <summary><par>Sections of a production line, which can be used for grouping line devices into a logical of physical section.</par></summary>      
        [Documentation("Sections of a production line, which can be used for grouping line devices into a logical of physical section.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("LineSection", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Architecture.Types.PropertyType.Collection)]
        public ListProxy<LineSection> LineSections
        {
            get
            {
                return _fieldLineSections;
            }
        }
        #endregion

        #region special operation functions 

        #endregion
        #region customized modelled functions

        /// <summary>This functions receives the first production line section</summary>
        [Model(false)]
        public LineSection FirstProductionLineSection
        {
            get
            {
                LineSection returnValue = null;
                Contracts.Data.Business.Objects.LineSection tmp = null;
            
                int retry = 0;
                // Retry as elsewhere. If every attempt fails, tmp stays null and the property
                // returns null instead of throwing.
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            continue;
                        }
                        tmp = GetChannel().get_FirstProductionLineSectionNi(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("LineTopology:ProxyBiz.LineSection FirstProductionLineSection: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                if (tmp != null)
                {
                    // The returned section is resolved through the session cache, so a section
                    // that is already known comes back as the same instance.
                    returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineSection, LineSection>(SessionInstance, tmp, this, true);
                }
           
                return returnValue;                
            }
        }
    
        /// <summary>This functions receives the device count</summary>
        [Model(false)]
        public int DeviceCount
        {
            get
            {
                int returnValue = 0;
            
                int retry = 0;
                // If every attempt fails, this returns 0, which cannot be told apart from a real
                // count of zero.
                while (retry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            continue;
                        }
                        returnValue = GetChannel().get_DeviceCount(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("LineTopology:int DeviceCount: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return returnValue;                
            }
        }
                   
        #endregion

        #region own additions and OnUpdatedAssociation

        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology.OnUpdatedAssociation()");

            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                       ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        continue;
                    }
                    // The first argument is OID, like the other channel calls in this class.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LineTopology.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }          
        }
        #endregion

        #region IProxy Members

        /// <summary>
        /// Gets the WCF channel.
        /// </summary>
        private ILineTopology GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.ILineTopology>("ILineTopology", SessionInstance);
        }

        /// <summary>
        /// Gets the WCF channel.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion
        #region process notification functions

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {           
            // Only creations for the sections association go to the list. Any other association
            // goes to the custom hook.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                case AssociationId.LineTopology_m_spLineSections:
                    _fieldLineSections.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Look within this object and its children
            if (_fieldLineSections.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;

            // Look within custom specifics
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // No property ID is handled here, so every packet goes to the custom hook, one packet
            // at a time and in the order given.
            foreach (NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
            {
                int version = updatePacket.Version;
                PropertyId pid = (PropertyId)updatePacket.PropertyId_Int;
                switch (pid)
                {
                        default:                   
                           OnCustomProcessUpdateNotification(updatePacket);
                           break;
                }
            }
        }
        #endregion

        #region server object search functions

        /// <summary><para>See <see cref="IObject.FindObject"></see></para></summary>
        public override IObject FindObject(int nOid)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology[{1}]:FindObject({0})", nOid, OID);

            try
            {
                returnValue = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnValue != null)
                    Logger.DoLog("LineTopology[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
                else
                    Logger.DoLog("LineTopology[{1}].FindObject({0}) did not find Object", nOid, OID);
            }

            return returnValue;
        }

        /// <summary><para>See <see cref="IObject.FindObjectDeep"></see></para></summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology[{1}]:FindObjectDeep({0})", nOid, OID);

            try
            {
                returnValue = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnValue != null)
                    Logger.DoLog("LineTopology[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
                else
                    Logger.DoLog("LineTopology[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return returnValue;
        }

        /// <summary><para>See <see cref="IObject.GetChildServerObjects"></see></para></summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // This is checked before the try block, so the count logged in finally never reads a
            // null dictionary.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("LineTopology[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary><para>See <see cref="IObject.GetChildSubObjects"></see></para></summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary><para>See <see cref="IObject.FindServerObject"></see></para></summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology[{1}]:FindServerObject({0})", nServerObjectId, OID);

            try
            {
                returnValue = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnValue != null)
                    Logger.DoLog("LineTopology[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, OID);
                else
                    Logger.DoLog("LineTopology[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }

            return returnValue;
        }

        /// <summary><para>See <see cref="IObject.IsReferencedInHierarchy"></see></para></summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool returnValue = false;

            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LineTopology[{1}]:IsReferencedInHierarchy({0})", nOid, OID);

            try
            {
                returnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("LineTopology[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
            }
            return returnValue;
        }

        #endregion

        #region IUndo Members

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is undone. The value returned by the custom
            // hook is written back into that property.
            UndoProperty undoProperty = operation[0];
            PropertyId pid = undoProperty.Id;
            object val = undoProperty.Value;

            switch (pid)
            {                
                default:                 
                        val = OnCustomUndo(pid, val);
                        break;
            }

            undoProperty.Value = val;
        }

        #endregion


        #region Custom InternalFindObject and InternalGetChildServerObjects methods

        /// <summary><para>See <see cref="IObject.InternalFindObject"/> for an explanation on internal Find functions.</para>
        ///<para>Also see <see cref="FindObject"/> and <seealso cref="FindObjectDeep"/></para>
        /// </summary>
        /// <param name="nOid">Object ID of the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> (currency between client and RFCKS server) to locate. All collections in the hierarchy are searched. </param>
        /// <returns>Reference to the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> having the oid, provided as an argument, or null if no such <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> can be found in this structure. Note that it is improper to use this return value directly - you must cast it to an appropriate type.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Search order is this object, then the items in the list, then the list itself,
                // then the custom hook. The first match wins.
                if (OID == nOid)
                {
                    return this;
                }

                IObject returnValue = null;
                if (_fieldLineSections!= null)
                {
                    returnValue = ((InternalIObject)_fieldLineSections).InternalFindObject(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                    else if (((IObject)_fieldLineSections).OID == nOid)
                    {
                        return _fieldLineSections;
                    }
                }
                returnValue = OnInternalFindObject(nOid);

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary><para>See <see cref="IObject.InternalFindObjectDeep"/> for an explanation on internal Find functions.</para>
        /// <para>Also see <see cref="FindObject"/> and <seealso cref="FindObjectDeep"/></para>
        /// </summary>
        /// <param name="nOid">Object ID of the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> (currency between client and RFCKS server) to locate. All collections in the hierarchy are searched. </param>
        /// <returns>Reference to the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> having the oid, provided as an argument, or null if no such <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> can be found in this structure. Note that it is improper to use this return value directly - you must cast it to an appropriate type.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            { 
                IObject returnValue = null;

                if (OID == nOid)
                {
                    return this;
                }

                if (_fieldLineSections!= null)
                {
                    returnValue = ((InternalIObject)_fieldLineSections).InternalFindObjectDeep(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                    else if (((IObject)_fieldLineSections).OID == nOid)
                    {
                        return _fieldLineSections;
                    }
                }
                returnValue = OnInternalFindObjectDeep(nOid);
         
                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


        /// <summary><para>See <see cref="IObject.InternalFindServerObject"/> for an explanation on internal Find functions.</para>
        /// <para>Also see <see cref="FindServerObject"/></para>
        /// </summary>
        /// <param name="nServerObjectId">Server-side ID (assigned by the Kernel) of the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> (oid is client side id)</param>
        /// <returns>Reference to the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> having the ServerObjectId (ROID), provided as an argument, or null if no such <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase"/> can be found in this structure. Note that it is improper to use this return value directly - you must cast it to an appropriate type.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject returnValue = null;
                // The object's own OID is not compared here, because this searches only by server
                // object ID.
                if (this._fieldLineSections!= null)
                {
                    returnValue = ((InternalIObject)this._fieldLineSections).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                }

                returnValue = OnInternalFindServerObject(nServerObjectId);

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            { 
                // The level is raised once here, so every child is reported one level below this
                // object.
                nHierarchyLevel++;

                // A resource list is skipped, so its items are never reported as server children.
                if (_fieldLineSections!= null && !((IObject)_fieldLineSections).IsResourceObject)
                {
                    ((InternalIObject)_fieldLineSections).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel,dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// <para>See <see cref="IObject.InternalGetChildSubObjects" /> for an explanation on internal GetChildSubObjects functions.</para>
        /// <para>See <see cref="GetChildSubObjects" />.</para>
        /// </summary>
        /// <param name="childObjects">List of child sub <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase" /> currently retrieved within and below this <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LineTopology" /> instance in the hierarchy.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so a parent always comes before its
                // sections in the list.
                childObjects.Add(this);

                // Resource and named lists are left out, so only dependent sections are collected.
                if (_fieldLineSections!= null && !((IObject)_fieldLineSections).IsResourceObject && !((IObject)_fieldLineSections).IsNamedObject)
                {
                    ((InternalIObject)_fieldLineSections).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary><para>See <see cref="IObject.InternalIsReferencedInHierarchy" /> for an explanation on internal Is functions.</para>
        /// <para>Also this is recursive.</para>
        /// <para>See <see cref="IsReferencedInHierarchy" /> for an non-recursive <see cref="IObject" /> function.</para>
        /// </summary>
        /// <param name="nOid">Object ID of the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase" /> (currency between client and RFCKS server) to check if it is referenced in this hierarchy. All collections in the hierarchy are searched. </param>
        /// <returns><see cref="bool">true</see> if the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase" /> (currency between client and RFCKS server) is referenced in this hierarchy,   <see cref="bool">false</see> otherwise.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldLineSections != null)
                {
                    if (((InternalIObject)_fieldLineSections).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    else if (((IObject)_fieldLineSections).OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LineTopology.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    }    
}
