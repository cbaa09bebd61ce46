/*
 * Keeps a client-side copy of a bill-of-materials import format that lives on a remote service:
 * column indexes, range indicators, folder paths, delimiters and a coupler to a CAD import mapping
 * rule. Constructors, Load and Reload fetch a data contract through GetChannel and hand it to
 * LoadData, which fills the private fields under LockObject and registers the instance in the
 * session object cache. Each cached property setter writes to the service inside a
 * TransactionScope, then records the old value with RollbackManager, then changes the field;
 * IUndo.Undo later swaps those recorded values back. Update notifications overwrite fields by
 * property id, and the find and child-enumeration methods reach the mapping rule by resolving it
 * lazily from its coupler.
 */
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using PropertyId = Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    ///This object describes:<para>
    ///-The format of the bill of materials (which columns are there)</para><para>
    ///Delimiters, etc.</para><para>
    ///- How the CAD data in the bill of materials is mapped to SIPLACE Pro components</para><para>
    ///- Where the component shapes are located(i.e. which folder), which are used during the import</para><para>
    ///- Where the created components should be written to </para><para>
    ///(i.e. compare with the folders in the mount dialog) </para>
    /// </summary>
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
                           "Siemens.SiplacePro.Framework")]
    [Serializable]
    public sealed class BillOfMaterialsFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Serialization

        /// <summary>
        /// Runs after binary deserialization, when the fields are restored but no session is
        /// attached yet. The session instance is assigned first because the cache registration that
        /// follows reads _session and is skipped when it is null. Only resource objects go into the
        /// session's static object cache under their OID; other instances stay out of it. Parent
        /// links are restored last, once the object is registered.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);
            if ((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Public and Internal Methods
        /// <summary>
        /// Resolved mapping-rule instance, filled lazily from _fieldMappingRulesId. Null here does
        /// not mean there is no rule: it can also mean the coupler has an OID that has not been
        /// resolved yet, so every reader checks _fieldMappingRulesId.IsLoaded and resolves through
        /// ObjectInstanceHelper before relying on it. LoadData resets it to null each time the
        /// coupler is refreshed.
        /// </summary>
        private CadImportMappingRule _fieldMappingRules;

        #endregion

        #region Data

        /// <summary>
        /// Cached copy of the service value; the property getter returns it without any service
        /// call, so it reflects the last load, write, notification or undo.
        /// </summary>
        private bool _fieldTreatConsecutiveDelimitersAsOne = false;

        /// <summary>
        /// Column indexes start at 0 and are replaced by LoadData with the service's values.
        /// Neither LoadData nor the setters make a range check, so whatever int arrives is kept.
        /// </summary>
        private int _fieldRefDesignatorColumnIndex = 0;

        private int _fieldComponentColumnIndex = 0;

        private int _fieldComponentShapeColumnIndex = 0;

        private int _fieldMappingColumnIndex = 0;

        /// <summary>
        /// String fields start as empty strings, but LoadData, update notifications and Undo copy
        /// whatever value they receive, including null, so code reading these fields has to allow
        /// for null.
        /// </summary>
        private string _fieldRefDesignatorRangeIndicator = "";

        private string _fieldComponentNameRangeIndicator = "";

        private string _fieldComponentSourceFolder = "";

        private string _fieldComponentTargetFolder = "";

        private string _fieldComponentShapeSourceFolder = "";

        private string _fieldComponentShapeTargetFolder = "";

        /// <summary>
        /// Holds the OID of the referenced mapping rule. The field is readonly, so the instance
        /// itself is never replaced: LoadData, the MappingRules setter, update notifications and
        /// Undo all re-point it through SetOID, and OID 0 is written when the reference is cleared.
        /// </summary>
        private readonly Coupler _fieldMappingRulesId = new Coupler();

        /// <summary>
        /// Defaults are a tab between fields and a comma between list items, matching the
        /// DefaultValue attributes on the properties; they only hold until LoadData copies the
        /// service values over them.
        /// </summary>
        private string _fieldFieldDelimiter = "\t";

        private string _fieldListDelimiter = ",";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new format on the service inside the session's temporary folder for this
        /// object type and loads the data the service returns. This variant takes no session and
        /// relies on whatever SessionInstance the parameterless base constructor leaves in place.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BillOfMaterialsFormat(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BillOfMaterialsFormat()
        {
            // The create call and the load share one transaction scope. Commit is reached only
            // when the loop ends normally; a rethrown exception leaves the using block through
            // Dispose without Commit.
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                // The loop header never increments i. The counter changes only where it is passed
                // by ref to ForceCheckAlive or HandleCommunicationError, so those helpers decide
                // how many attempts are made; a successful attempt leaves through break.
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // During session initialization the call is attempted even when the
                        // service is not yet marked alive. Otherwise a service not marked alive is
                        // probed first and the loop restarts without touching the channel.
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // The temporary folder is looked up inside the try, so a retry after a
                        // communication error repeats the lookup as well as the create.
                        int nTmpFolderPathOid = SessionInstance.GetTempFolder(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.BillOfMaterialsFormat).OID;
                        // CreateFromFolder returns the new object's data contract; LoadData copies
                        // it into the fields and registers this instance in the session cache
                        // under the returned OID.
                        LoadData(GetChannel().CreateFromFolder(nTmpFolderPathOid));
                        // A successful round trip marks the service alive again, so the next call
                        // skips the liveness probe.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        // Only communication and socket failures are retried; the helper gets the
                        // counter by ref together with the exception and the session.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        // Any other exception, for example a NullReferenceException, is logged and
                        // rethrown at once with no retry.
                        Logger.DoLog("BillOfMaterialsFormat(): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Reached either after a successful create or when the counter reached
                // MaxNumberOfRetryAttempts; in the second case LoadData was never called and
                // nothing in this method throws.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Same retry and transaction pattern as the parameterless constructor, but the new object
        /// is created inside the given folder instead of the temporary folder.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BillOfMaterialsFormatProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BillOfMaterialsFormat(Folder folder)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // folder is dereferenced inside the try; a null folder raises
                        // NullReferenceException, which only the general catch handles, so it is
                        // logged and rethrown without retry.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates in the temporary folder and sends the name and user text with the create call
        /// itself, so no separate property writes or rollback records are made for them.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BillOfMaterialsFormat(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BillOfMaterialsFormat(string strName, string strUserText)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        int nTmpFolderPathOid = SessionInstance.GetTempFolder(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.BillOfMaterialsFormat).OID;
                        // The temporary folder OID, the name and the user text travel in a single
                        // service call; LoadData then takes the name and user text back from the
                        // returned contract.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nTmpFolderPathOid, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Combines the folder and the name with user text in one create call; the folder must not
        /// be null, for the same reason as in the folder-only variant.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BillOfMaterialsFormat(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BillOfMaterialsFormat(Folder folder, string strName, string strUserText)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // The returned contract already carries the name and user text, so
                        // LoadData picks them up through base.LoadData.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates inside the given folder with a name but no user text; the service call differs
        /// from the name-and-user-text variant.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BillOfMaterialsFormat(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BillOfMaterialsFormat(Folder folder, string strName)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // CreateFromFolderWithName takes only the folder OID and the name; the
                        // user text stays whatever the service assigns.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-aware counterpart of the parameterless constructor. The session is passed to the
        /// base constructor, which runs before this body, so the temporary folder lookup and the
        /// channel below use that session.
        /// </summary>
        public BillOfMaterialsFormat(Session session)
            : base(session)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // The temporary folder is resolved per object type, so the new format
                        // lands in the folder the session keeps for bill-of-materials formats.
                        int nTmpFolderPathOid = SessionInstance.GetTempFolder(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.BillOfMaterialsFormat).OID;
                        LoadData(GetChannel().CreateFromFolder(nTmpFolderPathOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-aware variant that creates inside the given folder; a null folder fails inside
        /// the try and is logged and rethrown.
        /// </summary>
        public BillOfMaterialsFormat(Folder folder, Session session)
            : base(session)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-aware variant creating in the temporary folder with an initial name and user
        /// text in one service call.
        /// </summary>
        public BillOfMaterialsFormat(string strName, string strUserText, Session session)
            : base(session)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        int nTmpFolderPathOid = SessionInstance.GetTempFolder(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.BillOfMaterialsFormat).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nTmpFolderPathOid, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-aware variant creating inside the given folder with an initial name and user
        /// text in one service call.
        /// </summary>
        public BillOfMaterialsFormat(Folder folder, string strName, string strUserText, Session session)
            : base(session)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-aware variant creating inside the given folder with an initial name only.
        /// </summary>
        public BillOfMaterialsFormat(Folder folder, string strName, Session session)
            : base(session)
        {
            using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
            {
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Wraps an object that already exists on the service: Load fetches its data by OID. No
        /// transaction scope is opened because nothing is created or changed on the service.
        /// </summary>
        internal BillOfMaterialsFormat(int nOid, Session session)
            : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Wraps an existing object addressed by its path instead of its OID; the same retry rules
        /// as Load(int) apply.
        /// </summary>
        internal BillOfMaterialsFormat(string strPath, Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Builds the proxy straight from a data contract the caller already holds, with no service
        /// call and no retry loop.
        /// </summary>
        internal BillOfMaterialsFormat(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BillOfMaterialsFormat data, Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// Accepts the base contract type and casts it explicitly, so data of any other contract
        /// type throws InvalidCastException here, unlike LoadDataFromBase, which ignores such data.
        /// </summary>
        internal BillOfMaterialsFormat(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BillOfMaterialsFormat)data);
        }

        /// <summary>
        /// Same retry loop as the constructors but without a transaction scope; return ends the
        /// loop after success. If the counter reaches the limit, the method returns with nothing
        /// loaded.
        /// </summary>
        private void Load(int nOid)
        {
            for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }
                    // LoadNi fetches the contract for this OID, and LoadData registers this
                    // instance under the OID it carries.
                    LoadData(GetChannel().LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch ( CommunicationException ex )
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch ( SocketException ex )
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch ( Exception ex )
                {
                    Logger.DoLog("BillOfMaterialsFormat.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Path-based counterpart of Load(int), with the same retry rules and the same silent
        /// return when the attempts run out.
        /// </summary>
        private void Load(string strPath)
        {
            for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch ( CommunicationException ex )
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch ( SocketException ex )
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch ( Exception ex )
                {
                    Logger.DoLog("BillOfMaterialsFormat.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses a safe cast, so data of another contract type, or null, is ignored and the fields
        /// stay as they were.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BillOfMaterialsFormat newData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BillOfMaterialsFormat;
            if(newData != null)
            {
                LoadData(newData);
            }
        }

        /// <summary>
        /// Copies a data contract into this proxy under LockObject, so a concurrent notification,
        /// reload or load cannot interleave with the field writes. data must not be null: its OID
        /// is read for the log message before any check.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BillOfMaterialsFormat data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading BillOfMaterialsFormat with OID: {0}", data.OID);

                // A resource object that is already loaded is kept as it is: every later load,
                // including one started by Reload, returns here without touching its fields.
                if (IsLoaded && IsResourceObject)
                    return;

                // IsLoaded is cleared for the whole copy and set again only at the end; if any
                // step throws, the object stays marked as not loaded.
                IsLoaded = false;

                // in case of ar.ena object with negative OID we replace OID with OID from session map
                if(data.OID < 0)
                {
                    // Example: a contract with OID -7 and a map entry from -7 to 812 ends up with
                    // OID 812, and the contract object itself is changed; a negative OID with no
                    // map entry is kept as it is.
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID is set before caching so AddNamedObject registers this instance under
                // the final, possibly remapped OID.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                // scalar members
                _fieldTreatConsecutiveDelimitersAsOne = data.TreatConsecutiveDelimitersAsOne;
                _fieldRefDesignatorColumnIndex = data.RefDesignatorColumnIndex;
                _fieldComponentColumnIndex = data.ComponentColumnIndex;
                _fieldComponentShapeColumnIndex = data.ComponentShapeColumnIndex;
                _fieldMappingColumnIndex = data.MappingColumnIndex;
                _fieldRefDesignatorRangeIndicator = data.RefDesignatorRangeIndicator;
                _fieldComponentNameRangeIndicator = data.ComponentNameRangeIndicator;
                _fieldComponentSourceFolder = data.ComponentSourceFolder;
                _fieldComponentTargetFolder = data.ComponentTargetFolder;
                _fieldComponentShapeSourceFolder = data.ComponentShapeSourceFolder;
                _fieldComponentShapeTargetFolder = data.ComponentShapeTargetFolder;
                _fieldFieldDelimiter = data.FieldDelimiter;
                _fieldListDelimiter = data.ListDelimiter;
                // The base class loads its share of the same contract; because the OID was
                // remapped above, the base sees the final value too.
                base.LoadData(data);

                // reference members
                _fieldMappingRulesId.SetOID(data.MappingRules, SessionInstance);
                // Dropping the cached instance makes the next read of MappingRules resolve it
                // again from the refreshed coupler, rather than return a rule the new data may no
                // longer reference.
                _fieldMappingRules = null;

                UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BillOfMaterialsFormat);
                // OnLoadDataComplete runs while the lock is still held and before IsLoaded is set,
                // so a hook that reads IsLoaded sees false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches the current data by this object's OID and feeds it through LoadData. A loaded
        /// resource object is not refreshed, because LoadData returns early for it. No transaction
        /// scope is opened since nothing is written.
        /// </summary>
        public override void Reload()
        {
            for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    // The OID used is the one currently held, which may already be the remapped
                    // value from an earlier load.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BillOfMaterialsFormat data = GetChannel().LoadNi(OID);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch(CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch(SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch(Exception ex)
                {
                    Logger.DoLog("BillOfMaterialsFormat.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether runs of delimiters count as one. Only this setter, LoadData, update
        /// notifications and Undo change the field; the getter never asks the service.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Treat consecutive delimiters as one.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool TreatConsecutiveDelimitersAsOne
        {
            get
            {
                return _fieldTreatConsecutiveDelimitersAsOne;
            }
            set
            {
                // An unchanged value returns before any transaction, so no service call is made
                // and no rollback record is written.
                if (_fieldTreatConsecutiveDelimitersAsOne.Equals(value))
                    return;

                // The transaction wraps the service write and the rollback record so they can be
                // committed together once the write succeeds.
                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Order matters: the service is written first, and only after that
                            // succeeds is the old value recorded for rollback and the field
                            // changed. If the call throws, neither the rollback record nor the
                            // field is touched.
                            GetChannel().set_TreatConsecutiveDelimitersAsOne(OID, value);
                            // The recorded value is the previous one; IUndo.Undo swaps it back
                            // under the same PropertyId.
                            RollbackManager.Set(_fieldTreatConsecutiveDelimitersAsOne, PropertyId.BillOfMaterialsFormat_TreatConsecutiveDelimitersAsOne, this);
                            _fieldTreatConsecutiveDelimitersAsOne = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:bool TreatConsecutiveDelimitersAsOne: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit also runs when the counter ran out without a successful write; in
                    // that case the field and the rollback log were never changed.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Index of the reference designator column. No range check is made here; the value is sent
        /// to the service exactly as given, negative values included.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Index of the column of the reference designator")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int RefDesignatorColumnIndex
        {
            get
            {
                return _fieldRefDesignatorColumnIndex;
            }
            set
            {
                // An identical int skips the service call and the rollback record.
                if (_fieldRefDesignatorColumnIndex.Equals(value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Same write, record, assign order as the flag above: a failed service
                            // call leaves both the field and the rollback log unchanged.
                            GetChannel().set_RefDesignatorColumnIndex(OID, value);
                            RollbackManager.Set(_fieldRefDesignatorColumnIndex, PropertyId.BillOfMaterialsFormat_RefDesignatorColumnIndex, this);
                            _fieldRefDesignatorColumnIndex = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:int RefDesignatorColumnIndex: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Index of the component name column; same caching, equality shortcut and rollback rules
        /// as RefDesignatorColumnIndex.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Index of the column, which contains the component name.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentColumnIndex
        {
            get
            {
                return _fieldComponentColumnIndex;
            }
            set
            {
                if (_fieldComponentColumnIndex.Equals(value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The old index is recorded only after the service accepts the new
                            // one, so the rollback log never holds a change the service rejected.
                            GetChannel().set_ComponentColumnIndex(OID, value);
                            RollbackManager.Set(_fieldComponentColumnIndex, PropertyId.BillOfMaterialsFormat_ComponentColumnIndex, this);
                            _fieldComponentColumnIndex = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:int ComponentColumnIndex: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Index of the component shape column; a setter call with the current value makes no
        /// service round trip.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Index of the column, which contains the component shape name.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentShapeColumnIndex
        {
            get
            {
                return _fieldComponentShapeColumnIndex;
            }
            set
            {
                if (_fieldComponentShapeColumnIndex.Equals(value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Write the service, record the previous index, then change the field;
                            // the order keeps the rollback record in step with the service.
                            GetChannel().set_ComponentShapeColumnIndex(OID, value);
                            RollbackManager.Set(_fieldComponentShapeColumnIndex, PropertyId.BillOfMaterialsFormat_ComponentShapeColumnIndex, this);
                            _fieldComponentShapeColumnIndex = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:int ComponentShapeColumnIndex: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Index of the mapping information column; changed only through the setter below,
        /// LoadData, notifications or Undo.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Index of the column, which contains the component shape mapping information.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int MappingColumnIndex
        {
            get
            {
                return _fieldMappingColumnIndex;
            }
            set
            {
                if (_fieldMappingColumnIndex.Equals(value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // A failure here leaves _fieldMappingColumnIndex at its old value, so
                            // the getter keeps returning what the service last confirmed.
                            GetChannel().set_MappingColumnIndex(OID, value);
                            RollbackManager.Set(_fieldMappingColumnIndex, PropertyId.BillOfMaterialsFormat_MappingColumnIndex, this);
                            _fieldMappingColumnIndex = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:int MappingColumnIndex: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// RangeValue(50) is metadata only; this setter does not check the length, so a longer
        /// string goes to the service as it is.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Contains the string which is used as reference designator range indicator.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string RefDesignatorRangeIndicator
        {
            get
            {
                return _fieldRefDesignatorRangeIndicator;
            }
            set
            {
                // String setters compare with string.Equals, so a field that has become null (for
                // example from a load or update packet carrying null) does not throw here.
                if (string.Equals(_fieldRefDesignatorRangeIndicator, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The new string is written to the service before the old one is
                            // recorded, so a rejected value leaves no rollback entry.
                            GetChannel().set_RefDesignatorRangeIndicator(OID, value);
                            RollbackManager.Set(_fieldRefDesignatorRangeIndicator, PropertyId.BillOfMaterialsFormat_RefDesignatorRangeIndicator, this);
                            _fieldRefDesignatorRangeIndicator = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string RefDesignatorRangeIndicator: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Component name range indicator; the same string.Equals shortcut, RangeValue metadata and
        /// write order as the reference designator range indicator apply.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Contains the string, which is used as component name range indicator.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ComponentNameRangeIndicator
        {
            get
            {
                return _fieldComponentNameRangeIndicator;
            }
            set
            {
                if (string.Equals(_fieldComponentNameRangeIndicator, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // A null value is passed to the service as it is; afterwards the
                            // getter returns null as well.
                            GetChannel().set_ComponentNameRangeIndicator(OID, value);
                            RollbackManager.Set(_fieldComponentNameRangeIndicator, PropertyId.BillOfMaterialsFormat_ComponentNameRangeIndicator, this);
                            _fieldComponentNameRangeIndicator = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string ComponentNameRangeIndicator: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Source folder for existing components; RangeValue(125) is metadata only and is not
        /// enforced by the setter.
        /// </summary>
        [RangeValue(125)]
        [DefaultValue("")]
        [Documentation("SIPLACE Pro folder, where the existing components for the mapping are located.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ComponentSourceFolder
        {
            get
            {
                return _fieldComponentSourceFolder;
            }
            set
            {
                if (string.Equals(_fieldComponentSourceFolder, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The folder is sent as a plain string; this code does not check that
                            // such a folder exists.
                            GetChannel().set_ComponentSourceFolder(OID, value);
                            RollbackManager.Set(_fieldComponentSourceFolder, PropertyId.BillOfMaterialsFormat_ComponentSourceFolder, this);
                            _fieldComponentSourceFolder = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string ComponentSourceFolder: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Target folder for created components; the same caching and rollback rules as the other
        /// string properties apply.
        /// </summary>
        [RangeValue(125)]
        [DefaultValue("")]
        [Documentation("SIPLACE Pro folder, where the created components should be written to.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ComponentTargetFolder
        {
            get
            {
                return _fieldComponentTargetFolder;
            }
            set
            {
                if (string.Equals(_fieldComponentTargetFolder, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The previous folder string is what Undo restores, so it is captured
                            // only after the service accepts the new one.
                            GetChannel().set_ComponentTargetFolder(OID, value);
                            RollbackManager.Set(_fieldComponentTargetFolder, PropertyId.BillOfMaterialsFormat_ComponentTargetFolder, this);
                            _fieldComponentTargetFolder = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string ComponentTargetFolder: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Source folder for component shapes; a repeated assignment of the same string makes no
        /// service call.
        /// </summary>
        [RangeValue(125)]
        [DefaultValue("")]
        [Documentation("SIPLACE Pro folder, where the component shapes are located, which are used during import.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ComponentShapeSourceFolder
        {
            get
            {
                return _fieldComponentShapeSourceFolder;
            }
            set
            {
                if (string.Equals(_fieldComponentShapeSourceFolder, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Service first, then rollback record, then field, as in every cached
                            // setter.
                            GetChannel().set_ComponentShapeSourceFolder(OID, value);
                            RollbackManager.Set(_fieldComponentShapeSourceFolder, PropertyId.BillOfMaterialsFormat_ComponentShapeSourceFolder, this);
                            _fieldComponentShapeSourceFolder = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string ComponentShapeSourceFolder: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Target folder for created component shapes; RangeValue(125) is not checked here.
        /// </summary>
        [RangeValue(125)]
        [DefaultValue("")]
        [Documentation("SIPLACE Pro folder, where the created component shapes should be written to.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ComponentShapeTargetFolder
        {
            get
            {
                return _fieldComponentShapeTargetFolder;
            }
            set
            {
                if (string.Equals(_fieldComponentShapeTargetFolder, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // On a communication failure the loop retries this exact call with the
                            // same value; the field changes only after one attempt succeeds.
                            GetChannel().set_ComponentShapeTargetFolder(OID, value);
                            RollbackManager.Set(_fieldComponentShapeTargetFolder, PropertyId.BillOfMaterialsFormat_ComponentShapeTargetFolder, this);
                            _fieldComponentShapeTargetFolder = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string ComponentShapeTargetFolder: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Reference to the mapping rule, held as a coupler OID plus a lazily resolved instance.
        /// The getter resolves and caches; the setter writes the service first, then updates the
        /// cache, coupler and rollback record in a fixed order.
        /// </summary>
        [Documentation("Coupler to a CAD import mapping rules object, which describes how the CAD data is mapped to components and component shapes in SIPLACE Pro.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
                           "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public CadImportMappingRule MappingRules
        {
            get
            {
                try
                {
                    // Resolves the rule on the first read after a load or change and caches it.
                    // When the coupler holds no loaded reference, the getter returns null.
                    if(_fieldMappingRules == null)
                    {
                        if(_fieldMappingRulesId.IsLoaded)
                        {
                            _fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(SessionInstance, _fieldMappingRulesId);
                        }
                    }
                    return _fieldMappingRules;
                }
                catch(Exception ex)
                {
                    // Resolution errors are logged and rethrown; the cache stays null, so the next
                    // read tries to resolve again.
                    Logger.DoLog("BillOfMaterialsFormat:ProxyBiz.CadImportMappingRule MappingRules: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

            set
            {
                // Assigning the instance already cached does nothing. Equals is called on the
                // cache, so the shortcut applies only when a rule has been resolved before.
                if(_fieldMappingRules != null && _fieldMappingRules.Equals(value))
                    return;

                // Clearing a reference that is not set needs no service call and writes no
                // rollback record.
                if(!_fieldMappingRulesId.IsLoaded && value==null)
                    return;

                // Runs before the transaction opens, so an exception from this session check is
                // raised before any scope exists.
                ValidateObjectSessionInstances(value);

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {
                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // Setting and clearing use different service calls: a non-null value
                            // is sent by its OID through set_MappingRulesRef, null goes through
                            // set_MappingRules.
                            if(value != null)
                            {
                                GetChannel().set_MappingRulesRef(OID, value.OID);
                                _fieldMappingRules = MappingRules;
                                _fieldMappingRulesId.SetOID(value.OID, SessionInstance);
                                // The undo record stores the previous resolved instance, not its
                                // OID, so undo restores exactly that object; it is resolved from
                                // its OID before the coupler changes.
                                RollbackManager.Set(_fieldMappingRules, PropertyId.BillOfMaterialsFormat_MappingRulesRef, this);
                                // The cache takes the assigned instance itself, so the getter
                                // returns exactly that object until the next load, notification or
                                // undo.
                                _fieldMappingRules = value;
                            }
                            else
                            {
                                GetChannel().set_MappingRules(OID, null);
                                // The null branch follows the same steps as the non-null one: the
                                // old rule is resolved from the untouched coupler before the
                                // coupler changes.
                                _fieldMappingRules = MappingRules;
                                // OID 0 marks the coupler as empty; Undo also writes 0 when it
                                // restores a null reference.
                                _fieldMappingRulesId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldMappingRules, PropertyId.BillOfMaterialsFormat_MappingRulesRef, this);
                                _fieldMappingRules = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch ( CommunicationException ex )
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch ( SocketException ex )
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch ( Exception ex )
                        {
                            Logger.DoLog("BillOfMaterialsFormat:ProxyBiz.CadImportMappingRule MappingRules: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Delimiter between fields of a row. It is a string, so it may hold more than one
        /// character; the RangeValue(50) limit is not enforced by the setter.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("\t")]
        [Documentation("Delimiter of a field")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string FieldDelimiter
        {
            get
            {
                return _fieldFieldDelimiter;
            }
            set
            {
                if (string.Equals(_fieldFieldDelimiter, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // A value the service refuses leaves the tab default or the last
                            // confirmed delimiter in place, because the field is assigned only
                            // after this call.
                            GetChannel().set_FieldDelimiter(OID, value);
                            RollbackManager.Set(_fieldFieldDelimiter, PropertyId.BillOfMaterialsFormat_FieldDelimiter, this);
                            _fieldFieldDelimiter = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string FieldDelimiter: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Delimiter between items of a list within a field; same caching, shortcut and rollback
        /// rules as FieldDelimiter.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue(",")]
        [Documentation("Delimiter of a list")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ListDelimiter
        {
            get
            {
                return _fieldListDelimiter;
            }
            set
            {
                if (string.Equals(_fieldListDelimiter, value))
                    return;

                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {

                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The comma default is replaced only after the service accepts the new
                            // delimiter.
                            GetChannel().set_ListDelimiter(OID, value);
                            RollbackManager.Set(_fieldListDelimiter, PropertyId.BillOfMaterialsFormat_ListDelimiter, this);
                            _fieldListDelimiter = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:string ListDelimiter: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Not backed by a field: every read and every write goes to the service. The setter writes
        /// no rollback record, so Undo cannot restore this value.
        /// </summary>
        [Model(false)]
        public bool UseDashAsComponentNameRangeDesignator
        {
            get
            {
                // If the counter reaches the limit without a successful call, the getter returns
                // this default false, which callers cannot tell apart from a real false.
                bool bReturn = false;
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // Each read is a separate service round trip; repeated reads in a loop
                        // cost one call each.
                        bReturn = GetChannel().get_UseDashAsComponentNameRangeDesignator(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat:bool UseDashAsComponentNameRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return bReturn;
            }

            // No equality check: every assignment makes a service call, even when the value is
            // unchanged.
            set
            {
                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {
                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            GetChannel().set_UseDashAsComponentNameRangeDesignator(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:bool UseDashAsComponentNameRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Uncached flag read from and written to the service on every access; the getter falls
        /// back to false when the attempts run out.
        /// </summary>
        [Model(false)]
        public bool UseTwoDotsAsComponentNameRangeDesignator
        {
            get
            {
                bool bReturn = false;
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // No local copy is kept, so two reads can differ if the service value
                        // changes between them.
                        bReturn = GetChannel().get_UseTwoDotsAsComponentNameRangeDesignator(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat:bool UseTwoDotsAsComponentNameRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return bReturn;
            }

            // Like the other uncached flags, the setter has no equality shortcut and records
            // nothing for Undo.
            set
            {
                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {
                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            GetChannel().set_UseTwoDotsAsComponentNameRangeDesignator(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:bool UseTwoDotsAsComponentNameRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Uncached flag for the reference designator range; every access is a service call with
        /// the usual retry loop.
        /// </summary>
        [Model(false)]
        public bool UseDashAsRefDesignatorRangeDesignator
        {
            get
            {
                bool bReturn = false;
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // The result is returned directly from the service; no notification keeps
                        // a local copy of it.
                        bReturn = GetChannel().get_UseDashAsRefDesignatorRangeDesignator(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat:bool UseDashAsRefDesignatorRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return bReturn;
            }

            // Writes go straight to the service inside a transaction scope, with no rollback
            // record.
            set
            {
                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {
                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            GetChannel().set_UseDashAsRefDesignatorRangeDesignator(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:bool UseDashAsRefDesignatorRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Uncached flag for the reference designator range; reads fall back to false when no
        /// attempt succeeds.
        /// </summary>
        [Model(false)]
        public bool UseTwoDotsAsRefDesignatorRangeDesignator
        {
            get
            {
                bool bReturn = false;
                for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // A fresh service call on each read, like the other uncached flags.
                        bReturn = GetChannel().get_UseTwoDotsAsRefDesignatorRangeDesignator(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch(CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("BillOfMaterialsFormat:bool UseTwoDotsAsRefDesignatorRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return bReturn;
            }

            // Every assignment reaches the service, even when it repeats the current value.
            set
            {
                using ( TransactionScope transactionScope = new TransactionScope(SessionInstance) )
                {
                    for (int i = 0;i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if(!(SessionInstance.IsServiceAlive || SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            GetChannel().set_UseTwoDotsAsRefDesignatorRangeDesignator(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch(CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("BillOfMaterialsFormat:bool UseTwoDotsAsRefDesignatorRangeDesignator: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Asks SessionManager for the channel on each call, keyed by the contract interface name
        /// and this object's session; the retry loops call GetChannel again on every attempt rather
        /// than holding one channel.
        /// </summary>
        private IBillOfMaterialsFormat GetChannel()
        {
            return SessionManager.GetChannel<IBillOfMaterialsFormat>("IBillOfMaterialsFormat", SessionInstance);
        }
        #endregion

        #region IProxy Members
        /// <summary>
        /// Exposes the same session-bound channel to callers through IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region Internal Methods
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
            // All handling of sub-object creation is left to OnCustomProcessCreateNotification.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The hook's result is returned unchanged.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet of an update notification to the matching cached field. These writes
        /// go straight to the fields; no service call is made, and the packets are processed in the
        /// order they arrive.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int nVersion = packet.Version;
                // packet.NewValue is unboxed with a cast matching each field's type; a value of
                // another boxed type throws InvalidCastException and stops the loop, leaving later
                // packets unapplied.
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.BillOfMaterialsFormat_TreatConsecutiveDelimitersAsOne:
                        // The packet's version is passed along with the field by ref, so
                        // SetVersionAndUpdate can write the field directly.
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_TreatConsecutiveDelimitersAsOne, nVersion, ref _fieldTreatConsecutiveDelimitersAsOne, (bool)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_RefDesignatorColumnIndex:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_RefDesignatorColumnIndex, nVersion, ref _fieldRefDesignatorColumnIndex, (int)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ComponentColumnIndex:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ComponentColumnIndex, nVersion, ref _fieldComponentColumnIndex, (int)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ComponentShapeColumnIndex:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ComponentShapeColumnIndex, nVersion, ref _fieldComponentShapeColumnIndex, (int)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_MappingColumnIndex:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_MappingColumnIndex, nVersion, ref _fieldMappingColumnIndex, (int)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_RefDesignatorRangeIndicator:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_RefDesignatorRangeIndicator, nVersion, ref _fieldRefDesignatorRangeIndicator, (string)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ComponentNameRangeIndicator:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ComponentNameRangeIndicator, nVersion, ref _fieldComponentNameRangeIndicator, (string)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ComponentSourceFolder:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ComponentSourceFolder, nVersion, ref _fieldComponentSourceFolder, (string)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ComponentTargetFolder:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ComponentTargetFolder, nVersion, ref _fieldComponentTargetFolder, (string)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ComponentShapeSourceFolder:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ComponentShapeSourceFolder, nVersion, ref _fieldComponentShapeSourceFolder, (string)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ComponentShapeTargetFolder:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ComponentShapeTargetFolder, nVersion, ref _fieldComponentShapeTargetFolder, (string)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_MappingRulesRef:
                        // The reference case passes both the cached instance and the coupler, and
                        // the new value is the referenced OID as an int rather than an object.
                        this.SetVersionAndUpdateReference(PropertyId.BillOfMaterialsFormat_MappingRulesRef, nVersion, ref _fieldMappingRules, _fieldMappingRulesId, (int)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_FieldDelimiter:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_FieldDelimiter, nVersion, ref _fieldFieldDelimiter, (string)packet.NewValue);
                        break;

                    case PropertyId.BillOfMaterialsFormat_ListDelimiter:
                        this.SetVersionAndUpdate(PropertyId.BillOfMaterialsFormat_ListDelimiter, nVersion, ref _fieldListDelimiter, (string)packet.NewValue);
                        break;

                    default:
                        // Any other property id goes to the custom hook unchanged.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #region Overridden BaseClasses.ServerObjectBase members

        /// <summary>
        /// Logs around InternalFindObject. The start message is gated by IsDebugEnabled, but the
        /// result message in finally is not, so it is written on every call, and after an exception
        /// it reports that no object was found.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject findObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, this);
            }
            try
            {
                findObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (findObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, findObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this);
                }
            }

            return findObject;
        }

        /// <summary>
        /// Same logging pattern as FindObject around the deep search, which can resolve and cache
        /// the mapping rule as a side effect.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject findObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this);
            }
            try
            {
                findObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (findObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, findObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this);
                }
            }

            return findObject;
        }

        /// <summary>
        /// The null check comes before logging and the search. The finally message reports
        /// dictServerObjects.Count, which includes any entries the caller added before the call.
        /// </summary>
        public override void GetChildServerObjects(bool  bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if(dictServerObjects == null) 
                throw new ArgumentNullException("dictServerObjects");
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
                Logger.DoLog("BillOfMaterialsFormat.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected before the hook is reached; other errors are logged and
            // rethrown.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Logs around InternalFindServerObject; the result message in finally is written whether
        /// or not debug logging is enabled.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject findObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }
            try
            {
                findObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (findObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, findObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this);
                }
            }

            return findObject;
        }

        /// <summary>
        /// Returns false when nothing matches. If InternalIsReferencedInHierarchy throws, the
        /// finally log still reports false before the exception propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bFound = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }
            try
            {
                bFound = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bFound, ToString());
            }

            return bFound;
        }

        #endregion

        #region IUndo Members
        /// <summary>
        /// Reverses one recorded property change; only operation[0] is read. The field is swapped
        /// with the recorded value: the current value is saved, the field takes the recorded one,
        /// and the saved value goes back into the record, so applying the same operation again
        /// reverts the undo. Example: RefDesignatorColumnIndex is 4 and the record holds 2;
        /// afterwards the field is 2 and the record 4. Only local fields change; the service is not
        /// called here.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty undoProperty = operation[0];
            PropertyId   id           = undoProperty.Id;
            object       origValue    = undoProperty.Value;

            switch ( id )
            {
                case PropertyId.BillOfMaterialsFormat_TreatConsecutiveDelimitersAsOne:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTreatConsecutiveDelimitersAsOne + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_TreatConsecutiveDelimitersAsOne = _fieldTreatConsecutiveDelimitersAsOne;
					// The cast must match the field type; a record holding another type throws
					// InvalidCastException before the field is changed.
					_fieldTreatConsecutiveDelimitersAsOne = (bool)origValue;
					origValue = BillOfMaterialsFormat_TreatConsecutiveDelimitersAsOne;
					break;

                case PropertyId.BillOfMaterialsFormat_RefDesignatorColumnIndex:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRefDesignatorColumnIndex + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_RefDesignatorColumnIndex = _fieldRefDesignatorColumnIndex;
					// An int record unboxes back into the index field; the swap leaves the old
					// index in the record for reapplying.
					_fieldRefDesignatorColumnIndex = (int)origValue;
					origValue = BillOfMaterialsFormat_RefDesignatorColumnIndex;
					break;

                case PropertyId.BillOfMaterialsFormat_ComponentColumnIndex:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentColumnIndex + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ComponentColumnIndex = _fieldComponentColumnIndex;
					_fieldComponentColumnIndex = (int)origValue;
					origValue = BillOfMaterialsFormat_ComponentColumnIndex;
					break;

                case PropertyId.BillOfMaterialsFormat_ComponentShapeColumnIndex:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentShapeColumnIndex + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ComponentShapeColumnIndex = _fieldComponentShapeColumnIndex;
					_fieldComponentShapeColumnIndex = (int)origValue;
					origValue = BillOfMaterialsFormat_ComponentShapeColumnIndex;
					break;

                case PropertyId.BillOfMaterialsFormat_MappingColumnIndex:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldMappingColumnIndex + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_MappingColumnIndex = _fieldMappingColumnIndex;
					_fieldMappingColumnIndex = (int)origValue;
					origValue = BillOfMaterialsFormat_MappingColumnIndex;
					break;

                case PropertyId.BillOfMaterialsFormat_RefDesignatorRangeIndicator:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRefDesignatorRangeIndicator + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_RefDesignatorRangeIndicator = _fieldRefDesignatorRangeIndicator;
					// A null record is allowed for string fields and restores null.
					_fieldRefDesignatorRangeIndicator = (string)origValue;
					origValue = BillOfMaterialsFormat_RefDesignatorRangeIndicator;
					break;

                case PropertyId.BillOfMaterialsFormat_ComponentNameRangeIndicator:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentNameRangeIndicator + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ComponentNameRangeIndicator = _fieldComponentNameRangeIndicator;
					_fieldComponentNameRangeIndicator = (string)origValue;
					origValue = BillOfMaterialsFormat_ComponentNameRangeIndicator;
					break;

                case PropertyId.BillOfMaterialsFormat_ComponentSourceFolder:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentSourceFolder + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ComponentSourceFolder = _fieldComponentSourceFolder;
					_fieldComponentSourceFolder = (string)origValue;
					origValue = BillOfMaterialsFormat_ComponentSourceFolder;
					break;

                case PropertyId.BillOfMaterialsFormat_ComponentTargetFolder:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentTargetFolder + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ComponentTargetFolder = _fieldComponentTargetFolder;
					_fieldComponentTargetFolder = (string)origValue;
					origValue = BillOfMaterialsFormat_ComponentTargetFolder;
					break;

                case PropertyId.BillOfMaterialsFormat_ComponentShapeSourceFolder:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentShapeSourceFolder + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ComponentShapeSourceFolder = _fieldComponentShapeSourceFolder;
					_fieldComponentShapeSourceFolder = (string)origValue;
					origValue = BillOfMaterialsFormat_ComponentShapeSourceFolder;
					break;

                case PropertyId.BillOfMaterialsFormat_ComponentShapeTargetFolder:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentShapeTargetFolder + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ComponentShapeTargetFolder = _fieldComponentShapeTargetFolder;
					_fieldComponentShapeTargetFolder = (string)origValue;
					origValue = BillOfMaterialsFormat_ComponentShapeTargetFolder;
					break;

                case PropertyId.BillOfMaterialsFormat_MappingRulesRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldMappingRules + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_MappingRulesRef = _fieldMappingRules;
					// The cached instance is restored and the coupler re-pointed to its OID, or to
					// 0 for a null record, so the getter and the find methods agree with the
					// restored instance.
					_fieldMappingRules = (CadImportMappingRule)origValue;
					if (_fieldMappingRules != null)
					    _fieldMappingRulesId.SetOID(_fieldMappingRules.OID, SessionInstance);
					else
					    _fieldMappingRulesId.SetOID(0, SessionInstance);
					origValue = BillOfMaterialsFormat_MappingRulesRef;
					break;

                case PropertyId.BillOfMaterialsFormat_FieldDelimiter:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFieldDelimiter + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_FieldDelimiter = _fieldFieldDelimiter;
					_fieldFieldDelimiter = (string)origValue;
					origValue = BillOfMaterialsFormat_FieldDelimiter;
					break;

                case PropertyId.BillOfMaterialsFormat_ListDelimiter:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldListDelimiter + "] Orig Value = [" + origValue + "].", "Undo");
					object BillOfMaterialsFormat_ListDelimiter = _fieldListDelimiter;
					_fieldListDelimiter = (string)origValue;
					origValue = BillOfMaterialsFormat_ListDelimiter;
					break;


                default:
                    // Unknown ids go to OnCustomUndo, whose return value becomes the record's new
                    // value, keeping the same swap contract.
                    origValue = OnCustomUndo(id, origValue);
                    break;
            }
            // Writing back the value that was current before the undo is what lets the same record
            // be applied again to return to it.
            undoProperty.Value = origValue;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Search this instance for a proxy business object with the specified OID.
        /// Calls InternalFindSubObject(OID).
        /// Override this function if you have subproxy business objects.
        /// </summary>
        /// <param name="nOid">The nOid.</param>
        /// <returns>IProxyBizObject</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                // Any OID other than this object's own falls through to InternalFindSubObject.
                return InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Search this instance and child proxy business objects for a proxy business object with the specified OID.
        /// Override this function if you have child proxy business objects.				
        /// </summary>
        /// <param name="nOid">The nOid.</param>
        /// <returns>IProxyBizObject</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject found = null;
                if (OID == nOid)
                {
                    return this;
                }

                // Unlike InternalIsReferencedInHierarchy, this search resolves an unresolved
                // mapping rule first, so a deep search can create and cache the rule instance as a
                // side effect.
                if (_fieldMappingRules == null && _fieldMappingRulesId.IsLoaded)
                {
                    _fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(SessionInstance, _fieldMappingRulesId);
                }

                if (_fieldMappingRules != null)
                {
                    // The rule's own deep search runs first; the direct OID comparison after it
                    // matters only when that search did not already return the rule itself.
                    found = _fieldMappingRules.InternalFindObjectDeep(nOid);
                    if (found != null)
                    {
                        return found;
                    }
                    else if(_fieldMappingRules.OID == nOid)
                    {
                        return _fieldMappingRules;
                    }
                }

                // When nothing matched, the hook's result, possibly null, is returned.
                found = OnInternalFindObjectDeep(nOid);
                return found;
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// InternalFindServerObject method implementation for class BillOfMaterialsFormat
        /// </summary>
        /// <param name="nServerObjectId">The OID of the server object to search for.</param>
        /// <returns>IObject</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject found = null;
                if (OID == nServerObjectId)
                {
                    return this;
                }

                // The coupler's OID is compared before anything is resolved, so the rule instance
                // is created only when it is the object being sought.
                if (_fieldMappingRulesId.IsLoaded && _fieldMappingRulesId.OID == nServerObjectId)
                {
                    if (_fieldMappingRules == null)
                    {
                        _fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(SessionInstance, _fieldMappingRulesId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldMappingRules.ObjectType);
                    return _fieldMappingRules;
                }
                found = OnInternalFindServerObject(nServerObjectId);
                return found;
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                 // The level is incremented on the local copy only, so the mapping rule is
                 // recorded one level below the caller. Example: called with 0, the rule goes in
                 // at 1 and is passed 1 for its own children.
                 nHierarchyLevel++;
                // With bOnlyIncludeLoaded true, an unresolved rule is not resolved and is
                // therefore left out of the result.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldMappingRules == null && _fieldMappingRulesId.IsLoaded)
                    {
                        _fieldMappingRules = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CadImportMappingRule>(SessionInstance, _fieldMappingRulesId);
                    }
                }
                // Add this object's child objects
                if(_fieldMappingRules != null && _fieldMappingRules.IsServerObject)
                {
                   // ContainsKey avoids the ArgumentException that Dictionary.Add throws on a
                   // duplicate key; the first level recorded for an object is kept, while the
                   // recursion below still runs.
                   if(!dictServerObjects.ContainsKey(_fieldMappingRules)) 
                    {
                        dictServerObjects.Add(_fieldMappingRules, nHierarchyLevel);
                   }
 
                    _fieldMappingRules.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
 
                // The hook receives the already incremented level, so anything it adds sits at the
                // same depth as the mapping rule.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);		
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Sub-object collection is left entirely to the hook.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// InternalIsReferencedInHierarchy method implementation for class BillOfMaterialsFormat
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param>
        /// <returns>True/False</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                // Only an already resolved rule is checked; a reference held only in the coupler
                // is not seen here, and the hook decides the result.
                if (_fieldMappingRules != null)
                {
                    // The rule's own hierarchy is searched before its OID is compared, mirroring
                    // InternalFindObjectDeep.
                    if (_fieldMappingRules.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    else if(_fieldMappingRules.OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BillOfMaterialsFormat.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    }
}
