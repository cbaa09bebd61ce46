/*
 * Keeps a client-side proxy of one station location in step with a remote service and exposes its
 * attachable head, five camera slots, nozzle changer dictionary, table insert and table. Every
 * remote operation goes through GetChannel() inside the same retry loop: it checks the session's
 * alive flag, calls the service, and hands CommunicationException and SocketException to
 * ReliableChannelHelper, while writes and creations run inside a TransactionScope that commits
 * after the loop. Server data enters through LoadData, which reuses or creates child proxies and
 * reconciles the nozzle changers, and pushed changes enter through the Process*Notification
 * methods. Setters record the previous value with RollbackManager so that IUndo.Undo can swap it
 * back, and the Internal* methods walk the children in one fixed order for searches and hierarchy
 * collection.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Represents a station location with its head, cameras, nozzle changers, table insert and table.
	/// </summary>
	[Serializable]
	public sealed class StationLocation : NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
	{
		#region Construction
		/// <summary>
		/// Constructor for creating a new StationLocation object.
		/// <para>When the constructors are invoked a transaction is started to carry out
		/// associated object checks and object creation. The transaction has a commit at the end of the constructor.
		/// There is no facility to rollback the transaction.</para>
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationLocation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public StationLocation(AttachableHead objAttachableHead,Camera objFlipChipCamera,Camera objCoplanCamera,Camera objComponentSensor,Camera objStationaryComponentCamera,Camera objHeadMountedComponentCamera,Table objTable)
		{
			// The guard skips the string work when debug logging is off; the message is logged as
			// written, with no arguments substituted.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation(objAttachableHead==null?0:objAttachableHead.OID,objFlipChipCamera==null?0:objFlipChipCamera.OID,objCoplanCamera==null?0:objCoplanCamera.OID,objComponentSensor==null?0:objComponentSensor.OID,objStationaryComponentCamera==null?0:objStationaryComponentCamera.OID,objHeadMountedComponentCamera==null?0:objHeadMountedComponentCamera.OID,objTable==null?0:objTable.OID)");
			}

			// The scope covers the whole create-and-load sequence. Commit is reached only when the
			// retry loop ends without a rethrown exception; if an exception leaves the using
			// block, the scope is disposed without Commit.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// nConnectionRetry is shared by reference with ReliableChannelHelper, so both the
				// liveness check and the error handler can advance it. The loop ends in one of
				// three ways: a successful service call reaches break, the counter reaches
				// SessionInstance.MaxNumberOfRetryAttempts, or a non-communication exception is
				// rethrown.
				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// When the session knows the service is down and is not in its
						// initializing phase, this pass only runs the liveness check. The real
						// call waits for a later pass. While the session is initializing, the call
						// is attempted even though the service is not marked alive.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							// The request object carries only references to the related objects.
							// Each non-null argument is turned into a new contract object that
							// holds nothing but the OID, and null arguments leave the matching
							// member unset.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation objStationLocationData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation();
							if (objAttachableHead != null)
								objStationLocationData.AttachableHead = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead {OID = objAttachableHead.OID};
							if (objFlipChipCamera != null)
								objStationLocationData.FlipChipCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objFlipChipCamera.OID};
							if (objCoplanCamera != null)
								objStationLocationData.CoplanCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objCoplanCamera.OID};
							if (objComponentSensor != null)
								objStationLocationData.ComponentSensor = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objComponentSensor.OID};
							if (objStationaryComponentCamera != null)
								objStationLocationData.StationaryComponentCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objStationaryComponentCamera.OID};
							if (objHeadMountedComponentCamera != null)
								objStationLocationData.HeadMountedComponentCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objHeadMountedComponentCamera.OID};
							// Table is sent as a bare OID, not as a nested contract object. This
							// matches LoadData, which reads data.Table into the _fieldTableId
							// coupler rather than building a child proxy.
							if (objTable != null)
								objStationLocationData.Table = objTable.OID;
							
							// The service returns the created object's full data contract.
							// LoadData then assigns this proxy's OID, registers it in the object
							// cache and builds the child proxies from that returned data, not from
							// the arguments.
							LoadData(GetChannel().CreateWithInitialData(objStationLocationData));
							// Marking the session alive after a successful round trip lets later
							// retry loops skip ForceCheckAlive and call the service straight away.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						// Transport failures do not leave the loop directly. The helper gets the
						// counter by reference, so whether another attempt follows depends on what
						// it does to nConnectionRetry.
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	// Any other exception is logged at error level and rethrown. This abandons
                    	// the retry loop and leaves the transaction scope uncommitted.
                    	Logger.DoLog("StationLocation(ProxyBiz.AttachableHead objAttachableHead,ProxyBiz.Camera objFlipChipCamera,ProxyBiz.Camera objCoplanCamera,ProxyBiz.Camera objComponentSensor,ProxyBiz.Camera objStationaryComponentCamera,ProxyBiz.Camera objHeadMountedComponentCamera,ProxyBiz.Table objTable): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				// The commit closes the transaction opened at the start of the constructor; per
				// the summary above, no rollback path is offered.
				transactionScope.Commit();
			}
			
		}

		/// <summary>
		/// Constructor for creating a new StationLocation object.
		/// <para>When the constructors are invoked a transaction is started to carry out
		/// associated object checks and object creation. The transaction has a commit at the end of the constructor.
		/// There is no facility to rollback the transaction.</para>
		/// </summary>
		/// <param name="session">Session for connection to SIPLACE Pro SPI adapter.</param>
		public StationLocation(AttachableHead objAttachableHead,Camera objFlipChipCamera,Camera objCoplanCamera,Camera objComponentSensor,Camera objStationaryComponentCamera,Camera objHeadMountedComponentCamera,Table objTable, Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation(objAttachableHead==null?0:objAttachableHead.OID,objFlipChipCamera==null?0:objFlipChipCamera.OID,objCoplanCamera==null?0:objCoplanCamera.OID,objComponentSensor==null?0:objComponentSensor.OID,objStationaryComponentCamera==null?0:objStationaryComponentCamera.OID,objHeadMountedComponentCamera==null?0:objHeadMountedComponentCamera.OID,objTable==null?0:objTable.OID)");
			}

			// Same sequence as the obsolete constructor. The difference is that base(session)
			// binds SessionInstance to the given session, so the transaction, retry limits and
			// channel all belong to that adapter connection.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							// The request is built the same way: one OID-only contract object per
							// non-null related object, and the table as a bare OID.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation objStationLocationData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation();
							if (objAttachableHead != null)
								objStationLocationData.AttachableHead = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead {OID = objAttachableHead.OID};
							if (objFlipChipCamera != null)
								objStationLocationData.FlipChipCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objFlipChipCamera.OID};
							if (objCoplanCamera != null)
								objStationLocationData.CoplanCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objCoplanCamera.OID};
							if (objComponentSensor != null)
								objStationLocationData.ComponentSensor = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objComponentSensor.OID};
							if (objStationaryComponentCamera != null)
								objStationLocationData.StationaryComponentCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objStationaryComponentCamera.OID};
							if (objHeadMountedComponentCamera != null)
								objStationLocationData.HeadMountedComponentCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera {OID = objHeadMountedComponentCamera.OID};
							if (objTable != null)
								objStationLocationData.Table = objTable.OID;
							
							// The returned contract, not the arguments, fills this proxy through
							// LoadData.
							LoadData(GetChannel().CreateWithInitialData(objStationLocationData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	Logger.DoLog("StationLocation(ProxyBiz.AttachableHead objAttachableHead,ProxyBiz.Camera objFlipChipCamera,ProxyBiz.Camera objCoplanCamera,ProxyBiz.Camera objComponentSensor,ProxyBiz.Camera objStationaryComponentCamera,ProxyBiz.Camera objHeadMountedComponentCamera,ProxyBiz.Table objTable, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Resolves the dictionary that holds this station location under its Location key.
		/// Location, StationSetup, Station and StationType are all derived by walking up from here.
		/// </summary>
		private DictionaryProxy<Location, StationLocation> StationLocationsParent
		{
			get
			{
				// The as-cast yields null when the parent is missing or is not a Location-keyed
				// dictionary of station locations. In that case the miss is logged and null is
				// returned instead of throwing.
				DictionaryProxy<Location, StationLocation> stationLocations = Parent as DictionaryProxy<Location, StationLocation>;
				if (stationLocations == null)
				{
					Logger.DoLog("Could not get Parent Collection. Maybe this instance was removed? this: {0}", this);
				}
				return stationLocations;
			}
		}

		/// <summary>
		/// Returns the Location key of this StationLocation in its parent collection, or null if not found.
		/// </summary>
		public Location Location => StationLocationsParent?.KeyFromValue(this);

		/// <summary>
		/// Returns the parent Station Setup of this StationLocation, or null if not found.
		/// </summary>
		public StationSetup StationSetup
		{
			// Goes up two levels: from this object to its containing dictionary, then to that
			// dictionary's parent. A missing dictionary returns null without a log entry of its
			// own here, because StationLocationsParent has already logged it.
			get
			{
				StationSetup setup = null;
				if (StationLocationsParent != null)
				{
					// The property StationLocationsParent is evaluated again here, so a second log
					// line is written if the parent disappeared in between. The cast yields null
					// when the grandparent is not a StationSetup.
					setup = StationLocationsParent?.Parent as StationSetup;
					if (setup == null)
					{
						Logger.DoLog("Could not get StationSetup (parent of this parent) of this: {0}", this);
					}
				}

				return setup;
			}
		}

		/// <summary>
		/// Returns the parent Station of this StationLocation, or null if not found.
		/// </summary>
		public Station Station => StationSetup?.Station;

		/// <summary>
		/// Each step in the chain uses null propagation, so a missing parent, setup or station
		/// gives a null StationType rather than an exception.
		/// </summary>
		public StationType StationType => Station?.Type;

		#endregion // Construction
		#region BusinessRules

		/// <summary>
		/// Business-rule hooks run after the matching remote call has committed. They exist because
		/// the service may change this object's state as a side effect, so BusinessRuleReload is
		/// used to bring the local copy back in line.
		/// </summary>
		private void OnAssignTableBusinessRuleCheck(Table newVal)
		{
			BusinessRuleReload();
		}

		private void OnRemoveNozzleChangerOnRowBusinessRuleCheck(int nRow)
		{
			BusinessRuleReload();
		}

		/// <summary>
		/// The service's boolean result is returned unchanged after the reload, so callers of
		/// RemoveInvalidNozzleChangers see exactly what the service reported.
		/// </summary>
		private bool OnRemoveInvalidNozzleChangersBusinessRuleCheck(bool ret)
		{
			BusinessRuleReload();
			return ret;
		}

		/// <summary>
		/// No post-processing is done for the mount offset; the proxy returned by the caller is
		/// passed straight through.
		/// </summary>
		private Point2d OnGetFeederTableSpecificMountOffsetBusinessRuleCheck(Point2d proxyReturn, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType iFeederType)
		{
			return proxyReturn;
		}

		#endregion //BusinessRules
		/// <summary>
		/// Finds the station location that shares a gantry with this one. The search applies only
		/// when the gantry list has exactly one gantry; otherwise null is returned. For example, if
		/// the gantry has locations A (this one) and B, the result is the StationLocation stored
		/// under B in StationSetup.StationLocations.
		/// </summary>
		public StationLocation GetAssociatedStationLocation()
		{
			// The Location property is read once into a local, because each read walks the parent
			// chain again and may log.
			Location location = Location;
			if (location?.Parent != null)
			{
				// The gantry is the location's grandparent: the location sits in a collection
				// whose parent is the Gantry.
				Gantry gantry = location.Parent.Parent as Gantry;
				if (gantry != null)
				{
					// The gantry's own parent must be a gantry list; its size decides whether this
					// lookup applies.
					ListProxy<Gantry> gantryList = gantry.Parent as ListProxy<Gantry>;
					if (gantryList != null)
					{
						// With more than one gantry in the list, nothing is searched and null is
						// returned without a log message.
						if (gantryList.Count == 1)
						{
							// Locations are scanned in gantry order, and the first location with a
							// different OID that is found in the setup's dictionary is returned.
							// When a location is not found there, the miss is logged and the scan
							// continues.
							foreach (Location associatedLocation in gantry.Locations)
							{
								if(associatedLocation.OID != location.OID)
								{
									StationLocation associatedStationLocation;
									// TryGetValue keys on the Location object from the gantry, so
									// the match depends on how the dictionary compares Location
									// keys.
									if (StationSetup.StationLocations.TryGetValue(associatedLocation, out associatedStationLocation))
									{
										return associatedStationLocation;
									}
									else
									{
										Logger.DoLog("Associated Location was not found in StationSetup.StationLocations collection of this: {0}", this);
									}
								}
							}
							// Reached when no other location of the gantry mapped to a station
							// location. This includes a gantry whose only location is this one.
							Logger.DoLog("Could not get Location in Gantry.Locations of this: {0}", this);
						}
					}
					else
					{
						Logger.DoLog("Could not get List<Gantry> of this: {0}", this);
					}
				}
				else
				{
					Logger.DoLog("Could not get Gantry of this: {0}", this);
				}
			}
			return null;
		}

		#region Serialization
		/// <summary>
		/// Runs after binary deserialization, when the serialized object graph has no live session.
		/// The proxy is attached to the session that is currently being used for deserialization
		/// before anything looks it up.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Resource objects are registered in the session's static non-server cache under their
			// OID, so later lookups by OID return this deserialized instance.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID,this);
			}
			// Parent links are restored last, after the session is set. This ordering matters for
			// navigation such as StationLocationsParent, which relies on Parent.
			SetParentsAfterDeserialization();
		}
		#endregion

		#region InternalConstruction
		/// <summary>
		/// Constructor for creating a new StationLocation object.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationLocation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public StationLocation()
		{
			// Unlike the four-argument constructors, this one opens no transaction: the service
			// creates an empty object and LoadData fills this proxy from the returned contract.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation()");
			}

			int nConnectionRetry = 0;
			while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
					}
					else
					{
						// Create takes no initial data, so every child reference and the nozzle
						// changer dictionary come from whatever the service returns.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
				}
				catch (Exception e)
				{
                	Logger.DoLog("StationLocation(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}			
		}

		/// <summary>
		/// Constructor for creating a new StationLocation object.
		/// </summary>
		public StationLocation(Session session) : base(session)
		{
			// Same flow as the obsolete parameterless constructor, but base(session) ties
			// SessionInstance to the given session before the first service call.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation()");
			}
			int nConnectionRetry = 0;
			while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
				}
				catch (Exception e)
				{
                	Logger.DoLog("StationLocation(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}			
		}
		/// <summary>
		/// Internal constructor for creating a StationLocation object from the Proxy.
		/// </summary>
		internal StationLocation(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Session session) : base(session)
		{
			// Builds a proxy from data the service has already delivered, for example as part of a
			// parent's payload. No service call is made, and the new object is added to the
			// parent's server-object sub-object cache after loading.
			SetParent(parent, true);
			LoadData(data);	
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Internal constructor for creating a StationLocation object from the Proxy.
		/// </summary>
		internal StationLocation(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session) : base(session)
		{
			// Variant used when the association id is known. SetParent gets false here, where the
			// previous constructor passes true, and _aid is set after loading.
			// OnUpdatedAssociation later sends _aid back to the service.
			SetParent(parent, false);
			LoadData(data);	
			this._aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Internal constructor for creating a StationLocation object from the Proxy Create Notification.
		/// </summary>
		internal StationLocation(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
		{
			// Builds the proxy from a create notification rather than from a data contract. The
			// base constructor receives the notification, and any attached update notification is
			// applied at once through ProcessUpdateNotification.
			SetParent(parent,false);
			UpdateObjectType(ObjectType.StationLocation);
			if(notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// An empty nozzle changer dictionary is created because no contract data is available.
			// The single false entry is the configuration list the DictionaryProxy constructor
			// takes.
			var dictionaryParams = new System.Collections.Generic.List<bool> {false};
			this._fieldNozzleChangers = new DictionaryProxy<int, NozzleChanger>(SessionInstance, this, AssociationId.StationLocation_m_spNozzleChangers, false, dictionaryParams);
			// Wiring the three events means that adding, removing or clearing entries from client
			// code is forwarded to the service by the OnNozzleChangers* handlers.
			this._fieldNozzleChangers.DictionaryAdding += OnNozzleChangersAdding;
			this._fieldNozzleChangers.DictionaryRemoving += OnNozzleChangersRemoving;
			this._fieldNozzleChangers.DictionaryClearing += OnNozzleChangersClearing;
			// IsLoaded is set to true by hand because LoadData never runs in this path.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Internal constructor for creating a StationLocation object for New Proxy Object Action.
		/// </summary>
		internal StationLocation(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session) : base(session)
		{
			// Creates an empty, non-loaded-from-server proxy for a new object action. It gets the
			// same event-wired nozzle changer dictionary as the notification constructor, and
			// stores the association id without any service call.
			SetParent(parent, false);
			UpdateObjectType(ObjectType.StationLocation);
			var dictionaryParams = new System.Collections.Generic.List<bool> {false};
			this._fieldNozzleChangers = new DictionaryProxy<int, NozzleChanger>(SessionInstance, this, AssociationId.StationLocation_m_spNozzleChangers, false, dictionaryParams);
			this._fieldNozzleChangers.DictionaryAdding += OnNozzleChangersAdding;
			this._fieldNozzleChangers.DictionaryRemoving += OnNozzleChangersRemoving;
			this._fieldNozzleChangers.DictionaryClearing += OnNozzleChangersClearing;
			this._aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Entry point used by base-class code that holds only the generic data contract. Contracts
		/// of another type are ignored without any message.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation objStationLocationData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation;
			if(objStationLocationData != null)
			{
				LoadData(objStationLocationData);
			}
		}
		

		/// <summary>
		/// Copies a station-location data contract into this proxy. It reuses child proxies whose
		/// OID and object type match, creates or looks up the rest, and reconciles the nozzle
		/// changer dictionary with the contract's keys. The whole load runs under LockObject.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation data)
		{
			// The lock serialises concurrent loads of the same proxy, for example a Reload racing
			// a notification-driven load, so the field updates below are not interleaved.
			lock (LockObject)
			{
				// A resource object that has been loaded once is never reloaded. Reload and
				// LoadDataFromBase therefore have no effect on such objects after the first load.
				if (IsLoaded && IsResourceObject) return;
				Logger.DoLog("Loading StationLocation with OID: {0}", data.OID);
				// IsLoaded stays false while the fields are being replaced and is set back to true
				// only at the end. If an exception interrupts the load, the flag is left false.
				IsLoaded = false;
				// Check whether we are remapping the OID of this object
				if(data.OID < 0)
				{
					// A negative OID is a temporary client-side id. When the session has recorded
					// a mapping for it, the contract's OID is rewritten in place before it is
					// used. For example, if MapOids maps -3 to 1042, the proxy becomes OID 1042.
					// Unmapped negative ids are kept as they are.
					if(SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// The OID is set and the object is cached before base.LoadData and before the
				// children are built, so children created below can already find this parent by
				// OID.
				SetOid(data.OID);
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				
				// The base class loads the shared object fields first; the station-location
				// specific members follow.
				base.LoadData(data);

				// For each single-valued child, the existing proxy is refreshed in place only when
				// both OID and object type match the contract. Otherwise the proxy is looked up or
				// created, with this object as parent and the association id of the member.
				if (data.AttachableHead != null)
				{
					if (_fieldAttachableHead != null &&
						_fieldAttachableHead.OID == data.AttachableHead.OID &&
						(int)_fieldAttachableHead.ObjectType == data.AttachableHead.ObjectType_Int)
						_fieldAttachableHead.LoadData(data.AttachableHead);
					else
						_fieldAttachableHead = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead>(SessionInstance, data.AttachableHead, this, AssociationId.StationLocation_m_spAttachableHead, false);
				}
				else
				{
					// A null member in the contract clears the local reference without detaching
					// the old child from any cache.
					_fieldAttachableHead = null;
				}  
				if (data.FlipChipCamera != null)
				{
					if (_fieldFlipChipCamera != null &&
						_fieldFlipChipCamera.OID == data.FlipChipCamera.OID &&
						(int)_fieldFlipChipCamera.ObjectType == data.FlipChipCamera.ObjectType_Int)
						_fieldFlipChipCamera.LoadData(data.FlipChipCamera);
					else
						_fieldFlipChipCamera = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, data.FlipChipCamera, this, AssociationId.StationLocation_m_spFlipChipCamera, false);
				}
				else
				{
					_fieldFlipChipCamera = null;
				}  
				if (data.CoplanCamera != null)
				{
					if (_fieldCoplanCamera != null &&
						_fieldCoplanCamera.OID == data.CoplanCamera.OID &&
						(int)_fieldCoplanCamera.ObjectType == data.CoplanCamera.ObjectType_Int)
						_fieldCoplanCamera.LoadData(data.CoplanCamera);
					else
						_fieldCoplanCamera = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, data.CoplanCamera, this, AssociationId.StationLocation_m_spCoplanCamera, false);
				}
				else
				{
					_fieldCoplanCamera = null;
				}  
				if (data.ComponentSensor != null)
				{
					if (_fieldComponentSensor != null &&
						_fieldComponentSensor.OID == data.ComponentSensor.OID &&
						(int)_fieldComponentSensor.ObjectType == data.ComponentSensor.ObjectType_Int)
						_fieldComponentSensor.LoadData(data.ComponentSensor);
					else
						_fieldComponentSensor = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, data.ComponentSensor, this, AssociationId.StationLocation_m_spComponentSensor, false);
				}
				else
				{
					_fieldComponentSensor = null;
				}  
				if (data.StationaryComponentCamera != null)
				{
					if (_fieldStationaryComponentCamera != null &&
						_fieldStationaryComponentCamera.OID == data.StationaryComponentCamera.OID &&
						(int)_fieldStationaryComponentCamera.ObjectType == data.StationaryComponentCamera.ObjectType_Int)
						_fieldStationaryComponentCamera.LoadData(data.StationaryComponentCamera);
					else
						_fieldStationaryComponentCamera = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, data.StationaryComponentCamera, this, AssociationId.StationLocation_m_spStationaryComponentCamera, false);
				}
				else
				{
					_fieldStationaryComponentCamera = null;
				}  
				if (data.HeadMountedComponentCamera != null)
				{
					if (_fieldHeadMountedComponentCamera != null &&
						_fieldHeadMountedComponentCamera.OID == data.HeadMountedComponentCamera.OID &&
						(int)_fieldHeadMountedComponentCamera.ObjectType == data.HeadMountedComponentCamera.ObjectType_Int)
						_fieldHeadMountedComponentCamera.LoadData(data.HeadMountedComponentCamera);
					else
						_fieldHeadMountedComponentCamera = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, data.HeadMountedComponentCamera, this, AssociationId.StationLocation_m_spHeadMountedComponentCamera, false);
				}
				else
				{
					_fieldHeadMountedComponentCamera = null;
				}  

				// The first load builds the dictionary from scratch. Later loads reconcile it so
				// that existing NozzleChanger proxies keep their identity when their keys survive.
				if (_fieldNozzleChangers == null)
				{
					var dictionaryParams = new System.Collections.Generic.List<bool> {false};
					// A resource-object dictionary is created without an association id and
					// without the change events, so edits to it are not sent to the service.
					if (IsResourceObject)
					{
						this._fieldNozzleChangers = new DictionaryProxy<int, NozzleChanger>(SessionInstance, this, false, dictionaryParams);
					}
					else
					{
						// The non-resource dictionary carries the association id and forwards add,
						// remove and clear operations to the service through the three handlers.
						this._fieldNozzleChangers = new DictionaryProxy<int, NozzleChanger>(SessionInstance, this, AssociationId.StationLocation_m_spNozzleChangers, false, dictionaryParams);
						this._fieldNozzleChangers.DictionaryAdding += OnNozzleChangersAdding;
						this._fieldNozzleChangers.DictionaryRemoving += OnNozzleChangersRemoving;
						this._fieldNozzleChangers.DictionaryClearing += OnNozzleChangersClearing;
					}
					// A null NozzleChangers member in the contract leaves the new dictionary
					// empty.
					if (data.NozzleChangers != null)
					{
						foreach (System.Collections.Generic.KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger> keyValuePair in data.NozzleChangers)
						{
							// Dictionary keys are plain ints taken from the contract; each value
							// is resolved through the object cache with the dictionary itself as
							// parent.
							Int32 nKeyNozzleChangers = keyValuePair.Key; int ix = nKeyNozzleChangers;
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger objValueNozzleChangers = keyValuePair.Value;
							Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger instanceNozzleChangers = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger>(SessionInstance, objValueNozzleChangers, this._fieldNozzleChangers, AssociationId.StationLocation_m_spNozzleChangers, false);
							// AddInternal is the internal add path; it is used so that loading
							// server data is not forwarded back to the service as a new addition.
							this._fieldNozzleChangers.AddInternal(ix, instanceNozzleChangers, -1);
						}
					}
				}
				else
				{
					// When the contract has nozzle changers, the local dictionary is reconciled
					// key by key. When it has none, the else branch clears the local dictionary
					// completely.
					if (data.NozzleChangers != null)
					{
						System.Collections.Generic.Dictionary<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger> theDataDictionaryNozzleChangers;
						// The helper returns the entries that the loop below removes after the add
						// pass, and fills theDataDictionaryNozzleChangers, whose keys decide
						// whether an existing key is replaced.
						System.Collections.Generic.Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger> removeDictionaryNozzleChangers = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<Int32, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger>(_fieldNozzleChangers, data.NozzleChangers, out theDataDictionaryNozzleChangers);
						foreach (System.Collections.Generic.KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger> keyValuePair in data.NozzleChangers)
						{
							Int32 nKeyNozzleChangers = keyValuePair.Key; int ix = nKeyNozzleChangers;
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger objValueNozzleChangers = keyValuePair.Value;
							Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger instanceNozzleChangers = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger>(SessionInstance, objValueNozzleChangers, this._fieldNozzleChangers, AssociationId.StationLocation_m_spNozzleChangers, false);
							// For example, with local keys {1, 2} and contract keys {2, 4}: key 4
							// is missing locally and is added. Key 2 exists and, if it is in
							// theDataDictionaryNozzleChangers, its entry is replaced by removing
							// and re-adding it under the same key.
							if (!_fieldNozzleChangers.ContainsKey(ix))
							{
								this._fieldNozzleChangers.AddInternal(ix, instanceNozzleChangers, -1);
							}
							else if (theDataDictionaryNozzleChangers.ContainsKey(ix))
							{
								// key is same, remove and add.
								this._fieldNozzleChangers.RemoveInternal(ix);
								// Re-adding under the same key stores the instance just resolved
								// from the contract, which may be a different proxy object than
								// before.
								this._fieldNozzleChangers.AddInternal(ix, instanceNozzleChangers, -1);
							}
						}
						// Removal of the collected entries happens only after all contract keys
						// have been added or replaced.
						foreach (System.Collections.Generic.KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger> keyValuePair in removeDictionaryNozzleChangers)
						{
							this._fieldNozzleChangers.RemoveInternal(keyValuePair.Key);
						}

						// Each removed instance that is not null is then given the dictionary as
						// parent again and re-registered in its sub-object cache.
						foreach (System.Collections.Generic.KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger> keyValuePair in removeDictionaryNozzleChangers)
						{
							if (keyValuePair.Value != null)
							{
								keyValuePair.Value.SetParent(this._fieldNozzleChangers, false);
								keyValuePair.Value.AddToServerObjectSubObjectCache(this._fieldNozzleChangers);
							}
						}
					}
					else
					{
						// ClearInternal, like the other internal calls, changes only the local
						// dictionary and does not raise the clearing handler that calls the
						// service.
						this._fieldNozzleChangers.ClearInternal();
					}
				}

				// Table insert follows the same reuse-or-create rule as the head and cameras, with
				// its own association id.
				if (data.TableInsert != null)
				{
					if (_fieldTableInsert != null &&
						_fieldTableInsert.OID == data.TableInsert.OID &&
						(int)_fieldTableInsert.ObjectType == data.TableInsert.ObjectType_Int)
						_fieldTableInsert.LoadData(data.TableInsert);
					else
						_fieldTableInsert = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableInsert, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert>(SessionInstance, data.TableInsert, this, AssociationId.StationLocation_m_spTableInsert, false);
				}
				else
				{
					_fieldTableInsert = null;
				}  
				// Only the table OID is kept, in the coupler. Setting _fieldTable to null makes
				// the Table getter resolve the proxy lazily from the new OID, so a table changed
				// on the server is not served from the old reference.
				_fieldTableId.SetOID(data.Table, SessionInstance);
				_fieldTable = null;

				// Resource objects are additionally registered in the static non-server cache
				// under their final OID; OnDeserialization registers them the same way.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID,this);
				}
				// The object type is set after the members are loaded, and OnLoadDataComplete runs
				// after that, so the hook sees a fully loaded proxy.
				UpdateObjectType(ObjectType.StationLocation);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Re-fetches this object by its OID, parent id and server object id and pushes the result
		/// through LoadData. Because LoadData returns early for loaded resource objects, reloading
		/// such an object leaves it unchanged.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation.Reload()");
			}

			int nConnectionRetry = 0;
			while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
					}
					else
					{
						// The three identifiers passed here are the same triple every channel call
						// in this class uses to address this object on the service.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
				}
				catch (Exception e)
				{
                	Logger.DoLog("StationLocation.Reload(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}						
		}


		/// <summary>
		/// Runs when client code adds to the nozzle changer dictionary. The addition is sent to the
		/// service as key plus NozzleChanger OID inside its own transaction. If the service call
		/// throws, the exception propagates to the dictionary and the transaction is not committed.
		/// </summary>
		private int OnNozzleChangersAdding(object sender, DictionaryChangeArgs args)
		{
			int retVal = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The added value must belong to this proxy's session; the check runs before any
				// service call.
				ValidateObjectSessionInstances(args.Value);
				// args.Key and args.Value are cast to int and NozzleChanger; a value of any other
				// type throws InvalidCastException before the call.
				GetChannel().NozzleChangersAdd(OID, ParentId, ServerObjectId, (int)args.Key, ((NozzleChanger) args.Value).OID);
				transactionScope.Commit();
			}
			// Every handler returns -1 whatever the outcome; the dictionary receives no other
			// result from them.
			return retVal;
		}

		/// <summary>
		/// Forwards a removal by key only. The service locates the changer from the key on this
		/// object's dictionary.
		/// </summary>
		private int OnNozzleChangersRemoving(object sender, DictionaryChangeArgs args)
		{
			int retVal = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().NozzleChangersRemove(OID, ParentId, ServerObjectId, (int)args.Key);
				transactionScope.Commit();
			}
			return retVal;
		}

		/// <summary>
		/// Forwards a clear as one call that covers every key, not as one call per entry.
		/// </summary>
		private int OnNozzleChangersClearing(object sender, DictionaryChangeArgs args)
		{
			int retVal = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().NozzleChangersClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			return retVal;
		}

		#endregion //InternalConstruction

		#region Properties
		//--------------------------------------------------
		// Fields and Collections
		//--------------------------------------------------
		 // object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead _fieldAttachableHead;
		/// <summary>
		/// Head reference with a full remote setter. Setting the same instance again returns at
		/// once. Otherwise the service is updated, the old value is recorded for undo, and the new
		/// head is parented to this location and cached under it.
		/// </summary>
		[Documentation("Link to an attachable head object.  A head is a component-handling mechanism that uses cameras and nozzles.  The head 'picks up' components from feeders via its nozzles and then places them on the board.   SIPLACE machines have three types of heads: Revolver-6 (with 6 segments), Revolver-12 (with 12 segments), and IC (Pick and Place).  Nozzles are assigned to head segments for component processing.   Different stations can have different types of heads (which makes them 'attachable'):  F4: Rev-12 and IC  F5-6: Rev-6, and IC  S20/S23/HS50: Rev-12")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead AttachableHead
		{
			get
			{
				return this._fieldAttachableHead;
			}
			set
			{
				// Equals on the current head short-circuits repeat assignments. When both the
				// current head and value are null, this check does not apply and the null is still
				// sent to the service.
				if (this._fieldAttachableHead != null && this._fieldAttachableHead.Equals(value))
					return;
				// The session check on the new value runs before the transaction opens, so
				// assigning a head from another session fails without any service traffic.
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								// The outgoing head is detached from the sub-object cache and its
								// parent cleared before the service call. The reference comparison
								// skips this when the same instance is assigned again.
								if (this._fieldAttachableHead != null && (object)this._fieldAttachableHead != value)
								{
									this._fieldAttachableHead.RemoveFromSubObjectCacheAndSetParentNull();
								}
								if (value != null)
								{
									// The service is told the new head's OID first. If this call
									// throws, the local field still holds the old head, because
									// the lines below are not reached.
									GetChannel().set_AttachableHead(OID, ParentId, ServerObjectId, value.OID);
									// RollbackManager.Set receives the old head before the field
									// is overwritten. IUndo.Undo later swaps this stored value
									// back in.
									RollbackManager.Set(this._fieldAttachableHead, PropertyId.StationLocation_AttachableHead, this);
									this._fieldAttachableHead = value;
									// Parenting and caching make the head reachable from this
									// location, for example through InternalFindObject and the
									// cache-based lookups.
									this._fieldAttachableHead.SetParent(this, false);
									this._fieldAttachableHead.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									// Null is sent explicitly so that the service unlinks the
									// head. The old value is still recorded for undo, then the
									// field is cleared.
									GetChannel().set_AttachableHead(OID, ParentId, ServerObjectId, null);
									RollbackManager.Set(this._fieldAttachableHead, PropertyId.StationLocation_AttachableHead, this);
									this._fieldAttachableHead = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:ProxyBiz.AttachableHead AttachableHead: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					// One commit covers the service call and the rollback record together.
					transactionScope.Commit();
				}
			}
		}

		 // object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera _fieldFlipChipCamera;
		/// <summary>
		/// Flip chip camera slot: same setter sequence as AttachableHead, with its own channel
		/// method and PropertyId.StationLocation_FlipChipCamera as the undo key.
		/// </summary>
		[Documentation("Stations may possess multiple cameras, but only one IC/Flip Chip camera.  Use this property to link to an existing IC/Flip Chip camera object.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera FlipChipCamera
		{
			get
			{
				return this._fieldFlipChipCamera;
			}
			set
			{
				if (this._fieldFlipChipCamera != null && this._fieldFlipChipCamera.Equals(value))
					return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								if (this._fieldFlipChipCamera != null && (object)this._fieldFlipChipCamera != value)
								{
									this._fieldFlipChipCamera.RemoveFromSubObjectCacheAndSetParentNull();
								}
								if (value != null)
								{
									// The remote call comes before the rollback record and the
									// field change, as in the head setter.
									GetChannel().set_FlipChipCamera(OID, ParentId, ServerObjectId, value.OID);
									RollbackManager.Set(this._fieldFlipChipCamera, PropertyId.StationLocation_FlipChipCamera, this);
									this._fieldFlipChipCamera = value;
									this._fieldFlipChipCamera.SetParent(this, false);
									this._fieldFlipChipCamera.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									GetChannel().set_FlipChipCamera(OID, ParentId, ServerObjectId, null);
									RollbackManager.Set(this._fieldFlipChipCamera, PropertyId.StationLocation_FlipChipCamera, this);
									this._fieldFlipChipCamera = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:ProxyBiz.Camera FlipChipCamera: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		 // object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera _fieldCoplanCamera;
		/// <summary>
		/// Coplanarity camera slot. The setter mirrors the head setter: check for a repeat value,
		/// check the session, detach the old camera, call the service, record the rollback value,
		/// attach the new camera.
		/// </summary>
		[Documentation("Stations may possess multiple cameras, but only one coplanarity camera.  Use this property to link to an existing coplanarity camera object.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera CoplanCamera
		{
			get
			{
				return this._fieldCoplanCamera;
			}
			set
			{
				if (this._fieldCoplanCamera != null && this._fieldCoplanCamera.Equals(value))
					return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								if (this._fieldCoplanCamera != null && (object)this._fieldCoplanCamera != value)
								{
									this._fieldCoplanCamera.RemoveFromSubObjectCacheAndSetParentNull();
								}
								if (value != null)
								{
									// The undo key PropertyId.StationLocation_CoplanCamera is the
									// one Undo switches on to restore this field.
									GetChannel().set_CoplanCamera(OID, ParentId, ServerObjectId, value.OID);
									RollbackManager.Set(this._fieldCoplanCamera, PropertyId.StationLocation_CoplanCamera, this);
									this._fieldCoplanCamera = value;
									this._fieldCoplanCamera.SetParent(this, false);
									this._fieldCoplanCamera.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									GetChannel().set_CoplanCamera(OID, ParentId, ServerObjectId, null);
									RollbackManager.Set(this._fieldCoplanCamera, PropertyId.StationLocation_CoplanCamera, this);
									this._fieldCoplanCamera = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:ProxyBiz.Camera CoplanCamera: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		 // object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera _fieldComponentSensor;
		/// <summary>
		/// Component sensor slot; it holds a Camera proxy, and its setter follows the same sequence
		/// with its own channel call and undo key.
		/// </summary>
		[Documentation("Links to a component sensor object.  A component sensor is one of four types of placement station cameras, developed for 12 nozzle heads, whose main role is to check for the following conditions: for the presence of a component, if the component is of the wrong type or if the correct component is in the wrong position, and to improve the 0201 component pickup rate.The component cameras in the head are not replaced by the component sensor. Instead, component sensor is implemented analogous to the component camera. Both the cameras and the BE sensor work together.The component sensor does not have to be mounted on all portals of the station.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera ComponentSensor
		{
			get
			{
				return this._fieldComponentSensor;
			}
			set
			{
				if (this._fieldComponentSensor != null && this._fieldComponentSensor.Equals(value))
					return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								if (this._fieldComponentSensor != null && (object)this._fieldComponentSensor != value)
								{
									this._fieldComponentSensor.RemoveFromSubObjectCacheAndSetParentNull();
								}
								if (value != null)
								{
									// Old value recorded before overwrite, as in the other camera
									// setters.
									GetChannel().set_ComponentSensor(OID, ParentId, ServerObjectId, value.OID);
									RollbackManager.Set(this._fieldComponentSensor, PropertyId.StationLocation_ComponentSensor, this);
									this._fieldComponentSensor = value;
									this._fieldComponentSensor.SetParent(this, false);
									this._fieldComponentSensor.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									GetChannel().set_ComponentSensor(OID, ParentId, ServerObjectId, null);
									RollbackManager.Set(this._fieldComponentSensor, PropertyId.StationLocation_ComponentSensor, this);
									this._fieldComponentSensor = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:ProxyBiz.Camera ComponentSensor: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		 // object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera _fieldStationaryComponentCamera;
		/// <summary>
		/// Stationary component camera slot; same transaction, retry and rollback sequence as the
		/// other camera setters.
		/// </summary>
		[Documentation("The component camera, which is assembled stationary at the station location.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera StationaryComponentCamera
		{
			get
			{
				return this._fieldStationaryComponentCamera;
			}
			set
			{
				if (this._fieldStationaryComponentCamera != null && this._fieldStationaryComponentCamera.Equals(value))
					return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								if (this._fieldStationaryComponentCamera != null && (object)this._fieldStationaryComponentCamera != value)
								{
									this._fieldStationaryComponentCamera.RemoveFromSubObjectCacheAndSetParentNull();
								}
								if (value != null)
								{
									// The remote set precedes local changes, so a failed call
									// leaves this field on its old camera.
									GetChannel().set_StationaryComponentCamera(OID, ParentId, ServerObjectId, value.OID);
									RollbackManager.Set(this._fieldStationaryComponentCamera, PropertyId.StationLocation_StationaryComponentCamera, this);
									this._fieldStationaryComponentCamera = value;
									this._fieldStationaryComponentCamera.SetParent(this, false);
									this._fieldStationaryComponentCamera.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									GetChannel().set_StationaryComponentCamera(OID, ParentId, ServerObjectId, null);
									RollbackManager.Set(this._fieldStationaryComponentCamera, PropertyId.StationLocation_StationaryComponentCamera, this);
									this._fieldStationaryComponentCamera = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:ProxyBiz.Camera StationaryComponentCamera: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		 // object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera _fieldHeadMountedComponentCamera;
		/// <summary>
		/// Head-mounted component camera slot, handled like the other camera references.
		/// </summary>
		[Documentation("The component camera, which is assembled at the placement head")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera HeadMountedComponentCamera
		{
			get
			{
				return this._fieldHeadMountedComponentCamera;
			}
			set
			{
				if (this._fieldHeadMountedComponentCamera != null && this._fieldHeadMountedComponentCamera.Equals(value))
					return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								if (this._fieldHeadMountedComponentCamera != null && (object)this._fieldHeadMountedComponentCamera != value)
								{
									this._fieldHeadMountedComponentCamera.RemoveFromSubObjectCacheAndSetParentNull();
								}
								if (value != null)
								{
									// After success the new camera is parented to this location
									// and added to its sub-object cache, so searches through this
									// object find it.
									GetChannel().set_HeadMountedComponentCamera(OID, ParentId, ServerObjectId, value.OID);
									RollbackManager.Set(this._fieldHeadMountedComponentCamera, PropertyId.StationLocation_HeadMountedComponentCamera, this);
									this._fieldHeadMountedComponentCamera = value;
									this._fieldHeadMountedComponentCamera.SetParent(this, false);
									this._fieldHeadMountedComponentCamera.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									GetChannel().set_HeadMountedComponentCamera(OID, ParentId, ServerObjectId, null);
									RollbackManager.Set(this._fieldHeadMountedComponentCamera, PropertyId.StationLocation_HeadMountedComponentCamera, this);
									this._fieldHeadMountedComponentCamera = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:ProxyBiz.Camera HeadMountedComponentCamera: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger
		private DictionaryProxy<int, NozzleChanger> _fieldNozzleChangers;
		/// <summary>
		/// Read-only access to the dictionary itself. Entries are changed through the dictionary,
		/// whose events forward adds, removes and clears to the service unless this is a resource
		/// object.
		/// </summary>
		[Documentation("NozzleChangerCollection")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[CollectionType("NozzleChanger", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<int, NozzleChanger> NozzleChangers => _fieldNozzleChangers;

		// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert
		private TableInsert _fieldTableInsert;
		/// <summary>
		/// Composite member that is read-only here. It is changed only through LoadData, create
		/// notifications and update notifications.
		/// </summary>
		[Documentation("The instance of the table insert of this location.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public TableInsert TableInsert => _fieldTableInsert;

		/// <summary>
		/// Not cached: every read is a separate service round trip through the retry loop, so
		/// reading this in a tight loop costs one call per read.
		/// </summary>
		[Model(false)]
		public int Number
		{
			get
			{
				int returnValue = default(Int32);
				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							// The service result is cast to int explicitly before it is returned.
							returnValue = (Int32)GetChannel().get_Number(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	Logger.DoLog("StationLocation:int Number: Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Fetches the assigned gantry from the service on every read and wraps the returned
		/// contract in a proxy. A null contract gives a null result.
		/// </summary>
		[Model(false)]
		public Gantry AssignedGantry
		{
			get
			{
				Gantry returnValue = default(Gantry);
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry loadData = null;

				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							// Only the contract is fetched inside the retry loop; building the
							// proxy happens after the loop, so a failure while wrapping is not
							// retried.
							loadData = GetChannel().get_AssignedGantryNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	Logger.DoLog("StationLocation:ProxyBiz.Gantry AssignedGantry: Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				if (loadData != null)
				{
					// The gantry proxy is obtained through the object cache with this location as
					// parent; the final true argument selects the helper overload used for values
					// returned from methods and getters in this class.
					returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Gantry>(SessionInstance, loadData, this, true);
				}

				return returnValue;
			}
		}

		// object of bool NozzlePerReceptacle
		[DefaultValue(false)]
		[Documentation("Specify if nozzle types can be assigned per receptacle")]
		[Model(false)]
		public bool NozzlePerReceptacle
		{
			// The getter and the setter both go to the service; no local copy of the flag is kept,
			// so a read right after a write reflects whatever the service stores.
			get
			{
				bool returnValue = default(bool);
				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							returnValue = GetChannel().get_NozzlePerReceptacle(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	Logger.DoLog("StationLocation:bool NozzlePerReceptacle: Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				return returnValue; 
			}
			set
			{
				// The write runs in its own transaction. Unlike the object setters, there is no
				// check for an unchanged value and no rollback record, so Undo does not restore
				// this flag.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								GetChannel().set_NozzlePerReceptacle(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:bool NozzlePerReceptacle: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		// object of bool NozzlePerReceptacle2
		[DefaultValue(false)]
		[Documentation("Specify if nozzle types can be assigned per receptacle")]
		[Model(false)]
		public bool NozzlePerReceptacle2
		{
			// Separate service-side flag with its own channel methods; handled exactly like
			// NozzlePerReceptacle, with a round trip on every read.
			get
			{
				bool returnValue = default(bool);
				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							returnValue = GetChannel().get_NozzlePerReceptacle2(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	Logger.DoLog("StationLocation:bool NozzlePerReceptacle2: Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				return returnValue; 
			}
			set
			{
				// Transactional write without a rollback entry, as for NozzlePerReceptacle.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								GetChannel().set_NozzlePerReceptacle2(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:bool NozzlePerReceptacle2: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		// object of bool EnablePerPocketNozzleChanger
		[Model(false)]
		public bool EnablePerPocketNozzleChanger
		{
			// Read-only flag fetched from the service on every access through the standard retry
			// loop.
			get
			{
				bool returnValue = default(bool);
				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							returnValue = GetChannel().get_EnablePerPocketNozzleChanger(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	Logger.DoLog("StationLocation:bool EnablePerPocketNozzleChanger: Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				return returnValue; 
			}
		}

		 // coupled object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table
		private readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldTableId = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();
		/// <summary>
		/// The table is a reference, not a child. _fieldTableId holds its OID, and _fieldTable is a
		/// lazily resolved proxy that LoadData and update notifications reset while the coupler
		/// keeps the OID.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table _fieldTable;
		[Documentation("Get/Set the table assigned to this station location. This method extends the Table property so it also includes a set method.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table Table
		{
			// Resolves the table proxy on first read from the coupler's OID and keeps it until the
			// next load resets it. When the coupler holds no id, null is returned.
			get
			{
				try
				{
					if (_fieldTable == null)
					{
						if (_fieldTableId.IsLoaded)
						{
							// GetOrCreateServerFromCoupler looks up the table by the coupler's
							// OID; if that throws, the catch below logs and rethrows.
							_fieldTable = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table>(SessionInstance, _fieldTableId);
						}
					}
					return _fieldTable;
				}
				catch (Exception e)
				{
                	Logger.DoLog("StationLocation:ProxyBiz.Table Table: Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
			set
			{
				// Assignment is skipped in two cases: the same table is assigned again, or null is
				// assigned while no table id is loaded, which leaves nothing to unset.
				if (
					(this._fieldTable != null && this._fieldTable.Equals(value)) ||
					(!this._fieldTableId.IsLoaded && value == null)
				)
					return;
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								// A non-null table is set through set_TableRef by OID; null goes
								// through set_Table with null.
								if (value != null)
								{
									GetChannel().set_TableRef(OID, ParentId, ServerObjectId, value.OID);
									// Reading Table here forces the lazy resolve, so the rollback
									// record stores the actual previous table proxy, not a null
									// that only means it had not been loaded yet.
									_fieldTable = Table;
									// The coupler gets the new OID before the rollback record and
									// before the field change; the cached _fieldTable is replaced
									// only after that.
									_fieldTableId.SetOID(value.OID, SessionInstance);
									RollbackManager.Set(this._fieldTable, PropertyId.StationLocation_TableRef, this);
									_fieldTable = value;
								}
								else
								{
									GetChannel().set_Table(OID, ParentId, ServerObjectId, null);
									_fieldTable = Table;
									// An OID of 0 in the coupler represents no table; Undo uses
									// the same 0 when it restores a null table.
									_fieldTableId.SetOID(0, SessionInstance);
									RollbackManager.Set(this._fieldTable, PropertyId.StationLocation_TableRef, this);
									_fieldTable = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
						catch (Exception e)
						{
                        	Logger.DoLog("StationLocation:ProxyBiz.Table Table: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		// object of bool SupportsTableDeconfiguration
		[Model(false)]
		public bool SupportsTableDeconfiguration
		{
			// Read-only capability flag queried from the service on each access.
			get
			{
				bool returnValue = default(bool);
				int nConnectionRetry = 0;
				while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
						}
						else
						{
							returnValue = GetChannel().get_SupportsTableDeconfiguration(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
					}
					catch (Exception e)
					{
                    	Logger.DoLog("StationLocation:bool SupportsTableDeconfiguration: Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				return returnValue; 
			}
		}


		#endregion //Properties
		#region Methods
		/// <summary>
		/// Asks the service to remove the nozzle changer on the given row, then reloads through the
		/// business-rule hook. The local dictionary is not edited directly, so the reload is what
		/// brings it up to date.
		/// </summary>
		public void RemoveNozzleChangerOnRow(int iRow)
		{
			try
			{
				// Copy of the argument that is sent to the service; the hook afterwards receives
				// the original iRow.
				System.Int32 iiRow = iRow;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								GetChannel().RemoveNozzleChangerOnRow(OID, ParentId, ServerObjectId, iiRow);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
					}
					transactionScope.Commit();
				}
				// The hook runs only after the commit, so the reload sees the committed change. An
				// exception here is logged and rethrown by the outer catch.
				OnRemoveNozzleChangerOnRowBusinessRuleCheck(iRow);
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.RemoveNozzleChangerOnRow(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// Asks the service to drop invalid nozzle changers and returns its boolean answer. Unlike
		/// the other retry loops in this class, this one has no catch for other exceptions; those
		/// reach the outer catch, which logs and rethrows.
		/// </summary>
		public bool RemoveInvalidNozzleChangers()
		{
			try
			{
				bool retVal = false;
				bool remove1Ret = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								// The result is kept in a local so that it can be copied out after
								// the loop and handed to the business-rule hook after the commit.
								remove1Ret = (bool)GetChannel().RemoveInvalidNozzleChangers(OID, ParentId, ServerObjectId);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
					}
					retVal = remove1Ret;
					transactionScope.Commit();
				}
				// The reload happens after the commit and does not change the returned value.
				retVal = OnRemoveInvalidNozzleChangersBusinessRuleCheck(retVal);
				return retVal;
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.RemoveInvalidNozzleChangers(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// Gets a mount offset for the given feeder type. The feeder type is identified to the
		/// service by OID, and the object is reloaded before the result is wrapped as a Point2d
		/// proxy.
		/// </summary>
		public Point2d GetFeederTableSpecificMountOffset(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType iFeederType)
		{
			try
			{
				// The interface is cast to ObjectBase through object to read its OID. A feeder
				// type that is not an ObjectBase throws InvalidCastException here, and a null
				// argument throws NullReferenceException; both are logged and rethrown.
				System.Int32 iiFeederType = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)(object)iFeederType).OID;
				Point2d retVal = default(Point2d);
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point2d loadData = null;				
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								loadData = GetChannel().GetFeederTableSpecificMountOffset(OID, ParentId, ServerObjectId, iiFeederType);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
					}
					// Reload runs inside the same transaction, after the service call, so local
					// fields show any change the call made. This happens even when the result is
					// null.
					Reload();
					if(loadData != null)
					{
						// The offset proxy is parented to this station location through the object
						// cache.
						retVal = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point2d, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point2d>(SessionInstance, loadData, this, true);
					}
					transactionScope.Commit();
				}
				// The business-rule pass-through receives both the result and the original feeder
				// type argument.
				retVal = OnGetFeederTableSpecificMountOffsetBusinessRuleCheck(retVal, iFeederType);
				return retVal;
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.GetFeederTableSpecificMountOffset(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// Asks the service whether the given feeder type may start at startTrack and returns the
		/// answer. The result is not post-processed by a business-rule hook.
		/// </summary>
		public bool IsFeederAllowed(int startTrack, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType feederType)
		{
			try
			{
				System.Int32 iiStartTrack = startTrack;
				// Same OID extraction as GetFeederTableSpecificMountOffset, including the cast
				// failure for types that are not ObjectBase.
				System.Int32 iiFeederType = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)(object)feederType).OID;
				bool retVal = default(bool);
				bool remove1Ret = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								remove1Ret = GetChannel().IsFeederAllowed(OID, ParentId, ServerObjectId, iiStartTrack, iiFeederType);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
					}
					retVal = remove1Ret;
					transactionScope.Commit();
				}
				return retVal;
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.IsFeederAllowed(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Assigns a table through the dedicated service method, then reloads through the
		/// business-rule hook. The Table property's coupler and rollback record are not touched
		/// here, so the reload is what brings the local table up to date.
		/// </summary>
		public void AssignTable(Table newVal)
		{
			try
			{
                // A null table is sent as a null int? rather than 0, which the service can tell
                // apart from a real OID.
                int? iinewVal = newVal != null ? (int?)newVal.OID : (int?)null;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								GetChannel().AssignTable(OID, ParentId, ServerObjectId, iinewVal);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
					}
					transactionScope.Commit();
				}
				// Runs after the commit; the reload replaces _fieldTableId with the service's
				// current table OID.
				OnAssignTableBusinessRuleCheck(newVal);
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.AssignTable(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// Fetches the static support pin picker from the service and wraps it as a proxy with this
		/// location as parent; a null contract gives a null result.
		/// </summary>
		public StaticSupportPinPicker GetStaticSupportPinPicker()
		{
			try
			{
				StaticSupportPinPicker retVal = default(StaticSupportPinPicker);
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSupportPinPicker loadData = null;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nConnectionRetry = 0;
					while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
							}
							else
							{
								loadData = GetChannel().GetStaticSupportPinPicker(OID, ParentId, ServerObjectId);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
						}
					}
					// Wrapping happens inside the transaction but outside the retry loop, so a
					// failure here is not retried and skips the commit.
					if(loadData != null)
					{
						retVal = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSupportPinPicker, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticSupportPinPicker>(SessionInstance, loadData, this, true);
					}
					transactionScope.Commit();
				}
				return retVal;
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.GetStaticSupportPinPicker(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Tells the service that this object's association changed, sending _aid as an int. _aid
		/// is set only by the internal constructors that take an AssociationId.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation.OnUpdatedAssociation()");
			}

			int nConnectionRetry = 0;
			while (nConnectionRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nConnectionRetry);
					}
					else
					{
						// The enum is cast to Int32 because the channel method takes a raw int.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nConnectionRetry, se, SessionInstance);
				}
				catch (Exception e)
				{
                	Logger.DoLog("StationLocation.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		#endregion // Methods
		#region Channel
		/// <summary>
		/// Each call looks up the IStationLocation channel from the session manager for the current
		/// session, by contract name and interface type; no channel reference is kept in this
		/// object.
		/// </summary>
		private IStationLocation GetChannel()
		{
			return SessionManager.GetChannel<IStationLocation>("IStationLocation", SessionInstance);
		}
		#endregion
		#region ProxyFunctions
		/// <summary>
		/// Exposes the same per-call channel to callers that only have the IProxy interface.
		/// </summary>
		object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion

		#region ProcessNotifications
		/// <summary>
		/// Applies a server create notification by association id. A single-valued child slot is
		/// filled only when it is empty or holds a proxy with OID 0; a slot that already holds a
		/// real object keeps it.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			switch ((AssociationId)notificationCreate.AID_Int)
			{
				case AssociationId.StationLocation_m_spAttachableHead:
					// OID 0 marks a proxy that has no server identity yet, so it counts as empty
					// and is replaced by the notification's object.
					if (_fieldAttachableHead == null || _fieldAttachableHead.OID == 0)
					{
						_fieldAttachableHead = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead>(SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.StationLocation_m_spFlipChipCamera:
					if (_fieldFlipChipCamera == null || _fieldFlipChipCamera.OID == 0)
					{
						_fieldFlipChipCamera = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.StationLocation_m_spCoplanCamera:
					if (_fieldCoplanCamera == null || _fieldCoplanCamera.OID == 0)
					{
						_fieldCoplanCamera = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.StationLocation_m_spComponentSensor:
					if (_fieldComponentSensor == null || _fieldComponentSensor.OID == 0)
					{
						_fieldComponentSensor = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.StationLocation_m_spStationaryComponentCamera:
					if (_fieldStationaryComponentCamera == null || _fieldStationaryComponentCamera.OID == 0)
					{
						_fieldStationaryComponentCamera = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.StationLocation_m_spHeadMountedComponentCamera:
					if (_fieldHeadMountedComponentCamera == null || _fieldHeadMountedComponentCamera.OID == 0)
					{
						_fieldHeadMountedComponentCamera = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(SessionInstance, notificationCreate, this);
					}
					break;
				// Nozzle changer creations are handled by the dictionary, which places the new
				// entry under its key.
				case AssociationId.StationLocation_m_spNozzleChangers:
					this._fieldNozzleChangers.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.StationLocation_m_spTableInsert:
					if (_fieldTableInsert == null || _fieldTableInsert.OID == 0)
					{
						_fieldTableInsert = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert>(SessionInstance, notificationCreate, this);
					}
					break;
				// Association ids not listed here go to the custom hook, which the base class or a
				// partial part can extend.
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// Removes the child whose OID was deleted on the server. Slots are checked in a fixed
		/// order and the first match returns true: head, the five cameras, the nozzle changer
		/// dictionary, then the table insert. The table reference is never cleared by this path.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if(_fieldAttachableHead != null)
			{
				if(_fieldAttachableHead.OID == nDeleteSubObjectOid)
				{
					// The deleted child is also removed from the nearest named server parent, if
					// one exists, so that object's sub-object tracking drops it.
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldAttachableHead);
					}
					_fieldAttachableHead = null;
					return true;
				}			
			}
			if(_fieldFlipChipCamera != null)
			{
				if(_fieldFlipChipCamera.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldFlipChipCamera);
					}
					_fieldFlipChipCamera = null;
					return true;
				}			
			}
			if(_fieldCoplanCamera != null)
			{
				if(_fieldCoplanCamera.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldCoplanCamera);
					}
					_fieldCoplanCamera = null;
					return true;
				}			
			}
			if(_fieldComponentSensor != null)
			{
				if(_fieldComponentSensor.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldComponentSensor);
					}
					_fieldComponentSensor = null;
					return true;
				}			
			}
			if(_fieldStationaryComponentCamera != null)
			{
				if(_fieldStationaryComponentCamera.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldStationaryComponentCamera);
					}
					_fieldStationaryComponentCamera = null;
					return true;
				}			
			}
			if(_fieldHeadMountedComponentCamera != null)
			{
				if(_fieldHeadMountedComponentCamera.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldHeadMountedComponentCamera);
					}
					_fieldHeadMountedComponentCamera = null;
					return true;
				}			
			}
			// The dictionary searches its own entries. This call assumes _fieldNozzleChangers is
			// set, which LoadData and the internal constructors ensure.
			if(_fieldNozzleChangers.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if(_fieldTableInsert != null)
			{
				if(_fieldTableInsert.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldTableInsert);
					}
					_fieldTableInsert = null;
					return true;
				}			
			}
			// Unmatched OIDs go to the custom hook, whose result becomes the method's result.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies each packet of an update notification in order, keyed by property id. Each
		/// packet carries a version that SetVersionAndUpdate uses together with the new value.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				// The version is read per packet, so one notification can carry packets with
				// different versions for different properties.
				int version = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.StationLocation_AttachableHead:
						SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead>(PropertyId.StationLocation_AttachableHead, version, ref _fieldAttachableHead, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead)packet.NewValue);
						break;
					case PropertyId.StationLocation_FlipChipCamera:
						SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(PropertyId.StationLocation_FlipChipCamera, version, ref _fieldFlipChipCamera, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)packet.NewValue);
						break;
					case PropertyId.StationLocation_CoplanCamera:
						SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(PropertyId.StationLocation_CoplanCamera, version, ref _fieldCoplanCamera, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)packet.NewValue);
						break;
					case PropertyId.StationLocation_ComponentSensor:
						SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(PropertyId.StationLocation_ComponentSensor, version, ref _fieldComponentSensor, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)packet.NewValue);
						break;
					case PropertyId.StationLocation_StationaryComponentCamera:
						SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(PropertyId.StationLocation_StationaryComponentCamera, version, ref _fieldStationaryComponentCamera, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)packet.NewValue);
						break;
					case PropertyId.StationLocation_HeadMountedComponentCamera:
						SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera>(PropertyId.StationLocation_HeadMountedComponentCamera, version, ref _fieldHeadMountedComponentCamera, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)packet.NewValue);
						break;
					case PropertyId.StationLocation_TableInsert:
						SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert>(PropertyId.StationLocation_TableInsert, version, ref _fieldTableInsert, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert)packet.NewValue);
						break;
					case PropertyId.StationLocation_TableRef:
						// The table packet carries a plain OID. The reference variant receives
						// both the cached proxy field and the coupler, because the table is
						// tracked through _fieldTableId.
						SetVersionAndUpdateReference<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table>(PropertyId.StationLocation_TableRef, version, ref _fieldTable, _fieldTableId, (Int32)packet.NewValue);
						break;
					// Property ids not listed here, including the service-only flags, go to the
					// custom hook.
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}						
			}
		}
		#endregion
		#region IReverseNavigation

		/// <summary>
		/// Searchs for the object with the specified OID in the containment hierarchy less deep
		/// </summary>
		/// <param name="nOid">The OID to search for</param>
		/// <returns>The found object or null</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
		{
			// Public wrapper around InternalFindObject that adds logging. The starting message
			// needs debug logging, while the found or not found message in finally is written
			// whether or not debug is enabled.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				returnValue = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("StationLocation.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The finally block also runs when InternalFindObject throws; returnValue is still
				// null then, so the log line reports a miss before the exception goes on to the
				// caller.
				if (returnValue != null)
				{
					Logger.DoLog("StationLocation[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StationLocation[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Searchs for the object with the specified OID in the containment hierarchy containment some levels deeper.
		/// This will load the needed parts of the containment hierarchy to search deeper.
		/// This has to step through the different objects type differently 'cause of the different members to check.
		/// </summary>
		/// <param name="nOid">The OID to search for</param>
		/// <returns>The found object or null</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			// Wrapper around InternalFindObjectDeep with the same logging pattern. The deep search
			// also resolves the table reference from its coupler, so it may create proxies and
			// contact the service.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				returnValue = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("StationLocation.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (returnValue != null)
				{
					Logger.DoLog("StationLocation[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StationLocation[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns all the child objects that are in containment association by recursively stepping through
		/// the containment tree. The search for the children starts at the specified hierarchy level.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if set to <c>true</c> include only children that are loaded already. Normally set to false.</param>
		/// <param name="nHierarchyLevel">The level where the search starts in the containment hierarchy, level starts at 0</param>
		/// <param name="dictServerObjects">Dictionary where the result of this method is returned with the OID and the level where the OID was found in the containment hierarchy.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
		                                          System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The result dictionary must be supplied by the caller; the search adds entries to it
			// and never replaces it.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The count logged in finally includes entries the caller put in the dictionary
				// before the call, not just those added by this search.
				Logger.DoLog("StationLocation[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Returns all the child objects (server and non instances) that are in containment association by recursively stepping through
		/// the containment tree. The search for the children starts at the specified hierarchy level.
		/// </summary>
		/// <param name="childObjects">List where the result of this method is returned.</param>
		public override void GetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			// The caller owns the list; InternalGetChildSubObjects appends this object first and
			// then its eligible children.
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}


		/// <summary>
		/// Searches towards the root object to find the server object with the specified OID.
		/// Normally you want to start at the root object and step down until you find the
		/// server object with the specified OID.
		/// In this case the method is used to determine whether the serverobject of a named object was deleted, so
		/// we have to step up to find it.
		/// </summary>
		/// <param name="nServerObjectId">The server OID to find</param>
		/// <returns>The found server object or null</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			// Wrapper around InternalFindServerObject; the only addition is the logging.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				returnValue = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("StationLocation.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (returnValue != null)
				{
					Logger.DoLog("StationLocation[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StationLocation[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Determines whether the specified OID is referenced in the containmnet hierarchy, 
		/// by recursively stepping through the containment tree. The search for the children starts at the current object down.
		/// This is used to determine if associations have been updated.
		/// </summary>
		/// <param name="nOid">The OID to search for in the containment hierarchy</param>
		/// <returns>Returns true if found</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// Wrapper around InternalIsReferencedInHierarchy that logs the boolean result in
			// finally.
			bool found = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationLocation[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				found = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("StationLocation.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog("StationLocation[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, found, OID);
			}
			return found;
		}


		#endregion //IReverseNavigation
		#region save rollback

		/// <summary>
		/// Undoes one recorded property change by swapping values. The value stored in the undo
		/// record is put back into the field, and the value being replaced is written into the
		/// record, so applying the same operation again restores the later value. For example, a
		/// head change from H1 to H2 records H1; Undo restores H1 and the record then holds H2.
		/// </summary>
		void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is processed; each setter in this class
			// records a single property.
			UndoProperty undoProperty = operation[0];
			PropertyId prop = (PropertyId) undoProperty.Id;
			object origValue = undoProperty.Value;
			switch (prop)
			{
				case PropertyId.StationLocation_AttachableHead:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldAttachableHead + "] Orig Value = [" + origValue + "].","Undo");
					// The child being replaced is detached from the caches first, unless it is the
					// same instance as the restored value.
					if(this._fieldAttachableHead !=null && (object)this._fieldAttachableHead != origValue)
					{
						this._fieldAttachableHead.RemoveFromSubObjectCacheAndSetParentNull();
					}
					// The current value is saved before the field is overwritten, because it
					// becomes the record's new value at the end of the case.
					object currentValueAttachableHead = _fieldAttachableHead;
					this._fieldAttachableHead = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead)origValue;
					// A restored non-null head is parented and cached again, in the same way the
					// setter attaches a new head.
					if (_fieldAttachableHead != null)
					{
						_fieldAttachableHead.SetParent(this, false);
						_fieldAttachableHead.AddToServerObjectSubObjectCache(this);
					}
					// The swapped-out head goes back into the record through undoProperty.Value at
					// the end of the method.
					origValue = currentValueAttachableHead;
					break;
				case PropertyId.StationLocation_FlipChipCamera:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldFlipChipCamera + "] Orig Value = [" + origValue + "].","Undo");
					if(this._fieldFlipChipCamera !=null && (object)this._fieldFlipChipCamera != origValue)
					{
						this._fieldFlipChipCamera.RemoveFromSubObjectCacheAndSetParentNull();
					}
					// Camera cases follow the same four steps as the head: detach the outgoing
					// camera, save the current value, restore the recorded one, reattach it.
					object currentValueFlipChipCamera = _fieldFlipChipCamera;
					this._fieldFlipChipCamera = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)origValue;
					if (_fieldFlipChipCamera != null)
					{
						_fieldFlipChipCamera.SetParent(this, false);
						_fieldFlipChipCamera.AddToServerObjectSubObjectCache(this);
					}
					origValue = currentValueFlipChipCamera;
					break;
				case PropertyId.StationLocation_CoplanCamera:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldCoplanCamera + "] Orig Value = [" + origValue + "].","Undo");
					if(this._fieldCoplanCamera !=null && (object)this._fieldCoplanCamera != origValue)
					{
						this._fieldCoplanCamera.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object currentValueCoplanCamera = _fieldCoplanCamera;
					this._fieldCoplanCamera = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)origValue;
					if (_fieldCoplanCamera != null)
					{
						_fieldCoplanCamera.SetParent(this, false);
						_fieldCoplanCamera.AddToServerObjectSubObjectCache(this);
					}
					origValue = currentValueCoplanCamera;
					break;
				case PropertyId.StationLocation_ComponentSensor:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldComponentSensor + "] Orig Value = [" + origValue + "].","Undo");
					if(this._fieldComponentSensor !=null && (object)this._fieldComponentSensor != origValue)
					{
						this._fieldComponentSensor.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object currentValueComponentSensor = _fieldComponentSensor;
					this._fieldComponentSensor = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)origValue;
					if (_fieldComponentSensor != null)
					{
						_fieldComponentSensor.SetParent(this, false);
						_fieldComponentSensor.AddToServerObjectSubObjectCache(this);
					}
					origValue = currentValueComponentSensor;
					break;
				case PropertyId.StationLocation_StationaryComponentCamera:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldStationaryComponentCamera + "] Orig Value = [" + origValue + "].","Undo");
					if(this._fieldStationaryComponentCamera !=null && (object)this._fieldStationaryComponentCamera != origValue)
					{
						this._fieldStationaryComponentCamera.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object currentValueStationaryComponentCamera = _fieldStationaryComponentCamera;
					this._fieldStationaryComponentCamera = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)origValue;
					if (_fieldStationaryComponentCamera != null)
					{
						_fieldStationaryComponentCamera.SetParent(this, false);
						_fieldStationaryComponentCamera.AddToServerObjectSubObjectCache(this);
					}
					origValue = currentValueStationaryComponentCamera;
					break;
				case PropertyId.StationLocation_HeadMountedComponentCamera:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldHeadMountedComponentCamera + "] Orig Value = [" + origValue + "].","Undo");
					if(this._fieldHeadMountedComponentCamera !=null && (object)this._fieldHeadMountedComponentCamera != origValue)
					{
						this._fieldHeadMountedComponentCamera.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object currentValueHeadMountedComponentCamera = _fieldHeadMountedComponentCamera;
					this._fieldHeadMountedComponentCamera = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera)origValue;
					if (_fieldHeadMountedComponentCamera != null)
					{
						_fieldHeadMountedComponentCamera.SetParent(this, false);
						_fieldHeadMountedComponentCamera.AddToServerObjectSubObjectCache(this);
					}
					origValue = currentValueHeadMountedComponentCamera;
					break;
				case PropertyId.StationLocation_TableRef:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldTable + "] Orig Value = [" + origValue + "].","Undo");
					// The table is a reference, so it is neither detached nor parented; only the
					// cached proxy and the coupler OID are swapped.
					object currentValueTable = _fieldTable;
					this._fieldTable = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table)origValue;
					// The coupler follows the restored table: its OID, or 0 when the restored
					// value is null, matching the Table setter.
					if (_fieldTable != null)
					{
						_fieldTableId.SetOID(_fieldTable.OID, SessionInstance);
					}
					else
					{
						_fieldTableId.SetOID(0, SessionInstance);
					}
					origValue = currentValueTable;
					break;
				default:
					// Unknown property ids go to the custom undo hook, which returns the value to
					// store back into the record.
					origValue = OnCustomUndo(prop, origValue);
					break;
			}
			// Writing the swapped value into the record is what allows a later redo through the
			// same operation.
			undoProperty.Value = origValue;
		}
		#endregion
		#region Internal Methods
		/// <summary>
		/// Shallow search of the containment tree: this object first, then depth-first through
		/// head, cameras, nozzle changer dictionary and table insert, then the custom hook. The
		/// table reference is not searched here.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// A match on this object's own OID wins before any child is examined.
				if (this.OID == nOid)
				{
					return this;
				}
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
				// AttachableHead 
				if (_fieldAttachableHead != null)
				{
					returnValue = _fieldAttachableHead.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					// The child's own OID is compared after its subtree search; the first hit in
					// slot order is returned.
					if (_fieldAttachableHead.OID == nOid)
						return _fieldAttachableHead;
				}
				// FlipChipCamera 
				if (_fieldFlipChipCamera != null)
				{
					returnValue = _fieldFlipChipCamera.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldFlipChipCamera.OID == nOid)
						return _fieldFlipChipCamera;
				}
				// CoplanCamera 
				if (_fieldCoplanCamera != null)
				{
					returnValue = _fieldCoplanCamera.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldCoplanCamera.OID == nOid)
						return _fieldCoplanCamera;
				}
				// ComponentSensor 
				if (_fieldComponentSensor != null)
				{
					returnValue = _fieldComponentSensor.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldComponentSensor.OID == nOid)
						return _fieldComponentSensor;
				}
				// StationaryComponentCamera 
				if (_fieldStationaryComponentCamera != null)
				{
					returnValue = _fieldStationaryComponentCamera.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldStationaryComponentCamera.OID == nOid)
						return _fieldStationaryComponentCamera;
				}
				// HeadMountedComponentCamera 
				if (_fieldHeadMountedComponentCamera != null)
				{
					returnValue = _fieldHeadMountedComponentCamera.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldHeadMountedComponentCamera.OID == nOid)
						return _fieldHeadMountedComponentCamera;
				}
				// NozzleChangers 
				if (_fieldNozzleChangers != null)
				{
					// The dictionary searches its entries; the dictionary object can itself be
					// returned when its own OID matches.
					returnValue = _fieldNozzleChangers.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldNozzleChangers.OID == nOid)
						return _fieldNozzleChangers;
				}
				// TableInsert 
				if (_fieldTableInsert != null)
				{
					returnValue = _fieldTableInsert.InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldTableInsert.OID == nOid)
						return _fieldTableInsert;
				}
				// Searched last, only when no built-in member matched.
				returnValue = OnInternalFindObject(nOid);
				return returnValue;
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Deep search: same order as InternalFindObject, each child searched through its own deep
		/// variant. It also resolves the table reference from the coupler and searches into it,
		/// which can create the table proxy.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
				if (this.OID == nOid)
				{
					return this;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead
				if (_fieldAttachableHead != null)
				{
					returnValue = _fieldAttachableHead.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldAttachableHead.OID == nOid)
						return _fieldAttachableHead;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldFlipChipCamera != null)
				{
					returnValue = _fieldFlipChipCamera.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldFlipChipCamera.OID == nOid)
						return _fieldFlipChipCamera;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldCoplanCamera != null)
				{
					returnValue = _fieldCoplanCamera.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldCoplanCamera.OID == nOid)
						return _fieldCoplanCamera;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldComponentSensor != null)
				{
					returnValue = _fieldComponentSensor.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldComponentSensor.OID == nOid)
						return _fieldComponentSensor;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldStationaryComponentCamera != null)
				{
					returnValue = _fieldStationaryComponentCamera.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldStationaryComponentCamera.OID == nOid)
						return _fieldStationaryComponentCamera;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldHeadMountedComponentCamera != null)
				{
					returnValue = _fieldHeadMountedComponentCamera.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldHeadMountedComponentCamera.OID == nOid)
						return _fieldHeadMountedComponentCamera;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger
				if (_fieldNozzleChangers != null)
				{
					returnValue = _fieldNozzleChangers.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldNozzleChangers.OID == nOid)
						return _fieldNozzleChangers;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert
				if (_fieldTableInsert != null)
				{
					returnValue = _fieldTableInsert.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (_fieldTableInsert.OID == nOid)
						return _fieldTableInsert;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table
				if (_fieldTable == null && _fieldTableId.IsLoaded)
				{
					// Resolving the table here caches the proxy in _fieldTable, so later Table
					// reads reuse it until the next load resets it.
					_fieldTable = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table>(SessionInstance, _fieldTableId);
				}
				if (_fieldTable != null)
				{
					returnValue = _fieldTable.InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					// The table is checked after all contained children, so a contained object
					// with the same OID would be found first.
					if (_fieldTable.OID == nOid)
						return _fieldTable;
				}
				returnValue = OnInternalFindObjectDeep(nOid);
				return returnValue;
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Searches only the children for a server object; this object's own OID is never compared.
		/// The table counts as a server object and is matched by the coupler's OID, without
		/// searching inside it.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead
				if (_fieldAttachableHead != null)
				{
					returnValue = _fieldAttachableHead.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldFlipChipCamera != null)
				{
					returnValue = _fieldFlipChipCamera.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldCoplanCamera != null)
				{
					returnValue = _fieldCoplanCamera.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldComponentSensor != null)
				{
					returnValue = _fieldComponentSensor.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldStationaryComponentCamera != null)
				{
					returnValue = _fieldStationaryComponentCamera.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldHeadMountedComponentCamera != null)
				{
					returnValue = _fieldHeadMountedComponentCamera.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger
				if (_fieldNozzleChangers != null)
				{
					returnValue = _fieldNozzleChangers.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert
				if (_fieldTableInsert != null)
				{
					returnValue = _fieldTableInsert.InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table
				if (this._fieldTableId.IsLoaded && _fieldTableId.OID == nServerObjectId)
				{
					// The table proxy is created only when its OID matches, so unsuccessful
					// searches do not load it.
					if (_fieldTable == null)
					{
						_fieldTable = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table>(SessionInstance, _fieldTableId);
					}
					// Logging reads _fieldTable.ObjectType, so the table proxy must exist at this
					// point.
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldTable.ObjectType);
					return _fieldTable;
				}
				returnValue = OnInternalFindServerObject(nServerObjectId);
				return returnValue;
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Collects server objects below this location into the caller's dictionary, each mapped to
		/// its hierarchy level. Resource children are skipped, and the table is included only when
		/// its proxy is a server object.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised once, before the children, so all direct children share it.
				// For example, a call with level 0 records the table at level 1, and each child
				// receives 1 for its own search.
				nHierarchyLevel++;
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead
				if (_fieldAttachableHead != null && !_fieldAttachableHead.IsResourceObject) 
				{
					// Contained children are not added to the dictionary here; they recurse and
					// add their own server descendants.
					_fieldAttachableHead.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldFlipChipCamera != null && !_fieldFlipChipCamera.IsResourceObject) 
				{
					_fieldFlipChipCamera.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldCoplanCamera != null && !_fieldCoplanCamera.IsResourceObject) 
				{
					_fieldCoplanCamera.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldComponentSensor != null && !_fieldComponentSensor.IsResourceObject) 
				{
					_fieldComponentSensor.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldStationaryComponentCamera != null && !_fieldStationaryComponentCamera.IsResourceObject) 
				{
					_fieldStationaryComponentCamera.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldHeadMountedComponentCamera != null && !_fieldHeadMountedComponentCamera.IsResourceObject) 
				{
					_fieldHeadMountedComponentCamera.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger
				if (_fieldNozzleChangers != null && !_fieldNozzleChangers.IsResourceObject) 
				{
					_fieldNozzleChangers.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert
				if (_fieldTableInsert != null && !_fieldTableInsert.IsResourceObject) 
				{
					_fieldTableInsert.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// With bOnlyIncludeLoaded false the table proxy is resolved from the coupler if
				// needed. With true, an unresolved table is left out.
				if (!bOnlyIncludeLoaded)
				{
					// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table
					if (_fieldTable == null && _fieldTableId.IsLoaded)
					{
						_fieldTable = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Table>(SessionInstance, _fieldTableId);
					}
				}
				// Only a table proxy that reports itself as a server object is recorded and
				// recursed into.
				if (_fieldTable != null && _fieldTable.IsServerObject)
				{
					// The ContainsKey check keeps the first level recorded for a table reached
					// through more than one path and prevents Add from throwing on a duplicate
					// key.
					if (!dictServerObjects.ContainsKey(_fieldTable))
					{
						dictServerObjects.Add(_fieldTable, nHierarchyLevel);
					}
					_fieldTable.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// The custom hook receives the raised level, the same level the built-in children
				// received.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Flattens the containment subtree into the caller's list: this object first, then the
		/// eligible children depth-first, then the custom hook. The table reference is not
		/// included.
		/// </summary>
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				// Adding this object first gives the list a parent-before-children order.
				childObjects.Add(this);
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead
				if (_fieldAttachableHead != null && !_fieldAttachableHead.IsResourceObject && !_fieldAttachableHead.IsNamedObject) 
				{
					// Resource objects and named objects are skipped together with everything
					// below them.
					_fieldAttachableHead.InternalGetChildSubObjects(childObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldFlipChipCamera != null && !_fieldFlipChipCamera.IsResourceObject && !_fieldFlipChipCamera.IsNamedObject) 
				{
					_fieldFlipChipCamera.InternalGetChildSubObjects(childObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldCoplanCamera != null && !_fieldCoplanCamera.IsResourceObject && !_fieldCoplanCamera.IsNamedObject) 
				{
					_fieldCoplanCamera.InternalGetChildSubObjects(childObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldComponentSensor != null && !_fieldComponentSensor.IsResourceObject && !_fieldComponentSensor.IsNamedObject) 
				{
					_fieldComponentSensor.InternalGetChildSubObjects(childObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldStationaryComponentCamera != null && !_fieldStationaryComponentCamera.IsResourceObject && !_fieldStationaryComponentCamera.IsNamedObject) 
				{
					_fieldStationaryComponentCamera.InternalGetChildSubObjects(childObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldHeadMountedComponentCamera != null && !_fieldHeadMountedComponentCamera.IsResourceObject && !_fieldHeadMountedComponentCamera.IsNamedObject) 
				{
					_fieldHeadMountedComponentCamera.InternalGetChildSubObjects(childObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger
				if (_fieldNozzleChangers != null && !_fieldNozzleChangers.IsResourceObject && !_fieldNozzleChangers.IsNamedObject) 
				{
					_fieldNozzleChangers.InternalGetChildSubObjects(childObjects);
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert
				if (_fieldTableInsert != null && !_fieldTableInsert.IsResourceObject && !_fieldTableInsert.IsNamedObject) 
				{
					_fieldTableInsert.InternalGetChildSubObjects(childObjects);
				}
				// Custom additions come after every built-in child.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}


		/// <summary>
		/// Reports whether the OID appears in this subtree: this object, each contained child and
		/// its descendants, the table if its proxy is already resolved, and finally the custom
		/// hook.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.AttachableHead
				if (_fieldAttachableHead != null)
				{
					if (_fieldAttachableHead.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldAttachableHead.OID == nOid)
						return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldFlipChipCamera != null)
				{
					if (_fieldFlipChipCamera.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldFlipChipCamera.OID == nOid)
						return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldCoplanCamera != null)
				{
					if (_fieldCoplanCamera.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldCoplanCamera.OID == nOid)
						return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldComponentSensor != null)
				{
					if (_fieldComponentSensor.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldComponentSensor.OID == nOid)
						return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldStationaryComponentCamera != null)
				{
					if (_fieldStationaryComponentCamera.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldStationaryComponentCamera.OID == nOid)
						return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Camera
				if (_fieldHeadMountedComponentCamera != null)
				{
					if (_fieldHeadMountedComponentCamera.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldHeadMountedComponentCamera.OID == nOid)
						return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleChanger
				if (_fieldNozzleChangers != null)
				{
					if (_fieldNozzleChangers.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldNozzleChangers.OID == nOid)
						return true;
				}
				// object of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TableInsert
				if (_fieldTableInsert != null)
				{
					if (_fieldTableInsert.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldTableInsert.OID == nOid)
						return true;
				}
				// TableRef
				if (_fieldTable != null)
				{
					// Unlike the deep search, no proxy is created from the coupler here. A table
					// whose proxy has not been resolved yet is not examined, even if its OID
					// matches.
					if (_fieldTable.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldTable.OID == nOid)
						return true;
				}
				// The custom hook decides the result only when none of the built-in members
				// matched.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
                Logger.DoLog("StationLocation.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		#endregion //InternalMethods
	}
}
