using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using DataBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

using DataContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using DataContractNotification = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using DataContractBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;





namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Sealed, so hooks inherited from NonServerObjectBase handle cases not covered here:
	/// OnCustomProcessCreateNotification, OnCustomUndo, OnInternalFindObject and the others. Each
	/// switch and search below falls through to one of them.
	/// </summary>
	[Serializable]
	public sealed class ValidHeadOption : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
	{
		/// <summary>
		/// Cached head-type proxy, resolved lazily from the coupler by the getter,
		/// InternalFindObjectDeep and InternalFindServerObject. Every LoadData resets it to null so
		/// that it is resolved again from the new OID.
		/// </summary>
		private AttachableHeadType _fieldAttachableHeadType;
		/// <summary>
		/// Holds only the OID of the referenced head type, and IsLoaded tells whether a reference
		/// is stored. It is readonly because it is changed in place through SetOID, with OID 0
		/// written when the reference is cleared.
		/// </summary>
		private readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldAttachableHeadTypeId = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();
		/// <summary>
		/// Nozzle-type list, built by LoadData or by the two association constructors. In a
		/// non-resource object, each add, remove, clear, swap and move on it raises one of the
		/// handlers below, which forwards the change to the service.
		/// </summary>
		private ListProxy<ValidNozzleType> _fieldValidNozzleTypes;
		/// <summary>
		/// Local copy of the operation mode. It stays Undefined until LoadData, a notification or
		/// the setter changes it.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.HeadOperationMode _fieldHeadOperationMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.HeadOperationMode.Undefined;
		/// <summary>
		/// Local copy of the star-axis angle. It is 0 until data is loaded.
		/// </summary>
		private double _fieldAngleConsumptionOnStarAxis = 0;
		/// <summary>
		/// Creates a new object on the service from initial values, using the session chosen by the
		/// base default constructor. A null argument leaves the matching contract member unset, so
		/// the service receives no value for it.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use " +
		"ValidHeadOption(ProxyArch.Session session) if you are connecting to more " +
		"than one adapter.")]
		public ValidHeadOption(ProxyBiz.AttachableHeadType objAttachableHeadType, ProxyBizTypes.HeadOperationMode? objHeadOperationMode, double? dAngleConsumptionOnStarAxis)
		{
			// The start message is built and written only when debug logging is enabled.
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption(objAttachableHeadType==null?0:objAttachableHeadType" +
						".OID,(DataContractBizTypes.HeadOperationMode)(int)objHeadOperationMo" +
						"de,dAngleConsumptionOnStarAxis)");
			}
			// The scope wraps the whole retry loop, so the create is committed once, after the
			// loop. If an exception escapes the loop, Commit is skipped and the scope is disposed
			// without it.
			using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				// ___loop counts attempts and is passed by reference so the helpers can move it
				// toward MaxNumberOfRetryAttempts. The loop ends on break, on a rethrown
				// exception, or when the count reaches that maximum.
				int ___loop = 0;
				while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// When the session has marked the service as down and is not initializing,
						// a liveness check runs first. The iteration then restarts without sending
						// the request.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
							continue; // resend
						}
						// Only the supplied values are copied. For example, a head type with OID
						// 42, a null mode and an angle of 1.5 give AttachableHeadType 42, leave
						// HeadOperationMode_Int unset, and set AngleConsumptionOnStarAxis to 1.5.
						DataContractBiz.ValidHeadOption data = new DataContractBiz.ValidHeadOption();
						if (objAttachableHeadType != null)
						{
							data.AttachableHeadType = objAttachableHeadType.OID;
						}
						if (objHeadOperationMode != null)
						{
							// The enum is sent as its int value because the contract field is an
							// int.
							data.HeadOperationMode_Int = (int)objHeadOperationMode.Value;
						}
						if (dAngleConsumptionOnStarAxis != null)
						{
							data.AngleConsumptionOnStarAxis = dAngleConsumptionOnStarAxis.Value;
						}
						// The service returns the created data, and LoadData applies it, so this
						// proxy takes its OID and field values from the returned contract rather
						// than from the arguments.
						LoadData(GetChannel().CreateWithInitialData(data));
						// A successful call marks the service alive, so later calls skip the
						// liveness check.
						SessionInstance.IsServiceAlive = true;
						break; // success
					}
					catch (System.ServiceModel.CommunicationException __exception)
					{
						// Communication and socket faults are not rethrown here. The helper
						// decides, through the counter, whether another attempt is made.
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException __exception)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
					}
					catch (Exception e)
					{
						// Any other exception is logged and rethrown. This leaves the loop and
						// skips Commit.
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption(ProxyBiz.AttachableHeadType objAttachableHeadType,ProxyBizT" +
								"ypes.HeadOperationMode? objHeadOperationMode,double? dAngleConsumpt" +
								"ionOnStarAxis): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				__transactionScope.Commit();
			}
		}
		
		/// <summary>
		/// Follows the same creation path as the constructor above, but binds the object to the
		/// given session, so every later GetChannel call uses that session's channel.
		/// </summary>
		public ValidHeadOption(ProxyBiz.AttachableHeadType objAttachableHeadType, ProxyBizTypes.HeadOperationMode? objHeadOperationMode, double? dAngleConsumptionOnStarAxis, Session session) : 
				base(session)
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption(objAttachableHeadType==null?0:objAttachableHeadType" +
						".OID,(DataContractBizTypes.HeadOperationMode)(int)objHeadOperationMo" +
						"de,dAngleConsumptionOnStarAxis)");
			}
			using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				int ___loop = 0;
				while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
							continue; // resend
						}
						DataContractBiz.ValidHeadOption data = new DataContractBiz.ValidHeadOption();
						if (objAttachableHeadType != null)
						{
							data.AttachableHeadType = objAttachableHeadType.OID;
						}
						if (objHeadOperationMode != null)
						{
							data.HeadOperationMode_Int = (int)objHeadOperationMode.Value;
						}
						if (dAngleConsumptionOnStarAxis != null)
						{
							data.AngleConsumptionOnStarAxis = dAngleConsumptionOnStarAxis.Value;
						}
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break; // success
					}
					catch (System.ServiceModel.CommunicationException __exception)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException __exception)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
					}
					catch (Exception e)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption(ProxyBiz.AttachableHeadType objAttachableHeadType,ProxyBizT" +
								"ypes.HeadOperationMode? objHeadOperationMode,double? dAngleConsumpt" +
								"ionOnStarAxis, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				__transactionScope.Commit();
			}
		}
		/// <summary>
		/// When deserialized from a remote call or a serialized copy of the session, make sure to re-connect the object back to the appropriate end point.
		/// If it is a resource object, it is also registered in the session's static object cache.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}
		
		/// <summary>
		/// Creates an object on the service with no initial values. Unlike the constructors that
		/// take values, it opens no TransactionScope, and it returns from inside the loop on
		/// success.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use " +
		"ValidHeadOption(ProxyArch.Session session) if you are connecting to more " +
		"than one adapter.")]
		public ValidHeadOption()
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption()");
			}
			int ___loop = 0;
			while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
						continue; // resend
					}
					// Create takes no arguments, so every value loaded here comes from the data
					// the service returns.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return; // success
				}
				catch (System.ServiceModel.CommunicationException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Session-bound counterpart of the parameterless constructor. It writes the same start
		/// message.
		/// </summary>
		public ValidHeadOption(Session session) : 
				base(session)
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption()");
			}
			int ___loop = 0;
			while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
						continue; // resend
					}
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return; // success
				}
				catch (System.ServiceModel.CommunicationException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Wraps data that already exists on the service as a child of parent, without any remote
		/// call. The object joins the parent's sub-object cache only after LoadData has set its
		/// OID.
		/// </summary>
		internal ValidHeadOption(DataContractBiz.ValidHeadOption data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Session session) : 
				base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Like the constructor above, but it also keeps the association id under which the parent
		/// holds this object. OnUpdatedAssociation later sends that id to the service.
		/// </summary>
		internal ValidHeadOption(DataContractBiz.ValidHeadOption data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session) : 
				base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Builds the proxy from a create notification, so no remote call is made. The
		/// notification's update packets, when present, fill the mode, the angle and the head-type
		/// reference.
		/// </summary>
		internal ValidHeadOption(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, DataContractNotification.NotificationCreateSubObject notificationCreate, Session session) : 
				base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.ValidHeadOption);
			// load public writable properties from serialized notification data
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// The list is created after the packets are applied and starts empty, because
			// ProcessUpdateNotification only touches the scalar and reference fields. List items
			// arrive through later create notifications routed by ProcessCreateNotification.
			_fieldValidNozzleTypes = new ListProxy<ValidNozzleType>(SessionInstance, this, AssociationId.ValidHeadOption_m_spValidNozzleTypes, false, false);
			_fieldValidNozzleTypes.ListAdding += OnValidNozzleTypesAdding;
			_fieldValidNozzleTypes.ListRemoving += OnValidNozzleTypesRemoving;
			_fieldValidNozzleTypes.ListClearing += OnValidNozzleTypesClearing;
			_fieldValidNozzleTypes.ListSwapping += OnValidNozzleTypesSwapping;
			_fieldValidNozzleTypes.ListMoving += OnValidNozzleTypesMoving;
			// IsLoaded is set only once the fields and the list are in place.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Creates an empty proxy attached to parent under aid, with no data and no remote call.
		/// The mode stays Undefined, the angle stays 0 and no head type is referenced.
		/// </summary>
		internal ValidHeadOption(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session) : 
				base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.ValidHeadOption);
			_fieldValidNozzleTypes = new ListProxy<ValidNozzleType>(SessionInstance, this, AssociationId.ValidHeadOption_m_spValidNozzleTypes, false, false);
			_fieldValidNozzleTypes.ListAdding += OnValidNozzleTypesAdding;
			_fieldValidNozzleTypes.ListRemoving += OnValidNozzleTypesRemoving;
			_fieldValidNozzleTypes.ListClearing += OnValidNozzleTypesClearing;
			_fieldValidNozzleTypes.ListSwapping += OnValidNozzleTypesSwapping;
			_fieldValidNozzleTypes.ListMoving += OnValidNozzleTypesMoving;
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Entry point for base-class code that holds only the base contract type. Data of any
		/// other contract type is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(DataBase.ObjectBase data)
		{
			DataContractBiz.ValidHeadOption __data = data as DataContractBiz.ValidHeadOption;
			if (__data != null)
			{
				LoadData(__data);
			}
		}
		
		/// <summary>
		/// Copies a contract into this proxy. The same method serves creation, Reload and the
		/// sub-object constructors, and it is also called on existing nozzle proxies when the list
		/// is merged.
		/// </summary>
		internal void LoadData(DataContractBiz.ValidHeadOption data)
		{
			// The whole load runs under LockObject, while IsLoaded is false, so other code that
			// takes the same lock never sees half-updated fields.
			lock (LockObject)
			{
				// Resource objects load once. A later call for an already loaded resource object,
				// for example from Reload, returns without applying the new data.
				if (IsLoaded && IsResourceObject)
				{
					// object is already loaded, no need to load again
					return ;
				}
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading ValidHeadOption with OID: {0}", data.OID);
				IsLoaded = false;
				// A negative OID is replaced by its MapOids entry when one exists. For example,
				// data.OID -3 with MapOids[-3] = 517 is rewritten to 517 in the data object
				// itself. A negative OID without an entry is kept.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// The OID is set before the cache call below, which uses it as the key.
				SetOid(data.OID);
				// The int is cast to the enum with no range check, so a number outside the enum is
				// stored as it is.
				_fieldHeadOperationMode = (ProxyBizTypes.HeadOperationMode)data.HeadOperationMode_Int;
				_fieldAngleConsumptionOnStarAxis = data.AngleConsumptionOnStarAxis;
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				
				base.LoadData(data);
				// Only the head-type OID is stored. Clearing the cached proxy makes the next
				// access resolve it again from the new OID.
				_fieldAttachableHeadTypeId.SetOID(data.AttachableHeadType, SessionInstance);
				_fieldAttachableHeadType = null;
				// On the first load the list is created and filled from the data.
				if (_fieldValidNozzleTypes == null)
				{
					// A resource object gets a list without an association id and without change
					// handlers, so edits to that list are not sent to the service.
					if (IsResourceObject)
					{
						_fieldValidNozzleTypes = new ListProxy<ValidNozzleType>(SessionInstance, this, false, false);
					}
					else
					{
						_fieldValidNozzleTypes = new ListProxy<ValidNozzleType>(SessionInstance, this, AssociationId.ValidHeadOption_m_spValidNozzleTypes, false, false);
						_fieldValidNozzleTypes.ListAdding += OnValidNozzleTypesAdding;
						_fieldValidNozzleTypes.ListRemoving += OnValidNozzleTypesRemoving;
						_fieldValidNozzleTypes.ListClearing += OnValidNozzleTypesClearing;
						_fieldValidNozzleTypes.ListSwapping += OnValidNozzleTypesSwapping;
						_fieldValidNozzleTypes.ListMoving += OnValidNozzleTypesMoving;
					}
					if (data.ValidNozzleTypes != null)
					{
						foreach (DataContract.ValidNozzleType __dataItem in data.ValidNozzleTypes)
						{
							ProxyBiz.ValidNozzleType __fieldValidNozzleTypes = ObjectInstanceHelper.GetOrCreateNonserver<DataContract.ValidNozzleType, ProxyBiz.ValidNozzleType>(SessionInstance, __dataItem, _fieldValidNozzleTypes, AssociationId.ValidHeadOption_m_spValidNozzleTypes, false);
							// Items are appended in the order the data lists them, with -1 as the
							// index argument.
							_fieldValidNozzleTypes.AddInternal(__fieldValidNozzleTypes, -1);
						}
					}
				}
				else
				{
					// Later loads keep the existing list object and its handlers and merge the new
					// contents into it.
					if (data.ValidNozzleTypes != null)
					{
						// Maps positions in the new data to proxies already in the list, so those
						// proxies are reused and reloaded instead of recreated. For example, if
						// position 0 maps to an existing proxy and position 1 does not, the first
						// is reloaded in place and the second is fetched or created.
						Dictionary<int, ValidNozzleType> __newIndexesAndObject = CollectionHelper.GetNewIndexesAndObjects<DataContract.ValidNozzleType, ProxyBiz.ValidNozzleType>(_fieldValidNozzleTypes, data.ValidNozzleTypes);
				
						List<ValidNozzleType> __list = new List<ValidNozzleType>(data.ValidNozzleTypes.Count);
						int __counter = 0;
						foreach (DataContract.ValidNozzleType __dataItem in data.ValidNozzleTypes)
						{
							ValidNozzleType __proxyObject = null;
			
							if (__newIndexesAndObject.ContainsKey(__counter))
							{
								// update existing object
								__proxyObject = __newIndexesAndObject[__counter];
								__proxyObject.LoadData(__dataItem);
							}
							else
							{
								// create/find and add new one
								__proxyObject = ObjectInstanceHelper.GetOrCreateNonserver<DataContract.ValidNozzleType, ProxyBiz.ValidNozzleType>(SessionInstance, __dataItem, _fieldValidNozzleTypes, AssociationId.ValidHeadOption_m_spValidNozzleTypes, false);
							}
							// __list keeps the data's order, with one entry per data item.
							__list.Add(__proxyObject);
							__counter++;
						}
						// syncronize object collection
						_fieldValidNozzleTypes.SyncInternal(__list);
					}
					else
					{
						// A null collection in the data empties the local list instead of leaving
						// it unchanged.
						_fieldValidNozzleTypes.ClearInternal();
					}
				}
				// A resource object is added to the static cache only after its data and list are
				// complete.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(ObjectType.ValidHeadOption);
				// OnLoadDataComplete runs before IsLoaded is set, while the object still reports
				// itself as not loaded.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		
		/// <summary>
		/// Fetches the current state from the service by OID, parent id and server object id and
		/// applies it with LoadData. It opens no transaction scope. Because of the check in
		/// LoadData, a loaded resource object keeps its old values.
		/// </summary>
		public override void Reload()
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption.Reload()");
			}
			int ___loop = 0;
			while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
						continue; // resend
					}
					DataContractBiz.ValidHeadOption data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break; // success
				}
				catch (System.ServiceModel.CommunicationException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.Reload(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		#region Collection objects events
		/// <summary>
		/// Runs when an item is added to ValidNozzleTypes and sends the item's OID to the service
		/// inside a committed scope. There is no retry loop, so a communication failure reaches the
		/// caller of the list operation. The return value is always -1.
		/// </summary>
		private int OnValidNozzleTypesAdding(object sender, ListChangeArgs args)
		{
			int __ret = -1;
			using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				// The item must belong to this object's session before its OID is sent.
				ValidateObjectSessionInstances(args.Item);
				GetChannel().ValidNozzleTypesAdd(OID, ParentId, ServerObjectId, ((ValidNozzleType)args.Item).OID);
				__transactionScope.Commit();
			}
			return __ret;
		}


		/// <summary>
		/// Sends the item's position, not its OID. The position is read from the list when the
		/// handler runs, so removing the third nozzle type sends IndexOf's result for it, 2 with
		/// zero-based positions.
		/// </summary>
		private int OnValidNozzleTypesRemoving(object sender, ListChangeArgs args)
		{
			int __ret = -1;
			using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				GetChannel().ValidNozzleTypesRemove(OID, ParentId, ServerObjectId, ValidNozzleTypes.IndexOf((ValidNozzleType)args.Item));
				__transactionScope.Commit();
			}
			return __ret;
		}


		/// <summary>
		/// Clears the service-side list with one call, with no retry loop.
		/// </summary>
		private int OnValidNozzleTypesClearing(object sender, ListChangeArgs args)
		{
			int __ret = -1;
			using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				GetChannel().ValidNozzleTypesClear(OID, ParentId, ServerObjectId);
				__transactionScope.Commit();
			}
			return __ret;
		}


		/// <summary>
		/// The two positions from the event arguments are passed on unchanged. For example,
		/// swapping 0 and 3 sends Value1 0 and Value2 3.
		/// </summary>
		private int OnValidNozzleTypesSwapping(object sender, ListChangeArgs args)
		{
			int __ret = -1;
			using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				GetChannel().ValidNozzleTypesSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				__transactionScope.Commit();
			}
			return __ret;
		}


		/// <summary>
		/// The order of Value1 and Value2 is kept when forwarding the move, so the service receives
		/// the same source and target the list reported.
		/// </summary>
		private int OnValidNozzleTypesMoving(object sender, ListChangeArgs args)
		{
			int __ret = -1;
			using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
			{
				GetChannel().ValidNozzleTypesMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				__transactionScope.Commit();
			}
			return __ret;
		}

		#endregion

		#region PublicFields
		/// <summary>
		/// The reference is stored as a coupler OID and resolved to a proxy lazily. The setter
		/// writes to the service with retry and records the previous object for rollback.
		/// </summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Specifies the placement head for which the additional placement options are defined.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue((string)null)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Coupler)]
		public ProxyBiz.AttachableHeadType AttachableHeadType
		{
			get
			{
				try
				{
					// The getter resolves only when no proxy is cached and the coupler holds an
					// OID. Otherwise it returns the cached value, or null, without any lookup.
					if (_fieldAttachableHeadType==null)
					{
						if (_fieldAttachableHeadTypeId.IsLoaded)
						{
							_fieldAttachableHeadType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.AttachableHeadType>(SessionInstance, _fieldAttachableHeadTypeId);
						}
						
					}
					return _fieldAttachableHeadType;
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption:ProxyBiz.AttachableHeadType AttachableHeadType: Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
			set
			{
				// Setting the same object, or setting null when no reference is stored, returns
				// early without a service call.
				if ((_fieldAttachableHeadType != null && _fieldAttachableHeadType.Equals(value ))
					 || (_fieldAttachableHeadTypeId.IsLoaded == false && value == null))
				{
					return ;
				}
				// The new value must come from the same session as this object.
				ValidateObjectSessionInstances(value);
				using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					int ___loop = 0;
					while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
								continue; // resend
							}
							if (value != null)
							{
								// The service is called first. Local state changes only after the
								// call returns, so a failed call leaves the field and the coupler
								// unchanged.
								GetChannel().set_AttachableHeadTypeRef(OID, ParentId, ServerObjectId, value.OID);
								// Reading the property here resolves the old object from the
								// coupler before SetOID overwrites it, so RollbackManager records
								// the previous head type. For example, with coupler OID 42 and no
								// cached proxy, the proxy for 42 is what gets recorded.
								_fieldAttachableHeadType = AttachableHeadType;
								_fieldAttachableHeadTypeId.SetOID(value.OID, SessionInstance);
								RollbackManager.Set(_fieldAttachableHeadType, PropertyId.ValidHeadOption_AttachableHeadTypeRef, this);
								// The cache ends as the new value, matching the coupler OID just
								// set.
								_fieldAttachableHeadType = value;
							}
							else
							{
								// Clearing sends null to the service and stores OID 0 in the
								// coupler. The old object is still recorded for rollback.
								GetChannel().set_AttachableHeadType(OID, ParentId, ServerObjectId, null);
								_fieldAttachableHeadType = AttachableHeadType;
								_fieldAttachableHeadTypeId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldAttachableHeadType, PropertyId.ValidHeadOption_AttachableHeadTypeRef, this);
								_fieldAttachableHeadType = null;
							}

							SessionInstance.IsServiceAlive = true;
							break; // success
						}
						catch (System.ServiceModel.CommunicationException __exception)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException __exception)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption:ProxyBiz.AttachableHeadType AttachableHeadType: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					// The commit happens after the loop, so all attempts count as one transaction.
					__transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// The setter writes through to the service with retry and records the old mode for
		/// rollback. The getter only returns the local copy.
		/// </summary>
		[DefaultValue(ProxyBizTypes.HeadOperationMode.Undefined)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Operation mode the head has to be operated in when the proposed nozzles are used" +
			".")]
		
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		public ProxyBizTypes.HeadOperationMode HeadOperationMode
		{
			get
			{
				return _fieldHeadOperationMode;
			}
			set
			{
				// Assigning the current mode makes no service call and records nothing.
				if (_fieldHeadOperationMode.Equals(value ))
				{
					return ;
				}
				using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					int ___loop = 0;
					while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
								continue; // resend
							}
							// The order is: service call, then the rollback record of the old
							// value, then the local update. A failed call therefore records
							// nothing and changes nothing.
							GetChannel().set_HeadOperationMode_Int(OID, ParentId, ServerObjectId, (int)value);
							RollbackManager.Set(_fieldHeadOperationMode, PropertyId.ValidHeadOption_HeadOperationMode, this);
							// The double cast leaves the value unchanged.
							_fieldHeadOperationMode = (ProxyBizTypes.HeadOperationMode)((int)value );
							
							SessionInstance.IsServiceAlive = true;
							break; // success
						}
						catch (System.ServiceModel.CommunicationException __exception)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException __exception)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption:ProxyBizTypes.HeadOperationMode HeadOperationMode: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					__transactionScope.Commit();
				}
			}
		}

		/// <summary>
		/// The getter returns the local copy. The setter writes through to the service with retry
		/// and records the old angle for rollback.
		/// </summary>
		[DefaultValue(0)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Describes how the angle, the component shape is consuming on the star axis. Used to" +
			" transport the knowledge which neighbore segments have to be kept empty.")]
		
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double AngleConsumptionOnStarAxis
		{
			get
			{
				return _fieldAngleConsumptionOnStarAxis;
			}
			set
			{
				// double.Equals treats two NaN values as equal, unlike ==, so assigning NaN to a
				// NaN field makes no call. Values that differ only slightly, such as 1.5 and
				// 1.5000001, are still sent.
				if (_fieldAngleConsumptionOnStarAxis.Equals(value ))
				{
					return ;
				}
				using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope __transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
				{
					int ___loop = 0;
					while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
								continue; // resend
							}
							// The value is sent as given, with no range check here.
							GetChannel().set_AngleConsumptionOnStarAxis(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldAngleConsumptionOnStarAxis, PropertyId.ValidHeadOption_AngleConsumptionOnStarAxis, this);
							_fieldAngleConsumptionOnStarAxis = value ;
							
							SessionInstance.IsServiceAlive = true;
							break; // success
						}
						catch (System.ServiceModel.CommunicationException __exception)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException __exception)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
						}
						catch (Exception e)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption:double AngleConsumptionOnStarAxis: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					__transactionScope.Commit();
				}
			}
		}


		/// <summary>
		/// The list proxy itself, with no setter. Contents change through the list's own methods,
		/// which raise the handlers above.
		/// </summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Specifies all nozzle types which can be used for this head in the specified " +
			"operation mode.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("ValidNozzleType", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public ListProxy<ValidNozzleType> ValidNozzleTypes
		{
			get => _fieldValidNozzleTypes;
		}
		#endregion

		#region Assoctions

		/// <summary>
		/// Tells the service that the association stored in _aid has changed for this object.
		/// OID is passed as the first argument and ServerObjectId as the third.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption.OnUpdatedAssociation()");
			}
			int ___loop = 0;
			while (___loop < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ___loop);
						continue; // resend
					}
					// The association id is sent as its int value, together with the OID, parent
					// id and server object id that every other call uses. No transaction scope is
					// opened, and the method returns from inside the loop on success.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;
					return; // success
				}
				catch (System.ServiceModel.CommunicationException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException __exception)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref ___loop, __exception, SessionInstance);
				}
				catch (Exception e)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}


		#endregion

		#region Call to business logic service
		/// <summary>
		/// The channel is looked up on every call by contract name and session, so each call uses
		/// the session this object is bound to at that moment.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IValidHeadOption GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IValidHeadOption>("IValidHeadOption", SessionInstance);
		}

		/// <summary>
		/// IProxy exposes the same channel that the members of this class use.
		/// </summary>
		object Architecture.Interfaces.IProxy.GetProxy() { return GetChannel();}
		#endregion

		#region Notifications
		
		/// <summary>
		/// Only the nozzle-type association is handled here. A notification whose AID_Int equals
		/// ValidHeadOption_m_spValidNozzleTypes goes to the list, and any other value goes to
		/// OnCustomProcessCreateNotification.
		/// </summary>
		internal override void ProcessCreateNotification(DataContractNotification.NotificationCreateSubObject notificationCreate)
		{
			AssociationId __aid = (AssociationId)notificationCreate.AID_Int;
			switch (__aid)
			{
				case AssociationId.ValidHeadOption_m_spValidNozzleTypes:
					_fieldValidNozzleTypes.ProcessCreateNotification(notificationCreate);
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}
		
		/// <summary>
		/// The list is asked first. The custom hook runs only when the list reports that the
		/// deleted OID was not among its items.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldValidNozzleTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}


		/// <summary>
		/// Packets are applied in order, each with its own version. A packet for an unknown
		/// property goes to the custom hook, and no service call is made for any of them.
		/// </summary>
		internal override void ProcessUpdateNotification(DataContractNotification.NotificationUpdate notificationUpdate)
		{
			foreach (DataContractNotification.NotificationUpdatePacket __packet in notificationUpdate.Packets)
			{
				int __version = __packet.Version;
				switch ((PropertyId)__packet.PropertyId_Int)
				{
					case PropertyId.ValidHeadOption_AttachableHeadTypeRef:
						// (int) on an object is an unbox, so NewValue must hold a boxed int, the
						// new head-type OID. The helper receives both the cached proxy and the
						// coupler.
						SetVersionAndUpdateReference(PropertyId.ValidHeadOption_AttachableHeadTypeRef, __version, ref _fieldAttachableHeadType, _fieldAttachableHeadTypeId, (int)__packet.NewValue);
						break;
					case PropertyId.ValidHeadOption_HeadOperationMode:
						SetVersionAndUpdate(PropertyId.ValidHeadOption_HeadOperationMode, __version, ref _fieldHeadOperationMode, (ProxyBizTypes.HeadOperationMode)__packet.NewValue);
						break;
					case PropertyId.ValidHeadOption_AngleConsumptionOnStarAxis:
						// (double) is also an unbox, so a boxed int or float in NewValue would
						// throw InvalidCastException rather than convert.
						SetVersionAndUpdate(PropertyId.ValidHeadOption_AngleConsumptionOnStarAxis, __version, ref _fieldAngleConsumptionOnStarAxis, (double)__packet.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(__packet);
						break;
				}
			}
		}
		
		#endregion
		
		#region backups
		
		/// <summary>
		/// Wraps InternalFindObject with logging. The finally block logs the outcome even when an
		/// exception is rethrown, and it then reports that no object was found.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject __ret = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				__ret = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (__ret != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{2}].FindObject({0}) found object type: {1}", nOid, __ret.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return __ret;
		}


		/// <summary>
		/// Logging wrapper around InternalFindObjectDeep, which unlike the shallow search also
		/// looks through the head-type reference.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject __ret = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				__ret = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (__ret != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{2}].FindObjectDeep({0}) found object type: {1}", nOid, __ret.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return __ret;
		}


		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}


		public override void GetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			// Unlike the other wrappers, this one logs only on error, not on start or result.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		
		/// <summary>
		/// Logging wrapper around InternalFindServerObject. The found object's type name goes into
		/// the log.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject __ret = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				__ret = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (__ret != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, __ret.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return __ret;
		}



		/// <summary>
		/// Logging wrapper around InternalIsReferencedInHierarchy. The boolean result is logged in
		/// the finally block.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool __ret = false;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting ValidHeadOption[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				__ret = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, __ret, OID);
			}
			return __ret;
		}
		#endregion
		
		#region OnePassUndoImplementation
		
		 /// <summary>
		 /// Applies the first property of the undo operation to local fields only, with no service
		 /// call. The current value is swapped into the entry, so applying the same operation again
		 /// redoes the change.
		 /// </summary>
		 void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
		{
			// Only operation[0] is read, and any further properties in the operation are ignored
			// here.
			UndoProperty __prop = operation[0];
			PropertyId __propId = __prop.Id;
			object __value = __prop.Value;
			switch (__propId)
			{
				case PropertyId.ValidHeadOption_AttachableHeadTypeRef:
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] " +
							"OID [" + OID + "] PropertyId [" + __propId + "] Value ] [" + _fieldAttachableHeadType + "] Orig Value = [" + __value + "].", "Undo");
					// For example, with head type A cached and B stored in the entry, the field
					// becomes B and the entry ends up holding A.
					object __store = _fieldAttachableHeadType;
					_fieldAttachableHeadType = (ProxyBiz.AttachableHeadType)__value;
					// The coupler is kept in step with the restored proxy, and OID 0 is written
					// when the restored value is null.
					if (_fieldAttachableHeadType != null)
					{
						_fieldAttachableHeadTypeId.SetOID(_fieldAttachableHeadType.OID, SessionInstance);
					}
					else
					{
						_fieldAttachableHeadTypeId.SetOID(0, SessionInstance);
					}
					__value = __store;
					break;
				case PropertyId.ValidHeadOption_HeadOperationMode:
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] " +
							"OID [" + OID + "] PropertyId [" + __propId + "] Value ] [" + _fieldHeadOperationMode + "] Orig Value = [" + __value + "].", "Undo");
					// For example, with the mode currently Single and Undefined stored in the
					// entry, the field becomes Undefined and the entry holds Single.
					object __store2 = _fieldHeadOperationMode;
					_fieldHeadOperationMode = (ProxyBizTypes.HeadOperationMode)__value;
					__value = __store2;
					break;
				case PropertyId.ValidHeadOption_AngleConsumptionOnStarAxis:
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] " +
							"OID [" + OID + "] PropertyId [" + __propId + "] Value ] [" + _fieldAngleConsumptionOnStarAxis + "] Orig Value = [" + __value + "].", "Undo");
					object __store3 = _fieldAngleConsumptionOnStarAxis;
					_fieldAngleConsumptionOnStarAxis = (double)__value;
					__value = __store3;
					break;
				default:
					// The hook returns the value to store back in the entry, keeping the swap
					// behaviour for properties not handled here.
					__value = OnCustomUndo(__propId, __value);
					break;
			}
			// Writing back the swapped value is what lets a later call reverse this one.
			__prop.Value = __value;
		}
		
		/// <summary>
		/// Searches this object, then the list's items, then the list itself, then the custom hook.
		/// The head-type reference is not searched here.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject __ret = null;
				if (_fieldValidNozzleTypes != null)
				{
					__ret = _fieldValidNozzleTypes.InternalFindObject(nOid);
					if (__ret != null)
					{
						return __ret;
					}
					if (_fieldValidNozzleTypes.OID == nOid)
					{
						return _fieldValidNozzleTypes;
					}
				}
				__ret = OnInternalFindObject(nOid);
				return __ret;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		
		/// <summary>
		/// Also searches the head-type reference and resolves it from the coupler if needed, so a
		/// deep search can create or fetch that proxy as a side effect.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject __ret = null;
				if (OID == nOid)
				{
					return this;
				}
				if (_fieldAttachableHeadType == null && _fieldAttachableHeadTypeId.IsLoaded)
				{
					_fieldAttachableHeadType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.AttachableHeadType>(SessionInstance, _fieldAttachableHeadTypeId);
				}
				if (_fieldAttachableHeadType != null)
				{
					__ret = _fieldAttachableHeadType.InternalFindObjectDeep(nOid);
					if (__ret != null)
					{
						return __ret;
					}
					if (_fieldAttachableHeadType.OID == nOid)
					{
						return _fieldAttachableHeadType;
					}
				}
				if (_fieldValidNozzleTypes != null)
				{
					__ret = _fieldValidNozzleTypes.InternalFindObjectDeep(nOid);
					if (__ret != null)
					{
						return __ret;
					}
					if (_fieldValidNozzleTypes.OID == nOid)
					{
						return _fieldValidNozzleTypes;
					}
				}
				__ret = OnInternalFindObjectDeep(nOid);
				return __ret;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject __ret = null;
				// The coupler's OID is compared directly, so a match is found without resolving
				// the proxy first. The proxy is resolved only when the OIDs match.
				if (_fieldAttachableHeadTypeId.IsLoaded && _fieldAttachableHeadTypeId.OID == nServerObjectId)
				{
					if (_fieldAttachableHeadType == null)
					{
						_fieldAttachableHeadType = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.AttachableHeadType>(SessionInstance, _fieldAttachableHeadTypeId);
					}
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldAttachableHeadType.ObjectType);
					return _fieldAttachableHeadType;
				}
				// A server object can also be found inside any nozzle-type item.
				if (_fieldValidNozzleTypes != null)
				{
					__ret = _fieldValidNozzleTypes.InternalFindServerObject(nServerObjectId);
					if (__ret != null)
					{
						return __ret;
					}
				}
				__ret = OnInternalFindServerObject(nServerObjectId);
				return __ret;
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Children are reported one level deeper than this object. For example, a call
				// with level 0 passes level 1 to the list and the hook.
				nHierarchyLevel++;
				// A resource list is skipped, so its objects are not gathered as children.
				if (_fieldValidNozzleTypes != null && _fieldValidNozzleTypes.IsResourceObject == false)
				{
					_fieldValidNozzleTypes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		
		public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so a list built from the top keeps
				// parents ahead of sub-objects.
				childObjects.Add(this);
				// A list that is a resource object or a named object is skipped.
				if (_fieldValidNozzleTypes != null && _fieldValidNozzleTypes.IsResourceObject == false && _fieldValidNozzleTypes.IsNamedObject == false)
				{
					_fieldValidNozzleTypes.InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		
		/// <summary>
		/// Returns true if nOid is this object, or is found in the head type or the nozzle list.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}
				// Only a head type already held in the cache is checked. A reference held just as
				// a coupler OID is not resolved here, so it is not searched.
				if (_fieldAttachableHeadType != null)
				{
					if (_fieldAttachableHeadType.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldAttachableHeadType.OID == nOid)
					{
						return true;
					}
				}
				if (_fieldValidNozzleTypes != null)
				{
					if (_fieldValidNozzleTypes.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldValidNozzleTypes.OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ValidHeadOption.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		#endregion
	}
	
}
