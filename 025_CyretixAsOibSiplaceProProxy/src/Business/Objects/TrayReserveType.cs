/*
 * Acts as a client-side proxy for a tray reserve type held on a server reached through
 * GetChannel(). The public constructors ask the server to create the object, either in a given
 * folder or in the session's temp folder for this type, and load the returned data. Each one runs
 * inside a TransactionScope with a retry loop that probes liveness and hands communication errors
 * to ReliableChannelHelper. The internal constructors load an existing object by OID, by path or
 * from a data contract. OnLoadData builds the feeder speed profile dictionary proxy once, then
 * reconciles it with the server's records on later loads. Its Adding, Removing and Clearing
 * handlers forward each edit to the channel in its own transaction, and deserialization reattaches
 * the object to the initializing session and its object cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// "Class representing a reserve type that must be placed in a Tray.
    /// See <see cref="OIBProxyBusiness.Tray"/> documentation for mure details about the usage of this object"
    /// </summary>
    [Serializable, SPIEditor(
        "Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
        "Siemens.SiplacePro.Framework")]
    public sealed partial class TrayReserveType
        : ServerObjectBase,
          IReserveType,
          IObject,
          IDeserializationCallback,
          IProxy,
          IUndo
    {
        /// <summary>
        /// Created only on the first OnLoadData and kept afterwards; later loads change its
        /// contents in place, so callers holding this instance keep seeing current data and its
        /// event handlers are attached only once.
        /// </summary>
        DictionaryProxy<int, int> _fieldFeederSpeedProfiles;
        ListProxy<Fiducial> _fieldFiducials;
        ReceptacleMatrix _fieldReceptacleMatrix;
        DictionaryProxy<int, string> _fieldComments;
        IFeederType _fieldDefaultFeederType;
        DictionaryProxy<IFeederType, TrayFeederAssignment> _fieldAssignedTrayFeederTypes;
        ListProxy<ExternalLink> _fieldExternalLinks;
        DictionaryProxy<KeyValuePair<OperatorPickUpPlaceY, double>, double> _fieldPickUpPlaceYRules;
        System.Drawing.Color _fieldColor;

        #region Custom properties

        /// <summary>
        /// The custom property backing fields below keep these initial values on a fresh instance
        /// until something assigns them.
        /// </summary>
        UsersFirstReceptacle _fieldUsersFirstReceptacle = UsersFirstReceptacle.Undefined;

        double _fieldFirstReceptacleLocationX = 0;
        double _fieldFirstReceptacleLocationY = 0;
        MarginX _fieldAsymmetricDefaultMarginX = MarginX.Left;
        MarginY _fieldAsymmetricDefaultMarginY = MarginY.Top;
        bool _fieldAsymmetricMargins = false;
        ResourceIDs _fieldBaseTypeID = ResourceIDs.Undefined;
        bool _fieldIncompleteTrayDescription = false;
        double _fieldOverallHeight = 0;
        ReserveSpecies _fieldSpecies = ReserveSpecies.Undefined;

        PickUpPlaceY _fieldPickUpPlaceY = PickUpPlaceY.Undefined;

        int _fieldCycleTime = 0;
        int _fieldHeadWaitTime = 0;
        double _fieldSizeX = 0;
        double _fieldSizeY = 0;
        double _fieldOffsetZeroPointX = 0;
        double _fieldOffsetZeroPointY = 0;
        /// <summary>
        /// Defaults to true, unlike the other boolean flags here, which start false.
        /// </summary>
        bool _fieldConsiderComponentHeight = true;
        int _fieldDefaultFeederSpeedProfile = 0;

        PickUpPlaceX _fieldPickUpPlaceX = PickUpPlaceX.Normal;

        /// <summary>
        /// The N and M indexes of the first receptacle start at 1, not 0.
        /// </summary>
        int _fieldNIndexFirstReceptacle = 1;
        int _fieldMIndexFirstReceptacle = 1;

        /// <summary>
        /// Available feeder speed profiles.
        /// </summary>
        [Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Available feeder speed profiles/ wait times for this reserve type.")]
        [Obsolete("This property was removed in SIPLACE Pro V7.0 and will be removed in future versions of OIB")]
        public DictionaryProxy<int, int> FeederSpeedProfiles
        {
            // Returns the field itself, not a copy; it is null until OnLoadData has run once.
            get
            {
                return _fieldFeederSpeedProfiles;
            }
        }

        /// <summary>
        /// Assigns both size coordinates locally, with no channel call, and then registers this
        /// object through RequiresReloadOnRollback so the session knows it must reload it if the
        /// transaction is rolled back.
        /// </summary>
        void OnSetSizeBusinessRuleCheck(double dX, double dY)
        {
            _fieldSizeX = dX;
            _fieldSizeY = dY;
            SessionInstance.RequiresReloadOnRollback(this);
        }

        /// <summary>
        /// Same pattern as the size check: both offset coordinates are written locally together,
        /// then the object is registered with RequiresReloadOnRollback.
        /// </summary>
        void OnSetOffsetZeroPointBusinessRuleCheck(double dX, double dY)
        {
            _fieldOffsetZeroPointX = dX;
            _fieldOffsetZeroPointY = dY;
            SessionInstance.RequiresReloadOnRollback(this);
        }

        #region Overrides
        /// <summary>
        /// Called when [load data].
        /// </summary>
        /// <param name="dataObjectBase">The data object base.</param>
        protected override void OnLoadData(Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
        {
            // Casts first to the concrete data TrayReserveType, which throws InvalidCastException
            // for any other data object. It then views the result through the data IReserveType
            // interface, where FeederSpeedProfiles_CR is read.
            var trayReserveType = (Contracts.Data.Business.Interfaces.IReserveType)(Contracts.Data.Business.Objects.TrayReserveType)dataObjectBase;

            // First load: builds the proxy, wires its change events and fills it directly. Every
            // later load takes the else branch and reconciles instead.
            if (_fieldFeederSpeedProfiles == null)
            {
                _fieldFeederSpeedProfiles = new DictionaryProxy<int, int>(SessionInstance, this, AssociationId.TrayReserveType_m_spFeederSpeedProfiles, false, new List<bool> { false });
                // Subscribing here, inside the null check, keeps each handler attached once.
                // Subscribing on every load would send each later edit to the server several
                // times.
                _fieldFeederSpeedProfiles.DictionaryAdding += OnFeederSpeedProfilesAdding;
                _fieldFeederSpeedProfiles.DictionaryRemoving += OnFeederSpeedProfilesRemoving;
                _fieldFeederSpeedProfiles.DictionaryClearing += OnFeederSpeedProfilesClearing;

                // A null collection on first load leaves the newly created dictionary empty.
                if (trayReserveType.FeederSpeedProfiles_CR != null)
                {
                    // Each record's Key becomes the dictionary key, p.Value.Value the stored
                    // value, and p.Value.Key is passed as the third argument. For example, record
                    // {3, {7, 500}} adds key 3 with value 500 and 7.
                    foreach (var p in trayReserveType.FeederSpeedProfiles_CR)
                        _fieldFeederSpeedProfiles.AddInternal(p.Key, p.Value.Value, p.Value.Key);
                }
            }
            else
            {
                // On reload with a non-null collection, local entries are merged with the server's
                // records rather than rebuilt.
                if (trayReserveType.FeederSpeedProfiles_CR != null)
                {
                    // The keys to drop are worked out before the loop below changes the
                    // dictionary. The dictionary is passed by ref to the helper.
                    var itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<int, int, int, int>(ref _fieldFeederSpeedProfiles, trayReserveType.FeederSpeedProfiles_CR);

                    // Records are matched by key and version; an existing key whose record differs
                    // is replaced with the one the server sent.
                    foreach (var p in trayReserveType.FeederSpeedProfiles_CR)
                        if (!_fieldFeederSpeedProfiles.ContainsCollectionRecord(p.Key, p.Value.Key))
                        {
                            // Removing the old entry first keeps one record per key. For example,
                            // if key 3 is held locally with 7 and the server sends key 3 with 8,
                            // the record test fails, key 3 is found, removed, and re-added with 8.
                            if (_fieldFeederSpeedProfiles.ContainsKey(p.Key))
                                _fieldFeederSpeedProfiles.RemoveInternal(p.Key);
                            _fieldFeederSpeedProfiles.AddInternal(p.Key, p.Value.Value, p.Value.Key);
                        }

                    // Deletions run only after the merge, using the list computed before it.
                    foreach (var item in itemsToBeRemoved)
                        _fieldFeederSpeedProfiles.RemoveInternal(item);
                }
                else
                    _fieldFeederSpeedProfiles.ClearInternal();
            }
        }
        /// <summary>
        /// Raised by the dictionary proxy when an entry is added. It sends the key and value, cast
        /// to int, to FeederSpeedProfilesAdd2 for this OID and returns the integer the server gives
        /// back. A non-int key or value throws InvalidCastException at the cast.
        /// </summary>
        [Obsolete]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #pragma warning disable 612
        int OnFeederSpeedProfilesAdding(object sender, DictionaryChangeArgs args)
        {
            // The -1 is overwritten on every path that reaches the return. If the channel call
            // throws, the exception leaves the method before Commit and before the return.
            var id = -1;
            
            // Each edit gets its own transaction scope, so an add is committed on its own, apart
            // from any other change.
            using (var scope = new TransactionScope(SessionInstance))
            {
                id = GetChannel().FeederSpeedProfilesAdd2(OID, (int)args.Key, (int)args.Value);
                scope.Commit();
            }

            return id;
        }
        #pragma warning restore 612
        /// <summary>
        /// Forwards a removal to the server with only the key. The server returns nothing here, so
        /// the handler always returns -1.
        /// </summary>
        [Obsolete]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #pragma warning disable 612
        int OnFeederSpeedProfilesRemoving(object sender, DictionaryChangeArgs args)
        {
            using (var scope = new TransactionScope(SessionInstance))
            {
                // Only the key is sent; the value in args is not used for removal.
                GetChannel().FeederSpeedProfilesRemove(OID, (int)args.Key);
                scope.Commit();
            }
            return -1;
        }
        #pragma warning restore 612
        /// <summary>
        /// Forwards a clear of all profiles for this OID to the server and always returns -1.
        /// </summary>
        [Obsolete]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #pragma warning disable 612
        int OnFeederSpeedProfilesClearing(object sender, DictionaryChangeArgs args)
        {
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().FeederSpeedProfilesClear(OID);
                scope.Commit();
            }
            return -1;
        }
        #pragma warning restore 612

        /// <summary>
        /// Converts to feedertype.
        /// </summary>
        /// <returns></returns>
        public IFeederType ToFeederType() => DefaultFeederType;
        #endregion
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor that creates a new instance of the class with default values in the <see cref="RootFolder"/>.
        /// In non default Session usages (regular cases) use <see cref="TrayReserveType(Architecture.Objects.Session)"/> instead.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserveType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserveType()
        {
            // Does not pass a session to the base constructor, so SessionInstance here is whatever
            // the base's parameterless construction supplies.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                // The counter is not advanced in the loop header. Only ForceCheckAlive and
                // HandleCommunicationError receive it by ref and can move it toward
                // MaxNumberOfRetryAttempts; a successful creation leaves through break.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {

                        // While the service is not marked alive and the session is not
                        // initializing, an iteration only probes liveness. The object is created
                        // on a later pass.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            // No folder was given, so the server object is created in the
                            // session's temp folder for the TrayReserveType server type.
                            int nidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.TrayReserveType).OID;

                            // The server creates the object and returns its data, which is loaded
                            // into this proxy.
                            LoadData(GetChannel().CreateFromFolder(nidTempFolder));

                            // A completed round trip marks the service alive, so later
                            // constructors skip the liveness probe.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // WCF communication failures go to the helper together with the counter,
                        // and the loop then tries again.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        // Socket failures take the same retry path as communication failures.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged as critical and rethrown. It leaves both
                        // the loop and the using block without reaching Commit.
                        Logger.DoLog("TrayReserveType(): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                // Reached either after a successful break or when the counter has run past the
                // retry limit.
                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class in the specified parentfolder.
        /// </summary>
        /// <param name="folder">ParentFolder for this tray</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserveTypeProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserveType(Folder folder)
        {
            // Same retry and commit pattern as the parameterless constructor, but the object is
            // created under the given folder's OID.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            // A null folder throws NullReferenceException here. The general catch
                            // logs it and rethrows it.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class and asigns the specified name and usertext.
        /// </summary>
        /// <param name="strName">Name of new tray</param>
        /// <param name="strUserText">UserText of new tray</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserveType(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserveType(string strName, string strUserText)
        {
            // Same retry pattern; the name and user text are sent to the server along with the
            // temp folder OID.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            int nidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.TrayReserveType).OID;
                            // The server applies the name and user text at creation, so no
                            // separate update is needed afterwards.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nidTempFolder, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(string strName,string strUserText): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class using the specified name and usertext in the specified parentfolder.
        /// </summary>
        /// <param name="folder">ParentFolder for this tray</param>
        /// <param name="strName">Name of new tray</param>
        /// <param name="strUserText">UserText of new tray</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserveType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserveType(Folder folder, string strName, string strUserText)
        {
            // Same retry pattern, combining an explicit parent folder with the name and user text.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class and asigns the specified name in the specified parentfolder.
        /// </summary>
        /// <param name="folder">ParentFolder for this tray</param>
        /// <param name="strName">Name of new tray</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserveType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserveType(Folder folder, string strName)
        {
            // Same retry pattern, creating the object under the folder with only a name. The user
            // text is left to whatever the server sets.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            // CreateFromFolderWithName takes the name without user text.
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class with default values in the specified session.
        /// Use this constructor instead of <see cref="TrayReserveType()"/> if you want to connect more than just 1 SPI adapter (In default cases, you can use <see cref="TrayReserveType()"/> )
        /// </summary>
        public TrayReserveType(Session session)
            : base(session)
        {
            // base(session) runs before the body, so the TransactionScope and every
            // SessionInstance use below refer to the supplied session.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            // Temp folder lookup is per session, so objects created through
                            // different sessions land in each session's own temp folder.
                            int nidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.TrayReserveType).OID;

                            LoadData(GetChannel().CreateFromFolder(nidTempFolder));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class in the specified parentfolder.
        /// Use this constructor instead of <see cref="TrayReserveType(ProxyBiz.Folder)"/> if you want to connect more than just 1 SPI adapter (In default cases, you can use <see cref="TrayReserveType(ProxyBiz.Folder)"/>)
        /// </summary>
        /// <param name="folder">ParentFolder for this tray</param>
        /// <param name="session"><see cref="OIBProxyArchitecture.Session"/> representing the current connection to the SPI adapter </param>
        public TrayReserveType(Folder folder, Session session)
            : base(session)
        {
            // Session-bound counterpart of the folder constructor; the retry loop and commit rules
            // are the same.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            // folder.OID is read on each attempt, so a null folder fails on the
                            // first creating pass and is rethrown after logging.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class and asigns the specified name and usertext.
        /// Use this constructor instead of <see cref="TrayReserveType(string,string)"/> if you want to connect more than just 1 SPI adapter (In default cases, you can use <see cref="TrayReserveType(string,string)"/>)
        /// </summary>
        /// <param name="strName">Name of new tray</param>
        /// <param name="strUserText">UserText of new tray</param>
        /// <param name="session"><see cref="OIBProxyArchitecture.Session"/> representing the current connection to the SPI adapter </param>
        public TrayReserveType(string strName, string strUserText, Session session)
            : base(session)
        {
            // Session-bound counterpart of the name and user text constructor, creating in that
            // session's temp folder.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            int nidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.TrayReserveType).OID;
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nidTempFolder, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class using the specified name and usertext in the specified parentfolder.
        /// Use this constructor instead of <see cref="TrayReserveType(ProxyBiz.Folder, string,string)"/> if you want to connect more than just 1 SPI adapter (In default cases, you can use <see cref="TrayReserveType(ProxyBiz.Folder, string,string)"/>)
        /// </summary>
        /// <param name="folder">ParentFolder for this tray</param>
        /// <param name="strName">Name of new tray</param>
        /// <param name="strUserText">UserText of new tray</param>
        /// <param name="session"><see cref="OIBProxyArchitecture.Session"/> representing the current connection to the SPI adapter </param>
        public TrayReserveType(Folder folder, string strName, string strUserText, Session session)
            : base(session)
        {
            // Session-bound counterpart of the folder, name and user text constructor.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates a new instance of the class and asigns the specified name in the specified parentfolder.
        /// Use this constructor instead of <see cref="TrayReserveType(ProxyBiz.Folder,string)"/> if you want to connect more than just 1 SPI adapter (In default cases, you can use <see cref="TrayReserveType(ProxyBiz.Folder,string)"/>)
        /// </summary>
        /// <param name="folder">ParentFolder for this tray</param>
        /// <param name="strName">Name of new tray</param>
        /// <param name="session"><see cref="OIBProxyArchitecture.Session"/> representing the current connection to the SPI adapter </param>
        public TrayReserveType(Folder folder, string strName, Session session)
            : base(session)
        {
            // Session-bound counterpart of the folder and name constructor.
            using (TransactionScope oTransactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                oTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Loads an existing server object by its OID. Unlike the public constructors, it opens no
        /// transaction scope and runs no retry loop here.
        /// </summary>
        internal TrayReserveType(int nOid, Session session)
            : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Loads an existing server object by its path string, again without a local scope or retry
        /// loop.
        /// </summary>
        internal TrayReserveType(string strPath, Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Fills the proxy straight from a data contract already in hand, with no creation call to
        /// the server.
        /// </summary>
        internal TrayReserveType(Contracts.Data.Business.Objects.TrayReserveType data, Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the named data object is not a tray reserve
        /// type.
        /// </summary>
        internal TrayReserveType(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            LoadData((Contracts.Data.Business.Objects.TrayReserveType)data);
        }
        #endregion

        /// <summary>
        /// Deserialization does not run a constructor, so the session has to be attached here
        /// before anything else uses it.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Takes the session from the static InitializingSessionForDeserialization instead of
            // any session stored in the serialized data.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put in the session's static object cache, and only when a
            // session was actually attached.
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticObject(OID, this);
            #pragma warning disable 612
            // Parents are restored after the session is set. The call is marked obsolete, so
            // warning 612 is suppressed around it.
            SetParentsAfterDeserialization();
            #pragma warning restore 612
        }
    }
}
