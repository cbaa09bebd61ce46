/*
 * Keeps a client-side copy of a server object that holds a display color and a keyed collection of
 * comment strings, and sends edits to the server through a typed service channel. Every
 * constructor and Reload ends in LoadData, which either creates the object on the server (in a
 * temporary folder or a given folder) or loads it by OID, path or ready data. LoadData fills the
 * color, maps negative OIDs, registers the object in the session cache and builds or syncs the
 * comments dictionary. Later server changes arrive as notifications that update fields in place,
 * while local color edits go to the server first and are recorded for rollback and undo. The find
 * and child-walk methods check this object, then the comments dictionary, then the On... extension
 * methods.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
    using System.ServiceModel;
    using System.Drawing;
    using System.ComponentModel;

	// Libraries
	using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

	using DataContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using ServiceContracts = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

	/// <summary>
	/// The class is serializable and implements IDeserializationCallback, so after binary
	/// deserialization it reattaches itself to a session and to its parents in OnDeserialization.
	/// </summary>
	[Serializable]
	[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
	public sealed class GerberLayerTypeDisplaySetting : ServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Local copy of the color; it is written by LoadData, the Color setter, update
		/// notifications and Undo.
		/// </summary>
		private Color _fieldColor;
		/// <summary>
		/// Comments keyed by int; it stays null until the first LoadData creates it, and later
		/// loads sync it in place instead of replacing it.
		/// </summary>
		private DictionaryProxy<int, string> _fieldComments;

		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
		    // The session must be set first because the cache registration and parent fix-up below
		    // depend on it.
		    SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects are put in the static object cache here; other objects are not
			// re-registered on deserialization.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticObject(OID, this);
			}
			SetParentsAfterDeserialization();
		}		

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberLayerTypeDisplaySetting(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberLayerTypeDisplaySetting()
		{
			// The whole creation runs in one transaction scope on the session; Commit is reached
			// only after the retry loop ends, so an exception rethrown from inside leaves Commit
			// uncalled.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// The retry counter is passed by ref to ReliableChannelHelper, so the helper
				// advances it; a successful server call leaves the loop through break.
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// When the service is marked down and the session is not initializing, no
						// server call is tried and the helper checks liveness instead; during
						// initialization the call is attempted even if IsServiceAlive is false.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							// Without a folder argument the object is created in the session's
							// temporary folder for this object type, and the returned data
							// contract is loaded into this proxy.
							int folderOID = SessionInstance.GetTempFolder(ObjectServerType.GerberLayerTypeDisplaySetting).OID;
							LoadData(GetChannel().CreateFromFolder(folderOID));
							// A completed call shows the channel works, so the alive flag is set
							// again for later calls.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						// Communication and socket failures count as retryable and go to the
						// helper with the counter; any other exception is logged and rethrown
						// unchanged.
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberLayerTypeDisplaySettingProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberLayerTypeDisplaySetting(Folder folder)
		{
			// Same retry pattern as the parameterless constructor, but the object is created
			// inside the caller's folder.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							// Reading folder.OID requires a non-null folder; a null folder throws
							// NullReferenceException here, which the general catch logs and
							// rethrows.
							LoadData(GetChannel().CreateFromFolder(folder.OID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberLayerTypeDisplaySetting(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberLayerTypeDisplaySetting(string strName, string strUserText)
		{
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							int folderOID = SessionInstance.GetTempFolder(ObjectServerType.GerberLayerTypeDisplaySetting).OID;
							// Name and user text go with the creation call, so the data that comes
							// back already carries them.
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folderOID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberLayerTypeDisplaySetting(Folder folder, string strName, string strUserText)
		{
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							// Same as the variant above but created in the caller's folder instead
							// of the temporary one.
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberLayerTypeDisplaySetting(Folder folder, string strName)
		{
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							// Only a name is supplied; this creation call takes no user text.
							LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		/// <summary>
		/// This constructor passes the caller's session to the base constructor before the retry
		/// loop; the rest matches the parameterless variant, which passes none.
		/// </summary>
		public GerberLayerTypeDisplaySetting(Session session): base(session)
		{
            using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							int folderOID = SessionInstance.GetTempFolder(ObjectServerType.GerberLayerTypeDisplaySetting).OID;
							LoadData(GetChannel().CreateFromFolder(folderOID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		/// <summary>
		/// Passes the session to the base, then creates the object in the given folder with the
		/// same retry loop.
		/// </summary>
		public GerberLayerTypeDisplaySetting(Folder folder, Session session): base(session)
		{
            using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolder(folder.OID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		/// <summary>
		/// Passes the session to the base, then creates a named object with user text in the
		/// temporary folder.
		/// </summary>
		public GerberLayerTypeDisplaySetting(string strName, string strUserText, Session session): base(session)
		{
            using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							int folderOID = SessionInstance.GetTempFolder(ObjectServerType.GerberLayerTypeDisplaySetting).OID;
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folderOID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		/// <summary>
		/// Passes the session to the base, then creates a named object with user text in the given
		/// folder.
		/// </summary>
		public GerberLayerTypeDisplaySetting(Folder folder, string strName, string strUserText, Session session): base(session)
		{
            using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		/// <summary>
		/// Passes the session to the base, then creates a named object in the given folder.
		/// </summary>
		public GerberLayerTypeDisplaySetting(Folder folder, string strName, Session session): base(session)
		{
            using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int attemptCount = 0;
				while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberLayerTypeDisplaySetting(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;   // let the global exception handler do the handling
					}
				}
				scope.Commit();
			}
		}	

		/// <summary>
		/// Loads an existing server object by OID instead of creating one; unlike the public
		/// constructors, no transaction scope is opened.
		/// </summary>
		internal GerberLayerTypeDisplaySetting(int nOid, Session session):base(session)
		{
			Load(nOid);
		}

		/// <summary>
		/// Loads an existing server object by path, again without a transaction scope.
		/// </summary>
		internal GerberLayerTypeDisplaySetting(string strPath, Session session):base(session)
		{
			Load(strPath);
		}

		/// <summary>
		/// Wraps a data contract that was already fetched, so no server call is made.
		/// </summary>
		internal GerberLayerTypeDisplaySetting(DataContracts.GerberLayerTypeDisplaySetting data, Session session):base(session)
		{
			LoadData(data);
		}

		/// <summary>
		/// Accepts the base data contract and casts it; an instance of another type throws
		/// InvalidCastException here.
		/// </summary>
		internal GerberLayerTypeDisplaySetting(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session): base(session)
		{
			LoadData((DataContracts.GerberLayerTypeDisplaySetting) data);
		}  

		/// <summary>
		/// Fetches by OID with the same alive check and retry handling as the constructors, and
		/// returns as soon as LoadData has run.
		/// </summary>
		private void Load(int nOid)
		{
			int attemptCount = 0;
			while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
					}
					else
					{
						LoadData(GetChannel().LoadNi(nOid));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException comEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("GerberLayerTypeDisplaySetting.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
					throw;   // let the global exception handler do the handling
				}
			}
		}	

		/// <summary>
		/// Same as Load(int) but fetches by path.
		/// </summary>
		private void Load(string strPath)
		{
			int attemptCount = 0;
			while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
					}
					else
					{
						LoadData(GetChannel().LoadNi(strPath));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException comEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("GerberLayerTypeDisplaySetting.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
					throw;   // let the global exception handler do the handling
				}
			}
		}	

		/// <summary>
		/// Data of any other contract type is ignored without error, so callers can pass base data
		/// from mixed sources.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			DataContracts.GerberLayerTypeDisplaySetting derivedData = data as DataContracts.GerberLayerTypeDisplaySetting;
			if (derivedData != null)
			{
				LoadData(derivedData);
			}
		}

		internal void LoadData(DataContracts.GerberLayerTypeDisplaySetting data)
		{
            // The lock keeps two loads of the same proxy from interleaving while fields and the
            // comments dictionary are rewritten.
            lock (LockObject)
            {
				Logger.DoLog("Loading GerberLayerTypeDisplaySetting with OID: {0}", data.OID);
			    // A resource object is loaded only once, and later calls return before touching
			    // any field. Other objects reload fully, with IsLoaded false until the final step.
			    if (IsLoaded && IsResourceObject) return;
			    IsLoaded = false;
				

				// Negative OIDs are looked up in the session's MapOids and replaced when found:
				// with an entry mapping -5 to 1234, data.OID is rewritten to 1234 and the proxy
				// takes OID 1234. A negative OID with no entry is kept as is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);

				// The object is registered in the session cache under its final OID before its
				// fields are filled.
				SessionInstance.ObjectCache.AddNamedObject(OID,this);
 
				// The color is taken before base.LoadData runs; the comments dictionary is handled
				// afterwards.
				_fieldColor = data.Color;
				base.LoadData(data);
 
				// On the first load the dictionary is created; on later loads the existing
				// instance is synced so references handed out through Comments stay valid.
				if (_fieldComments == null)
				{
					// One attribute entry, set to false, is passed to the dictionary.
					List<bool> fillAttributes = new List<bool>();
					fillAttributes.Add(false);   // Fill of _fieldComments is not allowed
					if (IsResourceObject)
					{
						// For resource objects the dictionary gets no association id and no change
						// handlers, so this class sends no edits made through it to the server.
						_fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, fillAttributes);
					}
					else
					{
						// For other objects the dictionary is tied to the comments association,
						// and the three handlers forward adds, removes and clears to the server.
						_fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.GerberLayerTypeDisplaySetting_m_spComments, false, fillAttributes);
						_fieldComments.DictionaryAdding += OnCommentsAdding;
						_fieldComments.DictionaryRemoving += OnCommentsRemoving;
						_fieldComments.DictionaryClearing += OnCommentsClearing;
					}
					if (data.Comments_CR != null)
					{
						// Each Comments_CR entry maps a key to a pair of (record OID, text);
						// AddInternal stores the record OID with the entry.
						foreach (KeyValuePair<int, KeyValuePair<int, string>> pair in data.Comments_CR)
						{
							int oidKey = pair.Key;
							int keyValue = oidKey;
							string str = pair.Value.Value;
							int oidValue = pair.Value.Key;
							string value = str;
							_fieldComments.AddInternal(keyValue, value, oidValue);
						}
					}
				}
				else
				{
					if (data.Comments_CR != null)
					{
						// The keys in toBeRemoved are deleted after the incoming entries are
						// merged.
						List<int> toBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);
						foreach (KeyValuePair<int, KeyValuePair<int, string>> pair in data.Comments_CR)
						{
							int nonCollKey = pair.Key;
							int keyValue = nonCollKey;
							string sValue = pair.Value.Value;
							int pairValue = pair.Value.Key;
							string value = sValue;
							// A key whose key and record OID both match is left alone. Otherwise
							// any old entry under the key is dropped and the key is taken off
							// toBeRemoved, so the final loop cannot delete the entry that is
							// re-added here. Example: local key 3 with record 40 and incoming key
							// 3 with record 41 lead to entry 3 being removed and re-added with
							// record 41.
							if (_fieldComments.ContainsCollectionRecord(keyValue, pairValue) == false)
							{
								if (_fieldComments.ContainsKey(keyValue))
								{
									_fieldComments.RemoveInternal(keyValue);
									toBeRemoved.Remove(keyValue);
								}
								_fieldComments.AddInternal(keyValue, value, pairValue);
							}
						}
						// This runs after the additions, so it removes only keys that no incoming
						// entry replaced.
						foreach (int keyValue in toBeRemoved)
						{
							_fieldComments.RemoveInternal(keyValue);
						}
					}
					else
					{
						// When the server data has no comments collection, every local comment is
						// cleared.
						_fieldComments.ClearInternal();
					}
				}

			   
			    // The object type and the completion hook are set only after all fields are
			    // filled, and IsLoaded is set last.
			    UpdateObjectType(Proxy.Types.ObjectType.GerberLayerTypeDisplaySetting);

			    OnLoadDataComplete(data);

			    IsLoaded = true;
            }
		}

		/// <summary>
		/// Fetches the current server state by this proxy's OID and runs the full LoadData. For a
		/// resource object that is already loaded, LoadData returns early, so nothing is refreshed.
		/// </summary>
		public override void Reload()
		{
            int attemptCount = 0;
            while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
				try
				{
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
                    }
                    else
                    {
						DataContracts.GerberLayerTypeDisplaySetting data = GetChannel().LoadNi(OID);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
						return;
                    }
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("GerberLayerTypeDisplaySetting.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;   // let the global exception handler do the handling
                }
			}
		}

		/// <summary>
		/// Runs when a comment is added through a non-resource dictionary. The server adds the
		/// entry under this object's OID and returns the new record's OID, which goes back to the
		/// dictionary as the handler result.
		/// </summary>
		private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				oid = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
				scope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// Removes the comment on the server by key only. The result stays -1 because no record OID
		/// is produced.
		/// </summary>
		private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsRemove(OID, (int)args.Key);
				scope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// Clears all comments of this object on the server in its own transaction; the result
		/// stays -1.
		/// </summary>
		private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsClear(OID);
				scope.Commit();
			}
			return oid;
		}

		[Documentation("The color in which the layer type is shown on the board.")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Color Color
		{
			// getter
			get { return _fieldColor; }
			// setter
			set
			{
				// Equal colors return early, so setting the same value makes no server call and
				// leaves no rollback entry.
				if(this._fieldColor.Equals(value))
				{
					return;
				}

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int attemptCount = 0;
					while (attemptCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false &&
								SessionInstance.IsInitializing == false)
						    {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attemptCount);
						    }
                            else
                            {
                                // The server is updated before anything local changes. If the call
                                // throws, the field and the rollback record keep their old state
                                // and the retry logic decides what follows.
                                GetChannel().set_Color(OID, value);
							    // The rollback entry is made while the field still holds the old
							    // value, just before it is overwritten.
							    RollbackManager.Set(this._fieldColor, PropertyId.GerberLayerTypeDisplaySetting_Color, this);
							    this._fieldColor = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attemptCount, comEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attemptCount, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberLayerTypeDisplaySetting:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);
							throw;   // let the global exception handler do the handling
						}
					}
					scope.Commit();
				}
			}
		}      

		/// <summary>
		/// Returns the same dictionary instance that LoadData builds, so it is null before the
		/// first load.
		/// </summary>
		[Documentation("Comments")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<int, string> Comments => _fieldComments;

		/// <summary>
		/// This hides the base GetChannel and returns the channel typed for this object's service
		/// contract, looked up by contract name for the current session.
		/// </summary>
		private new ServiceContracts.IGerberLayerTypeDisplaySetting GetChannel()
		{
			return SessionManager.GetChannel<ServiceContracts.IGerberLayerTypeDisplaySetting>("IGerberLayerTypeDisplaySetting", SessionInstance);
		}
 
		/// <summary>
		/// Exposes the typed service channel as this object's proxy.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// Creation notifications for the comments association go to the dictionary; any other
			// association id goes to the custom extension method.
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			switch (aid)
			{
				case AssociationId.GerberLayerTypeDisplaySetting_m_spComments:
					_fieldComments.ProcessCreateNotification(notificationCreate);
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The comments dictionary is asked first; if it owns the deleted sub-object OID the
			// method returns true without asking the custom extension method.
			if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Each packet in the update is applied in turn, routed by property id.
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
            	int version = packet.Version;
                PropertyId pid = (PropertyId) packet.PropertyId_Int;
				switch (pid)
				{
					case PropertyId.GerberLayerTypeDisplaySetting_Color:
						{
							// A server-side color change is written straight to the field, with no
							// server call and no rollback entry, because the server already holds
							// the value.
							this._fieldColor = packet.ColorValue;
							break;
						}
					default:
						// Unknown property ids go to the custom extension method.
						OnCustomProcessUpdateNotification(packet); 
						break;
				}
			}
		}

		/// <summary>
		/// The start message is logged only in debug mode, but the outcome is logged in finally on
		/// every call. When InternalFindObject throws, obj is still null, so the "did not find"
		/// message is logged before the exception is rethrown.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
			}
			try
			{
				obj = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
				}
			}
			return obj;
		}

		/// <summary>
		/// Same logging wrapper as FindObject, around the deep search that also looks inside the
		/// comments dictionary.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
			}
			try
			{
				obj = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
				}
			}
			return obj;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try, so a null dictionary throws
			// ArgumentNullException without the error log or the final count log.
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
				Logger.DoLog("GerberLayerTypeDisplaySetting.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
			finally
			{
			   // The count is logged in finally, so it is logged even after a failure and shows
			   // how many objects were collected before it.
			   Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// The null check runs before the try, so this exception is not logged here.
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
		}

		/// <summary>
		/// Same logging wrapper as FindObject, searching by server object id.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
			}
			try
			{
				obj = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
				}
			}
			return obj;
		}

		/// <summary>
		/// The result is logged in finally on every call; after an exception it logs false before
		/// the exception is rethrown.
		/// </summary>
		public override bool  IsReferencedInHierarchy(int nOid)
		{
			bool bExists = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
			}
			try
			{
				bExists = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bExists, ToString());
			}
			return bExists;
		}

		/// <summary>
		/// Undo restores a value locally only and sends nothing to the server.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is used.
			UndoProperty undoProperty = operation[0];
			PropertyId propertyId = undoProperty.Id;
			object oldValue = undoProperty.Value;

			switch (propertyId) 
			{
				case PropertyId.GerberLayerTypeDisplaySetting_Color:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldColor + "] Orig Value = [" + oldValue + "].", "Undo");
					var val = _fieldColor;
                    // The stored value must be a boxed Color; any other type throws
                    // InvalidCastException when it is unboxed.
                    this._fieldColor = (Color)oldValue;
                    oldValue = val;
                    break;
                }
				default:
					// For other property ids the custom undo method returns the value to store for
					// the next reversal.
					oldValue = OnCustomUndo(propertyId, oldValue);
					break;
			}

			// The swapped value is written back so applying the same operation again reverses the
			// undo. Example: with the field Red and a stored Blue, undo sets the field to Blue and
			// stores Red.
			undoProperty.Value = oldValue;
		}

		/// <summary>
		/// Checks this object's own OID first, then hands the search to InternalFindSubObject.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				return InternalFindSubObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
		}

		public override IObject  InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject obj = null;
				if (OID == nOid)
				{
					return this;
				}
				// The dictionary's entries are searched before the dictionary's own OID. If
				// neither matches, the custom extension method gets the last chance.
				if (_fieldComments != null)
				{
					obj = _fieldComments.InternalFindObjectDeep(nOid);
					if (obj != null)
					{
						return obj;
					}

					if (_fieldComments.OID == nOid)
					{
						return _fieldComments;
					}
				}
				obj = OnInternalFindObjectDeep(nOid);
				return obj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
		}

		/// <summary>
		/// Unlike the deep search, this never compares the dictionary's own OID; only the entries
		/// the dictionary returns and the custom extension method are checked.
		/// </summary>
		public override IObject  InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject obj = null;
				if (OID == nServerObjectId)
				{
					return this;
				}
                if (_fieldComments != null)
                {
					obj = _fieldComments.InternalFindServerObject(nServerObjectId);
					if (obj != null)
					{
						return obj;
					}
                }
				obj = OnInternalFindServerObject(nServerObjectId);
				return obj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
		}

		public override void  InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised before descending, so when called with level 0 the comments'
				// children are collected at level 1.
				nHierarchyLevel++;
				// Comments dictionaries of resource objects are not walked for child server
				// objects.
				if (_fieldComments != null && !_fieldComments.IsResourceObject)
				{
					_fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
		}

		public override void  InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// The dictionary's sub-objects are added only when it is neither a resource object
				// nor a named object.
				if (_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
				{
					_fieldComments.InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
		}

		/// <summary>
		/// Same order as the deep search: own OID, then the dictionary's entries, then the
		/// dictionary's own OID, then the custom extension method.
		/// </summary>
		public override bool  InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}
				
				if (_fieldComments != null)
				{
					if (_fieldComments.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}

					if (_fieldComments.OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberLayerTypeDisplaySetting.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;   // let the global exception handler do the handling
			}
		}
	}
}
