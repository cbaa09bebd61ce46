/*
 * Client-side proxy for a linear feeder held by a remote service. Constructors create or attach
 * the remote object, setters and operations forward each change over a service channel, and
 * LoadData copies the returned contract data into local fields and the reserves dictionary. Every
 * remote call runs in the same retry loop, mostly inside a transaction scope that commits after
 * the loop. Scalar setters record old values with RollbackManager so IUndo.Undo can swap them
 * back. Server notifications update fields and versions, and the Find and GetChild methods walk
 * this feeder, its reserves dictionary and its feeder type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ContractsData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Logging = Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	///<summary>
	///Proxy Object for LinearFeeder
	///</summary>    
	[Serializable()]
	public sealed class LinearFeeder : NonServerObjectBase, IFeeder, Architecture.Interfaces.IObject, IDeserializationCallback, IProxy, IUndo
	{
        #region attributes

        /// <summary>
        /// Reserves keyed by their fixed reserve. The dictionary is built on the first LoadData or
        /// by the notification and association constructors. After that, only the Internal add,
        /// remove and clear calls change it, because the public change events throw.
        /// </summary>
        private Architecture.Collections.DictionaryProxy<LinearFixedReserve, LinearReserve> 
                                                                        _fieldLinearReserves;
        /// <summary>
        /// Local copies of the scalar properties. LoadData and update notifications fill them, and
        /// each setter writes its field only after the server call has returned.
        /// </summary>
        private int             _fieldStartTrack = 0;
        private bool            _fieldFixed = false;
        private double          _fieldOffsetX = 0;
        private double          _fieldOffsetY = 0;
        private double          _fieldOffsetZ = 0;
        /// <summary>
        /// Starts as Linear, but LoadData overwrites it from the contract's integer species. Later
        /// only the Species update notification changes it, because the property has no setter.
        /// </summary>
        private Business.Types.FeederSpecies _fieldSpecies = Business.Types.FeederSpecies.Linear;
        /// <summary>
        /// Cached feeder type. Null means either not yet resolved or no type at all. LoadData
        /// resets it to null so the getter resolves it again from _fieldTypeId.
        /// </summary>
        private LinearFeederType _fieldType;
        /// <summary>
        /// Holds the feeder type's OID. Its IsLoaded flag decides whether the Type getter and the
        /// find methods can resolve a LinearFeederType from it.
        /// </summary>
        private readonly Coupler _fieldTypeId  = new Coupler();
		#endregion

		#region member functions
		
		#endregion
		#region application functions
		#endregion
		#region collection modifiying functions			
		#endregion



		#region object business rules methods
		
		#endregion
		#region object constructors
		/// <summary>
		/// Builds a create template only from the arguments that have values, so a null argument
		/// leaves the template's own default. For example, nStartTrack 3 with every other argument
		/// null sends a template whose only set value is StartTrack 3. This overload calls the base
		/// constructor without a session, so SessionInstance is whatever the base class supplies by
		/// default.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " + 
                   "Please use LinearFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.LinearFeederType objType, ProxyArch.Session session) if you are connecting to more than one adapter.",false)] 
		public LinearFeeder(int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ, LinearFeederType objType) 
		{
			// The start message is written only when debug logging is on. It is fixed text and
			// does not include the argument values.
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting LinearFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
			}			
				            
            // The scope is committed only after the retry loop has finished. An exception rethrown
            // from the loop skips the commit, and the scope is disposed uncommitted.
            using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
		    {	            
                // Retry loop shared by every remote call in this class: each pass either checks
                // liveness or makes the call and breaks out. ForceCheckAlive and
                // HandleCommunicationError take the counter by reference, so they can change how
                // many passes remain.
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
                {
                    try
                    {
                        // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            var createTemplate = new ContractsData.LinearFeeder();
                            
                            if (nStartTrack.HasValue)
                                createTemplate.StartTrack=nStartTrack.Value;
                            if (bFixed.HasValue)
                                createTemplate.Fixed=bFixed.Value;
                            if (dOffsetX.HasValue)
                                createTemplate.OffsetX=dOffsetX.Value;
                            if (dOffsetY.HasValue)
                                createTemplate.OffsetY=dOffsetY.Value;
                            if (dOffsetZ.HasValue)
                                createTemplate.OffsetZ=dOffsetZ.Value;    
                            // The type is sent by OID only. The local _fieldType is not set here;
                            // it is resolved later from the OID that LoadData stores.
                            if (objType!=null)    
                                createTemplate.Type=objType.OID;    
             
                            // LoadData takes the server's reply, assigns the OID and fields,
                            // registers the object in the session cache and builds the reserves
                            // dictionary.
                            LoadData(GetChannel().CreateWithInitialData(createTemplate));
                            // A successful call marks the service alive, so the next call skips
                            // the forced liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }                                    
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // Communication failures are not rethrown here; the helper decides through
                        // the counter whether another pass follows.
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is logged and rethrown at once, so it ends the loop
                        // without a retry and without the commit.
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.LinearFeederType objType): Got exception!", Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
             
			    tc.Commit();
			}
			
		}
		/// <summary>
		/// Same steps as the previous overload, but the session is passed to the base class. That
		/// makes it the SessionInstance for the create call and for every later call on this
		/// object.
		/// </summary>
		public LinearFeeder(int? nStartTrack, bool? bFixed, double? dOffsetX, double? dOffsetY, double? dOffsetZ, LinearFeederType objType, Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting LinearFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
			}			
				            
            using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
		    {	            
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
                {
                    try
                    {
                        // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            var createTemplate = new ContractsData.LinearFeeder();
                            
                            if (nStartTrack.HasValue)
                                createTemplate.StartTrack=nStartTrack.Value;
                            if (bFixed.HasValue)
                                createTemplate.Fixed=bFixed.Value;
                            if (dOffsetX.HasValue)
                                createTemplate.OffsetX=dOffsetX.Value;
                            if (dOffsetY.HasValue)
                                createTemplate.OffsetY=dOffsetY.Value;
                            if (dOffsetZ.HasValue)
                                createTemplate.OffsetZ=dOffsetZ.Value;    
                            if (objType!=null)    
                                createTemplate.Type=objType.OID;    
             
                            LoadData(GetChannel().CreateWithInitialData(createTemplate));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }                                    
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.LinearFeederType objType, ProxyArch.Session session): Got exception!", Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
             
			    tc.Commit();
			}
			
		}
		#endregion
		#region application methods
		/// <summary>
		/// [OBSOLETE] Use new Sip00204 Feeder Object Model instead
		/// </summary>
		public IFeederType IFeederType
		{
			// Reading goes through GetFeederType, which returns the Type property, so the type is
			// resolved lazily on first read.
			get { return GetFeederType(); }
			// Setting calls PutFeederType, which sends only the type's OID and then calls
			// BusinessRuleReload. It does not assign _fieldType directly.
			set { PutFeederType(value); }
		}

	    /// <summary>
	    /// Walks three parent links up. If any link is null the result is null; if the third
	    /// ancestor is not a Table, the cast throws InvalidCastException. For a parent chain A,
	    /// then B, then table T, it returns T.
	    /// </summary>
	    public Table TableOwner => (Table)(Parent?.Parent?.Parent);

        /// <summary>
        /// Called by SetOffset after the server accepted the new offset. Unlike the offset setters,
        /// it records no old values with RollbackManager; instead it asks the session to reload
        /// this object on rollback.
        /// </summary>
        private void OnSetOffsetBusinessRuleCheck(double dX, double dY, double dZ)
		{
			_fieldOffsetX = dX;
			_fieldOffsetY = dY;
			_fieldOffsetZ = dZ;
			SessionInstance.RequiresReloadOnRollback(this);
		}

		/// <summary>
		/// SetAllFixed, PutFeederType and CopyComponents have no local field to write. Each of
		/// their hooks calls BusinessRuleReload after the server call instead.
		/// </summary>
		private void OnSetAllFixedBusinessRuleCheck()
		{
			BusinessRuleReload();
		}

		/// <summary>
		/// The argument is not read; the hook only triggers the reload.
		/// </summary>
		private void OnPutFeederTypeBusinessRuleCheck(IFeederType pFeederType)
		{
			BusinessRuleReload();
		}

		private void OnCopyComponentsBusinessRuleCheck(IFeeder sourceFeeder)
		{
			BusinessRuleReload();
		}


        #endregion

        #region methods
        /// <summary>
        /// Defined in IFeeder
        /// </summary> 
        public LinearReserve LinearReserveFromDivision(int nDivision)
        {
            // Divisions count from 1 and reserve IDs from 0. Division 1 therefore looks for the
            // fixed reserve with ID 0, and division 3 for ID 2.
            int nLinearReserveID = nDivision - 1;

            // Linear scan over the dictionary entries. The first key whose ID matches returns its
            // value.
            foreach (var entry in LinearReserves)
            {
                var lfr = (LinearFixedReserve)entry.Key;

                if (nLinearReserveID == lfr.ID)
                    return (LinearReserve)entry.Value;
            }

            // Reached when no key has the derived ID, for example when the dictionary is empty or
            // nDivision is 0 or negative.
            throw new ArgumentOutOfRangeException("nDivision");
        }
        /// <summary>
        /// Defined in IFeeder
        /// </summary>
        public IFeederType GetFeederType()
        {
            // Returns the Type property, which resolves the LinearFeederType from its stored OID
            // on first access.
            return Type;
        }
				
        //Overridden for full deserialization management
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // A deserialized object has no live session, so it is attached to the deserialization
            // session before the cache lookup below uses _session.
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
            // Only resource objects are registered again in the static cache under their OID.
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);
            // Parent links are restored last, after the session and cache entry are in place.
            SetParentsAfterDeserialization();
        }                 

        #endregion		
    
        #region constructors
		/// <summary>
		/// Parameterless create using the base class's default session. The server creates a feeder
		/// with default data, and LoadData copies it in.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " + 
                   "Please use LinearFeeder(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LinearFeeder() : base()
		{
			using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							LoadData(GetChannel().Create());
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder(): Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}

				tc.Commit();
			}
		}
		/// <summary>
		/// Creates a feeder for an existing feeder type. Both the session and the type OID come
		/// from initObj, and a null initObj throws NullReferenceException in the base constructor
		/// call.
		/// </summary>
		public LinearFeeder(LinearFeederType initObj) : base(initObj.SessionInstance)
		{
			using(var tc = new Architecture.Objects.TransactionScope(initObj.SessionInstance))
			{
				for (var i = 0; i < initObj.SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
						if (!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing)
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref i);
						else
						{
							// GetChannel uses SessionInstance, which the base constructor set from
							// initObj's session. The call therefore goes through the same session
							// as the liveness checks in this loop.
							LoadData(GetChannel().Create(initObj.OID));
							initObj.SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, initObj.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, initObj.SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder(ProxyBiz.LinearFeederType initObj): Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}

				tc.Commit();
			}
		}
				
		/// <summary>
		/// Creates a new feeder with default data on the server in the given session, then loads
		/// the reply.
		/// </summary>
		public LinearFeeder(Architecture.Objects.Session session) : base(session)
		{
			using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
			{   
				for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							LoadData(GetChannel().Create());
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder(ProxyArch.Session session): Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}

				tc.Commit();
			}
		}
		/// <summary>
		/// Like the initObj overload, but the session comes from the argument; initObj is read only
		/// for its OID.
		/// </summary>
		public LinearFeeder(LinearFeederType initObj, Architecture.Objects.Session session) : base(session)
		{
			using(var tc = new Architecture.Objects.TransactionScope(SessionInstance))
			{				
				for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							LoadData(GetChannel().Create(initObj.OID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}

				tc.Commit();
			}
		}
		#endregion
		#region internal constructors

		/// <summary>
		/// Wraps contract data already received from the server, with no server call and no
		/// transaction. The parent is set before loading, and the object joins the parent's
		/// sub-object cache last.
		/// </summary>
		internal LinearFeeder(ContractsData.LinearFeeder data, 
					Architecture.Interfaces.IObject parent, 
					Architecture.Objects.Session session) : base(session)
		{			
			SetParent(parent, false);
			LoadData(data);
            AddToServerObjectSubObjectCache(parent);
		}

		//Contained Sub Object Constructor
		internal LinearFeeder(ContractsData.LinearFeeder data, 
					Architecture.Interfaces.IObject parent, 
                    AssociationId aid,
					Architecture.Objects.Session session) : base(session)
		{			
			SetParent(parent, false);
			LoadData(data);
			// The association id is stored after loading; OnUpdatedAssociation later sends it to
			// the server.
			_aid = aid;
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the object from a create notification instead of contract data, so LoadData does
		/// not run. Any attached update packets fill the fields, and the reserves dictionary is set
		/// up here with the same throwing handlers LoadData uses for non-resource objects.
		/// </summary>
		internal LinearFeeder(Architecture.Interfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, 
            Architecture.Objects.Session session) 
            : base(session, notificationCreate)
		{			
            SetParent(parent, false);
            
            // Sets the object type explicitly, because LoadData, which normally does this, is not
            // called on this path.
            UpdateObjectType(ObjectType.LinearFeeder);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // configure proxy associative array LinearReserves
            var flags = new List<bool>();flags.Add(true);
            _fieldLinearReserves = new DictionaryProxy<LinearFixedReserve, LinearReserve>(SessionInstance, this, AssociationId.LinearFeeder_m_spLinearReserves, false, flags);
            _fieldLinearReserves.DictionaryAdding += new DictionaryChangeEvent(OnLinearReservesAdding);
            _fieldLinearReserves.DictionaryRemoving += new DictionaryChangeEvent(OnLinearReservesRemoving);
            _fieldLinearReserves.DictionaryClearing += new DictionaryChangeEvent(OnLinearReservesClearing);
            // end of configure

		    IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}

        //Contained Sub Object Constructor
        internal LinearFeeder(Architecture.Interfaces.IObject parent, AssociationId aid,
            Architecture.Objects.Session session) 
            : base(session)
        {			
            // Constructor for an empty contained sub-object, with no data and no server call.
            // Scalar fields keep their initial values until notifications or a reload fill them.
            SetParent(parent, false);
            
            UpdateObjectType(ObjectType.LinearFeeder);
            
            // configure proxy associative array LinearReserves
            var flags = new List<bool>();flags.Add(true);
            _fieldLinearReserves = new DictionaryProxy<LinearFixedReserve, LinearReserve>(SessionInstance, this, AssociationId.LinearFeeder_m_spLinearReserves, false, flags);
            _fieldLinearReserves.DictionaryAdding += new DictionaryChangeEvent(OnLinearReservesAdding);
            _fieldLinearReserves.DictionaryRemoving += new DictionaryChangeEvent(OnLinearReservesRemoving);
            _fieldLinearReserves.DictionaryClearing += new DictionaryChangeEvent(OnLinearReservesClearing);
            // end of configure

            _aid = aid;

		    IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}
        #endregion

        #region IProxy implementations

        /// <summary>
        /// Reloads the object from the model layer.
        /// </summary>
        public override void Reload()
        {
            // Reload opens no transaction scope. It fetches the current data by OID, parent id and
            // server-object id, then returns as soon as that data is loaded.
            for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
            {
                try
                {
                    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    else
                    {
                        var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.Reload(): Got exception!", Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type gives null from the as cast and is ignored without
            // error.
            var objData = data as ContractsData.LinearFeeder;
            if ((Contracts.Data.Architecture.BaseClasses.ObjectBase) objData != null)
            {
                LoadData(objData);
            }
        }

        internal void LoadData(ContractsData.LinearFeeder data)
        {          
            // The lock stops two loads on the same object from interleaving their field writes and
            // dictionary reconciliation.
            lock(LockObject)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading LinearFeeder with OID: {0}", data.OID);

                // resource data may be loaded multiple times. It must remain identical.
                // such objects are responsible to ignore property changes after initial loading, because
                // within the server, those objects are used in a scalable pattern.
                if (IsLoaded && IsResourceObject) return;

                // IsLoaded stays false during the load and becomes true only at the end, so a load
                // that throws leaves it false.
                IsLoaded = false;
                // A negative OID found in the session map is replaced by the mapped value; for
                // example, data.OID -7 with MapOids[-7] = 1042 becomes 1042 in both the contract
                // and this object. An unmapped negative OID is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = (int) SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

				_fieldStartTrack = data.StartTrack;
				_fieldFixed = data.Fixed;
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				_fieldOffsetZ = data.OffsetZ;
				// The species arrives as an integer and is cast straight to the enum.
				_fieldSpecies = (FeederSpecies)data.Species_Int;

				// Registered under the OID resolved above, before the base class loads its part of
				// the data.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);

                // The first load builds the dictionary. Later loads reconcile it in place, so
                // entries for unchanged keys stay in the dictionary rather than being rebuilt.
                if (_fieldLinearReserves == null)
                {
                    // configure proxy associative array LinearReserves
                    var flags = new List<bool>();flags.Add(true);
                    // Resource objects get a dictionary with no association id and no change
                    // handlers.
                    if (IsResourceObject)
                    {
                        _fieldLinearReserves = new DictionaryProxy<LinearFixedReserve, LinearReserve>(SessionInstance, this, false, flags);
                    }
                    else
                    {
                        _fieldLinearReserves = new DictionaryProxy<LinearFixedReserve, LinearReserve>(SessionInstance, this, AssociationId.LinearFeeder_m_spLinearReserves, false, flags);
                        // With these handlers, any public add, remove or clear throws
                        // NotSupportedException. LoadData changes the contents through
                        // AddInternal, RemoveInternal and ClearInternal instead.
                        _fieldLinearReserves.DictionaryAdding += new DictionaryChangeEvent(OnLinearReservesAdding);
                        _fieldLinearReserves.DictionaryRemoving += new DictionaryChangeEvent(OnLinearReservesRemoving);
                        _fieldLinearReserves.DictionaryClearing += new DictionaryChangeEvent(OnLinearReservesClearing);
                    }
                    // end of configure

                    if (data.LinearReserves != null)
                    {
                        // Each contract pair is mapped to proxies. Keys go through the static
                        // non-server cache, and values go through the non-server helper with the
                        // reserves association id.
                        foreach (KeyValuePair<ContractsData.LinearFixedReserve, ContractsData.LinearReserve> c in data.LinearReserves)
                        {
                            ContractsData.LinearFixedReserve contractLinearreservesKey = c.Key;
                            LinearFixedReserve contractLinearreservesKeyProxy = ObjectInstanceHelper.GetOrCreateStaticNonserver<ContractsData.LinearFixedReserve, LinearFixedReserve>(SessionInstance, contractLinearreservesKey, _fieldLinearReserves);
                            ContractsData.LinearReserve contractLinearreservesValue = c.Value;
                            LinearReserve contractLinearreservesValueProxy = ObjectInstanceHelper.GetOrCreateNonserver<ContractsData.LinearReserve, LinearReserve>(SessionInstance, contractLinearreservesValue, _fieldLinearReserves, AssociationId.LinearFeeder_m_spLinearReserves);
                            _fieldLinearReserves.AddInternal(contractLinearreservesKeyProxy, contractLinearreservesValueProxy);
                        }
                    }
                }
                else
                {
                    if (data.LinearReserves != null)
                    {
                        // delete before changing items
                        var deleteList = CollectionHelper.GetItemsToBeRemoved<ContractsData.LinearFixedReserve, ContractsData.LinearReserve, LinearFixedReserve, LinearReserve>(ref _fieldLinearReserves, data.LinearReserves);
                
                        // configure proxy associative array LinearReserves
                        // Changing items

                        foreach (KeyValuePair<ContractsData.LinearFixedReserve, ContractsData.LinearReserve> c in data.LinearReserves)
                        {
                            ContractsData.LinearFixedReserve contractLinearreservesKey = c.Key;
                            LinearFixedReserve contractLinearreservesKeyProxy = ObjectInstanceHelper.GetOrCreateStaticNonserver<ContractsData.LinearFixedReserve, LinearFixedReserve>(SessionInstance, contractLinearreservesKey, _fieldLinearReserves);
                            ContractsData.LinearReserve contractLinearreservesValue = c.Value;
                            LinearReserve contractLinearreservesValueProxy = ObjectInstanceHelper.GetOrCreateNonserver<ContractsData.LinearReserve, LinearReserve>(SessionInstance, contractLinearreservesValue, _fieldLinearReserves, AssociationId.LinearFeeder_m_spLinearReserves);

                            // Only new keys are added. A key already present keeps its current
                            // value entry in the dictionary.
                            if(!_fieldLinearReserves.ContainsKey(contractLinearreservesKeyProxy))
                            {
                                _fieldLinearReserves.AddInternal(contractLinearreservesKeyProxy, contractLinearreservesValueProxy);
                            }
                        }

                        // delete items
                        foreach(var i in deleteList)
                        {
                            _fieldLinearReserves.RemoveInternal(i);
                        }
                    }
                    else
                    {
                        // A null reserves list in the data empties the dictionary. An empty but
                        // non-null list goes through the reconcile path above instead.
                        _fieldLinearReserves.ClearInternal();
                    }
                }
				// The type is kept only as an OID here. Clearing _fieldType makes the next Type
				// read resolve the proxy from the new OID rather than return an earlier object.
				_fieldTypeId.SetOID(data.Type, SessionInstance);
                _fieldType = null;

                // Resource objects are also registered in the static cache, which is what the
                // early return at the top relies on for repeat loads.
                if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				UpdateObjectType(ObjectType.LinearFeeder);


				// The completion hook runs before IsLoaded becomes true, so it sees the object as
				// still loading.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
        }

        #region association callbacks

        /// <summary>
        /// Static handler shared by all instances. It ignores its arguments and always throws, so
        /// the public dictionary API cannot add entries.
        /// </summary>
        private static int OnLinearReservesAdding(object sender, DictionaryChangeArgs args)
        {
            throw new NotSupportedException("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
        }

        private static int OnLinearReservesRemoving(object sender, DictionaryChangeArgs args)
        {
            throw new NotSupportedException("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
        }

        private static int OnLinearReservesClearing(object sender, DictionaryChangeArgs args)
        {
            throw new NotSupportedException("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
        }

        #endregion
			    
		#endregion	
			
		//Exposed IObject functions

		#region IObject implementations
		///<summary>
		///Returns collection of type LinearFixedReserve and LinearReserve
		///</summary>
		[Model(true),PropertyStereoType(PropertyType.Collection)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Documentation("Link to associated linear reserves.")]
		[CollectionType("LinearFixedReserve", CollectionTypeAttribute.PartType.Key, 1,global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
		[CollectionType("LinearReserve", CollectionTypeAttribute.PartType.Value, 1,global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		public Architecture.Collections.DictionaryProxy<LinearFixedReserve, LinearReserve> LinearReserves
		{
			// Returns the live dictionary. It is null until the object has been loaded or built by
			// one of the sub-object constructors.
			get { return _fieldLinearReserves; }
		}
		///<summary>
		///Returns int
		///</summary>
		[DefaultValue(0)]
		[Model(true),PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Where first track feeder will begin at (0 for empty).")]
		public int StartTrack
		{
			get { return _fieldStartTrack; }
			set
			{
				// Assigning the current value returns at once, with no server call, no rollback
				// entry and no transaction.
				if( _fieldStartTrack == value ) return;
				using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
					{
						try
						{
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							else
							{
								// The server is updated first. Then the old value goes to
								// RollbackManager and the field changes, so a failed call leaves
								// local state and the rollback log untouched.
								GetChannel().set_StartTrack(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldStartTrack, PropertyId.LinearFeeder_StartTrack, this);
								_fieldStartTrack = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}

						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder:int StartTrack: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					
					tc.Commit();
				}			
			}
		}
		///<summary>
		///Returns bool
		///</summary>
		[DefaultValue(false)]
		[Model(true),PropertyStereoType(PropertyType.Primitive)]
		[Documentation("If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.")]
		public bool Fixed
		{
			get { return _fieldFixed; }
			set
			{
				if( _fieldFixed == value ) return;
				using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
					{
						try
						{
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							else
							{
								// Same order as StartTrack: server call, then rollback record of
								// the old value, then field write.
								GetChannel().set_Fixed(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldFixed, PropertyId.LinearFeeder_Fixed, this);
								_fieldFixed = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}

						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder:bool Fixed: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					
					tc.Commit();
				}			
			}
		}
		///<summary>
		///Returns double
		///</summary>
		[DefaultValue(0)]
		[Model(true),PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
		public double OffsetX
		{
			get { return _fieldOffsetX; }
			set
			{
				// Doubles are compared with ==, so any different value, however small, is sent.
				// NaN never equals itself, so assigning NaN makes a server call every time.
				if( _fieldOffsetX == value ) return;
				using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
					{
						try
						{
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							else
							{
								GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldOffsetX, PropertyId.LinearFeeder_OffsetX, this);
								_fieldOffsetX = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}

						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder:double OffsetX: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					
					tc.Commit();
				}			
			}
		}
		///<summary>
		///Returns double
		///</summary>
		[DefaultValue(0)]
		[Model(true),PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
		public double OffsetY
		{
			get { return _fieldOffsetY; }
			set
			{
				if( _fieldOffsetY == value ) return;
				using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
					{
						try
						{
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							else
							{
								// Same order as OffsetX: server call, rollback record, then field
								// write.
								GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldOffsetY, PropertyId.LinearFeeder_OffsetY, this);
								_fieldOffsetY = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}

						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder:double OffsetY: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					
					tc.Commit();
				}			
			}
		}
		///<summary>
		///Returns double
		///</summary>
		[DefaultValue(0)]
		[Model(true),PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Offset Z vector relative to the parent object.")]
		public double OffsetZ
		{
			get { return _fieldOffsetZ; }
			set
			{
				if( _fieldOffsetZ == value ) return;
				using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
					{
						try
						{
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							else
							{
								GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldOffsetZ, PropertyId.LinearFeeder_OffsetZ, this);
								_fieldOffsetZ = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}

						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder:double OffsetZ: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					
					tc.Commit();
				}			
			}
		}
		///<summary>
		///Returns Business.Types.FeederSpecies
		///</summary>
		[DefaultValue(Business.Types.FeederSpecies.Linear)]
		[Model(true)]
		[Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
		public Business.Types.FeederSpecies Species
		{
			// Read-only to callers. LoadData and the Species update notification are its only
			// writers.
			get { return _fieldSpecies; }

		}
		///<summary>
		///Returns ProxyBiz.LinearFeederType
		///</summary>
		[Model(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Documentation("Obtain the feeder type")]
		public LinearFeederType Type
		{
			get
			{
				try
				{
					// Resolves only when nothing is cached and the coupler holds an OID.
					// Afterwards the cached object is returned until LoadData, Undo or the setter
					// replaces it. With no OID loaded, the getter returns null.
					if (_fieldType == null)
					{
						if (_fieldTypeId.IsLoaded)
						{
							_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<LinearFeederType>(SessionInstance, _fieldTypeId);
						}
					}

					return _fieldType;
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder:ProxyBiz.LinearFeederType Type: Got exception!", Logging.Logger.LogLevel.Error, e);
                    throw;
                }
			}
			set
			{
				// Skips the server call when a non-null value is already the cached reference, or
				// when null is assigned and no type OID is loaded. Equality is by reference
				// against _fieldType, so a type not yet resolved through the getter is sent again
				// even if its OID matches.
				if ((((value != null) && (_fieldType == value)) || ((!_fieldTypeId.IsLoaded) && (value == null)))) return;
				// The new value is validated against the session before any remote call or scope
				// is opened.
				ValidateObjectSessionInstances(value);				
				using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
					{
						try
						{
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							else
							{
							  	if (value!=null)
								{
									// A non-null type is sent by OID through set_TypeRef. Null
									// goes through set_Type with a null argument and resets the
									// coupler to 0.
									GetChannel().set_TypeRef(OID, ParentId, ServerObjectId, value.OID);
									// The coupler is updated before the rollback entry and the
									// cache, so the OID and the cached reference agree once the
									// branch finishes.
									_fieldTypeId.SetOID(value.OID, SessionInstance);
									RollbackManager.Set(_fieldType, PropertyId.LinearFeeder_Type, this);
									_fieldType = value;
								}
								else
								{
									GetChannel().set_Type(OID, ParentId, ServerObjectId, null);
									_fieldTypeId.SetOID(0, SessionInstance);
									RollbackManager.Set(_fieldType, PropertyId.LinearFeeder_Type, this);
									_fieldType = null;
								}


								SessionInstance.IsServiceAlive = true;
								break;
							}

						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder:ProxyBiz.LinearFeederType Type: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					
					tc.Commit();
				}			
			}
		}
		#endregion

        /// <summary>
        /// Reads the offset from the server rather than from the cached fields, and leaves
        /// _fieldOffsetX, _fieldOffsetY and _fieldOffsetZ unchanged.
        /// </summary>
        public void GetOffset (out Double pdX,out Double pdY,out Double pdZ)
        {
            try
            {
			    // The temporaries start at 0 so they are definitely assigned when copied out
			    // below. If no pass reaches the channel call, the caller gets 0, 0, 0.
			    Double difdX=0;
                Double difdY=0;
                Double difdZ=0;
                pdX=0;
                pdY=0;
                pdZ=0;
                using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
                {
	                // This loop has no general catch. Other exceptions leave through the outer
	                // catch, which logs them as a GetOffset failure and rethrows.
	                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
	                {
		                try
		                {
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
			                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
			                else
			                {
				                GetChannel().GetOffset(OID, ParentId, ServerObjectId, out difdX,out difdY,out difdZ);
				                SessionInstance.IsServiceAlive = true;
				                break;
			                }

		                }
		                catch (System.ServiceModel.CommunicationException ce)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
		                }
		                catch (System.Net.Sockets.SocketException se)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		                }
	                }  
                    // The out values are copied after the loop but inside the scope, before the
                    // commit.
                    pdX = difdX;
                    pdY = difdY;
                    pdZ = difdZ;

			        tc.Commit();
                }			
            }
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.GetOffset(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}
        /// <summary>
        /// Sends all three values in one server call. The offset properties, by contrast, each make
        /// their own call and rollback record.
        /// </summary>
        public void SetOffset (double dX,double dY,double dZ)
        {
            try
            {
			    Double difdX= dX;
                Double difdY= dY;
                Double difdZ= dZ;
			
                using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
                {
	                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
	                {
		                try
		                {
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
			                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
			                else
			                {
				                GetChannel().SetOffset(OID, ParentId, ServerObjectId, difdX,difdY,difdZ);
				                SessionInstance.IsServiceAlive = true;
				                break;
			                }

		                }
		                catch (System.ServiceModel.CommunicationException ce)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
		                }
		                catch (System.Net.Sockets.SocketException se)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		                }
	                }

			        tc.Commit();
                }			
			    // The local offsets change only after the scope has committed and been disposed.
			    // If the server call threw, this line is not reached.
			    OnSetOffsetBusinessRuleCheck(dX,dY,dZ);
            }
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.SetOffset(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}
        public void SetAllFixed ()
        {
            try
            {
			
                using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
                {
	                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
	                {
		                try
		                {
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
			                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
			                else
			                {
				                // The server marks the feeder state; afterwards the hook calls
				                // BusinessRuleReload.
				                GetChannel().SetAllFixed(OID, ParentId, ServerObjectId);
				                SessionInstance.IsServiceAlive = true;
				                break;
			                }

		                }
		                catch (System.ServiceModel.CommunicationException ce)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
		                }
		                catch (System.Net.Sockets.SocketException se)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		                }
	                }

			        tc.Commit();
                }			
			    OnSetAllFixedBusinessRuleCheck();
            }
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.SetAllFixed(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}
        public void PutFeederType (Business.Interfaces.IFeederType pFeederType)
        {
            try
            {
                // The type must be an ObjectBase so its OID can be read. Another implementation
                // throws InvalidCastException and null throws NullReferenceException; the outer
                // catch logs and rethrows both.
                Int32 difpFeederType = ((ObjectBase)pFeederType).OID;
			
                using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
                {
	                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
	                {
		                try
		                {
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
			                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
			                else
			                {
				                GetChannel().PutFeederType(OID, ParentId, ServerObjectId, difpFeederType);
				                SessionInstance.IsServiceAlive = true;
				                break;
			                }

		                }
		                catch (System.ServiceModel.CommunicationException ce)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
		                }
		                catch (System.Net.Sockets.SocketException se)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		                }
	                }

			        tc.Commit();
                }			
			    OnPutFeederTypeBusinessRuleCheck(pFeederType);
            }
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.PutFeederType(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}
        public void CopyComponents (Business.Interfaces.IFeeder sourceFeeder)
        {
            try
            {
                // The source feeder is sent by OID only, with the same ObjectBase cast and the
                // same failures on null or other implementations.
                Int32 difsourceFeeder = ((ObjectBase)sourceFeeder).OID;
			
                using (var tc = new Architecture.Objects.TransactionScope(SessionInstance))
                {
	                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
	                {
		                try
		                {
						    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
			                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
				                Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
			                else
			                {
				                GetChannel().CopyComponents(OID, ParentId, ServerObjectId, difsourceFeeder);
				                SessionInstance.IsServiceAlive = true;
				                break;
			                }

		                }
		                catch (System.ServiceModel.CommunicationException ce)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
		                }
		                catch (System.Net.Sockets.SocketException se)
		                {
			                Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		                }
	                }

			        tc.Commit();
                }			
			    OnCopyComponentsBusinessRuleCheck(sourceFeeder);
            }
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.CopyComponents(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

        /// <summary>
        /// Sends the stored association id as an int. No transaction scope is opened here, and _aid
        /// is whatever a contained constructor stored.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
            {
                try
                {
                    // Determine whether or not we should forcibly check that the service is alive (i.e. ServiceUnavailability)
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    else
                    {
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.OnUpdatedAssociation(): Got exception!", Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks the session manager for an ILinearFeeder channel on every call, keyed by name and
        /// by this object's session.
        /// </summary>
        private Contracts.Service.Business.Objects.ILinearFeeder GetChannel()
		{            
			return Architecture.Objects.SessionManager.GetChannel<Contracts.Service.Business.Objects.ILinearFeeder>("ILinearFeeder", SessionInstance);
		}

        #region IProxy members

        object IProxy.GetProxy()
        {
            // Exposes the same service channel the proxy uses for its own calls.
            return GetChannel();
        }

        #endregion

        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Create notifications for the reserves association go to the dictionary. Any other
            // association id goes to the custom hook.
            var aid = (AssociationId)notificationCreate.AID_Int;

            // process create for each collection item referenced by associative array LinearReserves
            if(aid == AssociationId.LinearFeeder_m_spLinearReserves)
            {
                _fieldLinearReserves.ProcessCreateNotification(notificationCreate);
				return;
            }
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Delete notifications go to the reserves dictionary first. Only an OID the dictionary did
        /// not handle reaches the custom hook.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {		    
		    // process delete for each collection item referenced by associative array LinearReserves
		    if(_fieldLinearReserves.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
		    {
				return true;
		    }

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }       
        
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {						    
            // Each packet carries one property change and its version. NewValue is unboxed to the
            // field's type, so a packet whose boxed value has another type, such as an int for an
            // offset, throws InvalidCastException.
            foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                var updatedVersion = packet.Version;
                switch((PropertyId)packet.PropertyId_Int)
				{                    
					case PropertyId.LinearFeeder_StartTrack:
						this.SetVersionAndUpdate(PropertyId.LinearFeeder_StartTrack, updatedVersion, ref _fieldStartTrack, (int)packet.NewValue);
						break;
					case PropertyId.LinearFeeder_Fixed:
						this.SetVersionAndUpdate(PropertyId.LinearFeeder_Fixed, updatedVersion, ref _fieldFixed, (bool)packet.NewValue);
						break;
					case PropertyId.LinearFeeder_OffsetX:
						this.SetVersionAndUpdate(PropertyId.LinearFeeder_OffsetX, updatedVersion, ref _fieldOffsetX, (double)packet.NewValue);
						break;
					case PropertyId.LinearFeeder_OffsetY:
						this.SetVersionAndUpdate(PropertyId.LinearFeeder_OffsetY, updatedVersion, ref _fieldOffsetY, (double)packet.NewValue);
						break;
					case PropertyId.LinearFeeder_OffsetZ:
						this.SetVersionAndUpdate(PropertyId.LinearFeeder_OffsetZ, updatedVersion, ref _fieldOffsetZ, (double)packet.NewValue);
						break;
					case PropertyId.LinearFeeder_Species:
						this.SetVersionAndUpdate(PropertyId.LinearFeeder_Species, updatedVersion, ref _fieldSpecies, (Business.Types.FeederSpecies)packet.NewValue);
						break;
					case PropertyId.LinearFeeder_Type:
					    // The type arrives as an OID. The reference helper gets the cached proxy
					    // and the coupler so it can update both.
					    this.SetVersionAndUpdateReference<LinearFeederType>(PropertyId.LinearFeeder_Type, updatedVersion, ref _fieldType, _fieldTypeId, (int)packet.NewValue);
						break;

					default:
						// Property ids this class does not handle are passed to the custom hook
						// packet by packet.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
            }
        }

		/// <summary>
		/// Public wrapper around InternalFindObject. The start message is written only in debug
		/// mode, but the result message in finally is written on every call, even when the search
		/// throws.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
		{			
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFeeder[{1}]:FindObject({0})", nOid, OID);
            }
            		
			Architecture.Interfaces.IObject foundObject = null;
			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.FindObject(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("LinearFeeder[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LinearFeeder[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			
			return foundObject;
		}

		/// <summary>
		/// Same wrapper shape for the deep search, which also looks inside the feeder type.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{			
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFeeder[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            		
			Architecture.Interfaces.IObject foundObject = null;
			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.FindObjectDeep(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("LinearFeeder[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LinearFeeder[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			
			return foundObject;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
            // The null check runs before logging, so the finally block below can always read
            // Count.
            if (dictServerObjects==null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFeeder[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.GetChildServerObjects(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The logged count includes any entries the caller had already put in the
				// dictionary before this call.
				Logger.DoLog("LinearFeeder[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
			
		}

		public override void GetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
            // Rejects a null list before delegating, so the internal method can add to it without
            // a check.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}			
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.GetChildSubObjects(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Wrapper around InternalFindServerObject with the same logging pattern as FindObject.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{			
            if (Logger.IsDebugEnabled)
            {
            	Logger.DoLog("Starting LinearFeeder[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            
			
			Architecture.Interfaces.IObject foundObject = null;
			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.FindServerObject(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("LinearFeeder[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LinearFeeder[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			
			return foundObject;
		}

		public override bool IsReferencedInHierarchy(int nOid)
		{			
            if (Logger.IsDebugEnabled)
            {
            	Logger.DoLog("Starting LinearFeeder[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            
			// bResult stays false if the search throws, and that is the value the finally message
			// logs in that case.
			bool bResult = false;
            try
            {
				bResult = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.IsReferencedInHierarchy(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog("LinearFeeder[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
			}
			
			return bResult;
		}


        #region undo interface

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property in the operation is undone.
            UndoProperty prop = operation[0];
            var ePropertyId = prop.Id;
            var origValue = prop.Value;

            // Each case swaps values: the stored value goes into the field, and the field's
            // current value goes back into the operation, so applying it again redoes the change.
            // For example, StartTrack 5 with stored value 3 becomes 3, and the operation then
            // holds 5.
            switch (ePropertyId)
            {
				case PropertyId.LinearFeeder_StartTrack:
	            // Logs the current and stored values before the swap.
	            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldStartTrack + "] Orig Value = [" + origValue + "].", "Undo");
					var valStartTrack = _fieldStartTrack;
					_fieldStartTrack = (int)origValue;
					origValue = valStartTrack;
					break;
				case PropertyId.LinearFeeder_Fixed:
	            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldFixed.ToString() + "] Orig Value = [" + origValue + "].", "Undo");
					var valFixed = _fieldFixed;
					_fieldFixed = (bool)origValue;
					origValue = valFixed;
					break;
				case PropertyId.LinearFeeder_OffsetX:
	            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + origValue + "].", "Undo");
					var valOffsetX = _fieldOffsetX;
					_fieldOffsetX = (double)origValue;
					origValue = valOffsetX;
					break;
				case PropertyId.LinearFeeder_OffsetY:
	            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + origValue + "].", "Undo");
					var valOffsetY = _fieldOffsetY;
					_fieldOffsetY = (double)origValue;
					origValue = valOffsetY;
					break;
				case PropertyId.LinearFeeder_OffsetZ:
	            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + origValue + "].", "Undo");
					var valOffsetZ = _fieldOffsetZ;
					_fieldOffsetZ = (double)origValue;
					origValue = valOffsetZ;
					break;
				// The type case also sets the coupler to the restored type's OID, or 0 for null,
				// so the getter and the find methods follow the restored reference.
				case PropertyId.LinearFeeder_Type:
	            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldType + "] Orig Value = [" + origValue + "].", "Undo");
					var valType = _fieldType;
					_fieldType = (LinearFeederType)origValue;
					if (_fieldType != null)
					{
						_fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
					}
					else
					{
						_fieldTypeId.SetOID(0, SessionInstance);
					}
					origValue = valType;
					break;

				default:
					// Properties not handled here go to OnCustomUndo. Its return value is stored
					// back as the swapped value.
					origValue = OnCustomUndo(ePropertyId, origValue);
					break;
			}
            prop.Value = origValue;
        }

        #endregion	
		public override Architecture.Interfaces.IObject  InternalFindObject(int nOid)
		{
			try
			{
				Architecture.Interfaces.IObject foundObject = null;

				// Search order: this object, items inside the reserves dictionary, the dictionary
				// itself, then the custom hook; the first match wins. The feeder type is searched
				// only by the deep variant.
				if (OID == nOid)
				{
					return this;
				}

                if (_fieldLinearReserves!=null)
                {
					foundObject = (( Architecture.Interfaces.InternalIObject )_fieldLinearReserves).InternalFindObject(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}

                    if (_fieldLinearReserves.OID == nOid)
                    {
                        return _fieldLinearReserves;
                    }
				}

				foundObject = OnInternalFindObject(nOid);
				return foundObject;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.InternalFindObject(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override Architecture.Interfaces.IObject  InternalFindObjectDeep(int nOid)
		{
			try
			{
				Architecture.Interfaces.IObject foundObject = null;

				if (OID == nOid)
				{
					return this;
				}

                if (_fieldLinearReserves!=null)
                {
					foundObject = (( Architecture.Interfaces.InternalIObject )_fieldLinearReserves).InternalFindObjectDeep(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}

                    if (_fieldLinearReserves.OID == nOid)
                    {
                        return _fieldLinearReserves;
                    }
				}
				// The deep search resolves the type on demand, so calling it can fill _fieldType
				// as a side effect.
				if (_fieldType == null && _fieldTypeId.IsLoaded)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<LinearFeederType>(SessionInstance, _fieldTypeId);
				}

				if (_fieldType != null)
                {
					foundObject = (( Architecture.Interfaces.InternalIObject )_fieldType).InternalFindObjectDeep(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}

                    if (_fieldType.OID == nOid)
                    {
                        return _fieldType;
                    }
				}
				foundObject = OnInternalFindObjectDeep(nOid);
				return foundObject;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.InternalFindObjectDeep(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override Architecture.Interfaces.IObject  InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Architecture.Interfaces.IObject foundObject = null;

                // This search does not compare this object's own OID. It checks the reserves
                // first, then matches the type by its coupler OID, resolving the proxy only on a
                // match.
                if (_fieldLinearReserves!=null)
                {
                    foundObject = (( Architecture.Interfaces.InternalIObject )_fieldLinearReserves).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }

				if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
				{
					if (_fieldType == null)
					{
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<LinearFeederType>(SessionInstance, _fieldTypeId);
					}

					// Logs the object type of the resolved feeder type before returning it.
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
					return _fieldType;
				}

				foundObject = OnInternalFindServerObject(nServerObjectId);
				return foundObject;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.InternalFindServerObject(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised once for this feeder's children. A call with level 2 passes
				// 3 to the reserves and the type, and the caller's value stays unchanged because
				// it is passed by value.
				nHierarchyLevel++;

                // Resource dictionaries are skipped when collecting child server objects.
                if (_fieldLinearReserves != null && !_fieldLinearReserves.IsResourceObject)
                {
                    ( ( Architecture.Interfaces.InternalIObject ) _fieldLinearReserves ).InternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
                }

				// Only an already resolved type is visited. A type known only by OID is not loaded
				// here.
				if (_fieldType != null && !_fieldType.IsResourceObject)
				{
					((Architecture.Interfaces.InternalIObject)_fieldType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.InternalGetChildServerObjects(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				// This object is added first, so the list holds the feeder before its sub-objects.
				childObjects.Add(this);
                // Resource and named children are left out of the sub-object list.
                if (_fieldLinearReserves != null && !_fieldLinearReserves.IsResourceObject && !_fieldLinearReserves.IsNamedObject)
                {
                    ( ( Architecture.Interfaces.InternalIObject ) _fieldLinearReserves ).InternalGetChildSubObjects( childObjects );
                }

				if (_fieldType != null && !_fieldType.IsResourceObject && !_fieldType.IsNamedObject)
				{
					((Architecture.Interfaces.InternalIObject)_fieldType).InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.InternalGetChildSubObjects(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Checks in order: own OID, the reserves contents, the dictionary's OID, the
				// cached type and its OID, then the custom hook. The type is checked only if
				// already resolved.
				if (OID == nOid)
				{
					return true;
				}

                if (_fieldLinearReserves != null)
                {
                    if ( ( ( Architecture.Interfaces.InternalIObject ) _fieldLinearReserves ).InternalIsReferencedInHierarchy( nOid ) )
                    {
                        return true;
                    }
                    if (_fieldLinearReserves.OID == nOid)
                    {
                        return true;
                    }
				}

				if (_fieldType != null)
				{
					if (((Architecture.Interfaces.InternalIObject)_fieldType).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldType.OID == nOid)
					{
						return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("LinearFeeder.InternalIsReferencedInHierarchy(): Got exception!", Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}
	}
}
