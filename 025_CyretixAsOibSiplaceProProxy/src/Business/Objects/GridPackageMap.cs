using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using WCF = System.ServiceModel;
using chContracts = Cyretix.As.Oib.SiplacePro.Contracts;

using prArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using prAttrib = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using prColl = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;

using prException = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;

using prInterfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

using prObjects = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using prRollback = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

using prTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;

using BaseClasses = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using prLog = Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Client proxy for one grid of spots, each spot holding a package type designator. Every
	/// remote call goes through the same retry loop: the counter i is advanced only by the
	/// ReliableChannelHelper calls, never by the for statement itself, so a successful call must
	/// break out explicitly. When all attempts are used up, the loop just ends without an exception
	/// and the getters return their default value.
	/// </summary>
	[Serializable]
	public sealed class GridPackageMap 
		: Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase
		, IDeserializationCallback
		, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy
		, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
	{
		#region Deserialization Callback function

		#region IDeserializationCallback Members

		/// <summary>
		/// This function is called by the formmater when this object has been fully deserialized .
		/// Implementing this interface allows for post processing of the deserialization.
		/// </summary>
		/// <param name="sender"></param>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			//The deserialization process can not have access to the proper Session, thus it uses a default session object
			SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			//Add the object to the session.
			if ((_session != null) && (this.IsResourceObject))
			{
				// Resource objects are put in the static non-server cache, so that later LoadData
				// calls on an already loaded instance return early and do not overwrite it.
				_session.ObjectCache.AddStaticNonServer(this.OID, this);
			}
			//Create the Parent and Child references
			SetParentsAfterDeserialization();
		}

		#endregion
		#endregion

		#region Constants & Statics
		/// <summary>
		/// The package designator code for an empty spot
		/// </summary>
		public static readonly char NullReferenceDesignator = '\0';
		#endregion

		#region Ctors
		/// <summary>
		/// ctor for GridPackageMap
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GridPackageMap(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GridPackageMap()
		{
			// Write to Log
			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap()");
			// As soon as we found the Message successfully posted we will exit the while loop
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				// Only communication and socket failures are retried. Any other exception is
				// logged as fatal and rethrown on the first attempt.
				try
				{
					// Check if the Service is Online, if not the following statement will throw an exception 
					// which ends up in a retry
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// ForceCheckAlive takes the counter by reference. It is the only thing
						// that moves i forward while the service is marked dead, so it is what
						// ends the loop.
						prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Create returns the data for a new map on the service. LoadData then
						// assigns the OID and registers this instance in the session cache.
						LoadData(GetChannel().Create());
						// A successful call marks the service alive again, so the next calls skip
						// the alive check.
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (WCF.CommunicationException ex)
				{
					// An Error Occured communicating with the service
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					// A socket error gets the same handling as a communication error.
					// HandleCommunicationError advances i, which limits the number of retries to
					// MaxNumberOfRetryAttempts.
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					// Write to Log
					prLog.Logger.DoLog("GridPackageMap(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
					// Rethrow the current Exception up to the client
					throw;
				}
			}
		}

		/// <summary>
		/// ctor for GridPackageMap
		/// </summary>
		public GridPackageMap(prArch.Objects.Session session)
			: base(session)
		{
			// Write to Log
			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap(ProxyArch.Session session)");
			// As soon as we found the Message successfully posted we will exit the while loop
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				// This works the same as the parameterless constructor, except that the base class
				// is given the caller's session instead of a default one.
				try
				{
					// Check if the Service is Online, if not the following statement will throw an exception 
					// which ends up in a retry
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (WCF.CommunicationException ex)
				{
					// An Error Occured communicating with the service
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					// Write to Log
					prLog.Logger.DoLog("GridPackageMap(ProxyArch.Session session): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
					// Rethrow the current Exception up to the client
					throw;
				}
			}
		}

		/// <summary>
		/// Builds the proxy from data that has already been fetched, so no service call is made
		/// here. The parent is set before LoadData and the cache registration, because both use it.
		/// </summary>
		internal GridPackageMap(
			chContracts.Data.Business.Objects.GridPackageMap data, 
			prInterfaces.IObject parent, 
			prArch.Objects.Session session)
			: base(session)
		{
			this.SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the constructor above, but also records the association id. OnUpdatedAssociation
		/// later sends this id to the service.
		/// </summary>
		internal GridPackageMap(
			chContracts.Data.Business.Objects.GridPackageMap data, 
			prInterfaces.IObject parent, 
			prTypes.AssociationId aid, 
			prArch.Objects.Session session)
			: base(session)
		{
			this.SetParent(parent, false);
			LoadData(data);
			
			_aid = aid;
			
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification sent by the server. The object type is set
		/// explicitly here, because LoadData is not called on this path.
		/// </summary>
		internal GridPackageMap(
			prInterfaces.IObject parent, 
			chContracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate,
			prArch.Objects.Session session)
			: base(session, notificationCreate)
		{
			this.SetParent(parent, false);

			this.UpdateObjectType(prTypes.ObjectType.GridPackageMap);
			
			// Process any data in the Create Notification
			if (notificationCreate.NotificationUpdate != null)
			{
				// The create notification can carry initial property values. They are applied
				// before the object is marked loaded.
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds an empty, loaded proxy for an association without any server data. The OID comes
		/// only from what the base class sets.
		/// </summary>
		internal GridPackageMap(
			prInterfaces.IObject parent, 
			prTypes.AssociationId aid,
			prArch.Objects.Session session)
			: base(session)
		{
			this.SetParent(parent, false);

			this.UpdateObjectType(prTypes.ObjectType.GridPackageMap);

			_aid = aid;

			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion //Ctors

		#region LoadDataFromBase
		/// <summary>
		/// Data of any other contract type is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			chContracts.Data.Business.Objects.GridPackageMap dataCast = data as chContracts.Data.Business.Objects.GridPackageMap;
			if (dataCast != null)
			{
				LoadData(dataCast);
			}
		}
		#endregion

		#region LoadData

		/// <summary>
		/// Copies server data into this proxy while holding LockObject, so concurrent loads cannot
		/// interleave the OID change and the cache registration.
		/// </summary>
		internal void LoadData(chContracts.Data.Business.Objects.GridPackageMap data)
		{
			lock (LockObject)
			{
				// Write to Log
				prLog.Logger.DoLog("Loading GridPackageMap with OID: {0}", data.OID);
				// dont load if loaded and a resource object
				if (IsLoaded && IsResourceObject)
				{
					// A resource object is shared through the static cache, so once it is loaded
					// it is never overwritten.
					return;
				}
				// The object stays marked unloaded for the rest of this method. If an exception is
				// thrown partway, IsLoaded is left false.
				IsLoaded = false;
				// If the new Oid is negative than it is a client generated one.
				if (data.OID < 0)
				{
					// A negative OID means the client created the object. If the service has since
					// assigned a real OID, MapOids maps the old one to it, and the data is updated
					// in place. For example, -5 becomes 1234 if MapOids holds -5 → 1234. Without a
					// mapping the negative OID is kept.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// Set the new value
				SetOid(data.OID);
				// After we have set the new Oid Number we need to add the proxy to the cache.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
				// update base class
				base.LoadData(data);
				// This check comes after base.LoadData, because the base class may change
				// IsResourceObject.
				if (this.IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				}
				
				this.UpdateObjectType(prTypes.ObjectType.GridPackageMap);
				// OnLoadDataComplete runs before IsLoaded becomes true, so code reacting to it
				// still sees the object as loading.
				this.OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion //LoadData

		#region Reload Operation
		/// <summary>
		///   Reloads the 
		///   <see cref="GridPackageMap"/> from the service.
		/// </summary>
		public override void Reload()
		{
			// Write to Log
			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap.Reload()");
			// As soon as we found the Message successfully posted we will exit the while loop
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					// Check if the Service is Online, if not the following statement will throw an exception 
					// which ends up in a retry
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Reload sends this object's OID, its parent id and its server object id,
						// so the service can find the object inside its owner.
						chContracts.Data.Business.Objects.GridPackageMap data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (WCF.CommunicationException ex)
				{
					// An Error Occured communicating with the service
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					// Write to Log
					prLog.Logger.DoLog("GridPackageMap.Reload(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
					// Rethrow the current Exception up to the client
					throw;
				}
			}
		}
		#endregion //Reload Operation
		
		#region POC Methods
		#region Properties

		/// <summary>
		/// Property to obscure Service call for ColumnCount.
		/// </summary>
		[prAttrib.Model(false)]
		public int ColumnCount 
		{
			get
			{
				// The value 0 is returned if every retry attempt fails without an exception being
				// thrown.
				int _PRet_Value = int.Parse("0");

				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Check if the Service is Online, if not the following statement will throw an exception 
						// which ends up in a retry
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							// Every read goes to the service, and the value is not cached on the
							// client.
							_PRet_Value = GetChannel().get_ColumnCount(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (WCF.CommunicationException ex)
					{
						// An Error Occured communicating with the service
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						// Write to Log
						prLog.Logger.DoLog("GridPackageMap:int ColumnCount: Got exception!", prLog.Logger.LogLevel.Fatal, ex);
						// Rethrow the current Exception up to the client
						throw;
					}
				}
				return _PRet_Value;
			}
		}

		/// <summary>
		/// Property to obscure Service call for RowCount.
		/// </summary>
		[prAttrib.Model(false)]
		public int RowCount 
		{
			get
			{
				// The value 0 is returned if every retry attempt fails.
				int _PRet_Value = int.Parse("0");

				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Check if the Service is Online, if not the following statement will throw an exception 
						// which ends up in a retry
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							_PRet_Value = GetChannel().get_RowCount(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (WCF.CommunicationException ex)
					{
						// An Error Occured communicating with the service
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						// Write to Log
						prLog.Logger.DoLog("GridPackageMap:int RowCount: Got exception!", prLog.Logger.LogLevel.Fatal, ex);
						// Rethrow the current Exception up to the client
						throw;
					}
				}
				return _PRet_Value;
			}
		}

		/// <summary>
		/// Property to obscure Service call for CountTotalSpots.
		/// </summary>
		[prAttrib.Model(false)]
		public int CountTotalSpots 
		{
			get
			{
				// The value 0 is returned if every retry attempt fails.
				int _PRet_Value = int.Parse("0");

				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Check if the Service is Online, if not the following statement will throw an exception 
						// which ends up in a retry
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							_PRet_Value = GetChannel().get_CountTotalSpots(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (WCF.CommunicationException ex)
					{
						// An Error Occured communicating with the service
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						// Write to Log
						prLog.Logger.DoLog("GridPackageMap:int CountTotalSpots: Got exception!", prLog.Logger.LogLevel.Fatal, ex);
						// Rethrow the current Exception up to the client
						throw;
					}
				}
				return _PRet_Value;
			}
		}

		/// <summary>
		/// Property to obscure Service call for CountTotalFilledSpots.
		/// </summary>
		[prAttrib.Model(false)]
		public int CountTotalFilledSpots 
		{
			get
			{
				// The value 0 is returned if every retry attempt fails.
				int _PRet_Value = int.Parse("0");

				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Check if the Service is Online, if not the following statement will throw an exception 
						// which ends up in a retry
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							_PRet_Value = GetChannel().get_CountTotalFilledSpots(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (WCF.CommunicationException ex)
					{
						// An Error Occured communicating with the service
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						// Write to Log
						prLog.Logger.DoLog("GridPackageMap:int CountTotalFilledSpots: Got exception!", prLog.Logger.LogLevel.Fatal, ex);
						// Rethrow the current Exception up to the client
						throw;
					}
				}
				return _PRet_Value;
			}
		}

		/// <summary>
		/// Property to obscure Service call for ListUsedPackageTypesDesignators.
		/// </summary>
		[prAttrib.Model(false)]
		public System.Collections.Generic.List<char> ListUsedPackageTypesDesignators 
		{
			get
			{
				// Null is returned, not an empty list, if every retry attempt fails.
				System.Collections.Generic.List<char> _PRet_Value = null;

				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Check if the Service is Online, if not the following statement will throw an exception 
						// which ends up in a retry
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							_PRet_Value = GetChannel().get_ListUsedPackageTypesDesignators(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (WCF.CommunicationException ex)
					{
						// An Error Occured communicating with the service
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						// Write to Log
						prLog.Logger.DoLog("GridPackageMap:System.Collections.Generic.List<char> ListUsedPackageTypesDesignators: Got exception!", prLog.Logger.LogLevel.Fatal, ex);
						// Rethrow the current Exception up to the client
						throw;
					}
				}
				return _PRet_Value;
			}
		}

		/// <summary>
		/// Property to obscure Service call for UsedPackages.
		/// </summary>
		[prAttrib.Model(false)]
		public string UsedPackages 
		{
			get
			{
				// Null is returned if every retry attempt fails.
				string _PRet_Value = null;

				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Check if the Service is Online, if not the following statement will throw an exception 
						// which ends up in a retry
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							_PRet_Value = GetChannel().get_UsedPackages(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (WCF.CommunicationException ex)
					{
						// An Error Occured communicating with the service
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						// Write to Log
						prLog.Logger.DoLog("GridPackageMap:string UsedPackages: Got exception!", prLog.Logger.LogLevel.Fatal, ex);
						// Rethrow the current Exception up to the client
						throw;
					}
				}
				return _PRet_Value;
			}
		}
		#endregion //Properties

		#region Methods

		/// <summary>
		/// Method to obscure Service Call for ResetMap.
		/// </summary>
		public void ResetMap (int lNewRowCount, int lNewColumnCount, bool bPreserveContent)
		{			
			// Unlike the property getters, non-communication errors here are caught outside the
			// transaction scope. The scope is disposed without Commit before the exception is
			// logged and rethrown.
			try
			{
				// As soon as we found the Message successfully posted we will exit the while loop
				using (prArch.Objects.TransactionScope ts = new prArch.Objects.TransactionScope(SessionInstance))
				{
					// The arguments are copied into locals before the retry loop, and every
					// attempt sends the same values.
					int lNewRowCount_ = lNewRowCount;
					int lNewColumnCount_ = lNewColumnCount;
	
					bool bPreserveContent_ = bPreserveContent;
	
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// Check if the Service is Online, if not the following statement will throw an exception 
							// which ends up in a retry
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().ResetMap(
										this.OID, 
										this.ParentId, 
										this.ServerObjectId, 
										lNewRowCount_, 
										lNewColumnCount_,
										bPreserveContent_
									);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (WCF.CommunicationException ex)
						{
							// An Error Occured communicating with the service
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
					}
					// Commit runs even when the retries ran out without the call succeeding,
					// because running out ends the loop without throwing.
					ts.Commit();
				}
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.ResetMap(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// Method to obscure Service Call for GetPackageTypeDesignator.
		/// </summary>
		public char GetPackageTypeDesignator (int lRow, int lColumn)
		{			
			try
			{
				// As soon as we found the Message successfully posted we will exit the while loop
				using (prArch.Objects.TransactionScope ts = new prArch.Objects.TransactionScope(SessionInstance))
				{
					int lRow_ = lRow;
					int lColumn_ = lColumn;

					// This returns '\0', which equals NullReferenceDesignator, if the retries run
					// out. The caller cannot tell that case apart from an empty spot.
					char oGetPackageTypeDesignatorRet_ = '\0';

					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// Check if the Service is Online, if not the following statement will throw an exception 
							// which ends up in a retry
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// Whether a row or column outside the grid is rejected is decided
								// by the service. No bounds check is done on the client.
								oGetPackageTypeDesignatorRet_ = GetChannel().GetPackageTypeDesignator(
										this.OID, 
										this.ParentId, 
										this.ServerObjectId, 
										lRow_, 
										lColumn_
									);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (WCF.CommunicationException ex)
						{
							// An Error Occured communicating with the service
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
					}
					// Commit runs before the return, so reading a spot also commits the
					// transaction.
					ts.Commit();

					return oGetPackageTypeDesignatorRet_;
				}
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.GetPackageTypeDesignator(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// Method to obscure Service Call for SetPackageTypeDesignator.
		/// </summary>
		public void SetPackageTypeDesignator (int lRow, int lColumn, char cDesignator)
		{			
			try
			{
				// As soon as we found the Message successfully posted we will exit the while loop
				using (prArch.Objects.TransactionScope ts = new prArch.Objects.TransactionScope(SessionInstance))
				{
					int lRow_ = lRow;
					int lColumn_ = lColumn;
	
					char cDesignator_ = cDesignator;
	
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// Check if the Service is Online, if not the following statement will throw an exception 
							// which ends up in a retry
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// Passing NullReferenceDesignator as the designator marks the spot
								// as empty.
								GetChannel().SetPackageTypeDesignator(
										this.OID, 
										this.ParentId, 
										this.ServerObjectId, 
										lRow_, 
										lColumn_,
										cDesignator_
									);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (WCF.CommunicationException ex)
						{
							// An Error Occured communicating with the service
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
					}
					ts.Commit();
				}
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.SetPackageTypeDesignator(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// Method to obscure Service Call for FillPackageTypeDesignator.
		/// </summary>
		public void FillPackageTypeDesignator (int lStartRow, int lStartColumn, int lEndRow, int lEndColumn, char cDesignator)
		{			
			try
			{
				// As soon as we found the Message successfully posted we will exit the while loop
				using (prArch.Objects.TransactionScope ts = new prArch.Objects.TransactionScope(SessionInstance))
				{
					int lStartRow_ = lStartRow;
					int lStartColumn_ = lStartColumn;
	
					int lEndRow_ = lEndRow;
					int lEndColumn_ = lEndColumn;
	
					char cDesignator_ = cDesignator;
	
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// Check if the Service is Online, if not the following statement will throw an exception 
							// which ends up in a retry
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// The start and end corners are sent to the service exactly as
								// given. The client does not sort them or check their range.
								GetChannel().FillPackageTypeDesignator(
										this.OID, 
										this.ParentId, 
										this.ServerObjectId, 
										lStartRow_, 
										lStartColumn_,
										lEndRow_, 
										lEndColumn_,
										cDesignator_
									);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (WCF.CommunicationException ex)
						{
							// An Error Occured communicating with the service
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
					}
					ts.Commit();
				}
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.FillPackageTypeDesignator(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// Method to obscure Service Call for SetMap.
		/// </summary>
		public void SetMap (char[][] aNewMap)
		{			
			try
			{
				// As soon as we found the Message successfully posted we will exit the while loop
				using (prArch.Objects.TransactionScope ts = new prArch.Objects.TransactionScope(SessionInstance))
				{
					// Only the reference is copied into the local, not the arrays. Changes the
					// caller makes to aNewMap while a retry is running would be sent.
					char[][] aNewMap_ = aNewMap;
	
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// Check if the Service is Online, if not the following statement will throw an exception 
							// which ends up in a retry
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().SetMap(
										this.OID, 
										this.ParentId, 
										this.ServerObjectId, 
										aNewMap_
									);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (WCF.CommunicationException ex)
						{
							// An Error Occured communicating with the service
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
					}
					ts.Commit();
				}
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.SetMap(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// Method to obscure Service Call for GetMap.
		/// </summary>
		public char[][] GetMap ()
		{			
			try
			{
				// As soon as we found the Message successfully posted we will exit the while loop
				using (prArch.Objects.TransactionScope ts = new prArch.Objects.TransactionScope(SessionInstance))
				{
					// Null is returned if the retries run out.
					char[][] oGetMapRet_ = null;

					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// Check if the Service is Online, if not the following statement will throw an exception 
							// which ends up in a retry
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								oGetMapRet_ = GetChannel().GetMap(
										this.OID, 
										this.ParentId, 
										this.ServerObjectId
									);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (WCF.CommunicationException ex)
						{
							// An Error Occured communicating with the service
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
					}
					ts.Commit();

					return oGetMapRet_;
				}
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.GetMap(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}
		#endregion //Methods
		#endregion //POC Methods

		#region OnUpdatedAssociation
		/// <summary>
		/// Method to pass the enum value to the service.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			// Write to Log
			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap.OnUpdatedAssociation()");
			// As soon as we found the Message successfully posted we will exit the while loop
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					// Check if the Service is Online, if not the following statement will throw an exception 
					// which ends up in a retry
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						prArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// The first argument is OID, as in the other service
						// calls. _aid is sent as its integer value.
						GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (WCF.CommunicationException ex)
				{
					// An Error Occured communicating with the service
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					prArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					// Write to Log
					prLog.Logger.DoLog("GridPackageMap.OnUpdatedAssociation(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
					// Rethrow the current Exception up to the client
					throw;
				}
			}
		}
		#endregion //OnUpdatedAssociation

		#region GetChannel
		
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGridPackageMap GetChannel()
		{
			// Looks up the channel for this contract in this object's session, so each session
			// talks to its own adapter.
			return prArch.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGridPackageMap>("IGridPackageMap", SessionInstance);
		}
		
		#endregion

		#region IProxy Members

		object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
		{
			// Gives out the raw service channel, which bypasses the retry loop used by the other
			// members.
			return GetChannel();
		}

		#endregion

		#region ProcessCreateNotification
		/// <summary>
		/// Process a Create Sub Object Notification to add created
		/// sub object to this parent.
		/// </summary>
		/// <param name="notificationCreate">
		/// <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject"/>
		/// </param>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The association id is read but not used. All handling is left to
			// OnCustomProcessCreateNotification.
			prTypes.AssociationId associationId = (prTypes.AssociationId)notificationCreate.AID_Int;

			// Allow the derived classes to override this method
			OnCustomProcessCreateNotification(notificationCreate);
		}
		#endregion //ProcessCreateNotification

		#region ProcessDeleteSubObjectNotification
		
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		#endregion //ProcessDeleteSubObjectNotification

		#region ProcessUpdateNotification

		internal override void ProcessUpdateNotification(chContracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Process Properties
			foreach (chContracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				// Every packet goes to the default case, since no property of this class is
				// handled here.
				int iVersion = packet.Version;

				prTypes.PropertyId currentPropertyId = (prTypes.PropertyId)packet.PropertyId_Int;

				switch ((prTypes.PropertyId)packet.PropertyId_Int)
				{
					default:
						// Allow the derived classes to override this method
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		#endregion //ProcessUpdateNotification

		#region IDataMonitor Members

		/// <summary>
		/// This method allows the caller to look for an object in any direction.
		/// When the caller does not know where the object is or where it will
		/// be created.
		/// </summary>
		/// <param name="nOid"> The Oid of the object to find.</param>
		/// <returns>
		/// An instance of an object that derives from IObject if it finds an
		/// object with that OID value, it returns NULL otherwise.
		/// </returns>
		/// 
		public override prInterfaces.IObject FindObject(int nOid)
		{
			prInterfaces.IObject oPRet = null;

			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap[{1}]:FindObject({0})", nOid, this.OID);
			try
			{
				oPRet = this.InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.FindObject(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
			finally
			{
				// The result is logged in finally, so a lookup that throws is also logged as not
				// found.
				if (oPRet != null)
				{
					prLog.Logger.DoLog("GridPackageMap[{2}].FindObject({0}) found object type: {1}", nOid, oPRet.GetType().Name, this.OID);
				}
				else
				{
					prLog.Logger.DoLog("GridPackageMap[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}
			return oPRet;
		}

		/// <summary>
		/// This method allows the caller to look for an object in any direction.
		/// When the caller does not know where the object is or where it will
		/// be created.
		/// </summary>
		/// <param name="nOid"> The Oid of the object to find.</param>
		/// <returns>
		/// An instance of an object that derives from IObject if it finds an
		/// object with that OID value, it returns NULL otherwise.
		/// </returns>
		/// 
		public override prInterfaces.IObject FindObjectDeep(int nOid)
		{
			prInterfaces.IObject oPRet = null;

			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap[{1}]:FindObjectDeep({0})", nOid, this.OID);
			try
			{
				oPRet = this.InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.FindObjectDeep(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
			finally
			{
				if (oPRet != null)
				{
					prLog.Logger.DoLog("GridPackageMap[{2}].FindObjectDeep({0}) found object type: {1}", nOid, oPRet.GetType().Name, this.OID);
				}
				else
				{
					prLog.Logger.DoLog("GridPackageMap[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}
			return oPRet;
		}

		/// <summary>
		/// This method allows the caller to find child server objects by traversing our association tree.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">
		/// A boolean value which determines if to include only loaded server object sets.  When this value is false
		/// the logic follows a very rigid set of rules to determine when to load a server object set.
		/// </param>
		/// <param name="nHierarchyLevel">
		/// Evaluated level based upon the number of hops going down the hierarchy.  Used to manage whether to 
		/// load a set of server objects.  When this value is zero (0) it indicates that this instance is the root
		/// Business Object.
		/// </param>
		/// <param name="dictServerObjects">
		/// A Dictionary&lt;ServerObjectBase, int&gt; indexed by ServerObjectBase containing each templated server object.
		/// </param>
		///
		/// <remarks>
		/// This method works in conjunction with an external Navigator object to find all server objects or
		/// only loaded server objects by traversing the association tree.
		///							<pre>
		///							<code>
		///							foreach ( int nOid in oCollEnum ) 
		///							{	// Do not Load the Children				// Load the Children
		///								// ------------------------				// -----------------
		///								LB()[ nOid ].GetChildServerObjects( false, 0, dictServerObjects );
		///								LB()[ nOid ].GetChildServerObjects( true , 0, dictServerObjects );
		///							}
		///							
		///							foreach( ServerObjectBase oServerObject in dictServerObjects.Keys )
		///							{	// This is not a complete example
		///								oServerObject.OnUpdated += new ServerObjectTypeUpdated(ServerObjectTypeUpdated);
		///							}
		///							</code>
		///							</pre>
		///	</remarks>
		public override void GetChildServerObjects(
			bool bOnlyIncludeLoaded,
			int nHierarchyLevel,
			Dictionary<BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try, so the finally block can always read
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			// Write to Log
			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			try
			{
				this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.GetChildServerObjects(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
			finally
			{
				prLog.Logger.DoLog("GridPackageMap[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// This method allows the caller to find child sub objects by traversing our association tree.
		/// </summary>
		/// <param name="childObjects">
		/// A List&lt;IObject&gt; indexed by IObject containing each child sub object.
		/// </param>
		///
		/// <remarks>
		/// This method works in conjunction with an external Navigator object to find all sub objects by traversing the association tree.
		///							<pre>
		///							<code>
		///							foreach ( int nOid in oCollEnum ) 
		///							{
		///								LB()[ nOid ].GetChildSubObjects( listChildObjects );
		///							}
		///							
		///							foreach( IObject oSubObject in listChildObjects )
		///							{	// This is not a complete example
		///								oSubObject.OnUpdated += new SubObjectTypeUpdated(SubObjectTypeUpdated);
		///							}
		///							</code>
		///							</pre>
		///	</remarks>
		public override void GetChildSubObjects(
			System.Collections.Generic.List<prInterfaces.IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				this.InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.GetChildSubObjects(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// This method allows the caller to look for a server object in any direction.
		/// When the caller does not know where the server object is or where it will
		/// be created.
		/// </summary>
		/// <param name="nServerObjectId"> The Oid of the server object to find.</param>
		/// <returns>
		/// An instance of an object that derives from ServerObjectBase if it finds a
		/// server object with that OID value, it returns NULL otherwise.
		/// </returns>
		public override prInterfaces.IObject FindServerObject(int nServerObjectId)
		{
			prInterfaces.IObject oPRet = null;

			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			try
			{
				oPRet = this.InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.FindServerObject(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
			finally
			{
				if (oPRet != null)
				{
					prLog.Logger.DoLog("GridPackageMap[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, oPRet.GetType().Name, this.OID);
				}
				else
				{
					prLog.Logger.DoLog("GridPackageMap[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}
			return oPRet;
		}

		/// <summary>
		/// This method allows the caller to determine whether a particular OID is used by any of the
		/// objects starting with this object and all objects associated with it.
		/// </summary>
		/// <param name="nOid"> The OID to be checked if in use.</param>
		/// <returns>
		/// A boolean value when returns true indicates that the OID is currently used by either
		/// this object or it is in use by one of its decendants.
		/// </returns>
		/// <remarks>method is useful to find object in the tree. Example:
		///							<pre>
		///							<code>
		///							foreach( int nOid in oCollEnum ) 
		///							{
		///								// check if Pin2 is really required or it is ok to delete it (nothing references it)
		///								if( bPin2Exists && !LB()[ nOid ].IsReferencedInHierarchy( nPin2Oid ) )
		///								{	// checking in the sub tree, to check across assoation use:
		///									// bool | Session.IsReferenced() | Checks if Oid is in use across all Parent and child associations,
		///									// this may touch a lot of objects
		///									// \sa bool Session.IsReference()
		///									bPin2Exists = false;
		///								}
		///							}
		///							if( bPin2Exists )
		///							{
		///								Session.Instance.DeleteObject( nPin2Oid );
		///							}
		///							</code>
		///							</pre>
		///	</remarks>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bPRet = false;

			if (prLog.Logger.IsDebugEnabled) prLog.Logger.DoLog("Starting GridPackageMap[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			try
			{
				bPRet = this.InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.IsReferencedInHierarchy(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
			finally
			{
				prLog.Logger.DoLog("GridPackageMap[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bPRet, this.OID);
			}
			return bPRet;
		}

		#endregion

		#region Undo

		void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(prRollback.UndoOperation operation)
		{
			// If only we limited our selves to one property for Undo via
			// the attribute we could simplify this code here.
			prRollback.UndoProperty prop = operation[0];
			// Only the first property of the undo operation is handled. The value written back is
			// whatever OnCustomUndo returns.
			prTypes.PropertyId currentPropertyId = prop.Id;
			object currentValue = prop.Value;

			switch ((prTypes.PropertyId)currentPropertyId)
			{
				default:
					// Allow the derived classes to override this method
					currentValue = OnCustomUndo(currentPropertyId, currentValue);
					break;
			}
			prop.Value = currentValue;
		}
#endregion


		#region Methods

		/// <summary>
		/// This method allows the caller to look for an object in any direction.
		/// When the caller does not know where the object is or where it will
		/// be created.
		/// </summary>
		/// <param name="nOid"> The Oid of the object to find.</param>
		/// <returns>
		/// An instance of an object that derives from IObject if it finds an
		/// object with that OID value, it returns NULL otherwise.
		/// </returns>
		public override prInterfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// Matches this object first, then lets the custom hook search further.
				if (this.OID == nOid)
				{
					return this;
				}
				prInterfaces.IObject oPRet = null;
				oPRet = OnInternalFindObject(nOid);
				return oPRet;
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.InternalFindObject(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// This method allows the caller to look for an object in any direction.
		/// When the caller does not know where the object is or where it will
		/// be created.
		/// </summary>
		/// <param name="nOid"> The Oid of the object to find.</param>
		/// <returns>
		/// An instance of an object that derives from IObject if it finds an
		/// object with that OID value, it returns NULL otherwise.
		/// </returns>
		public override prInterfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				prInterfaces.IObject oPRet = null;
				if (this.OID == nOid)
				{
					return this;
				}
				oPRet = OnInternalFindObjectDeep(nOid);
				return oPRet;
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.InternalFindObjectDeep(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// This method allows the caller to look for a server object in any direction.
		/// When the caller does not know where the server object is or where it will
		/// be created.
		/// </summary>
		/// <param name="nServerObjectId"> The Oid of the server object to find.</param>
		/// <returns>
		/// An instance of an object that derives from ServerObjectBase if it finds a
		/// server object with that OID value, it returns NULL otherwise.
		/// </returns>
		public override prInterfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				prInterfaces.IObject oPRet = null;
				oPRet = OnInternalFindServerObject(nServerObjectId);
				return oPRet;
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.InternalFindServerObject(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// This method allows the caller to find child server objects by traversing our association tree.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">
		/// A boolean value which determines if to include only loaded server object sets.  When this value is false
		/// the logic follows a very rigid set of rules to determine when to load a server object set.
		/// </param>
		/// <param name="nHierarchyLevel">
		/// Evaluated level based upon the number of hops going down the hierarchy.  Used to manage whether to 
		/// load a set of server objects.  When this value is zero (0) it indicates that this instance is the root
		/// Business Object.
		/// </param>
		/// <param name="dictServerObjects">
		/// A Dictionary&lt;ServerObjectBase, int&gt; indexed by ServerObjectBase containing each templated server object.
		/// </param>
		public override void InternalGetChildServerObjects(
			bool bOnlyIncludeLoaded,
			int nHierarchyLevel,
			Dictionary<BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Each step down the hierarchy adds one to the level passed to child lookups. The
				// caller's value is not changed, because it is passed by value.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.InternalGetChildServerObjects(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// This method allows the caller to find child sub objects by traversing our association tree.
		/// </summary>
		/// <param name="childObjects">
		/// A List&lt;IObject&gt; indexed by IObject containing each child sub object.
		/// </param>
		public override void InternalGetChildSubObjects(
			System.Collections.Generic.List<prInterfaces.IObject> childObjects)
		{
			try
			{
				// This object adds itself before its children, so the list is in parent-first
				// order.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.InternalGetChildSubObjects(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}

		/// <summary>
		/// This method allows the caller to determine whether a particular OID is used by any of the
		/// objects starting with this object and all objects associated with it.
		/// </summary>
		/// <param name="nOid"> The OID to be checked if in use.</param>
		/// <returns>
		/// A boolean value when returns true indicates that the OID is currently used by either
		/// this object or it is in use by one of its decendants.
		/// </returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// True when the OID is this object's own OID. Otherwise the hook decides.
				if (this.OID == nOid)
				{
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				// Write to Log
				prLog.Logger.DoLog("GridPackageMap.InternalIsReferencedInHierarchy(): Got exception!", prLog.Logger.LogLevel.Fatal, ex);
				// Rethrow the current Exception up to the client
				throw;
			}
		}
		#endregion
	}
}
