/*
 * Keeps a local copy of a board width restriction (a minimum and a maximum width) that lives in a
 * remote service, and keeps it in step with that service. Constructors and Reload fetch data over
 * a per-session channel and pass it to LoadData, which fills the fields and registers the object
 * in the session's object cache. The property setters write to the service first and only then
 * record the old value with RollbackManager for Undo and change the field. Update notifications
 * and Undo change the fields locally with no remote call. Each remote call repeats until it
 * succeeds, an unexpected exception is rethrown, or the session's retry limit is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ContractsData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	[Serializable]
   public  sealed partial class BoardWidthRestriction: ProxyArch.BaseClasses.NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region IDeserializationCallback

		/// <summary>
		/// Runs after the whole serialized object graph has been restored. The session must be
		/// attached first, because the cache registration and the parent wiring that follow both
		/// depend on it.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects go into the static cache, which matches the registration
			// LoadData makes for them; any other object is left out of the cache here.
			if (_session != null && IsResourceObject)
			{
              _session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}

		#endregion

		

		/// <summary>
		/// These starting values match the DefaultValue attributes on the two properties. They
		/// remain in place whenever no data is loaded, for example after the association-id
		/// constructor or when a create call runs out of retries.
		/// </summary>
		private double _fieldMinimumWidth = 50.0;
		private double _fieldMaximumWidth = 216.0;

		
      
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardWidthRestriction(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public BoardWidthRestriction()
		{
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction()");
			}
			// The counter is passed by reference to ReliableChannelHelper, so this method never
			// changes it itself. The loop ends on return, on a rethrow, or once the helper brings
			// the counter up to MaxNumberOfRetryAttempts; in that last case the constructor
			// finishes without ever calling LoadData.
			int count=0;

			while(count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// The service is called only if it is marked alive or the session is still
					// initializing. Otherwise the helper checks whether the service is alive, and
					// the next pass of the loop tries again.
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
					}
					else
					{
						// Asks the service to create a new object and loads the data it returns.
						// The service is marked alive only after that call succeeds.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch(CommunicationException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(Exception exception)
				{
					// Any exception that is not a communication or socket failure is logged and
					// rethrown, so it is never retried.
					Logger.DoLog("BoardWidthRestriction(): Got exception!",Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}

       
		public BoardWidthRestriction(ProxyArch.Objects.Session session) : base(session)
		{
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction()");
			}
			int count=0;

			// Uses the same retry pattern as the parameterless constructor, but against the
			// session passed in instead of the default session instance.
			while(count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch(CommunicationException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("BoardWidthRestriction(ProxyArch.Session session): Got exception!",Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}

		#region Internal constructors
		/// <summary>
		/// Builds the proxy from data the server already holds, so no remote call is made. It is
		/// added to the parent's sub-object cache only after LoadData has set its OID.
		/// </summary>
		internal BoardWidthRestriction (ContractsData.BoardWidthRestriction data, IObject parent, ProxyArch.Objects.Session session) : base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the constructor above, but it also stores the association id, which
		/// OnUpdatedAssociation later sends to the service as an integer.
		/// </summary>
		internal BoardWidthRestriction (ContractsData.BoardWidthRestriction data, IObject parent, AssociationId aid, ProxyArch.Objects.Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates the object from a create notification instead of from loaded data. Any update
		/// that comes with the notification is applied through ProcessUpdateNotification before the
		/// object is marked as loaded.
		/// </summary>
		internal BoardWidthRestriction (IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.BoardWidthRestriction);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Marks the object as loaded without any data, so both widths keep their starting values
		/// of 50 and 216 until an update notification arrives or Reload is called.
		/// </summary>
		internal BoardWidthRestriction (IObject parent, AssociationId aid, ProxyArch.Objects.Session session) : base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.BoardWidthRestriction);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		/// <summary>
		/// Entry point for loading from the base contract type. Data of any other concrete type is
		/// ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			if(data as Contracts.Data.Business.Objects.BoardWidthRestriction != null)
			{
				LoadData(data as Contracts.Data.Business.Objects.BoardWidthRestriction);
			}
		}

		internal void LoadData(ContractsData.BoardWidthRestriction data)
		{
			lock(LockObject)
			{
				// A resource object that is already loaded is never loaded again; every other
				// object accepts fresh data on each call, as Reload needs.
				if(IsLoaded && IsResourceObject)
					return;

				Logger.DoLog("Loading BoardWidthRestriction with OID: {0}", data.OID);
				// IsLoaded stays false while the fields are being replaced, and it is set back to
				// true only at the end of the locked block.
				IsLoaded = false;
				// A negative OID is swapped for its mapped value when the session has one, and the
				// incoming data object itself is changed. For example, if MapOids maps -3 to 1200,
				// data.OID becomes 1200 and that is the OID the proxy takes.
				if(data.OID < 0)
				{
					if(SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldMinimumWidth = data.MinimumWidth;
				_fieldMaximumWidth = data.MaximumWidth;
            
            // The object is cached under its final OID before base.LoadData runs, so lookups made
            // during the base load can already find it.
            SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				

				// The base class loads its part of the data after the widths are set.
				// UpdateObjectType and OnLoadDataComplete then run on a fully filled object.
				base.LoadData(data);
				if(IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BoardWidthRestriction);
            	OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Reloads this object from the server, identified by its OID, ParentId and ServerObjectId.
		/// A resource object that is already loaded keeps its current values, because LoadData
		/// returns early for it.
		/// </summary>
		public override void  Reload()
		{
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction.Reload()");
			}
			int count=0;

			while(count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
					}
					else
					{
						var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch(CommunicationException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("BoardWidthRestriction.Reload(): Got exception!",Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Reading the value returns the cached field with no remote call. Setting it goes to the
		/// service inside a transaction scope.
		/// </summary>
		[RangeValue(0, 5000), DefaultValue(50), Documentation("Minimum width in millimeters a board must have."), Model(true), PropertyStereoType(PropertyType.Primitive)]
		public Double MinimumWidth
		{
			get 
			{
               return _fieldMinimumWidth;
			}
			set	
			{
				// Double.Equals is used, so assigning the current value makes no remote call; for
				// example, setting 50.0 when the field holds 50.0 returns at once. Unlike ==,
				// Double.Equals treats NaN as equal to NaN, so assigning NaN again is also
				// skipped.
				if(_fieldMinimumWidth.Equals(value))
				{
					return;
				}
				using(TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int count=0;

					while(count < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
							}
							else
							{
								// The order matters. If the remote set throws, neither the
								// rollback record nor the local field has changed yet, so the
								// proxy still matches the server.
								GetChannel().MinimumWidth_Set(OID, ParentId, ServerObjectId, value);
								// The rollback record holds the old value. IUndo.Undo later writes
								// it back and swaps the current value into the record in its
								// place.
								RollbackManager.Set(_fieldMinimumWidth, PropertyId.BoardWidthRestriction_MinimumWidth, this);
								_fieldMinimumWidth = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException exception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
						}
						catch(SocketException exception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
						}
						catch(Exception exception)
						{
							Logger.DoLog("BoardWidthRestriction:Double MinimumWidth: Got exception!",Logger.LogLevel.Error, exception);
							throw;
						}
					}
					// Commit is reached when the loop ends by break or by the retry limit. A
					// rethrown exception leaves the using block before this point, so the scope is
					// disposed without being committed.
					scope.Commit();
				}
			}
		}

		[RangeValue(0, 5000), DefaultValue(216), Documentation("Maximum width of a board in millimeters."), Model(true), PropertyStereoType(PropertyType.Primitive)]
		public Double MaximumWidth
		{
			get 
			{
               return _fieldMaximumWidth;
			}
			set	
			{
				// Works the same way as the MinimumWidth setter, including the Equals check, the
				// order of the remote set before the rollback record, and the commit.
				if(_fieldMaximumWidth.Equals(value))
				{
					return;
				}
				using(TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int count=0;

					while(count < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
							}
							else
							{
								GetChannel().MaximumWidth_Set(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldMaximumWidth, PropertyId.BoardWidthRestriction_MaximumWidth, this);
								_fieldMaximumWidth = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException exception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
						}
						catch(SocketException exception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
						}
						catch(Exception exception)
						{
							Logger.DoLog("BoardWidthRestriction:Double MaximumWidth: Got exception!",Logger.LogLevel.Error, exception);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Nothing is cached: each read makes a remote call.
		/// </summary>
		[Model(false)]
		public ArrayList MaximumWidthSuggestions
		{
			get 
			{
				ArrayList retValue = null;
				int count=0;

				while(count < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
						}
						else
						{
							// The result is null if the service returns something that is not an
							// ArrayList.
							retValue = GetChannel().MaximumWidthSuggestions_Get(OID, ParentId, ServerObjectId) as ArrayList;
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
					}
					catch(Exception exception)
					{
						Logger.DoLog("BoardWidthRestriction:ArrayList MaximumWidthSuggestions: Got exception!",Logger.LogLevel.Error, exception);
						throw;
					}
				}
				// This is also null when the retry limit is reached before any call succeeds.
				return retValue;
			}
		}


		/// <summary>
		/// Tells the service the current association id of this object, using the same retry loop
		/// as the other remote calls.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction.OnUpdatedAssociation()");
			}
			int count=0;

			while(count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
					}
					else
					{
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch(CommunicationException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("BoardWidthRestriction.OnUpdatedAssociation(): Got exception!",Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}


/// <summary>
/// The channel is looked up through SessionManager on every call, keyed by the interface name and
/// this object's session. This is how objects tied to different sessions reach different adapters.
/// </summary>
private Contracts.Service.Business.Objects.IBoardWidthRestriction GetChannel()
		{
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.IBoardWidthRestriction>("IBoardWidthRestriction", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		
		/// <summary>
		/// Hands the create notification to the custom hook, which is where any handling specific
		/// to this type takes place.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			
			OnCustomProcessCreateNotification(notificationCreate);
		}
		
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
		/// <summary>
		/// Each packet is applied in turn. Width packets go through SetVersionAndUpdate with the
		/// packet's version, and the field is passed by reference so the method can overwrite it;
		/// no remote call is made.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				var initialize = packet.Version;
				switch((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.BoardWidthRestriction_MinimumWidth: 
						SetVersionAndUpdate(PropertyId.BoardWidthRestriction_MinimumWidth, initialize, ref _fieldMinimumWidth, (double)packet.NewValue);
						break;
					case PropertyId.BoardWidthRestriction_MaximumWidth: 
						SetVersionAndUpdate(PropertyId.BoardWidthRestriction_MaximumWidth, initialize, ref _fieldMaximumWidth, (double)packet.NewValue);
						break;
					// Property ids that this class does not handle are passed on to the custom
					// hook, so a packet is never dropped here without being offered to it.
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		
		/// <summary>
		/// Adds logging around InternalFindObject. The finally block runs even when an exception is
		/// thrown, so in that case it logs "did not find" before the exception carries on up.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			ProxyArch.Interfaces.IObject res = null;
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{	
				res = InternalFindObject(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.FindObject(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if(res != null)
				{
					Logger.DoLog("BoardWidthRestriction[{2}].FindObject({0}) found object type: {1}", nOid, res.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("BoardWidthRestriction[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return res;
		}
		
		
		/// <summary>
		/// Same pattern as FindObject, but it delegates to InternalFindObjectDeep.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyArch.Interfaces.IObject res = null;
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{	
				res = InternalFindObjectDeep(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.FindObjectDeep(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if(res != null)
				{
					Logger.DoLog("BoardWidthRestriction[{2}].FindObjectDeep({0}) found object type: {1}", nOid, res.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("BoardWidthRestriction[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return res;
		}
		
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try block so that the finally block, which reads
			// dictServerObjects.Count, is never reached with a null dictionary.
			if(dictServerObjects == null)
			{
				throw new ArgumentNullException("dictServerObjects");
			}
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.GetChildServerObjects(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				// Logs the size of the whole shared dictionary, which can include entries the
				// caller added before this call, not only the ones found here.
				Logger.DoLog("BoardWidthRestriction[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		
		
		/// <summary>
		/// Unlike the other public wrappers, this one writes no debug log when it starts and none
		/// when it finishes.
		/// </summary>
		public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			if(childObjects == null)
			{
				throw new ArgumentNullException("childObjects");
			}
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.GetChildSubObjects(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Same pattern as FindObject, but it searches by server object id through
		/// InternalFindServerObject.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyArch.Interfaces.IObject res = null;
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{	
				res = InternalFindServerObject(nServerObjectId);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.FindServerObject(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if(res != null)
				{
					Logger.DoLog("BoardWidthRestriction[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, res.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("BoardWidthRestriction[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return res;
		}

		
		/// <summary>
		/// The finally block logs the result. If an exception was thrown, it logs false.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool res = false;
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}	
			try
			{
				res = InternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.IsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				Logger.DoLog("BoardWidthRestriction[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, res, OID);
			}
			return res;
		}

		/// <summary>
		/// Only the first property in the operation is undone. The recorded value and the current
		/// field value are swapped, so running the same operation a second time redoes the change.
		/// For example, if the field is 60 and the record holds 50, the field becomes 50 and the
		/// record becomes 60. Only the local field changes; the service is not called.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			var tmpProperty = operation[0];
			var propertyId = tmpProperty.Id;
			var paramValue = tmpProperty.Value;
			
			switch(propertyId)
			{
				case PropertyId.BoardWidthRestriction_MinimumWidth: 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldMinimumWidth + "] Orig Value = [" + paramValue + "].", new object[]{"Undo"});
					// The current value is boxed before the field is overwritten, so it can be
					// written back into the operation afterwards.
					Object localMinimumWidthValue = _fieldMinimumWidth;
					_fieldMinimumWidth = ((Double)paramValue);
					paramValue = localMinimumWidthValue;
					break;
				case PropertyId.BoardWidthRestriction_MaximumWidth: 
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldMaximumWidth + "] Orig Value = [" + paramValue + "].", new object[]{"Undo"});
					Object localMaximumWidthValue = _fieldMaximumWidth;
					_fieldMaximumWidth = ((Double)paramValue);
					paramValue = localMaximumWidthValue;
					break;
				// For ids this class does not know, the hook decides the new value, and whatever
				// it returns is stored back into the operation.
				default:
					paramValue = OnCustomUndo(propertyId, paramValue);
					break;
			}
			tmpProperty.Value = paramValue;
		}
		
		/// <summary>
		/// The object matches itself by OID. Otherwise the hook is asked, and the result is null if
		/// the hook finds nothing.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{	
				if(OID == nOid)
				{
					return this;
				}
				ProxyArch.Interfaces.IObject res = null;
				res = OnInternalFindObject(nOid);
				return res;
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.InternalFindObject(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
		}

		
		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{					
				ProxyArch.Interfaces.IObject res = null;
				if(OID == nOid)
				{
					return this;
				}
				res = OnInternalFindObjectDeep(nOid);
				return res;
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.InternalFindObjectDeep(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		/// <summary>
		/// This is a non-server object and has no server object id of its own, so the search is
		/// handed straight to the hook.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				ProxyArch.Interfaces.IObject res = null;
				res = OnInternalFindServerObject(nServerObjectId);
				return res;
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.InternalFindServerObject(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is increased before it is passed down. For example, a call made with
				// level 2 reaches the hook with level 3.
				++nHierarchyLevel;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.InternalGetChildServerObjects(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			try
			{
				// The object adds itself before its sub-objects, so in the list it always comes
				// ahead of anything the hook adds.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.InternalGetChildSubObjects(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Returns true on an OID match with the object itself; otherwise the answer comes from the
		/// hook.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if(OID == nOid)
				{
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("BoardWidthRestriction.InternalIsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error, exception);
				throw;
			}
		}

		
		/// <summary>
		/// Sends a create request with initial data inside a transaction scope, then loads the data
		/// the server returns. The fields therefore take the server's answer, not the arguments
		/// directly.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardWidthRestriction(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public BoardWidthRestriction(double? dMinimumWidth, double? dMaximumWidth)
		{
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction(dMinimumWidth,dMaximumWidth)");
			}
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int count=0;

				while(count < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
						}
						else
						{
						 ContractsData.BoardWidthRestriction createData = new ContractsData.BoardWidthRestriction();

							 
							// A null argument leaves that property unset on the request, so the
							// service decides what that width will be.
							if(dMinimumWidth != null)
							{
								createData.MinimumWidth = dMinimumWidth.Value;
							}
							 
							if(dMaximumWidth != null)
							{
								createData.MaximumWidth = dMaximumWidth.Value;
							}
				
							// The object's OID and widths come from this response. A negative OID
							// in it is mapped in LoadData when the session has a mapping for it.
							LoadData(GetChannel().CreateWithInitialData(createData));
					
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
					}
					catch(Exception exception)
					{
						Logger.DoLog("BoardWidthRestriction(double? dMinimumWidth,double? dMaximumWidth): Got exception!",Logger.LogLevel.Error, exception);
						throw;
					}
				}
				// As in the setters, commit is reached even when the loop ends at the retry limit
				// with nothing created.
				scope.Commit();
			}
		}
		
		
		/// <summary>
		/// Works the same as the constructor above, but against the session passed in. Any error it
		/// logs names this overload.
		/// </summary>
		public BoardWidthRestriction(double? dMinimumWidth, double? dMaximumWidth, ProxyArch.Objects.Session session) : base(session)
		{
			if(Logger.IsDebugEnabled)
			{
               Logger.DoLog("Starting BoardWidthRestriction(dMinimumWidth,dMaximumWidth)");
			}
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int count=0;

				while(count < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
						}
						else
						{
						 ContractsData.BoardWidthRestriction createData = new ContractsData.BoardWidthRestriction();

							 
							if(dMinimumWidth != null)
							{
								createData.MinimumWidth = dMinimumWidth.Value;
							}
							 
							if(dMaximumWidth != null)
							{
								createData.MaximumWidth = dMaximumWidth.Value;
							}
				
							LoadData(GetChannel().CreateWithInitialData(createData));
					
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref count, exception, SessionInstance);
					}
					catch(Exception exception)
					{
						Logger.DoLog("BoardWidthRestriction(double? dMinimumWidth,double? dMaximumWidth, ProxyArch.Session session): Got exception!",Logger.LogLevel.Error, exception);
						throw;
					}
				}
				scope.Commit();
			}
		}
	}
}
