/*
 * Client-side read-only proxy for a station's conveyor system, filled from a data-contract object
 * and kept in the session's object cache. LoadData copies the scalar settings and keeps the
 * conveyor system type as a coupler id that the ConveyorSystemType getter and the search methods
 * resolve lazily. It also reuses or creates child proxies for the offset and the two extensions,
 * and rebuilds the fixed-rail dictionary and clearance list on every load. The two
 * RetrieveFixedRailSetting overloads ask a service channel for a rail position and retry on
 * communication errors. The find and reference-check methods walk the same children in a fixed
 * order, and deserialization re-registers the object and restores parent links.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// A StaticStationConveyorSystem can adapt its settings within the boundries defined
    ///  by the attributes of StationConveyorSystemType for example with the speed (DefaultConveyorSpeed, MinimumConveyorSpeed ,MaximumConveyorSpeed ).
    ///  With the StationConveyorSystemType, it is configurable which kinds of conveyors are build into a station.
    /// </summary>
    [Serializable]
    public sealed class StaticStationConveyorSystem : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region call to service objects
        /// <summary>
        /// Method RetrieveFixedRailSetting 
        /// </summary>		
        /// <param name="lLaneId">Parameter LaneId of type Int.</param>
        /// <param name="nFixedRailOrientation">Parameter FixedRailOrientation of type FixedConveyorRailOrientation
        /// Enumerator containing the FixedRail orientations available at an Conveyor (Left, Middle, Right).</param>
        /// <param name="nConveyorWideness">Parameter ConveyorWideness of type ConveyorWideness
        /// Enumerator containing the wideness types available at an Conveyor (Small, Normal, Large).</param>
        /// <param name="nConveyorMode">Parameter ConveyorMode of type ConveyorMode
        /// Enumerator containing the transportation modes available at an Conveyor (Forward, Backward).</param>
        /// <param name="nPlacmentMode">Parameter PlacmentMode of type StationPlacementMode
        /// Enumerator containing the placement modes available at a Station (InLine, Parallel).</param>
        /// <param name="pdFixedRailPosition">Parameter FixedRailPosition of type Double</param>
        /// <returns></returns>
        public bool RetrieveFixedRailSetting(int lLaneId, FixedConveyorRailOrientation nFixedRailOrientation, ConveyorWideness nConveyorWideness, ConveyorMode nConveyorMode, StationPlacementMode nPlacmentMode, out double pdFixedRailPosition)
        {
            // Stays false, and becomes the return value, when no attempt completes; if
            // MaxNumberOfRetryAttempts is zero or less the loop never runs and the caller gets
            // false with a position of 0.
            bool bRetVal = false;
            try
            {
                // The enum arguments are passed to the channel as plain ints, because the _Int
                // service method takes int parameters.
                int nwFixedRailOrientation = (int)nFixedRailOrientation;
                int nwConveyorWideness = (int)nConveyorWideness;
                int nwConveyorMode = (int)nConveyorMode;
                int nwPlacmentMode = (int)nPlacmentMode;
                // The out parameter must be assigned before any return, so it starts at 0 and
                // keeps that value unless a call returns normally.
                pdFixedRailPosition = 0;
                // The loop only advances through nTry, and nTry is changed only by the ref
                // argument handed to HandleCommunicationError after a failed attempt.
                int nTry = 0;
				while (nTry < SessionInstance.MaxNumberOfRetryAttempts)
				{
				    try
				    {
				        // Each attempt gets a fresh local for the ref argument, so a value from an
				        // attempt that threw is never copied to the caller.
				        double cls_pdFixedRailPosition = 0;
				        // A new channel is fetched for each attempt. The object is identified by
				        // its OID, ParentId and ServerObjectId alongside the lane, orientation,
				        // wideness, mode and placement values.
				        bRetVal = GetChannel().RetrieveFixedRailSetting_Int(OID, ParentId, ServerObjectId, lLaneId, nwFixedRailOrientation, nwConveyorWideness, nwConveyorMode, nwPlacmentMode, ref cls_pdFixedRailPosition);
				        pdFixedRailPosition = cls_pdFixedRailPosition;
				        // One successful call ends the retries, whatever bool the service
				        // returned.
				        break;
				    }
				    #region catch communication exceptions
                    catch (CommunicationException e)
				    {
                        // Only CommunicationException and SocketException are retried here; any
                        // other exception, including one thrown by HandleCommunicationError
                        // itself, reaches the outer catch.
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, e, SessionInstance);
                    }
				    catch (System.Net.Sockets.SocketException e)
				    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, e, SessionInstance);
				    }
				    #endregion
				}
				// The service's own result is returned after a successful attempt. False can mean
				// the service said no or that no attempt succeeded, and the out value is 0 in the
				// second case.
				return bRetVal;
			}
			catch (Exception e)
			{
				// After logging, the bare throw rethrows the original exception with its stack
				// trace intact.
				Logger.DoLog("StaticStationConveyorSystem:RetrieveFixedRailSetting2(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
        }

        /// <summary>
        /// Method RetrieveFixedRailSetting 
        /// </summary>		
        /// <param name="lLaneId">Parameter LaneId of type Int.</param>
        /// <param name="nFixedRailOrientation">Parameter FixedRailOrientation of type FixedConveyorRailOrientation
        /// Enumerator containing the FixedRail orientations available at an Conveyor (Left, Middle, Right).</param>
        /// <param name="nConveyorWideness">Parameter ConveyorWideness of type ConveyorWideness
        /// Enumerator containing the wideness types available at an Conveyor (Small, Normal, Large).</param>
        /// <param name="nConveyorMode">Parameter ConveyorMode of type ConveyorMode
        /// Enumerator containing the transportation modes available at an Conveyor (Forward, Backward).</param>
        /// <param name="pdFixedRailPosition">Parameter FixedRailPosition of type Double</param>
        /// <returns></returns>
        public bool RetrieveFixedRailSetting(int lLaneId, FixedConveyorRailOrientation nFixedRailOrientation, ConveyorWideness nConveyorWideness, ConveyorMode nConveyorMode, out double pdFixedRailPosition)
        {
            // Same retry scheme as the overload above, without the placement mode; this one calls
            // RetrieveFixedRailSetting2_Int on the channel.
            bool bRetVal = false;
            try
            {
                int nwFixedRailOrientation = (int)nFixedRailOrientation;
                int nwConveyorWideness = (int)nConveyorWideness;
                int nwConveyorMode = (int)nConveyorMode;
                // Assigned up front so every exit path that returns has set the out value; it
                // stays 0 until a call succeeds.
                pdFixedRailPosition = 0;
                int nTry = 0;
				// As in the other overload, the loop ends on the first successful call or once
				// HandleCommunicationError has moved nTry up to the session's retry limit.
				while (nTry < SessionInstance.MaxNumberOfRetryAttempts)
				{
				    try
				    {
				        double cls_pdFixedRailPosition = 0;
				        // Only lane, orientation, wideness and mode are sent, so the position
				        // comes back without a placement-mode argument.
				        bRetVal = GetChannel().RetrieveFixedRailSetting2_Int(OID, ParentId, ServerObjectId, lLaneId, nwFixedRailOrientation, nwConveyorWideness, nwConveyorMode, ref cls_pdFixedRailPosition);
				        pdFixedRailPosition = cls_pdFixedRailPosition;
				        // Leaving the loop here skips any remaining attempts; the copied value is
				        // what the caller receives.
				        break;
				    }
				    #region catch communication exceptions
                    catch (CommunicationException e)
				    {
                        // A communication failure is passed on with nTry by reference; the loop
                        // condition is checked again afterwards.
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, e, SessionInstance);
                    }
				    catch (System.Net.Sockets.SocketException e)
				    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, e, SessionInstance);
				    }
				    #endregion
				}
				// False with position 0 comes back when the retries ran out without a completed
				// call.
				return bRetVal;
			}
			catch (Exception e)
			{
				// Logged and rethrown unchanged, so callers still see the original exception type.
				Logger.DoLog("StaticStationConveyorSystem:RetrieveFixedRailSetting(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
        }

        #endregion

        /// <summary>
        /// Runs once the serialized object graph has been rebuilt. It gives the object a session,
        /// re-registers it in that session's static cache and restores parent links.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session must be set first, because the cache registration on the next lines
            // reads _session and needs a live session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects go into the cache, and nothing is registered when the
            // deserialization session is null.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after the object has its session and cache entry.
            SetParentsAfterDeserialization();
        }
        
        #region class members

        /// <summary>
        /// Resolved conveyor system type, filled on first use from the coupler below. LoadData
        /// clears it whenever the coupler gets a new id.
        /// </summary>
        private ConveyorSystemType _fieldConveyorSystemType;
        /// <summary>
        /// Offset child. LoadData refreshes it in place when the incoming data has the same OID and
        /// object type, and replaces it otherwise.
        /// </summary>
        private Point3d _fieldOffset;
        /// <summary>
        /// Maps a pair of lane number and operation setting to a fixed rail position; a new
        /// instance replaces it on each LoadData.
        /// </summary>
        private DictionaryProxy<KeyValuePair<int, StationConveyorOperationSetting>, double> _fieldDefaultFixedRailPositions;
        /// <summary>
        /// Allowed clearance settings; like the dictionary, a new instance is built on each
        /// LoadData.
        /// </summary>
        private ListProxy<StationConveyorClearanceSetting> _fieldAllowedConveyorClearanceSettings;
        /// <summary>
        /// Optional input extension; null when the loaded data carries none.
        /// </summary>
        private ConveyorExtension _fieldOptionalInputConveyorExtension;
        /// <summary>
        /// Optional output extension; null when the loaded data carries none.
        /// </summary>
        private ConveyorExtension _fieldOptionalOutputConveyorExtension;
        /// <summary>
        /// Holds only the id of the conveyor system type. The instance is readonly and is updated
        /// through SetOID rather than replaced.
        /// </summary>
        private readonly Coupler _fieldConveyorSystemTypeId = new Coupler();
        /// <summary>
        /// The scalar fields from here on are plain copies of the data contract and only change in
        /// LoadData.
        /// </summary>
        private int _fieldSubId = 0;
        private double _fieldMaxBoardLengthStandardTransport = 0;
        private double _fieldDefaultConveyorSpeed = 0;
        private double _fieldMinimumConveyorSpeed = 0;
        private double _fieldMaximumConveyorSpeed = 0;
        private int _fieldStationDeviceId = 0;

        #endregion

        #region construction

        /// <summary>
        /// Creates an empty instance with no session, parent or data set here.
        /// </summary>
        internal StaticStationConveyorSystem()
        {
        }

        /// <summary>
        /// The parent is set before LoadData. The object is added to the parent's sub-object cache
        /// only after LoadData has given it its OID.
        /// </summary>
        internal StaticStationConveyorSystem(Contracts.Data.Business.Objects.StaticStationConveyorSystem data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds an instance from an association id without any data, so no field is loaded apart
        /// from _aid.
        /// </summary>
        internal StaticStationConveyorSystem(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            // set to loaded since we will never be loaded
            _aid = aid;
            // Marked loaded right away, because Reload is empty and no other path in this class
            // loads it.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same order as the data constructor, with the association id stored after the data has
        /// been loaded.
        /// </summary>
        internal StaticStationConveyorSystem(Contracts.Data.Business.Objects.StaticStationConveyorSystem data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
                    _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region load data

        /// <summary>
        /// Entry point for generic refreshes. Data of any other contract type gives null from the
        /// as cast and is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // The cast yields null for a mismatched type, which the check below turns into a
            // no-op.
            Contracts.Data.Business.Objects.StaticStationConveyorSystem realData = data as Contracts.Data.Business.Objects.StaticStationConveyorSystem;
            if (realData != null)
            {
                LoadData(realData);
            }
        }

        /// <summary>
        /// Refreshes the object with the provided data.
        ///  - This method should only be called from the DataCacheManager or inside the LoadData method.
        /// The only acceptable call to LoadData outside of the DataCacheManager is from the same object’s constructors.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.StaticStationConveyorSystem data)
        {
            // Every field replacement below happens under LockObject, so two loads of the same
            // object cannot interleave.
            lock (this.LockObject)
            {
                // data.OID is read here before any check, so a null data argument throws at this
                // line. Every call is logged, including those that return early below.
                Logger.DoLog("Loading StaticStationConveyorSystem with OID: {0}", data.OID);
                // Resource objects load only once. The first full load sets the resource flag at
                // SetAsResourceObject and IsLoaded at the end, so every later call returns here
                // without changing anything.
                if (IsLoaded && IsResourceObject){
                    return;
                }
                // IsLoaded stays false until the last line. If any step below throws, the object
                // is left marked as not loaded.
                IsLoaded = false;
                // Negative OIDs are replaced through the session's MapOids table when it has an
                // entry. For example, data.OID -5 with MapOids[-5] = 1200 gives this object OID
                // 1200 and also overwrites data.OID with 1200; without an entry -5 is kept.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
            
                // The OID is set after the mapping, so the cache entry added below uses the mapped
                // value.
                SetOid(data.OID);

                _fieldSubId = data.SubId;
                _fieldMaxBoardLengthStandardTransport = data.MaxBoardLengthStandardTransport;
                _fieldDefaultConveyorSpeed = data.DefaultConveyorSpeed;
                _fieldMinimumConveyorSpeed = data.MinimumConveyorSpeed;
                _fieldMaximumConveyorSpeed = data.MaximumConveyorSpeed;
                _fieldStationDeviceId = data.StationDeviceId;
                // The base class loads its own part after the scalar copies and before the object
                // is cached.
                base.LoadData(data);

                // Marked as a resource object before caching. From now on the early return above
                // blocks further loads.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                // The coupler takes the new type id. The resolved object is cleared so that the
                // next read of ConveyorSystemType resolves against this id.
                _fieldConveyorSystemTypeId.SetOID(data.ConveyorSystemType, SessionInstance);
                _fieldConveyorSystemType = null;

                // load Offset
                if (data.Offset != null)
                {
                    // Keeping the same Offset instance when OID and object type match means
                    // references already handed out stay current after the refresh.
                    if (this._fieldOffset != null && this._fieldOffset.OID == data.Offset.OID && (int)this._fieldOffset.ObjectType == data.Offset.ObjectType_Int)
                    {
                        this._fieldOffset.LoadData(data.Offset);
                    }
                    else
                    {
                        // Otherwise the session helper supplies a proxy for the new data, with
                        // this object as parent.
                        this._fieldOffset = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Point3d, Business.Objects.Point3d>(SessionInstance, data.Offset, this, false);
                    }
                }
                else
                {
                    // An absent offset in the data clears any previous one.
                    this._fieldOffset = null;
                }

                // load DefaultFixedRailPositions
                List<bool> listLazyLoaded = new List<bool>();
                listLazyLoaded.Add(false);
                listLazyLoaded.Add(false);
                // A new dictionary replaces the old one, so a caller that kept the previous
                // DefaultFixedRailPositions instance keeps the previous contents.
                _fieldDefaultFixedRailPositions = new DictionaryProxy<KeyValuePair<int, StationConveyorOperationSetting>, double>(
                    SessionInstance, this, false, listLazyLoaded);
                if (data.DefaultFixedRailPositions != null)
                {
                    foreach (KeyValuePair<KeyValuePair<int, Contracts.Data.Business.Objects.StationConveyorOperationSetting>, double> tmp in data.DefaultFixedRailPositions)
                    {
                        // For example, an entry ((2, setting S), 12.5) becomes key (2, proxy of S)
                        // with value 12.5. Only the setting part of the key is turned into a proxy
                        // object.
                        int key1 = tmp.Key.Key;
                        int key1Tmp = key1;
                        Contracts.Data.Business.Objects.StationConveyorOperationSetting key2 = tmp.Key.Value;
                        // The setting proxy is obtained with the dictionary, not this object, as
                        // its parent.
                        StationConveyorOperationSetting key2Tmp = ObjectInstanceHelper.GetOrCreateStaticNonserver
                            <Contracts.Data.Business.Objects.StationConveyorOperationSetting, Business.Objects.StationConveyorOperationSetting>(SessionInstance, key2, _fieldDefaultFixedRailPositions);
                        double value = tmp.Value;
                        double valueTmp = value;
                        // Entries are added in the order the data lists them.
                        _fieldDefaultFixedRailPositions.AddInternal(new KeyValuePair<int, StationConveyorOperationSetting>(key1Tmp, key2Tmp), valueTmp, -1);
                    }
                }

                // load AllowedConveyorClearanceSettings
                _fieldAllowedConveyorClearanceSettings = new ListProxy<StationConveyorClearanceSetting>(SessionInstance, this, false, false);
                if (data.AllowedConveyorClearanceSettings != null)
                {
                    foreach (Contracts.Data.Business.Objects.StationConveyorClearanceSetting tmp in data.AllowedConveyorClearanceSettings)
                    {
                        // Each clearance setting proxy is parented to the list proxy.
                        StationConveyorClearanceSetting tmpProxy = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.StationConveyorClearanceSetting, Business.Objects.StationConveyorClearanceSetting>(SessionInstance, tmp, _fieldAllowedConveyorClearanceSettings);
                        _fieldAllowedConveyorClearanceSettings.AddInternal(tmpProxy, -1);
                    }
                }

                // load OptionalInputConveyorExtension
                if (data.OptionalInputConveyorExtension2 != null)
                {
                    // Same reuse rule as the offset: matching OID and object type refresh the
                    // existing extension in place; the contract property read here is
                    // OptionalInputConveyorExtension2.
                    if (this._fieldOptionalInputConveyorExtension != null && this._fieldOptionalInputConveyorExtension.OID == data.OptionalInputConveyorExtension2.OID && (int)this._fieldOptionalInputConveyorExtension.ObjectType == data.OptionalInputConveyorExtension2.ObjectType_Int)
                    {
                        this._fieldOptionalInputConveyorExtension.LoadData(data.OptionalInputConveyorExtension2);
                    }
                    else
                    {
                        // A different or new extension is fetched or created through the session
                        // helper, with this object as parent.
                        this._fieldOptionalInputConveyorExtension = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ConveyorExtension, Business.Objects.ConveyorExtension>(SessionInstance, data.OptionalInputConveyorExtension2, this, false);
                    }
                }
                else
                {
                    // No input extension in the data clears the previous one.
                    this._fieldOptionalInputConveyorExtension = null;
                }

                // load OptionalOutputConveyorExtension
                if (data.OptionalOutputConveyorExtension2 != null)
                {
                    // Same reuse rule for the output extension, read from
                    // OptionalOutputConveyorExtension2.
                    if (this._fieldOptionalOutputConveyorExtension != null && this._fieldOptionalOutputConveyorExtension.OID == data.OptionalOutputConveyorExtension2.OID && (int)this._fieldOptionalOutputConveyorExtension.ObjectType == data.OptionalOutputConveyorExtension2.ObjectType_Int)
                    {
                        this._fieldOptionalOutputConveyorExtension.LoadData(data.OptionalOutputConveyorExtension2);
                    }
                    else
                    {
                        this._fieldOptionalOutputConveyorExtension = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ConveyorExtension, Business.Objects.ConveyorExtension>(SessionInstance, data.OptionalOutputConveyorExtension2, this, false);
                    }
                }
                else
                {
                    // No output extension in the data clears the previous one.
                    this._fieldOptionalOutputConveyorExtension = null;
                }

                // Only reached when every step above has succeeded.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Empty on purpose: data for this object only arrives through the parent or the
        /// constructors.
        /// </summary>
        public override void Reload()
        {
            // This proxy is not loaded on its own. Must reload the parent instead.
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// <para>Handle to the StationConveyorSystemType object.</para>
        /// </summary>
        [Documentation("Reference to the ConveyorSystemType")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue((string)null)]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public ConveyorSystemType ConveyorSystemType
        {
            // Lazy resolution without locking. A cached instance is returned as is, a coupler with
            // no id gives null, and otherwise the type is fetched once and cached until the next
            // LoadData.
            get
            {
                if (_fieldConveyorSystemType != null)
                {
                    return _fieldConveyorSystemType;
                }
                if (_fieldConveyorSystemTypeId.IsLoaded)
                {
                    // The result is stored, so later reads and the search methods reuse the same
                    // instance.
                    _fieldConveyorSystemType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ConveyorSystemType>(SessionInstance, _fieldConveyorSystemTypeId);
                }
                return _fieldConveyorSystemType;
            }
        }

        /// <summary>
        /// <para>Offset of the Conveyor System in the Station.</para>
        /// </summary>
        [Documentation("Offset of the Conveyor System in the Station.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public Point3d Offset
        {
            // Null when the last loaded data had no offset.
            get
            {
                return _fieldOffset;
            }
        }

        /// <summary>
        /// <para>Multimap, which stores the default settings for the positions of the fixed rail of a conveyor lane.</para>
        /// </summary>
        [Documentation("Multimap, which stores the default settings for the positions of the fixed rail of a conveyor lane.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("StationConveyorOperationSetting", CollectionTypeAttribute.PartType.Key, 2, ObjectStereotype.StaticObject)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Double)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<KeyValuePair<int, StationConveyorOperationSetting>, double> DefaultFixedRailPositions
        {
            // The cast changes nothing; this returns the dictionary built by the most recent
            // LoadData.
            get { return (DictionaryProxy<KeyValuePair<int, Business.Objects.StationConveyorOperationSetting>, double>)_fieldDefaultFixedRailPositions; }
        }

        /// <summary>
        /// <para>Collection of the allowed conveyor clearance settings of a station, each element restricted by the station software restriction.</para>
        /// </summary>
        [Documentation("Collection of the allowed conveyor clearance settings of a station, each element restricted by the station software restriction.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("StationConveyorClearanceSetting", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<StationConveyorClearanceSetting> AllowedConveyorClearanceSettings
        {
            // Returns the list built by the most recent LoadData, empty when the data had none.
            get { return (ListProxy<StationConveyorClearanceSetting>)_fieldAllowedConveyorClearanceSettings; }
        }

        /// <summary>
        /// <para>Contains a restriction element, that is used within the restriction table  of the station type, in order to express the station software version dependent behavior.</para>
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Contains a restriction element, that is used within the restriction table  of the station type, in order to express the station software version dependent behavior.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int SubId
        {
            // Value copied from the data; the getter does no conversion.
            get
            {
                return _fieldSubId;
            }
        }

        /// <summary>
        /// <para>Maximum length of a board, that can be produced without configuring long board transportation or a long board option stopper position.</para>
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Maximum length of a board, that can be produced without configuring long board transportation or a long board option stopper position.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MaxBoardLengthStandardTransport
        {
            // Returned exactly as loaded, with no check against the board length.
            get
            {
                return _fieldMaxBoardLengthStandardTransport;
            }
        }

        /// <summary>
        /// <para>In case an optional input conveyor extension can be configured it is set here.</para>
        /// </summary>
        [Documentation("In case an optional input conveyor extension can be configured it is set here.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public ConveyorExtension OptionalInputConveyorExtension
        {
            // Null when no input extension was loaded.
            get
            {
                return _fieldOptionalInputConveyorExtension;
            }
        }

        /// <summary>
        /// <para>In case an optional output conveyor extension can be configured it has to be set here.</para>
        /// </summary>
        [Documentation("In case an optional output conveyor extension can be configured it has to be set here.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public ConveyorExtension OptionalOutputConveyorExtension
        {
            // Null when no output extension was loaded.
            get
            {
                return _fieldOptionalOutputConveyorExtension;
            }
        }

        /// <summary>
        /// <para>Default speed of an conveyor</para>
        /// </summary>
        [RangeValue(0, 9999)]
        [DefaultValue(0)]
        [Documentation("Default speed setting of an conveyor in [mm/s]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double DefaultConveyorSpeed
        {
            // The RangeValue attribute is metadata only. The getter returns the loaded value
            // without clamping it to 0 to 9999.
            get
            {
                return _fieldDefaultConveyorSpeed;
            }
        }

        /// <summary>
        /// <para>Minimum speed of an conveyor</para>
        /// </summary>
        [RangeValue(0, 9999)]
        [DefaultValue(0)]
        [Documentation("Minimum speed of an conveyor in [mm/s]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MinimumConveyorSpeed
        {
            // Also returned unclamped; nothing here checks that it is at most DefaultConveyorSpeed
            // or MaximumConveyorSpeed.
            get
            {
                return _fieldMinimumConveyorSpeed;
            }
        }

        /// <summary>
        /// <para>Maximum speed of an conveyor</para>
        /// </summary>
        [RangeValue(0, 9999)]
        [DefaultValue(0)]
        [Documentation("Maximum speed of an conveyor in [mm/s]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MaximumConveyorSpeed
        {
            // Returned as loaded, with no comparison against the minimum.
            get
            {
                return _fieldMaximumConveyorSpeed;
            }
        }

        /// <summary>
        /// <para>Id which is used on the station to identify the conveyor.</para>
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Id which is used on the station to identify the conveyor.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int StationDeviceId
        {
            // Plain copy of the loaded id.
            get
            {
                return _fieldStationDeviceId;
            }
        }
        #endregion

        #region channel

        /// <summary>
        /// The channel is looked up by contract name and session on every call, never kept in a
        /// field, so each retry attempt asks the session manager again.
        /// </summary>
        private Contracts.Service.Business.Objects.IStaticStationConveyorSystem GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IStaticStationConveyorSystem>("IStaticStationConveyorSystem", SessionInstance);
        }

        /// <summary>
        /// Returns the service channel, not this proxy object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region IObject Implementation

        /// <summary>
        /// FindObject searches in the Object and
        /// all pointers for an Object with a matching OID.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
			// Only the starting message is guarded by the debug check; the result messages in the
			// finally block are always passed to the logger.
			if ( Logger.IsDebugEnabled  ) 
			{
				Logger.DoLog("Starting StaticStationConveyorSystem[{1}]:FindObject({0})", nOid, OID);
			}

			IObject retVal = null;
            try
            {
				// This covers only this object and the base hook; the children are searched by
				// FindObjectDeep.
				retVal = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.FindObject(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
            finally
            {
				// The finally block also runs when the search throws. In that case retVal is still
				// null, so "did not find" is logged before the exception continues.
				if ( retVal != null ) 
				{
					Logger.DoLog("StaticStationConveyorSystem[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
				}
				else 
				{
					Logger.DoLog("StaticStationConveyorSystem[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return retVal;
        }

        /// <summary>
        /// Find object deep searches the whole instance model for an Object with a matching OID.
        /// This method is far more expensive than FindObject since it will
        /// evaluate more branches in the object model.
        /// Upwards in the instance model it will check all dependents. (e.g. an Assembly)
        /// Downwards it will check members and pointers.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
			// Same logging pattern as FindObject, wrapped around the deeper search.
			if ( Logger.IsDebugEnabled  ) 
			{
				Logger.DoLog("Starting StaticStationConveyorSystem[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			IObject retVal = null;
            try
            {
				// May resolve the conveyor system type as a side effect, see
				// InternalFindObjectDeep.
				retVal = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.FindObjectDeep(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
            finally
            {
				// On an exception this logs "did not find" before the rethrow, because retVal is
				// still null.
				if ( retVal != null ) 
				{
					Logger.DoLog("StaticStationConveyorSystem[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
				}
				else 
				{
					Logger.DoLog("StaticStationConveyorSystem[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return retVal;
        }

		/// <summary>
		/// Find all ServerObject children - loaded or not.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// Checked before anything else, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

			if ( Logger.IsDebugEnabled  ) 
			{
				Logger.DoLog("Starting StaticStationConveyorSystem[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				// The internal override is empty, so the dictionary comes back unchanged.
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel,dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.GetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
			finally
			{
				// The count is the dictionary's total, including entries the caller put there
				// before.
				Logger.DoLog("StaticStationConveyorSystem[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// The internal override adds nothing, so only the null check and logging do anything here.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
                throw new ArgumentNullException("childObjects");

			try
			{
				// Leaves childObjects unchanged.
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.GetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}


        /// <summary>
        /// Find Object server searches the whole instance model hierarchy for a server object with a matching OID.
        /// Check if the object has a FindServerObject method, if so return that value or
        /// evaluate all public properties of this object to check the requested serverObjectId. 
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
			// Same logging pattern as the other finders, around the server-object search.
			if ( Logger.IsDebugEnabled  ) 
			{
				Logger.DoLog("Starting StaticStationConveyorSystem[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			IObject retVal = null;
            try
            {
				// Checks the coupler id first and then delegates to each child that is present.
				retVal = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.FindServerObject(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
            finally
            {
				if ( retVal != null ) 
				{
					Logger.DoLog("StaticStationConveyorSystem[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, OID);
				}
				else 
				{
					Logger.DoLog("StaticStationConveyorSystem[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return retVal;
        }


        /// <summary>
        /// Check if Object with specified OID is referenced within this object / its children.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
			// Starts false, so the finally log shows false when the check throws.
			bool retVal = false;
			if ( Logger.IsDebugEnabled  ) 
			{
				Logger.DoLog("Starting StaticStationConveyorSystem[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

            try
            {
				// Unlike the deep find, the internal check never resolves the coupler.
				retVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
			finally
			{
				Logger.DoLog("StaticStationConveyorSystem[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, OID);
			}
			return retVal;
        }

        /// <summary>
        /// Undo one operation.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is read.
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            object value = undoProperty.Value;
            // The switch has no property cases, so every id goes to OnCustomUndo.
            switch ((PropertyId)propertyId)
            {
                default:
                    value = OnCustomUndo(propertyId, value);
                    break;
            }
            // Whatever OnCustomUndo returns is written back into the undo property.
            undoProperty.Value = value;
        }

        #endregion

		#region Internal IObject Implementation


		/// <summary>
		/// Compares only this object's OID before falling back to the base hook.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
            try
            {
                // A match on this object's own OID wins before anything else is checked.
                if (OID == nOid)
                {
                    return this;
                }

				IObject retVal = null;
                retVal = OnInternalFindObject(nOid);
                return retVal;

			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.InternalFindObject(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		/// <summary>
		/// Search order is this object, conveyor system type, offset, rail-position dictionary,
		/// clearance list, input extension, output extension, then the base hook; the first hit is
		/// returned.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
            try
            {
				IObject retVal = null;
                if (OID == nOid)
                {
                    return this;
                }
                // The coupler is resolved here if it has not been read yet, so a deep search can
                // fetch the type object.
                if (_fieldConveyorSystemType == null && _fieldConveyorSystemTypeId.IsLoaded)
                {
                    _fieldConveyorSystemType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ConveyorSystemType>(SessionInstance, _fieldConveyorSystemTypeId);
                }
                if (_fieldConveyorSystemType != null)
                {
                    // Each child is asked to search itself first, and only then is the child's own
                    // OID compared.
                    retVal = _fieldConveyorSystemType.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldConveyorSystemType.OID == nOid)
                    {
                        return _fieldConveyorSystemType;
                    }
                }

                if (_fieldOffset != null)
                {
                    retVal = _fieldOffset.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldOffset.OID == nOid)
                    {
                        return _fieldOffset;
                    }
                }
                if (_fieldDefaultFixedRailPositions != null) 
                {
                    retVal = _fieldDefaultFixedRailPositions.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldDefaultFixedRailPositions.OID == nOid)
                    {
                        return _fieldDefaultFixedRailPositions;
                    }
                }
                if (_fieldAllowedConveyorClearanceSettings != null) 
                {
                    retVal = _fieldAllowedConveyorClearanceSettings.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldAllowedConveyorClearanceSettings.OID == nOid)
                    {
                        return _fieldAllowedConveyorClearanceSettings;
                    }
                }
                if (_fieldOptionalInputConveyorExtension != null)
                {
                    retVal = _fieldOptionalInputConveyorExtension.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldOptionalInputConveyorExtension.OID == nOid)
                    {
                        return _fieldOptionalInputConveyorExtension;
                    }
                }
                if (_fieldOptionalOutputConveyorExtension != null)
                {
                    retVal = _fieldOptionalOutputConveyorExtension.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldOptionalOutputConveyorExtension.OID == nOid)
                    {
                        return _fieldOptionalOutputConveyorExtension;
                    }
                }

                // The base hook runs only when no child matched.
                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;

			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		public override IObject InternalFindServerObject(int nServerObjectId)
		{
            try
            {
				IObject retVal = null;
                // Compares the coupler's stored id, so no lookup happens unless the id matches;
                // the type object is fetched only on a match.
                if (_fieldConveyorSystemTypeId.IsLoaded && _fieldConveyorSystemTypeId.OID == nServerObjectId)
                {
                    if (_fieldConveyorSystemType == null)
                    {
                        _fieldConveyorSystemType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ConveyorSystemType>(SessionInstance, _fieldConveyorSystemTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldConveyorSystemType.ObjectType);
                    return _fieldConveyorSystemType;
                }
                
				// Offset, dictionary, list and extensions are searched in the same order as the
				// deep find.
				if (_fieldOffset != null )
				{
					retVal = _fieldOffset.InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				}  
				if (_fieldDefaultFixedRailPositions != null )
				{
					retVal = _fieldDefaultFixedRailPositions.InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				}  
				if (_fieldAllowedConveyorClearanceSettings != null )
				{
					retVal = _fieldAllowedConveyorClearanceSettings.InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				}  
				if (_fieldOptionalInputConveyorExtension != null )
				{
					retVal = _fieldOptionalInputConveyorExtension.InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				}  
				if (_fieldOptionalOutputConveyorExtension != null )
				{
					retVal = _fieldOptionalOutputConveyorExtension.InternalFindServerObject(nServerObjectId);
					if (retVal != null)
					{
						return retVal;
					}
				} 				

                // The base hook is the last fallback after every present child.
                retVal = OnInternalFindServerObject(nServerObjectId);
                return retVal;

			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.InternalFindServerObject(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}


        /// <summary>
        /// InternalGetChildServerObjects explores the instance hierarchy of this object for ServerObjects and returns all child server objects in the referenced dictionary.
		/// This method is called from the parent GetChildServerObjects function. It may also be overriden by child classes if required.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// no server objects
		}

		/// <summary>
		/// Empty, so no sub-objects are reported for this object.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
          
        }

        /// <summary>
        /// Checks the same children in the same order as InternalFindObjectDeep but never resolves
        /// the coupler. For example, before ConveyorSystemType has ever been read, a query with the
        /// type's OID skips the type and reaches the other children and the hook.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                // Only an already resolved type is checked.
                if (_fieldConveyorSystemType != null)
                {
                    if (_fieldConveyorSystemType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldConveyorSystemType.OID == nOid)
                    {
                        return true;
                    }
                }
                // Each present child is asked about its own hierarchy first, then its own OID is
                // compared.
                if (_fieldOffset != null)
                {
                    if (_fieldOffset.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldOffset.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldDefaultFixedRailPositions != null)
                {
                    if (_fieldDefaultFixedRailPositions.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldDefaultFixedRailPositions.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldAllowedConveyorClearanceSettings != null)
                {
                    if (_fieldAllowedConveyorClearanceSettings.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldAllowedConveyorClearanceSettings.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldOptionalInputConveyorExtension != null)
                {
                    if (_fieldOptionalInputConveyorExtension.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldOptionalInputConveyorExtension.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldOptionalOutputConveyorExtension != null)
                {
                    if (_fieldOptionalOutputConveyorExtension.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldOptionalOutputConveyorExtension.OID == nOid)
                    {
                        return true;
                    }
                }

                // Reached only when no present child reported the OID.
                return OnInternalIsReferencedInHierarchy(nOid);

			}
			catch (Exception e)
			{
				Logger.DoLog("StaticStationConveyorSystem.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
        }
		#endregion
	}
}
