/*
 * Client-side proxy for one nozzle changer type held on a remote service. It loads a data contract
 * by OID, by path or from data already in hand, copies the scalar values into read-only fields,
 * rebuilds four child collections as proxy objects and registers itself in the session's object
 * cache. Every service call gets its channel from GetChannel and runs in the same retry loop,
 * which checks the session's alive flag and passes communication and socket errors to
 * ReliableChannelHelper. The query methods ask the service afresh inside a TransactionScope. The
 * Find and IsReferenced methods walk this object and then its collections in a fixed order, ending
 * in overridable hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   /// <summary><p>
   ///  NozzleChangerType object holds all physical and processing parameters for a specific type of NozzleChanger used.
   /// </p></summary>
   [Serializable]
   public sealed class NozzleChangerType : StaticObjectBase, IDeserializationCallback, IProxy, IUndo
   {
      #region IDeserializationCallback Methods

      /// <summary>
      /// Runs after the runtime has rebuilt the object from a serialized stream. The instance is
      /// bound to the session reserved for deserialization. It is added to the static cache only
      /// when that session exists and the object is a resource object. Parent links are restored
      /// last, whether or not the cache step ran.
      /// </summary>
      void IDeserializationCallback.OnDeserialization(Object sender)
      {
         SetSessionInstance(Session.InitializingSessionForDeserialization);

         if (_session != null && IsResourceObject)
         {
            _session.ObjectCache.AddStaticObject(OID, this);
         }

         SetParentsAfterDeserialization();
      }

      #endregion


      #region Fields

            /// <summary>
            /// Child magazine proxies. The field stays null until LoadData runs, so an instance
            /// built with the public constructor returns null from NozzleMagazines.
            /// </summary>
            private ListProxy<NozzleMagazine> _fieldNozzleMagazines;

      /// <summary>
      /// Starts at Undefined. LoadData replaces it with a direct cast of data.ID_Int, so an integer
      /// with no named enum member is kept as it is.
      /// </summary>
      private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleChangerType _fieldID = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleChangerType.Undefined;

      /// <summary>
      /// The initial 4000 matches the DefaultValue attribute on HeadWaitTime. LoadData copies the
      /// service value over it without checking the declared 0 to 2140000000 range.
      /// </summary>
      private int _fieldHeadWaitTime = 4000;

      private int _fieldSysTypeTime = 0;

      private double _fieldOffsetZeroPointX = 0.0;

      private double _fieldOffsetZeroPointY = 0.0;

      private double _fieldSizeX = 0.0;

      private double _fieldSizeY = 0.0;

      /// <summary>
      /// default(Color) is Color.Empty, which is what Color returns until data is loaded.
      /// </summary>
      private Color _fieldColor = default(Color);

      /// <summary>
      /// Maps an int key to a Point3d proxy that is created with this dictionary as its owner.
      /// </summary>
      private DictionaryProxy<int, Point3d> _fieldDrawPoints;

      private int _fieldPossibleNozzleSort = 0;

      private bool _fieldNozzlePerReceptacle = false;

      /// <summary>
      /// Unlike NozzleMagazines, these entries are obtained through GetOrCreateStatic without being
      /// tied to an owning collection.
      /// </summary>
      private ListProxy<NozzleMagazineType> _fieldAllowedNozzleMagazineTypes;

      private DictionaryProxy<int, Point3d> _fieldMagazineLocationOffsets;

      private bool _fieldFixedMagazineConfiguration = false;

      private int _fieldStationDeviceId = 0;


      #endregion

      #region Constructors

      /// <summary>
      /// Marks the object as loaded without contacting the service. No session is passed to the
      /// base, the scalar fields keep their initializers and all four collection fields stay null.
      /// </summary>
      public NozzleChangerType() : base()
      {
         IsLoaded = true;
      }

      /// <summary>
      /// Loads synchronously from the service by OID. The constructor returns only after Load
      /// either succeeds or leaves its retry loop.
      /// </summary>
      internal NozzleChangerType(int nOid, Session session) : base(session)
      {
         Load(nOid);
      }

      /// <summary>
      /// Loads by path through Load(string), which has no alive check before the service call.
      /// </summary>
      internal NozzleChangerType(string strPath, Session session) : base(session)
      {
         Load(strPath);
      }

      internal NozzleChangerType(Contracts.Data.Business.Objects.NozzleChangerType data, Session session) : base(session)
      {
         LoadData(data);
      }

      /// <summary>
      /// The explicit cast throws InvalidCastException when data is some other NamedObjectBase
      /// subtype, whereas LoadDataFromBase silently ignores a mismatch. A null argument fails in
      /// LoadData when data.OID is read for the log call.
      /// </summary>
      internal NozzleChangerType(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
      {
         LoadData((Contracts.Data.Business.Objects.NozzleChangerType)data);
      }

      #endregion


      #region Load Methods

      /// <summary>
      /// The counter starts at 0 and the loop runs while it is below the session's
      /// MaxNumberOfRetryAttempts. If the counter reaches the limit without a successful call, the
      /// loop just ends. Nothing is loaded, no exception comes from this method, and IsLoaded keeps
      /// whatever value it had.
      /// </summary>
      private void Load(int nOid)
      {
         int retryAttempts = 0;

         while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               //perform alive check before service call
               if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               {
                  //this method will try to restore the connection. Additionally it will manage the retry attempts.
                  //if the alive check fails, an exception will get thrown and control will not get passed any further!
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                  // continue re-tests the loop bound, so the counter as updated by ForceCheckAlive
                  // decides whether another attempt is made.
                  continue;
               }

               LoadData(GetChannel().LoadNi(nOid));
               // The alive flag is set only after LoadData returns, so a failure while copying the
               // data never marks the service as alive.
               SessionInstance.IsServiceAlive = true;

               break;
            }
            catch (System.ServiceModel.CommunicationException communicationException)
            {
               // Communication and socket errors are not rethrown here. They go to the helper with
               // the counter passed by reference, and whatever the helper does to that counter
               // decides whether the loop tries again.
               ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketException)
            {
               ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
            }
            catch (Exception oException)
            {
               // Any other exception type, including one thrown by LoadData itself, is logged and
               // rethrown at once with no retry.
               Logger.DoLog("NozzleChangerType.Load(int nOid): Got exception!", Logger.LogLevel.Error, oException);
               throw;
            }
         }
      }

      /// <summary>
      /// Same loop as Load(int) but with no alive check first, so it calls the service even when
      /// the session's alive flag is false.
      /// </summary>
      private void Load(string strPath)
      {
         int retryAttempts = 0;

         while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               LoadData(GetChannel().LoadNi(strPath));
               SessionInstance.IsServiceAlive = true;

               break;
            }
            catch (System.ServiceModel.CommunicationException communicationException)
            {
               ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketException)
            {
               ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
            }
            catch (Exception oException)
            {
               Logger.DoLog("NozzleChangerType.Load(string strPath): Got exception!", Logger.LogLevel.Error, oException);
               throw;
            }
         }
      }
      /// <summary>
      /// Entry point for callers holding the base contract type. The as-cast yields null for any
      /// other subtype, and then nothing is loaded and no error is raised.
      /// </summary>
      internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
      {
         Contracts.Data.Business.Objects.NozzleChangerType pData = data as Contracts.Data.Business.Objects.NozzleChangerType;
         if (pData != null)
         {
            LoadData(pData);
         }
      }

      /// <summary>
      /// Copies a data contract into this proxy under LockObject, so concurrent loads of the same
      /// instance run one after another. The OID is fixed first, then the scalars, base data,
      /// resource marking and cache registration. Only after that come the collections, the object
      /// type and the completion hook. IsLoaded stays false for the whole fill and becomes true
      /// only at the end, so an exception midway leaves it false.
      /// </summary>
      internal void LoadData(Contracts.Data.Business.Objects.NozzleChangerType data)
      {
         lock (LockObject)
         {
            Logger.DoLog("Loading NozzleChangerType with OID: {0}", data.OID);

            // An instance that is already loaded and is a resource object is not overwritten. The
            // call returns and the instance keeps the values from its earlier load.
            if (IsLoaded && IsResourceObject)
               return;

            IsLoaded = false;

            // Negative OIDs are looked up in the session's MapOids. For example, if MapOids maps
            // -7 to 1502, data.OID becomes 1502 before SetOid, and the change is also visible in
            // the caller's contract object. A negative OID that is absent from the map is kept
            // unchanged.
            if (data.OID < 0)
            {
               if (SessionInstance.MapOids.ContainsKey(data.OID))
               {
                  data.OID = SessionInstance.MapOids[data.OID];
               }
            }
            SetOid(data.OID);

                     // The integer ID from the contract is cast straight to the local enum. The
                     // other scalars are copied one to one without validation.
                     _fieldID = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleChangerType)data.ID_Int;
                     _fieldHeadWaitTime = data.HeadWaitTime;
                     _fieldSysTypeTime = data.SysTypeTime;
                     _fieldOffsetZeroPointX = data.OffsetZeroPointX;
                     _fieldOffsetZeroPointY = data.OffsetZeroPointY;
                     _fieldSizeX = data.SizeX;
                     _fieldSizeY = data.SizeY;
                     _fieldColor = data.Color;
                     _fieldPossibleNozzleSort = data.PossibleNozzleSort;
                     _fieldNozzlePerReceptacle = data.NozzlePerReceptacle;
                     _fieldFixedMagazineConfiguration = data.FixedMagazineConfiguration;
                     _fieldStationDeviceId = data.StationDeviceId;
                     
               base.LoadData(data);
            // Runs after base.LoadData. IsResourceObject, which the guard at the top tests,
            // decides whether a later LoadData call on this instance is skipped.
            SetAsResourceObject();

            // The object is registered under its final OID before the collections below are built,
            // so the cache already holds this instance while its collections are still being
            // filled.
            SessionInstance.ObjectCache.AddNamedObject(OID, this);

                     // Every load creates a new list proxy instead of clearing the old one. A
                     // reference to a NozzleMagazines list taken earlier is then no longer the
                     // list this object returns.
                     _fieldNozzleMagazines = new ListProxy<NozzleMagazine>(SessionInstance, this, false, false);
                     // A null collection in the contract leaves an empty list, not null.
                     if (data.NozzleMagazines != null)
                     {
                        foreach (Contracts.Data.Business.Objects.NozzleMagazine child in data.NozzleMagazines)
                        {
                           // Each magazine is resolved through the helper with the new list as
                           // context, then appended in contract order.
                           NozzleMagazine oChildObject = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.NozzleMagazine, NozzleMagazine>(SessionInstance, child, _fieldNozzleMagazines);
                           _fieldNozzleMagazines.AddInternal(oChildObject, -1);
                        }
                     }
                     
                     // Determine nullable list
                     List<bool> nullableCollectionFlags = new List<bool>();
                     // The flag list holds exactly one entry, false, and is built fresh on each
                     // load for the dictionary proxy constructor.
                     nullableCollectionFlags.Add(false);
                     _fieldDrawPoints = new DictionaryProxy<int, Point3d>(SessionInstance, this, false, nullableCollectionFlags);
                     if (data.DrawPoints != null)
                     {
                        foreach (KeyValuePair<int, Contracts.Data.Business.Objects.Point3d> kvp in data.DrawPoints)
                        {
                           int key = kvp.Key;
                           // key is a non-nullable int, so the boxed int? is never null and the
                           // Int32.MinValue fallback never applies. keyValue always equals key;
                           // for example, key 3 stays 3.
                           int keyValue = key as int? ?? Int32.MinValue;
                           Contracts.Data.Business.Objects.Point3d value = kvp.Value;
                           // Point values are created with the dictionary as owner and false as
                           // the last argument.
                           Point3d oChildObject = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, value, _fieldDrawPoints, false);
                           _fieldDrawPoints.AddInternal(keyValue, oChildObject, -1);
                        }
                     }
                     
                     // Allowed magazine types come from GetOrCreateStatic, which receives only the
                     // session and the contract and no owning collection.
                     _fieldAllowedNozzleMagazineTypes = new ListProxy<NozzleMagazineType>(SessionInstance, this, false, false);
                     if (data.AllowedNozzleMagazineTypes != null)
                     {
                        foreach (Contracts.Data.Business.Objects.NozzleMagazineType child in data.AllowedNozzleMagazineTypes)
                        {
                           NozzleMagazineType oChildObject = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.NozzleMagazineType, NozzleMagazineType>(SessionInstance, child);
                           _fieldAllowedNozzleMagazineTypes.AddInternal(oChildObject, -1);
                        }
                     }
                     
                     // Determine nullable list
                     List<bool> offsetsNullableCollectionFlags = new List<bool>();
                     offsetsNullableCollectionFlags.Add(false);
                     // Built exactly like DrawPoints, with its own one-entry flag list.
                     _fieldMagazineLocationOffsets = new DictionaryProxy<int, Point3d>(SessionInstance, this, false, offsetsNullableCollectionFlags);
                     if (data.MagazineLocationOffsets != null)
                     {
                        foreach (KeyValuePair<int, Contracts.Data.Business.Objects.Point3d> kvp in data.MagazineLocationOffsets)
                        {
                           int key = kvp.Key;
                           int keyValue = key as int? ?? Int32.MinValue;
                           Contracts.Data.Business.Objects.Point3d value = kvp.Value;
                           Point3d oChildObject = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, value, _fieldMagazineLocationOffsets, false);
                           _fieldMagazineLocationOffsets.AddInternal(keyValue, oChildObject, -1);
                        }
                     }
                  
            // The object type is set and the completion hook gets the same contract only after all
            // four collections exist, so the hook sees them populated.
            UpdateObjectType(ObjectType.NozzleChangerType);
            OnLoadDataComplete(data);
            IsLoaded = true;
         }
      }

      /// <summary>
      /// Fetches the current OID from the service again, using the same retry loop as Load(int).
      /// LoadData's early return still applies, so whether the fields are refreshed depends on
      /// IsLoaded and IsResourceObject at the time of the call.
      /// </summary>
      public override void Reload()
      {
         int retryAttempts = 0;

         while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
         {
            try
            {
               //perform alive check before service call
               if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               {
                  //this method will try to restore the connection. Additionally it will manage the retry attempts.
                  //if the alive check fails, an exception will get thrown and control will not get passed any further!
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                  continue;
               }

               // Uses the OID held now, which may already be a value remapped from a negative one
               // by an earlier LoadData.
               Contracts.Data.Business.Objects.NozzleChangerType data = GetChannel().LoadNi(OID);

               LoadData(data);
               SessionInstance.IsServiceAlive = true;

               break;
            }
            catch (System.ServiceModel.CommunicationException communicationException)
            {
               ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketException)
            {
               ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
            }
            catch (Exception oException)
            {
               Logger.DoLog("NozzleChangerType.Reload(): Got exception!", Logger.LogLevel.Error, oException);
               throw;
            }
         }
      }
      #endregion

      #region Property Get Methods

            /// <summary>
            /// Every property in this region returns the field set by LoadData. The attributes only
            /// carry metadata such as defaults, ranges and collection shapes, and nothing in this
            /// class checks them.
            /// </summary>
            [DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleChangerType.Undefined)]
      [Documentation("Read-only.  Identifies type equipment for download purposes.  For internal use.")]
      [Model(true)]
      public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleChangerType ID
      {
          get
          {
            
            return _fieldID;
         }
      }

      /// <summary>
      /// Its Documentation attribute gives the unit as milliseconds, while SysTypeTime below is
      /// documented in seconds, so the two cannot be compared directly.
      /// </summary>
      [RangeValue(0, 2140000000)]
      [DefaultValue(4000)]
      [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public int HeadWaitTime
      {
          get
          {
            
            return _fieldHeadWaitTime;
         }
      }

      [RangeValue(0, 2140000000)]
      [DefaultValue(0)]
      [Documentation("Read only.  Time (in seconds) until a head can fetch the next nozzle.  A nozzle changer with a SysTypeTime ) 0 cannot be used again by any head until the 'SysTypeTime' has passed. However, the head is free to proceed with its work.")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public int SysTypeTime
      {
          get
          {
            
            return _fieldSysTypeTime;
         }
      }

      [Documentation("Read only. Link to available nozzle magazines.")]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Model(true)]
      [CollectionType("NozzleMagazine", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
      [PropertyStereoType(PropertyType.Collection)]
      public ListProxy<NozzleMagazine> NozzleMagazines
      {
         get
         {
            
            // Returns the live proxy created by the latest LoadData, not a copy. It is null if no
            // data has ever been loaded.
            return _fieldNozzleMagazines;
         }
      }

      [DefaultValue(0)]
      [Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only. Refer to online help for more extensive offset information.")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public double OffsetZeroPointX
      {
          get
          {
            
            // Returns the value cached at load time. GetOffsetZeroPoint instead asks the service
            // for an X/Y offset pair on every call.
            return _fieldOffsetZeroPointX;
         }
      }

      [DefaultValue(0)]
      [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public double OffsetZeroPointY
      {
          get
          {
            
            return _fieldOffsetZeroPointY;
         }
      }

      [DefaultValue(0)]
      [Documentation("X dimension of an object (in mm's).")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public double SizeX
      {
          get
          {
            
            return _fieldSizeX;
         }
      }

      [DefaultValue(0)]
      [Documentation("Y dimension (e.g., width) of an object (in mm's).")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public double SizeY
      {
          get
          {
            
            return _fieldSizeY;
         }
      }

      [Documentation("Changes an object's color in SIPLACE Pro Desk.")]
      [DefaultValue(null)]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public Color Color
      {
          get
          {
            
            // Color.Empty when nothing has been loaded; the DefaultValue(null) attribute does not
            // change the stored value.
            return _fieldColor;
         }
      }

      [Documentation("Read only.  Additional drawing points to display referenced object in SIPLACE Pro Desk.")]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Model(true)]
      [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
      [CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
      [PropertyStereoType(PropertyType.Collection)]
      public DictionaryProxy<int, Point3d> DrawPoints
      {
         get
         {
            
            return _fieldDrawPoints;
         }
      }

      [DefaultValue(0)]
      [Documentation("Read only. Returns what types of nozzles are allowed via bit-packed nozzle type values.  Default: 0.")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public int PossibleNozzleSort
      {
          get
          {
            
            // Returned as the raw packed integer; this class does not split it into individual
            // flags.
            return _fieldPossibleNozzleSort;
         }
      }

      [DefaultValue(false)]
      [Documentation("Read only.  Certain stations, such as the S23, allow you to configure different nozzle types per nozzle magazine receptacle while others, such as the F4, allow only one.  A return value of 'True' indicates you may configure different nozzle types per nozzle magazine receptacle while a return value of 'False' indicates you may configure only one.")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public bool NozzlePerReceptacle
      {
          get
          {
            
            return _fieldNozzlePerReceptacle;
         }
      }

      [Documentation("Link to a list of system-defined NozzleMagazineTypes objects, which define the physical characteristics of nozzle magazine.  A nozzle magazine fuctions as one of several matricies of receptacle for nozzles that is part of a nozzle changer.")]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Model(true)]
      [CollectionType("NozzleMagazineType", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
      [PropertyStereoType(PropertyType.Collection)]
      public ListProxy<NozzleMagazineType> AllowedNozzleMagazineTypes
      {
         get
         {
            
            return _fieldAllowedNozzleMagazineTypes;
         }
      }

      [Documentation("List of nozzle magazine offsets in regard to a nozzle changer type origin. Used for drawing purposes in  SIPLACE Pro Desk when configuring a nozzle changer in the context of a setup.")]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Model(true)]
      [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
      [CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
      [PropertyStereoType(PropertyType.Collection)]
      public DictionaryProxy<int, Point3d> MagazineLocationOffsets
      {
         get
         {
            
            // Keys are ints and values are Point3d proxies, filled the same way as DrawPoints.
            return _fieldMagazineLocationOffsets;
         }
      }

      [DefaultValue(false)]
      [Documentation("Specifies, if the magazine configuration can be modified or not")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public bool FixedMagazineConfiguration
      {
          get
          {
            
            return _fieldFixedMagazineConfiguration;
         }
      }

      [DefaultValue(0)]
      [Documentation("The device Id of the nozzle changer, that is used on the station software")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public int StationDeviceId
      {
          get
          {
            
            return _fieldStationDeviceId;
         }
      }

      #endregion



      #region Methods

      /// <summary>
      /// Asks the service for the zero-point offset of this OID rather than reading the cached
      /// fields. The outputs are zeroed first so they are assigned on every path. The server's
      /// values land in local variables and are copied out only after the retry loop. If the loop
      /// ends because the counter reached the limit, both outputs stay 0 and Commit still runs.
      /// </summary>
      public void GetOffsetZeroPoint(out double pdX, out double pdY)
      {
         try
         {
            double prefetch_pdX_2 = 0;
            double prefetch_pdY_3 = 0;

            pdX = 0;
            pdY = 0;

            // The whole exchange runs inside a TransactionScope bound to the session. An exception
            // leaves the using block through Dispose without reaching Commit.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
               //retry communicating with server
               int retryAttempts = 0;
               while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  // Unlike Load, this inner try has no general catch. Any other exception escapes
                  // the loop to the outer catch, which logs it and rethrows.
                  try
                  {
                     //perform alive check before service call
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        //this method will try to restore the connection. Additionally it will manage the retry attempts.
                        //if the alive check fails, an exception will get thrown and control will not get passed any further!
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                     }

                     GetChannel().GetOffsetZeroPoint(OID, ref prefetch_pdX_2, ref prefetch_pdY_3);
                     SessionInstance.IsServiceAlive = true;

                     break;
                  }
                  catch (System.ServiceModel.CommunicationException communicationException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException socketException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
                  }
               }

               pdX = prefetch_pdX_2;
               pdY = prefetch_pdY_3;

               trans.Commit();
            }
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// Same pattern as GetOffsetZeroPoint, asking the service for two sizes by OID. The cached
      /// SizeX and SizeY fields are neither read nor updated.
      /// </summary>
      public void GetSize(out double pdX, out double pdY)
      {
         try
         {
            double prefetch_pdX_5 = 0;
            double prefetch_pdY_6 = 0;

            pdX = 0;
            pdY = 0;

            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
               //retry communicating with server
               int retryAttempts = 0;
               while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     //perform alive check before service call
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        //this method will try to restore the connection. Additionally it will manage the retry attempts.
                        //if the alive check fails, an exception will get thrown and control will not get passed any further!
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                     }

                     GetChannel().GetSize(OID, ref prefetch_pdX_5, ref prefetch_pdY_6);
                     SessionInstance.IsServiceAlive = true;

                     break;
                  }
                  catch (System.ServiceModel.CommunicationException communicationException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException socketException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
                  }
               }

               pdX = prefetch_pdX_5;
               pdY = prefetch_pdY_6;

               trans.Commit();
            }
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.GetSize(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// Returns two counts from the service for this OID using the same fetch-then-copy pattern.
      /// Both stay 0 if no call succeeds before the retry limit.
      /// </summary>
      public void GetTrayAndPocketCount(out int plTrayCount, out int plPocketCount)
      {
         try
         {
            int prefetch_plTrayCount_8 = 0;
            int prefetch_plPocketCount_9 = 0;

            plTrayCount = 0;
            plPocketCount = 0;

            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
               //retry communicating with server
               int retryAttempts = 0;
               while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     //perform alive check before service call
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        //this method will try to restore the connection. Additionally it will manage the retry attempts.
                        //if the alive check fails, an exception will get thrown and control will not get passed any further!
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                     }

                     GetChannel().GetTrayAndPocketCount(OID, ref prefetch_plTrayCount_8, ref prefetch_plPocketCount_9);
                     SessionInstance.IsServiceAlive = true;

                     break;
                  }
                  catch (System.ServiceModel.CommunicationException communicationException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException socketException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
                  }
               }

               plTrayCount = prefetch_plTrayCount_8;
               plPocketCount = prefetch_plPocketCount_9;

               trans.Commit();
            }
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.GetTrayAndPocketCount(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// Null arguments are accepted and each becomes a null OID. For example, a null receptacle
      /// sends this OID, the magazine's OID and null to the service. What the service returns in
      /// that case is not decided here.
      /// </summary>
      public void GetTrayAndPocketIndex(NozzleMagazine pNozzleMagazine, ReceptacleNC pReceptacleNC, out int plTrayIndex, out int plPocketIndex)
      {
         try
         {
            int? param0 = pNozzleMagazine != null ? (int?)pNozzleMagazine.OID : null;
            int? param1 = pReceptacleNC != null ? (int?)pReceptacleNC.OID : null;
            int prefetch_plTrayIndex_10 = 0;
            int prefetch_plPocketIndex_11 = 0;

            plTrayIndex = 0;
            plPocketIndex = 0;

            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
               //retry communicating with server
               int retryAttempts = 0;
               while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     //perform alive check before service call
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        //this method will try to restore the connection. Additionally it will manage the retry attempts.
                        //if the alive check fails, an exception will get thrown and control will not get passed any further!
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                     }

                     GetChannel().GetTrayAndPocketIndex(OID, param0, param1, ref prefetch_plTrayIndex_10, ref prefetch_plPocketIndex_11);
                     SessionInstance.IsServiceAlive = true;

                     break;
                  }
                  catch (System.ServiceModel.CommunicationException communicationException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException socketException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
                  }
               }

               plTrayIndex = prefetch_plTrayIndex_10;
               plPocketIndex = prefetch_plPocketIndex_11;

               trans.Commit();
            }
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.GetTrayAndPocketIndex(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// Reverse lookup: the two indexes go to the service, which returns contract objects that are
      /// turned into proxies here.
      /// </summary>
      public void GetTrayAndPocket(int lTrayIndex, int lPocketIndex, out NozzleMagazine ppNozzleMagazine, out ReceptacleNC ppReceptacleNC)
      {
         try
         {
            int param0 = lTrayIndex;
            int param1 = lPocketIndex;
            Contracts.Data.Business.Objects.NozzleMagazine prefetch_ppNozzleMagazine_12 = null;
            Contracts.Data.Business.Objects.ReceptacleNC prefetch_ppReceptacleNC_13 = null;

            ppNozzleMagazine = null;
            ppReceptacleNC = null;

            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
               //retry communicating with server
               int retryAttempts = 0;
               while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     //perform alive check before service call
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        //this method will try to restore the connection. Additionally it will manage the retry attempts.
                        //if the alive check fails, an exception will get thrown and control will not get passed any further!
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                     }

                     GetChannel().GetTrayAndPocket(OID, param0, param1, ref prefetch_ppNozzleMagazine_12, ref prefetch_ppReceptacleNC_13);
                     SessionInstance.IsServiceAlive = true;

                     break;
                  }
                  catch (System.ServiceModel.CommunicationException communicationException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, communicationException, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException socketException)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, socketException, SessionInstance);
                  }
               }

               // Proxies are created only when ServerParentNamed is non-null; otherwise both
               // outputs stay null even if the service returned data. Each proxy is created with
               // this object as its owner.
               if (ServerParentNamed != null && prefetch_ppNozzleMagazine_12 != null)
               {
                  ppNozzleMagazine = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.NozzleMagazine, NozzleMagazine>(SessionInstance, prefetch_ppNozzleMagazine_12, this, false);
               }
               if (ServerParentNamed != null && prefetch_ppReceptacleNC_13 != null)
               {
                  ppReceptacleNC = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ReceptacleNC, ReceptacleNC>(SessionInstance, prefetch_ppReceptacleNC_13, this, false);
               }

               trans.Commit();
            }
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.GetTrayAndPocket(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }
      #endregion

      #region Private Helper Methods

      /// <summary>
      /// Fetches a typed channel for the INozzleChangerType contract from SessionManager on every
      /// call, so each retry iteration asks for the channel again.
      /// </summary>
      private Contracts.Service.Business.Objects.INozzleChangerType GetChannel()
      {
         return SessionManager.GetChannel<Contracts.Service.Business.Objects.INozzleChangerType>("INozzleChangerType", SessionInstance);
      }

      /// <summary>
      /// Exposes the same channel through IProxy, typed as object.
      /// </summary>
      object IProxy.GetProxy()
      {
         return GetChannel();
      }

            /// <summary>
            /// Logging wrapper around InternalFindObject. The finally block runs even when the
            /// search throws, so a failure is also logged as did not find before the exception
            /// propagates.
            /// </summary>
            public override IObject FindObject(int nOid)
      {
         IObject obj = null;

         // Only the Starting message depends on IsDebugEnabled; the result messages in finally are
         // passed to Logger on every call.
         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
         }

         try
         {
            obj = InternalFindObject(nOid);
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.FindObject(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
         finally
         {
            if (obj != null)
            {
               Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, this.ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
            }
         }

         return obj;
      }

      /// <summary>
      /// Same wrapper shape around InternalFindObjectDeep, which also searches the four
      /// collections.
      /// </summary>
      public override IObject FindObjectDeep(int nOid)
      {
         IObject obj = null;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
         }

         try
         {
            obj = InternalFindObjectDeep(nOid);
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
         finally
         {
            if (obj != null)
            {
               Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, this.ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
            }
         }

         return obj;
      }

      public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
      {
         // Checked before the try block, so a null dictionary throws without passing through the
         // logging catch.
         if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
         }

         try
         {
            // InternalGetChildServerObjects is empty in this class, so the dictionary comes back
            // unchanged and the count logged in finally is whatever the caller passed in.
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
         finally
         {
            Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
         }
      }

      public override void GetChildSubObjects(List<IObject> childObjects)
      {
         // Same null check as above. InternalGetChildSubObjects is empty here, so the list is left
         // as it was passed.
         if (childObjects == null) throw new ArgumentNullException("childObjects");

         try
         {
            InternalGetChildSubObjects(childObjects);
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// Logging wrapper around InternalFindServerObject, with the same finally behaviour as
      /// FindObject.
      /// </summary>
      public override IObject FindServerObject(int nServerObjectId)
      {
         IObject obj = null;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
         }

         try
         {
            obj = InternalFindServerObject(nServerObjectId);
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.FindServerObject(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
         finally
         {
            if (obj != null)
            {
               Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, this.ToString());
            }
            else
            {
               Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
            }
         }

         return obj;
      }

      /// <summary>
      /// Logging wrapper around InternalIsReferencedInHierarchy. If the search throws, the finally
      /// log reports false before the exception propagates.
      /// </summary>
      public override Boolean IsReferencedInHierarchy(int nOid)
      {
         bool bResult = false;

         if (Logger.IsDebugEnabled)
         {
            Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
         }

         try
         {
            bResult = InternalIsReferencedInHierarchy(nOid);
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
         finally
         { 
            Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, (bool)bResult, this.ToString());
         }

         return bResult;
      }

      #endregion

      #region IUndo Methods

      void IUndo.Undo(UndoOperation operation)
      {
         // Only the first UndoProperty of the operation is read.
         UndoProperty undoProperty = operation[0];
         PropertyId propId = undoProperty.Id;
         object undoValue = undoProperty.Value;

         // The switch has no cases, so every property id goes on to OnCustomUndo.
         switch (propId)
         {
                     // No properties to undo
         }

         undoValue = OnCustomUndo(propId, undoValue);
         // The hook's return value is written back into the same UndoProperty, replacing the value
         // read above.
         undoProperty.Value = undoValue;
      }

      #endregion

      #region Protected Methods

      /// <summary>
      /// Checks this object's own OID first and passes any other OID to InternalFindSubObject. The
      /// collections are not walked here as they are in InternalFindObjectDeep.
      /// </summary>
      public override IObject InternalFindObject(int nOid)
      {
         try
         {
            if (OID == nOid)
            {
               return this;
            }
            else
            {
               return InternalFindSubObject(nOid);
            }
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// The search order is fixed: this object, then NozzleMagazines, DrawPoints,
      /// AllowedNozzleMagazineTypes and MagazineLocationOffsets, then OnInternalFindObjectDeep. For
      /// each collection its contents are searched before its own OID is compared, and the first
      /// hit returns. So if OID 40 matched inside NozzleMagazines, DrawPoints would never be
      /// visited. Null collections, as after the public constructor, are skipped.
      /// </summary>
      public override IObject InternalFindObjectDeep(int nOid)
      {
         try
         {
                     IObject obj = null;

            if (OID == nOid)
            {
               return this;
            }

            // expandable object - loop through parts
            if (_fieldNozzleMagazines != null)
            {
               obj = ((InternalIObject)_fieldNozzleMagazines).InternalFindObjectDeep(nOid);
               if (obj != null)
               {
                  return obj;
               }
               else if (((IObject)_fieldNozzleMagazines).OID == nOid)
               {
                  // The collection proxy itself is returned when its own OID matches, so a caller
                  // may get a list or dictionary back rather than an element.
                  return _fieldNozzleMagazines;
               }
            }

            // expandable object - loop through parts
            if (_fieldDrawPoints != null)
            {
               obj = ((InternalIObject)_fieldDrawPoints).InternalFindObjectDeep(nOid);
               if (obj != null)
               {
                  return obj;
               }
               else if (((IObject)_fieldDrawPoints).OID == nOid)
               {
                  return _fieldDrawPoints;
               }
            }

            // expandable object - loop through parts
            if (_fieldAllowedNozzleMagazineTypes != null)
            {
               obj = ((InternalIObject)_fieldAllowedNozzleMagazineTypes).InternalFindObjectDeep(nOid);
               if (obj != null)
               {
                  return obj;
               }
               else if (((IObject)_fieldAllowedNozzleMagazineTypes).OID == nOid)
               {
                  return _fieldAllowedNozzleMagazineTypes;
               }
            }

            // expandable object - loop through parts
            if (_fieldMagazineLocationOffsets != null)
            {
               obj = ((InternalIObject)_fieldMagazineLocationOffsets).InternalFindObjectDeep(nOid);
               if (obj != null)
               {
                  return obj;
               }
               else if (((IObject)_fieldMagazineLocationOffsets).OID == nOid)
               {
                  return _fieldMagazineLocationOffsets;
               }
            }


            // Reached only when nothing above matched; the hook's result, possibly null, is
            // returned as it is.
            obj = OnInternalFindObjectDeep(nOid);
            return obj;
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// Same order as InternalFindObjectDeep, but only the collections' contents are searched. A
      /// collection's own OID is never compared, so an id that matches only a collection proxy
      /// falls through to OnInternalFindServerObject.
      /// </summary>
      public override IObject InternalFindServerObject(int nServerObjectId)
      {
         try
         {
                     IObject obj = null;
            if (OID == nServerObjectId)
            {
               return this;
            }

            // expandable object - loop through parts
            if (_fieldNozzleMagazines != null)
            {
               obj = ((InternalIObject)_fieldNozzleMagazines).InternalFindServerObject(nServerObjectId);
               if (obj != null)
               {
                  return obj;
               }
            }

            // expandable object - loop through parts
            if (_fieldDrawPoints != null)
            {
               obj = ((InternalIObject)_fieldDrawPoints).InternalFindServerObject(nServerObjectId);
               if (obj != null)
               {
                  return obj;
               }
            }

            // expandable object - loop through parts
            if (_fieldAllowedNozzleMagazineTypes != null)
            {
               obj = ((InternalIObject)_fieldAllowedNozzleMagazineTypes).InternalFindServerObject(nServerObjectId);
               if (obj != null)
               {
                  return obj;
               }
            }

            // expandable object - loop through parts
            if (_fieldMagazineLocationOffsets != null)
            {
               obj = ((InternalIObject)_fieldMagazineLocationOffsets).InternalFindServerObject(nServerObjectId);
               if (obj != null)
               {
                  return obj;
               }
            }


            obj = OnInternalFindServerObject(nServerObjectId);
            return obj;
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      /// <summary>
      /// Empty: this type adds no child server objects to the dictionary.
      /// </summary>
      public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
      {
      }

      /// <summary>
      /// Empty: this type adds no child sub-objects to the list.
      /// </summary>
      public override void InternalGetChildSubObjects(List<IObject> childObjects)
      {
      }

      /// <summary>
      /// Follows InternalFindObjectDeep but returns true instead of the object. It checks each
      /// collection's contents and then its own OID, in the same order, before asking
      /// OnInternalIsReferencedInHierarchy.
      /// </summary>
      public override bool InternalIsReferencedInHierarchy(int nOid)
      {
         try
         {
            if (OID == nOid)
            {
               return true;
            }

            // expandable object - loop through parts
            if (_fieldNozzleMagazines != null)
            {
               if (((InternalIObject)_fieldNozzleMagazines).InternalIsReferencedInHierarchy(nOid))
               {
                  return true;
               }
               else if (((IObject)_fieldNozzleMagazines).OID == nOid)
               {
                  return true;
               }
            }

            // expandable object - loop through parts
            if (_fieldDrawPoints != null)
            {
               if (((InternalIObject)_fieldDrawPoints).InternalIsReferencedInHierarchy(nOid))
               {
                  return true;
               }
               else if (((IObject)_fieldDrawPoints).OID == nOid)
               {
                  return true;
               }
            }

            // expandable object - loop through parts
            if (_fieldAllowedNozzleMagazineTypes != null)
            {
               if (((InternalIObject)_fieldAllowedNozzleMagazineTypes).InternalIsReferencedInHierarchy(nOid))
               {
                  return true;
               }
               else if (((IObject)_fieldAllowedNozzleMagazineTypes).OID == nOid)
               {
                  return true;
               }
            }

            // expandable object - loop through parts
            if (_fieldMagazineLocationOffsets != null)
            {
               if (((InternalIObject)_fieldMagazineLocationOffsets).InternalIsReferencedInHierarchy(nOid))
               {
                  return true;
               }
               else if (((IObject)_fieldMagazineLocationOffsets).OID == nOid)
               {
                  return true;
               }
            }

            // Yields false only when neither this object, nor any collection or element, nor the
            // hook matches the id.
            return OnInternalIsReferencedInHierarchy(nOid);
         }
         catch (Exception oException)
         {
            Logger.DoLog("NozzleChangerType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, oException);
            throw;
         }
      }

      #endregion
   }

}
