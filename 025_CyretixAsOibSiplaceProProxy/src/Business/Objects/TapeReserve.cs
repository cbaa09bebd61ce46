/*
 * Client-side proxy for a tape reserve that lives in a remote service. It mirrors four primitive
 * settings, a feeder offset, a component reference resolved on demand, a reserve type and a map of
 * verification attributes, and it sends each change to the service channel. An instance is built
 * in one of three ways: by asking the service to create a new object, from a data contract handed
 * down by a parent, or from a server create notification. The contract paths run through LoadData,
 * which fills the fields and registers the proxy in the session's object cache. Setters and remote
 * queries share one retry loop: it checks session liveness, calls the channel, and passes
 * communication and socket errors to a helper that advances the retry counter by ref. Setters
 * record old values for rollback so Undo can swap them back, server notifications update fields
 * and child links directly, and the Find and GetChild methods walk the children in a fixed order.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.Runtime.Serialization;

using ProxyArch    = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBase    = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyData    = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using ProxyService = Cyretix.As.Oib.SiplacePro.Contracts.Service;
using ProxyBiz     = Cyretix.As.Oib.SiplacePro.Proxy.Business;

using Cyretix.As.Oib.SiplacePro.Proxy;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

using ProxyLogger = Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Proxy.Logging;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
     //#####################################################################
     //# TAPERESERVE CLASS
     //#####################################################################
        
    [Serializable]
    public sealed class TapeReserve : NonServerObjectBase, IReserve, IObject, IDeserializationCallback, IProxy, IUndo
    {
        //#####################################################################
        //# **** MEMBER DECLARATIONS ****
        //#####################################################################

        private FeederOffset _fieldFeederOffset;
        /// <summary>
        /// Cached Component instance for the reference held in _fieldComponentId. It stays null
        /// until something resolves the coupler, and every LoadData resets it to null so the next
        /// read resolves it again from the possibly changed OID.
        /// </summary>
        private Component _fieldComponent;
        /// <summary>
        /// Keyed by VerificationAttributeType. It is created on the first LoadData or in the
        /// notification-driven constructors. For non-resource objects it is wired to the three
        /// handlers below, which send each add, remove and clear to the service.
        /// </summary>
        private DictionaryProxy<VerificationAttributeType, VerificationAttribute> _fieldVerificationAttributes;
        /// <summary>
        /// Set only in LoadData, where the contract's numeric object type picks one of three
        /// concrete reserve type classes. A delete notification for its OID clears it.
        /// </summary>
        private IReserveType _fieldReserveType;
        /// <summary>
        /// This and the next three primitive fields mirror server values. A setter writes its field
        /// only after the channel call returns, while LoadData, update notifications and Undo write
        /// them directly without contacting the service.
        /// </summary>
        private Int32 _fieldTapePitch = 0;
        private Boolean _fieldComponentIsFixed = false;
        private Int32 _fieldCycleTime = 0;
        private Int32 _fieldHeadWaitTime = 0;
        /// <summary>
        /// Holds the referenced component as an OID rather than an object. The Component getter and
        /// the deep search and child-collection methods turn it into an instance on demand. It is
        /// readonly because LoadData and update notifications only re-point the coupler's OID and
        /// never replace the coupler itself.
        /// </summary>
        private readonly Coupler _fieldComponentId = new Coupler();

        /// <summary>
        /// Constructor (mandatory parameter provided)
        /// </summary>
        /// <remarks>
        /// This constructor only works when connecting to one SPI adapter. 
        /// Please use TapeReserve(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TapeReserve(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TapeReserve(Nullable<int> nTapePitch,
                           Nullable<bool> bComponentIsFixed,
                           Nullable<int> nCycleTime,
                           Nullable<int> nHeadWaitTime)
        {
            // Uses the parameterless base constructor, so no Session is passed in and
            // SessionInstance is whatever the base class supplies. The Obsolete text limits this
            // overload to a single adapter for that reason.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve(nTapePitch,bComponentIsFixed,nCycleTime,nHeadWaitTime)");
            }
            // The create call runs inside a transaction scope that is committed after the loop. An
            // exception that escapes the loop skips Commit and leaves the scope to its disposal.
            using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                // The loop has no increment. The counter moves only when ForceCheckAlive or
                // HandleCommunicationError receive it by ref, and a successful call leaves through
                // break. The same loop shape recurs in every remote operation in this class.
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // While the session is marked dead and is not initializing, no create call
                        // is made. The helper probes the service instead, and the next pass tries
                        // again if the session came back.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // Only non-null arguments are copied into the contract, so any
                            // argument passed as null keeps the contract's own default. Example:
                            // (5, null, null, null) sends a contract with TapePitch 5 and the
                            // other three values left as constructed.
                            ProxyData.Business.Objects.TapeReserve data = new ProxyData.Business.Objects.TapeReserve();
                            if (nTapePitch != null)
                            {
                                data.TapePitch = (Int32)nTapePitch;
                            }
                            if (bComponentIsFixed != null)
                            {
                                ((ProxyData.Business.Interfaces.IReserve)data).ComponentIsFixed = (Boolean)bComponentIsFixed;
                            }
                            if (nCycleTime != null)
                            {
                                ((ProxyData.Business.Interfaces.IReserve)data).CycleTime = (Int32)nCycleTime;
                            }
                            if (nHeadWaitTime != null)
                            {
                                ((ProxyData.Business.Interfaces.IReserve)data).HeadWaitTime = (Int32)nHeadWaitTime;
                            }

                            // The service creates the object from the initial data and returns its
                            // state. LoadData copies that state into the fields, sets the OID and
                            // registers this proxy in the session cache.
                            this.LoadData(this.GetChannel().CreateWithInitialData(data));
                            // A completed round trip marks the session alive, so later calls on
                            // any proxy sharing this session skip the liveness probe.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // Communication failures are not rethrown here. The helper decides whether
                        // another attempt follows, and it advances the counter through the ref
                        // argument.
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException se)
                    {
                        // Socket errors get the same retry handling as communication errors.
                        ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and rethrown unchanged, so Commit below is
                        // never reached for it.
                        Logger.DoLog("TapeReserve(int? nTapePitch,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Reached once the loop ends, whether it left through break or because the retry
                // counter reached the session's limit.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor (not using any optional parameters)
        /// </summary>
        /// <remarks>
        /// This constructor only works when connecting to one SPI adapter. 
        /// Please use TapeReserve(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TapeReserve(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TapeReserve()
        {
            // Same retry pattern as the overload above, but without a transaction scope and
            // without initial data, so the service creates the object with its own default values.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve()");
            }
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // Create returns the new object's contract, which LoadData copies into
                        // this proxy.
                        this.LoadData(this.GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch(System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("TapeReserve(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Constructor (mandatory parameter provided)
        /// </summary>
        public TapeReserve(Nullable<int> nTapePitch,
                           Nullable<bool> bComponentIsFixed,
                           Nullable<int> nCycleTime,
                           Nullable<int> nHeadWaitTime,
                           Session session)
            : base(session)
        {
            // Matches the first obsolete overload except that the given session goes to the base
            // constructor. Every later channel call, cache registration and retry check therefore
            // uses that session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve(nTapePitch,bComponentIsFixed,nCycleTime,nHeadWaitTime)");
            }
            using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // Null arguments are skipped here too. For example, passing only
                            // nCycleTime as 1000 sends a contract whose CycleTime is 1000 and
                            // whose other values stay at the contract's defaults.
                            ProxyData.Business.Objects.TapeReserve data = new ProxyData.Business.Objects.TapeReserve();
                            if (nTapePitch != null)
                            {
                                data.TapePitch = (Int32)nTapePitch;
                            }
                            if (bComponentIsFixed != null)
                            {
                                ((ProxyData.Business.Interfaces.IReserve)data).ComponentIsFixed = (Boolean)bComponentIsFixed;
                            }
                            if (nCycleTime != null)
                            {
                                ((ProxyData.Business.Interfaces.IReserve)data).CycleTime = (Int32)nCycleTime;
                            }
                            if (nHeadWaitTime != null)
                            {
                                ((ProxyData.Business.Interfaces.IReserve)data).HeadWaitTime = (Int32)nHeadWaitTime;
                            }

                            // The returned contract is loaded before the session is marked alive
                            // and the loop is left.
                            this.LoadData(this.GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // The helper advances retry by ref. If it does not, the same create call
                        // is attempted again on the next pass.
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The log text names this overload so its failures can be told apart from
                        // the obsolete one.
                        Logger.DoLog("TapeReserve(int? nTapePitch,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Committed after the loop ends, on success or once the retry limit is reached.
                transactionScope.Commit();
            }
        }
        
        /// <summary>
        /// Constructor (not using any optional parameters)
        /// </summary>
        public TapeReserve(Session session)
            : base(session)
        {
            // Creates a default server object using the given session. Unlike the overload with
            // parameters, no transaction scope surrounds the call.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve()");
            }
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // The service's default object comes back as a contract and is copied in
                        // by LoadData.
                        this.LoadData(this.GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    // Communication and socket errors are left to the helper, and everything else
                    // is logged and rethrown.
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch(System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("TapeReserve(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        
       /// <summary>
       /// Constructor via parent object (containment), child knows of parent
       /// </summary>
       internal TapeReserve(ProxyData.Business.Objects.TapeReserve data, IObject parent, Session session)
             : base(session)
       {
           // Containment variant: the parent is set with true. The aggregation constructors below
           // pass false, and only this constructor does not assign _aid.
           this.SetParent(parent, true);

           // The contract is loaded before the object joins the parent's sub-object cache, so the
           // cache entry is made with the OID that LoadData set.
           this.LoadData(data);
           // Registers this reserve in the parent's sub-object cache.
           this.AddToServerObjectSubObjectCache(parent);
       }

       /// <summary>
       /// Constructor via parent object (aggregation), child knows of parent
       /// </summary>
       internal TapeReserve(ProxyData.Business.Objects.TapeReserve data, IObject parent, AssociationId aid, Session session)
             : base(session)
       {
           // Aggregation variant: SetParent gets false and the association id is kept in _aid,
           // which OnUpdatedAssociation later sends to the service.
           this.SetParent(parent, false);

           this.LoadData(data);
           // Assigned after LoadData, so nothing inside LoadData sees the new association id.
           _aid = aid;
           this.AddToServerObjectSubObjectCache(parent);
            }

        /// <summary>
        /// Constructor via parent object (create notification), child knows of parent
        /// </summary>
        internal TapeReserve(IObject parent, ProxyData.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
             : base(session, notificationCreate)
       {
           // Built from a server create notification instead of a contract, so LoadData is not
           // called. The object type is set here, and field values come only from the embedded
           // update notification if one is present.
           this.SetParent(parent, false);
           this.UpdateObjectType(ObjectType.TapeReserve);

           // Property packets carried with the create notification are applied first. Fields not
           // named in any packet keep their initial values; for example, TapePitch stays 0.
           if (notificationCreate.NotificationUpdate != null)
           {
               ProcessUpdateNotification(notificationCreate.NotificationUpdate);
           }

           // The dictionary receives a one-element list holding false as its initial value. Every
           // place in this class that creates the dictionary passes the same argument.
           List<Boolean> initialValue = new List<Boolean>();
           initialValue.Add(false);
           // Created after the update packets are applied. Unlike LoadData, this path always
           // attaches the change handlers, whatever IsResourceObject reports.
           _fieldVerificationAttributes   = new DictionaryProxy<VerificationAttributeType, VerificationAttribute>(this.SessionInstance, this, AssociationId.TapeReserve_m_spVerificationAttributes, false, initialValue);
           _fieldVerificationAttributes.DictionaryAdding += new DictionaryChangeEvent(OnVerificationAttributesAdding);
           _fieldVerificationAttributes.DictionaryRemoving += new DictionaryChangeEvent(OnVerificationAttributesRemoving);
           _fieldVerificationAttributes.DictionaryClearing += new DictionaryChangeEvent(OnVerificationAttributesClearing);

            // Marks the object loaded even though no LoadData ran. A later LoadData on a resource
            // object will therefore return at its first check.
            IsLoaded = true;
            // Joins the parent's sub-object cache only once the object is fully set up.
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Constructor via parent object (aggregation), child knows of parent
        /// This one is for NamedObjects that has a reference to a TapeReserve, i.E, the FeederOffsetGroup
        /// </summary>
        internal TapeReserve(IObject parent, AssociationId aid, Session session)
             : base(session)
        {
            // Used when a named object holds the reserve. No data is loaded here, so every
            // primitive field keeps its initializer, the OID stays at the base default, and the
            // dictionary starts empty with handlers attached.
            this.SetParent(parent, false);
            this.UpdateObjectType(ObjectType.TapeReserve);
            List<Boolean> initialValue = new List<Boolean>();
            initialValue.Add(false);
                    _fieldVerificationAttributes   = new DictionaryProxy<VerificationAttributeType, VerificationAttribute>(this.SessionInstance, this, AssociationId.TapeReserve_m_spVerificationAttributes, false, initialValue);
                    _fieldVerificationAttributes.DictionaryAdding += new DictionaryChangeEvent(OnVerificationAttributesAdding);
                    _fieldVerificationAttributes.DictionaryRemoving += new DictionaryChangeEvent(OnVerificationAttributesRemoving);
                    _fieldVerificationAttributes.DictionaryClearing += new DictionaryChangeEvent(OnVerificationAttributesClearing);
                    // Stored for OnUpdatedAssociation, which sends it to the service as an
                    // integer.
                    _aid = aid;
            // Set before the cache registration, just as in the notification constructor.
            IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }

       /// <summary>
       /// Loads object from underlying base type.
       /// </summary>
       internal override void LoadDataFromBase(ProxyData.Architecture.BaseClasses.ObjectBase data)
       {
           // Only a TapeReserve contract is loaded. Any other derived contract passed in is
           // ignored without error.
           ProxyData.Business.Objects.TapeReserve dataDerived = data as ProxyData.Business.Objects.TapeReserve;
           if(dataDerived != null)
           {
               this.LoadData(dataDerived);
           }
       }
            

        /// <summary>
        /// Given data contract data, copies it to corresponding proxy data members.
        /// </summary>
        internal void LoadData(ProxyData.Business.Objects.TapeReserve data)
        {
            // The object's lock serializes concurrent loads, so two contracts are never copied
            // into the same fields at once.
            lock (this.LockObject)
            {
                // A resource object is loaded only once. Later calls return here without changing
                // any field, the OID or the caches.
                if (this.IsLoaded && this.IsResourceObject)
                {
                    return;
                }
                // Logged for every load, not only at debug level.
                Logger.DoLog("Loading TapeReserve with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being replaced and becomes true only
                // at the very end.
                this.IsLoaded = false;
                // A negative OID is looked up in the session's MapOids, and if found the
                // contract's OID is rewritten before SetOid. Example: OID -3 mapped to 1507 gives
                // this proxy OID 1507, and base.LoadData also sees 1507. A negative OID with no
                // mapping is kept as it is.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // The primitive values are copied straight from the contract, three of them
                // through the contract's explicit IReserve members.
                this._fieldTapePitch = data.TapePitch;
                this._fieldComponentIsFixed = ((ProxyData.Business.Interfaces.IReserve)data).ComponentIsFixed;
                this._fieldCycleTime = ((ProxyData.Business.Interfaces.IReserve)data).CycleTime;
                this._fieldHeadWaitTime = ((ProxyData.Business.Interfaces.IReserve)data).HeadWaitTime;

                // Registered under the final OID before the base class data and the child objects
                // are loaded.
                this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
                base.LoadData(data);
                // If the contract's feeder offset has the same OID and object type as the current
                // one, the existing proxy is reloaded in place and references to it remain the
                // same object. Otherwise a proxy for the new offset is fetched or created with
                // this object as parent. A null offset clears the field.
                if (((ProxyData.Business.Interfaces.IReserve)data).FeederOffset != null)
                {
                    if (this._fieldFeederOffset != null && 
                        this._fieldFeederOffset.OID == ((ProxyData.Business.Interfaces.IReserve)data).FeederOffset.OID && 
                        (Int32)this._fieldFeederOffset.ObjectType == ((ProxyData.Business.Interfaces.IReserve)data).FeederOffset.ObjectType_Int)
                    {
                        this._fieldFeederOffset.LoadData(((ProxyData.Business.Interfaces.IReserve)data).FeederOffset);
                    }
                    else
                    {
                        this._fieldFeederOffset = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.Business.Objects.FeederOffset, FeederOffset>(this.SessionInstance, ((ProxyData.Business.Interfaces.IReserve)data).FeederOffset, this, AssociationId.TapeReserve_m_spFeederOffset, false);    
                    }
                }
                else
                {
                    this._fieldFeederOffset = null;
                }

                // The component is kept only as an OID in the coupler. Clearing the cached
                // instance makes the Component getter resolve it again from the new OID on the
                // next read.
                _fieldComponentId.SetOID(((ProxyData.Business.Interfaces.IReserve)data).Component, this.SessionInstance);
                _fieldComponent = null;
                // First load only: build the dictionary, then fill it from the contract's
                // integer-keyed map.
                if(this._fieldVerificationAttributes == null)
                {
                    
                    List<Boolean> initialValue = new List<Boolean>();
                    initialValue.Add(false);
                    // Resource objects get a dictionary with no association id and no change
                    // handlers, so none of the handlers in this class run for them.
                    if (IsResourceObject)
                    {
                        this._fieldVerificationAttributes = new DictionaryProxy<VerificationAttributeType, VerificationAttribute>(this.SessionInstance, this, false, initialValue);
                        
                    }
                    else
                    {
                        this._fieldVerificationAttributes = new DictionaryProxy<VerificationAttributeType, VerificationAttribute>(this.SessionInstance, this, AssociationId.TapeReserve_m_spVerificationAttributes, false, initialValue);
                        this._fieldVerificationAttributes.DictionaryAdding += new DictionaryChangeEvent(OnVerificationAttributesAdding);
                        this._fieldVerificationAttributes.DictionaryRemoving += new DictionaryChangeEvent(OnVerificationAttributesRemoving);
                        this._fieldVerificationAttributes.DictionaryClearing += new DictionaryChangeEvent(OnVerificationAttributesClearing);
                        
                    }

                    // Each integer key is cast to VerificationAttributeType, and each value
                    // becomes a proxy whose parent is the dictionary. AddInternal always receives
                    // -1 as its index.
                    if (((ProxyData.Business.Interfaces.IReserve)data).VerificationAttributes_Int != null)
                    {
                        foreach(KeyValuePair<Int32, ProxyData.Business.Objects.VerificationAttribute> kvp in ((ProxyData.Business.Interfaces.IReserve)data).VerificationAttributes_Int)
                        {
                            Int32 mapKey = kvp.Key;
                            VerificationAttributeType mapKeyProxy = (VerificationAttributeType) mapKey;
                            ProxyData.Business.Objects.VerificationAttribute mapEntry = kvp.Value;
                            VerificationAttribute mapEntryProxy = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.Business.Objects.VerificationAttribute, VerificationAttribute>(this.SessionInstance, mapEntry, this._fieldVerificationAttributes, AssociationId.TapeReserve_m_spVerificationAttributes, false);    
                            this._fieldVerificationAttributes.AddInternal(mapKeyProxy, mapEntryProxy, -1);
                        }
                    }
                }
                else
                {
                    // Add new or update existing.
                    if (((ProxyData.Business.Interfaces.IReserve)data).VerificationAttributes_Int != null)
                    {
                        // Later loads merge instead of rebuilding. The helper returns the local
                        // entries that are to be removed and outputs dataMap, which the loop below
                        // checks to decide on replacement.
                        Dictionary<VerificationAttributeType, ProxyData.Business.Objects.VerificationAttribute> dataMap;
                        Dictionary<VerificationAttributeType, VerificationAttribute> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyEnum<VerificationAttributeType, VerificationAttribute, ProxyData.Business.Objects.VerificationAttribute>(this._fieldVerificationAttributes, ((ProxyData.Business.Interfaces.IReserve)data).VerificationAttributes_Int, out dataMap);
                        // The loop adds keys that are not held locally and replaces keys that are
                        // held locally and present in dataMap.
                        foreach (KeyValuePair<Int32, ProxyData.Business.Objects.VerificationAttribute> kvp in ((ProxyData.Business.Interfaces.IReserve)data).VerificationAttributes_Int)
                        {
                            Int32 mapKey = kvp.Key;
                            VerificationAttributeType mapKeyProxy = (VerificationAttributeType) mapKey;
                            ProxyData.Business.Objects.VerificationAttribute mapEntry = kvp.Value;
                            VerificationAttribute mapEntryProxy = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.Business.Objects.VerificationAttribute, VerificationAttribute>(this.SessionInstance, mapEntry, this._fieldVerificationAttributes, AssociationId.TapeReserve_m_spVerificationAttributes, false);
                            // Add new or replace existing.
                            if (!this._fieldVerificationAttributes.ContainsKey(mapKeyProxy))
                            {
                                // A key the local dictionary does not hold yet is simply added.
                                this._fieldVerificationAttributes.AddInternal(mapKeyProxy, mapEntryProxy, -1);
                            }
                            else if (dataMap.ContainsKey(mapKeyProxy))
                            {
                                // A key held locally and present in dataMap is removed and added
                                // again, so the entry now holds the proxy for the contract's
                                // value.
                                this._fieldVerificationAttributes.RemoveInternal(mapKeyProxy);
                                this._fieldVerificationAttributes.AddInternal(mapKeyProxy, mapEntryProxy, -1);
                            }
                            else if (this._fieldVerificationAttributes.ContainsKey(mapKeyProxy))
                            {
                                // Do nothing - replace.
                            }
                        }

                        // Remove elements missing in dataMap.
                        foreach (KeyValuePair<VerificationAttributeType, VerificationAttribute> kvp in itemsToBeRemoved)
                        {
                            // Removal runs after the add-and-replace loop and uses the set
                            // gathered before that loop started.
                            this._fieldVerificationAttributes.RemoveInternal(kvp.Key);
                        }

                        // Reset elements which have been removed from list
                        foreach (KeyValuePair<VerificationAttributeType, VerificationAttribute> kvp in itemsToBeRemoved)
                        {
                            // Each removed value that is not null gets the dictionary as its
                            // parent again and is put back into the sub-object cache under it.
                            if (kvp.Value != null)
                            {
                                kvp.Value.SetParent(this._fieldVerificationAttributes, false);
                                kvp.Value.AddToServerObjectSubObjectCache(this._fieldVerificationAttributes);
                            }
                        }
                    }
                    else
                    {
                        // A contract with no map at all empties the local dictionary.
                        this._fieldVerificationAttributes.ClearInternal();
                    }
                }
                // The contract's numeric object type picks the concrete class: 32 yields
                // LinearReserveType, 35 TapeFixedReserveType and 22 TrayReserveType, each fetched
                // or created as a static object. Any other value matches no branch, and the
                // previous reserve type stays in place.
                if (((ProxyData.Business.Interfaces.IReserve)data).ReserveType != null)
                {
                    if (((ProxyData.Business.Interfaces.IReserve) data).ReserveType.ObjectType_Int == 32)
                    {
                        this._fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<ProxyData.Business.Objects.LinearReserveType, LinearReserveType>(this.SessionInstance, (ProxyData.Business.Objects.LinearReserveType) ((ProxyData.Business.Interfaces.IReserve)data).ReserveType);
                    }
                    if (((ProxyData.Business.Interfaces.IReserve) data).ReserveType.ObjectType_Int == 35)
                    {
                        this._fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<ProxyData.Business.Objects.TapeFixedReserveType, TapeFixedReserveType>(this.SessionInstance, (ProxyData.Business.Objects.TapeFixedReserveType) ((ProxyData.Business.Interfaces.IReserve)data).ReserveType);
                    }
                    if (((ProxyData.Business.Interfaces.IReserve) data).ReserveType.ObjectType_Int == 22)
                    {
                        this._fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<ProxyData.Business.Objects.TrayReserveType, TrayReserveType>(this.SessionInstance, (ProxyData.Business.Objects.TrayReserveType) ((ProxyData.Business.Interfaces.IReserve)data).ReserveType);
                    }
                }
                else
                {
                    // A null reserve type in the contract clears the field.
                    this._fieldReserveType = null;
                }

                // Resource objects are also entered in the session's static non-server cache under
                // their OID.
                if (this.IsResourceObject)
                {
                    this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }
                // Sets the object type after all children are loaded.
                this.UpdateObjectType(ObjectType.TapeReserve);
                // OnLoadDataComplete runs while IsLoaded is still false, and the flag turns true
                // only after it returns.
                this.OnLoadDataComplete(data);                
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// To avoid excessive data loading, this method allows loading the underlying object.
        /// </summary>
        public override void Reload()
        {
            // Fetches fresh state by OID, parent id and server object id, then passes it to
            // LoadData. For a resource object that is already loaded, LoadData returns early and
            // the fetched state is not applied.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve.Reload()");
            }
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // The three ids together identify this object to the service. The same
                        // triple is sent by every channel call in this class.
                        ProxyData.Business.Objects.TapeReserve data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                        this.LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch(System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("TapeReserve.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }

        //#####################################################################
        //# MANAGE COLLECTION HANDLERS - VERIFICATIONATTRIBUTES
        //#####################################################################
        
        private Int32 OnVerificationAttributesAdding(Object sender, DictionaryChangeArgs args)
        {
            // Called by the dictionary when an entry is added to a non-resource object. The entry
            // is sent to the service in its own transaction, and the handler always returns -1.
            Int32 insertIndex = -1;
            using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                // The value's session is validated before its OID goes to the service. The key is
                // sent as its integer value.
                ValidateObjectSessionInstances(args.Value);
                GetChannel().VerificationAttributes_IntAdd(this.OID, this.ParentId, this.ServerObjectId, (Int32) args.Key, ((VerificationAttribute)args.Value).OID);
                transactionScope.Commit();
            }
            return insertIndex;
        }
                
        /// <summary>
        /// Sends only the integer key to the service. No object is passed, so no session validation
        /// is needed.
        /// </summary>
        private Int32 OnVerificationAttributesRemoving(Object sender, DictionaryChangeArgs args)
        {
            Int32 insertIndex = -1;
            using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                // The removal is sent inside its own transaction and committed immediately.
                GetChannel().VerificationAttributes_IntRemove(this.OID, this.ParentId, this.ServerObjectId, (Int32) args.Key);
                transactionScope.Commit();
            }
            return insertIndex;            
        }

        /// <summary>
        /// Tells the service to empty the map. Like the other two handlers it has no retry loop, so
        /// a communication error propagates to whoever changed the dictionary.
        /// </summary>
        private Int32 OnVerificationAttributesClearing(Object sender, DictionaryChangeArgs args)
        {
            Int32 insertIndex = -1;
            using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                GetChannel().VerificationAttributes_IntClear(this.OID, this.ParentId, this.ServerObjectId);
                transactionScope.Commit();
            }
            return insertIndex;
        }

        //#####################################################################
        //# **** PROPERTIES ****
        //#####################################################################

        /// <summary>
        /// For fine-tuning purposes when working with spacing between successive components in a tape.  Default: 0 mm.
        /// </summary>
        [Documentation("For fine-tuning purposes when working with spacing between successive components in a tape.  Default: 0 mm.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(0)]
        public Int32 TapePitch
        {
            // Reads return the local mirror and never contact the service.
            get
            {
                return _fieldTapePitch;
            }
            set
            {
                // An equal value returns before any transaction or server call, so a no-op
                // assignment leaves no rollback entry.
                if (_fieldTapePitch.Equals(value))
                {
                    return;
                }

                // Each assignment runs in its own transaction scope, committed after the retry
                // loop.
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    for (int retry = 0; retry < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retry);
                            }
                            else
                            {
                                // The service is called first. The old value is recorded with
                                // RollbackManager and the field changed only after the call
                                // returns, so a failed call leaves both the field and the rollback
                                // log as they were.
                                this.GetChannel().set_TapePitch(this.OID, this.ParentId, this.ServerObjectId, value);
                                RollbackManager.Set(this._fieldTapePitch, PropertyId.TapeReserve_TapePitch, this);
                                this._fieldTapePitch = value;
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("TapeReserve:int TapePitch: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }
                    // The commit follows the loop whether it ended by break or by reaching the
                    // retry limit.
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization. Default: False.
        /// </summary>
        [Documentation("True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization. Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        public Boolean ComponentIsFixed
        {
            get
            {
                // Returns the cached flag. It changes through the setter, LoadData, update
                // notifications or Undo.
                return _fieldComponentIsFixed;
            }
            set
            {
                // Same pattern as TapePitch: skip if equal, call the service, record the old flag
                // for rollback, then store the new one.
                if (_fieldComponentIsFixed.Equals(value))
                {
                    return;
                }

                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    for (int retry = 0; retry < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retry);
                            }
                            else
                            {
                                // The previous value handed to RollbackManager is what Undo later
                                // swaps back in under PropertyId.TapeReserve_ComponentIsFixed.
                                this.GetChannel().set_ComponentIsFixed(this.OID, this.ParentId, this.ServerObjectId, value);
                                RollbackManager.Set(this._fieldComponentIsFixed, PropertyId.TapeReserve_ComponentIsFixed, this);
                                this._fieldComponentIsFixed = value;
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("TapeReserve:bool ComponentIsFixed: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }
                    // The transaction is committed after the loop, outside the try blocks.
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.
        /// </summary>
        [Documentation("Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 360000)]
        [DefaultValue(0)]
        public Int32 CycleTime
        {
            get
            {
                // Returns the local value in milliseconds, as described in the documentation
                // attribute.
                return _fieldCycleTime;
            }
            set
            {
                // An unchanged value skips the service call and the rollback entry alike.
                if (_fieldCycleTime.Equals(value))
                {
                    return;
                }

                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    for (int retry = 0; retry < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retry);
                            }
                            else
                            {
                                // The RangeValue attribute declares 0 to 360000. This setter sends
                                // the value to the service without comparing it to that range.
                                this.GetChannel().set_CycleTime(this.OID, this.ParentId, this.ServerObjectId, value);
                                RollbackManager.Set(this._fieldCycleTime, PropertyId.TapeReserve_CycleTime, this);
                                this._fieldCycleTime = value;
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("TapeReserve:int CycleTime: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }
                    // The commit happens only when no non-communication exception escaped the
                    // loop.
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.
        /// </summary>
        [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(0)]
        public Int32 HeadWaitTime
        {
            get
            {
                // Returns the local mirror, which the setter below or server notifications update.
                return _fieldHeadWaitTime;
            }
            set
            {
                // Even though the documentation text describes the value as read-only, this
                // accessor sends the value through set_HeadWaitTime using the same pattern as the
                // other setters.
                if (_fieldHeadWaitTime.Equals(value))
                {
                    return;
                }

                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    for (int retry = 0; retry < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retry);
                            }
                            else
                            {
                                // Server call first, then the rollback record, then the field, in
                                // the same order as the other primitive setters.
                                this.GetChannel().set_HeadWaitTime(this.OID, this.ParentId, this.ServerObjectId, value);
                                RollbackManager.Set(this._fieldHeadWaitTime, PropertyId.TapeReserve_HeadWaitTime, this);
                                this._fieldHeadWaitTime = value;
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("TapeReserve:int HeadWaitTime: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        
        /// <summary>
        /// Link to the FeederOffset object, which affects where SIPLACE Pro will look for a component in a feeder's reserve.  Not used by the Line Computer.
        /// </summary>
        [Documentation("Link to the FeederOffset object, which affects where SIPLACE Pro will look for a component in a feeder's reserve.  Not used by the Line Computer.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public FeederOffset FeederOffset
        {
            // No setter exists. The offset changes only through LoadData, create and update
            // notifications, or a delete notification that clears it.
            get => _fieldFeederOffset;
        }
        
        /// <summary>
        /// The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.
        /// </summary>
        [Documentation("The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        [DefaultValue(null)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        public Component Component
        {
            get
            {
                // The cached instance is returned when present. Otherwise, if the coupler holds a
                // loaded OID, the component is resolved through ObjectInstanceHelper and cached.
                // With no loaded OID the getter returns null.
                if (_fieldComponent != null)
                {
                    return _fieldComponent;
                }
                if (_fieldComponentId.IsLoaded == true)
                {
                    _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                }
                return _fieldComponent;
            }
        }
        
        /// <summary>
        /// Contains the map of VerificationAttributeTypes and the belonging values. This attributes have to be additionally verified by a setup verification system.
        /// </summary>
        [Documentation("Contains the map of VerificationAttributeTypes and the belonging values. This attributes have to be additionally verified by a setup verification system.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [CollectionType("VerificationAttributeType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [CollectionType("VerificationAttribute", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public DictionaryProxy<VerificationAttributeType, VerificationAttribute> VerificationAttributes
        {
            get
            {
                // Returns the live dictionary, not a copy. Edits to a non-resource object's
                // dictionary reach the service through the handlers wired in LoadData or the
                // constructors.
                return _fieldVerificationAttributes;
            }
        }
        
        /// <summary>
        /// only to emulate legacy API. use component object property for access
        /// </summary>
        [Model(false)]
        public Component ComponentObject
        {
            // Unlike Component, every read asks the service, caches nothing, and returns null when
            // the service returns no component or no attempt succeeded.
            get
            {
                Component result = null;
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // The returned contract is cast to Component and mapped to a server
                            // proxy through the session's instance helper.
                            ProxyData.Business.Objects.Component data = (ProxyData.Business.Objects.Component)this.GetChannel().get_ComponentObjectNi(this.OID, this.ParentId, this.ServerObjectId);
                            if (data != null)
                            {
                                result = ObjectInstanceHelper.GetOrCreateServer<ProxyData.Business.Objects.Component, Component>(this.SessionInstance, data);
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TapeReserve:ProxyBiz.Component ComponentObject: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }
                return result;
            }
            set
            {
                // The current value comes from the getter, which is a full round trip, so the
                // comparison uses server state. If both values are equal, or both are null, the
                // setter returns without any call.
                Component oldValue = this.ComponentObject;
                if ((oldValue != null && oldValue.Equals(value)) ||
                    (oldValue == null && value == null))
                {
                    return;
                }
                // Validates the new value's session before anything is sent.
                ValidateObjectSessionInstances(value);

                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {

                    for (int retry = 0; retry < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retry);
                            }
                            else
                            {
                                // A component is sent by OID through set_ComponentObjectRef, and
                                // null goes through set_ComponentObject.
                                if (value != null)
                                {
                                    this.GetChannel().set_ComponentObjectRef(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                }
                                else
                                {
                                    this.GetChannel().set_ComponentObject(this.OID, this.ParentId, this.ServerObjectId, null);
                                }
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("TapeReserve:ProxyBiz.Component ComponentObject: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
                // Runs after commit. Reload pulls fresh state so the coupler and the cached
                // Component match the server. The object is then registered for reload on
                // rollback, since this setter records no rollback value.
                OnBusinessRuleCheckSetComponentObject();
            }
        }

        /// <summary>
        /// Obtain the ReserveType object associated with the reserve
        /// </summary>
        [Model(true)]
        [Documentation("Obtain the ReserveType object associated with the reserve")]
        public IReserveType ReserveType
        {
            // Returns the reserve type picked in LoadData, or null.
            get => _fieldReserveType;
        }

        //# BUSINESS METHODS FOR CLASS TAPERESERVE
        //#####################################################################
        
        /// <summary>
        /// Determine whether the PUP (Pickup position) value of the tape reserve has been customized
        /// </summary>
        [Model(false)]
        [Documentation("Determine whether the PUP (Pickup position) value of the tape reserve has been customized")]
        public Boolean HasUserDefinedPickupPosition
        {
            // Every read asks the service and caches nothing. If the loop ends without a
            // successful call, the result stays false.
            get
            {
                Boolean result = false;
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // The answer comes straight from the service for this object's id
                            // triple.
                            result = this.GetChannel().get_HasUserDefinedPickupPosition(this.OID, this.ParentId, this.ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TapeReserve:bool HasUserDefinedPickupPosition: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }
                return result;
            }
        }
        
        /// <summary>
        /// returns true if this is a tape feeder and if it allows overriding of the automatic tape feeder pick up position calculation
        /// </summary>
        [Model(false)]
        public Boolean CanOverrideAutomaticTapeFeederPickUpPosition
        {
            // A remote query like the one above: no caching, and false when no attempt succeeded.
            get
            {
                Boolean result = false;
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // The channel's boolean answer is returned without any local check.
                            result = this.GetChannel().get_CanOverrideAutomaticTapeFeederPickUpPosition(this.OID, this.ParentId, this.ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TapeReserve:bool CanOverrideAutomaticTapeFeederPickUpPosition: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }
                return result;
            }
        }
        
        /// <summary>
        /// returns the supported pickup position values of the current object or null
        /// </summary>
        [Model(false)]
        public ArrayList SupportedPickUpPositionValues
        {
            // Returns the service's ArrayList, or null when the service returns none or no attempt
            // succeeded.
            get
            {
                ArrayList result = null;
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                        }
                        else
                        {
                            // The list object is passed through as received from the channel.
                            result = this.GetChannel().get_SupportedPickUpPositionValues(this.OID, this.ParentId, this.ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TapeReserve:System.Collections.ArrayList SupportedPickUpPositionValues: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }
                return result;
            }
        }
        
        /// <summary>
        /// for customer's backup/restore mechanism
        /// </summary>
        public Double GetPUPYOffset()
        {
            // Only communication and socket errors are handled inside the retry loop. Anything
            // else reaches the outer catch, which logs and rethrows. The result stays 0.0 if no
            // call succeeded.
            try
            {
                Double result = 0.0;
                Double YOffset = 0.0;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The offset is fetched in a transaction scope, although the call
                                // only reads a value.
                                YOffset = this.GetChannel().GetPUPYOffset(this.OID, this.ParentId, this.ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                    }
                    // Copied out after the loop, so a run that never succeeded returns the initial
                    // 0.0.
                    result = YOffset;
                    transactionScope.Commit();
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.GetPUPYOffset(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// the assignment of the component is done in the proxy, because explicite triggerings are necessary
        /// </summary>
        public Boolean AssignComponentAndOffset(Component pComponent, FeederOffset pFeederOffset, Boolean bIsFixed)
        {
            // Null arguments become null OIDs. Example: a component with OID 12, no offset and
            // true sends 12, null and true to the service.
            try
            {
                Int32? componentOID = pComponent != null ? (Int32?)pComponent.OID : null;
                Int32? feederOffsetOID = pFeederOffset != null ? (Int32?)pFeederOffset.OID : null;
                Boolean isFixed = bIsFixed;
                Boolean result = false;
                Boolean tmp = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The service performs the assignment and returns a success flag.
                                tmp = this.GetChannel().AssignComponentAndOffset(this.OID, this.ParentId, this.ServerObjectId, componentOID, feederOffsetOID, isFixed);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                    }
                    result = tmp;
                    transactionScope.Commit();
                }
                // After commit, the business rule reloads this object from the service and passes
                // the server's flag through unchanged.
                result = OnAssignComponentAndOffsetBusinessRuleCheck(result, pComponent,  pFeederOffset,  bIsFixed);
                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.AssignComponentAndOffset(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        
        /// <summary>
        /// Asks the service to drop a user-defined pickup position, then runs a business rule whose
        /// false result is not used.
        /// </summary>
        public void ResetUserDefinedPickupPosition()
        {
            try
            {
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The reset is sent inside a transaction and committed after the
                                // loop.
                                this.GetChannel().ResetUserDefinedPickupPosition(this.OID, this.ParentId, this.ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                    }
                    transactionScope.Commit();
                }
                // Runs only after the commit. Its result is discarded.
                OnResetUserDefinedPickupPositionBusinessRuleCheck();
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.ResetUserDefinedPickupPosition(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// Calculates the PUP (Pickup position) value of the tape reserve
        /// </summary>
        public Int32 GetCalculatedPUPValue()
        {
            // Returns the service's calculated value. The business rule hook returns it unchanged,
            // and 0 comes back if no attempt succeeded.
            try
            {
                Int32 result = 0;
                Int32 tmp = 0;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            }
                            else
                            {
                                // The service computes the value for this object's id triple.
                                tmp = this.GetChannel().GetCalculatedPUPValue(this.OID, this.ParentId, this.ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                        }
                        catch(System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                    }
                    result = tmp;
                    transactionScope.Commit();
                }
                // The hook is the place where a post-call rule can adjust the value. As written it
                // is the identity.
                result = OnGetCalculatedPUPValueBusinessRuleCheck(result);
                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.GetCalculatedPUPValue(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// for customer's backup/restore mechanism
        /// </summary>
        public Int32 GetPUPValue(Int32 lStartTrack, ComponentShape pComponentShape, Double dPickupAngle)
        {
            // Unlike the other remote calls, this one skips the liveness check and has no
            // transaction scope. The server returns an object that is unboxed to Int32.
            try
            {
                Int32 startTrack = lStartTrack;
                // A missing shape is sent as a null OID, in the same way AssignComponentAndOffset
                // handles its arguments.
                Int32? componentShapeOID = pComponentShape != null ? (Int32?)pComponentShape.OID : null;
                Double pickupAngle = dPickupAngle;
                Object result = null;
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // The call is retried for communication and socket errors only, and the
                        // loop leaves after the first call that returns.
                        result = this.GetChannel().GetPUPValue(this.OID, this.ParentId, this.ServerObjectId, startTrack, componentShapeOID, pickupAngle);
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                    }
                    catch(System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                }
                return (Int32) result;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve:GetPUPValue(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        
        /// <summary>
        /// Hook run after AssignComponentAndOffset commits. It reloads through BusinessRuleReload
        /// and returns the service's answer unchanged.
        /// </summary>
        private Boolean OnAssignComponentAndOffsetBusinessRuleCheck(Boolean proxyReturn, Component pComponent, FeederOffset pFeederOffset, Boolean bIsFixed) 
        {
            BusinessRuleReload();
            return proxyReturn;
        }
        
        
        /// <summary>
        /// Always returns false, and its caller ignores the value.
        /// </summary>
        private Boolean OnResetUserDefinedPickupPositionBusinessRuleCheck() 
        {
            return false;
        }
        
        
        /// <summary>
        /// Run after the ComponentObject setter commits. Reload refreshes local state, and
        /// RequiresReloadOnRollback marks this object to be reloaded if the session rolls back.
        /// </summary>
        private void OnBusinessRuleCheckSetComponentObject() 
        {
            Reload();
            this.SessionInstance.RequiresReloadOnRollback(this);
        }
        
        
        /// <summary>
        /// Passes the calculated value through unchanged.
        /// </summary>
        private Int32 OnGetCalculatedPUPValueBusinessRuleCheck(Int32 proxyReturn) 
        {
            return proxyReturn;
        }

        /// <summary>
        /// Notifies the server that the association of this object has changed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Tells the service that this object's association changed, sending _aid as an integer
            // in the usual retry loop.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve.OnUpdatedAssociation()");
            }
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // The association id is cast to Int32 for the channel.
                        this.GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (Int32)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
                }
                catch(System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("TapeReserve.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        
        //#####################################################################
        //# FOR DESERIALIZATION RE-INIT
        //#####################################################################

        /// <summary>
        /// Performs additional re-initialization upon object deserialization.
        /// </summary>
        /// <remarks>
        /// The serialization engine calls this method automatically.  This mechanism works 
        /// with .NET serialization.  This method bypasses the object's constructor.
        /// </remarks>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // Deserialization bypasses the constructors, so the session is taken from the session
            // that is being initialized for deserialization.
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Resource objects are put back into the static non-server cache, as LoadData does,
            // but only when a session was found.
            if(_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }
            // Parent links are restored after the session is set.
            this.SetParentsAfterDeserialization();
        }
        
        
        //#####################################################################
        //# SERIALIZATION BASE HANDLER FUNCTIONS
        //#####################################################################

        /// <summary>
        /// Special proxy method to return the channel
        /// </summary>
        private ProxyService.Business.Objects.ITapeReserve GetChannel()
        {
            // Looks up the typed channel for ITapeReserve through the session manager each time it
            // is called, using this object's session.
            return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<ProxyService.Business.Objects.ITapeReserve>("ITapeReserve", this.SessionInstance);
        }
        
        /// <summary>
        /// Special IProxy implimentation to return the proxy.
        /// </summary>
        Object Architecture.Interfaces.IProxy.GetProxy()
        {
            // Exposes the same channel through IProxy, returned as an untyped object.
            return GetChannel();
        }
        
        /// <summary>
        /// Message handler - process server AddSubObject notification
        /// </summary>
        internal override void ProcessCreateNotification(ProxyData.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The association id in the notification decides which child receives it. Ids this
            // class does not handle go to the custom hook.
            switch ((AssociationId) notificationCreate.AID_Int)
            {
                case AssociationId.TapeReserve_m_spFeederOffset:
                    // A feeder offset is created from the notification only when none is held or
                    // the held one has OID 0. An existing offset with a real OID is kept.
                    if (_fieldFeederOffset == null || _fieldFeederOffset.OID == 0)
                    {
                        _fieldFeederOffset = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FeederOffset>(this.SessionInstance, notificationCreate, this);
                    }
                    break;
                case AssociationId.TapeReserve_m_spVerificationAttributes:
                    // Verification attribute creations are handed to the dictionary, which adds
                    // the entry itself.
                    _fieldVerificationAttributes.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    // Unrecognized associations go to OnCustomProcessCreateNotification.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Updates relevant child containment relationships, given a child's OID
        /// Call this upon process delete notification of a subobject.
        /// </summary>
        internal override Boolean ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            // Checks the children in a fixed order: feeder offset, verification attributes,
            // reserve type, then the custom hook. It returns true at the first child that matched.
            if (_fieldFeederOffset != null)
            {
                if (_fieldFeederOffset.OID == nDeleteSubObjectOid)
                {
                    // Before the link is dropped, the offset is removed from the named server
                    // parent's sub-objects if there is such a parent.
                    if (this.ServerParentNamed != null)
                    {
                        this.ServerParentNamed.RemoveSubObject(this._fieldFeederOffset);
                    }
                    _fieldFeederOffset = null;
                    return true;
                }
            }
            // The dictionary checks its own entries and reports whether it removed one.
            if (_fieldVerificationAttributes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            // A deleted reserve type is detached from the named server parent and the field
            // cleared, in the same way as the feeder offset.
            if (_fieldReserveType != null)
            {
                if (_fieldReserveType.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldReserveType);
                    }
                    _fieldReserveType = null;
                    return true;
                }
            }
            // Returns the custom hook's answer when no built-in child matched.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        
        
        /// <summary>
        /// Process incoming update notification from server.
        /// This method uses switch statement when checking notification as opposed to reflection.
        /// </summary>
        internal override void ProcessUpdateNotification(ProxyData.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Each packet names one property and carries a version and a new value. Packets are
            // applied in the order received.
            foreach (ProxyData.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
            {
                // The version goes to SetVersionAndUpdate together with the field reference and
                // the new value.
                Int32 version = notificationUpdatePacket.Version;
                switch ((PropertyId) notificationUpdatePacket.PropertyId_Int)
                {
                    case PropertyId.TapeReserve_TapePitch:
                        // The boxed new value is cast to the field's type before it is passed on.
                        this.SetVersionAndUpdate<Int32>(PropertyId.TapeReserve_TapePitch, version, ref this._fieldTapePitch, (Int32) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.TapeReserve_ComponentIsFixed:
                        this.SetVersionAndUpdate<Boolean>(PropertyId.TapeReserve_ComponentIsFixed, version, ref this._fieldComponentIsFixed, (Boolean) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.TapeReserve_CycleTime:
                        this.SetVersionAndUpdate<Int32>(PropertyId.TapeReserve_CycleTime, version, ref this._fieldCycleTime, (Int32) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.TapeReserve_HeadWaitTime:
                        this.SetVersionAndUpdate<Int32>(PropertyId.TapeReserve_HeadWaitTime, version, ref this._fieldHeadWaitTime, (Int32) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.TapeReserve_FeederOffset:
                        // The feeder offset packet replaces the offset reference with the object
                        // carried in the packet.
                        this.SetVersionAndUpdate<FeederOffset>(PropertyId.TapeReserve_FeederOffset, version, ref this._fieldFeederOffset, (FeederOffset) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.TapeReserve_ComponentRef:
                        // A component reference packet carries an integer OID.
                        // SetVersionAndUpdateReference receives both the cached instance by ref
                        // and the coupler.
                        this.SetVersionAndUpdateReference<Component>(PropertyId.TapeReserve_ComponentRef, version, ref _fieldComponent, _fieldComponentId, (Int32) notificationUpdatePacket.NewValue);
                        break;
                    default:
                        // Packets for properties with no case here, including verification
                        // attributes and reserve type, go to the custom hook.
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }                               
            }            
        }
        
        /// <summary>
        /// Standard FindObject for proxies
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObject(Int32 nOid)
        {
            // Wrapper around InternalFindObject. It logs start only at debug level, but the
            // finally block logs the outcome on every call.
            ProxyArch.Interfaces.IObject result = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve[{1}]:FindObject({0})", nOid, this.OID);
            }
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }

            finally
            {
                // The outcome is logged even when an exception is being rethrown, in which case
                // result is still null.
                if (result != null)
                {
                    Logger.DoLog("TapeReserve[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("TapeReserve[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Standard FindObjectDeep for proxies - NiDevel flag is respected.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(Int32 nOid)
        {
            // Same wrapper shape as FindObject, but it delegates to the deep search, which also
            // looks inside the referenced component.
            ProxyArch.Interfaces.IObject result = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }
            try
            {
                result = InternalFindObjectDeep(nOid);
                
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }

            finally
            {
                if (result != null)
                {
                    Logger.DoLog("TapeReserve[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("TapeReserve[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            return result;
        }
               
        /// <summary>
        /// Standard GetChildServerObjects for proxies
        /// </summary>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ProxyBase.ServerObjectBase, Int32> dictServerObjects)
        {
            // The null check runs before any logging, because the finally block reads the
            // dictionary's Count.
            if(dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }

            finally
            {
                // Logs the dictionary's total count, including entries that were there before this
                // call.
                Logger.DoLog("TapeReserve[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
            
        }
        
        /// <summary>
        /// Standard GetChildSubObjects for proxies
        /// </summary>
        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            // Rejects a null list before any traversal starts.
            if(childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// Standard FindServerObject for proxies
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindServerObject(Int32 nServerObjectId)
        {
            // Wrapper around InternalFindServerObject, with the same start and outcome logging as
            // FindObject.
            ProxyArch.Interfaces.IObject result = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }
            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }

            finally
            {
                if (result != null)
                {
                    Logger.DoLog("TapeReserve[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("TapeReserve[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Standard IsReferencedInHierarchy for proxies
        /// </summary>
        public override Boolean IsReferencedInHierarchy(Int32 nOid)
        {
            // Wrapper around InternalIsReferencedInHierarchy. It always logs the boolean it
            // returns.
            Boolean result = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeReserve[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);                
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }

            finally
            {
                Logger.DoLog("TapeReserve[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, this.OID);
            }
            return result;
        }

        /// <summary>
        /// Undo method for rollback support.
        /// </summary>
        void ProxyArch.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            // Only the first property in the operation is used. Its id selects which field is
            // restored.
            UndoProperty undoProperty = operation[0];
            PropertyId propId = undoProperty.Id;
            Object origValue = undoProperty.Value;

            
            switch (propId)
            {
                case PropertyId.TapeReserve_TapePitch:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" +  propId + "] Value ] [" + _fieldTapePitch + "] Orig Value = [" + origValue + "].","Undo");
                        // The current value and the recorded one are swapped, so after this the
                        // operation holds the value that was current before the undo. Example:
                        // TapePitch 7 with recorded 3 becomes 3, and the operation then holds 7.
                        Object swapVar = _fieldTapePitch; _fieldTapePitch = (Int32)origValue; origValue = swapVar;
                        break;
                    }
                case PropertyId.TapeReserve_ComponentIsFixed:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" +  propId + "] Value ] [" + _fieldComponentIsFixed + "] Orig Value = [" + origValue + "].","Undo");
                        Object swapVar = _fieldComponentIsFixed; _fieldComponentIsFixed = (Boolean)origValue; origValue = swapVar;
                        break;
                    }
                case PropertyId.TapeReserve_CycleTime:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" +  propId + "] Value ] [" + _fieldCycleTime + "] Orig Value = [" + origValue + "].","Undo");
                        Object swapVar = _fieldCycleTime; _fieldCycleTime = (Int32)origValue; origValue = swapVar;
                        break;
                    }
                case PropertyId.TapeReserve_HeadWaitTime:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" +  propId + "] Value ] [" + _fieldHeadWaitTime + "] Orig Value = [" + origValue + "].","Undo");
                        Object swapVar = _fieldHeadWaitTime; _fieldHeadWaitTime = (Int32)origValue; origValue = swapVar;
                        break;
                    }
                default:
                    {
                        // Properties without a case here are undone by OnCustomUndo, whose return
                        // value is stored in the operation.
                        origValue = this.OnCustomUndo(propId, origValue);
                        break;
                    }
            }
            // Writes the swapped value back into the operation.
            undoProperty.Value = origValue;
        }
        
        //#####################################################################
        //# FOR SERIALIZATION TASKS
        //#####################################################################

        /// <summary>
        /// Standard InternalFindObject for proxies
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObject(Int32 nOid)
        {
            // Checks this object first. Then the feeder offset, verification attributes and
            // reserve type are each searched recursively before the child's own OID is compared,
            // and the custom hook comes last. The referenced component is not searched here.
            try
            {
                if(this.OID == nOid)
                {
                    return this;
                }
                ProxyArch.Interfaces.IObject foundObject;
                
                // Depth first: the offset's subtree is searched before the offset's own OID is
                // compared.
                if (_fieldFeederOffset != null)
                {
                    foundObject = _fieldFeederOffset.InternalFindObject(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldFeederOffset.OID == nOid)
                    {
                        return _fieldFeederOffset;
                    }
                }
                if (_fieldVerificationAttributes != null)
                {
                    // The dictionary searches its entries, and then its own OID is compared.
                    foundObject = _fieldVerificationAttributes.InternalFindObject(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldVerificationAttributes.OID == nOid)
                    {
                        return _fieldVerificationAttributes;
                    }
                }
                if (_fieldReserveType != null)
                {
                    foundObject = _fieldReserveType.InternalFindObject(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldReserveType.OID == nOid)
                    {
                        return _fieldReserveType;
                    }
                }
                // Returns whatever the custom hook finds, possibly null.
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }       
 
        /// <summary>
        /// Standard InternalFindObjectDeep for proxies -- NiDevel is respected!
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(Int32 nOid)
        {
            // Same order as InternalFindObject, but the referenced component is also searched
            // right after the feeder offset.
            try
            {
                ProxyArch.Interfaces.IObject foundObject = null;
                if(this.OID == nOid)
                {
                    return this;
                }
                
                if (_fieldFeederOffset != null)
                {
                    foundObject = _fieldFeederOffset.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldFeederOffset.OID == nOid)
                    {
                        return _fieldFeederOffset;
                    }
                }
                // The component is resolved from the coupler here if not cached yet, so a deep
                // search can create the component instance as a side effect.
                if (_fieldComponent == null && _fieldComponentId.IsLoaded == true)
                {
                    _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(this.SessionInstance, _fieldComponentId);
                }
                if (_fieldComponent != null)
                {
                    // The component's own subtree is searched before its OID is compared.
                    foundObject = _fieldComponent.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldComponent.OID == nOid)
                    {
                        return _fieldComponent;
                    }
                }
                if (_fieldVerificationAttributes != null)
                {
                    foundObject = _fieldVerificationAttributes.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldVerificationAttributes.OID == nOid)
                    {
                        return _fieldVerificationAttributes;
                    }
                }
                if (_fieldReserveType != null)
                {
                    foundObject = _fieldReserveType.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldReserveType.OID == nOid)
                    {
                        return _fieldReserveType;
                    }
                }
                // Falls back to the custom deep hook.
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }       
        
        /// <summary>
        /// Standard InternalFindServerObject for proxies
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            // This object is not compared with the id itself. Only children are searched: feeder
            // offset, the component by coupler OID, verification attributes, reserve type, then
            // the custom hook.
            try
            {
                ProxyArch.Interfaces.IObject foundObject = null;
                
                if (_fieldFeederOffset != null)
                {
                    foundObject = _fieldFeederOffset.InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                // A component match is decided from the coupler's OID alone, and the instance is
                // resolved only when it is actually returned.
                if (_fieldComponentId.IsLoaded == true && _fieldComponentId.OID == nServerObjectId)
                {
                    if (_fieldComponent == null)
                    {
                        _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(this.SessionInstance, _fieldComponentId);
                    }
                    // The ObjectType of the component found is logged before it is returned.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldComponent.ObjectType);
                    return _fieldComponent;
                }
                if (_fieldVerificationAttributes != null)
                {
                    foundObject = _fieldVerificationAttributes.InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                if (_fieldReserveType != null)
                {
                    foundObject = _fieldReserveType.InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                // Returns the custom hook's result when no child matched.
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }       
        
        /// <summary>
        /// Standard InternalGetChildServerObjects for proxies
        /// </summary>
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ProxyBase.ServerObjectBase, Int32> dictServerObjects)
        {
            // Collects server objects below this reserve into the dictionary, mapped to their
            // depth.
            try
            {
                
                // Children are recorded one level deeper than the level passed in. Example: called
                // with 2, the component is stored at level 3, and 3 is passed on to every child.
                nHierarchyLevel++;
                if (_fieldFeederOffset != null && _fieldFeederOffset.IsResourceObject == false)
                {
                    _fieldFeederOffset.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // Only when not limited to loaded objects is the component resolved from its
                // coupler. Otherwise a component that was never read is skipped.
                if (bOnlyIncludeLoaded == false)
                {
                    if (_fieldComponent == null && _fieldComponentId.IsLoaded == true)
                    {
                        _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(this.SessionInstance, _fieldComponentId);
                    }
                }
                if (_fieldComponent != null && _fieldComponent.IsServerObject == true)
                {
                    // A component already in the dictionary keeps its first level, but its
                    // children are still visited.
                    if (!dictServerObjects.ContainsKey(_fieldComponent))
                    {
                        dictServerObjects.Add(_fieldComponent, nHierarchyLevel);     
                    }
                    _fieldComponent.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                
                // Resource children are skipped, both here and for the feeder offset and reserve
                // type.
                if (_fieldVerificationAttributes != null && _fieldVerificationAttributes.IsResourceObject == false)
                {
                    _fieldVerificationAttributes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldReserveType != null && _fieldReserveType.IsResourceObject == false)
                {
                    _fieldReserveType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The custom hook receives the incremented level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }       
        
        /// <summary>
        /// Standard InternalGetChildSubObjects for proxies
        /// </summary>
        public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added first, then its non-resource, non-named children. The
                // referenced component is never added.
                childObjects.Add(this);
                // Named or resource children are excluded, so they are not collected as
                // sub-objects of this reserve.
                if (_fieldFeederOffset != null && _fieldFeederOffset.IsResourceObject == false && _fieldFeederOffset.IsNamedObject == false)
                {
                    _fieldFeederOffset.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldVerificationAttributes != null && _fieldVerificationAttributes.IsResourceObject == false && _fieldVerificationAttributes.IsNamedObject == false)
                {
                    _fieldVerificationAttributes.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldReserveType != null && _fieldReserveType.IsResourceObject == false && _fieldReserveType.IsNamedObject == false)
                {
                    _fieldReserveType.InternalGetChildSubObjects(childObjects);
                }
                // The custom hook may add further objects to the same list.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }        
        
        /// <summary>
        /// Standard InternalIsReferencedInHierarchy for proxies
        /// </summary>
        public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                // Returns true when this object or any child subtree holds the OID. Each child is
                // searched before its own OID is compared.
                if(this.OID == nOid)
                {
                    return true;
                }
                if (_fieldFeederOffset != null)
                {
                    if (_fieldFeederOffset.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldFeederOffset.OID == nOid)
                    {
                        return true;
                    }
                }
                // Only a component that is already cached is checked. An unresolved coupler is not
                // followed, so an unread reference does not count here.
                if (_fieldComponent != null)
                {
                    if (_fieldComponent.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldComponent.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldVerificationAttributes != null)
                {
                    if (_fieldVerificationAttributes.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldVerificationAttributes.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldReserveType != null)
                {
                    if (_fieldReserveType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldReserveType.OID == nOid)
                    {
                        return true;
                    }
                }
                // Returns the custom hook's answer when no built-in child matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeReserve.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
    }
}
