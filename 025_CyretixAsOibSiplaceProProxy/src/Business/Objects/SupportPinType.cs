/*
 * Client-side proxy for a support pin type object that lives on a remote server. It mirrors the
 * object's scalar properties, a comments dictionary, an outline sub-object and a list of external
 * links. Every constructor either asks the server to create the object or loads it, and every path
 * ends in LoadData, which fills the fields and the collections. Setters send a change to the
 * server first, then record the old value with RollbackManager, then update the local field;
 * notifications and Undo change the local fields only. Most server calls share one retry loop
 * driven by the shared SessionInstance.IsServiceAlive flag and MaxNumberOfRetryAttempts.
 */
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using SupportPinTypeData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinType;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Architecture.Attributes;
    using Architecture.BaseClasses;
    using Architecture.Collections;
    using Architecture.Interfaces;
    using Architecture.Objects;
    using Architecture.Rollback;
    using Architecture.Types;
    using Business.Types;
    using Common.Proxy.Logging;
    using SiplacePro.Contracts.Data.Architecture.Notifications;
    using SiplacePro.Contracts.Service.Business.Objects;
    using Proxy.Types;
    using Proxies = System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase, int>;
    using ProxyArch = Architecture.Objects;
    
    using RotationSymetricOutlineData = SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline;
    using ExternalLinkData = SiplacePro.Contracts.Data.Business.Objects.ExternalLink;
    using NamedObjectBaseData = SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
    using ObjectBaseData = SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;

    /// <summary>           
    /// BO based on class Siplace::System::Machine::ASppTypes::SupportPinType
    /// </summary>		
	[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    [Serializable]
    public sealed class SupportPinType : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields	

        /// <summary>
        /// Local copy of the base type ID. It starts at Undefined, and LoadData overwrites it with
        /// the cast of BaseTypeID_Int. The setter, the update notification and Undo also change it.
        /// </summary>
        private ResourceIDs _fieldBaseTypeID = ResourceIDs.Undefined;    
        /// <summary>
        /// No initializer, so it holds default(Color) until LoadData copies the server colour in;
        /// the setter's equality test compares against this cached value.
        /// </summary>
        private Color _fieldColor;
        /// <summary>
        /// The initial values 2 and 1 match the DefaultValue attributes on DefaultRadiusTolerance
        /// and MinimumRadiusAccuracy. They hold only until the first LoadData replaces them with
        /// server values.
        /// </summary>
        private double _fieldDefaultRadiusTolerance = (double) 2;    
        private double _fieldMinimumRadiusAccuracy = (double) 1;    
        /// <summary>
        /// Created on the first LoadData only. Later loads edit the same instance rather than
        /// replacing it, so a reference obtained through Comments keeps seeing the current entries
        /// after a Reload.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;    
        /// <summary>
        /// Unlike the two collections, this reference can be swapped for another instance, or set
        /// to null, on each load and by create, delete and update notifications.
        /// </summary>
        private RotationSymetricOutline _fieldRotationSymetricalOutline;    
        /// <summary>
        /// Starts at 0, matching the DefaultValue attribute on StationDeviceId.
        /// </summary>
        private int _fieldStationDeviceId = 0;    
        /// <summary>
        /// Like _fieldComments, it is built once by the first LoadData and then synchronised in
        /// place on every later load.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;    

        #endregion

        #region Initialization and Disposal

        /// <summary>	
        /// Default constructor, creates the object in the temporary folder.
        /// </summary>	
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinType()
        {
            // Each creating constructor has the same shape: one transaction around a retry loop.
            // The loop asks the server to create the object, then LoadData fills this proxy from
            // the returned data. Nothing in the loop body increments retryCount itself; only the
            // helpers that receive it by ref can move it toward MaxNumberOfRetryAttempts. These
            // constructors take no session, so SessionInstance is whatever the base class provides
            // without one.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the session already marks the service as down and is not
                        // initialising, no creation call is made. ForceCheckAlive probes the
                        // service and adjusts retryCount, and continue re-evaluates the loop
                        // condition before anything is sent.
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

                        // No folder is given, so the object is created in the session's temporary
                        // folder for SupportPinType objects. Only that folder's OID goes to the
                        // server.
                        var nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinType).OID;
                        // The server returns the data of the new object. LoadData maps its OID,
                        // registers this proxy in the session's object cache and fills every field
                        // and collection.
                        LoadData(GetChannel().CreateFromFolder(nOid));
                        // A successful round trip marks the service alive again, so later calls
                        // skip the ForceCheckAlive branch until a failure clears the flag.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        // Communication and socket failures are the only retried cases. The helper
                        // gets retryCount by ref, and the loop tries again while the count stays
                        // under the session's limit.
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception ends the loop at once: it is logged and rethrown, so
                        // the using block disposes the transaction without reaching Commit.
                        Logger.DoLog("SupportPinType(): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Reached only when the loop exits normally. After a successful create, the
                // creation call and the loaded state are committed together in this transaction.
                transaction.Commit();
            }
        }

        /// <summary>	
        /// Create SupportPinType at specified folder.
        /// </summary>	
		/// <param name="folder">
        /// Folder folder. Parent for the creation.  
		/// </param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinTypeProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinType(Folder folder)
        {
            // Same retry pattern as the parameterless constructor, but the object is created under
            // the caller's folder instead of the temporary folder. A null folder throws a
            // NullReferenceException inside the try; it is not a communication error, so it is
            // logged and rethrown, not retried.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

                        // folder.OID is read on every attempt, so the folder proxy must remain
                        // usable for the whole retry loop.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>	
        /// Create SupportPinType with given name and user text.
        /// </summary>	
		/// <param name="strName">
        /// Name of the object.  
		/// </param>
        /// <param name="strUserText">
        /// Comment of the object.  
		/// </param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinType(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinType(String strName, String strUserText)
        {
            // Creates the object in the SupportPinType temporary folder, with a name and a user
            // text applied by the server in the same call, so no separate property update is
            // needed afterwards.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

                        var nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinType).OID;
                        // Name and user text travel with the creation request, and the returned
                        // data already carries them when LoadData copies it in.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nOid, strName,
                                                                               strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>	
        /// Create SupportPinType at specified folder with given name and user text.
        /// </summary>	
		/// <param name="folder">
        /// Folder folder. Parent for the creation.  
		/// </param>
        /// <param name="strName">
        /// Name of the object.  
		/// </param>
        /// <param name="strUserText">
        /// Comment of the object.  
		/// </param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinType(Folder folder, String strName, String strUserText)
        {
            // Combines the explicit parent folder with name and user text in a single
            // CreateFromFolderWithNameUserText call.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName,
                                                                               strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>	
        /// Create SupportPinType at specified folder with given name.
        /// </summary>	
		/// <param name="folder">
        /// Folder folder. Parent for the creation.  
		/// </param>
        /// <param name="strName">
        /// Name of the object.  
		/// </param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinType(Folder folder, String strName)
        {
            // Explicit folder and name, but no user text, so the server's CreateFromFolderWithName
            // variant is used.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

                        // Only the name is sent; whatever user text the server assigns comes back
                        // in the returned data.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>	
        /// Site constructor.
        /// 
        /// NOTE: Site is the ProxyArch.Session object that is passed through when creating proxys this way a object
        /// knows which adapter it should connect to.
        /// </summary>	
        ///
        ///<param name="session">the session from with it will inherit its serviceUri and applicationID</param>
        public SupportPinType(ProxyArch.Session session)
            : base(session)
        {
            // base(session) binds this proxy to the given session before the body runs.
            // SessionInstance, GetChannel and the temporary-folder lookup therefore all target
            // that session's adapter; otherwise it behaves like the parameterless constructor.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

                        // The temporary folder is looked up on the passed session, so objects
                        // built for different adapters land in their own session's folder.
                        var nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinType).OID;
                        LoadData(GetChannel().CreateFromFolder(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }
        
        /// <summary>	
        /// Create SupportPinType at specified folder.
        /// </summary>	
		/// <param name="folder">
        /// Folder folder. Parent for the creation.  
		/// </param>
        ///
        ///<param name="session">the session from with it will inherit its serviceUri and applicationID</param>
        public SupportPinType(Folder folder, ProxyArch.Session session)
            : base(session)
        {
            // Session-bound version of the folder constructor: the parent folder's OID is sent
            // over the channel of the session given here.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }
             
                        // The folder's OID is sent as is, through the channel of the session
                        // passed to this constructor.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }
        
        /// <summary>	
        /// Create SupportPinType at specified folder with given name and user text.
        /// </summary>	
		/// <param name="strName">
        /// Name of the object.  
		/// </param>
        /// <param name="strUserText">
        /// Comment of the object.  
		/// </param>
        ///
        ///<param name="session">the session from with it will inherit its serviceUri and applicationID</param>
        public SupportPinType(String strName, String strUserText, ProxyArch.Session session)
            : base(session)
        {
            // Session-bound version of the name and user-text constructor; the object goes to that
            // session's SupportPinType temporary folder.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

                        // The temporary folder comes from the passed session, not from a default
                        // one.
                        var nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinType).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nOid, strName,
                                                                               strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }
        
        /// <summary>	
        /// Create SupportPinType at specified folder with given name and user text.
        /// </summary>	
		/// <param name="folder">
        /// Folder folder. Parent for the creation.  
		/// </param>
        /// <param name="strName">
        /// Name of the object.  
		/// </param>
        /// <param name="strUserText">
        /// Comment of the object.  
		/// </param>
        ///
        ///<param name="session">the session from with it will inherit its serviceUri and applicationID</param>
        public SupportPinType(Folder folder, String strName, String strUserText, ProxyArch.Session session)
            : base(session)
        {
            // Session-bound version of folder, name and user text, sent in one server call.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

    
                        // One server call carries parent folder, name and user text; the result
                        // feeds LoadData like every other creation path.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName,
                                                                               strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>	
        /// Create SupportPinType at specified folder with given name.
        /// </summary>	
		/// <param name="folder">
        /// Folder folder. Parent for the creation.  
		/// </param>
        /// <param name="strName">
        /// Name of the object.  
		/// </param>
        ///
        ///<param name="session">the session from with it will inherit its serviceUri and applicationID</param>
        public SupportPinType(Folder folder, String strName, ProxyArch.Session session)
            : base(session)
        {
            // Session-bound version of folder plus name, using the CreateFromFolderWithName call.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            continue;
                        }

          
                        // Only the folder OID and the name are sent; the rest of the returned data
                        // fills the proxy through LoadData.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>	
        /// Indirect creation from server by ProxyArch.ProxyCreator.
        /// </summary>	
        /// NOTE! Do not call directly. Should only be called from ProxyArch.Session through reflection.
        /// <exclude/>		
        internal SupportPinType(int nOid, ProxyArch.Session session)
            : base (session)
        {
            // Unlike the creating constructors, this path opens no transaction. Load runs its own
            // retry loop and fetches the existing object by OID.
            Load(nOid);
        }

        /// <summary>	
        /// Load from path.
        /// </summary>
        /// <param name="strPath">
        /// strPath. Path for retrieval.  
		/// </param>		
        ///
        ///<param name="session">the session from with it will inherit its serviceUri and applicationID</param>
        internal SupportPinType(String strPath, ProxyArch.Session session)
            : base (session)
        {
            // Loads an existing object by its path through the same kind of retry loop, again
            // without a transaction.
            Load(strPath);
        }
        
        /// <summary>	
        /// Copy constructor
        /// </summary>		
        ///
        ///<param name="session">the session from with it will inherit its serviceUri and applicationID</param>
        internal SupportPinType(SupportPinTypeData data, ProxyArch.Session session)
            : base(session)
        {
            // Builds the proxy straight from data already in hand; no server call and no retry
            // loop are involved.
            LoadData(data);
        }
        internal SupportPinType(NamedObjectBaseData data, ProxyArch.Session session)
            : base(session)
        {
            // The explicit cast throws InvalidCastException when the data is some other
            // NamedObjectBaseData subtype. LoadDataFromBase, by contrast, ignores mismatched data.
            LoadData((SupportPinTypeData)data);
        }

        #endregion

        #region Construction Helpers

        /// <summary>	
        /// Load data.
        /// </summary>	
        /// <param name="nOid">
        /// nOid. Object id of SupportPinTypeProxy.  
		/// </param>        
        private void Load(int nOid)
        {
            // Same retry pattern as the constructors, but it returns on success instead of
            // breaking. If the attempts run out, the method returns without calling LoadData, so
            // IsLoaded keeps its previous value.
            var retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        continue;
                    }

                    // LoadNi fetches the object's data by OID; LoadData then applies OID mapping,
                    // caching and collection setup.
                    LoadData(GetChannel().LoadNi(nOid));

                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("SupportPinType.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        
        /// <summary>	
        /// Load data.
        /// </summary>	
        /// <param name="strPath">
        /// strPath. Path of SupportPinTypeProxy.  
		/// </param>        
        private void Load(String strPath)
        {
            var retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        continue;
                    }

                    // Same as the OID overload, but the server resolves the object by path; the
                    // OID comes back inside the returned data.
                    LoadData(GetChannel().LoadNi(strPath));

                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("SupportPinType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        internal override void LoadDataFromBase(ObjectBaseData data)
        {
            // The `as` cast lets callers pass any ObjectBaseData: data of another type is ignored
            // silently, without an exception and without touching this proxy.
            var d = data as SupportPinTypeData;
            if (d != null)
            {
                LoadData(d);
            }
        }
        
        /// <summary>	
        /// Instance loader.
        /// </summary>	
        /// <param name="data">
        /// data. Source from which the object instance should retrieve its data from.  
		/// </param>        
        internal void LoadData(SupportPinTypeData data)
        {
            // The whole load runs under LockObject. Two loads into the same proxy, for example a
            // Reload racing a constructor-time load, cannot interleave their field and collection
            // edits.
            lock (LockObject)
            {
                Logger.DoLog("Loading SupportPinType with OID: {0}", data.OID);

                // A resource object that is already loaded never takes new data; any later
                // LoadData call, including from Reload, returns here unchanged.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }
                // IsLoaded is cleared while the load is in progress and set again only as the last
                // step. An exception part-way through leaves it false.
                IsLoaded = false;

                // A negative OID is looked up in the session's MapOids and replaced when found.
                // For example, data.OID -5 with MapOids[-5] = 1234 becomes 1234 before SetOid. A
                // negative OID with no mapping is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // The mapped value is written back into the data object itself, so later
                        // uses of data.OID, including in base.LoadData, see the mapped OID.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // SetOid must run before the cache registration, because AddNamedObject reads OID,
                // which by now holds the mapped value.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // The server sends an int; the cast does not check range, so a number with no
                // named ResourceIDs member is stored as an unnamed enum value.
                _fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
                _fieldColor = data.Color;
                _fieldDefaultRadiusTolerance = data.DefaultRadiusTolerance;
                _fieldMinimumRadiusAccuracy = data.MinimumRadiusAccuracy;
                _fieldStationDeviceId = data.StationDeviceId;
                // The base class loads its own part after this type's scalar fields and before the
                // comments, outline and link collections are built or synchronised.
                base.LoadData(data);
                
                // Comments
                if (_fieldComments == null)
                {
                    // The dictionary proxy gets one flag per key part; the int key has exactly
                    // one, hence a single entry.
                    var strIdPropertyNames = new List<bool> { false /*Key is a primitive type*/};

                    // A resource object's dictionary gets no AssociationId and no event handlers,
                    // so nothing wires edits on it to a server call.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance,this,false , strIdPropertyNames);
                    }
                    else
                    {
                        // For ordinary objects the dictionary is bound to the comments
                        // association, and its add, remove and clear events go to the handlers
                        // that call the server inside a transaction.
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance,this,AssociationId.SupportPinType_m_spComments,false , strIdPropertyNames);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                                                                                                                                 
                    // Each incoming record holds the dictionary key as item.Key and a pair whose
                    // Key is the record id and whose Value is the text. Both the key and the
                    // record id are stored, so later reloads can tell whether a record changed.
                    if (data.Comments_CR != null)
                    {                        
                        foreach (var item in data.Comments_CR)
                        {
                            var key = item.Key;
                            var idKey = key;
                            var valV = item.Value.Value;
                            var idV = item.Value.Key;
                            var val = valV; 
                            _fieldComments.AddInternal(idKey, val , idV);                            
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // On a reload the existing dictionary is edited in place. The helper
                        // supplies the keys to drop, and each incoming record not already present
                        // under the same key and record id is written in. Example: local {1:(id
                        // 10), 2:(id 11)} and incoming {1:(id 10), 3:(id 12)}. Key 1 is left
                        // alone, key 3 is added, and key 2 goes only if the helper lists it.
                        var itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
                        
                        foreach (var item in data.Comments_CR)
                        {
                            var key = item.Key;
                            var idKey = key;
                            var valV = item.Value.Value;
                            var idV = item.Value.Key;
                            var val = valV;

                            // A record counts as unchanged only when both the key and its record
                            // id match; the same key with a new record id is treated as a
                            // replacement.
                            if (!_fieldComments.ContainsCollectionRecord(idKey, idV))
                            {
                                if(_fieldComments.ContainsKey(idKey))
                                {
                                    // The old entry under this key is removed first. The key also
                                    // comes off the removal list; otherwise the final loop would
                                    // delete the value just added for it.
                                    _fieldComments.RemoveInternal(idKey);
                                    itemsToBeRemoved.Remove(idKey);
                                }
                                
                                _fieldComments.AddInternal(idKey, val , idV);                           
                            }
                        }
                        
                        // Whatever is still on the list after the incoming records are processed
                        // is removed from the local dictionary.
                        foreach(var item in itemsToBeRemoved)
                        {
                            _fieldComments.RemoveInternal(item);
                        }

                    }
                    else
                    {
                        // Null comment data from the server empties the local dictionary but keeps
                        // the same proxy instance.
                        _fieldComments.ClearInternal();
                    }
                }
            
                // RotationSymetricalOutline
                if (data.RotationSymetricalOutline != null)
                {
                    // The existing outline proxy is reused and reloaded only when both its OID and
                    // its object type match the incoming data. Example: OID 55 with the same type
                    // refreshes the instance in place, while OID 56 or another type makes it be
                    // replaced.
                    if ((_fieldRotationSymetricalOutline != null) &&
                        (_fieldRotationSymetricalOutline.OID == data.RotationSymetricalOutline.OID) &&
                        ((int)_fieldRotationSymetricalOutline.ObjectType == data.RotationSymetricalOutline.ObjectType_Int))
                    {
                        _fieldRotationSymetricalOutline.LoadData(data.RotationSymetricalOutline);
                    }
                    else
                    {   //We don't know if the assigned object was of the right type so we stay on the safe side.
                        // Otherwise a proxy is obtained or built for the incoming data, parented
                        // to this object and tagged with the outline association id.
                        _fieldRotationSymetricalOutline =
                            ObjectInstanceHelper.GetOrCreateNonserver<RotationSymetricOutlineData, RotationSymetricOutline>(SessionInstance, data.RotationSymetricalOutline, this, AssociationId.SupportPinType_m_spRotationSymetricalOutline, false);
                    }
                }
                else
                {
                    // Without outline data the reference is dropped, so RotationSymetricalOutline
                    // returns null until a later load or create notification supplies one.
                    _fieldRotationSymetricalOutline = null;
                }
            
                // ExternalLinks
                if (_fieldExternalLinks == null)
                {
                    // As with comments, a resource object gets a list proxy without an association
                    // id or handlers; only ordinary objects have their add, remove, clear, swap
                    // and move events routed to the server.
                    if (IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance,this,false,false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance,this,AssociationId.SupportPinType_m_spExternalLinks,false,false );
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
						_fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }
                    
                    if (data.ExternalLinks != null)
                    {
                        foreach (var item in data.ExternalLinks)
                        {
                            // Each link proxy is parented to the list proxy itself, not to this
                            // object as the outline is, and is appended in server order.
                            var newObject = ObjectInstanceHelper.GetOrCreateNonserver<ExternalLinkData, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.SupportPinType_m_spExternalLinks, false);                  
                            _fieldExternalLinks.AddInternal(newObject, -1);
                        }                        
                    }
                }
                else
                {                           
                    if (data.ExternalLinks != null)
                    {                                                
                        // newValues maps positions in the incoming list to link proxies that
                        // already exist locally. Example: three incoming links where positions 0
                        // and 2 are known. Those two proxies are reloaded, a proxy is created for
                        // position 1, and the list becomes [old0, new1, old2].
                        var newValues = CollectionHelper.GetNewIndexesAndObjects<ExternalLinkData, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        // The rebuilt list holds exactly the incoming links, in server order, so
                        // it is sized to their count.
                        var newList = new List<ExternalLink>(data.ExternalLinks.Count);
                        var index = 0;
                        foreach (var item in data.ExternalLinks)
                        {
                            ExternalLink newItem = null;
                            if (newValues.ContainsKey(index))
                            {
                                newItem = newValues[index];
                                newItem.LoadData(item);
                            }
                            else
                            {
                                newItem = ObjectInstanceHelper.GetOrCreateNonserver<ExternalLinkData, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.SupportPinType_m_spExternalLinks, false);                  
                            }
                            newList.Add(newItem);
                            index++;
                        }
                        // SyncInternal makes the list proxy match newList, in its order and
                        // content.
                        _fieldExternalLinks.SyncInternal(newList);
                    }
                    else
                    {
                        // Null link data from the server clears the local list but keeps the proxy
                        // instance.
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                
                // These final steps run only when every step before them succeeded; only then is
                // IsLoaded set back to true.
                UpdateObjectType(ObjectType.SupportPinType);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Reallocates the values of all properties of the Session object.
        /// </summary>
        public override void Reload()
        {
            // Re-reads the object from the server by its current OID and pushes the data through
            // LoadData, so collections are synchronised in place rather than rebuilt. Resource
            // objects already loaded ignore the fresh data because of the guard in LoadData. If
            // the attempts run out, nothing is reloaded.
            var retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        continue;
                    }

                    var data = GetChannel().LoadNi(OID);
                    LoadData(data);
                    
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("SupportPinType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Collection Event Handlers

        /// <summary>	
        /// Begins the "add collection element Comments" transaction.
        /// </summary>			
        private Int32 OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            Int32 newIndex = -1;
            // Unlike the property setters, the collection handlers have no retry loop. A
            // communication error during the server call propagates to the code that edited the
            // collection, and Commit is skipped.
            using(var transaction = new TransactionScope(SessionInstance))
            {
                // CommentsAdd2 is the only handler here that returns a server result, and that
                // value is passed back to the dictionary proxy; every other handler returns -1.
                newIndex = GetChannel().CommentsAdd2(OID, (Int32)args.Key, (String)args.Value);
                transaction.Commit();
            }
            return newIndex;
        }
        
        /// <summary>	
        /// Begins the "remove collection element Comments" transaction.
        /// </summary>			
        private Int32 OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            int newIndex = -1;
            using(var transaction = new TransactionScope(SessionInstance))
            {
                // The entry is removed on the server by its int key; the local value is not sent.
                GetChannel().CommentsRemove(OID, (Int32)args.Key);
                transaction.Commit();
            }
            return newIndex;
        }

        /// <summary>	
        /// Begins the "clear collection Comments" transaction.
        /// </summary>			
        private Int32 OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            var newIndex = -1;
            using(var transaction = new TransactionScope(SessionInstance))
            {
                // One server call clears every comment of this object inside the transaction.
                GetChannel().CommentsClear(OID);
                transaction.Commit();
            }            
            return newIndex;
        }
         
        /// <summary>	
        /// Begins the "add collection element ExternalLinks" transaction.
        /// </summary>			
        private Int32 OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            var newIndex = -1;
            using(var transaction = new TransactionScope(SessionInstance))
            {
                // The link's session is checked before any server call, so a failed check leaves
                // both the server and the transaction uncommitted.
                ValidateObjectSessionInstances(args.Item);
                // The server receives the link's OID, not a position; where it is placed is
                // decided on the server side.
                GetChannel().ExternalLinksAdd(OID  , ((ExternalLink)args.Item).OID);
                transaction.Commit();
            }
            return newIndex;
        }
        /// <summary>	
        /// Begins the "remove collection element ExternalLinks" transaction.
        /// </summary>			
        private Int32 OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            var newIndex = -1;
            using(var transaction = new TransactionScope(SessionInstance))
            {
                // The server removes by position, so the index is looked up in ExternalLinks at
                // the time the event fires; a link not in the list gives IndexOf's -1.
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                transaction.Commit();
            }
            return newIndex;
        }

        /// <summary>	
        /// Begins the "clear collection ExternalLinks" transaction.
        /// </summary>			
        private Int32 OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            var newIndex = -1;
            using(var transaction = new TransactionScope(SessionInstance))
            {
                // One server call clears all external links of this object.
                GetChannel().ExternalLinksClear(OID );
                transaction.Commit();
            }            
            return newIndex;
        }
        
        /// <summary>	
        /// Begins the "Swap collection ExternalLinks" transaction.
        /// </summary>			
        private Int32 OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            var result = -1;
            using(var transaction = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are the two positions to exchange; they are passed to the
                // server unchanged.
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                transaction.Commit();
            }            
            return result;
        }

		/// <summary>	
        /// Begins the "Move collection ExternalLinks" transaction.
        /// </summary>			
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            //This event handler is only called when not using the resource session.
            var result = -1;
            using (var transaction = new TransactionScope(SessionInstance))
            {
				// Value1 and Value2 are passed straight to the server's move call, with the same
				// two-index form as swap.
				GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                transaction.Commit();
            }
            return result;
        }
        #endregion

        #region Properties

        
        /// <summary>	
        /// Get base ResourceID.
        /// Set base ResourceID.
        ///
        /// Base ResourceID, System resource identifier for an original nozzle type (e.g., 412 PP)  or an original feeder type or support pin type on which a user-defined nozzle or a user-defined feeder is based.

        /// </summary>	
        [ DefaultValue (ResourceIDs.Undefined)]
		[Documentation("Base ResourceID, System resource identifier for an original nozzle type (e.g., 412 PP)  or an original feeder type or support pin type on which a user-defined nozzle or a user-defined feeder is based.")]
        [Model(true)]
        public ResourceIDs BaseTypeID
        {
            // Returns the cached value; reading it never contacts the server.
            get { return _fieldBaseTypeID; }
            set 
            {
               // Setters on resource objects are no-ops: they log a warning and return without
               // changing the field or contacting the server.
               if (IsResourceObject)
               {
                   Logger.DoLog("SupportPinType.BaseTypeID: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                   return;
               }          
      
                          // Setting the current value returns before the transaction, so no server
                          // call and no rollback entry are made.
                          if (_fieldBaseTypeID.Equals(value)) 
                return;
             using (var transaction = new TransactionScope(SessionInstance))
             {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        // The server is updated first. If the call throws, the RollbackManager
                        // entry and the local field below are never reached, so local and server
                        // values stay consistent.
                        GetChannel().set_BaseTypeID_Int (OID, (int)value);
                        // The old value is handed to RollbackManager before the field is
                        // overwritten; reversing these steps would record the new value instead.
                        RollbackManager.Set(_fieldBaseTypeID, PropertyId.SupportPinType_BaseTypeID, this);
                        _fieldBaseTypeID = value;
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:ProxyBizTypes.ResourceIDs BaseTypeID: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Commit follows the retry loop, so a successful server set, its rollback record
                // and the local change are committed together.
                transaction.Commit();
             }
            }
        }
            
        /// <summary>	
        /// Get color which will be used to draw the support pin type..
        /// Set color which will be used to draw the support pin type..
        ///
        /// Color which will be used to draw the support pin type.
        /// </summary>	
        [ DefaultValue ((string)null)]
		[Documentation("Color which will be used to draw the support pin type.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            // Returns the colour cached from the last load, set or update notification.
            get { return _fieldColor; }
            set 
            {
               if (IsResourceObject)
               {
                   Logger.DoLog("SupportPinType.Color: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                   return;
               }          
      
                          // Color is a struct, so Equals compares the colour values; an equal
                          // colour skips the server call.
                          if (_fieldColor.Equals(value)) 
                return;
             using (var transaction = new TransactionScope(SessionInstance))
             {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        // Same order as the other setters: server call first, then rollback
                        // record, then local field.
                        GetChannel().set_Color(OID, value);
                        RollbackManager.Set(_fieldColor, PropertyId.SupportPinType_Color, this);
                        _fieldColor = value;
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
             }
            }
        }
            
        /// <summary>	
        /// Get comments.
        ///
        /// Comments
        ///
        /// </summary>	
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[Documentation("Comments")]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, String> Comments
        {
            // Exposes the dictionary built by LoadData. It is null until the first load, and
            // afterwards it stays the same instance across reloads.
            get { return _fieldComments; }
        }
            
        /// <summary>	
        /// Get describes the default value of the tolerance radius of a pin position..
        /// Set describes the default value of the tolerance radius of a pin position..
        ///
        /// Describes the default value of the tolerance radius of a pin position.
        /// </summary>	
        [ DefaultValue (2)]
        [RangeValue(0, 1000)]
		[Documentation("Describes the default value of the tolerance radius of a pin position.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double DefaultRadiusTolerance
        {
            // Returns the cached tolerance; the getter does not refresh it from the server.
            get { return _fieldDefaultRadiusTolerance; }
            set 
            {
               if (IsResourceObject)
               {
                   Logger.DoLog("SupportPinType.DefaultRadiusTolerance: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                   return;
               }          
      
                          // Double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN
                          // over a stored NaN also returns early.
                          if (_fieldDefaultRadiusTolerance.Equals(value)) 
                return;
             using (var transaction = new TransactionScope(SessionInstance))
             {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        // The RangeValue attribute of 0 to 1000 is only metadata here: the setter
                        // sends any double to the server without checking it.
                        GetChannel().set_DefaultRadiusTolerance(OID, (double)value);
                        RollbackManager.Set(_fieldDefaultRadiusTolerance, PropertyId.SupportPinType_DefaultRadiusTolerance, this);
                        _fieldDefaultRadiusTolerance = value;
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:double DefaultRadiusTolerance: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
             }
            }
        }
            
        /// <summary>	
        /// Get describes minimum positioning accuracy of a pin..
        /// Set describes minimum positioning accuracy of a pin..
        ///
        /// Describes minimum positioning accuracy of a pin.
        /// </summary>	
        [ DefaultValue (1)]
        [RangeValue(0, 1000)]
		[Documentation("Describes minimum positioning accuracy of a pin.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MinimumRadiusAccuracy
        {
            // Returns the cached accuracy value.
            get { return _fieldMinimumRadiusAccuracy; }
            set 
            {
               if (IsResourceObject)
               {
                   Logger.DoLog("SupportPinType.MinimumRadiusAccuracy: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                   return;
               }          
      
                          // As with the tolerance, equality uses Double.Equals, so an identical
                          // value, including NaN, causes no server call.
                          if (_fieldMinimumRadiusAccuracy.Equals(value)) 
                return;
             using (var transaction = new TransactionScope(SessionInstance))
             {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        // No range check happens before the value goes to the server; the
                        // RangeValue attribute is not read by this setter.
                        GetChannel().set_MinimumRadiusAccuracy(OID, (double)value);
                        RollbackManager.Set(_fieldMinimumRadiusAccuracy, PropertyId.SupportPinType_MinimumRadiusAccuracy, this);
                        _fieldMinimumRadiusAccuracy = value;
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:double MinimumRadiusAccuracy: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
             }
            }
        }
            
        /// <summary>	
        /// Get rotationSymetricalOutline.
        ///
        /// The interfering rotation symmetric outline of the support pin type. Important for the calculation of collisions between support pins and components on the board.
        ///
        /// </summary>	
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[Documentation("The interfering rotation symmetric outline of the support pin type. Important for the calculation of collisions between support pins and components on the board.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public RotationSymetricOutline RotationSymetricalOutline
        {
            // Read-only from the client side. The instance can be replaced or nulled by LoadData
            // and by notifications, so a caller holding an earlier reference may keep an instance
            // this object no longer points to.
            get { return _fieldRotationSymetricalOutline; }
        } 
 
                    
        /// <summary>	
        /// Get device Id of the support pin, that is used on the station software.
        /// Set device Id of the support pin, that is used on the station software.
        ///
        /// The device Id of the support pin, that is used on the station software
        /// </summary>	
        [ DefaultValue (0)]
		[Documentation("The device Id of the support pin, that is used on the station software")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int StationDeviceId
        {
            // Returns the cached device id.
            get { return _fieldStationDeviceId; }
            set 
            {
               if (IsResourceObject)
               {
                   Logger.DoLog("SupportPinType.StationDeviceId: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                   return;
               }          
      
                          // An unchanged id returns early, so no transaction work follows.
                          if (_fieldStationDeviceId.Equals(value)) 
                return;
             using (var transaction = new TransactionScope(SessionInstance))
             {
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        // The value goes to the server first, then the old one is recorded for
                        // rollback, then the field changes.
                        GetChannel().set_StationDeviceId(OID, value);
                        RollbackManager.Set(_fieldStationDeviceId, PropertyId.SupportPinType_StationDeviceId, this);
                        _fieldStationDeviceId = value;
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:int StationDeviceId: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transaction.Commit();
             }
            }
        }
            
        /// <summary>	
        /// Get externalLinks.
        ///
        /// Collection which contains references to external documents.
        ///
        /// </summary>	
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[Documentation("Collection which contains references to external documents.")]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks
        {
            // Exposes the list proxy built by LoadData; it is null before the first load and keeps
            // its identity across reloads.
            get { return _fieldExternalLinks; }
        }
            
        /// <summary>	
        /// Get isCustomObject.
        /// </summary>	
        [Model(false)]
        public bool IsCustomObject
        {
            get 
            {  
                // Unlike the cached properties, this value is fetched from the server on every
                // read. If the retries are exhausted without a successful call, the initial false
                // is returned.
                var result = false;
                var retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        result = GetChannel().get_IsCustomObject(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:bool IsCustomObject: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return result;
            }
        }
            
        /// <summary>	
        /// Get baseResourceObjectId.
        /// </summary>	
        [Model(false)]
        public ResourceIDs BaseResourceObjectId
        {
            get 
            {  
                // Read from the server on every access. Undefined is returned when no attempt
                // succeeds, so callers cannot tell that case apart from a server answer of
                // Undefined.
                var result = ResourceIDs.Undefined;
                var retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        // The server returns an int and the cast to ResourceIDs does no range
                        // check.
                        result = (ResourceIDs)GetChannel().get_BaseResourceObjectId_Int(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:ProxyBizTypes.ResourceIDs BaseResourceObjectId: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return result;
            }
        }
            
        /// <summary>	
        /// Get pinTipRadius.
        /// </summary>	
        [Model(false)]
        public double PinTipRadius
        {
            get 
            {  
                // Fetched from the server on each read and never cached; 0 is returned when every
                // attempt fails.
                double result = 0;
                var retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        result = (double)GetChannel().get_PinTipRadius(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:double PinTipRadius: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return result;
            }
        }
            
        /// <summary>	
        /// Get maximumInterferingRadius.
        /// </summary>	
        [Model(false)]
        public double MaximumInterferingRadius
        {
            get 
            {  
                // Also a fresh server read on each access, with 0 as the result when all attempts
                // fail.
                double result = 0;
                var retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                             ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                             continue;
                        }
                        result = (double)GetChannel().get_MaximumInterferingRadius(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("SupportPinType:double MaximumInterferingRadius: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return result;
            }
        }
            
        #endregion

        #region Helper Methods
        
        /// <summary>	
        /// returns an instance of the server channel for this type.	
        /// </summary>		
        private ISupportPinType GetChannel()
        {
            // A channel is requested from SessionManager on each call, keyed by the interface name
            // and this proxy's session, so proxies bound to different sessions reach different
            // adapters.
            return (ISupportPinType)SessionManager.GetChannel<ISupportPinType>("ISupportPinType", SessionInstance);
        }
        
        /// <summary>
        /// returns an instance of the server channel for this type.
        /// </summary>
        object IProxy.GetProxy() 
        {
            // The IProxy view hands out the same session-bound channel that the property and
            // collection code uses.
            return GetChannel();
        }
        #endregion

        #region Notification Processing

        /// <summary>	
        /// process Create Notification - add a new object instance to a collection when notified to do so.	
        /// </summary>	
        ///  
		/// <param name="notificationCreate">
        /// notificationCreate. create notfification which contains info about an object instance that was created.  
		/// </param>         
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id in the notification selects which part of this object receives
            // the new sub-object; unknown ids go to the custom hook.
            switch((AssociationId)notificationCreate.AID_Int)
            {
				case AssociationId.SupportPinType_m_spComments:                
                    _fieldComments.ProcessCreateNotification(notificationCreate);                                          
                    break;
            	case AssociationId.SupportPinType_m_spRotationSymetricalOutline:
                    // A create notification fills the outline only when there is none yet or the
                    // current one still has OID 0. An outline with a real OID is left as it is,
                    // and the notification is ignored.
                    if ((_fieldRotationSymetricalOutline == null) || (_fieldRotationSymetricalOutline.OID == 0))
                    {
                        _fieldRotationSymetricalOutline = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<RotationSymetricOutline>(SessionInstance, notificationCreate, this);
                    }
                    break;
				case AssociationId.SupportPinType_m_spExternalLinks:                
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);                                          
                    break;
                default:
                    // Associations not handled here go to OnCustomProcessCreateNotification.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break; 
            }
        }
        
        /// <summary>	
        /// Process delete subobject notification.
        /// </summary>		
        internal override bool ProcessDeleteSubObjectNotification (int nDeleteSubObjectOid)
        {
            // Children are asked in a fixed order: comments, outline, external links, then the
            // custom hook. The first one that claims the OID ends the search with true.
            // _fieldComments and _fieldExternalLinks are dereferenced without a null check, so
            // this expects LoadData to have run.
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            if (_fieldRotationSymetricalOutline != null) 
            {
                if (_fieldRotationSymetricalOutline.OID == nDeleteSubObjectOid)
                {
                    // The outline is detached from the named server parent, when there is one,
                    // before this object drops its reference.
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldRotationSymetricalOutline);    
                    }
                    _fieldRotationSymetricalOutline = null;
                    return true;
                }
            }
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            // Returns false only when no built-in child and no custom handler recognised the
            // deleted OID.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        
        /// <summary>	
        /// Process update notification.
        /// </summary>	
        ///  
		/// <param name="notificationUpdate">
        /// notificationUpdate. Notification object may contain several packets.  
		/// </param>         
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. Each carries its own version, which
            // SetVersionAndUpdate receives along with the property id.
            foreach (var packetData in notificationUpdate.Packets)
            {
                var version = packetData.Version;
                switch ((PropertyId)packetData.PropertyId_Int)
                {
                     case PropertyId.SupportPinType_BaseTypeID:
                        SetVersionAndUpdate<ResourceIDs>(PropertyId.SupportPinType_BaseTypeID, version, ref _fieldBaseTypeID, (ResourceIDs) packetData.NewValue);
                        break;
                     case PropertyId.SupportPinType_Color:
                        // Colour is the one property assigned straight from the packet's
                        // ColorValue, without going through the versioned update.
                        _fieldColor = packetData.ColorValue;
                         break;
                     case PropertyId.SupportPinType_DefaultRadiusTolerance:
                        SetVersionAndUpdate<double>(PropertyId.SupportPinType_DefaultRadiusTolerance, version, ref _fieldDefaultRadiusTolerance, (double) packetData.NewValue);
                        break;
                     case PropertyId.SupportPinType_MinimumRadiusAccuracy:
                        SetVersionAndUpdate<double>(PropertyId.SupportPinType_MinimumRadiusAccuracy, version, ref _fieldMinimumRadiusAccuracy, (double) packetData.NewValue);
                        break;
                     case PropertyId.SupportPinType_RotationSymetricalOutline:
                        // The packet's NewValue is cast to RotationSymetricOutline, so the packet
                        // must carry an outline object for this property.
                        SetVersionAndUpdate<RotationSymetricOutline>(PropertyId.SupportPinType_RotationSymetricalOutline, version, ref _fieldRotationSymetricalOutline, (RotationSymetricOutline)packetData.NewValue);
                        break;
                     case PropertyId.SupportPinType_StationDeviceId:
                        SetVersionAndUpdate<int>(PropertyId.SupportPinType_StationDeviceId, version, ref _fieldStationDeviceId, (int) packetData.NewValue);
                        break;
                    default:
                        // Property ids not listed here, including those of the base class, go to
                        // OnCustomProcessUpdateNotification.
                        OnCustomProcessUpdateNotification(packetData);
                        break;
                }
            }
        }
        #endregion

        #region Recursion

        /// <summary>	
        /// Search for an object of given OID.
        /// </summary>	
        ///		
		/// <param name="nOid">
        /// nOid. OID of object which is searched.  
		/// </param>
        /// <returns>
        /// Returns the object if found, null otherwise
        /// </returns>	
        public override IObject FindObject(int nOid)
        {
            IObject result = null;
            // The start message is logged only when debug logging is on, while the result is
            // logged in finally on every call.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid,ToString());                                                 
            }
            try
            {            
                // Checks this object's OID and then its sub-objects through InternalFindObject.
                result = InternalFindObject(nOid);                                                                                            

            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // finally also runs after the catch rethrows; result is still null then, so "did
                // not find Object" is logged before the exception leaves the method.
                if (result != null)
                {   
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, result.GetType().Name,ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid,ToString());
                }
                
            }
            return result;                                                                                                                  
        }
        
        /// <summary>	
        /// Search for an object of given OID.
        /// </summary>	
        ///		
		/// <param name="nOid">
        /// nOid. OID of object which is searched.  
		/// </param>
        /// <returns>
        /// Returns the object if found, null otherwise
        /// </returns>	
        public override IObject FindObjectDeep(int nOid)
        {
            IObject result = null;          
            if (Logger.IsDebugEnabled) 
            {            
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid,ToString());                                                     
            }         
            try
            {
                // The deep search also matches the collection proxies and the outline by their own
                // OIDs, not only the objects inside them.
                result = InternalFindObjectDeep(nOid);                                                                                          

            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {   
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name,ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid,ToString());
                }
                
            }
            return result;                                                                                                                  
        }
        
        /// <summary>	
        /// Gets the collection of child server objects.
        /// </summary>	
        ///   
		/// <param name="bOnlyIncludeLoaded">
        /// bOnlyIncludeLoaded. if true, only objects which are currently loaded should be included.  
		/// </param>
		/// <param name="nHierarchyLevel">
        /// nHierarchyLevel. Hierarchy level is used to control the maximum recursion depth.  
		/// </param>
		/// <param name="dictServerObjects">
        /// dictServerObjects. Dictionary of server objects to which the new objects are added. The return value of the last call (= the number of objects in the dictionary) is the numbers of the recursion calls. The Key of the dictionary is the OID of the object while the pair is the VersionRecord (at the time the programm created the object) and the level (used to control the maximum recursion depth). The OID pair is applied to prevent eternal recursion if general objects have aggregration where the parent and the referenced object are the same.  
		/// </param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Proxies dictServerObjects)
        {
            // The null check sits before the try, so the finally block, which reads
            // dictServerObjects.Count, never runs with a null dictionary.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());                                               
            }                                                                                 
            try
            {
                // Children add their server objects to the caller's dictionary; nothing is
                // returned, so the count logged in finally is the total after this call.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {                                    
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);                                                                                                                      
            }
        }        
        /// <summary>	
        /// Gets the collection of child subobjects.
        /// </summary>	
        ///   
		/// <param name="childObjects">
        /// childObjects. collection of child objects.  
		/// </param>        
        public  override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Like the server-object walk, a null list is rejected before any traversal starts.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
            try
            {
                 InternalGetChildSubObjects(childObjects);                                  
            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>	
        /// Search for an server object of given OID.
        /// </summary>	
        ///		
        /// <param name="nServerObjectId">
        /// nServerObjectId. OID of server object which is searched.  
        /// </param>
        /// <returns>
        /// Returns the object if found, null otherwise
        /// </returns>	
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId,ToString());                                                 
            }
            try
            {            
                // Searches this object and its children by server object id through
                // InternalFindServerObject.
                result = InternalFindServerObject(nServerObjectId);

            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {   
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name,ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId,ToString());
                }
                
            }
            return result;                                                                                                                  
        }

        /// <summary>	
        /// returns true if object is in hierarchy.
        /// </summary>	
        ///   
		/// <param name="nOid">
        /// nOid. object id.  
		/// </param>
        /// <returns>
        /// Returns true if the object is referenced in the hierarchy, false otherwise
        /// </returns>	
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid,ToString());                                                 
            }
            try
            {
                // Result logging in finally runs on every call, even after an exception, when it
                // logs false.
                result = InternalIsReferencedInHierarchy(nOid);          

            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, result,ToString());                                                 
            }
            return result; 
        }
        #endregion
        
        #region Serialization 
        
        /// <summary>	
        /// Called by serialization engine when deserialization is finished.
        /// </summary>	
        ///    
		/// <param name="sender">
        /// Object instance.  
		/// </param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization (Object sender)
        {            
            //sets the session after deserialization.
            SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
            
            // The session is restored from the static deserialisation session first, because
            // _session and the object cache are needed next. Only resource objects are put in the
            // static object cache; other objects are not cached here. Parents are then re-linked
            // locally, without contacting the server.
            if ((_session != null) && (IsResourceObject))
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            //Recalibrate parents - without the server
            SetParentsAfterDeserialization();
        }
        #endregion

        #region ISupportPinTypeProxy Members

        /// <summary>	
        /// Undo for property changes is executed by the client and forwarded from by the associated ProxyBiz side.		
        /// </summary>	
        ///    
		/// <param name="operation">
        /// operation containing Operands with properyId and value used to perform the undo  
		/// </param>         
        void IUndo.Undo (UndoOperation operation)
        {            
            // Only the first operand is used: it carries the property id and the value to restore.
            var operand = operation[0];
            PropertyId propId = operand.Id;
            object value = operand.Value;
            switch(propId)
            {
                case PropertyId.SupportPinType_BaseTypeID:
                    // The field and the operand swap values, so running Undo twice restores the
                    // change. Example: StationDeviceId is 7 and the operand holds 3; afterwards
                    // the field is 3 and the operand holds 7. Only the local field changes; no
                    // server call and no rollback entry are made.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + value + "].", "Undo");
                    var valBaseTypeID = _fieldBaseTypeID;
                    _fieldBaseTypeID = (ResourceIDs)value;
                    value = valBaseTypeID;
                    break;
                case PropertyId.SupportPinType_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
                    var valColor = _fieldColor;
                    _fieldColor = (System.Drawing.Color)value;
                    value = valColor;
                    break;
                case PropertyId.SupportPinType_DefaultRadiusTolerance:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDefaultRadiusTolerance + "] Orig Value = [" + value + "].", "Undo");
                    var valDefaultRadiusTolerance = _fieldDefaultRadiusTolerance;
                    _fieldDefaultRadiusTolerance = (Double)value;
                    value = valDefaultRadiusTolerance;
                    break;
                case PropertyId.SupportPinType_MinimumRadiusAccuracy:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldMinimumRadiusAccuracy + "] Orig Value = [" + value + "].", "Undo");
                    var valMinimumRadiusAccuracy = _fieldMinimumRadiusAccuracy;
                    _fieldMinimumRadiusAccuracy = (Double)value;
                    value = valMinimumRadiusAccuracy;
                    break;
                case PropertyId.SupportPinType_StationDeviceId:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldStationDeviceId + "] Orig Value = [" + value + "].", "Undo");
                    var valStationDeviceId = _fieldStationDeviceId;
                    _fieldStationDeviceId = (Int32)value;
                    value = valStationDeviceId;
                    break;
                 
                default:
                   // Properties not in this switch, including RotationSymetricalOutline, are
                   // passed to OnCustomUndo, whose return value is written back to the operand.
                   value = OnCustomUndo(propId, value);
                   break;
             }
            // The old local value is written back to the operand so the caller has what is needed
            // to reverse this undo.
            operand.Value = value;
        }        
        #endregion

        #region Implementation of Recursion Functions

        /// <summary>	
        /// Recursive implementation of object find operation.
        /// </summary>	
        ///    
		/// <param name="nOid">
        /// nOid. Id of object which is searched.  
		/// </param>                 
        public override IObject InternalFindObject(int nOid)
        {
            try
            {                                    
                // The object itself matches first; otherwise the search goes to sub-objects
                // through InternalFindSubObject.
                if (OID == nOid)
                {
                    return this;
                }
                //Find SubObjects
                return InternalFindSubObject(nOid);                                                                                                              
            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>	
        /// Recursive implementation of object find operation - deep version finds collection objects too.
        /// </summary>	
        ///    
		/// <param name="nOid">
        /// nOid. Id of object which is searched.  
		/// </param>         
        ///
        public override IObject InternalFindObjectDeep (int nOid)
        {
            try
            {
                IObject result = null;
                if (OID == nOid)
                {
                    return this;                    
                }                                
                //First find SubObjects
                if (_fieldComments != null )
                {
                    // Each child is searched deeply before its own OID is compared, so a matching
                    // object inside the comments proxy is preferred over the proxy itself.
                    // Children are tried in the order comments, outline, external links, then the
                    // custom hook.
                    result = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (result != null) return result;
                    //Check whether the OID is the collection OID
                    if (((IObject)_fieldComments).OID == nOid) return  _fieldComments;
                }
                if (_fieldRotationSymetricalOutline != null)
                {
                    result = ((InternalIObject)_fieldRotationSymetricalOutline).InternalFindObjectDeep(nOid);
                    if (result != null) return result;
                    //Check whether the OID is the collection OID
                    if (((IObject)_fieldRotationSymetricalOutline).OID == nOid) return  _fieldRotationSymetricalOutline;
                }
                if (_fieldExternalLinks != null )
                {
                    result = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (result != null) return result;
                    //Check whether the OID is the collection OID
                    if (((IObject)_fieldExternalLinks).OID == nOid) return  _fieldExternalLinks;
                }                
                
				//Find further SubObjects
                result = OnInternalFindObjectDeep(nOid);
                // Returns the custom hook's result, which is null when no further sub-object
                // matches.
                return result;                        
                    
                
            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }        
        
        /// <summary>	
        /// Recursive implementation of server object find operation.
        /// </summary>	
        ///    
		/// <param name="nServerObjectId">
        /// nServerObjectId. Id of server object which is searched.  
		/// </param>         
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject result = null;
                // Unlike the deep search, the child proxies' own OIDs are never compared here;
                // each child is only asked to search itself for a server object.
                if (OID == nServerObjectId)
                {
                    return this;
                }
                //First find SubObjects (do not recurse because those are no server objects)
                if (_fieldComments != null )
                {
                    result = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (result != null) return result;
                }
                if (_fieldRotationSymetricalOutline != null)
                {
                    result = ((InternalIObject)_fieldRotationSymetricalOutline).InternalFindServerObject(nServerObjectId);
                    if (result != null) return result;
                }
                if (_fieldExternalLinks != null )
                {
                    result = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (result != null) return result;
                }
                //Find further SubObjects
                result = OnInternalFindServerObject(nServerObjectId);
                // When none of the built-in children match, the custom hook decides the result.
                return result;
            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>	
        /// Recursive implementation of server object recursion operation.
        /// </summary>	
        ///     
		/// <param name="bOnlyIncludeLoaded">
        /// bOnlyIncludeLoaded. if true, only objects which are currently loaded should be included.  
		/// </param>
		/// <param name="nHierarchyLevel">
        /// nHierarchyLevel. Hierarchy level is used to control the maximum recursion depth.  
		/// </param>
		/// <param name="dictServerObjects">
        /// dictServerObjects. Dictionary of server objects to which the new objects are added. The return value of the last call (= the number of objects in the dictionary) is the numbers of the recursion calls. The Key of the dictionary is the OID of the object while the pair is the VersionRecord (at the time the programm created the object) and the level (used to control the maximum recursion depth). The OID pair is applied to prevent eternal recursion if general objects have aggregration where the parent and the referenced object are the same.  
		/// </param>         
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Proxies dictServerObjects)
        {
            try
            {
                // nHierarchyLevel is a value parameter, so the increment affects only what this
                // call passes to its children. A caller at level 2 hands level 3 to each child.
                nHierarchyLevel++;
                // Children that are resource objects are skipped, so their server objects are
                // never added to the dictionary.
                if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject)
                {
                    //Note: by definition each ObjectProxy is a collection and therefore GetChildren is called directly
                    ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);                                                               
                }

                if (_fieldRotationSymetricalOutline != null && !((IObject)_fieldRotationSymetricalOutline).IsResourceObject)
                {
                    //Note: by definition each ObjectProxy is a collection and therefore GetChildren is called directly
                    ((InternalIObject)_fieldRotationSymetricalOutline).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);                                                               
                }

                if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject)
                {
                    //Note: by definition each ObjectProxy is a collection and therefore GetChildren is called directly
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);                                                               
                }



                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>	
        /// Recursive implementation of get children operation.
        /// </summary>	
        ///    
		/// <param name="childObjects">
        /// childObjects. List of object to which child objects are added.  
		/// </param>         
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Only children that are neither resource objects nor named objects contribute
                // sub-objects; named children are left out of this list.
                if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject && !((IObject)_fieldComments).IsNamedObject)
                {
                    //Note: by definition each ObjectProxy is a collection and therefore GetChildren is called directly
                    ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);                                                               
                }
                if (_fieldRotationSymetricalOutline != null && !((IObject)_fieldRotationSymetricalOutline).IsResourceObject && !((IObject)_fieldRotationSymetricalOutline).IsNamedObject)
                {
                    //Note: by definition each ObjectProxy is a collection and therefore GetChildren is called directly
                    ((InternalIObject)_fieldRotationSymetricalOutline).InternalGetChildSubObjects(childObjects);                                                               
                }
                if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject && !((IObject)_fieldExternalLinks).IsNamedObject)
                {
                    //Note: by definition each ObjectProxy is a collection and therefore GetChildren is called directly
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);                                                               
                }



                // The custom hook runs after the built-in children, so its additions come last in
                // childObjects.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>	
        /// Recursive implementation of object exists operation.
        /// </summary>	
        ///    
		/// <param name="nOid">
        /// nOid. Id of object which is searched.  
		/// </param>                 
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // True as soon as this object, any object inside a child, or a child proxy's own
                // OID matches. The order is the same as in the deep find, and the custom hook is
                // asked last.
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldComments != null)
                {
                    if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    //Check whether the OID is the collection OID
                    if (((IObject)_fieldComments).OID == nOid) return  true;
                }
                if (_fieldRotationSymetricalOutline != null)
                {
                    if (((InternalIObject)_fieldRotationSymetricalOutline).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    //Check whether the OID is the collection OID
                    if (((IObject)_fieldRotationSymetricalOutline).OID == nOid) return  true;
                }
                if (_fieldExternalLinks != null)
                {
                    if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    //Check whether the OID is the collection OID
                    if (((IObject)_fieldExternalLinks).OID == nOid) return  true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);            
            }
            catch (Exception ex)
            {
                Logger.DoLog("SupportPinType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion
    } // SupportPinType
} // Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
