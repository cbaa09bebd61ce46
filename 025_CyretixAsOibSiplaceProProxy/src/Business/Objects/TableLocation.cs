/*
 * Holds one table location as a read-only client-side object, filled from a contract data object
 * and then kept in the session's object cache. Each constructor sets the parent first and passes
 * that parent to AddToServerObjectSubObjectCache as its final step; two of them also copy data
 * through LoadData. LoadData copies every field under LockObject, replaces a negative OID with its
 * entry in the session's MapOids when one exists, marks the object as a resource object and
 * registers it by OID. The public Find and hierarchy methods wrap the Internal variants with
 * logging and rethrow failures; the Internal variants match the object's own OID and otherwise
 * defer to the On hooks. Undo swaps one field with a stored value so the same operation can be
 * applied again in reverse.
 */
using Channel = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITableLocation;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cyretix.As.Oib.Common.Proxy;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    

    /// <summary>
    /// Serializable, so after deserialization the object must be rebound to a session and cache
    /// through the callback below, because no constructor runs then.
    /// </summary>
    [Serializable]
    public sealed class TableLocation : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        #region Serialize

        /// <internalonly/>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(
            object sender)
        {
            // The session must be assigned first, because the null check and the cache
            // registration below read _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // When no initializing session is set, or the object is not a resource object, it is
            // not added to any cache, and only its parent links are restored.
            if ((_session != null) && IsResourceObject)
            {
                // Registers under the deserialized OID, so an OID lookup in the session returns
                // this instance in place of a separately loaded copy.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after the session and cache entry are in place.
            SetParentsAfterDeserialization();
        }

        #endregion //  Serialize

        #region Fields

        /// <summary>
        /// Holds the data for property Number
        /// </summary>
        private Business.Types.TableLocationNumber _fieldNumber =
            Business.Types.TableLocationNumber.Undefined;

        /// <summary>
        /// Holds the data for property MCTableType
        /// </summary>
        private Business.Types.MCTableType _fieldMCTableType =
            Business.Types.MCTableType.Undefined;

        /// <summary>
        /// Holds the data for property StartTrack
        /// </summary>
        /// <Description>

        /// Returns where first track feeder will begin (0 for empty).

        /// </Description>
        private int _fieldStartTrack = 0;

        /// <summary>
        /// Holds the data for property EndTrack
        /// </summary>
        /// <Description>

        /// Last track feeder will occupy (Returns &apos;0&apos; if empty).

        /// </Description>
        private int _fieldEndTrack = 0;

        /// <summary>
        /// Holds the data for property SubType
        /// </summary>
        /// <Description>

        /// Defines the sub type of a table location.

        /// </Description>
        private Business.Types.TableLocationSubType _fieldSubType =
            Business.Types.TableLocationSubType.Undefined;

        /// <summary>
        /// Holds the data for property FixedAssembled
        /// </summary>
        /// <Description>

        /// Determines if the sub table is a fixed assembled one or a removable one like a change over table.

        /// </Description>
        private bool _fieldFixedAssembled = false;

        /// <summary>
        /// Holds the data for property StationDeviceId
        /// </summary>
        /// <Description>

        /// Id which is used by station software to identify this table location.

        /// </Description>
        private int _fieldStationDeviceId = 0;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Standard constructor
        /// </summary>
        internal TableLocation()
        {
        }

        #endregion // Constructor

    #region Internal Constructor

        /// <summary>
        /// This constructor is used to create the object and populate with data
        /// </summary>
        /// <param name="data"> Data object to be initialized with</param>
        /// <param name=" parent">Parent object of the object that should be created</param>
        internal TableLocation(
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableLocation data,
            IObject parent,
            Architecture.Objects.Session session)
            : base(session)
        {
            // The parent is set before LoadData runs, and the same parent is then passed to the
            // cache registration on the last line.
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor is used to create an unpopulated object that is only associated.
        /// with the parent.
        /// </summary>
        /// <param name="parent">Parent object of the object that should be created</param>
        /// <param name="aid">Association description</param>
        internal TableLocation(IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            // This association-only object copies no data, so every property keeps its field
            // default: Undefined for the enums, 0 for the integers and false for FixedAssembled.
            SetParent(parent, false);
            _aid = aid;
            // It is marked loaded even though nothing was copied, and SetAsResourceObject is not
            // called here, so a later LoadData does not take its early return unless the object
            // became a resource object some other way.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor is used to create the object and populate with data
        /// </summary>
        /// <param name="data"> Data object to be initialized with</param>
        /// <param name=" parent">Parent object of the object that should be created</param>
        /// <param name="aid">Association description</param>
        internal TableLocation(
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableLocation data,
            IObject parent,
            AssociationId aid, 
            Architecture.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // Here the association id is stored after LoadData, so LoadData sees the previous _aid
            // value while it runs.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion // Internal Constructor

        #region Methods

        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // The base-typed data is narrowed with "as", so a data object of any other type gives
            // null.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableLocation specificData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableLocation;

            // Data of the wrong type is skipped silently: no exception is raised and the current
            // field values stay as they are.
            if (specificData != null)
            {
                LoadData(specificData);
            }
        }

        /// <summary>
        /// This method reloads the cached data
        /// </summary>
        internal void LoadData(
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableLocation data)
        {
            // The whole load runs under LockObject, so readers using the same lock never see a
            // half-copied set of fields.
            lock (LockObject)
            {
                // The OID is logged before the mapping below, so a temporary negative id shows up
                // in the log as it was received.
                Logger.DoLog("Loading TableLocation with OID: {0}", data.OID);
                // Once a resource object has loaded, later loads do nothing, so its values are
                // fixed after the first load. Reload below is empty as well.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                // IsLoaded stays false until the last line; if any step throws, the object is left
                // marked as not loaded.
                IsLoaded = false;
                // Negative OIDs are looked up in the session's map. For example, data.OID -5 with
                // MapOids[-5] = 1200 becomes 1200 before SetOid runs. A negative OID with no entry
                // stays negative.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // This writes the mapped OID back into the caller's data object as well as
                        // using it here.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);

                // Each enum comes from an integer cast with no range check, so an integer that
                // matches no member is stored as an unnamed enum value rather than rejected.
                _fieldNumber = ((Business.Types.TableLocationNumber)(int)data.Number_Int);
                _fieldMCTableType = ((Business.Types.MCTableType)(int)data.MCTableType_Int);
                _fieldStartTrack = data.StartTrack;
                _fieldEndTrack = data.EndTrack;
                _fieldSubType = ((Business.Types.TableLocationSubType)(int)data.SubType_Int);
                _fieldFixedAssembled = data.FixedAssembled;
                _fieldStationDeviceId = data.StationDeviceId;

                // The base class loads its shared data after the fields specific to this type.
                base.LoadData(data);
                SetAsResourceObject();
                // Registration uses the OID after mapping, so the cache key matches what SetOid
                // stored, for example 1200 rather than -5.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reload does nothing, so after loading, the field values change only through LoadData or
        /// Undo.
        /// </summary>
        public override void Reload()
        {
        }

        #endregion //Methods

        #region Properties

    /// <summary>
    /// Every property below is a getter with no setter; the backing fields are written only by
    /// LoadData and by Undo.
    /// </summary>
    [System.ComponentModel.DefaultValue(Business.Types.TableLocationNumber.Undefined)]
        [Documentation(@"Read-only.  A table can have more than one table location when different types of feeders are mounted upon it (e.g., Waffle Pack Changer/ tape feeders).")]
        [Model(true)]
		public Business.Types.TableLocationNumber Number
        {
            get { return _fieldNumber; }
        }

		[System.ComponentModel.DefaultValue(Business.Types.MCTableType.Undefined)]
        [Documentation(@"Read-only.  Required for backward-compatibility with the Line Computer.")]
        [Model(true)]
		public Business.Types.MCTableType MCTableType
        {
            get { return _fieldMCTableType; }
        }

		[System.ComponentModel.DefaultValue(0)]
        [Documentation(@"Returns where first track feeder will begin (0 for empty).")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public int StartTrack
        {
            get { return _fieldStartTrack; }
        }

		[System.ComponentModel.DefaultValue(0)]
        [Documentation(@"Last track feeder will occupy (Returns '0' if empty).")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public int EndTrack
        {
            get { return _fieldEndTrack; }
        }

		[System.ComponentModel.DefaultValue(Business.Types.TableLocationSubType.Undefined)]
        [Documentation(@"Defines the sub type of a table location.")]
        [Model(true)]
		public Business.Types.TableLocationSubType SubType
        {
            get { return _fieldSubType; }
        }

		[System.ComponentModel.DefaultValue(false)]
        [Documentation(@"Determines if the sub table is a fixed assembled one or a removable one like a change over table.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public bool FixedAssembled
        {
            get { return _fieldFixedAssembled; }
        }

		[System.ComponentModel.DefaultValue(0)]
        [Documentation(@"Id which is used by station software to identify this table location.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public int StationDeviceId
        {
            get { return _fieldStationDeviceId; }
        }
        #endregion // Properties

        #region ProxyMethods

        Channel GetChannel()
        {
            // The channel is requested by the fixed name "ITableLocation" for this object's
            // session, so objects in different sessions can get different channels.
            return SessionManager.GetChannel<Channel>(
                "ITableLocation", SessionInstance);
        }

        object IProxy.GetProxy()
        {
            // The IProxy view of this object is its service channel rather than the object itself.
            return GetChannel();
        }

        #endregion // ProxyMethods

        /// <exclude/>
        public override IObject FindObject(int nOid)
        {
            // ret stays null when nothing is found or when the search throws; the finally block
            // relies on this.
            IObject ret = null;

            // Only the start message is gated on debug level; the result messages in finally are
            // always passed to DoLog.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TableLocation[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                ret = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                // If the search throws, the finally block still runs with ret null, so a "did not
                // find" entry follows the fatal entry before the exception propagates.
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("TableLocation[{2}].FindObject({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("TableLocation[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return ret;
        }

        /// <exclude/>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject ret = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TableLocation[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                ret = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("TableLocation[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("TableLocation[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return ret;
        }

        /// <exclude/>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try, because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TableLocation[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
            finally
            {
                // The count covers the whole dictionary, including entries added before this call;
                // InternalGetChildServerObjects is empty here, so the count is unchanged by this
                // object.
                Logger.DoLog("TableLocation[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }

        }

        /// <exclude/>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Unlike the other wrappers, this one logs no start or result message, only a fatal
            // entry on failure.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
        }

        /// <exclude/>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject ret = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TableLocation[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                // Unlike FindObject, there is no match on this object's own OID: the server object
                // search is left entirely to OnInternalFindServerObject.
                ret = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("TableLocation[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ret.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("TableLocation[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return ret;
        }

        /// <exclude/>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool ret = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TableLocation[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                // A match on this object's own OID gives true without consulting the hook.
                ret = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
            finally
            {
                // On an exception the logged result is the initial false, because the assignment
                // never completed.
                Logger.DoLog("TableLocation[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, ret, OID);
            }

            return ret;
        }

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty in the operation is used; any further entries are
            // ignored by this method.
            UndoProperty u = operation[0];
            PropertyId pi = u.Id;
            object val = u.Value;

            // Each case logs the current and stored values and then swaps them. For example, with
            // _fieldStartTrack 3 and u.Value 1, the field becomes 1 and u.Value becomes 3, so
            // applying the same operation again restores 3.
            switch (pi)
            {
                case PropertyId.TableLocation_Number:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + pi + "] Value ] [" + _fieldNumber +
                    "] Orig Value = [" + val + "].", "Undo");
                    {
                        // The old value is boxed into temp before the field is overwritten, so it
                        // can be written back into the UndoProperty.
                        object temp = _fieldNumber;
                        // The unboxing cast needs a value of exactly the field's type; a value of
                        // any other type throws InvalidCastException and leaves the field
                        // unchanged.
                        _fieldNumber = ((Business.Types.TableLocationNumber)val);
                        val = temp;
                    }
                    break;
                case PropertyId.TableLocation_MCTableType:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + pi + "] Value ] [" + _fieldMCTableType +
                    "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldMCTableType;
                        _fieldMCTableType = ((Business.Types.MCTableType)val);
                        val = temp;
                    }
                    break;
                case PropertyId.TableLocation_StartTrack:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + pi + "] Value ] [" + _fieldStartTrack +
                    "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldStartTrack;
                        _fieldStartTrack = ((int)val);
                        val = temp;
                    }
                    break;
                case PropertyId.TableLocation_EndTrack:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + pi + "] Value ] [" + _fieldEndTrack +
                    "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldEndTrack;
                        _fieldEndTrack = ((int)val);
                        val = temp;
                    }
                    break;
                case PropertyId.TableLocation_SubType:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + pi + "] Value ] [" + _fieldSubType +
                    "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldSubType;
                        _fieldSubType = ((Business.Types.TableLocationSubType)val);
                        val = temp;
                    }
                    break;
                case PropertyId.TableLocation_FixedAssembled:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + pi + "] Value ] [" + _fieldFixedAssembled +
                    "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldFixedAssembled;
                        _fieldFixedAssembled = ((bool)val);
                        val = temp;
                    }
                    break;
                case PropertyId.TableLocation_StationDeviceId:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + pi + "] Value ] [" + _fieldStationDeviceId +
                    "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldStationDeviceId;
                        _fieldStationDeviceId = ((int)val);
                        val = temp;
                    }
                    break;
                default:
                    // Properties not handled here go to OnCustomUndo, whose return value is stored
                    // back into the UndoProperty, just as the swapped values are.
                    val = OnCustomUndo(pi, val);
                    break;
            }
            // Writing the previous value back is what makes the operation reversible; without it,
            // a second Undo would reapply the same value.
            u.Value = val;
        }

        #region Internal methods

        public override Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                // This object is the answer when the OID is its own; otherwise the
                // OnInternalFindObject hook decides.
                if (OID == nOid)
                {
                    return (TableLocation)this;
                }

                Architecture.Interfaces.IObject retObj = null;
                retObj = OnInternalFindObject(nOid);
                return retObj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Architecture.Interfaces.IObject retObj = null;

                // A deep search matches the same way as the shallow one at this level; any
                // difference lies only in the hook that is called.
                if (OID == nOid)
                {
                    return (TableLocation)this;
                }

                retObj = OnInternalFindObjectDeep(nOid);
                return retObj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                Architecture.Interfaces.IObject retObj = null;

                // No self-match is done, so the result depends entirely on
                // OnInternalFindServerObject.
                retObj = OnInternalFindServerObject(nServerObjectId);
                return retObj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
        }

        /// <summary>
        /// Empty: this object adds nothing to dictServerObjects.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Empty: this object adds nothing to childObjects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An OID match on this object counts as a reference; otherwise
                // OnInternalIsReferencedInHierarchy decides.
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TableLocation.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Fatal, ex);
                throw;
            }
        }
        #endregion

    }
}
