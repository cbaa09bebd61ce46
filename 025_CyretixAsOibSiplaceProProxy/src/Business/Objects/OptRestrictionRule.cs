/*
 * Keeps a client-side proxy for one restriction rule in step with a remote service. Four
 * references (restriction object, target and their Ext counterparts) and three primitive values
 * are cached in fields, while status, row, conflict and sub-target text are fetched from the
 * service on each read. Each remote call runs the same retry loop: communication and socket errors
 * go to ReliableChannelHelper, and anything else is logged and rethrown. LoadData turns contract
 * data into shared session proxies, and OnLoadDataComplete then applies Ref lookups. Setters
 * record old values with RollbackManager so IUndo.Undo can swap them back, and the Internal*
 * methods search through the same four references.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ContractsArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ContractsBizi = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces;
using ContractsSBO = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ContractsService = Cyretix.As.Oib.SiplacePro.Contracts.Service;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Contains information about how a list item of the Rule.Restriction object defines the behavior/bind rules for a part (IComponentShape/IComponent) 
    /// in regard of a specific target - defined by SubTarget and the OptRestrictionTarget property.
	/// <para>Business notification</para>
	/// </summary>
    [Serializable()]
    public sealed class OptRestrictionRule : NonServerObjectBase, IProxy, IUndo, System.Runtime.Serialization.IDeserializationCallback
    {
        /// <summary>
        /// Cached restriction object reference. LoadData and OnLoadDataComplete fill it, and so do
        /// the setter, Undo and update notifications; a delete notification for its OID clears it.
        /// The search and hierarchy methods below recurse into it.
        /// </summary>
        private Business.Interfaces.IRestrictionObjectBase _fieldOptRestrictionObject;
        /// <summary>
        /// Cached target reference. LoadData resolves it to a Station, StationType or Line proxy,
        /// and a null contract value leaves it null.
        /// </summary>
        private Business.Interfaces.IRestrictionTargetBase _fieldOptRestrictionTarget;
        /// <summary>
        /// Ext target cache. Unlike the other three references, its setter removes the old value
        /// from the named server parent when it is cleared, instead of detaching it on each change.
        /// </summary>
        private Business.Interfaces.IRestrictionTargetBase _fieldRestrictionTargetExt;
        /// <summary>
        /// Ext object cache. OnLoadDataComplete can replace what LoadData put here when the
        /// contract carries a positive RestrictionObjectExtRef.
        /// </summary>
        private Business.Interfaces.IRestrictionObjectBase _fieldRestrictionObjectExt;
        /// <summary>
        /// The initial value matches the DefaultValue attribute on ActionBind. It only holds until
        /// LoadData casts the contract's ActionBind_Int over it.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleAction _fieldActionBind = OptRestrictionRuleAction.Bind;
        /// <summary>
        /// The initial value matches the DefaultValue attribute on SubTarget. LoadData overwrites
        /// it from SubTarget_Int, so a proxy that loaded data never keeps this default unless the
        /// server sent it.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleSubTarget _fieldSubTarget = OptRestrictionRuleSubTarget.All;
        /// <summary>
        /// Cached locally, unlike Status and RowNumber, which go to the service on every read. It
        /// starts at 0, which is also the documented default.
        /// </summary>
        private int _fieldRuleNoRef = 0;

		/// <summary>
        /// OptRestrictionRule object constructor.
        /// </summary>
        /// <param name="objOptRestrictionObject">The item the restriction rule is defined for (IComponentShape or IComponent).</param>
        /// <param name="objActionBind">If action bind is set, the object is bind to the station, which is specified through the SubTarget and OptRestrictionTarget property. If it is explicitly excluded */</param>
        /// <param name="objOptRestrictionTarget">Restriction Target - the restriction rule for an object is bound/excluded to/from this specified Target. (IStation, IStationType or empty which means implicitly Line)</param>
        /// <param name="objSubTarget">Sub target</param>
        /// <param name="nRuleNoRef">Internally used by IntegrityCheck to provide error information to the Desk.  Indicates the row number (in the Restriction object's grid control) with which a Restriction item is in conflict.</param>
        /// <param name="objRestrictionTargetExt">Restriction Target Ext. a business object that implements RestrictionTargetBase</param>
        /// <param name="objRestrictionObjectExt">Restriction Object Ext. a business object that implements RestrictionObjectBase</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptRestrictionRule(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public OptRestrictionRule(Business.Interfaces.IRestrictionObjectBase objOptRestrictionObject, Nullable<OptRestrictionRuleAction> objActionBind, Business.Interfaces.IRestrictionTargetBase objOptRestrictionTarget, Nullable<OptRestrictionRuleSubTarget> objSubTarget, Nullable<int> nRuleNoRef, Business.Interfaces.IRestrictionTargetBase objRestrictionTargetExt, Business.Interfaces.IRestrictionObjectBase objRestrictionObjectExt)
        {
            // The debug line is a fixed string, and only its IsDebugEnabled guard decides whether
            // anything is written.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting OptRestrictionRule(objOptRestrictionObject==null?0:objOptRestrictionObject.OID,(DataContractBizTypes.OptRestrictionRuleAction)(int)objActionBind,objOptRestrictionTarget==null?0:objOptRestrictionTarget.OID,(DataContractBizTypes.OptRestrictionRuleSubTarget)(int)objSubTarget,nRuleNoRef,objRestrictionTargetExt==null?0:objRestrictionTargetExt.OID,objRestrictionObjectExt==null?0:objRestrictionObjectExt.OID)"); }
			// The scope is opened on SessionInstance before any remote work. Commit is only
			// reached after the retry loop, so a rethrown exception leaves the using block without
			// committing.
			using (var trans = new TransactionScope(SessionInstance))
				{
					// This counter is shared with the helpers through ref. The loop keeps going
					// only while it stays below the session's maximum, so a maximum of 0 skips
					// creation entirely and Commit still runs on an unloaded proxy.
					var nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// When the service is marked down and the session is not initializing,
							// this pass only runs a liveness check and creates nothing. The loop
							// then comes back and tries again with whatever counter value the
							// helper left.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
								// Builds the initial data from the arguments that are not null,
								// and leaves the rest at the contract's defaults. Example: passing
								// only objActionBind and nRuleNoRef = 3 sends ActionBind_Int and
								// RuleNoRef = 3, with all four references unset.
								var objInitialValues = new ContractsSBO.OptRestrictionRule();
								// References travel as bare contract shells carrying only the OID.
								// The server is expected to resolve them, and the full objects
								// come back in the returned data.
								if (objOptRestrictionObject != null) { objInitialValues.OptRestrictionObject = new ContractsBizi.IRestrictionObjectBase() { OID = objOptRestrictionObject.OID }; }
								// Nullable enums are cast to their int values because the contract
								// carries ActionBind_Int rather than the enum type.
								if (objActionBind != null) { objInitialValues.ActionBind_Int = (int)objActionBind; }
								// Targets are sent as a plain ObjectBase cast to the target
								// interface, holding just the OID, whichever Station, StationType
								// or Line the argument really is.
								if (objOptRestrictionTarget != null) { objInitialValues.OptRestrictionTarget = (ContractsBizi.IRestrictionTargetBase)new ContractsArch.BaseClasses.ObjectBase() { OID = objOptRestrictionTarget.OID }; }
								if (objSubTarget != null) { objInitialValues.SubTarget_Int = (int)objSubTarget; }
								if (nRuleNoRef != null) { objInitialValues.RuleNoRef = (int)nRuleNoRef; }
								if (objRestrictionTargetExt != null) { objInitialValues.RestrictionTargetExt = (ContractsBizi.IRestrictionTargetBase)new ContractsArch.BaseClasses.ObjectBase() { OID = objRestrictionTargetExt.OID }; }
								if (objRestrictionObjectExt != null) { objInitialValues.RestrictionObjectExt = new ContractsBizi.IRestrictionObjectBase() { OID = objRestrictionObjectExt.OID }; }
								// The server creates the rule and returns its full data. LoadData
								// then sets this proxy's OID, primitive fields and resolved
								// references from that reply rather than from the arguments.
								LoadData(GetChannel().CreateWithInitialData(objInitialValues));
								// The service is marked alive only after a successful round trip.
								// The break then ends the retry loop so Commit can run.
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							// Anything other than a communication or socket error is logged and
							// rethrown unchanged. The transaction scope is then disposed without
							// Commit.
							Logger.DoLog("OptRestrictionRule(ProxyBizi.IRestrictionObjectBase objOptRestrictionObject,ProxyBizTypes.OptRestrictionRuleAction? objActionBind,ProxyBizi.IRestrictionTargetBase objOptRestrictionTarget,ProxyBizTypes.OptRestrictionRuleSubTarget? objSubTarget,int? nRuleNoRef,ProxyBizi.IRestrictionTargetBase objRestrictionTargetExt,ProxyBizi.IRestrictionObjectBase objRestrictionObjectExt): Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// Commit runs whether the loop ended by break or by the counter reaching the
					// maximum. In the second case the object was never loaded from the server.
					trans.Commit();
                }
		}
        /// <summary>
        /// OptRestrictionRule object constructor with custom session object for multi adapter connections.
        /// </summary>
        /// <param name="objOptRestrictionObject">The item the restriction rule is defined for (IComponentShape or IComponent).</param>
        /// <param name="objActionBind">If action bind is set, the object is bind to the station, which is specified through the SubTarget and OptRestrictionTarget property. If it is explicitly excluded */</param>
        /// <param name="objOptRestrictionTarget">Restriction Target - the restriction rule for an object is bound/excluded to/from this specified Target. (IStation, IStationType or empty which means implicitly Line)</param>
        /// <param name="objSubTarget">Sub target</param>
        /// <param name="nRuleNoRef">Internally used by IntegrityCheck to provide error information to the Desk.  Indicates the row number (in the Restriction object's grid control) with which a Restriction item is in conflict.</param>
        /// <param name="objRestrictionTargetExt">Restriction Target Ext. a business object that implements RestrictionTargetBase</param>
        /// <param name="objRestrictionObjectExt">Restriction Object Ext. a business object that implements RestrictionObjectBase</param>
		/// <param name="session">Session object for multi adapter connections</param>
		public OptRestrictionRule(Business.Interfaces.IRestrictionObjectBase objOptRestrictionObject, Nullable<OptRestrictionRuleAction> objActionBind, Business.Interfaces.IRestrictionTargetBase objOptRestrictionTarget, Nullable<OptRestrictionRuleSubTarget> objSubTarget, Nullable<int> nRuleNoRef, Business.Interfaces.IRestrictionTargetBase objRestrictionTargetExt, Business.Interfaces.IRestrictionObjectBase objRestrictionObjectExt, ProxyArch.Session session)
			: base (session)
        {
            // This follows the same create-with-initial-data path as the obsolete overload. The
            // only difference is that base(session) binds SessionInstance to the caller's session
            // before the first remote call, so the channel and cache used belong to that adapter.
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting OptRestrictionRule(objOptRestrictionObject==null?0:objOptRestrictionObject.OID,(DataContractBizTypes.OptRestrictionRuleAction)(int)objActionBind,objOptRestrictionTarget==null?0:objOptRestrictionTarget.OID,(DataContractBizTypes.OptRestrictionRuleSubTarget)(int)objSubTarget,nRuleNoRef,objRestrictionTargetExt==null?0:objRestrictionTargetExt.OID,objRestrictionObjectExt==null?0:objRestrictionObjectExt.OID)"); }
			using (var trans = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
								// The contract object is built the same way as above, with only
								// non-null arguments copied in and each reference reduced to its
								// OID.
								var objInitialValues = new ContractsSBO.OptRestrictionRule();
								if (objOptRestrictionObject != null) { objInitialValues.OptRestrictionObject = new ContractsBizi.IRestrictionObjectBase() { OID = objOptRestrictionObject.OID }; }
								if (objActionBind != null) { objInitialValues.ActionBind_Int = (int)objActionBind; }
								if (objOptRestrictionTarget != null) { objInitialValues.OptRestrictionTarget = (ContractsBizi.IRestrictionTargetBase)new ContractsArch.BaseClasses.ObjectBase() { OID = objOptRestrictionTarget.OID }; }
								if (objSubTarget != null) { objInitialValues.SubTarget_Int = (int)objSubTarget; }
								if (nRuleNoRef != null) { objInitialValues.RuleNoRef = (int)nRuleNoRef; }
								if (objRestrictionTargetExt != null) { objInitialValues.RestrictionTargetExt = (ContractsBizi.IRestrictionTargetBase)new ContractsArch.BaseClasses.ObjectBase() { OID = objRestrictionTargetExt.OID }; }
								if (objRestrictionObjectExt != null) { objInitialValues.RestrictionObjectExt = new ContractsBizi.IRestrictionObjectBase() { OID = objRestrictionObjectExt.OID }; }
								// The reply is loaded into this proxy under the session given to
								// the constructor, so the referenced proxies are created or found
								// in that session's cache.
								LoadData(GetChannel().CreateWithInitialData(objInitialValues));
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule(ProxyBizi.IRestrictionObjectBase objOptRestrictionObject,ProxyBizTypes.OptRestrictionRuleAction? objActionBind,ProxyBizi.IRestrictionTargetBase objOptRestrictionTarget,ProxyBizTypes.OptRestrictionRuleSubTarget? objSubTarget,int? nRuleNoRef,ProxyBizi.IRestrictionTargetBase objRestrictionTargetExt,ProxyBizi.IRestrictionObjectBase objRestrictionObjectExt, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// As in the other overload, Commit also runs when the retries ran out without
					// a successful create.
					trans.Commit();
				}
        }
        /// <param name="dataObjectBase">Contains reference required for deserialization</param>
        ///<exclude/>
        internal override void OnLoadDataComplete(object dataObjectBase)
        {
            // LoadData calls this as its last step with the same data object. A data object of any
            // other type fails the as-cast and nothing changes.
            var objData = dataObjectBase as ContractsSBO.OptRestrictionRule;
            if (objData != null)
            {
                // A Ref greater than zero is looked up in the session. Zero or a negative Ref
                // keeps the object LoadData just resolved from the embedded data, and clears the
                // field only when no embedded data was sent. Example: OptRestrictionObjectRef = 0
                // with a Component in OptRestrictionObject keeps that Component.
                if (objData.OptRestrictionObjectRef > 0)
                {
                    // The Ref wins over whatever LoadData resolved from the embedded data. If the
                    // session returns an object that does not implement IRestrictionObjectBase,
                    // the as-cast leaves the field null.
                    _fieldOptRestrictionObject = (SessionInstance.GetObject(objData.OptRestrictionObjectRef) as Business.Interfaces.IRestrictionObjectBase);
                }
                else if (objData.OptRestrictionObject == null)
                {
                    _fieldOptRestrictionObject = null;
                }
                // The Ext object gets the same Ref rule. The two target references have no Ref
                // handling here and keep what LoadData assigned.
                if (objData.RestrictionObjectExtRef > 0)
                {
                    _fieldRestrictionObjectExt = (SessionInstance.GetObject(objData.RestrictionObjectExtRef) as Business.Interfaces.IRestrictionObjectBase);
                }
                else if (objData.RestrictionObjectExt == null)
                {
                    _fieldRestrictionObjectExt = null;
                }
            }
        }        
        
        /// <param name="sender">The sender object.</param>
        ///<exclude/>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // After binary deserialization, the proxy is attached to the session that the
            // deserializer marked as initializing. This must happen before the cache registration
            // below, which reads _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are re-registered as static non-server entries under their
            // OID. Other deserialized rules are not added to the cache here.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are rebuilt last, once the session and cache registration are in place.
            SetParentsAfterDeserialization();
        }     

        /// <summary>
        /// OptRestrictionRule object constructor.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptRestrictionRule(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public OptRestrictionRule()
        {
            // This overload opens no TransactionScope around creation, unlike the overloads that
            // take initial values.
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting OptRestrictionRule()");
            var nNumberOfRetryAttempts = 0;
            while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
                    }
                    else
                    {
                        // Create sends no initial values, so every field is filled from the
                        // server's defaults through LoadData.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exCommunication)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
                }
                catch (SocketException exSocket)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("OptRestrictionRule(): Got exception!", Logger.LogLevel.ERROR, ex);
             		throw;
                }
            }
        }
        /// <summary>
        /// OptRestrictionRule object constructor.
        /// </summary>
		/// <param name="session">Session object for multi adapter connections</param>
        public OptRestrictionRule(ProxyArch.Session session)
        : base(session)
        {
            // This is the session-bound twin of the parameterless constructor. It also runs no
            // transaction scope and uses the same retry pattern.
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting OptRestrictionRule()");
            var nNumberOfRetryAttempts = 0;
            while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
                    }
                    else
                    {
                        // Because base(session) ran first, GetChannel and LoadData work against
                        // the supplied session.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exCommunication)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
                }
                catch (SocketException exSocket)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("OptRestrictionRule(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
             		throw;
                }
            }
        }

        ///<exclude/>
        internal OptRestrictionRule(ContractsSBO.OptRestrictionRule data, IObject parent, ProxyArch.Session session)
            : base(session)
        {            
            // This builds a proxy from data that is already on hand, without a remote call. The
            // parent is set before LoadData so that loading and the later cache registration see
            // it.
            SetParent(parent, true);                        
            LoadData(data);
			// Registration in the parent's sub-object cache comes after loading, when the OID is
			// known.
			AddToServerObjectSubObjectCache(parent);
        }

        ///<exclude/>
		internal OptRestrictionRule(ContractsSBO.OptRestrictionRule data, IObject parent, AssociationId aid, ProxyArch.Session session)
            : base(session)
        {                 
            // Same as the previous constructor, except that the second SetParent argument is false
            // and the association id is stored.
            SetParent(parent, false);                              
            LoadData(data);
            // _aid is assigned after LoadData, so it is present for later OnUpdatedAssociation
            // calls, which send it to the server.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        ///<exclude/>
        internal OptRestrictionRule(IObject parent, ContractsArch.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session)
            : base(session, notificationCreate)
        {
            // Builds the proxy from a create notification instead of a data contract. The base
            // constructor receives the notification, and the object type is set explicitly because
            // no LoadData runs.
            SetParent(parent, false);                        
            UpdateObjectType(ObjectType.OptRestrictionRule);

            // A create notification may carry property packets. These are applied through
            // ProcessUpdateNotification, so only the five properties handled there change fields.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// The object counts as loaded even though only notification packets, if any, populated
			// it.
			IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        ///<exclude/>
        internal OptRestrictionRule(IObject parent, AssociationId aid, ProxyArch.Session session)
            : base(session)
        {            
            // This builds an empty proxy bound to a parent and an association id. No data is
            // loaded, and the fields keep their declared initial values.
            SetParent(parent, false);
            
            UpdateObjectType(ObjectType.OptRestrictionRule);
            _aid = aid;
            // IsLoaded is set true with default field values, so LoadData's resource-object early
            // return would apply if this object is a resource object.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }        
        
        ///<exclude/>
        internal override void LoadDataFromBase(ContractsArch.BaseClasses.ObjectBase data)
        {
            // Data of a different contract type is ignored without error.
            var testData = data as ContractsSBO.OptRestrictionRule;
            if (testData != null)
            {
                LoadData(testData);
            }
        }

        ///<exclude/>
        internal void LoadData(ContractsSBO.OptRestrictionRule data)
        {
			// Loading is serialized on LockObject, so concurrent reloads and notification-driven
			// loads of the same proxy cannot interleave their field writes.
			lock (LockObject)
			{
				// Resource objects load once. A second LoadData on a loaded resource object
				// returns before touching any field.
				if (IsLoaded && IsResourceObject) return;
                Logger.DoLog("Loading OptRestrictionRule with OID: {0}", data.OID);
                // IsLoaded stays false for the rest of the load. If an exception escapes midway,
                // the proxy is left marked as not loaded.
                IsLoaded = false;
                // Negative OIDs are temporary ids. If the session has recorded a mapping, the data
                // is rewritten to the permanent id first. Example: with MapOids[-7] = 4120,
                // data.OID -7 becomes 4120; an unmapped -7 stays -7.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);                
                // The ints are cast straight into the proxy enums without a range check, so an
                // unknown server value is kept as an unnamed enum value.
                _fieldActionBind = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleAction)data.ActionBind_Int;                
                _fieldSubTarget = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleSubTarget)data.SubTarget_Int;
                _fieldRuleNoRef = data.RuleNoRef;
                // The proxy enters the newly-created cache under its resolved OID before
                // base.LoadData and before references are resolved. Lookups during reference
                // creation can therefore already find it.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // The object type in the data decides which proxy class is created or reused. A
                // type other than Component or ComponentShape matches neither branch, and the
                // field keeps its previous value instead of being cleared.
                if (data.OptRestrictionObject != null)
                {
                    if (data.OptRestrictionObject.ObjectType_Int == (int)ObjectType.Component)
                    {
                        // GetOrCreateServer returns the session's existing proxy for this
                        // component when one exists, so rules that share a component share one
                        // proxy instance.
                        _fieldOptRestrictionObject = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.Component, Component>(SessionInstance, (ContractsSBO.Component)data.OptRestrictionObject);
                    }
                    if (data.OptRestrictionObject.ObjectType_Int == (int)ObjectType.ComponentShape)
                    {
                        _fieldOptRestrictionObject = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.ComponentShape, ComponentShape>(SessionInstance, (ContractsSBO.ComponentShape)data.OptRestrictionObject);
                    }
                }
                else
                {
                    _fieldOptRestrictionObject = null;
                }
                // Station and Line targets come from GetOrCreateServer, while StationType comes
                // from GetOrCreateStatic. A target of any other type leaves the field unchanged.
                if (data.OptRestrictionTarget != null)
                {                
                    if (((ContractsArch.BaseClasses.ObjectBase)data.OptRestrictionTarget).ObjectType_Int == (int)ObjectType.Station)
                    {
                        _fieldOptRestrictionTarget = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.Station, Station>(SessionInstance, (ContractsSBO.Station)data.OptRestrictionTarget);
                    }
                    if (((ContractsArch.BaseClasses.ObjectBase)data.OptRestrictionTarget).ObjectType_Int == (int)ObjectType.StationType)
                    {
                        _fieldOptRestrictionTarget = ObjectInstanceHelper.GetOrCreateStatic<ContractsSBO.StationType, StationType>(SessionInstance, (ContractsSBO.StationType)data.OptRestrictionTarget);
                    }
                    if (((ContractsArch.BaseClasses.ObjectBase)data.OptRestrictionTarget).ObjectType_Int == (int)ObjectType.Line)
                    {
                        _fieldOptRestrictionTarget = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.Line, Line>(SessionInstance, (ContractsSBO.Line)data.OptRestrictionTarget);
                    }
                }
                else
                {
                    _fieldOptRestrictionTarget = null;
                }
                // The Ext target follows the same three-way dispatch as OptRestrictionTarget. Only
                // null data clears it.
                if (data.RestrictionTargetExt != null)
                {                
                    if (((ContractsArch.BaseClasses.ObjectBase)data.RestrictionTargetExt).ObjectType_Int == (int)ObjectType.Station)
                    {
                        _fieldRestrictionTargetExt = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.Station, Station>(SessionInstance, (ContractsSBO.Station)data.RestrictionTargetExt);
                    }
                    if (((ContractsArch.BaseClasses.ObjectBase)data.RestrictionTargetExt).ObjectType_Int == (int)ObjectType.StationType)
                    {
                        _fieldRestrictionTargetExt = ObjectInstanceHelper.GetOrCreateStatic<ContractsSBO.StationType, StationType>(SessionInstance, (ContractsSBO.StationType)data.RestrictionTargetExt);
                    }
                    if (((ContractsArch.BaseClasses.ObjectBase)data.RestrictionTargetExt).ObjectType_Int == (int)ObjectType.Line)
                    {
                        _fieldRestrictionTargetExt = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.Line, Line>(SessionInstance, (ContractsSBO.Line)data.RestrictionTargetExt);
                    }
                }
                else
                {
                    _fieldRestrictionTargetExt = null;
                }
                // Ext object dispatch mirrors OptRestrictionObject: Component or ComponentShape,
                // otherwise unchanged.
                if (data.RestrictionObjectExt != null)
                {
                    if (data.RestrictionObjectExt.ObjectType_Int == (int)ObjectType.Component)
                    {
                        _fieldRestrictionObjectExt = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.Component, Component>(SessionInstance, (ContractsSBO.Component)data.RestrictionObjectExt);
                    }
                    if (data.RestrictionObjectExt.ObjectType_Int == (int)ObjectType.ComponentShape)
                    {
                        _fieldRestrictionObjectExt = ObjectInstanceHelper.GetOrCreateServer<ContractsSBO.ComponentShape, ComponentShape>(SessionInstance, (ContractsSBO.ComponentShape)data.RestrictionObjectExt);
                    }
                }
                else
                {
                    _fieldRestrictionObjectExt = null;
                }

                // Resource objects are also registered in the static non-server cache, the same
                // registration OnDeserialization repeats after deserialization.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.OptRestrictionRule);

                // Ref-based overrides run only after all embedded references are resolved, so a
                // positive Ref replaces what the dispatch above produced.
                OnLoadDataComplete(data);
                IsLoaded = true;
			}
		}

        ///<exclude/>
        public override void Reload()
        {
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting OptRestrictionRule.Reload()");
            var nNumberOfRetryAttempts =0;
            while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
                    { 
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts); 
                    }
                    else
                    {
                        // The server is asked for fresh data by OID, parent and server object id.
                        // LoadData then replaces all cached fields, unless this is an already
                        // loaded resource object, which returns early.
                        ContractsSBO.OptRestrictionRule objData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(objData);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exCommunication)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
                }
                catch (SocketException exSocket)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("OptRestrictionRule.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
             		throw;
                }
            }
        }		   
		        
        #region Properties

        /// <summary>
        /// <para>Writing this property is a Server-Method </para>
        /// <para>An object the restriction rule is defined for (IComponentShape, IComponent or IFeederType).</para>
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Documentation("An object the restriction rule is defined for (IComponentShape, IComponent or IFeederType).")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Reference)]
        public Business.Interfaces.IRestrictionObjectBase OptRestrictionObject 
		{
			get 
			{ 				
				return _fieldOptRestrictionObject;			
			}
			set
			{
                // Setting the same reference again returns without a remote call. When the current
                // field is null the check does not short-circuit, so assigning null to a null
                // field still goes to the server.
                if (_fieldOptRestrictionObject != null && _fieldOptRestrictionObject.Equals(value))
                {
                    return;
                }
				// The new value is validated against this proxy's session before any transaction
				// or remote call starts.
				ValidateObjectSessionInstances(value);
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
                                // The old reference is detached from this rule's cache and parent
                                // only if it is a different instance. Reference inequality is used
                                // here, not Equals.
                                if (_fieldOptRestrictionObject != null && _fieldOptRestrictionObject != value)
                                {
                                    ((ObjectBase)_fieldOptRestrictionObject).RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                if (value != null)
                                {
                                    // The server is updated first. If this call throws, the
                                    // RollbackManager entry and the field change below never
                                    // happen, and the local state matches what was last confirmed.
                                    GetChannel().set_OptRestrictionObject(OID, ParentId, ServerObjectId, value.OID);
                                    // The old value is handed to RollbackManager before the field
                                    // changes, so an undo can restore it through IUndo.Undo.
                                    RollbackManager.Set(this._fieldOptRestrictionObject, PropertyId.OptRestrictionRule_OptRestrictionObject, this);
                                    // After assignment, the new reference is parented under this
                                    // rule and added to its sub-object cache. This mirrors the
                                    // detach step above, so each held reference stays attached to
                                    // this rule.
                                    _fieldOptRestrictionObject = value;
                                    ((ObjectBase)_fieldOptRestrictionObject).SetParent(this, false);
                                    ((ObjectBase)_fieldOptRestrictionObject).AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    // Clearing sends a null OID to the server. The old value was
                                    // already detached above, so only the rollback entry and the
                                    // null assignment remain.
                                    GetChannel().set_OptRestrictionObject(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(this._fieldOptRestrictionObject, PropertyId.OptRestrictionRule_OptRestrictionObject, this);
                                    _fieldOptRestrictionObject = null;
                                }

								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:ProxyBizi.IRestrictionObjectBase OptRestrictionObject: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// The transaction commits even if the loop ran out of attempts without the
					// server call succeeding.
					transaction.Commit();
				}
			}
		}
        /// <summary>
        /// <para>Writing this property is a Server-Method </para>
        /// <para>Default: OptRestrictionRuleAction.Bind</para>
        /// <para>Action bind</para>
		/// </summary>		
		[Documentation("Action bind")]
		[DefaultValue(OptRestrictionRuleAction.Bind)]
		[Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleAction ActionBind 
		{
			get 
			{ 				
				return _fieldActionBind;			
			}
			set
			{
                // Enum values compare by value, so rewriting the current ActionBind costs no
                // remote call.
                if (_fieldActionBind == value)
                {
                    return;
                }
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
								// The server call comes before the rollback record and the field
								// write, so a failed call leaves both untouched.
								GetChannel().set_ActionBind_Int(OID, ParentId, ServerObjectId, (int)value);
								RollbackManager.Set(this._fieldActionBind, PropertyId.OptRestrictionRule_ActionBind, this);	
								_fieldActionBind =  value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:ProxyBizTypes.OptRestrictionRuleAction ActionBind: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}
        /// <summary>
        /// <para>Writing this property is a Server-Method </para>
        /// <para>Assign a reference - The restriction rule for an object is bound/excluded to/from this specified Target. (IStation, IStationType or empty which means implicitly Line).</para>
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Documentation("Assign a reference - The restriction rule for an object is bound/excluded to/from this specified Target. (IStation, IStationType or empty which means implicitly Line).")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Reference)]
        public Business.Interfaces.IRestrictionTargetBase OptRestrictionTarget 
		{
			get 
			{ 				
				return _fieldOptRestrictionTarget;			
			}
			set
			{
                if (_fieldOptRestrictionTarget != null && _fieldOptRestrictionTarget.Equals(value))
                {
                    return;
                }
				ValidateObjectSessionInstances(value);
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
                                // The same detach, server-first and reattach order as
                                // OptRestrictionObject, applied to the target reference.
                                if (_fieldOptRestrictionTarget != null && _fieldOptRestrictionTarget != value)
                                {
                                    ((ObjectBase)_fieldOptRestrictionTarget).RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                if (value != null)
                                {
                                    // Only the target's OID is sent, and the service resolves it
                                    // on its side.
                                    GetChannel().set_OptRestrictionTarget(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(this._fieldOptRestrictionTarget, PropertyId.OptRestrictionRule_OptRestrictionTarget, this);
                                    _fieldOptRestrictionTarget = value;
                                    ((ObjectBase)_fieldOptRestrictionTarget).SetParent(this, false);
                                    ((ObjectBase)_fieldOptRestrictionTarget).AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    GetChannel().set_OptRestrictionTarget(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(this._fieldOptRestrictionTarget, PropertyId.OptRestrictionRule_OptRestrictionTarget, this);
                                    _fieldOptRestrictionTarget = null;
                                }

								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:ProxyBizi.IRestrictionTargetBase OptRestrictionTarget: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}
        /// <summary>
        /// <para>Writing this property is a Server-Method </para>
        /// <para>Default: OptRestrictionRuleSubTarget.All</para>
        /// <para>Specifies the sub target of this restriction.</para>
		/// </summary>		
		[Documentation("Specifies the sub target of this restriction.")]
		[DefaultValue(OptRestrictionRuleSubTarget.All)]
		[Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleSubTarget SubTarget 
		{
			get 
			{ 				
				return _fieldSubTarget;
			}
			set
			{
                // Unchanged SubTarget values skip the server round trip.
                if (_fieldSubTarget == value)
                {
                    return;
                }
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
								// The enum is sent as its int. Rollback and the local write follow
								// only after the call returns.
								GetChannel().set_SubTarget_Int(OID, ParentId, ServerObjectId, (int)value);
								RollbackManager.Set(this._fieldSubTarget, PropertyId.OptRestrictionRule_SubTarget, this);	
								_fieldSubTarget =  value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:ProxyBizTypes.OptRestrictionRuleSubTarget SubTarget: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}
        /// <summary>
        /// <para>Writing this property is a Server-Method </para>
        /// <para>Default: OptRestrictionRuleStatus.Undefined</para>
        /// <para>Internally used by IntegrityCheck to provide error information to the Desk.  Indicates the status of the Restriction item (i.e., is it valid and does it conflict with any other items within the same Restriction object)</para>
		/// </summary>		
		[Documentation("Internally used by IntegrityCheck to provide error information to the Desk.  Indicates the status of the Restriction item (i.e., is it valid and does it conflict with any other items within the same Restriction object)")]
		[Model(false)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(OptRestrictionRuleStatus.Undefined)]
        public Business.Types.OptRestrictionRuleStatus Status 
		{
			get
			{
				// Status is never cached. Each read goes to the server, and if every attempt is
				// used up without success the default enum value is returned.
				var res = default (Business.Types.OptRestrictionRuleStatus);
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							// The server's int is cast straight to the proxy enum.
							res = (Business.Types.OptRestrictionRuleStatus)GetChannel().get_Status_Int(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:ProxyBizTypes.OptRestrictionRuleStatus Status: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}	
				return res;
			}
			set
			{
				// Unlike the cached properties, this setter makes no equality check, records no
				// RollbackManager entry and changes no local field. Undo therefore has nothing to
				// restore for Status.
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
								GetChannel().set_Status_Int(OID, ParentId, ServerObjectId, (int)value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:ProxyBizTypes.OptRestrictionRuleStatus Status: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// <para>Writing this property is a Server-Method </para>
		/// <para>Default: 0</para>
		/// <para>Internally used by IntegrityCheck to provide error information to the Desk. In case of a conflict the rule that is in conflict with this rule is stored here.  Contains the row number (in the Restriction object's grid control) with which a Restriction item is in conflict.Default: 0.</para>
		/// </summary>		
		[Documentation("Internally used by IntegrityCheck to provide error information to the Desk. In case of a conflict the rule that is in conflict with this rule is stored here.  Contains the row number (in the Restriction object's grid control) with which a Restriction item is in conflict.Default: 0.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
        public int RuleNoRef 
		{
			get 
			{ 				
				return _fieldRuleNoRef;
			}
			set
			{
                // An equal value returns early, so writing the current RuleNoRef makes no remote
                // call.
                if (_fieldRuleNoRef == value)
                {
                    return;
                }
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
								// The value goes to the server first. The rollback record and the
								// cached field follow only if that call succeeds.
								GetChannel().set_RuleNoRef(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(this._fieldRuleNoRef, PropertyId.OptRestrictionRule_RuleNoRef, this);	
								_fieldRuleNoRef =  value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:int RuleNoRef: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}

        /// <summary>
        /// <para>Writing this property is NOT a Server-Method </para>
        /// <para>Default: OptRestrictionRuleStatus.Undefined</para>
        /// <para>Property to get the Status as a get only property for use in GUI</para>
		/// </summary>		
		[Documentation("Property to get the Status as a get only property for use in GUI")]
		[DefaultValue(OptRestrictionRuleStatus.Undefined)]
		[Model(false)]
        public Business.Types.OptRestrictionRuleStatus StatusExt 
		{
			get
			{
				// This getter is read-only, with no setter and no cache. Each access is a remote
				// call that falls back to the default status when attempts run out.
				var res = default (Business.Types.OptRestrictionRuleStatus);
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							res = (Business.Types.OptRestrictionRuleStatus)GetChannel().get_StatusExt_Int(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:ProxyBizTypes.OptRestrictionRuleStatus StatusExt: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}	
				return res;
			}
		}
		/// <summary>
		/// <para>Writing this property is NOT a Server-Method </para>
		/// </summary>		
		[Model(false)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType RestrictionObjectType 
		{
			get
			{
				// The type comes from the server on each read, not from the cached reference. It
				// can therefore differ from the proxy type LoadData created if the server changed
				// in the meantime.
				var res = default (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType);
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							res = (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType)GetChannel().get_RestrictionObjectType_Int(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:Proxy.Types.ObjectServerType RestrictionObjectType: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}	
				return res;
			}
		}
		/// <summary>
		/// <para>Writing this property is NOT a Server-Method </para>
		/// </summary>		
		[Model(false)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType RestrictionTargetType 
		{
			get
			{
				// The same uncached, server-side lookup as RestrictionObjectType, applied to the
				// target.
				var res = default (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType);
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							res = (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType)GetChannel().get_RestrictionTargetType_Int(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:Proxy.Types.ObjectServerType RestrictionTargetType: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}	
				return res;
			}
		}
		/// <summary>
		/// <para>Writing this property is NOT a Server-Method </para>
		/// </summary>		
		[Model(false)]
        public int RowNumber 
		{
			get
			{
				// Row number is computed by the server on each read. If no attempt succeeds, 0 is
				// returned.
				var res = default (int);
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							res = GetChannel().get_RowNumber(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:int RowNumber: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}	
				return res;
			}
		}
		/// <summary>
		/// <para>Writing this property is NOT a Server-Method </para>
		/// </summary>		
		[Model(false)]
        public string ConflictNumber 
		{
			get
			{
				// The result starts as null and stays null when retries run out, so callers must
				// handle a null conflict text.
				var res = default (string);
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							res = GetChannel().get_ConflictNumber(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:string ConflictNumber: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}	
				return res;
			}
		}

		/// <summary>
		/// <para>Writing this property is NOT a Server-Method </para>
		/// </summary>		
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
		[Lookup("SubTargetList")]
		[Model(false)]
        public string SubTargetExt 
		{
			get
			{
				// Reads the display text of the sub target from the server. The value is not
				// derived from the cached _fieldSubTarget.
				var res = default (string);
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							res = GetChannel().get_SubTargetExt(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:string SubTargetExt: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}	
				return res;
			}
			set
			{
				// The write goes straight to the server, with no equality check, rollback record
				// or local field. A later SubTarget read still shows the cached enum until a
				// reload or update notification changes it.
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
								GetChannel().set_SubTargetExt(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:string SubTargetExt: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}
		/// <summary>
		/// <para>Writing this property is NOT a Server-Method </para>
		/// </summary>		
		[Model(false)]
        public string[] SubTargetList 
		{
			get
			{
				// res stays null unless the server returns a non-null array, so a failed or
				// empty-handed fetch yields null rather than an empty array.
				string[] res = null;
				string[] prim = null;
				var nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						}
						else
						{
							prim = GetChannel().get_SubTargetList(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
					}
					catch (SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("OptRestrictionRule:string [] SubTargetList: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				// A non-null server array is copied element by element into a new array. Example:
				// a reply with two entries returns a new two-element array with the same strings
				// in the same order.
				if (prim != null)
				{
				if (res == null)
				{
				var lstRes = new System.Collections.Generic.List<string>();
				foreach (var prim2 in prim)
				{
				lstRes.Add(prim2);
				}
				res = lstRes.ToArray();
				}
				}
				return res;
			}
		}

        /// <summary>
		/// <para>Writing this property is a Server-Method </para>
		/// <para>Assign the Restriction Target extended property. Handles the SubTarget as well</para>
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Documentation("Assign the Restriction Target extended property. Handles the SubTarget as well")]
		[Model(true)]
        public Business.Interfaces.IRestrictionTargetBase RestrictionTargetExt 
		{
			get 
			{ 				
				return _fieldRestrictionTargetExt;			
			}
			set
			{
                // Same early return as the other reference setters: equal values skip the call,
                // but null over null does not.
                if (_fieldRestrictionTargetExt != null && _fieldRestrictionTargetExt.Equals(value))
                {
                    return;
                }
				ValidateObjectSessionInstances(value);
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
                                // Unlike OptRestrictionTarget, this setter does not detach the old
                                // value when it is replaced by another non-null value. Only the
                                // null branch removes it.
                                if (value != null)
                                {
                                    // Server first, then rollback record, then field write and
                                    // reattachment, in the same order as the other reference
                                    // setters.
                                    GetChannel().set_RestrictionTargetExt(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(this._fieldRestrictionTargetExt, PropertyId.OptRestrictionRule_RestrictionTargetExt, this);
                                    _fieldRestrictionTargetExt = value;
                                    ((ObjectBase)_fieldRestrictionTargetExt).SetParent(this, false);
                                    ((ObjectBase)_fieldRestrictionTargetExt).AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    GetChannel().set_RestrictionTargetExt(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(this._fieldRestrictionTargetExt, PropertyId.OptRestrictionRule_RestrictionTargetExt, this);
                                    // On clearing, the old Ext target is removed from the named
                                    // server parent, when there is one, before the field is
                                    // nulled. This is the same step the delete notification
                                    // handler uses.
                                    if (ServerParentNamed != null) { ServerParentNamed.RemoveSubObject(_fieldRestrictionTargetExt); }
                                    _fieldRestrictionTargetExt = null;
                                }

								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:ProxyBizi.IRestrictionTargetBase RestrictionTargetExt: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}
        /// <summary>
		/// <para>Writing this property is a Server-Method </para>
		/// <para>Assign the Restriction Object extended property.</para>
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Documentation("Assign the Restriction Object extended property.")]
		[Model(true)]
        public Business.Interfaces.IRestrictionObjectBase RestrictionObjectExt 
		{
			get 
			{ 				
				return _fieldRestrictionObjectExt;			
			}
			set
			{
                if (_fieldRestrictionObjectExt != null && _fieldRestrictionObjectExt.Equals(value))
                {
                    return;
                }
				ValidateObjectSessionInstances(value);
				using (var transaction = new TransactionScope(SessionInstance))
				{
					var nNumberOfRetryAttempts = 0;
					while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							}
							else
							{
                                // The object-side Ext setter follows the same pattern as
                                // RestrictionTargetExt. A non-null replacement does not detach the
                                // previous value.
                                if (value != null)
                                {
                                    GetChannel().set_RestrictionObjectExt(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(this._fieldRestrictionObjectExt, PropertyId.OptRestrictionRule_RestrictionObjectExt, this);
                                    _fieldRestrictionObjectExt = value;
                                    ((ObjectBase)_fieldRestrictionObjectExt).SetParent(this, false);
                                    ((ObjectBase)_fieldRestrictionObjectExt).AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    GetChannel().set_RestrictionObjectExt(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(this._fieldRestrictionObjectExt, PropertyId.OptRestrictionRule_RestrictionObjectExt, this);
                                    // Removal from the named server parent happens before the
                                    // field is nulled, while the old reference can still be passed
                                    // to RemoveSubObject.
                                    if (ServerParentNamed != null) { ServerParentNamed.RemoveSubObject(_fieldRestrictionObjectExt); }
                                    _fieldRestrictionObjectExt = null;
                                }

								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
						}
						catch (SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("OptRestrictionRule:ProxyBizi.IRestrictionObjectBase RestrictionObjectExt: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}
        #endregion
        #region Association Changers

        ///<exclude/>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting OptRestrictionRule.OnUpdatedAssociation()");
            var nNumberOfRetryAttempts = 0;
            while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
                    }
                    else
                    {
                        // Tells the server the association changed, sending the stored association
                        // id as an int. Proxies built without an aid send _aid's default.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exCommunication)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exCommunication, SessionInstance);
                }
                catch (SocketException exSocket)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, exSocket, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("OptRestrictionRule.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
             		throw;
                }
            }
        }
        
        #endregion

        private ContractsService.Business.Objects.IOptRestrictionRule GetChannel()
        {	
			// The channel is looked up by contract name on each call, so each retry pass asks
			// SessionManager again for this session's channel.
			return SessionManager.GetChannel<ContractsService.Business.Objects.IOptRestrictionRule>("IOptRestrictionRule", SessionInstance);
        }

        object IProxy.GetProxy()
        {
			// Exposes the same session channel through IProxy, fetched fresh on each call.
			return GetChannel();
        }

        ///<exclude/>
        internal override void ProcessCreateNotification(ContractsArch.Notifications.NotificationCreateSubObject notificationCreate)
        {
			var aid = (AssociationId)notificationCreate.AID_Int;
            // All create handling for this class goes to the OnCustomProcessCreateNotification
            // hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        ///<exclude/>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // References are checked in a fixed order, and the first one whose OID matches is
            // cleared and true is returned. Example: if both OptRestrictionTarget and
            // RestrictionTargetExt hold OID 55, a delete for 55 clears only OptRestrictionTarget.
            if (_fieldOptRestrictionObject != null)
            {
                if (_fieldOptRestrictionObject.OID == nDeleteSubObjectOid)
                {
                    // The reference leaves the named server parent's sub-objects before the field
                    // is nulled, so the parent no longer lists an object that has been deleted.
                    if (ServerParentNamed != null) { ServerParentNamed.RemoveSubObject(_fieldOptRestrictionObject); }
                    _fieldOptRestrictionObject = null;
                    return true;
                }
            }
            if (_fieldOptRestrictionTarget != null)
            {
                if (_fieldOptRestrictionTarget.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null) { ServerParentNamed.RemoveSubObject(_fieldOptRestrictionTarget); }
                    _fieldOptRestrictionTarget = null;
                    return true;
                }
            }
            if (_fieldRestrictionTargetExt != null)
            {
                if (_fieldRestrictionTargetExt.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null) { ServerParentNamed.RemoveSubObject(_fieldRestrictionTargetExt); }
                    _fieldRestrictionTargetExt = null;
                    return true;
                }
            }
            if (_fieldRestrictionObjectExt != null)
            {
                if (_fieldRestrictionObjectExt.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null) { ServerParentNamed.RemoveSubObject(_fieldRestrictionObjectExt); }
                    _fieldRestrictionObjectExt = null;
                    return true;
                }
            }
            // When no reference matches, the custom hook decides, and its result becomes the
            // return value.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        ///<exclude/>
        internal override void ProcessUpdateNotification(ContractsArch.Notifications.NotificationUpdate notificationUpdate)
        {           
            // Packets are applied in the order received. Each one carries its own version, which
            // SetVersionAndUpdate or SetVersionAndUpdateInterface receives together with the
            // field.
            foreach (var prim in notificationUpdate.Packets)
            {
                var nVersion = prim.Version;
                switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)prim.PropertyId_Int)
                {
                    case PropertyId.OptRestrictionRule_OptRestrictionObject:
                        // For references, NewValue holds an OID cast to int. The interface
                        // overload receives that OID and the field by ref to update it.
                        SetVersionAndUpdateInterface<Business.Interfaces.IRestrictionObjectBase>(PropertyId.OptRestrictionRule_OptRestrictionObject, nVersion, ref _fieldOptRestrictionObject, (int)prim.NewValue);
                        break;
                    case PropertyId.OptRestrictionRule_ActionBind:
                        // Enum packets cast NewValue directly to the proxy enum type.
                        SetVersionAndUpdate(PropertyId.OptRestrictionRule_ActionBind, nVersion, ref _fieldActionBind, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleAction)prim.NewValue);
                        break;
                    case PropertyId.OptRestrictionRule_OptRestrictionTarget:
                        SetVersionAndUpdateInterface<Business.Interfaces.IRestrictionTargetBase>(PropertyId.OptRestrictionRule_OptRestrictionTarget, nVersion, ref _fieldOptRestrictionTarget, (int)prim.NewValue);
                        break;
                    case PropertyId.OptRestrictionRule_SubTarget:
                        SetVersionAndUpdate(PropertyId.OptRestrictionRule_SubTarget, nVersion, ref _fieldSubTarget, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleSubTarget)prim.NewValue);
                        break;
                    case PropertyId.OptRestrictionRule_RuleNoRef:
                        SetVersionAndUpdate(PropertyId.OptRestrictionRule_RuleNoRef, nVersion, ref _fieldRuleNoRef, (int)prim.NewValue);
                        break;
                    // Any other property id, including RestrictionTargetExt and
                    // RestrictionObjectExt, is passed to the custom hook, so this switch leaves
                    // the two Ext fields untouched.
                    default:
                        OnCustomProcessUpdateNotification(prim);
                break;
                }
            }
        }                

        ///<exclude/>
        public override IObject FindObject(int nOid)
        {
            IObject objReturn = null;
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting OptRestrictionRule[{1}]:FindObject({0})", nOid, OID); }
            try
            {
                // The actual search runs in InternalFindObject. This wrapper only adds logging,
                // rethrows, and always reports the outcome in the finally block.
                objReturn =  InternalFindObject(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
			finally
			{
				// The finally block also runs after a rethrow. In that case objReturn is still
				// null and the "did not find" line is logged after the error.
				if (objReturn != null)
				{
					Logger.DoLog("OptRestrictionRule[{2}].FindObject({0}) found object type: {1}", nOid, objReturn.GetType().Name, OID);
		}
				else
				{
					Logger.DoLog("OptRestrictionRule[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
            }
            return objReturn;
        }

        ///<exclude/> 
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objReturn = null;            
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting OptRestrictionRule[{1}]:FindObjectDeep({0})", nOid, OID); }
            try
            {
                // This wrapper around InternalFindObjectDeep has the same logging and rethrow
                // behavior as FindObject.
                objReturn =  InternalFindObjectDeep(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
			finally
			{
				if (objReturn != null)
				{
					Logger.DoLog("OptRestrictionRule[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objReturn.GetType().Name, OID);
		}
				else
				{
					Logger.DoLog("OptRestrictionRule[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
            }
            return objReturn;
        }

        /// <summary>
        /// <para>Returns all child objects visible at the client.</para>
        /// <para>The Siplace-Server reduces the number of transferred objects in order to reduce bandwidth.</para>
        /// <para>Eg. If there is a bi-directional association between A (master) and B (detail) only the detail is transferred to the client.</para>
        ///
        /// <para>In most cases you only need loaded objects, however if you need to enumerate all available child objects, which are not loaded,</para> 
        /// <para>call the Reload method on all master objects: eg:OptRestrictionRule.Reload()</para>
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only return loaded objects</param>
        /// <param name="nHierarchyLevel">internally used to determine the hierarchy level, must be zero at the first call.</param>
        /// <param name="dictServerObjects">The dictioary of all named proxies found thus far</param>
        ///<exclude/> 
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before any logging. The finally block below reads
            // dictServerObjects.Count, which needs a non-null dictionary.
            if (dictServerObjects == null) { throw new ArgumentNullException("dictServerObjects"); }
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting OptRestrictionRule[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }
            try
            {
                // Callers are expected to pass nHierarchyLevel as 0. The internal method
                // increments it before descending.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
            finally
            {
                // The count logged is the total size of the shared dictionary, including entries
                // added before this call, not only the objects this call found.
                Logger.DoLog("OptRestrictionRule[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);

            }
        }

        /// <summary>
        /// <para>Returns all child Subobjects visible at the client.</para>
        /// <para>The Siplace-Server reduces the number of transferred objects in order to reduce bandwidth.</para>
        /// <para>Eg. If there is a bi-directional association between A (master) and B (detail) only the detail is transferred to the client.</para>
        /// 
        /// <para>In most cases you only need loaded objects, however if you need to enumerate all available child objects, which are not loaded,</para> 
        /// <para>call the Reload method on all master objects: eg:OptRestrictionRule.Reload()</para>
        /// </summary>
        /// <param name="childObjects">List of ISubObject</param>
        ///<exclude/>
        public override void GetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // Null is rejected up front because InternalGetChildSubObjects adds to the list right
            // away.
            if (childObjects == null) { throw new ArgumentNullException("childObjects"); }
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
        }

        ///<exclude/> 
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objReturn = null;
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting OptRestrictionRule[{1}]:FindServerObject({0})", nServerObjectId, OID); }
            try
            {
                // Searches by server object id through the four references and the custom hook.
                // Unlike FindObject, this proxy's own id is not checked.
                objReturn = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
			finally
			{
				if (objReturn != null)
				{
					Logger.DoLog("OptRestrictionRule[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objReturn.GetType().Name, OID);
		}
				else
				{
					Logger.DoLog("OptRestrictionRule[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
            }
            return objReturn;
        }
        ///<exclude/> 
        public override bool IsReferencedInHierarchy(int nOid)
        {
            var boolReturn = false;
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting OptRestrictionRule[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }
            try
            {
                // InternalIsReferencedInHierarchy does the walk, and this wrapper logs the boolean
                // result in finally.
                boolReturn = InternalIsReferencedInHierarchy(nOid);                
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
			finally
			{
				Logger.DoLog("OptRestrictionRule[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, boolReturn, OID);
            }
            return boolReturn;
        }
        
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is used. Its Id selects the field, and its
            // Value holds the value to restore.
            var up = operation[0];
            var id = up.Id;
            var objValue = up.Value;
            switch (id)
            {
				case PropertyId.OptRestrictionRule_OptRestrictionObject :
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+id+"] Value ] ["+_fieldOptRestrictionObject+"] Orig Value = ["+objValue+"].", "Undo");
                    // The current reference is detached only if it is a different instance from
                    // the one being restored, compared by reference.
                    if (_fieldOptRestrictionObject != null && _fieldOptRestrictionObject != (Business.Interfaces.IRestrictionObjectBase)objValue)
                    {
                        ((ObjectBase)_fieldOptRestrictionObject).RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    // The current value is kept so it can be written back into the undo entry.
                    // Running Undo again on the same operation then swaps the two values back.
                    var fieldOptRestrictionObject = _fieldOptRestrictionObject;
                    _fieldOptRestrictionObject = (Business.Interfaces.IRestrictionObjectBase)objValue;
                    if (_fieldOptRestrictionObject != null)
                    {
                        ((ObjectBase)_fieldOptRestrictionObject).SetParent(this, false);
                        ((ObjectBase)_fieldOptRestrictionObject).AddToServerObjectSubObjectCache(this);
                    }
                    // objValue now holds the value that was just replaced, and the final
                    // assignment stores it into up.Value.
                    objValue = fieldOptRestrictionObject;
                    break;
				case PropertyId.OptRestrictionRule_ActionBind :
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+id+"] Value ] ["+_fieldActionBind+"] Orig Value = ["+objValue+"].", "Undo");
                    var fieldActionBind = _fieldActionBind;
                    // Enum undo is a plain swap. Example: undoing a change from Bind to its other
                    // value restores Bind and leaves the other value in the entry for a second
                    // Undo.
                    _fieldActionBind = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleAction)objValue;                    
                    objValue = fieldActionBind;
                    break;
				case PropertyId.OptRestrictionRule_OptRestrictionTarget :
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+id+"] Value ] ["+_fieldOptRestrictionTarget+"] Orig Value = ["+objValue+"].", "Undo");
                    if (_fieldOptRestrictionTarget != null && _fieldOptRestrictionTarget != (Business.Interfaces.IRestrictionTargetBase)objValue)
                    {
                        ((ObjectBase)_fieldOptRestrictionTarget).RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    var fieldOptRestrictionTarget = _fieldOptRestrictionTarget;
                    _fieldOptRestrictionTarget = (Business.Interfaces.IRestrictionTargetBase)objValue;
                    if (_fieldOptRestrictionTarget != null)
                    {
                        ((ObjectBase)_fieldOptRestrictionTarget).SetParent(this, false);
                        ((ObjectBase)_fieldOptRestrictionTarget).AddToServerObjectSubObjectCache(this);
                    }
                    objValue = fieldOptRestrictionTarget;
                    break;
				case PropertyId.OptRestrictionRule_SubTarget :
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+id+"] Value ] ["+_fieldSubTarget+"] Orig Value = ["+objValue+"].", "Undo");
                    var fieldSubTarget = _fieldSubTarget;
                    _fieldSubTarget = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OptRestrictionRuleSubTarget)objValue;                    
                    objValue = fieldSubTarget;
                    break;
				case PropertyId.OptRestrictionRule_RuleNoRef :
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+id+"] Value ] ["+_fieldRuleNoRef+"] Orig Value = ["+objValue+"].", "Undo");
                    var fieldRuleNoRef = _fieldRuleNoRef;
                    // Unboxing requires the stored value to be a boxed int, which matches what the
                    // RuleNoRef setter passed to RollbackManager.
                    _fieldRuleNoRef = (int)objValue;                    
                    objValue = fieldRuleNoRef;
                    break;
                default:
                    // Property ids not handled here go to OnCustomUndo. Its return value is
                    // treated as the value to keep in the entry.
                    objValue = OnCustomUndo(id, objValue);
                    break;
            }
            // Writing the swapped value back makes the undo entry reversible.
            up.Value = objValue;
		}

		///<exclude/>
		public override IObject InternalFindObject(int nOid)
		{
            try
            {
                // This proxy matches first. After that, the four references are searched in field
                // order, and the first hit is returned.
                if (OID == nOid)
                {
                    return this;
                }

                IObject objReturn = null;
                if (_fieldOptRestrictionObject != null)
                {
                    // The search recurses into the reference before comparing the reference's own
                    // OID. A match deeper in its tree is therefore returned even if the reference
                    // itself would also match.
                    objReturn = ((InternalIObject)_fieldOptRestrictionObject).InternalFindObject(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
            }
                    if (_fieldOptRestrictionObject.OID == nOid)
                    {
                        return _fieldOptRestrictionObject;
                    }
                }
                if (_fieldOptRestrictionTarget != null)
                {
                    objReturn = ((InternalIObject)_fieldOptRestrictionTarget).InternalFindObject(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
            }
                    if (_fieldOptRestrictionTarget.OID == nOid)
                    {
                        return _fieldOptRestrictionTarget;
                    }
                }
                if (_fieldRestrictionTargetExt != null)
                {
                    objReturn = ((InternalIObject)_fieldRestrictionTargetExt).InternalFindObject(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
            }
                    if (_fieldRestrictionTargetExt.OID == nOid)
                    {
                        return _fieldRestrictionTargetExt;
                    }
                }
                if (_fieldRestrictionObjectExt != null)
                {
                    objReturn = ((InternalIObject)_fieldRestrictionObjectExt).InternalFindObject(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
            }
                    if (_fieldRestrictionObjectExt.OID == nOid)
                    {
                        return _fieldRestrictionObjectExt;
                    }
                }

                // Only when no reference and no descendant matched does the custom hook get a
                // chance. Its result, possibly null, is returned.
                objReturn = OnInternalFindObject(nOid);
                return objReturn;
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
		}
		}

        ///<exclude/>
		public override IObject InternalFindObjectDeep(int nOid)
		{
            try
            {

                IObject objReturn = null;
                // This has the same order as InternalFindObject: self, then the four references
                // with recursion before the OID check, then the hook. Each recursion calls the
                // Deep variant.
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldOptRestrictionObject != null)
                {
                    objReturn = ((InternalIObject)_fieldOptRestrictionObject).InternalFindObjectDeep(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    if (_fieldOptRestrictionObject.OID == nOid)
                    {
                        return _fieldOptRestrictionObject;
                    }
                }
                if (_fieldOptRestrictionTarget != null)
                {
                    objReturn = ((InternalIObject)_fieldOptRestrictionTarget).InternalFindObjectDeep(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    if (_fieldOptRestrictionTarget.OID == nOid)
                    {
                        return _fieldOptRestrictionTarget;
                    }
                }
                if (_fieldRestrictionTargetExt != null)
                {
                    objReturn = ((InternalIObject)_fieldRestrictionTargetExt).InternalFindObjectDeep(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    if (_fieldRestrictionTargetExt.OID == nOid)
                    {
                        return _fieldRestrictionTargetExt;
                    }
                }
                if (_fieldRestrictionObjectExt != null)
                {
                    objReturn = ((InternalIObject)_fieldRestrictionObjectExt).InternalFindObjectDeep(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    if (_fieldRestrictionObjectExt.OID == nOid)
                    {
                        return _fieldRestrictionObjectExt;
                    }
                }

                objReturn = OnInternalFindObjectDeep(nOid);
                return objReturn;
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
		}        

        ///<exclude/>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
            try
            {
                IObject objReturn = null;
                // Only the four references and the hook are searched. This proxy's own server
                // object id is never compared.
                if (_fieldOptRestrictionObject != null)
                {
                    objReturn = ((InternalIObject)_fieldOptRestrictionObject).InternalFindServerObject(nServerObjectId);
                    if (objReturn != null)
                    {
                        return objReturn;
                        }
                    }
                if (_fieldOptRestrictionTarget != null)
                {
                    objReturn = ((InternalIObject)_fieldOptRestrictionTarget).InternalFindServerObject(nServerObjectId);
                    if (objReturn != null)
                    {
                        return objReturn;
                        }
                    }
                if (_fieldRestrictionTargetExt != null)
                {
                    objReturn = ((InternalIObject)_fieldRestrictionTargetExt).InternalFindServerObject(nServerObjectId);
                    if (objReturn != null)
                    {
                        return objReturn;
                        }
                    }
                if (_fieldRestrictionObjectExt != null)
                {
                    objReturn = ((InternalIObject)_fieldRestrictionObjectExt).InternalFindServerObject(nServerObjectId);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                }

                // The custom hook runs last and its result is returned as is, so a miss there
                // gives null.
                objReturn = OnInternalFindServerObject(nServerObjectId);
                return objReturn;
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
		}
	
        /// <summary>
        /// <para>Returns all child objects visible at the client.</para>
        /// <para>The Siplace-Server reduces the number of transferred objects in order to reduce bandwidth.</para>
        /// <para>E.g. If there is a bi-directional association between A (master) and B (detail) only the detail is transferred to the client.</para>
        /// 
        /// <para>In most cases you only need loaded objects, however if you need to enumerate all available child objects, which are not loaded,</para> 
        /// <para>call the Reload method on all master objects: eg:OptRestrictionRule.Reload()</para>
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only return loaded objects</param>
        /// <param name="nHierarchyLevel">internally used to determine the hierarchy level, must be zero at the first call.</param>
        /// <param name="dictServerObjects">The dictioary of all named proxies found thus far</param>
        ///<exclude/> 
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is incremented once before any recursion. Example: a call with 0
                // passes 1 to each of the four references and to the hook.
                nHierarchyLevel++;
                // Resource objects are skipped, so shared resources are not walked as children of
                // this rule.
                if (_fieldOptRestrictionObject != null && _fieldOptRestrictionObject.IsResourceObject == false) { ((InternalIObject)_fieldOptRestrictionObject).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); }
                if (_fieldOptRestrictionTarget != null && _fieldOptRestrictionTarget.IsResourceObject == false) { ((InternalIObject)_fieldOptRestrictionTarget).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); }
                if (_fieldRestrictionTargetExt != null && _fieldRestrictionTargetExt.IsResourceObject == false) { ((InternalIObject)_fieldRestrictionTargetExt).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); }
                if (_fieldRestrictionObjectExt != null && _fieldRestrictionObjectExt.IsResourceObject == false) { ((InternalIObject)_fieldRestrictionObjectExt).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }                        
        }

        /// <summary>
        /// <para>Returns all child Subobjects visible at the client.</para>
        /// <para>The Siplace-Server reduces the number of transferred objects in order to reduce bandwidth.</para>
        /// <para>Eg. If there is a bi-directional association between A (master) and B (detail) only the detail is transferred to the client.</para>
        /// 
        /// <para>In most cases you only need loaded objects, however if you need to enumerate all available child objects, which are not loaded,</para> 
        /// <para>call the Reload method on all master objects: eg:OptRestrictionRule.Reload()</para>
        /// </summary>
        /// <param name="childObjects">List of ISubObject</param>
        ///<exclude/>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // The rule adds itself first, so the list grows in pre-order: this rule, then the
                // sub-objects of its references in field order.
                childObjects.Add(this);
                // References that are resource objects or named objects are skipped. Only plain
                // sub-objects are walked, and they add themselves in turn.
                if (_fieldOptRestrictionObject != null && _fieldOptRestrictionObject.IsResourceObject == false && _fieldOptRestrictionObject.IsNamedObject == false) { ((InternalIObject)_fieldOptRestrictionObject).InternalGetChildSubObjects(childObjects); }
                if (_fieldOptRestrictionTarget != null && _fieldOptRestrictionTarget.IsResourceObject == false && _fieldOptRestrictionTarget.IsNamedObject == false) { ((InternalIObject)_fieldOptRestrictionTarget).InternalGetChildSubObjects(childObjects); }
                if (_fieldRestrictionTargetExt != null && _fieldRestrictionTargetExt.IsResourceObject == false && _fieldRestrictionTargetExt.IsNamedObject == false) { ((InternalIObject)_fieldRestrictionTargetExt).InternalGetChildSubObjects(childObjects); }
                if (_fieldRestrictionObjectExt != null && _fieldRestrictionObjectExt.IsResourceObject == false && _fieldRestrictionObjectExt.IsNamedObject == false) { ((InternalIObject)_fieldRestrictionObjectExt).InternalGetChildSubObjects(childObjects); }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }                        
        }

		///<exclude/>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // This proxy's own OID counts as referenced, and that check is made before any
                // reference is visited.
                if (OID == nOid)
                {
                    return true;
                }            
                if (_fieldOptRestrictionObject != null)
                {
                    // A reference's subtree is searched before its own OID. Either kind of match
                    // returns true right away, and later references are not visited.
                    if (((InternalIObject)_fieldOptRestrictionObject).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    if (_fieldOptRestrictionObject.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldOptRestrictionTarget != null)
                {
                    if (((InternalIObject)_fieldOptRestrictionTarget).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    if (_fieldOptRestrictionTarget.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldRestrictionTargetExt != null)
                {
                    if (((InternalIObject)_fieldRestrictionTargetExt).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    if (_fieldRestrictionTargetExt.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldRestrictionObjectExt != null)
                {
                    if (((InternalIObject)_fieldRestrictionObjectExt).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    if (_fieldRestrictionObjectExt.OID == nOid)
                    {
                        return true;
                    }
                }

                // If nothing in the four references matched, the custom hook has the final say.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictionRule.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
        		throw;
            }
		}
	}
}
