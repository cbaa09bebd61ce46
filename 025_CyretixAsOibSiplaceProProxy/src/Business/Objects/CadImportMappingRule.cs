/*
 * Client-side proxy for a server-held object whose rule data lives in a Stream sub-object. Its
 * public constructors, Reload, the Stream setter and its operations send work to the server over a
 * channel from GetChannel, and LoadData copies each returned data structure into local state.
 * Nearly all of these calls share one retry loop: it checks whether the service is alive, hands
 * communication and socket failures to ReliableChannelHelper, and logs and rethrows any other
 * exception. LoadData keeps the Comments dictionary, the ExternalLinks list and the Stream in step
 * with server data and wires collection events so local edits go back to the server. Notification
 * handlers, lookup walkers and Undo then read and change those same three fields.
 */
using CadImportMappingRuleClass = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CadImportMappingRule;
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

using ExternalLinkClass = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink;
using StreamWrapperClass = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper;
using NamedObjectBaseClass = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
using ObjectBaseClass = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
// Used to hide compiler warning about obsolete constructors, which need to be kept for backwards compatibility.
#pragma warning disable 612, 618
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    /// <summary>
    /// Proxy for the CadImportMappingRule server object.
    /// The stream contains the mapping rules in a proprietary format.
    /// </summary>
    [Serializable()]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class CadImportMappingRule : ServerObjectBase, IDeserializationCallback, IProxy, IUndo {
        
        // <summary>
        // The Comments. 
        // </summary>
        private DictionaryProxy<System.Int32, string> _fieldComments;
        
        // <summary>
        // Collection which contains references to external documents.
        // </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;
        
        // <summary>
        // The stream contains the mapping rules in a proprietary format.
        // </summary>
        private StreamWrapper _fieldStream;

        /// <summary>
        /// Runs after the runtime has deserialized the object. The session is attached first
        /// because the cache step below reads _session. Only resource objects are put into the
        /// session's static object cache, keyed by their OID.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Binds the object to the session that the deserialization process is using. If that
            // session is null, the cache registration below is skipped.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if ((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Parent links are rebuilt last, after the session is set and any cache registration
            // is done.
            SetParentsAfterDeserialization();
        }
        
        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. 
        /// Please use CadImportMappingRule(ProxyArch.Session session) if
        /// you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadImportMappingRule(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CadImportMappingRule() {
            // Creates a new server object in the folder that GetTempFolder returns for this object
            // type. No session is passed to the base constructor, so SessionInstance is whatever
            // the base parameterless constructor leaves it as. The TransactionScope wraps the
            // whole retry loop, so every attempt belongs to one scope. Commit is reached only when
            // the loop ends without an exception escaping.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                // The retry counter is passed by reference to ReliableChannelHelper, which lets
                // failed attempts move it toward MaxNumberOfRetryAttempts. The loop stops at the
                // break after a successful server call, when the counter reaches the limit, or
                // when an exception leaves the loop. The same pattern is repeated in every
                // retrying member of this class.
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        // When the session is marked dead and is not initializing, this pass only
                        // runs the alive check and then loops again without calling the server.
                        // While the session is initializing, the call is attempted even if the
                        // service is marked dead.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // The temporary folder OID is fetched inside the try on every attempt,
                            // so a communication failure here is retried just like the create
                            // call.
                            int iReply = SessionInstance.GetTempFolder(ObjectServerType.CadImportMappingRule).OID;
                            // The server creates the object and returns its data. LoadData then
                            // settles the OID, caches the proxy and builds the three child fields
                            // from that reply.
                            LoadData(GetChannel().CreateFromFolder(iReply));
                            // A successful round trip marks the service alive again, so later
                            // calls skip the alive check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        // Communication failures go to the helper together with the counter. The
                        // loop then tries again while attempts remain.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        // Any other exception is logged with this constructor's signature and
                        // rethrown unchanged. That ends the loop and skips Commit.
                        Logger.DoLog("CadImportMappingRule(): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        
        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. 
        /// Please use 
        /// CadImportMappingRuleProxyBiz.Folder
        ///  folder, ProxyArch.Session session) if
        /// you are connecting to more than one adapter.
        /// </summary>
        /// <param name="folder">Determines the Folder where the item should be created.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadImportMappingRuleProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CadImportMappingRule(Folder folder) {
            // Uses the same retry loop as the parameterless form but creates the object inside the
            // given folder, using folder.OID directly. A null folder throws NullReferenceException
            // inside the try, and the general catch logs and rethrows it.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        
        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. 
        /// Please use CadImportMappingRule(string strName,string strUserText, ProxyArch.Session session) if
        /// you are connecting to more than one adapter.
        /// </summary>
        /// <param name="strName">The name of the object, (used to identify the object)</param>
        /// <param name="strUserText">The user text (not unique and can be null or zero length)</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadImportMappingRule(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CadImportMappingRule(string strName, string strUserText) {
            // Creates the object in the type's temporary folder. The name and user text travel in
            // the same server call as the creation. The user text may be null or empty.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            int iReply = SessionInstance.GetTempFolder(ObjectServerType.CadImportMappingRule).OID;
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(iReply, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(string strName,string strUserText): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        
        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. 
        /// Please use CadImportMappingRule(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if
        /// you are connecting to more than one adapter.
        /// </summary>
        /// <param name="folder">Determines the Folder where the item should be created.</param>
        /// <param name="strName">The name of the object, (used to identify the object)</param>
        /// <param name="strUserText">The user text (not unique and can be null or zero length)</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadImportMappingRule(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CadImportMappingRule(Folder folder, string strName, string strUserText) {
            // Creates the object in the given folder and sets its name and user text in one server
            // call. This constructor runs without an explicit session, like the other constructors
            // that take no session argument.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        
        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. 
        /// Please use CadImportMappingRule(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if
        /// you are connecting to more than one adapter.
        /// </summary>
        /// <param name="folder">Determines the Folder where the item should be created.</param>
        /// <param name="strName">The name of the object, (used to identify the object)</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CadImportMappingRule(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CadImportMappingRule(Folder folder, string strName) {
            // Creates the object in the given folder with only a name, through
            // CreateFromFolderWithName. No user text is sent.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        /// <summary>
        /// Session-aware counterpart of the parameterless constructor. The session goes to the base
        /// constructor first, so the retry loop, GetTempFolder and the channel lookup all use this
        /// session rather than a default one.
        /// </summary>
        public CadImportMappingRule(Session session) : 
                base(session) 
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            int iReply = SessionInstance.GetTempFolder(ObjectServerType.CadImportMappingRule).OID;
                            LoadData(GetChannel().CreateFromFolder(iReply));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        /// <summary>
        /// Session-aware form of the folder constructor. The object is created in folder.OID under
        /// the given session.
        /// </summary>
        public CadImportMappingRule(Folder folder, Session session) : 
                base(session) 
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        /// <summary>
        /// Session-aware form that creates the object with a name and user text in the temporary
        /// folder of this session.
        /// </summary>
        public CadImportMappingRule(string strName, string strUserText, Session session) : 
                base(session) 
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            int iReply = SessionInstance.GetTempFolder(ObjectServerType.CadImportMappingRule).OID;
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(iReply, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        /// <summary>
        /// Session-aware form that creates the object with a name and user text in the given
        /// folder.
        /// </summary>
        public CadImportMappingRule(Folder folder, string strName, string strUserText, Session session) : 
                base(session) 
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        /// <summary>
        /// Session-aware form that creates a named object in the given folder.
        /// </summary>
        public CadImportMappingRule(Folder folder, string strName, Session session) : 
                base(session) 
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                int retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try 
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException commEx) 
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("CadImportMappingRule(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error ,e );
                        throw ;
                    }
                }
                transactionScope.Commit();
            } 
        }
        
        /// <summary>
        /// Wraps an existing server object by OID without creating anything. Load(int) retries the
        /// fetch but, unlike the creating constructors, opens no TransactionScope.
        /// </summary>
        internal CadImportMappingRule(int nOid, Session session) : 
                base(session) 
        {
            Load(nOid);
        }
        
        /// <summary>
        /// Wraps an existing server object found by its path string. The path is passed to LoadNi
        /// as is.
        /// </summary>
        internal CadImportMappingRule(string strPath, Session session) : 
                base(session) 
        {
            Load(strPath);
        }
        
        /// <summary>
        /// Builds the proxy from data that was already fetched, so this constructor makes no server
        /// call.
        /// </summary>
        internal CadImportMappingRule(CadImportMappingRuleClass data, Session session) : 
                base(session) 
        {
            LoadData(data);
        }
        
        /// <summary>
        /// Accepts the named-object base type and casts it. Data of any other runtime type throws
        /// InvalidCastException. Null passes the cast and then fails when LoadData reads its OID.
        /// </summary>
        internal CadImportMappingRule(NamedObjectBaseClass data, Session session) : base(session) 
        {
            LoadData((CadImportMappingRuleClass)data);
        }
        
        /// <summary>
        /// Fetches the object's data by OID through LoadNi and hands it to LoadData, inside the
        /// shared retry loop.
        /// </summary>
        private void Load(int nOid) 
        {
            int retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
            {
                try 
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    }
                    else
                    {
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch (Exception e) {
                    Logger.DoLog("CadImportMappingRule.Load(int nOid): Got exception!", Logger.LogLevel.Error ,e );
                    throw ;
                }
            }
        } 
        
        /// <summary>
        /// Same as Load(int), but the server locates the object by path.
        /// </summary>
        private void Load(string strPath) 
        {
            int retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
            {
                try
                { 
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    }
                    else
                    {
                        LoadData(GetChannel().LoadNi(strPath));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch (Exception e) {
                    Logger.DoLog("CadImportMappingRule.Load(string strPath): Got exception!", Logger.LogLevel.Error ,e );
                    throw ;
                }
            }
        } 
        /// <summary>
        /// Override that takes the common base data type. Input that is null or not this object's
        /// data type is ignored rather than thrown.
        /// </summary>
        internal override void LoadDataFromBase(ObjectBaseClass data) 
        {
            CadImportMappingRuleClass structure = data as CadImportMappingRuleClass;
            if (structure != null)
            {
                LoadData(structure);
            }
        }
        
        /// <summary>
        /// Copies one server data structure into this proxy under LockObject, so loads of the same
        /// proxy run one at a time. Order matters: the OID is settled and the proxy registered in
        /// the named-object cache before base.LoadData runs and before the child fields are built.
        /// IsLoaded becomes true only at the very end, so an exception part-way leaves the object
        /// marked not loaded.
        /// </summary>
        internal void LoadData(CadImportMappingRuleClass data) {
            lock (LockObject) {
                Logger.DoLog("Loading CadImportMappingRule with OID: {0}", data.OID);
                // A resource object loads once. After its first complete load, later calls,
                // including those from Reload, return here and leave its state untouched. Other
                // objects are reloaded in full each time.
                if (IsLoaded && IsResourceObject ) return;
                // Cleared before any field changes, so during a reload the object reports itself
                // as not loaded until the final step.
                this.IsLoaded = false;
                // A negative OID is replaced with the session's mapped value when one exists. For
                // example, if MapOids maps -3 to 1207, data.OID becomes 1207 before SetOid. The
                // passed data object itself is modified. A negative OID with no mapping is kept
                // unchanged.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                       data.OID =  this.SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // The proxy is registered under the final, possibly remapped OID, so lookups by
                // that OID find this instance.
                SessionInstance.ObjectCache.AddNamedObject(this.OID, this);
                base.LoadData(data);
            
                // First load: the dictionary is created here and never replaced later. Later loads
                // take the else branch and update it in place, so any reference a caller holds to
                // Comments stays valid across reloads.
                if (_fieldComments == null) 
                {
                    List<bool> listItem0 = new List<bool>();
                    listItem0.Add(false);
                    // A resource object gets a dictionary with no association id and no event
                    // handlers, so edits to it make no server calls through this class. Other
                    // objects subscribe Adding, Removing and Clearing to the handlers that forward
                    // each change to the server.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<System.Int32, string>(SessionInstance, this, false, listItem0);
                    }
                    else 
                    {
                        _fieldComments = new DictionaryProxy<System.Int32, string>(SessionInstance, this, AssociationId.CadImportMappingRule_m_spComments, false, listItem0);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                    // Each Comments_CR entry maps a key to a pair of creator id and text. For
                    // example, an entry 5 → (12, "Top side") adds key 5 with text "Top side" and
                    // creator id 12. When Comments_CR is null on first load, the dictionary is
                    // simply left empty.
                    if (data.Comments_CR != null) {
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> kvpDictionaryTemp in data.Comments_CR) {
                            int keyValue = kvpDictionaryTemp.Key;
                            int dictionaryItem_key = keyValue;
                            string itemValue = kvpDictionaryTemp.Value.Value;
                            int valueCreatorId = kvpDictionaryTemp.Value.Key;
                            string dictionaryItem_value = itemValue;
                                    _fieldComments.AddInternal(dictionaryItem_key, dictionaryItem_value, valueCreatorId);
                        }
                    }
                }
                else {
                    if (data.Comments_CR != null) {
                        // On reload the dictionary is reconciled rather than rebuilt. The helper
                        // supplies a list of keys to delete, and that list is applied only after
                        // every incoming record has been processed.
                        List<int> listKeyToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string, System.Int32, string, System.Int32>(ref _fieldComments, data.Comments_CR);
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> kvpDictionaryTemp in data.Comments_CR) {
                            int keyValue = kvpDictionaryTemp.Key;
                            int dictionaryItem_key = keyValue;
                            string itemValue = kvpDictionaryTemp.Value.Value;
                            int valueCreatorId = kvpDictionaryTemp.Value.Key;
                            string dictionaryItem_value = itemValue;
                            // If a record with the same key and creator id is already present, it
                            // is left alone. Otherwise any entry under that key is replaced. For
                            // example, for key 4 held with creator 10 and arriving with creator
                            // 11, key 4 is removed, dropped from the pending list if it is there,
                            // then re-added with creator 11. Dropping it from the list matters,
                            // because the final loop would otherwise delete the entry just added.
                            if (!_fieldComments.ContainsCollectionRecord(dictionaryItem_key, valueCreatorId)) {
                                if (_fieldComments.ContainsKey(dictionaryItem_key)) {
                                    _fieldComments.RemoveInternal(dictionaryItem_key);
                                    listKeyToBeRemoved.Remove(dictionaryItem_key);
                                }
                                _fieldComments.AddInternal(dictionaryItem_key, dictionaryItem_value, valueCreatorId);
                            }
                        }
                        // Pending deletions run after all additions, so only keys that are still
                        // listed are removed.
                        foreach (System.Int32 keyItem in listKeyToBeRemoved) {
                            _fieldComments.RemoveInternal(keyItem);
                        }
                    }
                    else {
                        // Clear language fields collection.
                        _fieldComments.ClearInternal();
                    }
                }
                // Same creation pattern as Comments. Resource objects get an unwired list. Other
                // objects get a list tied to the ExternalLinks association, whose Adding,
                // Removing, Clearing, Swapping and Moving events are forwarded to the server by
                // the handlers below.
                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else 
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.CadImportMappingRule_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }
                    if (data.ExternalLinks != null) 
                    {
                        foreach (ExternalLinkClass nested in data.ExternalLinks) 
                        {
                            // Each incoming link is looked up or created as a non-server proxy
                            // bound to this list and association, then appended in the order the
                            // server sent it.
                            ExternalLink nestedTemp = ObjectInstanceHelper.GetOrCreateNonserver<ExternalLinkClass, ExternalLink>(SessionInstance, nested, _fieldExternalLinks, AssociationId.CadImportMappingRule_m_spExternalLinks);
                            _fieldExternalLinks.AddInternal(nestedTemp, -1);
                        }
                    }
                }
                else 
                {
                    // Collection exists already.
                    if (data.ExternalLinks != null) 
                    {
                        // Reload path: the helper maps positions in the incoming list to link
                        // proxies that already exist here. A position found in that map reuses its
                        // proxy and refreshes it in place; any other position gets a proxy from
                        // GetOrCreateNonserver. For example, with three incoming links where only
                        // positions 0 and 2 are in the map, those two proxies are reloaded and
                        // position 1 gets a proxy from the helper.
                        Dictionary<int, ExternalLink> dictNewIndexes = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);
                        // listSync collects the final proxies in incoming order. Its capacity is
                        // preset to the incoming count.
                        List<ExternalLink> listSync = new List<ExternalLink>(data.ExternalLinks.Count);
                        int i = 0;
                        foreach (ExternalLinkClass nested in data.ExternalLinks)
                        {
                            ExternalLink nestedStructure = null;
                            if (dictNewIndexes.ContainsKey(i)) 
                            {
                                nestedStructure = dictNewIndexes[i];
                                nestedStructure.LoadData(nested);
                            }
                            else
                            {
                                nestedStructure = ObjectInstanceHelper.GetOrCreateNonserver<ExternalLinkClass, ExternalLink>(SessionInstance, nested, _fieldExternalLinks, AssociationId.CadImportMappingRule_m_spExternalLinks);
                            }
                            listSync.Add(nestedStructure);
                            // i advances on every item, matched or not, so it always equals the
                            // item's position in data.ExternalLinks and lines up with the helper's
                            // keys.
                            i++;
                        }
                        // The complete ordered list is passed in one call after the loop, once
                        // every position has a proxy.
                        _fieldExternalLinks.SyncInternal(listSync);
                    }
                    else
                    {
                        // A null incoming list on reload empties the local list.
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                // The existing stream proxy is kept and refreshed only when both its OID and its
                // object type match the incoming data. Any mismatch gets a proxy through
                // GetOrCreateNonserver with this object as owner. Null incoming data clears the
                // local reference.
                if (data.Stream != null)
                {
                    if (_fieldStream != null && _fieldStream.OID == data.Stream.OID && (int)this._fieldStream.ObjectType == data.Stream.ObjectType_Int)
                    {
                        _fieldStream.LoadData(data.Stream);
                    }
                    else
                    {
                         _fieldStream = ObjectInstanceHelper.GetOrCreateNonserver<StreamWrapperClass, StreamWrapper>(SessionInstance, data.Stream, this, AssociationId.CadImportMappingRule_m_spStream);
                    }
                }
                else
                {
                    _fieldStream = null;
                }
                // The object type is set after all fields are filled. OnLoadDataComplete sees the
                // finished state before IsLoaded is set.
                UpdateObjectType(Proxy.Types.ObjectType.CadImportMappingRule);
                OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
         }

         /// <summary>
         /// See IObject.Reload().
         /// </summary>  
         public override void Reload()
         {
             // Fetches fresh data by this proxy's OID and passes it to LoadData. For a resource
             // object that is already loaded, LoadData returns early, so the server is contacted
             // but local state stays as it was. Unlike the Stream setter and the creating
             // constructors, this method opens no TransactionScope.
             int retryAttempts = 0;
             while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) 
             {
                 try
                 {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                     }
                     else
                     {

                         CadImportMappingRuleClass structureReload = GetChannel().LoadNi(this.OID);
                         LoadData(structureReload);
                         SessionInstance.IsServiceAlive = true;
                         break;
                     }
                 }
                 catch (System.ServiceModel.CommunicationException commEx)
                 {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                 }
                 catch (SocketException sockEx)
                 {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                 }
                 catch (Exception e)
                 {
                     Logger.DoLog("CadImportMappingRule.Reload(): Got exception!", Logger.LogLevel.Error, e);
                     throw;
                 }
             }
         }

         /// <summary>
         /// Subscribed to the Comments dictionary's Adding event. The key and value are cast from
         /// the event arguments and sent with this object's OID, and the server's reply is
         /// returned; every other handler in this class returns -1. Each handler opens its own
         /// TransactionScope and makes a single call with no retry loop, so a communication failure
         /// propagates out of the handler.
         /// </summary>
         private int OnCommentsAdding(
                  object sender,
                  DictionaryChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                iReply = GetChannel().CommentsAdd2(this.OID, (int)args.Key, (string)args.Value);
                transactionScope.Commit();
            }
            return iReply;
         }
         
         /// <summary>
         /// Sends only this object's OID and the removed key; the text of the entry is not part of
         /// the call.
         /// </summary>
         private int OnCommentsRemoving(
                  object sender,
                  DictionaryChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                GetChannel().CommentsRemove(this.OID, (int)args.Key);
                transactionScope.Commit();
            }
            return iReply;
         }
         
         /// <summary>
         /// One call clears every comment stored for this OID on the server.
         /// </summary>
         private int OnCommentsClearing(
                  object sender,
                  DictionaryChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                GetChannel().CommentsClear(this.OID);
                transactionScope.Commit();
            }
            return iReply;
         }
         /// <summary>
         /// The added link is checked against this object's session before the server call. Only
         /// the link's OID is sent.
         /// </summary>
         private int OnExternalLinksAdding(
                  object sender,
                  ListChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(this.OID, ((ExternalLink)args.Item).OID);
                transactionScope.Commit();
            }
            return iReply;
         }
         
         /// <summary>
         /// The server is told the link's position, not its OID. The position comes from IndexOf on
         /// ExternalLinks at the moment the event is raised, so the result depends on the link
         /// still being in the list at that point.
         /// </summary>
         private int OnExternalLinksRemoving(
                  object sender,
                  ListChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                GetChannel().ExternalLinksRemove(this.OID, this.ExternalLinks.IndexOf((ExternalLink)args.Item));
                transactionScope.Commit();
            }
            return iReply;
         }
         
         /// <summary>
         /// One call clears all external links of this OID on the server.
         /// </summary>
         private int OnExternalLinksClearing(
                  object sender,
                  ListChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                GetChannel().ExternalLinksClear(this.OID);
                transactionScope.Commit();
            }
            return iReply;
         }
         
         /// <summary>
         /// Value1 and Value2 from the event arguments are forwarded unchanged and in the same
         /// order.
         /// </summary>
         private int OnExternalLinksSwapping(
                  object sender,
                  ListChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                GetChannel().ExternalLinksSwap(this.OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return iReply;
         }
         
         /// <summary>
         /// As with swapping, Value1 and Value2 are passed through unchanged; their order
         /// determines the move the server performs.
         /// </summary>
         private int OnExternalLinksMoving(
                  object sender,
                  ListChangeArgs args
         ) {
            int iReply = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                GetChannel().ExternalLinksMove(this.OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return iReply;
         }

       
        /// <summary>
        /// Read-only accessor for the dictionary built in LoadData. It is null until the first load
        /// and the same instance afterwards. The attributes record it as a collection with an int
        /// key part and a string value part.
        /// </summary>
        [PropertyStereoType(PropertyType.Collection)]
        [Model(true)]
        [Documentation("Comments")]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public DictionaryProxy<System.Int32, string> Comments 
        {
            get {
                return _fieldComments;
            }
        }
        
        /// <summary>
        /// Read-only accessor for the list built in LoadData. It is null until the first load, and
        /// later loads sync the same instance rather than replacing it.
        /// </summary>
        [PropertyStereoType(PropertyType.Collection)]
        [Model(true)]
        [Documentation("Collection which contains references to external documents.")]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ListProxy<ExternalLink> ExternalLinks 
        {
            get {
                return _fieldExternalLinks;
            }
        }
        
        /// <summary>
        /// Aggregate sub-object that holds the rule data. Reading returns the local field. Setting
        /// changes the server first and then the local state, inside a TransactionScope and the
        /// usual retry loop.
        /// </summary>
        [PropertyStereoType(PropertyType.Aggregate)]
        [Model(true)]
        [Documentation("The stream contains the mapping rules in a proprietary format.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public StreamWrapper Stream
        {
            get
            {
                return _fieldStream;
            }
            set
            {
                // Assigning a stream equal to the current one returns before any server call. When
                // the current stream is null, nothing is compared, so assigning null to a null
                // stream still sends a null value to the server.
                if ((_fieldStream != null) && _fieldStream.Equals(value))
                    return;
                // Checks the new stream against this object's session before the transaction
                // opens; this call also receives null when the stream is being cleared.
                ValidateObjectSessionInstances(value);
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {

                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // The explicit continue starts the next pass after the alive
                                // check, which has the same effect as skipping the else branch in
                                // the other retry loops.
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts); continue;
                            }
                            else
                            {
                                // The old stream is detached from the sub-object cache and from
                                // its parent only when a different instance is being assigned.
                                if ((_fieldStream != null) && (!object.ReferenceEquals(_fieldStream, value)))
                                {
                                    _fieldStream.RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                if (value != null)
                                {
                                    // Order: the server is updated first, then RollbackManager
                                    // records the previous stream, which is still in _fieldStream
                                    // at that point. Only then is the field replaced, given this
                                    // object as parent and added to the sub-object cache. Moving
                                    // the Set call after the assignment would record the new value
                                    // instead of the old one.
                                    GetChannel().set_Stream(this.OID, value.OID);
                                    RollbackManager.Set(_fieldStream, PropertyId.CadImportMappingRule_Stream, this);
                                    _fieldStream = value;
                                    _fieldStream.SetParent(this);
                                    _fieldStream.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    // Clearing follows the same order with a null server value.
                                    // Afterwards there is no stream left to attach.
                                    GetChannel().set_Stream(this.OID,  null);
                                    RollbackManager.Set(_fieldStream, PropertyId.CadImportMappingRule_Stream, this);
                                    _fieldStream = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("CadImportMappingRule:ProxyBiz.StreamWrapper Stream: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        
         /// <summary>
         /// Populate the Rules from Stream.
         /// </summary>
         /// <returns>Returns true if Rules were read from the Stream.</returns>
         public bool PopulateRules()
         {
             // Asks the server to populate rules for this OID and returns its boolean reply. The
             // retry loop catches only communication and socket errors. Anything else reaches the
             // outer catch, which logs and rethrows. If the attempts run out without a reply,
             // socketReply keeps its initial false and that value is returned.
             try
             {
                 bool iReply = false;
                 bool socketReply = false;
                 using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                 {
                     int retryAttempts = 0;
                     while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                             {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                             }
                             else
                             {
                                 socketReply = GetChannel().PopulateRules(this.OID);
                                 SessionInstance.IsServiceAlive = true;
                                 break;
                             }
                         }
                         catch (System.ServiceModel.CommunicationException commEx)
                         {
                             ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                         }
                         catch (SocketException sockEx)
                         {
                             ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                         }
                     }
                     iReply = socketReply;
                     transactionScope.Commit();
                 }
                 #region Business Rule Validation using IBusinessRuleValidator
                 // The check hook receives the server reply. As defined below, it returns the
                 // reply unchanged.
                 iReply = OnPopulateRulesBusinessRuleCheck(iReply);
                 #endregion
                 return iReply;
             }
             catch (Exception e)
             {
                 Logger.DoLog("CadImportMappingRule.PopulateRules(): Got exception!", Logger.LogLevel.Error, e);
                 throw;
             }
         }       

         /// <summary>
         /// Gets the ComponentShapeName for TemplateCompPackage associated with a ComponentShape which Matches 
         /// Some value passed to the Method.
         /// </summary>
         /// <param name="strValueToCompareForMatch"></param>
         /// <returns>The Value of ComponentShapeName which matches the  </returns>
         public string GetMatchedComponentShapeName(string strValueToCompareForMatch)
         {
             // Sends the given text with this OID and returns the name the server reports as
             // matching. The argument is passed through unchanged. If no attempt succeeds,
             // socketReply stays null and null is returned. Non-communication exceptions are
             // logged and rethrown by the outer catch.
             try
             {

                 string iPreReply = strValueToCompareForMatch;
                 string iReply = null;
                 string socketReply = null;
                 using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                 {
                     int retryAttempts = 0;
                     while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                             {
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                             }
                             else
                             {
                                 socketReply = GetChannel().GetMatchedComponentShapeName(this.OID, iPreReply);
                                 SessionInstance.IsServiceAlive = true;
                                 break;
                             }
                         }
                         catch (System.ServiceModel.CommunicationException commEx)
                         {
                             ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                         }
                         catch (SocketException sockEx)
                         {
                             ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                         }
                     }
                     iReply = socketReply;
                     transactionScope.Commit();
                 }
                 #region Business Rule Validation using IBusinessRuleValidator
                 // The hook receives both the reply and the original argument and, as defined
                 // below, returns the reply unchanged.
                 iReply = OnGetMatchedComponentShapeNameBusinessRuleCheck(iReply, strValueToCompareForMatch);
                 #endregion
                 return iReply;
             }
             catch (Exception e)
             {
                 Logger.DoLog("CadImportMappingRule.GetMatchedComponentShapeName(): Got exception!", Logger.LogLevel.Error, e);
                 throw;
             }
         }       
         /// <summary>
         /// Asks SessionManager for a channel typed to this object's service contract, keyed by the
         /// contract name and the current session. The channel is not stored in a field; every
         /// server request asks for it again.
         /// </summary>
         private ICadImportMappingRule GetChannel()
         {
             return SessionManager.GetChannel<ICadImportMappingRule>("ICadImportMappingRule", SessionInstance);
         }
         
         /// <summary>
         /// IProxy callers get the same channel object that GetChannel returns.
         /// </summary>
         object IProxy.GetProxy()
         {
             return GetChannel();
         }
         
         /// <summary>
         /// Dispatches a server notification that a sub-object was created, by its association id.
         /// Comments and ExternalLinks notifications go to those collections. A stream notification
         /// creates a proxy only when there is none or the current one has OID 0, so an existing
         /// stream with a nonzero OID is kept. Unknown association ids go to the custom hook.
         /// </summary>
         internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) 
         {
             switch ((AssociationId)notificationCreate.AID_Int) 
             {
             case AssociationId.CadImportMappingRule_m_spComments:
                 _fieldComments.ProcessCreateNotification(notificationCreate);
                 break;
             case AssociationId.CadImportMappingRule_m_spExternalLinks:
                 _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                 break;
             case AssociationId.CadImportMappingRule_m_spStream:
                 if ((_fieldStream == null) || (_fieldStream.OID == 0))
                 {
                     _fieldStream = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StreamWrapper>(SessionInstance, notificationCreate, this);
                 }
                 break;
             default:
                 OnCustomProcessCreateNotification(notificationCreate);
                 break;
             }
         }
         
         /// <summary>
         /// Offers the deleted OID first to Comments, then to ExternalLinks, and stops at the first
         /// that reports it handled. A match on the stream's OID removes the stream from
         /// ServerParentNamed, when there is one, and clears the field. Only when nothing matches
         /// does the custom hook decide the result.
         /// </summary>
         internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
             if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                 return true;
             }
             if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                 return true;
             }
             if (_fieldStream != null)
             {
                if (_fieldStream.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null) 
                    {
                        ServerParentNamed.RemoveSubObject(_fieldStream);
                    }
                    _fieldStream = null;
                    return true;
                }
             }
             return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
         }
         
         /// <summary>
         /// Applies each packet in order. Stream changes go through SetVersionAndUpdate with the
         /// packet's version, which receives the field by reference and so can replace it. Other
         /// property ids go to the custom hook one packet at a time.
         /// </summary>
         internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) 
         {
             foreach (NotificationUpdatePacket packet in notificationUpdate.Packets) 
             {
                 int iVersion = packet.Version;
                 PropertyId  iPropertyId = (PropertyId)packet.PropertyId_Int;
                 switch ((PropertyId)(iPropertyId)) 
                 {
                 case PropertyId.CadImportMappingRule_Stream:
                     SetVersionAndUpdate<StreamWrapper>(PropertyId.CadImportMappingRule_Stream, iVersion, ref _fieldStream, (StreamWrapper)packet.NewValue);
                     break;
                 default :
                 	OnCustomProcessUpdateNotification(packet);
                 	break;
                 }
             }
         }
         
         /// <summary>
         /// Logging wrapper around InternalFindObject. The start message is written only when debug
         /// logging is on, but the finally block logs the outcome on every call. If an exception is
         /// rethrown, iReply is still null there, so the log records that nothing was found.
         /// </summary>
         public override IObject FindObject(int nOid) {
            IObject iReply = null;
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
            }
            try 
            {
                iReply = InternalFindObject(nOid);
            }
            catch (Exception e) 
            {
                Logger.DoLog("CadImportMappingRule.FindObject(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
            }
            finally
            {
                if (iReply != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, iReply.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
                }
            }
            return iReply;
        }
         
        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep, with the same pattern: debug-only start
        /// message, an outcome logged in finally, and exceptions logged and rethrown.
        /// </summary>
        public override IObject FindObjectDeep(int nOid) {
            IObject iReply = null;
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
            }
            try 
            {
                iReply = InternalFindObjectDeep(nOid);
            }
            catch (Exception e) 
            {
                Logger.DoLog("CadImportMappingRule.FindObjectDeep(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
            }
            finally
            {
               if (iReply != null)
               {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, iReply.GetType().Name, this.ToString());
               }
               else
               {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
               }
            }
            return iReply;
        }
         
        /// <summary>
        /// Collects server objects below this one into the caller's dictionary, starting from the
        /// caller's hierarchy level.
        /// </summary>
        public override void GetChildServerObjects(
                 bool bOnlyIncludeLoaded, 
                 int nHierarchyLevel, 
                 Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The dictionary is checked for null before anything else, because the finally block
            // reads its Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
            }
            try 
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
            }
            catch (Exception e) 
            {
                Logger.DoLog("CadImportMappingRule.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
            }  
            finally 
            {
                 // The logged count is the size of the whole dictionary, so it includes entries
                 // that were already there before this call.
                 Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(),dictServerObjects.Count);
             }
        }      
         
        /// <summary>
        /// Collects the sub-objects of children that are neither resource nor named objects into
        /// the caller's list. A null list is rejected with ArgumentNullException before any work.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try 
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e) 
            {
                Logger.DoLog("CadImportMappingRule.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
            }
        }
         
        /// <summary>
        /// Logging wrapper around InternalFindServerObject, with the same debug-only start message
        /// and an outcome logged in finally.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId) {
            IObject iReply = null;
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
            }
            try 
            {
                iReply = InternalFindServerObject(nServerObjectId);
             }
             catch (Exception e) 
             {
                Logger.DoLog("CadImportMappingRule.FindServerObject(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
             finally
             {
                if (iReply != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, iReply.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
                }
             }
             return iReply;
         }
        
        /// <summary>
        /// Logs the boolean result from its finally block. If an exception is rethrown, the logged
        /// value is still false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid) {
             bool bIsReferenced = false;
             if (Logger.IsDebugEnabled) 
             {
                 Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
             }
             try 
             {
                bIsReferenced = InternalIsReferencedInHierarchy(nOid);
             }
             catch (Exception e) 
             {
                Logger.DoLog("CadImportMappingRule.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
             finally 
             {
                 Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid , bIsReferenced, this.ToString());
             }
             return bIsReferenced;
         }
         
         /// <summary>
         /// Reverses a Stream change recorded by the setter; only the first property in the
         /// operation is read. The current field and the stored value are swapped. For example,
         /// with S2 current and S1 stored, the field becomes S1 and the undo entry is left holding
         /// S2, so applying the same operation again swaps them back.
         /// </summary>
         void IUndo.Undo(UndoOperation operation) 
         {
            UndoProperty undoProperty = operation[0];
            PropertyId  iPropertyId = undoProperty.Id;
            object objValue = undoProperty.Value;
            switch ((PropertyId)(iPropertyId)) 
            {
             case PropertyId.CadImportMappingRule_Stream:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + iPropertyId + "] Value ] [" + _fieldStream + "] Orig Value = [" + objValue + "].", "Undo");
                // The outgoing stream is detached only when it is a different instance from the
                // one being restored.
                if ((_fieldStream != null) && (!object.ReferenceEquals(_fieldStream, (StreamWrapper)objValue)))
                {
                    this._fieldStream.RemoveFromSubObjectCacheAndSetParentNull();
                }
                StreamWrapper propCadImportMappingRule_StreamTemp = _fieldStream;
                _fieldStream = (StreamWrapper)objValue;
                // The restored stream, if there is one, gets this object as parent and is added
                // back to the sub-object cache, matching what the setter does.
                if (_fieldStream != null)
                {
                    this._fieldStream.SetParent(this);
                    _fieldStream.AddToServerObjectSubObjectCache(this);
                }
                objValue = propCadImportMappingRule_StreamTemp;
                break;
            default:
            	// Properties other than Stream are handled by OnCustomUndo, and its return value
            	// is stored back in the same way.
            	objValue = OnCustomUndo(iPropertyId, objValue);
            	break;
             }
             // Writing the previous current value back into the entry is what lets the operation
             // be replayed in the opposite direction.
             undoProperty.Value = objValue;
         }

        /// <summary>
        /// Checks this object's own OID first, then delegates to InternalFindSubObject for
        /// everything below it.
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
                Logger.DoLog("CadImportMappingRule.InternalFindObject(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
         }
         
         /// <summary>
         /// Search order is this object, then Comments, ExternalLinks and Stream, then the custom
         /// hook; the first hit wins. For each child, its contents are searched before the child's
         /// own OID is compared, so a nested object with the requested OID is returned ahead of a
         /// container with the same OID.
         /// </summary>
         public override IObject InternalFindObjectDeep(int nOid) 
         {
             try 
             {
                IObject iReply = null;
                if (OID == nOid) 
                {
                    return this;
                }
                if (_fieldComments != null) 
                {
                    iReply = _fieldComments.InternalFindObjectDeep(nOid);
                    if (iReply != null) 
                    {
                        return iReply;
                    }
                    if (_fieldComments.OID == nOid) 
                    {
                        return _fieldComments;
                    }
                }
                if (_fieldExternalLinks != null) 
                {
                    iReply = _fieldExternalLinks.InternalFindObjectDeep(nOid);
                    if (iReply != null) 
                    {
                        return iReply;
                    }
                    if (_fieldExternalLinks.OID == nOid) 
                    {
                        return _fieldExternalLinks;
                    }
                }
                if (_fieldStream != null)
                {
                    iReply = _fieldStream.InternalFindObjectDeep(nOid);
                    if (iReply != null) 
                    {
                        return iReply;
                    }
                    if (_fieldStream.OID == nOid) 
                    {
                        return _fieldStream;
                    }
                }
                iReply = OnInternalFindObjectDeep(nOid);
                return iReply;
             }
             catch (Exception e) 
             {
                Logger.DoLog("CadImportMappingRule.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
         }
         
         /// <summary>
         /// Like the deep search, but the children's own OIDs are never compared. Only what each
         /// child's InternalFindServerObject returns counts, in the order Comments, ExternalLinks,
         /// Stream, and then the hook.
         /// </summary>
         public override IObject InternalFindServerObject(int nServerObjectId) 
         {
             try 
             {
                IObject iReply = null;
                if (OID == nServerObjectId) 
                {
                    return this;
                }
                if (_fieldComments != null) 
                {
                    iReply = _fieldComments.InternalFindServerObject(nServerObjectId);
                    if (iReply != null) 
                    {
                        return iReply;
                    }
                }
                if (_fieldExternalLinks != null) 
                {
                    iReply = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
                    if (iReply != null) 
                    {
                        return iReply;
                    }
                }
                if (_fieldStream != null)
                {
                    iReply = _fieldStream.InternalFindServerObject(nServerObjectId);
                    if (iReply != null) 
                    {
                        return iReply;
                    }
                }
                iReply = OnInternalFindServerObject(nServerObjectId);
                return iReply;
             }
             catch (Exception e) 
             {
                Logger.DoLog("CadImportMappingRule.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
         }
         
         /// <summary>
         /// The level is raised once before any child is visited, so each child and the custom hook
         /// receive the caller's level plus one. For example, a call with level 2 passes 3 to all
         /// three children. Because the int is passed by value, the caller's variable is unchanged.
         /// Children that are resource objects are skipped.
         /// </summary>
         public override void InternalGetChildServerObjects(
                  bool bOnlyIncludeLoaded, 
                  int nHierarchyLevel, 
                  Dictionary<ServerObjectBase, int> dictServerObjects)
         {        
             try 
             {
                nHierarchyLevel++;
                if ((_fieldComments != null) && (!_fieldComments.IsResourceObject))
                {
                    _fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldExternalLinks != null) && (!_fieldExternalLinks.IsResourceObject))
                {
                    _fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldStream != null) && (!_fieldStream.IsResourceObject))
                {
                    _fieldStream.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
             }
             catch (Exception e) 
             {
                Logger.DoLog("CadImportMappingRule.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
         }
         
         /// <summary>
         /// Adds sub-objects from children that are neither resource nor named objects, then lets
         /// the custom hook add more. Nothing is removed from the caller's list.
         /// </summary>
         public override void InternalGetChildSubObjects(List<IObject> childObjects) 
         {
             try 
             {
                if ((_fieldComments != null) && (!_fieldComments.IsResourceObject) && (!_fieldComments.IsNamedObject))
                {
                    _fieldComments.InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldExternalLinks != null) && (!_fieldExternalLinks.IsResourceObject) && (!_fieldExternalLinks.IsNamedObject))
                {
                    _fieldExternalLinks.InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldStream != null) && (!_fieldStream.IsResourceObject) && (!_fieldStream.IsNamedObject))
                {
                    _fieldStream.InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
             catch (Exception e) 
             {
                Logger.DoLog("CadImportMappingRule.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
         }
         
         /// <summary>
         /// Returns true as soon as this object, any child's hierarchy or any child's own OID
         /// matches, checked in the order Comments, ExternalLinks, Stream. Here each child's
         /// hierarchy is checked before its own OID. If nothing matches, the custom hook gives the
         /// answer.
         /// </summary>
         public override bool InternalIsReferencedInHierarchy(int nOid) 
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
                if (_fieldExternalLinks != null) 
                {
                    if (_fieldExternalLinks.InternalIsReferencedInHierarchy(nOid)) 
                    {
                        return true;
                    }
                    if (_fieldExternalLinks.OID == nOid) 
                    {
                        return true;
                    }
                }
                if (_fieldStream != null)
                {
                    if (_fieldStream.InternalIsReferencedInHierarchy(nOid)) 
                    {
                        return true;
                    }
                    if (_fieldStream.OID == nOid) 
                    {
                        return true;
                    }
                }
                #region Business Rule Validation using IBusinessRuleValidator
                return OnInternalIsReferencedInHierarchy(nOid);
                #endregion
             }
             catch (Exception e) 
             {
                Logger.DoLog("CadImportMappingRule.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error ,e );
                throw ;
             }
         }

         #region Business Rule Validation using IBusinessRuleValidator
         /// <summary>
         /// Post-call hook on PopulateRules' result; it returns the server reply unchanged.
         /// </summary>
         private bool OnPopulateRulesBusinessRuleCheck(bool ret)
         {
             return ret;
         }

         /// <summary>
         /// Post-call hook on the matched name. The compared value is accepted but not read, and
         /// the server reply is returned unchanged.
         /// </summary>
         private string OnGetMatchedComponentShapeNameBusinessRuleCheck(string proxyReturn, string strValueToCompareForMatch)
         {
             return proxyReturn;
         }

         #endregion
     }
}
#pragma warning restore 612, 618
