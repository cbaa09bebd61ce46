using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Using Directives (Core, Local)

    using Architecture.Attributes;
    using Architecture.Types;
    using System.Net.Sockets;
    using ConveyorLaneAssignmentData = Contracts.Data.Business.Objects.ConveyorLaneAssignment;

    #endregion

    /// <summary>
    /// Represents the ConveyorLaneAssignment- object.
    /// </summary>
    [Serializable]
    public sealed class ConveyorLaneAssignment : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
    	#region deserializer
    	void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization (object sender)
		{
			// Deserialization leaves no session, so one is taken from the session marked as
			// initializing for deserialization before any cache access below.
			SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				// If this object is a static object - always add on deserialization
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parents are restored last, after the session and cache are set, so parent links
			// resolve against the session this object now belongs to.
			SetParentsAfterDeserialization();
		}
    	#endregion
    	

        #region Fields
        

        #region Cachefields

        #endregion Cachefields

        #region Categorization

         private int _fieldDeviceLaneId = 0;
         private int _fieldSectionLaneId = 0;



        #endregion Categorization
        #endregion Fields

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ConveyorLaneAssignment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ConveyorLaneAssignment() : base()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment()");
			}

			int nRetries = 0;
			// Retry loop shared by every server call here: while the service is down and the
			// session is not initializing, ForceCheckAlive waits and advances nRetries;
			// communication and socket failures also advance it through HandleCommunicationError.
			// Any other exception is logged and rethrown at once. If the limit is reached without
			// success the loop simply ends, leaving the object unloaded.
			while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// During session initialization the call is attempted even if the service is
					// not yet flagged alive.
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						// Service is offline - WAIT
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);					
					}
					else
					{
						LoadData(GetChannel().Create());
						// A successful call marks the service alive again so later calls skip the
						// wait path.
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException exeption)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
				}
                catch (SocketException exeption)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
                }
				catch (Exception e)
				{
					Logger.DoLog("ConveyorLaneAssignment(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}	
		}



        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">Session of this object</param>
        public ConveyorLaneAssignment(Architecture.Objects.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorLaneAssignment()");
            }

            int nRetries = 0;
            // Same retry rules as the parameterless constructor, but against the given session
            // instead of the default one.
            while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Service is offline - WAIT
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exeption)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
                }
                catch (SocketException exeption)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ConveyorLaneAssignment(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }


		/// <summary>
		/// Constructor, called by the constructor of the parent.
		/// </summary>
        internal ConveyorLaneAssignment(ConveyorLaneAssignmentData data, IObject parent, Architecture.Objects.Session session)
			: base(session)
		{
			// Parent is set with the true flag here, whereas the AID-carrying constructors pass
			// false.
			SetParent(parent, true);

			LoadData(data);
			// Registered in the parent's sub-object cache only after data is loaded, so the cached
			// object already has its OID.
			AddToServerObjectSubObjectCache(parent);
		}


		/// <summary>
		/// Constructor, called by the constructor of the parent. Also sets the AID.
		/// </summary>
        internal ConveyorLaneAssignment(ConveyorLaneAssignmentData data, IObject parent, AssociationId aid, Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);

			LoadData(data);
			// The AID is assigned after LoadData so loading cannot overwrite it.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}


        /// <summary>
        /// Constructor, called by the constructor of the parent.
        /// </summary>
        internal ConveyorLaneAssignment(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);

            // The type is set explicitly because no contract data is loaded on this path.
            UpdateObjectType(ObjectType.ConveyorLaneAssignment);

            // The create notification may carry no update; then both lane ids keep their default
            // of 0.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

			// Marked loaded without a server round trip; the values come only from the
			// notification.
			IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Private constructor, mainly to create a dummy buffer.
		/// </summary>
        internal ConveyorLaneAssignment(IObject parent, AssociationId aid, Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);

			UpdateObjectType(ObjectType.ConveyorLaneAssignment);
			_aid = aid;

			// Dummy instance: marked loaded with both lane ids left at 0 and no server call.
			IsLoaded = true;
     
            AddToServerObjectSubObjectCache(parent);
		}

        #endregion

		#region Methods

		/// <summary>
		/// This class will load it self with the given data
        /// This method is not thread safe!
		/// </summary>
		/// <param name="data">ObjectBase derived type.</param>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
            // Data of another contract type is ignored silently rather than rejected.
            if (data as ConveyorLaneAssignmentData != null)
            {
                LoadData((ConveyorLaneAssignmentData)data);
			}
		}

		/// <summary>
		/// This class will load it self with the given data
        /// This method is thread safe
		/// </summary>
		/// <param name="data">Data which will be loaded.</param>
		internal void LoadData(ConveyorLaneAssignmentData data)
		{
            // All field updates happen under LockObject, so a load never interleaves with another
            // load on the same instance.
            lock (LockObject)
            {
			    // A resource (static) object that is already loaded is never reloaded, so a second
			    // LoadData with newer data leaves its fields unchanged.
			    if (this.IsLoaded && this.IsResourceObject)
			    {
                    // Do not reload loaded static objects!
                    return;
                }

                Logger.DoLog("Loading ConveyorLaneAssignment with OID: {0}", data.OID);
			    // IsLoaded stays false while fields are copied and is set true only at the end, so
			    // an exception part way through leaves the object marked as not loaded.
			    IsLoaded = false;

			    if (data.OID < 0)
			    {
                    // A negative OID is a client-side id; if the session has since mapped it to a
                    // server id, the server id is used so the object is cached under its server
                    // identity. Unmapped negative ids are kept as they are.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        //Object was a NonServerObject and now it is a ServerObject
                        //Map new OID
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

			    SetOid(data.OID);
                 _fieldDeviceLaneId= data.DeviceLaneId;
                 _fieldSectionLaneId= data.SectionLaneId;


                // Registration in the newly-created cache happens before base.LoadData, so the
                // cache entry exists by the time base loading and OnLoadDataComplete run.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

			    // Load base information
			    base.LoadData(data);

			    // Resource objects are also kept in the static cache, the same cache used on
			    // deserialization, so they survive lookups across sessions.
			    if (IsResourceObject)
			    {
                    SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }

		        // Update the object type
		        UpdateObjectType(ObjectType.ConveyorLaneAssignment);

    
                // Any custom special loading actions			    
			    OnLoadDataComplete(data);

			    IsLoaded = true;
            }
		}


		/// <summary>
		/// This class will load with the given values from the server/local database.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment.Reload()");
			}

			int nRetries = 0;
			while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						// Service is offline - WAIT
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);					
					}
					else
					{
						// Reload identifies the object by OID, parent and server object id; the
						// returned data goes through LoadData, so an already loaded resource
						// object is not refreshed.
						ConveyorLaneAssignmentData data = GetChannel().Reload(OID, ParentId, this.ServerObjectId);

						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException exeption)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
				}
				catch (SocketException exeption)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("ConveyorLaneAssignment.Reload(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		#endregion


        #region Properties


         /// <summary>
         /// Lane Id of the device
         /// </summary>
         [DefaultValue(0)]
         [Documentation(@"Lane Id of the device")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public int DeviceLaneId
         {get
              {
			   return _fieldDeviceLaneId;
			  }

		  set
		  {
	// Setting the current value returns early with no server call, no transaction and no rollback
	// entry.
	if (_fieldDeviceLaneId.Equals(value))
	{
		return;
	}
			   using (TransactionScope scope = new TransactionScope(SessionInstance))
			   {
					int nRetries = 0;
					while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								// Service is offline - WAIT
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);					
							}
							else
							{
								// The server is updated first; the rollback entry and local field
								// change follow only after that call returned, so a failed call
								// leaves local state and undo history untouched.
								GetChannel().set_DeviceLaneId(OID,ParentId, this.ServerObjectId, value);
								// The old value is recorded before the field is overwritten, so
								// undo can restore it.
								RollbackManager.Set(_fieldDeviceLaneId, PropertyId.ConveyorLaneAssignment_DeviceLaneId, this);
								_fieldDeviceLaneId = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException exeption)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
						}
						catch (SocketException exeption)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("ConveyorLaneAssignment:int DeviceLaneId: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					// The scope is committed even when all retries were used up without success,
					// in which case the field keeps its old value and no rollback entry exists.
					scope.Commit();
				}
		  }
         }


         /// <summary>
         /// The id of the lane in the section, where the device lane is assigned to.
         /// </summary>
         [DefaultValue(0)]
         [Documentation(@"The id of the lane in the section, where the device lane is assigned to.")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public int SectionLaneId
         {get
              {
			   return _fieldSectionLaneId;
			  }

		  set
		  {
	// Same as DeviceLaneId: an unchanged value makes no server call and records no rollback.
	if (_fieldSectionLaneId.Equals(value))
	{
		return;
	}
			   using (TransactionScope scope = new TransactionScope(SessionInstance))
			   {
					int nRetries = 0;
					while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								// Service is offline - WAIT
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);					
							}
							else
							{
								// Server first, then rollback entry, then local field; this order
								// keeps local state and undo history consistent with what the
								// server accepted.
								GetChannel().set_SectionLaneId(OID,ParentId, this.ServerObjectId, value);
								RollbackManager.Set(_fieldSectionLaneId, PropertyId.ConveyorLaneAssignment_SectionLaneId, this);
								_fieldSectionLaneId = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException exeption)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
						}
						catch (SocketException exeption)
						{
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("ConveyorLaneAssignment:int SectionLaneId: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					// Reached also after the retry limit ran out; the field then still holds the
					// old value.
					scope.Commit();
				}
		  }
         }

		/// <summary>
		/// The LineDevice for the device lane(s) assigned to a section lane.
		/// </summary>
		[Model(false)]
		public LineDevice ParentLineDevice 
		{
			get
			{
				// Returns null when the server returns no device, and also when every retry
				// failed.
				LineDevice returnValue = null;
                Contracts.Data.Business.Objects.LineDevice returnValueData = null;

				int nRetries = 0;
				while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							// Service is offline - WAIT
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);					
						}
						else
						{
						    returnValueData = GetChannel().get_ParentLineDeviceNi(OID, ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exeption)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
					}
					catch (SocketException exeption)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("ConveyorLaneAssignment:ProxyBiz.LineDevice ParentLineDevice: Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
                if (returnValueData != null)
                {
                    // An existing instance for this device is reused if the session already has
                    // one; otherwise one is created with this object as context.
                    returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineDevice, LineDevice>(SessionInstance, returnValueData, this, true);
                }

				return returnValue;
			}
		}



    	#endregion Properties
        #region Associations

        /// <summary>
        /// Associate the object
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorLaneAssignment.OnUpdatedAssociation()");
            }

            int nRetries = 0;
            while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Service is offline - WAIT
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                    }
                    else
                    {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exeption)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
                }
                catch (SocketException exeption)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ConveyorLaneAssignment.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        #endregion

        #region Channel
        
        private IConveyorLaneAssignment GetChannel()
        {
			// A channel is looked up per call for this session, so every retry attempt gets the
			// session's current channel.
			return SessionManager.GetChannel<IConveyorLaneAssignment>(@"IConveyorLaneAssignment", SessionInstance);
        }
        #endregion


        #region IProxy implementation
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region Notification


        /// <summary>
        /// The with data provided object will be created.
        /// </summary>
        /// <param name="notificationCreate">Data which will be created.</param>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The AID is converted but not used; handling is left entirely to the custom hook.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;

            
                        // Custom code
            OnCustomProcessCreateNotification(notificationCreate);
        }

   
        /// <summary>
        /// The object with the given ObjectId will be deleted.
        /// </summary>
		/// <param name="nDeleteSubObjectOid">The value of the OID which will be deleted.</param>
		/// <returns>True if the delete operation succeeded, false if the object could not be found.</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Updates the object with the given data.
        /// </summary>
        /// <param name="notificationUpdate">The data to update.</param>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order; each known property is updated through
            // SetVersionAndUpdate with the packet's version, and unknown property ids go to the
            // custom hook.
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                // Retrieve the version number from the notification.
                int nexVersion = packet.Version; 

                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.ConveyorLaneAssignment_DeviceLaneId :
                           {
                               // NewValue is unboxed to int directly, so a packet holding another
                               // numeric type throws InvalidCastException.
                               this.SetVersionAndUpdate<int>(PropertyId.ConveyorLaneAssignment_DeviceLaneId, nexVersion, ref _fieldDeviceLaneId, (int)packet.NewValue);
                               break;
                           }

                    case PropertyId.ConveyorLaneAssignment_SectionLaneId :
                           {
                               this.SetVersionAndUpdate<int>(PropertyId.ConveyorLaneAssignment_SectionLaneId, nexVersion, ref _fieldSectionLaneId, (int)packet.NewValue);
                               break;
                           }

                    default:
						OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion Notification

        #region Iterators

		/// <summary>
		/// Finds a child Object with the given object id.
		/// </summary>
		/// <param name="nOid">The id of the requested Object</param>
		/// <returns>The found Object or null if not found</returns>
		public override IObject FindObject(int nOid)
		{
			IObject resultObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				resultObject = InternalFindObject(nOid);
			}
			catch (Exception e)
		    {
		        Logger.DoLog("ConveyorLaneAssignment.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// Runs in finally, so the result is logged even when the search threw;
				// resultObject is then null and the miss message is logged.
				if (resultObject != null)
				{
					Logger.DoLog("ConveyorLaneAssignment[{2}].FindObject({0}) found object type: {1}", nOid,resultObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("ConveyorLaneAssignment[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return resultObject;
		}


		/// <summary>
		/// Finds a child Object with the given object id.
		/// </summary>
		/// <param name="nOid">The id of the requested Object</param>
		/// <returns>The found Object or null if not found</returns>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject resultObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				resultObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (resultObject != null)
				{
					Logger.DoLog("ConveyorLaneAssignment[{2}].FindObjectDeep({0}) found object type: {1}", nOid, resultObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("ConveyorLaneAssignment[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return resultObject;
		}


		/// <summary>
		/// Gets a dictionary of server object and hierarchy level of them.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Only include loaded objects.</param>
		/// <param name="nHierarchyLevel">Current hierarchy level.</param>
		/// <param name="dictServerObjects">Current dictionary.</param>
		/// <exception cref="ArgumentNullException">dictServerObjects was null.</exception>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
            // Checked before logging because the finally block reads dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The count includes entries already in the dictionary before this call, not only
				// those added here.
				Logger.DoLog("ConveyorLaneAssignment[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Get all child sub objects.
		/// </summary>
		/// <param name="childObjects">List of child objects found.</param>
		/// <exception cref="ArgumentNullException">childObjects was null.</exception>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
            if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Finds a child ServerObject with the given ServerObject id.
		/// </summary>
		/// <param name="nServerObjectId">The id of the requested ServerObject.</param>
		/// <returns>The found Object or null if not found.</returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject resultObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				resultObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
		    {
		        Logger.DoLog("ConveyorLaneAssignment.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (resultObject != null)
				{
					Logger.DoLog("ConveyorLaneAssignment[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId,resultObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("ConveyorLaneAssignment[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return resultObject;
		}

        /// <summary>
        /// Checks if an object with the given OID exists in the hierarchy.
        /// </summary>
        /// <param name="nOid">The object id.</param>
        /// <returns>True of object is reference else false.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
			bool bResult = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				bResult = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
			    Logger.DoLog("ConveyorLaneAssignment[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
			}

			return bResult;
        }

 

        #endregion

		#region IUndo

		/// <summary>
		/// Rolls back data for this object. The data had been rolled back on the server since the last save
		/// </summary>
		/// <param name="operation">The Rollback Operation to perform</param>
		void IUndo.Undo(UndoOperation operation)
		{
			// Base Transaction
			UndoProperty undoProperty = operation[0];

			// Retrieve property data from History
			PropertyId id = undoProperty.Id;
			// Only the first undo property of the operation is applied.
			Object savedValue = undoProperty.Value;

			// Perform Undo
			switch(id)
			{
				case  PropertyId.ConveyorLaneAssignment_DeviceLaneId:
				      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldDeviceLaneId + "] Orig Value = [" + savedValue + "].", "Undo");
				      // The current value is swapped into savedValue, but savedValue is a local,
				      // so the swapped value is not passed back to the caller in the shown code.
				      Object tempDeviceLaneId = _fieldDeviceLaneId;
				      // The saved value must be a boxed int; any other type throws
				      // InvalidCastException.
				      _fieldDeviceLaneId = (int)savedValue;
				      savedValue = tempDeviceLaneId;
                     break;

				case  PropertyId.ConveyorLaneAssignment_SectionLaneId:
				      Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSectionLaneId + "] Orig Value = [" + savedValue + "].", "Undo");
				      Object tempSectionLaneId = _fieldSectionLaneId;
				      _fieldSectionLaneId = (int)savedValue;
				      savedValue = tempSectionLaneId;
                     break;
				default:
						savedValue = OnCustomUndo(id, savedValue);
					break;
			}
			undoProperty.Value = savedValue;
		}

		#endregion

		#region Internals
		/// <summary>
		/// Finds a child Object with the given object id
		/// </summary>
        /// <param name="nOid">The id of the requested Object</param>
        /// <returns>The found Object or null if not found</returns>
        public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// This object itself matches before any child search.
				if (OID == nOid)
				{
					return this;
				}

				IObject resultObject = null;

				resultObject = OnInternalFindObject(nOid);

				return resultObject;
			}
			catch (Exception e)
			{
			    Logger.DoLog("ConveyorLaneAssignment.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Finds a child Object with the given object id
		/// </summary>
        /// <param name="nOid">The id of the requested Object</param>
        /// <returns>The found Object or null if not found</returns>
        public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject resultObject = null;
	
				if (OID == nOid)
				{
					return this;
				}

				resultObject = OnInternalFindObjectDeep(nOid);

				return resultObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Finds a child ServerObject with the given ServerObject id
		/// </summary>
		/// <param name="nServerObjectId">The id of the requested ServerObject</param>
		/// <returns>The found Object or null if not found</returns>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject resultObject = null;

				resultObject = OnInternalFindServerObject(nServerObjectId);

				return resultObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}


		/// <summary>
		/// Gets a dictionary of server object and hierarchy level of them
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Only include loaded objects.</param>
		/// <param name="nHierarchyLevel">Current hierarchy level.</param>
		/// <param name="dictServerObjects">Current dictionary.</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised before children are visited, so direct children report one
				// level below the level passed in.
				nHierarchyLevel++;

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
		    {
		        Logger.DoLog("ConveyorLaneAssignment.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Get all child sub objects.
		/// </summary>
		/// <param name="childObjects">List of child objects found.</param>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
                // This object is added before its children, so parents precede children in the
                // list.
                childObjects.Add(this);

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

        /// <summary>
        /// Checks if an object with the given OID exists in the hierarchy.
        /// </summary>
        /// <param name="nOid">The object id.</param>
        /// <returns>True of object is reference else false.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
			try
			{
				// A match on this object's own OID returns true without consulting the hierarchy
				// hook.
				if (OID == nOid)
				{
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("ConveyorLaneAssignment.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
        }

        #endregion

        /// <summary>
		/// Constructor.
		/// Create this object only with initial data. Do not use existing members.
		/// </summary>
		/// <param name="nDeviceLaneId">Initial member value.</param>
		/// <param name="nSectionLaneId">Initial member value.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ConveyorLaneAssignment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ConveyorLaneAssignment(int? nDeviceLaneId, int? nSectionLaneId)
			: base()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorLaneAssignment(nDeviceLaneId,nSectionLaneId)");
			}

			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int nRetries = 0;
				while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							// Service is offline - WAIT
							Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);					
						}
						else
						{
							ConveyorLaneAssignmentData initialData = new ConveyorLaneAssignmentData();

							// A null argument leaves that field at the contract's default; for
							// example (3, null) creates with DeviceLaneId 3 and SectionLaneId
							// untouched.
							if (nDeviceLaneId != null)
							{
								initialData.DeviceLaneId = nDeviceLaneId.Value;
							}

							if (nSectionLaneId != null)
							{
								initialData.SectionLaneId = nSectionLaneId.Value;
							}



							// The initial data is built afresh on every retry and sent in one
							// create call, so both lane ids reach the server together.
							LoadData(GetChannel().CreateWithInitialData(initialData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exeption)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
					}
					catch (SocketException exeption)
					{
						Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("ConveyorLaneAssignment(int? nDeviceLaneId,int? nSectionLaneId): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}

				// Committed even when retries ran out without a create, leaving the object
				// unloaded.
				scope.Commit();
			}
		}


        /// <summary>
		/// Constructor.
		/// Create this object only with initial data. Do not use existing members.
		/// </summary>
		/// <param name="nDeviceLaneId">Initial member value.</param>
        /// <param name="nSectionLaneId">Initial member value.</param>
        public ConveyorLaneAssignment(int? nDeviceLaneId, int? nSectionLaneId, Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorLaneAssignment(nDeviceLaneId,nSectionLaneId)");
            }

            // Session-specific variant; same rules as the obsolete constructor, against the given
            // session.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int nRetries = 0;
                while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            // Service is offline - WAIT
                            Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                        }
                        else
                    {
                        ConveyorLaneAssignmentData initialData = new ConveyorLaneAssignmentData();

                        if (nDeviceLaneId != null)
                        {
                            initialData.DeviceLaneId = nDeviceLaneId.Value;
                        }

                        if (nSectionLaneId != null)
                        {
                            initialData.SectionLaneId = nSectionLaneId.Value;
                        }



                        // LoadData then maps the returned OID and caches the object as in any
                        // load.
                        LoadData(GetChannel().CreateWithInitialData(initialData));
                        SessionInstance.IsServiceAlive = true;
						break;
                    }
				}
                    catch (System.ServiceModel.CommunicationException exeption)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
                    }
                    catch (SocketException exeption)
                    {
                        Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetries, exeption, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ConveyorLaneAssignment(int? nDeviceLaneId,int? nSectionLaneId, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}

				scope.Commit();
			}
		}
    }
}
