using System;

using System.ServiceModel;
using System.Net.Sockets;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

using ContractsData = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using ContractsDataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ContractsDataBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// This class represents a station.
	/// </summary>
	public sealed partial class Station : ServerObjectBase, IDownloadableDevice, IRestrictionTargetBase
	{

		#region Constructors
		/// <summary>
		/// <deprecated>This constructor only works when connecting to one SPI adapter. Please use StationProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.</deprecated>
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Station(ResourceIDs resourceId, Folder folder)
		{
			// These obsolete constructors do not call the session base constructor, so
			// SessionInstance comes from whatever the parameterless base sets up. That is why they
			// are limited to a single adapter.
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				// Every remote call in this file uses the same retry loop: ForceCheckAlive and
				// HandleCommunicationError take the counter by ref, so they can change how many
				// attempts remain. If all attempts end in communication faults without a break,
				// the loop just finishes and the scope is still committed, with no data loaded.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							// The station is created in the folder the caller passes; folder must
							// not be null because its OID is read before the remote call.
							// IsServiceAlive is set only after LoadData has returned.
							LoadData(GetChannel().CreateFromFolder_Int((int)resourceId, folder.OID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						// Communication faults and socket faults are handed to the helper for
						// another attempt; they are not rethrown here, so the counter the helper
						// leaves behind is what ends the retries.
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						// Any other exception is logged with the signature of this constructor and
						// rethrown unchanged. The using block then disposes the scope without
						// Commit having run.
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				// Commit runs only after the loop, so a rethrown non-communication exception skips
				// it. Reaching this point does not prove that the creation call succeeded.
				scope.Commit();
			}
		}

		/// <summary>
		/// <deprecated>This constructor only works when connecting to one SPI adapter. Please use Station(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.</deprecated>
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Station(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Station(ResourceIDs resourceId, string strName, string strUserText)
		{
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							// The temporary folder is looked up again on every attempt, inside the
							// try. A communication fault during that lookup is retried just like a
							// fault during creation.
							int nTempFolderOID = 0;
							// get temporary folder OID
							nTempFolderOID = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.Station).OID;
							// Creates the station in the temporary folder for Station objects,
							// using the given name and user text.
							LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, nTempFolderOID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// <deprecated>This constructor only works when connecting to one SPI adapter. Please use Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.</deprecated>
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Station(ResourceIDs resourceId, Folder folder, string strName, string strUserText)
		{
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							// Same as the temporary-folder overload with name and user text,
							// except that the caller's folder OID is used.
							LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, folder.OID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// <deprecated>This constructor only works when connecting to one SPI adapter. Please use Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.</deprecated>
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Station(ResourceIDs resourceId, Folder folder, string strName)
		{
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							// Creates the station with a name only; no user text is sent for this
							// overload.
							LoadData(GetChannel().CreateFromFolderWithName_Int((int)resourceId, folder.OID, strName));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// This constructor creates a new instance of Station in the database with resourceID ResourceID and in
		/// the temp folder.
		/// </summary>
		/// <param name="resourceId">The ResourceID of the new station, the corresponding name will be used for
		/// the new database entry as well.</param>
		/// <param name="session">The session to be used for management of object state, etc</param>
		public Station(ProxyBizTypes.ResourceIDs resourceId, ProxyArch.Session session)
			: base(session)
		{
			// Session-aware overloads pass the session to the base first, so SessionInstance is
			// set before the transaction scope is opened on it.
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							int nTempFolderOID = 0;
							// get temporary folder OID
							nTempFolderOID = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.Station).OID;
							// Uses the same remote operation as the folder overloads, but the
							// target is the temporary folder rather than a caller-supplied one.
							LoadData(GetChannel().CreateFromFolder_Int((int)resourceId, nTempFolderOID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Creates the station in the given folder under this session. The folder's OID is read
		/// inside the try, so a null folder fails as an ordinary exception: it is logged and
		/// rethrown, not retried.
		/// </summary>
		public Station(ProxyBizTypes.ResourceIDs resourceId, ProxyBiz.Folder folder, ProxyArch.Session session)
			: base(session)
		{
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							LoadData(GetChannel().CreateFromFolder_Int((int)resourceId, folder.OID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// This constructor creates a new instance of Station in the database with resourceID ResourceID and in
		/// the temp folder.
		/// </summary>
		/// <param name="resourceId">The ResourceID of the new station, the corresponding name will be used for
		/// the new database entry as well.</param>
		/// <param name="strName">The name of the new station.</param>
		/// <param name="strUserText">The user text of the new station.</param>
		/// <param name="session">The session to be used for management of object state, etc</param>
		public Station(ProxyBizTypes.ResourceIDs resourceId, string strName, string strUserText, ProxyArch.Session session)
			: base(session)
		{
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							int nTempFolderOID = 0;
							// get temporary folder OID
							nTempFolderOID = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.Station).OID;
							// Name and user text are passed to the server exactly as given.
							LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, nTempFolderOID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Folder, name and user text variant under an explicit session; the call is the same as
		/// the obsolete overload, and only the session source differs.
		/// </summary>
		public Station(ProxyBizTypes.ResourceIDs resourceId, ProxyBiz.Folder folder, string strName, string strUserText, ProxyArch.Session session)
			: base(session)
		{
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, folder.OID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// This constructor creates a new instance of Station in the database with resourceID ResourceID and in
		/// the given folder.
		/// </summary>
		/// <param name="resourceId">The ResourceID of the new station, the corresponding name will be used for
		/// the new database entry as well.</param>
		/// <param name="folder">The folder of the new station.</param>
		/// <param name="strName">The name of the new station.</param>
		/// <param name="session">The session to be used for management of object state, etc</param>
		public Station(ProxyBizTypes.ResourceIDs resourceId, ProxyBiz.Folder folder, string strName, ProxyArch.Session session)
			: base(session)
		{
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
				{
					try
					{
						// We are currently in an attempt to re-initialize and re-activate the service.
						// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
						// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
						// re-activate the service. This will prevent any recursive loops.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						else
						{
							// Named creation in the caller's folder under an explicit session.
							LoadData(GetChannel().CreateFromFolderWithName_Int((int)resourceId, folder.OID, strName));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Exception ex)
					{
						Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Station"/> class.
		/// </summary>
		/// <param name="nOid">OID of the Station to load</param>
		/// <param name="session">Session to use for Station</param>
		internal Station(int nOid, ProxyArch.Session session)
			: base(session)
		{
			// Loading by OID runs without a transaction scope, because nothing is created.
			Load(nOid);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Station"/> class.
		/// </summary>
		/// <param name="strPath">Path of the Station to load</param>
		/// <param name="session">Session to use for Station</param>
		internal Station(string strPath, ProxyArch.Session session)
			: base(session)
		{
			// Loading by path also runs without a transaction scope.
			Load(strPath);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Station"/> class.
		/// </summary>
		/// <param name="data">Station data</param>
		/// <param name="session">Session to use for Station</param>
		internal Station(ContractsDataBiz.Objects.Station data, ProxyArch.Session session)
			: base(session)
		{
			// Builds the proxy straight from data the caller already holds, so no remote call and
			// no retry are involved.
			LoadData(data);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Station"/> class.
		/// </summary>
		/// <param name="data">Station data</param>
		/// <param name="session">Session to use for Station</param>
		internal Station(ContractsDataArch.BaseClasses.NamedObjectBase data, ProxyArch.Session session)
			: base(session)
		{
			// This is a direct cast, so data that is not a Station contract throws
			// InvalidCastException here. LoadDataFromBase, by contrast, ignores such data.
			LoadData((ContractsDataBiz.Objects.Station)data);
		}

		#endregion Constructors
		#region Private Methods

		/// <summary>
		/// Loads this Station object
		/// </summary>
		/// <param name="nOid">OID providing a unique identifier for this Station.</param>
		private void Load(int nOid)
		{
			// If every attempt fails with a communication fault, the method returns normally and
			// the object stays unloaded. Only other exceptions reach the caller.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
			{
				try
				{
					// We are currently in an attempt to re-initialize and re-activate the service.
					// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
					// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
					// re-activate the service. This will prevent any recursive loops.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					else
					{
						// The method returns instead of breaking, because nothing needs to run
						// after a successful load.
						LoadData(GetChannel().LoadNi(nOid));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Exception ex)
				{
					// Unexpected errors are logged with this overload's signature and rethrown, so
					// the constructor fails.
					Logger.DoLog("Station.Load(int nOid): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}


		/// <summary>
		/// Loads this Station object
		/// </summary>
		/// <param name="strPath">Path providing a unique identifier for
		/// this Station.</param>
		private void Load(string strPath)
		{
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
			{
				try
				{
					// We are currently in an attempt to re-initialize and re-activate the service.
					// So we need to try to force ReliableChannelHelper.RecreatePerSessionChannel() to 
					// call ReliableChannelHelper.CheckAlive() and do nothing else and give it a chance to
					// re-activate the service. This will prevent any recursive loops.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					else
					{
						// Loads by path under the same retry rules as loading by OID.
						LoadData(GetChannel().LoadNi(strPath));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Exception ex)
				{
					Logger.DoLog("Station.Load(string strPath): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		#endregion

		#region LoadData

		/// <summary>
		/// This method loads the proxy object view properties from a data contract
		/// structure
		/// </summary>
		/// <param name="data">The input data "Station stucture" used to LoadData the
		/// data "station structure"</param>
		internal override void LoadDataFromBase(ContractsData.Architecture.BaseClasses.ObjectBase data)
		{
			// A safe cast: input that is null or not a Station contract is silently ignored and
			// leaves the current state unchanged.
			ContractsDataBiz.Objects.Station stationData = data as ContractsDataBiz.Objects.Station;

			if (stationData != null)
				LoadData(stationData);
		}


		#endregion
	}
}
