using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    // Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableType is our corresponding Server-Side Versioned DataContract

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using Data=Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using Service=Cyretix.As.Oib.SiplacePro.Contracts.Service;
    /// <summary>
    /// Serializable lets the runtime formatter copy every field, the three collection proxies
    /// included; once the whole graph is restored, the formatter calls
    /// IDeserializationCallback.OnDeserialization below, which reattaches the session and cache
    /// entry.
    /// </summary>
    [Serializable()] 
    public sealed class TableType : StaticObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        /// <summary>
        /// Null until LoadData runs. Each LoadData call then replaces it with a freshly built list,
        /// so a caller holding the old list keeps a detached copy.
        /// </summary>
        private ListProxy<TableLocation>                           _fieldTableLocations; 
        /// <summary>
        /// Keyed by the int keys sent by the service. Like the other two collections, it is rebuilt
        /// on every LoadData and is null on an instance made by the public constructor.
        /// </summary>
        private DictionaryProxy<int, Point3d>                      _fieldDrawPoints; 
        /// <summary>
        /// The keys reach the proxy as plain ints in data.AllowedFeederTypes_Int and are cast to
        /// ResourceIDs while loading. Any int casts, even one with no named member.
        /// </summary>
        private DictionaryProxy<ResourceIDs, StartEndTrackArea>    _fieldAllowedFeederTypes; 
        /// <summary>
        /// The initial value 31 matches the DefaultValue(31) on PinWidth. It only survives on an
        /// instance built by the public constructor, because LoadData overwrites every scalar
        /// field.
        /// </summary>
        private double                                             _fieldPinWidth = 31;
        /// <summary>
        /// The initial value 6 matches DefaultValue(6) on DefaultFeederTracks. LoadData replaces it
        /// with the server value.
        /// </summary>
        private int                                                _fieldDefaultFeederTracks = 6;
        private int                                                _fieldTrackCount = 0;
        /// <summary>
        /// Inside class TableType, the simple name TableType means this class, so the enum of the
        /// same name in Business.Types has to be written with its global:: qualified name.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.TableType                           _fieldID = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.TableType.Undefined;
        private double                                             _fieldSizeX = 0;
        private double                                             _fieldSizeY = 0;
        private double                                             _fieldSizeZ = 0;
        private double                                             _fieldOffsetZeroPointX = 0;
        private double                                             _fieldOffsetZeroPointY = 0;
        private double                                             _fieldOffsetZeroPointZ = 0;
        private double                                             _fieldOffsetPinOneX = 0;
        private double                                             _fieldOffsetPinOneY = 0;
        /// <summary>
        /// Standard matches the DefaultValue on SupportedFeederGeneration. LoadData overwrites it
        /// with a cast from data.SupportedFeederGeneration_Int.
        /// </summary>
        private Business.Types.FeederGeneration                    _fieldSupportedFeederGeneration = Business.Types.FeederGeneration.Standard;
        /// <summary>
        /// Undefined matches the DefaultValue on BaseTypeID. LoadData replaces it with a cast from
        /// data.BaseTypeID_Int.
        /// </summary>
        private Business.Types.ResourceIDs                         _fieldBaseTypeID = Business.Types.ResourceIDs.Undefined;
        private int                                                _fieldStationDeviceId = 0;
        private bool                                               _fieldSupportsSplitTableMode = false;
        /// <summary>
        /// The initial value 1 matches DefaultValue(1) on MinimumFeederTrackStep. It is the only
        /// int field here, besides DefaultFeederTracks, whose initial value is not 0.
        /// </summary>
        private int                                                _fieldMinimumFeederTrackStep = 1;
        private int                                                _fieldTrackPinOffset = 0;
        private double                                             _fieldOffsetPinToTrackEdge = 0;
        private bool                                               _fieldFixedAssembled = false;
        #endregion //Fields

        #region Constructor/Destructor
        /// <summary>
        /// Takes no session and loads nothing. IsLoaded is set true at once, so the scalars keep
        /// their initializer values and the three collection properties return null.
        /// </summary>
        public TableType()
        {
            IsLoaded = true;
        }

        /// <summary>
        /// The base constructor receives the session before the body runs. Load then fetches the
        /// data contract for nOid through the channel, under the session's retry limit.
        /// </summary>
        internal TableType(int nOid, Session session) : base(session)
        {
            Load(nOid);
        }
        /// <summary>
        /// Fetches by path instead of OID. Load(string) calls the service on every pass without
        /// first checking whether the service is alive.
        /// </summary>
        internal TableType(string strPath, Session session) : base(session)
        {
            Load(strPath);
        }
        /// <summary>
        /// Builds the proxy straight from a data contract that is already at hand, so no remote
        /// call is made here.
        /// </summary>
        internal TableType(Data.Business.Objects.TableType data, Session session) : base(session)
        {
            LoadData(data);
        }
        /// <summary>
        /// The explicit cast throws InvalidCastException when data is some other NamedObjectBase
        /// subtype. A null passes the cast, but LoadData then reads data.OID for its log line and
        /// throws NullReferenceException.
        /// </summary>
        internal TableType(Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            LoadData((Data.Business.Objects.TableType) data);
        }
        #endregion //Constructor/Destructor

        #region Public Methods
        #region Reload
        /// <summary>
        /// Fetches this object's data again by its current OID and hands it to LoadData. It uses
        /// the same retry loop as Load(int) but leaves the loop with break instead of return.
        /// </summary>
        public override void Reload()
        {
            // The counter is passed by ref to both helpers so they can change it. Nothing else in
            // this loop increments it, so the loop advances only through them or through a
            // successful call.
            int retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The service is called only while the session reports it alive or is still
                    // initializing. Otherwise ForceCheckAlive is asked to probe it, and the loop
                    // tries again.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    }
                    else
                    {
                        // LoadData applies the fetched values only when its guard lets it through.
                        // An instance that is already loaded and flagged as a resource object
                        // keeps its current values even after this fetch.
                        Data.Business.Objects.TableType dataObject = GetChannel().LoadNi(OID);
                        LoadData(dataObject);
                        // A successful call marks the service alive, so later calls on any proxy
                        // of this session skip the alive probe.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    // Communication and socket failures go to the helper with the counter by ref,
                    // and the loop continues unless the helper throws.
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any other exception is logged as Fatal and rethrown, which ends the retry
                    // loop at once.
                    Logger.DoLog("TableType.Reload(): Got exception!", Logger.LogLevel.Fatal, ex);
                    throw;
                }
            }
        }
        #endregion //Reload
        #endregion //Public Methods


        #region Public Properties
        /// <summary>
        /// Filled by LoadData from data.TableLocations. It is never null after a load, even when
        /// the contract sends no list, because an empty ListProxy is created first.
        /// </summary>
        [Documentation("Read only.  Link to collection of TableLocations.  Required for backward-compatability with the Line Computer.Note: TableLocations are not related to StationLocation or Location objects.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("TableLocation", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
        [PropertyStereoType(PropertyType.Collection)]
        public  ListProxy<TableLocation>                            TableLocations
        {
            get
            {
                return _fieldTableLocations;
            }
        }

        /// <summary>
        /// A cached copy set from data.PinWidth in LoadData. No remote call is made when this is
        /// read.
        /// </summary>
        [DefaultValue(31)]
        [Documentation("Read only.  Distance between two feeder-mounting pins (mm) on a table.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              PinWidth
        {
            get
            {
                return _fieldPinWidth;
            }
        }

        [DefaultValue(6)]
        [Documentation("Read only.  Track distance between pins (default feeder width in tracks -- not mm's)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int                                 DefaultFeederTracks
        {
            get
            {
                return _fieldDefaultFeederTracks;
            }
        }

        /// <summary>
        /// Copied from data.TrackCount during LoadData. The getter reads the cached field only.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Read only. Number of tracks that the feeder will occupy.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int                                 TrackCount
        {
            get
            {
                return _fieldTrackCount;
            }
        }

        /// <summary>
        /// Set in LoadData by casting data.ID_Int to the Business.Types enum. A number with no
        /// named member is kept as is.
        /// </summary>
        [DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.TableType.Undefined)]
        [Documentation("Read-only.  Identifies type equipment for download purposes.  For internal use.")]
        [Model(true)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.TableType ID
        {
            get
            {
                return _fieldID;
            }
        }

        /// <summary>
        /// A cached value from LoadData. GetSize asks the server for the size separately and does
        /// not write its result back into this field.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("X dimension of an object (in mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              SizeX
        {
            get
            {
                return _fieldSizeX;
            }
        }

        /// <summary>
        /// Loaded from data.SizeY, next to SizeX and SizeZ. GetSize returns a live server value
        /// instead of this cached one.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("The overall y dimension of the clear (e.g., not filled with solder paste) area of the stencil aperture. Default: 0.0")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              SizeY
        {
            get
            {
                return _fieldSizeY;
            }
        }

        [DefaultValue(0)]
        [Documentation("Read only. Z dimensions (height) of an object.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              SizeZ
        {
            get
            {
                return _fieldSizeZ;
            }
        }

        /// <summary>
        /// A cached value from LoadData. GetOffsetZeroPoint fetches the three offsets from the
        /// service on each call and leaves these fields unchanged.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              OffsetZeroPointX
        {
            get
            {
                return _fieldOffsetZeroPointX;
            }
        }

        [DefaultValue(0)]
        [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              OffsetZeroPointY
        {
            get
            {
                return _fieldOffsetZeroPointY;
            }
        }

        [DefaultValue(0)]
        [Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              OffsetZeroPointZ
        {
            get
            {
                return _fieldOffsetZeroPointZ;
            }
        }

        /// <summary>
        /// Rebuilt in LoadData from data.DrawPoints, and never null after a load. Each value proxy
        /// comes from ObjectInstanceHelper.GetOrCreateNonserver.
        /// </summary>
        [Documentation("Read only.  Additional drawing points to display referenced object in SIPLACE Pro Desk.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public  DictionaryProxy<int, Point3d>                       DrawPoints
        {
            get
            {
                return _fieldDrawPoints;
            }
        }

        /// <summary>
        /// Built in LoadData from data.AllowedFeederTypes_Int, whose int keys are cast to
        /// ResourceIDs. IsFeederTypeAllowed asks the server and does not consult this cached
        /// dictionary.
        /// </summary>
        [Documentation("Read only.  List of allowable Feeder Types")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ResourceIDs", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [CollectionType("StartEndTrackArea", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
        [PropertyStereoType(PropertyType.Collection)]
        public  DictionaryProxy<ResourceIDs, StartEndTrackArea>     AllowedFeederTypes
        {
            get
            {
                return _fieldAllowedFeederTypes;
            }
        }

        [DefaultValue(0)]
        [Documentation("Offset of the first pin of the track area relative to the table origin.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              OffsetPinOneX
        {
            get
            {
                return _fieldOffsetPinOneX;
            }
        }

        [DefaultValue(0)]
        [Documentation("Offset of the first pin of the track area relative to the table origin.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              OffsetPinOneY
        {
            get
            {
                return _fieldOffsetPinOneY;
            }
        }

        /// <summary>
        /// Read from data.SupportedFeederGeneration_Int through an enum cast in LoadData.
        /// </summary>
        [DefaultValue(FeederGeneration.Standard)]
        [Documentation("Read-only.  Feeder generation")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration SupportedFeederGeneration
        {
            get
            {
                return _fieldSupportedFeederGeneration;
            }
        }

        [DefaultValue(ResourceIDs.Undefined)]
        [Documentation("BaseTypeID")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs BaseTypeID
        {
            get
            {
                return _fieldBaseTypeID;
            }
        }

        [DefaultValue(0)]
        [Documentation("The device Id of the table, that is used on the station software")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int                                 StationDeviceId
        {
            get
            {
                return _fieldStationDeviceId;
            }
        }

        [DefaultValue(false)]
        [Documentation("Determines whether the split table mode can be selected for this table type.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool                                SupportsSplitTableMode
        {
            get
            {
                return _fieldSupportsSplitTableMode;
            }
        }

        /// <summary>
        /// A cached value from LoadData. GetEffectiveTrackStep asks the server for the step that
        /// applies to a given feeder type.
        /// </summary>
        [DefaultValue(1)]
        [Documentation("The minimum amount of tracks a feeder can be shifted between two tracks, in case the feeder supports a trackstep. This means the amount of tracks where a new feeder can be setup. On X-Tables this is usually 1 track, on the DX Tables this are 2 tracks and on the S-Table this are 3 tracks..")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int                                 MinimumFeederTrackStep
        {
            get
            {
                return _fieldMinimumFeederTrackStep;
            }
        }

        /// <summary>
        /// Copied from data.TrackPinOffset. It is not part of any server-side computation shown in
        /// this class.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("The offset of the feeder pin in track count. S-Table 3, X-Table 0, Manual X-Table 1.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int                                 TrackPinOffset
        {
            get
            {
                return _fieldTrackPinOffset;
            }
        }

        [DefaultValue(0)]
        [Documentation("Read only.   Distance between the feeder pin and the left track outline in millimeters.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double                              OffsetPinToTrackEdge
        {
            get
            {
                return _fieldOffsetPinToTrackEdge;
            }
        }

        [DefaultValue(false)]
        [Documentation("Determines if the table is a fixed assembled one or a removable one like a change over table.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool                                FixedAssembled
        {
            get
            {
                return _fieldFixedAssembled;
            }
        }

        #endregion //Public Properties

        #region Business Rule Checks
        /// <summary>
        /// Returns the track number from the service unchanged. PinToTrack routes its result
        /// through here after the transaction commits, so the value callers receive is whatever
        /// this returns.
        /// </summary>
        private static int OnPinToTrackBusinessRuleCheck(int nPinOutput, int nPinInput)
        {
            return nPinOutput;
        }

        /// <summary>
        /// Returns the server's effective track step as is. GetEffectiveTrackStep passes its
        /// committed result through this hook before returning.
        /// </summary>
        private static int OnGetEffectiveTrackStepBusinessRuleCheck(int nTrackStepOut, IFeederType feederType)
        {
            return nTrackStepOut;
        }
        #endregion //Business Rule Checks

        #region Method Function Helpers
        #region GetSize
        /// <summary>
        /// Asks the service for the table's X, Y and Z size by OID inside a TransactionScope. The
        /// cached SizeX, SizeY and SizeZ fields are not touched.
        /// </summary>
        public void GetSize(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                // The remote call writes into these locals. The out parameters are zeroed here and
                // copied from the locals only after the loop, so a caller always receives defined
                // values on a normal return.
                double dX = 0;
                double dY = 0;
                double dZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                // The scope is created for this session and committed only at the end of the
                // normal path. Any exception leaves it through Dispose without reaching Commit.
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // The same alive gate as in Reload: probe the service when it is known
                            // dead and the session is not initializing, otherwise call it.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {
                                // The channel is requested again on each pass, so a retry after a
                                // communication error goes through GetChannel once more.
                                GetChannel().GetSize(OID, out dX, out dY, out dZ);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // Only communication and socket errors are retried. Other exceptions
                            // skip the loop and the commit and reach the outer catch.
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    // When the loop ends because retryAttempts reached the session limit without a
                    // successful call, dX, dY and dZ are still 0, and those zeros are what the
                    // caller receives.
                    pdX = dX;
                    pdY = dY;
                    pdZ = dZ;
                    
                    // This is reached after either a successful call or an exhausted retry count.
                    // Both paths commit.
                    ts.Commit();
                }

            }
            catch (Exception ex)
            {
                // The outer catch also covers failures while creating the TransactionScope.
                // Everything is logged as Fatal and rethrown unchanged.
                Logger.DoLog("TableType.GetSize(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //GetSize

        #region GetOffsetZeroPoint
        /// <summary>
        /// Same pattern as GetSize, for the X, Y and Z zero-point offsets of this OID. It returns
        /// live server values and leaves the cached OffsetZeroPoint fields as they are.
        /// </summary>
        public void GetOffsetZeroPoint(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double dX = 0;
                double dY = 0;
                double dZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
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
                                // Writes into the locals dX, dY and dZ, which are copied to the
                                // out parameters after the loop, or left at 0 if no call
                                // succeeded.
                                GetChannel().GetOffsetZeroPoint(OID, out dX, out dY, out dZ);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    pdX = dX;
                    pdY = dY;
                    pdZ = dZ;
                    
                    ts.Commit();
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //GetOffsetZeroPoint

        #region GetTrackWidth
        /// <summary>
        /// Returns the track width computed by the service for this OID. No cached field holds it,
        /// and the result is 0 if every retry fails without throwing.
        /// </summary>
        public double GetTrackWidth()
        {
            try
            {
                double dTrackWidth = 0;
                double RetURL = 0;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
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
                                // The service result is held in RetURL, then copied to dTrackWidth
                                // after the loop; dTrackWidth is what the method returns.
                                RetURL = GetChannel().GetTrackWidth(OID);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    dTrackWidth = RetURL;
                    
                    ts.Commit();
                }

                return dTrackWidth;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.GetTrackWidth(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //GetTrackWidth

        #region GetNearestPin
        /// <summary>
        /// Asks the service for the pin nearest to lStartTrack. Its bool result is returned, and
        /// the pin number comes back in plNearestPin.
        /// </summary>
        public bool GetNearestPin(int lStartTrack, out int plNearestPin)
        {
            try
            {
                int RetStartTrack = lStartTrack;
                int RetNearestPin = 0;
                // Assigning the out parameter early means it holds 0 on every normal return. If
                // retries run out, the method returns false with plNearestPin 0.
                plNearestPin = 0;
                bool RetURL = false;
                bool RetGetNearestPin = false;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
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
                                // The service writes the pin into the local RetNearestPin. It
                                // reaches plNearestPin only after the loop.
                                RetGetNearestPin = GetChannel().GetNearestPin(OID, RetStartTrack, out RetNearestPin);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    plNearestPin = RetNearestPin;
                    RetURL = RetGetNearestPin;
                    
                    ts.Commit();
                }

                return RetURL;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.GetNearestPin(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //GetNearestPin

        #region PinToTrack
        /// <summary>
        /// Converts a pin number to a track number on the server. The committed result then passes
        /// through OnPinToTrackBusinessRuleCheck with the original pin number.
        /// </summary>
        public int PinToTrack(int lPinNumber)
        {
            try
            {
                int RetLPinNumber = lPinNumber;
                int RetURL = 0;
                int RetPinToTrack = 0;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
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
                                RetPinToTrack = GetChannel().PinToTrack(OID, RetLPinNumber);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    RetURL = RetPinToTrack;
                    
                    ts.Commit();
                }


                // The hook runs outside the TransactionScope, after Commit, and still inside the
                // outer try, so an exception here is logged as a PinToTrack failure.
                RetURL = OnPinToTrackBusinessRuleCheck(RetURL, lPinNumber);


                return RetURL;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.PinToTrack(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //PinToTrack

        #region AcceptStartTrack
        /// <summary>
        /// Asks the server whether the given feeder type may start at lStartTrack on this table.
        /// Only the feeder type's OID is sent.
        /// </summary>
        public bool AcceptStartTrack(IFeederType pFeederType, int lStartTrack)
        {
            try
            {
                // The OID is read before any transaction starts. A null pFeederType throws
                // NullReferenceException here, which the outer catch logs and rethrows.
                int RetfeederTypeOID = pFeederType.OID;
                int RetStartTrack = lStartTrack;
                bool RetURL = false;
                bool RetAcceptStartTrack = false;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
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
                                // Sends this table's OID, the feeder type OID and the start track.
                                // The bool stays false if no call succeeds before the retry limit.
                                RetAcceptStartTrack = GetChannel().AcceptStartTrack(OID, RetfeederTypeOID, RetStartTrack);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    RetURL = RetAcceptStartTrack;
                    
                    ts.Commit();
                }

                return RetURL;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.AcceptStartTrack(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //AcceptStartTrack

        #region GetEffectiveTrackStep
        /// <summary>
        /// Gets the track step the server computes for this table and feeder type, then passes it
        /// through OnGetEffectiveTrackStepBusinessRuleCheck with the original IFeederType.
        /// </summary>
        public int GetEffectiveTrackStep(IFeederType feederType)
        {
            try
            {
                // A null feederType fails here with NullReferenceException, before the scope or
                // channel is touched.
                int RetfeederTypeOID = feederType.OID;
                int RetURL = 0;
                int RetGetEffectiveTrackStep = 0;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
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
                                RetGetEffectiveTrackStep = GetChannel().GetEffectiveTrackStep(OID, RetfeederTypeOID);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    RetURL = RetGetEffectiveTrackStep;
                    
                    ts.Commit();
                }


                // Runs after the transaction has committed. When retries were exhausted, the value
                // passed in is 0.
                RetURL = OnGetEffectiveTrackStepBusinessRuleCheck(RetURL, feederType);


                return RetURL;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.GetEffectiveTrackStep(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //GetEffectiveTrackStep

        #region IsFeederTypeAllowed
        /// <summary>
        /// Asks the service whether a feeder type is allowed on this table. The cached
        /// AllowedFeederTypes dictionary is not used, so the answer reflects the server at call
        /// time.
        /// </summary>
        public bool IsFeederTypeAllowed(IFeederType feederType)
        {
            try
            {
                // Reading OID on a null feederType throws NullReferenceException, which is logged
                // as Fatal and rethrown by the catch below.
                int RetfeederTypeOID = feederType.OID;
                bool RetURL = false;
                bool RetIsFeederTypeAllowed = false;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope ts = new TransactionScope(SessionInstance))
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
                                RetIsFeederTypeAllowed = GetChannel().IsFeederTypeAllowed(OID, RetfeederTypeOID);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                        }

                    }


                    RetURL = RetIsFeederTypeAllowed;
                    
                    ts.Commit();
                }

                return RetURL;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.IsFeederTypeAllowed(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion //IsFeederTypeAllowed
        #endregion //Method Function Helpers
        #region Additional Custom Methods

        #region GetChannel
        /// <summary>
        /// Every remote call in this class gets its channel here, by the contract name and the
        /// current session. Calls inside the retry loops request it again on each pass.
        /// </summary>
        private Service.Business.Objects.ITableType GetChannel()
        {
            return SessionManager.GetChannel<Service.Business.Objects.ITableType>("ITableType", SessionInstance);
        }
        #endregion //GetChannel

        #region GetProxy
        /// <summary>
        /// An explicit interface member, reachable only through IProxy. It hands out the same
        /// channel that GetChannel returns.
        /// </summary>
        object IProxy.GetProxy()
        {
            return this.GetChannel();
        }
        #endregion //GetProxy
        #region FindObject

        #region Overridable Methods
        /// <summary>
        /// Wraps InternalFindObject with logging. The start line is written only when debug is
        /// enabled, but the outcome line in finally is always written.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                // Placeholder {0} is the OID and {1} is this object's ToString text.
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.FindObject(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
            finally
            {
                // Also runs when InternalFindObject throws. foundObject is then still null, so the
                // log says no object was found before the exception propagates.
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
        #endregion

        #endregion

        #region FindObjectDeep

        #region Overridable Methods
        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep, which also searches the three
        /// collections. Its finally block behaves like FindObject's, including on exceptions.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.FindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, ex);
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
        #endregion

        #endregion

        #region GetChildServerObjects

        #region Overridable Methods
        /// <summary>
        /// Validates the dictionary and then delegates to InternalGetChildServerObjects, which adds
        /// nothing for this type. The logged count is therefore whatever the dictionary already
        /// held.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before any logging, because the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }
            try
            {
                InternalGetChildServerObjects (bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
            finally
            {
                // Logged on both success and failure, whether or not debug logging is enabled.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }
        #endregion

        #endregion

        #region GetChildSubObjects

        #region Overridable Methods
        /// <summary>
        /// Rejects a null list, then delegates to InternalGetChildSubObjects, which leaves the list
        /// as it was.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion

        #endregion

        #region FindServerObject

        #region Overridable Methods
        /// <summary>
        /// Wraps InternalFindServerObject. Unlike InternalFindObjectDeep, that method does not
        /// compare the collections' own OIDs.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }
            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.FindServerObject(): Got exception!", Logger.LogLevel.Fatal, ex);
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
        #endregion

        #endregion

        #region IsReferencedInHierarchy

        #region Overridable Methods
        /// <summary>
        /// Returns whether nOid is this object, one of its collections, or something inside them.
        /// The result is logged in finally, where a thrown exception shows up as false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool returnValue = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }
            try
            {
                returnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, ToString());
            }
            return returnValue;

        }

        #endregion
        #endregion
        #region Undo

        /// <summary>
        /// Only operation[0] is used. The matched field and the undo entry trade values, so
        /// applying the same operation twice returns the field to where it started.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // The UndoProperty is kept so its Value can be overwritten with the displaced value at
            // the end.
            UndoProperty undo = operation[0];
            PropertyId id = undo.Id;
            object revert = undo.Value;

            switch (id)
            {
                case PropertyId.TableType_PinWidth:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldPinWidth + "] Orig Value = [" + revert + "].", "Undo");
                        // Example: _fieldPinWidth is 31 and revert holds a boxed 40. After this
                        // line the field is 40 and revert holds 31, which is written back to
                        // undo.Value. The unboxing cast throws InvalidCastException if the boxed
                        // value is not a double.
                        object tempValue = this._fieldPinWidth; this._fieldPinWidth = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_DefaultFeederTracks:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldDefaultFeederTracks + "] Orig Value = [" + revert + "].", "Undo");
                        // Same swap for an int field. A boxed long or double in revert would make
                        // this unboxing cast throw.
                        object tempValue = this._fieldDefaultFeederTracks; this._fieldDefaultFeederTracks = (int) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_TrackCount:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldTrackCount + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldTrackCount; this._fieldTrackCount = (int) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_ID:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldID + "] Orig Value = [" + revert + "].", "Undo");
                        // The boxed value must be the Business.Types.TableType enum, or its
                        // underlying int type, for this unboxing cast to succeed.
                        object tempValue = this._fieldID; this._fieldID = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.TableType) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_SizeX:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeX + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldSizeX; this._fieldSizeX = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_SizeY:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeY + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldSizeY; this._fieldSizeY = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_SizeZ:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeZ + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldSizeZ; this._fieldSizeZ = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_OffsetZeroPointX:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldOffsetZeroPointX; this._fieldOffsetZeroPointX = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_OffsetZeroPointY:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldOffsetZeroPointY; this._fieldOffsetZeroPointY = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_OffsetZeroPointZ:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetZeroPointZ + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldOffsetZeroPointZ; this._fieldOffsetZeroPointZ = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_OffsetPinOneX:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetPinOneX + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldOffsetPinOneX; this._fieldOffsetPinOneX = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_OffsetPinOneY:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetPinOneY + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldOffsetPinOneY; this._fieldOffsetPinOneY = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_SupportedFeederGeneration:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldSupportedFeederGeneration + "] Orig Value = [" + revert + "].", "Undo");
                        // Unboxed to the FeederGeneration enum. The displaced value is boxed into
                        // tempValue and becomes the new undo value.
                        object tempValue = this._fieldSupportedFeederGeneration; this._fieldSupportedFeederGeneration = (Business.Types.FeederGeneration) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_BaseTypeID:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldBaseTypeID; this._fieldBaseTypeID = (Business.Types.ResourceIDs) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_StationDeviceId:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldStationDeviceId + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldStationDeviceId; this._fieldStationDeviceId = (int) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_SupportsSplitTableMode:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldSupportsSplitTableMode + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldSupportsSplitTableMode; this._fieldSupportsSplitTableMode = (bool) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_MinimumFeederTrackStep:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldMinimumFeederTrackStep + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldMinimumFeederTrackStep; this._fieldMinimumFeederTrackStep = (int) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_TrackPinOffset:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldTrackPinOffset + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldTrackPinOffset; this._fieldTrackPinOffset = (int) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_OffsetPinToTrackEdge:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetPinToTrackEdge + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldOffsetPinToTrackEdge; this._fieldOffsetPinToTrackEdge = (double) revert; revert = tempValue;
                        break;
                    }
                case PropertyId.TableType_FixedAssembled:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldFixedAssembled + "] Orig Value = [" + revert + "].", "Undo");
                        object tempValue = this._fieldFixedAssembled; this._fieldFixedAssembled = (bool) revert; revert = tempValue;
                        break;
                    }
                // Any PropertyId not listed above, including ones for the collection properties,
                // is handed to OnCustomUndo. Whatever it returns is stored back as the undo value.
                default:
                    revert = OnCustomUndo(id, revert);
                    break;
            }

            // Writing back the displaced value is what lets a later call on the same operation
            // redo the change.
            undo.Value = revert;
        }

        #endregion // Undo

        #region InternalFindObject

        #region Overridable Methods
        /// <summary>
        /// Matches this object's own OID first, then falls back to InternalFindSubObject. The
        /// collections are not searched here.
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
            catch (Exception ex)
            {
                Logger.DoLog("TableType.InternalFindObject(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion

        #endregion

        #region InternalFindObjectDeep

        #region Overridable Methods
        /// <summary>
        /// Search order: this object, then each collection's contents and then the collection's own
        /// OID, in the order TableLocations, DrawPoints, AllowedFeederTypes, and finally
        /// OnInternalFindObjectDeep.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                // The null checks matter on instances from the public constructor, whose
                // collections stay null.
                if(_fieldTableLocations != null)
                {
                    foundObject = ((InternalIObject)_fieldTableLocations).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    // A collection's own OID is checked only after its contents, so a child with
                    // the same OID would be returned ahead of the collection.
                    if (_fieldTableLocations.OID == nOid)
                    {
                        return _fieldTableLocations;
                    }
                }
                if(_fieldDrawPoints != null)
                {
                    foundObject = ((InternalIObject)_fieldDrawPoints).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (_fieldDrawPoints.OID == nOid)
                    {
                        return _fieldDrawPoints;
                    }
                }
                if(_fieldAllowedFeederTypes != null)
                {
                    foundObject = ((InternalIObject)_fieldAllowedFeederTypes).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                        return foundObject;
                    if (_fieldAllowedFeederTypes.OID == nOid)
                    {
                        return _fieldAllowedFeederTypes;
                    }
                }
                // Reached only when nothing matched. The hook's result, possibly null, is returned
                // as is.
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion

        #endregion

        #region InternalFindServerObject

        #region Overridable Methods
        /// <summary>
        /// Like InternalFindObjectDeep but without matching the collections' own OIDs. The
        /// parameter is compared against this object's OID as well.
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
                // Each collection is searched through its InternalIObject cast. The first non-null
                // hit ends the search.
                if(_fieldTableLocations != null)
                {
                    foundObject = ((InternalIObject)_fieldTableLocations).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if(_fieldDrawPoints != null)
                {
                    foundObject = ((InternalIObject)_fieldDrawPoints).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                if(_fieldAllowedFeederTypes != null)
                {
                    foundObject = ((InternalIObject)_fieldAllowedFeederTypes).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                        return foundObject;
                }
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion

        #endregion

        #region InternalGetChildServerObjects

        #region Overridable Methods
        /// <summary>
        /// Contributes nothing: GetChildServerObjects leaves the dictionary as it was passed in.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }
        #endregion

        #endregion

        #region InternalGetChildSubObjects

        #region Overridable Methods
        /// <summary>
        /// Adds no entries to childObjects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }
        #endregion

        #endregion

        #region InternalIsReferencedInHierarchy

        #region Overridable Methods
        /// <summary>
        /// Returns true as soon as this object, any collection's contents, or any collection's own
        /// OID matches nOid. Otherwise the answer comes from OnInternalIsReferencedInHierarchy.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if(_fieldTableLocations != null)
                {
                    if (((InternalIObject)_fieldTableLocations).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (_fieldTableLocations.OID == nOid)
                    {
                        return true;
                    }
                }
                if(_fieldDrawPoints != null)
                {
                    if (((InternalIObject)_fieldDrawPoints).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (_fieldDrawPoints.OID == nOid)
                    {
                        return true;
                    }
                }
                if(_fieldAllowedFeederTypes != null)
                {
                    if (((InternalIObject)_fieldAllowedFeederTypes).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (_fieldAllowedFeederTypes.OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion

        #endregion
        #endregion //Additional Custom Methods
        #region IDeserializationCallback Members

        /// <summary>
        /// Deserialized objects arrive without a live session, so the session currently marked for
        /// deserialization is attached before any cache registration.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Session.InitializingSessionForDeserialization is a static member, so it has to be
            // set before the formatter runs for this object to pick up the right session.
            SetSessionInstance (Session.InitializingSessionForDeserialization);
            if (_session != null)
            {
                // Only resource objects go into the static-object cache. Others are reattached
                // without a cache entry.
                if (IsResourceObject)
                {
                    _session.ObjectCache.AddStaticObject(OID, this);
                }
            }
            // Runs even when no session was available, after the cache step.
            SetParentsAfterDeserialization();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads by OID using the alive gate. A successful pass returns straight out of the method.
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
                        // As in Reload, LoadData may skip applying the result when this instance
                        // is already a loaded resource object.
                        Data.Business.Objects.TableType dataObject =   GetChannel().LoadNi(nOid);
                        LoadData(dataObject);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("TableType.Load(int nOid): Got exception!", Logger.LogLevel.Fatal, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Loads by path. Each pass calls the service immediately, with no alive check, and
        /// communication failures are handed to the retry helper.
        /// </summary>
        private void Load(string strPath)
        {
            int retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // LoadNi is overloaded on the service contract, here taking a path instead of
                    // an OID.
                    Data.Business.Objects.TableType dataObject = GetChannel().LoadNi(strPath);
                    LoadData(dataObject);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("TableType.Load(string strPath): Got exception!", Logger.LogLevel.Fatal, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Entry point for the base class to reload with a generic data object. Data of any other
        /// concrete type is ignored silently rather than cast.
        /// </summary>
        internal override void LoadDataFromBase(Data.Architecture.BaseClasses.ObjectBase data)
        {
            Data.Business.Objects.TableType concreteData = data as Data.Business.Objects.TableType;
            if (concreteData != null)
            {
                LoadData(concreteData);
            }
        }
        /// <summary>
        /// Copies a data contract into this proxy under LockObject. It remaps temporary OIDs, fills
        /// the scalars, registers the object in the cache and rebuilds the three collections, then
        /// marks the object loaded.
        /// </summary>
        internal void LoadData(Data.Business.Objects.TableType data)        
        {
            // The lock keeps concurrent loads on the same instance from interleaving their field
            // writes and collection rebuilds.
            lock(LockObject)
            {
                Logger.DoLog("Loading TableType with OID: {0}", data.OID);
                // A resource object that is already loaded is never overwritten. The method
                // returns before any field, OID or collection changes.
                if (IsLoaded && IsResourceObject) return ;
                // IsLoaded stays false for the rest of the load, so code checking it sees the
                // object as not loaded until the final line.
                IsLoaded = false;
                // Negative OIDs are mapped through the session's OID map and written back into the
                // data contract. Example: data.OID -5 with MapOids holding -5 → 1200 becomes 1200.
                // A negative OID missing from the map stays negative.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                
                // Set before the cache registration and child creation below, which use OID and
                // this as the parent.
                SetOid(data.OID);

			    // Every scalar is overwritten, so the field initializers matter only for instances
			    // that never pass through here.
			    _fieldPinWidth = data.PinWidth;
			    _fieldDefaultFeederTracks = data.DefaultFeederTracks;
			    _fieldTrackCount = data.TrackCount;
			    // The contract carries enums as ints. Each cast keeps the number as is, so an
			    // unknown value becomes an unnamed member.
			    _fieldID =  (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.TableType) data.ID_Int;
			    _fieldSizeX = data.SizeX;
			    _fieldSizeY = data.SizeY;
			    _fieldSizeZ = data.SizeZ;
			    _fieldOffsetZeroPointX = data.OffsetZeroPointX;
			    _fieldOffsetZeroPointY = data.OffsetZeroPointY;
			    _fieldOffsetZeroPointZ = data.OffsetZeroPointZ;
			    _fieldOffsetPinOneX = data.OffsetPinOneX;
			    _fieldOffsetPinOneY = data.OffsetPinOneY;
			    _fieldSupportedFeederGeneration =  (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration) data.SupportedFeederGeneration_Int;
			    _fieldBaseTypeID =  (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs) data.BaseTypeID_Int;
			    _fieldStationDeviceId = data.StationDeviceId;
			    _fieldSupportsSplitTableMode = data.SupportsSplitTableMode;
			    _fieldMinimumFeederTrackStep = data.MinimumFeederTrackStep;
			    _fieldTrackPinOffset = data.TrackPinOffset;
			    _fieldOffsetPinToTrackEdge = data.OffsetPinToTrackEdge;
			    _fieldFixedAssembled = data.FixedAssembled;
                

                

                // The base-class fields load after this type's own scalars and before the resource
                // flag and cache entry.
                base.LoadData(data);
        
                // From here on, IsResourceObject governs the early return at the top of this
                // method and the cache step in OnDeserialization.
                SetAsResourceObject();
        
                // The object is cached under its possibly remapped OID before its children are
                // built.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // A fresh list replaces any earlier one, so repeated loads never append to old
                // contents.
                _fieldTableLocations	= new ListProxy<TableLocation>(SessionInstance, this, false, false);
                if(data.TableLocations != null)
                {
							foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableLocation childData in data.TableLocations)
							{
								// Each child TableLocation proxy is obtained through
								// ObjectInstanceHelper with the new list as its owner, then
								// appended.
								TableLocation childDataProxy = ObjectInstanceHelper.GetOrCreateStaticNonserver<Data.Business.Objects.TableLocation, TableLocation>(SessionInstance, childData, this._fieldTableLocations);
					            _fieldTableLocations.AddInternal(childDataProxy, -1);
							}
					   }
                  
                // A single-entry flag list for the dictionary constructor. A new list is made for
                // AllowedFeederTypes below, so the two dictionaries never share one instance.
                List<bool> notifyList = new List<bool>();
                notifyList.Add(false);
                _fieldDrawPoints	= new DictionaryProxy<int, Point3d>(SessionInstance, this, false, notifyList);
                if(data.DrawPoints != null)
                {
							foreach (KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d> childData in data.DrawPoints)
							{
							int keyDataKey = childData.Key;
							int key = keyDataKey;
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d valueDataValue = childData.Value;
							// Keys are copied unchanged. Each Point3d contract is turned into a
							// proxy owned by the new DrawPoints dictionary.
							Point3d value = ObjectInstanceHelper.GetOrCreateNonserver<Data.Business.Objects.Point3d, Point3d>(SessionInstance, valueDataValue, this._fieldDrawPoints, false);
								_fieldDrawPoints.AddInternal(key, value, -1);
							}
					   }
                  
                // A new list rather than the one used for DrawPoints, so changes to either
                // dictionary's flags cannot affect the other.
                notifyList = new List<bool>();
                notifyList.Add(false);
                _fieldAllowedFeederTypes	= new DictionaryProxy<ResourceIDs, Business.Objects.StartEndTrackArea>(SessionInstance, this, false, notifyList);
                if(data.AllowedFeederTypes_Int != null)
                {
							foreach (KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StartEndTrackArea> childData in data.AllowedFeederTypes_Int)
							{
							int key_IntKeyInt = childData.Key;
							// Example: key 7 becomes (ResourceIDs)7 whether or not 7 names a
							// member. Two equal ints would map to the same key.
							Business.Types.ResourceIDs key_IntKey = (Business.Types.ResourceIDs) key_IntKeyInt;
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StartEndTrackArea value_IntValue = childData.Value;
							StartEndTrackArea value_IntValue_Proxy =   ObjectInstanceHelper.GetOrCreateStaticNonserver<Data.Business.Objects.StartEndTrackArea, StartEndTrackArea>(SessionInstance, value_IntValue, this._fieldAllowedFeederTypes);
								_fieldAllowedFeederTypes.AddInternal(key_IntKey, value_IntValue_Proxy, -1);
							}
					   }
                
                // Sets this proxy's object type after all collections exist.
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.TableType);


                

                // Completion hook on the base class, called just before the instance is marked
                // loaded.
                base.OnLoadDataComplete(data);
                // Only from this point do the guard at the top and callers checking IsLoaded see a
                // finished load.
                IsLoaded = true;
            }
        }
        #endregion //Methods
    }
}
