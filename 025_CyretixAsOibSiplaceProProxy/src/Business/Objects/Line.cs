/*
 * Mirrors one production line held by a remote service, identified by its OID. Constructors, Load
 * and Reload fetch a ProxyContracts.Line through the ILine channel and pass it to LoadData, which
 * builds or resynchronises every local collection and sub-object under LockObject. Writes go the
 * other way: setters, public add/remove methods and collection event handlers call the channel
 * inside a TransactionScope and change local state only after the call returns. Nearly every
 * remote call uses the same retry loop around SessionInstance.IsServiceAlive and
 * ReliableChannelHelper. Server notifications, undo operations and hierarchy searches all work on
 * the private fields that LoadData fills.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ProxyContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ProxyServerTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using System.Diagnostics;
// ReSharper disable DoNotCallOverridableMethodsInConstructor
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary> Represents the composition of machines, conveyors, and lane transitions to a continous arrangement.
/// The Lines define the assembly process for a PCB.  The Line can utilize multiple Conveyors.  The route
/// of board transport is determined by the arrangement of the components within the Line object.
/// A PCB Product can only be assembled in Lines that support its board dimensions. This functionality
/// makes use of the BoardWidthRestriction class which defines the minimum and maximum dimensions within
/// which a PCB Product can be assembled.</summary>
[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    [Serializable]
    public sealed class Line : ServerObjectBase, IRestrictionTargetBase, IDeserializationCallback, IProxy, IUndo
    {

        #region Private Fields
        /// <summary>
        /// Ordered stations of the line. The first LoadData creates this ListProxy and later loads
        /// resynchronise it in place, so the same instance and its event subscriptions survive
        /// every Reload.
        /// </summary>
        private ListProxy<StationInLine> _fieldStationInLines;
        /// <summary>
        /// Comments keyed by an int. LoadData fills it from Comments_CR, where each entry's value
        /// is itself a pair: its Value is the comment text and its Key is handed to AddInternal and
        /// ContainsCollectionRecord together with the entry.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// Process attributes of the line; created, subscribed and resynchronised exactly like the
        /// station list, including position-based resync.
        /// </summary>
        private ListProxy<ProcessAttribute> _fieldProcessAttributes;
        /// <summary>
        /// Optional aggregate sub-object; null means no restriction object is present. It is
        /// replaced by the setter, by LoadData when the incoming OID or ObjectType differs, by a
        /// create or update notification, and by undo.
        /// </summary>
        private BoardWidthRestriction _fieldBoardWidthRestriction;
        /// <summary>
        /// External document links; same lifecycle as the station list: created once,
        /// position-based resync, five event handlers unless the line is a resource object.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;
        /// <summary>
        /// Printers in the line. Unlike the first three lists, it is always created with an
        /// association id and handlers, even for resource objects, and LoadData resyncs it by
        /// membership rather than by position.
        /// </summary>
        private ListProxy<PrinterInLine> _fieldPrintersInLine;
        /// <summary>
        /// Generic devices in the line; handled exactly like the printer list, with
        /// membership-based resync and only add, remove and clear handlers.
        /// </summary>
        private ListProxy<GenericDeviceInLine> _fieldGenericDevicesInLine;
        /// <summary>
        /// Topology composite. There is no public setter; only LoadData, create, update and delete
        /// notifications change it.
        /// </summary>
        private LineTopology _fieldTopology;
        /// <summary>
        /// Starts at Undefined, matching the DefaultValue attribute on the StationInLineOptions
        /// property; every LoadData overwrites it with the integer carried in the contract.
        /// </summary>
        private StationInLineOptions _fieldStationInLineOptions = StationInLineOptions.Undefined;
        /// <summary>
        /// Starts at UfoMovePcbToOutputConveyor, matching the DefaultValue attribute on
        /// LineHandlingOptions; every LoadData overwrites it from the contract.
        /// </summary>
        private LineHandlingOptions _fieldLineHandlingOptions = LineHandlingOptions.UfoMovePcbToOutputConveyor;
        #endregion
        /// <summary> Parameter-less Constructor.  This instantiates a new object with default values.  This object
        /// was meant for deserialization, but can be used by clients as well.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Line(ProxyArch.Session session) if you are connecting to more than one adapter.")]
#pragma warning disable 612,618
        public Line()
#pragma warning restore 612,618
        {
            // The whole creation runs inside one TransactionScope. Commit is reached only after
            // the retry loop ends, so an exception that escapes the loop leaves the scope to be
            // disposed without a commit.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // The counter named port counts attempts. ForceCheckAlive and
                // HandleCommunicationError receive it by ref, and the loop ends only by break, by
                // a rethrow, or once the counter reaches MaxNumberOfRetryAttempts.
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the service is marked dead and the session is not initializing, no
                        // request is sent. Instead the liveness check runs and continue
                        // re-evaluates the loop bound with the counter as the helper left it.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // With no folder argument, the new line is placed in the session's
                        // temporary folder for Line objects; only that folder's OID is sent.
                        int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Line).OID;
                        // CreateFromFolder returns the contract of the newly created server
                        // object, and LoadData turns it into this proxy's state: OID, cache
                        // registration, enum options and all collections.
                        LoadData(GetChannel().CreateFromFolder(folderOid));
                        // A successful round trip marks the service alive again, so later calls on
                        // this session skip the liveness branch.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        // Communication failures are not rethrown here; the helper updates the
                        // counter by ref, and that decides whether the loop makes another attempt.
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        // Socket failures get the same treatment as communication failures.
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is logged with the constructor's signature and
                        // rethrown unchanged. This ends the loop and skips Commit.
                        Common.Proxy.Logging.Logger.DoLog("Line(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit is reached after the loop ends through break or because the counter hit
                // the limit.
                trans.Commit();
            }
        }

///<summary>Creates the System.Object.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LineProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
#pragma warning disable 612,618
        public Line(Folder folder)
#pragma warning restore 612,618
        {
            // Same transaction and retry pattern as the parameterless constructor; only the target
            // folder differs.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // The line is created directly in the given folder. folder.OID is read on
                        // every attempt, so a null folder raises a NullReferenceException, which
                        // the general catch logs and rethrows before anything is sent.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(ProxyBiz.Folder folder): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

///<summary>Creates the System.Object.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Line(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
#pragma warning disable 612,618
        public Line(string strName, string strUserText)
#pragma warning restore 612,618
        {
            // Same flow as the parameterless constructor, but the server also receives a name and
            // a user text for the new line.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // The temporary Line folder is looked up inside the try, so a
                        // communication failure during this lookup is retried like one during the
                        // create call.
                        int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Line).OID;
                        // Name and user text go to the server unchanged; any validation of them
                        // happens remotely.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folderOid, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(string strName,string strUserText): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

///<summary>Creates the System.Object.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Line(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
#pragma warning disable 612,618
        public Line(Folder folder, string strName, string strUserText)
#pragma warning restore 612,618
        {
            // Combines the explicit folder with name and user text; the retry and commit behaviour
            // is the same as in the other constructors.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // Uses the folder's OID with the name-and-user-text create call; a null
                        // folder fails in the same way as in Line(Folder).
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

///<summary>Creates the System.Object.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Line(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
#pragma warning disable 612,618
        public Line(Folder folder, string strName)
#pragma warning restore 612,618
        {
            // Creates a named line in the given folder without a user text.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // CreateFromFolderWithName is the only create variant that takes a name
                        // but no user text.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(ProxyBiz.Folder folder,string strName): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

/// <summary>Contructor called internally by proxy framework</summary>
        public Line(Session session)
            :base(session)
        {
            // Identical to the parameterless constructor apart from calling base(session) first;
            // the transaction and retry loop then run against SessionInstance.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // The temporary folder is resolved for ObjectServerType.Line on each
                        // attempt rather than once before the loop.
                        int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Line).OID;
                        LoadData(GetChannel().CreateFromFolder(folderOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

/// <summary>Contructor called internally by proxy framework</summary>
        public Line(Folder folder, Session session)
            :base(session)
        {
            // Session-aware counterpart of Line(Folder): creates the line in the given folder.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // folder.OID is dereferenced inside the try, so a null folder reaches the
                        // general catch and is logged and rethrown.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

/// <summary>Contructor called internally by proxy framework</summary>
        public Line(string strName, string strUserText, Session session)
            :base(session)
        {
            // Session-aware counterpart of Line(string, string): temporary folder plus name and
            // user text.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        int folderOid = SessionInstance.GetTempFolder(ObjectServerType.Line).OID;
                        // Name and user text are forwarded exactly as given; the returned contract
                        // becomes this proxy's state through LoadData.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folderOid, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(string strName,string strUserText, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

/// <summary>Contructor called internally by proxy framework</summary>
        public Line(Folder folder, string strName, string strUserText, Session session)
            :base(session)
        {
            // Session-aware counterpart of Line(Folder, string, string).
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // Same create call as the obsolete overload; only the session setup before
                        // the transaction differs.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

/// <summary>Contructor called internally by proxy framework</summary>
        public Line(Folder folder, string strName, Session session)
            :base(session)
        {
            // Session-aware counterpart of Line(Folder, string): named line, no user text.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // Forwards folder OID and name; the server's returned data is applied by
                        // LoadData before the service is marked alive.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                trans.Commit();
            }
        }

/// <summary>Internal use only. Called when a proxy is deserialized.</summary>
        internal Line(Int32 nOid, Session session)
            :base(session)
        {
            // Fetches an existing line by OID. There is no TransactionScope here, because loading
            // only reads.
            Load(nOid);
        }

/// <summary>Internal use only.</summary>
        internal Line(string strPath, Session session)
            :base(session)
        {
            // Fetches an existing line by its path string instead of by OID.
            Load(strPath);
        }

        /// <summary>
        /// Builds the proxy straight from contract data that has already been fetched. No server
        /// call, retry or transaction is involved.
        /// </summary>
        internal Line(ProxyContracts.Line data, Session session)
            :base(session)
        {
            LoadData(data);
        }

        internal Line(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            // The direct cast throws InvalidCastException when data is not a ProxyContracts.Line.
            // LoadDataFromBase instead tests the type with as and ignores a mismatch.
            LoadData((ProxyContracts.Line)data);
        }

        /// <summary>
        /// Runs after binary deserialization and rebuilds the links that are not serialized: the
        /// session, the static cache entry and the parent pointers.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session is taken from Session.InitializingSessionForDeserialization, so that
            // session must be set before deserializing a Line.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put in the static object cache, keyed by OID; other lines
            // are left out of it.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Parents of sub-objects are restored last, after the session is in place.
            SetParentsAfterDeserialization();
        }

        #region Public Non-Property Methods
        /// <summary> This method returns the instance of the Station in Line object associated with the Line.</summary>
        /// <param name="station"></param>
        /// <returns> An instance of the Station in Line object associated with the Line.</returns>
        public StationInLine GetStationInLineFromStation(Station station)
        {
            // Returns the first StationInLine whose Station equals the argument, or null when none
            // matches. Equals is called on each entry's Station, so every entry is expected to
            // have a non-null Station; the argument itself may be null.
            if (StationInLines.Any(e => e.Station.Equals(station)))
            {
                return StationInLines.FirstOrDefault(e => e.Station.Equals(station));
            }
            return null;
        }

        #endregion

        #region Private Non-Property Methods
        /// <summary>
        /// Retry wrapper around LoadNi by OID. It has no transaction and returns from inside the
        /// loop on success.
        /// </summary>
        private void Load(Int32 nOid)
        {
            int port = 0;
            while (port < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The same liveness gate as the constructors: while the service is marked dead
                    // outside initialization, the check runs instead of the request.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                        continue;
                    }

                    // LoadNi's result goes straight into LoadData. If LoadData throws anything
                    // other than a communication or socket error, the exception is logged and
                    // rethrown.
                    LoadData(GetChannel().LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                    // return rather than break, because nothing follows the loop that would need
                    // to run on success.
                    return;
                }
                catch (CommunicationException e)
                {
                    // After a communication failure the loop may retry the whole load, including
                    // LoadData.
                    ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Common.Proxy.Logging.Logger.DoLog("Line.Load(int nOid): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Retry wrapper around LoadNi by path; same structure as Load(int).
        /// </summary>
        private void Load(string strPath)
        {
            int port = 0;
            while (port < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                        continue;
                    }

                    // The path string is sent as given; the server resolves it to a line.
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Common.Proxy.Logging.Logger.DoLog("Line.Load(string strPath): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        /// <summary>
        /// Entry point used by base-class code. Data of another contract type is ignored silently,
        /// because the as-cast yields null and nothing is loaded.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            ProxyContracts.Line newData = data as ProxyContracts.Line;
            if (newData != null)
            {
                LoadData(newData);
            }
        }

        /// <summary>
        /// Applies a server snapshot to this proxy. On the first call it creates each collection;
        /// on later calls it reconciles the existing ones so that their instances and subscriptions
        /// are kept. The steps run in a fixed order under LockObject.
        /// </summary>
        internal void LoadData(ProxyContracts.Line data)
        {
            // The lock makes the whole load atomic for other threads that use LockObject; the
            // sub-object LoadData calls below run while it is held.
            lock (LockObject)
            {
                // Logged before the resource-object early return, so skipped reloads also show up
                // in the log.
                Common.Proxy.Logging.Logger.DoLog("Loading Line with OID: {0}", data.OID);
                // Once a resource object has loaded, every later LoadData returns immediately, so
                // a resource line is never refreshed after its first load.
                if (IsLoaded && IsResourceObject)
                    return;
                // IsLoaded stays false for the rest of this method and is set to true only at the
                // end. An exception part-way leaves it false.
                IsLoaded = false;
                // Negative OIDs are mapped through MapOids. For example, data.OID -5 with
                // MapOids[-5] = 1203 becomes 1203; the contract object itself is changed as well.
                // A negative OID without an entry is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }
                // The OID is set before AddNamedObject, because the cache is keyed by the OID that
                // has just been resolved.
                SetOid(data.OID);
                // Registers this proxy under its OID on every non-skipped load, including reloads
                // of the same object.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // The enum options arrive as plain integers and are cast without range checks, so
                // an unknown integer is kept as an undefined enum value.
                _fieldStationInLineOptions = (StationInLineOptions)data.StationInLineOptions_Int;
                _fieldLineHandlingOptions = (LineHandlingOptions)data.LineHandlingOptions_Int;
                // Base data is applied after the OID and options but before any collection is
                // built.
                base.LoadData(data);

                // A null field means this is the first load. Later loads take the else branch and
                // keep the existing ListProxy.
                if (this._fieldStationInLines == null)
                {
                    // Resource lines get a list with no association id and no handlers, so local
                    // changes to it are never sent to the server.
                    if (IsResourceObject)
                    {
                        _fieldStationInLines = new ListProxy<StationInLine>(SessionInstance, this, false);
                    }
                    else
                    {
                        // Editable lines bind the list to the Line_m_spStationInLines association
                        // and subscribe all five change events. From then on, user edits to
                        // StationInLines call the ILine channel through the handlers below.
                        _fieldStationInLines = new ListProxy<StationInLine>(SessionInstance, this, AssociationId.Line_m_spStationInLines, false);
                        _fieldStationInLines.ListAdding += OnStationInLinesAdding;
                        _fieldStationInLines.ListRemoving += OnStationInLinesRemoving;
                        _fieldStationInLines.ListClearing += OnStationInLinesClearing;
                        _fieldStationInLines.ListSwapping += OnStationInLinesSwapping;
                        _fieldStationInLines.ListMoving += OnStationInLinesMoving;
                    }

                    // A null StationInLines in the contract leaves the new list empty on the first
                    // load.
                    if (data.StationInLines != null)
                    {
                        foreach (var item in data.StationInLines)
                        {
                            // Each contract item is turned into a proxy that may be reused from an
                            // existing cache, bound to the list and association.
                            StationInLine newItem = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.StationInLine, StationInLine>(SessionInstance, item, _fieldStationInLines, AssociationId.Line_m_spStationInLines, false);
                            // AddInternal with -1 fills the list without raising ListAdding, so
                            // loading does not echo the items back to the server; -1 is passed as
                            // the position.
                            _fieldStationInLines.AddInternal(newItem, -1);
                        }
                    }
                }
                else
                {
                    if (data.StationInLines != null)
                    {
                        // GetNewIndexesAndObjects maps positions in the incoming data to proxies
                        // that already exist in the list. Those proxies are refreshed in place
                        // instead of being recreated.
                        var newDataObjects = CollectionHelper.GetNewIndexesAndObjects(_fieldStationInLines, data.StationInLines);
                        // The temporary list is sized to the incoming count and ends up holding
                        // exactly one proxy per incoming item, in incoming order.
                        List<StationInLine> tmpNewObjects = new List<StationInLine>(data.StationInLines.Count);
                        int index = 0;
                        foreach (ProxyContracts.StationInLine item in data.StationInLines)
                        {
                            StationInLine itemToSync;
                            // For example, with three incoming items and matches at positions 0
                            // and 2, those two existing proxies get LoadData, position 1 gets a
                            // proxy from GetOrCreateNonserver, and tmpNewObjects holds three
                            // entries.
                            if (newDataObjects.ContainsKey(index))
                            {
                                itemToSync = newDataObjects[index];
                                // A matched proxy is reloaded from its own contract item, so
                                // nested changes reach objects the caller may already hold.
                                itemToSync.LoadData(item);
                            }
                            else
                            {
                                itemToSync = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.StationInLine, StationInLine>(SessionInstance, item, _fieldStationInLines, AssociationId.Line_m_spStationInLines, false);
                            }
                            tmpNewObjects.Add(itemToSync);
                            // index tracks the position in data.StationInLines, which is the key
                            // space of newDataObjects.
                            ++index;
                        }
                        // SyncInternal makes the list match tmpNewObjects in one step, without the
                        // change events that would call the server.
                        _fieldStationInLines.SyncInternal(tmpNewObjects);

                    }
                    else
                    {
                        // A null collection in the contract empties the local list through
                        // ClearInternal, again without calling the server.
                        _fieldStationInLines.ClearInternal();
                    }
                }
                if (this._fieldComments == null)
                {
                    // One-element flag list handed unchanged to either DictionaryProxy
                    // constructor.
                    var flags = new List<bool> { false }; 
                    // As with the lists, a resource line's dictionary has no association and no
                    // handlers, so edits stay local.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, flags);
                    }
                    else
                    {
                        // Editable lines bind Comments to Line_m_spComments and subscribe add,
                        // remove and clear. There are no swap or move events for a dictionary.
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.Line_m_spComments, false, flags);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }

                    if (data.Comments_CR != null)
                    {
                        foreach (var item in data.Comments_CR)
                        {
                            // Each entry supplies the key, the comment text (Value.Value) and the
                            // inner Key, which AddInternal stores with the entry without raising
                            // DictionaryAdding.
                            _fieldComments.AddInternal(item.Key, item.Value.Value, item.Value.Key);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // Works out which existing keys are absent from the incoming data; the
                        // field is passed by ref to the helper.
                        var itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);
                        foreach (var item in data.Comments_CR)
                        {
                            // Entries already present with the same key and the same inner Key are
                            // left untouched; only new or changed entries are rewritten.
                            if (!_fieldComments.ContainsCollectionRecord(item.Key, item.Value.Key))
                            {

                                // A key present with a different inner Key is removed and added
                                // again. It is also taken out of itemsToBeRemoved, so the final
                                // removal pass does not delete the fresh entry.
                                if (_fieldComments.ContainsKey(item.Key))
                                {
                                    _fieldComments.RemoveInternal(item.Key);
                                    itemsToBeRemoved.Remove(item.Key);
                                }
                                // For example, local {1,2} and incoming {2 with a new inner Key,
                                // 3}: key 2 is removed and re-added, key 3 is added, and key 1 is
                                // removed by the loop that follows.
                                _fieldComments.AddInternal(item.Key, item.Value.Value, item.Value.Key);
                            }
                        }
                        foreach (var itemToBeRemoved in itemsToBeRemoved)
                        {
                            // Keys that are still listed after the add pass are deleted locally.
                            // RemoveInternal raises no DictionaryRemoving, so nothing is sent to
                            // the server.
                            _fieldComments.RemoveInternal(itemToBeRemoved);
                        }
                    }
                    else
                    {
                        // A null Comments_CR clears all local comments.
                        _fieldComments.ClearInternal();
                    }
                }
                // Process attributes follow the station-list pattern step for step, with their own
                // association id and handlers.
                if (this._fieldProcessAttributes == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldProcessAttributes = new ListProxy<ProcessAttribute>(SessionInstance, this, false);
                    }
                    else
                    {
                        _fieldProcessAttributes = new ListProxy<ProcessAttribute>(SessionInstance, this, AssociationId.Line_m_spProcessAttributes, false);
                        _fieldProcessAttributes.ListAdding += OnProcessAttributesAdding;
                        _fieldProcessAttributes.ListRemoving += OnProcessAttributesRemoving;
                        _fieldProcessAttributes.ListClearing += OnProcessAttributesClearing;
                        _fieldProcessAttributes.ListSwapping += OnProcessAttributesSwapping;
                        _fieldProcessAttributes.ListMoving += OnProcessAttributesMoving;
                    }

                    if (data.ProcessAttributes != null)
                    {
                        foreach (var item in data.ProcessAttributes)
                        {
                            ProcessAttribute newItem = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.ProcessAttribute, ProcessAttribute>(SessionInstance, item, _fieldProcessAttributes, AssociationId.Line_m_spProcessAttributes, false);
                            _fieldProcessAttributes.AddInternal(newItem, -1);
                        }
                    }
                }
                else
                {
                    if (data.ProcessAttributes != null)
                    {
                        // Same position-based reconciliation as for stations: matched positions
                        // are reloaded in place, and the rest come from GetOrCreateNonserver.
                        var newDataObjects = CollectionHelper.GetNewIndexesAndObjects(_fieldProcessAttributes, data.ProcessAttributes);
                        List<ProcessAttribute> tmpNewObjects = new List<ProcessAttribute>(data.ProcessAttributes.Count);
                        int index = 0;
                        foreach (ProxyContracts.ProcessAttribute item in data.ProcessAttributes)
                        {
                            ProcessAttribute itemToSync;
                            if (newDataObjects.ContainsKey(index))
                            {
                                itemToSync = newDataObjects[index];
                                itemToSync.LoadData(item);
                            }
                            else
                            {
                                itemToSync = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.ProcessAttribute, ProcessAttribute>(SessionInstance, item, _fieldProcessAttributes, AssociationId.Line_m_spProcessAttributes, false);
                            }
                            tmpNewObjects.Add(itemToSync);
                            ++index;
                        }
                        // The attribute list is replaced in one silent sync, in incoming order.
                        _fieldProcessAttributes.SyncInternal(tmpNewObjects);

                    }
                    else
                    {
                        _fieldProcessAttributes.ClearInternal();
                    }
                }
                // A null restriction in the contract clears the local reference in the else
                // branch; there is no separate event for that.
                if(data.BoardWidthRestriction != null)
                {
                    // The existing proxy is reused only when both OID and ObjectType match. The
                    // ObjectType is compared after casting the contract's integer. A change of
                    // either gives a fresh proxy.
                    if (_fieldBoardWidthRestriction != null && _fieldBoardWidthRestriction.OID == data.BoardWidthRestriction.OID && _fieldBoardWidthRestriction.ObjectType == (ProxyServerTypes.ObjectType)data.BoardWidthRestriction.ObjectType_Int)
                    {
                        // Reloading in place keeps the identity of any BoardWidthRestriction a
                        // caller already holds.
                        _fieldBoardWidthRestriction.LoadData(data.BoardWidthRestriction);
                    }
                    else
                    {
                        // Otherwise a proxy is fetched or created with this line as parent and the
                        // Line_m_spBoardWidthRestriction association. The old proxy is not
                        // detached here, unlike in the property setter.
                        _fieldBoardWidthRestriction = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.BoardWidthRestriction, BoardWidthRestriction>(SessionInstance, data.BoardWidthRestriction, this, AssociationId.Line_m_spBoardWidthRestriction, false);
                    }
                }
                else
                {
                    _fieldBoardWidthRestriction = null;
                }
                // External links use the same create-once, resync-by-position scheme as stations
                // and attributes.
                if (this._fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.Line_m_spExternalLinks, false);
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
                            ExternalLink newItem = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.Line_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(newItem, -1);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // Position-to-existing-proxy map for the links. A link that moves position
                        // may be matched or recreated, depending on the helper.
                        var newDataObjects = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);
                        List<ExternalLink> tmpNewObjects = new List<ExternalLink>(data.ExternalLinks.Count);
                        int index = 0;
                        foreach (ProxyContracts.ExternalLink item in data.ExternalLinks)
                        {
                            ExternalLink itemToSync;
                            if (newDataObjects.ContainsKey(index))
                            {
                                itemToSync = newDataObjects[index];
                                itemToSync.LoadData(item);
                            }
                            else
                            {
                                itemToSync = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.Line_m_spExternalLinks, false);
                            }
                            tmpNewObjects.Add(itemToSync);
                            ++index;
                        }
                        // Brings the link list in line with the incoming order without firing
                        // server-bound events.
                        _fieldExternalLinks.SyncInternal(tmpNewObjects);

                    }
                    else
                    {
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                // The printer list has no resource-object branch: it always gets the association
                // id, a fifth constructor argument true, and add, remove and clear handlers, but
                // no swap or move handlers.
                if (this._fieldPrintersInLine == null)
                {
                    {
                        _fieldPrintersInLine = new ListProxy<PrinterInLine>(SessionInstance, this, AssociationId.Line_m_spPrintersInLine, false, true);
                        _fieldPrintersInLine.ListAdding += OnPrintersInLineAdding;
                        _fieldPrintersInLine.ListRemoving += OnPrintersInLineRemoving;
                        _fieldPrintersInLine.ListClearing += OnPrintersInLineClearing;
                    }

                    // Initial fill goes through AddInternal, so the server is not called back.
                    if (data.PrintersInLine != null)
                    {
                        foreach (var item in data.PrintersInLine)
                        {
                            PrinterInLine newItem = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.PrinterInLine, PrinterInLine>(SessionInstance, item, _fieldPrintersInLine, AssociationId.Line_m_spPrintersInLine, false);
                            _fieldPrintersInLine.AddInternal(newItem, -1);
                        }
                    }
                }
                else
                {
                    if (data.PrintersInLine != null)
                    {
                        // Determines which current printers are not in the incoming data; the
                        // field is passed by ref, as for comments.
                        List<PrinterInLine> itemsToBeRemoved = CollectionHelper.GetListItemsToBeRemoved(ref _fieldPrintersInLine, data.PrintersInLine);
                        foreach (var item in data.PrintersInLine)
                        {
                            // Every incoming printer goes through GetOrCreateNonserver, even if it
                            // already exists, so an existing proxy may be returned and updated by
                            // that helper.
                            PrinterInLine itemToAdd = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.PrinterInLine, PrinterInLine>(SessionInstance, item, _fieldPrintersInLine, AssociationId.Line_m_spPrintersInLine, false);
                            // Membership, not position, decides whether to add. For example, local
                            // {A,B} and incoming {B,C} adds C at the end and then removes A,
                            // leaving {B,C}. Order is not re-established the way SyncInternal does
                            // it for stations.
                            if (!_fieldPrintersInLine.Contains(itemToAdd))
                            {
                                _fieldPrintersInLine.AddInternal(itemToAdd, -1);
                            }
                        }
                        foreach (var itemToRemove in itemsToBeRemoved)
                        {
                            // Removals come after additions. RemoveInternal raises no
                            // ListRemoving, so the server is not told.
                            _fieldPrintersInLine.RemoveInternal(itemToRemove);
                        }
                    }
                    else
                    {
                        // A null PrintersInLine in the contract empties the local set.
                        _fieldPrintersInLine.ClearInternal();
                    }
                }
                // Generic devices repeat the printer scheme: always associated, fifth argument
                // true, three handlers.
                if (this._fieldGenericDevicesInLine == null)
                {
                    {
                        _fieldGenericDevicesInLine = new ListProxy<GenericDeviceInLine>(SessionInstance, this, AssociationId.Line_m_spGenericDevicesInLine, false, true);
                        _fieldGenericDevicesInLine.ListAdding += OnGenericDevicesInLineAdding;
                        _fieldGenericDevicesInLine.ListRemoving += OnGenericDevicesInLineRemoving;
                        _fieldGenericDevicesInLine.ListClearing += OnGenericDevicesInLineClearing;
                    }

                    if (data.GenericDevicesInLine != null)
                    {
                        foreach (var item in data.GenericDevicesInLine)
                        {
                            GenericDeviceInLine newItem = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.GenericDeviceInLine, GenericDeviceInLine>(SessionInstance, item, _fieldGenericDevicesInLine, AssociationId.Line_m_spGenericDevicesInLine, false);
                            _fieldGenericDevicesInLine.AddInternal(newItem, -1);
                        }
                    }
                }
                else
                {
                    if (data.GenericDevicesInLine != null)
                    {
                        // Devices no longer present in the data are collected before the add pass
                        // and removed after it.
                        List<GenericDeviceInLine> itemsToBeRemoved = CollectionHelper.GetListItemsToBeRemoved(ref _fieldGenericDevicesInLine, data.GenericDevicesInLine);
                        foreach (var item in data.GenericDevicesInLine)
                        {
                            GenericDeviceInLine itemToAdd = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.GenericDeviceInLine, GenericDeviceInLine>(SessionInstance, item, _fieldGenericDevicesInLine, AssociationId.Line_m_spGenericDevicesInLine, false);
                            // An existing proxy is kept in place; only devices not yet in the list
                            // are appended.
                            if (!_fieldGenericDevicesInLine.Contains(itemToAdd))
                            {
                                _fieldGenericDevicesInLine.AddInternal(itemToAdd, -1);
                            }
                        }
                        foreach (var itemToRemove in itemsToBeRemoved)
                        {
                            _fieldGenericDevicesInLine.RemoveInternal(itemToRemove);
                        }
                    }
                    else
                    {
                        _fieldGenericDevicesInLine.ClearInternal();
                    }
                }
                // Topology follows the board width restriction rule: it is reused when OID and
                // ObjectType both match, replaced otherwise, and set to null when absent.
                if(data.Topology != null)
                {
                    if (_fieldTopology != null && _fieldTopology.OID == data.Topology.OID && _fieldTopology.ObjectType == (ProxyServerTypes.ObjectType)data.Topology.ObjectType_Int)
                    {
                        _fieldTopology.LoadData(data.Topology);
                    }
                    else
                    {
                        // A fresh topology proxy has this line as parent under Line_m_spTopology.
                        // The previous proxy is simply dropped from the field.
                        _fieldTopology = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.LineTopology, LineTopology>(SessionInstance, data.Topology, this, AssociationId.Line_m_spTopology, false);
                    }
                }
                else
                {
                    _fieldTopology = null;
                }
                // The object type is marked as Line after all members are loaded, then the
                // completion hook runs, and only then does IsLoaded become true.
                UpdateObjectType(ObjectType.Line);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Refetches this line by its current OID and reapplies it through LoadData, under the
        /// usual retry loop and without a transaction. For a resource object that has already
        /// loaded, LoadData returns early, so the fetch changes nothing locally.
        /// </summary>
        public override void Reload()
        {
            int port = 0;
            while (port < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                        continue;
                    }

                    // OID must already be set, so Reload only makes sense after some earlier load
                    // or create.
                    ProxyContracts.Line data = GetChannel().LoadNi(OID);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    // return on success. If the loop ends because the retry counter ran out,
                    // Reload returns quietly without new data.
                    return;
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Common.Proxy.Logging.Logger.DoLog("Line.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Resolves the ILine service channel for this proxy's session each time it is called.
        /// Every remote operation in this class goes through here.
        /// </summary>
        private ILine GetChannel()
        {
            return SessionManager.GetChannel<ILine>("ILine", SessionInstance);
        }

        /// <summary>
        /// Exposes the raw ILine channel through IProxy, so callers using that interface reach the
        /// same channel as the internal calls.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Called by StationInLines when user code adds an item. It forwards the add to the server
        /// inside its own transaction and always returns -1.
        /// </summary>
        private int OnStationInLinesAdding(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // The item is checked against this line's session before its OID is sent to the
                // server.
                ValidateObjectSessionInstances(args.Item);
                // Only the item's OID is sent; the station-in-line must already exist on the
                // server side.
                GetChannel().StationInLinesAdd(OID, ((StationInLine)args.Item).OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Forwards a removal by position. The index is read from StationInLines when the event
        /// fires, so the handler relies on the item still being in the list at ListRemoving time.
        /// </summary>
        private int OnStationInLinesRemoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().StationInLinesRemove(OID, StationInLines.IndexOf((StationInLine)args.Item));
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Clears the server-side list in one call, regardless of how many items are present
        /// locally.
        /// </summary>
        private int OnStationInLinesClearing(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().StationInLinesClear(OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Value1 and Value2 from the event args are forwarded unchanged as the two operands of the
        /// swap.
        /// </summary>
        private int OnStationInLinesSwapping(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().StationInLinesSwap(OID, args.Value1, args.Value2);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Move passes Value1 and Value2 through unchanged. These handlers do not retry; a
        /// communication error propagates to the code that changed the list.
        /// </summary>
        private int OnStationInLinesMoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().StationInLinesMove(OID, args.Value1, args.Value2);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// The only handler that returns what the server sends back: the int from CommentsAdd2 goes
        /// back to the DictionaryProxy instead of -1.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
            {
                int newIndex = -1;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    // The key and value are cast from object to int and string, so a wrongly typed
                    // entry fails here with InvalidCastException before any call.
                    newIndex = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                    trans.Commit();
                }
                return newIndex;
            }
        /// <summary>
        /// Comments are removed by key, not by position.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Clears all comments of this line on the server.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Adding a process attribute validates the session and then sends only the attribute's
        /// OID.
        /// </summary>
        private int OnProcessAttributesAdding(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ProcessAttributesAdd(OID, ((ProcessAttribute)args.Item).OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Removal by position, read from ProcessAttributes at event time, as for stations.
        /// </summary>
        private int OnProcessAttributesRemoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ProcessAttributesRemove(OID, ProcessAttributes.IndexOf((ProcessAttribute)args.Item));
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Server-side clear of the attribute list.
        /// </summary>
        private int OnProcessAttributesClearing(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ProcessAttributesClear(OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Swap arguments pass through unchanged from the list event.
        /// </summary>
        private int OnProcessAttributesSwapping(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ProcessAttributesSwap(OID, args.Value1, args.Value2);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Move arguments pass through unchanged from the list event.
        /// </summary>
        private int OnProcessAttributesMoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ProcessAttributesMove(OID, args.Value1, args.Value2);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// External-link add follows the same validate-then-send-OID pattern.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Link removal is by current index in ExternalLinks.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Server-side clear of all links.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Forwards a link swap.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Forwards a link move.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Printer add sends the printer-in-line's OID after the session check.
        /// </summary>
        private int OnPrintersInLineAdding(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().PrintersInLineAdd(OID, ((PrinterInLine)args.Item).OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Printer removal sends the item's OID instead of an index, which fits this list's
        /// membership-based handling.
        /// </summary>
        private int OnPrintersInLineRemoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().PrintersInLineRemove(OID, ((PrinterInLine)args.Item).OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Clears all printers of the line on the server.
        /// </summary>
        private int OnPrintersInLineClearing(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().PrintersInLineClear(OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Generic device add sends the device-in-line's OID after the session check.
        /// </summary>
        private int OnGenericDevicesInLineAdding(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().GenericDevicesInLineAdd(OID, ((GenericDeviceInLine)args.Item).OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Generic devices are removed by OID, like printers.
        /// </summary>
        private int OnGenericDevicesInLineRemoving(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().GenericDevicesInLineRemove(OID, ((GenericDeviceInLine)args.Item).OID);
                trans.Commit();
            }
            return newIndex;
        }
        /// <summary>
        /// Clears all generic devices of the line on the server.
        /// </summary>
        private int OnGenericDevicesInLineClearing(object sender, ListChangeArgs args)
        {
            int newIndex = -1;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                GetChannel().GenericDevicesInLineClear(OID);
                trans.Commit();
            }
            return newIndex;
        }
        #endregion

        #region Public Properties

        /// <summary> A list of Machines in Line object type instances associated with the line. Use this to determine the stations in this line.</summary>
        [Documentation(@"Object property that accesses the stations in a specific line.  Useful for changing the order of stations in a line, deleting individual or all stations in a line, etc.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("StationInLine", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public ListProxy<StationInLine> StationInLines
        {
            // Returns the live ListProxy. Edits through it are sent to the server by the handlers
            // above, except for resource lines, whose list has no handlers.
            get { return _fieldStationInLines; }
        }

        /// <summary> Sets or gets the station connection option of a Line.  It is the configuration of other conveyors for the surrounding machines of the selected machine.  Useful to know or to change.</summary>
        [DefaultValue(StationInLineOptions.Undefined)]
        [Documentation(@"The station connection option of the line. Describes conveyor configuration used by stations in a line (all stations in a line must share the same conveyor configuration).")]
        [Model(true)]
        
        public StationInLineOptions StationInLineOptions
        {
            get
            {
                // Cached value from the last load, set or notification; no server call.
                return _fieldStationInLineOptions;
            }
            set
            {
                // Setting the current value does nothing at all: no server call, no rollback
                // entry.
                if (_fieldStationInLineOptions.Equals(value))
                {
                    return;
                }
                // The setter runs in its own transaction with the usual retry loop.
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }

                            // The server is updated first. If this call throws, the field stays
                            // unchanged and no rollback entry is recorded.
                            GetChannel().set_StationInLineOptions_Int(OID, (int)value);
                            // RollbackManager receives the old value before the field changes, so
                            // a later undo can restore it through IUndo.Undo.
                            RollbackManager.Set(_fieldStationInLineOptions, PropertyId.Line_StationInLineOptions, this); //save rollback value ...
                            // The local field changes only after the server accepted the value and
                            // the rollback entry exists.
                            _fieldStationInLineOptions = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            // Errors other than communication and socket failures are logged under
                            // the property's name and rethrown, and the transaction is not
                            // committed.
                            Common.Proxy.Logging.Logger.DoLog("Line:ProxyBizTypes.StationInLineOptions StationInLineOptions: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // Commit follows both success and exhausted retries.
                    trans.Commit();
                }
            }
        }

        /// <summary> Sets or gets the BoardHandlingOption of the line. Only relevant for UFO-Lines.</summary>
        [DefaultValue(LineHandlingOptions.UfoMovePcbToOutputConveyor)]
        [Documentation(@"Possibility to move the PCB to output Conveyor or to the end of line if Barcode is not readable.")]
        [Model(true)]
        public LineHandlingOptions LineHandlingOptions
        {
            get
            {
                // Cached value; no server call.
                return _fieldLineHandlingOptions;
            }
            set
            {
                // An unchanged value returns early, with no transaction and no rollback entry.
                if (_fieldLineHandlingOptions.Equals(value))
                {
                    return;
                }
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }

                            // Sent as the enum's integer value before any local change.
                            GetChannel().set_LineHandlingOptions_Int(OID, (int)value);
                            // The old value is recorded under Line_LineHandlingOptions so
                            // IUndo.Undo can swap it back.
                            RollbackManager.Set(_fieldLineHandlingOptions, PropertyId.Line_LineHandlingOptions, this); //save rollback value ...
                            // The field is updated last, after the server call and the rollback
                            // entry.
                            _fieldLineHandlingOptions = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Common.Proxy.Logging.Logger.DoLog("Line:ProxyBizTypes.LineHandlingOptions LineHandlingOptions: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // Commit ends the setter's transaction.
                    trans.Commit();
                }
            }
        }

        /// <summary> Comments for the line.</summary>
        [Documentation(@"Comments")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public DictionaryProxy<int, string> Comments
        {
            // Live dictionary proxy; edits go to the server through the comment handlers unless
            // the line is a resource object.
            get { return _fieldComments; }
        }

        /// <summary> A list of process attributes in Process Attribute in Line object type instances associated with the line. Use this to describe the process attributes in this line.</summary>
        [Documentation(@"List of assigned process attributes")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ProcessAttribute", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public ListProxy<ProcessAttribute> ProcessAttributes
        {
            // Live list of process attributes.
            get { return _fieldProcessAttributes; }
        }

        /// <summary> The board width restriction of the line. Might be null, if no limitations are to be checked.</summary>
        [Documentation(@"Contains the restrictions of the board width of the line, which will be checked by the optimizer. Might be null, if no limitations are to be checked.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Aggregate)]
        public BoardWidthRestriction BoardWidthRestriction
        {
            get
            {
                // May return null when the line has no restriction object.
                return _fieldBoardWidthRestriction;
            }
            set
            {
                // The early return needs a non-null current value. When the current value is null,
                // assigning null still goes to the server.
                if (_fieldBoardWidthRestriction != null && _fieldBoardWidthRestriction.Equals(value))
                {
                    return;
                }
                // The session check runs before the transaction and before any server call; it
                // receives the value even when that is null.
                ValidateObjectSessionInstances(value);
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }

                            // A previous restriction that is being replaced by a different
                            // instance is detached first: removed from the sub-object cache, with
                            // its parent set to null.
                            if (_fieldBoardWidthRestriction != null && !ReferenceEquals(_fieldBoardWidthRestriction, value))
                                _fieldBoardWidthRestriction.RemoveFromSubObjectCacheAndSetParentNull();
                            if (value != null)
                            {
                                // The new restriction is linked by OID, so it must already exist
                                // on the server.
                                GetChannel().set_BoardWidthRestriction(OID, value.OID);
                                // The old reference is recorded for undo before the field is
                                // overwritten.
                                RollbackManager.Set(_fieldBoardWidthRestriction, PropertyId.Line_BoardWidthRestriction, this); //save rollback value ...
                                _fieldBoardWidthRestriction = value;
                                // The new restriction is parented to this line and added to its
                                // server object's sub-object cache, mirroring the detach done
                                // above.
                                _fieldBoardWidthRestriction.SetParent(this, false);
                                _fieldBoardWidthRestriction.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                // Null is sent to the server to remove the restriction link.
                                GetChannel().set_BoardWidthRestriction(OID, null);
                                RollbackManager.Set(_fieldBoardWidthRestriction, PropertyId.Line_BoardWidthRestriction, this); //save rollback value ...
                                // After recording the old reference, the field is cleared.
                                _fieldBoardWidthRestriction = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Common.Proxy.Logging.Logger.DoLog("Line:ProxyBiz.BoardWidthRestriction BoardWidthRestriction: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // The transaction is committed after the loop, whichever way it ended.
                    trans.Commit();
                }
            }

        }

        /// <summary> Collection which contains references to external documents.</summary>
        [Documentation(@"Collection which contains references to external documents.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks
        {
            // Live list of external links.
            get { return _fieldExternalLinks; }
        }

        /// <summary> A set of all printers, which are part of the line. The location of the printers in the line has can be obtained by the line topology.</summary>
        [Documentation(@"A set of all printers, which are part of the line. The location of the printers in the line has can be obtained by the line topology.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("PrinterInLine", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public ListProxy<PrinterInLine> PrintersInLine
        {
            // Live printer list; it is always server-bound, because its construction does not
            // depend on IsResourceObject.
            get { return _fieldPrintersInLine; }
        }

        /// <summary> All generic devices, which are part of the line</summary>
        [Documentation(@"All generic devices, which are part of the line")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("GenericDeviceInLine", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public ListProxy<GenericDeviceInLine> GenericDevicesInLine
        {
            // Live generic-device list; it is always server-bound, like the printer list.
            get { return _fieldGenericDevicesInLine; }
        }

        /// <summary> Defines the topology, means the logical and physical order of the devices of the production line.</summary>
        [Documentation(@"Defines the topology, means the logical and physical order of the devices of the production line.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        public LineTopology Topology
        {
            // Read-only; it can be null when the contract carried no topology.
            get { return _fieldTopology; }
        }

        /// <summary> Sets or gets whether the board width restriction of the line is enabled.</summary>
        [Model(false)]
        public bool IsBoardWidthRestrictionEnabled
        {
            // Not cached: every read asks the server. If the loop ends without a successful call,
            // false is returned.
            get
            {
                bool isEnabled = false;
                int port = 0;
                while (port < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                            continue;
                        }

                        // The flag is read for this OID on each access, so two reads in a row cost
                        // two round trips.
                        isEnabled = GetChannel().get_IsBoardWidthRestrictionEnabled(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Common.Proxy.Logging.Logger.DoLog("Line:bool IsBoardWidthRestrictionEnabled: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return isEnabled;
            }
            // Sends the flag to the server with no equality check, no local field and no rollback
            // entry, so IUndo.Undo cannot restore it.
            set
            {
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }

                            // Sent inside the setter's transaction, under the usual retry loop.
                            GetChannel().set_IsBoardWidthRestrictionEnabled(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Common.Proxy.Logging.Logger.DoLog("Line:bool IsBoardWidthRestrictionEnabled: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // Commits the flag change.
                    trans.Commit();
                }
            }
        }
        #endregion

        #region Public Non-Property Methods

        /// <summary> Adds the specified Station to the end of the Line; adds the specified Station to a Line, 
        /// and creates a new instance of a Station In Line object.</summary>
        /// <param name="pStation">The Station in Line to add.</param>
        public void AddStation(Station pStation)
        {
            // The outer try logs and rethrows anything that reaches it. This covers
            // non-communication errors from the inner loop, which catches only communication and
            // socket exceptions.
            try
            {
                // A null station is sent as a null OID rather than being rejected locally.
                int? stationOid;
                if (pStation != null)
                    stationOid = pStation.OID;
                else
                    stationOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // The server adds the station. This proxy's StationInLines is not
                            // changed here; the business rule hook after the commit reloads it.
                            GetChannel().AddStation(OID, stationOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    // Committed before the business rule hook, so the reload sees the committed
                    // state.
                    trans.Commit();
                }
                // Runs BusinessRuleReload, so this proxy's collections reflect the new station.
                OnAddStationBusinessRuleCheck(pStation);
            }
            catch(Exception e)
            {
                // Logged under AddStation's name and rethrown.
                Common.Proxy.Logging.Logger.DoLog("Line.AddStation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Removes the specified station inside a line from the line.</summary>
        /// <param name="stationInLine">The station inside a line to remove from the line. The stationInLine is associated with the line and a station.</param>
        public void Remove(StationInLine stationInLine)
        {
            // Removes a station-in-line by its OID. Same structure as AddStation: server call,
            // commit, then reload.
            try
            {
                // A null argument becomes a null OID sent to the server.
                int? stationInLineOid;
                if (stationInLine != null)
                    stationInLineOid = stationInLine.OID;
                else
                    stationInLineOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // Uses the channel's Remove operation with the station-in-line's OID.
                            GetChannel().Remove(OID, stationInLineOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    trans.Commit();
                }
                // Refreshes this proxy through BusinessRuleReload after the commit.
                OnRemoveBusinessRuleCheck(stationInLine);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.Remove(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Removes the specified Station object associated to the specified Line object.</summary>
        /// <param name="station">The Station to remove.</param>
        public void Remove(Station station)
        {
            // Overload that identifies the entry by its Station; it maps to the channel's Remove2.
            try
            {
                int? stationOid;
                if (station != null)
                    stationOid = station.OID;
                else
                    stationOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // Remove2 takes the station's OID, not the station-in-line's.
                            GetChannel().Remove2(OID, stationOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    trans.Commit();
                }
                // After the commit, the hook reloads the line.
                OnRemove2BusinessRuleCheck(station);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.Remove2(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Inserts a new Line Device for the specified Station to the end of the Line; inserts the specified Station as a Line Device to a Line, 
        /// and creates a new instance of a Line Device.</summary>
        /// <param name="station">The Station to add.</param>
        /// <returns> The LineDevice instance which was created.</returns>
        public LineDevice AddDevice(Station station)
        {
            // Creates a line device for a station. The server returns the new device, which is
            // wrapped in a proxy after the line has been reloaded.
            try
            {
                int? stationOid;
                // Stays null when the server returns no device, and the method then returns null.
                LineDevice proxyReturn = null;
                ProxyContracts.LineDevice proxyContractsReturn = null;    
                if (station != null)
                    stationOid = station.OID;
                else
                    stationOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // The returned contract is kept for after the loop; it stays null if
                            // every attempt failed.
                            proxyContractsReturn = GetChannel().AddDevice(OID, stationOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    // Reload runs inside the same transaction, before the device proxy is created,
                    // so the line's collections already include the new device.
                    Reload();
                    if (proxyContractsReturn != null)
                    {
                        // The contract is wrapped with this line as parent; the final true is
                        // passed to GetOrCreateNonserver as given.
                        proxyReturn = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.LineDevice, LineDevice>(SessionInstance, proxyContractsReturn, this, true);
                    }
                    trans.Commit();
                }
                // The hook reloads the line once more and returns the same device proxy unchanged.
                proxyReturn = OnAddDeviceBusinessRuleCheck(proxyReturn, station);
                return proxyReturn;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.AddDevice(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Inserts a new Line Device for the specified Printer to the end of the Line; inserts the specified Printer as a Line Device to a Line, 
        /// and creates a new instance of a Line Device.</summary>
        /// <param name="printer">The Printer to add.</param>
        /// <param name="addInFrontOfStations">Flag that define the direction in which a printer is moved if it is reordered in the line. true, if the printer is moved in front the stations, false, if the printer is moved behind the stations.</param>
        /// <returns> The LineDevice instance which was created.</returns>
        public LineDevice AddDevice(Printer printer, bool addInFrontOfStations)
        {
            // Printer variant: the extra flag decides on which side of the stations the printer
            // goes.
            try
            {
                int? printerOid;
                bool addInFrontOfStationsTemp;
                LineDevice proxyReturn = null;
                ProxyContracts.LineDevice proxyContractsReturn = null;    
                if (printer != null)
                    printerOid = printer.OID;
                else
                    printerOid = null;
                    // The flag is copied into a local that is sent to the server unchanged.
                    addInFrontOfStationsTemp = addInFrontOfStations;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // AddDevice2 is the printer overload on the channel.
                            proxyContractsReturn = GetChannel().AddDevice2(OID, printerOid, addInFrontOfStationsTemp);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    // Reload inside the transaction, before wrapping the returned device.
                    Reload();
                    if (proxyContractsReturn != null)
                    {
                        // Wraps the printer's line device with this line as parent.
                        proxyReturn = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.LineDevice, LineDevice>(SessionInstance, proxyContractsReturn, this, true);
                    }
                    trans.Commit();
                }
                // The hook receives the original flag and returns proxyReturn untouched after its
                // reload.
                proxyReturn = OnAddDevice2BusinessRuleCheck(proxyReturn, printer, addInFrontOfStations);
                return proxyReturn;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.AddDevice2(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Inserts a new Line Device for the specified generic device to the end of the Line; inserts the specified generic device as a line device and creates a new instance of a line device.</summary>
        /// <param name="device">The generic device to add.</param>
        /// <returns> The LineDevice instance which was created.</returns>
        public LineDevice AddDevice(GenericLineDevice device)
        {
            // Generic-device variant that appends to the line.
            try
            {
                int? deviceOid;
                LineDevice proxyReturn = null;
                ProxyContracts.LineDevice proxyContractsReturn = null;    
                if (device != null)
                    deviceOid = device.OID;
                else
                    deviceOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // AddDevice3 is the generic-device overload on the channel.
                            proxyContractsReturn = GetChannel().AddDevice3(OID, deviceOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    // Reload runs first, so LoadData has already refreshed GenericDevicesInLine
                    // when the device proxy is created.
                    Reload();
                    if (proxyContractsReturn != null)
                    {
                        proxyReturn = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.LineDevice, LineDevice>(SessionInstance, proxyContractsReturn, this, true);
                    }
                    trans.Commit();
                }
                // The hook reloads the line once more and passes the device back unchanged.
                proxyReturn = OnAddDevice3BusinessRuleCheck(proxyReturn, device);
                return proxyReturn;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.AddDevice3(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Inserts a new Line Device for the specified Printer to a specific Slot in the Line; inserts the specified Printer as a Line Device to a Line, 
        /// and creates a new instance of a Line Device.</summary>
        /// <param name="printer">The Printer to add.</param>
        /// <param name="slot">The line slot in which the printer will be added</param>
        /// <param name="sectionLaneId">Some lines/sections with special conveyor technology require additional information about the sectionlane, in which the thing to be added will be positioned. Assign null for classical lines and for standard sections.</param>
        /// <returns> The LineDevice instance which was created.</returns>
        public LineDevice AddDevice(Printer printer, LineSlot slot, int? sectionLaneId)
        {
            // Printer-into-slot variant: printer and slot are sent as OIDs, and sectionLaneId is
            // passed through as given.
            try
            {
                int? printerOid, slotOid, sectionLaneIdTemp;
                LineDevice proxyReturn = null;
                ProxyContracts.LineDevice proxyContractsReturn = null;    
                if (printer != null)
                    printerOid = printer.OID;
                else
                    printerOid = null;
                if (slot != null)
                    slotOid = slot.OID;
                else
                    slotOid = null;
                    // sectionLaneId may be null; the value is forwarded without any check.
                    sectionLaneIdTemp = sectionLaneId;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // AddDevice4 receives line, printer, slot and section lane values in
                            // that order.
                            proxyContractsReturn = GetChannel().AddDevice4(OID, printerOid, slotOid, sectionLaneIdTemp);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    // Reload inside the transaction, before wrapping the device.
                    Reload();
                    if (proxyContractsReturn != null)
                    {
                        proxyReturn = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.LineDevice, LineDevice>(SessionInstance, proxyContractsReturn, this, true);
                    }
                    trans.Commit();
                }
                // The hook receives all original arguments but only reloads the line.
                proxyReturn = OnAddDevice4BusinessRuleCheck(proxyReturn, printer, slot, sectionLaneId);
                return proxyReturn;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.AddDevice4(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Inserts a new Line Device for the specified generic device to a specific slot in the Line; adds the specified generic device as a line device and creates a new line device instance.</summary>
        /// <param name="device">The device to add.</param>
        /// <param name="slot">The line slot in which the device will be added</param>
        /// <param name="sectionLaneId">Some lines/sections with special conveyor technology require additional information about the sectionlane, in which the thing to be added will be positioned. Assign null for classical lines and for standard sections.</param>
        /// <returns> The LineDevice instance which was created.</returns>
        public LineDevice AddDevice(GenericLineDevice device, LineSlot slot, int? sectionLaneId)
        {
            // Generic-device-into-slot variant; same argument handling as the printer slot
            // overload.
            try
            {
                int? deviceOid, slotOid, sectionLaneIdTemp;
                LineDevice proxyReturn = null;
                ProxyContracts.LineDevice proxyContractsReturn = null;    
                if (device != null)
                    deviceOid = device.OID;
                else
                    deviceOid = null;
                if (slot != null)
                    slotOid = slot.OID;
                else
                    slotOid = null;
                    // Copied unchanged; null stays null.
                    sectionLaneIdTemp = sectionLaneId;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // AddDevice5 is the generic-device-with-slot overload on the channel.
                            proxyContractsReturn = GetChannel().AddDevice5(OID, deviceOid, slotOid, sectionLaneIdTemp);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    // Reload refreshes the line before the returned device is wrapped.
                    Reload();
                    if (proxyContractsReturn != null)
                    {
                        proxyReturn = ObjectInstanceHelper.GetOrCreateNonserver<ProxyContracts.LineDevice, LineDevice>(SessionInstance, proxyContractsReturn, this, true);
                    }
                    trans.Commit();
                }
                // After the commit, the hook reloads the line again.
                proxyReturn = OnAddDevice5BusinessRuleCheck(proxyReturn, device, slot, sectionLaneId);
                return proxyReturn;
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.AddDevice5(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Removes the Line Device associated with the line and the specified Station object.</summary>
        /// <param name="station">The Station object used to find the LineDevice to remove.</param>
        public void RemoveDevice(Station station)
        {
            // Removes the line device tied to a station. No local list is edited; the hook reloads
            // everything afterwards.
            try
            {
                int? stationOid;
                if (station != null)
                    stationOid = station.OID;
                else
                    stationOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // RemoveDevice identifies the device through the station's OID, or
                            // null.
                            GetChannel().RemoveDevice(OID, stationOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    trans.Commit();
                }
                // Reloads the line after the commit.
                OnRemoveDeviceBusinessRuleCheck(station);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.RemoveDevice(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Removes the Line Device associated with the line and the specified Printer object.</summary>
        /// <param name="printer">The Printer object used to find the LineDevice to remove.</param>
        public void RemoveDevice(Printer printer)
        {
            // Printer variant of device removal.
            try
            {
                int? printerOid;
                if (printer != null)
                    printerOid = printer.OID;
                else
                    printerOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // RemoveDevice2 takes the printer's OID.
                            GetChannel().RemoveDevice2(OID, printerOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    trans.Commit();
                }
                // Reloads the line after the commit.
                OnRemoveDevice2BusinessRuleCheck(printer);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.RemoveDevice2(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> Removes the Line Device associated with the line and the specified generic device object.</summary>
        /// <param name="device">The generic device object used to find the LineDevice to remove.</param>
        public void RemoveDevice(GenericLineDevice device)
        {
            // Generic-device variant of device removal.
            try
            {
                int? deviceOid;
                if (device != null)
                    deviceOid = device.OID;
                else
                    deviceOid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // RemoveDevice3 takes the generic device's OID.
                            GetChannel().RemoveDevice3(OID, deviceOid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    trans.Commit();
                }
                // Reloads the line after the commit.
                OnRemoveDevice3BusinessRuleCheck(device);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.RemoveDevice3(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary> This method swaps the two line slots.</summary>
        /// <param name="slot1">The first line slot.</param>
        /// <param name="slot2">The second line slot.</param>
        public void SwapLineSlot(LineSlot slot1, LineSlot slot2)
        {
            // Swaps two slots on the server. Either slot may be null and is sent as a null OID.
            try
            {
                int? slot1Oid, slot2Oid;
                if (slot1 != null)
                    slot1Oid = slot1.OID;
                else
                    slot1Oid = null;
                if (slot2 != null)
                    slot2Oid = slot2.OID;
                else
                    slot2Oid = null;
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int port = 0;
                    while (port < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                                continue;
                            }
    
                            // Slot order in the call matches the argument order.
                            GetChannel().SwapLineSlot(OID, slot1Oid, slot2Oid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance);
                        }
                    }
                    trans.Commit();
                }
                // Reloads the line after the swap has been committed.
                OnSwapLineSlotBusinessRuleCheck(slot1, slot2);
            }
            catch(Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.SwapLineSlot(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        #endregion

        #region Notifications
        /// <summary>
        /// Routes a server create notification by its association id to the member that owns it.
        /// Collections handle their own notifications; single sub-objects are created here.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.Line_m_spStationInLines:
                    _fieldStationInLines.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.Line_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.Line_m_spProcessAttributes:
                    _fieldProcessAttributes.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.Line_m_spBoardWidthRestriction:
                    // A new restriction proxy is built only when none exists or the current one
                    // still has OID 0; an existing restriction with a real OID is left in place.
                    if (_fieldBoardWidthRestriction == null || _fieldBoardWidthRestriction.OID == 0)
                    {
                        _fieldBoardWidthRestriction = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<BoardWidthRestriction>(SessionInstance, notificationCreate, this);
                    }
                    break;
                case AssociationId.Line_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.Line_m_spPrintersInLine:
                    _fieldPrintersInLine.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.Line_m_spGenericDevicesInLine:
                    _fieldGenericDevicesInLine.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.Line_m_spTopology:
                    if (_fieldTopology == null || _fieldTopology.OID == 0)
                    {
                        // Same rule for the topology: create only if absent or still at OID 0.
                        _fieldTopology = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LineTopology>(SessionInstance, notificationCreate, this);
                    }
                    break;
                default:
                    // Association ids not listed above go to OnCustomProcessCreateNotification.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Finds which member owns a deleted sub-object OID and removes it there. Members are
        /// checked in a fixed order, and the first that reports a match ends the search with true.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Dereferenced without a null check, so this method expects LoadData to have created
            // the lists and the comment dictionary.
            if (_fieldStationInLines.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            if (_fieldProcessAttributes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            // The single restriction is matched by OID. It is also removed from
            // ServerParentNamed's sub-objects when a parent exists, and then the field is cleared.
            if (_fieldBoardWidthRestriction != null && _fieldBoardWidthRestriction.OID == nDeleteSubObjectOid)
            {
                if (ServerParentNamed != null)
                    ServerParentNamed.RemoveSubObject(_fieldBoardWidthRestriction);
                _fieldBoardWidthRestriction = null;
                return true;
            }
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            if (_fieldPrintersInLine.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            if (_fieldGenericDevicesInLine.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            // Same removal steps for the topology.
            if (_fieldTopology != null && _fieldTopology.OID == nDeleteSubObjectOid)
            {
                if (ServerParentNamed != null)
                    ServerParentNamed.RemoveSubObject(_fieldTopology);
                _fieldTopology = null;
                return true;
            }
            // Unmatched OIDs go to the custom hook, whose result becomes the return value.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet of a property update in order. Only the two options, the restriction
        /// and the topology are handled here; everything else goes to
        /// OnCustomProcessUpdateNotification.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                // The packet's version is passed to SetVersionAndUpdate together with the field
                // reference, and that helper applies the new value.
                int version = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.Line_StationInLineOptions:
                        // NewValue is cast to the enum type; the field itself is passed by ref.
                        this.SetVersionAndUpdate<StationInLineOptions>(PropertyId.Line_StationInLineOptions, version, ref _fieldStationInLineOptions, (StationInLineOptions)packet.NewValue);
                        break;
                    case PropertyId.Line_LineHandlingOptions:
                        this.SetVersionAndUpdate<LineHandlingOptions>(PropertyId.Line_LineHandlingOptions, version, ref _fieldLineHandlingOptions, (LineHandlingOptions)packet.NewValue);
                        break;
                    case PropertyId.Line_BoardWidthRestriction:
                        // Reference properties get NewValue cast to the proxy type. A null
                        // NewValue casts to null.
                        this.SetVersionAndUpdate<BoardWidthRestriction>(PropertyId.Line_BoardWidthRestriction, version, ref _fieldBoardWidthRestriction, (BoardWidthRestriction)packet.NewValue);
                        break;
                    case PropertyId.Line_Topology:
                        this.SetVersionAndUpdate<LineTopology>(PropertyId.Line_Topology, version, ref _fieldTopology, (LineTopology)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #region Object Hierarchy
        /// <summary>
        /// Public wrapper that logs around InternalFindObject. Exceptions are logged and rethrown.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;
            // The starting message is written only when debug logging is enabled. The result
            // message in finally is issued on every call.
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // This also runs when InternalFindObject threw, and then reports "did not find"
                // because foundObject is still null.
                if (foundObject != null)
                    Common.Proxy.Logging.Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                else
                    Common.Proxy.Logging.Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
            }
            return foundObject;
        }

        /// <summary>
        /// Public wrapper for the deep search, with the same logging pattern as FindObject.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                    Common.Proxy.Logging.Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                else
                    Common.Proxy.Logging.Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
            }
            return foundObject;
        }

        /// <summary>
        /// Collects server objects below this line into dictServerObjects. A null dictionary is
        /// rejected before anything is logged.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The count logged is the dictionary's total size, including entries it held
                // before this call.
                Common.Proxy.Logging.Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Collects non-server sub-objects into childObjects. A null list throws
        /// ArgumentNullException.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }
            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                    Common.Proxy.Logging.Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, ToString());
                else
                    Common.Proxy.Logging.Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
            }
            return foundObject;
        }

        /// <summary>
        /// Logging wrapper around InternalIsReferencedInHierarchy; the result is logged in finally.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool isReferenced = false;
            if (Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Common.Proxy.Logging.Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }
            try
            {
                isReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Common.Proxy.Logging.Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, ToString());
            }
            return isReferenced;
        }

        /// <summary>
        /// Matches this line's own OID first, then defers to InternalFindSubObject.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return this;
                return InternalFindSubObject(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Depth-first search in field order. Each member's contents are searched before the
        /// member's own OID is compared, so a nested match wins over the container.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject;
                if (OID == nOid)
                    return this;
                // Null members are skipped, so the search also works on a partly loaded line.
                if (_fieldStationInLines != null)
                {
                    foundObject = ((InternalIObject)_fieldStationInLines).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    // The collection proxy itself can be returned when its own OID matches.
                    if (((IObject)_fieldStationInLines).OID == nOid)
                        return _fieldStationInLines;
                }
                if (_fieldComments != null)
                {
                    foundObject = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (((IObject)_fieldComments).OID == nOid)
                        return _fieldComments;
                }
                if (_fieldProcessAttributes != null)
                {
                    foundObject = ((InternalIObject)_fieldProcessAttributes).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (((IObject)_fieldProcessAttributes).OID == nOid)
                        return _fieldProcessAttributes;
                }
                // The restriction is searched inside before its own OID is compared, like the
                // collections.
                if (_fieldBoardWidthRestriction != null)
                {
                    foundObject = ((InternalIObject)_fieldBoardWidthRestriction).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (((IObject)_fieldBoardWidthRestriction).OID == nOid)
                        return _fieldBoardWidthRestriction;
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (((IObject)_fieldExternalLinks).OID == nOid)
                        return _fieldExternalLinks;
                }
                if (_fieldPrintersInLine != null)
                {
                    foundObject = ((InternalIObject)_fieldPrintersInLine).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (((IObject)_fieldPrintersInLine).OID == nOid)
                        return _fieldPrintersInLine;
                }
                if (_fieldGenericDevicesInLine != null)
                {
                    foundObject = ((InternalIObject)_fieldGenericDevicesInLine).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (((IObject)_fieldGenericDevicesInLine).OID == nOid)
                        return _fieldGenericDevicesInLine;
                }
                if (_fieldTopology != null)
                {
                    foundObject = ((InternalIObject)_fieldTopology).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (((IObject)_fieldTopology).OID == nOid)
                        return _fieldTopology;
                }
                // When nothing matches, the custom hook decides the result.
                return OnInternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Like the deep search, but without comparing the members' own OIDs; only matches found
        /// inside members are returned.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject;
                if (OID == nServerObjectId)
                    return this;
                if (_fieldStationInLines != null)
                {
                    foundObject = ((InternalIObject)_fieldStationInLines).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if (_fieldComments != null)
                {
                    foundObject = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if (_fieldProcessAttributes != null)
                {
                    foundObject = ((InternalIObject)_fieldProcessAttributes).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if (_fieldBoardWidthRestriction != null)
                {
                    foundObject = ((InternalIObject)_fieldBoardWidthRestriction).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if (_fieldPrintersInLine != null)
                {
                    foundObject = ((InternalIObject)_fieldPrintersInLine).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if (_fieldGenericDevicesInLine != null)
                {
                    foundObject = ((InternalIObject)_fieldGenericDevicesInLine).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if (_fieldTopology != null)
                {
                    foundObject = ((InternalIObject)_fieldTopology).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                // The custom hook handles OIDs no member recognised.
                return OnInternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Gathers server objects from every non-resource member into dictServerObjects.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Incremented once, and the same value goes to every member. For example, called
                // with 2, each member receives 3; the caller's own variable is unaffected because
                // int is passed by value.
                nHierarchyLevel++;
                // Resource members are skipped entirely, including whatever they contain.
                if (_fieldStationInLines != null && !((IObject)_fieldStationInLines).IsResourceObject)
                    ((InternalIObject)_fieldStationInLines).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject)
                    ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldProcessAttributes != null && !((IObject)_fieldProcessAttributes).IsResourceObject)
                    ((InternalIObject)_fieldProcessAttributes).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldBoardWidthRestriction != null && !((IObject)_fieldBoardWidthRestriction).IsResourceObject)
                    ((InternalIObject)_fieldBoardWidthRestriction).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject)
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldPrintersInLine != null && !((IObject)_fieldPrintersInLine).IsResourceObject)
                    ((InternalIObject)_fieldPrintersInLine).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldGenericDevicesInLine != null && !((IObject)_fieldGenericDevicesInLine).IsResourceObject)
                    ((InternalIObject)_fieldGenericDevicesInLine).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldTopology != null && !((IObject)_fieldTopology).IsResourceObject)
                    ((InternalIObject)_fieldTopology).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                // The custom hook receives the already incremented level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Gathers sub-objects from members that are neither resource nor named objects; named
        /// members are not descended into.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                if (_fieldStationInLines != null && !((IObject)_fieldStationInLines).IsResourceObject && !((IObject)_fieldStationInLines).IsNamedObject)
                    ((InternalIObject)_fieldStationInLines).InternalGetChildSubObjects(childObjects);
                if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject && !((IObject)_fieldComments).IsNamedObject)
                    ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
                if (_fieldProcessAttributes != null && !((IObject)_fieldProcessAttributes).IsResourceObject && !((IObject)_fieldProcessAttributes).IsNamedObject)
                    ((InternalIObject)_fieldProcessAttributes).InternalGetChildSubObjects(childObjects);
                if (_fieldBoardWidthRestriction != null && !((IObject)_fieldBoardWidthRestriction).IsResourceObject && !((IObject)_fieldBoardWidthRestriction).IsNamedObject)
                    ((InternalIObject)_fieldBoardWidthRestriction).InternalGetChildSubObjects(childObjects);
                if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject && !((IObject)_fieldExternalLinks).IsNamedObject)
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                if (_fieldPrintersInLine != null && !((IObject)_fieldPrintersInLine).IsResourceObject && !((IObject)_fieldPrintersInLine).IsNamedObject)
                    ((InternalIObject)_fieldPrintersInLine).InternalGetChildSubObjects(childObjects);
                if (_fieldGenericDevicesInLine != null && !((IObject)_fieldGenericDevicesInLine).IsResourceObject && !((IObject)_fieldGenericDevicesInLine).IsNamedObject)
                    ((InternalIObject)_fieldGenericDevicesInLine).InternalGetChildSubObjects(childObjects);
                if (_fieldTopology != null && !((IObject)_fieldTopology).IsResourceObject && !((IObject)_fieldTopology).IsNamedObject)
                    ((InternalIObject)_fieldTopology).InternalGetChildSubObjects(childObjects);
                // Extension point, run after all built-in members.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// True if the OID is this line, is inside any member, or is a member itself; the members
        /// are checked in field order.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return true;
                if (_fieldStationInLines != null)
                {
                    // A member's contents are checked before the member's own OID, as in the deep
                    // search.
                    if (((InternalIObject)_fieldStationInLines).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldStationInLines).OID == nOid)
                        return true;
                }
                if (_fieldComments != null)
                {
                    if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldComments).OID == nOid)
                        return true;
                }
                if (_fieldProcessAttributes != null)
                {
                    if (((InternalIObject)_fieldProcessAttributes).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldProcessAttributes).OID == nOid)
                        return true;
                }
                if (_fieldBoardWidthRestriction != null)
                {
                    if (((InternalIObject)_fieldBoardWidthRestriction).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldBoardWidthRestriction).OID == nOid)
                        return true;
                }
                if (_fieldExternalLinks != null)
                {
                    if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldExternalLinks).OID == nOid)
                        return true;
                }
                if (_fieldPrintersInLine != null)
                {
                    if (((InternalIObject)_fieldPrintersInLine).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldPrintersInLine).OID == nOid)
                        return true;
                }
                if (_fieldGenericDevicesInLine != null)
                {
                    if (((InternalIObject)_fieldGenericDevicesInLine).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldGenericDevicesInLine).OID == nOid)
                        return true;
                }
                if (_fieldTopology != null)
                {
                    if (((InternalIObject)_fieldTopology).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (((IObject)_fieldTopology).OID == nOid)
                        return true;
                }
                // False unless the custom hook finds a reference.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Common.Proxy.Logging.Logger.DoLog("Line.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region Undo
        /// <summary>
        /// Restores one property locally without calling the server. The value that is replaced is
        /// written back into the UndoProperty, so applying the same operation again swaps the
        /// values back.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is examined.
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            object value = undoProperty.Value;
            switch (propertyId)
            {
                case PropertyId.Line_StationInLineOptions:
                {
                    // Logs the current value and the value being restored before the swap.
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldStationInLineOptions + "] Orig Value = [" + value + "].", "Undo");
                    // The current value is kept so it can be stored back into the undo record.
                    object currentValue = _fieldStationInLineOptions;
                    // The stored object is cast back to the enum; a value of another type throws
                    // InvalidCastException.
                    _fieldStationInLineOptions = (StationInLineOptions)value;
                    value = currentValue;
                    break;
                }
                case PropertyId.Line_LineHandlingOptions:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLineHandlingOptions + "] Orig Value = [" + value + "].", "Undo");
                    // Same swap as above, for LineHandlingOptions.
                    object currentValue = _fieldLineHandlingOptions;
                    _fieldLineHandlingOptions = (LineHandlingOptions)value;
                    value = currentValue;
                    break;
                }
                case PropertyId.Line_BoardWidthRestriction:
                {
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoardWidthRestriction + "] Orig Value = [" + value + "].", "Undo");
                    // A restriction that is being replaced by a different instance is detached
                    // from the cache and its parent, as the setter does.
                    if (_fieldBoardWidthRestriction != null && !ReferenceEquals(_fieldBoardWidthRestriction, value))
                        _fieldBoardWidthRestriction.RemoveFromSubObjectCacheAndSetParentNull();
                    object currentValue = _fieldBoardWidthRestriction;
                    _fieldBoardWidthRestriction = (BoardWidthRestriction)value;
                    // A restored non-null restriction is re-parented and re-added to the
                    // sub-object cache. Restoring null just clears the field.
                    if (_fieldBoardWidthRestriction != null)
                    {
                        _fieldBoardWidthRestriction.SetParent(this, false);
                        _fieldBoardWidthRestriction.AddToServerObjectSubObjectCache(this);
                    }
                    value = currentValue;
                    break;
                }
                default:
                    // Other property ids are passed to OnCustomUndo, and its return value becomes
                    // the value stored for the next swap.
                    value = OnCustomUndo(propertyId, value);
                    break;
            }
            // Writing back completes the swap: the record now holds the value that was just
            // replaced.
            undoProperty.Value = value;
        }
        #endregion

        #region Business Rule Hooks
        /// <summary>This is called after AddStation</summary>
        /// <param name="pStation">The pStation</param>
        private void OnAddStationBusinessRuleCheck(Station pStation)
        {
            // Ignores the station argument and reloads the line so local collections show the
            // server's result.
            BusinessRuleReload();
        }

        /// <summary>This is called after Remove</summary>
        /// <param name="stationInLine">The stationInLine</param>
        private void OnRemoveBusinessRuleCheck(StationInLine stationInLine)
        {
            // Ignores its argument; only reloads.
            BusinessRuleReload();
        }

        /// <summary>This is called after Remove2</summary>
        /// <param name="station">The station</param>
        private void OnRemove2BusinessRuleCheck(Station station)
        {
            // Ignores its argument; only reloads.
            BusinessRuleReload();
        }

        /// <summary>This is called after AddDevice</summary>
        /// <param name="proxyReturn">proxyReturn</param>
        /// <param name="station">The station</param>
        /// <returns>proxyReturn</returns>
        private LineDevice OnAddDeviceBusinessRuleCheck(LineDevice proxyReturn, Station station)
        {
            // Reloads and hands back the device proxy unchanged; the station argument is unused.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>This is called after AddDevice2</summary>
        /// <param name="proxyReturn">proxyReturn</param>
        /// <param name="printer">The printer</param>
        /// <param name="addInFrontOfStations">The addInFrontOfStations</param>
        /// <returns>proxyReturn</returns>
        private LineDevice OnAddDevice2BusinessRuleCheck(LineDevice proxyReturn, Printer printer, bool addInFrontOfStations)
        {
            // Reloads; the printer and the flag are unused, and the device proxy passes through
            // unchanged.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>This is called after AddDevice3</summary>
        /// <param name="proxyReturn">proxyReturn</param>
        /// <param name="device">The generic device</param>
        /// <returns>proxyReturn</returns>
        private LineDevice OnAddDevice3BusinessRuleCheck(LineDevice proxyReturn, GenericLineDevice device)
        {
            // Reloads; the device argument is unused, and the returned proxy is the one passed in.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>This is called after AddDevice4</summary>
        /// <param name="proxyReturn">proxyReturn</param>
        /// <param name="printer">The printer</param>
        /// <param name="slot">The slot</param>
        /// <param name="sectionLaneId">The sectionLaneId</param>
        /// <returns>proxyReturn</returns>
        private LineDevice OnAddDevice4BusinessRuleCheck(LineDevice proxyReturn, Printer printer, LineSlot slot, int? sectionLaneId)
        {
            // Reloads; printer, slot and section lane are unused.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>This is called after AddDevice5</summary>
        /// <param name="proxyReturn">proxyReturn</param>
        /// <param name="device">The generic device</param>
        /// <param name="slot">The slot</param>
        /// <param name="sectionLaneId">The sectionLaneId</param>
        /// <returns>proxyReturn</returns>
        private LineDevice OnAddDevice5BusinessRuleCheck(LineDevice proxyReturn, GenericLineDevice device, LineSlot slot, int? sectionLaneId)
        {
            // Reloads; device, slot and section lane are unused.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>This is called after RemoveDevice</summary>
        /// <param name="station">The station</param>
        private void OnRemoveDeviceBusinessRuleCheck(Station station)
        {
            // Ignores the station; reloads.
            BusinessRuleReload();
        }

        /// <summary>This is called after RemoveDevice2</summary>
        /// <param name="printer">The printer</param>
        private void OnRemoveDevice2BusinessRuleCheck(Printer printer)
        {
            // Ignores the printer; reloads.
            BusinessRuleReload();
        }

        /// <summary>This is called after RemoveDevice3</summary>
        /// <param name="device">The generic device</param>
        private void OnRemoveDevice3BusinessRuleCheck(GenericLineDevice device)
        {
            // Ignores the generic device; reloads.
            BusinessRuleReload();
        }

        /// <summary>This is called after SwapLineSlot</summary>
        /// <param name="slot1">The slot1</param>
        /// <param name="slot2">The slot2</param>
        private void OnSwapLineSlotBusinessRuleCheck(LineSlot slot1, LineSlot slot2)
        {
            // Ignores both slots; reloads the line after the swap.
            BusinessRuleReload();
        }
        #endregion
    }
}
