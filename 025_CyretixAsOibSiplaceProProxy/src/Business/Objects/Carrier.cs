/*
 * Client-side proxy for a carrier that lives on a remote service. It keeps local copies of an omit
 * flag, a conveyor lane, a tray position and a list of tray reserves, and sends changes to the
 * service over the session's ICarrier channel. Constructors either ask the service to create a
 * carrier and load the data it returns, or wrap data or a create notification that arrived for an
 * existing parent. Remote calls run in a retry loop: it checks that the session is alive, passes
 * communication and socket errors to ReliableChannelHelper, and logs and rethrows anything else.
 * Server changes arrive through LoadData and the Process*Notification methods, and local undo goes
 * through IUndo.Undo using values the setters hand to RollbackManager. The Internal* lookups walk
 * the carrier, then its tray reserve list, then the On* hooks.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ServiceModel;
	using System.Net.Sockets;
	using System.Runtime.Serialization;

	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

	using D = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using C = Cyretix.As.Oib.Common.Proxy.Logging;
	using S = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
	using Types = Cyretix.As.Oib.SiplacePro.Proxy.Types;

	/// <summary>
	/// The class is serializable and implements IDeserializationCallback, so after deserialization
	/// it reattaches itself to a session in OnDeserialization instead of through a constructor.
	/// IUndo lets the rollback machinery restore the three primitive fields. IProxy exposes the
	/// typed service channel.
	/// </summary>
	[Serializable]
	public sealed class Carrier : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Stays null until LoadData runs or one of the sub-object constructors builds it. LoadData
		/// attaches the association id and the five change handlers only when the carrier is not a
		/// resource object. The two sub-object constructors attach them without that check.
		/// </summary>
		private ListProxy<TrayReserve> _fieldTrayReserves;
		/// <summary>
		/// Written by LoadData, by the setter after a successful service call, by update
		/// notifications and by Undo. It is false until the first load.
		/// </summary>
		private bool _fieldOmitLevel = false;
		/// <summary>
		/// Lane and position are held as enums here but travel to and from the service as int
		/// values through the _Int members. Both start as Undefined, which matches their
		/// DefaultValue attributes.
		/// </summary>
		private Business.Types.ConveyorLaneType _fieldConveyorTrayLane = Business.Types.ConveyorLaneType.Undefined;
		private Business.Types.ConveyorTrayPosition _fieldConveyorTrayPositionRelativeToBoard = Business.Types.ConveyorTrayPosition.Undefined;

		#region Construction
        /// <summary>
        /// Creates a new carrier on the service with initial values. Without a session argument,
        /// SessionInstance is whatever the base class's parameterless constructor supplies. A null
        /// argument is left out of the initial data, so the service keeps its own default; for
        /// example (true, null, null) sends only OmitLevel = true.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Carrier(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Carrier( bool? bOmitLevel , Business.Types.ConveyorLaneType? objConveyorTrayLane , Business.Types.ConveyorTrayPosition? objConveyorTrayPositionRelativeToBoard )
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier(bOmitLevel,(DataContractBizTypes.ConveyorLaneType)(int)objConveyorTrayLane,(DataContractBizTypes.ConveyorTrayPosition)(int)objConveyorTrayPositionRelativeToBoard)", new object[] { });

			// For calls to New(), we do not want Setter methods be called; instead the parameters should call the Class Constructor.
			// Note that we only allow the New() call to pass in primitive property parameters.			
			using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				// The retry counter is shared by ref with ReliableChannelHelper, and the helpers
				// can advance it. The loop ends either on the break after a successful create or
				// when the count reaches MaxNumberOfRetryAttempts.
				int nRetry_COUNT = 0;
				while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
				{
					try
					{
						// While the session is marked dead and is not initializing, no service
						// call is made. ForceCheckAlive gets the turn instead, and the next pass
						// tries again.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
						}
						else
						{						
							// new instance data to be passed to service
							D.Carrier parmInitialDataObject = new D.Carrier();
					
							// populate the instance with any property values passed in
								if(bOmitLevel != null)	parmInitialDataObject.OmitLevel = (bool)bOmitLevel; 
								// Enums are sent as their int values, and LoadData casts them back
								// to the same enum types.
								if(objConveyorTrayLane != null)	parmInitialDataObject.ConveyorTrayLane_Int = (int)objConveyorTrayLane; 
								if(objConveyorTrayPositionRelativeToBoard != null)	parmInitialDataObject.ConveyorTrayPositionRelativeToBoard_Int = (int)objConveyorTrayPositionRelativeToBoard; 

							// execute the service method, passing in the instance
							LoadData( this.GetChannel().CreateWithInitialData( parmInitialDataObject ) );
							// A successful call shows the channel works, so the session is marked
							// alive again for later calls.
							SessionInstance.IsServiceAlive = true;

							break;
						}
					}
					catch( CommunicationException ex )
					{
						// Communication and socket failures go to the helper together with the
						// counter, so the loop can retry. Any other exception is logged and
						// rethrown, which leaves the scope without reaching Commit.
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
					}
					catch(SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
					}
					catch( Exception ex )
					{
						C.Logger.DoLog( "Carrier(bool? bOmitLevel,ProxyBizTypes.ConveyorLaneType? objConveyorTrayLane,ProxyBizTypes.ConveyorTrayPosition? objConveyorTrayPositionRelativeToBoard): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
						throw;
					}
				}
				// Commit is reached after the loop ends by break or by the retry limit. Only a
				// rethrown exception skips it.
				objTransactionScope.Commit();
			}
		}

		/// <summary>
		/// Same create-and-load sequence as the overload above, but bound to the session passed in.
		/// The channel, the retry limit and the alive flags all come from that session.
		/// </summary>
		public Carrier( bool? bOmitLevel , Business.Types.ConveyorLaneType? objConveyorTrayLane , Business.Types.ConveyorTrayPosition? objConveyorTrayPositionRelativeToBoard , Session session) : base(session)
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier(bOmitLevel,(DataContractBizTypes.ConveyorLaneType)(int)objConveyorTrayLane,(DataContractBizTypes.ConveyorTrayPosition)(int)objConveyorTrayPositionRelativeToBoard)", new object[] { });

			// For calls to New(), we do not want Setter methods be called; instead the parameters should call the Class Constructor.
			// Note that we only allow the New() call to pass in primitive property parameters.			
			using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				int nRetry_COUNT = 0;
				while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
						}
						else
						{						
							// new instance data to be passed to service
							D.Carrier parmInitialDataObject = new D.Carrier();
					
							// populate the instance with any property values passed in
								if(bOmitLevel != null)	parmInitialDataObject.OmitLevel = (bool)bOmitLevel; 
								if(objConveyorTrayLane != null)	parmInitialDataObject.ConveyorTrayLane_Int = (int)objConveyorTrayLane; 
								if(objConveyorTrayPositionRelativeToBoard != null)	parmInitialDataObject.ConveyorTrayPositionRelativeToBoard_Int = (int)objConveyorTrayPositionRelativeToBoard; 

							// execute the service method, passing in the instance
							LoadData( this.GetChannel().CreateWithInitialData( parmInitialDataObject ) );
							SessionInstance.IsServiceAlive = true;

							break;
						}
					}
					catch( CommunicationException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
					}
					catch(SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
					}
					catch( Exception ex )
					{
						C.Logger.DoLog( "Carrier(bool? bOmitLevel,ProxyBizTypes.ConveyorLaneType? objConveyorTrayLane,ProxyBizTypes.ConveyorTrayPosition? objConveyorTrayPositionRelativeToBoard, ProxyArch.Session session): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
						throw;
					}
				}
				objTransactionScope.Commit();
			}
		}


		/// <summary>
		/// Creates a new carrier with only OmitLevel as initial data. Lane and position are left
		/// for the service to default.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Carrier(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Carrier( bool? bOmitLevel )
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier(bOmitLevel)", new object[] { });

			// For calls to New(), we do not want Setter methods be called; instead the parameters should call the Class Constructor.
			// Note that we only allow the New() call to pass in primitive property parameters.			
			using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				int nRetry_COUNT = 0;
				while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
				{
					try
					{
						// This overload tests only IsServiceAlive, so an initializing session that
						// is not yet marked alive goes to ForceCheckAlive first. After a
						// successful create it leaves IsServiceAlive as it was.
						if(!SessionInstance.IsServiceAlive)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
						}
						else
						{						
							// new instance data to be passed to service
							D.Carrier parmInitialDataObject = new D.Carrier();
					
							// populate the instance with any property values passed in
								if(bOmitLevel != null)	parmInitialDataObject.OmitLevel = (bool)bOmitLevel; 

							// execute the service method, passing in the instance
							LoadData( this.GetChannel().CreateWithInitialData( parmInitialDataObject ) );

							break;
						}
					}
					catch( CommunicationException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
					}
					catch(SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
					}
					catch( Exception ex )
					{
						C.Logger.DoLog( "Carrier(bool? bOmitLevel): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
						throw;
					}
				}
				objTransactionScope.Commit();
			}
		}

		/// <summary>
		/// Session-bound form of the OmitLevel-only constructor, with the same alive check and the
		/// same retry handling.
		/// </summary>
		public Carrier( bool? bOmitLevel, Session session) : base(session)
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier(bOmitLevel)", new object[] { });

			// For calls to New(), we do not want Setter methods be called; instead the parameters should call the Class Constructor.
			// Note that we only allow the New() call to pass in primitive property parameters.			
			using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				int nRetry_COUNT = 0;
				while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
						}
						else
						{						
							// new instance data to be passed to service
							D.Carrier parmInitialDataObject = new D.Carrier();
					
							// populate the instance with any property values passed in
								if(bOmitLevel != null)	parmInitialDataObject.OmitLevel = (bool)bOmitLevel; 

							// execute the service method, passing in the instance
							LoadData( this.GetChannel().CreateWithInitialData( parmInitialDataObject ) );

							break;
						}
					}
					catch( CommunicationException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
					}
					catch(SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
					}
					catch( Exception ex )
					{
						C.Logger.DoLog( "Carrier(bool? bOmitLevel, ProxyArch.Session session): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
						throw;
					}
				}
				objTransactionScope.Commit();
			}
		}

		
		/// <summary>
		/// Runs after deserialization, when no constructor has set up a session. The object is
		/// bound to Session.InitializingSessionForDeserialization.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects are put back into the session's static cache under their OID,
			// as LoadData does for them.
			if(_session != null && this.IsResourceObject)
				_session.ObjectCache.AddStaticNonServer(OID, this);
			// Parent links are restored last, once the session is set.
			SetParentsAfterDeserialization();
		}


        /// <summary>
        /// Asks the service to create a carrier with the service's defaults and loads the returned
        /// data. Unlike the overloads that take initial values, no TransactionScope wraps this
        /// call.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Carrier(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Carrier()
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier()", new object[] {});

			int nRetry_COUNT = 0;
			while (nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
					}
					else
					{
						// Create returns the new carrier's data. LoadData copies it into the
						// fields, registers the object in the session cache and builds the tray
						// reserve list.
						LoadData( this.GetChannel().Create() );
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch( CommunicationException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
				}
				catch(SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
				}
				catch( Exception ex )
				{
					C.Logger.DoLog( "Carrier(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
					throw;
				}
			}
		}

		/// <summary>
		/// Session-bound form of the default-values constructor, with the same retry loop and no
		/// TransactionScope.
		/// </summary>
		public Carrier(Session session) : base(session)
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier()", new object[] {});

			int nRetry_COUNT = 0;
			while (nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
					}
					else
					{
						LoadData( this.GetChannel().Create() );
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch( CommunicationException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
				}
				catch(SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
				}
				catch( Exception ex )
				{
					C.Logger.DoLog( "Carrier(ProxyArch.Session session): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps carrier data that already exists on the service under a parent, without any
		/// service call. The parent is set before LoadData, and the object is registered in the
		/// parent's sub-object cache after it.
		/// </summary>
		internal Carrier(D.Carrier data, IObject parent, Session session)
			: base(session)
		{
			// This is the only constructor in this class that passes true as the second argument
			// of SetParent.
			this.SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the constructor above, but it also keeps the association id in _aid, which
		/// OnUpdatedAssociation later sends to the service.
		/// </summary>
		internal Carrier(D.Carrier data, IObject parent, Types.AssociationId aid, Session session)
			: base(session)
		{
			this.SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds a carrier from a create notification sent by the service, without calling
		/// LoadData. The base constructor takes the notification, any update packet inside it sets
		/// the primitive fields, and an empty tray reserve list with handlers is created.
		/// </summary>
		internal Carrier(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
		{
			this.SetParent(parent, false);
			UpdateObjectType(Types.ObjectType.Carrier);

			// A create notification may carry no update packet. In that case the fields keep their
			// defaults, false and Undefined.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// The list is created after the update packets are applied, because
			// ProcessUpdateNotification touches only the primitive fields. The five handlers send
			// later list changes to the service.
			_fieldTrayReserves = new ListProxy<TrayReserve> (SessionInstance, (IObject)this, Types.AssociationId.Carrier_m_spTrayReserves, false, false);
			_fieldTrayReserves.ListAdding += new ListChangeEvent (OnTrayReservesAdding);
			_fieldTrayReserves.ListRemoving += new ListChangeEvent (OnTrayReservesRemoving);
			_fieldTrayReserves.ListClearing += new ListChangeEvent (OnTrayReservesClearing);
			_fieldTrayReserves.ListSwapping += new ListChangeEvent (OnTrayReservesSwapping);
			_fieldTrayReserves.ListMoving += new ListChangeEvent (OnTrayReservesMoving);


			// Marked loaded directly. For a resource object, a later LoadData call would then
			// return at once.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty carrier attached to a parent under the given association id. There is
		/// no service data and no service call, and the list starts empty with its handlers
		/// attached.
		/// </summary>
		internal Carrier(IObject parent, Types.AssociationId aid, Session session) : base(session)
		{
			this.SetParent(parent, false);
			UpdateObjectType(Types.ObjectType.Carrier);
			_fieldTrayReserves = new ListProxy<TrayReserve> (SessionInstance, (IObject)this, Types.AssociationId.Carrier_m_spTrayReserves, false, false);
			_fieldTrayReserves.ListAdding += new ListChangeEvent (OnTrayReservesAdding);
			_fieldTrayReserves.ListRemoving += new ListChangeEvent (OnTrayReservesRemoving);
			_fieldTrayReserves.ListClearing += new ListChangeEvent (OnTrayReservesClearing);
			_fieldTrayReserves.ListSwapping += new ListChangeEvent (OnTrayReservesSwapping);
			_fieldTrayReserves.ListMoving += new ListChangeEvent (OnTrayReservesMoving);
			_aid = aid;

			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion

		#region Internal Methods


		/// <summary>
		/// Entry point for loading from base-typed data. Anything that is not a D.Carrier,
		/// including null, is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			D.Carrier dataObject = data as D.Carrier; 

			if (dataObject != null)
				LoadData(dataObject);
		}

		/// <summary>
		/// Copies service data into this proxy and reconciles the tray reserve list with it. The
		/// creating constructors, Reload and LoadDataFromBase all call it.
		/// </summary>
		internal void LoadData(D.Carrier data)
		{
			// The lock keeps two loads on the same object from interleaving their field and list
			// updates.
			lock(LockObject)
			{
				// A resource object loads once. A repeat call on one that is already loaded
				// returns without touching the fields or the list.
				if (IsLoaded && IsResourceObject) return;
		
				C.Logger.DoLog("Loading Carrier with OID: {0}", new object[] { data.OID } );
				// IsLoaded stays false until the end, so an exception part way through leaves the
				// object marked not loaded.
				IsLoaded = false;
				// A negative OID is looked up in the session's MapOids table, and a mapped one is
				// written back into the data object. For example, data.OID = -3 with MapOids[-3] =
				// 42 sets the OID to 42, while an unmapped -3 is kept as it is.
				if(data.OID < 0)
				{
					if(SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);

				_fieldOmitLevel = data.OmitLevel;
				_fieldConveyorTrayLane = (Business.Types.ConveyorLaneType)data.ConveyorTrayLane_Int;
				_fieldConveyorTrayPositionRelativeToBoard = (Business.Types.ConveyorTrayPosition)data.ConveyorTrayPositionRelativeToBoard_Int;

				// The object is registered in the session cache under the final OID, that is,
				// after the mapping above.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				// Updated the Base data
				base.LoadData(data);

				// The first load builds the list. Later loads reconcile the existing list with the
				// new data, so proxies already in it are kept and reloaded.
				if (_fieldTrayReserves == null)
				{
					if(IsResourceObject)
					{
						// A resource carrier's list gets no association id and no change handlers,
						// so this class sends no changes to that list on to the service.
						_fieldTrayReserves = new ListProxy<TrayReserve> (SessionInstance, (IObject)this, false, false);
					}
					else
					{
						_fieldTrayReserves = new ListProxy<TrayReserve> (SessionInstance, (IObject)this, Types.AssociationId.Carrier_m_spTrayReserves, false, false);
					
						_fieldTrayReserves.ListAdding += new ListChangeEvent (OnTrayReservesAdding);
						_fieldTrayReserves.ListRemoving += new ListChangeEvent (OnTrayReservesRemoving);
						_fieldTrayReserves.ListClearing += new ListChangeEvent (OnTrayReservesClearing);
						_fieldTrayReserves.ListSwapping += new ListChangeEvent (OnTrayReservesSwapping);
						_fieldTrayReserves.ListMoving += new ListChangeEvent (OnTrayReservesMoving);
					}
					// Set New Objects
					if(data.TrayReserves != null)
					{
						foreach(D.TrayReserve dataSub in data.TrayReserves)
						{
							// Each sub-object is resolved through ObjectInstanceHelper with the
							// list as its parent, then added with AddInternal in the order the
							// data lists them.
							TrayReserve objectProxy = ObjectInstanceHelper.GetOrCreateNonserver<D.TrayReserve, TrayReserve>(SessionInstance, dataSub, (IObject)_fieldTrayReserves, Types.AssociationId.Carrier_m_spTrayReserves, false);
							_fieldTrayReserves.AddInternal(objectProxy, -1);
						}
					}
				}
				else
				{
					//************************************************
					//Handle collection TrayReserves
					//************************************************
					if(data.TrayReserves != null)
					{
						// Maps positions in the new data to proxies already in the list. For
						// example, with three incoming reserves and the dictionary {0: A, 2: C}, A
						// and C are reloaded in place and position 1 gets a proxy from
						// GetOrCreateNonserver, giving [A, that proxy, C].
						Dictionary<int, TrayReserve> dictExistingObjects
							= CollectionHelper.GetNewIndexesAndObjects<D.TrayReserve, TrayReserve>(_fieldTrayReserves, data.TrayReserves);

						// The new contents are collected in a separate list first and applied in
						// one SyncInternal call.
						List<TrayReserve> list = new List<TrayReserve>(data.TrayReserves.Count);

						int nCount = 0;
						foreach(D.TrayReserve dataSub in data.TrayReserves)
						{
							TrayReserve objectProxy;
							if(dictExistingObjects.ContainsKey(nCount))
							{
								objectProxy = dictExistingObjects[nCount];
								// An existing proxy is refreshed in place rather than replaced, so
								// outside references to it see the new data.
								objectProxy.LoadData(dataSub);
							}
							else
							{
								objectProxy = ObjectInstanceHelper.GetOrCreateNonserver<D.TrayReserve, TrayReserve>(SessionInstance, dataSub, (IObject)_fieldTrayReserves, Types.AssociationId.Carrier_m_spTrayReserves, false);
							}

							list.Add(objectProxy);
							nCount++;
						}
						_fieldTrayReserves.SyncInternal(list);
					}
					else
					{
						// On a reload, null TrayReserves in the data empties the list. On the
						// first load, a null just leaves the new list empty.
						_fieldTrayReserves.ClearInternal();
					}
				}

				// Resource objects also go into the static cache, which OnDeserialization fills
				// again after deserialization.
				if(IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				// The object type and the completion hook run before IsLoaded is set, so the hook
				// sees the object still marked not loaded.
				UpdateObjectType(Types.ObjectType.Carrier);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Forces a reload of the object from the server.
		/// </summary>
		public override void Reload()
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier.Reload()", new object[] {});

			int nRetry_COUNT = 0;
			while (nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
					}
					else
					{
						// Load the new object
						D.Carrier data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						// The fresh data replaces the fields and reconciles the list. For a
						// resource object that is already loaded, LoadData returns early and
						// nothing changes.
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
				}
				catch(SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					C.Logger.DoLog("Carrier.Reload(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
					throw;
				}
			}
		}

		#endregion
 
		#region OnList Events

		/// <summary>
		/// Each list-event handler sends one change to the service inside a TransactionScope.
		/// Unlike the setters, these handlers make a single attempt and catch nothing themselves.
		/// </summary>
		private int OnTrayReservesAdding(object sender, ListChangeArgs args)
		{
			// The return value is the constant -1 in all five handlers.
			const int nOid = -1;

			// We are not handling Async versions of this method
			using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				// The added item is checked against this carrier's session before its OID is sent.
				this.ValidateObjectSessionInstances((TrayReserve)args.Item);
				GetChannel().TrayReservesAdd(OID, ParentId, ServerObjectId, ((TrayReserve)args.Item).OID);
				objTransactionScope.Commit();
			}
			return nOid;
		}
		private int OnTrayReservesRemoving(object sender, ListChangeArgs args)
		{
			const int nOid = -1;

			// We are not handling Async versions of this method
			using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				// Removal is sent by position, not by OID. The index comes from
				// TrayReserves.IndexOf at the moment this handler runs.
				GetChannel().TrayReservesRemove(OID, ParentId, ServerObjectId, this.TrayReserves.IndexOf((TrayReserve)args.Item));
				objTransactionScope.Commit();
			}
			return nOid;
		}
		private int OnTrayReservesClearing(object sender, ListChangeArgs args)
		{
		const int nOid = -1;

		// We are not handling Async versions of this method
		using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
		{
			// Clear sends only the carrier's own ids.
			GetChannel().TrayReservesClear(OID, ParentId, ServerObjectId);
			objTransactionScope.Commit();
		}
		return nOid;

		}
		private int OnTrayReservesSwapping(object sender, ListChangeArgs args)
		{
		const int nOid = -1;

		// We are not handling Async versions of this method
		using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
		{
			// Value1 and Value2 from the event arguments are passed to the service unchanged.
			GetChannel().TrayReservesSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
			objTransactionScope.Commit();
		}
		return nOid;

		}
		private int OnTrayReservesMoving(object sender, ListChangeArgs args)
		{
		const int nOid = -1;

		// We are not handling Async versions of this method
		using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
		{
			// As with a swap, the two event values go to the service as given.
			GetChannel().TrayReservesMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
			objTransactionScope.Commit();
		}
		return nOid;

		}
		#endregion
		#region Collection Properties

		/// <summary>
		/// Read-only property. Callers change reserves through the returned list itself.
		/// </summary>
		[Documentation("A reserve is a 'pocket' or area where a component is picked up.  A TrayReserve encompasses all receptacles on a tray feeder (one level only).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("TrayReserve", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object )]
		[PropertyStereoType(PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<TrayReserve> TrayReserves
		{
			get { return _fieldTrayReserves; }
		}
		#endregion
		#region Primitive Properties

		/// <summary>
		/// The setter returns without a call when the value is equal. Otherwise it updates the
		/// service first, then gives the old value to RollbackManager, then changes the field. A
		/// failing call therefore leaves both the field and the rollback record untouched.
		/// </summary>
		[Documentation("Forces the optimizer not to setup components on this level.")]
		[DefaultValue(false)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool OmitLevel
		{
			get 
			{
				return _fieldOmitLevel;
			}
			set
			{
				if (_fieldOmitLevel.Equals(value)) return;

				using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
				{
					int nRetry_COUNT = 0;
					while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
							}
							else
							{
								GetChannel().set_OmitLevel(OID, ParentId, ServerObjectId, value);
								// The old value is recorded before it is overwritten, so
								// IUndo.Undo can restore it under Carrier_OmitLevel.
								RollbackManager.Set(_fieldOmitLevel, Types.PropertyId.Carrier_OmitLevel, this);
								_fieldOmitLevel = value;

								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
						}
						catch(SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
						}
						catch( Exception ex )
						{
							C.Logger.DoLog( "Carrier:bool OmitLevel: Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
							throw;
						}
					}
					objTransactionScope.Commit();
				}
			}
		}
	
		/// <summary>
		/// Same setter pattern as OmitLevel. The enum goes over the channel as its int value and is
		/// recorded under Carrier_ConveyorTrayLane.
		/// </summary>
		[Documentation("The conveyor lane where the conveyor tray is located")]
		[DefaultValue(Business.Types.ConveyorLaneType.Undefined)]
		[Model(true)]
		public Business.Types.ConveyorLaneType ConveyorTrayLane
		{
			get 
			{
				return _fieldConveyorTrayLane;
			}
			set
			{
				if (_fieldConveyorTrayLane.Equals(value)) return;

				using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
				{
					int nRetry_COUNT = 0;
					while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
							}
							else
							{
								GetChannel().set_ConveyorTrayLane_Int(OID, ParentId, ServerObjectId, (int)value);
								RollbackManager.Set(_fieldConveyorTrayLane, Types.PropertyId.Carrier_ConveyorTrayLane, this);
								_fieldConveyorTrayLane = value;

								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
						}
						catch(SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
						}
						catch( Exception ex )
						{
							C.Logger.DoLog( "Carrier:ProxyBizTypes.ConveyorLaneType ConveyorTrayLane: Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
							throw;
						}
					}
					objTransactionScope.Commit();
				}
			}
		}
	
		/// <summary>
		/// Same setter pattern, recorded under Carrier_ConveyorTrayPositionRelativeToBoard for
		/// rollback.
		/// </summary>
		[Documentation("Position of the tray on the conveyor relative to the board, in case the board and the tray are located on the same lane. In case the tray is presended on the other lane (only if a dual conveyor is configured) the position can be ignored.")]
		[DefaultValue(Business.Types.ConveyorTrayPosition.Undefined)]
		[Model(true)]
		public Business.Types.ConveyorTrayPosition ConveyorTrayPositionRelativeToBoard
		{
			get 
			{
				return _fieldConveyorTrayPositionRelativeToBoard;
			}
			set
			{
				if (_fieldConveyorTrayPositionRelativeToBoard.Equals(value)) return;

				using ( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
				{
					int nRetry_COUNT = 0;
					while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
							}
							else
							{
								GetChannel().set_ConveyorTrayPositionRelativeToBoard_Int(OID, ParentId, ServerObjectId, (int)value);
								RollbackManager.Set(_fieldConveyorTrayPositionRelativeToBoard, Types.PropertyId.Carrier_ConveyorTrayPositionRelativeToBoard, this);
								_fieldConveyorTrayPositionRelativeToBoard = value;

								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
						}
						catch(SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
						}
						catch( Exception ex )
						{
							C.Logger.DoLog( "Carrier:ProxyBizTypes.ConveyorTrayPosition ConveyorTrayPositionRelativeToBoard: Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
							throw;
						}
					}
					objTransactionScope.Commit();
				}
			}
		}
	

		#endregion
		#region Readable Only Properties
		/// <summary>
		/// Not cached: each read goes to get_Level on the service through the usual retry loop. The
		/// result stays 0 if the loop ends without a successful call.
		/// </summary>
		[Model(false)]
		public int Level
		{
			get
			{
				int returnVal = 0;

				int nRetry_COUNT = 0;
				while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
						}
						else
						{
							returnVal = GetChannel().get_Level(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
					}
					catch(SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
					}
					catch( Exception ex )
					{
						C.Logger.DoLog( "Carrier:int Level: Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
						throw;
					}
				}
				return returnVal;
			}
		}

		/// <summary>
		/// Fetched on each read. If the service returns null, or the retries run out, the result is
		/// null. Otherwise the data becomes a proxy with this carrier as parent through the
		/// non-server path.
		/// </summary>
		[Model(false)]
		public CarrierType CarrierType
		{
			get
			{
				CarrierType returnVal = null;
				D.CarrierType dataObject = null;

				int nRetry_COUNT = 0;
				while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
						}
						else
						{
							dataObject = GetChannel().get_CarrierTypeNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
					}
					catch(SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
					}
					catch( Exception ex )
					{
						C.Logger.DoLog( "Carrier:ProxyBiz.CarrierType CarrierType: Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
						throw;
					}
				}

				if (dataObject != null)
				{
					returnVal = ObjectInstanceHelper.GetOrCreateNonserver<D.CarrierType, CarrierType>(SessionInstance, dataObject, (IObject)this, true);
				}
				return returnVal;
			}
		}

		/// <summary>
		/// Fetched on each read like CarrierType, but the table is resolved as a server object
		/// through GetOrCreateServer, with no parent passed.
		/// </summary>
		[Model(false)]
		public Table TableOwner
		{
			get
			{
				Table returnVal = null;
				D.Table dataObject = null;

				int nRetry_COUNT = 0;
				while( nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
						}
						else
						{
							dataObject = GetChannel().get_TableOwnerNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
					}
					catch(SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
					}
					catch( Exception ex )
					{
						C.Logger.DoLog( "Carrier:ProxyBiz.Table TableOwner: Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { } );
						throw;
					}
				}

				if (dataObject != null)
				{
					returnVal = ObjectInstanceHelper.GetOrCreateServer<D.Table, Table>(SessionInstance, dataObject);
				}
				return returnVal;
			}
		}
		#endregion

		/// <summary>
		/// Tells the service that this carrier's association changed, sending the _aid stored by
		/// the constructors that take one. It uses the same retry loop as the property reads.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier.OnUpdatedAssociation()", new object[] {});

			int nRetry_COUNT = 0;
			while (nRetry_COUNT < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry_COUNT);
					}
					else
					{
						 // The first argument here is OID, as in the other calls. The association
						 // id is sent as its integer value.
						 GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, ex, SessionInstance);
				}
				catch(SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry_COUNT, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					C.Logger.DoLog("Carrier.OnUpdatedAssociation(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
					throw;
				}
			}
		}

		#region Private Methods

		/// <summary>
		/// The ICarrier channel is asked from SessionManager on each call for this object's session
		/// rather than kept in a field.
		/// </summary>
		private S.ICarrier GetChannel()
		{
			return SessionManager.GetChannel<S.ICarrier>("ICarrier", SessionInstance);
		}

		/// <summary>
		/// Returns the service channel, not this object.
		/// </summary>
		object IProxy.GetProxy()
		{
			return this.GetChannel();
		}

		#endregion

		#region Public/Internal Process Methods
		/// <summary>
		/// Create notifications for the tray reserve association go to the list. Any other
		/// association id goes to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			Types.AssociationId aid = (Types.AssociationId)notificationCreate.AID_Int;
			switch (aid)
			{
				case Types.AssociationId.Carrier_m_spTrayReserves :
					_fieldTrayReserves.ProcessCreateNotification(notificationCreate);
					break;
				 default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;

			}
		}

		/// <summary>
		/// The list gets the first chance at a delete, and the hook is asked only if the list did
		/// not handle it. Returns true when either one did.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldTrayReserves.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies the packets in order, passing each packet's version to SetVersionAndUpdate along
		/// with the new value.
		/// </summary>
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
			{
				int nVersion = notificationUpdatePacket.Version;
				switch ((Types.PropertyId)notificationUpdatePacket.PropertyId_Int)
				{
					case Types.PropertyId.Carrier_OmitLevel :
						// NewValue arrives as object and is cast to the field's type. Lane and
						// position are cast to their enums.
						SetVersionAndUpdate(Types.PropertyId.Carrier_OmitLevel, nVersion, ref _fieldOmitLevel, (bool)notificationUpdatePacket.NewValue);
						break;

						case Types.PropertyId.Carrier_ConveyorTrayLane :
						SetVersionAndUpdate(Types.PropertyId.Carrier_ConveyorTrayLane, nVersion, ref _fieldConveyorTrayLane, (Business.Types.ConveyorLaneType)notificationUpdatePacket.NewValue);
						break;

						case Types.PropertyId.Carrier_ConveyorTrayPositionRelativeToBoard :
						SetVersionAndUpdate(Types.PropertyId.Carrier_ConveyorTrayPositionRelativeToBoard, nVersion, ref _fieldConveyorTrayPositionRelativeToBoard, (Business.Types.ConveyorTrayPosition)notificationUpdatePacket.NewValue);
						break;

						// Property ids that Carrier does not own are left to the custom hook.
						default :
						OnCustomProcessUpdateNotification(notificationUpdatePacket);
						break;
				}
			}
		}
		#endregion

		#region Searching / IsReferenced

		/// <summary>
		/// Public wrapper that logs, delegates to InternalFindObject and logs the result in
		/// finally. Finally also runs when an exception is rethrown, so an error is followed by a
		/// "did not find" entry.
		/// </summary>
		public override IObject FindObject(int nOid) 
		{
			IObject returnObject = null;

			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier[{1}]:FindObject({0})", new object[] { nOid, this.OID } );
			try 
			{
				returnObject = this.InternalFindObject(nOid);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.FindObject(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			} 
			finally 
			{
				if(returnObject != null)
				{
					C.Logger.DoLog("Carrier[{2}].FindObject({0}) found object type: {1}", new object[] { nOid, returnObject.GetType().Name, this.OID } );
				}
				else
				{
					C.Logger.DoLog("Carrier[{1}].FindObject({0}) did not find Object", new object[] { nOid, this.OID } );
				}
			}
			return returnObject;
		}

		/// <summary>
		/// Same wrapper pattern around InternalFindObjectDeep.
		/// </summary>
		public override IObject FindObjectDeep(int nOid) 
		{
			IObject returnObject = null;

			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier[{1}]:FindObjectDeep({0})", new object[] { nOid, this.OID } );
			try 
			{
				returnObject = this.InternalFindObjectDeep(nOid);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.FindObjectDeep(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			} 
			finally 
			{
				if(returnObject != null)
				{
					C.Logger.DoLog("Carrier[{2}].FindObjectDeep({0}) found object type: {1}", new object[] { nOid, returnObject.GetType().Name, this.OID } );
				}
				else
				{
					C.Logger.DoLog("Carrier[{1}].FindObjectDeep({0}) did not find Object", new object[] { nOid, this.OID } );
				}
			}
			return returnObject;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary is rejected up front, because the finally block reads its Count
			// after the walk.
			if(dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier[{2}]:GetChildServerObjects({0},{1})", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, this.OID } );
			try 
			{
				this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.GetChildServerObjects(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			} 
			finally 
			{
				C.Logger.DoLog("Carrier[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count } );
			}
		}

		/// <summary>
		/// Checks the list argument and delegates, logging and rethrowing any failure.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if(childObjects == null) throw new ArgumentNullException("childObjects");
			try 
			{
				this.InternalGetChildSubObjects(childObjects);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.GetChildSubObjects(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			} 
		}

		/// <summary>
		/// Wrapper around InternalFindServerObject with the same logging in finally.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId) 
		{
			IObject returnObject = null;

			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier[{1}]:FindServerObject({0})", new object[] { nServerObjectId, this.OID } );
			try 
			{
				returnObject = this.InternalFindServerObject(nServerObjectId);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.FindServerObject(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			} 
			finally 
			{
				if(returnObject != null)
				{
					C.Logger.DoLog("Carrier[{2}].FindServerObject({0}) found object type: {1}", new object[] { nServerObjectId, returnObject.GetType().Name, this.OID } );
				}
				else
				{
					C.Logger.DoLog("Carrier[{1}].FindServerObject({0}) did not find Object", new object[] { nServerObjectId, this.OID } );
				}
			}
			return returnObject;
		}

		/// <summary>
		/// Wrapper around InternalIsReferencedInHierarchy. The result is logged in finally.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid) 
		{
			bool isReferencedInHierarchy = false;

			if(C.Logger.IsDebugEnabled) C.Logger.DoLog("Starting Carrier[{1}]:IsReferencedInHierarchy({0})", new object[] { nOid, this.OID } );
			try 
			{
				isReferencedInHierarchy = this.InternalIsReferencedInHierarchy(nOid);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.IsReferencedInHierarchy(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			} 
			finally 
			{
				C.Logger.DoLog("Carrier[{2}].IsReferencedInHierarchy({0}) returning: {1}", new object[] { nOid, isReferencedInHierarchy, this.OID } );
			}

			return isReferencedInHierarchy;
		}
		#endregion

        #region IUndo Implementation
		/// <summary>
		/// Restores one property locally and writes the replaced value back into the operation, so
		/// applying the same operation again switches the value back. No service call is made. For
		/// example, OmitLevel true with stored false becomes false, and the entry then holds true.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
        {
            // Only operation[0] is read here.
            UndoProperty property = operation[0];

			Types.PropertyId propertyId = property.Id;
            object orgValue = property.Value;

            switch (propertyId)
            {
				case Types.PropertyId.Carrier_OmitLevel :
					C.Logger.DoLog(String.Concat(new object[] { "Object [", base.ObjectTypeName, "] OID [", this.OID, "] PropertyId [", propertyId, "] Value ] [", _fieldOmitLevel.ToString(), "] Orig Value = [", orgValue, "]." }), new object[] {"Undo"}); 
					// The current value is kept so that orgValue holds the value that was
					// replaced. That value is stored back into the operation after the switch.
					object oldOmitLevel = _fieldOmitLevel;
					_fieldOmitLevel = (bool)orgValue;
					orgValue = oldOmitLevel;
					break;
				case Types.PropertyId.Carrier_ConveyorTrayLane :
					C.Logger.DoLog(String.Concat(new object[] { "Object [", base.ObjectTypeName, "] OID [", this.OID, "] PropertyId [", propertyId, "] Value ] [", _fieldConveyorTrayLane, "] Orig Value = [", orgValue, "]." }), new object[] {"Undo"}); 
					object oldConveyorTrayLane = _fieldConveyorTrayLane;
					_fieldConveyorTrayLane = (Business.Types.ConveyorLaneType)orgValue;
					orgValue = oldConveyorTrayLane;
					break;
				case Types.PropertyId.Carrier_ConveyorTrayPositionRelativeToBoard :
					C.Logger.DoLog(String.Concat(new object[] { "Object [", base.ObjectTypeName, "] OID [", this.OID, "] PropertyId [", propertyId, "] Value ] [", _fieldConveyorTrayPositionRelativeToBoard, "] Orig Value = [", orgValue, "]." }), new object[] {"Undo"}); 
					object oldConveyorTrayPositionRelativeToBoard = _fieldConveyorTrayPositionRelativeToBoard;
					_fieldConveyorTrayPositionRelativeToBoard = (Business.Types.ConveyorTrayPosition)orgValue;
					orgValue = oldConveyorTrayPositionRelativeToBoard;
					break;

				// Property ids that Carrier does not own go to OnCustomUndo, and its return value
				// is stored back like the others.
				default:
					orgValue = OnCustomUndo(propertyId, orgValue);
					break;
            }
            property.Value = orgValue;
        }
        #endregion
		#region CodeGen Passthru Methods

		/// <summary>
		/// Search order is this carrier, then anything inside the tray reserve list, then the list
		/// itself, then the hook. The first match wins.
		/// </summary>
		public override IObject InternalFindObject(int nOid) 
		{
			try 
			{
				if(this.OID == nOid)
					return (this);
				IObject returnObject = null;

				if(_fieldTrayReserves != null)
				{
					returnObject = ((InternalIObject)_fieldTrayReserves).InternalFindObject(nOid);
					if(returnObject != null)
					{
						return returnObject;
					}
					else if(((IObject)_fieldTrayReserves).OID == nOid)
					{
						return _fieldTrayReserves;
					}
				}

				returnObject = OnInternalFindObject( nOid );

				return returnObject;
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.InternalFindObject(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but it uses the deep search on the list.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid) 
		{
			try 
			{
				IObject returnObject = null;
				if(this.OID == nOid)
					return (this);

				if(_fieldTrayReserves != null)
				{
					returnObject = ((InternalIObject)_fieldTrayReserves).InternalFindObjectDeep(nOid);
					if(returnObject != null)
					{
						return returnObject;
					}
					else if(((IObject)_fieldTrayReserves).OID == nOid)
					{
						return _fieldTrayReserves;
					}
				}

				returnObject = OnInternalFindObjectDeep( nOid );
					 
				return returnObject;
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.InternalFindObjectDeep(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			}
		}

		/// <summary>
		/// The carrier's own OID is not compared here. Only the list or the hook can return a
		/// server object.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId) 
		{
			try 
			{
				IObject returnObject = null;

				if(_fieldTrayReserves != null)
				{
					returnObject = ((InternalIObject)_fieldTrayReserves).InternalFindServerObject(nServerObjectId);
					if(returnObject != null)
					{
						return returnObject;
					}
				}

				returnObject = OnInternalFindServerObject( nServerObjectId );

				return returnObject;
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.InternalFindServerObject(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try 
			{
				// The level is raised before descending, so the list and the hook get one more
				// than the value passed in. For example, a call with 2 reaches the list with 3.
				nHierarchyLevel++;
				// A resource list is skipped, so its contents add nothing to the dictionary.
				if(_fieldTrayReserves != null  && !((IObject)_fieldTrayReserves).IsResourceObject)
				{
					((InternalIObject)_fieldTrayReserves).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				this.OnInternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.InternalGetChildServerObjects(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try 
			{
				// The carrier adds itself before its children, so parents come ahead of
				// sub-objects in the result.
				childObjects.Add(this);
				// Resource and named lists are skipped.
				if(_fieldTrayReserves != null && !((IObject)_fieldTrayReserves).IsResourceObject && !((IObject)_fieldTrayReserves).IsNamedObject)
				{
					((InternalIObject)_fieldTrayReserves).InternalGetChildSubObjects(childObjects); // Let the sub object determine if it should add itself.
				}

				OnInternalGetChildSubObjects(childObjects);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.InternalGetChildSubObjects(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			}
		}

		/// <summary>
		/// True when the OID is this carrier, something inside the list, the list itself, or
		/// anything the hook reports.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try 
			{
				if(this.OID == nOid)
					return (true);

				if(_fieldTrayReserves != null)
				{
					if(((InternalIObject)_fieldTrayReserves).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					else if(((IObject)_fieldTrayReserves).OID == nOid)
					{
						return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			} 
			catch( Exception ex ) 
			{
				C.Logger.DoLog("Carrier.InternalIsReferencedInHierarchy(): Got exception!", C.Logger.LogLevel.ERROR, ex, new object[] { });
				throw;
			}
		}

		#endregion
	}
}
#pragma warning restore 1591
