/*
 * Client-side proxy for a server-held Job: each instance mirrors one server object through the
 * IJob channel and keeps in local fields its primitive values, three lazily resolved references
 * and four change-tracked collections. Data arrives through LoadData, which runs after the
 * constructors, Load and Reload fetch a contract, and through the notification methods. Setters of
 * stored properties call the channel inside a TransactionScope, record the old value with the
 * RollbackManager, then update the field, so IUndo.Undo can swap it back. Collection event
 * handlers forward each edit to the channel. The Find and GetChild methods walk the same members
 * in a fixed order.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using DataContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using DataArchContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ServiceContracts = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using DataContractArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ProxyArchAttributes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ProxyArchBaseClasses = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;

using System.ComponentModel;
using System.Runtime.Serialization;
using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;
	/// <summary>
	/// Marked serializable and implementing IDeserializationCallback so that a deserialized Job can
	/// re-attach to a session. Every field declared here, including the collections and couplers,
	/// is part of the serialized state. OnDeserialization restores the session, cache entry and
	/// parent links once the graph is complete.
	/// </summary>
	[Serializable()]
	[ProxyArchAttributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
	public sealed class Job : ProxyArchBaseClasses.ServerObjectBase, IReferableNamedObject, IObject, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Stays null until the first LoadData creates it. Later loads reuse the same ListProxy and
		/// only sync its members, so handlers subscribed to it and callers holding it keep working.
		/// </summary>
		private ListProxy<RecipeElement> _fieldRecipes;
		/// <summary>
		/// _fieldSetup only caches the resolved proxy, while _fieldSetupId holds the OID actually
		/// referenced. A null cache with a loaded coupler means the Setup is referenced but not yet
		/// resolved. LoadData clears the cache whenever it sets the coupler.
		/// </summary>
		private Setup _fieldSetup;
		/// <summary>
		/// Readonly: the coupler instance is kept for the object's life and changed in place
		/// through SetOID. OID 0 is stored when the setter or Undo clears the reference.
		/// </summary>
		private readonly Architecture.Objects.Coupler _fieldSetupId = new Architecture.Objects.Coupler();
		/// <summary>
		/// Starts as "" rather than null.
		/// </summary>
		private string _fieldOptimizerID = "";
		/// <summary>
		/// Holds the default DateTime until LoadData copies the server value. The other writers are
		/// the OptDate setter, update notifications and Undo.
		/// </summary>
		private DateTime _fieldOptDate;
		/// <summary>
		/// Maps shared Component server proxies to ComponentMaxSetupCount sub-objects. LoadData
		/// resolves keys with GetOrCreateServer and values with GetOrCreateNonserver under the
		/// Job_m_spCompMaxSetupCounts association, so the values belong to this dictionary while
		/// the keys do not.
		/// </summary>
		private DictionaryProxy<Component, ComponentMaxSetupCount> _fieldCompMaxSetupCounts;
		/// <summary>
		/// Inventory and, below, Restriction use the same cache-plus-coupler pairing as Setup, with
		/// the same lazy resolution, setter ordering and Undo handling.
		/// </summary>
		private Inventory _fieldInventory;
		private readonly Architecture.Objects.Coupler _fieldInventoryId = new Architecture.Objects.Coupler();
		private OptRestrictions _fieldRestriction;
		private readonly Architecture.Objects.Coupler _fieldRestrictionId = new Architecture.Objects.Coupler();
		/// <summary>
		/// Comment texts keyed by int. Each entry also carries a record key from the server.
		/// LoadData compares that record key with the incoming data to decide whether an entry
		/// under an existing key has to be replaced.
		/// </summary>
		private DictionaryProxy<int, string> _fieldComments;
		/// <summary>
		/// Carries a bit-coded settings word. This class stores and forwards the whole int and
		/// never looks at single bits.
		/// </summary>
		private int _fieldLineControlDownloadSettings = 0;
		/// <summary>
		/// Ordered list handled exactly like _fieldRecipes, including swap and move forwarding for
		/// non-resource objects.
		/// </summary>
		private ListProxy<ExternalLink> _fieldExternalLinks;

		/// <summary>
		/// Returns this same instance typed as its NamedObjectBase base class. It is marked
		/// Model(false) like the server-computed properties further down, whereas the stored
		/// properties carry Model(true).
		/// </summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
		public ProxyArchBaseClasses.NamedObjectBase AsNamedObjectBase
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Runs once the whole object graph has been deserialized. The session is set first because
		/// the cache registration below reads _session. A resource object is then added to that
		/// session's cache as a static object under its OID, and finally the parent links are
		/// restored.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticObject(OID, this);
			}
			SetParentsAfterDeserialization();
		}

	/// <summary>
	/// Obsolete constructor creating a new Job in the temporary job folder.
	/// </summary>
	[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Job(ProxyArch.Session session) if you are connecting to more than one adapter.")]
	public Job()
	{
		//TransactionScope block
		using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
		{
			//TimeBasedReliability block
			int retryCount = 0;
			// Retry loop shared by the constructors, loads and setters. While the session reports
			// the service down and is not initializing, ForceCheckAlive tries to reconnect instead
			// of calling; otherwise the remote call runs and success breaks out. retryCount
			// changes only inside the helpers that take it by ref. The loop therefore ends on
			// success, on a rethrown non-communication exception, or once those helpers raise
			// retryCount to MaxNumberOfRetryAttempts.
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//Check Connection
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						//try to re-establish connection
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{
						// With no folder supplied, the new job goes into the session's temporary
						// folder for Job objects. Only that folder's OID is sent to the server.
						int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Job).OID;

						// The server creates the job and returns its data contract. LoadData then
						// sets the OID, registers this instance in the session cache and builds
						// all collections from that contract.
						DataContracts.Job job = GetChannel().CreateFromFolder(folderOid);
						LoadData(job);
							// Marks the connection healthy after a successful round trip, so the
							// next operation on this session skips the reconnect branch.
							SessionInstance.IsServiceAlive = true;
						break;//Success End loop
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					// Communication and socket failures go to the helper with retryCount passed by
					// ref. The loop then repeats and passes through the connection check again
					// before retrying the creation.
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

				}
				catch (Exception ex)
				{
						// Any other exception is logged and rethrown unchanged. Leaving the using
						// block that way disposes the scope without Commit.
						Logger.DoLog("Job(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
			// Reached after a successful creation. It is also reached when the retry limit ends
			// the loop without an exception; in that case LoadData was not called.
			scope.Commit();
		}
	}

		/// <summary>
		/// Obsolete constructor creating a new Job in the given folder.
		/// </summary>
		/// <param name="folder">Folder</param>
	[Obsolete("This constructor only works when connecting to one SPI adapter. Please use JobProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
				public Job(Folder folder)
				{
					//TransactionScope block
					using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
					{
						//TimeBasedReliability block
						int retryCount = 0;
						// Same flow as the parameterless constructor, except that the job is
						// created in the caller's folder. A null folder fails at folder.OID with a
						// NullReferenceException, which the general catch logs and rethrows.
						while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								//Check Connection
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									//try to re-establish connection
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
			DataContracts.Job job = GetChannel().CreateFromFolder(folder.OID);
										LoadData(job);
												SessionInstance.IsServiceAlive = true;
									break;//Success End loop
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException se)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

							}
							catch (Exception ex)
							{
										Logger.DoLog("Job(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.ERROR, ex);
								throw;
							}
						}
						scope.Commit();
					}
				}

		/// <summary>
		/// Obsolete constructor creating a new Job in the temporary job folder.
		/// </summary>
		/// <param name="strName">The name</param>
		/// <param name="strUserText">The user text string</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Job(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Job(string strName, string strUserText)
		{
		//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				//TimeBasedReliability block
				int retryCount = 0;
				// Creates the job in the temporary job folder like the parameterless constructor,
				// but passes the name and user text in the same creation call.
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//Check Connection
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							//try to re-establish connection
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						}
						else
						{
							int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Job).OID;

							// Both strings are sent as given; no null or length check happens on
							// this side.
							DataContracts.Job job = GetChannel().CreateFromFolderWithNameUserText(folderOid, strName, strUserText);
							LoadData(job);
							SessionInstance.IsServiceAlive = true;
							break;//Success End loop
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

					}
					catch (Exception ex)
					{
						Logger.DoLog("Job(string strName,string strUserText): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Obsolete constructor creating a new Job in the given folder.
		/// </summary>
		/// <param name="folder">Folder</param>
		/// <param name="strName">The name</param>
		/// <param name="strUserText">The user text string</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Job(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
				public Job(Folder folder, string strName, string strUserText)
				{
		//TransactionScope block
					using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
					{
						//TimeBasedReliability block
						int retryCount = 0;
						// Combines a caller-chosen folder with name and user text in one
						// CreateFromFolderWithNameUserText call. Error handling and commit work as
						// in the other constructors.
						while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								//Check Connection
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									//try to re-establish connection
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
			DataContracts.Job job = GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText);
										LoadData(job);
												SessionInstance.IsServiceAlive = true;
									break;//Success End loop
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException se)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

							}
							catch (Exception ex)
							{
										Logger.DoLog("Job(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.ERROR, ex);
								throw;
							}
						}
						scope.Commit();
					}
				}

		/// <summary>
		/// Obsolete constructor creating a new Job in the given folder.
		/// </summary>
		/// <param name="folder">Folder</param>
		/// <param name="strName">The name</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Job(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
				public Job(Folder folder, string strName)
				{
		//TransactionScope block
					using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
					{
						//TimeBasedReliability block
						int retryCount = 0;
						// Folder plus name only: CreateFromFolderWithName receives no user text.
						while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								//Check Connection
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									//try to re-establish connection
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
			DataContracts.Job job = GetChannel().CreateFromFolderWithName(folder.OID, strName);
										LoadData(job);
												SessionInstance.IsServiceAlive = true;
									break;//Success End loop
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException se)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

							}
							catch (Exception ex)
							{
										Logger.DoLog("Job(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.ERROR, ex);
								throw;
							}
						}
						scope.Commit();
					}
				}
		/// <summary>
		/// Session-taking counterpart of the parameterless constructor. The session goes to the
		/// base constructor before this body runs, and everything below (temporary folder, channel,
		/// transaction) is reached through SessionInstance.
		/// </summary>
		public Job(ProxyArch.Session session ) : base (session)
	{
		//TransactionScope block
		using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
		{
			//TimeBasedReliability block
			int retryCount = 0;
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//Check Connection
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						//try to re-establish connection
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{
						int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Job).OID;

						DataContracts.Job job = GetChannel().CreateFromFolder(folderOid);
						LoadData(job);
							SessionInstance.IsServiceAlive = true;
						break;//Success End loop
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

				}
				catch (Exception ex)
				{
						Logger.DoLog("Job(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
			scope.Commit();
		}
	}
	/// <summary>
	/// Session-taking counterpart of Job(Folder). The folder is not checked against the session
	/// before its OID is sent.
	/// </summary>
	public Job(Folder folder, ProxyArch.Session session ) : base (session)
				{
					//TransactionScope block
					using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
					{
						//TimeBasedReliability block
						int retryCount = 0;
						while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								//Check Connection
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									//try to re-establish connection
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
			DataContracts.Job job = GetChannel().CreateFromFolder(folder.OID);
										LoadData(job);
												SessionInstance.IsServiceAlive = true;
									break;//Success End loop
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException se)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

							}
							catch (Exception ex)
							{
										Logger.DoLog("Job(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
								throw;
							}
						}
						scope.Commit();
					}
				}
	/// <summary>
	/// Session-taking counterpart of Job(string, string). It creates the job in the temporary job
	/// folder obtained through SessionInstance.
	/// </summary>
	public Job(string strName, string strUserText, ProxyArch.Session session ) : base (session)
		{
		//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				//TimeBasedReliability block
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//Check Connection
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							//try to re-establish connection
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						}
						else
						{
							int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Job).OID;

							DataContracts.Job job = GetChannel().CreateFromFolderWithNameUserText(folderOid, strName, strUserText);
							LoadData(job);
							SessionInstance.IsServiceAlive = true;
							break;//Success End loop
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

					}
					catch (Exception ex)
					{
						Logger.DoLog("Job(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}
	/// <summary>
	/// Session-taking counterpart of Job(Folder, string, string), with the same single creation
	/// call and commit after the loop.
	/// </summary>
	public Job(Folder folder, string strName, string strUserText, ProxyArch.Session session ) : base (session)
				{
		//TransactionScope block
					using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
					{
						//TimeBasedReliability block
						int retryCount = 0;
						while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								//Check Connection
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									//try to re-establish connection
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
			DataContracts.Job job = GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText);
										LoadData(job);
												SessionInstance.IsServiceAlive = true;
									break;//Success End loop
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException se)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

							}
							catch (Exception ex)
							{
										Logger.DoLog("Job(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
								throw;
							}
						}
						scope.Commit();
					}
				}
	/// <summary>
	/// Session-taking counterpart of Job(Folder, string).
	/// </summary>
	public Job(Folder folder, string strName, ProxyArch.Session session ) : base (session)
				{
		//TransactionScope block
					using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
					{
						//TimeBasedReliability block
						int retryCount = 0;
						while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								//Check Connection
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									//try to re-establish connection
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
			DataContracts.Job job = GetChannel().CreateFromFolderWithName(folder.OID, strName);
										LoadData(job);
												SessionInstance.IsServiceAlive = true;
									break;//Success End loop
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException se)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

							}
							catch (Exception ex)
							{
										Logger.DoLog("Job(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
								throw;
							}
						}
						scope.Commit();
					}
				}

		/// <summary>
		/// Instantiates a new instance of the Job class.
		/// </summary>
		/// <param name="nOid">Long id of object</param>
		internal Job(int nOid, ProxyArch.Session session) : base(session)
		{
			// Fetches an existing job by OID. Unlike the creating constructors, it opens no
			// transaction scope, since it only reads.
			Load(nOid);
		}
		/// <summary>
		/// Instantiates a new instance of the Job class.
		/// </summary>
		/// <param name="strPath">Path to object in hierarchy</param>
		internal Job(string strPath, ProxyArch.Session session) : base(session)
		{
			// Fetches by hierarchy path through the string overload of LoadNi.
			Load(strPath);
		}

		/// <summary>
		/// Instantiates a new instance of the Job class.
		/// </summary>
		/// <param name="data">Server data of the object</param>
		internal Job(DataContracts.Job data, ProxyArch.Session session) : base(session)
		{
			// Builds the proxy from a contract already at hand, with no server call.
			LoadData(data);
		}

		/// <summary>
		/// Instantiates a new instance of the Job class.
		/// </summary>
		/// <param name="data">Server data of the object</param>
		internal Job(DataArchContracts.BaseClasses.NamedObjectBase data, ProxyArch.Session session) : base(session)
		{
			// The hard cast throws InvalidCastException for a contract of another type, whereas
			// LoadDataFromBase ignores such data.
			LoadData((DataContracts.Job)data);
		}

		/// <summary>
		/// Gets object from server and loads its data into this Job object.
		/// </summary>
		/// <param name="nOid">Long id of object</param>
		private void Load(int nOid)
		{
			//TimeBasedReliability block
			int retryCount = 0;
			// Same retry loop as the constructors, but it returns on success. If the retries run
			// out, the method returns normally and no data has been loaded.
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//Check Connection
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						//try to re-establish connection
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{
						// LoadNi returns the job's data contract for the OID; all proxy-side work
						// is left to LoadData.
						DataContracts.Job data = GetChannel().LoadNi(nOid);
				LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return; //Success, function over
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

				}
				catch (Exception ex)
				{
					Logger.DoLog("Job.Load(int nOid): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Gets object from server and loads its data into this Job object.
		/// </summary>
		/// <param name="strPath">Path to object in hierarchy</param>
		private void Load(string strPath)
		{
			//TimeBasedReliability block
			int retryCount = 0;
			// Path-based twin of Load(int). Retry and error handling are the same; only the lookup
			// key differs.
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//Check Connection
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						//try to re-establish connection
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{
						DataContracts.Job data = GetChannel().LoadNi(strPath);
				LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return; //Success, function over
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

				}
				catch (Exception ex)
				{
					Logger.DoLog("Job.Load(string strPath): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Called by base-class code that holds an untyped contract. The as-cast turns data of
		/// another type, or null, into a silent no-op.
		/// </summary>
		internal override void LoadDataFromBase(DataArchContracts.BaseClasses.ObjectBase data)
		{
			DataContracts.Job dataThis = data as DataContracts.Job;
			if (dataThis != null)
			{
				LoadData(dataThis);
			}
		}

		internal void LoadData(DataContracts.Job data)
		{
			// The whole load runs under LockObject, so two loads of the same instance cannot
			// interleave their field and collection updates.
			lock (LockObject)
			{
					// Logged at every load, before the resource-object shortcut below.
					Logger.DoLog("Loading Job with OID: {0}", data.OID);
				// A resource object is loaded only once: after IsLoaded is set, further loads
				// return here with no change. Other objects are loaded in full every time.
				if (IsLoaded && IsResourceObject)
					return;

				// IsLoaded stays false until the last step, so an exception part-way leaves the
				// object marked as not loaded.
				IsLoaded = false;

				// A negative OID is replaced by its entry in the session's MapOids when one
				// exists. The contract itself is changed, so later readers of data see the mapped
				// OID. Without an entry the negative OID stays. Example: with MapOids mapping -3
				// to 1200, a contract with OID -3 loads as OID 1200.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
		
				// The OID is fixed and the instance registered before any property or collection
				// is touched, so everything below works with the final, possibly remapped OID.
				SetOid(data.OID);
				SessionInstance.ObjectCache.AddNamedObject(OID, this);//Prevents overwriting current object with another of the same OID.

				//Load Properties
				_fieldOptimizerID = data.OptimizerID;
				// These primitive assignments bypass the setters, so loading makes no server calls
				// and records nothing with the RollbackManager.
				_fieldOptDate = data.OptDate;
				_fieldLineControlDownloadSettings = data.LineControlDownloadSettings;
				// base.LoadData runs after the primitives above and before the collections below,
				// loading the base-class fields from the same contract.
				base.LoadData(data);

				//Load Collections
				if (_fieldRecipes == null)
				{
					//Create new collection
					if (IsResourceObject)
						_fieldRecipes = new ListProxy<RecipeElement>(SessionInstance, this, false, false);
					else
					{
						// Non-resource collections get the association id plus handlers that
						// forward each user edit to the server. Resource collections get neither,
						// so editing them triggers no server call from this class.
						_fieldRecipes = new ListProxy<RecipeElement>(SessionInstance, this,
							AssociationId.Job_m_spRecipes, false ,false);
						_fieldRecipes.ListAdding += new ListChangeEvent(OnRecipesAdding);
						_fieldRecipes.ListRemoving += new ListChangeEvent(OnRecipesRemoving);
						_fieldRecipes.ListClearing += new ListChangeEvent(OnRecipesClearing);
				
				
				
						_fieldRecipes.ListSwapping += new ListChangeEvent(OnRecipesSwapping);
						_fieldRecipes.ListMoving += new ListChangeEvent(OnRecipesMoving);
					}
				
					// First load: each server element becomes a RecipeElement owned by this list
					// under Job_m_spRecipes and is added in server order. A null Recipes leaves
					// the new list empty.
					if (data.Recipes != null)
					{
						foreach (DataContracts.RecipeElement serverObjectData in data.Recipes)
						{
							RecipeElement nsObject = null;
							nsObject = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.RecipeElement, RecipeElement>(SessionInstance, serverObjectData, _fieldRecipes, AssociationId.Job_m_spRecipes, false);
							_fieldRecipes.AddInternal(nsObject, -1);
						}
					}
				}
				else //Load into existing collection:
				{
					// Later loads sync instead of rebuilding. GetNewIndexesAndObjects returns the
					// proxies not yet in the list, keyed by position in the incoming data; those
					// are refreshed with their element's data. Every other position is resolved
					// through GetOrCreateNonserver, and the list assembled in server order goes to
					// SyncInternal. Example: with three incoming elements where only position 1 is
					// new, positions 0 and 2 are looked up and position 1 is taken from the
					// dictionary.
					if (data.Recipes != null)
					{
						//Determine which items need to be added/updated/removed:
						Dictionary<int, RecipeElement> dictObjectsToAdd = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetNewIndexesAndObjects(_fieldRecipes, data.Recipes);
						List<RecipeElement> listNewMembership = new List<RecipeElement>(data.Recipes.Count);
						// i is the position within data.Recipes. It must advance for every
						// element, new or not, to stay aligned with the dictionary's keys.
						int i = 0;
						foreach (DataContracts.RecipeElement serverObjectData in data.Recipes)
						{
							RecipeElement nsObject = null;
							if (dictObjectsToAdd.ContainsKey(i))
							{
								//This object is to be added, but first update it with data.
								nsObject = dictObjectsToAdd[i];
								nsObject.LoadData(serverObjectData);
							}
							else
							{
								//This object is already in the list.  Get it for the update
								nsObject = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.RecipeElement, RecipeElement>(SessionInstance, serverObjectData, _fieldRecipes, AssociationId.Job_m_spRecipes, false) ;
							}
							listNewMembership.Add(nsObject);
							i++;
						}
						//Do work:
						_fieldRecipes.SyncInternal(listNewMembership);
					}
					else
					{
						// A null Recipes in the contract empties the local list.
						_fieldRecipes.ClearInternal();
					}
			}

			//Begin Couplers and References
			_fieldSetupId.SetOID(data.Setup, SessionInstance);
			_fieldSetup = null; 

			//Load Collections
			if (_fieldCompMaxSetupCounts == null)
			{
				// Both branches pass this one-element flag list to the DictionaryProxy
				// constructor; Comments builds an identical list below.
				List<bool> miscFlags =  new List<bool>();
				miscFlags.Add(false);
				//Create new collection
				if (IsResourceObject)
					_fieldCompMaxSetupCounts = new DictionaryProxy<Component, ComponentMaxSetupCount>(SessionInstance, this, false, miscFlags);
				else
				{
					_fieldCompMaxSetupCounts = new DictionaryProxy<Component, ComponentMaxSetupCount>(SessionInstance, this, 
						AssociationId.Job_m_spCompMaxSetupCounts, false , miscFlags);
					_fieldCompMaxSetupCounts.DictionaryAdding += new DictionaryChangeEvent(OnCompMaxSetupCountsAdding);
					_fieldCompMaxSetupCounts.DictionaryRemoving += new DictionaryChangeEvent(OnCompMaxSetupCountsRemoving);
					_fieldCompMaxSetupCounts.DictionaryClearing += new DictionaryChangeEvent(OnCompMaxSetupCountsClearing);
				}
			
				if (data.CompMaxSetupCounts != null)
				{
					// Keys are resolved as shared server objects and values as non-server objects
					// owned by this dictionary. The casts expect the helpers to return these exact
					// proxy types.
					foreach (KeyValuePair<DataContracts.Component, DataContracts.ComponentMaxSetupCount> element in data.CompMaxSetupCounts)
					{
				DataContracts.Component rawKey = (DataContracts.Component)element.Key;
						Component key = (Component)ProxyArch.ObjectInstanceHelper.GetOrCreateServer<DataContracts.Component, Component>(SessionInstance, rawKey);

				DataContracts.ComponentMaxSetupCount rawValue = (DataContracts.ComponentMaxSetupCount)element.Value;
						ComponentMaxSetupCount val = (ComponentMaxSetupCount)ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.ComponentMaxSetupCount,ComponentMaxSetupCount>(SessionInstance, rawValue, _fieldCompMaxSetupCounts, AssociationId.Job_m_spCompMaxSetupCounts, false);
						_fieldCompMaxSetupCounts.AddInternal(key, val, -1);
					}
				}
			}
			else //Load into existing collection.
			{
				// Later loads reconcile in three steps. First, CollectionHelper collects the keys
				// to delete before anything changes. Next, each incoming pair is added when its
				// key is new, or replaced when the key maps to a different value instance.
				// Finally, the collected keys are removed. Example: local {A:x, B:y} and incoming
				// {B:z, C:w}, with the helper reporting A: B is replaced by z, C is added and A is
				// removed.
				if (data.CompMaxSetupCounts != null)
				{
				//RemoveItems
				List<Component> itemsToBeRemovedDictionary = CollectionHelper.GetItemsToBeRemoved(ref _fieldCompMaxSetupCounts, data.CompMaxSetupCounts);
				
					foreach (KeyValuePair<DataContracts.Component, DataContracts.ComponentMaxSetupCount> element in data.CompMaxSetupCounts)
					{
						DataContracts.Component rawKey = (DataContracts.Component)element.Key;
						Component key = (Component)ProxyArch.ObjectInstanceHelper.GetOrCreateServer<DataContracts.Component, Component>(SessionInstance, rawKey);
						DataContracts.ComponentMaxSetupCount rawValue = (DataContracts.ComponentMaxSetupCount)element.Value;
						ComponentMaxSetupCount val = (ComponentMaxSetupCount)ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.ComponentMaxSetupCount,ComponentMaxSetupCount>(SessionInstance, rawValue, _fieldCompMaxSetupCounts, AssociationId.Job_m_spCompMaxSetupCounts, false);
						// A new key is added; an existing key whose value object differs from the
						// incoming one has its entry replaced.
						if (!_fieldCompMaxSetupCounts.ContainsKey(key))
						{
							_fieldCompMaxSetupCounts.AddInternal(key, val, -1);
						}
						else if (!ReferenceEquals(_fieldCompMaxSetupCounts[key], val))
						{
							_fieldCompMaxSetupCounts.RemoveInternal(key);
							_fieldCompMaxSetupCounts.AddInternal(key, val, -1);
						}
					}
				
				foreach(Component ob in itemsToBeRemovedDictionary)
				{
					_fieldCompMaxSetupCounts.RemoveInternal(ob);
				}
				}
				else
				{
					// A null CompMaxSetupCounts clears the dictionary.
					_fieldCompMaxSetupCounts.ClearInternal();
				}
			}

			//Begin Couplers and References
			_fieldInventoryId.SetOID(data.Inventory, SessionInstance);
			_fieldInventory = null; 
			_fieldRestrictionId.SetOID(data.Restriction, SessionInstance);
			_fieldRestriction = null; 

			//Load Collections
			if (_fieldComments == null)
			{
				List<bool> miscFlags =  new List<bool>();
				miscFlags.Add(false);
				//Create new collection
				if (IsResourceObject)
					_fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, miscFlags);
				else
				{
					_fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, 
						AssociationId.Job_m_spComments, false , miscFlags);
					_fieldComments.DictionaryAdding += new DictionaryChangeEvent(OnCommentsAdding);
					_fieldComments.DictionaryRemoving += new DictionaryChangeEvent(OnCommentsRemoving);
					_fieldComments.DictionaryClearing += new DictionaryChangeEvent(OnCommentsClearing);
				}
			
				// Comments_CR maps each key to a pair of record key and text. The record key is
				// passed where the other collections pass -1, tying each entry to its server
				// record.
				if (data.Comments_CR != null)
				{
					foreach (KeyValuePair<int,KeyValuePair<int,string>> element in data.Comments_CR)
					{
						int key = (int)element.Key;
						int rkey = key;
						string val = element.Value.Value;
						int rrecordKey = element.Value.Key;
						string rval = val;
						_fieldComments.AddInternal(rkey, rval, rrecordKey);
					}
				}
			}
			else //Load into existing collection.
			{
				if (data.Comments_CR != null)
				{
				//RemoveItems
				List<int> itemsToBeRemovedDictionary = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
				
					foreach (KeyValuePair<int,KeyValuePair<int,string>> element in data.Comments_CR)
					{
						int key = (int)element.Key;
						int rkey = key;
						string val = element.Value.Value;
						int rrecordKey = element.Value.Key;
						string rval = val;
						// An entry is touched only when this exact key and record key pair is not
						// present locally. If the key exists under another record key, the old
						// entry is removed and the key is taken off the pending removals, so the
						// final loop cannot delete the entry just added. Example: local key 5 has
						// record 10 and incoming key 5 has record 11. Key 5 is removed, dropped
						// from the removal list, and re-added with record 11's text.
						if (!_fieldComments.ContainsCollectionRecord(rkey, rrecordKey))
						{
							if (_fieldComments.ContainsKey(rkey))
							{
								_fieldComments.RemoveInternal(rkey);
								itemsToBeRemovedDictionary.Remove(rkey);
							}
							_fieldComments.AddInternal(rkey, rval, rrecordKey);
						}
					}
				
				// Only keys the helper reported as stale, and that were not re-added above, are
				// removed here.
				foreach(int ob in itemsToBeRemovedDictionary)
				{
					_fieldComments.RemoveInternal(ob);
				}
				}
				else
				{
					// A null Comments_CR clears the dictionary.
					_fieldComments.ClearInternal();
				}
			}
					// ExternalLinks repeats the Recipes pattern: creation with handlers for
					// non-resource objects, then either a first fill or a position-based sync on
					// later loads.
					if (_fieldExternalLinks == null)
					{
						//Create new collection
						if (IsResourceObject)
							_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
						else
						{
							_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this,
								AssociationId.Job_m_spExternalLinks, false ,false);
							_fieldExternalLinks.ListAdding += new ListChangeEvent(OnExternalLinksAdding);
							_fieldExternalLinks.ListRemoving += new ListChangeEvent(OnExternalLinksRemoving);
							_fieldExternalLinks.ListClearing += new ListChangeEvent(OnExternalLinksClearing);
				
				
				
							_fieldExternalLinks.ListSwapping += new ListChangeEvent(OnExternalLinksSwapping);
							_fieldExternalLinks.ListMoving += new ListChangeEvent(OnExternalLinksMoving);
						}
				
						if (data.ExternalLinks != null)
						{
							foreach (DataContracts.ExternalLink serverObjectData in data.ExternalLinks)
							{
								ExternalLink nsObject = null;
								nsObject = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.ExternalLink, ExternalLink>(SessionInstance, serverObjectData, _fieldExternalLinks, AssociationId.Job_m_spExternalLinks, false);
								_fieldExternalLinks.AddInternal(nsObject, -1);
							}
						}
					}
					else //Load into existing collection:
					{
						if (data.ExternalLinks != null)
						{
							//Determine which items need to be added/updated/removed:
							Dictionary<int, ExternalLink> dictObjectsToAdd = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);
							List<ExternalLink> listNewMembership = new List<ExternalLink>(data.ExternalLinks.Count);
							int i = 0;
							foreach (DataContracts.ExternalLink serverObjectData in data.ExternalLinks)
							{
								ExternalLink nsObject = null;
								if (dictObjectsToAdd.ContainsKey(i))
								{
									//This object is to be added, but first update it with data.
									nsObject = dictObjectsToAdd[i];
									nsObject.LoadData(serverObjectData);
								}
								else
								{
									//This object is already in the list.  Get it for the update
									nsObject = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.ExternalLink, ExternalLink>(SessionInstance, serverObjectData, _fieldExternalLinks, AssociationId.Job_m_spExternalLinks, false) ;
								}
								listNewMembership.Add(nsObject);
								i++;
							}
							//Do work:
							_fieldExternalLinks.SyncInternal(listNewMembership);
						}
						else
						{
							// A null ExternalLinks empties the local list.
							_fieldExternalLinks.ClearInternal();
						}
				}

				//Update object type
		UpdateObjectType(ObjectType.Job);

				// OnLoadDataComplete runs while IsLoaded is still false, so the hook sees the
				// object as not yet loaded.
				OnLoadDataComplete(data);

				//Set IsLoaded to true after loading
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Reloads the internal state of this proxy from the server data.
		/// </summary>
		public override void Reload()
		{
			//TimeBasedReliability block
			int retryCount = 0;
			// Refetches by the current OID and hands the result to LoadData. For a resource object
			// that is already loaded, LoadData leaves everything as it was.
			while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					//Check Connection
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						//try to re-establish connection
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
					}
					else
					{
						DataContracts.Job data = GetChannel().LoadNi(OID);
				LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return; //Success, function over
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

				}
				catch (Exception ex)
				{
					Logger.DoLog("Job.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		//AddHandlers
		private int OnRecipesAdding(object sender, ListChangeArgs args)
		{
			// Returns -1; among the handlers, only OnCommentsAdding returns a value obtained from
			// the server.
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
			// Rejects an item from another session before the server call. The server then
			// receives only the job's OID and the item's OID.
			ValidateObjectSessionInstances(args.Item);
			GetChannel().RecipesAdd(OID,((RecipeElement)args.Item).OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
	
		//RemoveHandlers
		private int OnRecipesRemoving(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
			// The server removes by position. The index is read from the live Recipes list, which
			// relies on the item still being in it while the removing event is handled.
			GetChannel().RecipesRemove(OID,Recipes.IndexOf((RecipeElement)args.Item));
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		//ClearHandlers
		private int OnRecipesClearing(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		// Clears the whole list on the server in one call.
		GetChannel().RecipesClear(OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
	
		/// <summary>
		/// Value1 and Value2 from the event arguments are forwarded unchanged, with the same
		/// transaction handling as the other handlers.
		/// </summary>
		private int OnRecipesSwapping(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		GetChannel().RecipesSwap(OID, args.Value1, args.Value2);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		/// <summary>
		/// Move forwards the same two event values as swap, through RecipesMove.
		/// </summary>
		private int OnRecipesMoving(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		 GetChannel().RecipesMove(OID, args.Value1,args.Value2);
			scope.Commit();
			}
			return newSubObjOid;
		}
		//AddHandlers
		private int OnCompMaxSetupCountsAdding(object sender, DictionaryChangeArgs args)
		{
			// Both key and value are checked against this session, and then only their OIDs are
			// sent. The value sub-object must therefore already have an OID when the event fires.
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Key);
				ValidateObjectSessionInstances(args.Value);
				GetChannel().CompMaxSetupCountsAdd(OID, ((Component)args.Key).OID, ((ComponentMaxSetupCount)args.Value).OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
	
		//RemoveHandlers
		private int OnCompMaxSetupCountsRemoving(object sender, DictionaryChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
			// Removal is by key: only the Component's OID is sent.
			GetChannel().CompMaxSetupCountsRemove(OID, ((Component)args.Key).OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		//ClearHandlers
		private int OnCompMaxSetupCountsClearing(object sender, DictionaryChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		GetChannel().CompMaxSetupCountsClear(OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		//AddHandlers
		private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
			// Unlike the other handlers, this one returns what CommentsAdd2 returns, handing the
			// server's result for the new comment back to whoever raised the event.
			newSubObjOid = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
			scope.Commit();
			}
			return newSubObjOid;
		}
	
		//RemoveHandlers
		private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
			// Removal sends only the int key; the record key is not involved.
			GetChannel().CommentsRemove(OID, (int)args.Key);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		//ClearHandlers
		private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		GetChannel().CommentsClear(OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		//AddHandlers
		private int OnExternalLinksAdding(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
			// Same session check and OID-only call as recipe adds.
			ValidateObjectSessionInstances(args.Item);
			GetChannel().ExternalLinksAdd(OID,((ExternalLink)args.Item).OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
	
		//RemoveHandlers
		private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
			// As with recipes, the server removes by the item's current index in ExternalLinks.
			GetChannel().ExternalLinksRemove(OID,ExternalLinks.IndexOf((ExternalLink)args.Item));
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		//ClearHandlers
		private int OnExternalLinksClearing(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		GetChannel().ExternalLinksClear(OID);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
	
		private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		// Swap and move for external links forward the event's two values unchanged.
		GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
			scope.Commit();
			}
			return newSubObjOid;
		}
		
		private int OnExternalLinksMoving(object sender, ListChangeArgs args)
		{
			int newSubObjOid = -1;
			//TransactionScope block
			using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
			{
		 GetChannel().ExternalLinksMove(OID, args.Value1,args.Value2);
			scope.Commit();
			}
			return newSubObjOid;
		}

		/// <summary>
		/// Getter only: callers edit the returned ListProxy, and for non-resource jobs its events
		/// reach the handlers above. It is null until the first LoadData.
		/// </summary>
		[Documentation("Contains a list of recipes in a Job.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("RecipeElement", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Collection)]
		public ListProxy<RecipeElement> Recipes
		{
			get
			{
				return _fieldRecipes;
			}
			
		}

		[Documentation("Links to relevant Setup object, which describes the equipment needed to produce boards in a job.  Use this type of link to maintain a live connection to a Setup.Note: The 'Start' Setup object, associated with a Job, is an object from which an optimizer reads the configuration information about equipment available to produce a board or boards based on the stations in the line.  The Result Setup, associated with a Recipe, is the object to which an optimizer writes optimized equipment configuration information.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[ProxyArchAttributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Coupler)]
		public ProxyBiz.Setup Setup
		{
			// Lazy read: when the cache is null after a load, notification or Undo, the proxy is
			// resolved from the coupler and cached. With no loaded coupler the result is null.
			// Errors are logged and rethrown.
			get
			{
				try
				{
					if (_fieldSetup == null)
					{
						if (_fieldSetupId.IsLoaded)
						{
							_fieldSetup =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Setup>(SessionInstance, _fieldSetupId);
						}
					}

					return _fieldSetup;
				}
				catch (Exception ex)
				{
					Logger.DoLog("Job:ProxyBiz.Setup Setup: Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
			set
			{
				// No-op when the cached proxy equals the new value, or when nothing is referenced
				// and null is assigned. A value matching a reference that has not been resolved
				// yet is not caught here and still goes to the server.
				if ((_fieldSetup != null && _fieldSetup.Equals(value)) || (!_fieldSetupId.IsLoaded && value == null))
					return;

				// Rejects a Setup belonging to another session before the transaction starts.
				ValidateObjectSessionInstances(value);
				//TransactionScope block
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
				{
					//TimeBasedReliability block
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//Check Connection
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								//try to re-establish connection
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
								if (value != null)
								{
									GetChannel().set_SetupRef (OID, value.OID);
									// Reading the Setup property here resolves the old reference
									// from the coupler before SetOID changes it, so
									// RollbackManager records the previous Setup. With these two
									// lines swapped it would record the new one.
									_fieldSetup = Setup;
									_fieldSetupId.SetOID(value.OID, SessionInstance);
									RollbackManager.Set(_fieldSetup, PropertyId.Job_SetupRef, this);
									_fieldSetup = value;
								}
								else
								{
									// Clearing calls set_Setup with null instead of set_SetupRef,
									// and the coupler gets OID 0. The rollback entry still
									// receives the old Setup resolved on the next line.
									GetChannel().set_Setup(OID, null);
									_fieldSetup = Setup;
									_fieldSetupId.SetOID(0, SessionInstance);
									RollbackManager.Set(_fieldSetup, PropertyId.Job_SetupRef, this);
									_fieldSetup = null;
								}
									SessionInstance.IsServiceAlive = true;
								break;//End loop
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

						}
						catch (Exception ex)
						{
							Logger.DoLog("Job:ProxyBiz.Setup Setup: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		[ProxyArchAttributes.RangeValue(50)]
		[DefaultValue("")]
		[Documentation("Optimizer name (e.g., Siemens, Fabmaster) retrieved from the OptParamCollection.")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Primitive)]
		public string OptimizerID
		{
			get
			{
				return _fieldOptimizerID;
			}
			
			set
			{
				// string.Equals also treats two nulls as equal, so re-assigning the current value,
				// null included, makes no server call.
				if (string.Equals(_fieldOptimizerID, value))
					return;

				//TransactionScope block
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
				{
					//TimeBasedReliability block
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//Check Connection
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								//try to re-establish connection
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
										// Server first, then local: RollbackManager gets the old
										// value before the field is overwritten. If the call
										// throws, the field keeps its old value.
										GetChannel().set_OptimizerID(OID, value);
								RollbackManager.Set(_fieldOptimizerID, PropertyId.Job_OptimizerID, this);
								_fieldOptimizerID = value;
										SessionInstance.IsServiceAlive = true;
								break;//End loop
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

						}
						catch (Exception ex)
						{
									Logger.DoLog("Job:string OptimizerID: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		[Documentation("Timestamp indicating when optimization was performed. Default: 0.")]
		[DefaultValue(null)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Primitive)]
		public DateTime OptDate
		{
			get
			{
				return _fieldOptDate;
			}
			
			set
			{
				// DateTime.Equals compares tick counts only, so a value with the same ticks but a
				// different Kind counts as unchanged and is not sent.
				if (_fieldOptDate.Equals(value))
					return;

				//TransactionScope block
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
				{
					//TimeBasedReliability block
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//Check Connection
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								//try to re-establish connection
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
										// Same server-then-rollback-then-field order as the
										// OptimizerID setter.
										GetChannel().set_OptDate(OID, value);
								RollbackManager.Set(_fieldOptDate, PropertyId.Job_OptDate, this);
								_fieldOptDate = value;
										SessionInstance.IsServiceAlive = true;
								break;//End loop
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

						}
						catch (Exception ex)
						{
									Logger.DoLog("Job:System.DateTime OptDate: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		[Documentation("Link to associated Component Max Setup Counts")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("Component", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.ServerObject)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("ComponentMaxSetupCount", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<Component, ComponentMaxSetupCount> CompMaxSetupCounts
		{
			// Getter only, like Recipes; edits reach the server through the dictionary's events.
			get
			{
				return _fieldCompMaxSetupCounts;
			}
			
		}
		[Documentation("Inventory")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[ProxyArchAttributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Coupler)]
		public ProxyBiz.Inventory Inventory
		{
			// Same lazy resolution as Setup, through _fieldInventoryId.
			get
			{
				try
				{
					if (_fieldInventory == null)
					{
						if (_fieldInventoryId.IsLoaded)
						{
							_fieldInventory =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Inventory>(SessionInstance, _fieldInventoryId);
						}
					}

					return _fieldInventory;
				}
				catch (Exception ex)
				{
					Logger.DoLog("Job:ProxyBiz.Inventory Inventory: Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
			set
			{
				// Same no-op rule as the Setup setter.
				if ((_fieldInventory != null && _fieldInventory.Equals(value)) || (!_fieldInventoryId.IsLoaded && value == null))
					return;

				ValidateObjectSessionInstances(value);
				//TransactionScope block
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
				{
					//TimeBasedReliability block
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//Check Connection
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								//try to re-establish connection
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
								if (value != null)
								{
									GetChannel().set_InventoryRef (OID, value.OID);
									// Resolved before SetOID so that the rollback entry holds the
									// previous Inventory, as in the Setup setter.
									_fieldInventory = Inventory;
									_fieldInventoryId.SetOID(value.OID, SessionInstance);
									RollbackManager.Set(_fieldInventory, PropertyId.Job_InventoryRef, this);
									_fieldInventory = value;
								}
								else
								{
									// Clearing uses set_Inventory with null and stores OID 0 in
									// the coupler.
									GetChannel().set_Inventory(OID, null);
									_fieldInventory = Inventory;
									_fieldInventoryId.SetOID(0, SessionInstance);
									RollbackManager.Set(_fieldInventory, PropertyId.Job_InventoryRef, this);
									_fieldInventory = null;
								}
									SessionInstance.IsServiceAlive = true;
								break;//End loop
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

						}
						catch (Exception ex)
						{
							Logger.DoLog("Job:ProxyBiz.Inventory Inventory: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		[Documentation("Restriction object containing all the Restricition rules.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[ProxyArchAttributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Coupler)]
		public ProxyBiz.OptRestrictions Restriction
		{
			get
			{
				try
				{
					if (_fieldRestriction == null)
					{
						if (_fieldRestrictionId.IsLoaded)
						{
							// Restriction is resolved lazily as an OptRestrictions proxy from
							// _fieldRestrictionId.
							_fieldRestriction =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.OptRestrictions>(SessionInstance, _fieldRestrictionId);
						}
					}

					return _fieldRestriction;
				}
				catch (Exception ex)
				{
					Logger.DoLog("Job:ProxyBiz.OptRestrictions Restriction: Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
			set
			{
				if ((_fieldRestriction != null && _fieldRestriction.Equals(value)) || (!_fieldRestrictionId.IsLoaded && value == null))
					return;

				ValidateObjectSessionInstances(value);
				//TransactionScope block
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
				{
					//TimeBasedReliability block
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//Check Connection
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								//try to re-establish connection
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
								if (value != null)
								{
									GetChannel().set_RestrictionRef (OID, value.OID);
									// The old Restriction is resolved before the coupler changes,
									// so RollbackManager receives the previous object.
									_fieldRestriction = Restriction;
									_fieldRestrictionId.SetOID(value.OID, SessionInstance);
									RollbackManager.Set(_fieldRestriction, PropertyId.Job_RestrictionRef, this);
									_fieldRestriction = value;
								}
								else
								{
									GetChannel().set_Restriction(OID, null);
									_fieldRestriction = Restriction;
									_fieldRestrictionId.SetOID(0, SessionInstance);
									RollbackManager.Set(_fieldRestriction, PropertyId.Job_RestrictionRef, this);
									_fieldRestriction = null;
								}
									SessionInstance.IsServiceAlive = true;
								break;//End loop
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

						}
						catch (Exception ex)
						{
							Logger.DoLog("Job:ProxyBiz.OptRestrictions Restriction: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		[Documentation("Comments")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("int", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("string", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<int, string> Comments
		{
			// Getter only; the record keys of the entries are managed by LoadData.
			get
			{
				return _fieldComments;
			}
			
		}
		[DefaultValue(0)]
		[Documentation("Bit wise coded download settings (DownloadSetting) which is used in line control.")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Primitive)]
		public int LineControlDownloadSettings
		{
			get
			{
				return _fieldLineControlDownloadSettings;
			}
			
			set
			{
				// Plain int comparison; an unchanged value makes no call.
				if (_fieldLineControlDownloadSettings.Equals(value))
					return;

				//TransactionScope block
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
				{
					//TimeBasedReliability block
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//Check Connection
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								//try to re-establish connection
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							}
							else
							{
										// Server first, then RollbackManager with the old int,
										// then the field.
										GetChannel().set_LineControlDownloadSettings(OID, value);
								RollbackManager.Set(_fieldLineControlDownloadSettings, PropertyId.Job_LineControlDownloadSettings, this);
								_fieldLineControlDownloadSettings = value;
										SessionInstance.IsServiceAlive = true;
								break;//End loop
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

						}
						catch (Exception ex)
						{
									Logger.DoLog("Job:int LineControlDownloadSettings: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}
		[Documentation("Collection which contains references to external documents.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("ExternalLink", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[ProxyArchAttributes.PropertyStereoType(PropertyType.Collection)]
		public ListProxy<ExternalLink> ExternalLinks
		{
			get
			{
				return _fieldExternalLinks;
			}
			
		}

		[Documentation("The Initial Setup's Line")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
		public ProxyBiz.Line InitialLine
		{
			get
			{
				// Computed on the server at every read and never cached. Returns null when the
				// server sends no data or when the retries run out.
				ProxyBiz.Line ret = null;
				DataContracts.Line newNSData = null;
				//TimeBasedReliability block
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//Check Connection
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							//try to re-establish connection
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						}
						else
						{
							newNSData = GetChannel().get_InitialLineNi(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

					}
					catch (Exception ex)
					{
						Logger.DoLog("Job:ProxyBiz.Line InitialLine: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				if (newNSData != null)
				{
					// The contract becomes a shared server proxy through GetOrCreateServer, not a
					// sub-object owned by this job.
					ret = (ProxyBiz.Line)Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateServer<DataContracts.Line, ProxyBiz.Line>(SessionInstance, newNSData);
				}

				return ret;
			}
		}

		[Documentation("The Optimized Setup of the Job.")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
		public ProxyBiz.Setup OptimizedSetup
		{
			get
			{
				// Same uncached server read as InitialLine, but returning a Setup. It neither
				// reads nor writes _fieldSetup or its coupler.
				ProxyBiz.Setup ret = null;
				DataContracts.Setup newNSData = null;
				//TimeBasedReliability block
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//Check Connection
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							//try to re-establish connection
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						}
						else
						{
							newNSData = GetChannel().get_OptimizedSetupNi(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

					}
					catch (Exception ex)
					{
						Logger.DoLog("Job:ProxyBiz.Setup OptimizedSetup: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				if (newNSData != null)
				{
					ret = (ProxyBiz.Setup)Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateServer<DataContracts.Setup, ProxyBiz.Setup>(SessionInstance, newNSData);
				}

				return ret;
			}
		}

		[Documentation("Returns a static string Array of the available Optimizers")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
		public System.Collections.ArrayList OptimizerNameList
		{
			get
			{
				// Returns the ArrayList from the channel, or null if the retries run out; nothing
				// is cached.
				System.Collections.ArrayList ret = null;
				//TimeBasedReliability block
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//Check Connection
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							//try to re-establish connection
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						}
						else
						{
							ret = GetChannel().get_OptimizerNameList(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

					}
					catch (Exception ex)
					{
						Logger.DoLog("Job:System.Collections.ArrayList OptimizerNameList: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}

				return ret;
			}
		}

		[Documentation("Controls the Split Table Mode of the optimizer.")]
		[ProxyArchAttributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
		[ProxyArchAttributes.Lookup("SplitTableModeSettingList")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
		public ProxyBizTypes.SplitTableMode SplitTableModeSetting
		{
			get
			{
				// Undefined is returned when the retries run out. Otherwise the server's int is
				// cast straight to the enum, so a number with no named member comes through
				// unchanged.
				ProxyBizTypes.SplitTableMode ret = ProxyBizTypes.SplitTableMode.Undefined;
				//TimeBasedReliability block
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//Check Connection
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							//try to re-establish connection
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						}
						else
						{
							ret = (ProxyBizTypes.SplitTableMode)GetChannel().get_SplitTableModeSetting_Int(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

					}
					catch (Exception ex)
					{
						Logger.DoLog("Job:ProxyBizTypes.SplitTableMode SplitTableModeSetting: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return ret;
			}

			// Unlike the stored properties, this setter has no equality check, local field or
			// rollback entry. Every assignment becomes a server call with the enum's int value.
			set
			{
				//TransactionScope block
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(SessionInstance))
				{
				//TimeBasedReliability block
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//Check Connection
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							//try to re-establish connection
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
						}
						else
						{
								GetChannel().set_SplitTableModeSetting_Int(OID, (int)value);
						SessionInstance.IsServiceAlive = true;
						break;//End loop
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retryCount, se, SessionInstance);

					}
					catch (Exception ex)
					{
						Logger.DoLog("Job:ProxyBizTypes.SplitTableMode SplitTableModeSetting: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
					scope.Commit();
				}
			}
		}
	
	/// <summary>
	/// Looked up from the session manager on every call, by contract name and this object's
	/// session, so each call uses the channel registered for that session.
	/// </summary>
	private ServiceContracts.IJob GetChannel()
		{
			return ProxyArch.SessionManager.GetChannel<ServiceContracts.IJob>("IJob", SessionInstance);
		}

		#region IProxy Members

		/// <summary>
		/// Exposes the same IJob channel that GetChannel returns.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		#endregion

		/// <summary>
		/// Routes a server create notice by its association id to the collection holding that
		/// association; other ids go to the custom hook. The collection fields are dereferenced
		/// directly, so LoadData must have created them first.
		/// </summary>
		internal override void ProcessCreateNotification(DataArchContracts.Notifications.NotificationCreateSubObject notificationCreate)
		{

			switch ((AssociationId)notificationCreate.AID_Int)
			{
			case AssociationId.Job_m_spRecipes:
				_fieldRecipes.ProcessCreateNotification(notificationCreate);
				break; //Do Not Remove

			case AssociationId.Job_m_spCompMaxSetupCounts:
				_fieldCompMaxSetupCounts.ProcessCreateNotification(notificationCreate);
				break; //Do Not Remove

			case AssociationId.Job_m_spComments:
				_fieldComments.ProcessCreateNotification(notificationCreate);
				break; //Do Not Remove

			case AssociationId.Job_m_spExternalLinks:
				_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
				break; //Do Not Remove

			default:
				OnCustomProcessCreateNotification(notificationCreate);
				break;
			}
		}

		/// <summary>
		/// Offers the deleted OID to each collection in turn (Recipes, CompMaxSetupCounts,
		/// Comments, ExternalLinks) and stops at the first that claims it. The custom hook is asked
		/// only when none does. References are not consulted.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{	//Process if in one of the collections

			if (_fieldRecipes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			else if (_fieldCompMaxSetupCounts.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			else if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			else if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			else return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(DataArchContracts.Notifications.NotificationUpdate notificationUpdate)
		{
			// Each packet carries one property change and its version. References and the other
			// two stored primitives go through SetVersion helpers with that version. OptDate is
			// assigned from DateTimeValue directly, with no version passed.
			foreach (DataArchContracts.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
			{

				case PropertyId.Job_SetupRef:
					// NewValue is cast to the int OID of the new target. The helper receives the
					// cached proxy by ref together with the coupler, so both can be updated.
					this.SetVersionAndUpdateReference(PropertyId.Job_SetupRef, version, ref _fieldSetup, _fieldSetupId, (int)packet.NewValue);
					break; //Do Not Remove
							
				case PropertyId.Job_OptimizerID:
					// Packet values are converted with direct casts, which throw if the packet
					// holds another type.
					this.SetVersionAndUpdate(PropertyId.Job_OptimizerID, version, ref _fieldOptimizerID, (String)packet.NewValue);
					break; //Do Not Remove
								
				case PropertyId.Job_OptDate:
					_fieldOptDate = packet.DateTimeValue;
					break; //Do Not Remove
							
				case PropertyId.Job_InventoryRef:
					this.SetVersionAndUpdateReference(PropertyId.Job_InventoryRef, version, ref _fieldInventory, _fieldInventoryId, (int)packet.NewValue);
					break; //Do Not Remove
							
				case PropertyId.Job_RestrictionRef:
					this.SetVersionAndUpdateReference(PropertyId.Job_RestrictionRef, version, ref _fieldRestriction, _fieldRestrictionId, (int)packet.NewValue);
					break; //Do Not Remove
							
				case PropertyId.Job_LineControlDownloadSettings:
					this.SetVersionAndUpdate(PropertyId.Job_LineControlDownloadSettings, version, ref _fieldLineControlDownloadSettings, (int)packet.NewValue);
					break; //Do Not Remove

				default:
					// Other property ids, including any not stored in fields here, go to the
					// custom hook.
					OnCustomProcessUpdateNotification(packet);
					break;

				}  //case
			} 
		}

		/// <summary>
		/// Logging wrapper around InternalFindObject. The finally block logs the outcome even when
		/// the search throws; io is then still null, so the log reports nothing found before the
		/// exception propagates.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject io = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})",nOid,this.ToString());
			}

			try
			{
				io = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (io != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, io.GetType().Name, this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
				}
			}
			return io;
		}

		/// <summary>
		/// Same wrapper pattern around InternalFindObjectDeep, which may resolve couplers and
		/// create proxies as a side effect.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject io = null;
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
			}

			try
			{
				io = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (io != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, io.GetType().Name, this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
				}
			}
			
			return io;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
			// Null is rejected before logging or traversal. The finally block logs the
			// dictionary's size after the walk, also after a failure.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Unlike the other wrappers, this one has no start or result logging, only the error
			// log.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
			throw;
			}
		}

		/// <summary>
		/// Wrapper around InternalFindServerObject with the same start, error and outcome logging.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject io = null;
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})",nServerObjectId,this.ToString());
			}
			
			try
			{
				io = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (io != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, io.GetType().Name, this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
				}
			}
			
			return io;
		}
		/// <summary>
		/// Wrapper around InternalIsReferencedInHierarchy. The finally block logs the returned
		/// flag, which is false if the search threw.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bFound = false;
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
			}

			try
			{
				bFound = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}",
				             nOid, bFound, ToString());
			}
			
			return bFound;
		}

		#region IUndo Members
		
		void IUndo.Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
		{
			// Only the first UndoProperty of the operation is used. Each case swaps: the field
			// takes the stored value and the old field value is written back into up.Value, so
			// applying the operation again restores the later state. Example: OptimizerID is B and
			// the stored value is A; after Undo the field is A and up.Value is B. Only local
			// fields change; no server call is made.
			global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty up = operation[0]; //Grab the first UndoProperty object
			PropertyId pId = up.Id;
			object value = up.Value;
			switch (pId)
			{
				case PropertyId.Job_SetupRef:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID +
						"] PropertyId [" + pId + "] Value ] [" + _fieldSetup +
						"] Orig Value = [" + value + "].", "Undo");
					Object tmpSetup = _fieldSetup;
					_fieldSetup = (ProxyBiz.Setup)value;
					// For references, the coupler follows the restored proxy (0 for null), so lazy
					// getters and searches agree with it.
					if (_fieldSetup != null)
					{
						_fieldSetupId.SetOID(_fieldSetup.OID, SessionInstance);
					}
					else
					{
						_fieldSetupId.SetOID(0, SessionInstance);
					}
					value = tmpSetup;
					break; //Do Not Remove
					
				case PropertyId.Job_OptimizerID:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID +
						"] PropertyId [" + pId + "] Value ] [" + _fieldOptimizerID +
						"] Orig Value = [" + value + "].", "Undo");
					// String cases need no coupler work, and the cast accepts null.
					Object tmpOptimizerID = _fieldOptimizerID;
					_fieldOptimizerID = (String)value;
					value = tmpOptimizerID;
					break; //Do Not Remove
											
				case PropertyId.Job_OptDate:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID +
						"] PropertyId [" + pId + "] Value ] [" + _fieldOptDate +
						"] Orig Value = [" + value + "].", "Undo");
					Object tmpOptDate = _fieldOptDate;
					// Unboxing throws if the stored value is not a DateTime, null included.
					_fieldOptDate = (DateTime)value;
					value = tmpOptDate;
					break; //Do Not Remove
					
				case PropertyId.Job_InventoryRef:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID +
						"] PropertyId [" + pId + "] Value ] [" + _fieldInventory +
						"] Orig Value = [" + value + "].", "Undo");
					Object tmpInventory = _fieldInventory;
					_fieldInventory = (ProxyBiz.Inventory)value;
					if (_fieldInventory != null)
					{
						_fieldInventoryId.SetOID(_fieldInventory.OID, SessionInstance);
					}
					else
					{
						_fieldInventoryId.SetOID(0, SessionInstance);
					}
					value = tmpInventory;
					break; //Do Not Remove
					
				case PropertyId.Job_RestrictionRef:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID +
						"] PropertyId [" + pId + "] Value ] [" + _fieldRestriction +
						"] Orig Value = [" + value + "].", "Undo");
					// Restriction swaps the same way as Setup and Inventory, coupler included.
					Object tmpRestriction = _fieldRestriction;
					_fieldRestriction = (ProxyBiz.OptRestrictions)value;
					if (_fieldRestriction != null)
					{
						_fieldRestrictionId.SetOID(_fieldRestriction.OID, SessionInstance);
					}
					else
					{
						_fieldRestrictionId.SetOID(0, SessionInstance);
					}
					value = tmpRestriction;
					break; //Do Not Remove
					
				case PropertyId.Job_LineControlDownloadSettings:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID +
						"] PropertyId [" + pId + "] Value ] [" + _fieldLineControlDownloadSettings +
						"] Orig Value = [" + value + "].", "Undo");
					Object tmpLineControlDownloadSettings = _fieldLineControlDownloadSettings;
					_fieldLineControlDownloadSettings = (int)value;
					value = tmpLineControlDownloadSettings;
					break; //Do Not Remove

				default:
					// Unknown property ids go to OnCustomUndo, whose return becomes the value
					// stored back for the next swap.
					value = OnCustomUndo(pId, value);
				break;

			}  //case
			up.Value = value;
		}
		
		#endregion
		
		#region InternalFind Implementation
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
						// Matches this object's OID first, then leaves the search to
						// InternalFindSubObject from the base class.
						if (OID == nOid)
						{
							return this;
						}
				
				return InternalFindSubObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
					// Searches itself, then its members in declaration order: Recipes, Setup,
					// CompMaxSetupCounts, Inventory, Restriction, Comments, ExternalLinks. For
					// each member, descendants are asked before the member's own OID. References
					// are resolved from their couplers along the way, so a deep search can create
					// and cache proxies.
					IObject returnObj = null;
						if (OID == nOid)
						{
							return this;
						}
				
					//Ask children if they know about this object:
					//Check Collections:
					if(_fieldRecipes != null)
					{
						returnObj = _fieldRecipes.InternalFindObjectDeep(nOid);
						if (returnObj != null)
						{
							return returnObj;
						}
						//Check if IObject should be owned by this property directly:
						if (_fieldRecipes.OID == nOid)
						{
							return _fieldRecipes;
						}
					}

					//Begin references
					if (_fieldSetup == null && _fieldSetupId.IsLoaded)
					{
						_fieldSetup =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Setup>(SessionInstance, _fieldSetupId);
					}
					if(_fieldSetup != null)
					{
						returnObj = _fieldSetup.InternalFindObjectDeep(nOid);
						if (returnObj != null)
						{
							return returnObj;
						}
						//Check if IObject should be owned by this property directly:
						if (_fieldSetup.OID == nOid)
						{
							return _fieldSetup;
						}
					}
					//Check Collections:
					if(_fieldCompMaxSetupCounts != null)
					{
						returnObj = _fieldCompMaxSetupCounts.InternalFindObjectDeep(nOid);
						if (returnObj != null)
						{
							return returnObj;
						}
						//Check if IObject should be owned by this property directly:
						if (_fieldCompMaxSetupCounts.OID == nOid)
						{
							return _fieldCompMaxSetupCounts;
						}
					}
					if (_fieldInventory == null && _fieldInventoryId.IsLoaded)
					{
						_fieldInventory =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Inventory>(SessionInstance, _fieldInventoryId);
					}
					if(_fieldInventory != null)
					{
						returnObj = _fieldInventory.InternalFindObjectDeep(nOid);
						if (returnObj != null)
						{
							return returnObj;
						}
						//Check if IObject should be owned by this property directly:
						if (_fieldInventory.OID == nOid)
						{
							return _fieldInventory;
						}
					}
					if (_fieldRestriction == null && _fieldRestrictionId.IsLoaded)
					{
						_fieldRestriction =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.OptRestrictions>(SessionInstance, _fieldRestrictionId);
					}
					if(_fieldRestriction != null)
					{
						returnObj = _fieldRestriction.InternalFindObjectDeep(nOid);
						if (returnObj != null)
						{
							return returnObj;
						}
						//Check if IObject should be owned by this property directly:
						if (_fieldRestriction.OID == nOid)
						{
							return _fieldRestriction;
						}
					}
					//Check Collections:
					if(_fieldComments != null)
					{
						returnObj = _fieldComments.InternalFindObjectDeep(nOid);
						if (returnObj != null)
						{
							return returnObj;
						}
						//Check if IObject should be owned by this property directly:
						if (_fieldComments.OID == nOid)
						{
							return _fieldComments;
						}
					}
					//Check Collections:
					if(_fieldExternalLinks != null)
					{
						returnObj = _fieldExternalLinks.InternalFindObjectDeep(nOid);
						if (returnObj != null)
						{
							return returnObj;
						}
						//Check if IObject should be owned by this property directly:
						if (_fieldExternalLinks.OID == nOid)
						{
							return _fieldExternalLinks;
						}
					}

				// Nothing in this object matched; the custom hook gets the last word, and its
				// result, possibly null, is returned.
				returnObj = OnInternalFindObjectDeep(nOid);
				return returnObj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				// References are matched by coupler OID without resolving, and a proxy is created
				// only for the one that matches. Collections search their own server objects. The
				// member order matches InternalFindObjectDeep.
				IObject io = null;

					if (OID == nServerObjectId)
					{
						return this;
					}
				//Check Collections:
				if(_fieldRecipes != null)
				{
					io = _fieldRecipes.InternalFindServerObject(nServerObjectId);
					if (io != null)
					{
						return io;
					}
				}

				// IsLoaded is checked before the OIDs are compared, so an unset coupler cannot
				// match.
				if (_fieldSetupId.IsLoaded && _fieldSetupId.OID == nServerObjectId)
				{
					if (_fieldSetup == null)
						_fieldSetup =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Setup>(SessionInstance, _fieldSetupId);
					Logger.DoLog("FindServerObject({0}) found {1}.",nServerObjectId,_fieldSetup.ObjectType);
					return _fieldSetup;
				}
				//Check Collections:
				if(_fieldCompMaxSetupCounts != null)
				{
					io = _fieldCompMaxSetupCounts.InternalFindServerObject(nServerObjectId);
					if (io != null)
					{
						return io;
					}
				}

				if (_fieldInventoryId.IsLoaded && _fieldInventoryId.OID == nServerObjectId)
				{
					if (_fieldInventory == null)
						_fieldInventory =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Inventory>(SessionInstance, _fieldInventoryId);
					Logger.DoLog("FindServerObject({0}) found {1}.",nServerObjectId,_fieldInventory.ObjectType);
					return _fieldInventory;
				}

				if (_fieldRestrictionId.IsLoaded && _fieldRestrictionId.OID == nServerObjectId)
				{
					if (_fieldRestriction == null)
						_fieldRestriction =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.OptRestrictions>(SessionInstance, _fieldRestrictionId);
					Logger.DoLog("FindServerObject({0}) found {1}.",nServerObjectId,_fieldRestriction.ObjectType);
					return _fieldRestriction;
				}
				//Check Collections:
				if(_fieldComments != null)
				{
					io = _fieldComments.InternalFindServerObject(nServerObjectId);
					if (io != null)
					{
						return io;
					}
				}
				//Check Collections:
				if(_fieldExternalLinks != null)
				{
					io = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
					if (io != null)
					{
						return io;
					}
				}

				io = OnInternalFindServerObject(nServerObjectId);
				return io;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
			try
			{
				// The level is raised once on entry, so every direct child recorded by this call
				// gets the caller's level plus one. Example: when called with 0, a resolved Setup
				// is added at level 1, and the same level 1 is passed on when recursing into it.
				nHierarchyLevel++;
				//Check Collections:
				if(_fieldRecipes != null && !_fieldRecipes.IsResourceObject)
				{
					((InternalIObject)_fieldRecipes).InternalGetChildServerObjects(
						bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				//Begin References
				if (!bOnlyIncludeLoaded)
				{
					// With bOnlyIncludeLoaded false, unresolved references are resolved from their
					// couplers so they are included too. With true, only proxies already cached
					// are walked.
					if (_fieldSetup == null && _fieldSetupId.IsLoaded)
					{
						_fieldSetup =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Setup>(SessionInstance, _fieldSetupId);
					}
				}
				if (_fieldSetup != null && _fieldSetup.IsServerObject)
				{
					// The first level recorded for an object is kept, yet recursion into that
					// object happens each time it is reached.
					if (! dictServerObjects.ContainsKey(_fieldSetup))
					{
						dictServerObjects.Add(_fieldSetup, nHierarchyLevel);
					}
					((InternalIObject)_fieldSetup).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// Resource collections are skipped entirely.
				if(_fieldCompMaxSetupCounts != null && !_fieldCompMaxSetupCounts.IsResourceObject)
				{
					((InternalIObject)_fieldCompMaxSetupCounts).InternalGetChildServerObjects(
						bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (!bOnlyIncludeLoaded)
				{
					if (_fieldInventory == null && _fieldInventoryId.IsLoaded)
					{
						_fieldInventory =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Inventory>(SessionInstance, _fieldInventoryId);
					}
				}
				if (_fieldInventory != null && _fieldInventory.IsServerObject)
				{
					if (! dictServerObjects.ContainsKey(_fieldInventory))
					{
						dictServerObjects.Add(_fieldInventory, nHierarchyLevel);
					}
					((InternalIObject)_fieldInventory).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (!bOnlyIncludeLoaded)
				{
					if (_fieldRestriction == null && _fieldRestrictionId.IsLoaded)
					{
						_fieldRestriction =  ProxyArch.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.OptRestrictions>(SessionInstance, _fieldRestrictionId);
					}
				}
				if (_fieldRestriction != null && _fieldRestriction.IsServerObject)
				{
					if (! dictServerObjects.ContainsKey(_fieldRestriction))
					{
						dictServerObjects.Add(_fieldRestriction, nHierarchyLevel);
					}
					((InternalIObject)_fieldRestriction).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				//Check Collections:
				if(_fieldComments != null && !_fieldComments.IsResourceObject)
				{
					((InternalIObject)_fieldComments).InternalGetChildServerObjects(
						bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				//Check Collections:
				if(_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject)
				{
					((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(
						bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// The custom hook runs last, with the level already raised.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			// Only collections that are neither resource nor named objects contribute; references
			// are not visited at all.
			try
			{
				//Check Collections:
				if(_fieldRecipes != null && !_fieldRecipes.IsResourceObject && !_fieldRecipes.IsNamedObject)
				{
					((InternalIObject)_fieldRecipes).InternalGetChildSubObjects(childObjects);
				}
				//Check Collections:
				if(_fieldCompMaxSetupCounts != null && !_fieldCompMaxSetupCounts.IsResourceObject && !_fieldCompMaxSetupCounts.IsNamedObject)
				{
					((InternalIObject)_fieldCompMaxSetupCounts).InternalGetChildSubObjects(childObjects);
				}
				//Check Collections:
				if(_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
				{
					((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
				}
				//Check Collections:
				if(_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
				{
					((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
				}

				// The custom hook runs after the four collections.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Job.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
	         throw;
			}
		}

		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
						// Unlike the deep find, this resolves no couplers: a reference whose proxy
						// is not cached is not examined, so the answer covers only what is already
						// in memory. Otherwise the order matches InternalFindObjectDeep.
						if (OID == nOid)
						{
							return true;
						}
				//Check Collections:
				if(_fieldRecipes != null)
				{
					if (_fieldRecipes.InternalIsReferencedInHierarchy(nOid) == true)
						return true;
					if (_fieldRecipes.OID == nOid)
						return true;
				}

				if (_fieldSetup != null)
				{
					if (_fieldSetup.InternalIsReferencedInHierarchy(nOid) == true)
						return true;
					if (_fieldSetup.OID == nOid)
						return true;
				}
				//Check Collections:
				if(_fieldCompMaxSetupCounts != null)
				{
					if (_fieldCompMaxSetupCounts.InternalIsReferencedInHierarchy(nOid) == true)
						return true;
					if (_fieldCompMaxSetupCounts.OID == nOid)
						return true;
				}
				if (_fieldInventory != null)
				{
					if (_fieldInventory.InternalIsReferencedInHierarchy(nOid) == true)
						return true;
					if (_fieldInventory.OID == nOid)
						return true;
				}
				if (_fieldRestriction != null)
				{
					if (_fieldRestriction.InternalIsReferencedInHierarchy(nOid) == true)
						return true;
					if (_fieldRestriction.OID == nOid)
						return true;
				}
				//Check Collections:
				if(_fieldComments != null)
				{
					if (_fieldComments.InternalIsReferencedInHierarchy(nOid) == true)
						return true;
					if (_fieldComments.OID == nOid)
						return true;
				}
				//Check Collections:
				if(_fieldExternalLinks != null)
				{
					if (_fieldExternalLinks.InternalIsReferencedInHierarchy(nOid) == true)
						return true;
					if (_fieldExternalLinks.OID == nOid)
						return true;
				}

				// No member matched; the custom hook decides.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("Job.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion
	}
}
