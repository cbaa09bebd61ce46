/*
 * A client-side proxy for one feeder speed profile settings object whose only data is an
 * int-to-int dictionary, where each entry also carries a collection record id. Server data reaches
 * it through the constructors, Reload, LoadData and create or update notifications. LoadData
 * builds the dictionary on the first load and reconciles it by record id on later loads, all under
 * LockObject. When the dictionary has handlers attached, each local add, remove or clear is
 * forwarded to the service channel inside a TransactionScope. Service calls share one retry loop
 * bounded by the session's MaxNumberOfRetryAttempts, and the find and child-listing methods search
 * this object, then the dictionary, then the custom hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects{
	using System;
	using System.ComponentModel;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	
	/// <summary>
	/// Serializable non-server object; after deserialization the callback below rebinds it to a
	/// session and restores its cache entry and parent links.
	/// </summary>
	[Serializable()]
	public sealed class FeederSpeedProfileSettings : Architecture.BaseClasses.NonServerObjectBase,System.Runtime.Serialization.IDeserializationCallback,Architecture.Interfaces.IProxy,Architecture.Interfaces.IUndo
	{
		/// <summary>
		/// Null until a constructor or LoadData builds it. Resource objects get a dictionary with
		/// no association id and no change handlers, so their edits are never forwarded to the
		/// service.
		/// </summary>
		private Architecture.Collections.DictionaryProxy<int, int> _fieldFeederCycleTimes;

		#region IDeserializationCallback implementation
		/// <summary>
		/// Attaches the object to the session used during deserialization, re-registers resource
		/// objects in the static non-server cache under their OID, then restores parent links.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
			// With no session there is no cache to register in, so only the parent links are
			// restored.
			if((_session != null) && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}
		#endregion

		#region Construction
		#region Constructors
 		/// <summary>
		/// Constructs FeederSpeedProfileSettings proxy object
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederSpeedProfileSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FeederSpeedProfileSettings () 
		{
			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings()");
			}
			#endregion Trace

			// The retry helpers receive retryCount by reference, and the loop never increments it
			// itself. The loop ends on the break after a successful load, or when the helpers push
			// the count to the limit; in that case the constructor returns with no data loaded.
			int retryCount = 0;

			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// avoid accessing service during session initializing/startup in case of communication error
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// While the service is not known to be alive and the session is not
						// initializing, the service is only probed, and the next pass tries again.
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{	
						// Create returns the server's data for a new object, which LoadData
						// applies; the service is marked alive only after that succeeds.
						LoadData( GetChannel().Create() );
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					// Communication and socket errors are handed to the helper, which decides how
					// retryCount moves. Any other exception is logged and rethrown, which ends
					// construction.
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				}
				catch (Exception e)
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Constructs FeederSpeedProfileSettings proxy object
		/// </summary>
		/// <param name="session">The session to be used.</param>
		public FeederSpeedProfileSettings (Architecture.Objects.Session session) : base(session)
		{
			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings(ProxyArch.Session session)");
			}
			#endregion Trace

			// Same retry loop as the parameterless constructor, run against the session given to
			// the base constructor.
			int retryCount = 0;

			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// avoid accessing service during session initializing/startup in case of communication error
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{	
						LoadData( GetChannel().Create() );
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				}
				catch (Exception e)
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}
			
		/// <summary>
		/// Wraps data that has already been fetched. The parent is set before LoadData, and the
		/// object is added to the parent's sub-object cache only after loading.
		/// </summary>
		internal FeederSpeedProfileSettings(Contracts.Data.Business.Objects.FeederSpeedProfileSettings data, Architecture.Interfaces.IObject parent, Architecture.Objects.Session session): base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the constructor above, and it also stores the association id that places this
		/// object under its parent.
		/// </summary>
		internal FeederSpeedProfileSettings (Contracts.Data.Business.Objects.FeederSpeedProfileSettings data, Architecture.Interfaces.IObject parent, AssociationId aid, Architecture.Objects.Session session): base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;	
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Builds the object from a create notification. Any nested update is applied before the
		/// dictionary exists, which works because ProcessUpdateNotification here only passes
		/// packets to the custom hook.
		/// </summary>
		internal FeederSpeedProfileSettings (Architecture.Interfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session): base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.FeederSpeedProfileSettings);

			if(notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			
			// The same one-entry flag list is passed wherever the dictionary is built.
			System.Collections.Generic.List<bool> flags = new System.Collections.Generic.List<bool>();
			flags.Add(false);
			_fieldFeederCycleTimes = new DictionaryProxy<int, int>(SessionInstance, this, AssociationId.FeederSpeedProfileSettings_m_spFeederCycleTimes, false, flags);
			// These handlers send local Add, Remove and Clear on the dictionary to the service.
			_fieldFeederCycleTimes.DictionaryAdding += new DictionaryChangeEvent(OnFeederCycleTimesAdding);
			_fieldFeederCycleTimes.DictionaryRemoving += new DictionaryChangeEvent(OnFeederCycleTimesRemoving);
			_fieldFeederCycleTimes.DictionaryClearing += new DictionaryChangeEvent(OnFeederCycleTimesClearing);
			// Marked loaded without LoadData, because its state comes from the notification rather
			// than from server data.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
	
		/// <summary>
		/// Creates an empty object under a parent with a known association id, with no server data
		/// and an empty dictionary.
		/// </summary>
		internal FeederSpeedProfileSettings (Architecture.Interfaces.IObject parent, AssociationId aid, Architecture.Objects.Session session): base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.FeederSpeedProfileSettings);

			System.Collections.Generic.List<bool> flags = new System.Collections.Generic.List<bool>();
			flags.Add(false);
			_fieldFeederCycleTimes = new DictionaryProxy<int, int>(SessionInstance, this, AssociationId.FeederSpeedProfileSettings_m_spFeederCycleTimes, false, flags);
			_fieldFeederCycleTimes.DictionaryAdding += new DictionaryChangeEvent(OnFeederCycleTimesAdding);
			_fieldFeederCycleTimes.DictionaryRemoving += new DictionaryChangeEvent(OnFeederCycleTimesRemoving);
			_fieldFeederCycleTimes.DictionaryClearing += new DictionaryChangeEvent(OnFeederCycleTimesClearing);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion Constructors

		/// <summary>
		/// Only data of this concrete type is loaded; null data or data of any other type is
		/// ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Contracts.Data.Business.Objects.FeederSpeedProfileSettings specificData=data as Contracts.Data.Business.Objects.FeederSpeedProfileSettings;

			if(specificData != null)
			{
				LoadData( specificData );
			}
		}
			
		internal void LoadData(Contracts.Data.Business.Objects.FeederSpeedProfileSettings data)
		{
			lock (LockObject)
			{
			#region Trace
			// data.OID is read before any check, so null data throws here.
			Common.Proxy.Logging.Logger.DoLog("Loading FeederSpeedProfileSettings with OID: {0}", data.OID);
			#endregion Trace

			// A resource object loads only once, so later loads, Reload included, leave it
			// unchanged.
			if(IsLoaded && IsResourceObject)
				return;

			// Cleared for the rest of the load and set again at the end. If any step below throws,
			// the object stays marked as not loaded.
			IsLoaded = false;

			// Negative OIDs are replaced through the session's map, which also changes the
			// caller's data object; for example, if MapOids maps -5 to 1200, data.OID becomes 1200
			// before SetOid. A negative OID with no map entry is kept as it is.
			if(data.OID < 0) 
			{ 
				if(SessionInstance.MapOids.ContainsKey(data.OID))
				{
					data.OID = SessionInstance.MapOids[data.OID]; 
				}
			}

			SetOid(data.OID);
			// Registered under the final OID, after any mapping.
			SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

			base.LoadData(data);
			// First load: create the dictionary and fill it straight from the records.
			if(_fieldFeederCycleTimes == null)
			{
				System.Collections.Generic.List<bool> flags = new System.Collections.Generic.List<bool>();
				flags.Add(false);
				// The resource variant has no association id and no handlers, so filling it never
				// reaches the service.
				if(IsResourceObject)
				{
					_fieldFeederCycleTimes = new DictionaryProxy<int, int>(SessionInstance, this, false, flags);
				}
				else
				{
					_fieldFeederCycleTimes = new DictionaryProxy<int, int>(SessionInstance, this, AssociationId.FeederSpeedProfileSettings_m_spFeederCycleTimes, false, flags);
					_fieldFeederCycleTimes.DictionaryAdding += new DictionaryChangeEvent(OnFeederCycleTimesAdding);
					_fieldFeederCycleTimes.DictionaryRemoving += new DictionaryChangeEvent(OnFeederCycleTimesRemoving);
					_fieldFeederCycleTimes.DictionaryClearing += new DictionaryChangeEvent(OnFeederCycleTimesClearing);
				}

				// Each record maps a key to a pair of record id and value; for example, 3 -> (17,
				// 250) adds key 3 with value 250 and record id 17.
				if(data.FeederCycleTimes_CR != null)
				{
					foreach(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.KeyValuePair<int, int>> kvp in 
							data.FeederCycleTimes_CR)
					{
						int key = (int)kvp.Key;
						int localKey = (int)key;
						int value = (int)kvp.Value.Value;
						int collectionRecordId = (int)kvp.Value.Key;
						int localValue = (int)value;
		
						_fieldFeederCycleTimes.AddInternal(localKey, localValue, collectionRecordId);
					}
				}
			}
			else
			{
				if(data.FeederCycleTimes_CR != null)
				{
					// Gets the local keys that the helper picks out for removal, measured against
					// the incoming records.
					System.Collections.Generic.List<int> localKeysToBeRemoved = 
						CollectionHelper.GetItemsToBeRemovedSimple<int,int,int,int>(
						ref _fieldFeederCycleTimes, 
						data.FeederCycleTimes_CR
						);

					foreach(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.KeyValuePair<int, int>> kvp in 
							data.FeederCycleTimes_CR)
					{
						int key = (int)kvp.Key;
						int localKey = (int)key;
						int value = (int)kvp.Value.Value;
						int collectionRecordId = (int)kvp.Value.Key;
						int localValue = (int)value;

						// Only a key whose pair of key and record id is not already present is
						// touched; the value is not compared. For example, a local entry 3 with
						// record 17 and an incoming entry 3 with record 18 removes 3 and adds it
						// again with record 18.
						if(!_fieldFeederCycleTimes.ContainsCollectionRecord(localKey, collectionRecordId))
						{
							if(_fieldFeederCycleTimes.ContainsKey(localKey))
							{
								_fieldFeederCycleTimes.RemoveInternal(localKey);
								// Dropping the key from the removal list keeps the final loop from
								// deleting the entry that was just added again.
								localKeysToBeRemoved.Remove(localKey);
							}
							
							_fieldFeederCycleTimes.AddInternal(localKey, localValue, collectionRecordId);
						}
					}
					// Keys left in the list are no longer in the incoming data and are removed.
					foreach(int localKey in localKeysToBeRemoved)
					{
						_fieldFeederCycleTimes.RemoveInternal(localKey);
					}
				}
				else
				{
					// Null records mean the dictionary is emptied completely.
					_fieldFeederCycleTimes.ClearInternal();
				}
			}


			// Resource objects are also put in the static non-server cache, besides the
			// newly-created cache used above.
			if(IsResourceObject)
			{
				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
			}

			UpdateObjectType(ObjectType.FeederSpeedProfileSettings);

			// The completion hook runs while IsLoaded is still false.
			OnLoadDataComplete(data);

			IsLoaded = true;

			} // lock
		} // LoadData	

		/// <summary>
		/// Fetches this object's data by OID, ParentId and ServerObjectId and applies it through
		/// LoadData, using the same retry loop as the constructors.
		/// </summary>
		public override void Reload()
		{
			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings.Reload()");
			}
			#endregion Trace

			int retryCount = 0;

			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// avoid accessing service during session initializing/startup in case of communication error
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{	
						Contracts.Data.Business.Objects.FeederSpeedProfileSettings data = GetChannel().Reload(OID, ParentId, ServerObjectId);				
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				}
				catch (Exception e)
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Sends the key and value to the service inside a transaction that is committed before it
		/// is disposed, and returns the service's result. Keys and values are cast to int, so
		/// entries of any other boxed type throw.
		/// </summary>
		private int OnFeederCycleTimesAdding(Object sender, DictionaryChangeArgs args)
		{
			int retval = -1;
			
			using(TransactionScope ts = new TransactionScope(SessionInstance))
			{		
				retval = GetChannel().FeederCycleTimesAdd2(OID, ParentId, ServerObjectId,(int)args.Key, (int)args.Value);
				ts.Commit();
			}
			
			return retval;
		}

		/// <summary>
		/// Always returns -1, because the service call here gives no result.
		/// </summary>
		private int OnFeederCycleTimesRemoving(Object sender, DictionaryChangeArgs args)
		{
			int retval = -1;
			
			using(TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().FeederCycleTimesRemove(OID, ParentId, ServerObjectId, (int)args.Key);
				ts.Commit();
			}
			
			return retval;
		}

		/// <summary>
		/// Clears the dictionary on the service and always returns -1.
		/// </summary>
		private int OnFeederCycleTimesClearing(Object sender, DictionaryChangeArgs args)
		{
			int retval = -1;
			
			using(TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().FeederCycleTimesClear(OID, ParentId, ServerObjectId);
				ts.Commit();
			}
			
			return retval;
		}
		#endregion Construction

		#region Public Properties
		/// <summary>
		/// Map that contains tape pitch dependent tape cycle time information.
		/// </summary>
		/// <value>
		/// <para>
		/// Property holds a [ CollectionRecordTypeId, int, int ] dictionary.
		/// </para>
		/// </value>
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[Documentation("Map that contains tape pitch dependent tape cycle time information.")]
		[Model(true), PropertyStereoType(PropertyType.Collection), CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int), CollectionType("int", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Int)]
		public DictionaryProxy<int, int> FeederCycleTimes
		{
            // Null until a constructor or LoadData has built the dictionary.
            get { return _fieldFeederCycleTimes; }
		}

		#endregion Public Properties

		/// <summary>
		/// Tells the server that the association holding this object has changed. The object's own
		/// OID is passed as the object ID and ServerObjectId as the server object argument.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			#region Trace
		    if (Common.Proxy.Logging.Logger.IsDebugEnabled)
		    {
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings.OnUpdatedAssociation()");
		    }
			#endregion Trace

			// Same retry loop as Reload, reporting the association id stored by the constructor.
			int retryCount = 0;

			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// avoid accessing service during session initializing/startup in case of communication error
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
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
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);
				}
				catch (Exception e)
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Looks up the channel from the session manager by contract name and session on every
		/// call; no channel is held by the object.
		/// </summary>
		private Contracts.Service.Business.Objects.IFeederSpeedProfileSettings GetChannel()
		{
			return Architecture.Objects.SessionManager.GetChannel<Contracts.Service.Business.Objects.IFeederSpeedProfileSettings>("IFeederSpeedProfileSettings", SessionInstance);
		}

		/// <summary>
		/// The proxy exposed through IProxy is this object's service channel.
		/// </summary>
		object Architecture.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Create notifications for the cycle-times association go to the dictionary; all other
		/// association ids go to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			switch(aid)
			{
					// m_spFeederCycleTimes
				case AssociationId.FeederSpeedProfileSettings_m_spFeederCycleTimes:
					_fieldFeederCycleTimes.ProcessCreateNotification(notificationCreate);
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
			return;
		}

		/// <summary>
		/// The dictionary handles the delete first, and the custom hook is asked only when the
		/// dictionary does not claim it.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if(_fieldFeederCycleTimes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}

			return OnCustomProcessDeleteSubObjectNotification( nDeleteSubObjectOid );
		}
		
		/// <summary>
		/// No property is handled directly, so each packet goes to the custom update hook.
		/// </summary>
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket Packet in
				notificationUpdate.Packets)
			{
				int version = Packet.Version;
				PropertyId propertyId=(PropertyId)Packet.PropertyId_Int;
				switch (propertyId)
				{
				default:
					OnCustomProcessUpdateNotification(Packet);
					break;
				}
			}
		}

		#region FindObject
		/// <summary>
		/// Wraps InternalFindObject with logging. The finally block also runs when an exception is
		/// thrown, and then logs that nothing was found, since foundObject is still null.
		/// </summary>
		public override Architecture.Interfaces.IObject FindObject(int nOid)
		{
			Architecture.Interfaces.IObject foundObject = null;


			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings[{1}]:FindObject({0})", (long)nOid, (long)OID);
			}
			#endregion Trace

			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{2}].FindObject({0}) found object type: {1}", (long)nOid, foundObject.GetType().Name, (long)OID);
				}
				else
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{1}].FindObject({0}) did not find Object", (long)nOid, (long)OID);
				}
			}


			return foundObject;
		}

		/// <summary>
		/// Same logging wrapper as FindObject, around the deep search.
		/// </summary>
		public override Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			Architecture.Interfaces.IObject foundObject = null;


			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings[{1}]:FindObjectDeep({0})", (long)nOid, (long)OID);
			}
			#endregion Trace

			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{2}].FindObjectDeep({0}) found object type: {1}", (long)nOid, foundObject.GetType().Name, (long)OID);
				}
				else
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{1}].FindObjectDeep({0}) did not find Object", (long)nOid, (long)OID);
				}
			}


			return foundObject;
		}
		#endregion FindObject

		#region GetChildServerObjects
		/// <summary>
		/// The null check comes before the trace, and the finally block reads
		/// dictServerObjects.Count, so the check must stay first.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase,int> dictServerObjects)
		{
			if(dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, (long)OID);
			}
			#endregion Trace

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
			finally
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, (long)OID, dictServerObjects.Count);
			}
		}
		#endregion GetChildServerObjects

		#region GetChildObjects
		/// <summary>
		/// Wraps InternalGetChildSubObjects, rejecting a null list before anything is added.
		/// </summary>
		public override void GetChildSubObjects(System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects)
		{
			if(childObjects == null)
				throw new ArgumentNullException("childObjects");
			
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
		}
		#endregion GetChildObjects

		#region FindServerObject
		/// <summary>
		/// Same logging wrapper as FindObject, searching by server object id instead of OID.
		/// </summary>
		public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			Architecture.Interfaces.IObject foundObject = null;

			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings[{1}]:FindServerObject({0})", (long)nServerObjectId, (long)OID);
			}
			#endregion Trace

			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{2}].FindServerObject({0}) found object type: {1}", (long)nServerObjectId, foundObject.GetType().Name, (long) OID);
				}
				else
				{
					Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{1}].FindServerObject({0}) did not find Object", (long)nServerObjectId, (long)OID);
				}
			}

			return foundObject;
		}
	
		#endregion FindServerObject

		#region IsReferencedInHierarchy
		/// <summary>
		/// The finally block logs false when the search throws.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool foundObject = false;

			#region Trace
			if (Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Common.Proxy.Logging.Logger.DoLog("Starting FeederSpeedProfileSettings[{1}]:IsReferencedInHierarchy({0})", (long)nOid, (long)OID);
			}
			#endregion Trace

			try
			{
				foundObject = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
			finally
			{
				#region Trace
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings[{2}].IsReferencedInHierarchy({0}) returning: {1}", (long)nOid, foundObject, (long)OID);
				#endregion Trace
			}


			return foundObject;
		}
		#endregion IsReferencedInHierarchy

		/// <summary>
		/// Only the first property of the operation is undone. Every id goes to the custom hook,
		/// and whatever it returns is written back into the operation.
		/// </summary>
		void Architecture.Interfaces.IUndo.Undo(Architecture.Rollback.UndoOperation operation)
		{
			Architecture.Rollback.UndoProperty property = operation[0];
			PropertyId propertyId=(PropertyId)property.Id;
			object propertyObject = property.Value;
			switch (propertyId)
			{
			default:
				propertyObject = OnCustomUndo(propertyId, propertyObject);
				break;
			}
			property.Value = propertyObject;
		}
		/// <summary>
		/// Search order is this object, items inside the dictionary, the dictionary itself, then
		/// the hook. For example, if nOid equals the dictionary's own OID and no item matches, the
		/// dictionary is returned.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if(OID == nOid)
				{
					return this;
				}

				Architecture.Interfaces.IObject foundObject = null;

				if( _fieldFeederCycleTimes != null)
				{
					foundObject = ((Architecture.Interfaces.InternalIObject)_fieldFeederCycleTimes).InternalFindObject(nOid);
					if(foundObject != null)
					{
						return foundObject;
					}
				}
				if( _fieldFeederCycleTimes != null )
				{
					if(((Architecture.Interfaces.IObject)_fieldFeederCycleTimes).OID == nOid)
					{
						return _fieldFeederCycleTimes;					
					}
				}

				foundObject = OnInternalFindObject(nOid);

				return foundObject;

			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, using the deep variants on the dictionary and the
		/// hook.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Architecture.Interfaces.IObject foundObject = null;

				if(OID == nOid)
				{
					return this;
				}

				if( _fieldFeederCycleTimes != null)
				{
					foundObject = ((Architecture.Interfaces.InternalIObject)_fieldFeederCycleTimes).InternalFindObjectDeep(nOid);
					if(foundObject != null)
					{
						return foundObject;
					}
				}
				if( _fieldFeederCycleTimes != null )
				{
					if(((Architecture.Interfaces.IObject)_fieldFeederCycleTimes).OID == nOid)
					{
						return _fieldFeederCycleTimes;					
					}
				}

				foundObject = OnInternalFindObjectDeep(nOid);

				return foundObject;

			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
		}

		/// <summary>
		/// This object's own OID is never compared here; only the dictionary and then the hook are
		/// searched.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{

				Architecture.Interfaces.IObject foundObject = null;

				if( _fieldFeederCycleTimes != null)
				{
					foundObject = ((Architecture.Interfaces.InternalIObject)_fieldFeederCycleTimes).InternalFindServerObject(nServerObjectId);
					if(foundObject != null)
					{
						return foundObject;
					}
				}


				foundObject = OnInternalFindServerObject(nServerObjectId);

				return foundObject;

			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
		}
		#region InternalGetChildServerObjects
		/// <summary>
		/// The level is raised before it is passed on, so a call with level 2 hands level 3 to the
		/// dictionary and the hook. A resource dictionary is skipped.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase,int> dictServerObjects)
		{
			try
			{
			
				nHierarchyLevel++;
				if( _fieldFeederCycleTimes != null && !_fieldFeederCycleTimes.IsResourceObject)
				{
					((Architecture.Interfaces.InternalIObject)_fieldFeederCycleTimes).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel,dictServerObjects);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
		}
		#endregion InternalGetChildServerObjects

		#region InternalGetChildObjects
		/// <summary>
		/// This object is added first, then the dictionary's sub-objects unless the dictionary is a
		/// resource or named object, then whatever the hook adds.
		/// </summary>
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);
				if( _fieldFeederCycleTimes != null && !_fieldFeederCycleTimes.IsResourceObject && !_fieldFeederCycleTimes.IsNamedObject)
				{
					((Architecture.Interfaces.InternalIObject)_fieldFeederCycleTimes).InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
		}
		#endregion InternalGetChildObjects

		#region InternalIsReferencedInHierarchy
		/// <summary>
		/// Same order as InternalFindObject, answering true or false instead of returning the
		/// object.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if(OID == nOid)
				{
					return true;
				}

				if( _fieldFeederCycleTimes != null)
				{
					if(((Architecture.Interfaces.InternalIObject)_fieldFeederCycleTimes).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
				}
								if( _fieldFeederCycleTimes != null )
				{
					if(((Architecture.Interfaces.IObject)_fieldFeederCycleTimes).OID == nOid)
					{
						return true;					
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Common.Proxy.Logging.Logger.DoLog("FeederSpeedProfileSettings.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR,e);
				throw;
			}
		}
		#endregion InternalIsReferencedInHierarchy
	} // class FeederSpeedProfileSettings
} // namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
