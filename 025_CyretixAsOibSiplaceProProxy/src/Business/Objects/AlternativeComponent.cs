using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ArchContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using BizContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Notification = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using BizService = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// <para>An AlternativeComponent object references a <see cref="Component"/> object to indicate its acceptance
	/// as an interchangeable component for a placement position or group of placement positions on a board.
	/// </para>
	/// </summary>
	
	[Serializable]
	public sealed class AlternativeComponent : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region BEGIN {Fields}

		/// <summary>The Id for the _fieldComponentId field</summary>
		readonly Coupler _fieldComponentId = new Coupler();

		/// <summary>The field for Component data member.  This is the actual field for the property, and you should not access it directly.</summary>
		private Component _fieldComponent;

		/// <summary>The field for PlacementOffset data member.  This is the actual field for the property, and you should not access it directly.</summary>
		private PlacementOffset _fieldPlacementOffset;

		/// <summary>The field for TeachPosition data member.  This is the actual field for the property, and you should not access it directly.</summary>
		private bool _fieldTeachPosition = false;

		/// <summary>The field for DefaultFeederType data member.  This is the actual field for the property, and you should not access it directly.</summary>
		private IFeederType _fieldDefaultFeederType;

		/// <summary>The field for DefaultReserveType data member.  This is the actual field for the property, and you should not access it directly.</summary>
		private IReserveType _fieldDefaultReserveType;

		#endregion

		#region BEGIN {Deserialization Logic}

		/// <summary>
		/// The system will call this method once the object is deserialized
		/// </summary>
		/// <param name="sender">The object that initiated the callback.</param>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			//Indicate that we are initializing so that field values
			//can be set without attempt to communicate w/the adapter (since its not available).
			SetSessionInstance(Session.InitializingSessionForDeserialization);

			// if this object is a resource object then add it to the object cache
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			//now set the parent objects on any child objects.
			SetParentsAfterDeserialization();
		}
		#endregion

		#region BEGIN {Constructors}
		/// <summary>
		/// Default Constructor
		/// </summary>
		
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use AlternativeComponent(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public AlternativeComponent()
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent()");
			}
			// The retry loop is shared by every server call in this class. A dead service triggers
			// a forced alive check, and ForceCheckAlive may change i through ref before the pass
			// is skipped. CommunicationException and SocketException go to
			// HandleCommunicationError, which may also change i. Any other exception is logged and
			// rethrown. The loop ends on the first success, which marks the service alive again.
			for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					// check if Siplace is still right
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}				
					// Creates a fresh server object and loads its returned data, including the
					// OID, into this proxy.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true; // if you get here = OK
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("AlternativeComponent(): Got exception!", Logger.LogLevel.Error, ex);
					throw;	
				}	   
			}	
			
		}

		public AlternativeComponent(Architecture.Objects.Session session) : base(session)
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent()");
			}
			// Works like the parameterless constructor but uses the given session. That makes it
			// the constructor to use when more than one adapter is connected.
			for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					// check if Siplace is still right
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}				
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true; // if you get here = OK
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("AlternativeComponent(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;	
				}	   
			}	
		}
		
		/// <summary>
		/// Wraps data that is already loaded under a parent. SetParent is called with true here,
		/// while the overload that takes an AssociationId passes false. The object joins the
		/// parent's sub-object cache last, once it has its OID.
		/// </summary>
		internal AlternativeComponent(BizContracts.AlternativeComponent data, IObject parent, Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, true);
	
			LoadData(data);
			
			AddToServerObjectSubObjectCache(parent);
		}
		
		internal AlternativeComponent(BizContracts.AlternativeComponent data, IObject parent, AssociationId aid, Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			
			LoadData(data);
			
			_aid = aid;
			
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Builds the object from a server create notification, so no data call is made. A nested
		/// update notification, if one is present, is applied before the object is marked loaded.
		/// </summary>
		internal AlternativeComponent(IObject parent, 
                              Notification.NotificationCreateSubObject notificationCreate, 
                              Architecture.Objects.Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			
			UpdateObjectType(ObjectType.AlternativeComponent);
			
			if (notificationCreate.NotificationUpdate != null) 
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			IsLoaded = true;
			
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Makes an empty, already loaded object for the association aid. No server call is made.
		/// </summary>
		internal AlternativeComponent(IObject parent, AssociationId aid, Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			
			UpdateObjectType(ObjectType.AlternativeComponent);
			_aid = aid;
			IsLoaded = true;
			
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion
		#region BEGIN {Load Logic}

		/// <summary>
		/// Loads the data from the base contract object.
		/// </summary>
		/// <param name="data">The data.</param>
		internal override void LoadDataFromBase(ArchContracts.ObjectBase data)
		{
			// Data of any other contract type is ignored without an error.
			BizContracts.AlternativeComponent serverData = data as BizContracts.AlternativeComponent;

			if (serverData != null) 
			{
				LoadData(serverData);	
			}
		}
		
		/// <summary>
		/// Copies server data into this proxy under LockObject. IsLoaded is false for the whole
		/// load and true again only at the end, so other code can tell a load is still running.
		/// </summary>
		internal void LoadData(BizContracts.AlternativeComponent data)
		{
			lock (LockObject)
			{
				// to prevent endless loop when a child object (e.g. feeder) 
				// set the GetComboBoxSettings events and when the alternative components are loaded afterwards
				if (IsLoaded && IsResourceObject)
					return;
					
				Logger.DoLog("Loading AlternativeComponent with OID: {0}", data.OID);
				IsLoaded = false;
				
				// A negative OID is replaced by the value it maps to in the session's MapOids when
				// a mapping exists. Otherwise the negative OID is kept as it is.
				if (data.OID < 0) 
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID)) 
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				
				_fieldTeachPosition = data.TeachPosition;
				// The object is put into the cache before base.LoadData and the child loads run. A
				// child built in this same pass can then find this parent by its OID.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				
				base.LoadData(data);
				
				// Only the Component OID is stored here. The cached Component is cleared so the
				// getter builds it again from the coupler the next time it is read.
				_fieldComponentId.SetOID(data.Component, SessionInstance);
				_fieldComponent = null;

				if (data.PlacementOffset != null)
				{
					// An existing offset is reused and loaded in place only when both its OID and
					// its object type match the incoming data. Any other offset is swapped for a
					// cached or newly created instance.
					if (_fieldPlacementOffset != null && _fieldPlacementOffset.OID == data.PlacementOffset.OID && (int)_fieldPlacementOffset.ObjectType == data.PlacementOffset.ObjectType_Int) 
					{
						_fieldPlacementOffset.LoadData(data.PlacementOffset);
					} 
					else 
					{
						_fieldPlacementOffset = ObjectInstanceHelper.GetOrCreateNonserver<BizContracts.PlacementOffset, PlacementOffset>(SessionInstance, data.PlacementOffset, this, AssociationId.AlternativeComponent_m_spPlacementOffset, false);
					}
				}
				else
				{
					_fieldPlacementOffset = null;
				}

				// Only five feeder types are handled. Linear, tape, tray and processing types come
				// from the static cache, while the matrix tray type comes from the server cache.
				// If the type is none of these, the field keeps its earlier value and is not
				// cleared.
				if (data.DefaultFeederType != null)
				{
					if ((ObjectType)data.DefaultFeederType.ObjectType_Int == ObjectType.LinearFeederType)
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<BizContracts.LinearFeederType, LinearFeederType>(SessionInstance, (BizContracts.LinearFeederType)data.DefaultFeederType);
					}
					if ((ObjectType)data.DefaultFeederType.ObjectType_Int == ObjectType.MatrixTrayFeederType)
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateServer<BizContracts.MatrixTrayFeederType, MatrixTrayFeederType>(SessionInstance, (BizContracts.MatrixTrayFeederType)data.DefaultFeederType);
					}
					if ((ObjectType)data.DefaultFeederType.ObjectType_Int == ObjectType.TapeFeederType)
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<BizContracts.TapeFeederType, TapeFeederType>(SessionInstance, (BizContracts.TapeFeederType)data.DefaultFeederType);
					}
					if ((ObjectType)data.DefaultFeederType.ObjectType_Int == ObjectType.TrayFeederType)
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<BizContracts.TrayFeederType, TrayFeederType>(SessionInstance, (BizContracts.TrayFeederType)data.DefaultFeederType);
					}
					if ((ObjectType)data.DefaultFeederType.ObjectType_Int == ObjectType.ProcessingFeederType)
					{
						_fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<BizContracts.ProcessingFeederType, ProcessingFeederType>(SessionInstance, (BizContracts.ProcessingFeederType)data.DefaultFeederType);
					}
				}
				else
				{
					_fieldDefaultFeederType = null;
				}

				// Only three reserve types are handled: linear, tape fixed and tray. If the type
				// is none of these, the field keeps its earlier value.
				if (data.DefaultReserveType != null)
				{
					if ((ObjectType)data.DefaultReserveType.ObjectType_Int == ObjectType.LinearReserveType)
					{
						_fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<BizContracts.LinearReserveType, LinearReserveType>(SessionInstance, (BizContracts.LinearReserveType)data.DefaultReserveType);
					}
					if ((ObjectType)data.DefaultReserveType.ObjectType_Int == ObjectType.TapeFixedReserveType)
					{
						_fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<BizContracts.TapeFixedReserveType, TapeFixedReserveType>(SessionInstance, (BizContracts.TapeFixedReserveType)data.DefaultReserveType);
					}
					if ((ObjectType)data.DefaultReserveType.ObjectType_Int == ObjectType.TrayReserveType)
					{
						_fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<BizContracts.TrayReserveType, TrayReserveType>(SessionInstance, (BizContracts.TrayReserveType)data.DefaultReserveType);
					}
				}
				else
				{
					_fieldDefaultReserveType = null;
				}

				// if the object is a static use it from the object cache
				if (IsResourceObject) 
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				UpdateObjectType(ObjectType.AlternativeComponent);
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}

		/// <summary>
		/// Reloads the object's data from Siplace and loads them in the proxy.
		/// </summary>
		public override void Reload()
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent.Reload()");
			}
			for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					// check if Siplace is still right
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					
					// Fetches the current server state by OID, ParentId and ServerObjectId.
					// LoadData skips it if this is an already loaded resource object.
					BizContracts.AlternativeComponent data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true; // if you get here = OK
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("AlternativeComponent.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;	
				}	   
			}			
		}
		#endregion

		#region BEGIN {Properties}

		/// <summary>
		/// The method will provide access to the Component property. 
		/// <para>You should not access the _fieldComponent directly or you may have issues. You should also not attempt to cast the return value into the corresponding type since it is an wrapper around the actual object itself.</para>
		/// </summary>
		/// <value>Access the Component property.</value>
		[Documentation("The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.")]
		[TypeConverter(typeof(ExpandableObjectConverter)),
		 SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework"),
		 DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]		
		public Component Component
		{
			get 
			{
			
				try
				{
					// The Component is built lazily from the coupler. It stays null when the
					// coupler is not loaded.
					if (_fieldComponent == null)
					{
						if (_fieldComponentId.IsLoaded)
						{
							_fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
						}
					}
				
					return _fieldComponent;
				}
				catch (Exception ex)
				{
					Logger.DoLog("AlternativeComponent:ProxyBiz.Component Component: Got exception!", Logger.LogLevel.Error, ex);
					throw;	
				}	   
			}
			set 
			{
				// A null assignment returns early only when no Component is linked. A non-null
				// value that equals the cached Component is also skipped.
				if ((Component != null && _fieldComponent.Equals(value)) ||
				    (!_fieldComponentId.IsLoaded && value == null))
				    return;
				ValidateObjectSessionInstances(value);
				// Each step is ordered: the server call comes first, then the coupler, the
				// rollback record and the field. A failed call therefore leaves the local state
				// unchanged. The rollback record holds the previous Component.
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							// check if Siplace is still right
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							
							if (value != null) 
							{
								// A non-null value is sent as a reference by OID, while null goes
								// through set_Component.
								GetChannel().set_ComponentRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldComponentId.SetOID(value.OID, SessionInstance);
								RollbackManager.Set(_fieldComponent, PropertyId.AlternativeComponent_ComponentRef, this);
								_fieldComponent = value;
							}
							else 
							{
								GetChannel().set_Component(OID, ParentId, ServerObjectId, null);
								_fieldComponentId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldComponent, PropertyId.AlternativeComponent_ComponentRef, this);
								_fieldComponent = null;	
							}
							SessionInstance.IsServiceAlive = true; // if you get here = OK
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("AlternativeComponent:ProxyBiz.Component Component: Got exception!", Logger.LogLevel.Error, ex);
							throw;	
						}	   
					}				
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// The method will provide access to the PlacementOffset property. 
		/// <para>You should not access the _fieldPlacementOffset directly or you may have issues. You should also not attempt to cast the return value into the corresponding type since it is an wrapper around the actual object itself.</para>
		/// </summary>
		/// <value>Access the PlacementOffset property.</value>
		[Documentation("Contains additional offset information, which is relevant for the feature teaching of placement positions. In case the reference is null the position hadn't been taught.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]		
		public PlacementOffset PlacementOffset
		{
			get 
			{
				return _fieldPlacementOffset;	
			}
			set 
			{
				// Only the cached offset is compared. Assigning null while the field is already
				// null still makes the server call.
				if (_fieldPlacementOffset != null && _fieldPlacementOffset.Equals(value))
				    return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							// check if Siplace is still right
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							
							// The outgoing offset leaves the sub-object cache and loses its parent
							// only when a different instance takes its place. Reassigning the same
							// instance does not detach it.
							if (_fieldPlacementOffset != null && !ReferenceEquals(_fieldPlacementOffset, value))
							{
								_fieldPlacementOffset.RemoveFromSubObjectCacheAndSetParentNull();
							}
							
							if (value != null) 
							{
								GetChannel().set_PlacementOffset(OID, ParentId, ServerObjectId, value.OID);
								RollbackManager.Set(_fieldPlacementOffset, PropertyId.AlternativeComponent_PlacementOffset, this);
								_fieldPlacementOffset = value;
								// The new offset is owned by this object. It is re-parented and
								// added to the sub-object cache so lookups and delete
								// notifications reach it.
								_fieldPlacementOffset.SetParent(this, false);
								_fieldPlacementOffset.AddToServerObjectSubObjectCache(this);								
							}
							else 
							{
								GetChannel().set_PlacementOffset(OID, ParentId, ServerObjectId, null);
								RollbackManager.Set(_fieldPlacementOffset, PropertyId.AlternativeComponent_PlacementOffset, this);
								_fieldPlacementOffset = null;	
							}
							SessionInstance.IsServiceAlive = true; // if you get here = OK
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("AlternativeComponent:ProxyBiz.PlacementOffset PlacementOffset: Got exception!", Logger.LogLevel.Error, ex);
							throw;	
						}	   
					}					
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// The method will provide access to the TeachPosition property. 
		/// <para>You should not access the _fieldTeachPosition directly or you may have issues. You should also not attempt to cast the return value into the corresponding type since it is an wrapper around the actual object itself.</para>
		/// </summary>
		/// <value>Access the TeachPosition property.</value>
		[DefaultValue(false)]
		[Documentation("Determine if a offset of a placement position of an alternative component has to be taught on the station. This attribute is used in conjunction with the PlacementOffset object.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]		
		public bool TeachPosition
		{
			get 
			{
				return _fieldTeachPosition;	
			}
			set 
			{
				// An unchanged value makes no server call and leaves no rollback entry.
				if (_fieldTeachPosition.Equals(value))
				    return;
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							// check if Siplace is still right
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							
							GetChannel().set_TeachPosition(OID, ParentId, ServerObjectId, value);
							// The old value is recorded after the server accepts the change and
							// before the field is overwritten, so Undo can restore it.
							RollbackManager.Set(_fieldTeachPosition, PropertyId.AlternativeComponent_TeachPosition, this);
							_fieldTeachPosition = value;
							SessionInstance.IsServiceAlive = true; // if you get here = OK
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("AlternativeComponent:bool TeachPosition: Got exception!", Logger.LogLevel.Error, ex);
							throw;	
						}	   
					}					
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// <para>This method will provide access to the ComponentShape property.</para>
		/// </summary>
		/// <returns>Access the ComponentShape property.</returns>
		[Model(false)]
		public ComponentShape ComponentShape
		{
			// The shape is not cached. Every read asks the server and returns null if the server
			// has no shape.
			get 
			{
				ComponentShape ret = null;
				for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// check if Siplace is still right
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						BizContracts.ComponentShape retVal = GetChannel().get_ComponentShapeNi(OID, ParentId, ServerObjectId);
						if (retVal != null)
						{
							ret = ObjectInstanceHelper.GetOrCreateServer<BizContracts.ComponentShape, ComponentShape>(SessionInstance, retVal);
						}
						SessionInstance.IsServiceAlive = true; // if you get here = OK
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("AlternativeComponent:ProxyBiz.ComponentShape ComponentShape: Got exception!", Logger.LogLevel.Error, ex);
						throw;	
					}	   
				}			
				return ret;
			}
			set 
			{
				// The current shape is fetched from the server before the comparison, so every set
				// costs at least one extra server call. No rollback is recorded, and no local
				// field changes.
				ComponentShape currentValue = ComponentShape;
				if ((currentValue != null && currentValue.Equals(value)) || (currentValue == null && value== null))
				    return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							// check if Siplace is still right
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							
							if (value != null) 
							{
								GetChannel().set_ComponentShapeRef(OID, ParentId, ServerObjectId, value.OID);
							}
							else 
							{
								GetChannel().set_ComponentShape(OID, ParentId, ServerObjectId, null);
							}
							SessionInstance.IsServiceAlive = true; // if you get here = OK
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("AlternativeComponent:ProxyBiz.ComponentShape ComponentShape: Got exception!", Logger.LogLevel.Error, ex);
							throw;	
						}	   
					}					
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// The method will provide access to the DefaultFeederType property. 
		/// <para>You should not access the _fieldDefaultFeederType directly or you may have issues. You should also not attempt to cast the return value into the corresponding type since it is an wrapper around the actual object itself.</para>
		/// </summary>
		/// <value>Access the DefaultFeederType property.</value>
		[Model(true)]
		public IFeederType DefaultFeederType 
		{
			get { return _fieldDefaultFeederType; }
		}

		/// <summary>
		/// The method will provide access to the DefaultReserveType property. 
		/// <para>You should not access the _fieldDefaultReserveType directly or you may have issues. You should also not attempt to cast the return value into the corresponding type since it is an wrapper around the actual object itself.</para>
		/// </summary>
		/// <value>Access the DefaultReserveType property.</value>
		[Model(true)]
		public IReserveType DefaultReserveType 
		{
			get { return _fieldDefaultReserveType; }
		}

		/// <summary>
		/// <para>This method will provide access to the DefaultTrayReserveTypeName property.</para>
		/// </summary>
		/// <returns>Access the DefaultTrayReserveTypeName property.</returns>
		[Model(false)]
		public string DefaultTrayReserveTypeName 
		{
			// Every read goes to the server and the result is not cached.
			get 
			{
				string ret = null;
				for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// check if Siplace is still right
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						ret = GetChannel().get_DefaultTrayReserveTypeName(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true; // if you get here = OK
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("AlternativeComponent:string DefaultTrayReserveTypeName: Got exception!", Logger.LogLevel.Error, ex);
						throw;	
					}	   
				}			
				return ret;
			}
		}
		
		/// <summary>
		/// Called when the association has been updated.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent.OnUpdatedAssociation()");
			}
			for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					// check if Siplace is still right
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					
					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true; // if you get here = OK
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("AlternativeComponent.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;	
				}	   
			}	
		}

		#endregion

		#region BEGIN {Service Channel}

		/// <summary>
		/// Gets the channel against the master sever and 
		/// constructs an instance of the proxy object that talks to the master server. 
		/// This is based on the object type of the object.
		/// </summary>
		/// <returns>A proxy class used to communicate to the master.</returns>
		private BizService.IAlternativeComponent GetChannel()
		{
			// The channel is looked up for each call by contract name within this session.
			return SessionManager.GetChannel<BizService.IAlternativeComponent>("IAlternativeComponent", SessionInstance);
		}

		/// <summary>
		/// Gets the proxy object that talks to the master server. 
		/// This is based on the object type of the object.
		/// <para>You will need to cast this object to the correct type.</para>
		/// </summary>
		/// <returns>The proxy object</returns>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		#endregion

		#region BEGIN {Notifications}

		#region BEGIN {Create Notifications}

		/// <summary>
		/// Processes the create notification.
		/// </summary>
		/// <param name="notificationCreate">The notification create.</param>
		internal override void ProcessCreateNotification(Notification.NotificationCreateSubObject notificationCreate)
		{
			// Only the PlacementOffset association is handled here, and all others go to the
			// custom hook. An offset is created only when none exists or the existing one has OID
			// 0. A real offset that is already present is kept as it is.
			AssociationId associationId = (AssociationId) notificationCreate.AID_Int;
			
			switch(associationId)
			{
				case AssociationId.AlternativeComponent_m_spPlacementOffset:
					if (_fieldPlacementOffset == null || _fieldPlacementOffset.OID == 0)
					{
						_fieldPlacementOffset = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PlacementOffset>(SessionInstance, notificationCreate, this);
					}
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}
	
		#endregion
	
		#region BEGIN {Delete Sub Object Notifications}

		/// <summary>
		/// Processes the delete notification.
		/// </summary>
		/// <param name="nDeleteSubObjectOid">The n delete sub object oid.</param>
		/// <returns>true, if successful; otherwise false</returns>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldPlacementOffset != null)
			{
				if (_fieldPlacementOffset.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null) 
					{
						ServerParentNamed.RemoveSubObject(_fieldPlacementOffset);
					}
					_fieldPlacementOffset = null;
					return true;
				}
			}
			if (_fieldDefaultFeederType != null)
			{
				if (_fieldDefaultFeederType.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null) 
					{
						ServerParentNamed.RemoveSubObject(_fieldDefaultFeederType);
					}
					_fieldDefaultFeederType = null;
					return true;
				}
			}
			if (_fieldDefaultReserveType != null)
			{
				if (_fieldDefaultReserveType.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null) 
					{
						ServerParentNamed.RemoveSubObject(_fieldDefaultReserveType);
					}
					_fieldDefaultReserveType = null;
					return true;
				}
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		#endregion

		#region BEGIN {Update Notifications}

		/// <summary>
		/// Processes the update notification.
		/// </summary>
		/// <param name="notificationUpdate">The notification update.</param>
		internal override void ProcessUpdateNotification(Notification.NotificationUpdate notificationUpdate)
		{
			// Each packet carries a version and is handled in order. Component updates arrive as
			// an int OID and go through the coupler. Properties this class does not handle go to
			// the custom hook.
			foreach(Notification.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
				PropertyId propertyId = (PropertyId) packet.PropertyId_Int;
				
				switch(propertyId)
				{
					
					case PropertyId.AlternativeComponent_ComponentRef:
						SetVersionAndUpdateReference(propertyId, version, ref _fieldComponent, _fieldComponentId, (int) packet.NewValue);					
						break;
					
					case PropertyId.AlternativeComponent_PlacementOffset:
						SetVersionAndUpdate(propertyId, version, ref _fieldPlacementOffset, (PlacementOffset) packet.NewValue);					
						break;
					
					case PropertyId.AlternativeComponent_TeachPosition:
						SetVersionAndUpdate(propertyId, version, ref _fieldTeachPosition, (bool) packet.NewValue);					
						break;
					
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		#endregion

		#endregion

		#region BEGIN {FindObjects}

		/// <summary>
		/// Supports the FindObject method defined in IObject
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns>IObject matching the oid or null</returns>
		public override IObject FindObject(int nOid)
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent[{1}]:FindObject({0})", nOid, OID);
			}
			IObject retVal = null;
			try
			{
				retVal = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}	   
			finally
			{
				if (retVal != null) 
				{
					Logger.DoLog("AlternativeComponent[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
				}
				else 
				{
					Logger.DoLog("AlternativeComponent[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Supports the FindObjectDeep method defined in IObject
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns>IObject matching the oid or null</returns>
		public override IObject FindObjectDeep(int nOid)
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			IObject retVal = null;
			try
			{
				retVal = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}	   
			finally
			{
				if (retVal != null) 
				{
					Logger.DoLog("AlternativeComponent[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
				}
				else 
				{
					Logger.DoLog("AlternativeComponent[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return retVal;
		}
		
		#endregion

		#region BEGIN {GetChildObjects}

		/// <summary>
		/// Gets the child server objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if set to <c>true</c> then only include loaded items.</param>
		/// <param name="nHierarchyLevel">The n hierarchy level.</param>
		/// <param name="dictServerObjects">The dictionary server objects.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try, so the finally log never reads Count from a
			// null dictionary.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}	   
			finally
			{
				Logger.DoLog("AlternativeComponent[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Gets the child sub objects.
		/// </summary>
		/// <param name="childObjects">The children objects.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}	   
		}
		#endregion

		#region BEGIN {FindServerObject}

		/// <summary>
		/// Finds a server object FindServerObject methods
		/// </summary>
		/// <param name="nServerObjectId">The n server object id.</param>
		/// <returns>ServerObject if found; otherwise, null</returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject retVal = null;
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				retVal = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}
			finally
			{
				if (retVal != null) 
				{
					Logger.DoLog("AlternativeComponent[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, OID);
				}
				else 
				{
					Logger.DoLog("AlternativeComponent[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return retVal;
		}
		#endregion

		#region BEGIN {IsReferencedInHierarchy}
	
		/// <summary>
		/// Determines whether the specified ObjectId is referenced in hierarchy.
		/// </summary>
		/// <param name="nOid">The n ObjectId.</param>
		/// <returns>
		/// 	<c>true</c> is the object id is referenced by the current object or one of its children; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool retVal = false;
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				retVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}			
			finally
			{
				Logger.DoLog("AlternativeComponent[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, OID);
			}
			return retVal;
		}
		#endregion
		
		#region BEGIN {Undo}
		/// <summary>
		/// Reverses one recorded change; only the first property of the operation is read. The
		/// field is swapped with the recorded value, so afterwards propertyValue holds the value
		/// that was just replaced, ready for a redo that swaps them back. Only local state is
		/// touched here; the server is not called.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty undoProperty = operation[0];
			PropertyId id = undoProperty.Id;
			object propertyValue = undoProperty.Value;

			switch (id)
			{
				// The coupler OID has to be rewritten along with the field, because the Component
				// getter and the server-object lookups read the coupler when the field is null. A
				// restored null writes OID 0 into the coupler.
				case PropertyId.AlternativeComponent_ComponentRef:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] ["+ _fieldComponent + "] Orig Value = [" + propertyValue + "].", "Undo" );
					Component tmpComponent = _fieldComponent;
					_fieldComponent = (Component) propertyValue;
					if (_fieldComponent != null)
					{
						_fieldComponentId.SetOID(_fieldComponent.OID, SessionInstance);
					}
					else
					{
						_fieldComponentId.SetOID(0, SessionInstance);
					}
					propertyValue = tmpComponent;
					break;
				// The replaced offset is detached from the sub-object cache before the recorded
				// one is put back, the same order the PlacementOffset setter uses. A restored
				// offset is re-parented to this object and re-cached so lookups and delete
				// notifications find it again.
				case PropertyId.AlternativeComponent_PlacementOffset:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] ["+ _fieldPlacementOffset + "] Orig Value = [" + propertyValue + "].", "Undo" );
					if (_fieldPlacementOffset != null && !ReferenceEquals(_fieldPlacementOffset, (PlacementOffset) propertyValue))
					{
						_fieldPlacementOffset.RemoveFromSubObjectCacheAndSetParentNull();
					}
						
					PlacementOffset tmpPlacementOffset = _fieldPlacementOffset;
					_fieldPlacementOffset = (PlacementOffset) propertyValue;
					if (_fieldPlacementOffset != null)
					{
						_fieldPlacementOffset.SetParent(this, false);
						_fieldPlacementOffset.AddToServerObjectSubObjectCache(this);
					}	
					propertyValue = tmpPlacementOffset;
					break;
				case PropertyId.AlternativeComponent_TeachPosition:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] ["+ _fieldTeachPosition.ToString() + "] Orig Value = [" + propertyValue + "].", "Undo" );
					bool tmpTeachPosition = _fieldTeachPosition;
					_fieldTeachPosition = (bool) propertyValue;
					propertyValue = tmpTeachPosition;
					break;
				default:
					propertyValue = OnCustomUndo(id, propertyValue);
					break;
			}
			undoProperty.Value = propertyValue;
		}

		#endregion

		#region BEGIN {Internal FindObject Methods}

		/// <summary>
		/// Searches this object first, then PlacementOffset, the feeder type and the reserve type,
		/// each one recursively, and finally the holders hook. The Component is not searched here,
		/// unlike in InternalFindObjectDeep.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// 1. Check if I am the guy
				if (OID == nOid)
				{
					return this;
				}

				IObject foundIt = null;
				if(_fieldPlacementOffset != null)
				{
					foundIt = ((InternalIObject)_fieldPlacementOffset).InternalFindObject(nOid);

					if(foundIt != null)
					{
						return foundIt;
					}

					if(_fieldPlacementOffset.OID == nOid)
					{
						return _fieldPlacementOffset;
					}
				}
				if(_fieldDefaultFeederType != null)
				{
					foundIt = ((InternalIObject)_fieldDefaultFeederType).InternalFindObject(nOid);

					if(foundIt != null)
					{
						return foundIt;
					}

					if(_fieldDefaultFeederType.OID == nOid)
					{
						return _fieldDefaultFeederType;
					}
				}
				if(_fieldDefaultReserveType != null)
				{
					foundIt = ((InternalIObject)_fieldDefaultReserveType).InternalFindObject(nOid);

					if(foundIt != null)
					{
						return foundIt;
					}

					if(_fieldDefaultReserveType.OID == nOid)
					{
						return _fieldDefaultReserveType;
					}
				}

				// My object holders try to find my object
				foundIt = OnInternalFindObject(nOid);

				return foundIt;
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}			
		}

		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject retObj = null;
				// 1. Check if I am the guy
				if (OID == nOid)
				{
					return this;
				}

				// 2. Check my child objects
				if (_fieldComponent == null && _fieldComponentId.IsLoaded)
				{
					_fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
				}

				if (_fieldComponent != null)
				{
					retObj = ((InternalIObject)_fieldComponent).InternalFindObjectDeep(nOid);
					if (retObj != null)
					{
						return retObj;
					}
					if (_fieldComponent.OID == nOid)
					{
						return _fieldComponent;
					}
				}

				if(_fieldPlacementOffset != null)
				{
					retObj = ((InternalIObject)_fieldPlacementOffset).InternalFindObjectDeep(nOid);
					if (retObj != null)
					{
						return retObj;
					}
					if (_fieldPlacementOffset.OID == nOid)
					{
						return _fieldPlacementOffset;
					}
				}
				if(_fieldDefaultFeederType != null)
				{
					retObj = ((InternalIObject)_fieldDefaultFeederType).InternalFindObjectDeep(nOid);
					if (retObj != null)
					{
						return retObj;
					}
					if (_fieldDefaultFeederType.OID == nOid)
					{
						return _fieldDefaultFeederType;
					}
				}
				if(_fieldDefaultReserveType != null)
				{
					retObj = ((InternalIObject)_fieldDefaultReserveType).InternalFindObjectDeep(nOid);
					if (retObj != null)
					{
						return retObj;
					}
					if (_fieldDefaultReserveType.OID == nOid)
					{
						return _fieldDefaultReserveType;
					}
				}

				// 3. I don't have it so my object holders try to find the guy and I am a server
				retObj = OnInternalFindObjectDeep(nOid);

				return retObj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}			
		}

		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject retVal = null;
				
				// The Component counts as a server child only when the coupler's OID matches. It
				// is built on demand.
				if (_fieldComponentId.IsLoaded && _fieldComponentId.OID == nServerObjectId)
				{
					if(_fieldComponent == null)
					{
						_fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);										
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldComponent.ObjectType);
					return _fieldComponent;
				}
				if(_fieldPlacementOffset != null)
				{
					retVal = ((InternalIObject)_fieldPlacementOffset).InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				}

				if(_fieldDefaultFeederType != null)
				{
					retVal = ((InternalIObject)_fieldDefaultFeederType).InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				}

				if(_fieldDefaultReserveType != null)
				{
					retVal = ((InternalIObject)_fieldDefaultReserveType).InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				}

				// My object holders try to find my object
				retVal = OnInternalFindServerObject(nServerObjectId);

				return retVal;
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}			
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The children are recorded one level below this object. A server object already
				// in the dictionary keeps its first level, but its subtree is still walked.
				nHierarchyLevel++;
				
				// Retrieve or create child objects when only loaded object should not be included 
				// in the resulting list. If these objects are required, they have to be instanciated 
				// before calling GetChildServerObjects
				if (!bOnlyIncludeLoaded)
				{
					if(_fieldComponent == null && _fieldComponentId.IsLoaded)
					{
						_fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);										
					}					
				}

				// If we have a child object save it to our dictionary and
				// and then call GetChildServerObject on the child
				if (_fieldComponent != null && _fieldComponent.IsServerObject)
				{
					if(!dictServerObjects.ContainsKey(_fieldComponent))
					{
						dictServerObjects.Add(_fieldComponent, nHierarchyLevel);
					}
					((InternalIObject)_fieldComponent).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// Resource children are skipped. They are shared across the session and are not
				// owned by this hierarchy.
				if (_fieldPlacementOffset != null && !_fieldPlacementOffset.IsResourceObject)
				{
					((InternalIObject)_fieldPlacementOffset).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldDefaultFeederType != null && !_fieldDefaultFeederType.IsResourceObject)
				{
					((InternalIObject)_fieldDefaultFeederType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldDefaultReserveType != null && !_fieldDefaultReserveType.IsResourceObject)
				{
					((InternalIObject)_fieldDefaultReserveType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}			
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the list is in parent-first order.
				// Named and resource children are left out.
				childObjects.Add(this);
								
				if (_fieldPlacementOffset != null && !_fieldPlacementOffset.IsResourceObject && !_fieldPlacementOffset.IsNamedObject)
				{
					((InternalIObject)_fieldPlacementOffset).InternalGetChildSubObjects(childObjects);
				}				
				
				if (_fieldDefaultFeederType != null && !_fieldDefaultFeederType.IsResourceObject && !_fieldDefaultFeederType.IsNamedObject)
				{
					((InternalIObject)_fieldDefaultFeederType).InternalGetChildSubObjects(childObjects);
				}
				
				if (_fieldDefaultReserveType != null && !_fieldDefaultReserveType.IsResourceObject && !_fieldDefaultReserveType.IsNamedObject)
				{
					((InternalIObject)_fieldDefaultReserveType).InternalGetChildSubObjects(childObjects);
				}
				
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}	   
		}

		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// 1. Check if I am the guy
				if (OID == nOid)
				{
					return true;
				}

				// 2. Check my child objects
				if (_fieldComponent != null)
				{
					if (((InternalIObject)_fieldComponent).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldComponent.OID == nOid) 
					{
						return true;
					}
				}
				if (_fieldPlacementOffset != null)
				{
					if (((InternalIObject)_fieldPlacementOffset).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldPlacementOffset.OID == nOid) 
					{
						return true;
					}
				}
				if (_fieldDefaultFeederType != null)
				{
					if ((( InternalIObject)_fieldDefaultFeederType).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldDefaultFeederType.OID == nOid) 
					{
						return true;
					}
				}
				if (_fieldDefaultReserveType != null)
				{
					if ((( InternalIObject)_fieldDefaultReserveType).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldDefaultReserveType.OID == nOid) 
					{
						return true;
					}
				}

				// 3. I don't have it so my object holders try to find the guy and I am a server
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("AlternativeComponent.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;	
			}			
		}

		#endregion

		#region BEGIN {Utilities}
		
		/// <summary>
		/// Create object with initial data
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use AlternativeComponent(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public AlternativeComponent(Component objComponent, PlacementOffset objPlacementOffset, bool? bTeachPosition)
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent(objComponent==null?0:objComponent.OID,objPlacementOffset==null?0:objPlacementOffset.OID,bTeachPosition)");
			}
			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// check if Siplace is still right
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						// Only the arguments that were supplied are written into the contract. The
						// offset is passed by OID alone, and a null bTeachPosition keeps the
						// contract's default. The transaction commits after the retry loop ends.
						BizContracts.AlternativeComponent data = new BizContracts.AlternativeComponent();
						if (objComponent != null) data.Component = objComponent.OID;
						if (objPlacementOffset != null) data.PlacementOffset = new BizContracts.PlacementOffset(){OID = objPlacementOffset.OID};
						if (bTeachPosition != null) data.TeachPosition = bTeachPosition.Value;
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true; // if you get here = OK
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("AlternativeComponent(ProxyBiz.Component objComponent,ProxyBiz.PlacementOffset objPlacementOffset,bool? bTeachPosition): Got exception!", Logger.LogLevel.Error, ex);
						throw;	
					}	   
				}				
				ts.Commit();
			}
		}

		/// <summary>
		/// Create object with initial data
		/// </summary>
		public AlternativeComponent(Component objComponent, PlacementOffset objPlacementOffset, bool? bTeachPosition, Architecture.Objects.Session session) : base(session)
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AlternativeComponent(objComponent==null?0:objComponent.OID,objPlacementOffset==null?0:objPlacementOffset.OID,bTeachPosition)");
			}
			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				for(int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// check if Siplace is still right
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						BizContracts.AlternativeComponent data = new BizContracts.AlternativeComponent();
						if (objComponent != null) data.Component = objComponent.OID;
						if (objPlacementOffset != null) data.PlacementOffset = new BizContracts.PlacementOffset(){OID = objPlacementOffset.OID};
						if (bTeachPosition != null) data.TeachPosition = bTeachPosition.Value;
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true; // if you get here = OK
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("AlternativeComponent(ProxyBiz.Component objComponent,ProxyBiz.PlacementOffset objPlacementOffset,bool? bTeachPosition, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;	
					}	   
				}				
				ts.Commit();
			}
		}
		#endregion
	}
}
