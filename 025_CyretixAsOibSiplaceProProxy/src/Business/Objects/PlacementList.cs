/*
 * Mirrors a placement list held by a remote service. Constructors and Load ask the service channel
 * to create or fetch the object, and LoadData copies the returned data contract into local proxy
 * state: four child collections and a coupler-backed reference to a variant blob. Once the object
 * is loaded, edits to the collections of a non-resource object raise events whose handlers forward
 * each change to the service inside a TransactionScope. Server notifications flow back in through
 * the Process...Notification methods. Most service calls sit in a bounded retry loop driven by the
 * session's MaxNumberOfRetryAttempts and its liveness flags. The Find..., GetChild... and
 * IsReferencedInHierarchy methods walk the same children in a fixed order to search or enumerate
 * the object tree.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Net.Sockets;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using FIELD_INIT = System.Collections.Generic.List<bool>;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  ///  PlacementList -Base Class-  Child
  /// <p />
  /// Placement list
  /// <p />
  ///  First used in: Professional 1.0 
  /// <p />
  ///  Class hierarchy: Object, ObjectBase, NamedObjectBase, PlacementList
  /// </summary>
  [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
  [Serializable()]
  public sealed class PlacementList : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    #region Properties and attributes

    #region Comment property
    /// <summary>
    /// Gets or sets the <see cref="PlacementList.Comment"/> reference.
    /// </summary>
    public string Comment
    {
      // The comment has no field of its own here; reading and writing it go straight through to
      // the identity's UserText.
      get { return this.Identity.UserText; }
      set { this.Identity.UserText = value; }
    }
    #endregion Comment property

    /// <summary>
    /// Called when [deserialization].
    /// </summary>
    /// <param name="sender">The sender.</param>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
      // Deserialization passes no session through a constructor, so the object first attaches to
      // the session exposed as InitializingSessionForDeserialization, before anything below reads
      // the session.
      SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

      // Only resource objects are registered as static objects in the session cache here; the null
      // check covers the case where no initializing session was available.
      if (_session != null && IsResourceObject)
      {
        _session.ObjectCache.AddStaticObject(OID, this);
      }

      // Parent links are restored last, once the session and the cache registration are in place.
      this.SetParentsAfterDeserialization();
      
    }

    #region Private properties
    #region FIELDS

    /// <summary>
    /// Child placements keyed by string. The dictionary is created on the first LoadData and
    /// reconciled in place on later loads, so the handlers attached at creation stay attached.
    /// </summary>
    private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<string, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentPlacement> _fieldComponentPlacements;
    /// <summary>
    /// Comment strings keyed by int; each entry also carries an index taken from the Comments_CR
    /// records of the data contract.
    /// </summary>
    private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<int, string> _fieldComments;
    /// <summary>
    /// Ordered list of precedences. On reload its order is made to match the incoming data through
    /// SyncInternal.
    /// </summary>
    private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence> _fieldPrecedences;
    /// <summary>
    /// Cached Blob instance for the variant reference. Null means either not resolved yet or no
    /// reference at all; the getter resolves it from the coupler on demand.
    /// </summary>
    private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob _fieldVariantInformation;
    /// <summary>
    /// Holds the OID of the variant blob separately from the cached instance. Being readonly, it is
    /// updated through SetOID and never replaced; the setter and Undo store 0 in it when there is
    /// no reference.
    /// </summary>
    private readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldVariantInformationId = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();
    /// <summary>
    /// Ordered list of external links, loaded and reconciled the same way as the precedences.
    /// </summary>
    private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink> _fieldExternalLinks;
    #endregion FIELDS

    #endregion Private properties


    #endregion Properties and attributes

    #region Constructors

    #region public PlacementList()

    #region PlacementList(ProxyArch.Session session)
    /// <summary>
///  PlacementList.PlacementList Constructor
/// <p />
/// Constructor
/// <p />
///  First used in: Professional 1.0 
/// <p />
///  See [OIB#210-0005cd], section 3.0.5
/// </summary>
  [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementList(ProxyArch.Session session) if you are connecting to more than one adapter.")]
  public PlacementList()
    {
      // Creates a new list on the server inside the session's temporary folder for placement
      // lists, then fills this proxy from the returned contract. Without a session argument, the
      // SessionInstance used throughout is whichever one the base class supplies. The whole create
      // runs inside a TransactionScope that is committed after the retry loop.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        // retryCount bounds the loop below. It is passed by reference to ReliableChannelHelper so
        // the helpers can advance it; the loop itself never increments it.
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            // When the service has been marked not alive and the session is not still
            // initializing, a liveness check is forced and the attempt restarts without calling
            // the service.
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            // GetTempFolder picks the folder by object server type. If the temporary folder for
            // placement lists has OID 42, for example, CreateFromFolder(42) returns the new list's
            // contract and LoadData applies it.
            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.PlacementList).OID;
            LoadData(GetChannel().CreateFromFolder(oidTempFolder));
            // A successful call marks the service alive again, so later retry loops skip the
            // forced liveness check.
            SessionInstance.IsServiceAlive = true;

            break;
          }
          catch (CommunicationException ex)
          {
            // Communication and socket failures go to the helper together with the counter instead
            // of propagating, so the loop can try again while retryCount stays below
            // MaxNumberOfRetryAttempts.
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            // Any other exception is logged and rethrown. It leaves the using block before Commit,
            // so the transaction scope is disposed without being committed.
            Logger.DoLog("PlacementList(): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        // Commit is reached whenever the loop ends without an escaping exception.
        scope.Commit();
      }
    }

    /// <summary>
///  PlacementList.PlacementList Constructor
/// <p />
/// Constructor
/// <p />
/// local server
/// <p />
///  First used in: Professional 1.0 
/// <p />
///  See [OIB#210-0005cd], section 3.0.5
/// </summary>
    /// <param name="session"><see cref="Session"/> To pass into object</param>    
    public PlacementList(Session session)
      : base(session)
    {
      // Same create-and-load sequence as the parameterless form, but base(session) binds the proxy
      // to the given session first. The temporary folder, the channel and the retry settings
      // therefore all come from that session.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.PlacementList).OID;
            LoadData(GetChannel().CreateFromFolder(oidTempFolder));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }
    #endregion PlacementList(ProxyArch.Session session)

    #region PlacementList(ProxyBiz.Folder folder, ProxyArch.Session session)
    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded
    /// <p/>
    /// Constructor based on Folder to put Object in
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="folder"><see cref="PlacementList.Folder"/> to load data from</param>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementListProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public PlacementList(Folder folder)
    {
      // Creates the list directly in the given folder, by that folder's OID, instead of in the
      // temporary folder. folder is read inside the try, so a null folder raises an exception
      // there that the general catch logs and rethrows.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            LoadData(GetChannel().CreateFromFolder(folder.OID));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }

    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded : Session provided
    /// <p/>
    /// Constructor based on Folder to put Object in, provided with Session
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="folder"><see cref="PlacementList.Folder"/> to load data from</param>
    /// <param name="session"><see cref="Session"/> To pass into object</param>
    public PlacementList(Folder folder, Session session)
      : base(session)
    {
      // Folder-based create bound to an explicit session. The folder's OID goes to
      // CreateFromFolder, and the transaction and retry handling match the other constructors.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            LoadData(GetChannel().CreateFromFolder(folder.OID));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }
    #endregion PlacementList(ProxyBiz.Folder folder, ProxyArch.Session session)

    #region PlacementList(string strName, string strUserText, ProxyArch.Session session)
    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded
    /// <p/>
    /// Constructor with Name and UserText
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="strName"><see cref="PlacementList.Name"/> Reference String</param>
    /// <param name="strUserText"><see cref="PlacementList.UserText"/> Reference String</param>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementList(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public PlacementList(string strName, string strUserText)
    {
      // Creates the list in the temporary folder with an initial name and user text. Both strings
      // are passed unchanged to CreateFromFolderWithNameUserText, and the returned contract is
      // loaded.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.PlacementList).OID;
            LoadData(GetChannel().CreateFromFolderWithNameUserText(oidTempFolder, strName, strUserText));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }

    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded : Session provided
    /// <p/>
    /// Constructor with Name and UserText, provided with Session
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="strName"><see cref="PlacementList.Name"/> Reference String</param>
    /// <param name="strUserText"><see cref="PlacementList.UserText"/> Reference String</param>
    /// <param name="session"><see cref="Session"/> To pass into object</param>
    public PlacementList(string strName, string strUserText, Session session)
      : base(session)
    {
      // Name and user text variant bound to an explicit session; the temporary folder is looked up
      // in that session.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.PlacementList).OID;
            LoadData(GetChannel().CreateFromFolderWithNameUserText(oidTempFolder, strName, strUserText));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }
    #endregion PlacementList(string strName, string strUserText, ProxyArch.Session session)

    #region PlacementList(ProxyBiz.Folder folder, string strName, string strUserText, ProxyArch.Session session)
    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded
    /// <p/>
    /// Constructor based on Folder to put Object in, and with Name and UserText
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="folder"><see cref="PlacementList.Folder"/> to load data from</param>
    /// <param name="strName"><see cref="PlacementList.Name"/> Reference String</param>
    /// <param name="strUserText"><see cref="PlacementList.UserText"/> Reference String</param>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementList(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public PlacementList(Folder folder, string strName, string strUserText)
    {
      // Combines a target folder with an initial name and user text in one service call, so the
      // list is created in place and not moved afterwards.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }

    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded : Session provided
    /// <p/>
    /// Constructor based on Folder to put Object in, and with Name and UserText, provided with Session
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="folder"><see cref="PlacementList.Folder"/> to load data from</param>
    /// <param name="strName"><see cref="PlacementList.Name"/> Reference String</param>
    /// <param name="strUserText"><see cref="PlacementList.UserText"/> Reference String</param>
    /// <param name="session"><see cref="Session"/> To pass into object</param>
    public PlacementList(Folder folder, string strName, string strUserText, Session session)
      : base(session)
    {
      // Folder, name and user text variant bound to an explicit session.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }
    #endregion PlacementList(ProxyBiz.Folder folder, string strName, string strUserText, ProxyArch.Session session)

    #region PlacementList(ProxyBiz.Folder folder, string strName, ProxyArch.Session session)
    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded
    /// <p/>
    /// Constructor based on Folder to put Object in
    /// Constructor with Name
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="folder"><see cref="PlacementList.Folder"/> to load data from</param>
    /// <param name="strName"><see cref="PlacementList.Name"/> Reference String</param>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementList(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public PlacementList(Folder folder, string strName)
    {
      // Creates the list in the given folder with only a name, through CreateFromFolderWithName;
      // no user text is sent.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }

    /// <summary>
    ///  PlacementList.PlacementList Constructor overloaded : Session provided
    /// <p/>
    /// Constructor based on Folder to put Object in, provided with Session
    /// Constructor with Name, provided with Session
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="folder"><see cref="PlacementList.Folder"/> to load data from</param>
    /// <param name="strName"><see cref="PlacementList.Name"/> Reference String</param>
    /// <param name="session"><see cref="Session"/> To pass into object</param>
    public PlacementList(Folder folder, string strName, Session session)
      : base(session)
    {
      // Folder and name variant bound to an explicit session.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        int retryCount = 0;

        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }
            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        scope.Commit();
      }
    }
    #endregion PlacementList(ProxyBiz.Folder folder, string strName, ProxyArch.Session session)

    #endregion public PlacementList()


    #region internal PlacementList()

    #region PlacementList(int nOid, ProxyArch.Session session)
    /// <summary>
    /// The internal constructors wrap objects that already exist on the server. This one fetches by
    /// OID through Load, with no TransactionScope because nothing is created.
    /// </summary>
    internal PlacementList(int nOid, Session session)
      : base(session)
    {
      Load(nOid);
    }
    #endregion PlacementList(int nOid, ProxyArch.Session session)

    #region PlacementList(string strPath, ProxyArch.Session session)
    /// <summary>
    /// Fetches by path instead of OID; Load(string) hands the path to LoadNi and the result becomes
    /// this object's state.
    /// </summary>
    internal PlacementList(string strPath, Session session)
      : base(session)
    {
      Load(strPath);
    }
    #endregion PlacementList(string strPath, ProxyArch.Session session)

    #region PlacementList(ProxyBiz.PlacementList data, ProxyArch.Session session)
    /// <summary>
    /// Initializes a new instance of the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList"/> class.
    /// </summary>
    /// <param name="data"><see cref="Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList"/> to load data from</param>
    /// <param name="session"><see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session"/> to load the object in</param>
    internal PlacementList(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList data, Session session)
      : base(session)
    {
      
      // The contract is already in hand, so no service call is made; LoadData alone sets the OID,
      // the cache entry and the collections.
      LoadData(data);	
    }
    #endregion PlacementList(ProxyBiz.PlacementList data, ProxyArch.Session session)

    #region PlacementList(DataContract.NamedObjectBase data, ProxyArch.Session session)
    /// <summary>
    /// Initializes a new instance of the <see cref="Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacementList"/> class.
    /// </summary>
    /// <param name="data"><see cref="Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase"/> to load data from</param>
    /// <param name="session"><see cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session"/> to load the object in</param>
    internal PlacementList(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
      : base(session)
    {
      // The direct cast throws InvalidCastException when data is a NamedObjectBase of another
      // type. LoadDataFromBase, by contrast, ignores such input.
      LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList)data);
    }
    #endregion PlacementList(DataContract.NamedObjectBase data, ProxyArch.Session session)

    #endregion internal PlacementList()

    #endregion Constructors

    #region Load and Loaddata

    #region Load(...)

    #region Load(int nOid)
    /// <summary>
    ///  PlacementList.Load Constructor
    /// </summary>
    /// <remarks>
    ///  First used in: Professional 1.0
    /// </remarks>
    /// <param name="nOid">OID to load the object from</param>
    private void Load(int nOid)
    {
      // Private and called only by the internal OID constructor. It returns as soon as one fetch
      // succeeds and retries on communication errors like the constructors; when the retry limit
      // ends the loop, it returns without a LoadData call.
      int retryCount = 0;

      while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            continue;
          }

          // LoadNi fetches the contract by OID, and LoadData then applies it under the object
          // lock.
          LoadData(GetChannel().LoadNi(nOid));
          SessionInstance.IsServiceAlive = true;
          return;
        }
        catch (CommunicationException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
        }
        catch (SocketException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
        }
        catch (Exception exception)
        {
          Logger.DoLog("PlacementList.Load(int nOid): Got exception!", Logger.LogLevel.Error, exception);
          throw;
        }
      }

    }
    #endregion Load(int nOid)

    #region Load(string strPath)
    /// <summary>
    ///  PlacementList.Load Constructor
    /// <p />
    /// :Path
    /// <p />
    ///  First used in: Professional 1.0 
    /// </summary>
    /// <remarks>
    /// </remarks>
    /// <param name="strPath">Path to load the object from (multiple candidates possible)</param>
    private void Load(string strPath)
    {
      // Path-based counterpart of Load(int nOid), with the same retry handling; only the LoadNi
      // overload differs.
      int retryCount = 0;

      while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            continue;
          }

          // The path is sent unchanged, and whatever contract the service resolves for it is
          // applied.
          LoadData(GetChannel().LoadNi(strPath));
          SessionInstance.IsServiceAlive = true;
          return;
        }
        catch (CommunicationException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
        }
        catch (SocketException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
        }
        catch (Exception exception)
        {
          Logger.DoLog("PlacementList.Load(string strPath): Got exception!", Logger.LogLevel.Error, exception);
          throw;
        }
      }

    }
    #endregion Load(string strPath)

    #endregion Load(...)

    #region Base LoadData --- LOOK APART FROM REGULAR LOAD_DATA

    /// <summary>
    /// Entry point for base-class code that holds only an ObjectBase contract. The as-cast turns
    /// data of any other type, or null, into a silent no-op.
    /// </summary>
    internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      // Null here means data is not a placement-list contract.
      Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList theData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList;
      if (theData != null)
      {
        LoadData(theData);
      }
    }

    #endregion Base Loaddata


    #region LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList data)
    internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList data)
    {
      // LockObject serialises LoadData calls on this object, so a reload triggered by Reload or by
      // a constructor cannot interleave with another load of the same object.
      lock (LockObject)
      {
        // data must be non-null, because its OID is read here before any check.
        Logger.DoLog("Loading PlacementList with OID: {0}",data.OID);

        //LoadData should not be called a second time for static instances
        if (IsLoaded && IsResourceObject) return; 

        //begin loading---------
        IsLoaded = false;
        // A negative OID is looked up in the session's MapOids and, when found, the mapped OID
        // replaces it in the contract itself. If -3 is mapped to 1200, for example, this object
        // and its cache entry use 1200. A negative OID with no mapping is kept as it is.
        if(data.OID < 0)
        {
            if (SessionInstance.MapOids.ContainsKey(data.OID)) 
            {
                data.OID = SessionInstance.MapOids[data.OID];
            }
        }
        // The OID is set first because AddNamedObject registers this instance under OID;
        // registering before SetOid would file it under the previous value.
        SetOid(data.OID);
        // Registration in the object cache happens before the base data and collections are
        // loaded.
        SessionInstance.ObjectCache.AddNamedObject(OID, this);

        //Load Data for Base Class--------------
        base.LoadData(data);


        #region This is collection FOR dictStrToComponentPlacement
        //--------- Dictionary dictStrToComponentPlacement 
        if (_fieldComponentPlacements == null)
        {
          // FIELD_INIT is an alias for List<bool>; a one-element list holding false is passed to
          // the dictionary proxy as its init argument.
          FIELD_INIT init = new FIELD_INIT();
          init.Add(false);
          // Resource objects get a proxy with no association id and no change handlers, so edits
          // to their collection never reach the handlers of this class. Other objects get the
          // association id that notifications use, plus the Adding, Removing and Clearing
          // handlers.
          if (IsResourceObject)
          {
            _fieldComponentPlacements = new DictionaryProxy<String, ComponentPlacement>(SessionInstance, this, false, init);
          }
          else
          {
            _fieldComponentPlacements = new DictionaryProxy<String, ComponentPlacement>(SessionInstance, this, AssociationId.PlacementList_m_spComponentPlacements, false, init);
            _fieldComponentPlacements.DictionaryAdding += new DictionaryChangeEvent(this.OnComponentPlacementsAdding);
            _fieldComponentPlacements.DictionaryRemoving += new DictionaryChangeEvent(this.OnComponentPlacementsRemoving);
            _fieldComponentPlacements.DictionaryClearing += new DictionaryChangeEvent(this.OnComponentPlacementsClearing);
          }

          // A null ComponentPlacements in the contract leaves the new dictionary empty.
          if (data.ComponentPlacements != null)
          {
            foreach (KeyValuePair<String, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement> pairComponentPlacements in data.ComponentPlacements)
            {
              String objStringKeyOfComponentPlacements = pairComponentPlacements.Key;
              String keyOfComponentPlacements = objStringKeyOfComponentPlacements;
              Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement dataComponentPlacement = pairComponentPlacements.Value;
              // GetOrCreateNonserver maps each contract to a proxy placement, passing the
              // dictionary as owner together with the association id; AddInternal then stores that
              // proxy under its string key.
              ComponentPlacement t = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentPlacement>(this.SessionInstance, dataComponentPlacement, _fieldComponentPlacements, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacementList_m_spComponentPlacements, false); 
              _fieldComponentPlacements.AddInternal(keyOfComponentPlacements, t);
            }

          
          }
        }
        else
        {
          // On a later load the existing dictionary is reconciled instead of replaced, which keeps
          // its identity and its subscribed handlers.
          if (data.ComponentPlacements != null)
          {
            Dictionary<String, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement> dictBObjectsToBeAdd;
            // The helper compares the current entries with the incoming data. It returns the
            // entries to remove and fills dictBObjectsToBeAdd, which the loop below consults for
            // keys to replace.
            Dictionary<String, ComponentPlacement> dictItemsToBeRemoved = ((Dictionary<String, ComponentPlacement>)(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(_fieldComponentPlacements, data.ComponentPlacements, out dictBObjectsToBeAdd)));
            foreach (KeyValuePair<String, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement> pairComponentPlacements in data.ComponentPlacements)
            {

              String objStringKeyOfComponentPlacements = pairComponentPlacements.Key;
              String keyOfComponentPlacements = objStringKeyOfComponentPlacements;
              Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement dataComponentPlacement = pairComponentPlacements.Value;
              ComponentPlacement t = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentPlacement>(this.SessionInstance, dataComponentPlacement, _fieldComponentPlacements, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacementList_m_spComponentPlacements, false); 
              // A key not yet present is added. A key already present is replaced only when
              // dictBObjectsToBeAdd lists it; otherwise the current entry stays.
              if (!_fieldComponentPlacements.ContainsKey(keyOfComponentPlacements))
              {
                _fieldComponentPlacements.AddInternal(keyOfComponentPlacements, t);
              } else
              {
                if (dictBObjectsToBeAdd.ContainsKey(keyOfComponentPlacements))
                {
                _fieldComponentPlacements.RemoveInternal(keyOfComponentPlacements);
                _fieldComponentPlacements.AddInternal(keyOfComponentPlacements, t);
                }
              }

            }

            // The entries the helper chose for removal are removed after all adds and replacements
            // have been made.
            foreach ( KeyValuePair<String, ComponentPlacement> idxAndItemToRemove in dictItemsToBeRemoved)
            {
              _fieldComponentPlacements.RemoveInternal(idxAndItemToRemove.Key);
            }
            foreach ( KeyValuePair<String, ComponentPlacement> idxAndItemToBeAdded in dictItemsToBeRemoved)
            {
              if (idxAndItemToBeAdded.Value != null)
              {
                
                idxAndItemToBeAdded.Value.SetParent(_fieldComponentPlacements);
                idxAndItemToBeAdded.Value.AddToServerObjectSubObjectCache(_fieldComponentPlacements);
              }
            }
          }
          else
          {
            // A null collection in the incoming data clears the dictionary on reload, whereas on
            // the first load it just leaves the dictionary empty.
            _fieldComponentPlacements.ClearInternal();
          }
        }
        #endregion //----collection FOR dictStrToComponentPlacement


        #region This is collection FOR dictIntToComments
        //--------- Dictionary dictIntToComments 
        if (_fieldComments == null)
        {
          // Same one-element init list as for the placements.
          FIELD_INIT init = new FIELD_INIT();
          init.Add(false);
          // Comments follow the same resource and non-resource split as the placements, with their
          // own association id and handlers.
          if (IsResourceObject)
          {
            _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, init);
          }
          else
          {
            _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.PlacementList_m_spComments, false, init);
            _fieldComments.DictionaryAdding += new DictionaryChangeEvent(this.OnCommentsAdding);
            _fieldComments.DictionaryRemoving += new DictionaryChangeEvent(this.OnCommentsRemoving);
            _fieldComments.DictionaryClearing += new DictionaryChangeEvent(this.OnCommentsClearing);
          }

          if (data.Comments_CR != null)
          {
            // Each Comments_CR record maps a key to a pair whose Key is an index and whose Value
            // is the text, and both go into AddInternal. A record 7 -> (2, "check") adds key 7
            // with text "check" and index 2.
            foreach (KeyValuePair<int, KeyValuePair<int, string>> pairComments in data.Comments_CR)
            {
              int objIntKeyOfComments = pairComments.Key;
              int keyOfComments = objIntKeyOfComments;
              string objStringValueOfComments = (String)(pairComments.Value.Value);
              int nIndexOfComments = (int)pairComments.Value.Key;
              string valueOfComments = objStringValueOfComments;
             _fieldComments.AddInternal(keyOfComments, valueOfComments, nIndexOfComments);
            }

          
          }
        }
        else
        {
          if (data.Comments_CR != null)
          {
            // The helper takes the field by reference and returns the keys it treats as old; the
            // loop below takes keys out of this list as it re-adds them.
            List<int> dictOldIndexes = ((List<int>)(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR)));
            foreach (KeyValuePair<int, KeyValuePair<int, string>> pairComments in data.Comments_CR)
            {

              int objIntKeyOfComments = pairComments.Key;
              int keyOfComments = objIntKeyOfComments;
              string objStringValueOfComments = (String)(pairComments.Value.Value);
              int nIndexOfComments = (int)pairComments.Value.Key;
              string valueOfComments = objStringValueOfComments;
              // A key whose stored record already matches both key and index is left untouched.
              // Otherwise any entry under that key is dropped and the incoming record is added.
              if (!_fieldComments.ContainsCollectionRecord(keyOfComments, nIndexOfComments))
              {
                if(_fieldComments.ContainsKey(keyOfComments))
                {
                  _fieldComments.RemoveInternal(keyOfComments);
                  // The key is taken off dictOldIndexes so the final loop does not remove the
                  // entry just added. If key 7 changes from index 2 to 4, for example, it is
                  // replaced here and kept.
                  dictOldIndexes.Remove(keyOfComments);
                }
              
                _fieldComments.AddInternal(keyOfComments, valueOfComments, nIndexOfComments);
            }

            }

            // Keys still in the list were not re-added from the incoming data, so they are
            // removed.
            foreach ( int iter in dictOldIndexes)
            {
              _fieldComments.RemoveInternal(iter);
            }
          }
          else
          {
            _fieldComments.ClearInternal();
          }
        }
        #endregion //----collection FOR dictIntToComments


        #region This is collection FOR lstPrecedences
        //--------- List lstPrecedences in List!!!!!!
        if (_fieldPrecedences == null)
        {
          // The precedence list additionally subscribes Swapping and Moving, because lists keep an
          // order that dictionaries do not.
          if (IsResourceObject)
          {
            _fieldPrecedences = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence>(SessionInstance, this, false, false);
          }
          else
          {
            _fieldPrecedences = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence>(SessionInstance, this, AssociationId.PlacementList_m_spPrecedences, false, false);
            _fieldPrecedences.ListAdding += new ListChangeEvent(this.OnPrecedencesAdding);
            _fieldPrecedences.ListRemoving += new ListChangeEvent(this.OnPrecedencesRemoving);
            _fieldPrecedences.ListClearing += new ListChangeEvent(this.OnPrecedencesClearing);
            _fieldPrecedences.ListSwapping += new ListChangeEvent(this.OnPrecedencesSwapping);
            _fieldPrecedences.ListMoving += new ListChangeEvent(this.OnPrecedencesMoving);
          }
          

          if (data.Precedences != null) 
          {
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Precedence dataPrecedence in data.Precedences)
            {
              // Each contract becomes a proxy through GetOrCreateNonserver, added in contract
              // order.
              Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence t = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Precedence, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence>(this.SessionInstance, dataPrecedence, _fieldPrecedences, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacementList_m_spPrecedences, false);
              _fieldPrecedences.AddInternal(t);
            }


          }
        }
        else
        {
          if (data.Precedences != null)
          {
            // The helper returns existing proxies that can be reused, keyed by their position in
            // the incoming data.
            Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence> newDataAndIndex = ((Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence>)(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetNewIndexesAndObjects(_fieldPrecedences, data.Precedences)));
            List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence> newlist = new List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence>(data.Precedences.Count);
            int count= 0;
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Precedence dataPrecedence in data.Precedences)
            {
              Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence t = null;
              // count is the position in data.Precedences. With three incoming items and reusable
              // proxies at 0 and 2, those two are reloaded from their contracts, and position 1
              // gets a proxy from GetOrCreateNonserver.
              if(newDataAndIndex.ContainsKey(count))
              {
                t = newDataAndIndex[count]; //get Dataa to LoadData
                t.LoadData(dataPrecedence);
              } else
              {
                t= ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Precedence, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence>(this.SessionInstance, dataPrecedence, _fieldPrecedences, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacementList_m_spPrecedences, false); 
              }
              newlist.Add(t);
            
              ++count;
            }

            // SyncInternal makes the list match newlist, so the final order follows the incoming
            // data.
            _fieldPrecedences.SyncInternal(newlist);

          }
          else
          {
            // A null Precedences on reload empties the list.
            _fieldPrecedences.ClearInternal();
          }
        }
        #endregion //----collection FOR lstPrecedences

        #region //--------- Single object blob objVariantInformation
        // Only the blob's OID is stored. Clearing the cached instance makes the getter resolve the
        // blob again from the new OID on its next access, instead of serving a stale object.
        _fieldVariantInformationId.SetOID(data.VariantInformation, this.SessionInstance);
        _fieldVariantInformation = null;
        #endregion 


        #region This is collection FOR exlstExternalLinks
        //--------- List exlstExternalLinks in List!!!!!!
        if (_fieldExternalLinks == null)
        {
          // External links use the same resource split and list handlers as the precedences,
          // including Swapping and Moving.
          if (IsResourceObject)
          {
            _fieldExternalLinks = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink>(SessionInstance, this, false, false);
          }
          else
          {
            _fieldExternalLinks = new ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink>(SessionInstance, this, AssociationId.PlacementList_m_spExternalLinks, false, false);
            _fieldExternalLinks.ListAdding += new ListChangeEvent(this.OnExternalLinksAdding);
            _fieldExternalLinks.ListRemoving += new ListChangeEvent(this.OnExternalLinksRemoving);
            _fieldExternalLinks.ListClearing += new ListChangeEvent(this.OnExternalLinksClearing);
            _fieldExternalLinks.ListSwapping += new ListChangeEvent(this.OnExternalLinksSwapping);
            _fieldExternalLinks.ListMoving += new ListChangeEvent(this.OnExternalLinksMoving);
          }
          

          if (data.ExternalLinks != null) 
          {
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink dataExternalLink in data.ExternalLinks)
            {
              // Contracts are turned into proxies and added in the order the service sent them.
              Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink t = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink>(this.SessionInstance, dataExternalLink, _fieldExternalLinks, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacementList_m_spExternalLinks, false);
              _fieldExternalLinks.AddInternal(t);
            }


          }
        }
        else
        {
          if (data.ExternalLinks != null)
          {
            // Same reuse-by-position reconciliation as for precedences: matched positions are
            // reloaded in place and the rest are created.
            Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink> newDataAndIndex = ((Dictionary<int, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink>)(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks)));
            List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink> newlist = new List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink>(data.ExternalLinks.Count);
            int count= 0;
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink dataExternalLink in data.ExternalLinks)
            {
              Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink t = null;
              if(newDataAndIndex.ContainsKey(count))
              {
                t = newDataAndIndex[count]; //get Dataa to LoadData
                t.LoadData(dataExternalLink);
              } else
              {
                t= ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink>(this.SessionInstance, dataExternalLink, _fieldExternalLinks, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacementList_m_spExternalLinks, false); 
              }
              newlist.Add(t);
            
              ++count;
            }

            // The list is brought into line with newlist in incoming order.
            _fieldExternalLinks.SyncInternal(newlist);

          }
          else
          {
            _fieldExternalLinks.ClearInternal();
          }
        }
        #endregion //----collection FOR exlstExternalLinks


        //end loading---
        UpdateObjectType(ObjectType.PlacementList);
        // OnLoadDataComplete runs after the object type is updated and every collection is filled.
        // IsLoaded turns true only after it, so from then on the early return for resource objects
        // applies.
        OnLoadDataComplete(data);
        IsLoaded = true;
      }
    }
    #endregion 

    #endregion Load and Loaddata

    #region Reload

    /// <summary>
    /// Reload Data From Db
    /// </summary>
    public override void Reload()
    {
      // Fetches the current contract by this object's OID and runs it through LoadData, which
      // reconciles the existing collections instead of rebuilding them. A resource object that is
      // already loaded returns early in LoadData, so its state stays as it was. No
      // TransactionScope is used because nothing is written.
      int retryCount = 0;

      while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
            continue;
          }
          Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList data = GetChannel().LoadNi(OID);
          LoadData(data);
          SessionInstance.IsServiceAlive = true;
          return;
        }
        catch (CommunicationException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
        }
        catch (SocketException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
        }
        catch (Exception exception)
        {
          Logger.DoLog("PlacementList.Reload(): Got exception!", Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }
    #endregion Reload

    #region Events

    #region public PlacementList()
    /// <summary>
    /// Runs when a key and placement are added to the dictionary of a non-resource object. The
    /// placement's session is validated before the service links it by OID under the key. Returns
    /// -1 because this service call gives no index back.
    /// </summary>
    private int OnComponentPlacementsAdding(object sender, DictionaryChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        ValidateObjectSessionInstances(args.Value);
        // args.Value is cast to ComponentPlacement, so only placement proxies can be added through
        // this handler.
        GetChannel().ComponentPlacementsAdd(OID, (String)(args.Key), ((ComponentPlacement)(args.Value)).OID);
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Removal on the service is by key alone; the placement's OID is not needed.
    /// </summary>
    private int OnComponentPlacementsRemoving(object sender, DictionaryChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().ComponentPlacementsRemove(OID, (String)(args.Key));
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// The whole association is cleared on the service in one call, not entry by entry.
    /// </summary>
    private int OnComponentPlacementsClearing(object sender, DictionaryChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().ComponentPlacementsClear(OID);
        scope.Commit();
      }

      return index;
    }


    /// <summary>
    /// Unlike the other handlers, this one returns the index that CommentsAdd2 reports from the
    /// service instead of -1.
    /// </summary>
    private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        index = GetChannel().CommentsAdd2(OID, (int)(args.Key), (string)(args.Value));
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Removes the comment by its int key on the service.
    /// </summary>
    private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().CommentsRemove(OID, (int)(args.Key));
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Clears every comment of this list on the service in one call.
    /// </summary>
    private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().CommentsClear(OID);
        scope.Commit();
      }

      return index;
    }


    /// <summary>
    /// Checks that the precedence belongs to this session, then appends it on the service by its
    /// OID.
    /// </summary>
    private int OnPrecedencesAdding(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        ValidateObjectSessionInstances(args.Item);
        GetChannel().PrecedencesAdd(OID, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence)(args.Item)).OID);
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// The service removes by position, so the item's current position in Precedences is looked up
    /// first; the handler therefore relies on the item still being in the list when it runs.
    /// </summary>
    private int OnPrecedencesRemoving(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().PrecedencesRemove(OID, Precedences.IndexOf((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence)(args.Item)));
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Clears the precedence association on the service.
    /// </summary>
    private int OnPrecedencesClearing(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().PrecedencesClear(OID);
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Value1 and Value2 carry the two positions to exchange and are passed to the service
    /// unchanged.
    /// </summary>
    private int OnPrecedencesSwapping(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().PrecedencesSwap(OID, args.Value1, args.Value2);
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Value1 and Value2 are passed unchanged as the source and target positions of the move.
    /// </summary>
    private int OnPrecedencesMoving(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().PrecedencesMove(OID, args.Value1, args.Value2);
        scope.Commit();
      }

      return index;
    }


    /// <summary>
    /// Validates the link's session, then adds it on the service by OID; the same pattern as for
    /// precedences.
    /// </summary>
    private int OnExternalLinksAdding(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        ValidateObjectSessionInstances(args.Item);
        GetChannel().ExternalLinksAdd(OID, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink)(args.Item)).OID);
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Removal by position, looked up in ExternalLinks before the call, so the item must still be
    /// in the list.
    /// </summary>
    private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink)(args.Item)));
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Clears the external links on the service.
    /// </summary>
    private int OnExternalLinksClearing(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().ExternalLinksClear(OID);
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Swaps two link positions on the service.
    /// </summary>
    private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
        scope.Commit();
      }

      return index;
    }

    /// <summary>
    /// Moves a link between the positions in Value1 and Value2 on the service.
    /// </summary>
    private int OnExternalLinksMoving(object sender, ListChangeArgs args)
    {
      int index = -1;

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
        scope.Commit();
      }

      return index;
    }

    #endregion public PlacementList()

    #endregion Events

    #region Properties

    #region ComponentPlacements

    /// <summary>
    /// Returns the live dictionary proxy. It is null until the first LoadData, and changes made
    /// through it reach the service only for non-resource objects.
    /// </summary>
    [Documentation("Link to a collection that lists existing ComponentPlacement objects in a PlacementList.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [PropertyStereoType(PropertyType.Collection)]
    [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
    [CollectionType("ComponentPlacement", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
    public DictionaryProxy<String, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentPlacement> ComponentPlacements
    {
      get { return _fieldComponentPlacements; }
    }

    #endregion ComponentPlacements

    #region Comments

    /// <summary>
    /// Live comment dictionary; null before the first load.
    /// </summary>
    [Documentation("Comments")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [PropertyStereoType(PropertyType.Collection)]
    [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
    [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
    public DictionaryProxy<int, string> Comments
    {
      get { return _fieldComments; }
    }

    #endregion Comments

    #region Precedences

    /// <summary>
    /// Live precedence list; its order is kept across reloads.
    /// </summary>
    [Documentation("Link to a collection")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [PropertyStereoType(PropertyType.Collection)]
    [CollectionType("Precedence", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
    public ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Precedence> Precedences
    {
      get { return _fieldPrecedences; }
    }

    #endregion Precedences
         
    #region VariantInformation
    /// <summary>
    /// Server-side blob reference backed by the coupler and a lazily filled cache.
    /// </summary>
    [Documentation("Variant Information")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DefaultValue(null)]
    [Model(true)] 
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")] 
    [PropertyStereoType(PropertyType.Coupler)]
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob VariantInformation
    {
      get
      {
        try
        {
          // Resolves lazily: when no instance is cached and the coupler holds a loaded OID, the
          // blob is fetched or created from the coupler and cached. With no loaded OID the getter
          // returns null.
          if (_fieldVariantInformation == null)
          {
            if (_fieldVariantInformationId.IsLoaded)
            {
              _fieldVariantInformation = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob>(SessionInstance, _fieldVariantInformationId);
            }
          }
          

          return (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob)_fieldVariantInformation;
        }
        catch (Exception exception)
        {
          // Failures while resolving are logged and rethrown to the caller.
          Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacementList:ProxyBiz.Blob VariantInformation: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
          throw;
        }
      }
      set
      {
        // Nothing is sent when the cached blob already equals the new value, or when no reference
        // is loaded and null is assigned.
        if ((_fieldVariantInformation != null && _fieldVariantInformation.Equals(value))
          || (_fieldVariantInformationId.IsLoaded == false && value == null))
        {
          //No need to set 
          return;
        }  

        // A blob from another session is rejected before any service call.
        this.ValidateObjectSessionInstances(value);

        using(TransactionScope scope = new TransactionScope(SessionInstance))
        {
          int retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                continue;
              }

              //call DB
              if (value != null)
              {
                // After the service call, the getter is read to capture the old blob while the
                // coupler still holds the old OID, and that old value goes to RollbackManager
                // before the cache takes the new one. Swapping these steps would record the new
                // blob as the value to roll back to.
                GetChannel().set_VariantInformationRef(OID, value.OID);
                _fieldVariantInformation = VariantInformation;
                _fieldVariantInformationId.SetOID(value.OID, SessionInstance);
                RollbackManager.Set(_fieldVariantInformation, PropertyId.PlacementList_VariantInformationRef, this);
                _fieldVariantInformation = value;
              }
              else
              {
                // Clearing sends null through set_VariantInformation and stores OID 0 in the
                // coupler, again recording the previous blob for rollback first.
                GetChannel().set_VariantInformation(OID, null);
                 _fieldVariantInformation = VariantInformation;
                 _fieldVariantInformationId.SetOID(0, SessionInstance);
                RollbackManager.Set(_fieldVariantInformation, PropertyId.PlacementList_VariantInformationRef, this);
                _fieldVariantInformation = null;
              }
              SessionInstance.IsServiceAlive = true;
              break;
            }
           catch (CommunicationException ex)
           {
             ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
           }
           catch (SocketException ex)
           {
             ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
           }
           catch (Exception exception)
           {
             Logger.DoLog("PlacementList:ProxyBiz.Blob VariantInformation: Got exception!", Logger.LogLevel.Error, exception);
             throw;
           }
          }
          // The scope is committed only after the loop; an exception rethrown from the general
          // catch skips it.
          scope.Commit();
        }
      }
    }
    #endregion VariantInformation

    #region ExternalLinks

    [Documentation("Collection which contains references to external documents.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [PropertyStereoType(PropertyType.Collection)]
    [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
    public ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink> ExternalLinks
    {
      get { return _fieldExternalLinks; }
    }

    #endregion ExternalLinks

    #region NumberOfPlacements

    [Model(false)]
    public int NumberOfPlacements
    {
      // Not cached: each read asks the service. If the loop ends without a successful call, the
      // getter returns default(int), which is 0.
      get
      {
        int result = default(int);

        int retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }

            result = GetChannel().get_NumberOfPlacements(OID);
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList:int NumberOfPlacements: Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        return result;
      }
    }
    #endregion NumberOfPlacements

    #region CurrentBoardSideTemp

    [Model(false)]
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BoardSide CurrentBoardSideTemp
    {
      // Also uncached. A non-null contract from the service becomes a non-server proxy owned by
      // this list, and a null contract gives null.
      get
      {
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BoardSide resultBoardSide = null;

        int retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
              continue;
            }

            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardSide resultDataContractsBoardSide = GetChannel().get_CurrentBoardSideTempNi(this.OID);
            if (resultDataContractsBoardSide != null)
            {
              resultBoardSide = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardSide, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BoardSide>(this.SessionInstance, resultDataContractsBoardSide, this, true);
            }
            
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
          }
          catch (Exception exception)
          {
            Logger.DoLog("PlacementList:ProxyBiz.BoardSide CurrentBoardSideTemp: Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        return resultBoardSide;
      }
      set
      {
        // The setter reads the property first, which costs a service round trip, so that the write
        // can be skipped when the board side is unchanged or both values are null.
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.BoardSide thisPropertyValue = this.CurrentBoardSideTemp;
        if ((thisPropertyValue != null && thisPropertyValue.Equals(value)) || (thisPropertyValue == null && value == null))
        {
          return; //No need to call DB
        }

        this.ValidateObjectSessionInstances(value);

        using (TransactionScope scope = new TransactionScope(SessionInstance))
        {
          int retryCount = 0;
          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                continue;
              }

              //call DB
              if (value != null)
              {
                // A board side is set by reference to its OID; null goes through the value setter
                // instead.
                GetChannel().set_CurrentBoardSideTempRef(OID, value.OID);
              }
              else
              {
                GetChannel().set_CurrentBoardSideTemp(OID, null);
              }
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
            }
            catch (SocketException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
            }
            catch (Exception exception)
            {
              Logger.DoLog("PlacementList:ProxyBiz.BoardSide CurrentBoardSideTemp: Got exception!", Logger.LogLevel.Error, exception);
              throw;
            }
          }
          scope.Commit();
        }
      }
    }
    #endregion CurrentBoardSideTemp

    #endregion Properties

    #region Functions

    /// <summary>
    /// Method  Functions
    /// <p />
    /// This function returns true, if any placement has been tagged with the label "exclusive". False if no placement has the exclusive label.
    /// <p />
    ///  First used in: Professional 7.0 
    /// </summary>
    /// <remarks>
    /// </remarks>
    public bool IsAnyPlacementExclusive()
    {
      // The inner catches handle only communication and socket errors; anything else escapes to
      // the outer catch, which logs and rethrows. returnValue starts false and stays false if the
      // loop ends without a successful call.
      try
      {
        bool isAnyPlacementExclusive = false;
        bool returnValue = false;

        using(TransactionScope scope = new TransactionScope(SessionInstance))
        {
          int retryCount = 0;

          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                continue;
              }

              returnValue = GetChannel().IsAnyPlacementExclusive(OID);
              SessionInstance.IsServiceAlive = true;
              break;

            }
            catch(CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
            }
            catch(SocketException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
            }
          }

          isAnyPlacementExclusive = returnValue;

          // The scope is committed after a read-only call as well, so the pattern matches the
          // writing methods.
          scope.Commit();
        }
        
        return isAnyPlacementExclusive;
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.IsAnyPlacementExclusive(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }    

    /// <summary>
    /// Method  Functions
    /// <p />
    /// Fills a per panel tracked dictionary with per board side, per feeder, per trolley exclusive placement count of all components in the BoardSet.
    /// <p />
    ///  First used in: Professional 3.0 
    /// </summary>
    /// <remarks>
    /// </remarks>
    /// <param name="nPanelCount">Panel Count Reference Int</param>
    /// <param name="nCount">Count Reference Int</param>
    public void FillExclusivePlacementCountFromPlacementList(int nPanelCount, ref int nCount)
    {
      try
      {
        // Working copies are passed to the service, so the caller's nCount is written only once,
        // after the loop. If an exception escapes first, nCount keeps the value it came in with.
        int nnPanelCount = nPanelCount;
        int nnCount = nCount;

        using(TransactionScope scope = new TransactionScope(SessionInstance))
        {
          int retryCount = 0;

          while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                continue;
              }

              //multi value return without dc
              {
                // The service updates nnCount through ref. With nCount 5 passed in, the caller
                // afterwards sees whatever value the service left in nnCount.
                GetChannel().FillExclusivePlacementCountFromPlacementList(OID, nnPanelCount, ref nnCount);
              }
              SessionInstance.IsServiceAlive = true;
              break;

            }
            catch(CommunicationException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
            }
            catch(SocketException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
            }
          }

          nCount = nnCount;

          scope.Commit();
        }
        
     
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.FillExclusivePlacementCountFromPlacementList(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }    
        #endregion Functions

    #region Channel
    /// <summary>
    /// Asks SessionManager for the IPlacementList service channel of this object's session on each
    /// call, instead of holding a channel in a field.
    /// </summary>
    private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPlacementList GetChannel()
    { 
      return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPlacementList>("IPlacementList", SessionInstance);
    }
    #endregion Channel

    #region Custom GetProxy and Service methods

    #region GetProxy
    object IProxy.GetProxy()
    {
      // The IProxy interface exposes the same service channel that the rest of the class uses.
      return GetChannel();
    }
    #endregion GetProxy

    #endregion Custom GetProxy and Service methods
    #region ProcessUpdateNotificationMethods


    #region ProcessCreateNotifications

    #region ProcessCreateNotification(), which calls respective internal functions
    internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
    {
       // AID_Int names the association a created sub-object belongs to. The matching collection
       // processes the notification, and associations not listed go to the custom hook.
       switch((AssociationId)(notificationCreate.AID_Int))
       {
        case AssociationId.PlacementList_m_spComponentPlacements:
    _fieldComponentPlacements.ProcessCreateNotification(notificationCreate);
    break;

        case AssociationId.PlacementList_m_spComments:
    _fieldComments.ProcessCreateNotification(notificationCreate);
    break;

        case AssociationId.PlacementList_m_spPrecedences:
    _fieldPrecedences.ProcessCreateNotification(notificationCreate);
    break;

        case AssociationId.PlacementList_m_spExternalLinks:
    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
    break;

          default:
            OnCustomProcessCreateNotification(notificationCreate);
            break;

       }
    }
        #endregion ProcessCreateNotification(), which calls respective internal functions
    #endregion ProcessCreateNotifications

    #region this Delete notification
    /// <summary>
    /// Track Delete
    /// </summary>
    /// <param name="nDeleteSubObjectOid"></param>
    /// <returns></returns>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
       // Each collection is asked in turn and the first one that handles the deleted OID ends the
       // search. Only when none does is the custom hook consulted.
       if(_fieldComponentPlacements.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
       {
        return true;
       }
       if(_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
       {
        return true;
       }
       if(_fieldPrecedences.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
       {
        return true;
       }
       if(_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
       {
        return true;
       }

       return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }
        #endregion this Delete notification
    #region Update Notifications
    /// <summary>
    /// ProcessUpdateNotification
    /// </summary>
    /// <param name="notificationUpdate"><see cref="NotificationUpdate"/></param>
    internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
    {
      // Each packet carries a property id, a version and a new value. Only the variant reference
      // is handled here: the cache field is passed by reference along with the coupler, so both
      // follow the OID taken from NewValue.
      foreach (var notificationUpdatePacket in notificationUpdate.Packets)
      {
        int nVersionNotification = notificationUpdatePacket.Version;
        PropertyId propertyId = (PropertyId)(notificationUpdatePacket.PropertyId_Int);

        switch (propertyId)
        {
          case PropertyId.PlacementList_VariantInformationRef:
            SetVersionAndUpdateReference(PropertyId.PlacementList_VariantInformationRef, nVersionNotification, ref _fieldVariantInformation, _fieldVariantInformationId, (int)notificationUpdatePacket.NewValue);
            break;

          default:
            // Packets for other properties go to the custom hook one at a time.
            OnCustomProcessUpdateNotification(notificationUpdatePacket);
            break;
        }
      }  
    }
    #endregion Update Notifications
    #endregion ProcessUpdateNotificationMethods

    #region IUndo

    void IUndo.Undo(UndoOperation operation)
    {
    // Only the first property in the operation is applied.
    UndoProperty undoProp = operation[0];
    PropertyId propId = undoProp.Id;
    object value = undoProp.Value;

    switch (propId)
      {

        case PropertyId.PlacementList_VariantInformationRef:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "" + "] Value ] [" + _fieldVariantInformation + "] Orig Value = [" + value + "].", "Undo");

          // The current blob is swapped with the stored one and the coupler OID follows it, with 0
          // for null. The replaced blob is then written back into undoProp.Value, so applying the
          // same operation again swaps them back.
          Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob currentValue  = _fieldVariantInformation;
          _fieldVariantInformation = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob)value;
          if (_fieldVariantInformation != null)
          {
            _fieldVariantInformationId.SetOID(_fieldVariantInformation.OID, SessionInstance);
          }
          else
          {
            _fieldVariantInformationId.SetOID(0, SessionInstance);
          }
          value = currentValue;
          break;

        default:
          // Other properties go to OnCustomUndo, and its return value is stored back the same way.
          value = OnCustomUndo(propId, value);
          break;
      }

      undoProp.Value = value;
    }

    #endregion IUndo

    #region FindObject... 

    /// <summary>
    /// Find objects. Generic call that goes recursively into the tree until specified object is found.
    /// The functions called are virtual, this way derived objects could go to a specific other object
    /// and continue searching in the tree.
    /// </summary>
    /// <param name="nOid">OID of object to find.</param>
    /// <returns>ObjectBase if found, null if not.</returns>
    public override IObject FindObject(int nOid)
    {
      // Adds logging around InternalFindObject. The result is logged in finally, so a log line is
      // written even when the search throws, in which case foundObject is still null.
      IObject foundObject = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
      }

      try
      {
        foundObject = InternalFindObject(nOid);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
        }
        else
        {
          Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
        }
      }

      return foundObject;
    }

    /// <summary>
    /// Find objects deep. Goes into the tree of subobjects until specified object is found.
    /// </summary>
    /// <param name="nOid">OID of object to find.</param>
    /// <returns>ObjectBase if found, null if not.</returns>
    public override IObject FindObjectDeep(int nOid)
    {
      // Logging wrapper for the deep search, built like FindObject.
      IObject foundObject = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
      }

      try
      {
        foundObject = InternalFindObjectDeep(nOid);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
        }
        else
        {
          Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
        }
      }

      return foundObject;
    }

    #region InternalFindObject(int nOid)
    /// <summary>
    /// Find this object 
    /// </summary>
    /// <param name="nOid">OID of object to find.</param>
    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        // Matches this object first, then leaves everything else to InternalFindSubObject.
        if (OID == nOid)
        {
          return this;
        }

        return InternalFindSubObject(nOid);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }
    #endregion InternalFindObject(int nOid)
    #region InternalFindObjectDeep(int nOid)
    /// <summary>
    /// Find this object  
    /// If parameter is not this object go into the tree of subobjects
    /// </summary>
    /// <param name="nOid">OID Reference Int</param>
    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject retVal = null;

        // Search order is ComponentPlacements, Comments, Precedences, the variant blob,
        // ExternalLinks and finally the custom hook, and the first match wins. For each
        // collection, its contents are searched before the collection's own OID.
        if (OID == nOid)
        {
          return this;
        }

        if ( _fieldComponentPlacements != null)
        {
          retVal = ((InternalIObject)(_fieldComponentPlacements)).InternalFindObjectDeep(nOid);
          if (retVal != null)
          {
            return retVal;
          }

          if (((IObject)(_fieldComponentPlacements)).OID == nOid)
          {
            return _fieldComponentPlacements;
          }
        }
        if ( _fieldComments != null)
        {
          retVal = ((InternalIObject)(_fieldComments)).InternalFindObjectDeep(nOid);
          if (retVal != null)
          {
            return retVal;
          }

          if (((IObject)(_fieldComments)).OID == nOid)
          {
            return _fieldComments;
          }
        }
        if ( _fieldPrecedences != null)
        {
          retVal = ((InternalIObject)(_fieldPrecedences)).InternalFindObjectDeep(nOid);
          if (retVal != null)
          {
            return retVal;
          }

          if (((IObject)(_fieldPrecedences)).OID == nOid)
          {
            return _fieldPrecedences;
          }
        }

        // A variant reference known only by OID is resolved here so the blob can be searched,
        // which means a deep find can load the blob as a side effect.
        if (_fieldVariantInformation == null && _fieldVariantInformationId.IsLoaded)
        {
          _fieldVariantInformation = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob) ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob>(SessionInstance, _fieldVariantInformationId);
        }

        if ( _fieldVariantInformation != null)
        {
          retVal = ((InternalIObject)(_fieldVariantInformation)).InternalFindObjectDeep(nOid);
          if (retVal != null)
          {
            return retVal;
          }

          if (((IObject)(_fieldVariantInformation)).OID == nOid)
          {
            return _fieldVariantInformation;
          }
        }
        if ( _fieldExternalLinks != null)
        {
          retVal = ((InternalIObject)(_fieldExternalLinks)).InternalFindObjectDeep(nOid);
          if (retVal != null)
          {
            return retVal;
          }

          if (((IObject)(_fieldExternalLinks)).OID == nOid)
          {
            return _fieldExternalLinks;
          }
        }

        // Only when no child matches is the custom hook asked, and its result, possibly null, is
        // returned.
        retVal = OnInternalFindObjectDeep(nOid);

        return retVal;
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }
    #endregion InternalFindObjectDeep(int nOid)
    
    /// <summary>
    /// Find ServerObject.
    /// Returns the reference to child object in the tree.
    /// </summary>
    /// <param name="nServerObjectId">ObjectOid of object to be found</param>
    public override IObject FindServerObject(int nServerObjectId)
    {
      // Logging wrapper for the server-object search.
      IObject foundObject = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
      }

      try
      {
        foundObject = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, ToString());
        }
        else
        {
          Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
        }
      }
    
      return foundObject;
    }

    /// <summary>
    /// Short description
    /// Find a server object in the cache 
    /// </summary>
    /// <param name="nServerObjectId">ObjectOid of object to be found</param>
    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject retVal = null;

        // Unlike the deep search, the collections' own OIDs are not compared; only what the
        // collections report is returned.
        if (OID == nServerObjectId)
        {
          return this;
        }

        if (_fieldComponentPlacements != null)
        {
          retVal = ((InternalIObject)(_fieldComponentPlacements)).InternalFindServerObject(nServerObjectId);
          if (retVal != null)
          {
            return retVal;
          }
        }
        if (_fieldComments != null)
        {
          retVal = ((InternalIObject)(_fieldComments)).InternalFindServerObject(nServerObjectId);
          if (retVal != null)
          {
            return retVal;
          }
        }
        if (_fieldPrecedences != null)
        {
          retVal = ((InternalIObject)(_fieldPrecedences)).InternalFindServerObject(nServerObjectId);
          if (retVal != null)
          {
            return retVal;
          }
        }

        // The blob is matched by the coupler's OID without loading it. Only on a match is it
        // resolved and returned, so searching for other OIDs does not load it in this method.
        if (_fieldVariantInformationId.IsLoaded && _fieldVariantInformationId.OID == nServerObjectId)
        {
          if (_fieldVariantInformation == null)
          {
            _fieldVariantInformation = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob)ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob>(SessionInstance, _fieldVariantInformationId);

          }
          Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldVariantInformation.ObjectType);
          return _fieldVariantInformation;
        }
        if (_fieldExternalLinks != null)
        {
          retVal = ((InternalIObject)(_fieldExternalLinks)).InternalFindServerObject(nServerObjectId);
          if (retVal != null)
          {
            return retVal;
          }
        }
        retVal = OnInternalFindServerObject(nServerObjectId);

        return retVal;
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }
    #endregion 

    #region GetChildServerObject...

    #region GetChildServerObject...() 
    /// <summary>
    /// Short description
    /// Returns a collection of ProxyBiz objects where the object is not empty.
    /// </summary>
    /// <param name="bOnlyIncludeLoaded"></param> 
    /// <param name="nHierarchyLevel"></param>
    /// <param name="dictServerObjects"></param>
    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    { 
      // dictServerObjects is required because results are added to it and its Count is logged in
      // finally.
      if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
      }

      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
      }
    }
    #endregion GetChildServerObject...() 

    #region InternalGetChildServerObject...() 
    /// <summary>
    /// The function is the internal implementation of the GetChildServerObject... function.
    /// </summary>
    /// <param name="bOnlyIncludeLoaded"><see cref="System.Boolean"/></param>
    /// <param name="nHierarchyLevel"><see cref="System.Int32"/></param>
    /// <param name="dictServerObjects"><see cref="Dictionary{TKey,TValue}"/></param>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        // Children are recorded one level below this object. Called with level 0, the variant blob
        // is added at level 1, and the collections pass 1 on to their items.
        ++nHierarchyLevel; // Next Level

        if (_fieldComponentPlacements != null)
        {
          // Resource collections are skipped in this walk.
          if ( ((IObject)_fieldComponentPlacements).IsResourceObject == false)
          {
            ((InternalIObject)_fieldComponentPlacements).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
        }
        if (_fieldComments != null)
        {
          if ( ((IObject)_fieldComments).IsResourceObject == false)
          {
            ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
        }
        if (_fieldPrecedences != null)
        {
          if ( ((IObject)_fieldPrecedences).IsResourceObject == false)
          {
            ((InternalIObject)_fieldPrecedences).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
        }

                // With bOnlyIncludeLoaded false, a variant blob known only by OID is loaded so it
                // can be included; with true, only an already cached blob is considered.
                if (bOnlyIncludeLoaded == false)
        {
          if (_fieldVariantInformation == null && _fieldVariantInformationId.IsLoaded)
          {
            _fieldVariantInformation = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob) ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Blob>(SessionInstance, _fieldVariantInformationId);
          }
        }

        if (_fieldVariantInformation != null && _fieldVariantInformation.IsServerObject == true)
        {
          // ContainsKey guards Dictionary.Add, which throws on a key already present, for example
          // a blob reached earlier through another path. The blob's own children are still walked
          // either way.
          if (!dictServerObjects.ContainsKey(_fieldVariantInformation))
          {
            dictServerObjects.Add(_fieldVariantInformation, nHierarchyLevel);
          }
          ((InternalIObject)_fieldVariantInformation).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        if (_fieldExternalLinks != null)
        {
          if ( ((IObject)_fieldExternalLinks).IsResourceObject == false)
          {
            ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
        }

        // The custom hook receives the increased level as well.
        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }
    #endregion InternalGetChildServerObject...()

    #endregion GetChildServerObject...

    #region GetChildSubObject...

    #region GetChildSubObject...() 
    /// <summary>
    /// Short description
    /// Returns a collection of ProxyBiz objects where the object is not empty.
    /// </summary>
    /// <param name="childObjects">Child Objects Reference List</param>
    public override void GetChildSubObjects(List<IObject> childObjects)
    { 
      // childObjects is required because the walk appends to it.
      if (childObjects == null) throw new ArgumentNullException("childObjects");

      
      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      
    }
    #endregion GetChildSubObject...() 

    #region InternalGetChildSubObject...() 
    /// <summary>
    /// The function is the internal implementation of the GetChildSubObject... function.
    /// </summary>
    /// <param name="childObjects"><see cref="List{T}"/></param>
    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
      try
      {
        // Sub-objects exclude resource and named collections, and the variant blob is not visited
        // in this walk.
        if (_fieldComponentPlacements != null)
        {
          if ( ((IObject)_fieldComponentPlacements).IsResourceObject == false && ((IObject)_fieldComponentPlacements).IsNamedObject == false)
          {
            ((InternalIObject)_fieldComponentPlacements).InternalGetChildSubObjects(childObjects);
          }
        }
        if (_fieldComments != null)
        {
          if ( ((IObject)_fieldComments).IsResourceObject == false && ((IObject)_fieldComments).IsNamedObject == false)
          {
            ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
          }
        }
        if (_fieldPrecedences != null)
        {
          if ( ((IObject)_fieldPrecedences).IsResourceObject == false && ((IObject)_fieldPrecedences).IsNamedObject == false)
          {
            ((InternalIObject)_fieldPrecedences).InternalGetChildSubObjects(childObjects);
          }
        }

                if (_fieldExternalLinks != null)
        {
          if ( ((IObject)_fieldExternalLinks).IsResourceObject == false && ((IObject)_fieldExternalLinks).IsNamedObject == false)
          {
            ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
          }
        }

        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }
    #endregion InternalGetChildSubObject...()

    #endregion GetChildSubObject...

    #region IsReferencedInHierarchy

    #region IsReferencedInHierarchy()
    /// <summary>
    /// Short description
    /// Checks if a reference is existing for a specific object. 
    /// </summary>
    /// <param name="nOid"><see cref="int"/></param>
    public override bool IsReferencedInHierarchy(int nOid)
    {
      // Logging wrapper; the result is logged in finally together with the OID asked for.
      bool isReferenced = false;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
      }

      try
      {
        isReferenced = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, ToString());
      }

      return isReferenced;
    }
    #endregion IsReferencedInHierarchy()

    #region InternalIsReferencedInHierarchy()
    /// <summary>
    /// InternalIsReferencedInHierarchy
    /// Internal Method IsReferencedInHierarchy
    /// <p />
    /// Checks if a reference is existing for a specific object. 
    /// <p />
    ///  First used in: Professional 1.0 
    /// </summary>
    /// <remarks>
    /// </remarks>
    /// <param name="nOid">nOid Reference Int</param>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
                // Uses the same child order as the deep search, but the variant blob is checked
                // only when it is already cached. A reference known only by the coupler OID is
                // neither loaded nor compared.
                if (OID == nOid)
        {
          return true;
        }

         if (_fieldComponentPlacements != null)
        {
          if (((InternalIObject)_fieldComponentPlacements).InternalIsReferencedInHierarchy(nOid))
          {
            return true;
          }

          if (((IObject)_fieldComponentPlacements).OID == nOid)
          {
            return true;
          }
        }
        if (_fieldComments != null)
        {
          if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid))
          {
            return true;
          }

          if (((IObject)_fieldComments).OID == nOid)
          {
            return true;
          }
        }
        if (_fieldPrecedences != null)
        {
          if (((InternalIObject)_fieldPrecedences).InternalIsReferencedInHierarchy(nOid))
          {
            return true;
          }

          if (((IObject)_fieldPrecedences).OID == nOid)
          {
            return true;
          }
        }
        if (_fieldVariantInformation != null)
        {
          if (((InternalIObject)_fieldVariantInformation).InternalIsReferencedInHierarchy(nOid))
          {
            return true;
          }

          if (((IObject)_fieldVariantInformation).OID == nOid)
          {
            return true;
          }
        }
             if (_fieldExternalLinks != null)
        {
          if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
          {
            return true;
          }

          if (((IObject)_fieldExternalLinks).OID == nOid)
          {
            return true;
          }
        }

                // When no child or collection matches, the answer comes from the custom hook.
                return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception exception)
      {
        Logger.DoLog("PlacementList.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    #endregion InternalIsReferencedInHierarchy()

    #endregion IsReferencedInHierarchy

  }
}
