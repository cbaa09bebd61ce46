/*
 * Client-side proxy for a nozzle acceleration object that keeps six reduced acceleration values
 * locally and mirrors them on a server reached through a channel obtained from SessionManager.
 * Creation, reload, each property write and each suggested-value read use the same retry loop:
 * while the session's service is marked not alive and the session is not initializing,
 * ReliableChannelHelper probes it; otherwise the channel call runs, the service is marked alive
 * and the loop ends. Server data enters through LoadData, which copies it into the backing fields
 * and registers the object in the session's ObjectCache. Pushed changes arrive as update
 * notifications, and IUndo swaps rolled-back values into the same fields.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;

	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;


	[Serializable()]
	public sealed class NozzleAcceleration : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// The six initializers equal the DefaultValue attributes on the matching properties, so an
		/// object built without server data reports these values until LoadData or an update
		/// notification replaces them.
		/// </summary>
		private double _fieldReducedXAccel = 4d;
		private double _fieldReducedZAccelUp = 6.4;
		private double _fieldReducedZAccelDown = 6.4;
		private double _fieldReducedDPDAccel = 3103d;
		private double _fieldReducedStarAccel = 13.18;
		private double _fieldReducedYAccel = 4d;

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleAcceleration(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public NozzleAcceleration(double? dReducedXAccel, double? dReducedZAccelUp, double? dReducedZAccelDown, double? dReducedDPDAccel, double? dReducedStarAccel, double? dReducedYAccel) 
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration(dReducedXAccel,dReducedZAccelUp,dReducedZAccelDown,dReducedDPDAccel,dReducedStarAccel,dReducedYAccel)");
			}

			// The scope spans the whole retry loop, so one Commit covers the single successful
			// create; an exception rethrown from the generic catch leaves the using block through
			// Dispose without reaching Commit.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// The retry pattern repeated throughout the class: attempt is passed by ref to the
				// helpers, so they can change how many iterations remain, and only a completed
				// channel call breaks out early.
				for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
				{
					try
					{
						// A dead service is probed instead of called; the probe uses up this
						// iteration and the channel call waits for the next one.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
						}
						else
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration();
							// Only arguments that carry a value are copied into the contract
							// object; a null argument leaves that contract property at whatever
							// the contract type itself initializes it to. For example, passing 5.0
							// for X and null for the rest sends only ReducedXAccel as 5.0.
							if (dReducedXAccel.HasValue)
							{
								data.ReducedXAccel = dReducedXAccel.Value;
							}
							if (dReducedZAccelUp.HasValue)
							{
								data.ReducedZAccelUp = dReducedZAccelUp.Value;
							}
							if (dReducedZAccelDown.HasValue)
							{
								data.ReducedZAccelDown = dReducedZAccelDown.Value;
							}
							if (dReducedDPDAccel.HasValue)
							{
								data.ReducedDPDAccel = dReducedDPDAccel.Value;
							}
							if (dReducedStarAccel.HasValue)
							{
								data.ReducedStarAccel = dReducedStarAccel.Value;
							}
							if (dReducedYAccel.HasValue)
							{
								data.ReducedYAccel = dReducedYAccel.Value;
							}
							// The server's answer, not the arguments, fills the backing fields, so
							// any value the server adjusts on creation is what this proxy then
							// reports.
							LoadData(GetChannel().CreateWithInitialData(data));
							// Marking the service alive after a successful call lets later calls
							// skip the probe branch.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						// Communication and socket failures are treated as retryable and handed to
						// the helper with the attempt counter; they are not rethrown here.
						ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
					}
					catch (Exception ex) 
					{
						// Any other exception type is logged with the constructor's signature and
						// rethrown unchanged, ending the retry loop at once.
						Logger.DoLog("NozzleAcceleration(double? dReducedXAccel,double? dReducedZAccelUp,double? dReducedZAccelDown,double? dReducedDPDAccel,double? dReducedStarAccel,double? dReducedYAccel): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// Commit also runs if the loop ran out of attempts without a successful call,
				// provided no exception escaped the loop.
				scope.Commit();
			}
		}
		
		/// <summary>
		/// Same flow as the obsolete overload, except the session is passed to the base
		/// constructor, so SessionInstance and the channel belong to that session rather than the
		/// default one.
		/// </summary>
		public NozzleAcceleration(double? dReducedXAccel, double? dReducedZAccelUp, double? dReducedZAccelDown, double? dReducedDPDAccel, double? dReducedStarAccel, double? dReducedYAccel, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration(dReducedXAccel,dReducedZAccelUp,dReducedZAccelDown,dReducedDPDAccel,dReducedStarAccel,dReducedYAccel)");
			}

			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
				{
					try
					{
						// Same probe-or-call decision as in every other retry loop in this class.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
						}
						else
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration();
							if (dReducedXAccel.HasValue)
							{
								data.ReducedXAccel = dReducedXAccel.Value;
							}
							if (dReducedZAccelUp.HasValue)
							{
								data.ReducedZAccelUp = dReducedZAccelUp.Value;
							}
							if (dReducedZAccelDown.HasValue)
							{
								data.ReducedZAccelDown = dReducedZAccelDown.Value;
							}
							if (dReducedDPDAccel.HasValue)
							{
								data.ReducedDPDAccel = dReducedDPDAccel.Value;
							}
							if (dReducedStarAccel.HasValue)
							{
								data.ReducedStarAccel = dReducedStarAccel.Value;
							}
							if (dReducedYAccel.HasValue)
							{
								data.ReducedYAccel = dReducedYAccel.Value;
							}
							// Loads the object the server created from the partially filled
							// contract, so unspecified values come back as the server set them.
							LoadData(GetChannel().CreateWithInitialData(data));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
					}
					catch (Exception ex) 
					{
						Logger.DoLog("NozzleAcceleration(double? dReducedXAccel,double? dReducedZAccelUp,double? dReducedZAccelDown,double? dReducedDPDAccel,double? dReducedStarAccel,double? dReducedYAccel, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}
		
		/// <exclude />
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			// Deserialization runs outside any constructor, so the session is set here before the
			// cache registration and parent restoration that need it.
			SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
			// Only resource objects are put in the static non-server cache, and only when a
			// session exists to hold that cache.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, after the object's session and cache entry are in
			// place.
			SetParentsAfterDeserialization();
		}


		
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleAcceleration(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public NozzleAcceleration() 
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration()");
			}

			// Unlike the initial-data constructors, this creation call is not wrapped in a
			// TransactionScope.
			for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					}
					else
					{
						// Create takes no arguments, so every value comes from the server's
						// defaults through LoadData.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
				}
				catch (Exception ex) 
				{
					Logger.DoLog("NozzleAcceleration(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		
		public NozzleAcceleration(ProxyArch.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration()");
			}

			for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					}
					else
					{
						// Same parameterless server creation as the obsolete overload, bound to
						// the given session through the base constructor.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
				}
				catch (Exception ex) 
				{
					Logger.DoLog("NozzleAcceleration(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		

		/// <summary>
		/// Wraps contract data already received, for example as part of a parent, without any
		/// server call; this overload is the only one here that passes true to SetParent.
		/// </summary>
		internal NozzleAcceleration(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration data, IObject parent, ProxyArch.Session session) : base(session)
		{
			// The parent is set before LoadData so the parent link already exists when the data is
			// loaded and the object is cached.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the previous overload but also records the association id that OnUpdatedAssociation
		/// later sends to the server; _aid is assigned after LoadData has run.
		/// </summary>
		internal NozzleAcceleration(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the object from a create notification instead of contract data; the base
		/// constructor receives the notification, and any nested update is applied straight to the
		/// backing fields.
		/// </summary>
		internal NozzleAcceleration(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NozzleAcceleration);
			// A create notification may carry no update, in which case the fields keep their
			// initializer defaults.
			if (notificationCreate.NotificationUpdate != null) 
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// The object is marked loaded without LoadData having run, so a later LoadData call on
			// a resource object returns early.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty child under a known association; the backing fields keep their
		/// initializer defaults and no server call is made.
		/// </summary>
		internal NozzleAcceleration(IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Session session) : base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NozzleAcceleration);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}



		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// The as-cast turns any other contract type, or null, into null, which is then skipped
			// silently instead of throwing.
			var notificationData = (data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration);
			if (notificationData != null) LoadData(notificationData);
		}



		/// <summary>
		/// Copies server data into this proxy under LockObject so concurrent loads and reads of the
		/// fields do not interleave.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration data) 
		{
			lock (LockObject)
			{
				// A resource object that is already loaded is never overwritten, so repeated loads
				// of the same resource keep the first data.
				if (IsLoaded && IsResourceObject) return;

				Logger.DoLog("Loading NozzleAcceleration with OID: {0}", data.OID);

				// IsLoaded stays false while the fields are being replaced and returns to true
				// only at the end of the block.
				IsLoaded = false;

				// Negative OIDs are looked up in the session's OID map and replaced when found.
				// For example, data.OID of -7 with MapOids[-7] = 1042 becomes 1042 before SetOid;
				// a negative OID with no map entry is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID)) 
					{
						// The replacement is written back into the contract object, so
						// base.LoadData and OnLoadDataComplete see the mapped OID too.
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				
				SetOid(data.OID);
										
				_fieldReducedXAccel = data.ReducedXAccel;
				_fieldReducedZAccelUp = data.ReducedZAccelUp;
				_fieldReducedZAccelDown = data.ReducedZAccelDown;
				_fieldReducedDPDAccel = data.ReducedDPDAccel;
				_fieldReducedStarAccel = data.ReducedStarAccel;
				_fieldReducedYAccel = data.ReducedYAccel;

				// The object is registered under its final OID before base.LoadData runs, so
				// lookups made during the base load can already find it.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				
				base.LoadData(data);

				if (IsResourceObject)
				{
					// Resource objects are also added to the static cache, the same registration
					// OnDeserialization performs.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				
				UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NozzleAcceleration);
				// The completion hook runs before IsLoaded is set back to true.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches this object's current state by OID, parent id and server object id, then loads
		/// it; for an already loaded resource object LoadData returns early and the fetched data is
		/// discarded.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled) 
			{
				Logger.DoLog("Starting NozzleAcceleration.Reload()");
			}
				
			for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					}
					else
					{
						// The channel's Reload result is cast directly, so a result of another
						// type throws InvalidCastException, which the generic catch logs and
						// rethrows.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration data = (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration)GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
				}
				catch (Exception ex) 
				{
					Logger.DoLog("NozzleAcceleration.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}


		

		#region Properties
		/// <summary>
		/// Reduces the acceleration of a nozzle along a station's X/Y axis. [m/s^2]
		/// </summary>
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Reduces the acceleration of a nozzle along a station's X/Y axis. [m/s^2]"), RangeValue(0.1, 100.0D), DefaultValue(4)]
		public double ReducedXAccel
		{
			get	{ return _fieldReducedXAccel; }
			set	
			{
				// double.Equals treats NaN as equal to NaN, unlike ==, so writing NaN over NaN is
				// skipped as well as writing any unchanged value.
				if(_fieldReducedXAccel.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							}
							else
							{
								// The server is updated first; if this call throws, neither the
								// rollback entry nor the local field changes. The value is sent as
								// given, with no local check against the RangeValue attribute.
								GetChannel().set_ReducedXAccel(OID, ParentId, ServerObjectId, value);
								// The previous value is recorded with its property id before the
								// field is overwritten, which is what IUndo.Undo later swaps back.
								RollbackManager.Set(_fieldReducedXAccel, PropertyId.NozzleAcceleration_ReducedXAccel, this);
								_fieldReducedXAccel = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
						}
						catch (Exception ex) 
						{
							Logger.DoLog("NozzleAcceleration:double ReducedXAccel: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Reduces the acceleration of a nozzle moving in a positive direction along a station's z axis.[m/s^2]
		/// </summary>
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Reduces the acceleration of a nozzle moving in a positive direction along a station's z axis.[m/s^2]"), RangeValue(0.1, 100.0D), DefaultValue(6.4)]
		public double ReducedZAccelUp
		{
			get	{ return _fieldReducedZAccelUp; }
			set	
			{
				// Same unchanged-value check, server-first write, rollback recording and field
				// update as ReducedXAccel, here for the upward Z value.
				if(_fieldReducedZAccelUp.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							}
							else
							{
								GetChannel().set_ReducedZAccelUp(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldReducedZAccelUp, PropertyId.NozzleAcceleration_ReducedZAccelUp, this);
								_fieldReducedZAccelUp = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
						}
						catch (Exception ex) 
						{
							Logger.DoLog("NozzleAcceleration:double ReducedZAccelUp: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Reduces the acceleration of a nozzle moving in a negative direction along a station's z axis. [m/s^2]
		/// </summary>
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Reduces the acceleration of a nozzle moving in a negative direction along a station's z axis. [m/s^2]"), RangeValue(0.1, 100.0D), DefaultValue(6.4)]
		public double ReducedZAccelDown
		{
			get	{ return _fieldReducedZAccelDown; }
			set	
			{
				// Same write sequence as the other acceleration setters, for the downward Z value.
				if(_fieldReducedZAccelDown.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							}
							else
							{
								GetChannel().set_ReducedZAccelDown(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldReducedZAccelDown, PropertyId.NozzleAcceleration_ReducedZAccelDown, this);
								_fieldReducedZAccelDown = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
						}
						catch (Exception ex) 
						{
							Logger.DoLog("NozzleAcceleration:double ReducedZAccelDown: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		
		/// <summary>
		/// The size and weight of a component may require nozzle segment acceleration to be reduced; otherwise, dropped components may result.  This property reduces the turning acceleration of individual nozzles segments on IC or revolver heads. [rad/s^2], DP - the rotation axis for individual segment
		/// </summary>
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("The size and weight of a component may require nozzle segment acceleration to be reduced; otherwise, dropped components may result.  This property reduces the turning acceleration of individual nozzles segments on IC or revolver heads. [rad/s^2], DP - the rotation axis for individual segment"), RangeValue(100, 10000), DefaultValue(3103)]
		public double ReducedDPDAccel
		{
			get	{ return _fieldReducedDPDAccel; }
			set	
			{
				// Same write sequence, for the DPD value; its RangeValue attribute differs from
				// the other five properties but no range is checked in this setter.
				if(_fieldReducedDPDAccel.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							}
							else
							{
								GetChannel().set_ReducedDPDAccel(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldReducedDPDAccel, PropertyId.NozzleAcceleration_ReducedDPDAccel, this);
								_fieldReducedDPDAccel = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
						}
						catch (Exception ex) 
						{
							Logger.DoLog("NozzleAcceleration:double ReducedDPDAccel: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Reduces the turning acceleration of a revolver head. [m/s^2]
		/// </summary>
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Reduces the turning acceleration of a revolver head. [m/s^2]"), RangeValue(0.1, 100.0D), DefaultValue(13.18)]
		public double ReducedStarAccel
		{
			get	{ return _fieldReducedStarAccel; }
			set	
			{
				// Same write sequence, for the Star value.
				if(_fieldReducedStarAccel.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							}
							else
							{
								GetChannel().set_ReducedStarAccel(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldReducedStarAccel, PropertyId.NozzleAcceleration_ReducedStarAccel, this);
								_fieldReducedStarAccel = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
						}
						catch (Exception ex) 
						{
							Logger.DoLog("NozzleAcceleration:double ReducedStarAccel: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Reduces the acceleration of a nozzle along a station's X/Y axis. [m/s^2]
		/// </summary>
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Reduces the acceleration of a nozzle along a station's X/Y axis. [m/s^2]"), RangeValue(0.1, 100.0D), DefaultValue(4)]
		public double ReducedYAccel
		{
			get	{ return _fieldReducedYAccel; }
			set	
			{
				// Same write sequence, for the Y value.
				if(_fieldReducedYAccel.Equals(value)) return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							}
							else
							{
								GetChannel().set_ReducedYAccel(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldReducedYAccel, PropertyId.NozzleAcceleration_ReducedYAccel, this);
								_fieldReducedYAccel = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
						}
						catch (Exception ex) 
						{
							Logger.DoLog("NozzleAcceleration:double ReducedYAccel: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Gets the value of SuggestedReducedXAccel
		/// </summary>
		[Model(false)]
		public string SuggestedReducedXAccel
		{
			get
			{
				// Not cached: each read goes to the server. data stays null if the loop ends
				// without a successful call, so callers can receive null.
				string data = null;
				for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
						}
						else
						{
							// The suggestion is read from the server as a string, not a double,
							// and is returned exactly as received.
							data = GetChannel().get_SuggestedReducedXAccel(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
					}
					catch (Exception ex) 
					{
						Logger.DoLog("NozzleAcceleration:string SuggestedReducedXAccel: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return data;
			}
		}

		/// <summary>
		/// Gets the value of SuggestedReducedYAccel
		/// </summary>
		[Model(false)]
		public string SuggestedReducedYAccel
		{
			get
			{
				// Same uncached server read as SuggestedReducedXAccel, for the Y suggestion; null
				// is returned if no call succeeds.
				string data = null;
				for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
						}
						else
						{
							data = GetChannel().get_SuggestedReducedYAccel(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
					}
					catch (Exception ex) 
					{
						Logger.DoLog("NozzleAcceleration:string SuggestedReducedYAccel: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return data;
			}
		}

		/// <summary>
		/// Gets the value of SuggestedReducedDPDAccel
		/// </summary>
		[Model(false)]
		public string SuggestedReducedDPDAccel
		{
			get
			{
				// Same uncached server read, for the DPD suggestion; null is returned if no call
				// succeeds.
				string data = null;
				for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
						}
						else
						{
							data = GetChannel().get_SuggestedReducedDPDAccel(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
					}
					catch (Exception ex) 
					{
						Logger.DoLog("NozzleAcceleration:string SuggestedReducedDPDAccel: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return data;
			}
		}
		#endregion

		// Methods
		#region Methods
		/// <exclude/>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) 
			{
				Logger.DoLog("Starting NozzleAcceleration.OnUpdatedAssociation()");
			}
				
			// Tells the server about the association currently stored in _aid, sent as its integer
			// enum value.
			for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; attempt++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					}
					else
					{
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
				}
				catch (Exception ex) 
				{
					Logger.DoLog("NozzleAcceleration.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}

			
		}

				
		/// <summary>
		/// The channel is looked up by contract name and session on every call, so each proxy
		/// follows whatever channel its own session currently holds.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INozzleAcceleration GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INozzleAcceleration>("INozzleAcceleration", SessionInstance);
		}
		
		/// <summary>
		/// Exposes the raw service channel, typed as object, through IProxy.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate) 
		{
			AssociationId aid = (AssociationId) notificationCreate.AID_Int;
	
			// All create-notification handling is left to the custom hook.
			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The result of the custom hook is returned unchanged to the caller.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}


		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order, so if two packets name the same property, the later
			// one is processed last.
			foreach (var updatePacket in notificationUpdate.Packets)
			{
				var lVersion = updatePacket.Version;
				// Each known property id hands its packet version and a reference to the matching
				// backing field to SetVersionAndUpdate; the setter, server call and rollback
				// recording are bypassed.
				switch ((PropertyId)updatePacket.PropertyId_Int)
				{
					case PropertyId.NozzleAcceleration_ReducedXAccel:
						// NewValue is unboxed with a direct cast, so a packet whose value is not a
						// boxed double throws InvalidCastException.
						SetVersionAndUpdate(PropertyId.NozzleAcceleration_ReducedXAccel, lVersion, ref _fieldReducedXAccel, (double)updatePacket.NewValue);
						break;
					case PropertyId.NozzleAcceleration_ReducedZAccelUp:
						SetVersionAndUpdate(PropertyId.NozzleAcceleration_ReducedZAccelUp, lVersion, ref _fieldReducedZAccelUp, (double)updatePacket.NewValue);
						break;
					case PropertyId.NozzleAcceleration_ReducedZAccelDown:
						SetVersionAndUpdate(PropertyId.NozzleAcceleration_ReducedZAccelDown, lVersion, ref _fieldReducedZAccelDown, (double)updatePacket.NewValue);
						break;
					case PropertyId.NozzleAcceleration_ReducedDPDAccel:
						SetVersionAndUpdate(PropertyId.NozzleAcceleration_ReducedDPDAccel, lVersion, ref _fieldReducedDPDAccel, (double)updatePacket.NewValue);
						break;
					case PropertyId.NozzleAcceleration_ReducedStarAccel:
						SetVersionAndUpdate(PropertyId.NozzleAcceleration_ReducedStarAccel, lVersion, ref _fieldReducedStarAccel, (double)updatePacket.NewValue);
						break;
					case PropertyId.NozzleAcceleration_ReducedYAccel:
						SetVersionAndUpdate(PropertyId.NozzleAcceleration_ReducedYAccel, lVersion, ref _fieldReducedYAccel, (double)updatePacket.NewValue);
						break;
				default:
					// Property ids not owned by this class go to the custom hook instead of being
					// dropped.
					OnCustomProcessUpdateNotification(updatePacket);
					break;
				}
			}
			
		}




		
		/// <exclude />
		public override IObject FindObject(int nOid)
		{
			// objFound starts as null so the finally block can report a miss when the search
			// throws before assigning it.
			IObject objFound = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				objFound = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The outcome is logged in finally, so it is also logged when the search throws;
				// in that case it is reported as not found before the exception propagates.
				if (objFound != null)
				{
					Logger.DoLog("NozzleAcceleration[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("NozzleAcceleration[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return objFound;
		}

		public override IObject FindObjectDeep(int nOid)
		{
			// Same wrapper as FindObject, delegating to the deep search.
			IObject objFound = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				objFound = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;

			}
			finally
			{
				if (objFound != null)
				{
					Logger.DoLog("NozzleAcceleration[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("NozzleAcceleration[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return objFound;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the debug log and before the try, so the finally block
			// never reads Count from a null dictionary.
			if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// Logs the dictionary's total count, which includes any entries the caller had
				// added before this call.
				Logger.DoLog("NozzleAcceleration[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
		{
			// Rejects null before the try so the hook never receives a null list.
			if (childObjects == null) throw new System.ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		public override IObject FindServerObject(int nServerObjectId)
		{
			// Same logging wrapper as FindObject, searching by server object id instead of OID.
			IObject objFound = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				objFound = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objFound != null)
				{
					Logger.DoLog("NozzleAcceleration[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("NozzleAcceleration[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return objFound;
		}

		
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// Starts as false so a search that throws is logged as not referenced in the finally
			// block.
			bool bReferencedInHierarchy = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NozzleAcceleration[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				bReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("NozzleAcceleration[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferencedInHierarchy, OID);
			}
			return bReferencedInHierarchy;
		}


		/// <exclude />
		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is processed.
			UndoProperty operationProperty = operation[0];
			PropertyId id = operationProperty.Id;
			object value = operationProperty.Value;


			switch (id)
			{
				case PropertyId.NozzleAcceleration_ReducedXAccel:
					// Each known property swaps the stored value with the current field: the field
					// takes the stored value and the operation receives the field's previous
					// value. For example, field 6.4 and stored 5.0 leave the field at 5.0 and the
					// operation holding 6.4, so applying the same operation again restores 6.4.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldReducedXAccel + "] Orig Value = [" + value + "].", "Undo");
					var tempReducedXAccel = _fieldReducedXAccel;
					// Only the local field changes; no channel call is made, and the stored value
					// must be a boxed double or the cast throws.
					_fieldReducedXAccel = (double)value;
					value = tempReducedXAccel;
					break;
				case PropertyId.NozzleAcceleration_ReducedZAccelUp:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldReducedZAccelUp + "] Orig Value = [" + value + "].", "Undo");
					var tempReducedZAccelUp = _fieldReducedZAccelUp;
					_fieldReducedZAccelUp = (double)value;
					value = tempReducedZAccelUp;
					break;
				case PropertyId.NozzleAcceleration_ReducedZAccelDown:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldReducedZAccelDown + "] Orig Value = [" + value + "].", "Undo");
					var tempReducedZAccelDown = _fieldReducedZAccelDown;
					_fieldReducedZAccelDown = (double)value;
					value = tempReducedZAccelDown;
					break;
				case PropertyId.NozzleAcceleration_ReducedDPDAccel:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldReducedDPDAccel + "] Orig Value = [" + value + "].", "Undo");
					var tempReducedDPDAccel = _fieldReducedDPDAccel;
					_fieldReducedDPDAccel = (double)value;
					value = tempReducedDPDAccel;
					break;
				case PropertyId.NozzleAcceleration_ReducedStarAccel:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldReducedStarAccel + "] Orig Value = [" + value + "].", "Undo");
					var tempReducedStarAccel = _fieldReducedStarAccel;
					_fieldReducedStarAccel = (double)value;
					value = tempReducedStarAccel;
					break;
				case PropertyId.NozzleAcceleration_ReducedYAccel:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldReducedYAccel + "] Orig Value = [" + value + "].", "Undo");
					var tempReducedYAccel = _fieldReducedYAccel;
					_fieldReducedYAccel = (double)value;
					value = tempReducedYAccel;
					break;
				default:
					// Unknown property ids go to the custom hook, whose return value takes the
					// place of the swapped value.
					value = OnCustomUndo(id, value);
					break;
			}
			// Writing the swapped value back makes the operation reversible by another Undo call.
			operationProperty.Value = value;
		}







		/// <exclude/>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// A match on this object's own OID ends the search before the hook is consulted.
				if (OID == nOid) 
				{
					return this;
				}
				IObject objFound = null;
				objFound = OnInternalFindObject(nOid);
				return objFound;
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <exclude/>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject objFound = null;
				// Same self check as InternalFindObject before the deep hook.
				if (OID == nOid) 
				{
					return this;
				}
				objFound = OnInternalFindObjectDeep(nOid);
				return objFound;
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <exclude/>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject objFound = null;
				// No self check here: the search by server object id is left entirely to the hook.
				objFound = OnInternalFindServerObject(nServerObjectId);
				return objFound;
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <exclude/>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// nHierarchyLevel is a by-value copy, so the increment reaches only the hook.
				// Called with 0, the hook receives 1 and the caller's value is unchanged.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			
		}

		/// <exclude/>
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the list is built parent first.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <exclude/>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// True as soon as this object's own OID matches; otherwise the hook decides.
				if (OID == nOid) 
				{
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("NozzleAcceleration.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		#endregion

    }
}
