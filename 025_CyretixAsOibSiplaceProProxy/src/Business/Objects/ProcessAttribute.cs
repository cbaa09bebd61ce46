/*
 * Client-side proxy for a process attribute object held by a remote service. Constructors ask the
 * service to create the object, and LoadData copies the returned data contract into local state.
 * Property accessors forward reads and writes over a channel looked up from the session on every
 * call. Each remote call runs in the same retry loop: it checks the session's liveness flag,
 * passes communication and socket failures to ReliableChannelHelper through a shared retry
 * counter, and logs then rethrows any other exception. Only AttributeType is cached locally, kept
 * current by update notifications and reverted by the undo path, while Tag and UseForLineBinding
 * are read from the service each time. Lookup and hierarchy methods first compare against this
 * object's own OID and then defer to overridable hooks.
 */
#pragma warning disable 1591
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using DataContractArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataContractBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Serializable, and it implements IDeserializationCallback so that session binding, cache
	/// registration and parent links can be rebuilt once the whole object graph has been
	/// deserialized.
	/// </summary>
	[Serializable]
	public sealed class ProcessAttribute : NonServerObjectBase, IDeserializationCallback, Architecture.Interfaces.IProxy, Architecture.Interfaces.IUndo
	{
		/// <summary>New Proxy constructor which will be called when deserialization is performed.</summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// A deserialized instance has no live session, so it binds to the session the
			// deserializer has set up. This must happen before the cache and parent steps below,
			// because both of them go through that session.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				// Resource objects are registered in the session's static non-server cache under
				// their OID. Ordinary objects are not re-registered here.
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent references are restored last, after the session is available.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Local copy of the attribute classification. It starts as Process, which matches the
		/// DefaultValue declared on AttributeType, and is overwritten from the service data in
		/// LoadData.
		/// </summary>
		private ProxyBizTypes.ProcessAttributeType _fieldAttributeType = ProxyBizTypes.ProcessAttributeType.Process;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessAttribute(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public ProcessAttribute(ProcessAttributeType? objAttributeType)
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute((DataContractBizTypes.ProcessAttributeType)(int)objAttributeType)"); }
			// Creation runs inside a session transaction scope. If a non-communication exception
			// is rethrown, tx.Commit is skipped and the scope is disposed without being committed.
			using (var tx = new TransactionScope(SessionInstance))
			{
				// Shared retry pattern. The counter is passed by ref to the helpers, so they can
				// change how many attempts remain. For example, with MaxNumberOfRetryAttempts = 3
				// and no change from the helpers, the call is tried with counter values 0, 1 and
				// 2.
				for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
				{
					try
					{
						// When the session is marked dead and is not in its initialization phase,
						// the attempt is spent on a liveness check instead of the service call.
						// The call is then made on a later iteration.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
						}
						else
						{
							var initial = new Contracts.Data.Business.Objects.ProcessAttribute();
							// With a null type, the data contract is sent with its own default,
							// and the type comes back through LoadData from whatever the service
							// returns.
							if (objAttributeType != null)
							{
								initial.AttributeType_Int = (int)objAttributeType;
							}
							// The service creates the object from the initial data. LoadData then
							// takes the OID and the attribute type from the reply, not from the
							// request.
							LoadData(GetChannel().CreateWithInitialData(initial));
							// A successful call marks the session alive again, so later calls skip
							// the liveness check. The break ends the retry loop.
							SessionInstance.IsServiceAlive = true;
							break;

						}
					}
					catch (CommunicationException communicationException)
					{
						// Communication and socket failures are not rethrown here. The helper
						// receives the counter and decides on the retry, and the loop continues
						// with the next iteration.
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
					}
					catch (Exception e)
					{
						// Any other exception is logged as fatal and rethrown unchanged, which
						// ends the retry loop immediately.
						Logger.DoLog("ProcessAttribute(ProxyBizTypes.ProcessAttributeType? objAttributeType): Got exception!", Logger.LogLevel.Fatal, e);
						throw;
					}
				}

				tx.Commit();
			}
		}


		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessAttribute(ProcessAttributeType? objAttributeType, Session session)
			: base(session)
		{
			// Same creation flow as the constructor above, except that it uses the session passed
			// to the base constructor instead of the default session.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute((DataContractBizTypes.ProcessAttributeType)(int)objAttributeType)"); }
			using (var tx = new TransactionScope(SessionInstance))
			{
				for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
						}
						else
						{
							var initial = new Contracts.Data.Business.Objects.ProcessAttribute();
							if (objAttributeType != null)
							{
								initial.AttributeType_Int = (int)objAttributeType;
							}
							LoadData(GetChannel().CreateWithInitialData(initial));
							SessionInstance.IsServiceAlive = true;
							break;

						}
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("ProcessAttribute(ProxyBizTypes.ProcessAttributeType? objAttributeType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, e);
						throw;
					}
				}

				tx.Commit();
			}
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessAttribute(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public ProcessAttribute(ProcessAttributeType? objAttributeType, String strTag)
		{
			// Resets the cached type to Process. LoadData then replaces it with the value the
			// service returns.
			_fieldAttributeType = ProxyBizTypes.ProcessAttributeType.Process;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute((DataContractBizTypes.ProcessAttributeType)(int)objAttributeType,strTag)"); }
			using (var tx = new TransactionScope(SessionInstance))
			{
				for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
						}
						else
						{
							var initial = new Contracts.Data.Business.Objects.ProcessAttribute();
							if (objAttributeType != null)
							{
								// This overload sets the requested type through the data
								// contract's AttributeType property, not through
								// AttributeType_Int.
								initial.AttributeType = (ProcessAttributeType)objAttributeType;
							}
							LoadData(GetChannel().CreateWithInitialData(initial));
							// The tag is written only after LoadData, because the Tag setter
							// addresses the object by the OID that LoadData has just assigned.
							Tag = strTag;
							SessionInstance.IsServiceAlive = true;
							break;

						}
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("ProcessAttribute(ProxyBizTypes.ProcessAttributeType? objAttributeType,string strTag): Got exception!", Logger.LogLevel.Fatal, e);
						throw;
					}
				}

				tx.Commit();
			}
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		[Obsolete("The Tag property has been removed from the constructor. Please use ProcessAttribute() without the Tag and then call the Tag property as needed.")]
		public ProcessAttribute(ProcessAttributeType? objAttributeType, String strTag, Session session)
			: base(session)
		{
			// Session-specific version of the tagged constructor. The tag is sent as a separate
			// remote call after the object has been created.
			_fieldAttributeType = ProxyBizTypes.ProcessAttributeType.Process;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute((DataContractBizTypes.ProcessAttributeType)(int)objAttributeType,strTag)"); }
			using (var tx = new TransactionScope(SessionInstance))
			{
				for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
						}
						else
						{
							var initial = new Contracts.Data.Business.Objects.ProcessAttribute();
							if (objAttributeType != null)
							{
								initial.AttributeType = (ProcessAttributeType)objAttributeType;
							}
							LoadData(GetChannel().CreateWithInitialData(initial));
							Tag = strTag;
							SessionInstance.IsServiceAlive = true;
							break;

						}
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("ProcessAttribute(ProxyBizTypes.ProcessAttributeType? objAttributeType,string strTag, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, e);
						throw;
					}
				}

				tx.Commit();
			}
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessAttribute(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public ProcessAttribute()
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute()"); }
			// The parameterless creation paths have no transaction scope. They call Create without
			// initial data and load whatever the service returns.
			for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;

					}
				}
				catch (CommunicationException communicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("ProcessAttribute(): Got exception!", Logger.LogLevel.Fatal, e);
					throw;
				}
			}
		}


		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessAttribute(Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute()"); }
			for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;

					}
				}
				catch (CommunicationException communicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("ProcessAttribute(ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, e);
					throw;
				}
			}
		}



		/// <summary>
		/// Wraps data already received from the service under a parent object. It passes true to
		/// SetParent, where the other internal constructors pass false, and it does not contact the
		/// service.
		/// </summary>
		internal ProcessAttribute(DataContractBiz.Objects.ProcessAttribute data
			, Architecture.Interfaces.IObject parent
			, Session session)
			: base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the constructor above, but it also stores the association id that
		/// OnUpdatedAssociation later sends to the service.
		/// </summary>
		internal ProcessAttribute(DataContractBiz.Objects.ProcessAttribute data
			, Architecture.Interfaces.IObject parent
			, ProxyTypes.AssociationId aid
			, Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification. The base constructor receives the
		/// notification, and any embedded update is applied through ProcessUpdateNotification
		/// before the object is marked loaded.
		/// </summary>
		internal ProcessAttribute(Architecture.Interfaces.IObject parent
			, DataContractArch.Notifications.NotificationCreateSubObject notificationCreate
			, Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes.ObjectType.ProcessAttribute);

			// A create notification may carry no update packets. In that case the cached type
			// keeps its Process default.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds a loaded, empty proxy for a known association without any data contract. The
		/// cached type stays at its Process default.
		/// </summary>
		internal ProcessAttribute(Architecture.Interfaces.IObject parent
			, ProxyTypes.AssociationId aid
			, Session session)
			: base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes.ObjectType.ProcessAttribute);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Entry point for generic loading. Data of any other contract type is ignored silently
		/// rather than raising an error.
		/// </summary>
		internal override void LoadDataFromBase(DataContractArch.BaseClasses.ObjectBase data) 
		{
			var concreteData = data as DataContractBiz.Objects.ProcessAttribute;
			if (concreteData != null) { LoadData(concreteData); }
		}

		/// <summary>
		/// Copies a data contract into this proxy while holding LockObject, so that concurrent
		/// loads of the same instance are serialized.
		/// </summary>
		internal void LoadData(DataContractBiz.Objects.ProcessAttribute data)
		{
			lock (LockObject)
			{
				// A resource object that is already loaded is never reloaded. This also means
				// Reload has no effect on it.
				if (IsLoaded && IsResourceObject) return;
				Logger.DoLog("Loading ProcessAttribute with OID: {0}", data.OID);
				// IsLoaded is false while the load is in progress and becomes true only at the
				// end. If an exception interrupts the load, the object stays marked as not loaded.
				IsLoaded = false;
				//Mapping OID if initialized by Factory  
				if (data.OID < 0)
				{
					// Negative OIDs are translated through the session's MapOids table, and
					// data.OID itself is rewritten. For example, -5 with an entry -5 → 1200
					// becomes 1200, while a negative id without an entry is kept unchanged.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				// The type is taken from the integer form of the contract and cast to the proxy
				// enum. No range check is made.
				_fieldAttributeType = (ProxyBizTypes.ProcessAttributeType)data.AttributeType_Int;
				// Registered as a newly created non-server object before the base load runs, so
				// that lookups made during base.LoadData can already find it by OID.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);
				
				if (IsResourceObject)
				{
					// Resource objects are also kept in the static cache, which is what the early
					// return above and the deserialization callback rely on.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(ProxyTypes.ObjectType.ProcessAttribute);
				// The completion hook runs before IsLoaded is set to true.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}


		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute.Reload()"); }
			for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
					}
					else
					{
						// The object is addressed by the triple OID, ParentId and ServerObjectId,
						// the same triple used by every property call in this class.
						DataContractBiz.Objects.ProcessAttribute data = GetChannel().Reload(OID, ParentId, ServerObjectId); 
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;

					}
				}
				catch (CommunicationException communicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("ProcessAttribute.Reload(): Got exception!", Logger.LogLevel.Fatal, e);
					throw;
				}
			}
		}

		[DefaultValue(ProxyBizTypes.ProcessAttributeType.Process)]
		[Documentation("Classification of the attribute")]
		[Model(true)]
		public ProcessAttributeType AttributeType
		{
			get
			{
				return _fieldAttributeType;
			}
			set
			{
				// Setting the current value again does nothing: no remote call is made and no
				// rollback entry is recorded.
				if (_fieldAttributeType.Equals(value)) { return; }

				using (var tx = new TransactionScope(SessionInstance))
				{
					for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
							}
							else
							{
								// The service is updated first. The old value is recorded for
								// rollback, and the local field is changed, only after that call
								// succeeds. A failed call therefore leaves local state and
								// rollback history untouched.
								GetChannel().set_AttributeType_Int(OID, ParentId, ServerObjectId, (int)value);
								// The previous value goes to RollbackManager under the
								// AttributeType property id. IUndo.Undo later swaps it back.
								RollbackManager.Set((object)_fieldAttributeType, PropertyId.ProcessAttribute_AttributeType, this);
								_fieldAttributeType = value;
								SessionInstance.IsServiceAlive = true;
								break;

							}
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
						}
						catch (SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("ProcessAttribute:ProxyBizTypes.ProcessAttributeType AttributeType: Got exception!", Logger.LogLevel.Fatal, e);
							throw;
						}
					}

					tx.Commit();
				}
			}
		}


		/// <summary>
		/// Tag has no local cache. Every get and set is a remote call.
		/// </summary>
		[RangeValue(50)]
		[DefaultValue("")]
		[Documentation("Specifies the tag value")]
		[Model(false)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public String Tag
		{
			get
			{
				// Stays null if no attempt reaches the service, for example when every iteration
				// is spent on liveness checks or on handled failures.
				String returnValue = null;
				for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
						}
						else
						{
							returnValue = GetChannel().get_Tag(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;

						}
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("ProcessAttribute:string Tag: Got exception!", Logger.LogLevel.Fatal, e);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				// Unlike AttributeType, the setter has no equality check and records no rollback
				// entry, so every assignment is sent to the service.
				using (var tx = new TransactionScope(SessionInstance))
				{
					for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
							}
							else
							{
								GetChannel().set_Tag(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;

							}
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
						}
						catch (SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("ProcessAttribute:string Tag: Got exception!", Logger.LogLevel.Fatal, e);
							throw;
						}
					}

					tx.Commit();
				}
			}
		}


		/// <summary>
		/// Has no local copy. Both the getter and the setter go to the service on every use.
		/// </summary>
		[Model(false)]
		public bool UseForLineBinding
		{
			get
			{
				// Returns false if the loop ends without a successful call.
				bool returnValue = false;
				for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
						}
						else
						{
							returnValue = GetChannel().get_UseForLineBinding(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;

						}
					}
					catch (CommunicationException communicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("ProcessAttribute:bool UseForLineBinding: Got exception!", Logger.LogLevel.Fatal, e);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				using (var tx = new TransactionScope(SessionInstance))
				{
					for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
							}
							else
							{
								GetChannel().set_UseForLineBinding(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;

							}
						}
						catch (CommunicationException communicationException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
						}
						catch (SocketException socketException)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("ProcessAttribute:bool UseForLineBinding: Got exception!", Logger.LogLevel.Fatal, e);
							throw;
						}
					}

					tx.Commit();
				}
			}
		}


		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute.OnUpdatedAssociation()"); }
			for (int nRetryCounter = 0; nRetryCounter < (int)SessionInstance.MaxNumberOfRetryAttempts; ++nRetryCounter)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
					}
					else
					{
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;

					}
				}
				catch (CommunicationException communicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, communicationException, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, socketException, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("ProcessAttribute.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Fatal, e);
					throw;
				}
			}
		}


		/// <summary>
		/// The channel is looked up from SessionManager on each call, keyed by the contract name
		/// and this proxy's session. This proxy holds no channel of its own.
		/// </summary>
		private Contracts.Service.Business.Objects.IProcessAttribute GetChannel()
		{
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.IProcessAttribute>("IProcessAttribute", SessionInstance);
		}

		/// <summary>
		/// Explicit IProxy implementation that exposes the raw service channel for this session.
		/// </summary>
		object Architecture.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}




		/// <summary>
		/// Create notifications for this type are handled entirely by the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(DataContractArch.Notifications.NotificationCreateSubObject notificationCreate)
		{
			var associationId = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
			OnCustomProcessCreateNotification(notificationCreate);
			return;
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Packets are applied in the order they arrive. SetVersionAndUpdate receives each packet's
		/// version together with the new value.
		/// </summary>
		internal override void ProcessUpdateNotification(DataContractArch.Notifications.NotificationUpdate notificationUpdate)
		{
		// Intentioanlly performing Updates FORWARD so that all of the old values are initialized and RaisePropertyChanged can be invoked appropriately.
			foreach (var updatePacket in notificationUpdate.Packets)
			{
				int version = updatePacket.Version;
				var enumType = (ProxyTypes.PropertyId)updatePacket.PropertyId_Int;
				switch (enumType)
				{
					case ProxyTypes.PropertyId.ProcessAttribute_AttributeType:
						// Only AttributeType is cached, so it is the only property updated here.
						// The boxed NewValue is cast directly to the proxy enum.
						SetVersionAndUpdate(ProxyTypes.PropertyId.ProcessAttribute_AttributeType, version, ref _fieldAttributeType, (ProxyBizTypes.ProcessAttributeType) updatePacket.NewValue);
						continue;
					default:
						// Any other property id, including Tag and UseForLineBinding, is passed to
						// the custom update hook.
						OnCustomProcessUpdateNotification(updatePacket);
						continue;
				}
			}
		}


		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		public override IObject FindObject(int nOid)
		{
			// Public lookup wrapper. It delegates to InternalFindObject and always logs the
			// outcome in finally, including when an exception is being rethrown.
			ProxyArch.Interfaces.IObject returnObject = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute[{1}]:FindObject({0})", nOid, OID); }
			try
			{
				returnObject = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.FindObject(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
			finally
			{
				if (returnObject != null) {Logger.DoLog("ProcessAttribute[{2}].FindObject({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID);}
				else {Logger.DoLog("ProcessAttribute[{1}].FindObject({0}) did not find Object", nOid, OID); }
			}
			return returnObject; 
		}


		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		public override IObject FindObjectDeep(int nOid)
		{
			// Deep lookup wrapper with the same logging pattern, delegating to
			// InternalFindObjectDeep.
			ProxyArch.Interfaces.IObject returnObject = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute[{1}]:FindObjectDeep({0})", nOid, OID); }
			try
			{
				returnObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.FindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
			finally
			{
				if (returnObject != null) { Logger.DoLog("ProcessAttribute[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID); }
				else { Logger.DoLog("ProcessAttribute[{1}].FindObjectDeep({0}) did not find Object", nOid, OID); }
			}
			return returnObject; 
		}



		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
	{
			// The dictionary is checked up front, because the finally block reads its Count even
			// when the internal call fails.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ProcessAttribute[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.GetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
			finally
			{
				Logger.DoLog("ProcessAttribute[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}


		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Rejects a null list before delegating. The internal method adds to the list without
			// checking it.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.GetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}


		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		public override IObject FindServerObject(int nServerObjectId)
		{
			// Searches by server object id rather than by OID, and logs the result in finally.
			ProxyArch.Interfaces.IObject returnObject = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute[{1}]:FindServerObject({0})", nServerObjectId, OID); }
			try
			{
				returnObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.FindServerObject(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
			finally
			{
				if (returnObject != null) { Logger.DoLog("ProcessAttribute[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnObject.GetType().Name, OID); }
				else { Logger.DoLog("ProcessAttribute[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID); }
			}
			return returnObject; 
		}


		/// <exception cref="CyretixException">Exception from proxy layer</exception>
		/// <exception cref="CommunicationException">Communication Error</exception>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// Reports whether the given OID is this object or is referenced below it. The result
			// is logged in finally.
			bool returnBool = false;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ProcessAttribute[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }
			try
			{
				returnBool = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
			finally
			{
				Logger.DoLog("ProcessAttribute[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnBool, OID);
			}
			return returnBool;
		}


		/// <summary>
		/// Swaps the stored value with the current one, so the same UndoOperation can be applied
		/// again to redo. Only the first property of the operation is read.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{

			UndoProperty undoProperty = operation[0];
			var propertyIdEnum = undoProperty.Id;
			Object revertValue = undoProperty.Value;
			switch (propertyIdEnum)
			{
				case ProxyTypes.PropertyId.ProcessAttribute_AttributeType:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyIdEnum + "] Value ] [" + _fieldAttributeType + "] Orig Value = [" + revertValue + "].", "Undo");
					// For example, if the current type is Process and the stored value is a
					// different type, the field takes the stored value and Process is written back
					// into the operation.
					var temp__ProcessAttribute_AttributeType = _fieldAttributeType;
					_fieldAttributeType = (ProxyBizTypes.ProcessAttributeType)revertValue;
					revertValue = temp__ProcessAttribute_AttributeType;
					break;
				default:
					// Properties not cached here are reverted by the custom hook, and the value it
					// returns is stored back in the operation.
					revertValue = OnCustomUndo(propertyIdEnum, revertValue);
					break;
			}
			undoProperty.Value = revertValue;
		}



		public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// A match on this object's own OID wins before any hook is consulted.
				if (OID == nOid)
				{
					return this;
				
				}
				ProxyArch.Interfaces.IObject returnObject = null;

				returnObject = OnInternalFindObject(nOid);

				return returnObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.InternalFindObject(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}

		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				ProxyArch.Interfaces.IObject returnObject = null;
				if (OID == nOid)
				{
					return this;
				
				}

				// The deep and shallow lookups differ only in the hook they call after the own-OID
				// check.
				returnObject = OnInternalFindObjectDeep(nOid);

				return returnObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}




		public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				ProxyArch.Interfaces.IObject returnObject = null;
				// Does not compare against itself. The result comes from the hook alone and is
				// null if the hook finds nothing.
				returnObject = OnInternalFindServerObject(nServerObjectId);

				return returnObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.InternalFindServerObject(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}


		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
	{
			try
			{
				// The level is raised by one before the hook is called. For example, a caller
				// passing 2 makes the hook see 3.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added to the list first, and children found by the hook follow
				// it. The list therefore always includes the starting object.
				childObjects.Add((ProxyArch.Interfaces.IObject) this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}


		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// An OID equal to this object's own counts as referenced without consulting the
				// hook.
				if (OID == nOid)
				{
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("ProcessAttribute.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, e);
				throw;
			}
		}
   
	}
}

#pragma warning restore 1591
