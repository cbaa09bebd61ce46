/*
 * Client-side proxy for a printer placed in a line: it keeps a local copy of the orientation flag,
 * the conveyor lane count and a link to a printer server object, and forwards every change to a
 * remote service channel. Constructors and Reload fetch a data object from the channel and pass it
 * through LoadData, which fills the fields and registers the instance in the session's object
 * cache. Setters call the service first, record the old value with RollbackManager, and only then
 * change the local field; IUndo.Undo later swaps those recorded values back. Update notifications
 * from the service change the same fields by property id. Read-only properties such as the
 * shuttles, species and printer details are fetched from the service on every read and never
 * cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using ProxyArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ObjectType = Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using DataBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ServiceBiz = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Identity comes from the OID set in LoadData, and cached children live in the session's
	/// ObjectCache, so the same remote object seen twice resolves to one instance. Every remote
	/// call here uses the same pattern: a retry loop around the channel call, guarded by the
	/// session's liveness flags.
	/// </summary>
	[Serializable]
	public sealed class PrinterInLine : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Lazily resolved Printer instance. Null means either no printer is linked or the link in
		/// _fieldPrinterId has not been resolved yet. It is reset whenever LoadData replaces the
		/// id.
		/// </summary>
		private Printer _fieldPrinter = null;
		/// <summary>
		/// Local copy of the orientation flag. It is written by LoadData, by the property setter
		/// after a successful service call, by update notifications and by Undo.
		/// </summary>
		private bool _fieldInvertedOrientationInLine = false;
		/// <summary>
		/// Holds the OID of the linked printer, and its IsLoaded state says whether a link exists
		/// at all. The Printer getter and the hierarchy searches resolve _fieldPrinter from it on
		/// demand.
		/// </summary>
		private readonly Coupler _fieldPrinterId = new Coupler();
		/// <summary>
		/// Starts at 1, which matches the declared default, until LoadData copies the service's
		/// value over it.
		/// </summary>
		private int _fieldConveyorLaneCount = 1;
		
		#region Constructors and Finalizer
		/// <summary>
		/// Creates the object on the service with the given initial values, using the session
		/// picked by the parameterless base constructor. The whole creation runs inside a
		/// TransactionScope on that session.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterInLine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PrinterInLine(bool? bInvertedOrientationInLine, Printer objPrinter, int? nConveyorLaneCount)
		{
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine(bInvertedOrientationInLine,objPrinter==null?0:objPrinter.OID,nConveyorLaneCount)"); }
			// The scope groups this creation into one session transaction, which is committed once
			// the retry loop has ended.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// nRetryCount is changed only through the ref arguments of the two
				// ReliableChannelHelper calls, so the loop ends either by the break after a
				// successful call or when those helpers push the count up to
				// MaxNumberOfRetryAttempts.
				int nRetryCount = 0;
				// With a limit of 3, a count the helpers raise to 3 after repeated communication
				// errors ends the loop with no data loaded and nothing thrown.
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							// When the service is marked as down and no connection attempt is
							// running, this pass only checks liveness and makes no create call;
							// the create is tried on a later pass once IsServiceAlive is true
							// again.
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							// Only the arguments that are not null are copied onto the data
							// object, so a null argument leaves the data object's own value for
							// that field in place.
							DataBiz.PrinterInLine data = new DataBiz.PrinterInLine();
							if (bInvertedOrientationInLine != null)
							{
								data.InvertedOrientationInLine = bInvertedOrientationInLine.Value;
							}
							if (objPrinter != null)
							{
								data.Printer = objPrinter.OID;
							}
							if (nConveyorLaneCount != null)
							{
								data.ConveyorLaneCount = nConveyorLaneCount.Value;
							}
							
							// The service returns the created object's data, and LoadData turns it
							// into this instance's OID, fields and cache entries.
							LoadData(GetChannel().CreateWithInitialData(data));
		
							// A successful call marks the service alive again, so other callers
							// stop forcing liveness checks.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						// Communication and socket failures are handed to the helper, which gets
						// the chance to change the retry count; the loop then repeats.
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine(bool? bInvertedOrientationInLine,ProxyBiz.Printer objPrinter,int? nConveyorLaneCount): Got exception!", Logger.LogLevel.Error, exception);
						// Any other exception is logged and rethrown unchanged, which ends the
						// loop at once and leaves the scope uncommitted.
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				// Commit runs after the loop, whether it ended by the break or by the retry count
				// reaching its limit.
				scope.Commit();
			}//using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
		}
		
		/// <summary>
		/// Same creation flow as the obsolete overload above, but bound to an explicit session
		/// through base(session). Use this one when more than one session is active.
		/// </summary>
		public PrinterInLine(bool? bInvertedOrientationInLine, Printer objPrinter, int? nConveyorLaneCount, Session session) : base(session)
		{
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine(bInvertedOrientationInLine,objPrinter==null?0:objPrinter.OID,nConveyorLaneCount)"); }
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							DataBiz.PrinterInLine data = new DataBiz.PrinterInLine();
							if (bInvertedOrientationInLine != null)
							{
								data.InvertedOrientationInLine = bInvertedOrientationInLine.Value;
							}
							if (objPrinter != null)
							{
								data.Printer = objPrinter.OID;
							}
							if (nConveyorLaneCount != null)
							{
								data.ConveyorLaneCount = nConveyorLaneCount.Value;
							}
							
							LoadData(GetChannel().CreateWithInitialData(data));
		
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine(bool? bInvertedOrientationInLine,ProxyBiz.Printer objPrinter,int? nConveyorLaneCount, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				scope.Commit();
			}//using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
		}
		
		/// <summary>
		/// Chains to the three-argument overload with a null printer, so data.Printer stays at the
		/// data object's own default.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterInLine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PrinterInLine(bool? bInvertedOrientationInLine, int? nConveyorLaneCount) : this(bInvertedOrientationInLine, null, nConveyorLaneCount)
		{}
		
		/// <summary>
		/// Session-bound variant with no printer. It chains to the four-argument constructor with
		/// objPrinter set to null.
		/// </summary>
		public PrinterInLine(bool? bInvertedOrientationInLine, int? nConveyorLaneCount, Session session) : this(bInvertedOrientationInLine, null, nConveyorLaneCount, session)
		{}
		
		/// <summary>
		/// Runs after binary deserialization has filled the fields. At that point the object has
		/// neither a session nor parent links.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			
			// Deserialized objects attach to the session that Session exposes for deserialization,
			// not to any session they belonged to before.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Resource objects are placed in the static non-server cache under their OID, as
			// LoadData does. The null check covers the case where no deserialization session was
			// set.
			if( _session != null  && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are rebuilt last, after the session and cache entry exist.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Asks the service to create an object with its own default values and loads the result.
		/// Unlike the initial-data constructors, no TransactionScope wraps this creation.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterInLine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PrinterInLine() : base()
		{
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine()"); }
			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// if we are connecting at the moment, we don't want a second thread mess around.
					if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						// Create takes no arguments, so every field comes back with the service's
						// defaults.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException exceptComm)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
				}
				catch (SocketException exceptSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("PrinterInLine(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
		}
		
		/// <summary>
		/// Session-bound counterpart of the parameterless constructor, with the same
		/// Create-then-LoadData flow and no transaction scope.
		/// </summary>
		public PrinterInLine(Session session) : base(session)
		{
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine()"); }
			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// if we are connecting at the moment, we don't want a second thread mess around.
					if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException exceptComm)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
				}
				catch (SocketException exceptSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("PrinterInLine(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
		}
		
		/// <summary>
		/// Wraps data that the service has already returned for a sub-object of parent. No remote
		/// call is made here.
		/// </summary>
		internal PrinterInLine(DataBiz.PrinterInLine data, IObject parent, Session session) : base(session)
		{
			// This overload is the only one that passes true to SetParent. Every other internal
			// constructor passes false.
			SetParent(parent, true);
			LoadData(data);
			// Registration with the parent comes after LoadData, so the cache entry is keyed with
			// the final OID, including any OID mapped from a negative temporary one.
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Same as the previous constructor, but it also records the association id that
		/// OnUpdatedAssociation later sends to the service.
		/// </summary>
		internal PrinterInLine(DataBiz.PrinterInLine data, IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// _aid is set after LoadData, so base.LoadData cannot overwrite it with a value from
			// data.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Builds the object from a create notification pushed by the service rather than from a
		/// data object. The base constructor receives the notification, and the fields are filled
		/// only from its nested update notification.
		/// </summary>
		internal PrinterInLine(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.PrinterInLine);
			// Without a nested update, the fields keep their initializer values: false
			// orientation, lane count 1 and no printer link.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// IsLoaded is set directly because LoadData is never called on this path.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty, already-loaded placeholder tied to an association id, with default
		/// field values and no call to the service.
		/// </summary>
		internal PrinterInLine(IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.PrinterInLine);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Entry point used by base-class code holding only the general data type. Data of any
		/// other type is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			DataBiz.PrinterInLine dataPrinterInLine = data as DataBiz.PrinterInLine;
			if (dataPrinterInLine != null)
			{
				LoadData(dataPrinterInLine);
			}
		}

		/// <summary>
		/// Copies a data object into this instance and registers it with the session caches. It is
		/// shared by all constructors that receive data and by Reload.
		/// </summary>
		internal void LoadData(DataBiz.PrinterInLine data)
		{
			// The lock keeps concurrent loads from interleaving field writes and cache
			// registrations on the same instance.
			lock (LockObject)
			{
				// Resource objects are loaded once: after the first load, later calls, including
				// those from Reload, return here and leave the fields unchanged.
				if (IsLoaded && IsResourceObject)
					return;
				Logger.DoLog("Loading PrinterInLine with OID: {0}", data.OID);
				// IsLoaded stays false while the fields are half-written and becomes true only at
				// the end, after OnLoadDataComplete.
				IsLoaded = false;
				// A negative OID is a temporary id. If the session has mapped it, the real id
				// replaces it in the data object itself, so base.LoadData sees the mapped value
				// too. For example, OID -5 with MapOids[-5] = 1234 loads as 1234, while an
				// unmapped -7 stays -7.
				if (0 > data.OID)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldInvertedOrientationInLine = data.InvertedOrientationInLine;
				_fieldConveyorLaneCount = data.ConveyorLaneCount;
				// The instance is registered both as a non-server reference and as newly created
				// under the final OID, before the base class loads its part of the data.
				SessionInstance.ObjectCache.AddNonServerReference(OID, this);
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);


				// Only the printer id is stored. Clearing _fieldPrinter makes the next read of
				// Printer resolve the id again, so a cached instance for an old id cannot outlive
				// a reload.
				_fieldPrinterId.SetOID(data.Printer, SessionInstance);
				_fieldPrinter = null;
				// Resource objects also go into the static non-server cache, the same cache
				// OnDeserialization uses.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				// The object type is set after base.LoadData, so it stays PrinterInLine whatever
				// the base step wrote.
				UpdateObjectType(ObjectType.PrinterInLine);
				OnLoadDataComplete(data);
				// From here on, a resource object ignores further LoadData calls.
				IsLoaded = true;
			}
		}
		
		/// <summary>
		/// Fetches fresh data by OID, parent id and server object id and runs it through LoadData.
		/// For a resource object that is already loaded, LoadData returns at once, so the fetched
		/// values are dropped.
		/// </summary>
		public override void Reload()
		{
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine.Reload()"); }
			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// if we are connecting at the moment, we don't want a second thread mess around.
					if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						// The same three ids identify this object in every channel call in this
						// class.
						DataBiz.PrinterInLine data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException exceptComm)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
				}
				catch (SocketException exceptSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("PrinterInLine.Reload(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
		}
		#endregion // Constructors and Finalizer
		
		#region Properties
		/************************** InvertedOrientationInLine ***************************/
		[Model(true)]
		[Documentation("In case the type supports the inverted line orientation, this can be switched on here.")]
		[PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
		[DefaultValue(false)]
		public bool InvertedOrientationInLine
		{
			get
			{
				return _fieldInvertedOrientationInLine;
			}
			set
			{
				// Setting the current value makes no service call and adds no rollback entry.
				if (_fieldInvertedOrientationInLine.Equals(value))
					return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int nRetryCount = 0;
					while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// if we are connecting at the moment, we don't want a second thread mess around.
							if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								// The service is updated first. If it throws, the local field and
								// the rollback log stay untouched.
								GetChannel().set_InvertedOrientationInLine(OID, ParentId, ServerObjectId, value);
								// The old value is recorded before the field changes, so
								// IUndo.Undo can later swap it back under the same PropertyId.
								RollbackManager.Set(_fieldInvertedOrientationInLine, PropertyId.PrinterInLine_InvertedOrientationInLine, this);
								_fieldInvertedOrientationInLine = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exceptComm)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
						}
						catch (SocketException exceptSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("PrinterInLine:bool InvertedOrientationInLine: Got exception!", Logger.LogLevel.Error, exception);
							throw;
						}
					} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					scope.Commit();
				}//using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
			}
		}
		/****************************************************************************/
		
		/***************************** DeviceInLineSpecies ******************************/
		[Model(false)]
		public ProxyBizTypes.DeviceInLineSpecies DeviceInLineSpecies
		{
			// Computed on the service on every read and never cached locally. The service sends an
			// int, which is cast to the enum.
			get
			{
				// Stays Undefined when the retry loop ends without a successful call.
				ProxyBizTypes.DeviceInLineSpecies retValue = ProxyBizTypes.DeviceInLineSpecies.Undefined;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							retValue = (ProxyBizTypes.DeviceInLineSpecies)GetChannel().get_DeviceInLineSpecies_Int(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine:ProxyBizTypes.DeviceInLineSpecies DeviceInLineSpecies: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				return retValue;
			}
		}
		/****************************************************************************/
		
		/********************************* InputShuttle *********************************/
		[Model(false)]
		public ConveyorShuttleOption InputShuttle
		{
			// The input shuttle is read from the service on every access. The result is null when
			// the service returns no data or the retries run out.
			get
			{
				ConveyorShuttleOption retValue = null;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							DataBiz.ConveyorShuttleOption data = GetChannel().get_InputShuttleNi(OID, ParentId, ServerObjectId);
							if (data != null)
							{
								// The helper returns an existing cached non-server instance for
								// this data or creates one with this object as parent, so repeated
								// reads can yield the same proxy instance.
								retValue = ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.ConveyorShuttleOption, ConveyorShuttleOption>(SessionInstance, data, this, true);
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine:ProxyBiz.ConveyorShuttleOption InputShuttle: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				return retValue;
			}
			set
			{
				// Do not set the same value.
				ConveyorShuttleOption oldValue = this.InputShuttle;
				// The comparison needs the current value, which means one extra service round trip
				// through the getter before any write. Two nulls, or an old value equal to the new
				// one, end the call here.
				if ((oldValue != null && oldValue.Equals(value)) || (oldValue == null && value == null))
				{
					return;
				}
				// The new shuttle has to pass the session check before anything is sent to the
				// service.
				ValidateObjectSessionInstances(value);
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int nRetryCount = 0;
					while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// if we are connecting at the moment, we don't want a second thread mess around.
							if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								// A non-null shuttle is sent by OID as a reference. A null clears
								// it through the value-based call. Nothing is cached locally and
								// no rollback entry is written.
								if (value != null)
								{
									GetChannel().set_InputShuttleRef(OID, ParentId, ServerObjectId, value.OID);
								}
								else
								{
									GetChannel().set_InputShuttle(OID, ParentId, ServerObjectId, null);
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exceptComm)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
						}
						catch (SocketException exceptSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("PrinterInLine:ProxyBiz.ConveyorShuttleOption InputShuttle: Got exception!", Logger.LogLevel.Error, exception);
							throw;
						}
					} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					scope.Commit();
				}//using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
			}
		}
		/****************************************************************************/
		
		/********************************* OutputShuttle ********************************/
		[Model(false)]
		public ConveyorShuttleOption OutputShuttle
		{
			// Mirrors InputShuttle: it is read from the service on every access, and the setter
			// below follows the same compare, validate and reference-or-null steps.
			get
			{
				ConveyorShuttleOption retValue = null;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							DataBiz.ConveyorShuttleOption data = GetChannel().get_OutputShuttleNi(OID, ParentId, ServerObjectId);
							if (data != null)
							{
								retValue = ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.ConveyorShuttleOption, ConveyorShuttleOption>(SessionInstance, data, this, true);
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine:ProxyBiz.ConveyorShuttleOption OutputShuttle: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				return retValue;
			}
			set
			{
				// Do not set the same value.
				ConveyorShuttleOption oldValue = this.OutputShuttle;
				if ((oldValue != null && oldValue.Equals(value)) || (oldValue == null && value == null))
				{
					return;
				}
				ValidateObjectSessionInstances(value);
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int nRetryCount = 0;
					while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// if we are connecting at the moment, we don't want a second thread mess around.
							if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								if (value != null)
								{
									GetChannel().set_OutputShuttleRef(OID, ParentId, ServerObjectId, value.OID);
								}
								else
								{
									GetChannel().set_OutputShuttle(OID, ParentId, ServerObjectId, null);
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exceptComm)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
						}
						catch (SocketException exceptSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("PrinterInLine:ProxyBiz.ConveyorShuttleOption OutputShuttle: Got exception!", Logger.LogLevel.Error, exception);
							throw;
						}
					} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					scope.Commit();
				}//using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
			}
		}
		/****************************************************************************/
		
		/*********************************** Printer ************************************/
		[Model(true)]
		[Documentation("Reference to the printer server object.")]
		[PropertyStereoType(ProxyArchTypes.PropertyType.Coupler)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		public Printer Printer
		{
			// The printer is resolved from _fieldPrinterId on first access and then cached in
			// _fieldPrinter until LoadData, the setter, an update notification or Undo replaces
			// it.
			get
			{
				try
				{
					if (_fieldPrinter == null)
					{
						// An unloaded id means no printer is linked, and the getter returns null
						// without asking the service.
						if (_fieldPrinterId.IsLoaded)
						{
							_fieldPrinter = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Printer>(SessionInstance, _fieldPrinterId);
						}
					}
					return _fieldPrinter;
				}
				catch (Exception exception)
				{
					Logger.DoLog("PrinterInLine:ProxyBiz.Printer Printer: Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
			// The early return covers an equal cached printer and a null value when no link
			// exists. If a link exists but has not been resolved yet, the check does not match,
			// and the write goes ahead even for the same printer.
			set
			{
				// Do not set the same value.
				if ((_fieldPrinter != null && _fieldPrinter.Equals(value)) || (!_fieldPrinterId.IsLoaded && value == null))
				{
					return;
				}
				// The session check runs before the transaction opens, so a failing check never
				// reaches the service.
				ValidateObjectSessionInstances(value);
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int nRetryCount = 0;
					while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// if we are connecting at the moment, we don't want a second thread mess around.
							if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								if (value != null)
								{
									// Server first, then the local id and cached reference. The
									// old reference, resolved from its id, goes to rollback before it is replaced.
									GetChannel().set_PrinterRef(OID, ParentId, ServerObjectId, value.OID);
									RollbackManager.Set(Printer, PropertyId.PrinterInLine_PrinterRef, this);
									_fieldPrinterId.SetOID(value.OID, SessionInstance);

									_fieldPrinter = value;
								}
								else
								{
									GetChannel().set_Printer(OID, ParentId, ServerObjectId, null);
									// The rollback entry holds the old Printer reference, resolved
									// from its id before the id is cleared.
									RollbackManager.Set(Printer, PropertyId.PrinterInLine_PrinterRef, this);
									// Id 0 together with a null cache is the unlinked state that
									// the getter and the equality check above rely on.
									_fieldPrinterId.SetOID(0, SessionInstance);

									_fieldPrinter = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exceptComm)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
						}
						catch (SocketException exceptSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("PrinterInLine:ProxyBiz.Printer Printer: Got exception!", Logger.LogLevel.Error, exception);
							throw;
						}
					} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					scope.Commit();
				}//using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
			}
		}
		/****************************************************************************/
		
		/**************************** PrinterSoftwareVersion ****************************/
		[Model(false)]
		public string PrinterSoftwareVersion
		{
			// The software version is read from the service on every access. It is null when the
			// service returns null or the retries run out.
			get
			{
				string retValue = null;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							retValue = GetChannel().get_PrinterSoftwareVersion(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine:string PrinterSoftwareVersion: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				return retValue;
			}
		}
		/****************************************************************************/
		
		/****************************** PrinterTypeName *****************************/
		[Model(false)]
		public string PrinterTypeName
		{
			// The printer type name is fetched live on every access and defaults to null, in the
			// same way as PrinterSoftwareVersion.
			get
			{
				string retValue = null;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							retValue = GetChannel().get_PrinterTypeName(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine:string PrinterTypeName: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				return retValue;
			}
		}
		/****************************************************************************/
		
		/******************************** PrinterHostName *******************************/
		[Model(false)]
		public string PrinterHostName
		{
			// The printer host name is fetched live on every access and defaults to null, like the
			// other read-only printer details.
			get
			{
				string retValue = null;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							retValue = GetChannel().get_PrinterHostName(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine:string PrinterHostName: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				return retValue;
			}
		}
		/****************************************************************************/
		
		/******************************* PrinterIPAddress *******************************/
		[Model(false)]
		public string PrinterIPAddress
		{
			// The IP address is returned exactly as the service sends it, as a string. No parsing
			// or caching happens here.
			get
			{
				string retValue = null;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// if we are connecting at the moment, we don't want a second thread mess around.
						if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							retValue = GetChannel().get_PrinterIPAddress(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException exceptComm)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
					}
					catch (SocketException exceptSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("PrinterInLine:string PrinterIPAddress: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				return retValue;
			}
		}
		/****************************************************************************/
		
		/***************************** ConveyorLaneCount ****************************/
		[Model(true)]
		[Documentation("Defines the count of independent conveyor lanes. e.g. 1 for single and 2 for dual lane or more for future use.")]
		[DefaultValue(1)]
		[RangeValue(1, 2)]
		public int ConveyorLaneCount
		{
			// The attributes declare a default of 1 and a range from 1 to 2. Reads return the
			// local copy without contacting the service.
			get
			{
				return _fieldConveyorLaneCount;
			}
			set
			{
				// Writing the current value makes no service call.
				if (_fieldConveyorLaneCount.Equals(value))
					return;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int nRetryCount = 0;
					while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// if we are connecting at the moment, we don't want a second thread mess around.
							if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								// The value goes to the service as given. The local field and the
								// rollback entry change only after that call returns.
								GetChannel().set_ConveyorLaneCount(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldConveyorLaneCount, PropertyId.PrinterInLine_ConveyorLaneCount, this);
								_fieldConveyorLaneCount = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException exceptComm)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
						}
						catch (SocketException exceptSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("PrinterInLine:int ConveyorLaneCount: Got exception!", Logger.LogLevel.Error, exception);
							throw;
						}
					} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					scope.Commit();
				}//using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
			}
		}
		/****************************************************************************/
		#endregion // Properties
		
		#region Methods

		protected override void OnUpdatedAssociation()
		{
			// Tells the service that the association id of this sub-object has changed, sending
			// the stored _aid as an int together with the usual three ids.
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine.OnUpdatedAssociation()"); }
			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// if we are connecting at the moment, we don't want a second thread mess around.
					if ( (!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing) )
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException exceptComm)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptComm, SessionInstance);
				}
				catch (SocketException exceptSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exceptSocket, SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("PrinterInLine.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			} // while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
		}

		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPrinterInLine GetChannel()
		{
			// The channel is looked up from the session by the contract name on every call, so
			// each remote operation uses the session's current channel.
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPrinterInLine>("IPrinterInLine", SessionInstance);
		}
		
		/// <summary>
		/// Exposes the same service channel through IProxy, for code that works only with the
		/// interface.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			AssociationId aid = (AssociationId) notificationCreate.AID_Int;
			// Handling of the create notification is left entirely to the custom hook.
			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// Deletion of sub-objects is left entirely to the custom hook, whose result is returned
		/// unchanged.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies property changes pushed by the service. Packets are processed in their given
		/// order, so a later packet for the same property is applied after an earlier one.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				// The packet version goes to the update helpers, which decide by version whether
				// the new value is applied.
				int nVersion = packet.Version;

				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.PrinterInLine_InvertedOrientationInLine:
					{
						// NewValue is cast directly, so a packet with this id must carry a bool,
						// or the cast throws.
						SetVersionAndUpdate(PropertyId.PrinterInLine_InvertedOrientationInLine, nVersion, ref _fieldInvertedOrientationInLine, (bool)packet.NewValue);
						break;
					}
					case PropertyId.PrinterInLine_PrinterRef:
					{
						// For the printer link, the packet carries the new printer's OID as an
						// int. The cached instance and the id are handed over together, so both
						// stay consistent.
						SetVersionAndUpdateReference(PropertyId.PrinterInLine_PrinterRef, nVersion, ref _fieldPrinter, _fieldPrinterId, (int)packet.NewValue);
						break;
					}
					case PropertyId.PrinterInLine_ConveyorLaneCount:
					{
						SetVersionAndUpdate(PropertyId.PrinterInLine_ConveyorLaneCount, nVersion, ref _fieldConveyorLaneCount, (int)packet.NewValue);
						break;
					}
					// Property ids not handled here, including those of the read-only live
					// properties, go to the custom update hook.
					default:
					{
						OnCustomProcessUpdateNotification(packet);
						break;
					}
				} // switch
			} // foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
		}
		
		/// <summary>
		/// Logging wrapper around InternalFindObject. The finally block logs the outcome even when
		/// the search throws, in which case it reports that nothing was found.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject retValue = null;
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine[{1}]:FindObject({0})", nOid, OID); }
			try
			{
				retValue = InternalFindObject(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (retValue != null)
				{
					Logger.DoLog("PrinterInLine[{2}].FindObject({0}) found object type: {1}", nOid, retValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PrinterInLine[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return retValue;
		}
		/// <summary>
		/// Logging wrapper around InternalFindObjectDeep. Unlike FindObject, the deep search may
		/// resolve and cache the printer link as a side effect.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject retValue = null;
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine[{1}]:FindObjectDeep({0})", nOid, OID); }
			try
			{
				retValue = InternalFindObjectDeep(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (retValue != null)
				{
					Logger.DoLog("PrinterInLine[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PrinterInLine[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return retValue;
		}
		/// <summary>
		/// Collects the server objects reachable from here into dictServerObjects, mapped to their
		/// hierarchy level. The caller owns the dictionary, so repeated calls add to the same
		/// collection.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary is rejected before any logging or traversal starts.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				// The logged count is the dictionary's total size, including entries that were in
				// it before this call.
				Logger.DoLog("PrinterInLine[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		/// <summary>
		/// Adds this object and any sub-objects from the custom hook to the caller's list. A null
		/// list throws ArgumentNullException.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		/// <summary>
		/// Logging wrapper around InternalFindServerObject, which matches the id against the
		/// printer link rather than against this object's own OID.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject retValue = null;
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine[{1}]:FindServerObject({0})", nServerObjectId, OID); }
			try
			{
				retValue = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (retValue != null)
				{
					Logger.DoLog("PrinterInLine[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PrinterInLine[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return retValue;
		}
		/// <summary>
		/// Logging wrapper around InternalIsReferencedInHierarchy. The result is logged in the
		/// finally block, as false if the search threw.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool retValue = false;
			if ( Logger.IsDebugEnabled ) { Logger.DoLog("Starting PrinterInLine[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }
			try
			{
				retValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				Logger.DoLog("PrinterInLine[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retValue, OID);
			}
			return retValue;
		}
		
		#region IUndo implementation
		/// <summary>
		/// Restores one recorded property by swapping the current value with the stored one. The
		/// stored value is replaced by the value it displaced, so running the same operation again
		/// redoes the change. For example, a field at true with a stored false ends with the field
		/// at false and the stored value at true.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first UndoProperty of the operation is read. This class records exactly one
			// property per setter call.
			UndoProperty undoProp = operation[0];
			PropertyId id = undoProp.Id;
			object value = undoProp.Value;
			switch (id)
			{
				case PropertyId.PrinterInLine_InvertedOrientationInLine:
				{
					// The log entry shows the current value and the recorded value before the
					// swap.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldInvertedOrientationInLine + "] Orig Value = [" + value + "].","Undo");
					// Swap values
					object tmp = _fieldInvertedOrientationInLine;
					_fieldInvertedOrientationInLine = (bool)value;
					value = tmp;
					break;
				}
				case PropertyId.PrinterInLine_PrinterRef:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPrinter + "] Orig Value = [" + value + "].","Undo");
					// Swap values
					object tmp = _fieldPrinter;
					// The stored value is the Printer instance that the setter read through the
					// getter, so a recorded null means the link was empty at that time.
					_fieldPrinter = (Printer)value;
					if (_fieldPrinter != null)
					{
						// The id is kept in step with the restored instance, so later getter reads
						// and service lookups see the same printer.
						_fieldPrinterId.SetOID(_fieldPrinter.OID, SessionInstance);
					}
					else
					{
						// A null printer restores the unlinked state with id 0, as the setter
						// does.
						_fieldPrinterId.SetOID(0, SessionInstance);
					}
					value = tmp;
					break;
				}
				case PropertyId.PrinterInLine_ConveyorLaneCount:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldConveyorLaneCount + "] Orig Value = [" + value + "].","Undo");
					// Swap values
					object tmp = _fieldConveyorLaneCount;
					_fieldConveyorLaneCount = (int)value;
					value = tmp;
					break;
				}

				// Properties not handled here are swapped by the custom hook, and whatever it
				// returns becomes the new stored value.
				default:
					{
						value = OnCustomUndo(id, value);
						break;
					}
			} // switch
			// Writing the displaced value back is what makes the swap reversible.
			undoProp.Value = value;
		} // void Undo(ProxyArch.Rollback.UndoOperation operation)
		#endregion // IUndo implementation
		/// <summary>
		/// A shallow search: it checks only this object's OID, then the custom hook. The printer
		/// link is not searched.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				IObject retValue = null;
				retValue = OnInternalFindObject(nOid);
				return retValue;
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		/// <summary>
		/// Searches this object, then the linked printer's hierarchy, then the printer itself, then
		/// the custom hook, and returns the first match.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject retValue = null;
				if (OID == nOid)
				{
					return this;
				}
				// An unresolved printer link is resolved and cached here, so a deep search can
				// create the Printer instance as a side effect.
				if (_fieldPrinter == null && _fieldPrinterId.IsLoaded)
				{
					_fieldPrinter = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Printer>(SessionInstance, _fieldPrinterId);
				}

				if (_fieldPrinter != null)
				{
					// The printer's own deep search runs before its OID is compared here, so a
					// match inside the printer's hierarchy is returned first.
					retValue = _fieldPrinter.InternalFindObjectDeep(nOid);
					if (retValue != null)
					{
						return retValue;
					}
					if (_fieldPrinter.OID == nOid)
					{
						return _fieldPrinter;
					}
				}
				// With no match through the printer, the result of the hook is returned, which may
				// be null.
				retValue = OnInternalFindObjectDeep(nOid);
				return retValue;
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		/// <summary>
		/// Finds a server object by id through the printer link only. The id is compared with the
		/// stored printer id, so the printer does not have to be resolved for the comparison.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject retValue = null;
				if (_fieldPrinterId.IsLoaded && _fieldPrinterId.OID == nServerObjectId)
				{
					if (_fieldPrinter == null)
					{
						// On a match, an unresolved printer is resolved and cached before it is
						// returned.
						_fieldPrinter = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Printer>(SessionInstance, _fieldPrinterId);
					}

					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldPrinter.ObjectType);
					return _fieldPrinter;
				}
				// With no link or a different id, the search goes to the custom hook.
				retValue = OnInternalFindServerObject(nServerObjectId);
				return retValue;
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		/// <summary>
		/// Adds the linked printer and the printer's own children to the dictionary, then asks the
		/// custom hook for more.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised before use, so a call with level 0 adds the printer at level
				// 1 and passes 1 on to the printer's own traversal.
				nHierarchyLevel++;
				// Only when unloaded objects are wanted is the printer link resolved here. With
				// bOnlyIncludeLoaded set, an unresolved printer is skipped entirely.
				if (!bOnlyIncludeLoaded)
				{
					if (_fieldPrinter == null && _fieldPrinterId.IsLoaded)
					{
						_fieldPrinter = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Printer>(SessionInstance, _fieldPrinterId);
					}
				}
				// Only a printer that reports itself as a server object is added and traversed.
				if (_fieldPrinter != null && _fieldPrinter.IsServerObject)
				{
					// If the printer is already present, its first recorded level is kept and not
					// overwritten.
					if (!dictServerObjects.ContainsKey(_fieldPrinter))
					{
						dictServerObjects.Add(_fieldPrinter, nHierarchyLevel);
					}
					// The printer's children are traversed even when the printer was already in
					// the dictionary.
					_fieldPrinter.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		/// <summary>
		/// This object counts as a sub-object of its own hierarchy and is added to the list before
		/// the hook's entries.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// The list is not checked for duplicates, so calling this twice with the same list
				// adds this object twice.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		/// <summary>
		/// Reports whether an OID appears at this object, in the linked printer's hierarchy, at the
		/// printer itself, or through the custom hook, checked in that order.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}
				// Only an already resolved printer is searched. Unlike InternalFindObjectDeep,
				// this method never resolves the link from _fieldPrinterId, so an unresolved
				// printer is not checked.
				if (_fieldPrinter != null)
				{
					if (_fieldPrinter.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldPrinter.OID == nOid)
					{
						return true;
					}
				}
				if (OnInternalIsReferencedInHierarchy(nOid))
				{
					return true;
				}
				return false;
			}
			catch (Exception exception)
			{
				Logger.DoLog("PrinterInLine.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		#endregion // Methods
	}
}
