/*
 * Mirrors one track area held by a remote service: constructors, setters and methods send their
 * work through a typed channel and keep local fields in step with the replies. Each remote call
 * uses the same loop. While the session is neither alive nor initializing, the loop runs a
 * liveness check through ReliableChannelHelper; otherwise it calls the channel, marks the session
 * alive and exits. Communication and socket errors go to HandleCommunicationError. Setters record
 * the old value with RollbackManager so IUndo.Undo can swap it back. LoadData and the notification
 * handlers fill the fields and the single feeder child, which the find and walk methods descend
 * into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;

using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using BizData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using BizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using BizInterface = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using ServiceContracts = Cyretix.As.Oib.SiplacePro.Contracts.Service;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Values are held as plain fields that getters return without a remote call. OID, parent,
	/// session and cache handling come from NonServerObjectBase. The three interfaces let the
	/// object be re-attached after deserialization, expose its channel, and reverse changes
	/// recorded by the setters.
	/// </summary>
	[Serializable]
	public sealed class TrackArea : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region fields
		/// <summary>
		/// The only child object of a track area, and null when no feeder is set. LoadData, the
		/// Feeder setter, create and delete notifications and Undo all replace it, and every find
		/// and walk method in this class looks inside it.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder _fieldFeeder;
		/// <summary>
		/// Local copies of the service values. They change only through LoadData, a setter whose
		/// remote call succeeded, an update notification or Undo. The initial values 0, false and
		/// Undefined remain when a notification-built object receives no update.
		/// </summary>
		private int _fieldStartTrack = 0;
		private int _fieldEndTrack = 0;
		private bool _fieldLoaded = false;
		private double _fieldTrackWidth = 0d;
		private double _fieldTrackLength = 0d;
		/// <summary>
		/// Has no setter. LoadData fills it by casting the integer Species_Int to the enum, and
		/// update notifications fill it the same way. An integer the enum does not name is still
		/// stored as is, because C# enum casts do not check range.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies _fieldSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies.Undefined;
		private bool _fieldBlocked = false;
		#endregion

		#region session constructor
		/// <summary>
		/// Creates a new track area on the service with the given starting values and loads the
		/// reply. Unlike the overload that takes a Session, it uses the parameterless base
		/// constructor, so SessionInstance is whatever the base class provides without a session
		/// argument.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrackArea(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public TrackArea( int? nStartTrack, int? nEndTrack, bool? bLoaded, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder objFeeder, double? dTrackWidth, double? dTrackLength, bool? bBlocked ) 
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea(nStartTrack,nEndTrack,bLoaded,objFeeder==null?0:objFeeder.OID,dTrackWidth,dTrackLength,bBlocked)");
			}
			
			// Commit runs only after the loop has ended. An exception rethrown from the general
			// catch leaves the using block before Commit, so the scope is disposed without being
			// committed.
			using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				// The for header never advances the counter. ForceCheckAlive and
				// HandleCommunicationError take it by ref and are the only code that changes it,
				// so how many passes the loop makes depends on those helpers.
				for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// A liveness check replaces the remote call only when the session is
						// marked not alive and is not initializing. During initialization the call
						// is tried even though the service has not been marked alive yet.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
						}
						else
						{
							// Only arguments that carry a value are copied into the new contract
							// object. A null nullable means the value was not supplied, and the
							// service receives whatever default the contract object holds for that
							// member.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea businessData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea();
							if (nStartTrack.HasValue)
								businessData.StartTrack=nStartTrack.Value;
							if (nEndTrack.HasValue)
								businessData.EndTrack=nEndTrack.Value;
							if (bLoaded.HasValue)
								businessData.Loaded=bLoaded.Value;
							if (objFeeder!=null)
							{
								// The feeder is sent as a bare reference that carries only its
								// OID. None of the caller's other feeder values go into the
								// request.
								businessData.Feeder=new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder() { OID = objFeeder.OID };
							}
							if (dTrackWidth.HasValue)
								businessData.TrackWidth=dTrackWidth.Value;
							if (dTrackLength.HasValue)
								businessData.TrackLength=dTrackLength.Value;
							if (bBlocked.HasValue)
								businessData.Blocked=bBlocked.Value;
							// CreateWithInitialData returns the stored object, and LoadData fills
							// this proxy from it, including the OID the service assigned. The
							// proxy therefore reflects the service's result rather than the
							// arguments passed in.
							this.LoadData(GetChannel().CreateWithInitialData(businessData));
							// Marking the session alive after a successful call lets later calls
							// in this session skip the liveness branch.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						// Communication errors are handed to the helper together with the attempt
						// counter instead of leaving through this catch. Whether the loop tries
						// again is decided by what the helper does with the counter.
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
					}
					catch(Exception e)
					{
						// Any exception that is not a communication or socket error is logged at
						// error level and rethrown unchanged, so it is never retried.
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea(int? nStartTrack,int? nEndTrack,bool? bLoaded,ProxyBizi.IFeeder objFeeder,double? dTrackWidth,double? dTrackLength,bool? bBlocked): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				transaction.Commit();
			}
		}
		#endregion

		#region session constructor
		/// <summary>
		/// Does the same work as the obsolete overload, but the session passed in is given to the
		/// base constructor. The create call therefore uses that session's channel, retry limit and
		/// liveness flags.
		/// </summary>
		public TrackArea( int? nStartTrack, int? nEndTrack, bool? bLoaded, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder objFeeder, double? dTrackWidth, double? dTrackLength, bool? bBlocked, ProxyArch.Objects.Session session)
			: base(session)
        {
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea(nStartTrack,nEndTrack,bLoaded,objFeeder==null?0:objFeeder.OID,dTrackWidth,dTrackLength,bBlocked)");
			}

			using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
						}
						else
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea businessData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea();
							if (nStartTrack.HasValue)
								businessData.StartTrack = nStartTrack.Value;
							if (nEndTrack.HasValue)
								businessData.EndTrack = nEndTrack.Value;
							if (bLoaded.HasValue)
								businessData.Loaded = bLoaded.Value;
							if (objFeeder != null)
							{
								businessData.Feeder = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder() { OID = objFeeder.OID };
							}
							if (dTrackWidth.HasValue)
								businessData.TrackWidth = dTrackWidth.Value;
							if (dTrackLength.HasValue)
								businessData.TrackLength = dTrackLength.Value;
							if (bBlocked.HasValue)
								businessData.Blocked = bBlocked.Value;
							this.LoadData(GetChannel().CreateWithInitialData(businessData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea(int? nStartTrack,int? nEndTrack,bool? bLoaded,ProxyBizi.IFeeder objFeeder,double? dTrackWidth,double? dTrackLength,bool? bBlocked, ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				transaction.Commit();
			}
        }
		#endregion
		
		#region session extension methods
		/// <summary>
		/// Runs after SetTracks has committed. It ignores both arguments and only calls the base
		/// BusinessRuleReload, so the local fields come back from the reload rather than from the
		/// values passed to SetTracks.
		/// </summary>
		private void OnSetTracksBusinessRuleCheck( int lStartTrack, int lEndTrack )
		{
			BusinessRuleReload();
		}
		/// <summary>
		/// Calls BusinessRuleReload and then returns proxyReturn unchanged. The feeder arguments
		/// are not read.
		/// </summary>
		private bool OnLoadFeederBusinessRuleCheck( bool proxyReturn, int lStartTrack, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder pFeeder )
		{
			BusinessRuleReload();
			return proxyReturn;
		}
		/// <summary>
		/// Runs after SetTrackSize has committed. Like the other hooks, it ignores its arguments
		/// and only triggers BusinessRuleReload.
		/// </summary>
		private void OnSetTrackSizeBusinessRuleCheck( double dWidth, double dLength )
		{
			BusinessRuleReload();
		}
		#endregion
		
		#region deserialization callback
		/// <summary>
		/// Runs after binary deserialization. The object is attached to the session reserved for
		/// deserialization, entered in the static non-server cache if it is a resource object, and
		/// finally has its parent links restored.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// The session must be set first, because the cache registration below reads _session
			// and is skipped while _session is null.
			SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}
		#endregion
		
		#region constructors
		/// <summary>
		/// Asks the service for a new empty track area and loads the reply. Unlike the constructors
		/// that take starting values, this path opens no TransactionScope around the create call.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrackArea(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public TrackArea()
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea()");
			}
			
			// This is the same retry pattern as in the other constructors. The counter changes
			// only through the helper calls that receive it by ref.
			for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
					}
					else 
					{
						// Create returns the new server object. LoadData takes its OID and values,
						// so the proxy's fields start from whatever defaults the service gave.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch(Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		/// <summary>
		/// This is the session-aware form of the parameterless constructor. The given session is
		/// passed to the base class, and the empty create call goes through that session's channel.
		/// </summary>
		public TrackArea(ProxyArch.Objects.Session session) : 
			base(session)
        {
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea()");
			}
			
			for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
					}
					else 
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch(Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea(ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
					throw;
				}
			}
        }
		/// <summary>
		/// Builds a proxy from data already received from the service, with the given parent.
		/// SetParent runs before LoadData, so the feeder child built during loading already finds
		/// this object's parent set. AddToServerObjectSubObjectCache runs last, after LoadData has
		/// set the OID.
		/// </summary>
		internal TrackArea(BizData.TrackArea data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session) : base(session)
		{
			SetParent(parent,true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}	
		
		/// <summary>
		/// Same as the constructor above, except SetParent gets false and the association id is
		/// stored. OnUpdatedAssociation later sends that id to the service.
		/// </summary>
		internal TrackArea(BizData.TrackArea data, ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
		{
			SetParent(parent,false);		
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}	
		/// <summary>
		/// Builds a proxy from a create notification, with no LoadData call and no remote call. The
		/// base constructor receives the notification, and this constructor sets the object type,
		/// applies any update embedded in it field by field, and then marks the object loaded.
		/// </summary>
		internal TrackArea(ProxyArch.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent,false);
			UpdateObjectType(ProxyTypes.ObjectType.TrackArea);
			// NotificationUpdate may be null. In that case every field keeps its initial value: 0,
			// false, Undefined and no feeder.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Creates a placeholder with only parent, object type and association id set. It is marked
		/// loaded even though no values were read, so the fields show their initial defaults until
		/// an update or a load arrives.
		/// </summary>
		internal TrackArea(ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
		{
			SetParent(parent,false);
			UpdateObjectType(ProxyTypes.ObjectType.TrackArea);
			_aid = aid;
			IsLoaded=true;
			AddToServerObjectSubObjectCache(parent);
		}			
        #endregion
       	#region Loading Object
		/// <summary>
		/// This is the entry point for base-class code that holds a general contract object. The
		/// as-cast yields null for null input or for any type other than the track area contract,
		/// and that input is then ignored.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			var data2 = (data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea);
			// default of a reference type is null, so this line only checks that the cast
			// succeeded.
			if (data2 != default(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase))
			{
				LoadData(data2);
			}
		}
		/// <summary>
		/// Copies a contract into this proxy while holding LockObject, so concurrent loads and
		/// notifications that share the lock do not interleave. A resource object that is already
		/// loaded is left untouched. IsLoaded is false during the copy and becomes true again only
		/// at the very end.
		/// </summary>
		internal void LoadData(BizData.TrackArea data)
		{
			lock (LockObject)
		   	{
				if (IsLoaded && IsResourceObject)
					return;
				// This log line is written on every load that passes the early return, not only
				// when debug logging is on.
				Logger.DoLog("Loading {0} with OID: {1}", "TrackArea", data.OID);
				IsLoaded = false;
				// A negative OID is looked up in the session's MapOids. If a mapping exists, the
				// contract's own OID is overwritten before use, so the caller's data object
				// changes too. For example, -3 mapped to 1045 makes this proxy and its cache
				// entries use 1045. An unmapped negative OID is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldStartTrack = data.StartTrack;
				_fieldEndTrack = data.EndTrack;
				_fieldLoaded = data.Loaded;
				_fieldTrackWidth = data.TrackWidth;
				_fieldTrackLength = data.TrackLength;
				// Species arrives as an integer and is cast straight to the enum without any range
				// check.
				_fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies)data.Species_Int;
				_fieldBlocked = data.Blocked;
				// cache new serverobjects because it can be an object from subobjectcache needed for connect to some server objects also
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				// The base part is loaded after the own fields and the cache entry, and before the
				// feeder branch.
				base.LoadData(data);

                #region Load Feeder Subobject
				// The feeder branch keys on the contract's integer object type. The code itself
				// pairs 128 with LinearFeeder, 127 with MatrixTrayFeeder, 220 with TapeFeeder, 219
				// with TrayFeeder and 376 with ProcessingFeeder, the same pairing
				// ProcessCreateNotification uses. A feeder whose code is not in this set leaves
				// _fieldFeeder as it was.
				if( data.Feeder != null )
				{
				if( data.Feeder.ObjectType_Int == 128 )
				{
						// If the current feeder has the same OID, that existing object is reloaded
						// in place and references to it stay valid. Otherwise the helper supplies
						// a cached or new proxy of the matching class, with this track area as
						// parent.
						if (_fieldFeeder != null && _fieldFeeder.OID == data.Feeder.OID)
						{
							((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LinearFeeder)_fieldFeeder).LoadData((BizData.LinearFeeder)data.Feeder);
						}
						else
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateBaseInterface<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeeder, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LinearFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeeder)data.Feeder, this);
						}
				}
				if( data.Feeder.ObjectType_Int == 127 )
				{
						if (_fieldFeeder != null && _fieldFeeder.OID == data.Feeder.OID)
						{
							((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.MatrixTrayFeeder)_fieldFeeder).LoadData((BizData.MatrixTrayFeeder)data.Feeder);
						}
						else
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateBaseInterface<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeeder, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.MatrixTrayFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeeder)data.Feeder, this);
						}
				}
				if( data.Feeder.ObjectType_Int == 220 )
				{
						if (_fieldFeeder != null && _fieldFeeder.OID == data.Feeder.OID)
						{
							((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeFeeder)_fieldFeeder).LoadData((BizData.TapeFeeder)data.Feeder);
						}
						else
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateBaseInterface<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeeder, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeeder)data.Feeder, this);
						}
				}
				if( data.Feeder.ObjectType_Int == 219 )
				{
						if (_fieldFeeder != null && _fieldFeeder.OID == data.Feeder.OID)
						{
							((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayFeeder)_fieldFeeder).LoadData((BizData.TrayFeeder)data.Feeder);
						}
						else
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateBaseInterface<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeeder, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeeder)data.Feeder, this);
						}
				}
				if( data.Feeder.ObjectType_Int == 376 )
				{
						if (_fieldFeeder != null && _fieldFeeder.OID == data.Feeder.OID)
						{
							((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessingFeeder)_fieldFeeder).LoadData((BizData.ProcessingFeeder)data.Feeder);
						}
						else
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateBaseInterface<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessingFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder)data.Feeder, this);
						}
				}
				}
				else
				{
					// A contract without a feeder only clears the local reference. Detaching an
					// old feeder from caches is left to other code.
					_fieldFeeder = null;						
				}
                #endregion Load Feeder Subobject

				// Resource objects are also placed in the static non-server cache, the same cache
				// OnDeserialization registers them in.
				if (IsResourceObject)
				{
			 		SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
                UpdateObjectType(ProxyTypes.ObjectType.TrackArea);
				// OnLoadDataComplete runs before IsLoaded is set back to true, so the hook still
				// sees the object as not loaded.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		/// <summary>
		/// Fetches current state with the OID, parent id and server object id, and passes it
		/// through LoadData. No transaction is opened. For a resource object that is already
		/// loaded, LoadData returns immediately, so the fetched values are not applied.
		/// </summary>
		public override void Reload()
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea.Reload()");
			}
			
			for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
					}
					else 
					{
						var businessData = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(businessData);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch(Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
					throw;
				}
    		}
		}
		#endregion
		#region TrackArea
		/// <summary>
		/// The getter returns the cached field. The setter sends the new value to the service
		/// first, and changes the field only after that call succeeds.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[ProxyArch.Attributes.Documentation("Where first track feeder will begin (0 for empty).")]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public int StartTrack
		{
			get 
			{
				return _fieldStartTrack;
			}
			set 
			{
				// An equal value returns here, with no remote call and no rollback entry.
				if (_fieldStartTrack.Equals(value) == true) 
					return;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					// Unlike the constructors, this loop advances the counter in its header on
					// every pass, in addition to anything the helpers do with it by ref.
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							// The trace flag read from the session root decides whether a raw
							// "Setting" line naming the client is written. Its level starts as
							// Debug when debug logging is on and as Info otherwise, then
							// MessageAlternativeLogLevel adjusts it using the trace flag.
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Setting: Setting TrackArea.StartTrack ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								// The order matters. The service is updated first, then the old
								// value is recorded, then the field changes, so a failed remote
								// call leaves both the field and the rollback log untouched.
								GetChannel().set_StartTrack(OID, ParentId, ServerObjectId, value);
								// RollbackManager keeps the value from before the change under
								// this property id. IUndo.Undo later receives that value back and
								// swaps it into the field.
								RollbackManager.Set(_fieldStartTrack, ProxyTypes.PropertyId.TrackArea_StartTrack, this);
								_fieldStartTrack = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch(Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea:int StartTrack: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
							throw;
						}
			    	}		
					transaction.Commit();
				}
			}
		}
		[System.ComponentModel.DefaultValue(0)]
		[ProxyArch.Attributes.Documentation("Last track feeder will occupy (Returns '0' if empty).")]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public int EndTrack
		{
			get 
			{
				return _fieldEndTrack;
			}
			set 
			{
				// Follows the same steps as StartTrack: skip equal values, set the value remotely,
				// record the old value for rollback, then store the new one.
				if (_fieldEndTrack.Equals(value) == true) 
					return;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Setting: Setting TrackArea.EndTrack ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								GetChannel().set_EndTrack(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldEndTrack, ProxyTypes.PropertyId.TrackArea_EndTrack, this);
								_fieldEndTrack = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch(Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea:int EndTrack: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
							throw;
						}
			    	}		
					transaction.Commit();
				}
			}
		}
		[System.ComponentModel.DefaultValue(false)]
		[ProxyArch.Attributes.Documentation("Returns 'True' if a feeder is loaded on a track area. Default: False")]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public bool Loaded
		{
			get 
			{
				return _fieldLoaded;
			}
			set 
			{
				// Follows the same pattern for the boolean. Setting the value it already holds
				// makes no remote call.
				if (_fieldLoaded.Equals(value) == true) 
					return;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Setting: Setting TrackArea.Loaded ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								GetChannel().set_Loaded(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldLoaded, ProxyTypes.PropertyId.TrackArea_Loaded, this);
								_fieldLoaded = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch(Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea:bool Loaded: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
							throw;
						}
			    	}		
					transaction.Commit();
				}
			}
		}

		[ProxyArch.Attributes.Documentation("Link to the IFeeder interface, which enables users to access all feeders.")]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Union)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder Feeder
		{
			get 
			{
				return _fieldFeeder;
			}
			// The early return applies only when a feeder is present and equals the new value.
			// With no current feeder, even assigning null goes through the full remote path and
			// writes a rollback entry.
			set 
			{
				if (_fieldFeeder!=null&&_fieldFeeder.Equals(value)==true) 
					return;
				// The base class checks the new value's session before any transaction or remote
				// call is started.
				ValidateObjectSessionInstances(value);
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Setting: Setting TrackArea.Feeder ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								// The old feeder is detached from the subobject cache and loses
								// its parent before anything new is attached. This test uses
								// reference inequality, whereas the early return above used
								// Equals.
								if (_fieldFeeder!=null&&_fieldFeeder!=value)
								{
									((ProxyArch.BaseClasses.ObjectBase)_fieldFeeder).RemoveFromSubObjectCacheAndSetParentNull();
								}
								if (value!=null)
								{
									// Only the feeder's OID is sent to the service. The old
									// reference is recorded for undo. The result of value.Clone(),
									// rather than value itself, becomes the child; it then gets
									// this object as parent and enters the subobject cache.
									GetChannel().set_Feeder(OID, ParentId, ServerObjectId, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder)value).OID);
									RollbackManager.Set(_fieldFeeder, ProxyTypes.PropertyId.TrackArea_Feeder, this);
									_fieldFeeder = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder)value.Clone();
									((ProxyArch.BaseClasses.ObjectBase)_fieldFeeder).SetParent(this, false);
									((ProxyArch.BaseClasses.ObjectBase)_fieldFeeder).AddToServerObjectSubObjectCache(this);
								}
								else
								{
									// A null feeder is sent as an empty int? in place of an OID.
									// The old reference is still recorded for undo before the
									// field is cleared.
									GetChannel().set_Feeder(OID, ParentId, ServerObjectId, default(Nullable<Int32>));
									RollbackManager.Set(_fieldFeeder, ProxyTypes.PropertyId.TrackArea_Feeder, this);
									_fieldFeeder = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch(Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea:ProxyBizi.IFeeder Feeder: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
							throw;
						}
			    	}		
					transaction.Commit();
				}
			}
		}

		[System.ComponentModel.DefaultValue(0)]
		[ProxyArch.Attributes.Documentation("The dimension Y of an individual track in current track area.")]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public double TrackWidth
		{
			get 
			{
				return _fieldTrackWidth;
			}
			set 
			{
				// Double.Equals compares exact values, so 1.0 and 1.0000000001 count as different
				// and cause a remote call. NaN equals NaN under Equals, so setting NaN a second
				// time is skipped.
				if (_fieldTrackWidth.Equals(value) == true) 
					return;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Setting: Setting TrackArea.TrackWidth ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								GetChannel().set_TrackWidth(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldTrackWidth, ProxyTypes.PropertyId.TrackArea_TrackWidth, this);
								_fieldTrackWidth = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch(Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea:double TrackWidth: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
							throw;
						}
			    	}		
					transaction.Commit();
				}
			}
		}
		[System.ComponentModel.DefaultValue(0)]
		[ProxyArch.Attributes.Documentation("The dimension X of an individual track in this track area.")]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public double TrackLength
		{
			get 
			{
				return _fieldTrackLength;
			}
			set 
			{
				// Follows the same steps and the same exact-equality rule as TrackWidth, and
				// records the old length for undo.
				if (_fieldTrackLength.Equals(value) == true) 
					return;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Setting: Setting TrackArea.TrackLength ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								GetChannel().set_TrackLength(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldTrackLength, ProxyTypes.PropertyId.TrackArea_TrackLength, this);
								_fieldTrackLength = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch(Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea:double TrackLength: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
							throw;
						}
			    	}		
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// This property is read-only here. It changes only through LoadData or a Species update
		/// notification, never through a call made from this proxy.
		/// </summary>
		[System.ComponentModel.DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies.Undefined)]
		[ProxyArch.Attributes.Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
		[ProxyArch.Attributes.Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies Species
		{
			get 
			{
				return _fieldSpecies;
			}
		}
		[System.ComponentModel.DefaultValue(false)]
		[ProxyArch.Attributes.Documentation("Specify if the track area is blocked, which means no feeder can be setup.")]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public bool Blocked
		{
			get 
			{
				return _fieldBlocked;
			}
			set 
			{
				// Follows the same pattern as the other boolean setters: skip equal values, set
				// remotely, record for rollback, then assign.
				if (_fieldBlocked.Equals(value) == true) 
					return;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Setting: Setting TrackArea.Blocked ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								GetChannel().set_Blocked(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldBlocked, ProxyTypes.PropertyId.TrackArea_Blocked, this);
								_fieldBlocked = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch(Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea:bool Blocked: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
							throw;
						}
			    	}		
					transaction.Commit();
				}
			}
		}
		
		#region Methods Declarations
		/// <summary>
		/// Sends both track numbers in one remote call and then runs the hook that reloads the
		/// object. StartTrack and EndTrack are not written here directly, and no rollback entry is
		/// made, so Undo cannot reverse this call.
		/// </summary>
		public void SetTracks( int lStartTrack, int lEndTrack )
		{
			// The outer try only logs and rethrows. The inner loop has no general catch, so any
			// exception other than a communication or socket error surfaces here.
			try
			{
				int lStartTrackType1 = lStartTrack;
				int lEndTrackType1 = lEndTrack;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
							GetChannel().SetTracks(OID, ParentId, ServerObjectId, lStartTrackType1, lEndTrackType1);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}
					transaction.Commit();
				}
				// The reload runs after the transaction has committed and the using block has
				// closed.
				OnSetTracksBusinessRuleCheck(lStartTrack, lEndTrack);
			}
			catch(Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.SetTracks(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Asks the service for the track count, and nothing is computed locally. The result stays
		/// 0 when the loop ends without a successful call.
		/// </summary>
		public int CountTracks(  )
		{
			try
			{
				int lNrOfTracks = default(int);
				int lNrOfTracksType1 = 0;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								lNrOfTracksType1 = GetChannel().CountTracks(OID, ParentId, ServerObjectId);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}
					lNrOfTracks = lNrOfTracksType1;
					transaction.Commit();
				}
			   	return lNrOfTracks;
			}
			catch(Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.CountTracks(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Returns the service's boolean answer for the given start and end tracks. Local fields
		/// are not consulted, and the answer stays false when no call succeeds.
		/// </summary>
		public bool Fit( int lStartTrack, int lEndTrack )
		{
			try
			{
				int lStartTrackType1 = lStartTrack;
				int lEndTrackType1 = lEndTrack;
				bool pFit = default(bool);
				bool pFitType1 = false;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
								pFitType1 = GetChannel().Fit(OID, ParentId, ServerObjectId, lStartTrackType1, lEndTrackType1);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}
					pFit = pFitType1;
					transaction.Commit();
				}
			   	return pFit;
			}
			catch(Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.Fit(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Reads width and length from the service instead of from the cached fields, and the
		/// cached fields are not refreshed. Both out values stay 0 when the loop ends without a
		/// successful call. Like the setters, this loop logs a trace line and advances its counter
		/// in the header.
		/// </summary>
		public void GetTrackSize( out double pdWidth, out double pdLength )
		{
			try
			{
				double pdWidthType1 = default(double);
				double pdLengthType1 = default(double);
				pdWidth = default(double);
				pdLength = default(double);
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; retryAttempts++)
					{
						try
						{
							Logger.LogLevel logLevel = Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled ? Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Debug : Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Info;
							bool traceValue = TraceSessionHelper.GetValueFromRoot(SessionInstance);
							if (traceValue)
							{
							 	Cyretix.As.Oib.Common.Proxy.Logging.Logger.Raw( "Calling: Calling method TrackArea.GetTrackSize ( logged by: " + TraceSessionHelper.ClientNameFromRoot( SessionInstance ) + " )", TraceSessionHelper.MessageAlternativeLogLevel( logLevel, traceValue ));
							}
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
							GetChannel().GetTrackSize(OID, ParentId, ServerObjectId, out pdWidthType1, out pdLengthType1);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}
					pdWidth = pdWidthType1;
					pdLength = pdLengthType1;
					transaction.Commit();
				}
			}
			catch(Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.GetTrackSize(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Sets width and length in one remote call, then reloads through the hook. The cached
		/// TrackWidth and TrackLength change only through that reload, and no rollback entry is
		/// recorded.
		/// </summary>
		public void SetTrackSize( double dWidth, double dLength )
		{
			try
			{
				double dWidthType1 = dWidth;
				double dLengthType1 = dLength;
				using (var transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else 
							{
							GetChannel().SetTrackSize(OID, ParentId, ServerObjectId, dWidthType1, dLengthType1);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}
					transaction.Commit();
				}
				OnSetTrackSizeBusinessRuleCheck(dWidth, dLength);
			}
			catch(Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.SetTrackSize(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
				throw;
			}
		}

		#endregion

		#endregion
		#region Associations implementation
		/// <summary>
		/// The association change is reported with the OID as the object and the server object id as
		/// the server object argument. This call runs without a transaction.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			// The loop has the same shape as the constructors', with the counter changed only
			// through the helpers. No transaction scope is opened, as the summary notes.
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea.OnUpdatedAssociation()");
			}
			
			for (int retryAttempts=0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
					}
					else 
					{
						// The stored association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch(Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "TrackArea.OnUpdatedAssociation(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		#endregion
		
		#region Get Channel
		/// <summary>
		/// Each call asks SessionManager for the channel registered under "ITrackArea" for this
		/// session. This class caches nothing, so a retry gets whatever channel the session holds
		/// at that moment.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITrackArea GetChannel()
		{
			return ProxyArch.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITrackArea>( "ITrackArea", SessionInstance );
		}
		#endregion
		
		#region Notification handling
		
		/// <summary>
		/// Exposes the same channel object that GetChannel returns, through the IProxy interface.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		
		/// <summary>
		/// Handles a notification that a child was created. For the feeder association, the object
		/// type picks the proxy class. A proxy is made only when there is no feeder or the current
		/// one has OID 0, so a notification naming a feeder that is already set is ignored. Other
		/// associations go to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			ProxyTypes.AssociationId associationId = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
			switch (associationId)
			{
				case ProxyTypes.AssociationId.TrackArea_m_spFeeder:
					if (notificationCreate.ObjectType_Int == 128) // LinearFeeder
					{
						// An OID of 0 marks a feeder that has not been assigned an identity yet,
						// and the notification replaces it.
						if (_fieldFeeder == null || _fieldFeeder.OID == 0)
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LinearFeeder>(SessionInstance, notificationCreate, this);
						}
					}
					if (notificationCreate.ObjectType_Int == 127) // MatrixTrayFeeder
					{
						if (_fieldFeeder == null || _fieldFeeder.OID == 0)
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.MatrixTrayFeeder>(SessionInstance, notificationCreate, this);
						}
					}
					if (notificationCreate.ObjectType_Int == 220) // TapeFeeder
					{
						if (_fieldFeeder == null || _fieldFeeder.OID == 0)
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeFeeder>(SessionInstance, notificationCreate, this);
						}
					}
					if (notificationCreate.ObjectType_Int == 219) // TrayFeeder
					{
						if (_fieldFeeder == null || _fieldFeeder.OID == 0)
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayFeeder>(SessionInstance, notificationCreate, this);
						}
					}
					if (notificationCreate.ObjectType_Int == 376) // ProcessingFeeder
					{
						if (_fieldFeeder == null || _fieldFeeder.OID == 0)
						{
							_fieldFeeder = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessingFeeder>(SessionInstance, notificationCreate, this);
						}
					}
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}
		/// <summary>
		/// Returns true only when the deleted OID is the current feeder's. The feeder is then
		/// removed from the named server parent, if there is one, and the reference is cleared. Any
		/// other OID is passed to the custom hook, whose result is returned.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldFeeder!=null)
			{
				if (_fieldFeeder.OID==nDeleteSubObjectOid)
				{
					if (ServerParentNamed!=null)
					{
						ServerParentNamed.RemoveSubObject(_fieldFeeder);
					}
					_fieldFeeder=null;
					return true;
				}
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		/// <summary>
		/// Applies the packets in order. The property id picks the field, and NewValue is unboxed
		/// to that field's type, so a packet holding a boxed value of another type throws
		/// InvalidCastException. The packet version goes to SetVersionAndUpdate along with the
		/// field by ref. Unknown ids go to the custom hook.
		/// </summary>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (var packet in notificationUpdate.Packets)
			{
				int l_nVersion = packet.Version;
				switch ((ProxyTypes.PropertyId)packet.PropertyId_Int)
				{
					case ProxyTypes.PropertyId.TrackArea_StartTrack:
						this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrackArea_StartTrack, l_nVersion, ref _fieldStartTrack, (int)packet.NewValue);
						break;
					case ProxyTypes.PropertyId.TrackArea_EndTrack:
						this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrackArea_EndTrack, l_nVersion, ref _fieldEndTrack, (int)packet.NewValue);
						break;
					case ProxyTypes.PropertyId.TrackArea_Loaded:
						this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrackArea_Loaded, l_nVersion, ref _fieldLoaded, (bool)packet.NewValue);
						break;
					case ProxyTypes.PropertyId.TrackArea_Feeder:
						// A feeder update carries only an OID, and SetVersionAndUpdateInterface
						// turns it into the feeder reference.
						this.SetVersionAndUpdateInterface(ProxyTypes.PropertyId.TrackArea_Feeder, l_nVersion, ref _fieldFeeder, (int)packet.NewValue);
						break;
					case ProxyTypes.PropertyId.TrackArea_TrackWidth:
						this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrackArea_TrackWidth, l_nVersion, ref _fieldTrackWidth, (double)packet.NewValue);
						break;
					case ProxyTypes.PropertyId.TrackArea_TrackLength:
						this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrackArea_TrackLength, l_nVersion, ref _fieldTrackLength, (double)packet.NewValue);
						break;
					case ProxyTypes.PropertyId.TrackArea_Species:
						this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrackArea_Species, l_nVersion, ref _fieldSpecies, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies)packet.NewValue);
						break;
					case ProxyTypes.PropertyId.TrackArea_Blocked:
						this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrackArea_Blocked, l_nVersion, ref _fieldBlocked, (bool)packet.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		#endregion
		
		#region FindObject(s)
		/// <summary>
		/// Wraps InternalFindObject with logging. The start line is written only with debug on,
		/// errors are logged and rethrown, and the found or not-found line in finally is written on
		/// every call, including when an exception propagates.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			ProxyArch.Interfaces.IObject l_result = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				l_result = InternalFindObject(nOid);
			}			
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
			finally
			{
				if (l_result != null)
				{
                	Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{2}].FindObject({0}) found object type: {1}", nOid, l_result.GetType().Name, OID);
  				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return l_result;
		}
		
		/// <summary>
		/// Follows the same logging wrapper as FindObject, around InternalFindObjectDeep.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyArch.Interfaces.IObject l_result = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				l_result = InternalFindObjectDeep(nOid);
			}			
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
			finally
			{
				if (l_result != null)
				{
                	Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{2}].FindObjectDeep({0}) found object type: {1}", nOid, l_result.GetType().Name, OID);
  				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return l_result;
		}
		
		/// <summary>
		/// A null dictionary throws before any logging. The closing log reports the dictionary's
		/// total count, which includes any entries the caller had already put in.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
			finally
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		/// <summary>
		/// A null list throws at once. Otherwise this only wraps InternalGetChildSubObjects with
		/// error logging, and logs nothing when the call succeeds.
		/// </summary>
		public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
		}
		/// <summary>
		/// Follows the same wrapper pattern around InternalFindServerObject, with the found or
		/// not-found line logged in finally.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyArch.Interfaces.IObject l_result = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				l_result = InternalFindServerObject(nServerObjectId);
			}			
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
			finally
			{
				if (l_result != null)
				{
                	Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, l_result.GetType().Name, OID);
  				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return l_result;
		}
		
		/// <summary>
		/// The result stays false if the internal call throws, and the finally line still logs
		/// false before the exception propagates.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool result = false;
			
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting TrackArea[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				result = InternalIsReferencedInHierarchy(nOid);
			}			
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
			finally
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
			}
		    return result;
		}
		
		#endregion
		/// <summary>
		/// Reverses one recorded change in the local field only, with no remote call. Only the
		/// first property of the operation is read. The current value is written back into the
		/// entry, so undoing twice restores the change. Example: StartTrack changed from 5 to 8
		/// records 5; Undo sets the field to 5 and stores 8.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty undoProp = operation[0];
			ProxyTypes.PropertyId l_propId = undoProp.Id;
			object l_origValue = undoProp.Value;
			switch(l_propId)
			{
				case ProxyTypes.PropertyId.TrackArea_StartTrack:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID.ToString() + "] PropertyId [" + l_propId.ToString() + "] Value ] [" + _fieldStartTrack.ToString() + "] Orig Value = [" + l_origValue + "].", "Undo");
					object l_TrackAreaStartTrack= _fieldStartTrack;
					_fieldStartTrack= (int)l_origValue;
					l_origValue = l_TrackAreaStartTrack;
					break;
				case ProxyTypes.PropertyId.TrackArea_EndTrack:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID.ToString() + "] PropertyId [" + l_propId.ToString() + "] Value ] [" + _fieldEndTrack.ToString() + "] Orig Value = [" + l_origValue + "].", "Undo");
					object l_TrackAreaEndTrack= _fieldEndTrack;
					_fieldEndTrack= (int)l_origValue;
					l_origValue = l_TrackAreaEndTrack;
					break;
				case ProxyTypes.PropertyId.TrackArea_Loaded:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID.ToString() + "] PropertyId [" + l_propId.ToString() + "] Value ] [" + _fieldLoaded.ToString() + "] Orig Value = [" + l_origValue + "].", "Undo");
					object l_TrackAreaLoaded= _fieldLoaded;
					_fieldLoaded= (bool)l_origValue;
					l_origValue = l_TrackAreaLoaded;
					break;
				case ProxyTypes.PropertyId.TrackArea_Feeder: //Interface Feeder
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID.ToString() + "] PropertyId [" + l_propId.ToString() + "] Value ] [" + _fieldFeeder + "] Orig Value = [" + l_origValue + "].", "Undo");
					// The current feeder is detached only when it differs by reference from the
					// feeder being restored.
					if (_fieldFeeder!=null&&_fieldFeeder!=(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder)l_origValue)
					{
						((ProxyArch.BaseClasses.ObjectBase)_fieldFeeder).RemoveFromSubObjectCacheAndSetParentNull();
					}
					object l_TrackAreaFeeder = _fieldFeeder;
					_fieldFeeder = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder)l_origValue;
					// The restored feeder, when not null, gets this object as parent again and
					// returns to the subobject cache, mirroring the Feeder setter.
					if (_fieldFeeder!=null)
					{
						((ProxyArch.BaseClasses.ObjectBase)_fieldFeeder).SetParent(this, false);
						((ProxyArch.BaseClasses.ObjectBase)_fieldFeeder).AddToServerObjectSubObjectCache(this);
					}
					l_origValue = l_TrackAreaFeeder;
					break;
				case ProxyTypes.PropertyId.TrackArea_TrackWidth:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID.ToString() + "] PropertyId [" + l_propId.ToString() + "] Value ] [" + _fieldTrackWidth.ToString() + "] Orig Value = [" + l_origValue + "].", "Undo");
					object l_TrackAreaTrackWidth= _fieldTrackWidth;
					_fieldTrackWidth= (double)l_origValue;
					l_origValue = l_TrackAreaTrackWidth;
					break;
				case ProxyTypes.PropertyId.TrackArea_TrackLength:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID.ToString() + "] PropertyId [" + l_propId.ToString() + "] Value ] [" + _fieldTrackLength.ToString() + "] Orig Value = [" + l_origValue + "].", "Undo");
					object l_TrackAreaTrackLength= _fieldTrackLength;
					_fieldTrackLength= (double)l_origValue;
					l_origValue = l_TrackAreaTrackLength;
					break;
				case ProxyTypes.PropertyId.TrackArea_Blocked:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID.ToString() + "] PropertyId [" + l_propId.ToString() + "] Value ] [" + _fieldBlocked.ToString() + "] Orig Value = [" + l_origValue + "].", "Undo");
					object l_TrackAreaBlocked= _fieldBlocked;
					_fieldBlocked= (bool)l_origValue;
					l_origValue = l_TrackAreaBlocked;
					break;
				default:
					// Property ids not handled here go to OnCustomUndo, and its return value is
					// what gets stored back into the entry.
					l_origValue = OnCustomUndo(l_propId, l_origValue);
					break;
			}
			undoProp.Value = l_origValue;
		}
		/// <summary>
		/// Searches in a fixed order: this object, then inside the feeder's subtree, then the
		/// feeder itself, then OnInternalFindObject. The first match wins, and null is returned
		/// when nothing matches.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
            	ProxyArch.Interfaces.IObject l_result = null;
				if (_fieldFeeder != null)
				{
					l_result = ((ProxyArch.Interfaces.InternalIObject)_fieldFeeder).InternalFindObject(nOid);
					if (l_result != null)
					{
						return l_result;
					}
					if (_fieldFeeder.OID == nOid)
					{
						return _fieldFeeder;
					}
				}
				l_result = OnInternalFindObject(nOid);
				return l_result;
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
		}
		/// <summary>
		/// Uses the same order as InternalFindObject. The only difference is that the feeder is
		/// searched with its Deep variant.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
            	ProxyArch.Interfaces.IObject l_result = null;
				if (OID == nOid)
				{
					return this;
				}
				if (_fieldFeeder != null)
				{
					l_result = ((ProxyArch.Interfaces.InternalIObject)_fieldFeeder).InternalFindObjectDeep(nOid);
					if (l_result != null)
					{
						return l_result;
					}
					if (_fieldFeeder.OID == nOid)
					{
						return _fieldFeeder;
					}
				}
				l_result = OnInternalFindObjectDeep(nOid);
				return l_result;
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
	    }
		
		/// <summary>
		/// Does not test this object itself. It searches only the feeder subtree and then the hook,
		/// and returns null if neither finds a match.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				ProxyArch.Interfaces.IObject l_result = null;
				if (_fieldFeeder != null)
				{
					l_result = ((ProxyArch.Interfaces.InternalIObject)_fieldFeeder).InternalFindServerObject(nServerObjectId);
					if (l_result != null)
					{
						return l_result;
					}
				}
				l_result = OnInternalFindServerObject(nServerObjectId);
				return l_result;
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
		}
		
		/// <summary>
		/// Raises the level by one before descending, so both the feeder and the hook see the
		/// caller's level plus one. A feeder that is a resource object is skipped.
		/// bOnlyIncludeLoaded is only passed down.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				nHierarchyLevel++;
				if (_fieldFeeder != null && _fieldFeeder.IsResourceObject == false)
			 	{
					((ProxyArch.Interfaces.InternalIObject)_fieldFeeder).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
		}
		/// <summary>
		/// Adds this object first, then the feeder's subtree unless the feeder is a resource or
		/// named object, then whatever the hook adds. The list is not checked for duplicates.
		/// </summary>
		public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);
				if (_fieldFeeder != null && _fieldFeeder.IsResourceObject == false && _fieldFeeder.IsNamedObject == false)
			 	{
					((ProxyArch.Interfaces.InternalIObject)_fieldFeeder).InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
		}
		/// <summary>
		/// Returns true when nOid is this object, appears anywhere inside the feeder, or is the
		/// feeder itself. Otherwise the hook decides the result.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
            	if (OID == nOid)
			    {
			        return true;
			    }
				if (_fieldFeeder != null)
				{
					if (((ProxyArch.Interfaces.InternalIObject)_fieldFeeder).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldFeeder.OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception l_uexp)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("TrackArea.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, l_uexp);
				throw;
			}
		}
	}
}
