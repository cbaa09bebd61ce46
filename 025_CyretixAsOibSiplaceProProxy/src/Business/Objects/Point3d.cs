using System;
using System.Collections.Generic;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ComponentModel;

using Logger=Cyretix.As.Oib.Common.Proxy.Logging.Logger;
using ObjectBase=Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Client proxy for one 3D point held by the remote service. Coordinate reads come from the
	/// local fields; writes go to the service first and only then change the local state.
	/// </summary>
	[Serializable]
	public sealed class Point3d : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// These three fields are the local copy of the remote coordinates. Writers are LoadData,
		/// the property setters, the XYZ business-rule helper, update notifications and undo.
		/// </summary>
		double _fieldX = 0;
		double _fieldY = 0;
		double _fieldZ = 0;

		#region Constructors and Destructors

		/// <summary>
		/// Creates a new instance of Point3d.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Point3d(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Point3d(double? dX,double? dY,double? dZ)
		{
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d(dX,dY,dZ)");
		    }
            // Committed only after the retry loop ends without an exception. If an exception is
            // thrown, the scope is disposed without Commit.
            using (var scope = new TransactionScope(this.SessionInstance))
            {
                // The header has no increment. The counter moves only through the ref i passed to
                // the helpers below, so they alone decide how many attempts are used.
                for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // While the service is marked down, no remote call is made. The alive
                        // check is forced and the loop goes round again. During session
                        // initialisation this check is skipped.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // A null argument leaves that coordinate at the data object's own default
                        // instead of writing 0. For example, (1.5, null, 2) sends X=1.5 and Z=2
                        // only.
                        Contracts.Data.Business.Objects.Point3d data = new Contracts.Data.Business.Objects.Point3d();
						if (dX.HasValue)
						data.X = dX.Value;
						if (dY.HasValue)
						data.Y = dY.Value;
						if (dZ.HasValue)
						data.Z = dZ.Value;
						// The object gets its OID and coordinates from what the service returns,
						// not from the arguments.
						LoadData(GetChannel().CreateWithInitialData(data));
						// A successful call marks the service alive again, so later calls skip the
						// forced check.
						SessionInstance.IsServiceAlive = true;
						break;
                    }
                    catch (CommunicationException ex)
                    {
                        // Connection failures are retried. The helper gets the counter by ref and
                        // so controls when the loop gives up.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and rethrown without a retry.
                        Logger.DoLog("Point3d(double? dX,double? dY,double? dZ): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // This line is also reached when every attempt failed, because the loop then
                // simply ends.
                scope.Commit();
            }
		}

		/// <summary>
		/// Creates a new instance of Point3d.
		/// </summary>
		public Point3d(double? dX,double? dY,double? dZ, ProxyArch.Session session) : base(session)
		{
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d(dX,dY,dZ)");
		    }
            // Same as the obsolete constructor, but against the given session rather than the
            // default one.
            using (var scope = new TransactionScope(this.SessionInstance))
            {
                // The counter advances only through the ref i argument in the helper calls.
                for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // No remote call is made while the service is marked down and the session
                        // is not initialising.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // A null argument leaves that coordinate at the data object's default
                        // value.
                        Contracts.Data.Business.Objects.Point3d data = new Contracts.Data.Business.Objects.Point3d();
						if (dX.HasValue)
						data.X = dX.Value;
						if (dY.HasValue)
						data.Y = dY.Value;
						if (dZ.HasValue)
						data.Z = dZ.Value;
						// OID and coordinates are taken from the service reply.
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
                    }
                    catch (CommunicationException ex)
                    {
                        // The helper decides through ref i whether another attempt is made.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Non-connection errors are logged and rethrown without a retry.
                        Logger.DoLog("Point3d(double? dX,double? dY,double? dZ, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                
                // Reached after success, or after all attempts are used up.
                scope.Commit();
            }
		}


    //------------------------------------------------------------------------------------------
    // OnSetXYZBusinessRuleCheck helper
    //------------------------------------------------------------------------------------------
		private void OnSetXYZBusinessRuleCheck(double dX, double dY, double dZ)
    {
        // These fields are set only after the remote SetXYZ succeeded. No per-property rollback
        // entry is written here.
        _fieldX = dX;
        _fieldY = dY;
        _fieldZ = dZ;
        // Instead of undo entries, the whole object is reloaded if the transaction rolls back.
        SessionInstance.RequiresReloadOnRollback(this);

    }
		
		
        #region IDeserializationCallback Members


        /// <summary>
        /// Runs after the whole object graph has been deserialized.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session must be set first, because the cache registration below reads _session.
            this.SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);

            // Only resource objects go into the static cache, keyed by OID.
            if (null != _session && this.IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            // This is needed because the nested structure is (De)Serialized as a whole graph
            this.SetParentsAfterDeserialization();
        }

        #endregion
        /// <summary>
		/// Creates a new instance of Point3d.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Point3d(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Point3d()
		{
            // The guard skips building the log message when debug logging is off.
            if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d()");
		    }
            // No transaction scope here. On success the method returns directly from inside the
            // loop.
            for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // No remote call is made while the service is marked down and the session is
                    // not initialising.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

					// The service creates the object with its defaults, and the reply fills OID
					// and coordinates.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
                    return;                    
                }
                catch (CommunicationException ex)
                {
                    // The helper decides through ref i whether another attempt is made.
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Non-connection errors are logged and rethrown without a retry.
                    Logger.DoLog("Point3d(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
	    }

		/// <summary>
		/// Creates a new instance of Point3d.
		/// </summary>
		public Point3d(ProxyArch.Session session) : base(session)
		{
            // The guard skips building the log message when debug logging is off.
            if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d()");
		    }
            // Same retry scheme as the parameterless constructor, but against the given session.
            for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // No remote call is made while the service is marked down and the session is
                    // not initialising.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

					// The service creates the object with its defaults, and the reply fills OID
					// and coordinates.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
                    return;                    
                }
                catch (CommunicationException ex)
                {
                    // The helper decides through ref i whether another attempt is made.
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Non-connection errors are logged and rethrown without a retry.
                    Logger.DoLog("Point3d(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
	    }

		#endregion // Constructors and Destructors

		#region Internal constructors

		/// <summary>
		/// Builds the object from data that was already fetched, so no remote call is made. The
		/// parent is set before LoadData so that the load and the caching can see it.
		/// </summary>
		internal Point3d(Contracts.Data.Business.Objects.Point3d data, IObject parent, ProxyArch.Session session) : base(session)
        {
			// This overload passes true as the second SetParent argument. The association-based
			// overloads pass false.
			this.SetParent(parent, true);
			this.LoadData(data);
			
			this.AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// As above, but the object belongs to the parent under an association id. _aid is set
		/// after LoadData, so the load never sees it.
		/// </summary>
		internal Point3d(Contracts.Data.Business.Objects.Point3d data, IObject parent, AssociationId aid, ProxyArch.Session session) : base(session)
        {
			this.SetParent(parent, false);
			this.LoadData(data);
			this._aid = aid;
			this.AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Built from a create notification. Only the update packets it carries set the
		/// coordinates. Without packets, the fields stay at 0.
		/// </summary>
		internal Point3d(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session) : base(session, notificationCreate)
        {
			this.SetParent(parent, false);
			// The type is set explicitly because LoadData, which normally sets it, is not run
			// here.
			this.UpdateObjectType(ObjectType.Point3d);

            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);

			// Marks the object loaded by hand, since LoadData is not used.
			this.IsLoaded = true;
			this.AddToServerObjectSubObjectCache(parent);
	    }

		/// <summary>
		/// Builds an empty object under an association. The coordinates stay 0 and the object
		/// counts as loaded, so nothing is fetched.
		/// </summary>
		internal Point3d(IObject parent, AssociationId aid, ProxyArch.Session session) : base(session)
        {
			this.SetParent(parent, false);
			this.UpdateObjectType(ObjectType.Point3d);
			this._aid = aid;
			this.IsLoaded = true;
			this.AddToServerObjectSubObjectCache(parent);
        }

		#endregion // Internal constructors


		#region Internal LoadData methods

		/// <summary>
		/// Data of any other type is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// The "as" cast gives null for a different type instead of throwing.
			Contracts.Data.Business.Objects.Point3d spData = data as Contracts.Data.Business.Objects.Point3d;

			if (spData != null)
			{
				LoadData(spData);
			}
		}

        /// <summary>
        /// All state changes happen under LockObject, so concurrent loads or notifications do not
        /// see half-loaded fields.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.Point3d data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten by later data.
                if (IsLoaded && IsResourceObject)
                    return;

                // This line logs on every load, without a debug-level guard.
                Logger.DoLog("Loading Point3d with OID: {0}", data.OID);
                
                // Reset loaded flag to true at end of function until load is complete.
                this.IsLoaded = false;

                // A negative OID is only mapped when the session has an entry for it. Otherwise
                // the negative value is kept as it is.
                if(data.OID< 0)
                {
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // The mapped OID is written back into the data object, so base.LoadData
                        // and OnLoadDataComplete see the mapped value too.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID must be set before the cache calls below, because they are keyed by it.
                SetOid(data.OID);

				this._fieldX = data.X;
				this._fieldY = data.Y;
				this._fieldZ = data.Z;

                // Registered before base.LoadData, so the object can already be found in the cache
                // while the base load runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
                
                base.LoadData(data);

                if(this.IsResourceObject)
                {
                    // Resource objects are also kept in the static cache.
                    SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }

                UpdateObjectType(ObjectType.Point3d);
                OnLoadDataComplete(data);
                // Set last, so the object only counts as loaded once every step before it has
                // succeeded. If a step throws, the flag stays false.
                this.IsLoaded = true;
            }
        }

		#endregion // Internal LoadData methods


		#region ServerObjectBase method implementations

		/// <summary>
		/// Reloads the objects data from the data store.
		/// The data (SubObjects and/or Notifications) not committed are lost.
		/// </summary>
		/// <exception cref="InvalidOperationException">Thrown when requesting the owner of an association created Sub Object and where the owner reference does not exist.</exception>
		/// <exception cref="ProxyArch.ObjectNotFoundException">Thrown when accessing a ServerObject or a SubObject the first time when its state
		/// was not in the local session object cache.</exception>
		/// <exception cref="ProxyArch.DatabaseException">Thrown when a DB error occured.</exception>
		/// <exception cref="ProxyArch.ConcurrencyException">Thrown when reserving a reference but the reserved object was modified previously by another
		/// session.</exception>
		/// <exception cref="ProxyArch.ReplicationToEquipmentException">Thrown when an error related to equipment replication is occurred.</exception>
		public override void Reload()
		{
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d.Reload()");
		    }
            // No transaction scope here. The local state is replaced only after a successful
            // reply.
            for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // No remote call is made while the service is marked down and the session is
                    // not initialising.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    Contracts.Data.Business.Objects.Point3d data = GetChannel().Reload(this.OID, this.ParentId, ServerObjectId);
                    // For a loaded resource object, LoadData returns early, so a reload does not
                    // change it.
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException ex)
                {
                    // The helper decides through ref i whether another attempt is made.
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Non-connection errors are logged and rethrown without a retry.
                    Logger.DoLog("Point3d.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
		}

		#endregion


		#region Properties

		/// <summary>
		/// Gets/Sets the X.
		/// </summary>
		/// <remarks>
		/// X coordinate (length). Default: 0.0.For IPoint3d and IPoint2D, X coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk.
		/// </remarks>
		/// <value>The X</value>
		/// <exception cref="InvalidOperationException">Thrown when requesting the owner of an association created Sub Object and where the owner reference does not exist.</exception>
		/// <exception cref="ProxyArch.ObjectNotFoundException">Thrown when accessing a ServerObject or a SubObject the first time when its state
		/// was not in the local session object cache.</exception>
		/// <exception cref="ProxyArch.DatabaseException">Thrown when a DB error occured.</exception>
		/// <exception cref="ProxyArch.ConcurrencyException">Thrown when reserving a reference but the reserved object was modified previously by another
		/// session.</exception>
		/// <exception cref="ProxyArch.ReplicationToEquipmentException">Thrown when an error related to equipment replication is occurred.</exception>
		/// <exception cref="ProxyArch.ReadOnlyException">Thrown when setting the value of a read-only property</exception>
		/// <exception cref="ProxyArch.DatabaseException"> Thrown when an exception occurs in the underlying database.</exception>
		/// <exception cref="ProxyArch.ConcurrencyException">	Thrown when an optimistic concurrency constraint is violated.</exception>
		[DefaultValue(0)]
        [Documentation("X coordinate (length). Default: 0.0.For IPoint3d and IPoint2D, X coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double X
		{
			// Returns the local copy and never calls the service.
			get
			{
				return this._fieldX;
			}
			set
			{
				// double.Equals treats NaN as equal to NaN, and 0.0 as equal to -0.0. So assigning
				// NaN twice, or -0.0 over 0.0, makes no remote call.
				if (this._fieldX.Equals(value))
				{
					return;     // quit out if there was no real change
				}
                // Committed only if no exception leaves the loop.
                using (var scope = new TransactionScope(this.SessionInstance))
				{
                    // The counter advances only through the ref i argument in the helper calls.
                    for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // No remote call is made while the service is marked down and the
                            // session is not initialising.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The remote write comes first. If it throws, neither the rollback
                            // entry nor the local field changes.
                            GetChannel().set_X(this.OID, this.ParentId, ServerObjectId, value);
                            // The rollback entry must record the old value, so it has to come
                            // before the field is overwritten.
                            this.RollbackManager.Set(this._fieldX, PropertyId.Point3d_X,this);
							this._fieldX = value; 
                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            // The helper decides through ref i whether another attempt is made.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Non-connection errors are logged and rethrown without a retry.
                            Logger.DoLog("Point3d:double X: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // Also reached when every attempt failed. The local field is then unchanged.
                    scope.Commit();
				}
			}
		}


		/// <summary>
		/// Gets/Sets the Y.
		/// </summary>
		/// <remarks>
		/// Y coordinate (width). Default: 0.0.For IPoint3d and IPoint2D, Y coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk.
		/// </remarks>
		/// <value>The Y</value>
		/// <exception cref="InvalidOperationException">Thrown when requesting the owner of an association created Sub Object and where the owner reference does not exist.</exception>
		/// <exception cref="ProxyArch.ObjectNotFoundException">Thrown when accessing a ServerObject or a SubObject the first time when its state
		/// was not in the local session object cache.</exception>
		/// <exception cref="ProxyArch.DatabaseException">Thrown when a DB error occured.</exception>
		/// <exception cref="ProxyArch.ConcurrencyException">Thrown when reserving a reference but the reserved object was modified previously by another
		/// session.</exception>
		/// <exception cref="ProxyArch.ReplicationToEquipmentException">Thrown when an error related to equipment replication is occurred.</exception>
		/// <exception cref="ProxyArch.ReadOnlyException">Thrown when setting the value of a read-only property</exception>
		/// <exception cref="ProxyArch.DatabaseException"> Thrown when an exception occurs in the underlying database.</exception>
		/// <exception cref="ProxyArch.ConcurrencyException">	Thrown when an optimistic concurrency constraint is violated.</exception>
		[DefaultValue(0)]
        [Documentation("Y coordinate (width). Default: 0.0.For IPoint3d and IPoint2D, Y coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double Y
		{
			// Returns the local copy and never calls the service.
			get
			{
				return this._fieldY;
			}
			set
			{
				// double.Equals treats NaN as equal to NaN, and 0.0 as equal to -0.0, so such
				// assignments make no remote call.
				if (this._fieldY.Equals(value))
				{
					return;     // quit out if there was no real change
				}
                // Committed only if no exception leaves the loop.
                using (var scope = new TransactionScope(this.SessionInstance))
				{
                    // The counter advances only through the ref i argument in the helper calls.
                    for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // No remote call is made while the service is marked down and the
                            // session is not initialising.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The remote write comes first. If it throws, the local state is
                            // untouched.
                            GetChannel().set_Y(this.OID, this.ParentId, ServerObjectId, value);
                            // The old value must be recorded before the field is overwritten.
                            this.RollbackManager.Set(this._fieldY, PropertyId.Point3d_Y,this);
							this._fieldY = value; 
                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            // The helper decides through ref i whether another attempt is made.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Non-connection errors are logged and rethrown without a retry.
                            Logger.DoLog("Point3d:double Y: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // Also reached when every attempt failed. The local field is then unchanged.
                    scope.Commit();
				}
			}
		}


		/// <summary>
		/// Gets/Sets the Z.
		/// </summary>
		/// <remarks>
		/// Z coordinate (height). Default: 0.0.For IPoint3d, Z coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk.
		/// </remarks>
		/// <value>The Z</value>
		/// <exception cref="InvalidOperationException">Thrown when requesting the owner of an association created Sub Object and where the owner reference does not exist.</exception>
		/// <exception cref="ProxyArch.ObjectNotFoundException">Thrown when accessing a ServerObject or a SubObject the first time when its state
		/// was not in the local session object cache.</exception>
		/// <exception cref="ProxyArch.DatabaseException">Thrown when a DB error occured.</exception>
		/// <exception cref="ProxyArch.ConcurrencyException">Thrown when reserving a reference but the reserved object was modified previously by another
		/// session.</exception>
		/// <exception cref="ProxyArch.ReplicationToEquipmentException">Thrown when an error related to equipment replication is occurred.</exception>
		/// <exception cref="ProxyArch.ReadOnlyException">Thrown when setting the value of a read-only property</exception>
		/// <exception cref="ProxyArch.DatabaseException"> Thrown when an exception occurs in the underlying database.</exception>
		/// <exception cref="ProxyArch.ConcurrencyException">	Thrown when an optimistic concurrency constraint is violated.</exception>
		[DefaultValue(0)]
        [Documentation("Z coordinate (height). Default: 0.0.For IPoint3d, Z coordinate relates to a point in the representation of a table or other piece of equipment in an Editor of SIPLACE Pro Desk.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double Z
		{
			// Returns the local copy and never calls the service.
			get
			{
				return this._fieldZ;
			}
			set
			{
				// double.Equals treats NaN as equal to NaN, and 0.0 as equal to -0.0, so such
				// assignments make no remote call.
				if (this._fieldZ.Equals(value))
				{
					return;     // quit out if there was no real change
				}
                // Committed only if no exception leaves the loop.
                using (var scope = new TransactionScope(this.SessionInstance))
				{
                    // The counter advances only through the ref i argument in the helper calls.
                    for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // No remote call is made while the service is marked down and the
                            // session is not initialising.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The remote write comes first. If it throws, the local state is
                            // untouched.
                            GetChannel().set_Z(this.OID, this.ParentId, ServerObjectId, value);
                            // The old value must be recorded before the field is overwritten.
                            this.RollbackManager.Set(this._fieldZ, PropertyId.Point3d_Z,this);
							this._fieldZ = value; 
                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            // The helper decides through ref i whether another attempt is made.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Non-connection errors are logged and rethrown without a retry.
                            Logger.DoLog("Point3d:double Z: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // Also reached when every attempt failed. The local field is then unchanged.
                    scope.Commit();
				}
			}
		}


		#endregion // Properties


		#region Methods

		/// <summary>
		/// Constructs a 3-dimensional point using the X,Y and Z parameters.
		/// </summary>
		/// <param name="pdX"></param>
		/// <param name="pdY"></param>
		/// <param name="pdZ"></param>
		public void GetXYZ(out double pdX,out double pdY,out double pdZ)
		{
            // Unlike the X, Y and Z getters, this asks the service for the values and does not
            // read the local fields.
            try
            {
                double p_pdX = 0;
                double p_pdY = 0;
                double p_pdZ = 0;
                // The out parameters must be assigned on every path, so they start at 0.
                pdX = 0;
                pdY = 0;
                pdZ = 0;

                using (var scope = new TransactionScope(this.SessionInstance))
                {
                    // Only connection errors are caught inside the loop. Any other error goes to
                    // the outer catch, which logs it and rethrows.
                    for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // No remote call is made while the service is marked down and the
                                // session is not initialising.
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The service fills the locals by ref. The out parameters are copied
                            // from them only after the loop.
                            GetChannel().GetXYZ(this.OID, this.ParentId, ServerObjectId, ref p_pdX,ref p_pdY,ref p_pdZ);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            // The helper decides through ref i whether another attempt is made.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }

                    // If every attempt failed, these copies give back the initial zeros.
                    pdX= p_pdX;
                    pdY= p_pdY;
                    pdZ= p_pdZ;
                    // The local fields are never updated from the returned values.
                    scope.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.GetXYZ(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

		/// <summary>
		/// Updates X,Y and Z of this 3 dimensional point.
		/// </summary>
		/// <param name="dX"></param>
		/// <param name="dY"></param>
		/// <param name="dZ"></param>
		public void SetXYZ(double dX,double dY,double dZ)
		{
            // All three coordinates go to the service in one call rather than three property
            // writes.
            try
            {
                double p_dX = dX;
                double p_dY = dY;
                double p_dZ = dZ;

                using (var scope = new TransactionScope(this.SessionInstance))
                {
                    // Only connection errors are retried. Any other error is logged by the outer
                    // catch and rethrown.
                    for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // No remote call is made while the service is marked down and the
                            // session is not initialising.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The local fields are not touched inside the retry loop.
                            GetChannel().SetXYZ(this.OID, this.ParentId, ServerObjectId, p_dX,p_dY,p_dZ);
                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            // The helper decides through ref i whether another attempt is made.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }

                    // The scope is committed before the local fields change.
                    scope.Commit();
                }

                // Runs after the scope is disposed. It also runs when every attempt failed without
                // an exception.
                this.OnSetXYZBusinessRuleCheck(dX, dY, dZ);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.SetXYZ(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

		#endregion // Methods


		/// <summary>
		/// Process an association update to the datastore.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d.OnUpdatedAssociation()");
		    }
            // Sends the current association id to the service. On success the method returns
            // directly from the loop.
            for(int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // No remote call is made while the service is marked down and the session is
                    // not initialising.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    // The id is sent to the service as a plain Int32.
                    GetChannel().AssociationChanged_Int(this.OID,ParentId , ServerObjectId, (Int32)_aid);
                    SessionInstance.IsServiceAlive = true;

                    return;
                }
                catch (CommunicationException ex)
                {
                    // The helper decides through ref i whether another attempt is made.
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Non-connection errors are logged and rethrown without a retry.
                    Logger.DoLog("Point3d.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
		}


		#region IServiceContractAdapter implementation

		/// <summary>
		/// The channel is looked up by the contract name and this object's session on every call.
		/// </summary>
		private Contracts.Service.Business.Objects.IPoint3d GetChannel()
		{
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.IPoint3d>("IPoint3d", this.SessionInstance);
		}

		#endregion // IServiceContractAdapter implementation


		#region IProxy implementation

		/// <summary>
		/// Retrieves the proxy underlying implementation object.
		/// Only for internal use by the Siplace Pro Proxy.
		/// </summary>
		/// <returns>The proxy underlying implementation object.</returns>
		object IProxy.GetProxy()
		{
			// Returns the service channel, not this object.
			return GetChannel();
		}

		#endregion // IProxy implementation


		#region Notification helper methods

		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The association id is converted from the notification's integer field.
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;

			// Handling of the create notification is left to the custom hook.
			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The result of the custom hook is passed on unchanged.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are applied in the order they are listed.
			foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
			{
				int nVersion = updatePacket.Version;
                // The raw integer is cast to PropertyId. Ids that are not coordinates go to the
                // default branch.
                PropertyId propertyId = (PropertyId)updatePacket.PropertyId_Int;

				switch (propertyId)
				{

					case PropertyId.Point3d_X:
						// The unboxing cast needs NewValue to be a boxed double. A float or int
						// value throws InvalidCastException.
						SetVersionAndUpdate(PropertyId.Point3d_X, nVersion, ref _fieldX, (double)updatePacket.NewValue);
						break;


					case PropertyId.Point3d_Y:
						// The unboxing cast needs NewValue to be a boxed double.
						SetVersionAndUpdate(PropertyId.Point3d_Y, nVersion, ref _fieldY, (double)updatePacket.NewValue);
						break;


					case PropertyId.Point3d_Z:
						// The unboxing cast needs NewValue to be a boxed double.
						SetVersionAndUpdate(PropertyId.Point3d_Z, nVersion, ref _fieldZ, (double)updatePacket.NewValue);
						break;


					default:
						// Property ids other than X, Y and Z are passed to the custom hook.
						OnCustomProcessUpdateNotification(updatePacket);
						break;
				}
			}
		}

		#endregion


#region Explorer Tree Navigation helper methods

		/// <summary>
		/// Finds an IObject that is a sub or server object referenced by this 
		/// object.
		///
		/// Please note that this method does not search for objects deeper in 
		/// the explorer tree that are children of any Sub or ServerObject in 
		/// this ServerObject's hierarchy.
		/// Use the more resource intense FindObjectDeep method for that purpose.
		/// 
		/// For FindObject(nOid) to succeed the specified nOid has to conform to 
		/// one of the following conditions:
		///    - It is the oid of the current sub or server object.
		///    - It is the oid of one of the current sub or server objects 
		///      children.
		/// In all other cases this method will return null.
		/// </summary>
		/// <returns>The IObject having the specified oid or null if no such 
		/// object is found.</returns>
		/// <param name='nOid'>The id of the object to search for.
		public override IObject FindObject(int nOid)
		{
			// This stays null if the search throws, so the finally block then logs "did not find".
			IObject pObject = null;
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d[{1}]:FindObject({0})", nOid, OID);
		    }

            try
            {
                pObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
			    // The result is logged on every call, without a debug guard, whether the search
			    // succeeded or threw.
			    if (null != pObject)
				    Logger.DoLog("Point3d[{2}].FindObject({0}) found object type: {1}", nOid, pObject.GetType().Name, OID);
			    else
				    Logger.DoLog("Point3d[{1}].FindObject({0}) did not find Object", nOid, OID);
            }

			return pObject;
		}

		/// <summary>
		/// Tries to find the object specified by the OID looking at this
		/// object or to its child objects (including the child objects of the 
		/// embedded subobjects). Please note that also child ServerObjects will
		/// be searched.
		/// If the oid provided is from the same olt as this one and one is found
		/// with that oid but it is in another hierarchy, no match will occur.
		/// </summary>
		/// <returns>The IObject having the specified oid or null if no such 
		/// object is found.</returns>
		/// <param name='nOid'>The id of the object to search for.
		public override IObject FindObjectDeep(int nOid)
		{
			// This stays null if the search throws.
			IObject pObject = null;
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d[{1}]:FindObjectDeep({0})", nOid, OID);
		    }

            try
            {
                pObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
			    // The result is logged on every call, whether the search succeeded or threw.
			    if (null != pObject)
				    Logger.DoLog("Point3d[{2}].FindObjectDeep({0}) found object type: {1}", nOid, pObject.GetType().Name, OID);
			    else
				    Logger.DoLog("Point3d[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }

			return pObject;
		}

		/// <summary>
		/// Fills the specified dictionary with references to all child
		/// ServerObjects of this Object. Child SubObject's ServerObjects
		/// will also be referenced. 
		/// The ServerObjects in the dict will have the level of references 
		/// assigned to them as their value:
		///     1 = direct child server object
		///     2 = child server object of a child server object (level 1)
		///     3 = child server object of a child server object (level 2)
		/// etc.
		/// If a child has multiple references its level will only appear once
		/// using the lowest reference level (the lowest hierarchy level).
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">
		/// true = subobjects that are not loaded will be NOT be added.
		/// false = subobjects that are not loaded will also be added.
		///         If objects are not loaded they will be looaded automatically 
		///         when that subobject is accessed through properties or 
		///         methods.
		/// </param>
		/// <param name="nHierarchyLevel">Must be 0</param>
		/// <param name="dictServerObjects">[out] Contains references to all 
        /// ServerObjects that are children of this object.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		    // Checked before the finally block, which reads Count from this dictionary.
		    if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
		    }

            try
            {
                // The level is passed on as given. The internal method raises it by one, so 0
                // gives direct children level 1.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
			    // Count includes any entries the caller had already put in the dictionary.
			    Logger.DoLog("Point3d[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
		}

		/// <summary>
		/// Fills the specified collection with references to all child
		/// SubObjects of this Object.
		/// </summary>
		/// <param name="childObjects">Container where the child SubObjects will be put.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
            // Checked early, because the internal method adds this object to the list straight
            // away.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                // The list is extended in place. Existing entries stay.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}

		/// <summary>
		/// Finds an IObject that is a server object referenced by this 
		/// object.
		///
		/// Please note that this method does not search for objects deeper in 
		/// the tree that are children of any Sub or ServerObject in this 
		/// ServerObject's hierarchy.
		/// Use the more resource intense FindObjectDeep method for that purpose.
		/// 
		/// For FindServerObject(nSOid) to succeed the specified nOid has to 
		/// conform to one of the following conditions:
		///    - It is the id of one of the current object's children.
		/// In all other cases this method will return null.
		/// </summary>
		/// <returns>The IObject having the specified oid or null if no such 
		/// object is found.</returns>
		/// <param name='nServerObjectId'>The id of the object to search for.
		public override IObject FindServerObject(int nServerObjectId)
		{
			// This stays null if the search throws.
			IObject pObject = null;
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d[{1}]:FindServerObject({0})", nServerObjectId, OID);
		    }

            try
            {
                // Unlike FindObject, this does not compare the id with this object itself.
                pObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
			    // The result is logged on every call, whether the search succeeded or threw.
			    if (null != pObject)
				    Logger.DoLog("Point3d[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, pObject.GetType().Name, OID);
			    else
				    Logger.DoLog("Point3d[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }

			return pObject;
		}

		/// <summary>
		/// Checks if the oid provided is referenced within the hierarchy tree 
		/// of this object.
		/// Both child server objects and subobjects are considered.
		/// </summary>
		/// <returns>True if the oid is in the hierarchy tree</returns>
		/// <param name='nOid'>The oid to search for.
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// This stays false if the check throws.
			bool bReferenced = false;
		    // The guard skips building the log message when debug logging is off.
		    if (Logger.IsDebugEnabled)
		    {
		        Logger.DoLog("Starting Point3d[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
		    }

            try
            {
                bReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
			    // The result is logged on every call, whether the check succeeded or threw.
			    Logger.DoLog("Point3d[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, OID);
            }

			return bReferenced;
		}

#endregion


        #region IUndo

        /// <summary>
        /// Only the first property in the operation is used. The field gets the stored value back
        /// with no remote call.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
		{
			//call select operation on the generic getter/setter for this Id
			UndoProperty u = operation[0];

			// The property id chooses which field is restored.
			PropertyId propId = u.Id;
			object valueObj = u.Value;
			

						// Each case swaps the values: the field takes the stored value, and
						// valueObj takes the value the field had just before.
						switch(propId)
                        {
							case PropertyId.Point3d_X:
							{
								Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldX + "] Orig Value = [" + valueObj + "].", "Undo");
								double oldValue = _fieldX;
								// The unboxing cast needs the stored value to be a boxed double.
								_fieldX = (double) valueObj;
								valueObj = oldValue;
								break;
							}
							case PropertyId.Point3d_Y:
							{
								Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldY + "] Orig Value = [" + valueObj + "].", "Undo");
								double oldValue = _fieldY;
								// The unboxing cast needs the stored value to be a boxed double.
								_fieldY = (double) valueObj;
								valueObj = oldValue;
								break;
							}
							case PropertyId.Point3d_Z:
							{
								Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldZ + "] Orig Value = [" + valueObj + "].", "Undo");
								double oldValue = _fieldZ;
								// The unboxing cast needs the stored value to be a boxed double.
								_fieldZ = (double) valueObj;
								valueObj = oldValue;
								break;
							}
                            default:
								// Property ids other than X, Y and Z are passed to the custom
								// hook.
								valueObj = OnCustomUndo(propId, valueObj);
		                        break;
                        }
			u.Value = valueObj;
		}

		#endregion

		#region FindObject implementation helper methods
		
		/// <summary>
		/// This object's own OID is checked before its children, so a match on itself never
		/// searches further.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
        {
            try
            {
                //Check self.
                if (OID == nOid)
                {
                    return this;
                }

                IObject pObject = null;

                //Check children.
                pObject = OnInternalFindObject(nOid);

                return pObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}

		/// <summary>
		/// This object's own OID is checked before the deep search of its children.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objFound = null;

                //Check self.
                if (OID == nOid)
                {
                    return this;
                }

                //Check children.
                objFound = OnInternalFindObjectDeep(nOid);

                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}

		/// <summary>
		/// Only children are searched. This object is never returned.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objFound = null;

                //Check children.
                objFound = OnInternalFindServerObject(nServerObjectId);

                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}

		/// <summary>
		/// The level is raised before the hook is called, so with a start value of 0 the direct
		/// child server objects get level 1.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;

                //Add child server objects.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}

		/// <summary>
		/// This object is added before its children, so it always comes first among the entries
		/// added by this call.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                //Add this.
                childObjects.Add(this);

                //Add child sub objects.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}

		/// <summary>
		/// True for this object's own OID without looking at the children.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    //Found oid
				    return true;
                }

                // Check children
				return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Point3d.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}
		#endregion

	}
}
