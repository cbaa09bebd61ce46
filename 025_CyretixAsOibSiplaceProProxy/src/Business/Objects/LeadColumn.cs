using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using Cyretix.As.Oib.SiplacePro.Contracts;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

using Cyretix.As.Oib.Common.Proxy.Logging;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// This object defines the properties and methods for a lead column.
  /// </summary>
	
	
	[Serializable]
    [DefaultEvent(null)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class LeadColumn : 
    	NonServerObjectBase
		,IDeserializationCallback
     	, IProxy
     	, IUndo
    {
        
        #region Fields
        
   
        /// <seealso cref="Color"/>
        System.Drawing.Color _fieldColor;
        /// <seealso cref="FeatureIsBright"/>
        Boolean _fieldFeatureIsBright = true;
        /// <seealso cref="Diameter"/>
        Double  _fieldDiameter = 0.15;
        /// <seealso cref="DiameterTol"/>
        Double  _fieldDiameterTol = 0.005;
	
		#endregion

		#region Construction and Cleanup
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="bFeatureIsBright"></param>
        /// <param name="dDiameter"></param>
        /// <param name="dDiameterTol"></param>
        /// <param name="objColor"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadColumn(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadColumn(System.Nullable<Boolean> bFeatureIsBright, System.Nullable<Double> dDiameter, System.Nullable<Double> dDiameterTol, System.Nullable<System.Drawing.Color> objColor)
        {
            // The start message is written only when debug logging is on; otherwise the logging
            // call is skipped entirely.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn(bFeatureIsBright,dDiameter,dDiameterTol,objColor)");
            }
            // The scope wraps the whole retry loop. Commit is reached only when the loop ends
            // without an exception, so an exception rethrown from the general catch leaves the
            // using block without committing.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Each pass is one attempt. Both helpers below take i by reference, so they can
                // change how many passes remain; if no pass reaches the break and nothing is
                // thrown, the loop ends after MaxNumberOfRetryAttempts passes.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        // The liveness check runs only when the session is marked dead and is not
                        // initializing; while the session is initializing, the create call goes
                        // ahead even if the service is flagged as down.
                        if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                        {
                             // A pass that goes here only checks the connection; no object is
                             // created on it, and the create is tried again on a later pass if one
                             // remains.
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Only arguments that carry a value are copied into the contract
                            // object; a null argument leaves that property as the contract type's
                            // own constructor set it, so callers can pass null to leave a setting
                            // unspecified.
                            var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn();
                            if (objColor != null)
                            {
                                data.Color = objColor.Value;
                            }
                            if (bFeatureIsBright != null) 
                            {
                                data.FeatureIsBright = bFeatureIsBright.Value;
                            }
                            if (dDiameter != null) 
                            {
                                data.Diameter = dDiameter.Value;
                            }
                            if (dDiameterTol != null) 
                            {
                                data.DiameterTol = dDiameterTol.Value;
                            }
                            
                            // The server creates the object from the initial data and returns its
                            // state; LoadData then settles the OID, copies the four fields and
                            // registers this proxy in the session cache.
                            this.LoadData(this.GetChannel().CreateWithInitialData(data));
                            // A successful round trip marks the service alive, so the next call on
                            // this session skips the liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
	                catch (System.ServiceModel.CommunicationException e)
	                {
                         // Communication failures are handed to the helper together with the loop
                         // counter, which decides how the retry proceeds; this catch does not
                         // rethrow them itself.
                         ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
	                }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        // Socket errors get the same treatment as communication errors, so both
                        // kinds of transport failure can lead to another attempt.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
	                catch (Exception e)
	                {
	     	            // Any other exception is logged and rethrown at once, with no further
	     	            // attempts and without committing the scope.
	     	            Logger.DoLog("LeadColumn(bool? bFeatureIsBright,double? dDiameter,double? dDiameterTol,System.Drawing.Color? objColor): Got exception!", Logger.LogLevel.Error, e);
	                    throw;
	                }
	            }

                // Commit runs once the loop has ended normally, whether by the break after a
                // successful create or by running out of passes.
                scope.Commit();
	        }
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="bFeatureIsBright"></param>
        /// <param name="dDiameter"></param>
        /// <param name="dDiameterTol"></param>
        /// <param name="objColor"></param>
        /// <param name="session">proxy session</param>
        public LeadColumn(System.Nullable<Boolean> bFeatureIsBright, System.Nullable<Double> dDiameter, System.Nullable<Double> dDiameterTol, System.Nullable<System.Drawing.Color> objColor, Session session)
        : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn(bFeatureIsBright,dDiameter,dDiameterTol,objColor)");
            }
            // Same create-and-load sequence as the obsolete constructor above, but SessionInstance
            // is the session handed to the base constructor, so the object is created on that
            // chosen session.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Null arguments are skipped here as well, leaving those properties at
                            // the contract object's initial values.
                            var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn();
                            if (objColor != null)
                            {
                                data.Color = objColor.Value;
                            }
                            if (bFeatureIsBright != null) 
                            {
                                data.FeatureIsBright = bFeatureIsBright.Value;
                            }
                            if (dDiameter != null) 
                            {
                                data.Diameter = dDiameter.Value;
                            }
                            if (dDiameterTol != null) 
                            {
                                data.DiameterTol = dDiameterTol.Value;
                            }
                            
                            // The returned data goes through LoadData, which also maps a negative
                            // OID through the session's MapOids table when a mapping exists.
                            this.LoadData(this.GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
	                catch (System.ServiceModel.CommunicationException e)
	                {
                         ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
	                }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
	                catch (Exception e)
	                {
	     	            // The log text names this overload so that failures from the two
	     	            // initial-data constructors can be told apart.
	     	            Logger.DoLog("LeadColumn(bool? bFeatureIsBright,double? dDiameter,double? dDiameterTol,System.Drawing.Color? objColor, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
	                    throw;
	                }
	            }

                scope.Commit();
	        }
        }

        #region IDeserializationCallback implementation

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session is taken from Session.InitializingSessionForDeserialization, the value
            // kept for deserialization, rather than from serialized state of this object.
            this.SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
            //Resource objects need to be placed in the session objec cache so they can be rerouted on lost connections.
            if (_session != null && this.IsResourceObject)
            {
                // The object is added under its own OID, which was restored with the rest of the
                // serialized state.
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            // Parent links are restored last, after the session and any cache entry are in place.
            this.SetParentsAfterDeserialization();
        }

        #endregion
	
        /// <summary>
        /// No args constructor when connecting to a single connection
        /// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadColumn(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadColumn()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn()");
            }
            // Unlike the initial-data constructors, this one calls Create() with no arguments and
            // runs without a TransactionScope, so there is no commit step after the loop.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The server creates the object with its own initial values, and the
                        // returned data is loaded exactly as in the other constructors.
                        this.LoadData(this.GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }

                }
	            catch (System.ServiceModel.CommunicationException e)
	            {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
	            }
                catch (System.Net.Sockets.SocketException e)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
	            catch (Exception e)
	            {
	     	        // Errors other than communication and socket failures stop construction at
	     	        // once, after logging.
	     	        Logger.DoLog("LeadColumn(): Got exception!", Logger.LogLevel.Error, e);
	                throw;
	            }
	        }
        }
        /// <summary>
        /// No args constructor when multiple sessions have been opened in deserialization
        /// </summary>
        /// <param name="session">proxy session</param>
        public LeadColumn(Session session)
        : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn()");
            }
            // Same as the parameterless constructor, but every call in the loop uses the session
            // given to the base constructor.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The new object's state comes only from the server's reply; no local
                        // values are sent.
                        this.LoadData(this.GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }

                }
	            catch (System.ServiceModel.CommunicationException e)
	            {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
	            }
                catch (System.Net.Sockets.SocketException e)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
	            catch (Exception e)
	            {
	     	        Logger.DoLog("LeadColumn(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
	                throw;
	            }
	        }
        }

        /// <summary>
        /// For the actuals create
        /// </summary>
        /// <param name="data">Contract Data object containing LeadColumn properties</param>
        /// <param name="parent">This object's parent</param>
        /// <param name="session">proxy session</param>
        internal LeadColumn(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn data, IObject parent, Session session) 
            : base( session)
	    {
	        
	        // The second argument of SetParent is true on this path and false in the other
	        // internal constructors. The parent is set before LoadData and before the cache
	        // registration, which receives the same parent.
	        this.SetParent(parent, true);
	        // This data already comes from the server, so no server call or retry loop is needed;
	        // LoadData takes the OID from it.
	        LoadData(data);
            // Runs after LoadData, so the OID and fields are already filled when the object is
            // added to the parent's cache.
            AddToServerObjectSubObjectCache(parent);
	    }

	    /// <summary>
	    /// For the actual created or modified association.
	    /// </summary>
        /// <param name="data">Contract Data object containing LeadColumn properties</param>
        /// <param name="parent">This object's parent</param>
	    /// <param name="aid">AssociationId that was created or modified.</param>
        /// <param name="session">proxy session</param>
 	    internal LeadColumn(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn data, IObject parent, AssociationId aid, Session session) 
            : base( session)
	    {
	        
	        // The parent is set before the data and association id so the object is attached when
	        // the cache registration below runs.
	        this.SetParent(parent, false);
	        LoadData(data);
	        // The association id is kept so that OnUpdatedAssociation can send it to the server as
	        // an int.
	        _aid = aid;
            AddToServerObjectSubObjectCache(parent);
	    }

	    /// <summary>
        /// Constructor called when a notification create has been called.
	    /// </summary>
	    /// <param name="parent"></param>
        /// <param name="notificationCreate">data from the notification</param>
	    /// <param name="session">proxy session</param>
 	    internal LeadColumn(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) 
            : base(session, notificationCreate)
	    {
	        
	        // The base constructor receives the notification itself; the parent is attached before
	        // any update data is applied.
	        this.SetParent(parent, false);
	        
	        // The type is set explicitly because this path never calls LoadData, which would
	        // otherwise set it.
	        this.UpdateObjectType(ObjectType.LeadColumn);  
	        // A create notification may carry an update with initial property values; without one
	        // the fields keep their declared defaults: an empty Color, FeatureIsBright true,
	        // Diameter 0.15 and DiameterTol 0.005.
	        if (notificationCreate.NotificationUpdate != null)
	        {
                this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
	        }
	        // Marked loaded directly, since no LoadData call sets the flag on this path.
	        this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
            

	    }
        /// <summary>
        /// cons that only sets the association id.  used by IndirectCreate from an existing proxy
        /// </summary>
        /// <param name="parent">This object's parent</param>
	    /// <param name="aid">AssociationId that was created or modified.</param>
        /// <param name="session">proxy session</param>
 	    internal LeadColumn(IObject parent, AssociationId aid, Session session) 
            : base( session)
	    {
	        
	        this.SetParent(parent, false);

            // Only the type, association id and loaded flag are set; the four fields keep their
            // declared defaults and no server call is made.
            this.UpdateObjectType(ObjectType.LeadColumn);   
	        _aid = aid;
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
	    }

        

        
	        
        #endregion	        
        
        #region Proxy Load Methods

        /// <summary>
        /// Accepts the general contract base type and loads it only when it is a LeadColumn
        /// contract object; null or any other type is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn doData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn;
            if (doData != null)
            {
	            this.LoadData(doData);
	        }
        }
        
        /// <summary>
        /// Loads the data from the passed in data.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn data)
        {
            // Loads on the same object are serialized through LockObject, so two callers cannot
            // interleave writes to the four fields.
            lock (this.LockObject)
            {
                // A resource object is loaded once: after its first load, later LoadData calls,
                // including the one in Reload, return without applying the new data.
                if (this.IsLoaded && this.IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading LeadColumn with OID: {0}", data.OID);
            
                // IsLoaded is false for the duration of the load; if any step below throws, it
                // stays false.
                this.IsLoaded = false;
 	            // A negative OID is looked up in the session's MapOids table. With a mapping of -3
 	            // to 42, the data object's OID is rewritten to 42 and the proxy gets OID 42; a
 	            // negative OID with no mapping is kept as it is. The passed data object itself is
 	            // changed.
 	            if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                       data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before the cache calls below, which use it as the key.
                this.SetOid(data.OID);
                this._fieldColor = data.Color;
                this._fieldFeatureIsBright = data.FeatureIsBright;
                this._fieldDiameter = data.Diameter;
                this._fieldDiameterTol = data.DiameterTol;
                // Registered as newly created under the final OID, after any negative-id mapping
                // above.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
            
                //Load backup data from any base class(es)
                base.LoadData(data);
                // Resource objects are also kept in the static non-server cache, the same entry
                // that OnDeserialization restores.
                if (this.IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }

			    // Setting the type here lets every path through LoadData leave the object typed as
			    // a lead column.
			    this.UpdateObjectType(ObjectType.LeadColumn);

                // The completion hook receives the data after the fields and type are set but
                // before IsLoaded turns true.
                OnLoadDataComplete(data);

                this.IsLoaded = true;
            }
        }
	    #endregion

	    #region Proxy Public Methods

	    /// <summary>
        /// Reloads the object
		/// </summary>
		public override void Reload()
		{
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn.Reload()");
            }
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    // As in the constructors, a pass spent on the liveness check does not reload;
                    // the reload is tried on a later pass.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The server looks the object up by OID, parent id and server object id.
                        // The result goes through LoadData, so for a resource object that is
                        // already loaded the fetched values are not applied because of LoadData's
                        // early return.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn data = this.GetChannel().Reload(OID, this.ParentId, this.ServerObjectId);
                        this.LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
	            catch (System.ServiceModel.CommunicationException e)
	            {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
	            }
                catch (System.Net.Sockets.SocketException e)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
	            catch (Exception e)
	            {
	     	        // Failures other than communication and socket errors end the reload at once;
	     	        // the fields keep their previous values.
	     	        Logger.DoLog("LeadColumn.Reload(): Got exception!", Logger.LogLevel.Error, e);
	                throw;
	            }
	        }
		}
        #endregion
        
        #region Proxy Properties
        
	    
	    /// <seealso cref="_fieldColor"/>
	    [Documentation("Color of the lead.")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.Drawing.Color Color
          {
            get
            {
                return _fieldColor;
            }
            set
            {
                // Setting the current value does nothing: no server call, no rollback record and
                // no transaction. Color.Equals compares more than the ARGB components, so a named
                // color and an ARGB color with the same components count as different and lead to
                // a server call.
                if (_fieldColor.Equals(value))
                {
                    return;
                }
  
                // The transaction covers the server call and the rollback record; an exception
                // from the loop skips the Commit below.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // While the service is marked dead, a pass only checks the connection
                            // and the assignment is tried on a later pass.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
          	                    // The server is updated first; if this call throws, neither the
          	                    // rollback record nor the local field changes, so the proxy keeps
          	                    // the last value the server accepted.
          	                    GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                                // The old value is recorded before the field is overwritten;
                                // swapping these two lines would record the new value instead.
                                RollbackManager.Set(_fieldColor, PropertyId.LeadColumn_Color, this);
                                _fieldColor = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }                        
    	                catch (System.ServiceModel.CommunicationException e)
    	                {
                             ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
    	                }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
    	                catch (Exception e)
    	                {
    	     	            // Any other exception is rethrown after logging, leaving the field at
    	     	            // its old value.
    	     	            Logger.DoLog("LeadColumn:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, e);
    	                    throw;
    	                }
    	            }
                    // Reached only when the loop ends without an exception.
                    scope.Commit();
				}
            }
          }
          
	    /// <seealso cref="_fieldFeatureIsBright"/>
	    [Documentation("Specifies if lead is brighter than background (contrast)")]
        [DefaultValue(true)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Boolean FeatureIsBright
          {
            get
            {
                return _fieldFeatureIsBright;
            }
            set
            {
                // Boolean.Equals makes assigning the same flag again free of any server call.
                if (_fieldFeatureIsBright.Equals(value))
                {
                    return;
                }
  
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
          	                    // Same order as for Color: the server first, then the rollback
          	                    // record, then the local field.
          	                    GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldFeatureIsBright, PropertyId.LeadColumn_FeatureIsBright, this);
                                _fieldFeatureIsBright = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }                        
    	                catch (System.ServiceModel.CommunicationException e)
    	                {
                             ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
    	                }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
    	                catch (Exception e)
    	                {
    	     	            Logger.DoLog("LeadColumn:bool FeatureIsBright: Got exception!", Logger.LogLevel.Error, e);
    	                    throw;
    	                }
    	            }
                    scope.Commit();
				}
            }
          }
          
	    /// <seealso cref="_fieldDiameter"/>
	    [Documentation("Diameter of the column.")]
        [DefaultValue(0.15)]
        [RangeValue(0, 1000)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double Diameter
          {
            get
            {
                return _fieldDiameter;
            }
            set
            {
                // Double.Equals compares exactly, so 0.15 and 0.150000001 are different and the
                // second value goes to the server. Equals treats NaN as equal to NaN, so assigning
                // NaN twice sends it only once.
                if (_fieldDiameter.Equals(value))
                {
                    return;
                }
  
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
          	                    // The value is sent as given; the setter itself makes no range
          	                    // check.
          	                    GetChannel().set_Diameter(OID, ParentId, ServerObjectId, (Double)value);
                                // The rollback record holds the previous diameter, for example
                                // 0.15 when changing from the default.
                                RollbackManager.Set(_fieldDiameter, PropertyId.LeadColumn_Diameter, this);
                                _fieldDiameter = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }                        
    	                catch (System.ServiceModel.CommunicationException e)
    	                {
                             ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
    	                }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
    	                catch (Exception e)
    	                {
    	     	            Logger.DoLog("LeadColumn:double Diameter: Got exception!", Logger.LogLevel.Error, e);
    	                    throw;
    	                }
    	            }
                    // Reached only when the loop ends without an exception, as in the other
                    // setters.
                    scope.Commit();
				}
            }
          }
          
	    /// <seealso cref="_fieldDiameterTol"/>
	    [Documentation("Permissible diameter tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
        [DefaultValue(0.005)]
        [RangeValue(0, 100)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double DiameterTol
          {
            get
            {
                return _fieldDiameterTol;
            }
            set
            {
                // As with Diameter, the comparison is exact, so even a tiny change in the
                // tolerance leads to a server call.
                if (_fieldDiameterTol.Equals(value))
                {
                    return;
                }
  
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
          	                    // The setter sends the value without a range check of its own.
          	                    GetChannel().set_DiameterTol(OID, ParentId, ServerObjectId, (Double)value);
                                // The previous tolerance, for example 0.005 when changing from the
                                // default, is recorded before the field changes.
                                RollbackManager.Set(_fieldDiameterTol, PropertyId.LeadColumn_DiameterTol, this);
                                _fieldDiameterTol = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }                        
    	                catch (System.ServiceModel.CommunicationException e)
    	                {
                             ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
    	                }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
    	                catch (Exception e)
    	                {
    	     	            Logger.DoLog("LeadColumn:double DiameterTol: Got exception!", Logger.LogLevel.Error, e);
    	                    throw;
    	                }
    	            }
                    // Reached only when the loop ends without an exception.
                    scope.Commit();
				}
            }
          }
          
		#endregion
		#region Association Methods
        /// <summary>
        /// The server is told that the association of this object changed, passing the recorded
        /// association id. This object's OID is sent as the first argument and the server object
        /// id as the third.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn.OnUpdatedAssociation()");
            }
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    // A pass spent on the liveness check does not send the association; it is sent
                    // on a later pass.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The AssociationId enum is cast to int for the channel call. _aid is
                        // assigned by the two internal constructors that take an AssociationId.
                        GetChannel().AssociationChanged_Int(OID, this.ParentId, this.ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
	            catch (System.ServiceModel.CommunicationException e)
	            {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
	            }
                catch (System.Net.Sockets.SocketException e)
                {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
	            catch (Exception e)
	            {
	     	        // Unlike communication and socket errors, other exceptions end the update at
	     	        // once.
	     	        Logger.DoLog("LeadColumn.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
	            }
	        }
        }
		
		#endregion
	    
	    #region Channel / Interface Methods
		/// <summary>
		/// This will get a proxy to the server side object.
		/// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILeadColumn GetChannel()
		{
            // A channel is requested from the session manager on every call, keyed by the contract
            // name and this object's session, so each proxy talks through its own session.
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILeadColumn>("ILeadColumn", SessionInstance);
		}
        /// <summary>
        /// Gets the wcf proxy and returns it as an object
        /// </summary>
        object IProxy.GetProxy()
        {
            // Gives IProxy callers the same channel, typed as object.
            return this.GetChannel();
        }
       	    
		#endregion
		#region Notification Processing Methods
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;


            // The create notification is passed whole to the custom hook; this class adds no
            // handling of its own.
            OnCustomProcessCreateNotification(notificationCreate);
		}
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
		    // Whether a deleted sub-object was handled is decided entirely by the custom hook.
		    return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
	    /// <summary>
	    /// This processes the event NotificationUpdate.  Which will
        /// update the state of this object according to the notification data.
        /// </summary>
		/// <param name="notificationUpdate">Notification containing the data</param>
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
        	// Packets are processed in the order they arrive, so with two packets for the same
        	// property the later one is processed last.
        	foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
                //get the notification packet version
                Int32 newVersion = packet.Version;
				// The integer property id is cast to the enum; ids not listed below go to the
				// custom hook.
				switch ((PropertyId)packet.PropertyId_Int)
				{
				    case PropertyId.LeadColumn_Color:
                    {
                        // Color is assigned straight from the packet's ColorValue and does not go
                        // through SetVersionAndUpdate or use the packet version, unlike the other
                        // three properties.
                        _fieldColor = packet.ColorValue;
                        break;
                    }
                    case PropertyId.LeadColumn_FeatureIsBright:
                    {
                        // SetVersionAndUpdate receives the packet version and the field by
                        // reference. The unboxing cast throws InvalidCastException if NewValue is
                        // not a boxed Boolean.
                        this.SetVersionAndUpdate(PropertyId.LeadColumn_FeatureIsBright, newVersion, ref _fieldFeatureIsBright, (Boolean)packet.NewValue);
                        break;
                    }
                    case PropertyId.LeadColumn_Diameter:
                    {
                        // NewValue must be a boxed Double here; a boxed int or float would fail
                        // this unboxing cast.
                        this.SetVersionAndUpdate(PropertyId.LeadColumn_Diameter, newVersion, ref _fieldDiameter, (Double)packet.NewValue);
                        break;
                    }
                    case PropertyId.LeadColumn_DiameterTol:
                    {
                        this.SetVersionAndUpdate(PropertyId.LeadColumn_DiameterTol, newVersion, ref _fieldDiameterTol, (Double)packet.NewValue);
                        break;
                    }
                    
                    default:
                        // Ids not listed above, including those of other types, are handed to the
                        // custom hook packet by packet.
                        OnCustomProcessUpdateNotification(packet);
                        break;

                }
                    
            }
        }
		#endregion
				
		#region SubObject and ServerObject Finding Methods

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject findObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                // The search itself is in InternalFindObject; this wrapper only adds logging.
                findObject = this.InternalFindObject(nOid);
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The finally block logs the outcome even when the search throws; then findObject
                // is still null, so the log says nothing was found before the exception
                // propagates.
                if (findObject != null)
                {
                    Logger.DoLog("LeadColumn[{2}].FindObject({0}) found object type: {1}", nOid, findObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadColumn[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return findObject;
	    }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject findObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                // InternalFindObjectDeep checks this object's own OID before the deep hook is
                // asked.
                findObject = this.InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (findObject != null)
                {
                    Logger.DoLog("LeadColumn[{2}].FindObjectDeep({0}) found object type: {1}", nOid, findObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadColumn[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return findObject;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn[{2}]:GetChildServerObjects({0},{1})",bOnlyIncludeLoaded,nHierarchyLevel,OID);
            }
            try
            {
                // Results are added to the caller's dictionary, so the count logged below includes
                // any entries it held beforehand.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
			    // The count is logged even when the collection throws, showing how many entries
			    // were present at that moment.
			    Logger.DoLog("LeadColumn[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded,nHierarchyLevel,OID,dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
        {
            // Unlike the other wrappers, this one writes no start or result log, only errors.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                // The list is filled in place; InternalGetChildSubObjects adds this object before
                // its descendants.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject findObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                // InternalFindServerObject makes no check against this object and relies on the
                // hook for the result.
                findObject = this.InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
               if (findObject != null)
               {
	               Logger.DoLog("LeadColumn[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, findObject.GetType().Name, OID);
               }
               else
	            {
	               // As in FindObject, this message is also written when the lookup threw.
	               Logger.DoLog("LeadColumn[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
	            }
            }
            return findObject;
	    }
	    public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bIsReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadColumn[{1}]:IsReferencedInHierarchy({0})", nOid,OID);
            }
            try
            {
                // InternalIsReferencedInHierarchy answers true at once for this object's own OID.
                bIsReferenced = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
    		    // The result is logged in finally, so an exception logs false before it is
    		    // rethrown.
    		    Logger.DoLog("LeadColumn[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced,OID);
            }
            return bIsReferenced;
        }
		#endregion
		#region IUndo Members
		
	    /// <summary>
	    /// Only the first property of the operation is applied. The field is set to the stored
	    /// value, and the value it held before is stored back into the operation. Unknown ids go
	    /// to the custom undo hook.
	    /// </summary>
	    void IUndo.Undo(UndoOperation operation)
	    {
	        UndoProperty op = operation[0];
	     	PropertyId eProperty = op.Id;
	        // The value is kept as object until a case casts it to the field's type.
	        object val = op.Value;
            switch (eProperty)
            {
                case PropertyId.LeadColumn_Color:
				{
                    // The log shows the field's current value as Value and the value being
                    // restored as Orig Value.
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldColor + "] Orig Value = [" + val + "].", "Undo");
                    // The current value is saved before the field is overwritten, so it can be
                    // written back into the operation.
                    object objTmp = this._fieldColor;
                    // The cast unboxes, so the stored object must be a boxed Color.
                    this._fieldColor = (System.Drawing.Color)val;
                    val = objTmp;
    				break;
                }
                case PropertyId.LeadColumn_FeatureIsBright:
				{
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldFeatureIsBright + "] Orig Value = [" + val + "].", "Undo");
                    object objTmp = this._fieldFeatureIsBright;
                    // The stored value must be a boxed Boolean, or the unboxing cast throws.
                    this._fieldFeatureIsBright = (Boolean)val;
                    val = objTmp;
    				break;
                }
                case PropertyId.LeadColumn_Diameter:
				{
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldDiameter + "] Orig Value = [" + val + "].", "Undo");
                    // Example: with Diameter at 0.2 and a stored 0.15, the field becomes 0.15 and
                    // the operation then holds 0.2, so applying the same operation again restores
                    // 0.2.
                    object objTmp = this._fieldDiameter;
                    this._fieldDiameter = (Double)val;
                    val = objTmp;
    				break;
                }
                case PropertyId.LeadColumn_DiameterTol:
				{
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldDiameterTol + "] Orig Value = [" + val + "].", "Undo");
                    object objTmp = this._fieldDiameterTol;
                    // Same swap as for Diameter; the stored value must be a boxed Double.
                    this._fieldDiameterTol = (Double)val;
                    val = objTmp;
    				break;
                }
                
                default:
                    // Unknown ids are resolved by the hook, whose return value becomes the
                    // operation's new value.
                    val = OnCustomUndo(eProperty, val );
                    break;
                    
               }
            // Writing the previous value back lets the same operation undo this undo.
            op.Value = val;
        }
        #endregion
		#region Internal Methods
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID returns it before any hook is asked.
                if (this.OID == nOid)
                {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject findObject = null;
                // Otherwise the result is whatever the hook returns, null when nothing matches.
                findObject = OnInternalFindObject(nOid);
                return findObject;
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
	    }
        
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject findObject = null;
                // Same own-OID check as InternalFindObject, before the deep hook is asked.
                if (this.OID == nOid)
                {
                    return this;
                }

                findObject = OnInternalFindObjectDeep(nOid);

                return findObject;
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject findObject = null;
                // No check against this object is made; the result comes entirely from the hook.
                findObject = OnInternalFindServerObject(nServerObjectId);
                return findObject;
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                // The level is raised by one before the hook, so the hook sees the level of this
                // object's children: a call with 0 passes 1. The parameter is a copy, so the
                // caller's value is unchanged.
                nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); 
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added before its descendants, so the list starts with it and a
                // caller passing an empty list gets at least one entry.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);                    
            }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }            
        }        
        
	    public override bool InternalIsReferencedInHierarchy(int nOid)
        {
	        try
	        {
	            // A match on this object's own OID answers true without calling the hook.
	            if(OID == nOid)
	                return true;
	            // Otherwise the answer comes entirely from the hook.
	            return OnInternalIsReferencedInHierarchy(nOid);
	        }
            catch (Exception e)
            {
     	        Logger.DoLog("LeadColumn.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion
	}
}
