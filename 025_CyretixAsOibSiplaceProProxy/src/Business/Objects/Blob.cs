/*
 * Client-side proxy for a binary data resource held by a remote service. Creating constructors,
 * loads, reloads and most property accessors call the service through an IBlob channel that is
 * looked up for this object's session. Creation and edits run inside a TransactionScope and a
 * retry loop: CommunicationException and SocketException go to ReliableChannelHelper, and any
 * other exception is logged and rethrown. Server data is copied into private fields by LoadData,
 * which also registers the object in the session's ObjectCache; update notifications and undo
 * later overwrite the same fields. BaseTypeID, Type, CustomFormat, CustomVersion and
 * DefaultApplication are read from those fields, while StreamIO, IsCustomObject,
 * BaseResourceObjectId and String ask the server on every access.
 */
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;       // For DefaultValueAttribute
using System.IO;                   // For StreamIO properties
using System.Runtime.Serialization; // For IDeserializationCallback
using System.ServiceModel;         // For CommunicationException
using System.Threading;
using Cyretix.As.Oib.Common.Proxy.Logging;                 // For Logger
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces; // For IObject, IProxy and IUndo
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {

    /// <summary>
    ///   <para>Blob Resource object. Represents the binary large object (BLOB) data to be viewed or edited.</para>
    /// </summary>
    /// <remarks>
    ///   <para>Blobs are based on the BLOB resource. Blobs
    ///   are added to the resource repository by referencing them from the Blob property in the
    ///   Resource interface. The ServerObject property in the Blob class references the SIPLACE Pro resource object associated with
    ///   the Blob. The following SIPLACE Pro objects have a BLOB association:</para>
    ///   <list type="bullet">
    ///     <item>
    ///       <description>Component</description>
    ///     </item>
    ///     <item>
    ///       <description>Pads Type</description>
    ///     </item>
    ///     <item>
    ///       <description>Script Document</description>
    ///     </item>
    ///     <item>
    ///       <description>Library</description>
    ///     </item>
    ///     <item>
    ///       <description>Setup</description>
    ///     </item>
    ///     <item>
    ///       <description>Line Message</description>
    ///     </item>
    ///   </list> 
    /// </remarks>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class Blob : ServerObjectBase, IDeserializationCallback, IProxy, IUndo {

        #region Blob Constructors

        /// <summary>
        ///   <para>The default constructor. Creates a new Blob object.</para>
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " + 
                  "Please use Blob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Blob() {

            // This constructor has no explicit base call, so it chains to the parameterless
            // ServerObjectBase constructor and uses whatever SessionInstance that leaves in place.
            // The scope wraps the whole retry loop and is committed only on normal exit. An
            // exception rethrown from inside skips Commit, and the using block then disposes the
            // scope.
            using (var ts = new TransactionScope(SessionInstance)) {
                // The loop header has no increment. The attempt counter i changes only through the
                // ref calls to ReliableChannelHelper, and a successful creation leaves through
                // break. Commit below runs whether the loop ended by break or by reaching
                // MaxNumberOfRetryAttempts.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        // When the session marks the service as not alive and is not initializing,
                        // this pass only asks the helper to check the service and does not call
                        // it. The next pass tries the real call again. While the session is
                        // initializing, the call goes ahead even if the service is marked not
                        // alive.
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // With no folder given, the object is created in the session's
                            // temporary folder for Blob objects. That folder is looked up again on
                            // each attempt.
                            int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Blob).OID;
                            // The server creates the object and returns its data. LoadData copies
                            // the data into this proxy and registers the proxy in the session
                            // cache under the returned OID.
                            LoadData(GetChannel().CreateFromFolder(nFolderOid));
                            // A successful call marks the session's service as alive, so later
                            // calls through this session skip the checking branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        // Communication failures are not rethrown here. They go to the helper with
                        // the counter by ref, and the loop continues unless the helper throws.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        // Socket errors take the same path as communication errors, including the
                        // shared attempt counter.
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        // Any other exception is logged and rethrown with `throw;`, which keeps
                        // its stack trace, ends the retries and skips Commit.
                        Logger.DoLog("Blob(): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object in a specific folder.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="folder">The folder where the resource object is to be created.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " +
                  "Please use BlobProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Blob(Folder folder) {
            // Same retry and transaction pattern as the parameterless constructor, but the object
            // is created directly in the caller's folder and not in the temporary one.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // folder.OID is read inside the try. A null folder therefore raises
                            // NullReferenceException, which the general handler logs and rethrows
                            // instead of retrying.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object from a Blob template.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="strName">The name of the new resource obect.</param>
        /// <param name="strUserText">The index of the new resource object.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " +
                  "Please use Blob(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Blob(string strName, string strUserText) {
            // Creates the object in the temporary Blob folder with a name and user text supplied
            // at creation.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Blob).OID;
                            // Name and user text travel with the create call itself, so no
                            // property setter runs and no rollback entry is recorded for them.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object from a Blob template.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="folder">The folder where the resource object is to be created.</param>
        /// <param name="strName">The name of the new resource obect.</param>
        /// <param name="strUserText">The index of the new resource object.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " +
                  "Please use Blob(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Blob(Folder folder, string strName, string strUserText) {
            // Combines an explicit folder with name and user text. It also chains to the
            // parameterless base constructor, like the other obsolete overloads.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // A null folder fails here with NullReferenceException and is logged
                            // and rethrown, not retried.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object from a Blob template.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="folder">The folder where the resource object is to be created.</param>
        /// <param name="strName">The name of the new resource obect.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " +
                  "Please use Blob(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Blob(Folder folder, string strName) {
            // Explicit folder plus name only. No user text is sent.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // Uses CreateFromFolderWithName, so the server decides any user text.
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>The default constructor. Creates a new Blob object.</para>
        /// </summary>
        /// <param name="session">The session this object is contained in.</param>
        public Blob(Session session)
            : base(session) {

            // The caller's session goes to ServerObjectBase before this body runs. The body
            // reaches the session only through SessionInstance, for the scope, the retry limit and
            // the temporary folder.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // Same temporary-folder lookup as the parameterless overload, now made
                            // against the caller's session.
                            int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Blob).OID;
                            LoadData(GetChannel().CreateFromFolder(nFolderOid));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object in a specific folder.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="folder">The folder where the resource object is to be created.</param>
        /// <param name="session">The session this object is contained in.</param>
        public Blob(Folder folder, Session session)
            : base(session) {
            // Session-aware counterpart of Blob(Folder). The object is created in the given folder
            // inside a committed transaction.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // folder.OID is dereferenced on each attempt, so a null folder throws
                            // on the first pass.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object from a Blob template.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="strName">The name of the new resource obect.</param>
        /// <param name="strUserText">The index of the new resource object.</param>
        /// <param name="session">The session this object is contained in.</param>
        public Blob(string strName, string strUserText, Session session)
            : base(session) {
            // Session-aware creation in the temporary folder with name and user text passed to the
            // server at creation.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Blob).OID;
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object from a Blob template.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="folder">The folder where the resource object is to be created.</param>
        /// <param name="strName">The name of the new resource obect.</param>
        /// <param name="strUserText">The index of the new resource object.</param>
        /// <param name="session">The session this object is contained in.</param>
        public Blob(Folder folder, string strName, string strUserText, Session session)
            : base(session) {
            // Session-aware creation with explicit folder, name and user text. It has the same
            // exception routing as the other constructors.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Specialized constructor used to create a new object from a Blob template.</para>
        ///   <para>permission: Neither Has Access nor Can Modify permission is required.</para>
        /// </summary>
        /// <param name="folder">The folder where the resource object is to be created.</param>
        /// <param name="strName">The name of the new resource obect.</param>
        /// <param name="session">The session this object is contained in.</param>
        public Blob(Folder folder, string strName, Session session)
            : base(session) {
            // Session-aware creation with explicit folder and name only.
            using (var ts = new TransactionScope(SessionInstance)) {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        ///   <para>Used internally by the framework to create an instance of this class.</para>
        /// </summary>
        /// <param name="nOid">The Oid of the object to create.</param>
        /// <param name="session">The session this object is contained in.</param>
        internal Blob(int nOid, Session session)
            : base(session) {
            // Loads an existing object by OID. Unlike the creating constructors, no
            // TransactionScope is opened.
            Load(nOid);
        }

        /// <summary>
        ///   <para>Used internally by the framework to create an instance of this class.</para>
        /// </summary>
        /// <param name="strPath">The path of the object to create.</param>
        /// <param name="session">The session this object is contained in.</param>
        internal Blob(string strPath, Session session)
            : base(session) {
            // Loads an existing object by path, with the same retry behaviour as the OID overload.
            Load(strPath);
        }

        /// <summary>
        ///   <para>Used internally by the framework to create an instance of this class.</para>
        /// </summary>
        /// <param name="data">The object data.</param>
        /// <param name="session">The session data.</param>
        internal Blob(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Blob data, Session session)
            : base(session) {
            // The caller already holds the contract data, so no server call, retry or transaction
            // happens here.
            LoadData(data);
        }

        internal Blob(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session) {
            // The hard cast throws InvalidCastException when the data is some other named object
            // type. LoadDataFromBase instead ignores a mismatch.
            LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Blob)data);
        }

        #endregion

        #region IDeserializationCallback Interface

        /// <summary>
        /// Runs after the formatter has rebuilt the object graph. It reattaches the proxy to a
        /// session, caches resource objects and restores parent links, in that order.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender) {
            // The session is taken from the static Session.InitializingSessionForDeserialization
            // before the cache step below checks _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are cached here, and they are cached as static objects.
            // LoadData registers objects through AddNamedObject instead.
            if ((null != _session) && (IsResourceObject)) {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Parent links are restored last, after the session and cache entry are in place.
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Load/LoadData Methods

        /// <summary>
        /// Fetches data by OID with LoadNi inside the usual retry loop. If the attempts run out
        /// without the helper throwing, LoadData is never reached and the fields keep their initial
        /// defaults.
        /// </summary>
        private void Load(int nOid) {
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                try {
                    if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    } else {
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                } catch (CommunicationException ce) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                } catch (System.Net.Sockets.SocketException se) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                } catch (Exception ex) {
                    Logger.DoLog("Blob.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Path-based twin of Load(int): the server resolves strPath and returns the object's data.
        /// </summary>
        private void Load(string strPath) {
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                try {
                    if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    } else {
                        LoadData(GetChannel().LoadNi(strPath));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                } catch (CommunicationException ce) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                } catch (System.Net.Sockets.SocketException se) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                } catch (Exception ex) {
                    Logger.DoLog("Blob.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Entry point for base-class code that holds untyped contract data. Data of another type,
        /// or null, is ignored without error and leaves the current fields unchanged.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
            var objData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Blob;
            if (null != objData) {
                LoadData(objData);
            }
        }

        /// <summary>
        /// Copies server data into this proxy. It resolves a negative OID through the session map,
        /// caches the object, fills the five cached fields, lets the base class load shared data
        /// and sets IsLoaded only at the very end.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Blob data) {
            // The lock serializes concurrent LoadData calls on this object. The setters,
            // notifications and undo shown below do not take this lock.
            lock (LockObject) {
                // Logged before any check, so every call is recorded, including the ones that
                // return at the next line.
                Logger.DoLog("Loading Blob with OID: {0}", data.OID);
                // An already loaded resource object is never refreshed. Later calls, including the
                // one made by Reload, return here and keep the existing fields.
                if ((IsLoaded) && (IsResourceObject)) return;
                // IsLoaded stays false while the fields are replaced. If any later step throws,
                // the object is left marked as not loaded.
                IsLoaded = false;
                // A negative OID is replaced by its entry in SessionInstance.MapOids when one
                // exists, and the data object itself is changed. Example: data.OID -5 with
                // MapOids[-5] = 1200 becomes 1200, which is then set and cached. With no entry, -5
                // is kept.
                if (data.OID < 0) {
                    if (SessionInstance.MapOids.ContainsKey(data.OID)) {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // SetOid runs before the cache insert, so the object is cached under the resolved
                // OID.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // The enum values arrive as integers and are cast without range checks. An integer
                // that has no named member is stored as it is.
                _fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
                _fieldType = (BlobType)data.Type_Int;
                _fieldCustomFormat = data.CustomFormat;
                _fieldCustomVersion = data.CustomVersion;
                _fieldDefaultApplication = data.DefaultApplication;
                // The base class loads its shared data after the Blob-specific fields are in
                // place.
                base.LoadData(data);
                UpdateObjectType(ObjectType.Blob);
                // The completion hook runs while the lock is still held and before IsLoaded
                // becomes true.
                OnLoadDataComplete(data);
                IsLoaded = true;
            } // Close Lock
        }

        #endregion

        #region Reload Methods

        /// <summary>
        ///  Reloads this object from the server.
        /// </summary>
        public override void Reload() {
            // Fetches fresh data by this object's OID and passes it to LoadData. For an already
            // loaded resource object, LoadData returns at its first check, so the fields are not
            // refreshed.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                try {
                    if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    } else {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Blob data = GetChannel().LoadNi(OID);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                } catch (CommunicationException ce) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                } catch (System.Net.Sockets.SocketException se) {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                } catch (Exception ex) {
                    Logger.DoLog("Blob.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Public Methods, Properities and Fields

        #region StreamIO

        /// <summary>
        ///   <para>Blob streamStream functions as a buffer to hold binary data (image file information).  For non-automation clients only (e.g. C++)</para>
        /// </summary>
        [Documentation("Blob streamStream functions as a buffer to hold binary data (image file information).  For non-automation clients only (e.g. C++)")]
        public MemoryStream StreamIO {
            // No field backs this property. Each read fetches the content from the server as a
            // string and converts it into a new MemoryStream. The getter has no retry loop and no
            // try block, so communication errors reach the caller directly.
            get {
                String stringValue = GetChannel().get_StreamIO(OID);
                MemoryStream memoryStreamValue = Helper.ConvertStringToStream(stringValue);
                return memoryStreamValue;
            }
            set {
                try {
                        // The stream is converted before the scope opens, so a conversion failure
                        // throws before any server call. The write is sent once, with no retry, no
                        // rollback entry and no IsResourceObject check.
                        String stringValue = Helper.ConvertStreamToString(value);
                        using (var ts = new TransactionScope(SessionInstance)) {
                            GetChannel().set_StreamIO(OID, stringValue);
                            ts.Commit();
                        }
                } catch (Exception ex) {
                    // Conversion errors and server errors both end here, are logged under the same
                    // message and are rethrown.
                    Logger.DoLog("Blob:System.IO.Stream StreamIO: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Type

        /// <summary>
        /// Cached value filled by LoadData and changed only by the setter, update notifications and
        /// undo. Its initializer matches the DefaultValue attribute, so an unloaded object reports
        /// Undefined.
        /// </summary>
        private ResourceIDs _fieldBaseTypeID = ResourceIDs.Undefined;
        /// <summary>
        ///   <para>Identifies the base resource object type from which this resource inherits.</para>
        /// </summary>
        [DefaultValue(ResourceIDs.Undefined)]
        [Documentation("BaseTypeID")]
        [Model(true)]
        public ResourceIDs BaseTypeID {
            get { return _fieldBaseTypeID; }
            set {
                // Resource objects are read-only through this setter. The call logs a warning and
                // returns without throwing, so callers get no error and should test
                // IsResourceObject themselves.
                if (IsResourceObject) {
                    Logger.DoLog("Blob.BaseTypeID: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;}
                // Assigning the value already held does nothing: no server call, no transaction
                // and no rollback entry.
                if (_fieldBaseTypeID.Equals(value)) return;
                // The scope covers both the server write and the rollback record below, and it is
                // committed only if the loop ends without an exception.
                using (var ts = new TransactionScope(this.SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            } else {
                                // The order matters. The server is updated first, then the old
                                // value is recorded, then the field changes. If the server call
                                // throws, neither the rollback log nor the field is touched.
                                GetChannel().set_BaseTypeID_Int(OID, (int)value);
                                // RollbackManager receives the value from before the change under
                                // PropertyId.Blob_BaseTypeID. IUndo.Undo switches on the same id
                                // to put it back.
                                RollbackManager.Set(_fieldBaseTypeID, PropertyId.Blob_BaseTypeID, this);
                                _fieldBaseTypeID = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        } catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        } catch (System.Net.Sockets.SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        } catch (Exception ex) {
                            Logger.DoLog("Blob:ProxyBizTypes.ResourceIDs BaseTypeID: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Cached type, defaulting to BlobType.Blob as its DefaultValue attribute states. It is
        /// refreshed by LoadData, notifications and undo.
        /// </summary>
        private BlobType _fieldType = BlobType.Blob;
        /// <summary>
        ///   <para>Returns constants associated with five different Blob (binary file) image types.</para>
        /// </summary>
        [DefaultValue(BlobType.Blob)]
        [Documentation("Blob type. Returns constants associated with five different Blob (binary file) image types.")]
        [Model(true)]
        public BlobType Type {
            get { return _fieldType; }
            set {
                // Same read-only rule for resource objects as BaseTypeID: a warning is logged and
                // the new value is dropped.
                if (IsResourceObject) {
                    Logger.DoLog("Blob.Type: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;}
                if (_fieldType.Equals(value)) return;
                using (var ts = new TransactionScope(this.SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            } else {
                                // The enum is sent as its integer value, and LoadData casts the
                                // integer back. Example: a member with underlying value 3 is sent
                                // as 3 and returns as the same member.
                                GetChannel().set_Type_Int(OID, (int)value);
                                // Records the previous type for rollback only after the server has
                                // accepted the new one.
                                RollbackManager.Set(_fieldType, PropertyId.Blob_Type, this);
                                _fieldType = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        } catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        } catch (System.Net.Sockets.SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        } catch (Exception ex) {
                            Logger.DoLog("Blob:ProxyBizTypes.BlobType Type: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Cached custom format text, empty by default. The RangeValue attribute describes its
        /// length, but this setter does not compare lengths itself.
        /// </summary>
        private String _fieldCustomFormat = "";
        /// <summary>
        ///   <para>Determines a custom data format of the blob data.</para>
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Determines a custom data format of the blob data.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public String CustomFormat {
            get { return _fieldCustomFormat; }
            set {
                if (IsResourceObject) {
                    Logger.DoLog("Blob.CustomFormat: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;}
                // The static string.Equals accepts null on either side. Setting null while the
                // field is null is skipped, but a change between null and "" still reaches the
                // server because the two are not equal.
                if (string.Equals(_fieldCustomFormat, value)) return;
                using (var ts = new TransactionScope(this.SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            } else {
                                // The string goes to the server unchanged, with no trimming or
                                // length check here.
                                GetChannel().set_CustomFormat(OID, value);
                                // The old format text, possibly null or "", is kept for rollback
                                // under PropertyId.Blob_CustomFormat.
                                RollbackManager.Set(_fieldCustomFormat, PropertyId.Blob_CustomFormat, this);
                                _fieldCustomFormat = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        } catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        } catch (System.Net.Sockets.SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        } catch (Exception ex) {
                            Logger.DoLog("Blob:string CustomFormat: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Cached custom version text, empty by default. It is kept in step with the server by the
        /// same paths as CustomFormat.
        /// </summary>
        private String _fieldCustomVersion = "";
        /// <summary>
        ///   <para>Determines a custom version of the blob data.</para>
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Determines a custom version of the blob data.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public String CustomVersion {
            get { return _fieldCustomVersion; }
            set {
                if (IsResourceObject) {
                    Logger.DoLog("Blob.CustomVersion: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;}
                // Equal strings skip the server round trip and the rollback record.
                if (string.Equals(_fieldCustomVersion, value)) return;
                using (var ts = new TransactionScope(this.SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            } else {
                                // Server first, then rollback record, then field, so a failed
                                // write leaves the cached version unchanged.
                                GetChannel().set_CustomVersion(OID, value);
                                RollbackManager.Set(_fieldCustomVersion, PropertyId.Blob_CustomVersion, this);
                                _fieldCustomVersion = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        } catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        } catch (System.Net.Sockets.SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        } catch (Exception ex) {
                            Logger.DoLog("Blob:string CustomVersion: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Cached application path, empty by default. It is kept here only as text.
        /// </summary>
        private String _fieldDefaultApplication = "";
        /// <summary>
        ///   <para>Path to an application that can be used to view or edit the data.</para>
        /// </summary>
        [RangeValue(1024)]
        [DefaultValue("")]
        [Documentation("Path to an application that can be used to view or edit the data.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public String DefaultApplication {
            get { return _fieldDefaultApplication; }
            set {
                if (IsResourceObject) {
                    Logger.DoLog("Blob.DefaultApplication: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;}
                // An unchanged path, compared with the ordinal rules of string.Equals, causes no
                // server call.
                if (string.Equals(_fieldDefaultApplication, value)) return;
                using (var ts = new TransactionScope(this.SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            } else {
                                // The path is stored on the server only. Nothing here checks or
                                // opens it.
                                GetChannel().set_DefaultApplication(OID, value);
                                // The previous path is recorded for rollback under
                                // PropertyId.Blob_DefaultApplication.
                                RollbackManager.Set(_fieldDefaultApplication, PropertyId.Blob_DefaultApplication, this);
                                _fieldDefaultApplication = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        } catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        } catch (System.Net.Sockets.SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        } catch (Exception ex) {
                            Logger.DoLog("Blob:string DefaultApplication: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        ///   <para>Returns whether this object is a custom object.</para>
        /// </summary>
        [Model(false)]
        public Boolean IsCustomObject {
            // Not cached: every read queries the server with the full retry loop but no
            // transaction, since nothing is written.
            get {
                Boolean boolValue = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // The server's answer is returned unchanged. If the attempts run out
                            // without a successful call and without the helper throwing, the
                            // initial false is returned.
                            boolValue = GetChannel().get_IsCustomObject(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob:bool IsCustomObject: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return boolValue;
            }
        }

        /// <summary>
        ///   <para>This is the object Id of the base resource object. For all non custom objects this value will be 0.</para>
        /// </summary>
        [Model(false)]
        public ResourceIDs BaseResourceObjectId {
            get {
                // Starts from Undefined, which is returned if the loop ends without a successful
                // call.
                ResourceIDs valueValue = ResourceIDs.Undefined;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            // The server returns an integer, which is cast to ResourceIDs without
                            // a range check.
                            valueValue = (ResourceIDs)GetChannel().get_BaseResourceObjectId_Int(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob:ProxyBizTypes.ResourceIDs BaseResourceObjectId: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return valueValue;
            }
        }

        /// <summary>
        ///   <para>A concatenated string containing all data members.</para>
        /// </summary>
        [Model(false)]
        public String String {
            get {
                // Stays null if the loop ends without a successful call, so callers can receive
                // null.
                String stringValue = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        } else {
                            stringValue = GetChannel().get_String(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    } catch (CommunicationException ce) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    } catch (System.Net.Sockets.SocketException se) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    } catch (Exception ex) {
                        Logger.DoLog("Blob:string String: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return stringValue;
            }set {
                // Unlike the five cached properties, this setter has no IsResourceObject guard, no
                // equality check and no rollback entry, and keeps no local copy. The next get
                // reads the value back from the server.
                using (var ts = new TransactionScope(this.SessionInstance)) {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if ((false == SessionInstance.IsServiceAlive) && (false == SessionInstance.IsInitializing)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            } else {
                                // The value is passed on unchanged. Any parsing of the
                                // concatenated string happens on the server side, not here.
                                GetChannel().set_String(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        } catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                        } catch (System.Net.Sockets.SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                        } catch (Exception ex) {
                            Logger.DoLog("Blob:string String: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The channel is looked up again on every call, including each retry attempt, by the
        /// contract name "IBlob" and this object's session. It is never stored in a field.
        /// </summary>
        private IBlob GetChannel() {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBlob>("IBlob", SessionInstance);
        }

        #endregion

        #endregion

        #region IProxy Interface

        /// <summary>
        /// Exposes the same session-specific channel that the members of this class use, looked up
        /// at call time.
        /// </summary>
        object IProxy.GetProxy() {
            return GetChannel();
        }

        #endregion

        #region Notification Methods

        /// <summary>
        /// Blob handles no create notifications of its own and passes them straight to the custom
        /// hook.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
            
            // The hook's result tells the caller whether the deleted sub-object was handled, as
            // Blob has no sub-object collections here.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {

            // Each packet describes one property change with its new value and version. Packets
            // are applied in the order they arrive.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets) {
                int newVersion = packet.Version;
                // The packet carries the property id as an integer. Ids that belong to no Blob
                // property fall through to the default branch.
                var propertyId = (PropertyId) packet.PropertyId_Int;
                switch (propertyId) {
                    case PropertyId.Blob_BaseTypeID:
                        // The boxed NewValue is unboxed straight to the enum, so it must hold that
                        // enum or its underlying integer type, or InvalidCastException is thrown.
                        // The field is passed by ref so the helper can replace it in place along
                        // with the version.
                        SetVersionAndUpdate(PropertyId.Blob_BaseTypeID, newVersion, ref _fieldBaseTypeID, (Business.Types.ResourceIDs)packet.NewValue);
                        break;
                    case PropertyId.Blob_Type:
                        // Same unboxing rule applies for BlobType values.
                        SetVersionAndUpdate(PropertyId.Blob_Type, newVersion, ref _fieldType, (Business.Types.BlobType)packet.NewValue);
                        break;
                    case PropertyId.Blob_CustomFormat:
                        // A string cast accepts null, so a packet can set the cached format to
                        // null.
                        SetVersionAndUpdate(PropertyId.Blob_CustomFormat, newVersion, ref _fieldCustomFormat, (String)packet.NewValue);
                        break;
                    case PropertyId.Blob_CustomVersion:
                        SetVersionAndUpdate(PropertyId.Blob_CustomVersion, newVersion, ref _fieldCustomVersion, (String)packet.NewValue);
                        break;
                    case PropertyId.Blob_DefaultApplication:
                        SetVersionAndUpdate(PropertyId.Blob_DefaultApplication, newVersion, ref _fieldDefaultApplication, (String)packet.NewValue);
                        break;
                    default:
                        // Properties not cached by this class, for example ones handled by the
                        // base class, go to the custom hook one packet at a time.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion

        #region IFindObject Interface

        /// <summary>
        ///   <para>Finds the object with the specified OID in the current object.</para>
        /// </summary>
        public override IObject FindObject(int nOid) {
            // Public wrapper that adds logging around InternalFindObject. The result stays null
            // when nothing matches or when an exception escapes.
            IObject objObject = null;
            // Only the start message checks IsDebugEnabled. The result messages in finally are
            // logged on every call.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid.ToString(), ToString());
            }
            try {
                objObject = InternalFindObject(nOid);
            } catch (Exception ex) {
                Logger.DoLog("Blob.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            } finally {
                // finally also runs while an exception is propagating. objObject is still null
                // then, so the log says the object was not found before the exception reaches the
                // caller.
                if (null != objObject) {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid.ToString(), objObject.GetType().Name, ToString());
                } else {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid.ToString(), ToString());
                }
            }
            return objObject;
        }

        /// <summary>
        ///   <para>Finds the object with the specified OID in the current object.</para>
        /// </summary>
        public override IObject FindObjectDeep(int nOid) {
            // Same wrapper shape as FindObject, but the search goes through InternalFindObjectDeep
            // and its deep hook.
            IObject objObject = null; 
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid.ToString(), ToString());
            }
            try {
                objObject = InternalFindObjectDeep(nOid);
            } catch (Exception ex) {
                Logger.DoLog("Blob.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            } finally {
                if (null != objObject) {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid.ToString(), objObject.GetType().Name, ToString());
                } else {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid.ToString(), ToString());
                }
            }
            return objObject;
        }

        /// <summary>
        ///   <para>Collects all non ResourceObject children of type ServerObjectBase into the Dictionary nHierarchyLevel, dictServerObjects.</para>
        /// </summary>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            // The null check comes before the try, so a missing dictionary throws
            // ArgumentNullException without the error log entry.
            if (null == dictServerObjects) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded.ToString(), nHierarchyLevel.ToString(), ToString());
            }
            try {
                // The caller's level is passed on as received. The internal method raises it by
                // one for the children.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            } catch (Exception ex) {
                Logger.DoLog("Blob.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            } finally {
                // Reports the dictionary's total count, which includes entries the caller added
                // before this call and survives an exception.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded.ToString(), nHierarchyLevel.ToString(), ToString(), dictServerObjects.Count.ToString());
            }
        }

        /// <summary>
        ///   <para>Collects all child sub objects recursively in the current object.</para>
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects) {
            // Argument check outside the try, as in GetChildServerObjects. Found objects are
            // appended to the caller's list.
            if (null == childObjects) throw new ArgumentNullException("childObjects");
            try {
                InternalGetChildSubObjects(childObjects);
            } catch (Exception ex) {
                Logger.DoLog("Blob.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///   <para>Finds the position object with the specified OID in the current object.</para>
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId) {
            // Logging wrapper for InternalFindServerObject. An id equal to this object's OID
            // returns the object itself.
            IObject objObject = null;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId.ToString(), ToString());
            }
            try {
                objObject = InternalFindServerObject(nServerObjectId);
            } catch (Exception ex) {
                Logger.DoLog("Blob.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            } finally {
                if (null != objObject) {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId.ToString(), objObject.GetType().Name, ToString());
                } else {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId.ToString(), ToString());
                }
            }
            return objObject;
        }

        /// <summary>
        ///   <para>Determines if the object with the specified OID is referenced by the current object.</para>
        /// </summary>
        public override Boolean IsReferencedInHierarchy(int nOid) {
            // Logging wrapper for InternalIsReferencedInHierarchy. It returns false if the
            // internal call throws before assigning.
            Boolean bObj = false;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid.ToString(), ToString());
            }
            try {
                bObj = InternalIsReferencedInHierarchy(nOid);
            } catch (Exception ex) {
                Logger.DoLog("Blob.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            } finally {
                // Logged on both success and failure. When an exception escapes, the value shown
                // is the initial false.
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid.ToString(), bObj.ToString(), ToString());
            }
            return bObj;
        }

        #endregion

        #region IUndo Interface

        /// <summary>
        /// Applies the first property of the undo operation and writes the value it replaced back
        /// into that property. Calling Undo again with the same operation therefore swaps the
        /// values back. Only the local field changes; no server call is made here.
        /// </summary>
        void IUndo.Undo(UndoOperation operation) {
            // Only index 0 is read. Any further properties in the operation are ignored by this
            // method.
            UndoProperty up = operation[0];
            var propertyId = (PropertyId) up.Id;
            Object propValue = up.Value;

            switch (propertyId) {
                case PropertyId.Blob_BaseTypeID:
                    // The log line shows the current field value and the value being restored,
                    // before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + propValue + "].", "Undo");
                    // Swap example: Type currently holds X and the stored value is Y. The field
                    // becomes Y and up.Value becomes X.
                    Object oldBaseTypeIDValue = _fieldBaseTypeID;
                    // The stored object must be a boxed ResourceIDs, or the unboxing throws
                    // InvalidCastException.
                    _fieldBaseTypeID = (ResourceIDs)propValue;
                    propValue = oldBaseTypeIDValue;
                    break;
                case PropertyId.Blob_Type:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldType + "] Orig Value = [" + propValue + "].", "Undo");
                    Object oldTypeValue = _fieldType;
                    _fieldType = (BlobType)propValue;
                    propValue = oldTypeValue;
                    break;
                case PropertyId.Blob_CustomFormat:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCustomFormat + "] Orig Value = [" + propValue + "].", "Undo");
                    Object oldCustomFormatValue = _fieldCustomFormat;
                    // A string cast accepts null, so undo can restore a null format.
                    _fieldCustomFormat = (String)propValue;
                    propValue = oldCustomFormatValue;
                    break;
                case PropertyId.Blob_CustomVersion:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCustomVersion + "] Orig Value = [" + propValue + "].", "Undo");
                    Object oldCustomVersionValue = _fieldCustomVersion;
                    _fieldCustomVersion = (String)propValue;
                    propValue = oldCustomVersionValue;
                    break;
                case PropertyId.Blob_DefaultApplication:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDefaultApplication + "] Orig Value = [" + propValue + "].", "Undo");
                    Object oldDefaultApplicationValue = _fieldDefaultApplication;
                    _fieldDefaultApplication = (String)propValue;
                    propValue = oldDefaultApplicationValue;
                        break;
                default:
                    // Properties this class does not cache are undone by the hook, whose return
                    // value becomes the value stored for the next swap.
                    propValue = OnCustomUndo(propertyId, propValue);
                    break;
            }
            // Writing the replaced value back is what makes the operation reversible.
            up.Value = propValue;
        }

        #endregion IUndo Interface

        #region Virtual IFindObject Methods

        /// <summary>
        ///   <para>Finds the object with the specified OID in the current object.</para>
        /// </summary>
        /// <param name="nOid">Used internally to locate a child object.</param>
        public override IObject InternalFindObject(int nOid) {
            // Matches this object first. Any other OID is searched among sub-objects through
            // InternalFindSubObject, which returns null when nothing matches.
            try {
                if (OID == nOid) {
                    return this;
                }
                return InternalFindSubObject(nOid);
            } catch (Exception ex) {
                Logger.DoLog("Blob.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///   <para>Finds the object with the specified OID in the current object.</para>
        /// </summary>
        /// <param name="nOid">Used internally to locate a child object.</param>
        public override IObject InternalFindObjectDeep(int nOid) {
            // A match on this object's OID returns immediately. Otherwise the deep hook decides,
            // and its result, including null, is returned unchanged.
            try {
                IObject lookedUpObject = null;
                if (OID == nOid) {
                    return this;
                }
                lookedUpObject = OnInternalFindObjectDeep(nOid);
                return lookedUpObject;
            } catch (Exception ex) {
                Logger.DoLog("Blob.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///   <para>Collects all non ResourceObject children of type ServerObjectBase into the List childObject.</para>
        ///   <para>List objectTypes is used to specify what types of objects are to be included in the childObjects list.</para>
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Used to specify if the only loaded ServerObject children objects should be included.</param>
        /// <param name="nHierarchyLevel">Used to indicate the number of object layers recursively collected.</param>
        /// <param name="dictServerObjects">Used to specify the set of ServerObject children to be collected.</param>
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            try {
                // The level is incremented on the local copy, so the caller's value is unchanged.
                // Example: called with 0, children are recorded with level 1.
                ++nHierarchyLevel;
                // The hook receives the raised level and fills the caller's dictionary directly.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            } catch (Exception ex) {
                Logger.DoLog("Blob.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///   <para>Collects all child sub objects recursively in the current object.</para>
        /// </summary>
        /// <param name="childObjects">Used to specify the child objects collected.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects) {
            try {
                // All collection work is in the hook. This method only adds logging of errors.
                OnInternalGetChildSubObjects(childObjects);
            } catch (Exception ex) {
                Logger.DoLog("Blob.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///   <para>Finds the object with the specified server object OID in the current object.</para>
        /// </summary>
        /// <param name="nServerObjectId">Used internally to locate a child object.</param>
        public override IObject InternalFindServerObject(int nServerObjectId) {
            try {
                IObject lookedUpObject = null;
                // The server-object id is compared with this object's OID, so a Blob finds itself
                // before asking the hook.
                if (OID == nServerObjectId) {
                    return this;
                }
                lookedUpObject = OnInternalFindServerObject(nServerObjectId);
                return lookedUpObject;
            } catch (Exception ex) {
                Logger.DoLog("Blob.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///   <para>Determines if the object with the specified OID is referenced by this object.</para>
        /// </summary>
        /// <param name="nOid">OID of the target object</param>
        public override Boolean InternalIsReferencedInHierarchy(int nOid) {
            try {
                // An object counts as referenced in its own hierarchy, so its own OID returns true
                // without consulting the hook.
                if (OID == nOid) {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            } catch (Exception ex) {
                Logger.DoLog("Blob.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

    } // Close class

} // Close namespace
