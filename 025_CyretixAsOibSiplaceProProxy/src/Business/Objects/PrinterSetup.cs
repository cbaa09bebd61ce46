/*
 * Mirrors a printer setup object kept on a server and talks to it through a WCF service channel
 * that is fetched from the session on each call. Constructors either ask the server to create the
 * object (in the session's temporary folder or in a given folder) or load it by OID, path or ready
 * data, and then hand the returned data to LoadData; the server calls sit in a retry loop that
 * passes communication and socket errors to ReliableChannelHelper. LoadData fills the OID, the
 * Line coupler and the Comments and ExternalLinks collections, whose change events forward user
 * edits to the channel. Server notifications later update these same fields, and the search and
 * collection methods walk Line, Comments and ExternalLinks before calling the custom hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using DataNotify = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;



using DataBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using ServiceBase = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region PrinterSetupProxyBiz
    /// <summary>Configuration of different hardware setups for barcode printer</summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class PrinterSetup : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        #region Internal Fields
        /// <summary>Line this PrinterSetup is assigned to (loaded on demand)</summary>
        Line _fieldLine;

        /// <summary>Reference to the line this PrinterSetup is assigned to</summary>
        readonly Coupler _fieldLineId = new Coupler();

        /// <summary>Comments</summary>
        DictionaryProxy< System.Int32, System.String > _fieldComments;

        /// <summary>Collection of references to external files containing needed information (e.g. work instructions).</summary>
        ListProxy< ExternalLink > _fieldExternalLinks;

        #endregion Internal Fields
        #endregion Fields

        #region Construction

#region IDeserializationCallback Implementation
        /// <summary>This Method is called when the class instance has been deserialized</summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            //set new Session instance!
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are registered here, and only when a session is present; they
            // go into the object cache as static entries keyed by their OID, while other objects
            // are left out of the cache at this point.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            // Parents are restored last, after the session has been set and any cache entry has
            // been made.
            SetParentsAfterDeserialization();
        }
#endregion //IDeserializationCallback Implementation

        /// <summary>
        /// Default constructor (SIPlace Internal only)
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PrinterSetup()
        {
            // Creates a new object on the server in the session's temporary folder for
            // PrinterSetup objects. The TransactionScope wraps the whole retry loop; Commit is
            // reached only when no exception escapes the loop, and a rethrown exception leaves the
            // using block through Dispose without Commit being called.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // Retry counter handed by reference to ReliableChannelHelper. This constructor
                // never changes it itself, so only the helper calls can move it toward
                // MaxNumberOfRetryAttempts.
                int nRetryAttempts = 0;
                // The loop ends either with break after a successful load or when the counter
                // reaches MaxNumberOfRetryAttempts. With a maximum of zero or less the body never
                // runs.
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the session is flagged as not alive and is not initializing, no
                        // server call is tried; ForceCheckAlive is called instead and the next
                        // pass tests both flags again.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // The temporary folder is asked for by object type, and its OID is
                            // cast to int before being passed to the channel.
                            int nTmpOid = (int)SessionInstance.GetTempFolder(ObjectServerType.PrinterSetup).OID;

                            // The server creates the object and returns its data, which LoadData
                            // turns into this proxy's OID, Line coupler and collections.
                            LoadData(GetChannel().CreateFromFolder(nTmpOid));

                            // A successful round trip marks the service alive again, so later
                            // calls in this session take the server branch straight away instead
                            // of ForceCheckAlive.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        // Any exception other than a communication or socket error is logged with
                        // this constructor's signature and rethrown unchanged, which ends the loop
                        // and skips Commit.
                        Logger.DoLog("PrinterSetup(): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                // Reached both after a successful load and after the retries run out without one.
                tScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder">Folder where the new object shall be added</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterSetupProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PrinterSetup(Folder folder)
        {
            // Same retry pattern as the parameterless constructor, but the object is created in
            // the caller's folder. folder.OID is read inside the try, so a null folder raises a
            // NullReferenceException that the general catch logs and rethrows.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // No temporary folder lookup is made here; the given folder's OID goes
                            // straight to the channel.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                tScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">Name of the new object</param>
        /// <param name="strUserText">UserText of the new object</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterSetup(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PrinterSetup(string strName, string strUserText)
        {
            // Name and user text are sent to the server together with the temporary folder; the
            // strings are passed on unchanged and are not checked here.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            int nTmpOid = (int)SessionInstance.GetTempFolder(ObjectServerType.PrinterSetup).OID;

                            // CreateFromFolderWithNameUserText returns the created object's data,
                            // loaded the same way as in the other constructors.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nTmpOid, strName, strUserText));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                tScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder">Folder where the new object shall be added</param>
        /// <param name="strName">Name of the new object</param>
        /// <param name="strUserText">UserText of the new object</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterSetup(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PrinterSetup(Folder folder, string strName, string strUserText)
        {
            // Combines an explicit folder with a name and user text; otherwise the retry, logging
            // and commit behaviour match the constructors above.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // The folder is read inside the try, so a null folder ends in a logged
                            // and rethrown exception rather than a retry.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                tScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder">Folder where the new object shall be added</param>
        /// <param name="strName">Name of the new object</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterSetup(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PrinterSetup(Folder folder, string strName)
        {
            // Takes an explicit folder and a name only; the server call used here,
            // CreateFromFolderWithName, carries no user text.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                tScope.Commit();
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="session">the selected session</param>
        public PrinterSetup(Session session)
            : base(session)
        {
            // Session-aware counterpart of the parameterless constructor: the session is passed to
            // the base class before the loop, and the temporary folder and channel are then taken
            // from SessionInstance.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // The temporary folder comes from the session given to this
                            // constructor rather than from any other session.
                            int nTmpOid = (int)SessionInstance.GetTempFolder(ObjectServerType.PrinterSetup).OID;

                            LoadData(GetChannel().CreateFromFolder(nTmpOid));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                tScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder">Folder where the new object shall be added</param>
        /// <param name="session">the selected session</param>
        public PrinterSetup(Folder folder, Session session)
            : base(session)
        {
            // Session-aware form of the folder constructor; the loop, the catches and the final
            // Commit work as described for the parameterless constructor.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolder(folder.OID));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                tScope.Commit();
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">Name of the new object</param>
        /// <param name="strUserText">UserText of the new object</param>
        /// <param name="session">the selected session</param>
        public PrinterSetup(string strName, string strUserText, Session session)
            : base(session)
        {
            // Session-aware form of the name and user text constructor; the new object lands in
            // that session's temporary folder.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            int nTmpOid = (int)SessionInstance.GetTempFolder(ObjectServerType.PrinterSetup).OID;

                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nTmpOid, strName, strUserText));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                tScope.Commit();
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder">Folder where the new object shall be added</param>
        /// <param name="strName">Name of the new object</param>
        /// <param name="strUserText">UserText of the new object</param>
        /// <param name="session">the selected session</param>
        public PrinterSetup(Folder folder, string strName, string strUserText, Session session)
            : base(session)
        {
            // Session-aware form of the folder, name and user text constructor.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                tScope.Commit();
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder">Folder where the new object shall be added</param>
        /// <param name="strName">Name of the new object</param>
        /// <param name="session">the selected session</param>
        public PrinterSetup(Folder folder, string strName, Session session)
            : base(session)
        {
            // Session-aware form of the folder and name constructor; no user text is sent.
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ceEx)
                    {
                        // Handle service restart scenario and WCF Faults
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        // Handle service completely down
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("PrinterSetup(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                tScope.Commit();
            }
        }


        /// <summary>
        /// Internal constructor to load an object from server with OID
        /// </summary>
        /// <param name="nOid">OID of object to load from server</param>
        /// <param name="session">the selected session</param>
        internal PrinterSetup(int nOid, Session session)
            : base(session)
        {
            // Loads an existing object by OID through Load. Unlike the creating constructors, no
            // TransactionScope is opened around the server call.
            Load(nOid);
        }

        /// <summary>
        /// Internal constructor to load an object from server with path
        /// </summary>
        /// <param name="strPath">Path of object to load from server</param>
        /// <param name="session">the selected session</param>
        internal PrinterSetup(string strPath, Session session)
            : base(session)
        {
            // Loads an existing object by path through the string overload of Load, again without
            // a TransactionScope.
            Load(strPath);
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="data">Object data</param>
        /// <param name="session">the selected session</param>
        internal PrinterSetup(DataBase.PrinterSetup data, Session session)
            : base(session)
        {
            // The data has already been fetched, so no server call and no retry loop take place
            // here.
            LoadData(data);
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="data">Object data</param>
        /// <param name="session">the selected session</param>
        internal PrinterSetup(DataArch.NamedObjectBase data, Session session)
            : base(session)
        {
            // The explicit cast throws InvalidCastException when data is of another type;
            // LoadDataFromBase below uses as instead and ignores such data.
            LoadData((DataBase.PrinterSetup)data);
        }


        /// <summary>
        /// Internal method used on construction
        /// </summary>
        /// <param name="nOid">OID of object to load from server</param>
        void Load(int nOid)
        {
            // Same retry loop as the constructors but without a TransactionScope; return leaves
            // the method as soon as the data from LoadNi has been loaded. If the counter reaches
            // the maximum first, the method returns without having called LoadData.
            int nRetryAttempts = 0;
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // LoadNi is asked by OID and its result goes straight into LoadData.
                        LoadData(GetChannel().LoadNi(nOid));

                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ceEx)
                {
                    // Handle service restart scenario and WCF Faults
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sEx)
                {
                    // Handle service completely down
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("PrinterSetup.Load(int nOid): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Internal method used on construction
        /// </summary>
        /// <param name="strPath">Path of object to load from server</param>
        void Load(string strPath)
        {
            // Path counterpart of Load(int); the loop, error handling and early return are the
            // same.
            int nRetryAttempts = 0;
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // LoadNi is asked by path here instead of by OID.
                        LoadData(GetChannel().LoadNi(strPath));

                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ceEx)
                {
                    // Handle service restart scenario and WCF Faults
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sEx)
                {
                    // Handle service completely down
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("PrinterSetup.Load(string strPath): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Internal method used to load date from object data
        /// </summary>
        /// <param name="data">Object data</param>
        internal override void LoadDataFromBase(DataArch.ObjectBase data)
        {
            // The as operator turns data of any other type, and null, into null, so such calls
            // return silently instead of throwing.
            DataBase.PrinterSetup objectData = data as DataBase.PrinterSetup;

            if (objectData != null)
            {
                LoadData(objectData);
            }
        }

        /// <summary>
        /// Internal method used to load date from object data
        /// </summary>
        /// <param name="data">Object data</param>
        internal void LoadData(DataBase.PrinterSetup data)
        {

            // The lock on LockObject keeps concurrent LoadData calls on this proxy from
            // interleaving their changes to the OID, the cache entry and the two collections.
            lock (LockObject)
            {
                Logger.DoLog("Loading PrinterSetup with OID: {0}", data.OID);
                // Resource objects are loaded once: after the first completed load, every later
                // call, Reload included, returns here without touching any state. Objects that are
                // not resource objects are loaded again on each call.
                if (IsLoaded && IsResourceObject) return;
                // IsLoaded stays false for the whole load and becomes true only at the very end,
                // so an exception part way through leaves it false.
                IsLoaded = false;

                // A negative OID is looked up in MapOids and, when present, replaced by the mapped
                // value inside data itself, so the caller's data object changes too. Example:
                // data.OID -5 with MapOids[-5] = 1234 is loaded as 1234; a negative OID that is
                // not in the map is kept as it is.
                if (data.OID < 0)
                {
                    //is a serverside existing object which has been modified during saving, so a new map-entry was created at serverside
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID must be final before the cache entry is made, because AddNamedObject
                // keys the entry by OID.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                // The base class data is loaded after the OID and cache entry are set and before
                // the Line coupler and the collections.
                base.LoadData(data);

                // The coupler takes the Line OID from the new data, and the cached Line is dropped
                // so that the Line property resolves it afresh from that OID on next use.
                _fieldLineId.SetOID(data.Line, SessionInstance);
                _fieldLine = null;

                // Only the first load creates the dictionary proxy; later loads merge into the
                // same instance, so references to Comments held by callers stay valid across
                // reloads.
                if (_fieldComments == null)
                {
                    //extra creation info for custom dictionary creation
                    List<Boolean> listCreationInfo = new List<Boolean>();
                    // The creation info list holds a single false entry and is passed to whichever
                    // proxy constructor is chosen below.
                    listCreationInfo.Add(false);
                    // Resource objects get a proxy with no association id and no event handlers,
                    // so this class forwards none of their Comments changes to the server. Other
                    // objects get the PrinterSetup_m_spComments association and the three
                    // handlers.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<System.Int32, System.String>(SessionInstance, this, false, listCreationInfo);
                    }
                    else
                    {
                        _fieldComments = new DictionaryProxy<System.Int32, System.String>(SessionInstance,   this, AssociationId.PrinterSetup_m_spComments, false, listCreationInfo);
                        // Handlers are attached only here, when the proxy is created, so repeated
                        // loads never subscribe them a second time.
                        _fieldComments.DictionaryAdding += new DictionaryChangeEvent(OnCommentsAdding);
                        _fieldComments.DictionaryRemoving += new DictionaryChangeEvent(OnCommentsRemoving);
                        _fieldComments.DictionaryClearing += new DictionaryChangeEvent(OnCommentsClearing);
                    }
    

                    //load records from helper class
                    if (data.Comments_CR != null)
                    {
                        // Each Comments_CR entry maps a comment key to a pair: Value.Key is the
                        // record id (cId) and Value.Value the text. Example: entry 3 → (17, "abc")
                        // adds key 3 with value "abc" under record id 17.
                        foreach (KeyValuePair<System.Int32, KeyValuePair<System.Int32, System.String>> customStruct_CR in data.Comments_CR)
                        {
                            int nKeyNew = customStruct_CR.Key; //save to temporary variable
                            System.Int32 nKey = nKeyNew;
                            System.String sValue = customStruct_CR.Value.Value;
                            int cId = customStruct_CR.Value.Key;
                            System.String val = sValue;
                            _fieldComments.AddInternal(nKey, val, cId);
                        }
                    }
                }
                else
                {
                    // Later loads merge the incoming records into the existing dictionary; a null
                    // Comments_CR is treated as no comments and clears the dictionary.
                    if (data.Comments_CR != null)
                    {
                        //remove all items which are in killed notification, save them in list
                        List<int> listRemoveKeys = CollectionHelper.GetItemsToBeRemovedSimple<System.String, System.Int32, System.String, System.Int32>(ref _fieldComments, data.Comments_CR);
                        // The helper has already produced a list of keys that may be removed; the
                        // loop below can take keys back off that list before it is used.
                        foreach (KeyValuePair<System.Int32, KeyValuePair<System.Int32, System.String>> customStruct_CR in data.Comments_CR)
                        {
                            int nKeyNew = customStruct_CR.Key; //save to temporary variable
                            System.Int32 nKey = nKeyNew;
                            System.String sValue = customStruct_CR.Value.Value;
                            int cId = customStruct_CR.Value.Key;
                            System.String val = sValue;

                            // An entry with the same key and record id is left as it is. Otherwise
                            // the old entry under that key, if any, is removed and the new record
                            // added. Example: existing key 2 with id 11, incoming key 2 with id 12
                            // → key 2 is removed and added again with id 12 and the new text.
                            if (_fieldComments.ContainsCollectionRecord(nKey, cId) == false)
                            {
                                if (_fieldComments.ContainsKey(nKey))
                                {
                                    _fieldComments.RemoveInternal(nKey);
                                    // The key is taken off the removal list because it now holds
                                    // the record just added; left on the list, the final loop
                                    // would delete that fresh record.
                                    listRemoveKeys.Remove(nKey);
                                }
                                _fieldComments.AddInternal(nKey, val, cId);
                            }
                        }

                        //now all records are actual, but maybe there are some records that are no longer needed
                        foreach (int nKeyRemove in listRemoveKeys)
                        {
                            // Keys still on the list after the merge are removed.
                            _fieldComments.RemoveInternal(nKeyRemove);
                        }
                    }
                    else
                    {
                        // No incoming records, so every comment is cleared from the existing
                        // dictionary.
                        _fieldComments.ClearInternal();
                    }
                }




                // ExternalLinks follows the same pattern as Comments: created on first load,
                // merged on later loads, with no association and no handlers for resource objects.
                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance,   this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance,   this, AssociationId.PrinterSetup_m_spExternalLinks, false, false);
                        // Five handlers (add, remove, clear, swap, move) are attached once, only
                        // for objects that are not resource objects.
                        _fieldExternalLinks.ListAdding += new ListChangeEvent(OnExternalLinksAdding);
                        _fieldExternalLinks.ListRemoving += new ListChangeEvent(OnExternalLinksRemoving);
                        _fieldExternalLinks.ListClearing += new ListChangeEvent(OnExternalLinksClearing);
                        _fieldExternalLinks.ListSwapping += new ListChangeEvent(OnExternalLinksSwapping);
                        _fieldExternalLinks.ListMoving += new ListChangeEvent(OnExternalLinksMoving);
                    }
    

                    //load records from helper class
                    if (data.ExternalLinks != null)
                    {
                        foreach (DataBase.ExternalLink elem in data.ExternalLinks)
                        {
                            // Each incoming element is resolved to an ExternalLink proxy through
                            // the helper, which is given the list and the association id, and is
                            // then added with AddInternal.
                            ExternalLink l = ObjectInstanceHelper.GetOrCreateNonserver<DataBase.ExternalLink, ExternalLink>(SessionInstance, elem, _fieldExternalLinks, AssociationId.PrinterSetup_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(l, -1);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // The helper maps positions in the incoming list to ExternalLink proxies
                        // already present that can be reused for those positions.
                        Dictionary<int, ExternalLink> dicNewIndexesAndObjects = CollectionHelper.GetNewIndexesAndObjects<DataBase.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        // Capacity is set to the incoming count, since exactly one item is added
                        // per incoming element.
                        List<ExternalLink> listNewItems = new List<ExternalLink>(data.ExternalLinks.Count);

                        int nCount = 0;
                        foreach (DataBase.ExternalLink elem in data.ExternalLinks)
                        {
                            ExternalLink item = null;
                            // Example: three incoming links with a map of {0: A, 2: C} → A is
                            // reloaded from element 0, element 1 is resolved through the helper, C
                            // is reloaded from element 2, and the list to sync is [A, new item,
                            // C].
                            if (dicNewIndexesAndObjects.ContainsKey(nCount))
                            {
                                item = dicNewIndexesAndObjects[nCount];
                                item.LoadData(elem);
                            }
                            else
                            {
                                item = ObjectInstanceHelper.GetOrCreateNonserver<DataBase.ExternalLink, ExternalLink>(SessionInstance, elem, _fieldExternalLinks, AssociationId.PrinterSetup_m_spExternalLinks, false);
                            }
                            listNewItems.Add(item);
                            nCount++;
                        }

                        // SyncInternal receives the complete new list in server order, so the
                        // existing list instance takes on that content and order.
                        _fieldExternalLinks.SyncInternal(listNewItems);

                    }
                    else
                    {
                        // No incoming links, so the existing list is cleared.
                        _fieldExternalLinks.ClearInternal();
                    }
                }


                // The object type is set and the completion hook runs before IsLoaded becomes
                // true, so OnLoadDataComplete still sees IsLoaded as false.
                UpdateObjectType(ObjectType.PrinterSetup);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }



        public override void Reload()
        {
            // Reloads from the server by this object's own OID, with the same retry loop and no
            // TransactionScope. For a resource object that is already loaded, LoadData returns
            // early and the fetched data is not applied.
            int nRetryAttempts = 0;
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // The data is fetched first and then loaded, so the object is not touched
                        // until LoadNi has returned.
                        DataBase.PrinterSetup data = GetChannel().LoadNi(OID);
                        LoadData(data);

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ceEx)
                {
                    // Handle service restart scenario and WCF Faults
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ceEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sEx)
                {
                    // Handle service completely down
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sEx, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("PrinterSetup.Reload(): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }
        #endregion Construction

        #region Event handler List
        /// <summary>
        /// Called when an item has been added to list Comments
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            // Handler for adds to Comments; whatever CommentsAdd2 returns is handed back to the
            // dictionary proxy, and the starting -1 is replaced on every normal return.
            int nOid = -1;

            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // Key and value come in as object; the casts need Key to be a boxed Int32 and
                // Value a string or null, otherwise they throw and Commit is skipped.
                nOid = GetChannel().CommentsAdd2(OID, (System.Int32)args.Key, (System.String)args.Value);
                tScope.Commit();
            }
            return nOid;
        }

        /// <summary>
        /// Called when an item is about to be removed from list Comments
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            // Only the key is sent to the server for removal; this handler always returns -1.
            int nOid = -1;
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (System.Int32)args.Key);
                tScope.Commit();
            }
            return nOid;
        }

        /// <summary>
        /// Called when list Comments is about to be cleared
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int nOid = -1;
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // Clears every comment of this object on the server in one call and returns -1.
                GetChannel().CommentsClear(OID);
                tScope.Commit();
            }
            return nOid;
        }



        /// <summary>
        /// Called when an item has been added to list ExternalLinks
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int nOid = -1;

            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // Validation runs inside the scope and before the server call, so if it throws,
                // the add is never sent and Commit is skipped.
                ValidateObjectSessionInstances(args.Item);

                // Only the OID of the added link is sent; the item is cast to ExternalLink, which
                // throws for any other type.
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)(args.Item)).OID);
                tScope.Commit();
            }
            return nOid;
        }

        /// <summary>
        /// Called when an item is about to be removed from list ExternalLinks
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int nOid = -1;
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // The server removes by position, so the index is taken with ExternalLinks.IndexOf
                // on the list as it stands when the handler runs.
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)(args.Item)));
                tScope.Commit();
            }
            return nOid;
        }

        /// <summary>
        /// Called when list ExternalLinks is about to be cleared
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int nOid = -1;
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // Clears every external link of this object on the server and returns -1.
                GetChannel().ExternalLinksClear(OID);
                tScope.Commit();
            }
            return nOid;
        }

        /// <summary>
        /// Called when two items of list ExternalLinks are swapping position
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int nOid = -1;
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // The two positions from the event args are passed unchanged to the swap call.
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                tScope.Commit();
            }
            return nOid;
        }

        /// <summary>
        /// Called when an item of list ExternalLinks is moving
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int nOid = -1;
            using (TransactionScope tScope = new TransactionScope(SessionInstance))
            {
                // The two values from the event args are passed unchanged to the move call; the
                // handler returns -1.
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                tScope.Commit();
            }
            return nOid;
        }
        #endregion Event handler List

        #region Properties
        #region Public Properties
        /// <summary>
        /// Reference to the line this PrinterSetup is assigned to
        /// </summary>
        [Documentation("Use this type of link to maintain a live connection to a Line object.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public Line Line
        {
            get
            {
                // The Line is resolved lazily and cached, so only the first access after a load or
                // a Line update goes through the helper.
                if (_fieldLine != null)
                {
                    return _fieldLine;
                }
                else
                {
                    // Without a loaded coupler the getter returns null without caching anything,
                    // so a later call tries to resolve again.
                    if (_fieldLineId.IsLoaded)
                    {
                        _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                    }
                    return _fieldLine;
                }
            }
        }



        /// <summary>
        /// Comments
        /// </summary>
        [Documentation("Comments")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<System.Int32, System.String> Comments
        {
            get
            {
                // Null until the first LoadData, which creates the dictionary; after that the same
                // instance is returned across reloads.
                return _fieldComments;
            }
        }

        /// <summary>
        /// Collection of references to external files containing needed information (e.g. work instructions).
        /// </summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks
        {
            get
            {
                // Null until the first LoadData; later loads sync into the same list instance.
                return _fieldExternalLinks;
            }
        }

        #endregion Public Properties
        #endregion Properties

        #region Methods
        #region Static Methods
        #endregion Static Methods
        #region Public Methods
        /// <summary>
        /// Returns the service channel for PrinterSetup objects of the current session.
        /// </summary>
        private ServiceBase.IPrinterSetup GetChannel()
        {
            // The channel is looked up anew on each call by interface name and session, so every
            // server call uses the channel of this proxy's own session.
            return SessionManager.GetChannel<ServiceBase.IPrinterSetup>("IPrinterSetup", SessionInstance);
        }

        /// <summary>
        /// See <see cref="IProxy"/> for details!
        /// </summary>
        object IProxy.GetProxy()
        {
            // Exposes the same service channel that the proxy uses for its own calls.
            return GetChannel();
        }


        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Internal method for processing create notifications
        /// </summary>
        /// <param name="notificationCreate">Create notification</param>
        internal override void ProcessCreateNotification(DataNotify.NotificationCreateSubObject notificationCreate)
        {
            // The association id in the notification picks the collection that receives it; any id
            // other than the two collection associations goes to the custom hook.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.PrinterSetup_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
	            case AssociationId.PrinterSetup_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
	            default:
                    OnCustomProcessCreateNotification(notificationCreate);
					break;
            }
        }

        /// <summary>
        /// Internal method for processing delete notifications
        /// </summary>
        /// <param name="nDeleteSubObjectOid">OID of object to delete</param>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The first handler that claims the OID wins, in the order Comments, ExternalLinks,
            // custom hook; the custom hook's answer is returned only when both collections
            // decline.
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Internal method for processing update notifications.
        /// </summary>
        /// <param name="notificationUpdate">Update notification</param>
        internal override void ProcessUpdateNotification(DataNotify.NotificationUpdate notificationUpdate)
        {
            // Packets are applied one by one in their given order, each carrying its own version.
            foreach (DataNotify.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int nNewVersion = packet.Version;

                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.PrinterSetup_LineRef:
                        // The coupler and the cached Line are both updated, the cache through ref.
                        // NewValue is unboxed as int, so it must hold a boxed Int32.
                        SetVersionAndUpdateReference<Line>(PropertyId.PrinterSetup_LineRef, nNewVersion, ref _fieldLine, _fieldLineId, (int)packet.NewValue);
                        break;
                    default:
                        // Any property other than the Line reference is left to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion Internal Methods

		#region IObject Methods

		/// <summary>
		/// See <see cref="IObject"/> for details!
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject foundObject = null;

			// The Starting message is written only when debug logging is on, while the result
			// lines in finally are written on every call.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
			}
			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch	(Exception exc) 
			{
				// The error is logged and rethrown; finally still runs and, with foundObject still
				// null, also logs that nothing was found.
				Logger.DoLog("PrinterSetup.FindObject(): Got exception!", Logger.LogLevel.Error, exc);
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
		/// See <see cref="IObject"/> for details!
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			// Same wrapper as FindObject around the deep search, with the same logging and rethrow
			// behaviour.
			IObject foundObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
			}
			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
			catch	(Exception exc) 
			{
				Logger.DoLog("PrinterSetup.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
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

		/// <summary>
		/// See <see cref="IObject"/> for details!
		/// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before any logging or traversal, so a null dictionary throws
            // without a log entry.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch	(Exception exc) 
			{
				Logger.DoLog("PrinterSetup.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
			}
			finally
			{
				// The object count is logged in finally, so it is written even after an exception.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}

		/// <summary>
		/// See <see cref="IObject"/> for details!
		/// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Throws for a null list before traversal; unlike the other wrappers, only errors are
            // logged here.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch	(Exception exc) 
			{
				Logger.DoLog("PrinterSetup.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
			}
		}

		/// <summary>
		/// See <see cref="IObject"/> for details!
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			// Same wrapper pattern, around the search by server object id.
			IObject foundObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
			}
			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
			catch	(Exception exc) 
			{
				Logger.DoLog("PrinterSetup.FindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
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
		/// See <see cref="IObject"/> for details!
		/// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
			// Starts false, so the finally log reports false when the inner check throws.
			bool bReturn = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
			}
			try
			{
				bReturn = InternalIsReferencedInHierarchy(nOid);
			}
			catch	(Exception exc) 
			{
				Logger.DoLog("PrinterSetup.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturn, ToString());
			}
            return bReturn;
		}


		/// <summary>
		/// Undo the operation passed as parameter.
		/// </summary>
		/// <param name="operation">Undo operation.</param>
		void IUndo.Undo(UndoOperation operation)
		{
            //Only on property can exist in one undo operation
            UndoProperty undoProperty = operation[0];
            // Only the first property of the undo operation is read; any further entries are
            // ignored here.
            PropertyId nPropertyId = undoProperty.Id;
            object newValue = undoProperty.Value;

            // No property of this class has its own case, so every id goes to OnCustomUndo, whose
            // result replaces the value.
            switch (nPropertyId)
            {

                default:
                    newValue = OnCustomUndo(nPropertyId, newValue);
                    break;
            }


            // The value is written back into the operation, so the caller reads the result from
            // undoProperty.
            undoProperty.Value = newValue;
		}

		/// <summary>
		/// Internal method to find object
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
            try
            {
                // Matches this object by its own OID first; every other OID is passed to
                // InternalFindSubObject.
                if (OID == nOid)
                {
                    return this;
                }

                return InternalFindSubObject(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PrinterSetup.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
		}
        #endregion IObject Methods

        #region ILoadableObject Methods
		/// <summary>
		/// Internal method to find object reference in hierarchy
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
            try
            {
                IObject foundObject = null;
                // Matches this object first, then searches Line, Comments and ExternalLinks in
                // that order, and finally the custom hook.
                if (OID == nOid)
                {
                    return this;
                }

                // The Line is resolved and cached during the search if its coupler is loaded, so a
                // deep search can create the Line proxy as a side effect.
                if (_fieldLine == null && _fieldLineId.IsLoaded)
                {
                    _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                }
                if (_fieldLine != null)
                {
                    // The Line's own hierarchy is searched before the Line's OID is compared.
                    foundObject = ((InternalIObject)_fieldLine).InternalFindObjectDeep(nOid);
                    if (foundObject != null) return foundObject;
                    if (_fieldLine.OID == nOid) return _fieldLine;
                }
                // Each collection is searched inside first and then compared by its own OID, the
                // same order as for Line.
                if (_fieldComments != null)
                {
                    foundObject = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (foundObject != null) return foundObject;
                    if (_fieldComments.OID == nOid) return _fieldComments;
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (foundObject != null) return foundObject;
                    if (_fieldExternalLinks.OID == nOid) return _fieldExternalLinks;
                }
                // Null when the custom hook finds nothing, which is what the caller gets back.
                foundObject = OnInternalFindObjectDeep(nOid);

                return foundObject;
            }
            catch (Exception exc)
            {
                Logger.DoLog("PrinterSetup.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
		}

		/// <summary>
		/// Internal method to find server object reference in hierarchy
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
            try
            {
                IObject foundObject = null;
                if (OID == nServerObjectId)
                {
                    return this;
                }
                // Compares the requested id with the coupler's OID without resolving the Line,
                // which is created only on a match; the search does not go into the Line's own
                // hierarchy.
                if (_fieldLineId.IsLoaded && _fieldLineId.OID == nServerObjectId)
                {
                    if (_fieldLine == null) 
                        _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                    Logger.DoLog("FindServerObject({0}) found {1}.",  nServerObjectId, _fieldLine.ObjectType);
                    return _fieldLine;
                }
                // The collections are searched for server objects in the order Comments, then
                // ExternalLinks.
                if (_fieldComments != null)
                {
                    foundObject = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null) return foundObject;
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null) return foundObject;
                }
                // The custom hook is consulted only when neither the Line nor the collections
                // matched.
                foundObject = OnInternalFindServerObject(nServerObjectId);

                return foundObject;
            }
            catch (Exception exc)
            {
                Logger.DoLog("PrinterSetup.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
		}

		/// <summary>
		/// Internal method to collect ServerObjectBase
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
            try
            {
                // Children are recorded one level deeper than the level passed in. Example: a call
                // with 0 records the Line at 1 and passes 1 down to the Line and the collections.
                nHierarchyLevel++;

                // Only when unloaded objects are wanted is the Line resolved through the helper;
                // otherwise only an already cached Line is considered.
                if (bOnlyIncludeLoaded == false)
                {
                    if (_fieldLine == null 
                      && _fieldLineId.IsLoaded)
                    {
                        _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                    }
                }

                if (_fieldLine != null
                  && _fieldLine.IsServerObject)
                {
                    // A Line that is already in the dictionary keeps its first recorded level, but
                    // its children are still collected.
                    if (dictServerObjects.ContainsKey(_fieldLine) == false)
                    {
                        dictServerObjects.Add(_fieldLine, nHierarchyLevel);
                    }
                    ((InternalIObject)_fieldLine).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // Resource collections are skipped, so their contents are never collected as child
                // server objects.
                if (_fieldComments != null 
                  && _fieldComments.IsResourceObject == false)
                {
                    ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);              
                }
                if (_fieldExternalLinks != null 
                  && _fieldExternalLinks.IsResourceObject == false)
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);              
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PrinterSetup.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
         }

        /// <summary>
        /// Internal method to collect all child objects (sub/part objects)
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Only collections that are neither resource nor named objects add their sub
                // objects.
                if (_fieldComments != null
                    && _fieldComments.IsResourceObject == false
                    && _fieldComments.IsNamedObject == false)
                {
                    ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldExternalLinks != null
                    && _fieldExternalLinks.IsResourceObject == false
                    && _fieldExternalLinks.IsNamedObject == false)
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                }
                // The custom hook runs after both collections.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PrinterSetup.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

		/// <summary>
		/// Internal method to find object reference in hierarchy
		/// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Matches this object first, then Line, Comments and ExternalLinks, and finally
                // the custom hook.
                if (OID == nOid)
                {
                    return true;
                }

                // Uses only an already cached Line and never resolves it from the coupler, so an
                // unresolved Line is not searched.
                if (_fieldLine != null 
                  && (((InternalIObject)_fieldLine).InternalIsReferencedInHierarchy(nOid) 
                   || _fieldLine.OID == nOid))
                {
                    return true;
                }
                // Each collection counts as a match either inside its hierarchy or through its own
                // OID.
                if (_fieldComments != null 
                  && (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid) 
                   || _fieldComments.OID == nOid))
                {
                    return true;
                }
                if (_fieldExternalLinks != null 
                  && (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid) 
                   || _fieldExternalLinks.OID == nOid))
                {
                    return true;
                }
                // Returns false only if the custom hook also finds no reference.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PrinterSetup.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
		}
        #endregion ILoadableObject Methods

        #region IUndo Methods
        #endregion IUndo Methods
        #endregion Methods
    }
    #endregion PrinterSetup
}
