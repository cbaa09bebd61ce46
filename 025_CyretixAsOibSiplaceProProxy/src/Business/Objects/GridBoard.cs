/*
 * Client-side proxy for one grid board held by a remote service, kept in step through the
 * IGridBoard channel. The board's scalar settings, two FiducialList children, two keyed
 * dictionaries, a comment dictionary and two ordered lists are mirrored in local fields.
 * Constructors and the Load methods fetch a contract and pass it to LoadData, which fills the
 * scalar fields and, on later loads, merges the collections in place instead of replacing them.
 * Setters and collection event handlers write to the server first and change local state only
 * afterwards, recording old values with RollbackManager so that IUndo can swap them back.
 * Notifications, hierarchy searches and child enumeration all walk the same seven child fields in
 * one fixed order.
 */
using GridBoardContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridBoard;
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using FiducialListContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialList;
using GridPanelTypeContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPanelType;
using GridPanelContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPanel;
using ExternalLinkContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink;
using VacuumToolSettingsContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolSettings;
using NamedObjectBaseContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
using ObjectBaseContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Class GridBoard
	/// <summary>
	/// The class is serializable by the runtime, and the IDeserializationCallback hook below
	/// rebinds a deserialized instance to a session. The SPIEditor attribute names an editor type
	/// and assembly only as strings, so nothing in this class loads or checks that editor. IUndo
	/// and IProxy are implemented explicitly further down, so callers reach them only through those
	/// interfaces.
	/// </summary>
	[Serializable]
	[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
	public sealed class GridBoard : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
	
		#region IDeserializationCallback
		/// <summary>
		/// Runs after the whole object graph has been deserialized, when every field is already
		/// restored. The session is set first because the cache registration and the parent fix-up
		/// both rely on it. When _session is null the object is not cached, but
		/// SetParentsAfterDeserialization still runs. Only resource objects are added to the object
		/// cache as static objects under their OID; other objects skip the cache entirely.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticObject(OID, this);
			}
			SetParentsAfterDeserialization();
		}
		#endregion

	 #region Private member variables
		/// <summary>
		/// These initial values (310, 310 and 1.5) match the DefaultValue attributes on Length,
		/// Width and Height. They last only until the first LoadData, which overwrites all
		/// seventeen scalar fields from the contract, so a value read before loading finishes
		/// reflects these defaults rather than the server.
		/// </summary>
		private double _fieldLength = 310;
		private double _fieldWidth = 310;
		private double _fieldHeight = 1.5;
		private bool _fieldRequiresTraceInformation = false;
		private bool _fieldRequiresPCBBarcodeForTraceability = false;
		/// <summary>
		/// This field has no initialiser, so it starts as default(Color), which is Color.Empty,
		/// until LoadData copies the contract's colour into it.
		/// </summary>
		private System.Drawing.Color _fieldColor;
		private bool _fieldTransparent = false;
		private Business.Types.BoardOrientation _fieldDefaultBoardOrientation = Business.Types.BoardOrientation.Value0;
		/// <summary>
		/// This composite child is null until LoadData sees a Fiducials contract. It becomes null
		/// again when a later contract has no Fiducials, or when a delete notification names its
		/// OID. Every reader in this class tests it for null first.
		/// </summary>
		private FiducialList _fieldFiducials;
		/// <summary>
		/// The initial value of 50 matches DefaultValue(50) on TransparencyLevel. As with the other
		/// scalars, LoadData overwrites it from the contract.
		/// </summary>
		private int _fieldTransparencyLevel = 50;
		private Business.Types.PositionCorrectionMethod _fieldCorrectionMethod = Business.Types.PositionCorrectionMethod.Undefined;
		private double _fieldOffsetZeroPointX = 0;
		private double _fieldOffsetZeroPointY = 0;
		private Business.Types.EnforcedFiducialCount _fieldEnforcedFiducialCount = Business.Types.EnforcedFiducialCount.Undefined;
		private bool _fieldUseExtendedFiducialSet = false;
		/// <summary>
		/// This dictionary is created once, on the first LoadData, and later loads merge into the
		/// same instance. References obtained from GridPanelTypes therefore stay valid across
		/// Reload. The field is null before the first load.
		/// </summary>
		private Architecture.Collections.DictionaryProxy<string, GridPanelType> _fieldGridPanelTypes;
		private Architecture.Collections.DictionaryProxy<string, GridPanel> _fieldGridPanels;
		private Business.Types.BoardWeightClass _fieldBoardWeightClass = Business.Types.BoardWeightClass.Undefined;
		/// <summary>
		/// Keys are ints and values are strings. Each entry also carries a record id taken from the
		/// contract, passed as the third argument to AddInternal. The merge in LoadData compares
		/// that id to tell a changed comment from an unchanged one.
		/// </summary>
		private Architecture.Collections.DictionaryProxy<int, string> _fieldComments;
		/// <summary>
		/// This ordered list is created on the first LoadData. Later loads rebuild its order from
		/// the contract through SyncInternal, reusing existing ExternalLink objects where the
		/// collection helper maps them.
		/// </summary>
		private Architecture.Collections.ListProxy<ExternalLink> _fieldExternalLinks;
		private int _fieldFiducialMeasurementExpirationTime = 0;
		/// <summary>
		/// This is a second FiducialList, loaded, notified and searched exactly like
		/// _fieldFiducials but under its own association and property ids.
		/// </summary>
		private FiducialList _fieldHeightMeasurementPoints;
		private bool _fieldEnforceMeasureOfHeightMeasurementPoints = false;
		/// <summary>
		/// This ordered list of vacuum tool settings is handled the same way as the external links
		/// list: it is created once, then synced in contract order on later loads.
		/// </summary>
		private Architecture.Collections.ListProxy<VacuumToolSettings> _fieldVacuumToolList;
	  #endregion Private member variables

	  #region Constructors

	  /// <summary>
	  /// This can be used to create an unmanaged instance of the class.  It has limitations when used
	  /// in mutliple instances of hub.  You can use it if you are connecting to only one.
	  /// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
							"Please use GridBoard(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		 public GridBoard()
		{
			// This constructor creates a new server object in the session's temporary folder for
			// grid boards, then loads the contract the server returns. No session is passed to the
			// base class, so SessionInstance here is whatever the base class provides without one.
			// The whole creation runs inside one TransactionScope.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The for statement has no increment clause. The counter i changes only inside
				// ForceCheckAlive and HandleCommunicationError, which receive it by ref, so those
				// helpers decide how many attempts are used. A successful call leaves the loop
				// through break.
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						// When the service is marked dead and the session is not initializing, no
						// server call is attempted. ForceCheckAlive gets a chance to revive the
						// connection, and continue restarts the loop with whatever i the helper
						// left.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						// The temporary folder is fetched again on every attempt, because this
						// line sits inside the retry body and not before the loop.
						var nObjectUid = SessionInstance.GetTempFolder(ObjectServerType.GridBoard).OID;
						LoadData(GetChannel().CreateFromFolder(nObjectUid));
						// Reaching this line means the create call and LoadData both succeeded, so
						// the session's liveness flag is set back to true for later callers.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						// Communication and socket failures are the only retryable errors. Both
						// are handed to the same helper together with the session, and that helper
						// may advance i and mark the session's state.
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						// Any other exception is logged with this constructor's signature and
						// rethrown. The throw leaves the using block before Commit is reached, so
						// the scope is disposed without a commit.
						Logger.DoLog("GridBoard(): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				// Commit runs once the loop has ended. It sits inside the using block, so the
				// scope is disposed right after.
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a Folder.
	  /// 
	  /// This can be used to create an unmanaged instance of the class.  It has limitations when used
	  /// in mutliple instances of hub.  You can use it if you are connecting to only one.
	  /// </summary>
	  /// <param name="folder"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
							"Please use GridBoardProxyBiz.Folder folder, ProxyArch.Session session) " +
							"if you are connecting to more than one adapter.")]
		 public GridBoard(Folder folder)
		{
			// This constructor follows the same flow as the parameterless one, but the object is
			// created in the given folder's OID instead of the temporary folder. folder is read
			// inside the try, so a null folder raises NullReferenceException there, which is
			// logged and rethrown by the general catch.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						LoadData(GetChannel().CreateFromFolder(folder.OID));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a name and a user text.
	  /// 
	  /// This can be used to create an unmanaged instance of the class.  It has limitations when used
	  /// in mutliple instances of hub.  You can use it if you are connecting to only one.
	  /// </summary>
	  /// <param name="strName"></param>
	  /// <param name="strUserText"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
							"Please use GridBoard(string strName,string strUserText, ProxyArch.Session session) " +
							"if you are connecting to more than one adapter.")]
		public GridBoard(string strName, string strUserText)
		{
			// This constructor creates the object in the temporary grid-board folder and passes
			// the name and user text unchanged to CreateFromFolderWithNameUserText. Neither string
			// is checked locally, so any validation of them happens on the server.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						var nObjectUid = SessionInstance.GetTempFolder(ObjectServerType.GridBoard).OID;
						LoadData(GetChannel().CreateFromFolderWithNameUserText(nObjectUid, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a Folder, a name and a user text.
	  /// 
	  /// This can be used to create an unmanaged instance of the class.  It has limitations when used
	  /// in mutliple instances of hub.  You can use it if you are connecting to only one.
	  /// </summary>
	  /// <param name="folder"></param>
	  /// <param name="strName"></param>
	  /// <param name="strUserText"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
							"Please use GridBoard(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) " +
							"if you are connecting to more than one adapter.")]
		public GridBoard(Folder folder, string strName, string strUserText)
		{
			// This constructor combines an explicit folder with a name and user text. No temporary
			// folder is involved, and the server receives folder.OID directly.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a Folder and a name.
	  /// 
	  /// This can be used to create an unmanaged instance of the class.  It has limitations when used
	  /// in mutliple instances of hub.  You can use it if you are connecting to only one.
	  /// </summary>
	  /// <param name="folder"></param>
	  /// <param name="strName"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
							"Please use GridBoard(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) " +
							"if you are connecting to more than one adapter.")]
		public GridBoard(Folder folder, string strName)
		{
			// This constructor creates the object in the given folder with a name only, through
			// CreateFromFolderWithName. There is no user text argument.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a Hub.Session
	  /// </summary>
	  /// <param name="session"></param>
		public GridBoard(Architecture.Objects.Session session) : base(session)
		{
			// base(session) runs before this body, so every SessionInstance read below uses the
			// caller's session. Apart from that, the flow is the same as the parameterless
			// constructor: temporary folder, create, load, commit.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						var nObjectUid = SessionInstance.GetTempFolder(ObjectServerType.GridBoard).OID;
						LoadData(GetChannel().CreateFromFolder(nObjectUid));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}
	  /// <summary>
	  /// Creates a GridBoard from a Folder.
	  /// </summary>
	  /// <param name="folder"></param>
	  /// <param name="session"></param>
		 public GridBoard(Folder folder, Architecture.Objects.Session session) : base(session)
		{
			// This constructor binds to the given session and creates the object in the given
			// folder. Like the other constructors, it logs and rethrows non-communication errors.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						LoadData(GetChannel().CreateFromFolder(folder.OID));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a name and a user text.
	  /// </summary>
	  /// <param name="strName"></param>
	  /// <param name="strUserText"></param>
	  /// <param name="session"></param>
		 public GridBoard(string strName, string strUserText, Architecture.Objects.Session session) : base(session)
		{
			// This constructor binds to the given session, creates the object in that session's
			// temporary grid-board folder, and passes the name and user text to the server.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						var nObjectUid = SessionInstance.GetTempFolder(ObjectServerType.GridBoard).OID;
						LoadData(GetChannel().CreateFromFolderWithNameUserText(nObjectUid, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a Folder, a name and a user text.
	  /// </summary>
	  /// <param name="folder"></param>
	  /// <param name="strName"></param>
	  /// <param name="strUserText"></param>
	  /// <param name="session"></param>
		 public GridBoard(Folder folder, string strName, string strUserText, Architecture.Objects.Session session) : base(session)
		{
			// This constructor binds to the given session and passes an explicit folder, name and
			// user text to the server. No temporary folder lookup takes place.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	  /// <summary>
	  /// Creates a GridBoard from a Folder and a name.
	  /// </summary>
	  /// <param name="folder"></param>
	  /// <param name="strName"></param>
	  /// <param name="session"></param>
		 public GridBoard(Folder folder, string strName, Architecture.Objects.Session session) : base(session)
		{
			// This constructor binds to the given session and creates the object in the given
			// folder with a name only.
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("GridBoard(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// This constructor loads an existing object by OID through Load(int). Unlike the public
		/// constructors, it opens no TransactionScope around the fetch.
		/// </summary>
		internal GridBoard(int nOid, Architecture.Objects.Session session) : base(session)
		{
			Load(nOid);
		}

		/// <summary>
		/// This constructor loads an existing object by path through Load(string), also without a
		/// TransactionScope.
		/// </summary>
		internal GridBoard(string strPath, Architecture.Objects.Session session) : base(session)
		{
			Load(strPath);
		}

		/// <summary>
		/// This constructor builds from a contract the caller already holds. It makes no server
		/// round trip and runs only the LoadData merge.
		/// </summary>
		internal GridBoard(GridBoardContract data, Architecture.Objects.Session session) : base(session)
		{
			LoadData(data);
		}

		/// <summary>
		/// The explicit cast throws InvalidCastException for a contract that is not a GridBoard
		/// contract, whereas LoadDataFromBase ignores such input. A null contract passes the cast
		/// and fails inside LoadData when its OID is read.
		/// </summary>
		internal GridBoard(NamedObjectBaseContract data, Architecture.Objects.Session session) : base(session)
		{
			LoadData((GridBoardContract) data);		
		}

		#endregion Constructors

		#region Load

		/// <summary>
		/// This method fetches the contract by OID with LoadNi and returns straight after a
		/// successful LoadData. Its retry handling is the same as in the constructors, and
		/// non-communication errors are logged under this method's name.
		/// </summary>
		private void Load(int nOid)
		{
			for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					LoadData(GetChannel().LoadNi(nOid));
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch(System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("GridBoard.Load(int nOid): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// This method fetches the contract by path string through the LoadNi overload, with the
		/// same retry and error handling as the OID version.
		/// </summary>
		private void Load(string strPath)
		{
			for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					LoadData(GetChannel().LoadNi(strPath));
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch(System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("GridBoard.Load(string strPath): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// This is the entry point for callers that hold only the base contract type. The as-cast
		/// turns null, or a contract of another type, into a silent no-op instead of an exception.
		/// </summary>
		internal override void LoadDataFromBase(ObjectBaseContract data)
		{
			GridBoardContract contract = data as GridBoardContract;
			if(contract != null)
			{
				LoadData(contract);
			}
		}

		/// <summary>
		/// This method copies a contract into the proxy while holding LockObject, so concurrent
		/// loads of one instance run one after another. The order matters: the OID is resolved and
		/// the object cached before any child is built, then the scalars and base.LoadData run,
		/// then each child and collection. IsLoaded is cleared first and set only at the end, so an
		/// exception partway leaves it false.
		/// </summary>
		internal void LoadData(GridBoardContract data)
		{
			lock(LockObject)
			{
			// The log call reads data.OID before anything else, so a null contract fails here with
			// NullReferenceException.
			Logger.DoLog("Loading GridBoard with OID: {0}", data.OID);
			// A resource object is loaded only once. Any LoadData on a loaded resource object
			// returns before touching a field, so later contracts never overwrite it.
			if(IsLoaded && IsResourceObject)
				return;
			IsLoaded = false;
			// A negative OID is looked up in SessionInstance.MapOids and replaced when found, and
			// the replacement is written back into the contract itself. Example: data.OID is -7
			// and MapOids maps -7 to 4100, so data.OID and this object's OID both become 4100. A
			// negative OID with no entry in the map stays negative.
			if (data.OID < 0)
			{
				if (SessionInstance.MapOids.ContainsKey(data.OID))
				{
					data.OID = SessionInstance.MapOids[data.OID];
				}
			}
			SetOid(data.OID);
			// The object is registered in the cache as a named object under the resolved OID
			// before its children are created, so children built below can already find it there.
			SessionInstance.ObjectCache.AddNamedObject(OID, this);
				_fieldLength = data.Length;
				_fieldWidth = data.Width;
				_fieldHeight = data.Height;
				_fieldRequiresTraceInformation = data.RequiresTraceInformation;
				_fieldRequiresPCBBarcodeForTraceability = data.RequiresPCBBarcodeForTraceability;
				_fieldColor = data.Color;
				_fieldTransparent = data.Transparent;
				// Enumerations travel as ints in the contract's _Int members and are cast back
				// here. A C# enum cast does not validate, so an int with no matching member is
				// stored as it is.
				_fieldDefaultBoardOrientation = (Business.Types.BoardOrientation) data.DefaultBoardOrientation_Int;
				_fieldTransparencyLevel = data.TransparencyLevel;
				_fieldCorrectionMethod = (Business.Types.PositionCorrectionMethod) data.CorrectionMethod_Int;
				_fieldOffsetZeroPointX = data.OffsetZeroPointX;
				_fieldOffsetZeroPointY = data.OffsetZeroPointY;
				_fieldEnforcedFiducialCount = (Business.Types.EnforcedFiducialCount) data.EnforcedFiducialCount_Int;
				_fieldUseExtendedFiducialSet = data.UseExtendedFiducialSet;
				_fieldBoardWeightClass = (Business.Types.BoardWeightClass) data.BoardWeightClass_Int;
				_fieldFiducialMeasurementExpirationTime = data.FiducialMeasurementExpirationTime;
				_fieldEnforceMeasureOfHeightMeasurementPoints = data.EnforceMeasureOfHeightMeasurementPoints;
				// The base class loads its own part only after every scalar field of this class is
				// set.
				base.LoadData(data);
				// If the current FiducialList has the same OID and object type as the incoming
				// one, it is refreshed in place so that outside references stay valid. Otherwise
				// GetOrCreateNonserver supplies an instance with this board as parent, and the old
				// instance is simply dropped from the field.
				if(data.Fiducials != null)
				{
					if(_fieldFiducials != null && _fieldFiducials.OID == data.Fiducials.OID &&
						(int) _fieldFiducials.ObjectType == data.Fiducials.ObjectType_Int)
					{
            _fieldFiducials.LoadData(data.Fiducials);
					}
					else
					{
						//  Note: Field loaded because OID is not set or since the power cycle the OID of the loaded item has changed
						_fieldFiducials = ObjectInstanceHelper.GetOrCreateNonserver<FiducialListContract, FiducialList>(
							SessionInstance, data.Fiducials, this, AssociationId.GridBoard_m_spFiducials, false);
					}
				}
				else
				{
					//  Note: Field loaded because contract is null.  Set field null
					_fieldFiducials = null;
				}
				// On the first load the dictionary is created here. A resource object gets a proxy
				// with no association id and no change handlers. Every other object gets the
				// GridPanelTypes association plus handlers that forward add, remove and clear to
				// the server. The one-element primitiveKeyValueTypes list holds a single false
				// flag that is passed to the proxy.
				if(_fieldGridPanelTypes == null)
				{
					List<bool> primitiveKeyValueTypes = new List<bool>();
					primitiveKeyValueTypes.Add(false);
					if (IsResourceObject)
					{
						_fieldGridPanelTypes = new Architecture.Collections.DictionaryProxy<string, GridPanelType>(
							SessionInstance, this, false, primitiveKeyValueTypes
						);
					}
					else
					{
						_fieldGridPanelTypes = new Architecture.Collections.DictionaryProxy<string, GridPanelType>(SessionInstance, this, AssociationId.GridBoard_m_spGridPanelTypes, false, primitiveKeyValueTypes);
						_fieldGridPanelTypes.DictionaryAdding += OnGridPanelTypesAdding;
						_fieldGridPanelTypes.DictionaryRemoving += OnGridPanelTypesRemoving;
						_fieldGridPanelTypes.DictionaryClearing += OnGridPanelTypesClearing;
					}
					if (data.GridPanelTypes != null)
					{
						// Each contract value becomes a GridPanelType through
						// GetOrCreateNonserver, with the dictionary itself as parent. It is then
						// stored under its string key unchanged.
						foreach (var entryDictionary in data.GridPanelTypes)
						{
							string keyDictionary = entryDictionary.Key;
							string keyDictionaryPrimitive = keyDictionary;
							GridPanelTypeContract dataDictionary = entryDictionary.Value;
							GridPanelType loadObjectDictionary = ObjectInstanceHelper.GetOrCreateNonserver<GridPanelTypeContract, GridPanelType>(SessionInstance, dataDictionary, _fieldGridPanelTypes, AssociationId.GridBoard_m_spGridPanelTypes, false);
							_fieldGridPanelTypes.AddInternal(keyDictionaryPrimitive, loadObjectDictionary);
						}
					}
				}
				else
				{
					// Later loads merge instead of rebuilding. The helper returns the entries to
					// delete and, through its out parameter, the entries it marks as new or
					// changed. For each incoming key, a missing key is added, a present key is
					// replaced only when listed in dictionaryToBeAdded, and any other present key
					// keeps its current object.
					if (data.GridPanelTypes != null)
					{
						Dictionary<string, GridPanelTypeContract> dictionaryToBeAdded;
						var dictionaryToBeDeleted = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(
								_fieldGridPanelTypes, data.GridPanelTypes, out dictionaryToBeAdded);
						// Example: local {A, B}, incoming {B', C}, with B' marked as changed and A
						// marked for deletion. C is added, B is replaced by the object for B', and
						// A is removed after this loop.
						foreach (var entryDictionary in data.GridPanelTypes)
						{
							// Load the object of the entry and add it to the dictionary
							string keyDictionaryOrig = entryDictionary.Key;
							string keyDictionaryPrimitive = keyDictionaryOrig;
							GridPanelTypeContract dataDictionary = entryDictionary.Value;
							// The object is fetched or created for every incoming entry, even when
							// the existing entry under that key is kept.
							GridPanelType loadObjectDictionary = ObjectInstanceHelper.GetOrCreateNonserver<GridPanelTypeContract, GridPanelType>(SessionInstance, dataDictionary, _fieldGridPanelTypes, AssociationId.GridBoard_m_spGridPanelTypes, false);
							if (!_fieldGridPanelTypes.ContainsKey(keyDictionaryPrimitive))
							{
								_fieldGridPanelTypes.AddInternal(keyDictionaryPrimitive, loadObjectDictionary);
							}
							else
							{
								if (dictionaryToBeAdded.ContainsKey(keyDictionaryPrimitive))
								{
									_fieldGridPanelTypes.RemoveInternal(keyDictionaryPrimitive);
									_fieldGridPanelTypes.AddInternal(keyDictionaryPrimitive, loadObjectDictionary);
								}
							}
						}

						// Remove items from dictionary that are not in the load data dictionary
						foreach (var removeDictionaryEntry in dictionaryToBeDeleted)
						{
							_fieldGridPanelTypes.RemoveInternal(removeDictionaryEntry.Key);
						}

						// A second pass over the same removed entries gives each non-null object
						// the dictionary as its parent again and adds it to the sub-object cache
						// through the dictionary. This pass runs only after every removal has
						// finished.
						foreach (var removeDictionaryEntry in dictionaryToBeDeleted)
						{
							var removeObject = removeDictionaryEntry.Value;
							if (removeObject != null)
							{
								removeObject.SetParent(_fieldGridPanelTypes);
								removeObject.AddToServerObjectSubObjectCache(_fieldGridPanelTypes);
							}
						}
					}
					else
					{
						// A null incoming dictionary empties the local one and keeps the same
						// proxy instance.
						_fieldGridPanelTypes.ClearInternal();
					}
				}
				// GridPanels uses the same create-or-merge scheme as GridPanelTypes, with
				// GridPanel values and the GridPanels association and handlers. Changes to one
				// block should be mirrored in the other.
				if(_fieldGridPanels == null)
				{
					List<bool> primitiveKeyValueTypes = new List<bool>();
					primitiveKeyValueTypes.Add(false);
					if (IsResourceObject)
					{
						_fieldGridPanels = new Architecture.Collections.DictionaryProxy<string, GridPanel>(
							SessionInstance, this, false, primitiveKeyValueTypes
						);
					}
					else
					{
						_fieldGridPanels = new Architecture.Collections.DictionaryProxy<string, GridPanel>(SessionInstance, this, AssociationId.GridBoard_m_spGridPanels, false, primitiveKeyValueTypes);
						_fieldGridPanels.DictionaryAdding += OnGridPanelsAdding;
						_fieldGridPanels.DictionaryRemoving += OnGridPanelsRemoving;
						_fieldGridPanels.DictionaryClearing += OnGridPanelsClearing;
					}
					if (data.GridPanels != null)
					{
						foreach (var entryDictionary in data.GridPanels)
						{
							string keyDictionary = entryDictionary.Key;
							string keyDictionaryPrimitive = keyDictionary;
							GridPanelContract dataDictionary = entryDictionary.Value;
							GridPanel loadObjectDictionary = ObjectInstanceHelper.GetOrCreateNonserver<GridPanelContract, GridPanel>(SessionInstance, dataDictionary, _fieldGridPanels, AssociationId.GridBoard_m_spGridPanels, false);
							_fieldGridPanels.AddInternal(keyDictionaryPrimitive, loadObjectDictionary);
						}
					}
				}
				else
				{
					// This merge matches the grid panel type merge step for step, including the
					// separate re-parenting pass for removed panels.
					if (data.GridPanels != null)
					{
						Dictionary<string, GridPanelContract> dictionaryToBeAdded;
						var dictionaryToBeDeleted = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(
								_fieldGridPanels, data.GridPanels, out dictionaryToBeAdded);
						foreach (var entryDictionary in data.GridPanels)
						{
							// Load the object of the entry and add it to the dictionary
							string keyDictionaryOrig = entryDictionary.Key;
							string keyDictionaryPrimitive = keyDictionaryOrig;
							GridPanelContract dataDictionary = entryDictionary.Value;
							GridPanel loadObjectDictionary = ObjectInstanceHelper.GetOrCreateNonserver<GridPanelContract, GridPanel>(SessionInstance, dataDictionary, _fieldGridPanels, AssociationId.GridBoard_m_spGridPanels, false);
							if (!_fieldGridPanels.ContainsKey(keyDictionaryPrimitive))
							{
								_fieldGridPanels.AddInternal(keyDictionaryPrimitive, loadObjectDictionary);
							}
							else
							{
								if (dictionaryToBeAdded.ContainsKey(keyDictionaryPrimitive))
								{
									_fieldGridPanels.RemoveInternal(keyDictionaryPrimitive);
									_fieldGridPanels.AddInternal(keyDictionaryPrimitive, loadObjectDictionary);
								}
							}
						}

						// Remove items from dictionary that are not in the load data dictionary
						foreach (var removeDictionaryEntry in dictionaryToBeDeleted)
						{
							_fieldGridPanels.RemoveInternal(removeDictionaryEntry.Key);
						}

						foreach (var removeDictionaryEntry in dictionaryToBeDeleted)
						{
							var removeObject = removeDictionaryEntry.Value;
							if (removeObject != null)
							{
								removeObject.SetParent(_fieldGridPanels);
								removeObject.AddToServerObjectSubObjectCache(_fieldGridPanels);
							}
						}
					}
					else
					{
						_fieldGridPanels.ClearInternal();
					}
				}
				// Comments arrive as Comments_CR, keyed by the int comment key. Each value is a
				// pair whose Key is a record id and whose Value is the text. The local names hold
				// these as they stand: keyDictionaryOrig is the text, dataDictionary is the record
				// id, and both go to AddInternal together with the key.
				if(_fieldComments == null)
				{
					List<bool> primitiveKeyValueTypes = new List<bool>();
					primitiveKeyValueTypes.Add(false);
					if (IsResourceObject)
					{
						_fieldComments = new Architecture.Collections.DictionaryProxy<int, string>(
							SessionInstance, this, false, primitiveKeyValueTypes
						);
					}
					else
					{
						_fieldComments = new Architecture.Collections.DictionaryProxy<int, string>(SessionInstance, this, AssociationId.GridBoard_m_spComments, false, primitiveKeyValueTypes);
						_fieldComments.DictionaryAdding += OnCommentsAdding;
						_fieldComments.DictionaryRemoving += OnCommentsRemoving;
						_fieldComments.DictionaryClearing += OnCommentsClearing;
					}
					if (data.Comments_CR != null)
					{
						foreach (var entryDictionary in data.Comments_CR)
						{
							string keyDictionaryOrig = entryDictionary.Value.Value;
							int keyDictionaryPrimitive = entryDictionary.Key;
							int dataDictionary = entryDictionary.Value.Key;
							string loadObjectDictionary = keyDictionaryOrig;
							_fieldComments.AddInternal(keyDictionaryPrimitive, loadObjectDictionary, dataDictionary);
						}
					}
				}
				else
				{
					if (data.Comments_CR != null)
					{
						// GetItemsToBeRemovedSimple takes the field by ref and returns the keys to
						// drop. An incoming entry causes a change only when the pair (key, record
						// id) is not already present. In that case any existing entry under that
						// key is removed and struck from the delete set, then the new entry is
						// added.
						var dictionaryToBeDeleted = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);
						foreach (var entryDictionary in data.Comments_CR)
						{
							string keyDictionaryOrig = entryDictionary.Value.Value;
							int keyDictionaryPrimitive = entryDictionary.Key;
							int dataDictionary = entryDictionary.Value.Key;
							string keyDictionarySaved = keyDictionaryOrig;
							// Example: locally 3 holds record 20 "old", and the contract sends 3
							// with record 21 "new". Record 21 is unknown and key 3 exists, so the
							// entry is replaced and 3 stays out of the deletions.
							if (!_fieldComments.ContainsCollectionRecord(keyDictionaryPrimitive, dataDictionary))
							{
								if (_fieldComments.ContainsKey(keyDictionaryPrimitive))
								{
									_fieldComments.RemoveInternal(keyDictionaryPrimitive);
									dictionaryToBeDeleted.Remove(keyDictionaryPrimitive);
								}
								_fieldComments.AddInternal(keyDictionaryPrimitive, keyDictionarySaved, dataDictionary);
							}
						}
						// Keys still left in the delete set after the loop are removed last.
						foreach (var keyDictionaryRemove in dictionaryToBeDeleted)
						{
							_fieldComments.RemoveInternal(keyDictionaryRemove);
						}
					}
					else
					{
						_fieldComments.ClearInternal();
					}
				}
				// Besides add, remove and clear, list proxies on non-resource boards also forward
				// swap and move, so reordering the list is sent to the server as well.
				if(_fieldExternalLinks == null)
				{
					if (IsResourceObject)
					{
						_fieldExternalLinks = new Architecture.Collections.ListProxy<ExternalLink>(SessionInstance, this, false, false);
					}
					else
					{
						_fieldExternalLinks = new Architecture.Collections.ListProxy<ExternalLink>(SessionInstance, this, AssociationId.GridBoard_m_spExternalLinks, false, false);
						_fieldExternalLinks.ListAdding += OnExternalLinksAdding;
						_fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
						_fieldExternalLinks.ListClearing += OnExternalLinksClearing;
						_fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
						_fieldExternalLinks.ListMoving += OnExternalLinksMoving;
					}
					if (data.ExternalLinks != null)
					{
						foreach (var entryList in data.ExternalLinks)
						{
							ExternalLink loadObjectList = ObjectInstanceHelper.GetOrCreateNonserver<ExternalLinkContract, ExternalLink>(SessionInstance, entryList, _fieldExternalLinks, AssociationId.GridBoard_m_spExternalLinks, false);
							_fieldExternalLinks.AddInternal(loadObjectList);
						}
					}
				}
				else
				{
					if (data.ExternalLinks != null)
					{
						// GetNewIndexesAndObjects returns a map from incoming position to an
						// existing item object. Each incoming position either reuses the mapped
						// object, refreshed with LoadData, or gets one from GetOrCreateNonserver.
						// syncList is built in incoming order, and SyncInternal applies that
						// order.
						var listToBeAdded = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);
						var syncList = new List<ExternalLink>(data.ExternalLinks.Count);
						var iIndex = 0;
						foreach (var entryList in data.ExternalLinks)
						{
							ExternalLink loadObjectList = null;
							// Example: three incoming links, with the map holding positions 0 and
							// 2. Slots 0 and 2 reuse those objects after refreshing them, and slot
							// 1 is fetched or created.
							if (listToBeAdded.ContainsKey(iIndex))
							{
								loadObjectList = listToBeAdded[iIndex];
								loadObjectList.LoadData(entryList);
							}
							else
							{
								loadObjectList = ObjectInstanceHelper.GetOrCreateNonserver<ExternalLinkContract, ExternalLink>(
									SessionInstance, entryList, _fieldExternalLinks, AssociationId.GridBoard_m_spExternalLinks, false);
							}
							syncList.Add(loadObjectList);
							iIndex++;
						}
						_fieldExternalLinks.SyncInternal(syncList);
					}
					else
					{
						_fieldExternalLinks.ClearInternal();
					}
				}
				// Height measurement points follow the same reuse-or-replace rule as Fiducials,
				// under their own association id.
				if(data.HeightMeasurementPoints != null)
				{
					if(_fieldHeightMeasurementPoints != null && _fieldHeightMeasurementPoints.OID == data.HeightMeasurementPoints.OID &&
						(int) _fieldHeightMeasurementPoints.ObjectType == data.HeightMeasurementPoints.ObjectType_Int)
					{
            _fieldHeightMeasurementPoints.LoadData(data.HeightMeasurementPoints);
					}
					else
					{
						//  Note: Field loaded because OID is not set or since the power cycle the OID of the loaded item has changed
						_fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserver<FiducialListContract, FiducialList>(
							SessionInstance, data.HeightMeasurementPoints, this, AssociationId.GridBoard_m_spHeightMeasurementPoints, false);
					}
				}
				else
				{
					//  Note: Field loaded because contract is null.  Set field null
					_fieldHeightMeasurementPoints = null;
				}
				// The vacuum tool list is created on first load with the same resource and
				// non-resource split as the external links, including the swap and move handlers.
				if(_fieldVacuumToolList == null)
				{
					if (IsResourceObject)
					{
						_fieldVacuumToolList = new Architecture.Collections.ListProxy<VacuumToolSettings>(SessionInstance, this, false, false);
					}
					else
					{
						_fieldVacuumToolList = new Architecture.Collections.ListProxy<VacuumToolSettings>(SessionInstance, this, AssociationId.GridBoard_m_spVacuumToolList, false, false);
						_fieldVacuumToolList.ListAdding += OnVacuumToolListAdding;
						_fieldVacuumToolList.ListRemoving += OnVacuumToolListRemoving;
						_fieldVacuumToolList.ListClearing += OnVacuumToolListClearing;
						_fieldVacuumToolList.ListSwapping += OnVacuumToolListSwapping;
						_fieldVacuumToolList.ListMoving += OnVacuumToolListMoving;
					}
					if (data.VacuumToolList != null)
					{
						foreach (var entryList in data.VacuumToolList)
						{
							VacuumToolSettings loadObjectList = ObjectInstanceHelper.GetOrCreateNonserver<VacuumToolSettingsContract, VacuumToolSettings>(SessionInstance, entryList, _fieldVacuumToolList, AssociationId.GridBoard_m_spVacuumToolList, false);
							_fieldVacuumToolList.AddInternal(loadObjectList);
						}
					}
				}
				else
				{
					if (data.VacuumToolList != null)
					{
						// This merge has the same position-based reuse as the external link merge.
						// Its result order is always the contract's order.
						var listToBeAdded = CollectionHelper.GetNewIndexesAndObjects(_fieldVacuumToolList, data.VacuumToolList);
						var syncList = new List<VacuumToolSettings>(data.VacuumToolList.Count);
						var iIndex = 0;
						foreach (var entryList in data.VacuumToolList)
						{
							VacuumToolSettings loadObjectList = null;
							if (listToBeAdded.ContainsKey(iIndex))
							{
								loadObjectList = listToBeAdded[iIndex];
								loadObjectList.LoadData(entryList);
							}
							else
							{
								loadObjectList = ObjectInstanceHelper.GetOrCreateNonserver<VacuumToolSettingsContract, VacuumToolSettings>(
									SessionInstance, entryList, _fieldVacuumToolList, AssociationId.GridBoard_m_spVacuumToolList, false);
							}
							syncList.Add(loadObjectList);
							iIndex++;
						}
						_fieldVacuumToolList.SyncInternal(syncList);
					}
					else
					{
						_fieldVacuumToolList.ClearInternal();
					}
				}
				// UpdateObjectType and the OnLoadDataComplete hook run after every child exists.
				// IsLoaded is set last, so a reader that checks it sees a fully populated object.
				UpdateObjectType(ObjectType.GridBoard);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		#endregion Load

		#region Reload()

		/// <summary>
		/// Reloads the object with current values from the database
		/// </summary>
		public override void Reload()
		{
			// Reload refetches the contract by the current OID and runs the full LoadData merge.
			// On a resource object that is already loaded, LoadData returns at once, so Reload
			// leaves it unchanged. It opens no TransactionScope.
			for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					GridBoardContract dataContract = GetChannel().LoadNi(OID);
					LoadData(dataContract);
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch(System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("GridBoard.Reload(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		#endregion
		
	  #region DictionaryProxy handlers
	  
		/// <summary>
		/// The GridPanelTypes proxy raises this handler when an entry is added on a non-resource
		/// board. The value is checked against this session first, then the key and the panel
		/// type's OID go to the server inside a committed transaction. It returns -1 because only
		/// the comment handler fills oid.
		/// </summary>
		private int OnGridPanelTypesAdding(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Value);
				// args.Key is cast to string and args.Value to GridPanelType, so an entry of
				// another type fails here with InvalidCastException. In that case Commit is
				// skipped.
				GetChannel().GridPanelTypesAdd(OID, (string) args.Key, ((GridPanelType) args.Value).OID);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler removes an entry by key only. The server is not told which object was
		/// stored under that key.
		/// </summary>
		private int OnGridPanelTypesRemoving(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GridPanelTypesRemove(OID, (string) args.Key);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler clears the whole server-side dictionary in one call, identified by this
		/// board's OID.
		/// </summary>
		private int OnGridPanelTypesClearing(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GridPanelTypesClear(OID);
				transactionScope.Commit();
			}
			return oid;
		}
		
		/// <summary>
		/// This handler mirrors the panel type add: it checks the session, then sends the key and
		/// the GridPanel's OID.
		/// </summary>
		private int OnGridPanelsAdding(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Value);
				GetChannel().GridPanelsAdd(OID, (string) args.Key, ((GridPanel) args.Value).OID);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler removes a grid panel on the server by its string key.
		/// </summary>
		private int OnGridPanelsRemoving(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GridPanelsRemove(OID, (string) args.Key);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler clears every grid panel of this board on the server in a single call.
		/// </summary>
		private int OnGridPanelsClearing(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().GridPanelsClear(OID);
				transactionScope.Commit();
			}
			return oid;
		}
		
		/// <summary>
		/// This is the only handler whose result is not -1: it returns whatever CommentsAdd2
		/// returns for the int key and string text. No session check is done because the value is a
		/// string.
		/// </summary>
		private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				oid = GetChannel().CommentsAdd2(OID, (int) args.Key, (string) args.Value);
				transactionScope.Commit();
			}
			return oid;
		}
		/// <summary>
		/// This handler removes a comment on the server by its int key.
		/// </summary>
		private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsRemove(OID, (int) args.Key);
				transactionScope.Commit();
			}
			return oid;
		}
		/// <summary>
		/// This handler clears all comments of this board on the server.
		/// </summary>
		private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsClear(OID);
				transactionScope.Commit();
			}
			return oid;
		}

		#endregion DictionaryProxy handlers

		#region ListProxy handlers

		/// <summary>
		/// This handler sends only the link's OID. The position is not sent, so the server decides
		/// where the new item goes.
		/// </summary>
		private int OnExternalLinksAdding(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().ExternalLinksAdd(OID, ((ExternalLink) args.Item).OID);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// The server is told the item's position, found with IndexOf when the event fires. This
		/// relies on the item still being in the list at that moment.
		/// </summary>
		private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink) args.Item));
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler clears all external links of this board on the server.
		/// </summary>
		private int OnExternalLinksClearing(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().ExternalLinksClear(OID);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// Value1 and Value2 are passed to the server unchanged as the two positions to swap.
		/// </summary>
		private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return oid;
		}
		/// <summary>
		/// Value1 and Value2 are passed to the server unchanged as the move's two positions.
		/// </summary>
		private int OnExternalLinksMoving(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler checks the vacuum tool settings object against this session, then sends its
		/// OID to be appended on the server.
		/// </summary>
		private int OnVacuumToolListAdding(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().VacuumToolListAdd(OID, ((VacuumToolSettings) args.Item).OID);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// Like the external link removal, this handler sends the item's current index from
		/// VacuumToolList, so the item must still be in the list when the event fires.
		/// </summary>
		private int OnVacuumToolListRemoving(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().VacuumToolListRemove(OID, VacuumToolList.IndexOf((VacuumToolSettings) args.Item));
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler clears the vacuum tool list on the server.
		/// </summary>
		private int OnVacuumToolListClearing(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().VacuumToolListClear(OID);
				transactionScope.Commit();
			}
			return oid;
		}

		/// <summary>
		/// This handler forwards a swap of two vacuum tool positions without changing the values.
		/// </summary>
		private int OnVacuumToolListSwapping(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().VacuumToolListSwap(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return oid;
		}
		/// <summary>
		/// This handler forwards a move between two vacuum tool positions without changing the
		/// values.
		/// </summary>
		private int OnVacuumToolListMoving(object sender, ListChangeArgs args)
		{
			int oid = -1;
			using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().VacuumToolListMove(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return oid;
		}

		#endregion ListProxy handlers

		#region Properties

		#region Common Properties

		/// <summary>
		/// Board Length (X) in mm
		/// </summary>
		[RangeValue(1, 2000)]
		[DefaultValue(310)]
		[Documentation("Board Length (X) in mm")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Length
		{
			get {
			  return _fieldLength; 
			}
			// Every writable property here follows this pattern. An equal value returns at once,
			// with no server call and no rollback entry. Otherwise the server is written first,
			// and only after that succeeds is the old value handed to RollbackManager and the
			// field replaced, so a failed call leaves both untouched. RangeValue is not checked in
			// the setter.
			set
			{
				if(_fieldLength.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// Example: Length 310 set to 320 sends 320, records 310 under
							// GridBoard_Length, and stores 320. Setting 320 again does nothing.
							GetChannel().set_Length(OID, (double) value);
							RollbackManager.Set(_fieldLength, PropertyId.GridBoard_Length, this);
							_fieldLength = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:double Length: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Board Width (Y) in mm
		/// </summary>
		[RangeValue(1, 2000)]
		[DefaultValue(310)]
		[Documentation("Board Width (Y) in mm")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Width
		{
			get {
			  return _fieldWidth; 
			}
			// The write-then-record order is the same as for Length. double.Equals treats NaN as
			// equal to NaN, so assigning NaN twice sends it to the server only once.
			set
			{
				if(_fieldWidth.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_Width(OID, (double) value);
							RollbackManager.Set(_fieldWidth, PropertyId.GridBoard_Width, this);
							_fieldWidth = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:double Width: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Board Height (Z) in mm
		/// </summary>
		[RangeValue(0, 100)]
		[DefaultValue(1.5)]
		[Documentation("Board Height (Z) in mm")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Height
		{
			get {
			  return _fieldHeight; 
			}
			// The declared range is 0 to 100 and the default is 1.5. Example: 1.5 set to 1.6 sends
			// 1.6 and records 1.5 under GridBoard_Height.
			set
			{
				if(_fieldHeight.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_Height(OID, (double) value);
							RollbackManager.Set(_fieldHeight, PropertyId.GridBoard_Height, this);
							_fieldHeight = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:double Height: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Attribute that signals if a board requires the generation of trace data for the components when the board is produced on the station
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Attribute that signals if a board requires the generation of trace data for the components when the board is produced on the station")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool RequiresTraceInformation
		{
			get {
			  return _fieldRequiresTraceInformation; 
			}
			// A bool has only two states, so a call either returns immediately or flips the flag
			// on the server and then locally. The (bool) cast changes nothing.
			set
			{
				if(_fieldRequiresTraceInformation.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_RequiresTraceInformation(OID, (bool) value);
							RollbackManager.Set(_fieldRequiresTraceInformation, PropertyId.GridBoard_RequiresTraceInformation, this);
							_fieldRequiresTraceInformation = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:bool RequiresTraceInformation: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// If the flag is set, the individual PCB barcode is to be read and written to the traceability data at the station. In case the PCB barcode couldn't be read the manual PCB barcode dialog is shown at the station
		/// </summary>
		[DefaultValue(false)]
		[Documentation("If the flag is set, the individual PCB barcode is to be read and written to the traceability data at the station. In case the PCB barcode couldn't be read the manual PCB barcode dialog is shown at the station")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool RequiresPCBBarcodeForTraceability
		{
			get {
			  return _fieldRequiresPCBBarcodeForTraceability; 
			}
			// This flag is independent of RequiresTraceInformation, and no code in this class ties
			// the two together.
			set
			{
				if(_fieldRequiresPCBBarcodeForTraceability.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_RequiresPCBBarcodeForTraceability(OID, (bool) value);
							RollbackManager.Set(_fieldRequiresPCBBarcodeForTraceability, PropertyId.GridBoard_RequiresPCBBarcodeForTraceability, this);
							_fieldRequiresPCBBarcodeForTraceability = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:bool RequiresPCBBarcodeForTraceability: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Changes an object's color in SIPLACE Pro Desk.
		/// </summary>
		[Documentation("Changes an object's color in SIPLACE Pro Desk.")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Color Color
		{
			get {
			  return _fieldColor; 
			}
			set
			{
				// Color.Equals compares the named state as well as the channels, so a named colour
				// and an ARGB colour with the same channels count as different. That case still
				// goes to the server.
				if(_fieldColor.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{

					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							// The colour is sent as a Color, without a cast, unlike the numeric
							// and enum setters.
							GetChannel().set_Color(OID, value);
							RollbackManager.Set(_fieldColor, PropertyId.GridBoard_Color, this);
							_fieldColor = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// If a user overlays a bitmap on a board in order to position components on the board, the board side needs to be transparent; otherwise, the bitmap would be obscured.  True if the board side is Transparent. Default = False.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("If a user overlays a bitmap on a board in order to position components on the board, the board side needs to be transparent; otherwise, the bitmap would be obscured.  True if the board side is Transparent. Default = False.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool Transparent
		{
			get {
			  return _fieldTransparent; 
			}
			// TransparencyLevel is stored separately and is not touched when this flag changes.
			set
			{
				if(_fieldTransparent.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_Transparent(OID, (bool) value);
							RollbackManager.Set(_fieldTransparent, PropertyId.GridBoard_Transparent, this);
							_fieldTransparent = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:bool Transparent: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Dictates how board will oriented during placement operations.
		/// </summary>
		[DefaultValue(Business.Types.BoardOrientation.Value0)]
		[Documentation("Dictates how board will oriented during placement operations.")]
		[Model(true)]
		public Business.Types.BoardOrientation DefaultBoardOrientation
		{
			get {
			  return _fieldDefaultBoardOrientation; 
			}
			// The value is sent through set_DefaultBoardOrientation_Int as its int, matching the
			// _Int members LoadData reads, while the field keeps the enum. The rollback entry
			// holds the enum, which Undo casts back.
			set
			{
				if(_fieldDefaultBoardOrientation.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_DefaultBoardOrientation_Int(OID, (int) value);
							RollbackManager.Set(_fieldDefaultBoardOrientation, PropertyId.GridBoard_DefaultBoardOrientation, this);
							_fieldDefaultBoardOrientation = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:ProxyBizTypes.BoardOrientation DefaultBoardOrientation: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Defeines the list of fiducails on board level.
		/// </summary>
		[Documentation("Defeines the list of fiducails on board level.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public FiducialList Fiducials
		{
			// This property is read-only. The list reference changes only through LoadData or
			// create, update and delete notifications, and it may be null.
			get {
			  return _fieldFiducials; 
			}
		}

		/// <summary>
		/// The level of transparency. Is evaluated if Transparent property is set to true.
		/// </summary>
		[RangeValue(0, 100)]
		[DefaultValue(50)]
		[Documentation("The level of transparency. Is evaluated if Transparent property is set to true.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int TransparencyLevel
		{
			get {
			  return _fieldTransparencyLevel; 
			}
			// The declared range is 0 to 100 and the default is 50. Example: 50 set to 80 sends 80
			// through set_TransparencyLevel and records 50.
			set
			{
				if(_fieldTransparencyLevel.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_TransparencyLevel(OID, (int) value);
							RollbackManager.Set(_fieldTransparencyLevel, PropertyId.GridBoard_TransparencyLevel, this);
							_fieldTransparencyLevel = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:int TransparencyLevel: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Determines the position correction method the station will use to correct the component positions while placing.
		/// </summary>
		[DefaultValue(Business.Types.PositionCorrectionMethod.Undefined)]
		[Documentation("Determines the position correction method the station will use to correct the component positions while placing.")]
		[Model(true)]
		public Business.Types.PositionCorrectionMethod CorrectionMethod
		{
			get {
			  return _fieldCorrectionMethod; 
			}
			// The enum is sent as an int through set_CorrectionMethod_Int. Its rollback id is
			// GridBoard_CorrectionMethod.
			set
			{
				if(_fieldCorrectionMethod.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_CorrectionMethod_Int(OID, (int) value);
							RollbackManager.Set(_fieldCorrectionMethod, PropertyId.GridBoard_CorrectionMethod, this);
							_fieldCorrectionMethod = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:ProxyBizTypes.PositionCorrectionMethod CorrectionMethod: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Comments 
		/// </summary>
		[Documentation("Comments")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int",CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[CollectionType("string",CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<Int32, String> Comments
		{
			// This property exposes the live dictionary proxy. On a non-resource board, edits to
			// it reach the server through the comment handlers. It is null until the first
			// LoadData.
			get { return _fieldComments; }
		}

		/// <summary>
		/// Offset of the whole content of the grid board.
		/// </summary>
		[RangeValue(-2000, 2000)]
		[DefaultValue(0)]
		[Documentation("Offset of the whole content of the grid board.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointX
		{
			get {
			  return _fieldOffsetZeroPointX; 
			}
			// The declared range is -2000 to 2000 with a default of 0. A negative offset such as
			// -12.5 is sent as it is.
			set
			{
				if(_fieldOffsetZeroPointX.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_OffsetZeroPointX(OID, (double) value);
							RollbackManager.Set(_fieldOffsetZeroPointX, PropertyId.GridBoard_OffsetZeroPointX, this);
							_fieldOffsetZeroPointX = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:double OffsetZeroPointX: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Offset of the whole content of the grid board.
		/// </summary>
		[RangeValue(-2000, 2000)]
		[DefaultValue(0)]
		[Documentation("Offset of the whole content of the grid board.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointY
		{
			get {
			  return _fieldOffsetZeroPointY; 
			}
			// This is the Y counterpart with its own property id, so RollbackManager and Undo
			// track X and Y separately.
			set
			{
				if(_fieldOffsetZeroPointY.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_OffsetZeroPointY(OID, (double) value);
							RollbackManager.Set(_fieldOffsetZeroPointY, PropertyId.GridBoard_OffsetZeroPointY, this);
							_fieldOffsetZeroPointY = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:double OffsetZeroPointY: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Determines the minimum number of fiducials, which have to measured for position correction. Default is undefined, which means three are measured if available but two are also allowed.
		/// </summary>
		[DefaultValue(Business.Types.EnforcedFiducialCount.Undefined)]
		[Documentation("Determines the minimum number of fiducials, which have to measured for position correction. Default is undefined, which means three are measured if available but two are also allowed.")]
		[Model(true)]
		public Business.Types.EnforcedFiducialCount EnforcedFiducialCount
		{
			get {
			  return _fieldEnforcedFiducialCount; 
			}
			// The enum is sent as an int through set_EnforcedFiducialCount_Int. Undefined is both
			// the field initialiser and the declared default.
			set
			{
				if(_fieldEnforcedFiducialCount.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_EnforcedFiducialCount_Int(OID, (int) value);
							RollbackManager.Set(_fieldEnforcedFiducialCount, PropertyId.GridBoard_EnforcedFiducialCount, this);
							_fieldEnforcedFiducialCount = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:ProxyBizTypes.EnforcedFiducialCount EnforcedFiducialCount: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// If True, the optimizer chooses initial (locator) fiducials from all fiducials on the board, regardless if these are belonging to panels, that don't have a component placement position.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("If True, the optimizer chooses initial (locator) fiducials from all fiducials on the board, regardless if these are belonging to panels, that don't have a component placement position.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool UseExtendedFiducialSet
		{
			get {
			  return _fieldUseExtendedFiducialSet; 
			}
			// This setter writes only this flag. Neither fiducial list is touched.
			set
			{
				if(_fieldUseExtendedFiducialSet.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_UseExtendedFiducialSet(OID, (bool) value);
							RollbackManager.Set(_fieldUseExtendedFiducialSet, PropertyId.GridBoard_UseExtendedFiducialSet, this);
							_fieldUseExtendedFiducialSet = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:bool UseExtendedFiducialSet: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Collection which contains references to external documents.
		/// </summary>
		[Documentation("Collection which contains references to external documents.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("ExternalLink",CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<ExternalLink> ExternalLinks
		{
			// This property exposes the live list proxy. Adds, removes, swaps and moves made
			// through it on a non-resource board are forwarded to the server.
			get { return _fieldExternalLinks; }
		}

		/// <summary>
		/// Determines the weight class of the board
		/// </summary>
		[DefaultValue(Business.Types.BoardWeightClass.Undefined)]
		[Documentation("Determines the weight class of the board")]
		[Model(true)]
		public Business.Types.BoardWeightClass BoardWeightClass
		{
			get {
			  return _fieldBoardWeightClass; 
			}
			// The enum is sent as an int through set_BoardWeightClass_Int and recorded under
			// GridBoard_BoardWeightClass.
			set
			{
				if(_fieldBoardWeightClass.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_BoardWeightClass_Int(OID, (int) value);
							RollbackManager.Set(_fieldBoardWeightClass, PropertyId.GridBoard_BoardWeightClass, this);
							_fieldBoardWeightClass = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:ProxyBizTypes.BoardWeightClass BoardWeightClass: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// Defeines all grid panel types of the GridBoard
		/// </summary>
		[Documentation("Defines all grid panel types of the GridBoard")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("string",CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
		[CollectionType("GridPanelType",CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<string,GridPanelType> GridPanelTypes
		{
			// This property exposes the panel type dictionary. Its instance stays the same across
			// reloads once created.
			get { return _fieldGridPanelTypes; }
		}

		/// <summary>
		/// Defines all GridPanel individuals
		/// </summary>
		[Documentation("Defines all GridPanel individuals")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("string",CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
		[CollectionType("GridPanel",CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<string,GridPanel> GridPanels
		{
			// This property exposes the panel dictionary, with the same lifetime as
			// GridPanelTypes.
			get { return _fieldGridPanels; }
		}

		/// <summary>
		/// Defines the period in seconds after which time the fiducial has to be measured again by the station. 0 means never.
		/// </summary>
		[RangeValue(0, 9999)]
		[DefaultValue(0)]
		[Documentation("Defines the period in seconds after which time the fiducial has to be measured again by the station. 0 means never.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int FiducialMeasurementExpirationTime
		{
			get {
			  return _fieldFiducialMeasurementExpirationTime; 
			}
			// The declared range is 0 to 9999. 0 is the default and is sent like any other value
			// when it differs from the current one.
			set
			{
				if(_fieldFiducialMeasurementExpirationTime.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_FiducialMeasurementExpirationTime(OID, (int) value);
							RollbackManager.Set(_fieldFiducialMeasurementExpirationTime, PropertyId.GridBoard_FiducialMeasurementExpirationTime, this);
							_fieldFiducialMeasurementExpirationTime = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:int FiducialMeasurementExpirationTime: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// List of fiducial placements which are used for height measurement and not for vision system.
		/// </summary>
		[Documentation("List of fiducial placements which are used for height measurement and not for vision system.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public FiducialList HeightMeasurementPoints
		{
			// This property is read-only and may be null. It is replaced only by LoadData or
			// notifications, like Fiducials.
			get {
			  return _fieldHeightMeasurementPoints; 
			}
		}

		/// <summary>
		/// If switched on all measurement points of the board side (including these on the subpanels) are measured even if no touchless placement is used.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("If switched on all measurement points of the board side (including these on the subpanels) are measured even if no touchless placement is used.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool EnforceMeasureOfHeightMeasurementPoints
		{
			get {
			  return _fieldEnforceMeasureOfHeightMeasurementPoints; 
			}
			// This flag is written through set_EnforceMeasureOfHeightMeasurementPoints. It does
			// not touch HeightMeasurementPoints.
			set
			{
				if(_fieldEnforceMeasureOfHeightMeasurementPoints.Equals(value))
					return ;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							GetChannel().set_EnforceMeasureOfHeightMeasurementPoints(OID, (bool) value);
							RollbackManager.Set(_fieldEnforceMeasureOfHeightMeasurementPoints, PropertyId.GridBoard_EnforceMeasureOfHeightMeasurementPoints, this);
							_fieldEnforceMeasureOfHeightMeasurementPoints = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("GridBoard:bool EnforceMeasureOfHeightMeasurementPoints: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
				  
					transactionScope.Commit(); 
				}
			}
		}

		/// <summary>
		/// List of vacuum tools, where one of those has to be used in each production area where the board side is produced.
		/// </summary>
		[Documentation("List of vacuum tools, where one of those has to be used in each production area where the board side is produced.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("VacuumToolSettings",CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<VacuumToolSettings> VacuumToolList
		{
			// This property exposes the live vacuum tool list proxy. It is null before the first
			// LoadData.
			get { return _fieldVacuumToolList; }
		}

		#endregion Common Properties

		#endregion Properties

		#region Methods

		#region SubPrograms

		#region Public

		/// <summary>
		/// Returns the number of representative panels on the board.
		/// </summary>
		/// <returns></returns>
		public int CalculateCountOfRepresentativePanels()
		{
			// The server computes the count; nothing is counted locally. The result starts at 0
			// and is replaced only by a successful call. The inner loop catches only communication
			// and socket errors, so anything else reaches the outer catch, is logged under this
			// method's name and rethrown.
			try
			{
			  int functionReturnValue = 0;
          int nCountOfRepresentativePanels = 0;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							nCountOfRepresentativePanels = GetChannel().CalculateCountOfRepresentativePanels(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
					}
				  functionReturnValue = nCountOfRepresentativePanels;
				  
				  transactionScope.Commit(); 
				}
				return functionReturnValue ;
			}
			catch(Exception e)
			{
				Logger.DoLog("GridBoard.CalculateCountOfRepresentativePanels(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Returns the number of placements with exclusive plcement.
		/// </summary>
		/// <returns></returns>
		public int GetExclusivePlacementsCount()
		{
			// This method has the same structure as CalculateCountOfRepresentativePanels but calls
			// GetExclusivePlacementsCount. 0 stays the result unless a call succeeds.
			try
			{
			  int functionReturnValue = 0;
          int nExclusivePlacements = 0;
				using(TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int i=0;i<SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							nExclusivePlacements = GetChannel().GetExclusivePlacementsCount(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
						}
					}
				  functionReturnValue = nExclusivePlacements;
				  
				  transactionScope.Commit(); 
				}
				return functionReturnValue ;
			}
			catch(Exception e)
			{
				Logger.DoLog("GridBoard.GetExclusivePlacementsCount(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		#endregion Public

		#region Private Helpers

		/// <summary>
		/// The channel is asked from SessionManager on every call, keyed by the interface name and
		/// this session. Nothing is cached in this class.
		/// </summary>
		private IGridBoard GetChannel()
		{
			return SessionManager.GetChannel<IGridBoard>("IGridBoard", SessionInstance);
		}

		#endregion Private Helpers

		#endregion SubPrograms

		#region IProxy
		/// <summary>
		/// This method returns the same channel the proxy uses internally, through the explicit
		/// IProxy implementation.
		/// </summary>
		object IProxy.GetProxy()
		{
		 return GetChannel();
		}					  
		#endregion IProxy

		#endregion  Methods

		#region notification
		/// <summary>
		/// This method routes a server create notification by association id. For the two
		/// FiducialList associations, a new instance is made only when the field is null or still
		/// has OID 0, so a list that is already bound is kept. Collection associations pass the
		/// notification to their proxy. Unknown ids go to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			switch((AssociationId) notificationCreate.AID_Int)
			{
				case AssociationId.GridBoard_m_spFiducials:
					if(_fieldFiducials == null || _fieldFiducials.OID == 0)
					{
						_fieldFiducials = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(
							SessionInstance, notificationCreate, this);
					}
					break;
			case AssociationId.GridBoard_m_spGridPanelTypes:
				_fieldGridPanelTypes.ProcessCreateNotification(notificationCreate);
				break;
			case AssociationId.GridBoard_m_spGridPanels:
				_fieldGridPanels.ProcessCreateNotification(notificationCreate);
				break;
			case AssociationId.GridBoard_m_spComments:
				 _fieldComments.ProcessCreateNotification(notificationCreate);
				break;
			case AssociationId.GridBoard_m_spExternalLinks:
				_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
				break;
				case AssociationId.GridBoard_m_spHeightMeasurementPoints:
					if(_fieldHeightMeasurementPoints == null || _fieldHeightMeasurementPoints.OID == 0)
					{
						_fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(
							SessionInstance, notificationCreate, this);
					}
					break;
			case AssociationId.GridBoard_m_spVacuumToolList:
				_fieldVacuumToolList.ProcessCreateNotification(notificationCreate);
				break;

				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}
		/// <summary>
		/// This method checks the children in field order and stops at the first one that claims
		/// the OID, returning true. If none does, the custom hook decides. A matching FiducialList
		/// is also removed from ServerParentNamed when one exists, before the field is set to null.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if(_fieldFiducials != null)
			{
				if(_fieldFiducials.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						// Remove subobject from server parent.
						ServerParentNamed.RemoveSubObject(_fieldFiducials);
					}
					_fieldFiducials = null;
					return true;
				}
			}
			if(_fieldGridPanelTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if(_fieldGridPanels.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if(_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if(_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if(_fieldHeightMeasurementPoints != null)
			{
				if(_fieldHeightMeasurementPoints.OID == nDeleteSubObjectOid)
				{
					if(ServerParentNamed != null)
					{
						// Remove subobject from server parent.
						ServerParentNamed.RemoveSubObject(_fieldHeightMeasurementPoints);
					}
					_fieldHeightMeasurementPoints = null;
					return true;
				}
			}
			if(_fieldVacuumToolList.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		/// <summary>
		/// Each packet is applied on its own, and SetVersionAndUpdate receives the packet version
		/// together with the field by ref. No server call and no rollback entry are made here.
		/// Unknown property ids go to OnCustomProcessUpdateNotification.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach(var packet in notificationUpdate.Packets)
			{
				var version = packet.Version;
				switch((PropertyId) packet.PropertyId_Int)
				{
					case PropertyId.GridBoard_Length:
					{
						SetVersionAndUpdate<double>(PropertyId.GridBoard_Length, version, ref _fieldLength, (double) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_Width:
					{
						SetVersionAndUpdate<double>(PropertyId.GridBoard_Width, version, ref _fieldWidth, (double) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_Height:
					{
						SetVersionAndUpdate<double>(PropertyId.GridBoard_Height, version, ref _fieldHeight, (double) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_RequiresTraceInformation:
					{
						SetVersionAndUpdate<bool>(PropertyId.GridBoard_RequiresTraceInformation, version, ref _fieldRequiresTraceInformation, (bool) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_RequiresPCBBarcodeForTraceability:
					{
						SetVersionAndUpdate<bool>(PropertyId.GridBoard_RequiresPCBBarcodeForTraceability, version, ref _fieldRequiresPCBBarcodeForTraceability, (bool) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_Color:
					{
						// Color is the one property taken from ColorValue and assigned directly,
						// without going through SetVersionAndUpdate.
						_fieldColor = packet.ColorValue;
						break;
					}
					case PropertyId.GridBoard_Transparent:
					{
						SetVersionAndUpdate<bool>(PropertyId.GridBoard_Transparent, version, ref _fieldTransparent, (bool) packet.NewValue);
						break;
					}
				case PropertyId.GridBoard_DefaultBoardOrientation:
					{
						SetVersionAndUpdate<Business.Types.BoardOrientation>(PropertyId.GridBoard_DefaultBoardOrientation, version, ref _fieldDefaultBoardOrientation, (Business.Types.BoardOrientation) packet.NewValue);
						break;
					}
				case PropertyId.GridBoard_Fiducials:
					{
						// For the composite fields, NewValue is cast to FiducialList, so a packet
						// value of another type throws InvalidCastException here.
						SetVersionAndUpdate<FiducialList>(PropertyId.GridBoard_Fiducials, version, ref _fieldFiducials, (FiducialList) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_TransparencyLevel:
					{
						SetVersionAndUpdate<int>(PropertyId.GridBoard_TransparencyLevel, version, ref _fieldTransparencyLevel, (int) packet.NewValue);
						break;
					}
				case PropertyId.GridBoard_CorrectionMethod:
					{
						SetVersionAndUpdate<Business.Types.PositionCorrectionMethod>(PropertyId.GridBoard_CorrectionMethod, version, ref _fieldCorrectionMethod, (Business.Types.PositionCorrectionMethod) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_OffsetZeroPointX:
					{
						SetVersionAndUpdate<double>(PropertyId.GridBoard_OffsetZeroPointX, version, ref _fieldOffsetZeroPointX, (double) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_OffsetZeroPointY:
					{
						SetVersionAndUpdate<double>(PropertyId.GridBoard_OffsetZeroPointY, version, ref _fieldOffsetZeroPointY, (double) packet.NewValue);
						break;
					}
				case PropertyId.GridBoard_EnforcedFiducialCount:
					{
						SetVersionAndUpdate<Business.Types.EnforcedFiducialCount>(PropertyId.GridBoard_EnforcedFiducialCount, version, ref _fieldEnforcedFiducialCount, (Business.Types.EnforcedFiducialCount) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_UseExtendedFiducialSet:
					{
						SetVersionAndUpdate<bool>(PropertyId.GridBoard_UseExtendedFiducialSet, version, ref _fieldUseExtendedFiducialSet, (bool) packet.NewValue);
						break;
					}
				case PropertyId.GridBoard_BoardWeightClass:
					{
						SetVersionAndUpdate<Business.Types.BoardWeightClass>(PropertyId.GridBoard_BoardWeightClass, version, ref _fieldBoardWeightClass, (Business.Types.BoardWeightClass) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_FiducialMeasurementExpirationTime:
					{
						SetVersionAndUpdate<int>(PropertyId.GridBoard_FiducialMeasurementExpirationTime, version, ref _fieldFiducialMeasurementExpirationTime, (int) packet.NewValue);
						break;
					}
				case PropertyId.GridBoard_HeightMeasurementPoints:
					{
						SetVersionAndUpdate<FiducialList>(PropertyId.GridBoard_HeightMeasurementPoints, version, ref _fieldHeightMeasurementPoints, (FiducialList) packet.NewValue);
						break;
					}
					case PropertyId.GridBoard_EnforceMeasureOfHeightMeasurementPoints:
					{
						SetVersionAndUpdate<bool>(PropertyId.GridBoard_EnforceMeasureOfHeightMeasurementPoints, version, ref _fieldEnforceMeasureOfHeightMeasurementPoints, (bool) packet.NewValue);
						break;
					}

				default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		#endregion notification

		#region hierarchy

		/// <summary>
		/// The public hierarchy wrappers share one shape. A start message is logged only when debug
		/// logging is on, then the Internal method runs, and the finally block logs the outcome
		/// whether or not debug logging is on, even after an exception.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject returnObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
			}
			try
			{
				returnObject = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (returnObject != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}",
					             nOid, returnObject.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object",
					             nOid, ToString());
				}
			}
			return returnObject;
		}

		/// <summary>
		/// This wrapper runs the deep search, which also compares each child's own OID.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject returnObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
			}
			try
			{
				returnObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (returnObject != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}",
					             nOid, returnObject.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object",
					             nOid, ToString());
				}
			}
			return returnObject;
		}

		/// <summary>
		/// dictServerObjects is checked for null before anything else, because the finally block
		/// reads its Count.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded,
										  int nHierarchyLevel,
										  Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new ArgumentNullException(nameof(dictServerObjects));
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded,
				             nHierarchyLevel, ToString());
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.",
				             bOnlyIncludeLoaded,
				             nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}

		/// <summary>
		/// childObjects is checked for null up front, and then the list is filled by
		/// InternalGetChildSubObjects.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException(nameof(childObjects));
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// This wrapper logs around InternalFindServerObject, with the same finally logging as
		/// FindObject.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject returnObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
			}
			try
			{
				returnObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (returnObject != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}",
					             nServerObjectId, returnObject.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object",
					             nServerObjectId, ToString());
				}
			}
			return returnObject;
		}

		/// <summary>
		/// The result is logged in finally with the value reached so far, which is false if an
		/// exception occurred.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool returnValue = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
			}
			try
			{
				returnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid,
				             returnValue, ToString());
			}
			return returnValue;
		}

		#endregion hierarchy

		#region Undo

		/// <summary>
		/// Undo swaps instead of restoring: the value in the first UndoProperty becomes the field
		/// value, and the replaced field value is written back into that entry, so applying the
		/// operation again reverses it. Example: Length is 320 and the entry holds 310; afterwards
		/// the field is 310 and the entry holds 320. Only the local field changes, and no server
		/// call is made.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is read. Any further entries are ignored
			// here.
			UndoProperty undoProperty = operation[0];
			PropertyId propertyId = undoProperty.Id;
			object value = undoProperty.Value;
			
			switch (propertyId)
			{
				case PropertyId.GridBoard_Length:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldLength + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldLength;
					_fieldLength = (double) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_Width:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldWidth + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldWidth;
					_fieldWidth = (double) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_Height:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldHeight + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldHeight;
					_fieldHeight = (double) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_RequiresTraceInformation:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldRequiresTraceInformation + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldRequiresTraceInformation;
					_fieldRequiresTraceInformation = (bool) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_RequiresPCBBarcodeForTraceability:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldRequiresPCBBarcodeForTraceability + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldRequiresPCBBarcodeForTraceability;
					_fieldRequiresPCBBarcodeForTraceability = (bool) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_Color:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldColor;
					// The stored object is unboxed to Color, so the entry must hold a Color
					// recorded by the Color setter.
					_fieldColor = (Color) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_Transparent:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldTransparent + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldTransparent;
					_fieldTransparent = (bool) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_DefaultBoardOrientation:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldDefaultBoardOrientation + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldDefaultBoardOrientation;
					_fieldDefaultBoardOrientation = (Business.Types.BoardOrientation) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_TransparencyLevel:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldTransparencyLevel + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldTransparencyLevel;
					_fieldTransparencyLevel = (int) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_CorrectionMethod:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldCorrectionMethod + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldCorrectionMethod;
					_fieldCorrectionMethod = (Business.Types.PositionCorrectionMethod) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_OffsetZeroPointX:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldOffsetZeroPointX;
					_fieldOffsetZeroPointX = (double) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_OffsetZeroPointY:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldOffsetZeroPointY;
					_fieldOffsetZeroPointY = (double) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_EnforcedFiducialCount:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldEnforcedFiducialCount + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldEnforcedFiducialCount;
					_fieldEnforcedFiducialCount = (Business.Types.EnforcedFiducialCount) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_UseExtendedFiducialSet:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldUseExtendedFiducialSet + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldUseExtendedFiducialSet;
					_fieldUseExtendedFiducialSet = (bool) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_BoardWeightClass:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldBoardWeightClass + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldBoardWeightClass;
					_fieldBoardWeightClass = (Business.Types.BoardWeightClass) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_FiducialMeasurementExpirationTime:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldFiducialMeasurementExpirationTime + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldFiducialMeasurementExpirationTime;
					_fieldFiducialMeasurementExpirationTime = (int) value;
					value = valueSaved;
					break;
				}
				case PropertyId.GridBoard_EnforceMeasureOfHeightMeasurementPoints:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
							"] PropertyId [" + propertyId + "] Value ] [" + _fieldEnforceMeasureOfHeightMeasurementPoints + "] Orig Value = [" + value + "].", "Undo");
					object valueSaved = _fieldEnforceMeasureOfHeightMeasurementPoints;
					_fieldEnforceMeasureOfHeightMeasurementPoints = (bool) value;
					value = valueSaved;
					break;
				}
				// Properties without a case here, including the two FiducialList composites, go to
				// OnCustomUndo, and its return value is written back.
				default:
				{
					value = OnCustomUndo(propertyId, value);
					break;
				}
			}
			// Writing the swapped value back lets the same operation be applied again to reverse
			// this one.
			undoProperty.Value = value;
		}

		#endregion undo
		
		#region InternalMethods

		/// <summary>
		/// This method matches this object's own OID first and otherwise delegates to
		/// InternalFindSubObject.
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
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// Children are searched in fixed order: fiducials, panel types, panels, comments, links,
		/// height points, vacuum tools. For each non-null child, its own deep search runs before
		/// its OID is compared, so a match inside a child wins over the child itself, and the first
		/// hit returns. If nothing matches, OnInternalFindObjectDeep decides.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject returnObject = null;
				if (OID == nOid)
				{
					return this;
				}

				if (_fieldFiducials != null)
				{
					returnObject = ((InternalIObject) _fieldFiducials).InternalFindObjectDeep(nOid);
					if (returnObject != null)
						return returnObject;
					if (_fieldFiducials.OID == nOid)
					{
						return _fieldFiducials;
					}
				}

				if (_fieldGridPanelTypes != null)
				{
					returnObject = ((InternalIObject) _fieldGridPanelTypes).InternalFindObjectDeep(nOid);
					if (returnObject != null)
						return returnObject;
					if (_fieldGridPanelTypes.OID == nOid)
					{
						return _fieldGridPanelTypes;
					}
				}

				if (_fieldGridPanels != null)
				{
					returnObject = ((InternalIObject) _fieldGridPanels).InternalFindObjectDeep(nOid);
					if (returnObject != null)
						return returnObject;
					if (_fieldGridPanels.OID == nOid)
					{
						return _fieldGridPanels;
					}
				}

				if (_fieldComments != null)
				{
					returnObject = ((InternalIObject) _fieldComments).InternalFindObjectDeep(nOid);
					if (returnObject != null)
						return returnObject;
					if (_fieldComments.OID == nOid)
					{
						return _fieldComments;
					}
				}

				if (_fieldExternalLinks != null)
				{
					returnObject = ((InternalIObject) _fieldExternalLinks).InternalFindObjectDeep(nOid);
					if (returnObject != null)
						return returnObject;
					if (_fieldExternalLinks.OID == nOid)
					{
						return _fieldExternalLinks;
					}
				}

				if (_fieldHeightMeasurementPoints != null)
				{
					returnObject = ((InternalIObject) _fieldHeightMeasurementPoints).InternalFindObjectDeep(nOid);
					if (returnObject != null)
						return returnObject;
					if (_fieldHeightMeasurementPoints.OID == nOid)
					{
						return _fieldHeightMeasurementPoints;
					}
				}

				if (_fieldVacuumToolList != null)
				{
					returnObject = ((InternalIObject) _fieldVacuumToolList).InternalFindObjectDeep(nOid);
					if (returnObject != null)
						return returnObject;
					if (_fieldVacuumToolList.OID == nOid)
					{
						return _fieldVacuumToolList;
					}
				}
				returnObject = OnInternalFindObjectDeep(nOid);
				return returnObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// Unlike the deep search, the children's own OIDs are not compared here. Each child's
		/// InternalFindServerObject decides, in the same child order.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject returnObject = null;
				if (OID == nServerObjectId)
				{
					return this;
				}

				if (_fieldFiducials != null)
				{
					returnObject = ((InternalIObject) _fieldFiducials).InternalFindServerObject(nServerObjectId);
					if (returnObject != null)
						return returnObject;
				}

				if (_fieldGridPanelTypes != null)
				{
					returnObject = ((InternalIObject) _fieldGridPanelTypes).InternalFindServerObject(nServerObjectId);
					if (returnObject != null)
						return returnObject;
				}

				if (_fieldGridPanels != null)
				{
					returnObject = ((InternalIObject) _fieldGridPanels).InternalFindServerObject(nServerObjectId);
					if (returnObject != null)
						return returnObject;
				}

				if (_fieldComments != null)
				{
					returnObject = ((InternalIObject) _fieldComments).InternalFindServerObject(nServerObjectId);
					if (returnObject != null)
						return returnObject;
				}

				if (_fieldExternalLinks != null)
				{
					returnObject = ((InternalIObject) _fieldExternalLinks).InternalFindServerObject(nServerObjectId);
					if (returnObject != null)
						return returnObject;
				}

				if (_fieldHeightMeasurementPoints != null)
				{
					returnObject = ((InternalIObject) _fieldHeightMeasurementPoints).InternalFindServerObject(nServerObjectId);
					if (returnObject != null)
						return returnObject;
				}

				if (_fieldVacuumToolList != null)
				{
					returnObject = ((InternalIObject) _fieldVacuumToolList).InternalFindServerObject(nServerObjectId);
					if (returnObject != null)
						return returnObject;
				}
				returnObject = OnInternalFindServerObject(nServerObjectId);
				return returnObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// nHierarchyLevel is incremented once and the same value is passed to every child, so all
		/// direct children report one level below this board. Example: called with 2, each child
		/// call receives 3. Resource children are skipped.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded,
											   int nHierarchyLevel,
											   Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				nHierarchyLevel++;
				if (_fieldFiducials != null && !_fieldFiducials.IsResourceObject)
				{
					((InternalIObject) _fieldFiducials).InternalGetChildServerObjects(
									bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldGridPanelTypes != null && !_fieldGridPanelTypes.IsResourceObject)
				{
					((InternalIObject) _fieldGridPanelTypes).InternalGetChildServerObjects(
									bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldGridPanels != null && !_fieldGridPanels.IsResourceObject)
				{
					((InternalIObject) _fieldGridPanels).InternalGetChildServerObjects(
									bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldComments != null && !_fieldComments.IsResourceObject)
				{
					((InternalIObject) _fieldComments).InternalGetChildServerObjects(
									bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject)
				{
					((InternalIObject) _fieldExternalLinks).InternalGetChildServerObjects(
									bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldHeightMeasurementPoints != null && !_fieldHeightMeasurementPoints.IsResourceObject)
				{
					((InternalIObject) _fieldHeightMeasurementPoints).InternalGetChildServerObjects(
									bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldVacuumToolList != null && !_fieldVacuumToolList.IsResourceObject)
				{
					((InternalIObject) _fieldVacuumToolList).InternalGetChildServerObjects(
									bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// Children that are resource objects or named objects are skipped, so only non-named
		/// sub-objects contribute to childObjects before the custom hook adds its own.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				if (_fieldFiducials != null && !_fieldFiducials.IsResourceObject && !_fieldFiducials.IsNamedObject)
				{
					((InternalIObject) _fieldFiducials).InternalGetChildSubObjects(childObjects);
				}

				if (_fieldGridPanelTypes != null && !_fieldGridPanelTypes.IsResourceObject && !_fieldGridPanelTypes.IsNamedObject)
				{
					((InternalIObject) _fieldGridPanelTypes).InternalGetChildSubObjects(childObjects);
				}

				if (_fieldGridPanels != null && !_fieldGridPanels.IsResourceObject && !_fieldGridPanels.IsNamedObject)
				{
					((InternalIObject) _fieldGridPanels).InternalGetChildSubObjects(childObjects);
				}

				if (_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
				{
					((InternalIObject) _fieldComments).InternalGetChildSubObjects(childObjects);
				}

				if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
				{
					((InternalIObject) _fieldExternalLinks).InternalGetChildSubObjects(childObjects);
				}

				if (_fieldHeightMeasurementPoints != null && !_fieldHeightMeasurementPoints.IsResourceObject && !_fieldHeightMeasurementPoints.IsNamedObject)
				{
					((InternalIObject) _fieldHeightMeasurementPoints).InternalGetChildSubObjects(childObjects);
				}

				if (_fieldVacuumToolList != null && !_fieldVacuumToolList.IsResourceObject && !_fieldVacuumToolList.IsNamedObject)
				{
					((InternalIObject) _fieldVacuumToolList).InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		/// <summary>
		/// This method returns true for this object's OID, for any child's hierarchy match, or for
		/// a child's own OID, checked in the same child order. Otherwise
		/// OnInternalIsReferencedInHierarchy gives the answer.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

				if (_fieldFiducials != null)
				{
					if (((InternalIObject) _fieldFiducials).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldFiducials.OID == nOid)
					{
						return true;
					}
				}

				if (_fieldGridPanelTypes != null)
				{
					if (((InternalIObject) _fieldGridPanelTypes).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldGridPanelTypes.OID == nOid)
					{
						return true;
					}
				}

				if (_fieldGridPanels != null)
				{
					if (((InternalIObject) _fieldGridPanels).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldGridPanels.OID == nOid)
					{
						return true;
					}
				}

				if (_fieldComments != null)
				{
					if (((InternalIObject) _fieldComments).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldComments.OID == nOid)
					{
						return true;
					}
				}

				if (_fieldExternalLinks != null)
				{
					if (((InternalIObject) _fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldExternalLinks.OID == nOid)
					{
						return true;
					}
				}

				if (_fieldHeightMeasurementPoints != null)
				{
					if (((InternalIObject) _fieldHeightMeasurementPoints).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldHeightMeasurementPoints.OID == nOid)
					{
						return true;
					}
				}

				if (_fieldVacuumToolList != null)
				{
					if (((InternalIObject) _fieldVacuumToolList).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldVacuumToolList.OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("GridBoard.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		#endregion InternalMethods
	}
	#endregion
}
