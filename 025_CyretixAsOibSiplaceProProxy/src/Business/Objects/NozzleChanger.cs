using Cyretix.As.Oib.SiplacePro.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
#pragma warning disable 1717
#pragma warning disable 1591
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Marked serializable so instances can be serialized; after deserialization the
    /// IDeserializationCallback implementation below reattaches the object to a session and its
    /// parents.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class NozzleChanger : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
	    
		#region Implement IProxy interface
		/// <summary>
		/// Resolves the channel by contract name and the current session on every call instead of
		/// storing it, so a reconnected session's channel is picked up on the next call.
		/// </summary>
		private INozzleChanger GetChannel()
        {
            return SessionManager.GetChannel<INozzleChanger>("INozzleChanger", SessionInstance);
        }
		/// <summary>
		/// Exposes the same channel to generic code that only knows the IProxy interface.
		/// </summary>
		object IProxy.GetProxy()
        {
            return GetChannel();
        }
		#endregion 

	    #region Construction
        /// <summary>
        /// No session is passed to the base here, so SessionInstance is whatever the base class's
        /// parameterless constructor supplies; creates the object on the service with the given
        /// initial flag values.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleChanger(ProxyArch.Session session) if you are connecting to more than one adapter.")]
	    public NozzleChanger(bool? bNozzlePerReceptacle, bool? bFrozen)
        {
            // The debug check comes first so the log string is only built when debug logging is
            // on.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger(bNozzlePerReceptacle,bFrozen)");
			
	        // Creation runs inside a transaction scope tied to the session; Commit is only reached
	        // if the loop exits without an exception propagating.
	        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
		        // The counter is passed by ref to the helpers below, so they can change how many
		        // attempts remain; the cast to long just widens the counter for the comparison.
		        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	            {
		            try
		            {
			            // While the service is flagged as down and the session is not
			            // initializing, this attempt is spent on a liveness check instead of a
			            // call; during initialization the call is made even if the service is
			            // flagged as down.
			            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
			            else
			            {
							// A contract-side data object carries the initial values; a null
							// argument leaves that field at the data object's own default rather
							// than sending an explicit value.
							Contracts.Data.Business.Objects.NozzleChanger data = new Contracts.Data.Business.Objects.NozzleChanger();
							if(bNozzlePerReceptacle != null)
				                data.NozzlePerReceptacle = bNozzlePerReceptacle.Value;
							if(bFrozen != null)
				                data.Frozen = bFrozen.Value;
								 
                            // The service returns the created object's data, which LoadData copies
                            // into this proxy, including the OID that every later call sends.
                            LoadData(GetChannel().CreateWithInitialData(data));
							// A successful round trip marks the service alive again so later calls
							// skip the liveness check.
							SessionInstance.IsServiceAlive = true;
				            break;
			            }
		            }
		            catch (CommunicationException ce)
		            {
						// Communication errors do not propagate; the helper decides via the ref
						// counter whether and how the loop continues.
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		            }
					catch (SocketException se)
		            {
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		            }
		            catch (Exception e)
		            {
			            // Any other exception is logged and rethrown at once with no retry, so
			            // Commit below is skipped.
			            Logger.DoLog("NozzleChanger(bool? bNozzlePerReceptacle,bool? bFrozen): Got exception!", Logger.LogLevel.Error, e);
			            throw;
		            }
	            }
		        // Reached after a successful creation or when the loop ends; either way the scope
		        // is committed here.
		        transactionScope.Commit();
	        }
	    }
		
        /// <summary>
        /// Preferred form of the initializing constructor: the given session is handed to the base
        /// so calls go to that session's adapter; the body is the same create-with-initial-data
        /// sequence as the obsolete overload.
        /// </summary>
        public NozzleChanger(bool? bNozzlePerReceptacle, bool? bFrozen, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger(bNozzlePerReceptacle,bFrozen)");
			
	        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
		        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	            {
		            try
		            {
			            // Same liveness gate as in the other constructors: a flagged-down service
			            // costs one attempt on a forced check.
			            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
			            else
			            {
							Contracts.Data.Business.Objects.NozzleChanger data = new Contracts.Data.Business.Objects.NozzleChanger();
							if(bNozzlePerReceptacle != null)
				                data.NozzlePerReceptacle = bNozzlePerReceptacle.Value;
							if(bFrozen != null)
				                data.Frozen = bFrozen.Value;
								 
                            // LoadData takes over the server's answer, so the OID and flags come
                            // from the service, not from the arguments.
                            LoadData(GetChannel().CreateWithInitialData(data));
							SessionInstance.IsServiceAlive = true;
				            break;
			            }
		            }
		            catch (CommunicationException ce)
		            {
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		            }
					catch (SocketException se)
		            {
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		            }
		            catch (Exception e)
		            {
			            // Non-communication failures are logged with this overload's signature and
			            // rethrown without retry.
			            Logger.DoLog("NozzleChanger(bool? bNozzlePerReceptacle,bool? bFrozen, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
			            throw;
		            }
	            }
		        transactionScope.Commit();
	        }
        }
		
	    #endregion construction
		
   
		#region ProxyBiz.StaticNozzleChanger

	    /// <summary>
	    /// Cached proxy for the referenced static nozzle changer; filled lazily by the getter or
	    /// directly by the setter.
	    /// </summary>
	    StaticNozzleChanger _fieldStaticNozzleChanger = null;
	    /// <summary>
	    /// Holds only the OID of the reference as delivered by OnLoadData or set by the setter; the
	    /// getter uses it to find the cached proxy object.
	    /// </summary>
	    private readonly Coupler _fieldStaticNozzleChangerId = new Coupler();

	    [Documentation("Assign a reference.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        public StaticNozzleChanger StaticNozzleChanger
	    {
		    // Lazy resolution order: the cached field, then the session's static cache by OID,
		    // then a service call; a fetched object is stored in the field so later reads need no
		    // call.
		    get
		    {
		        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	            {
		            try
		            {
				        // Once the reference has been resolved, reads return it without touching
				        // the cache or the service.
				        if(_fieldStaticNozzleChanger != null)
				             break;
					   
			            // If an OID has been loaded, the session's static non-server cache is
			            // tried first by that OID.
			            if(_fieldStaticNozzleChangerId.IsLoaded)
					         _fieldStaticNozzleChanger = SessionInstance.ObjectCache.GetStaticNonServerReference<StaticNozzleChanger>(_fieldStaticNozzleChangerId.OID);
			            // Goes to the service when no OID is known or the cache had no entry; a
			            // null answer leaves the property null.
			            if(_fieldStaticNozzleChangerId.IsEmpty || _fieldStaticNozzleChanger == null)
			            {
                            // The service call takes this object's OID, parent id and server
                            // object id, the triple every channel call in this class uses to
                            // locate it.
                            Contracts.Data.Business.Objects.StaticNozzleChanger data = GetChannel().get_StaticNozzleChangerNi(this.OID, this.ParentId, this.ServerObjectId);
        				    // ObjectInstanceHelper returns an existing instance for the data or
        				    // creates one with this object as owner, so repeated fetches of the
        				    // same object share one proxy.
        				    if(data != null)
        					    _fieldStaticNozzleChanger = (StaticNozzleChanger)ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.StaticNozzleChanger, StaticNozzleChanger>(SessionInstance, data, this);
			            }
		            }
		            catch (CommunicationException ce)
		            {
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
						// After the helper handles the error the loop moves straight to the next
						// attempt, skipping the break below.
						continue;
		            }
		            catch (SocketException se)
		            {
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
						continue;
		            }
		            catch (Exception e)
		            {
			            Logger.DoLog("NozzleChanger:ProxyBiz.StaticNozzleChanger StaticNozzleChanger: Got exception!", Logger.LogLevel.Error, e);
			            // Other failures are logged and rethrown without retry.
			            throw;
		            }
					 // Reached after a pass with no exception, so a successful lookup, even one
					 // that yields null, ends the loop.
					 break;
	            }
	            // Null when no reference exists on the service or no attempt succeeded.
	            return _fieldStaticNozzleChanger;
		    }

		    // Setting the same object, or null over null, returns without a service call or
		    // transaction.
		    set
		    {
			    if((_fieldStaticNozzleChanger != null && _fieldStaticNozzleChanger.Equals(value)) || (_fieldStaticNozzleChanger == null && value == null))
				    return;

				// The new value is checked against this object's session before anything is sent.
				ValidateObjectSessionInstances(value);

                // The service call and the local update are grouped in one session transaction;
                // Commit is skipped if a non-communication exception escapes.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
				    for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	                {
		                try
		                {
                            if (value != null)
                            {
                                // The service is updated first; the OID and cached object change
                                // only after the call returns, so a failed call leaves the local
                                // state untouched.
                                GetChannel().set_StaticNozzleChangerRef(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                _fieldStaticNozzleChangerId.SetOID(value.OID, SessionInstance);
                                _fieldStaticNozzleChanger = value;
                            }
                            else
                            {
                                // Clearing goes through a different channel operation than
                                // assigning, with null as the argument, and the stored OID is
                                // reset to 0.
                                GetChannel().set_StaticNozzleChanger(this.OID, this.ParentId, this.ServerObjectId, null);
                                _fieldStaticNozzleChangerId.SetOID(0, SessionInstance);
                                _fieldStaticNozzleChanger = null;
                            }
						    // One successful pass ends the retry loop.
						    break;
		                }
		                catch (CommunicationException ce)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		                }
		                catch (SocketException se)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		                }
		                catch (Exception e)
		                {
			                // Non-communication errors are logged and rethrown, which leaves both
			                // the service and the local fields as they were before the failing
			                // call.
			                Logger.DoLog("NozzleChanger:ProxyBiz.StaticNozzleChanger StaticNozzleChanger: Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }
	                }
					transactionScope.Commit();
				}
		    }
	    }
		
		/// <summary>
		/// Hook called after SetOffset succeeds; its body is empty, so nothing happens after an
		/// offset change.
		/// </summary>
		private static void OnSetOffsetBusinessRuleCheck(double dX, double dY)
		{
		}
		
		/// <summary>
		/// Hook called after SetStaticNozzleChanger succeeds; it calls BusinessRuleReload so the
		/// object is brought back in line with the service after the change.
		/// </summary>
		private void OnSetStaticNozzleChangerBusinessRuleCheck(StaticNozzleChanger staticNozzleChanger)
		{
			BusinessRuleReload();
		}
		
		/// <summary>
		/// Called with contract data while loading; only the reference's OID is kept, and the
		/// object itself is resolved later by the StaticNozzleChanger getter.
		/// </summary>
		protected override void OnLoadData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// The cast assumes the data is of this contract type; any other type throws
			// InvalidCastException here.
			Contracts.Data.Business.Objects.NozzleChanger obj = (Contracts.Data.Business.Objects.NozzleChanger) data;
	        _fieldStaticNozzleChangerId.SetOID(obj.StaticNozzleChanger, SessionInstance);
		}
		
		/// <summary>
		/// Sends the offset without the liveness check the other calls make, then runs the offset
		/// business-rule hook once the transaction has committed.
		/// </summary>
		[Obsolete("This method was removed in SIPLACE Pro V7.0 and will be removed in future versions of OIB")]
	    public void SetOffset(double dX, double dY)
        {
	        try
	        {
                // The arguments are copied before the loop so every retry sends the same values.
                double dXTmp = dX;
                double dYTmp = dY;
                // Only communication and socket errors are caught inside the loop; anything else
                // goes to the outer catch, which logs and rethrows.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
			        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	                {
		                try
		                {
                            // The offset is not cached on this object; GetOffset reads it back
                            // from the service.
                            GetChannel().SetOffset(this.OID, this.ParentId, this.ServerObjectId, dXTmp, dYTmp);
						    break;
		                }
		                catch (CommunicationException ce)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		                }
		               catch (SocketException se)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		                }
	                }
					transactionScope.Commit();
				}
			    
				// Runs only after the call succeeded and the scope committed, since an exception
				// skips it.
				OnSetOffsetBusinessRuleCheck(dX, dY);
	        }
	        catch (Exception e)
	        {
		        Logger.DoLog("NozzleChanger:SetOffset(): Got exception!", Logger.LogLevel.Error, e);
		        throw;
	        }
	    }
		  
	    /// <summary>
	    /// Sends the reference as a nullable OID and then runs the business-rule hook, which
	    /// reloads the object; unlike the StaticNozzleChanger setter it does not update the local
	    /// OID or cached object itself.
	    /// </summary>
	    [Obsolete("This method was removed in SIPLACE Pro V7.0 and will be removed in future versions of OIB")]
	    public void SetStaticNozzleChanger(StaticNozzleChanger staticNozzleChanger)
        {
	        try
	        {
                // A null argument is sent as a null OID, which the service takes as clearing the
                // reference.
                int? nStaticNozzleChangerTmp = (staticNozzleChanger == null) ? (int?) null : staticNozzleChanger.OID;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
			        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	                {
		                try
		                {
                            GetChannel().SetStaticNozzleChanger(this.OID, this.ParentId, this.ServerObjectId, nStaticNozzleChangerTmp);
						    break;
		                }
		                catch (CommunicationException ce)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		                }
		               catch (SocketException se)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		                }
	                }
					transactionScope.Commit();
				}
			    
				// Reached only after the service call; the hook's reload is what updates this
				// object's local state.
				OnSetStaticNozzleChangerBusinessRuleCheck(staticNozzleChanger);
	        }
	        catch (Exception e)
	        {
		        Logger.DoLog("NozzleChanger:SetStaticNozzleChanger(): Got exception!", Logger.LogLevel.Error, e);
		        throw;
	        }
	    }  	
		#endregion

		#region IDeserializationCallback Members
		
		/// <summary>
		/// Deserialized objects have no session, so the session currently marked for
		/// deserialization is attached first; the cache entry and parent links depend on it.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
		    // Must run before the cache registration below, which reads _session.
		    SetSessionInstance(Session.InitializingSessionForDeserialization);
		
			// Only resource objects go into the static non-server cache, matching what LoadData
			// does for them.
			if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);

		    // Parent links are rebuilt last, once the session and cache entry are in place.
		    SetParentsAfterDeserialization();
		}
		#endregion
   

	    #region Construction
       
        /// <summary>
        /// Creates an empty object on the service using the base class's default session; unlike
        /// the initializing constructors, this one uses no transaction scope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleChanger(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleChanger()
        {
			if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger()");
                
	        // Retry loop: a flagged-down service costs one attempt on a liveness check,
	        // communication errors go to the helper, anything else is logged and rethrown.
	        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
            {
	            try
	            {
		            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
		            else
		            {
		                // Create returns the new object's data, which LoadData copies in,
		                // assigning the OID and initial flag values from the service.
		                LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
			            break;
		            }
	            }
	            catch (CommunicationException ce)
	            {
					ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
	            }
				catch (SocketException se)
	            {
					ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
	            }
	            catch (Exception e)
	            {
		            Logger.DoLog("NozzleChanger(): Got exception!", Logger.LogLevel.Error, e);
		            throw;
	            }
	        }
        }
   
        /// <summary>
        /// Same creation sequence as the parameterless constructor, but on the given session's
        /// channel.
        /// </summary>
        public NozzleChanger(Session session) : base(session)
        {
			if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger()");
                
	        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
            {
	            try
	            {
		            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
		            else
		            {
		                // The server's data fills OID, flags and the magazine list through
		                // LoadData.
		                LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
			            break;
		            }
	            }
	            catch (CommunicationException ce)
	            {
					ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
	            }
				catch (SocketException se)
	            {
					ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
	            }
	            catch (Exception e)
	            {
		            Logger.DoLog("NozzleChanger(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
		            throw;
	            }
	        }
        }
   
        /// <summary>
        /// Wraps data the service already sent for an object under the given parent; no service
        /// call is made.
        /// </summary>
        internal NozzleChanger(Contracts.Data.Business.Objects.NozzleChanger data, IObject parent, Session session) : base(session)
        {
            // The parent is set before LoadData so loading and the later cache registration can
            // see it; the true flag is the difference from the overload below.
            SetParent(parent, true);

			LoadData(data);
			
			
			// Registered with the parent's server object only after its data, and so its OID, has
			// been loaded.
			AddToServerObjectSubObjectCache(parent);
        }
		
		/// <summary>
		/// Like the constructor above, but for an object reached through an association: the parent
		/// is set with false and the association id is kept for OnUpdatedAssociation.
		/// </summary>
		internal NozzleChanger(Contracts.Data.Business.Objects.NozzleChanger data, IObject parent, AssociationId aid, Session session) : base(session)
        {
			SetParent(parent, false);

			LoadData(data);
			
			// Stored after loading; OnUpdatedAssociation sends this id as an integer.
			_aid = aid;
			
			AddToServerObjectSubObjectCache(parent);
        }
		
		/// <summary>
		/// Builds the proxy from a create notification pushed by the service instead of from a data
		/// object, so LoadData is not called.
		/// </summary>
		internal NozzleChanger(IObject parent, NotificationCreateSubObject notificationCreate, Session session): base(session, notificationCreate)
		{
            SetParent(parent, false);
            // The type is set explicitly because LoadData, which normally sets it, does not run on
            // this path.
            UpdateObjectType(ObjectType.NozzleChanger);


			// Initial property values arrive as an optional update notification; without one the
			// flags keep their false defaults.
			if (notificationCreate.NotificationUpdate != null)
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
						
			
			// Unlike the resource-object path in LoadData, this list is bound to the magazines
			// association and its edit events are wired to the handlers that call the service.
			_fieldAdjustableNozzleMagazines = new ListProxy<AdjustableNozzleMagazine>(SessionInstance, this, AssociationId.NozzleChanger_m_spAdjustableNozzleMagazines, false, false);
			_fieldAdjustableNozzleMagazines.ListAdding += OnAdjustableNozzleMagazinesAdding;
			_fieldAdjustableNozzleMagazines.ListRemoving += OnAdjustableNozzleMagazinesRemoving;
			_fieldAdjustableNozzleMagazines.ListClearing += OnAdjustableNozzleMagazinesClearing;
			_fieldAdjustableNozzleMagazines.ListSwapping += OnAdjustableNozzleMagazinesSwapping;
			_fieldAdjustableNozzleMagazines.ListMoving += OnAdjustableNozzleMagazinesMoving;

            // Marked loaded by hand because no data object passed through LoadData.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Creates an empty, already-loaded proxy for an association slot without any server data;
		/// the magazine list starts empty and wired to the service.
		/// </summary>
		internal NozzleChanger(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.NozzleChanger);
			
			_fieldAdjustableNozzleMagazines = new ListProxy<AdjustableNozzleMagazine>(SessionInstance, this, AssociationId.NozzleChanger_m_spAdjustableNozzleMagazines, false, false);
			_fieldAdjustableNozzleMagazines.ListAdding += OnAdjustableNozzleMagazinesAdding;
			_fieldAdjustableNozzleMagazines.ListRemoving += OnAdjustableNozzleMagazinesRemoving;
			_fieldAdjustableNozzleMagazines.ListClearing += OnAdjustableNozzleMagazinesClearing;
			_fieldAdjustableNozzleMagazines.ListSwapping += OnAdjustableNozzleMagazinesSwapping;
			_fieldAdjustableNozzleMagazines.ListMoving += OnAdjustableNozzleMagazinesMoving;
			
			
			// Kept so OnUpdatedAssociation can report which association this object sits in.
			_aid = aid;
			
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
        }
		
		/// <summary>
		/// Entry point for base-class code that holds generic contract data; data of any other type
		/// is ignored with no error.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
            var obj = data as Contracts.Data.Business.Objects.NozzleChanger;
            if (obj != null)
			    LoadData(obj);
		}

	    /// <summary>
	    /// Copies contract data into this proxy under LockObject so concurrent loads and
	    /// notifications do not interleave.
	    /// </summary>
	    internal void LoadData(Contracts.Data.Business.Objects.NozzleChanger data)
        {
            lock (LockObject)
            {
                // Resource objects are loaded once; later loads, including those triggered by
                // Reload, return here without change.
                if (IsLoaded && IsResourceObject)
            	    return;

                Logger.DoLog("Loading NozzleChanger with OID: {0}", data.OID);
                // Cleared for the duration of the load and set again only at the very end.
                IsLoaded = false;
				
				// Negative OIDs may be temporary ids that the session has since mapped to real
				// ones: with data.OID = -5 and MapOids mapping -5 to 1234, the data and this
				// object both get 1234; an unmapped negative OID is kept as is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
						data.OID = SessionInstance.MapOids[data.OID];
				}
				
		        // The OID is set before the cache registration below, which is keyed by it.
		        SetOid(data.OID);
				
				_fieldNozzlePerReceptacle = data.NozzlePerReceptacle;
				
				_fieldFrozen = data.Frozen;
				
				// Registered as a newly created non-server object under its current OID before the
				// base class loads its part.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
    
                // The base class loads its shared fields from the same data object.
                base.LoadData(data);
				
				// A null list means this is the first load for this instance; later loads take the
				// sync branch below.
				if (_fieldAdjustableNozzleMagazines == null)
				{
				    // this is only the case for a first time initialization
				    if (IsResourceObject)
						_fieldAdjustableNozzleMagazines = new ListProxy<AdjustableNozzleMagazine>(SessionInstance, this, false, false);
					else
					{
				        // Non-resource objects get a list bound to the magazines association, with
				        // handlers that pass every add, remove, clear, swap and move to the
				        // service; the resource-object list above has no such handlers.
				        _fieldAdjustableNozzleMagazines = new ListProxy<AdjustableNozzleMagazine>(SessionInstance, this, AssociationId.NozzleChanger_m_spAdjustableNozzleMagazines, false, false);
						_fieldAdjustableNozzleMagazines.ListAdding += OnAdjustableNozzleMagazinesAdding;
						_fieldAdjustableNozzleMagazines.ListRemoving += OnAdjustableNozzleMagazinesRemoving;
						_fieldAdjustableNozzleMagazines.ListClearing += OnAdjustableNozzleMagazinesClearing;
						_fieldAdjustableNozzleMagazines.ListSwapping += OnAdjustableNozzleMagazinesSwapping;
						_fieldAdjustableNozzleMagazines.ListMoving += OnAdjustableNozzleMagazinesMoving;
					}
					
                    // A null collection in the data leaves the new list empty.
                    if (data.AdjustableNozzleMagazines != null)
				    {
					
						foreach(Contracts.Data.Business.Objects.AdjustableNozzleMagazine collectionObject in data.AdjustableNozzleMagazines)
						{
							 // Each magazine proxy is fetched or created with the list as its
							 // owner and the magazines association, so existing instances are
							 // reused.
							 AdjustableNozzleMagazine item = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AdjustableNozzleMagazine, AdjustableNozzleMagazine>(SessionInstance, collectionObject, _fieldAdjustableNozzleMagazines, AssociationId.NozzleChanger_m_spAdjustableNozzleMagazines, false);
							// AddInternal is used here rather than the public add path, which
							// raises the ListAdding event wired above.
							_fieldAdjustableNozzleMagazines.AddInternal(item);
						}
					}
						
				} 
				else
				{
						
					// On a reload the list is rebuilt to match the server's order, reusing
					// existing proxies where possible.
					if (data.AdjustableNozzleMagazines != null)
					{
						// Maps positions in the incoming collection to magazine proxies already in
						// the list.
						Dictionary<int, AdjustableNozzleMagazine> items = CollectionHelper.GetNewIndexesAndObjects(_fieldAdjustableNozzleMagazines, data.AdjustableNozzleMagazines);
						// Presized to the incoming count; the new order is built here and applied
						// in one call.
						List<AdjustableNozzleMagazine> newList = new List<AdjustableNozzleMagazine>(data.AdjustableNozzleMagazines.Count);
						int index = 0;
						foreach (Contracts.Data.Business.Objects.AdjustableNozzleMagazine collectionObject in data.AdjustableNozzleMagazines)
						{
							AdjustableNozzleMagazine item = default(AdjustableNozzleMagazine);
							// For 3 incoming items with existing matches at positions 0 and 2,
							// those two proxies are reloaded in place and position 1 gets a
							// fetched or newly created proxy.
							if (items.ContainsKey(index))
							{
								item = items[index];
								// Reloading in place keeps the same proxy instances that callers
								// may already hold.
								item.LoadData(collectionObject);
							} 
							else
								item = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AdjustableNozzleMagazine, AdjustableNozzleMagazine>(SessionInstance, collectionObject, _fieldAdjustableNozzleMagazines, AssociationId.NozzleChanger_m_spAdjustableNozzleMagazines, false);
							newList.Add(item);
							index++;
						}
						// The list is replaced by the new order in a single sync call rather than
						// item by item.
						_fieldAdjustableNozzleMagazines.SyncInternal(newList);
						
					} 
					else
					{
						// The server sent no collection, so the local list is emptied.
						_fieldAdjustableNozzleMagazines.ClearInternal();
					}
				}
				
				// Add this reference to the static cache (if it's supposed to be there).
				if(IsResourceObject)
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				// Set after loading so the object type is correct even when base.LoadData changed
				// it.
				UpdateObjectType(ObjectType.NozzleChanger);
                // The completion hook runs while the lock is still held and before IsLoaded is set
                // back to true.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
		
        /// <summary>
        /// Fetches the current data from the service and applies it through LoadData; loaded
        /// resource objects keep their old values because LoadData returns early for them.
        /// </summary>
        public override void Reload()
        {
			if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger.Reload()");
                
	        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
            {
	            try
	            {
		            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
		            else
		            {
		                // Located by the same OID, parent id and server object id triple used by
		                // every other call.
		                Contracts.Data.Business.Objects.NozzleChanger data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
		                LoadData(data);
						// The service is marked alive only after both the fetch and the local load
						// succeeded.
						SessionInstance.IsServiceAlive = true;
			            break;
		            }
	            }
	            catch (CommunicationException ce)
	            {
					ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
	            }
				catch (SocketException se)
	            {
					ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
	            }
	            catch (Exception e)
	            {
		            // Errors other than communication and socket failures are logged and rethrown
		            // at once.
		            Logger.DoLog("NozzleChanger.Reload(): Got exception!", Logger.LogLevel.Error, e);
		            throw;
	            }
	        }
        }

		/// <summary>
		/// Runs when an item is added through the list; validates the item's session and sends its
		/// OID to the service inside a transaction, with no retry, so a failure propagates to the
		/// list and the add operation.
		/// </summary>
		private int OnAdjustableNozzleMagazinesAdding(object sender, ListChangeArgs args)
		{
			// -1 is returned in every case.
			int nTmp = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				// The cast assumes every added item is an AdjustableNozzleMagazine; any other type
				// throws InvalidCastException.
				GetChannel().AdjustableNozzleMagazinesAdd(this.OID, this.ParentId, this.ServerObjectId, ((AdjustableNozzleMagazine)args.Item).OID);
				transactionScope.Commit();
			}
			return nTmp;
		}
		
		/// <summary>
		/// Tells the service to remove by position, using the item's index in the list at the
		/// moment the event is raised.
		/// </summary>
		private int OnAdjustableNozzleMagazinesRemoving(object sender, ListChangeArgs args)
		{
			int nTmp = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().AdjustableNozzleMagazinesRemove(this.OID, this.ParentId, this.ServerObjectId, AdjustableNozzleMagazines.IndexOf((AdjustableNozzleMagazine)args.Item));
				transactionScope.Commit();
			}
			return nTmp;
		}
		
		/// <summary>
		/// Clears the magazine list on the service; no per-item information is sent.
		/// </summary>
		private int OnAdjustableNozzleMagazinesClearing(object sender, ListChangeArgs args)
		{
			int nTmp = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().AdjustableNozzleMagazinesClear(this.OID, this.ParentId, this.ServerObjectId);
				transactionScope.Commit();
			}
			return nTmp;
		}
		
		/// <summary>
		/// Value1 and Value2 from the event arguments are sent as the two positions to swap.
		/// </summary>
		private int OnAdjustableNozzleMagazinesSwapping(object sender, ListChangeArgs args)
		{
			int nTmp = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().AdjustableNozzleMagazinesSwap(this.OID, this.ParentId, this.ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return nTmp;
		}
		
		/// <summary>
		/// Value1 and Value2 are sent as the move's source and target positions, as supplied by the
		/// list.
		/// </summary>
		private int OnAdjustableNozzleMagazinesMoving(object sender, ListChangeArgs args)
		{
			int nTmp = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().AdjustableNozzleMagazinesMove(this.OID, this.ParentId, this.ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return nTmp;
		}
		#endregion

		#region Properties
	    /// <summary>
	    /// Null until the first LoadData or one of the internal constructors creates it; the Find
	    /// and GetChild methods check for null before using it.
	    /// </summary>
	    private ListProxy<AdjustableNozzleMagazine> _fieldAdjustableNozzleMagazines;
	    /// <summary>
	    /// Cached flag; changed by its setter, LoadData, update notifications and Undo.
	    /// </summary>
	    private bool _fieldNozzlePerReceptacle = false;
	    /// <summary>
	    /// Cached flag; changed by the same paths as NozzlePerReceptacle.
	    /// </summary>
	    private bool _fieldFrozen = false;

        [Documentation("List of existing magazines in a nozzle changer that can be configured.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("AdjustableNozzleMagazine", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<AdjustableNozzleMagazine> AdjustableNozzleMagazines
		{
			// Returns the list proxy itself; changes made through it reach the service via the
			// handlers wired in LoadData and the constructors.
			get
		    {
		        return _fieldAdjustableNozzleMagazines;
		    }      
		}

        [DefaultValueAttribute(false)]
        [Documentation("Certain stations, such as the S23, allow you to configure different nozzle types per nozzle magazine receptacle while others, such as the F4, allow only one.  A return value of 'True' indicates you may configure different nozzle types per nozzle magazine receptacle while a return value of 'False' indicates you may configure only one.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
	    public bool NozzlePerReceptacle
        {
            // Reads the cached value; no service call is made.
            get
            {
				return _fieldNozzlePerReceptacle;
		    }
            set
            {
                // An unchanged value returns without a service call, transaction or rollback
                // entry.
                if(_fieldNozzlePerReceptacle.Equals(value))
	                return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
			        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	                {
		                try
		                {
		                    if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
						    else
						    {
		                        // The service is updated first, so an exception leaves the cached
		                        // value and the rollback history untouched.
		                        GetChannel().set_NozzlePerReceptacle(this.OID, this.ParentId, this.ServerObjectId, value);
							    // The old value is recorded before it is overwritten, so the undo
							    // entry holds the value to go back to.
							    RollbackManager.Set(_fieldNozzlePerReceptacle, PropertyId.NozzleChanger_NozzlePerReceptacle, this);
							    _fieldNozzlePerReceptacle = value;
								SessionInstance.IsServiceAlive = true;
							    break; 
						    }
		                }
		                catch (CommunicationException ce)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		                }
		                catch (SocketException se)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("NozzleChanger:bool NozzlePerReceptacle: Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }
	                }
					transactionScope.Commit();
				}
			}
        }

        [DefaultValueAttribute(false)]
        [Documentation("Determines if a nozzle setup can be changed by the optimizer.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
	    public bool Frozen
        {
            get
            {
				return _fieldFrozen;
		    }
            set
            {
                // An unchanged value returns without a service call, transaction or rollback
                // entry.
                if(_fieldFrozen.Equals(value))
	                return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
			        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	                {
		                try
		                {
		                    if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
						    else
						    {
		                        // Same order as NozzlePerReceptacle: service call, rollback record
		                        // of the old value, then the local assignment.
		                        GetChannel().set_Frozen(this.OID, this.ParentId, this.ServerObjectId, value);
							    RollbackManager.Set(_fieldFrozen, PropertyId.NozzleChanger_Frozen, this);
							    _fieldFrozen = value;
								SessionInstance.IsServiceAlive = true;
							    break; 
						    }
		                }
		                catch (CommunicationException ce)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		                }
		                catch (SocketException se)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("NozzleChanger:bool Frozen: Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }
	                }
					transactionScope.Commit();
				}
			}
        }
		
        [Model(false)]
	    public double Angle
        {
            // Not cached: every read asks the service, so repeated reads cost one round trip each.
            get
            {
			    // Stays 0 if no attempt succeeds before the loop ends.
			    double result = 0;

		        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	            {
		            try
		            {
		                if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
						else
						{
                            // The value is taken only from a successful call; a failed attempt
                            // leaves result at 0 for the next attempt.
                            result = GetChannel().get_Angle(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
			                break; 
						}
		            }
		            catch (CommunicationException ce)
		            {
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		            }
		            catch (SocketException se)
		            {
						ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		            }
		            catch (Exception e)
		            {
			            Logger.DoLog("NozzleChanger:double Angle: Got exception!", Logger.LogLevel.Error, e);
			            throw;
		            }
	            }
	            return result;
            }
        }
		#endregion

		#region Other methods
        /// <summary>
        /// Reads the offset from the service into the two out parameters inside a transaction,
        /// retrying communication failures; other exceptions are logged and rethrown.
        /// </summary>
        public void GetOffset(out double pdX,out double pdY)
        {
	        try
	        {
                double dXTmp = 0;
                double dYTmp = 0;
                // The out parameters are set up front because C# requires them to be assigned on
                // every normal return.
                pdX = 0;
                pdY = 0;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
			        for(int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
	                {
		                try
		                {
		                    if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
						    else
						    {
                                // The channel fills the temporaries by ref; they are copied to the
                                // out parameters only after the loop.
                                GetChannel().GetOffset(this.OID, this.ParentId, this.ServerObjectId, ref dXTmp, ref dYTmp);
							    SessionInstance.IsServiceAlive = true;
						        break; 
						    }
		                }
		                catch (CommunicationException ce)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
		                }
		               catch (SocketException se)
		                {
							ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
		                }
	                }
                    // If no attempt succeeded, both outputs stay 0.
                    pdX = dXTmp;
                    pdY = dYTmp;
					transactionScope.Commit();
				}
	        }
	        catch (Exception e)
	        {
		        Logger.DoLog("NozzleChanger.GetOffset(): Got exception!", Logger.LogLevel.Error, e);
		        throw;
	        }
        }

        /// <summary>
        /// Reports this object's association, the id stored by the association constructors, to the
        /// service, using the same retry and liveness logic as the other calls.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger.OnUpdatedAssociation()");

            for (int currentCountRetryAttempts = 0; currentCountRetryAttempts < (long)SessionInstance.MaxNumberOfRetryAttempts; currentCountRetryAttempts++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentCountRetryAttempts);
                    else
                    {
                        // The first argument is OID, as in the other calls.
                        // The association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        // Marked alive only after the service accepted the call.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentCountRetryAttempts, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("NozzleChanger.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
		#endregion 

		#region update notifications
		/// <summary>
		/// Routes a create notification by its association id: new magazines go to the list proxy,
		/// anything else to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			// The integer association id is cast to the enum; unknown values simply fall to the
			// default branch.
			AssociationId associationId = (AssociationId)notificationCreate.AID_Int;
			
			switch(associationId)
			{
				case AssociationId.NozzleChanger_m_spAdjustableNozzleMagazines:
                        // The list proxy builds and inserts the new sub-object itself.
                        _fieldAdjustableNozzleMagazines.ProcessCreateNotification(notificationCreate);
					break;
				

				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}
		
		/// <summary>
		/// The list is asked first; only if it did not handle the deleted OID is the custom hook
		/// tried, and its answer is returned.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
            if (_fieldAdjustableNozzleMagazines.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
		/// <summary>
		/// Applies each packet in order; packets for the two flags update the cached fields with
		/// their version, all others go to the custom hook.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int version = packet.Version;

				switch ((PropertyId)packet.PropertyId_Int)
				{
						
				    case PropertyId.NozzleChanger_NozzlePerReceptacle:
			            // NewValue is cast to bool, so a packet carrying another type throws
			            // InvalidCastException and stops processing of the remaining packets.
			            SetVersionAndUpdate(PropertyId.NozzleChanger_NozzlePerReceptacle, version, ref _fieldNozzlePerReceptacle, (bool)packet.NewValue);
					    break;
						
		            case PropertyId.NozzleChanger_Frozen:
			            SetVersionAndUpdate(PropertyId.NozzleChanger_Frozen, version, ref _fieldFrozen, (bool)packet.NewValue);
					    break;
				
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		#endregion 

		#region FindObject
        /// <summary>
        /// Public wrapper around InternalFindObject that logs the result in a finally block, so a
        /// lookup that throws is logged as not found before the exception propagates.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject io = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger[{1}]:FindObject({0})", nOid, OID);
			 
		    try
		    {
                io = InternalFindObject(nOid);
		    }
		    catch (Exception e)
            {
	            Logger.DoLog("NozzleChanger.FindObject(): Got exception!", Logger.LogLevel.Error, e);
	            throw;
            }
            finally
            {
                // These result logs are written whether or not debug logging is enabled.
                if (io != null)
                    Logger.DoLog("NozzleChanger[{2}].FindObject({0}) found object type: {1}", nOid, io.GetType().Name, OID);
                else
                    Logger.DoLog("NozzleChanger[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
            return io;
        }
		#endregion 

		#region FindObjectDeep
        /// <summary>
        /// Same wrapper pattern as FindObject, around InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject io = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger[{1}]:FindObjectDeep({0})", nOid, OID);
			 
		    try
		    {
                io = InternalFindObjectDeep(nOid);
		    }
		    catch (Exception e)
            {
	            Logger.DoLog("NozzleChanger.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
	            throw;
            }
            finally
            {
                if (io != null)
                    Logger.DoLog("NozzleChanger[{2}].FindObjectDeep({0}) found object type: {1}", nOid, io.GetType().Name, OID);
                else
                    Logger.DoLog("NozzleChanger[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return io;
        }
		#endregion 

		#region GetChildServerObjects
		/// <summary>
		/// Collects the server objects below this one into the caller's dictionary; a null
		/// dictionary throws ArgumentNullException before anything is logged.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");

   
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
		    try
		    {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
		    }
		    catch (Exception e)
            {
	            Logger.DoLog("NozzleChanger.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
	            throw;
            }
            finally
            {
                    // The count includes entries that were already in the dictionary before the
                    // call, and is logged even when the collection threw.
                    Logger.DoLog("NozzleChanger[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
		}

		/// <summary>
		/// Collects this object and its non-resource, unnamed sub-objects into the caller's list; a
		/// null list throws ArgumentNullException.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("NozzleChanger.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
		}
		#endregion 

		#region FindServerObject
        /// <summary>
        /// Same wrapper pattern as FindObject, searching by server object id via
        /// InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject io = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger[{1}]:FindServerObject({0})", nServerObjectId, OID);
			 
		    try
		    {
                io = InternalFindServerObject(nServerObjectId);
		    }
		    catch (Exception e)
            {
	            Logger.DoLog("NozzleChanger.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
	            throw;
            }
            finally
            {
                if (io != null)
                    Logger.DoLog("NozzleChanger[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, io.GetType().Name, OID);
                else
                    Logger.DoLog("NozzleChanger[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
            return io;
        }
		#endregion 

		#region IsReferencedInHierarchy
        /// <summary>
        /// Wraps InternalIsReferencedInHierarchy and logs the result; after an exception the logged
        /// result is false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bStatus = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NozzleChanger[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			 
		    try
		    {
                bStatus  = InternalIsReferencedInHierarchy(nOid);
		    }
		    catch (Exception e)
            {
	            Logger.DoLog("NozzleChanger.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
	            throw;
            }
            finally
            {
                Logger.DoLog("NozzleChanger[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bStatus, OID);
            }
            return bStatus;
        }
		#endregion 

		#region IUndo
	    /// <summary>
	    /// Only the first property in the operation is handled; the current and stored values are
	    /// swapped so the same entry can be applied again to redo.
	    /// </summary>
	    void IUndo.Undo(UndoOperation operation)
        {
		    UndoProperty undoProperty = operation[0];
		    PropertyId propertyId = undoProperty.Id;
		    object value = undoProperty.Value;
		    object valueSave;

		    switch(propertyId)
            {
				case PropertyId.NozzleChanger_NozzlePerReceptacle:
			        // Logs the current and the restoring value under the "Undo" category before
			        // the swap.
			        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldNozzlePerReceptacle + "] Orig Value = [" + value + "].", "Undo");
			        valueSave = _fieldNozzlePerReceptacle;
			        // With the field true and the stored value false, the field becomes false and
			        // the operation then holds true.
			        _fieldNozzlePerReceptacle = (bool)value;
			        value = valueSave;
					break;

				case PropertyId.NozzleChanger_Frozen:
			        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldFrozen + "] Orig Value = [" + value + "].", "Undo");
			        valueSave = _fieldFrozen;
			        // The stored value is cast to bool, so it must have been recorded as a bool,
			        // as the Frozen setter does.
			        _fieldFrozen = (bool)value;
			        value = valueSave;
					break;
				
				default:
				    // Properties not handled here are passed to the custom hook, whose return
				    // value is stored back in the operation.
				    value = OnCustomUndo(propertyId, value);
					break;
		    }
		    // Writing the old value back into the operation is what makes the entry reversible.
		    undoProperty.Value = value;
        }
		#endregion
		
		#region InternalFindObject
        /// <summary>
        /// Search order: this object, items inside the magazine list, the list itself by its OID,
        /// then the base hook; the first match wins.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject ioItem = null;
				
				if (_fieldAdjustableNozzleMagazines != null)
                {
                    ioItem = _fieldAdjustableNozzleMagazines.InternalFindObject(nOid);
                    if (ioItem != null)
                        return ioItem;
				    // The list proxy has its own OID and can itself be the target of a lookup.
				    if (_fieldAdjustableNozzleMagazines.OID == nOid)
				    {
					    return _fieldAdjustableNozzleMagazines;
				    }
				}
            	ioItem = OnInternalFindObject(nOid);
                return ioItem;
            }
            catch (Exception e)
            {
                Logger.DoLog("NozzleChanger.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
		#endregion 

		#region InternalFindObjectDeep
        /// <summary>
        /// Same search order as InternalFindObject, but the list is searched with its deep variant.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject ioItem = null;
                if (OID == nOid)
                {
                    return this;
                }

				if (_fieldAdjustableNozzleMagazines != null)
                {
                    ioItem = _fieldAdjustableNozzleMagazines.InternalFindObjectDeep(nOid);
                    if (ioItem != null)
                        return ioItem;
				    if (_fieldAdjustableNozzleMagazines.OID == nOid)
				    {
					    return _fieldAdjustableNozzleMagazines;
				    }
				}
            	ioItem = OnInternalFindObjectDeep(nOid);
                return ioItem;
            }
            catch (Exception e)
            {
                Logger.DoLog("NozzleChanger.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
		#endregion 

		#region InternalFindServerObject
        /// <summary>
        /// Unlike the OID searches, this object's own id is not compared; only the magazine list
        /// and then the hook are searched.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject ioItem = null;
				
				if (_fieldAdjustableNozzleMagazines != null)
                {
                    ioItem = _fieldAdjustableNozzleMagazines.InternalFindServerObject(nServerObjectId);
                    if (ioItem != null)
                        return ioItem;
				}
            	ioItem = OnInternalFindServerObject(nServerObjectId);
                return ioItem;
            }
            catch (Exception e)
            {
                Logger.DoLog("NozzleChanger.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
		#endregion

		#region InternalGetChildServerObjects
        /// <summary>
        /// Raises the level before descending, so a call at level 2 passes level 3 to the list and
        /// to the hook.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;

				// Resource-object lists are skipped and contribute no server objects.
				if (_fieldAdjustableNozzleMagazines != null && !_fieldAdjustableNozzleMagazines.IsResourceObject)
                {
				   _fieldAdjustableNozzleMagazines.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
	        }
            catch (Exception e)
            {
                Logger.DoLog("NozzleChanger.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so parents come before their
                // sub-objects in the list.
                childObjects.Add(this);

				// Resource or named lists are not walked.
				if (_fieldAdjustableNozzleMagazines != null && !_fieldAdjustableNozzleMagazines.IsResourceObject && !_fieldAdjustableNozzleMagazines.IsNamedObject)
                {
                   _fieldAdjustableNozzleMagazines.InternalGetChildSubObjects(childObjects);
				}
                OnInternalGetChildSubObjects(childObjects);
	        }
            catch (Exception e)
            {
                Logger.DoLog("NozzleChanger.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
		#endregion

		#region InternalIsReferencedInHierarchy
        /// <summary>
        /// True for this object's own OID, any OID found in the magazine list, or the list's own
        /// OID; otherwise the hook's answer is returned.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

				if (_fieldAdjustableNozzleMagazines != null)
                {
                    if (_fieldAdjustableNozzleMagazines.InternalIsReferencedInHierarchy(nOid))
					    return true;
				    if (_fieldAdjustableNozzleMagazines.OID == nOid)
				    {
					    return true;
				    }
				}
            	return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("NozzleChanger.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
		#endregion
    }
}
