using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyEnumsBiz = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects; 
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    ///<summary>
    /// Typed reference to a persistent Inventory object
    ///</summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class Inventory : ServerObjectBase, IReferableNamedObject, IObject, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields

        /// <summary>
        /// Composite member holding the feeder inventory. LoadData sets it, reloads it in place or
        /// replaces it; a create notification may fill it; a delete notification or a load whose
        /// data has no FeederInventory sets it back to null.
        /// </summary>
        private FeederInventory _fieldFeederInventory;
        /// <summary>
        /// Comments keyed by int with string values. It is created by the first LoadData and
        /// afterwards synchronized in place rather than replaced, so handlers attached at creation
        /// stay attached. Each entry also carries a collection record id taken from the data's
        /// Comments_CR.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// Ordered list of external link proxies. Like the comments, it is created once on the
        /// first LoadData and later brought in line with the server order through SyncInternal, so
        /// the instance callers hold stays the same.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;

        #endregion
        #region Properties

        /// <summary>
        /// Returns this same instance typed as the proxy architecture's NamedObjectBase, so callers
        /// can reach base-class members without writing a cast; no new object or copy is made.
        /// </summary>
        [Model(false)]
        public ProxyArch.BaseClasses.NamedObjectBase AsNamedObjectBase
        {
            get { return this; }
        }

        #endregion
        #region Operations

        #region Constructors and Finalizers

        #region IDeserializationCallback

        /// <summary>
        /// Runs after the serialized object graph has been restored. The session is taken from
        /// Session.InitializingSessionForDeserialization rather than from serialized state, so that
        /// static must point at the intended session while deserializing; if it yields no session,
        /// the cache registration below is skipped.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if ((_session != null) && IsResourceObject)
            {
                // Only resource objects are put into the cache as static objects under their OID;
                // a non-resource object is not registered here and is registered instead when
                // LoadData runs.
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Parent links of the members are restored last, after the session has been set, so
            // any lookups made while re-parenting already see the right session.
            SetParentsAfterDeserialization();
        }

        #endregion
        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<remarks>This constructor only works when connecting to one SPI adapter. Please use Inventory(ProxyArch.Session session) if you are connecting to more than one adapter.</remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Inventory(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Inventory()
        {
            // The parameterless constructor uses whatever SessionInstance the base default
            // constructor provides. The creation runs inside a TransactionScope that is committed
            // only after the retry loop ends; if an exception escapes the loop, the scope is
            // disposed without Commit.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                // count is the retry counter. Inside this loop it is changed only by the
                // ReliableChannelHelper calls that receive it by ref, and the loop runs while it
                // stays below MaxNumberOfRetryAttempts.
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // The creation branch runs only when the service is marked alive or the
                        // session is still initializing. Otherwise this pass only checks liveness
                        // and does not leave the loop, so after a successful check the creation
                        // happens on the next pass. Example: service marked dead, check succeeds
                        // on pass one, object is created on pass two.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        // With no folder given, the object is created in the session's temporary
                        // folder for the Inventory object type, looked up on every attempt.
                        int tempFOID = SessionInstance.GetTempFolder(ObjectServerType.Inventory).OID;
                        // The channel creates the object on the server and returns its data
                        // contract, which LoadData turns into this proxy's OID, base fields and
                        // members.
                        LoadData(GetChannel().CreateFromFolder(tempFOID));
                        // Marking the service alive after a successful call lets later calls in
                        // this session skip the liveness check in the condition above.
                        SessionInstance.IsServiceAlive = true;
                        // Leaving the loop with break rather than return lets the Commit after the
                        // loop run.
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any exception other than a communication or socket error is logged and
                        // rethrown unchanged; it gets no retry, and the transaction scope is
                        // disposed without Commit.
                        Logger.DoLog("Inventory(): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Reached when the loop ends, either through break after a successful creation or
                // because count reached MaxNumberOfRetryAttempts.
                tranScope.Commit();
            }
        }

        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<remarks>This constructor only works when connecting to one SPI adapter. Please use Inventory(ProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.</remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use InventoryProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Inventory(Folder folder)
        {
            // Same retry and transaction pattern as the parameterless constructor, but the object
            // is created in the given folder. A null folder fails at folder.OID with a
            // NullReferenceException, which the general catch logs and rethrows.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        // The folder's OID is read on each attempt, so the target folder is the
                        // one passed in, not the temporary folder.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit runs only when the loop ends without an exception escaping it.
                tranScope.Commit();
            }
        }

        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<param name="strName">Name string</param>
        ///<param name="strUserText">UserText string</param>
        ///<remarks>This constructor only works when connecting to one SPI adapter. Please use Inventory(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.</remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Inventory(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Inventory(string strName, string strUserText)
        {
            // Creates the object in the session's temporary folder, with the given name and user
            // text sent to the server together with the creation request.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        int tempFOID = SessionInstance.GetTempFolder(ObjectServerType.Inventory).OID;
                        // Name and user text are passed to the channel as given; this class does
                        // not check them for null or empty values, so any such rule is applied by
                        // the server.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(tempFOID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // As in the other constructors, an exception thrown by the channel or by LoadData
                // skips this Commit.
                tranScope.Commit();
            }
        }

        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<param name="folder">Typed reference to the <see cref="Folder">Folder</see>object which contains this object</param>
        ///<param name="strName">Name string</param>
        ///<param name="strUserText">UserText string</param>
        ///<remarks>This constructor only works when connecting to one SPI adapter. Please use Inventory(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.</remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Inventory(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Inventory(Folder folder, string strName, string strUserText)
        {
            // Combines an explicit folder with a name and user text; a null folder fails at
            // folder.OID and is logged and rethrown by the general catch.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        // Unlike the temporary-folder variant, no GetTempFolder lookup is made
                        // here; the folder's OID goes straight to the channel.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit follows the loop, as in the other constructors.
                tranScope.Commit();
            }
        }

        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<param name="folder">Typed reference to the <see cref="Folder">Folder</see>object which contains this object</param>
        ///<param name="strName">Name string</param>
        ///<remarks>This constructor only works when connecting to one SPI adapter. Please use Inventory(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.</remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Inventory(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Inventory(Folder folder, string strName)
        {
            // Creates the object in the given folder with a name only; the channel call used has
            // no user text parameter.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        // CreateFromFolderWithName is the name-only counterpart of the call used
                        // by the constructors that also take user text.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit follows the loop, as in the other constructors.
                tranScope.Commit();
            }
        }
        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        public Inventory(Session session) : base(session)
        {
            // base(session) binds this proxy to the given session before the body runs, so the
            // temporary folder, the retry limit, the liveness flag and the channel all come from
            // that session.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        // The temporary folder is looked up in the passed session, not in a
                        // default one.
                        int tempFOID = SessionInstance.GetTempFolder(ObjectServerType.Inventory).OID;
                        LoadData(GetChannel().CreateFromFolder(tempFOID));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit follows the loop, as in the other constructors.
                tranScope.Commit();
            }
        }
        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<param name="folder">Typed reference to the <see cref="Folder">Folder</see>object which contains this object</param>
        public Inventory(Folder folder, Session session) : base(session)
        {
            // Session-bound variant that creates the object in the given folder; a null folder is
            // logged and rethrown through the general catch.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit follows the loop, as in the other constructors.
                tranScope.Commit();
            }
        }
        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<param name="strName">Name string</param>
        ///<param name="strUserText">UserText string</param>
        public Inventory(string strName, string strUserText, Session session) : base(session)
        {
            // Session-bound variant that creates the object in that session's temporary folder
            // with a name and user text.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        int tempFOID = SessionInstance.GetTempFolder(ObjectServerType.Inventory).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(tempFOID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit follows the loop, as in the other constructors.
                tranScope.Commit();
            }
        }
        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<param name="folder">Typed reference to the <see cref="Folder">Folder</see>object which contains this object</param>
        ///<param name="strName">Name string</param>
        ///<param name="strUserText">UserText string</param>
        public Inventory(Folder folder, string strName, string strUserText, Session session) : base(session)
        {
            // Session-bound variant taking folder, name and user text; all three are forwarded to
            // the channel unchanged.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit follows the loop, as in the other constructors.
                tranScope.Commit();
            }
        }
        ///<summary>
        /// Initializes a new instance of the Inventory class
        ///</summary>
        ///<param name="folder">Typed reference to the <see cref="Folder">Folder</see>object which contains this object</param>
        ///<param name="strName">Name string</param>
        public Inventory(Folder folder, string strName, Session session) : base(session)
        {
            // Session-bound variant taking folder and name; it uses the name-only creation call.
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                int count = 0;
                while (count < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This will throw a CommunicationException if service is not alive
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break; //exit while loop
                    }
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        // Will throw a new exception if any error handling conditions are met
                        ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("Inventory(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit follows the loop, as in the other constructors.
                tranScope.Commit();
            }
        }

        /// <summary>
        /// Loads an existing object by OID through Load, which has its own retry loop but, unlike
        /// the public constructors, no TransactionScope.
        /// </summary>
        internal Inventory(int nOid, Session session) : base(session)
        {
            Load(nOid);
        }
        /// <summary>
        /// Loads an existing object by path through the string overload of Load.
        /// </summary>
        internal Inventory(string strPath, Session session) : base(session)
        {
            Load(strPath);
        }
        /// <summary>
        /// Builds the proxy from a data contract already in hand; no channel call and no retry loop
        /// are involved.
        /// </summary>
        internal Inventory(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Inventory data, Session session) : base(session)
        {
            LoadData(data);
        }
        /// <summary>
        /// The base-typed data is cast directly; data of another type throws InvalidCastException,
        /// and null passes the cast but then fails in LoadData when data.OID is read.
        /// </summary>
        internal Inventory(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Inventory)data);
        }
        #endregion
        #region Data load and set methods
        /// <summary>
        /// Fetches the object by OID with the same retry pattern as the constructors, but leaves
        /// through return on success and opens no transaction scope.
        /// </summary>
        private void Load(int nOid)
        {
            int count = 0;
            while (count < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // This will throw a CommunicationException if service is not alive
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                    }
                    else
                    {
                    // LoadNi returns the data contract for the OID, which LoadData applies to this
                    // proxy.
                    LoadData(GetChannel().LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                    return; //exit while loop
                }
                }
                catch (System.ServiceModel.CommunicationException communicationException)
                {
                    // Will throw a new exception if any error handling conditions are met
                    ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    // Will throw a new exception if any error handling conditions are met
                    ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Inventory.Load(int nOid): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        /// <summary>
        /// Same as Load(int) but looks the object up by path using the string overload of LoadNi.
        /// </summary>
        private void Load(string strPath)
        {
            int count = 0;
            while (count < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // This will throw a CommunicationException if service is not alive
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                    }
                    else
                    {
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    return; //exit while loop
                }
                }
                catch (System.ServiceModel.CommunicationException communicationException)
                {
                    // Will throw a new exception if any error handling conditions are met
                    ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    // Will throw a new exception if any error handling conditions are met
                    ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Inventory.Load(string strPath): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        /// <summary>
        /// Accepts any base data object but applies it only when it is an Inventory data contract;
        /// null or any other type is silently ignored and leaves the proxy unchanged.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.Inventory derivedData = data as Contracts.Data.Business.Objects.Inventory;
            if (derivedData != null)
            {
                LoadData(derivedData);
            }
        }

        /// <summary>
        /// Central load step used by every constructor, Load, Reload and LoadDataFromBase. It fixes
        /// the OID, registers the proxy, loads base fields, then rebuilds FeederInventory, Comments
        /// and ExternalLinks before marking the object loaded.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.Inventory data)
        {
            // Holding LockObject makes LoadData calls on the same instance run one at a time, so a
            // reload cannot interleave with another load of this proxy.
            lock (LockObject)
            {
                Logger.DoLog("Loading Inventory with OID: {0}", data.OID);
                // A resource object is loaded only once: further calls return here without
                // touching any field. A non-resource object is fully reloaded on every call.
                if (IsLoaded && IsResourceObject) return;
                // IsLoaded stays false while members are rebuilt and becomes true only at the end;
                // if anything below throws, the object is left marked as not loaded.
                IsLoaded = false;

                // Impersonation oprations can yield negative OID
                if (data.OID < 0)
                {
                    // A negative OID is replaced by its mapped value when the session's MapOids
                    // has an entry for it, and is otherwise kept as is. Example: data.OID -5 with
                    // MapOids[-5] = 1234 makes this proxy's OID 1234. The passed data contract
                    // itself is changed.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }


                // The OID is set before registration so the cache entry is keyed by the remapped
                // value.
                SetOid(data.OID);
                // Registration happens on every load that gets this far, including reloads of
                // non-resource objects.
                SessionInstance.ObjectCache.AddNamedObject(this.OID, this); // add to list of existing named objects
                // Base fields are loaded before the members so members created below see this
                // object's base state already set.
                base.LoadData(data);

                #region Begin updating members of this object

                //Loading FeederInventory (composite association)
                if (data.FeederInventory != null)
                {
                    // The existing FeederInventory proxy is reused and reloaded in place only when
                    // both its OID and its object type match the incoming data, so references to
                    // that instance stay current. Example: same OID but a different ObjectType_Int
                    // leads to the else branch.
                    if (_fieldFeederInventory != null && _fieldFeederInventory.OID == data.FeederInventory.OID && (int)_fieldFeederInventory.ObjectType == data.FeederInventory.ObjectType_Int)
                    {
                        _fieldFeederInventory.LoadData(data.FeederInventory);
                    }
                    else
                    {
                        // Otherwise an instance is obtained through ObjectInstanceHelper with this
                        // object as parent under the FeederInventory association id, replacing the
                        // previous reference.
                        _fieldFeederInventory = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FeederInventory, FeederInventory>(SessionInstance, data.FeederInventory, this, (ProxyEnumsBiz.AssociationId.Inventory_m_spFeederInventory), false);
                    }
                }
                else
                {
                    // Data without a FeederInventory clears the member rather than keeping the old
                    // one.
                    _fieldFeederInventory = null;
                }

                //Loading Comments (private collection association)
                if (_fieldComments == null)
                {
                    // A one-element list holding false is passed to the dictionary constructor
                    // below.
                    List<bool> lstDeleteFlag = new List<bool>();
                    lstDeleteFlag.Add(false);
                    // A resource object gets a dictionary with no association id and no change
                    // handlers. A non-resource object gets the Comments association id plus add,
                    // remove and clear handlers that forward edits to the channel.
                    if (this.IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, lstDeleteFlag);
                    }
                    else
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, ProxyEnumsBiz.AssociationId.Inventory_m_spComments, false, lstDeleteFlag);
                    
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                    // In Comments_CR the outer key is the comment key and the inner pair is
                    // (collection record id, text). Example: an entry 3 → (17, "checked") becomes
                    // AddInternal(3, "checked", 17). Null data leaves the new dictionary empty.
                    if (data.Comments_CR != null)
                    {
                        foreach(KeyValuePair<int, KeyValuePair<int, string>> pair in data.Comments_CR)
                        {
                            int tmpKey = pair.Key;
                            // Keys and values are used unchanged; the Biz copies are the same
                            // values under other names.
                            int tmpBizKey = tmpKey;
                            string tmpValue = pair.Value.Value;
                            string tmpBizValue = tmpValue;
                            int tmpCrId = pair.Value.Key;
                            _fieldComments.AddInternal(tmpBizKey, tmpBizValue, tmpCrId);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // On later loads the helper returns the local keys to drop; it receives
                        // the dictionary by ref and the incoming Comments_CR for comparison.
                        List<int> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
                        foreach(KeyValuePair<int, KeyValuePair<int, string>> pair in data.Comments_CR)
                        {
                            int tmpKey = pair.Key;
                            int tmpBizKey = tmpKey;
                            string tmpValue = pair.Value.Value;
                            int tmpCrId = pair.Value.Key;
                            string tmpBizValue = tmpValue;
                            // An entry is only touched when its exact (key, record id) pair is
                            // missing locally. If the key exists with another record id, the old
                            // entry is removed and the key taken off the removal list, so the
                            // final pass does not remove the new entry. Example: local 3 with
                            // record 17, server 3 with record 20.
                            if (!_fieldComments.ContainsCollectionRecord(tmpBizKey, tmpCrId))
                            {
                                if (_fieldComments.ContainsKey(tmpBizKey))
                                {
                                    _fieldComments.RemoveInternal(tmpBizKey);
                                    itemsToBeRemoved.Remove(tmpBizKey);
                                }
                                _fieldComments.AddInternal(tmpBizKey, tmpBizValue, tmpCrId);
                            }
                        }
                        // Keys still on the list are removed last.
                        foreach(int i in itemsToBeRemoved)
                        {
                            _fieldComments.RemoveInternal(i);
                        }
                    }
                   else
                    {
                        // A null Comments_CR on reload empties the local dictionary instead of
                        // keeping old entries.
                        _fieldComments.ClearInternal();
                    }
                }

                //Loading ExternalLinks (private collection valued association)
                if (_fieldExternalLinks == null)
                {
                    // Same resource split as Comments. Non-resource lists are wired with five
                    // handlers covering add, remove, clear, swap and move, each forwarding the
                    // edit to the channel.
                    if (this.IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, ProxyEnumsBiz.AssociationId.Inventory_m_spExternalLinks, false, false);
                    
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }
                    // On first load each incoming link gets a proxy parented by the list under the
                    // ExternalLinks association id and is appended in server order; -1 is passed
                    // as the second argument to AddInternal.
                    if (data.ExternalLinks != null)
                    {
                        foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink temp in data.ExternalLinks)
                        {
                            ExternalLink tempBiz = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, temp, _fieldExternalLinks, ProxyEnumsBiz.AssociationId.Inventory_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(tempBiz, -1);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // On reload the helper maps positions in the incoming list to existing
                        // proxies. Those proxies are reloaded in place, the rest are created, and
                        // the list is synced to the new order. Example: incoming [A, B, C] with
                        // matches at positions 0 and 2 reloads A and C, creates B and syncs to [A,
                        // B, C].
                        Dictionary<int, ExternalLink> dictNewIndexes = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        // The temporary list is sized to the incoming count because it receives
                        // exactly one proxy per incoming item.
                        List<ExternalLink> tmpListExternalLinks = new List<ExternalLink>(data.ExternalLinks.Count);
                        int nInd = 0;
                        foreach(Contracts.Data.Business.Objects.ExternalLink dRItem in data.ExternalLinks)
                        {
                            ExternalLink currentItem = null;
                            if (dictNewIndexes.ContainsKey(nInd))
                            {
                                currentItem = dictNewIndexes[nInd];
                                currentItem.LoadData(dRItem);
                            }
                            else
                            {
                                currentItem =  ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, dRItem, _fieldExternalLinks, ProxyEnumsBiz.AssociationId.Inventory_m_spExternalLinks, false);
                            }
                            tmpListExternalLinks.Add(currentItem);
                            // nInd is the position in the incoming list, matching the keys of
                            // dictNewIndexes.
                            nInd++;
                        }
                        // SyncInternal makes the live list match the server order in one step
                        // instead of through separate adds and removes.
                        _fieldExternalLinks.SyncInternal(tmpListExternalLinks);
                    }
                    else
                    {
                        // A null ExternalLinks on reload empties the local list.
                        _fieldExternalLinks.ClearInternal();
                    }
                }




                // The object type is set after the members are loaded, just before the completion
                // hook runs.
                UpdateObjectType(ObjectType.Inventory);
                #endregion End updating members of this object
                // The completion hook receives the raw data while IsLoaded is still false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        #endregion

        #region Reload data methods
        /// <summary>
        /// Fetches current data for this proxy's OID with the usual retry loop and no transaction
        /// scope. For an already loaded resource object, LoadData returns early, so Reload leaves
        /// it unchanged.
        /// </summary>
        public override void Reload()
        {
            int count = 0;
            while (count < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // This will throw a CommunicationException if service is not alive
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                    }
                    else
                    {
                    // The OID used is the one currently held, which may be a remapped value set by
                    // an earlier load.
                    Contracts.Data.Business.Objects.Inventory data = GetChannel().LoadNi(OID);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    return; //exit while loop
                }
                }
                catch (System.ServiceModel.CommunicationException communicationException)
                {
                    // Will throw a new exception if any error handling conditions are met
                    ReliableChannelHelper.HandleCommunicationError(ref count, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    // Will throw a new exception if any error handling conditions are met
                    ReliableChannelHelper.HandleCommunicationError(ref count, socketException, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("Inventory.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        #endregion

        #region Invoke Service Methods (for private or protected collection associations)
        /// <summary>
        /// Handler wired only on non-resource objects. It sends the key and value to the server
        /// inside a transaction scope and returns the channel's result to the dictionary. There is
        /// no retry loop here, so communication errors reach the code that edited Comments.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                returnValue = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                tranScope.Commit();
            }
            return returnValue;
        }
        /// <summary>
        /// Sends only the key to the server; the returned value is -1 whatever the server call
        /// does.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);
                tranScope.Commit();
            }
            return returnValue;
        }
        /// <summary>
        /// Clears all comments of this object on the server in one call.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                tranScope.Commit();
            }
            return returnValue;
        }
        /// <summary>
        /// The item's session is validated before the call, then the link is sent by its OID; an
        /// item that is not an ExternalLink fails the cast with InvalidCastException.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
                tranScope.Commit();
            }
            return returnValue;
        }
        /// <summary>
        /// The link is identified to the server by its position, found with IndexOf on
        /// ExternalLinks, rather than by OID; an item not found there yields -1.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                tranScope.Commit();
            }
            return returnValue;
        }
        /// <summary>
        /// Clears all external links of this object on the server in one call.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                tranScope.Commit();
            }
            return returnValue;
        }
        /// <summary>
        /// The two positions from the event arguments go to the server as given, in the same order.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                tranScope.Commit();
            }
            return returnValue;
        }
        /// <summary>
        /// Value1 and Value2 are forwarded unchanged, as for swapping.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int returnValue = -1;
            using (TransactionScope tranScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                tranScope.Commit();
            }
            return returnValue;
        }

        #endregion

        #region Properties

        ///<summary>
        ///Contains the FeederInventory.
        ///</summary>
        [Documentation("Contains the FeederInventory.")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Composite)]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        public FeederInventory FeederInventory
        {
            // Null before the first load and whenever the data or a delete notification removed
            // it; loads and notifications may replace the instance behind this property.
            get { return _fieldFeederInventory; }
        }

        ///<summary>
        ///Comments
        ///</summary>
        [Documentation("Comments")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        public DictionaryProxy<int, string> Comments
        {
            // Null until LoadData has run; after that the same instance is kept and synchronized.
            get { return _fieldComments; }
        }

        ///<summary>
        ///Collection which contains references to external documents.
        ///</summary>
        [Documentation("Collection which contains references to external documents.")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        public ListProxy<ExternalLink> ExternalLinks
        {
            // Null until LoadData has run; after that the same instance is kept and its content
            // synced.
            get { return _fieldExternalLinks; }
        }

        #endregion
        #region IProxy member functions

        /// <summary>
        /// The channel is looked up from SessionManager on every call by the contract name and this
        /// proxy's session; nothing is cached in this object.
        /// </summary>
        private IInventory GetChannel()
        {
            return SessionManager.GetChannel<IInventory>("IInventory", SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel that GetChannel returns, through the explicit IProxy
        /// implementation.
        /// </summary>
        object ProxyArch.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion IProxy member functions
        #region Notifications operations

        #region ProcessCreateNotification
        /// <summary>
        /// Dispatches a create notification by association id. The collection cases call into
        /// Comments and ExternalLinks, so LoadData must have run before a notification for them
        /// arrives.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            switch ((ProxyEnumsBiz.AssociationId)notificationCreate.AID_Int)
            {
                case ProxyEnumsBiz.AssociationId.Inventory_m_spFeederInventory:
                    // A FeederInventory is created from the notification only when there is none
                    // or its OID is 0; an existing member with a nonzero OID is kept.
                    if (  (_fieldFeederInventory == null) || (_fieldFeederInventory.OID == 0) )
                    {
                        _fieldFeederInventory = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FeederInventory>(SessionInstance, notificationCreate, this);
                    }
                    break;
                case ProxyEnumsBiz.AssociationId.Inventory_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case ProxyEnumsBiz.AssociationId.Inventory_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    // Association ids not handled here go to the overridable hook.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        #endregion

        #region ProcessDeleteSubObjectNotification
        /// <summary>
        /// FeederInventory is checked first, then Comments, then ExternalLinks, and the first one
        /// that claims the OID ends the search with true; otherwise the hook decides. Both
        /// collections must exist by then.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldFeederInventory != null)
            {
                if (_fieldFeederInventory.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        // The removed member is also taken out of the named server parent when
                        // there is one, before the field is cleared.
                        ServerParentNamed.RemoveSubObject(_fieldFeederInventory);
                    }
                    _fieldFeederInventory = null;
                    return true;
                }
            }
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        #endregion

        #region ProcessUpdateNotification
        /// <summary>
        /// Each packet is applied in order. Only the FeederInventory property is handled here,
        /// through SetVersionAndUpdate with the packet's version and new value; other property ids
        /// go to the hook.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
            {
                int version = updatePacket.Version;
                switch ((ProxyEnumsBiz.PropertyId)(updatePacket.PropertyId_Int))
                {
                    //Updating property FeederInventory ----------------
                    case ProxyEnumsBiz.PropertyId.Inventory_FeederInventory:
                        this.SetVersionAndUpdate<FeederInventory>(
                            ProxyEnumsBiz.PropertyId.Inventory_FeederInventory,
                            version,
                            ref _fieldFeederInventory, 
                            (FeederInventory)updatePacket.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(updatePacket);
                        break;
                }
            }
        }
        #endregion

        #endregion
        #region IUndo methods
        void IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is read and written back; any further
            // entries are left as they are.
            ProxyArch.Rollback.UndoProperty undoProperty = operation[0];
            ProxyEnumsBiz.PropertyId id = undoProperty.Id;
            Object newValue = undoProperty.Value;

            // No property id has its own case, so every undo passes through OnCustomUndo, whose
            // return value replaces the stored value.
            switch ((ProxyEnumsBiz.PropertyId)id)
            {
                default:
                    newValue = OnCustomUndo(id, newValue);
                    break;
            }
            //set new value, which might have been changed by OnCustomUndo
            undoProperty.Value = newValue;
        }
        #endregion IUndo methods

        #region FindObject and FindServerObject
        /// <summary>
        /// Logging wrapper around InternalFindObject. The start message appears only when debug
        /// logging is on, while the result message comes from finally and so is also written when
        /// the search throws, reporting that nothing was found.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObject(int nOid)
        {
            ProxyArch.Interfaces.IObject returnObj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }
            try
            {
                returnObj = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (returnObj != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, returnObj.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }
            }
            return returnObj;
        }
        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep with the same start, error and result
        /// logging as FindObject.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
        {
            ProxyArch.Interfaces.IObject returnObj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }
            try
            {
                returnObj = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (returnObj != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, returnObj.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }
            return returnObj;
        }
        /// <summary>
        /// A null dictionary is rejected before any logging. The count logged in finally is the
        /// dictionary's total size, including entries that were present before this call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }
        /// <summary>
        /// A null list is rejected up front; this wrapper logs only on error, with no start or
        /// result message.
        /// </summary>
        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Logging wrapper around InternalFindServerObject with the same pattern as FindObject.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            ProxyArch.Interfaces.IObject returnObj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }
            try
            {
                returnObj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (returnObj != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, returnObj.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
                }
            }
            return returnObj;
        }

        /// <summary>
        /// The result logged in finally is false when the search throws, because blnContains is
        /// assigned only on success.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool blnContains = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }
            try
            {
                blnContains = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, blnContains, ToString());
            }
            return blnContains;
        }
        #endregion

        #region internal FindObject and FindServerObject members
        /// <summary>
        /// Checks this object's own OID first and otherwise hands the search to
        /// InternalFindSubObject.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid) { return this; }

                return InternalFindSubObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Members are searched in the order FeederInventory, Comments, ExternalLinks. For each one
        /// its own deep search runs first, then its OID is compared, and the first hit is returned;
        /// the hook is asked only when all three miss.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                ProxyArch.Interfaces.IObject result = null;
                if (this.OID == nOid) { return this; }
                if (_fieldFeederInventory != null)
                {
                    result = ((ProxyArch.Interfaces.InternalIObject)_fieldFeederInventory).InternalFindObjectDeep(nOid);
                    if (result != null) return result;
                    if (_fieldFeederInventory.OID == nOid) return _fieldFeederInventory;
                }
                if (_fieldComments != null)
                {
                    result = ((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (result != null) return result;
                    if (_fieldComments.OID == nOid) return _fieldComments;
                }
                if (_fieldExternalLinks != null)
                {
                    result = ((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (result != null) return result;
                    if (_fieldExternalLinks.OID == nOid) return _fieldExternalLinks;
                }
                result = OnInternalFindObjectDeep(nOid);

                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Unlike the deep search, member OIDs are not compared here; a member is found only when
        /// its own InternalFindServerObject returns it.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                ProxyArch.Interfaces.IObject result = null;
                if (this.OID == nServerObjectId) { return this; }
                if (_fieldFeederInventory != null)
                {
                    result = ((ProxyArch.Interfaces.InternalIObject)_fieldFeederInventory).InternalFindServerObject(nServerObjectId);
                    if (result != null) return result;
                }
                if (_fieldComments != null)
                {
                    result = ((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (result != null) return result;
                }
                if (_fieldExternalLinks != null)
                {
                    result = ((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (result != null) return result;
                }

                result = OnInternalFindServerObject(nServerObjectId);

                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// The level is increased once before descending, so members see the caller's level plus
        /// one. Example: a call with 0 passes 1 to each member and to the hook. Members that are
        /// resource objects are skipped.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;
                if (_fieldFeederInventory != null)
                {
                    if (!_fieldFeederInventory.IsResourceObject)
                    {
                        ((ProxyArch.Interfaces.InternalIObject)_fieldFeederInventory).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                if (_fieldComments != null)
                {
                    if (!_fieldComments.IsResourceObject)
                    {
                        ((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    if (!_fieldExternalLinks.IsResourceObject)
                    {
                        ((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Only members that are neither resource objects nor named objects are descended into; the
        /// hook runs afterwards in every case where no exception is thrown.
        /// </summary>
        public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            try
            {
                if (_fieldFeederInventory != null)
                {
                    if ((!_fieldFeederInventory.IsResourceObject) && (!_fieldFeederInventory.IsNamedObject))
                    {
                        ((ProxyArch.Interfaces.InternalIObject)_fieldFeederInventory).InternalGetChildSubObjects(childObjects);
                    }
                }
                if (_fieldComments != null)
                {
                    if ((!_fieldComments.IsResourceObject) && (!_fieldComments.IsNamedObject))
                    {
                        ((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    if ((!_fieldExternalLinks.IsResourceObject) && (!_fieldExternalLinks.IsNamedObject))
                    {
                        ((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                    }
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Uses the same member order and the same member-then-OID checks as InternalFindObjectDeep
        /// but returns true instead of the object; the hook decides only when nothing matched.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid) { return true; }
                if (_fieldFeederInventory != null)
                {
                    if (((ProxyArch.Interfaces.InternalIObject)_fieldFeederInventory).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (_fieldFeederInventory.OID == nOid) return true;
                }
                if (_fieldComments != null)
                {
                    if (((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (_fieldComments.OID == nOid) return true;
                }
                if (_fieldExternalLinks != null)
                {
                    if (((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (_fieldExternalLinks.OID == nOid) return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Inventory.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion
        #endregion Operations
    }
}
