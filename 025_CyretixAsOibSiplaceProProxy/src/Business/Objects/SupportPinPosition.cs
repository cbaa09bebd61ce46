/*
 * A client-side proxy for one support pin position object held by a remote service. Each public
 * constructor asks the service to create the object, and each property either returns a cached
 * field or calls the service through a typed channel. Every remote call runs in the same retry
 * loop: it checks session liveness, passes communication and socket errors to
 * ReliableChannelHelper, and logs and rethrows anything else. The cached fields are filled by
 * LoadData, changed by setters once the service accepts a change, updated from server
 * notifications, and swapped back by Undo. The pin type is kept as an OID in a Coupler and
 * resolved to an object lazily, and the hierarchy searches walk into it before falling back to the
 * custom hooks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ComponentModel;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// A serializable, non-server sub-object whose state is split in two. Offsets, tolerance,
	/// required flag and pin type are cached locally. Ref designator, priority, status and the
	/// calculated tolerances are read from the service on every access. IDeserializationCallback
	/// re-attaches a deserialized instance to a session, and IUndo lets the rollback machinery swap
	/// cached values back.
	/// </summary>
	[Serializable()]
	public sealed class SupportPinPosition: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// The resolved pin type object, filled lazily from _fieldPinTypeId. LoadData resets it to
		/// null so that the next getter call resolves it again from the new OID; null therefore
		/// means either "no pin type" or "not yet resolved".
		/// </summary>
		private SupportPinType _fieldPinType;

#region BusinessRuleChecks
#pragma warning disable 1591 // Ignore missing xml comment

		/// <summary>
		/// Runs after a successful RefDesignator set. It reloads the grandparent SupportPinList so
		/// the list matches the server after the change, and registers that list so the session
		/// reloads it again if the transaction rolls back. If the grandparent is missing or is not
		/// a SupportPinList, it does nothing.
		/// </summary>
		private void OnBusinessRuleCheckSetRefDesignator()
		{
			// Two levels up: the null-conditional covers a missing parent, and the as cast gives
			// null for any grandparent type other than SupportPinList.
			SupportPinList parent = this.Parent?.Parent as SupportPinList;

			if (parent != null)
            {
				parent.Reload();
				// Registered after the reload, so a rollback restores the list from the server
				// rather than leaving it with post-change data.
				this.SessionInstance.RequiresReloadOnRollback(parent);
            }
		}
#pragma warning restore 1591 // restore warning missing xml comment
#endregion

		/// <summary>
		/// Local caches of server values. Each starts at the value named by its property's
		/// DefaultValue attribute and is overwritten by LoadData, by the setters, by update
		/// notifications and by Undo.
		/// </summary>
		private double _fieldOffsetX = 0d;
		private double _fieldOffsetY = 0d;
		/// <summary>
		/// Matches the DefaultValue(1.65) on RadiusTolerance. This is only the value before the
		/// first LoadData; after that the server value wins.
		/// </summary>
		private double _fieldRadiusTolerance = 1.65;
		private bool _fieldRequired = true;
		/// <summary>
		/// Holds the pin type's OID rather than the object. IsLoaded on it decides whether there is
		/// a pin type to resolve, and an OID of 0 is written when the pin type is cleared.
		/// </summary>
		private readonly Coupler _fieldPinTypeId = new Coupler();


#region Constructors
		/// <summary>
		/// This constructor differs from the session overload below only in calling the base
		/// constructor without a session. The whole create-and-load runs inside one
		/// TransactionScope.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinPosition(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public SupportPinPosition(double? dOffsetX, double? dOffsetY, double? dRadiusTolerance, bool? bRequired, SupportPinType objPinType)
		{
			// The message text is a fixed string; the argument values are not formatted into it.
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting SupportPinPosition(dOffsetX,dOffsetY,dRadiusTolerance,bRequired,objPinType==null?0:objPinType.OID)");

			// The scope is committed whenever the loop ends without a rethrow, which includes the
			// case where the retry attempts run out before the service answers.
			using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
			{
				int nNumberOfRetryAttempts = 0;
				// The loop leaves in three ways: break after success, a rethrown non-communication
				// exception, or the counter reaching the session maximum. The counter is changed
				// only by the helpers, which receive it by reference.
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{ 
					try
					{
						// While the session is marked dead and is not initializing, the liveness
						// check runs instead of the call, and continue re-tests the loop condition
						// with whatever counter the helper left.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							continue;
						}

						// A fresh contract data object. Fields whose argument is null are not
						// assigned, so they keep whatever that data type initializes them to.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition();

						if(dOffsetX.HasValue)
							data.OffsetX = dOffsetX.Value;

						if(dOffsetY.HasValue)
							data.OffsetY = dOffsetY.Value;

						if(dRadiusTolerance.HasValue)
							data.RadiusTolerance = dRadiusTolerance.Value;

						if(bRequired.HasValue)
							data.Required = bRequired.Value;

						// Only the pin type's OID goes to the service. A null pin type leaves
						// data.PinType unset.
						if(!(objPinType == null))
							data.PinType = objPinType.OID;

					
						// The service returns the created object's data, and LoadData copies it
						// into the cached fields, sets the OID and registers the instance in the
						// session cache.
						LoadData(GetChannel().CreateWithInitialData(data));
						// A successful call marks the service alive again, so later calls skip the
						// liveness check.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						// Anything other than a communication or socket error is logged as fatal
						// and rethrown unchanged. This ends the loop and skips the commit, so
						// disposing the scope runs without it.
						Logger.DoLog("SupportPinPosition(double? dOffsetX,double? dOffsetY,double? dRadiusTolerance,bool? bRequired,ProxyBiz.SupportPinType objPinType): Got exception!", Logger.LogLevel.Fatal, exception);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// This is the session-aware form of the constructor above. The base constructor binds this
		/// instance to the given session before any remote call, so SessionInstance inside the loop
		/// refers to that session.
		/// </summary>
		public SupportPinPosition(double? dOffsetX, double? dOffsetY, double? dRadiusTolerance, bool? bRequired, SupportPinType objPinType, ProxyArch.Objects.Session session) : base(session)
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting SupportPinPosition(dOffsetX,dOffsetY,dRadiusTolerance,bRequired,objPinType==null?0:objPinType.OID)");

			using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
			{
				int nNumberOfRetryAttempts = 0;
				while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{ 
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							continue;
						}

						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition();

						if(dOffsetX.HasValue)
							data.OffsetX = dOffsetX.Value;

						if(dOffsetY.HasValue)
							data.OffsetY = dOffsetY.Value;

						if(dRadiusTolerance.HasValue)
							data.RadiusTolerance = dRadiusTolerance.Value;

						if(bRequired.HasValue)
							data.Required = bRequired.Value;

						if(!(objPinType == null))
							data.PinType = objPinType.OID;

					
						LoadData(GetChannel().CreateWithInitialData(data));
						this.SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("SupportPinPosition(double? dOffsetX,double? dOffsetY,double? dRadiusTolerance,bool? bRequired,ProxyBiz.SupportPinType objPinType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, exception);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// A convenience overload that creates the object without a pin type by passing a typed
		/// null. The cast picks the five-argument obsolete constructor rather than the session
		/// overload.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinPosition(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public SupportPinPosition(double? dOffsetX, double? dOffsetY, double? dRadiusTolerance, bool? bRequired)
			: this(dOffsetX,dOffsetY,dRadiusTolerance,bRequired,(SupportPinType)null)
		{
		}

		/// <summary>
		/// A convenience overload that creates the object without a pin type on the given session.
		/// It delegates to the six-argument constructor, so the same retry loop and transaction
		/// apply.
		/// </summary>
		public SupportPinPosition(double? dOffsetX, double? dOffsetY, double? dRadiusTolerance, bool? bRequired, ProxyArch.Objects.Session session)
			: this(dOffsetX,dOffsetY,dRadiusTolerance,bRequired,null,session)
		{
		}

		/// <summary>
		/// Runs after binary deserialization. The session must be set first, because the cache
		/// registration and the parent restore both work through it.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Only resource objects go into the static non-server cache here, keyed by the OID
			// that was deserialized. Other instances are just re-parented.
			if (_session != null && this.IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}

			SetParentsAfterDeserialization();
		}


		/// <summary>
		/// Creates an object with server-side defaults and no initial data. Unlike the initial-data
		/// constructors, this one opens no TransactionScope.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinPosition(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public SupportPinPosition()
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting SupportPinPosition()");

			int nNumberOfRetryAttempts = 0;
			while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{ 
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						continue;
					}

					// Create() takes no arguments, so every cached field comes from the server's
					// defaults through LoadData.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException communicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException socketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("SupportPinPosition(): Got exception!", Logger.LogLevel.Fatal, exception);
					throw;
				}
			}
		}

		/// <summary>
		/// This is the session-aware form of the parameterless constructor. It has the same
		/// create-then-load loop without a transaction, and the base constructor binds the session
		/// first.
		/// </summary>
		public SupportPinPosition(ProxyArch.Objects.Session session) : base(session)
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting SupportPinPosition()");

			int nNumberOfRetryAttempts = 0;
			while(nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{ 
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException communicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException socketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("SupportPinPosition(ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, exception);
					throw;
				}
			}
		}
#endregion
#region DLL exported functionality
		/// <summary>
		/// Wraps data the service has already produced for an existing object, without any remote
		/// call. This is the only internal constructor that passes true to SetParent.
		/// </summary>
		internal SupportPinPosition(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition data, IObject parent, ProxyArch.Objects.Session session ) : base(session)
		{
			this.SetParent(parent, true);

			LoadData(data);

			// Registered under the parent after LoadData, so the cache entry already carries the
			// OID that LoadData set.
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the constructor above, but it also records the association id that
		/// OnUpdatedAssociation later sends to the service. The parent is set with false.
		/// </summary>
		internal SupportPinPosition(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition data, IObject parent, AssociationId aid, ProxyArch.Objects.Session session ) : base(session)
		{
			this.SetParent(parent, false);

			LoadData(data);
			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification instead of from full data. Fields that the
		/// notification's optional update packet does not mention keep their initializer defaults.
		/// </summary>
		internal SupportPinPosition(IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session) : base(session, notificationCreate)
		{
			this.SetParent(parent, false);

			UpdateObjectType(ObjectType.SupportPinPosition);

			// With no update packet, the object ends up loaded with only the identity the base
			// constructor took from the notification.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// Marked loaded only after the update packets are applied. A later LoadData on a
			// resource object will then return early.
			this.IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}



		/// <summary>
		/// Creates an empty, already-loaded placeholder under a parent for a given association. No
		/// data is copied, so every cached field keeps its initializer default.
		/// </summary>
		internal SupportPinPosition(IObject parent, AssociationId aid, ProxyArch.Objects.Session session ) : base(session)
		{
			this.SetParent(parent, false);

			UpdateObjectType(ObjectType.SupportPinPosition);
			_aid = aid;
			this.IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// The entry point from the base class. Data of any other contract type is silently
		/// ignored, leaving the fields as they were.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition derivedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition;
			if (derivedData != null)
			{
				LoadData(derivedData);
			}
		}

		/// <summary>
		/// Copies server data into this proxy under LockObject, so concurrent loads or
		/// notifications cannot interleave with it. A resource object that is already loaded is
		/// left untouched, so a Reload of such an object has no local effect.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition data)
		{
			lock (this.LockObject)
			{
				if (this.IsLoaded && this.IsResourceObject)
				{
					return;
				}

				Logger.DoLog("Loading SupportPinPosition with OID: {0}", data.OID);

				// Cleared for the duration of the copy, so other code reading IsLoaded sees false
				// while the fields are half-written. It is set back to true only at the end.
				this.IsLoaded = false;

				// Negative OIDs are provisional ids. If the session maps one, the mapped id
				// replaces it in the data itself: for example, data.OID -5 with MapOids[-5] = 1234
				// gives SetOid(1234). An unmapped negative OID is kept as it is.
				if (data.OID < 0)
				{
					if (this.SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = this.SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);
	
				_fieldOffsetX = data.OffsetX;
	
				_fieldOffsetY = data.OffsetY;
	
				_fieldRadiusTolerance = data.RadiusTolerance;
	
				_fieldRequired = data.Required;

				// Registered after SetOid, so the cache key is the final OID, and before
				// base.LoadData.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
				base.LoadData(data);

				// Only the OID is stored. The cached object is cleared so the PinType getter
				// resolves the possibly new id on its next call instead of returning a stale
				// object.
				this._fieldPinTypeId.SetOID(data.PinType, SessionInstance);
				_fieldPinType = null;

				// Resource objects are also put in the static non-server cache. The same happens
				// in OnDeserialization, so both load paths register them.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				}

				UpdateObjectType(ObjectType.SupportPinPosition);
				OnLoadDataComplete(data);

				this.IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches this object's current data by OID, ParentId and ServerObjectId and reloads it
		/// through LoadData, inside the usual retry loop. If the attempts run out, the cached
		/// fields stay as they were and nothing is thrown from here.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting SupportPinPosition.Reload()");
			}

			int nNumberOfRetryAttempts = 0;
			while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
						continue;
					}

					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition serverData = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(serverData);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException communicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException socketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("SupportPinPosition.Reload(): Got exception!", Logger.LogLevel.Fatal, exception);
					throw;
				}
			}
		}
	#endregion
#region Properties
		/// <summary>
		/// Offset X vector relative to the parent object in mm's.
		/// </summary>
		/// <value>The offset X.</value>
		[DefaultValue(0)]
		[RangeValue(-9999.999, 9999.999)]
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Offset X vector relative to the parent object in mm's.")]
		public double OffsetX
		{
			get
			{
				return _fieldOffsetX;
			}
			set
			{
				// Setting the current value again makes no remote call and records nothing for
				// rollback. double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so
				// either of those pairs counts as unchanged.
				if (_fieldOffsetX.Equals(value))
				return;

				using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
				{
					int nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
								continue;
							}

							// The service is updated first. If this throws, neither the rollback
							// entry nor the field has been touched. No range check happens here;
							// the value goes to the service as given.
							GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, (double)value);
							// The value before the change is recorded for rollback, and only then
							// is the field overwritten. Swapping these two lines would record the
							// new value as the one to restore.
							RollbackManager.Set(_fieldOffsetX, PropertyId.SupportPinPosition_OffsetX, this);
							_fieldOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("SupportPinPosition:double OffsetX: Got exception!", Logger.LogLevel.Fatal, exception);
							throw;
						}
					}

					// The commit also runs when the retries run out, in which case the field still
					// holds the old value.
					transactionScope.Commit();

				}
			}
		}

		/// <summary>
		/// Offset Y vector relative to the parent object in mm's.
		/// </summary>
		/// <value>The offset Y.</value>
		[DefaultValue(0)]
		[RangeValue(-9999.999, 9999.999)]
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Offset Y vector relative to the parent object in mm's.")]
		public double OffsetY
		{
			get
			{
				return _fieldOffsetY;
			}
			set
			{
				// Same no-op shortcut as OffsetX: equal values by double.Equals skip both the
				// service call and the rollback entry.
				if (_fieldOffsetY.Equals(value))
				return;

				using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
				{
					int nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
								continue;
							}

							// Order matters as in OffsetX: service first, then the old value to
							// the rollback manager, then the local field.
							GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, (double)value);
							RollbackManager.Set(_fieldOffsetY, PropertyId.SupportPinPosition_OffsetY, this);
							_fieldOffsetY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("SupportPinPosition:double OffsetY: Got exception!", Logger.LogLevel.Fatal, exception);
							throw;
						}
					}

					transactionScope.Commit();

				}
			}
		}

		/// <summary>
		/// Allowed Tolerance of the pin position.
		/// </summary>
		/// <value>The radius tolerance.</value>
		[DefaultValue(1.65)]
		[RangeValue(0, 1000)]
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("Allowed Tolerance of the pin position.")]
		public double RadiusTolerance
		{
			get
			{
				return _fieldRadiusTolerance;
			}
			set
			{
				// Unchanged values return before any transaction is opened, so a redundant set
				// creates no scope at all.
				if (_fieldRadiusTolerance.Equals(value))
				return;

				using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
				{
					int nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
								continue;
							}

							// The old tolerance goes to the rollback manager only after the
							// service accepted the new one. Undo can then put it back under
							// PropertyId.SupportPinPosition_RadiusTolerance.
							GetChannel().set_RadiusTolerance(OID, ParentId, ServerObjectId, (double)value);
							RollbackManager.Set(_fieldRadiusTolerance, PropertyId.SupportPinPosition_RadiusTolerance, this);
							_fieldRadiusTolerance = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("SupportPinPosition:double RadiusTolerance: Got exception!", Logger.LogLevel.Fatal, exception);
							throw;
						}
					}

					transactionScope.Commit();

				}
			}
		}

		/// <summary>
		/// True if the pin position is required during placement process. Is this the case the station will issue an error message
		/// if this support pin position can't be set. The omit flag in the SpecificSupportPinPositionConfig overrules the required flag.
		/// </summary>
		/// <value>The required.</value>
		[DefaultValue(true)]
		[Model(true), PropertyStereoType(PropertyType.Primitive), Documentation("True if the pin position is required during placement process. Is this the case the station will issue an error message if this support pin position can't be set. The omit flag in the SpecificSupportPinPositionConfig overrules the required flag.")]
		public bool Required
		{
			get
			{
				return _fieldRequired;
			}
			set
			{
				// Comparing two bools, so the only change is a flip. The same flag value returns
				// immediately.
				if (_fieldRequired.Equals(value))
				return;

				using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
				{
					int nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
								continue;
							}

							// The same service-then-rollback-then-field order as the numeric
							// setters. The rollback entry is keyed
							// PropertyId.SupportPinPosition_Required, which is what Undo switches
							// on.
							GetChannel().set_Required(OID, ParentId, ServerObjectId, (bool)value);
							RollbackManager.Set(_fieldRequired, PropertyId.SupportPinPosition_Required, this);
							_fieldRequired = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("SupportPinPosition:bool Required: Got exception!", Logger.LogLevel.Fatal, exception);
							throw;
						}
					}

					transactionScope.Commit();

				}
			}
		}

		/// <value>The calculated total diameter tolerance.</value>
		[Model(false)]
		public double CalculatedTotalDiameterTolerance
		{
			// Not cached: every read is a remote call. If the attempts run out, the getter returns
			// 0 instead of throwing.
			get
			{
				double nResult = 0;

				int nNumberOfRetryAttempts = 0;
				while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							continue;
						}

						// The service computes the value from OID, ParentId and ServerObjectId;
						// this proxy holds no data of its own to compute it from.
						nResult = (double)GetChannel().get_CalculatedTotalDiameterTolerance(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("SupportPinPosition:double CalculatedTotalDiameterTolerance: Got exception!" , Logger.LogLevel.Fatal, exception);
						throw;
					}
				}

				return nResult;
			}
		}

		/// <value>The calculated total radius tolerance.</value>
		[Model(false)]
		public double CalculatedTotalRadiusTolerance
		{
			// Read remotely on every access, like the diameter tolerance. Callers that need it
			// repeatedly pay one service call per read, and exhausted retries return 0.
			get
			{
				double nResult = 0;

				int nNumberOfRetryAttempts = 0;
				while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							continue;
						}

						nResult = (double)GetChannel().get_CalculatedTotalRadiusTolerance(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("SupportPinPosition:double CalculatedTotalRadiusTolerance: Got exception!" , Logger.LogLevel.Fatal, exception);
						throw;
					}
				}

				return nResult;
			}
		}

		/// <value>The ref designator.</value>
		[Model(false)]
		public string RefDesignator
		{
			// Held only on the server. Each read fetches it again, and exhausted retries return
			// null rather than an empty string.
			get
			{
				string nResult = null;

				int nNumberOfRetryAttempts = 0;
				while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							continue;
						}

						nResult = (string)GetChannel().get_RefDesignator(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("SupportPinPosition:string RefDesignator: Got exception!" , Logger.LogLevel.Fatal, exception);
						throw;
					}
				}

				return nResult;
			}
			// The setter has no equality shortcut and records no rollback entry, because there is
			// no local field to restore. Rollback instead relies on the parent list being
			// reloaded.
			set
			{
				using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
				{
					int nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
								continue;
							}

							GetChannel().set_RefDesignator(OID, ParentId, ServerObjectId, (string)value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("SupportPinPosition:string RefDesignator: Got exception!" , Logger.LogLevel.Fatal, exception);
							throw;
						}
					}

					transactionScope.Commit();

				}
				// Runs after the scope is disposed and outside the retry loop. Because of that, it
				// also runs when the retries ran out without reaching the service.
				OnBusinessRuleCheckSetRefDesignator();
			}
		}

		/// <summary>
		/// The priority of the pin position. The priority is used to describe the order of the position in which the station tries
		/// to setup the pins. In case it is not possible to set a pin on a certain position, the station will continue with the next
		/// position, as long all pins on the station are set.
		/// </summary>
		/// <value>The priority.</value>
		[RangeValue(0, 9999)]
		[Model(false), Documentation("The priority of the pin position. The priority is used to describe the order of the position in which the station tries to setup the pins. In case it is not possible to set a pin on a certain position, the station will continue with the next position, as long all pins on the station are set.")]
		public int Priority
		{
			// A read-only remote value: every access is a service call, and exhausted retries
			// return 0.
			get
			{
				int nResult = 0;

				int nNumberOfRetryAttempts = 0;
				while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							continue;
						}

						nResult = (int)GetChannel().get_Priority(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("SupportPinPosition:int Priority: Got exception!" , Logger.LogLevel.Fatal, exception);
						throw;
					}
				}

				return nResult;
			}
		}

		/// <summary>
		/// Coupler to the support pin type which has to be used on this position..
		/// </summary>
		/// <value>The pin type.</value>
		[Documentation("Coupler to the support pin type which has to be used on this position..")]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.SupportPinType PinType
		{
			// Lazily resolves the pin type object from the coupler on first access and caches it
			// in _fieldPinType. If the coupler holds no id, it returns null and does not cache
			// anything.
			get
			{
				try
				{
					if (_fieldPinType == null)
					{
						if (this._fieldPinTypeId.IsLoaded)
						{
							_fieldPinType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinType>(this.SessionInstance, this._fieldPinTypeId);
						}
					}
					return _fieldPinType;
				}
				catch (Exception exception)
				{
					Logger.DoLog("SupportPinPosition:ProxyBiz.SupportPinType PinType: Got exception!" , Logger.LogLevel.Fatal, exception);
					throw;
				}
			}
			set
			{
				// An early return happens when the same object is already cached, or when null is
				// set while no pin type id is loaded. In every other case the service is called.
				// This includes setting the current pin type while it has not been resolved yet.
				if ((_fieldPinType != null && _fieldPinType.Equals(value)) || (!_fieldPinTypeId.IsLoaded && value == null)) 
				return;

				// This check runs before the transaction and before any service call.
				base.ValidateObjectSessionInstances(value);

				using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
				{
					int nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
								continue;
							}

							if (value != null)
							{
								// Sends the new pin type's OID. The null and non-null cases use
								// two different channel operations, set_PinTypeRef here and
								// set_PinType below.
								this.GetChannel().set_PinTypeRef(OID, ParentId, ServerObjectId, value == null ? (int?)null : value.OID);
								// This reads the getter while the coupler still holds the old OID,
								// so it resolves the previous pin type. Moving the SetOID above it
								// would capture the new pin type as the value to restore.
								_fieldPinType = PinType;
								_fieldPinTypeId.SetOID(value.OID, SessionInstance);
								// The rollback entry uses PropertyId.SupportPinPosition_PinType.
								// Undo handles that id; update notifications use
								// SupportPinPosition_PinTypeRef instead.
								RollbackManager.Set(_fieldPinType, PropertyId.SupportPinPosition_PinType,this);
								_fieldPinType = value;
							}
							else
							{
								// Clearing uses the same order as setting: capture the old object
								// through the getter, write OID 0 to the coupler, record the old
								// object for rollback, then null the cache.
								this.GetChannel().set_PinType(OID, ParentId, ServerObjectId, null);
								_fieldPinType = PinType;
								_fieldPinTypeId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldPinType, PropertyId.SupportPinPosition_PinType,this);
								_fieldPinType = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("SupportPinPosition:ProxyBiz.SupportPinType PinType: Got exception!" , Logger.LogLevel.Fatal, exception);
							throw;
						}
					}

					transactionScope.Commit();

				}

			}
		}

		/// <value>The status ext.</value>
		[Model(false)]
		public int StatusExt
		{
			// Lives only on the server. Reads fetch it every time and return 0 if the attempts run
			// out.
			get
			{
				int nResult = 0;

				int nNumberOfRetryAttempts = 0;
				while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
							continue;
						}

						nResult = (int)GetChannel().get_StatusExt(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("SupportPinPosition:int StatusExt: Got exception!" , Logger.LogLevel.Fatal, exception);
						throw;
					}
				}

				return nResult;
			}
			set
			{
				// No equality shortcut and no rollback entry: every set is a remote call, and
				// nothing local changes.
				using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
				{
					int nNumberOfRetryAttempts = 0;
					while (nNumberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetryAttempts);
								continue;
							}

							GetChannel().set_StatusExt(OID, ParentId, ServerObjectId, (int)value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, communicationException, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetryAttempts, socketException, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("SupportPinPosition:int StatusExt: Got exception!" , Logger.LogLevel.Fatal, exception);
							throw;
						}
					}

					transactionScope.Commit();

				}
			}
		}
#endregion

#region Association roles
		/// <summary>
		/// Tells the service that this object's association changed, sending the stored association
		/// id as an int. In the constructors that do not take an aid, _aid keeps whatever value the
		/// base class gives it.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) 
				Logger.DoLog("Starting SupportPinPosition.OnUpdatedAssociation()");

			int retryCount = 0;
			while(retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{ 
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						continue;
					}

					GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int) this._aid);

					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch(CommunicationException Exc)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, Exc, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException Exc)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, Exc, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("SupportPinPosition.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Fatal, exception);
					throw;
				}
			}		
		}
		#endregion

#region GetChannel(), ProccessNotification
		/// <summary>
		/// Asks SessionManager for a channel of this interface, keyed by its name and the current
		/// session. Each remote call fetches the channel again rather than keeping one in a field.
		/// </summary>
		private ISupportPinPosition GetChannel()
		{
			return (ISupportPinPosition) SessionManager.GetChannel<ISupportPinPosition>("ISupportPinPosition", this.SessionInstance);
		}

		/// <summary>
		/// Exposes the same session-bound channel as an untyped object through IProxy.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// The switch has only a default case, so every create notification goes to the custom hook
		/// whatever its association id.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			AssociationId associationId = (AssociationId) notificationCreate.AID_Int;
			switch (associationId)
			{
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order. Each one carries its own version, which is handed to
			// SetVersionAndUpdate together with the field to write.
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int nNotificationUpdateVersion = packet.Version;
				// Only the five cached properties are handled here. Any other property id,
				// including the remote-only ones, goes to OnCustomProcessUpdateNotification.
				switch ((PropertyId) packet.PropertyId_Int)
				{
					case PropertyId.SupportPinPosition_OffsetX:
						SetVersionAndUpdate<double>(PropertyId.SupportPinPosition_OffsetX, nNotificationUpdateVersion, ref _fieldOffsetX, (double)packet.NewValue);
						break;

					case PropertyId.SupportPinPosition_OffsetY:
						SetVersionAndUpdate<double>(PropertyId.SupportPinPosition_OffsetY, nNotificationUpdateVersion, ref _fieldOffsetY, (double)packet.NewValue);
						break;

					case PropertyId.SupportPinPosition_RadiusTolerance:
						SetVersionAndUpdate<double>(PropertyId.SupportPinPosition_RadiusTolerance, nNotificationUpdateVersion, ref _fieldRadiusTolerance, (double)packet.NewValue);
						break;

					case PropertyId.SupportPinPosition_Required:
						SetVersionAndUpdate<bool>(PropertyId.SupportPinPosition_Required, nNotificationUpdateVersion, ref _fieldRequired, (bool)packet.NewValue);
						break;

					case PropertyId.SupportPinPosition_PinTypeRef:
						// The pin type packet carries an OID. Both the cached object reference and
						// the coupler are passed, so the reference helper can keep them
						// consistent.
						SetVersionAndUpdateReference<SupportPinType>(PropertyId.SupportPinPosition_PinTypeRef, nNotificationUpdateVersion, ref _fieldPinType, _fieldPinTypeId, (int)packet.NewValue);
						break;

					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		#endregion

#region InternalFindObject functions
		/// <summary>
		/// Wraps InternalFindObject with logging. The finally block writes the found or not-found
		/// line even when an exception is being rethrown, so a failure is also logged as "did not
		/// find".
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject nResult = null;

			if (Logger.IsDebugEnabled)
			{
				// Only the starting line is gated on debug logging. The result lines in finally
				// are written at every log level.
				Logger.DoLog("Starting SupportPinPosition[{1}]:FindObject({0})", nOid, this.OID);
			}

			try
			{
				nResult = InternalFindObject(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.FindObject(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
			finally
			{
				if (nResult != null)
				{
					Logger.DoLog("SupportPinPosition[{2}].FindObject({0}) found object type: {1}", nOid, nResult.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("SupportPinPosition[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}

			return nResult;
		}

		/// <summary>
		/// The same wrapper as FindObject, but around the deep search, which can resolve and
		/// descend into the pin type.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject nResult = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting SupportPinPosition[{1}]:FindObjectDeep({0})", nOid, this.OID);
			}

			try
			{
				nResult = InternalFindObjectDeep(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.FindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
			finally
			{
				if (nResult != null)
				{
					Logger.DoLog("SupportPinPosition[{2}].FindObjectDeep({0}) found object type: {1}", nOid, nResult.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("SupportPinPosition[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}

			return nResult;
		}
		/// <summary>
		/// The null check comes before the try block, so a null dictionary throws
		/// ArgumentNullException without the fatal log. The finally line reports the dictionary's
		/// total count, which includes entries the caller had already put in.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting SupportPinPosition[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.GetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
			finally
			{
				Logger.DoLog("SupportPinPosition[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Validates the list and then delegates; there is no debug or result logging here, only
		/// the fatal log on failure.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.GetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
		}

		/// <summary>
		/// Logged wrapper around InternalFindServerObject, with the same finally-based result
		/// logging as FindObject.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject nResult = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting SupportPinPosition[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			}

			try
			{
				nResult = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.FindServerObject(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
			finally
			{
				if (nResult != null)
				{
					Logger.DoLog("SupportPinPosition[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, nResult.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("SupportPinPosition[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}

			return nResult;
		}

		/// <summary>
		/// The finally line logs the result, which is still false if the search threw before
		/// assigning it.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool nResult = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting SupportPinPosition[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}

			try
			{
				nResult = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
			finally
			{
				Logger.DoLog("SupportPinPosition[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, nResult, this.OID);
			}

			return nResult;
		}

		/// <summary>
		/// Only the first property of the operation is handled. For that property, the current
		/// cached value is swapped with the stored one, and the displaced value is written back
		/// into the operation. Running the same operation again therefore redoes the change.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty property = operation[0];
			PropertyId propId = property.Id;
			object value = property.Value;

			switch (propId)
			{
				case PropertyId.SupportPinPosition_OffsetX:
					// The service is not called here. Undo changes only the local cache, because
					// the rollback is expected to be handled on the server side of the
					// transaction.
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
					object offsetXTemp = _fieldOffsetX;
					_fieldOffsetX =(double) value;
					value = offsetXTemp;
					break;

				case PropertyId.SupportPinPosition_OffsetY:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
					object offsetYTemp = _fieldOffsetY;
					_fieldOffsetY =(double) value;
					value = offsetYTemp;
					break;

				case PropertyId.SupportPinPosition_RadiusTolerance:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldRadiusTolerance + "] Orig Value = [" + value + "].", "Undo");
					object radiusToleranceTemp = _fieldRadiusTolerance;
					_fieldRadiusTolerance =(double) value;
					value = radiusToleranceTemp;
					break;

				case PropertyId.SupportPinPosition_Required:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldRequired.ToString() + "] Orig Value = [" + value + "].", "Undo");
					object requiredTemp = _fieldRequired;
					_fieldRequired =(bool) value;
					value = requiredTemp;
					break;

				// Restoring a pin type also rewrites the coupler, using the object's OID or 0 for
				// null, so the cached object and the id stay in step for the getter and the
				// hierarchy searches.
				case PropertyId.SupportPinPosition_PinType:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldPinType + "] Orig Value = [" + value + "].", "Undo");
					object pinTypeTemp = _fieldPinType;
					_fieldPinType = (SupportPinType) value;
					if (_fieldPinType != null)
					{
						_fieldPinTypeId.SetOID(_fieldPinType.OID, SessionInstance);
					}
					else
					{
						_fieldPinTypeId.SetOID(0, SessionInstance);
					}
					value = pinTypeTemp;
					break;

				default:
					// Properties this class does not cache go to the custom hook. Whatever the
					// hook returns is stored back as the value a redo would restore.
					value = OnCustomUndo(propId, value);
					break;
			}
			property.Value = value;
		}

		/// <summary>
		/// A shallow search: it matches only this object's own OID and otherwise defers to the
		/// hook. It does not look at the pin type.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
#pragma warning disable 1591 // Ignore missing xml comment

				if (this.OID == nOid)
					return this;

				IObject resultObj = null;

				resultObj = OnInternalFindObject(nOid);

		return resultObj;
#pragma warning restore 1591 // restore warning missing xml comment
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.InternalFindObject(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
		}

		/// <summary>
		/// Searches this object, then the pin type subtree, then the pin type itself, then the
		/// hook. For example, with OID 7 and pin type OID 12: asking for 12 first searches inside
		/// the pin type and, if nothing matches there, returns the pin type itself.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
#pragma warning disable 1591 // Ignore missing xml comment
                IObject resultObj = null;

				if (this.OID == nOid)
					return this;

				// The deep search resolves the pin type from the coupler if needed, so calling it
				// can create or fetch the pin type object as a side effect.
				if (_fieldPinType == null && this._fieldPinTypeId.IsLoaded)
				{
					_fieldPinType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinType>(this.SessionInstance, this._fieldPinTypeId);
				}

				if (_fieldPinType != null)
				{
					resultObj = ((InternalIObject)_fieldPinType).InternalFindObjectDeep(nOid);
					if (resultObj != null)
					{
						return resultObj;
					}
					if (_fieldPinType.OID == nOid)
					{
						return _fieldPinType;
					}
				}

				resultObj = OnInternalFindObjectDeep(nOid);

		return resultObj;

#pragma warning restore 1591 // restore warning missing xml comment
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
		}

		/// <summary>
		/// Matches a server object id against the coupler's OID, and resolves the pin type only
		/// when it matches. This lets the search succeed without the pin type having been loaded
		/// before.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
#pragma warning disable 1591 // Ignore missing xml comment
				IObject resultObj = null;

				if(_fieldPinTypeId.IsLoaded)
				{
					if(_fieldPinTypeId.OID == nServerObjectId)
					{
						if(_fieldPinType == null)
						_fieldPinType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinType>(this.SessionInstance, this._fieldPinTypeId);
						Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldPinType.ObjectType);
						return _fieldPinType;
					}
				}

				resultObj = OnInternalFindServerObject(nServerObjectId);

		return resultObj;
#pragma warning restore 1591 // restore warning missing xml comment
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.InternalFindServerObject(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
		}

		/// <summary>
		/// Adds the pin type to the dictionary one hierarchy level below the caller, then recurses
		/// into it. For example, a call with level 2 records the pin type at level 3.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				nHierarchyLevel++;

				// When bOnlyIncludeLoaded is true, an unresolved pin type is skipped instead of
				// being fetched. Only an already cached one is reported.
				if (!bOnlyIncludeLoaded && _fieldPinType == null && this._fieldPinTypeId.IsLoaded)
				{
						_fieldPinType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinType>(this.SessionInstance, this._fieldPinTypeId);
				}

				if (_fieldPinType != null && _fieldPinType.IsServerObject)
				{
					// ContainsKey prevents a duplicate add, which Dictionary.Add would reject with
					// an exception. The recursion below still runs for an object that was already
					// present.
					if (!dictServerObjects.ContainsKey(_fieldPinType))
					{
						dictServerObjects.Add(_fieldPinType, nHierarchyLevel);
					}
					((InternalIObject) _fieldPinType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

				}


				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
		}

		/// <summary>
		/// Adds this object first, then lets the hook append anything further, so the caller's list
		/// starts from this object.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
		}

		/// <summary>
		/// Unlike the deep find, this check does not resolve the pin type from the coupler. An
		/// unresolved pin type is not searched, and the answer falls through to the hook.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
#pragma warning disable 1591 // Ignore missing xml comment

				if (this.OID == nOid)
				{
					return true;
				}

				if (_fieldPinType != null)
				{
					// The pin type's subtree is checked before the pin type's own OID, the same
					// order the deep find uses.
					if (((InternalIObject)_fieldPinType).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldPinType.OID == nOid)
					{
						return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
#pragma warning restore 1591 // restore warning missing xml comment
			}
			catch (Exception exception)
			{
				Logger.DoLog("SupportPinPosition.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, exception);
				throw;
			}
		}
#endregion
	}
}
