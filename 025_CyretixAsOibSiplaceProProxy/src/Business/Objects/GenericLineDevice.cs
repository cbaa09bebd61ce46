/*
 * Keeps a local proxy for one generic line device held by a remote object server. The constructors
 * ask the server to create or load the device. LoadData copies the returned data contract into
 * private fields and four proxy collections, and the stored-property setters push each change to
 * the server before updating the local copy. Almost every server call runs in the same retry loop:
 * it reads the session's liveness flags, passes communication and socket failures to
 * ReliableChannelHelper with a shared attempt counter, and logs and rethrows any other exception.
 * Writes run inside a session TransactionScope that commits after the loop, and stored-field
 * writes record the old value with RollbackManager so IUndo.Undo can swap it back. Server-side
 * changes arrive through the Process*Notification methods, while the Find and GetChild routines
 * walk the four collections in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business;
using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using ServiceBiz = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// This class provides access to a generic line device.
    /// </summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class GenericLineDevice : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {        
        // Core Fields
        private string _fieldIPName = "";
        /// <summary>
        /// Numeric form of the device address as last loaded or set. The string form is never
        /// derived from this field: IPAddressString and GetIPAddressString both fetch it from the
        /// server on every call.
        /// </summary>
        private int _fieldIPAddress = 0;
        private string _fieldSoftwareVersion = "";
        /// <summary>
        /// Stays Undefined only until a successful LoadData, which overwrites it with the server's
        /// integer cast to this enum. An integer with no named member is kept as-is, because C#
        /// enum casts are not checked.
        /// </summary>
        private ProxyBiz.Types.GenericLineDeviceType _fieldDeviceType = ProxyBiz.Types.GenericLineDeviceType.Undefined;
        /// <summary>
        /// The float literals are widened to double, and 1000 converts exactly. These size
        /// defaults, like the offsets below, last only until LoadData copies the server values over
        /// them.
        /// </summary>
        private double _fieldSizeX = 1000.0f;
        private double _fieldSizeY = 1000.0f;
        private double _fieldSizeZ = 1000.0f;
        /// <summary>
        /// Zero-point offsets start at zero. LoadData, update notifications and Undo replace them
        /// directly, and their setters change them only after the server call succeeds.
        /// </summary>
        private double _fieldOffsetZeroPointX = 0.0f;
        private double _fieldOffsetZeroPointY = 0.0f;
        private double _fieldOffsetZeroPointZ = 0.0f;
        /// <summary>
        /// Starts as default(Color), which is Color.Empty, until LoadData copies data.Color. Update
        /// notifications for this field assign the packet's ColorValue directly, without the
        /// versioned helper used for the other fields.
        /// </summary>
        private Color _fieldColor;

        // Association Fields
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// Ordered list of external links. Positions matter here, because the removing, swapping
        /// and moving handlers send list indexes rather than object ids to the server.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;
        /// <summary>
        /// Draw points keyed by an integer index. The values are Point3d sub-objects that LoadData
        /// resolves through ObjectInstanceHelper, so the same data can map to an existing proxy
        /// instance.
        /// </summary>
        private DictionaryProxy<int, Point3d> _fieldDrawPoints;
        /// <summary>
        /// Custom properties keyed by string, each holding a CustomDataExtension sub-object. Once
        /// created, the reference stays the same across reloads, and LoadData reconciles its
        /// contents in place.
        /// </summary>
        private DictionaryProxy<string, CustomDataExtension> _fieldCustomProperties;

        //--------------------------------------------------------------------------- 
        // 02/10/2012 needed for Multi adapter enviroment, when dev started the SPIARCH had the appDomain hardcoded. but now I changed it. In case someone is already relying on this,I didn't want to remove this.
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GenericLineDevice(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GenericLineDevice()
            : base()
        {
            // The whole create-and-load sequence runs in one session-bound scope. A successful
            // server create and the local load are then committed together after the loop.
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Shared retry counter. It is passed by ref to ReliableChannelHelper so the helper
                // can advance it. The loop ends through break, a rethrow, or this counter reaching
                // the session maximum.
                int nRetryAttempts = 0;

                // Retry loop used throughout this class. Each pass either forces a liveness check
                // or makes the real call. On success it breaks, on communication or socket errors
                // it lets the helper decide, and on any other exception it rethrows.
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // A liveness check is forced only when the service is flagged dead and the
                        // session is not still initializing. During initialization the real call
                        // is attempted even if the dead flag is set.
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // With no folder given, the device is created in the session's
                            // temporary folder for this object type. The folder's OID is looked up
                            // again on every attempt.
                            int nFolderOid = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.GenericLineDevice).OID;
                            // The server creates the object and returns its data contract.
                            // LoadData then fills the fields and collections and registers the
                            // object in the session cache.
                            LoadData(GetChannel().CreateFromFolder(nFolderOid));
                            // A successful call clears any earlier dead flag on the session, so
                            // later calls skip the forced liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication faults do not leave the loop. The helper receives the
                        // counter by ref, and the loop then retries while attempts remain.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        // Socket failures get the same retry handling as communication faults.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged with the constructor signature and
                        // rethrown unchanged. This leaves the using block before Commit, so the
                        // scope is disposed uncommitted.
                        Logger.DoLog("GenericLineDevice(): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                // Reached after a break or after the attempts run out. In both cases the scope is
                // committed.
                ts.Commit();
            }
        }

        /// <summary>
        /// Same flow as the parameterless constructor, except the object is created in the caller's
        /// folder instead of the temporary folder.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GenericLineDeviceProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GenericLineDevice(Folder folder)
            : base()
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // A null folder throws NullReferenceException here. That is neither a
                            // communication nor a socket exception, so it is logged by the general
                            // catch and rethrown rather than retried.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The log text names the parameter list, so the failing overload can be
                        // told apart in the logs.
                        Logger.DoLog("GenericLineDevice(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the temporary folder with an initial name and user text set by the
        /// server in the same create call.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GenericLineDevice(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GenericLineDevice(string strName, string strUserText)
            : base()
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            int nFolderOid = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.GenericLineDevice).OID;
                            // Name and user text go to the server unchecked. Any validation of
                            // empty or duplicate names happens on the server side.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Combines the caller's folder with an initial name and user text, all in one server
        /// create call.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GenericLineDevice(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GenericLineDevice(Folder folder, string strName, string strUserText)
            : base()
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Same create call as the previous constructor, but with the given
                            // folder's OID in place of the temporary folder.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the given folder with a name only. The user text is left to the
        /// server's default.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GenericLineDevice(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GenericLineDevice(Folder folder, string strName)
            : base()
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Uses the create variant that takes only a name. No user text is
                            // passed.
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        // This is the non-obsolete constructor for situations where you must create a transitory arch session object, such as in a console application.
        public GenericLineDevice(Architecture.Objects.Session session)
            : base(session)
        {
            // base(session) binds SessionInstance to the caller's session before this scope is
            // opened. The scope, the temporary folder lookup and the channel therefore all belong
            // to that session.
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // The temporary folder comes from the given session, not a default
                            // one. With several sessions open, each creates its objects in its own
                            // temporary folder.
                            int nFolderOid = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.GenericLineDevice).OID;
                            LoadData(GetChannel().CreateFromFolder(nFolderOid));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the given folder under the given session. The flow is the same
        /// retry-and-commit sequence as the other creating constructors.
        /// </summary>
        public GenericLineDevice(Folder folder, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Passes the caller's folder OID. A folder from a different session is
                            // not checked here.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the session's temporary folder with the given name and user text,
        /// and commits after the retry loop.
        /// </summary>
        public GenericLineDevice(string strName, string strUserText, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            int nFolderOid = SessionInstance.GetTempFolder(ProxyTypes.ObjectServerType.GenericLineDevice).OID;
                            // The temporary folder is resolved through the passed session before
                            // the create call.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Creates the object with a folder, name and user text under an explicit session. It is
        /// the most complete of the creating constructors.
        /// </summary>
        public GenericLineDevice(Folder folder, string strName, string strUserText, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the given folder with a name only, under an explicit session.
        /// </summary>
        public GenericLineDevice(Folder folder, string strName, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                ts.Commit();
            }
        }

        /// <summary>
        /// Loads an existing device by object id. No TransactionScope is opened, because this only
        /// reads.
        /// </summary>
        internal GenericLineDevice(int nOid, Architecture.Objects.Session session)
            : base(session)
        {
            // Load runs the retry loop and fills the object. If all attempts fail without an
            // exception escaping, the object stays at its field defaults.
            Load(nOid);
        }

        /// <summary>
        /// Loads an existing device by a path string instead of an id. The path is resolved on the
        /// server.
        /// </summary>
        internal GenericLineDevice(string strPath, Architecture.Objects.Session session)
            : base(session)
        {
            // Uses the path overload of LoadNi on the same channel.
            Load(strPath);
        }

        /// <summary>
        /// Wraps data already fetched elsewhere, with no server round trip.
        /// </summary>
        internal GenericLineDevice(DataBiz.GenericLineDevice data, Architecture.Objects.Session session)
            : base(session)
        {
            LoadData(data);
        }

        // This routine is used when the biz class constructor is called internally and a data structure, which makes up the biz class, is availble. 
        internal GenericLineDevice(DataArch.BaseClasses.NamedObjectBase data, Architecture.Objects.Session session)
            : base(session)
        {
            // Explicit cast. Passing a named-object contract of any other type throws
            // InvalidCastException here, unlike LoadDataFromBase, which silently skips other
            // types.
            LoadData((DataBiz.GenericLineDevice)data);
        }

        /// <summary>
        /// Fetches the device contract by OID inside the retry loop and hands it to LoadData. It
        /// does not commit anything, so no scope is used.
        /// </summary>
        private void Load(int nOid)
        {
            int nRetryAttempts = 0;

            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false &&
                        SessionInstance.IsInitializing == false)
                    {
                        // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // LoadNi returns the full data contract for the id. LoadData then decides
                        // whether to replace or reconcile the existing collections.
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Non-network failures such as a missing object or a failure inside LoadData
                    // are logged and rethrown on the first attempt.
                    Logger.DoLog("GenericLineDevice.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Same as the id overload, but the server resolves the object from a path.
        /// </summary>
        private void Load(string strPath)
        {
            int nRetryAttempts = 0;

            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false &&
                        SessionInstance.IsInitializing == false)
                    {
                        // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // A path that resolves to nothing shows up as whatever the server returns
                        // or throws. Non-network exceptions are not retried.
                        LoadData(GetChannel().LoadNi(strPath));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Logged with the path overload's signature so the two Load methods can be
                    // told apart.
                    Logger.DoLog("GenericLineDevice.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        // This routine is used internally by the base class to load the data structure, which makes up the biz class.
        internal override void LoadDataFromBase(DataArch.BaseClasses.ObjectBase data)
        {
            // Uses a safe cast: a base contract of another type is ignored and leaves the object
            // unchanged, rather than throwing.
            DataBiz.GenericLineDevice genericLineDeviceData = data as DataBiz.GenericLineDevice;
            if (genericLineDeviceData != null)
            {
                // Delegates to the typed loader, so base-class reloads follow the same lock and
                // reconcile path.
                LoadData(genericLineDeviceData);
            }
        }

        // This routine is used to load the data structure, which makes up the biz class.
        internal void LoadData(DataBiz.GenericLineDevice data)
        {
            // Holds the object's lock for the whole load, so field copies and collection
            // reconciliation are not interleaved with another load on the same object.
            lock (LockObject)
            {
                // Logs the incoming OID before any mapping. For statics this may be the negative
                // placeholder id.
                Logger.DoLog("Loading GenericLineDevice with OID: {0}", data.OID);

                // Resource objects are loaded once. A second LoadData on a loaded resource object
                // returns here with nothing changed, and IsLoaded stays true.
                if (IsLoaded == true && IsResourceObject == true)
                    return;

                // IsLoaded stays false until the end, so an exception partway through leaves the
                // object marked not loaded.
                IsLoaded = false;

                //
                // If the object you are loading is a static and its oid has already been read with the session's ReadCfg,
                // then just replace its oid with the actual value.
                //
                if (data.OID < 0)
                {
                    // Only negative OIDs that the session has already mapped are replaced. An
                    // unmapped negative id is kept and used as the object id.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // Rewrites the OID on the incoming contract itself, so later uses of data,
                        // including base.LoadData, see the mapped id.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The id must be set before the cache registration below, which keys on OID.
                SetOid(data.OID);

                // Registers this instance under its OID in the session's object cache before the
                // fields are filled.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // Scalar fields are copied straight from the contract. No rollback record is made,
                // because these are server values, not user edits.
                _fieldIPName = data.IPName;
                _fieldIPAddress = data.IPAddress;
                _fieldSoftwareVersion = data.SoftwareVersion;
                // The contract carries the device type as an integer. It is cast to the enum here
                // and cast back to int in the setter.
                _fieldDeviceType = (ProxyBiz.Types.GenericLineDeviceType)data.DeviceType_Int;
                _fieldSizeX = data.SizeX;
                _fieldSizeY = data.SizeY;
                _fieldSizeZ = data.SizeZ;
                _fieldOffsetZeroPointX = data.OffsetZeroPointX;
                _fieldOffsetZeroPointY = data.OffsetZeroPointY;
                _fieldOffsetZeroPointZ = data.OffsetZeroPointZ;
                // Color is copied here like the other scalars. Later server changes come only
                // through the packet's ColorValue in ProcessUpdateNotification.
                _fieldColor = data.Color;

                // Base fields load after this class's scalars and before the collections.
                // Collection construction below reads IsResourceObject, which the base data may
                // set.
                base.LoadData(data);

                //-------------------------------
                // CollectionType = Primitive Dictionary (Comments)
                //-------------------------------
                if (_fieldComments == null)
                {
                    // A one-element version list passed to the dictionary proxy. Its meaning is
                    // defined by DictionaryProxy.
                    List<bool> nVersionList = new List<bool> { false };

                    // Resource objects get collections with no association id and no change
                    // handlers, so edits to them are not forwarded to the server by this class.
                    if (IsResourceObject == true)
                    {
                        // Constructor form without an association id, used only for resource
                        // objects.
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, nVersionList);
                    }
                    else
                    {
                        // Non-resource comments are bound to their association id, which also
                        // appears in ProcessCreateNotification routing.
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, ProxyTypes.AssociationId.GenericLineDevice_m_spComments, false, nVersionList);

                        // The handlers are attached only once, when the collection is first
                        // created. Later reloads reuse the same proxy and do not attach them
                        // again.
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }

                    // A null Comments_CR on first load leaves the collection empty. On a reload,
                    // null instead clears it.
                    if (data.Comments_CR != null)
                    {
                        // Each entry maps a dictionary key to a pair of (record id, comment text).
                        // For example, {5: (42, "note")} adds key 5 with value "note" and record
                        // id 42.
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR)
                        {
                            int nKey = entry.Key;
                            KeyValuePair<int, string> nValue = entry.Value;

                            // The outer key becomes the dictionary key, the pair's key the record
                            // id, and the pair's value the stored string.
                            int nOidInner = nKey;
                            string strKey = nValue.Value;
                            int nOid = nValue.Key;
                            string myVal = strKey;

                            // AddInternal fills the proxy without raising DictionaryAdding, so
                            // loading does not send the same comments back to the server.
                            _fieldComments.AddInternal(nOidInner, myVal, nOid);
                        }
                    }
                }
                else
                {
                    // Reload path: the existing proxy is reconciled in place, so holders of the
                    // Comments reference keep a valid object.
                    if (data.Comments_CR != null)
                    {
                        // First get list of items to be removed
                        List<int> nItemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);

                        // Next systematically check all items agains collection to determine what to add/update
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR)
                        {
                            int nKey = entry.Key;
                            KeyValuePair<int, string> nValue = entry.Value;

                            int nOidInner = nKey;
                            string strKey = nValue.Value;
                            int nOid = nValue.Key;
                            string myVal = strKey;

                            // An entry is left alone only when the same key with the same record
                            // id already exists. A key whose record id changed counts as new.
                            if (_fieldComments.ContainsCollectionRecord(nOidInner, nOid) == false)
                            {
                                // For example, if key 2 held record 11 and now arrives with record
                                // 12, the old entry is removed. Key 2 is also taken off the
                                // pending removals so the final pass does not delete the new
                                // value.
                                if (_fieldComments.ContainsKey(nOidInner))
                                {
                                    _fieldComments.RemoveInternal(nOidInner);
                                    nItemsToBeRemoved.Remove(nOidInner);
                                }

                                // Adds new keys and re-adds changed ones, again without raising
                                // change events.
                                _fieldComments.AddInternal(nOidInner, myVal, nOid);
                            }
                        }

                        // Finally remove remaining items
                        foreach (int nKey in nItemsToBeRemoved)
                        {
                            // Removes the keys the helper marked for removal that were not
                            // re-added in the loop above.
                            _fieldComments.RemoveInternal(nKey);
                        }
                    }
                    else
                    {
                        // A null incoming collection on reload clears all local comments
                        // internally, without calling the server.
                        _fieldComments.ClearInternal();
                    }
                }

                //-------------------------------
                // CollectionType = Object Collection (ExternalLinks)
                //-------------------------------
                if (_fieldExternalLinks == null)
                {
                    // Same split as for comments: resource objects get a detached list with no
                    // association id and no handlers.
                    if (IsResourceObject == true)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false);
                    }
                    else
                    {
                        // Non-resource lists also subscribe to swap and move events, because order
                        // changes must reach the server.
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, ProxyTypes.AssociationId.GenericLineDevice_m_spExternalLinks, false);

                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }

                    // On first load each link contract becomes a proxy object. The list order
                    // follows the order of the contract list.
                    if (data.ExternalLinks != null)
                    {
                        foreach (DataBiz.ExternalLink datumIn in data.ExternalLinks)
                        {
                            // GetOrCreateNonserver resolves the contract to an ExternalLink proxy
                            // parented to this list under its association id.
                            ExternalLink datumOut = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.ExternalLink, ExternalLink>(SessionInstance, datumIn, _fieldExternalLinks, ProxyTypes.AssociationId.GenericLineDevice_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(datumOut);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // Maps positions in the incoming list to existing ExternalLink proxies
                        // that can be reused, so those instances keep their identity across the
                        // reload.
                        Dictionary<int, ExternalLink> nNewIndexesAndObjects = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);
                        // The replacement list is built in full before the sync, with capacity set
                        // to the incoming count.
                        List<ExternalLink> nNewList = new List<ExternalLink>(data.ExternalLinks.Count);

                        int nIndex = 0;
                        foreach (DataBiz.ExternalLink datumIn in data.ExternalLinks)
                        {
                            ExternalLink datumOut = null;

                            // A reused proxy at this index is refreshed in place from the incoming
                            // contract. Other positions get a resolved or new proxy.
                            if (nNewIndexesAndObjects.ContainsKey(nIndex))
                            {
                                datumOut = nNewIndexesAndObjects[nIndex];
                                // Reloading the reused link updates its fields without replacing
                                // the object callers may hold.
                                datumOut.LoadData(datumIn);
                            }
                            else
                            {
                                // Positions with no reusable proxy are resolved the same way as on
                                // first load.
                                datumOut = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.ExternalLink, ExternalLink>(SessionInstance, datumIn, _fieldExternalLinks, ProxyTypes.AssociationId.GenericLineDevice_m_spExternalLinks, false);
                            }

                            nNewList.Add(datumOut);

                            nIndex++;
                        }

                        // Replaces the list contents with the rebuilt sequence in one internal
                        // step, without raising add or remove events.
                        _fieldExternalLinks.SyncInternal(nNewList);
                    }
                    else
                    {
                        // A null incoming list on reload empties the local list without any server
                        // call.
                        _fieldExternalLinks.ClearInternal();
                    }
                }

                //-------------------------------
                // CollectionType = Object Dictionary (DrawPoints)
                //-------------------------------
                if (_fieldDrawPoints == null)
                {
                    // Draw points use the same one-element version list as comments.
                    List<bool> nVersionList = new List<bool> { false };

                    if (IsResourceObject == true)
                    {
                        _fieldDrawPoints = new DictionaryProxy<int, Point3d>(SessionInstance, this, false, nVersionList);
                    }
                    else
                    {
                        // Non-resource draw points are bound to their association id and get add,
                        // remove and clear handlers. Dictionaries have no order events.
                        _fieldDrawPoints = new DictionaryProxy<int, Point3d>(SessionInstance, this, ProxyTypes.AssociationId.GenericLineDevice_m_spDrawPoints, false, nVersionList);

                        _fieldDrawPoints.DictionaryAdding += OnDrawPointsAdding;
                        _fieldDrawPoints.DictionaryRemoving += OnDrawPointsRemoving;
                        _fieldDrawPoints.DictionaryClearing += OnDrawPointsClearing;
                    }

                    // First load: each integer-keyed point contract becomes a Point3d proxy under
                    // the same key.
                    if (data.DrawPoints != null)
                    {
                        foreach (KeyValuePair<int, DataBiz.Point3d> entry in data.DrawPoints)
                        {
                            int nKey = entry.Key;
                            DataBiz.Point3d nValue = entry.Value;

                            int nIndex = nKey;
                            DataBiz.Point3d datumIn = nValue;
                            // The proxy is resolved with this dictionary as its parent, so later
                            // notifications and lookups can find it through the collection.
                            Point3d datumOut = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.Point3d, Point3d>(SessionInstance, datumIn, _fieldDrawPoints, ProxyTypes.AssociationId.GenericLineDevice_m_spDrawPoints, false);
                            _fieldDrawPoints.AddInternal(nIndex, datumOut);
                        }
                    }
                }
                else
                {
                    if (data.DrawPoints != null)
                    {
                        Dictionary<int, DataBiz.Point3d> nToBeRemovedSimpleType = null;
                        // The helper returns, in two forms, the entries it marks for removal:
                        // proxy objects in the return value and the matching contracts through the
                        // out parameter.
                        Dictionary<int, Point3d> nToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<int, Point3d, DataBiz.Point3d>(_fieldDrawPoints, data.DrawPoints, out nToBeRemovedSimpleType);

                        foreach (KeyValuePair<int, DataBiz.Point3d> entry in data.DrawPoints)
                        {
                            int nKey = entry.Key;
                            DataBiz.Point3d nValue = entry.Value;

                            int nIndex = nKey;
                            DataBiz.Point3d datumIn = nValue;
                            // A proxy is resolved for every incoming entry, including entries
                            // whose key is already present and that are left unchanged.
                            Point3d datumOut = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.Point3d, Point3d>(SessionInstance, datumIn, _fieldDrawPoints, ProxyTypes.AssociationId.GenericLineDevice_m_spDrawPoints, false);

                            // Keys that are new locally are simply added.
                            if (!_fieldDrawPoints.ContainsKey(nIndex))
                            {
                                _fieldDrawPoints.AddInternal(nIndex, datumOut);
                            }
                            else if (nToBeRemovedSimpleType.ContainsKey(nIndex))
                            {
                                // An existing key that also appears in the helper's removal set is
                                // replaced: removed, then added with the freshly resolved proxy.
                                _fieldDrawPoints.RemoveInternal(nIndex);
                                _fieldDrawPoints.AddInternal(nIndex, datumOut);
                            }
                        }

                        // Objects of valueType which have been removed need to be removed from the cache 
                        foreach (KeyValuePair<int, Point3d> entry in nToBeRemoved)
                        {
                            // Drops every entry the helper marked, after the add and replace pass.
                            _fieldDrawPoints.RemoveInternal(entry.Key);
                        }

                        foreach (KeyValuePair<int, Point3d> entry in nToBeRemoved)
                        {
                            // Null values are skipped. Each other removed object is pointed back
                            // at this collection as its parent and handed to
                            // AddToServerObjectSubObjectCache with it.
                            if (entry.Value != null)
                            {
                                // The second argument is false here, matching the false passed
                                // when the proxies were resolved.
                                entry.Value.SetParent(_fieldDrawPoints, false);
                                entry.Value.AddToServerObjectSubObjectCache(_fieldDrawPoints);
                            }
                        }
                    }
                    else
                    {
                        // Null draw points on reload clear the local dictionary internally.
                        _fieldDrawPoints.ClearInternal();
                    }
                }

                //-------------------------------
                // CollectionType = Object Dictionary (CustomProperties)
                //-------------------------------
                if (_fieldCustomProperties == null)
                {
                    // Custom properties follow the same first-load and reconcile steps as draw
                    // points, but with string keys.
                    List<bool> nVersionList = new List<bool> { false };

                    if (IsResourceObject == true)
                    {
                        _fieldCustomProperties = new DictionaryProxy<string, CustomDataExtension>(SessionInstance, this, false, nVersionList);
                    }
                    else
                    {
                        _fieldCustomProperties = new DictionaryProxy<string, CustomDataExtension>(SessionInstance, this, ProxyTypes.AssociationId.GenericLineDevice_m_spCustomProperties, false, nVersionList);

                        _fieldCustomProperties.DictionaryAdding += OnCustomPropertiesAdding;
                        _fieldCustomProperties.DictionaryRemoving += OnCustomPropertiesRemoving;
                        _fieldCustomProperties.DictionaryClearing += OnCustomPropertiesClearing;
                    }

                    if (data.CustomProperties != null)
                    {
                        foreach (KeyValuePair<string, DataBiz.CustomDataExtension> entry in data.CustomProperties)
                        {
                            string nKey = entry.Key;
                            DataBiz.CustomDataExtension nValue = entry.Value;

                            string nIndex = nKey;
                            DataBiz.CustomDataExtension datumIn = nValue;
                            // Each contract value is resolved to a CustomDataExtension proxy
                            // parented to this dictionary.
                            CustomDataExtension datumOut = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.CustomDataExtension, CustomDataExtension>(SessionInstance, datumIn, _fieldCustomProperties, ProxyTypes.AssociationId.GenericLineDevice_m_spCustomProperties, false);
                            _fieldCustomProperties.AddInternal(nIndex, datumOut);
                        }
                    }
                }
                else
                {
                    if (data.CustomProperties != null)
                    {
                        Dictionary<string, DataBiz.CustomDataExtension> nToBeRemovedSimpleType = null;
                        // Same two-form removal result as for draw points, with string keys.
                        Dictionary<string, CustomDataExtension> nToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<string, CustomDataExtension, DataBiz.CustomDataExtension>(_fieldCustomProperties, data.CustomProperties, out nToBeRemovedSimpleType);

                        foreach (KeyValuePair<string, DataBiz.CustomDataExtension> entry in data.CustomProperties)
                        {
                            string nKey = entry.Key;
                            DataBiz.CustomDataExtension nValue = entry.Value;

                            string nIndex = nKey;
                            DataBiz.CustomDataExtension datumIn = nValue;
                            CustomDataExtension datumOut = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.CustomDataExtension, CustomDataExtension>(SessionInstance, datumIn, _fieldCustomProperties, ProxyTypes.AssociationId.GenericLineDevice_m_spCustomProperties, false);

                            // For example, incoming key "lot" missing locally is added. If "lot"
                            // exists and is in the removal set, it is replaced. Otherwise the
                            // existing entry is kept.
                            if (!_fieldCustomProperties.ContainsKey(nIndex))
                            {
                                _fieldCustomProperties.AddInternal(nIndex, datumOut);
                            }
                            else if (nToBeRemovedSimpleType.ContainsKey(nIndex))
                            {
                                _fieldCustomProperties.RemoveInternal(nIndex);
                                _fieldCustomProperties.AddInternal(nIndex, datumOut);
                            }
                        }

                        // Objects of valueType which have been removed need to be removed from the cache 
                        foreach (KeyValuePair<string, CustomDataExtension> entry in nToBeRemoved)
                        {
                            // Removes the marked string keys after the add and replace pass.
                            _fieldCustomProperties.RemoveInternal(entry.Key);
                        }

                        foreach (KeyValuePair<string, CustomDataExtension> entry in nToBeRemoved)
                        {
                            if (entry.Value != null)
                            {
                                // Each non-null removed extension gets the same parent reset and
                                // cache call as removed draw points.
                                entry.Value.SetParent(_fieldCustomProperties, false);
                                entry.Value.AddToServerObjectSubObjectCache(_fieldCustomProperties);
                            }
                        }
                    }
                    else
                    {
                        // A null incoming dictionary on reload clears all custom properties
                        // locally.
                        _fieldCustomProperties.ClearInternal();
                    }
                }

                // Runs after all fields and collections are filled, so the type update sees a
                // complete object.
                UpdateObjectType(ProxyTypes.ObjectType.GenericLineDevice);
                // Hook called with the same contract once loading is done. IsLoaded is still false
                // while it runs.
                OnLoadDataComplete(data);

                // Set last, only when no step above threw.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reload this GenericLineDevice.
        /// </summary>
        public override void Reload()
        {
            // Refetches this device by its current OID and reconciles it into the existing
            // instance. References to the object and its collections stay valid.
            int nRetryAttempts = 0;

            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false &&
                        SessionInstance.IsInitializing == false)
                    {
                        // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // LoadNi is keyed by OID, so a negative id already mapped during the first
                        // LoadData is reloaded under its mapped value.
                        DataBiz.GenericLineDevice data = GetChannel().LoadNi(OID);
                        // On a loaded resource object this returns early and nothing changes.
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("GenericLineDevice.Reload(): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        #region IDeserializationCallback
        /// <summary>
        /// Runs after binary deserialization. The fields arrive without a session, so one is
        /// attached before any registration.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Binds the deserialized object to the session marked for deserialization. The later
            // cache call depends on _session being set.
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);

            // Only resource objects are registered as static objects. Ordinary objects are not
            // added to any cache here.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            // Restores the parent links of sub-objects, which deserialization does not reconnect.
            SetParentsAfterDeserialization();
        }
        #endregion

        #region No Transaction Controlled Internal Notification Responses
        #region Collection Event routines

        /// <summary>
        /// Raised when a comment is added through the public collection. It forwards the key and
        /// text to the server inside its own scope and returns the server's result to the proxy.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Unlike the remove and clear handlers, this one returns the server's value
                // instead of -1. The cast requires the event's key to be an int and its value a
                // string.
                nRetVal = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Forwards a comment removal by key. It always returns -1, since the server call gives
        /// nothing back. These handlers have no retry loop, so failures propagate to the collection
        /// caller.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The key is cast to int. An args key of another type throws InvalidCastException
                // before the server is called.
                GetChannel().CommentsRemove(OID, (int)args.Key);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Clears all comments on the server for this OID in one call.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Forwards an added link by the link's own OID, after checking that the link belongs to a
        /// compatible session.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The session check runs before the server call, so a link from another session is
                // stopped before anything is sent.
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Removal is sent by position, not by id.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The index is read from the local list while the event is raised. If the item
                // were already gone, IndexOf would give -1.
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf(((ExternalLink)args.Item)));
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Clears every external link of this device on the server.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Forwards a swap of two positions. Value1 and Value2 carry the two indexes as supplied by
        /// the list proxy.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The indexes are passed unchanged. Range checking is left to the list proxy and
                // the server.
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Forwards a move between two positions, with the same index values as the swap handler.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Forwards an added draw point by its integer key and the point proxy's OID.
        /// </summary>
        private int OnDrawPointsAdding(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Checks the point's session before any server call, as the link handler does.
                ValidateObjectSessionInstances(args.Value);
                // Both casts must match: the key to int and the value to Point3d.
                GetChannel().DrawPointsAdd(OID, (int)args.Key, ((Point3d)args.Value).OID);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Removes a draw point on the server by its integer key.
        /// </summary>
        private int OnDrawPointsRemoving(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                GetChannel().DrawPointsRemove(OID, (int)args.Key);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Clears all draw points for this device on the server.
        /// </summary>
        private int OnDrawPointsClearing(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                GetChannel().DrawPointsClear(OID);
                ts.Commit();
            }

            return nRetVal;
        }

        /// <summary>
        /// Forwards an added custom property by its string key and the extension proxy's OID.
        /// </summary>
        private int OnCustomPropertiesAdding(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                // The key is cast to string, and a null key passes through as null to the server
                // call.
                GetChannel().CustomPropertiesAdd(OID, (string)args.Key, ((CustomDataExtension)args.Value).OID);
                ts.Commit();
            }

            return nRetVal;
        }

        private int OnCustomPropertiesRemoving(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Removes a custom property on the server by its string key.
                GetChannel().CustomPropertiesRemove(OID, (string)args.Key);
                ts.Commit();
            }

            return nRetVal;
        }

        private int OnCustomPropertiesClearing(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Clears every custom property of this device on the server.
                GetChannel().CustomPropertiesClear(OID);
                ts.Commit();
            }

            return nRetVal;
        }
        #endregion
        #endregion

        #region Public Properites
        
        /// <summary>
        /// The attributes describe the field for tooling. The setter itself does not enforce the
        /// length limit, so longer strings are sent to the server unchanged.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Printer computer or 'Host' name.")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public string IPName
        {
            get
            {
                return _fieldIPName;
            }
            // Stored-property setter pattern used through Color: skip on no change, then server
            // call, rollback record and local assignment, all in one committed scope.
            set
            {
                // transaction required checking
                if (string.Equals(_fieldIPName, value)) return;
                // Only reached when the value actually changes, so no-op assignments never open a
                // scope or touch the server.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // The server write comes first. If it throws, the rollback record
                                // and the field assignment below never happen.
                                GetChannel().set_IPName(OID, value);
                                // Records the old value under this property's id before
                                // overwriting, so Undo can restore it. For example, "HostA" set to
                                // "HostB" records "HostA".
                                RollbackManager.Set(_fieldIPName, ProxyTypes.PropertyId.GenericLineDevice_IPName, this);
                                // The local field is updated only after a successful server write.
                                _fieldIPName = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:string IPName: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Raw integer address, stored and rolled back like the other fields. The string form of
        /// the address goes through separate server calls.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("For internal use only (VB Developers).  Refer to PutIPAddressString and GetIPAddressString to work with a printer computer's IP address.")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public int IPAddress
        {
            get
            {
                return _fieldIPAddress;
            }
            // An equal integer returns at once. A changed one goes to set_IPAddress and then into
            // the rollback record.
            set
            {
                // transaction required checking
                if (_fieldIPAddress.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Sent exactly as given. No conversion to or from the string form
                                // happens here.
                                GetChannel().set_IPAddress(OID, value);
                                RollbackManager.Set(_fieldIPAddress, ProxyTypes.PropertyId.GenericLineDevice_IPAddress, this);
                                _fieldIPAddress = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:int IPAddress: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the proxy built in LoadData. It is null before the first load, and the same
        /// instance afterwards, since reloads reconcile it in place.
        /// </summary>
        [Documentation("Comments")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Collection)]
        public DictionaryProxy<int, string> Comments
        {
            get { return _fieldComments; }
        }

        /// <summary>
        /// Same setter pattern as IPName. string.Equals treats two nulls as equal and null against
        /// "" as different.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Software version which is installed on the printer.")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public string SoftwareVersion
        {
            get
            {
                return _fieldSoftwareVersion;
            }
            set
            {
                // transaction required checking
                if (string.Equals(_fieldSoftwareVersion, value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Server write first, so a failed write leaves the old version
                                // string both locally and in rollback.
                                GetChannel().set_SoftwareVersion(OID, value);
                                RollbackManager.Set(_fieldSoftwareVersion, ProxyTypes.PropertyId.GenericLineDevice_SoftwareVersion, this);
                                _fieldSoftwareVersion = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:string SoftwareVersion: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// The list proxy created in LoadData. Adds, removals, swaps, moves and clears on it are
        /// forwarded to the server by the handlers above, except for resource objects.
        /// </summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks
        {
            get { return _fieldExternalLinks; }
        }

        /// <summary>
        /// Enum-typed property with no stereotype attribute, unlike the other stored fields.
        /// </summary>
        [DefaultValue(ProxyBiz.Types.GenericLineDeviceType.Undefined)]
        [Documentation("Specifies the type of the device")]
        [Model(true)]
        public ProxyBiz.Types.GenericLineDeviceType DeviceType
        {
            get
            {
                return _fieldDeviceType;
            }
            set
            {
                // transaction required checking
                if (_fieldDeviceType.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Sent as its integer value, the same form LoadData reads back
                                // from DeviceType_Int.
                                GetChannel().set_DeviceType_Int(OID, (int)value);
                                // The rollback record keeps the enum value, which Undo later casts
                                // back from object.
                                RollbackManager.Set(_fieldDeviceType, ProxyTypes.PropertyId.GenericLineDevice_DeviceType, this);
                                _fieldDeviceType = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:ProxyBizTypes.GenericLineDeviceType DeviceType: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Range attributes are descriptive here. For example, 12000 passes to set_SizeX unchanged,
        /// and any rejection must come from the server.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(1000)]
        [Documentation("X dimension of an object (in mm's).")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public double SizeX
        {
            get
            {
                return _fieldSizeX;
            }
            set
            {
                // transaction required checking
                if (_fieldSizeX.Equals(value)) return;
                // Reached only for a changed value. double.Equals also treats NaN as equal to NaN,
                // so setting NaN twice makes only one server call.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Writes X alone. SetSize sends all three sizes in one call
                                // instead.
                                GetChannel().set_SizeX(OID, value);
                                // For example, 1000 changed to 1200 records 1000 here, then the
                                // field becomes 1200.
                                RollbackManager.Set(_fieldSizeX, ProxyTypes.PropertyId.GenericLineDevice_SizeX, this);
                                _fieldSizeX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double SizeX: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as SizeX for the Y dimension.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(1000)]
        [Documentation("Y dimension (e.g., width) of an object (in mm's).")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public double SizeY
        {
            get
            {
                return _fieldSizeY;
            }
            set
            {
                // transaction required checking
                if (_fieldSizeY.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Sends only Y. The server may reject values outside its own
                                // limits.
                                GetChannel().set_SizeY(OID, value);
                                RollbackManager.Set(_fieldSizeY, ProxyTypes.PropertyId.GenericLineDevice_SizeY, this);
                                _fieldSizeY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double SizeY: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Despite the read-only wording in its documentation, this property has a public setter
        /// that writes to the server.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(1000)]
        [Documentation("Read only. Z dimensions (height) of an object.")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public double SizeZ
        {
            get
            {
                return _fieldSizeZ;
            }
            set
            {
                // transaction required checking
                if (_fieldSizeZ.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Sends only Z, then records the previous height for rollback.
                                GetChannel().set_SizeZ(OID, value);
                                RollbackManager.Set(_fieldSizeZ, ProxyTypes.PropertyId.GenericLineDevice_SizeZ, this);
                                _fieldSizeZ = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double SizeZ: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Each offset axis is stored and rolled back separately. SetOffsetZeroPoint writes all
        /// three in one call without touching these fields.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public double OffsetZeroPointX
        {
            get
            {
                return _fieldOffsetZeroPointX;
            }
            set
            {
                // transaction required checking
                if (_fieldOffsetZeroPointX.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Server write first, then the rollback record, then the local
                                // update, as for the sizes.
                                GetChannel().set_OffsetZeroPointX(OID, value);
                                RollbackManager.Set(_fieldOffsetZeroPointX, ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointX, this);
                                _fieldOffsetZeroPointX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double OffsetZeroPointX: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Y offset, handled exactly like the X offset.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public double OffsetZeroPointY
        {
            get
            {
                return _fieldOffsetZeroPointY;
            }
            set
            {
                // transaction required checking
                if (_fieldOffsetZeroPointY.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Only Y is sent. X and Z keep their current server values.
                                GetChannel().set_OffsetZeroPointY(OID, value);
                                RollbackManager.Set(_fieldOffsetZeroPointY, ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointY, this);
                                _fieldOffsetZeroPointY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double OffsetZeroPointY: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Z offset, handled the same way as X and Y.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public double OffsetZeroPointZ
        {
            get
            {
                return _fieldOffsetZeroPointZ;
            }
            set
            {
                // transaction required checking
                if (_fieldOffsetZeroPointZ.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Writes the Z offset alone for this OID.
                                GetChannel().set_OffsetZeroPointZ(OID, value);
                                RollbackManager.Set(_fieldOffsetZeroPointZ, ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointZ, this);
                                _fieldOffsetZeroPointZ = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double OffsetZeroPointZ: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Proxy created in LoadData. Additions and removals on it are forwarded with the point's
        /// OID and integer key.
        /// </summary>
        [Documentation("Additional drawing points to display referenced object in SIPLACE Pro Desk.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Collection)]
        public DictionaryProxy<int, Point3d> DrawPoints
        {
            get { return _fieldDrawPoints; }
        }

        /// <summary>
        /// Proxy created in LoadData, keyed by string. Its values are extension objects, not plain
        /// strings.
        /// </summary>
        [Documentation("A list of key value pairs string to string to store custom data.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
        [CollectionType("CustomDataExtension", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Collection)]
        public DictionaryProxy<string, CustomDataExtension> CustomProperties
        {
            get { return _fieldCustomProperties; }
        }

        /// <summary>
        /// Color equality also compares naming, so a named color and the same ARGB value built with
        /// FromArgb count as different and still reach the server.
        /// </summary>
        [Documentation("Color of the device")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public Color Color
        {
            get
            {
                return _fieldColor;
            }
            // A change opens a scope and follows the same server-first pattern as the other stored
            // fields.
            set
            {
                // transaction required checking
                if (_fieldColor.Equals(value)) return;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // The Color struct is passed as-is to the server call, then
                                // recorded for rollback under its own property id.
                                GetChannel().set_Color(OID, value);
                                RollbackManager.Set(_fieldColor, ProxyTypes.PropertyId.GenericLineDevice_Color, this);
                                _fieldColor = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        #region Native Methods

        /// <summary>
        /// Not backed by a field. Every get and set is a server round trip, and the setter keeps no
        /// rollback record.
        /// </summary>
        [RangeValue(15)]
        [DefaultValue("255.255.255.255")]
        [Documentation("Specify the IP Address string")]
        [Model(false)]
        public string IPAddressString
        {
            get
            {
                // If attempts run out without success, the getter returns this null.
                string nRetVal = null;
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // The getter uses the retry loop but no TransactionScope, since it only
                        // reads.
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Reads the string form from the server on each access. Nothing is
                            // cached locally.
                            nRetVal = GetChannel().get_IPAddressString(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice:string IPAddressString: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                return nRetVal;
            }
            // No equality check here, so every assignment calls the server, even with an unchanged
            // value.
            set
            {
                // transaction required checking
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // After this write, _fieldIPAddress is not updated in this setter.
                                GetChannel().set_IPAddressString(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:string IPAddressString: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Server-computed value with no local field. Reads return 0 if no attempt succeeds.
        /// </summary>
        [RangeValue(50, 10000)]
        [Model(false)]
        public double OverallSizeX
        {
            get
            {
                double nRetVal = 0;
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Fetched fresh each time. Repeated reads in a loop each cost a server
                            // call.
                            nRetVal = GetChannel().get_OverallSizeX(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice:double OverallSizeX: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                return nRetVal;
            }
            // Every assignment goes to the server, unchecked against the 50 to 10000 range
            // attribute and without rollback.
            set
            {
                // transaction required checking
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                GetChannel().set_OverallSizeX(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double OverallSizeX: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Same read-through pattern as OverallSizeX, for the Y direction.
        /// </summary>
        [RangeValue(50, 10000)]
        [Model(false)]
        public double OverallSizeY
        {
            get
            {
                double nRetVal = 0;
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Each get is a separate server call. The result defaults to 0 when
                            // retries are exhausted.
                            nRetVal = GetChannel().get_OverallSizeY(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice:double OverallSizeY: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                return nRetVal;
            }
            set
            {
                // transaction required checking
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // The server write is committed after the loop. No local state
                                // changes.
                                GetChannel().set_OverallSizeY(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double OverallSizeY: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Read-through conveyor width. The 50 to 3000 range is only an attribute.
        /// </summary>
        [RangeValue(50, 3000)]
        [Model(false)]
        public double ConveyorSizeY
        {
            get
            {
                double nRetVal = 0;
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Server value each time. Nothing here validates it against the
                            // attribute range.
                            nRetVal = GetChannel().get_ConveyorSizeY(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice:double ConveyorSizeY: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                return nRetVal;
            }
            set
            {
                // transaction required checking
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Committed with no rollback record, so IUndo cannot restore it.
                                GetChannel().set_ConveyorSizeY(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double ConveyorSizeY: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Input conveyor length, read from and written to the server on each access.
        /// </summary>
        [RangeValue(0, 10000)]
        [Model(false)]
        public double InputConveyorSizeX
        {
            get
            {
                double nRetVal = 0;
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // A failed retry budget returns 0, which is also a valid size, so the
                            // two cases look the same to the caller.
                            nRetVal = GetChannel().get_InputConveyorSizeX(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice:double InputConveyorSizeX: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                return nRetVal;
            }
            set
            {
                // transaction required checking
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                GetChannel().set_InputConveyorSizeX(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double InputConveyorSizeX: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Output conveyor length, with the same read-through pattern as the input conveyor.
        /// </summary>
        [RangeValue(0, 10000)]
        [Model(false)]
        public double OutputConveyorSizeX
        {
            get
            {
                double nRetVal = 0;
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Returns the server's current value. No field stores it.
                            nRetVal = GetChannel().get_OutputConveyorSizeX(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice:double OutputConveyorSizeX: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                return nRetVal;
            }
            set
            {
                // transaction required checking
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Sends the value unchecked and commits.
                                GetChannel().set_OutputConveyorSizeX(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("GenericLineDevice:double OutputConveyorSizeX: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }

                    {
                        ts.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Read-only name of the device type, supplied by the server instead of derived from
        /// DeviceType.
        /// </summary>
        [Model(false)]
        public string DeviceTypeName
        {
            get
            {
                string nRetVal = null;
                int nRetryAttempts = 0;

                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false &&
                            SessionInstance.IsInitializing == false)
                        {
                            // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // Returns null when no attempt succeeds.
                            nRetVal = GetChannel().get_DeviceTypeName(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("GenericLineDevice:string DeviceTypeName: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                return nRetVal;
            }
        }
        #endregion

        #region Additional Code
        /// <summary>
        /// Get the printer computer's IP address.
        /// Refer to the optional configuration tutorial in the Siplace Pro Manual.
        /// </summary>
        /// <returns>IP address of printer computer.</returns>
        public string GetIPAddressString()
        {
            // The outer try logs and rethrows anything escaping the scope. The inner loop catches
            // only communication and socket faults.
            try
            {
                // nDummy receives the result only after the loop, just before Commit. A
                // non-network exception therefore skips both.
                string nDummy = null;
                string nResult = null;
                // This read runs inside a scope, unlike the IPAddressString getter, and commits
                // even though nothing is written.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Server call keyed by OID. A null result is passed on to the
                                // caller unchanged.
                                nResult = GetChannel().GetIPAddressString(OID);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                    }
                    {
                        // Copied and committed after the loop ends. If retries ran out, nResult is
                        // still null.
                        nDummy = nResult;
                        ts.Commit();
                    }
                }
                // Returns the value saved before Commit.
                return nDummy;
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.GetIPAddressString(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Set the printer computer's IP address to connect to. 
        /// Refer to the optional configuration tutorial in the Siplace Pro Manual.
        /// </summary>
        /// <param name="newVal">string... printer IP address "XXX.XXX.XXX.XXX"</param> 
        public void PutIPAddressString(string newVal)
        {
            try
            {
                // Copies the parameter before the loop, as the generated server-call pattern does.
                string bstrIPAddress = newVal;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // The address string is sent unvalidated. Format checks are left
                                // to the server.
                                GetChannel().PutIPAddressString(OID, bstrIPAddress);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                    }
                    {
                        ts.Commit();
                    }
                }

                // Runs after the scope is committed and disposed, so the business-rule reload
                // happens outside the transaction.
                OnPutIPAddressStringBusinessRuleCheck(newVal);
            }
            catch (Exception ex)
            {
                // Exceptions from the server call and from the rule check are both logged here and
                // rethrown.
                Logger.DoLog("GenericLineDevice.PutIPAddressString(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Reads all three sizes in one server call, separate from the locally stored SizeX, SizeY
        /// and SizeZ fields.
        /// </summary>
        public void GetSize(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double nDummy_pdX = 0;
                double nDummy_pdY = 0;
                double nDummy_pdZ = 0;
                double nResult_pdX = 0;
                double nResult_pdY = 0;
                double nResult_pdZ = 0;
                // Out parameters are zeroed first. If retries run out, the caller receives 0, 0,
                // 0.
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // The server fills the three ref locals. They keep 0 if the call
                                // never succeeds.
                                GetChannel().GetSize(OID, ref nResult_pdX, ref nResult_pdY, ref nResult_pdZ);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                    }
                    {
                        nDummy_pdX = nResult_pdX;
                        nDummy_pdY = nResult_pdY;
                        nDummy_pdZ = nResult_pdZ;
                        // Results are copied to the out parameters before Commit. The double casts
                        // have no effect.
                        pdX = (double)nDummy_pdX;
                        pdY = (double)nDummy_pdY;
                        pdZ = (double)nDummy_pdZ;
                        ts.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.GetSize(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Set the size of the device.
        /// Refer to the configuration tutorial in the Siplace Pro Manual.
        /// </summary>
        /// <param name="dX">double... size in X direction</param> 
        /// <param name="dY">double... size in Y direction</param> 
        /// <param name="dZ">double... size in Z direction</param> 
        public void SetSize(double dX, double dY, double dZ)
        {
            // Writes all three sizes in one committed call. It does not change _fieldSizeX,
            // _fieldSizeY or _fieldSizeZ, and records no rollback.
            try
            {
                // Copies of the arguments are what get sent to the server.
                double nDummy_dX = dX;
                double nDummy_dY = dY;
                double nDummy_dZ = dZ;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // One call for all axes. For example, SetSize(800, 600, 400) sends
                                // 800, 600 and 400 together.
                                GetChannel().SetSize(OID, nDummy_dX, nDummy_dY, nDummy_dZ);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                    }
                    {
                        ts.Commit();
                    }
                }

                // The rule check receives the original arguments and runs after the commit.
                OnSetSizeBusinessRuleCheck(dX, dY, dZ);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.SetSize(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Reads the three zero-point offsets from the server in one call, zeroing the outputs
        /// first as GetSize does.
        /// </summary>
        public void GetOffsetZeroPoint(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double nDummy_pdX = 0;
                double nDummy_pdY = 0;
                double nDummy_pdZ = 0;
                double nResult_pdX = 0;
                double nResult_pdY = 0;
                double nResult_pdZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // The ref locals stay 0 unless this call succeeds.
                                GetChannel().GetOffsetZeroPoint(OID, ref nResult_pdX, ref nResult_pdY, ref nResult_pdZ);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                    }
                    {
                        nDummy_pdX = nResult_pdX;
                        nDummy_pdY = nResult_pdY;
                        nDummy_pdZ = nResult_pdZ;
                        // Copied to the out parameters before Commit, as in GetSize.
                        pdX = (double)nDummy_pdX;
                        pdY = (double)nDummy_pdY;
                        pdZ = (double)nDummy_pdZ;
                        ts.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Assigns the zero point offset of the device.
        /// Refer to the configuration tutorial in the Siplace Pro Manual.
        /// </summary>
        /// <param name="dX">double... X coordinate</param> 
        /// <param name="dY">double... Y coordinate</param> 
        /// <param name="dZ">double... Z coordinate</param> 
        public void SetOffsetZeroPoint(double dX, double dY, double dZ)
        {
            // Sets all three offsets in one call. The locally stored offset fields are not touched
            // here.
            try
            {
                double nDummy_dX = dX;
                double nDummy_dY = dY;
                double nDummy_dZ = dZ;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false &&
                                SessionInstance.IsInitializing == false)
                            {
                                // 02/10/2012 SessionInstance implemented for Multi SPIArch use
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // Sends the copied values for this OID in a single write.
                                GetChannel().SetOffsetZeroPoint(OID, nDummy_dX, nDummy_dY, nDummy_dZ);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                    }
                    {
                        ts.Commit();
                    }
                }

                // Runs after the commit, with the original arguments.
                OnSetOffsetZeroPointBusinessRuleCheck(dX, dY, dZ);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.SetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// The address value is not used. The check only calls BusinessRuleReload.
        /// </summary>
        private void OnPutIPAddressStringBusinessRuleCheck(string newVal)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Ignores the three sizes and only calls BusinessRuleReload.
        /// </summary>
        private void OnSetSizeBusinessRuleCheck(double dX, double dY, double dZ)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Ignores the offsets and only calls BusinessRuleReload.
        /// </summary>
        private void OnSetOffsetZeroPointBusinessRuleCheck(double dX, double dY, double dZ)
        {
            BusinessRuleReload();
        }
        #endregion
        #endregion

        #region Private Properties
        /// <summary>
        /// Looks up the service channel for this contract by name, within this object's session.
        /// Each call asks SessionManager again instead of keeping a reference.
        /// </summary>
        private ServiceBiz.IGenericLineDevice GetChannel()
        {
            return SessionManager.GetChannel<ServiceBiz.IGenericLineDevice>("IGenericLineDevice", SessionInstance);
        }
        #endregion

        #region IProxy
        /// <summary>
        /// Exposes the same session-bound channel through IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region Notification Routines
        /// <summary>
        /// Routes a sub-object creation from the server to the collection whose association id it
        /// carries. It relies on LoadData having created all four collections.
        /// </summary>
        internal override void ProcessCreateNotification(DataArch.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The integer association id is cast to the shared enum. Each case handles one of this
            // class's four collections.
            switch ((ProxyTypes.AssociationId)notificationCreate.AID_Int)
            {
                case ProxyTypes.AssociationId.GenericLineDevice_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case ProxyTypes.AssociationId.GenericLineDevice_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                case ProxyTypes.AssociationId.GenericLineDevice_m_spDrawPoints:
                    _fieldDrawPoints.ProcessCreateNotification(notificationCreate);
                    break;
                case ProxyTypes.AssociationId.GenericLineDevice_m_spCustomProperties:
                    _fieldCustomProperties.ProcessCreateNotification(notificationCreate);
                    break;
                // Ids not handled by this class go to a custom hook.
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Offers the deleted sub-object's id to each collection in a fixed order. The first
        /// collection that claims it ends the search.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Comments are checked first, then external links, draw points and custom properties,
            // and finally the custom hook.
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            else if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            else if (_fieldDrawPoints.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            else if (_fieldCustomProperties.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            else return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies a batch of server-side property changes in packet order. Later packets for the
        /// same property run after earlier ones.
        /// </summary>
        internal override void ProcessUpdateNotification(DataArch.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (DataArch.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                // Each packet's version goes to SetVersionAndUpdate, which receives the field by
                // ref together with the new value.
                int nVersionNumber = packet.Version;

                switch ((ProxyTypes.PropertyId)packet.PropertyId_Int)
                {
                    case ProxyTypes.PropertyId.GenericLineDevice_IPName:
                        // No server call and no rollback record: this is a change that came from
                        // the server, not a local edit.
                        SetVersionAndUpdate<string>(ProxyTypes.PropertyId.GenericLineDevice_IPName, nVersionNumber, ref _fieldIPName, (string)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_IPAddress:
                        SetVersionAndUpdate<int>(ProxyTypes.PropertyId.GenericLineDevice_IPAddress, nVersionNumber, ref _fieldIPAddress, (int)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_SoftwareVersion:
                        SetVersionAndUpdate<string>(ProxyTypes.PropertyId.GenericLineDevice_SoftwareVersion, nVersionNumber, ref _fieldSoftwareVersion, (string)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_DeviceType:
                        SetVersionAndUpdate<ProxyBiz.Types.GenericLineDeviceType>(ProxyTypes.PropertyId.GenericLineDevice_DeviceType, nVersionNumber, ref _fieldDeviceType, (ProxyBiz.Types.GenericLineDeviceType)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_SizeX:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GenericLineDevice_SizeX, nVersionNumber, ref _fieldSizeX, (double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_SizeY:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GenericLineDevice_SizeY, nVersionNumber, ref _fieldSizeY, (double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_SizeZ:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GenericLineDevice_SizeZ, nVersionNumber, ref _fieldSizeZ, (double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointX:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointX, nVersionNumber, ref _fieldOffsetZeroPointX, (double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointY:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointY, nVersionNumber, ref _fieldOffsetZeroPointY, (double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointZ:
                        SetVersionAndUpdate<double>(ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointZ, nVersionNumber, ref _fieldOffsetZeroPointZ, (double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GenericLineDevice_Color:
                        // Color is assigned directly from the packet's ColorValue, without a
                        // version number.
                        _fieldColor = packet.ColorValue;
                        break;
                    default:
                        // Property ids not handled by this class go to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #region Object Navigation Routines
        /// <summary>
        /// Public wrapper that logs the search and delegates to InternalFindObject.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject rc = null;
            
            // The start message is written only with debug logging on. The result message in
            // finally has no such guard here.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());

            try
            {
                rc = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.FindObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {                
                // finally also runs when the search throws. rc is then still null, so the "did not
                // find" message is logged before the exception propagates.
                if (rc != null)
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, rc.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
            }

            return rc;
        }

        /// <summary>
        /// Same logging wrapper as FindObject, around the deep search through all four collections.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject rc = null;
            
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());

            try
            {
                rc = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {                
                if (rc != null)
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, rc.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
            }

            return rc;
        }

        /// <summary>
        /// Collects server objects below this one into the caller's dictionary, with their
        /// hierarchy level.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before logging, because the finally block reads dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled) Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {
                // Logs the dictionary's total count, which includes any entries the caller put in
                // before the call.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Appends non-named sub-objects to the caller's list. A null list is rejected before any
        /// work.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject, in the same style as FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject rc = null;
            
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());

            try
            {
                rc = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {                
                if (rc != null)
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, rc.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
            }

            return rc;
        }

        /// <summary>
        /// Returns whether the id is this object, one of its collections, or something inside them,
        /// with start and result logging.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool rc = false;
            
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());

            try
            {
                rc = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {
                // Logged in finally, so a thrown exception still logs false before propagating.
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, rc, ToString());
            }

            return rc;
        }

        /// <summary>
        /// Swaps the stored value with the current field, so a second call on the same operation
        /// restores the later value again.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property in the operation is processed.
            UndoProperty undoProperty = operation[0];
            ProxyTypes.PropertyId nPropId = (ProxyTypes.PropertyId)undoProperty.Id;
            object theValue = undoProperty.Value;

            switch (nPropId)
            {
                // For example, with _fieldIPName "HostB" and a stored "HostA", the field becomes
                // "HostA" and "HostB" is written back into the undo record.
                case ProxyTypes.PropertyId.GenericLineDevice_IPName:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldIPName + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODstrIPName = _fieldIPName;
                    // The cast must match the field type, or Undo throws InvalidCastException.
                    _fieldIPName = (string)theValue;
                    theValue = ODstrIPName;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_IPAddress:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldIPAddress + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODlIPAddress = _fieldIPAddress;
                    _fieldIPAddress = (int)theValue;
                    theValue = ODlIPAddress;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_SoftwareVersion:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSoftwareVersion + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODstrSoftwareVersion = _fieldSoftwareVersion;
                    _fieldSoftwareVersion = (string)theValue;
                    theValue = ODstrSoftwareVersion;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_DeviceType:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldDeviceType + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODeDeviceType = _fieldDeviceType;
                    _fieldDeviceType = (ProxyBiz.Types.GenericLineDeviceType)theValue;
                    theValue = ODeDeviceType;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_SizeX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSizeX + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODfSizeX = _fieldSizeX;
                    _fieldSizeX = (double)theValue;
                    theValue = ODfSizeX;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_SizeY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSizeY + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODfSizeY = _fieldSizeY;
                    _fieldSizeY = (double)theValue;
                    theValue = ODfSizeY;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_SizeZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSizeZ + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODfSizeZ = _fieldSizeZ;
                    _fieldSizeZ = (double)theValue;
                    theValue = ODfSizeZ;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODfOffsetZeroPointX = _fieldOffsetZeroPointX;
                    _fieldOffsetZeroPointX = (double)theValue;
                    theValue = ODfOffsetZeroPointX;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODfOffsetZeroPointY = _fieldOffsetZeroPointY;
                    _fieldOffsetZeroPointY = (double)theValue;
                    theValue = ODfOffsetZeroPointY;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_OffsetZeroPointZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldOffsetZeroPointZ + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODfOffsetZeroPointZ = _fieldOffsetZeroPointZ;
                    _fieldOffsetZeroPointZ = (double)theValue;
                    theValue = ODfOffsetZeroPointZ;
                    break;
                case ProxyTypes.PropertyId.GenericLineDevice_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldColor + "] Orig Value = [" + theValue + "].", "Undo");
                    object ODxColor = _fieldColor;
                    _fieldColor = (Color)theValue;
                    theValue = ODxColor;
                    break;
                // Property ids not handled by this class go to OnCustomUndo. Its return value
                // becomes the new stored value.
                default:
                    theValue = OnCustomUndo(nPropId, theValue);
                    break;
            }
            // Writing the previous current value back makes the undo record ready for redo. No
            // server call is made here.
            undoProperty.Value = theValue;
        }
        #endregion

        /**************************************************************/
        /**************************************************************/
        /************ START INTERNAL 'NO LOCK' FUNCTIONS  **************/
        /**************************************************************/
        /**************************************************************/

        #region Object Navigation Routines
        public override IObject InternalFindObject(int nOid)
        {
            // Lock-free search: first this object, then its sub-objects through the base helper.
            try
            {
                // Checking its own id first means the object's own OID never falls through to the
                // sub-object search.
                if (OID == nOid)
                    return this;

                // Delegates the sub-object lookup to the base class.
                return InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Searches each collection's contents, then the collection itself, in the order comments,
        /// links, draw points, custom properties. It stops at the first match.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject rc = null;

                if (OID == nOid)
                    return this;
                    
                // A collection that was never loaded is null and is skipped.
                if (_fieldComments != null)
                {
                    // Searches inside the collection before comparing the collection's own OID.
                    rc = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (rc != null)
                        return rc;
                        
                    // Must compare InternalIObject (without lock) of collection to passed 
                    // parameter as this method is called only for internal use, hence 
                    // this may be the first loaded instance of the fill identity object
                    if (((IObject)_fieldComments).OID == nOid)
                        return _fieldComments;
                }

                if (_fieldExternalLinks != null)
                {
                    rc = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (rc != null)
                        return rc;
                        
                    // Must compare InternalIObject (without lock) of collection to passed 
                    // parameter as this method is called only for internal use, hence 
                    // this may be the first loaded instance of the fill identity object
                    if (((IObject)_fieldExternalLinks).OID == nOid)
                        return _fieldExternalLinks;
                }

                if (_fieldDrawPoints != null)
                {
                    rc = ((InternalIObject)_fieldDrawPoints).InternalFindObjectDeep(nOid);
                    if (rc != null)
                        return rc;
                        
                    // Must compare InternalIObject (without lock) of collection to passed 
                    // parameter as this method is called only for internal use, hence 
                    // this may be the first loaded instance of the fill identity object
                    if (((IObject)_fieldDrawPoints).OID == nOid)
                        return _fieldDrawPoints;
                }

                if (_fieldCustomProperties != null)
                {
                    rc = ((InternalIObject)_fieldCustomProperties).InternalFindObjectDeep(nOid);
                    if (rc != null)
                        return rc;
                        
                    // Must compare InternalIObject (without lock) of collection to passed 
                    // parameter as this method is called only for internal use, hence 
                    // this may be the first loaded instance of the fill identity object
                    if (((IObject)_fieldCustomProperties).OID == nOid)
                        return _fieldCustomProperties;
                }

                // Nothing matched in the four collections, so the custom hook gets the final
                // attempt.
                rc = OnInternalFindObjectDeep(nOid);
                return rc;
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Like the deep search, but it looks for server objects and never matches a collection by
        /// its own OID.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject rc = null;

                if (OID == nServerObjectId)
                    return this;
                    
                if (_fieldComments != null)
                {
                    rc = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (rc != null)
                        return rc;
                }

                if (_fieldExternalLinks != null)
                {
                    rc = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (rc != null)
                        return rc;
                }

                if (_fieldDrawPoints != null)
                {
                    rc = ((InternalIObject)_fieldDrawPoints).InternalFindServerObject(nServerObjectId);
                    if (rc != null)
                        return rc;
                }

                if (_fieldCustomProperties != null)
                {
                    rc = ((InternalIObject)_fieldCustomProperties).InternalFindServerObject(nServerObjectId);
                    if (rc != null)
                        return rc;
                }

                // The custom hook gets the last attempt after all four collections.
                rc = OnInternalFindServerObject(nServerObjectId);
                return rc;
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }


        /// <summary>
        /// Adds each non-resource collection's server objects, then the custom hook's, into the
        /// shared dictionary.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Increments the by-value copy once, so all four collections and the hook report
                // the same level. For example, a call at level 2 passes 3 to each.
                nHierarchyLevel++;

                // Collections of resource objects are skipped, so their contents never enter the
                // dictionary.
                if (_fieldComments != null && ((IObject)_fieldComments).IsResourceObject == false)
                    ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                
                if (_fieldExternalLinks != null && ((IObject)_fieldExternalLinks).IsResourceObject == false)
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                
                if (_fieldDrawPoints != null && ((IObject)_fieldDrawPoints).IsResourceObject == false)
                    ((InternalIObject)_fieldDrawPoints).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                
                if (_fieldCustomProperties != null && ((IObject)_fieldCustomProperties).IsResourceObject == false)
                    ((InternalIObject)_fieldCustomProperties).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                

                // Custom hook runs after the four collections, at the same incremented level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Appends sub-objects from collections that are neither resource objects nor named
        /// objects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Named collections are left out, since this method collects only unnamed
                // sub-objects.
                if (_fieldComments != null && ((IObject)_fieldComments).IsResourceObject == false && ((IObject)_fieldComments).IsNamedObject == false)
                    ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
                
                if (_fieldExternalLinks != null && ((IObject)_fieldExternalLinks).IsResourceObject == false && ((IObject)_fieldExternalLinks).IsNamedObject == false)
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                
                if (_fieldDrawPoints != null && ((IObject)_fieldDrawPoints).IsResourceObject == false && ((IObject)_fieldDrawPoints).IsNamedObject == false)
                    ((InternalIObject)_fieldDrawPoints).InternalGetChildSubObjects(childObjects);
                
                if (_fieldCustomProperties != null && ((IObject)_fieldCustomProperties).IsResourceObject == false && ((IObject)_fieldCustomProperties).IsNamedObject == false)
                    ((InternalIObject)_fieldCustomProperties).InternalGetChildSubObjects(childObjects);
                

                // Custom hook runs last and may append more entries.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// True if the id is this object, inside any collection, or a collection itself. Checked in
        /// the same order as the deep find.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return true;

                // The search inside the collection runs before the comparison with the
                // collection's own id.
                if (_fieldComments != null &&
                    ((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    
                // Must compare InternalIObject (without lock) of collection to passed 
                // parameter as this method is called only for internal use, hence 
                // this may be the first loaded instance of the fill identity object       
                if (_fieldComments != null &&
                    ((IObject)_fieldComments).OID == nOid)
                    return true;

                if (_fieldExternalLinks != null &&
                    ((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    
                // Must compare InternalIObject (without lock) of collection to passed 
                // parameter as this method is called only for internal use, hence 
                // this may be the first loaded instance of the fill identity object       
                if (_fieldExternalLinks != null &&
                    ((IObject)_fieldExternalLinks).OID == nOid)
                    return true;

                if (_fieldDrawPoints != null &&
                    ((InternalIObject)_fieldDrawPoints).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    
                // Must compare InternalIObject (without lock) of collection to passed 
                // parameter as this method is called only for internal use, hence 
                // this may be the first loaded instance of the fill identity object       
                if (_fieldDrawPoints != null &&
                    ((IObject)_fieldDrawPoints).OID == nOid)
                    return true;

                if (_fieldCustomProperties != null &&
                    ((InternalIObject)_fieldCustomProperties).InternalIsReferencedInHierarchy(nOid))
                    return true;
                    
                // Must compare InternalIObject (without lock) of collection to passed 
                // parameter as this method is called only for internal use, hence 
                // this may be the first loaded instance of the fill identity object       
                if (_fieldCustomProperties != null &&
                    ((IObject)_fieldCustomProperties).OID == nOid)
                    return true;

                // With no match in the four collections, the custom hook decides the result.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GenericLineDevice.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }
        #endregion

        /**************************************************************/
        /**************************************************************/
        /************   END INTERNAL 'NO LOCK' FUNCTIONS  *************/
        /**************************************************************/
        /**************************************************************/
    }
}
