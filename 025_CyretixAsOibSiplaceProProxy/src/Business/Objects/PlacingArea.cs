/*
 * Serves as the client-side proxy for a placing area. Its scalar values and child collections are
 * filled from a server data contract and then registered in the session's object cache. An
 * instance gets its data in one of two ways: a constructor passes a data contract to LoadData, or,
 * when created on the client, it only records its parent and association id and marks itself
 * loaded. LoadData copies the scalars, registers the object, then rebuilds the stop edge and
 * gantry lists and two dictionaries keyed by conveyor system, resolving every child through
 * ObjectInstanceHelper. The public find and reference-check methods wrap Internal counterparts
 * with logging, and those walk this object, the four collections in a fixed order, then the On
 * hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <date>
    /// 5/27/2019 2:45:04 PM
    /// </date>
    [global::System.Serializable()]
    public sealed class PlacingArea : global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, global::System.Runtime.Serialization.IDeserializationCallback, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        /// <summary>
        /// Runs after the serialized object graph has been rebuilt, so the collection fields
        /// already hold their deserialized contents here. The session is not read from the stream
        /// but taken from the static Session.InitializingSessionForDeserialization, so that slot
        /// must hold the target session before deserialization starts. Otherwise the object ends up
        /// with no session and is not put back into any cache.
        /// </summary>
        void global::System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
            // Both checks must pass before re-registering. A null session skips the cache, and so
            // does a non-resource object. This mirrors LoadData, which registers only after
            // marking the object as a resource object.
            if ((_session != null) && (IsResourceObject))
            {
                // Re-adds the object under its current OID, the same call LoadData uses, so
                // lookups through the session cache find the deserialized instance again.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after any cache entry exists, so they are restored
            // even when the cache step was skipped.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Links to StopEdgeCollection.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StopEdge> _fieldStopEdges;

        /// <summary>
        /// Accessor method of the StopEdges property.
        /// </summary>
        /// <value>Type StopEdgeCollection.</value>
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Links to StopEdgeCollection.")]
        [global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("StopEdge", global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StopEdge> StopEdges
        {
            // Holds null on an object built by the client-create constructor or the parameterless
            // one, because only LoadData assigns this list. After any LoadData it is a list, and
            // the list is empty when the data carried no stop edges. Each load replaces the
            // instance, so a reference fetched earlier does not show items from a later load.
            get { return _fieldStopEdges; }
        }

        /// <summary>
        /// A gantry is a transport mechanism on which a head is positioned. Use this property to work with available gantries.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Gantry> _fieldGantrys;

        /// <summary>
        /// Accessor method of the Gantrys property.
        /// </summary>
        /// <value>Type GantryCollection.</value>
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("A gantry is a transport mechanism on which a head is positioned. Use this property to work with available gantries.")]
        [global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("Gantry", global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Gantry> Gantrys
        {
            // Has the same lifecycle as StopEdges: null until LoadData, then a newly built list on
            // every load, filled with gantry proxies resolved one per data item.
            get { return _fieldGantrys; }
        }

        /// <summary>
        /// Read only.  A return value of '1' indicates the current gantry is equipped with a PCB camera to measure board fiducials.  Default = 0Note: If the station is equipped with two gantries, the other gantry assists in the component pick-up process.
        /// </summary>
        private int _fieldPCBPositionRecognitionGantry = 0;

        /// <summary>
        /// Accessor method of the PCBPositionRecognitionGantry property.
        /// </summary>
        /// <value>Type Int32.</value>
        [global::System.ComponentModel.DefaultValue(0)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read only.  A return value of '1' indicates the current gantry is equipped with a PCB camera to measure board fiducials.  Default = 0Note: If the station is equipped with two gantries, the other gantry assists in the component pick-up process.")]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int PCBPositionRecognitionGantry
        {
            // Has no setter. The only writer is LoadData, which copies the contract value
            // unchanged, with no check that it is 0 or 1. It reads 0 before any load.
            get { return _fieldPCBPositionRecognitionGantry; }
        }

        /// <summary>
        /// Read only.  Time required to move a board into and out of a placing area via conveyor.
        /// </summary>
        private int _fieldPCBChangingTime = 0;

        /// <summary>
        /// Accessor method of the PCBChangingTime property.
        /// </summary>
        /// <value>Type Int32.</value>
        [global::System.ComponentModel.DefaultValue(0)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read only.  Time required to move a board into and out of a placing area via conveyor.")]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int PCBChangingTime
        {
            // Copied as an integer straight from the data contract in LoadData. This class does no
            // unit conversion or range check, and the value is 0 before any load.
            get { return _fieldPCBChangingTime; }
        }

        /// <summary>
        /// For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.
        /// </summary>
        private int _fieldSubID = 0;

        /// <summary>
        /// Accessor method of the SubID property.
        /// </summary>
        /// <value>Type Int32.</value>
        [global::System.ComponentModel.DefaultValue(0)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int SubID
        {
            // Assigned only from the contract in LoadData. It is 0 before loading, matching its
            // DefaultValue attribute.
            get { return _fieldSubID; }
        }

        /// <summary>
        /// FixedStopEdges
        /// </summary>
        private bool _fieldFixedStopEdges = true;

        /// <summary>
        /// Accessor method of the FixedStopEdges property.
        /// </summary>
        /// <value>Type Boolean.</value>
        [global::System.ComponentModel.DefaultValue(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("FixedStopEdges")]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public bool FixedStopEdges
        {
            // Starts as true, not false, so an object created on the client and never loaded
            // reports true. LoadData overwrites it with the contract value.
            get { return _fieldFixedStopEdges; }
        }

        /// <summary>
        /// Maximum StopEdge Count
        /// </summary>
        private int _fieldMaxStopEdgeCount = 1;

        /// <summary>
        /// Accessor method of the MaxStopEdgeCount property.
        /// </summary>
        /// <value>Type Int32.</value>
        [global::System.ComponentModel.DefaultValue(1)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Maximum StopEdge Count")]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int MaxStopEdgeCount
        {
            // Starts at 1 rather than 0, so an unloaded object reports one allowed stop edge.
            // LoadData overwrites it with whatever the contract carries.
            get { return _fieldMaxStopEdgeCount; }
        }

        /// <summary>
        /// A static interfering edge in a placing area. The plament head has to move the Z axis (and the component) beyond this edge to be able to move unrestricted in X and Y directions.
        /// </summary>
        private double _fieldStaticInterferingEdgeZ = 0;

        /// <summary>
        /// Accessor method of the StaticInterferingEdgeZ property.
        /// </summary>
        /// <value>Type Double.</value>
        [global::System.ComponentModel.DefaultValue((double)0)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("A static interfering edge in a placing area. The plament head has to move the Z axis (and the component) beyond this edge to be able to move unrestricted in X and Y directions.")]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double StaticInterferingEdgeZ
        {
            // A double that defaults to 0 and is written only by LoadData.
            get { return _fieldStaticInterferingEdgeZ; }
        }

        /// <summary>
        /// Contains additional placement range limits depeding on the conveyor system.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticPlacementRangeLimit> _fieldPlacementRangeLimits;

        /// <summary>
        /// Accessor method of the PlacementRangeLimits property.
        /// </summary>
        /// <value>Type StaticStationConveyorSystem to StaticPlacementRangeLimit.</value>
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Contains additional placement range limits depeding on the conveyor system.")]
        [global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("StaticStationConveyorSystem", global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("StaticPlacementRangeLimit", global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticPlacementRangeLimit> PlacementRangeLimits
        {
            // Null until LoadData. Each load builds a new dictionary in which both keys and values
            // are proxies resolved through ObjectInstanceHelper with this dictionary as owner.
            get { return _fieldPlacementRangeLimits; }
        }

        /// <summary>
        /// Conveyor type specific settings of the default stopper offset.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem, double> _fieldCoveyorTypeSpecificDefaultStopperPositionOffsets;

        /// <summary>
        /// Accessor method of the CoveyorTypeSpecificDefaultStopperPositionOffsets property.
        /// </summary>
        /// <value>Type StaticStationConveyorSystem to Double.</value>
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Conveyor type specific settings of the default stopper offset.")]
        [global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("StaticStationConveyorSystem", global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("double", global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Double)]
        [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem, double> CoveyorTypeSpecificDefaultStopperPositionOffsets
        {
            // Null until LoadData. Keys are conveyor system proxies, and values are raw doubles
            // copied straight from the contract without any proxy lookup.
            get { return _fieldCoveyorTypeSpecificDefaultStopperPositionOffsets; }
        }


        #region initialization --------------------------------------------------------
        /// <summary>
        /// Sets nothing, leaving every scalar at its field initializer and all four collections
        /// null until LoadData or deserialization fills them.
        /// </summary>
        internal PlacingArea()
        { }
        #endregion

        #region update from server --------------------------------------------------
        /// <summary>
        /// Order matters here. The parent is set first, then LoadData runs, which uses
        /// SessionInstance and so relies on the session handed to the base constructor.
        /// Registration with the parent comes last, after LoadData has set the OID from the data.
        /// </summary>
        internal PlacingArea(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingArea data, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region create new object from client ---------------------------------------
        /// <summary>
        /// Loads no data contract, so all four collection fields stay null and the scalars keep
        /// their initializers, such as FixedStopEdges true and MaxStopEdgeCount 1. IsLoaded is
        /// still set true, and the null checks in the find methods below exist for exactly this
        /// state.
        /// </summary>
        internal PlacingArea(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            // The association id is recorded before the object registers itself with the parent's
            // cache.
            this._aid = aid;
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region update from server with association ---------------------------------
        /// <summary>
        /// Matches the server-load constructor, but also stores the association id. The id is
        /// assigned after LoadData, and LoadData never touches _aid.
        /// </summary>
        internal PlacingArea(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingArea data, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            this._aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region load data from other object -----------------------------------------
        /// <summary>
        /// Accepts any contract base object. The as-cast gives null for a different contract type
        /// and for null input, and in both cases nothing is loaded and no error is raised.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingArea b = data as global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingArea;
            if (b != null) { LoadData(b); }
        }


        #endregion

        #region LoadData

        /// <summary>
        /// Runs under LockObject, so two loads of the same proxy cannot interleave their field
        /// writes. The data argument must not be null, because its OID is read for the log message
        /// before any check.
        /// </summary>
        internal void LoadData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingArea data)
        {

            lock (LockObject)
            {
                // This log line is written before the early-return test, so it also appears for
                // calls that change nothing.
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading PlacingArea with OID: {0}", new object[] { data.OID });

                // Once a resource object is loaded, later calls return here and keep the old
                // values. For example, a second call carrying a new PCBChangingTime leaves the
                // first value in place.
                if ((IsLoaded) && (IsResourceObject)) return;
                // Cleared for the whole load. If any step below throws, the object stays marked as
                // not loaded, because the final assignment to true is never reached.
                IsLoaded = false;

                // Only negative OIDs are looked up in the session's OID map. For example, data.OID
                // of -5 with a map entry from -5 to 1234 becomes 1234, while -5 with no entry
                // stays -5 and positive OIDs pass through unchanged.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // Writes the mapped OID back into the caller's data contract, so the
                        // contract object is changed as well as this proxy.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before base.LoadData and before the cache registration, so both
                // of those steps see the final, possibly remapped, value.
                SetOid(data.OID);
                // The six scalar fields are copied one by one with no validation, overwriting the
                // initializer defaults.
                _fieldPCBPositionRecognitionGantry = data.PCBPositionRecognitionGantry;
                _fieldPCBChangingTime = data.PCBChangingTime;
                _fieldSubID = data.SubID;
                _fieldFixedStopEdges = data.FixedStopEdges;
                _fieldMaxStopEdgeCount = data.MaxStopEdgeCount;
                _fieldStaticInterferingEdgeZ = data.StaticInterferingEdgeZ;
                // The base class loads its part of the same contract after the scalars specific to
                // this class are in place.
                base.LoadData(data);
                // Marks the object as a resource object and then puts it in the session cache
                // under its OID. From then on the early-return check above can stop later loads,
                // and this happens before any child collection is built.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                // Always creates a new list, even when the data has no stop edges, so after a load
                // StopEdges is never null.
                _fieldStopEdges = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StopEdge>(SessionInstance, this, false, false);
                // A null collection in the contract leaves the new list empty instead of failing.
                if (data.StopEdges != null)
                {
                    foreach (global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StopEdge item in data.StopEdges)
                    {
                        // Each stop edge contract is turned into its proxy through the session.
                        // The new list is passed as the owner argument, so children are tied to
                        // this list, not directly to the placing area.
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StopEdge tmp =
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<
                                global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StopEdge,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StopEdge>
                            (SessionInstance, item, _fieldStopEdges);
                        // Items are added through AddInternal, one per data item, in the order the
                        // contract enumerates them.
                        _fieldStopEdges.AddInternal(tmp);
                    }
                }
                // Gantries are rebuilt the same way as stop edges: a new list, an empty result on
                // null data, and one resolved proxy per item.
                _fieldGantrys = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Gantry>(SessionInstance, this, false, false);
                if (data.Gantrys != null)
                {
                    foreach (global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry item in data.Gantrys)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Gantry tmp =
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<
                                global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Gantry>
                            (SessionInstance, item, _fieldGantrys);
                        _fieldGantrys.AddInternal(tmp);
                    }
                }

                // The flags list holds a single false entry and is handed to the dictionary
                // constructor. The second dictionary below gets its own separate list with the
                // same single false.
                global::System.Collections.Generic.List<bool> readOnlyFlags = new global::System.Collections.Generic.List<bool>();
                readOnlyFlags.Add(false);
                // A new dictionary replaces any previous one, whether or not the contract carries
                // range limits.
                _fieldPlacementRangeLimits = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticPlacementRangeLimit>(SessionInstance, this, false, readOnlyFlags);
                if (data.PlacementRangeLimits != null)
                {
                    foreach (global::System.Collections.Generic.KeyValuePair<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem, global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticPlacementRangeLimit> item in data.PlacementRangeLimits)
                    {
                        // Each key and value is converted from contract object to proxy
                        // separately, with this dictionary as owner for both lookups.
                        global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem keyData =
                            item.Key;
                        // A conveyor system appearing in both dictionaries is resolved twice, once
                        // per dictionary, each time with that dictionary as owner.
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem key =
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<
                                global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem>
                            (SessionInstance, keyData, _fieldPlacementRangeLimits);
                        global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticPlacementRangeLimit valueData =
                            item.Value;
                        // Range limit values are proxies too, unlike the double values of the
                        // second dictionary.
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticPlacementRangeLimit value =
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<
                                global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticPlacementRangeLimit,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticPlacementRangeLimit>
                            (SessionInstance, valueData, _fieldPlacementRangeLimits);
                        // Each resolved key and value pair is added through AddInternal in the
                        // contract's enumeration order.
                        _fieldPlacementRangeLimits.AddInternal(key, value);
                    }
                }
                // This is a separate flags instance for the second dictionary, again holding a
                // single false.
                global::System.Collections.Generic.List<bool> readOnlyFlags2 = new global::System.Collections.Generic.List<bool>();
                readOnlyFlags2.Add(false);
                _fieldCoveyorTypeSpecificDefaultStopperPositionOffsets = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem, double>(SessionInstance, this, false, readOnlyFlags2);
                if (data.CoveyorTypeSpecificDefaultStopperPositionOffsets != null)
                {
                    foreach (global::System.Collections.Generic.KeyValuePair<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem, double> item in data.CoveyorTypeSpecificDefaultStopperPositionOffsets)
                    {
                        global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem keyData =
                            item.Key;
                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem key =
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<
                                global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem,
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticStationConveyorSystem>
                            (SessionInstance, keyData, _fieldCoveyorTypeSpecificDefaultStopperPositionOffsets);
                        // Values are plain doubles, so they pass through unchanged. For example,
                        // an offset of 2.5 in the contract is stored as 2.5 with no lookup or
                        // conversion.
                        double valueData =
                            item.Value;
                        double value =
                            valueData;
                        // Only the key goes through ObjectInstanceHelper, and the double is added
                        // as is.
                        _fieldCoveyorTypeSpecificDefaultStopperPositionOffsets.AddInternal(key, value);
                    }
                }
                // Reached only when every step above succeeded. For a resource object, this also
                // makes later LoadData calls return early.
                IsLoaded = true;
            }
        }

        #endregion

        #region Refresh and Reload -----------------------------

        /// <summary>
        /// Does nothing, so this object's values change only through LoadData, LoadDataFromBase or
        /// deserialization.
        /// </summary>
        public override void Reload()
        { }

        #endregion

        /// <summary>
        /// Asks SessionManager for a channel typed as the IPlacingArea service contract, named by
        /// the string "IPlacingArea" and bound to this object's session. A new request is made on
        /// every call.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPlacingArea GetChannel()
        {
            return global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPlacingArea>("IPlacingArea", SessionInstance);
        }

        /// <summary>
        /// Exposes the service channel through the IProxy interface as a plain object, by calling
        /// GetChannel each time.
        /// </summary>
        object global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Logs the start only when debug logging is on, then delegates. Any exception is logged at
        /// error level and rethrown. The finally block logs the outcome without the debug check, so
        /// a thrown exception leaves result null and also produces a "did not find" line.
        /// </summary>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
            if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting PlacingArea[{1}]:FindObject({0})", new object[] { nOid, OID });
            }
            try
            {
                // Searches only this object and the OnInternalFindObject hook, not the four
                // collections. Use FindObjectDeep to reach stop edges, gantries or dictionary
                // entries.
                result = InternalFindObject(nOid);
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.FindObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{2}].FindObject({0}) found object type: {1}", new object[] { nOid, result.GetType().Name, OID });
                }
                else
                {
                    global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{1}].FindObject({0}) did not find Object", new object[] { nOid, OID });
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same logging wrapper as FindObject, but delegates to the deep search, which
        /// also walks the child collections.
        /// </summary>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
            if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting PlacingArea[{1}]:FindObjectDeep({0})", new object[] { nOid, OID });
            }
            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.FindObjectDeep(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{2}].FindObjectDeep({0}) found object type: {1}", new object[] { nOid, result.GetType().Name, OID });
                }
                else
                {
                    global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{1}].FindObjectDeep({0}) did not find Object", new object[] { nOid, OID });
                }
            }
            return result;
        }
        /// <summary>
        /// A null dictionary throws before any logging. The final log reports
        /// dictServerObjects.Count, which counts entries already present before the call, because
        /// InternalGetChildServerObjects here leaves the dictionary unchanged.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new global::System.ArgumentNullException("dictServerObjects");
            if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting PlacingArea[{2}]:GetChildServerObjects({0},{1})", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID });
            }
            try
            {
                // Delegates to InternalGetChildServerObjects. An exception from there is logged at
                // error level by the catch below and rethrown unchanged.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.GetChildServerObjects(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count });
            }
        }

        /// <summary>
        /// A null list throws ArgumentNullException. Unlike the other wrappers, there is no start
        /// or result log, only the error log on exceptions.
        /// </summary>
        public override void GetChildSubObjects(global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            if (childObjects == null) throw new global::System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.GetChildSubObjects(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Uses the same wrapper pattern as FindObject: a debug start line, an error log with
        /// rethrow, and an outcome line always written in finally.
        /// </summary>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
            if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting PlacingArea[{1}]:FindServerObject({0})", new object[] { nServerObjectId, OID });
            }
            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.FindServerObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{2}].FindServerObject({0}) found object type: {1}", new object[] { nServerObjectId, result.GetType().Name, OID });
                }
                else
                {
                    global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{1}].FindServerObject({0}) did not find Object", new object[] { nServerObjectId, OID });
                }
            }
            return result;
        }
        /// <summary>
        /// The finally block logs the boolean result, which is still false when the inner call
        /// threw.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting PlacingArea[{1}]:IsReferencedInHierarchy({0})", new object[] { nOid, OID });
            }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.IsReferencedInHierarchy(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea[{2}].IsReferencedInHierarchy({0}) returning: {1}", new object[] { nOid, result, OID });
            }
            return result;
        }

        /// <summary>
        /// Reads only the first entry of the undo operation. Its id and value go through
        /// OnCustomUndo, and the returned value is written back into that same entry, while no
        /// field of this class is assigned here.
        /// </summary>
        void global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            var p = operation[0];
            var id = p.Id;
            var value = p.Value;
            // execute the property operation
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId _propId = id;
            // The hook gets the property id and stored value and returns the value to keep in the
            // operation.
            value = OnCustomUndo(id, value);
            p.Value = value;
        }


        /// <summary>
        /// Implementation of the FindObject interface.
        /// </summary>
        /// <param name="nOid">
        ///  The unique id of the searched object.
        /// </param>
        /// <returns>
        /// Found object.
        /// </returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            // Matches only its own OID and otherwise returns whatever OnInternalFindObject
            // returns. Errors are logged here and rethrown, so a FindObject call failing inside
            // this method writes the error twice.
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
                // The hook is consulted only when the OID is not this object's own.
                result = OnInternalFindObject(nOid);
                return result;
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.InternalFindObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// The deep search runs in a fixed order: this object, StopEdges, Gantrys,
        /// PlacementRangeLimits, the stopper offset dictionary, then the OnInternalFindObjectDeep
        /// hook. The first hit wins. For example, an OID that belongs to a gantry misses in
        /// StopEdges and is returned from the Gantrys search.
        /// </summary>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
                if (OID == nOid)
                {
                    return this;
                }
                // Null collections are skipped, which happens on client-created objects that were
                // never loaded.
                if (_fieldStopEdges != null)
                {
                    // The collection's contents are searched before the collection's own OID is
                    // compared, so an item inside wins over the collection if both share an OID.
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldStopEdges).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    // A collection can itself be the result, and the caller then receives the list
                    // or dictionary proxy instead of an element.
                    if (_fieldStopEdges.OID == nOid)
                    {
                        return _fieldStopEdges;
                    }
                }
                if (_fieldGantrys != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGantrys).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    if (_fieldGantrys.OID == nOid)
                    {
                        return _fieldGantrys;
                    }
                }
                // Dictionary searches come after both lists, so a match in a list hides any match
                // here.
                if (_fieldPlacementRangeLimits != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldPlacementRangeLimits).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    if (_fieldPlacementRangeLimits.OID == nOid)
                    {
                        return _fieldPlacementRangeLimits;
                    }
                }
                if (_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    if (_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets.OID == nOid)
                    {
                        return _fieldCoveyorTypeSpecificDefaultStopperPositionOffsets;
                    }
                }
                // The hook runs only when no collection produced a match.
                result = OnInternalFindObjectDeep(nOid);

                return result;
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.InternalFindObjectDeep(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// This object's own OID is not compared here, only the collections and then the hook. Each
        /// collection is asked through its InternalFindServerObject, and the first non-null result
        /// is returned.
        /// </summary>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject result = null;
                if (_fieldStopEdges != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldStopEdges).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        return result;
                    }
                }
                if (_fieldGantrys != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGantrys).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        return result;
                    }
                }
                if (_fieldPlacementRangeLimits != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldPlacementRangeLimits).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        return result;
                    }
                }
                if (_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets != null)
                {
                    result = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        return result;
                    }
                }
                // Falls back to OnInternalFindServerObject when none of the four collections
                // returned an object.
                result = OnInternalFindServerObject(nServerObjectId);

                return result;
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.InternalFindServerObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Leaves the dictionary unchanged, so GetChildServerObjects adds no entries for this
        /// class.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
        }
        /// <summary>
        /// Leaves the list unchanged, so GetChildSubObjects adds nothing for this class.
        /// </summary>
        public override void InternalGetChildSubObjects(global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
        }


        /// <summary>
        /// Follows the same order as the deep search: own OID first, then for each non-null
        /// collection its contents and then its own OID, then the hook. The method returns true at
        /// the first match and returns false only when the hook also says false.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldStopEdges != null)
                {
                    // The collection's contents are checked before the collection's own OID.
                    if (((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldStopEdges).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldStopEdges.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldGantrys != null)
                {
                    if (((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldGantrys).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldGantrys.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldPlacementRangeLimits != null)
                {
                    if (((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldPlacementRangeLimits).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldPlacementRangeLimits.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets != null)
                {
                    if (((global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldCoveyorTypeSpecificDefaultStopperPositionOffsets.OID == nOid)
                    {
                        return true;
                    }
                }
                // Reached only after every non-null collection was checked without a match, so the
                // hook decides the final answer.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (global::System.Exception e)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("PlacingArea.InternalIsReferencedInHierarchy(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }
    }
}
