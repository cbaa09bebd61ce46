/*
 * Client-side proxy for a read-only station type object held by a remote service. It fills its
 * fields and child collections from a data contract, which is either handed to a constructor or
 * fetched with LoadNi by OID or path, and it answers geometry, option and conveyor queries by
 * calling the service. Each remote call runs in a retry loop bounded by
 * SessionInstance.MaxNumberOfRetryAttempts, and communication and socket failures go to
 * ReliableChannelHelper together with the attempt counter. Station restrictions are fetched lazily
 * on first use, converted from nested integer dictionaries into enum-keyed ones and cached under
 * LockObject, the same lock LoadData holds. The lookup methods search the owned collections and
 * aggregates for an OID in a fixed order and log each lookup.
 */
using System;
using System.ServiceModel;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    [System.Serializable()]
    public sealed partial class StationType : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.StaticObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IRestrictionTargetBase, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        #region Member Data
        /// <summary>
        /// Each child collection below is created anew on every LoadData pass that gets past the
        /// already-loaded check. References taken from these properties before such a pass keep
        /// pointing at the old collection. Each ListProxy is built with this station as owner and
        /// two false flags, then filled through AddInternal with proxies that ObjectInstanceHelper
        /// supplies.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacingArea> _fieldPlacingAreas;
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Option> _fieldOptions;
        /// <summary>
        /// Keyed by the integer keys received in the DrawPoints data. The values are Point3d
        /// proxies made by GetOrCreateNonserver, not by the static variant used for the list
        /// collections.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<System.Int32, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point3d> _fieldDrawPoints;
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticVisionSystem> _fieldStaticVisionSystems;
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Scanner> _fieldBarcodeSystems;
        /// <summary>
        /// Integer key to factor pairs, copied straight from the data contract without any
        /// conversion or proxy creation.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<System.Int32, System.Double> _fieldVisionAnalysisTypeHardwareFactors;
        /// <summary>
        /// Composite child. LoadData reloads the existing instance in place when the OID and
        /// ObjectType match the incoming data. Otherwise it replaces the instance, and it sets the
        /// field to null when the data carries none.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StreamWrapper _fieldHTMData;
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.HardwareConfiguration> _fieldStaticHardwareConfigurations;
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem> _fieldStaticConveyorSystems;
        
        /// <summary>
        /// This property is an Aggregate, fetch on demand and cache in a class field.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticConveyorShuttleOption _fieldOptionalInputConveyorShuttle;
        
        /// <summary>
        /// This property is an Aggregate, fetch on demand and cache in a class field.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticConveyorShuttleOption _fieldOptionalOutputConveyorShuttle;
        
        /// <summary>
        /// A constant, so SWPlatform reports Undef for every instance whatever the server sends.
        /// LoadData never touches it.
        /// </summary>
        private const Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SWPlatform _fieldSWPlatform = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SWPlatform.Undef;
        #endregion
        
        /// <summary>
        /// Gets the LocationCount.....
        /// </summary>
        public int LocationCount
        {
            // Counts distinct LocationType values over every location of every gantry of every
            // placing area. Example: area A has gantry 1 with locations of types T1 and T2 and
            // gantry 2 with T2, and area B has gantry 3 with T1. The list grows to [T1, T2] and
            // the result is 2; with no placing areas the result is 0. PlacingAreas must already be
            // set, which only LoadData does.
            get
            {
                //Get the distinct locations for all gantrys
                System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location> distinctLocations = new System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location>();
                foreach (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacingArea placingArea in PlacingAreas)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Gantry gantry in placingArea.Gantrys)
                    {
                        foreach (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Location location in gantry.Locations)
                        {
                            // List.Contains scans the whole list for each location, so the cost
                            // grows with the number of locations times the number of distinct
                            // types. Only the count is used, so the order in which the list fills
                            // does not matter.
                            if (!distinctLocations.Contains(location.LocationType)) 
                            { 
                                distinctLocations.Add(location.LocationType); 
                            }
                        }
                    }
                }
                return distinctLocations.Count;
            }
        }

        /// <summary>
        /// Gets the restrictions per station software version.
        /// </summary>
        public Dictionary<string, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>> Restrictions
        {
            // Triggers the one-time fetch, then returns the per-version table in which each source
            // element keeps the targets of whichever topology was enumerated first. If no fetch
            // has produced data yet, _restrictions is still null and so is the result. The cached
            // dictionary itself is returned, so edits by a caller change what later callers see.
            get
            {
                PolupateRestrictions();
                return _restrictions;
            }
        }

        /// <summary>
        /// Software platform of a placement machine.
        /// </summary>
        [DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SWPlatform.Undef)]
        [Documentation("Software platform of a placement machine.")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SWPlatform SWPlatform
        {
            get
            {
                return _fieldSWPlatform;
            }
        }


        /// <summary>
        /// Pass-through hook run after the server answer has been cast. It returns proxyReturn
        /// unchanged and ignores every other argument, so GetConveyorWideness returns exactly the
        /// cast server value.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness OnGetConveyorWideness_IntBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness proxyReturn, int laneCount, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FixedConveyorRailOrientation railOrient, int laneId, double fixedRailPosition, bool bIsFlexible, bool bIsChuck) {
            return proxyReturn;
        }

        /// <summary>
        /// Called by LoadData() to perform any proxy tasks required if a load occured.
        /// </summary>
        /// <param name="dataContractInstance">The instance of the data contract.</param>
        internal override void OnLoadDataComplete(object dataContractInstance)
        {
            // Converts the version-dependent data that the body of LoadData does not map itself.
            // It runs at the end of LoadData, after the child collections are built. A null
            // argument, or one of another type, does nothing because of the as cast.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType sourceData = dataContractInstance as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType;
			
            if (sourceData != null) {
                // Turns version → integer profile type → list of contract profiles into version →
                // VelocityProfileType → list of proxy profiles. Example: {"V1": {2: [p, q]}}
                // becomes VersionDependentVelocityProfiles["V1"][(VelocityProfileType)2] = [proxy
                // of p, proxy of q]. The proxies come from GetOrCreateStaticNonserver with this
                // station as parent.
                if (sourceData.VersionDependentVelocityProfiles != null) {
                    foreach (System.Collections.Generic.KeyValuePair<System.String, System.Collections.Generic.Dictionary<System.Int32, System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile>>> pair in sourceData.VersionDependentVelocityProfiles) {
                        System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VelocityProfileType, System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VelocityProfile>> proxyVels = new System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VelocityProfileType, System.Collections.Generic.List<VelocityProfile>>();
                        foreach (System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile>> pair2 in pair.Value) {
                            System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VelocityProfile> proxyVelProfiles = new System.Collections.Generic.List<VelocityProfile>();
                            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile velProfileData in pair2.Value) {
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VelocityProfile proxyVelProfile = ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile, VelocityProfile>(
                                    SessionInstance, velProfileData, this);
                                proxyVelProfiles.Add(proxyVelProfile);
                            }
                            // The integer key is cast to VelocityProfileType without a range
                            // check; a number with no named member is kept as its raw value. Keys
                            // cannot repeat within one version, because they come from a
                            // Dictionary keyed by int.
                            proxyVels.Add((global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VelocityProfileType)pair2.Key, proxyVelProfiles);
                        }
                        // Dictionary.Add throws ArgumentException when the version key is already
                        // present. A version can therefore reach this line only once per instance.
                        // If it throws, LoadData ends with IsLoaded still false.
                        this.VersionDependentVelocityProfiles.Add(pair.Key, proxyVels);
                    }
                }
                
                // Each allowed feeder type arrives as an integer and is cast to ResourceIDs
                // without a range check. Example: {"V1": [3, 9]} gives
                // VersionDependentAllowedFeederTypes["V1"] = [(ResourceIDs)3, (ResourceIDs)9],
                // keeping the order and any repeats of the incoming list.
                if (sourceData.VersionDependentAllowedFeederTypes != null) {
                    foreach (System.Collections.Generic.KeyValuePair<System.String, System.Collections.Generic.List<System.Int32>> pair in sourceData.VersionDependentAllowedFeederTypes) {
                        System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs> proxyResourceIds = new System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs>();
                        foreach (int resourceId in pair.Value) {
                            proxyResourceIds.Add((global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs)resourceId);
                        }
                        // Uses the same Add rule as the velocity profiles: a version key already
                        // present in the dictionary throws.
                        this.VersionDependentAllowedFeederTypes.Add(pair.Key, proxyResourceIds);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the restrictions of the given version and topology, or the restrictions merged
        /// across topologies when that topology is not listed, or null when that version is
        /// unknown or the fetch failed. The result is the cached dictionary itself,
        /// not a copy, so changes made by the caller alter the cache.
        /// </summary>
        public Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>> GetRestrictionCollection(string strSoftwareVersion, StationTopologyConfiguration stationTopologyConfiguration)
        {
            try
            {
                PolupateRestrictions();
                Dictionary<StationTopologyConfiguration, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>> topologies;
                // The topology-specific table wins when both the version and the topology are
                // listed. PolupateRestrictions fills both caches with the same version keys, so
                // the second lookup is reached for a known version only when that topology was not
                // sent for it. Example: version V1 arrives with topologies 0 and 1 and topology 2
                // is asked for; the merged V1 table is returned.
                if (this._newRestrictions.TryGetValue(strSoftwareVersion, out topologies) && topologies.ContainsKey(stationTopologyConfiguration))
                    return topologies[stationTopologyConfiguration];
                if (this._restrictions.ContainsKey(strSoftwareVersion))
                    return this._restrictions[strSoftwareVersion];

                return null;
            }
            catch (Exception ex1)
            {
                // Any exception, including one raised during the first-use fetch, is logged here
                // and rethrown with a bare throw, so the original stack trace is kept.
                Logger.DoLog("StationType:GetRestrictionCollection(): Got exception!", Logger.LogLevel.Error, ex1);
                throw;
            }
        }
        
        /// <summary>
        /// Runs the same lazy fetch as Restrictions but returns the topology-level table: version →
        /// topology → source element → target element → ConfigureType. The cached instance is
        /// returned, not a copy, and it is null while no fetch has produced data.
        /// </summary>
        public Dictionary<string, Dictionary<StationTopologyConfiguration, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConfigureType>>>> GetStationConfigurations()
        {
                PolupateRestrictions();
                return _newRestrictions;
        }


        /// <summary>
        /// Builds both restriction caches once per instance. The null check on _newRestrictions
        /// inside the lock is the only guard, so the first caller fetches while any others wait on
        /// LockObject and then find the cache built. When no attempt returns data, neither field is
        /// assigned and the next caller runs the fetch again.
        /// </summary>
        private void PolupateRestrictions()
        {
            // LoadData holds the same LockObject, so a reload and a restriction fetch on the same
            // instance never interleave.
            lock (LockObject)
            {
                if (_newRestrictions == null)
                {
                    Dictionary<string, Dictionary<int, Dictionary<int, Dictionary<int, int>>>> data = null;

                    //Retry loop with SessionManager's Reset.
                    int i = 0;
                    // The counter changes only through HandleCommunicationError, which receives it
                    // by reference. The loop therefore ends on the break or once that helper has
                    // moved i up to MaxNumberOfRetryAttempts. Exceptions of any other type are not
                    // caught here and leave the method with the caches untouched.
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // Unlike the other server calls in this class, this one runs without
                            // first checking IsServiceAlive and does not set it to true on
                            // success.
                            data = GetChannel().GetStationConfigurations_Int(OID);
                            break; //out of loop
                        }
                        catch (CommunicationException ex1)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                        }
                        catch (SocketException ex2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
                        }
                    }

                    // A null result, whether from exhausted attempts or from the server itself,
                    // leaves both caches null. The outer null check then stays true, so the next
                    // access fetches again.
                    if (data != null)
                    {
                        // Both caches are created only when data arrived, and they are filled in
                        // the same pass, so they hold the same set of version keys.
                        _newRestrictions =
                            new Dictionary<string, Dictionary<StationTopologyConfiguration, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>>>();

                        _restrictions = new Dictionary<string, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>>();
                        // Outer level of the incoming data: software version string → topology
                        // integer → source element integer → target element integer → configure
                        // integer. Each level is converted into the matching enum-keyed
                        // dictionary.
                        foreach (KeyValuePair<string, Dictionary<int, Dictionary<int, Dictionary<int, int>>>> version in data)
                        {
                            string _softwareVersion = version.Key;
                            Dictionary<StationTopologyConfiguration, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>> _station =
                                new Dictionary<StationTopologyConfiguration, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>>();

                            // For each source element, _combined gets the target table of
                            // whichever topology lists that source first in enumeration order.
                            // Later topologies neither add to nor overwrite that entry.
                            Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>> _combined =
                                new Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>();

                            foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, int>>> restrictionsPerSetup in version.Value)
                            {
                                // Integer keys are cast straight to the enums here and below.
                                // Values without a named member are kept as raw numbers instead of
                                // being rejected.
                                StationTopologyConfiguration topologyConfig = (StationTopologyConfiguration)restrictionsPerSetup.Key;
                                Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>> _source =
                                    new Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>();

                                // Example: data {"V1": {0: {5: {7: 2}}, 1: {5: {8: 1}, 6: {7:
                                // 0}}}}, with topology 0 enumerated first, gives
                                // _newRestrictions["V1"] holding two topology tables. It also
                                // gives _restrictions["V1"] = {5: {7: 2}, 6: {7: 0}}. Source 5
                                // comes from topology 0, so topology 1's source 5 with target 8 is
                                // not in the merged table.
                                foreach (KeyValuePair<int, Dictionary<int, int>> restrictionsBySource in restrictionsPerSetup.Value)
                                {
                                    StationRestrictionElements restrictionSource = (StationRestrictionElements)restrictionsBySource.Key;
                                    Dictionary<StationRestrictionElements, ConfigureType> _target = new Dictionary<StationRestrictionElements, ConfigureType>();
                                    foreach (KeyValuePair<int,int> restriction in restrictionsBySource.Value)
                                    {
                                        StationRestrictionElements restrictionTarget = (StationRestrictionElements)restriction.Key;
                                        // The configure value is cast the same way as the keys.
                                        // Each target element appears once per source, because the
                                        // incoming level is a Dictionary keyed by int.
                                        ConfigureType result = (ConfigureType)restriction.Value;
                                        _target.Add(restrictionTarget, result);
                                    }

                                    // _source and _combined hold the same _target instance. A
                                    // change made through the merged table therefore shows up in
                                    // the topology table it came from, and the reverse.
                                    _source.Add(restrictionSource, _target);
                                    if (!_combined.ContainsKey(restrictionSource))
                                    {
                                        _combined.Add(restrictionSource, _target);
                                    }
                                }
                                // Keys cannot repeat at any level here, because each level comes
                                // from a Dictionary keyed by int and distinct integers cast to
                                // distinct enum values. These Add calls therefore cannot throw for
                                // duplicates.
                                _station.Add(topologyConfig, _source);
                            }
                            // The version key is added to both caches side by side, which keeps
                            // their key sets equal.
                            _newRestrictions.Add(_softwareVersion, _station);
                            _restrictions.Add(_softwareVersion, _combined);
                        }
                    }
                }
            }
        }

        #region IDeserializationCallback Members
        /// <summary>
        /// Runs after the serializer has rebuilt the object graph. The session is taken from
        /// Session.InitializingSessionForDeserialization. The instance is re-registered in that
        /// session's ObjectCache as a static object under its OID only when a session was found and
        /// IsResourceObject is set. Parent links are restored last.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
            {
                // LoadData registers the instance with AddNamedObject; this path uses
                // AddStaticObject instead.
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        #endregion

		/// <summary>
		/// Filled by OnLoadDataComplete: version string → allowed feeder types as ResourceIDs. The
		/// property is get-only, but callers can still change the dictionary and its lists.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs>> VersionDependentAllowedFeederTypes { get; } = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs>>();
		/// <summary>
		/// Filled by OnLoadDataComplete: version string → velocity profile type → proxy profiles.
		/// It starts empty on every instance, including those built by the default constructor.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VelocityProfileType, System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VelocityProfile>>> VersionDependentVelocityProfiles { get; } = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VelocityProfileType, System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.VelocityProfile>>>();

        /// <summary>
        /// These fields hold the property values after the corresponding property is loaded.
        /// Optional properties that have been converted to Aggregates will not be here.
        /// </summary>
        private Dictionary<string, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>> _restrictions = null;
        /// <summary>
        /// Version → topology → source element → target element → ConfigureType, built by
        /// PolupateRestrictions. It stays null until the first fetch that returns data, and that
        /// null state is the marker that the fetch still has to run.
        /// </summary>
        private Dictionary<string, Dictionary<StationTopologyConfiguration, Dictionary<StationRestrictionElements, Dictionary<StationRestrictionElements, ConfigureType>>>> _newRestrictions = null;
        /// <summary>
        /// The size and offset values below are captured at the last LoadData pass. GetSize,
        /// GetOffsetZeroPoint and GetOffsetMachineOriginToZeroPoint ask the server instead of
        /// reading them.
        /// </summary>
        private double _fieldSizeX = (double)0;
        private double _fieldSizeY = (double)0;
        private double _fieldSizeZ = (double)0;
        private double _fieldOffsetZeroPointX = (double)0;
        private double _fieldOffsetZeroPointY = (double)0;
        private double _fieldOffsetZeroPointZ = (double)0;
        private double _fieldOffsetMachineOriginToZeroPointX = (double)0;
        private double _fieldOffsetMachineOriginToZeroPointY = (double)0;
        private string _fieldDefaultStationSoftwareVersion = "";
        /// <summary>
        /// Holds Standard until LoadData casts the integer from
        /// DefaultStationTopologyConfiguration_Int into it.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationTopologyConfiguration _fieldDefaultStationTopologyConfiguration = StationTopologyConfiguration.Standard;
        private bool _fieldSupportsSetupwiseStationTopologySelection = false;

        #region Constructors
        /// <summary>
        /// Default constructor for this class.
        /// </summary>
        public StationType() : 
                base()
        {
            // No server load happens here, so the collection and aggregate fields stay null until
            // LoadData runs on this instance.
            IsLoaded = true;  // A new object is also a loaded object.
            
        }

        /// <summary>
        /// Constructs an StationType object instance based on its object identifier "OID".
        /// </summary>
        /// <param name="nOid">Integer value representing the Object Identifier "OID"</param>
        /// <param name="session"/>
        internal StationType(int nOid, Session session) : 
                base(session)
        {
            // Fetches by OID through the retry loop. If the attempts run out without an exception
            // of another type, the constructor finishes with no data loaded.
            Load(nOid);
        }
        /// <summary>
        /// Constructs an StationType object instance based on its name path.
        /// This constructor applies to NamedObjects.
        /// </summary>
        /// <param name="strPath">A string of the form "ObjectType:Separator:ObjectName"</param>
        /// <param name="session"/>
        internal StationType(string strPath, Session session) : 
                base(session)
        {
            // Works like the OID constructor but fetches by path, using a loop that never checks
            // IsServiceAlive.
            Load(strPath);
        }
        
        /// <summary>
        /// Constructs an StationType object instance based on a data object.
        /// </summary>
        /// <param name="data"/> Must be an instance of a type that implements Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType "CanonicalSchemaPath", "StationType", "DataContractNamespace" component
        internal StationType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType data, Session session) 
            : base (session)
        {
            // Loads from data already in hand, with no server call. data must not be null, because
            // LoadData reads data.OID before any check.
            LoadData(data);
        } 
        
        
        /// <summary>
        /// Constructs an StationType object instance based on a named object.
        /// </summary>
        /// <param name="data"/> instance that implements Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType "CanonicalSchemaPath", "StationType", "DataContractNamespace" component
        internal StationType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) 
            : base (session)
        {
            // The explicit cast throws InvalidCastException when data is a NamedObjectBase of
            // another type. LoadDataFromBase ignores such input instead.
            LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType)data);
        } 
        #endregion // Constructors
        
        #region Standard Object Methods
        /// <summary>
        /// Gets the actual data of the StationType instance from the server.
        /// </summary>
        /// <param name="nOid">int - The Operation Identifier of the object to get.</param>
        private void Load(int nOid)
        {
            // While the session reports the service down and is not initializing, each pass calls
            // ForceCheckAlive with the counter instead of loading. Once the service counts as
            // alive, a single LoadNi call is made and its result goes to LoadData. The loop ends
            // by the break, by a rethrow, or when either helper has moved i up to
            // MaxNumberOfRetryAttempts.
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    else
                    {
                        LoadData(GetChannel().LoadNi(nOid));
                        // The service is marked alive only after LoadData has returned, so an
                        // exception inside LoadData skips this line.
                        SessionInstance.IsServiceAlive = true;
                        break; //out of loop
                    }
                }
                catch (CommunicationException ex1)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                }
				catch (SocketException ex2)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
				}
                catch (Exception ex)
                {
                    // Any other exception, including one thrown by LoadData itself, is logged and
                    // rethrown without a further attempt.
                    Logger.DoLog("StationType.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }            
        }

        /// <summary>
        /// Gets the actual data of the StationType instance from the server.
        /// This function only applies to NamedObjects.
        /// </summary>
        /// <param name="strPath">string - The Path of the object to get.</param>
        private void Load(string strPath)
        {
            // Unlike Load(int), this loop never checks IsServiceAlive, so every attempt calls
            // LoadNi directly.
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // Success marks the service alive, just as in the OID variant.
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    break; //out of loop
                }
                catch (CommunicationException ex1)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                }
                catch (SocketException ex2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StationType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Populates the object properties of this instance from data acquired from the Load() method.
        /// </summary>
        /// <param name="data">An instance that implements "CanonicalSchemaPath", "StationType", "DataContractNamespace"</param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Input of any other contract type, or null, is skipped silently through the as cast.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType dataExtended = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType;
            if (dataExtended != null)
            {
                LoadData(dataExtended);
            }
        }
        
        /// <summary>
        /// Populates the object properties of this instance from data acquired from the Load() method.
        /// </summary>
        /// <param name="data">An instance that implements "CanonicalSchemaPath", "StationType", "DataContractNamespace"</param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType data)
        {
            // The whole refresh runs under LockObject, so PolupateRestrictions and concurrent
            // loads on the same instance wait until it is complete.
            lock (LockObject)
            {
                Logger.DoLog("Loading StationType with OID: {0}", data.OID);
                // Once IsLoaded and IsResourceObject are both true, every further call returns
                // here with nothing reloaded, including the call made by Reload. The log line
                // above still runs first.
                if (IsLoaded == true && IsResourceObject == true)
                    return; //Already Loaded
                
                // Cleared before any field changes, so an exception anywhere below leaves the
                // instance flagged as not loaded while partly refilled.
                IsLoaded = false;
				
				//Map new OIDs to temporary OIDs
				if (data.OID < 0)
				{
                    // A negative OID is mapped through SessionInstance.MapOids when an entry
                    // exists, and the mapped value is written back into the data contract, so the
                    // caller's object changes too. Example: with MapOids holding {-3: 1200},
                    // data.OID -3 becomes 1200 before SetOid. A negative OID without an entry is
                    // kept as it is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
                        data.OID = SessionInstance.MapOids[data.OID];
					}						
				}
                
                // The OID has to be set before AddNamedObject below, which registers the instance
                // under it.
                SetOid(data.OID);
                

                _fieldSizeX = data.SizeX;

                _fieldSizeY = data.SizeY;
                
                _fieldSizeZ = data.SizeZ;
                
                _fieldOffsetZeroPointX = data.OffsetZeroPointX;
                
                _fieldOffsetZeroPointY = data.OffsetZeroPointY;
                
                _fieldOffsetZeroPointZ = data.OffsetZeroPointZ;
                
                _fieldOffsetMachineOriginToZeroPointX = data.OffsetMachineOriginToZeroPointX;
                
                _fieldOffsetMachineOriginToZeroPointY = data.OffsetMachineOriginToZeroPointY;
                
                _fieldDefaultStationSoftwareVersion = data.DefaultStationSoftwareVersion;
                
                // The integer is cast without a range check; an unnamed value is kept as its raw
                // number.
                _fieldDefaultStationTopologyConfiguration = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationTopologyConfiguration)data.DefaultStationTopologyConfiguration_Int;
                
                _fieldSupportsSetupwiseStationTopologySelection = data.SupportsSetupwiseStationTopologySelection;
                
                // The base load, resource marking and cache registration all happen before the
                // children are rebuilt. The instance is therefore findable in ObjectCache by its
                // OID while its collections are still being replaced.
                base.LoadData(data);
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                
                // A fresh collection replaces any earlier one on every pass.
                // GetOrCreateStaticNonserver then supplies each proxy with the new collection as
                // parent. A null list in the data leaves an empty collection, not a null field.
                _fieldPlacingAreas = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacingArea>(SessionInstance, this, false, false);
                if (data.PlacingAreas != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingArea item in data.PlacingAreas)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacingArea proxyItem = 
                            ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingArea,
                                             global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PlacingArea>(
                                                                         SessionInstance, item, _fieldPlacingAreas);
                        _fieldPlacingAreas.AddInternal(proxyItem);
                    }
                }
                
                // Options use the same rebuild pattern: a new empty ListProxy, filled only when
                // the data list is not null.
                _fieldOptions = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Option>(SessionInstance, this, false, false);
                if (data.Options != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Option item in data.Options)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Option proxyItem = 
                            ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Option,
                                             global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Option>(
                                                                         SessionInstance, item, _fieldOptions);
                        _fieldOptions.AddInternal(proxyItem);
                    }
                }
                
                // DictionaryProxy takes a list of flags; a one-element list holding false is
                // passed here, the same shape as for VisionAnalysisTypeHardwareFactors below.
                System.Collections.Generic.List<bool> insertAfterDeserializationList = new List<bool>();
                insertAfterDeserializationList.Add(false);
                _fieldDrawPoints = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<System.Int32, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point3d>(SessionInstance, this, false, insertAfterDeserializationList);
                if (data.DrawPoints != null)
                {
                    
                    foreach (System.Collections.Generic.KeyValuePair<System.Int32, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d> pair in data.DrawPoints)
                    {
                        System.Int32 type = pair.Key;
                        // The key is used as it arrives; the cast from Int32 to int is an identity
                        // conversion.
                        int key = (int)type;
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d item = pair.Value;
                        // Point values use GetOrCreateNonserver with false as the last argument,
                        // not the static variant used for the list items, and the dictionary proxy
                        // is their parent.
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point3d value = 
                            ObjectInstanceHelper.GetOrCreateNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point3d>(
                                            SessionInstance, item, _fieldDrawPoints, false);
                        _fieldDrawPoints.AddInternal(key, value);
                    }
                }
                
                // Vision systems, barcode systems, hardware configurations and conveyor systems
                // below all follow the PlacingAreas pattern: new collection, then one static proxy
                // per contract item.
                _fieldStaticVisionSystems = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticVisionSystem>(SessionInstance, this, false, false);
                if (data.StaticVisionSystems != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem item in data.StaticVisionSystems)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticVisionSystem proxyItem = 
                            ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem,
                                             global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticVisionSystem>(
                                                                         SessionInstance, item, _fieldStaticVisionSystems);
                        _fieldStaticVisionSystems.AddInternal(proxyItem);
                    }
                }
                
                _fieldBarcodeSystems = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Scanner>(SessionInstance, this, false, false);
                if (data.BarcodeSystems != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Scanner item in data.BarcodeSystems)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Scanner proxyItem = 
                            ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Scanner,
                                             global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Scanner>(
                                                                         SessionInstance, item, _fieldBarcodeSystems);
                        _fieldBarcodeSystems.AddInternal(proxyItem);
                    }
                }

                System.Collections.Generic.List<bool> insertAfterDeserializationList2 = new List<bool>();
                insertAfterDeserializationList2.Add(false);
                // Built with its own one-element flag list, so it does not share a list instance
                // with DrawPoints.
                _fieldVisionAnalysisTypeHardwareFactors = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<System.Int32, System.Double>(SessionInstance, this, false, insertAfterDeserializationList2);
                if (data.VisionAnalysisTypeHardwareFactors != null)
                {
                    
                    // Factors are plain doubles, so no proxy is created; each pair is copied under
                    // its original key.
                    foreach (System.Collections.Generic.KeyValuePair<System.Int32, System.Double> pair in data.VisionAnalysisTypeHardwareFactors)
                    {
                        System.Int32 type = pair.Key;
                        int key = (int)type;
                        System.Double item = pair.Value;
                        double value = (double)item;
                        _fieldVisionAnalysisTypeHardwareFactors.AddInternal(key, value);
                    }
                }
                
                if (data.HTMData != null)
                {
                    // The update is incremental only when the existing HTMData proxy has the same
                    // OID and the same ObjectType as the incoming data. The proxy then reloads in
                    // place, so references held elsewhere see the new content. Otherwise a proxy
                    // is obtained from ObjectInstanceHelper with this station as parent.
                    if (_fieldHTMData != null && _fieldHTMData.OID == data.HTMData.OID && _fieldHTMData.ObjectType == (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType)data.HTMData.ObjectType_Int)
                    {
                        //This is an incremental update, just use the LoadData method.
                        _fieldHTMData.LoadData(data.HTMData);
                    }
                    else
                    {
                        _fieldHTMData = 
                            ObjectInstanceHelper.GetOrCreateNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StreamWrapper>(
                                            SessionInstance, data.HTMData, this, false);
                    }
                }
                else
                {
                    // When the data has no HTMData, the field is cleared and the HTMData property
                    // returns null afterwards.
                    _fieldHTMData = null;
                }
                
                _fieldStaticHardwareConfigurations = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.HardwareConfiguration>(SessionInstance, this, false, false);
                if (data.StaticHardwareConfigurations != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.HardwareConfiguration item in data.StaticHardwareConfigurations)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.HardwareConfiguration proxyItem = 
                            ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.HardwareConfiguration,
                                             global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.HardwareConfiguration>(
                                                                         SessionInstance, item, _fieldStaticHardwareConfigurations);
                        _fieldStaticHardwareConfigurations.AddInternal(proxyItem);
                    }
                }
                
                _fieldStaticConveyorSystems = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem>(SessionInstance, this, false, false);
                if (data.StaticConveyorSystems != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem item in data.StaticConveyorSystems)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem proxyItem = 
                            ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem,
                                             global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem>(
                                                                         SessionInstance, item, _fieldStaticConveyorSystems);
                        _fieldStaticConveyorSystems.AddInternal(proxyItem);
                    }
                }

                // Applies the same reuse-or-replace rule as HTMData to the input shuttle
                // aggregate.
                if (data.OptionalInputConveyorShuttle != null)
                {
                    if (_fieldOptionalInputConveyorShuttle != null && _fieldOptionalInputConveyorShuttle.OID == data.OptionalInputConveyorShuttle.OID && _fieldOptionalInputConveyorShuttle.ObjectType == (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType)data.OptionalInputConveyorShuttle.ObjectType_Int)
                    {
                        //This is an incremental update, just use the LoadData method.
                        _fieldOptionalInputConveyorShuttle.LoadData(data.OptionalInputConveyorShuttle);
                    }
                    else
                    {
                        _fieldOptionalInputConveyorShuttle =
                            ObjectInstanceHelper.GetOrCreateNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticConveyorShuttleOption>(
                                    SessionInstance, data.OptionalInputConveyorShuttle, this, false);
                    }
                }
                else
                {
                    // No input shuttle in the data clears any proxy kept from an earlier pass.
                    _fieldOptionalInputConveyorShuttle = null;
                }

                // Applies the same rule to the output shuttle; a null in the data clears the
                // field.
                if (data.OptionalOutputConveyorShuttle != null)
                {
                    if (_fieldOptionalOutputConveyorShuttle != null && _fieldOptionalOutputConveyorShuttle.OID == data.OptionalOutputConveyorShuttle.OID && _fieldOptionalOutputConveyorShuttle.ObjectType == (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType)data.OptionalOutputConveyorShuttle.ObjectType_Int)
                    {
                        //This is an incremental update, just use the LoadData method.
                        _fieldOptionalOutputConveyorShuttle.LoadData(data.OptionalOutputConveyorShuttle);
                    }
                    else
                    {
                        _fieldOptionalOutputConveyorShuttle =
                            ObjectInstanceHelper.GetOrCreateNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticConveyorShuttleOption>(
                                    SessionInstance, data.OptionalOutputConveyorShuttle, this, false);
                    }
                }
                else
                {
                    _fieldOptionalOutputConveyorShuttle = null;
                }

                // Runs after all children exist and before OnLoadDataComplete, which fills the
                // version-dependent maps last. IsLoaded turns true only when all of this has
                // succeeded.
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.StationType);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Reloads the properties of this object by calling the data connector to get new data from the database.
        /// </summary>
        public override void Reload()
        {
            //Retry loop with SessionManager's Reset.
            int k = 0;
            // Uses the same loop shape as Load(int) but reloads by the current OID. LoadData
            // returns early for a loaded resource object, so the fetched data is applied only
            // while IsLoaded or IsResourceObject is false.
            while (k < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref k);
                    else
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType data = GetChannel().LoadNi(OID);
                        LoadData(data);
                        // Set even when LoadData took its early return, because the server call
                        // itself succeeded.
                        SessionInstance.IsServiceAlive = true;
                        break; //out of loop
                    }    
                }
                catch (CommunicationException ex1)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref k, ex1, SessionInstance);
                }
                catch (SocketException ex2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref k, ex2, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any failure other than a communication or socket error, including one from
                    // LoadData, ends the reload at once. The object may then be partly refilled,
                    // with IsLoaded false.
                    Logger.DoLog("StationType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }


        
        #endregion //Standard Object Methods
        
        #region Dynamic Data Methods
        /// <summary>
        /// X dimension of an object (in mm's).
        /// </summary>
        [DefaultValue(0)]
		[Documentation("X dimension of an object (in mm's).")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double SizeX
		{
			get
			{
				return _fieldSizeX;
			}
		}
        
        /// <summary>
        /// Y dimension (e.g., width) of an object (in mm's).
        /// </summary>
        [DefaultValue(0)]
		[Documentation("Y dimension (e.g., width) of an object (in mm's).")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double SizeY
		{
			get
			{
				return _fieldSizeY;
			}
		}
        
        /// <summary>
        /// Z dimensions (height) of an object.
        /// </summary>
        [DefaultValue(0)]
		[Documentation("Read only. Z dimensions (height) of an object.")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double SizeZ
		{
			get
			{
				return _fieldSizeZ;
			}
		}
        
        /// <summary>
        /// Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).
        /// </summary>
        [DefaultValue(0)]
		[Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetZeroPointX
		{
			get
			{
				return _fieldOffsetZeroPointX;
			}
		}
        
        /// <summary>
        /// Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).
        /// </summary>
        [DefaultValue(0)]
		[Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetZeroPointY
		{
			get
			{
				return _fieldOffsetZeroPointY;
			}
		}
        
        /// <summary>
        /// Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.
        /// </summary>
        [DefaultValue(0)]
		[Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetZeroPointZ
		{
			get
			{
				return _fieldOffsetZeroPointZ;
			}
		}
        
        /// <summary>
        /// Read only.  List of all placing areas (area where a head can place components).
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Read only.  List of all placing areas (area where a head can place components).")]
		[Model(true)]
		[CollectionType("PlacingArea", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<PlacingArea> PlacingAreas
		{
			get
			{
				// Returns the collection built by the last LoadData pass. It is null on an
				// instance made by the default constructor until data is loaded.
				return _fieldPlacingAreas;
			}
		}
        
        /// <summary>
        /// Provides access to station conveyor configuration options.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Provides access to station conveyor configuration options.")]
		[Model(true)]
		[CollectionType("Option", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Option> Options
		{
			get
			{
				return _fieldOptions;
			}
		}
        
        /// <summary>
        /// Read only.  Additional drawing points to display referenced object in SIPLACE Pro Desk.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Read only.  Additional drawing points to display referenced object in SIPLACE Pro Desk.")]
		[Model(true)]
		[CollectionType("int", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
		[CollectionType("Point3d", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<int, Point3d> DrawPoints
		{
			get
			{
				return _fieldDrawPoints;
			}
		}
        
        /// <summary>
        /// Read only.  Associated collection of the vision systems per StationType.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Read only.  Associated collection of the vision systems per StationType.")]
		[Model(true)]
		[CollectionType("StaticVisionSystem", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<StaticVisionSystem> StaticVisionSystems
		{
			get
			{
				return _fieldStaticVisionSystems;
			}
		}
        
        /// <summary>
        /// Read-only x values of the station origin based on station type.
        /// </summary>
        [DefaultValue(0)]
		[Documentation("Read-only x values of the station origin based on station type.")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetMachineOriginToZeroPointX
		{
			get
			{
				return _fieldOffsetMachineOriginToZeroPointX;
			}
		}
        
        /// <summary>
        /// Read-only Y values of the station origin based on station type.
        /// </summary>
        [DefaultValue(0)]
		[Documentation("Read-only Y values of the station origin based on station type.")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetMachineOriginToZeroPointY
		{
			get
			{
				return _fieldOffsetMachineOriginToZeroPointY;
			}
		}
        
        /// <summary>
        /// This property links to a system-defined read-only collection that lists the types of barcode readers available for use for traceability purposes.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("This property links to a system-defined read-only collection that lists the types of barcode readers available for use for traceability purposes.")]
		[Model(true)]
		[CollectionType("Scanner", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Scanner> BarcodeSystems
		{
			get
			{
				return _fieldBarcodeSystems;
			}
		}
        
        /// <summary>
        /// Lists all vision hardware factors, which are used to calculate the measuring times of SIPLACE Vision.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Lists all vision hardware factors, which are used to calculate the measuring times of SIPLACE Vision.")]
		[Model(true)]
		[CollectionType("int", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
		[CollectionType("double", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Double)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<int, double> VisionAnalysisTypeHardwareFactors
		{
			get
			{
				return _fieldVisionAnalysisTypeHardwareFactors;
			}
		}
        
        /// <summary>
        /// Holds the Head Time Model data for a station type
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Holds the Head Time Model data for a station type")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StreamWrapper HTMData
		{
			get
			{
				// Null when the last load carried no HTMData.
				return _fieldHTMData;
			}
		}
        
        /// <summary>
        /// This property links to a system-defined read-only collection that lists the types of possible hardware configurations of the station. The members of this collections are restricted in usage by the restriction table for each station software version, via the SubIDs.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("This property links to a system-defined read-only collection that lists the types of possible hardware configurations of the station. The members of this collections are restricted in usage by the restriction table for each station software version, via the SubIDs.")]
		[Model(true)]
		[CollectionType("HardwareConfiguration", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<HardwareConfiguration> StaticHardwareConfigurations
		{
			get
			{
				return _fieldStaticHardwareConfigurations;
			}
		}
        
        /// <summary>
        /// A collection of all configurable conveyor systems.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("A collection of all configurable conveyor systems.")]
		[Model(true)]
		[CollectionType("StaticStationConveyorSystem", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<StaticStationConveyorSystem> StaticConveyorSystems
		{
			get
			{
				return _fieldStaticConveyorSystems;
			}
		}
        
        /// <summary>
        /// The station software version which is set in the station when it?s newly created.
        /// </summary>
        [RangeValue(50)]
        [DefaultValue("")]
		[Documentation("The station software version which is set in the station when it?s newly created.")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public string DefaultStationSoftwareVersion
		{
			get
			{
				return _fieldDefaultStationSoftwareVersion;
			}
		}
        
        /// <summary>
        /// The station topology configuration  that is selected when a station is newly created
        /// </summary>
        [DefaultValue(StationTopologyConfiguration.Standard)]
		[Documentation("The station topology configuration  that is selected when a station is newly created")]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationTopologyConfiguration DefaultStationTopologyConfiguration
		{
			get
			{
				return _fieldDefaultStationTopologyConfiguration;
			}
		}
        
        /// <summary>
        /// Specifies whether a station topology configuration can be changed in the setup. E.g. used for the SX for gantry modularity
        /// </summary>
        [DefaultValue(false)]
		[Documentation("Specifies whether a station topology configuration can be changed in the setup. E.g. used for the SX for gantry modularity")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public bool SupportsSetupwiseStationTopologySelection
		{
			get
			{
				return _fieldSupportsSetupwiseStationTopologySelection;
			}
		}

        /// <summary>
        /// Defines an optional shuttle extension of the input conveyor.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Defines an optional shuttle extension of the input conveyor.")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticConveyorShuttleOption OptionalInputConveyorShuttle
		{
			get
			{
				// Null when the last load carried no input shuttle.
				return _fieldOptionalInputConveyorShuttle;
			}
		}

        /// <summary>
        /// Defines an optional shuttle extension of the output conveyor.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("Defines an optional shuttle extension of the output conveyor.")]
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Aggregate)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticConveyorShuttleOption OptionalOutputConveyorShuttle
		{
			get
			{
				// Null when the last load carried no output shuttle.
				return _fieldOptionalOutputConveyorShuttle;
			}
		}
        #endregion
        
        #region Virtual Custom Methods
        /// <summary>
        /// Gets the IStationType interface from the SessionManager
        /// </summary>
        /// <returns>The IStationType interface.</returns>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStationType GetChannel()
        {
            // A channel is requested from SessionManager on every call, keyed by the service name
            // and this session. Nothing is stored on the instance, so each retry pass asks again.
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStationType>("IStationType", SessionInstance);
        }

        /// <summary>
        /// Explicit interface method to return the IProxy Member Data.
        /// </summary>
        /// <returns>The IProxy interface.</returns>
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            // Exposes the same service channel the proxy methods use, obtained fresh through
            // GetChannel.
            return GetChannel();
        }
        #endregion //Virtual Methods
        
        #region Service Object Methods
        /// <summary>
        /// Get size.
        /// </summary>	
        /// <param name="pdX">out param.  This parameter is an out variable of type double.</param>	
        /// <param name="pdY">out param.  This parameter is an out variable of type double.</param>	
        /// <param name="pdZ">out param.  This parameter is an out variable of type double.</param>		
        public void GetSize(out double pdX, out double pdY, out double pdZ)
        {
            // Unlike SizeX, SizeY and SizeZ, which return values captured at the last LoadData,
            // this asks the server on every call. Results go into temporaries passed by ref and
            // reach the out parameters only after the loop. If every attempt fails without an
            // exception of another type, the caller gets 0, 0, 0 and the scope is still committed.
            try
            {
                double tmpPdX = 0;
                double tmpPdY = 0;
                double tmpPdZ = 0;
                
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                // The TransactionScope wraps the whole retry loop. An exception that escapes the
                // loop skips Commit, and the using block then disposes the scope uncommitted.
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // While the session reports the service down and is not initializing,
                            // each pass calls ForceCheckAlive instead of the server method. The
                            // first pass that finds the service alive makes the call.
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            else
                            {
                                this.GetChannel().GetSize(this.OID, ref tmpPdX, ref tmpPdY, ref tmpPdZ);
                                SessionInstance.IsServiceAlive = true;
                                break; //out of loop
                            }
                        }
                        catch (CommunicationException ex1)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                        }
                        catch (SocketException ex2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
                        }
                    }
                    
                    // The temporaries still hold 0 if no call succeeded, so exhausted attempts and
                    // a real zero size look the same to the caller.
                    pdX = tmpPdX;
                    pdY = tmpPdY;
                    pdZ = tmpPdZ;
                    scope.Commit();
                }

            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.GetSize(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Get offset zero point.
        /// </summary>	
        /// <param name="pdX">out param.  This parameter is an out variable of type double.</param>	
        /// <param name="pdY">out param.  This parameter is an out variable of type double.</param>	
        /// <param name="pdZ">out param.  This parameter is an out variable of type double.</param>		
        public void GetOffsetZeroPoint(out double pdX, out double pdY, out double pdZ)
        {
            // Follows the GetSize pattern but returns the zero point offsets from the server, not
            // the OffsetZeroPoint fields. It yields 0, 0, 0 when no attempt succeeds.
            try
            {
                double tmpPdX = 0;
                double tmpPdY = 0;
                double tmpPdZ = 0;
                
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            else
                            {
                                this.GetChannel().GetOffsetZeroPoint(this.OID, ref tmpPdX, ref tmpPdY, ref tmpPdZ);
                                SessionInstance.IsServiceAlive = true;
                                break; //out of loop
                            }
                        }
                        catch (CommunicationException ex1)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                        }
                        catch (SocketException ex2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
                        }
                    }
                    
                    pdX = tmpPdX;
                    pdY = tmpPdY;
                    pdZ = tmpPdZ;
                    scope.Commit();
                }

            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Get offset machine origin to zero point.
        /// </summary>	
        /// <param name="pdX">out param.  This parameter is an out variable of type double.</param>	
        /// <param name="pdY">out param.  This parameter is an out variable of type double.</param>		
        public void GetOffsetMachineOriginToZeroPoint(out double pdX, out double pdY)
        {
            // Two-value form of the same pattern for the machine origin offset; both outputs stay
            // 0 when no attempt succeeds.
            try
            {
                double tmpPdX = 0;
                double tmpPdY = 0;
                
                pdX = 0;
                pdY = 0;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            else
                            {
                                this.GetChannel().GetOffsetMachineOriginToZeroPoint(this.OID, ref tmpPdX, ref tmpPdY);
                                SessionInstance.IsServiceAlive = true;
                                break; //out of loop
                            }
                        }
                        catch (CommunicationException ex1)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                        }
                        catch (SocketException ex2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
                        }
                    }
                    
                    pdX = tmpPdX;
                    pdY = tmpPdY;
                    scope.Commit();
                }

            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.GetOffsetMachineOriginToZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Evaluates support pin module configuration
        /// </summary>	
        /// <param name="supportPinModuleType"></param>	
        /// <returns>Returns the requested support pin configuration</returns>
        public Option GetSupportPinModuleOption(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SupportPinModuleType supportPinModuleType)
        {
            // The enum is sent to the server as its integer value. The result is null when the
            // server returns null or when every attempt fails. Otherwise ObjectInstanceHelper
            // supplies a proxy with this station as parent and true as the last argument, unlike
            // the false used in LoadData.
            try
            {
                int pnSupportPinModuleType = (int)supportPinModuleType;
                Option returnGetSupportPinModuleOptionValue = null;
    
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Option dataOut = null;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            else
                            {
                                dataOut = this.GetChannel().GetSupportPinModuleOption_Int(this.OID, pnSupportPinModuleType);
                                SessionInstance.IsServiceAlive = true;
                                break; //out of loop
                            }
                        }
                        catch (CommunicationException ex1)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                        }
                        catch (SocketException ex2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
                        }
                    }
                    
                    if (dataOut != null) {
                        returnGetSupportPinModuleOptionValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Option, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Option>(this.SessionInstance, dataOut, this, true);
                    }
                    // Commit runs whether or not an Option came back.
                    scope.Commit();
                }

                return returnGetSupportPinModuleOptionValue;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.GetSupportPinModuleOption_Int(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// This function determines the conveyor wideness based on a single lane or chucked dual lane conveyor.
        /// </summary>	
        /// <param name="laneCount">in param.  This parameter is an in variable of type int.</param>		
        /// <param name="railOrient">in param.  This parameter is an in variable of type FixedConveyorRailOrientation.</param>		
        /// <param name="laneId">in param.  This parameter is an in variable of type int.</param>		
        /// <param name="fixedRailPosition">in param.  This parameter is an in variable of type double.</param>		
        /// <param name="bIsFlexible">in param.  This parameter is an in variable of type bool.</param>		
        /// <param name="bIsChuck">in param.  This parameter is an in variable of type bool.</param>		
        /// <returns>Returns the conveyor wideness requested.</returns>
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness GetConveyorWideness(int laneCount, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FixedConveyorRailOrientation railOrient, int laneId, double fixedRailPosition, bool bIsFlexible, bool bIsChuck)
        {
            // The inputs are copied to locals and the rail orientation is sent as its integer. The
            // server's integer answer is cast to ConveyorWideness, then passed through the
            // business rule hook, which returns it unchanged.
            try
            {
                int pnLaneCount = laneCount;
                int pFixedRailOrientation = (int)railOrient;
                int pnLaneId = laneId;
                double pdFixedRailPosition = fixedRailPosition;
                bool pbIsFlexible = bIsFlexible;
                bool pbIsChuck = bIsChuck;
                Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness returnGetConveyorWidenessValue = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness.Undefined;
                
                int tmpReturnGetConveyorWidenessValue = 0;
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            else
                            {
                                tmpReturnGetConveyorWidenessValue = this.GetChannel().GetConveyorWideness_Int(this.OID, pnLaneCount, pFixedRailOrientation, pnLaneId, pdFixedRailPosition, pbIsFlexible, pbIsChuck);
                                SessionInstance.IsServiceAlive = true;
                                break; //out of loop
                            }
                        }
                        catch (CommunicationException ex1)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
                        }
                        catch (SocketException ex2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex2, SessionInstance);
                        }
                    }
                    
                    // This cast always replaces the Undefined initial value. When no attempt
                    // succeeds, tmpReturnGetConveyorWidenessValue is still 0, so the result is
                    // whichever ConveyorWideness member has the value 0. Example: a server reply
                    // of 2 becomes (ConveyorWideness)2.
                    returnGetConveyorWidenessValue = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness)tmpReturnGetConveyorWidenessValue;
                    scope.Commit();
                }

                // The hook receives the original enum argument, not the integer sent to the
                // server, and runs outside the transaction scope.
                returnGetConveyorWidenessValue = OnGetConveyorWideness_IntBusinessRuleCheck(returnGetConveyorWidenessValue, laneCount, railOrient, laneId, fixedRailPosition, bIsFlexible, bIsChuck);
                return returnGetConveyorWidenessValue;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.GetConveyorWideness_Int(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion //Service Object Methods
        
        #region Framework Methods
        /// <summary>
        /// Finds the object given its OID.  Do not search for objects referenced through aggregated properties.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>The found object instance or null if not found.</returns>
        public override IObject FindObject(int nOid)
        {
            // The start message is gated on IsDebugEnabled, but the result message in finally is
            // not. When InternalFindObject throws, proxy is still null, so finally logs "did not
            // find" before the exception propagates.
            IObject proxy = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString()); 
            }
            try
            {
                // Checks only this object's OID and then InternalFindSubObject, without walking
                // the child collections the way FindObjectDeep does.
                proxy = this.InternalFindObject(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (proxy != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, proxy.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }
            }
            return proxy;
        }

        /// <summary>
        /// Finds the object given its OID.  This method searches within sub-objects as well.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>The IObject object found, or null if not found.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject proxy = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString()); 
            }
            try
            {
                // Uses the same logging and rethrow pattern as FindObject; the child walk happens
                // in InternalFindObjectDeep.
                proxy = this.InternalFindObjectDeep(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (proxy != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, proxy.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }
            return proxy;
        }
        
        /// <summary>
        /// Provides a recursive call to gets all child ServerObjects up to a specified hierarchy level.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Indicates whether or not at only loaded objects should be included.</param>
        /// <param name="nHierarchyLevel">The number of levels to recurse, a value of -1 indicates all levels.</param>
        /// <param name="dictServerObjects">dictServerObjects is a dictionary with the key being the ServerObject and the value
        /// being the heirarchy level of the child object (relative to the parent).</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Null is rejected up front, because the finally block reads dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString()); 
            }
            try
            {
                // InternalGetChildServerObjects adds nothing, so the dictionary leaves this method
                // as it came in. The count in the closing log covers only entries the caller had
                // already added.
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Adds all child subobjects of this server object to the passed in list.
        /// </summary>
        /// <param name="childObjects">The list of child objects to add to.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Null is rejected before delegating. The internal method adds nothing, so the list
            // comes back unchanged.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
            try
            {
                this.InternalGetChildSubObjects(childObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Finds a child server object given an object identifier.
        /// </summary>
        /// <param name="nServerObjectId">The object identifier to locate.</param>
        /// <returns>The child server object found, or null if not found.</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject value = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString()); 
            }
            try
            {
                // Looks through this object and its children for a matching server object;
                // InternalFindServerObject sets the order.
                value = this.InternalFindServerObject(nServerObjectId);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (value != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, value.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString()); 
                }
            }
            return value;
        }

        /// <summary>
        /// Validates that the specified ServerObject is referenced in the hierarchy; otherwise it throws an exception.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns>Returns true if referenced, otherwise throws an exception.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // value stays false if the internal check throws, and finally logs that false before
            // the exception propagates. Otherwise the internal result is returned.
            bool value = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString()); 
            }
            try
            {
                value = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, value, ToString());
            }
            return value;
        }
        #endregion //Framework Methods

        #region Internal Framework Methods
        /// <summary>
        /// Matches this instance first, then hands every other OID to InternalFindSubObject.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }
            
                return InternalFindSubObject(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Search order: this object, then each of the eleven children in declaration order. They
        /// are placing areas, options, draw points, vision systems, barcode systems, hardware
        /// factors, HTMData, hardware configurations, conveyor systems, input shuttle and output
        /// shuttle. Null children are skipped and the first hit wins. OnInternalFindObjectDeep is
        /// asked only when nothing matched.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject returnObject = null;
            
                if (this.OID == nOid)
                {
                    return this;
                }
                
                if (_fieldPlacingAreas != null)
                {
                    // The cast to InternalIObject reaches the collection's internal deep search. A
                    // match inside the collection takes priority over the collection's own OID.
                    returnObject = ((InternalIObject)_fieldPlacingAreas).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    // The collection object itself is compared only after its inner search has
                    // missed.
                    if (((IObject)_fieldPlacingAreas).OID == nOid)
                    {
                        return _fieldPlacingAreas;
                    }
                }
                
                if (_fieldOptions != null)
                {
                    returnObject = ((InternalIObject)_fieldOptions).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldOptions).OID == nOid)
                    {
                        return _fieldOptions;
                    }
                }
                
                if (_fieldDrawPoints != null)
                {
                    returnObject = ((InternalIObject)_fieldDrawPoints).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldDrawPoints).OID == nOid)
                    {
                        return _fieldDrawPoints;
                    }
                }
                
                if (_fieldStaticVisionSystems != null)
                {
                    returnObject = ((InternalIObject)_fieldStaticVisionSystems).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldStaticVisionSystems).OID == nOid)
                    {
                        return _fieldStaticVisionSystems;
                    }
                }
                
                if (_fieldBarcodeSystems != null)
                {
                    returnObject = ((InternalIObject)_fieldBarcodeSystems).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldBarcodeSystems).OID == nOid)
                    {
                        return _fieldBarcodeSystems;
                    }
                }
                
                if (_fieldVisionAnalysisTypeHardwareFactors != null)
                {
                    returnObject = ((InternalIObject)_fieldVisionAnalysisTypeHardwareFactors).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldVisionAnalysisTypeHardwareFactors).OID == nOid)
                    {
                        return _fieldVisionAnalysisTypeHardwareFactors;
                    }
                }
                
                if (_fieldHTMData != null)
                {
                    returnObject = ((InternalIObject)_fieldHTMData).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldHTMData).OID == nOid)
                    {
                        return _fieldHTMData;
                    }
                }
                
                if (_fieldStaticHardwareConfigurations != null)
                {
                    returnObject = ((InternalIObject)_fieldStaticHardwareConfigurations).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldStaticHardwareConfigurations).OID == nOid)
                    {
                        return _fieldStaticHardwareConfigurations;
                    }
                }
                
                if (_fieldStaticConveyorSystems != null)
                {
                    returnObject = ((InternalIObject)_fieldStaticConveyorSystems).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldStaticConveyorSystems).OID == nOid)
                    {
                        return _fieldStaticConveyorSystems;
                    }
                }
                
                if (_fieldOptionalInputConveyorShuttle != null)
                {
                    returnObject = ((InternalIObject)_fieldOptionalInputConveyorShuttle).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldOptionalInputConveyorShuttle).OID == nOid)
                    {
                        return _fieldOptionalInputConveyorShuttle;
                    }
                }
                
                if (_fieldOptionalOutputConveyorShuttle != null)
                {
                    returnObject = ((InternalIObject)_fieldOptionalOutputConveyorShuttle).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    if (((IObject)_fieldOptionalOutputConveyorShuttle).OID == nOid)
                    {
                        return _fieldOptionalOutputConveyorShuttle;
                    }
                }
                
                // Fallback hook for objects outside the listed children; its answer is returned as
                // is.
                returnObject = OnInternalFindObjectDeep(nOid);
                return returnObject;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the same child order as InternalFindObjectDeep, but each child is asked through
        /// InternalFindServerObject, and a child container's own OID is never compared. Only this
        /// object's OID is checked directly, and the OnInternalFindServerObject hook is the last
        /// resort.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject value = null;
                if (this.OID == nServerObjectId)
                {
                    return this;
                }
            
                if (_fieldPlacingAreas != null)
                {
                    value = ((InternalIObject)_fieldPlacingAreas).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldOptions != null)
                {
                    value = ((InternalIObject)_fieldOptions).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldDrawPoints != null)
                {
                    value = ((InternalIObject)_fieldDrawPoints).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldStaticVisionSystems != null)
                {
                    value = ((InternalIObject)_fieldStaticVisionSystems).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldBarcodeSystems != null)
                {
                    value = ((InternalIObject)_fieldBarcodeSystems).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldVisionAnalysisTypeHardwareFactors != null)
                {
                    value = ((InternalIObject)_fieldVisionAnalysisTypeHardwareFactors).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldHTMData != null)
                {
                    value = ((InternalIObject)_fieldHTMData).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldStaticHardwareConfigurations != null)
                {
                    value = ((InternalIObject)_fieldStaticHardwareConfigurations).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldStaticConveyorSystems != null)
                {
                    value = ((InternalIObject)_fieldStaticConveyorSystems).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldOptionalInputConveyorShuttle != null)
                {
                    value = ((InternalIObject)_fieldOptionalInputConveyorShuttle).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                if (_fieldOptionalOutputConveyorShuttle != null)
                {
                    value = ((InternalIObject)_fieldOptionalOutputConveyorShuttle).InternalFindServerObject(nServerObjectId);
                    if (value != null)
                    {
                        return value;
                    }
                }
                
                value = OnInternalFindServerObject(nServerObjectId);
                return value;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Empty body: bOnlyIncludeLoaded and nHierarchyLevel have no effect, and the dictionary is
        /// not touched.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // No child ServerObjects.
        }

        /// <summary>
        /// Empty body: childObjects is left unchanged.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            // No child SubObjects.
        }
        
        /// <summary>
        /// Returns true as soon as this object, anything inside a child, or a child container
        /// itself matches nOid. Children are tried in the same order as InternalFindObjectDeep.
        /// Otherwise the answer comes from OnInternalIsReferencedInHierarchy.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }
            
                if (_fieldPlacingAreas != null)
                {
                    // Inner references are checked before the container's own OID, in the same way
                    // as the deep search.
                    if (((InternalIObject)_fieldPlacingAreas).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldPlacingAreas).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldOptions != null)
                {
                    if (((InternalIObject)_fieldOptions).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldOptions).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldDrawPoints != null)
                {
                    if (((InternalIObject)_fieldDrawPoints).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldDrawPoints).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldStaticVisionSystems != null)
                {
                    if (((InternalIObject)_fieldStaticVisionSystems).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldStaticVisionSystems).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldBarcodeSystems != null)
                {
                    if (((InternalIObject)_fieldBarcodeSystems).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldBarcodeSystems).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldVisionAnalysisTypeHardwareFactors != null)
                {
                    if (((InternalIObject)_fieldVisionAnalysisTypeHardwareFactors).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldVisionAnalysisTypeHardwareFactors).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldHTMData != null)
                {
                    if (((InternalIObject)_fieldHTMData).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldHTMData).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldStaticHardwareConfigurations != null)
                {
                    if (((InternalIObject)_fieldStaticHardwareConfigurations).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldStaticHardwareConfigurations).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldStaticConveyorSystems != null)
                {
                    if (((InternalIObject)_fieldStaticConveyorSystems).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldStaticConveyorSystems).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldOptionalInputConveyorShuttle != null)
                {
                    if (((InternalIObject)_fieldOptionalInputConveyorShuttle).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldOptionalInputConveyorShuttle).OID == nOid)
                    {
                        return true;
                    }
                }
                
                if (_fieldOptionalOutputConveyorShuttle != null)
                {
                    if (((InternalIObject)_fieldOptionalOutputConveyorShuttle).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (((IObject)_fieldOptionalOutputConveyorShuttle).OID == nOid)
                    {
                        return true;
                    }
                }
                
                // Reached only when no listed child and no child container matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion //Internal Framework Methods
        
        #region IUndo Members
        /// <summary>
        /// Only the first UndoProperty of the operation is handled. Its value goes through
        /// OnCustomUndo, and the returned value is written back into that same UndoProperty, so the
        /// operation holds the adjusted value afterwards. Any further entries in the operation are
        /// not touched.
        /// </summary>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty undoProperty = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId enmPropertyId = undoProperty.Id;
            object oValue = undoProperty.Value;
            oValue = OnCustomUndo(enmPropertyId, oValue);
            undoProperty.Value = oValue;
        }
        #endregion
    }
}
