/*
 * Mirrors one linear feeder type held by a remote service as a local, read-only object. A
 * constructor or Reload fetches a data contract over the service channel, and LoadData copies its
 * scalar values into private fields and rebuilds three linked lists. The public getters then read
 * those fields without further service calls. Every call that reaches the service uses the same
 * retry loop, driven by the session's retry limit and its shared liveness flag. The lookup methods
 * walk the object and its three lists in a fixed order, and Undo swaps a field with a stored value
 * so that applying the same operation again reverses it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using CollectionTypeAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute;
using IFeederTypeData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   #region LinearFeederType
   /// <summary>
   /// Proxy Implementation for the C# class: Linear feeder type
   /// </summary>
	[System.Serializable()]
   public sealed class LinearFeederType : StaticObjectBase, IFeederType, IRestrictionObjectBase, IObject, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
   {	
    #region Properties
///<summary>
/// Determines whether the object is a custom object or standard object.
///</summary>
      #region IsCustomObject
      public bool IsCustomObject
      {
         // The value is hard-coded, so every instance of this class reports itself as a standard
         // object whatever data was loaded into it.
         get
         {
            return false;
         }
      }
      #endregion

      #endregion

      #region Methods
      #region ToReserveType
      /// <summary>
      /// Returns the TypeRef of the first fixed reserve, or null when that list is empty, so a
      /// feeder type without fixed reserves has no reserve type. The list is created only by
      /// LoadData, so this method needs a loaded instance. After the parameterless constructor
      /// alone, LinearFixedReserves has never been assigned.
      /// </summary>
      public IReserveType ToReserveType()
      {
         if (LinearFixedReserves.Count > 0)
         {
            // They are all the same so we don't have to report
            // which linear reserve type.
            LinearFixedReserve reserve = LinearFixedReserves[0];
            return reserve.TypeRef;
         }
         return null;
      }
    #endregion

    #endregion

    #region IDeserializationCallback Members
    /// <summary>
    /// Restores the session and the parent links after deserialization.
    /// </summary>
    /// <param name="sender">
    /// The object that initiated the callback.
    /// </param>
    void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
    {
       // The session has to be set first, because the cache registration below reads _session.
       // During deserialization that session is the one the Session class exposes as the one
       // currently initializing.
       SetSessionInstance(Session.InitializingSessionForDeserialization);
       // Only resource objects are put back into the session's static object cache under their
       // OID. A null session skips the registration, but the parent links below are still
       // restored.
       if (_session != null && IsResourceObject)
       {
          _session.ObjectCache.AddStaticObject(OID, this);
       }
       // Parent links are restored last, after the session and the cache entry are in place.
       SetParentsAfterDeserialization();
    }
    #endregion

    #region Constructors
    #region LinearFeederType()
   /// <summary>
   /// Creates a new LinearFeederType_Impl object.
   /// </summary>
   public LinearFeederType()
   {
      // Nothing is fetched from the service here. The object counts as loaded with the field
      // initializer values, and the three linked lists stay unassigned until LoadData runs.
      IsLoaded = true;
   }
   #endregion

    #region LinearFeederType(int nOid, Session session)
    /// <summary>
    /// Creates a new LinearFeederType_Impl object based upon nOid.
    /// </summary>
    /// <param name="nOid">
    /// Server side object id of an existing sever side object.
    /// </param>
    /// <param name="session">
    /// Session this item was created in.
    /// </param>
    internal LinearFeederType(int nOid, Session session) : base(session)
    {
       // Fetches by server OID through the shared retry loop. If every attempt fails without a
       // non-communication exception, the constructor still returns and the fields keep their
       // initializer values.
       Load(nOid);
    }
    #endregion
    #region LinearFeederType(string strPath, Session session)
    /// <summary>
    /// Creates a new LinearFeederType_Impl object loaded
    /// from the strPath database path.
    /// </summary>
    /// <param name="strPath">
    /// Database Path of an existing sever side object.
    /// </param>
    /// <param name="session">
    /// Session this item was created in.
    /// </param>
    internal LinearFeederType(string strPath, Session session)
        : base(session)
    {
       // Fetches by database path. Unlike the OID overload, this Load calls the channel on each
       // pass without first checking the session's liveness flag.
       Load(strPath);
    }
    #endregion
    #region LinearFeederType(Contracts.Data.Business.Objects.LinearFeederType data, Session session)
    /// <summary>
    /// Create a proxy that represents the contract data.
    /// </summary>
    /// <param name="data">
    /// The data to load into the server side proxy.
    /// </param>
    /// <param name="session">
    /// Session this item was created in.
    /// </param>
    internal LinearFeederType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType data, Session session)
        : base(session)
    {
        // Builds the proxy from contract data already in hand, so there is no round trip to the
        // service.
        LoadData(data);
    }
    #endregion
    #region LinearFeederType(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
    /// <summary>
    /// Create a proxy that represents the contract data.
    /// </summary>
    /// <param name="data">
    /// The data to load into the server side proxy.
    /// </param>
    /// <param name="session">
    /// Session this item was created in.
    /// </param>
    internal LinearFeederType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
       : base(session)
    {
       // The explicit cast throws InvalidCastException when the data is any other NamedObjectBase.
       // LoadDataFromBase uses an as cast instead and ignores data of another type.
       LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType)data);
    }
    #endregion
    #endregion

    #region Loading
    #region Load(Data data)
    /// <summary>
    /// Load the data from an object that supports the interface. Will just
    /// do the normal generic conversion.
    /// </summary>
    /// <param name="nOid">
    /// The oid of the item to load.
    /// </param>
    private void Load(Int32 nOid)
    {
      // This is the shared retry loop. The counter is passed by ref to the ReliableChannelHelper
      // methods, so they govern how fast the MaxNumberOfRetryAttempts limit is reached. A limit of
      // zero means the loop body never runs and nothing is loaded.
      Int32 nRetryCount = 0;
      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
      {
         try
         {
            // When the session already holds the service as down and is not in its initializing
            // phase, a liveness check replaces the service call for this pass. The loop then
            // starts over without loading anything.
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
               continue;
            }
            // On success, the liveness flag is set on the session as a whole, not on this object,
            // and the loop ends.
            LoadData(GetChannel().LoadNi(nOid));
            SessionInstance.IsServiceAlive = true;
            break;
         }
         catch (System.ServiceModel.CommunicationException ex)
         {
            // Communication faults and socket faults both go to the helper with the counter. The
            // loop then tries again for as long as the counter stays below the limit.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
         }
         catch (System.Net.Sockets.SocketException ex)
         {
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
         }
         catch(Exception ex)
         {
            // Any other exception is logged at error level and rethrown at once, with no retry.
            Logger.DoLog("LinearFeederType.Load(int nOid): Got exception!",Logger.LogLevel.Error, ex);
            throw;
         }
      }
    }
    #endregion
    #region Load(string strPath)
    /// <summary>
    /// Load the data from an object that supports the interface. Will just
    /// do the normal generic conversion.
    /// </summary>
    /// <param name="strPath">
    /// The database path of the item to load.
    /// </param>
    private void Load(string strPath)
    {
      // Uses the same counter and exception rules as the OID overload, but without the up-front
      // liveness branch.
      Int32 nRetryCount = 0;
      while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
      {
         try
         {
            LoadData(GetChannel().LoadNi(strPath));
            SessionInstance.IsServiceAlive = true;
            break;
         }
         catch (System.ServiceModel.CommunicationException ex)
         {
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
         }
         catch(System.Net.Sockets.SocketException ex)
         {
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
         }
         catch (Exception ex)
         {
            Logger.DoLog("LinearFeederType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
				throw;
         }
      }
    }
    #endregion

    #region LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    /// <summary>
    /// Load our data from the base.
    /// </summary>
    /// <param name="data">
    /// The data from the base.
    /// </param>
    internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
        // The as cast yields null for any other contract type. Such data is then skipped without
        // an error, and the current values stay unchanged.
        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType loadData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType;
        if (loadData != null)
            LoadData(loadData);
    }
    #endregion
    #region LoadData(Contracts.Data.Business.Objects.LinearFeederType data)
    /// <summary>
    /// Load the data into this proxy.
    /// </summary>
    /// <param name="data">
    /// The data to be loaded.
    /// </param>
    internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType data)
    {
        // LockObject is held for the whole load. Code that takes the same lock therefore sees the
        // fields and the three lists replaced as one step.
        lock (LockObject)
        {
            Logger.DoLog("Loading LinearFeederType with OID: {0}", data.OID);

            // When IsLoaded and IsResourceObject are both true, the call returns here without
            // touching any field. This applies whichever path called LoadData: a constructor,
            // Reload or LoadDataFromBase.
            if (IsLoaded && IsResourceObject) return;

            // IsLoaded stays false until the very end. An exception part-way through therefore
            // leaves the object marked as not loaded.
            IsLoaded = false;

            // Deal with negative Oid recursion.
            if (data.OID < 0)
            {
                // Negative OIDs are looked up in the session's MapOids. A hit rewrites the OID on
                // the incoming data object itself. For example, if -5 maps to 1234, both data.OID
                // and this proxy's OID become 1234. A negative OID with no entry is kept as it is.
                if (SessionInstance.MapOids.ContainsKey(data.OID))
                    data.OID = SessionInstance.MapOids[data.OID];
            }

            // The OID is set before base.LoadData and before the cache registration, so both of
            // them use the mapped value.
            SetOid(data.OID);


            // Scalar values are copied straight from the contract into the backing fields, which
            // the getters and Undo use.
            _fieldReserveResources = data.ReserveResources;
            _fieldOffsetTrayTeachingToolY = data.OffsetTrayTeachingToolY;
            _fieldValidReserveWidth = data.ValidReserveWidth;
            // Integer codes from the contract are cast to the proxy's enums. In C#, such a cast
            // keeps a number that has no named member instead of failing, so an unknown code is
            // stored as it is.
            _fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
            // The feeder-type values are read through the IFeederTypeData view of the same data
            // object, and the enum-typed ones go through the same integer cast as above.
            _fieldSpecies = (FeederSpecies)((IFeederTypeData)data).Species_Int;
            _fieldSubclass = (FeederSubclass)((IFeederTypeData)data).Subclass_Int;
            _fieldCode = ((IFeederTypeData)data).Code;
            _fieldTrackStep = ((IFeederTypeData)data).TrackStep;
            _fieldTrackCount = ((IFeederTypeData)data).TrackCount;
            _fieldOffsetHole1Hole2X = ((IFeederTypeData)data).OffsetHole1Hole2X;
            _fieldOffsetHole1Hole2Y = ((IFeederTypeData)data).OffsetHole1Hole2Y;
            _fieldSizeY = ((IFeederTypeData)data).SizeY;
            _fieldSizeZ = ((IFeederTypeData)data).SizeZ;
            _fieldSizeX = ((IFeederTypeData)data).SizeX;
            _fieldOffsetZeroPointX = ((IFeederTypeData)data).OffsetZeroPointX;
            _fieldOffsetZeroPointY = ((IFeederTypeData)data).OffsetZeroPointY;
            _fieldOffsetZeroPointZ = ((IFeederTypeData)data).OffsetZeroPointZ;
            _fieldHasTrackStep = ((IFeederTypeData)data).HasTrackStep;
            _fieldColor = ((IFeederTypeData)data).Color;
            _fieldSupports0201 = ((IFeederTypeData)data).Supports0201;
            _fieldFeederGroup = ((IFeederTypeData)data).FeederGroup;
            _fieldDeviceSpecies = (DeviceSpecies)((IFeederTypeData)data).DeviceSpecies_Int;
            _fieldFeederGeneration = (FeederGeneration)((IFeederTypeData)data).FeederGeneration_Int;
            _fieldStaticCollisionBorderZ = ((IFeederTypeData)data).StaticCollisionBorderZ;
            _fieldAllowSetupByOptimizer = ((IFeederTypeData)data).AllowSetupByOptimizer;
            _fieldSupports01005 = ((IFeederTypeData)data).Supports01005;
            _fieldBlockedTracksRight = ((IFeederTypeData)data).BlockedTracksRight;
            _fieldSupports03015 = ((IFeederTypeData)data).Supports03015;

            // Base-class data is loaded after this class's own fields have been copied.
            base.LoadData(data);

            // The object is marked as a resource object and cached by OID before the lists are
            // rebuilt. From then on, the early return at the top of this method applies to later
            // loads.
            SetAsResourceObject();
            SessionInstance.ObjectCache.AddNamedObject(OID, this);

            // Construct linked objects

            _fieldReserveLocations = new ListProxy<Point3d>(SessionInstance, this, false, false);

            if (data.ReserveLocations != null)
            {
                foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d dataObject in data.ReserveLocations)
               {
                   // Each Point3d is fetched or created through the non-server helper, which is
                   // also given the owning list. Fixed reserves below follow the same pattern.
                   Point3d objRelation = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, dataObject, _fieldReserveLocations);
                   _fieldReserveLocations.AddInternal(objRelation, -1);
               }
            }
            // Allowed reserve types are resolved with GetOrCreateStatic, and unlike the other two
            // lists, the owning list is not passed in.
            _fieldAllowedLinearReserveTypes = new ListProxy<LinearReserveType>(SessionInstance, this, false, false);

            if (data.AllowedLinearReserveTypes != null)
            {
                foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType dataObject in data.AllowedLinearReserveTypes)
               {
                   LinearReserveType objRelation = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType, LinearReserveType>(SessionInstance, dataObject);
                   _fieldAllowedLinearReserveTypes.AddInternal(objRelation, -1);
               }
            }
            // Fixed reserves are rebuilt last. ToReserveType reads the first entry of this list.
            _fieldLinearFixedReserves = new ListProxy<LinearFixedReserve>(SessionInstance, this, false, false);

            if (data.LinearFixedReserves != null)
            {
                foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFixedReserve dataObject in data.LinearFixedReserves)
               {
                   LinearFixedReserve objRelation = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFixedReserve, LinearFixedReserve>(SessionInstance, dataObject, _fieldLinearFixedReserves);
                   _fieldLinearFixedReserves.AddInternal(objRelation, -1);
               }
            }
            // The object type is recorded only once all three lists exist. OnLoadDataComplete then
            // runs as the last hook before IsLoaded is set.
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LinearFeederType);
            OnLoadDataComplete(data);

            IsLoaded = true;
        }
    }
    #endregion
    #region Reload
    /// <summary>
    /// Reload the object from the service.
    /// </summary>
    public override void Reload()
    {
      // Re-fetches by the current OID through the shared retry loop and passes the result to
      // LoadData. What actually changes is therefore subject to LoadData's early-return rule.
      Int32 nRetryCount = 0;
      while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
      {
         try
         {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
               continue;
            }
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType data = GetChannel().LoadNi(OID);
            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            break;
         }
         catch (System.ServiceModel.CommunicationException ex)
         {
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
         }
         catch(System.Net.Sockets.SocketException ex)
         {
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
         }
         catch (Exception ex)
         {
            Logger.DoLog("LinearFeederType.Reload(): Got exception!",Logger.LogLevel.Error, ex);
				throw;
         }
      }
    }
    #endregion
    #endregion
   #region Properties
    #region ReserveResources
    /// <summary>
    /// Read-only.. Tracks that the linear feeder provides for reserves (e.g. 6 tracks)
    /// </summary>
    [Model(true)]
    [Documentation("Tracks that the Linear Feeder provides for Reserves (e.g. 6 Tracks)")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public int ReserveResources
    {
        get
        {
            // Returns the value from the last LoadData or Undo. Reading it makes no service call.
            return _fieldReserveResources;
        }
    }
    #endregion
    #region OffsetTrayTeachingToolY
    /// <summary>
    /// Read-only. Calculates a pickup location y value relative to feeder origin
    /// </summary>
    [Model(true)]
    [Documentation("Read-only.  Calculates a pickup location y value relative to feeder origin")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(272)]
    public double OffsetTrayTeachingToolY
    {
        get
        {
            // Before any load this holds 272.0 from the field initializer, which matches the
            // DefaultValue attribute.
            return _fieldOffsetTrayTeachingToolY;
        }
    }
    #endregion
    #region ValidReserveWidth
    /// <summary>
    /// Read-only.  Reserve width associated with a linear feeder.
    /// </summary>
    [Model(true)]
    [Documentation("Read-only.  Reserve width (in mm) associated with a linear feeder.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double ValidReserveWidth
    {
        get
        {
            return _fieldValidReserveWidth;
        }
    }
    #endregion
    #region ReserveLocations
	/// <summary>
	/// Link to the Point3dCollection, which works with objects that hold three-dimensional
   /// information relating to objects with physical dimensions feeders). 
	/// </summary>
    [Model(true)]
    [Documentation("Link to the Point3dCollection, which works with objects that hold three-dimensional information relating to objects with physical dimensions feeders).")]
    [CollectionType("Point3d",CollectionTypeAttribute.PartType.Value,1,global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public ListProxy<Point3d> ReserveLocations
	{
		get
		{
            // This is null until LoadData runs. Each load replaces the list rather than clearing
            // it, so a list reference a caller kept from before keeps the old contents.
            return _fieldReserveLocations;
		}
	}
    #endregion
    #region AllowedLinearReserveTypes
	/// <summary>
	/// Link to the collection of available linearreservetypes
	/// </summary>
    [Model(true)]
    [Documentation("Read-only link to a list of available LinearReserveTypes.")]
    [CollectionType("LinearReserveType",CollectionTypeAttribute.PartType.Value,1,global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public ListProxy<LinearReserveType> AllowedLinearReserveTypes
	{
		get
		{
            // Has the same lifetime as ReserveLocations: unassigned before LoadData, then replaced
            // on each load.
            return _fieldAllowedLinearReserveTypes;
		}
	}
    #endregion
    #region LinearFixedReserves
	/// <summary>
	/// Link to the collection of available linearfixedreserves
	/// </summary>
    [Model(true)]
    [Documentation("Link to associated linear fixed reserves.")]
    [CollectionType("LinearFixedReserve",CollectionTypeAttribute.PartType.Value,1,global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public ListProxy<LinearFixedReserve> LinearFixedReserves
	{
		get
		{
            // Has the same lifetime as the other two lists. ToReserveType depends on its first
            // entry.
            return _fieldLinearFixedReserves;
		}
	}
    #endregion
    #region BaseTypeID
    /// <summary>
    /// System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.  
    /// </summary>
    [Model(true)]
    [Documentation("Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.")]
    [DefaultValue(ResourceIDs.Undefined)]
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs BaseTypeID
    {
        get
        {
            // Holds the enum cast from BaseTypeID_Int in the contract, or Undefined before any
            // load.
            return _fieldBaseTypeID;
        }
    }
    #endregion
    #region Species
    /// <summary>
    /// Read-only.  Categorization of feeder types that subdivides SubClass.
    /// </summary>
    [Model(true)]
    [Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
    [DefaultValue(FeederSpecies.Undefined)]
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies Species
    {
        get
        {
            return _fieldSpecies;
        }
    }
    #endregion
    #region Subclass
    /// <summary>
    /// Read only. Generic category of available feeder, which is further subdivided by Species.  
    /// </summary>
    [Model(true)]
    [Documentation("Read only. Generic category of available feeder, which is further subdivided by Species.")]
    [DefaultValue(FeederSubclass.Undefined)]
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass Subclass
    {
        get
        {
            return _fieldSubclass;
        }
    }
    #endregion
    #region Code
    /// <summary>
    /// Read-only.  Required for backward compatibility with the Line Computer.
    /// </summary>
    [Model(true)]
    [Documentation("Read-only.  Required for backward compatibility with the Line Computer.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public int Code
    {
        get
        {
            return _fieldCode;
        }
    }
    #endregion
    #region TrackStep
    /// <summary>
    /// Read-only.  Different feeders have different widths and, therefore, require different feeder track steps when placing a feeder on a table.  For instance, a 12mm feeder is 6-tracks wide and has a track step of '6' while a 24mm feeder is 9-tracks wide and has a track step of '3.'Used to prevent feeders from being installed on incompatible tracks.
    /// </summary>
    [Model(true)]
    [RangeValue(3, 6)]
    [Documentation("Read-only.  Different feeders have different widths and, therefore, require different feeder track steps when placing a feeder on a table.  For instance, a 12mm feeder is 6-tracks wide and has a track step of '6' while a 24mm feeder is 9-tracks wide and has a track step of '3.'Used to prevent feeders from being installed on incompatible tracks.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(6)]
    public int TrackStep
    {
        get
        {
            // The RangeValue(3, 6) attribute is metadata only as far as this getter goes. Whatever
            // value was loaded or restored by Undo is returned unchecked.
            return _fieldTrackStep;
        }
    }
    #endregion
    #region TrackCount
    /// <summary>
    /// Read only. Number of tracks that the feeder will occupy.
    /// </summary>
    [Model(true)]
    [RangeValue(0, 120)]
    [Documentation("Read only. Number of tracks that the feeder will occupy.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(6)]
    public int TrackCount
    {
        get
        {
            // The RangeValue(0, 120) attribute is likewise not applied here, and the stored value
            // is returned as it is.
            return _fieldTrackCount;
        }
    }
    #endregion
    #region OffsetHole1Hole2X
    /// <summary>
    /// Read-only x values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.
    /// </summary>
    [Model(true)]
    [Documentation("Read-only x values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double OffsetHole1Hole2X
    {
        get
        {
            return _fieldOffsetHole1Hole2X;
        }
    }
    #endregion
    #region OffsetHole1Hole2Y
    /// <summary>
    /// Read-only Y values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.
    /// </summary>
    [Model(true)]
    [Documentation("Read-only Y values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double OffsetHole1Hole2Y
    {
        get
        {
            return _fieldOffsetHole1Hole2Y;
        }
    }
    #endregion
    #region SizeY
   /// <summary>
   /// Size of the object in the y dimension.
   /// </summary>
   [Model(true)]
   [Documentation("Y dimension (e.g., width) of an object (in mm's).")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double SizeY
    {
        get
        {
            return _fieldSizeY;
        }
    }
    #endregion
    #region SizeZ
   /// <summary>
   /// Size of the object in the z dimension.
   /// </summary>
   [Model(true)]
   [Documentation("Read only. Z dimensions (height) of an object.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double SizeZ
    {
        get
        {
            return _fieldSizeZ;
        }
    }
    #endregion
    #region SizeX
   /// <summary>
   /// Size of the object in the x dimension.
   /// </summary>
   [Model(true)]
   [Documentation("X dimension of an object (in mm's).")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double SizeX
    {
        get
        {
            return _fieldSizeX;
        }
    }
    #endregion
    #region OffsetZeroPointX
    /// <summary>
    /// Read-only.  Distance from the origin of the feeder to the x position of the (0) Zero Point.
    /// </summary>
    [Model(true)]
    [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double OffsetZeroPointX
    {
        get
        {
            return _fieldOffsetZeroPointX;
        }
    }
    #endregion
    #region OffsetZeroPointY
    /// <summary>
    /// Read-only.  Distance from the origin of the feeder to the position of the (0) Zero Point.
    /// </summary>
    [Model(true)]
    [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the Y coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double OffsetZeroPointY
    {
        get
        {
            return _fieldOffsetZeroPointY;
        }
    }
    #endregion
    #region OffsetZeroPointZ
   	/// <summary>
	/// Read-only.  Distance from the feeder origin to Zero Reference Point.
	/// </summary>
    [Model(true)]
    [Documentation("Offset Z vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double OffsetZeroPointZ
    {
        get
        {
            return _fieldOffsetZeroPointZ;
        }
    }
    #endregion
    #region HasTrackStep
    /// <summary>
    /// Read-only.  True indicates if the feeder is assigned a track step, which is based on feeder width and assists with positioning a feeder on a table.  Default value: False.
    /// </summary>
    [Model(true)]
    [Documentation("Read-only.  True indicates if the feeder is assigned a track step, which is based on feeder width and assists with positioning a feeder on a table.  Default value: False.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(false)]
    public bool HasTrackStep
    {
        get
        {
            return _fieldHasTrackStep;
        }
    }
    #endregion
    #region Color
   /// <summary>
   /// Non persistent.  Used to set colors for objects in SIPLACE Pro Desk.
   /// </summary>
   [Model(true)]
   [Documentation("Changes an object's color in SIPLACE Pro Desk.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(null)]
    public System.Drawing.Color Color
    {
        get
        {
            // Color is a struct, so this getter never returns null. Before a load it yields the
            // default Color value.
            return _fieldColor;
        }
    }
    #endregion
    #region Supports0201
    /// <summary>
    /// Indicates that a feeder/nozzle/vision system is 0201 capable.
    /// </summary>
    [Model(true)]
    [Documentation("Returns 'True' if the feeder/nozzle/vision system/camera works with 201 components.  Default: False Notes:   Currently, only nozzles with a length ) 16.5 mm  support 0201 components.    Only MVS 340 supports 0201 components at this time.   DCA Cameras are 0201 capable.   Currently, only feeder 3x8_0201 supports 0201 components.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(false)]
    public bool Supports0201
    {
        get
        {
            return _fieldSupports0201;
        }
    }
    #endregion
    #region FeederGroup
   /// <summary>
   /// Determines the group for alternative feeders
   /// </summary>
   [Model(true)]
   [Documentation("Determines the group of alternative feeders")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public int FeederGroup
    {
        get
        {
            return _fieldFeederGroup;
        }
    }
    #endregion
    #region DeviceSpecies
    /// <summary>
    /// Read-only, differentiates between feeders and devices (like reject conveyors or dip modules)
    /// </summary>
    [Model(true)]
    [Documentation("Marks special devices, which are modeled as feeder types, like reject conveyors or dip modules")]
    [DefaultValue(DeviceSpecies.Feeder)]
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies DeviceSpecies
    {
        get
        {
            return _fieldDeviceSpecies;
        }
    }
    #endregion
    #region FeederGeneration
    /// <summary>
    /// Read-only.  Feeder generation
    /// </summary>
    [Model(true)]
    [Documentation("Read-only.  Feeder generation")]
    [DefaultValue(FeederGeneration.Standard)]
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration FeederGeneration
    {
        get
        {
            return _fieldFeederGeneration;
        }
    }
    #endregion
    #region StaticCollisionBorderZ
    /// <summary>
    /// Border which the device is standing into the machine
    /// </summary>
    [Model(true)]
    [RangeValue(0, 500)]
    [Documentation("Border which the feeder is standing into the machine in mm's.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public double StaticCollisionBorderZ
    {
        get
        {
            return _fieldStaticCollisionBorderZ;
        }
    }
    #endregion
    #region AllowSetupByOptimizer
    /// <summary>
    /// Defines that the optimizer is allowed to setup a feeder automatically during a free optimization in case
    /// its needed to supply a component
    /// </summary>
    [Model(true)]
    [Documentation("Defines that the optimizer is allowed to setup a feeder automatically during a free optimization in case its needed to supply a component")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(true)]
    public bool AllowSetupByOptimizer
    {
        get
        {
            return _fieldAllowSetupByOptimizer;
        }
    }
    #endregion
    #region Supports01005
    /// <summary>
    /// Marks a Feeder Type as part of the 01005 advanced technology
    /// </summary>
    [Model(true)]
    [Documentation("Marks a Feeder Type as part of the 01005 advanced technology")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(false)]
    public bool Supports01005
    {
        get
        {
            return _fieldSupports01005;
        }
    }
    #endregion
    #region BlockedTracksRight
    /// <summary>
    /// Count of tracks, which are additional to the track count blocked on the right side of the feeder.
    /// </summary>
    [Model(true)]
    [Documentation("Count of tracks, which are additional to the track count blocked on the right side of the feeder.")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(0)]
    public int BlockedTracksRight
    {
        get
        {
            return _fieldBlockedTracksRight;
        }
    }
    #endregion
    #region Supports03015
    /// <summary>
    /// Marks a Feeder Type as part of the 03015 advanced technology
    /// </summary>
    [Model(true)]
    [Documentation("Marks a Feeder Type as part of the 03015 advanced technology")]
    [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    [DefaultValue(false)]
    public bool Supports03015
    {
        get
        {
            return _fieldSupports03015;
        }
    }
    #endregion
    #endregion

    #region Methods

    #region HasCombinableReserves
    /// <summary>
    /// Flag that indicates there are adjacent reserves which can be combined or not
    /// </summary>
    [Model(false)]
    public bool HasCombinableReserves
    {
      get
      {
        // The result is asked of the service on every read and never cached. If the retry limit
        // runs out without a successful call, the property returns false.
        bool bResult = false;
        Int32 nRetryCount = 0;
     		while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
      	{
            try
            {
                  // Same liveness branch as in Load: a liveness check replaces the call for this
                  // pass, and the loop starts over.
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               		{
               			ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
               			continue;
	 		            }
                  bResult = GetChannel().HasCombinableReserves(OID);
                  SessionInstance.IsServiceAlive = true;
                  break;
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
               	ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            }
            catch(System.Net.Sockets.SocketException ex)
            {
               	ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            }
            catch (Exception ex)
            {
               	Logger.DoLog("LinearFeederType:bool HasCombinableReserves: Got exception!",Logger.LogLevel.Error, ex);
				throw;
      		}
      	}
      	// Reached after a successful call or after the counter has hit the limit. In the latter
      	// case bResult still holds its initial false.
      	return bResult;
      }
    }
   #endregion

   #region GetSize(out double pdXmm, out double pdYmm, out double pdZmm)
   /// <summary>
   /// Gets the value of the properties SizeX, SizeY and SizeZ in one call.
   /// </summary>
   public void GetSize(out double pdX,out double pdY,out double pdZ)
   {
      // Any exception that escapes the block below, including one thrown by Reload or by the
      // transaction scope, is logged at error level and rethrown.
      try
      {
			double dX = 0.0;
			double dY = 0.0;
			double dZ = 0.0;
         // The outputs start at zero and are overwritten only after the loop. A run that uses up
         // its retries therefore reports 0, 0, 0.
         pdX = 0.0;
         pdY = 0.0;
         pdZ = 0.0;
         // The service call runs inside a TransactionScope on the session. Commit is reached only
         // when no exception escapes; otherwise the scope is disposed without it.
         using (TransactionScope trans = new TransactionScope(SessionInstance))
         {
				Int32 nRetryCount = 0;
     				while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
      			{
            			try
            			{
                  				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               					{
              	 					ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
               						continue;
	 			               	}
                  				// The channel fills the three locals by ref with the X, Y and Z
                  				// sizes for this OID.
                  				GetChannel().GetSize(OID, ref dX, ref dY, ref dZ);
                  				SessionInstance.IsServiceAlive = true;
                  				break;
            				}
            				catch (System.ServiceModel.CommunicationException ex)
            				{
               					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            				}
            				catch(System.Net.Sockets.SocketException ex)
            				{
               					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            				}
            				// Only reached after a caught communication or socket error, because
            				// success breaks out and the liveness branch continues. The proxy is
            				// reloaded from the service before the next attempt.
            				this.Reload();
            			}
            			pdX = dX;
            			pdY = dY;
            			pdZ = dZ;
            			// The commit also happens when the retries ran out and the outputs are
            			// still zero.
            			trans.Commit();
         }
      }
      catch (Exception ex)
      {
         			Logger.DoLog("LinearFeederType.GetSize(): Got exception!",Logger.LogLevel.Error, ex);
			throw;
      }
   }
   #endregion

   #region GetOffsetHole1Hole2(out double pdXmm, out double pdYmm)
   /// <summary>
   /// Gets the value of the properties OffsetHole1Hole2X and OffsetHole1Hole2Y in one call.
   /// </summary>
    public void GetOffsetHole1Hole2(out double pdX, out double pdY)
    {
        // Has the same structure as GetSize, but for two values: it zeroes the outputs, retries
        // inside a transaction, reloads after each caught communication error, then copies and
        // commits.
        try
        {
				double dX = 0.0;
				double dY = 0.0;
            pdX = 0.0;
            pdY = 0.0;
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
					Int32 nRetryCount = 0;
     					while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
      				{
            				try
            				{
                  					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               						{
               							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
               							continue;
	 			               	}
                  					// The channel writes the X and Y offsets for this OID into the
                  					// two locals.
                  					GetChannel().GetOffsetHole1Hole2(OID, ref dX, ref dY);
                  					SessionInstance.IsServiceAlive = true;
                  					break;
            					}
            					catch (System.ServiceModel.CommunicationException ex)
            					{
               						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            					}
            					catch(System.Net.Sockets.SocketException ex)
            					{
               						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            					}
            					// As in GetSize, this runs only after a communication or socket
            					// error has been handled.
            					this.Reload();
            				}
            				pdX = dX;
            				pdY = dY;
                // Commits even when no call succeeded and both outputs are still zero.
                trans.Commit();
         }
      }
      catch (Exception ex)
      {
         Logger.DoLog("LinearFeederType.GetOffsetHole1Hole2(): Got exception!",Logger.LogLevel.Error, ex);
			throw;
      }
   }
   #endregion

   #region GetOffsetZeroPoint(out double pdXmm, out double pdYmm, out double pdZmm)
   /// <summary>
   /// Gets the value of the three offset zero point properties in one call.
   /// </summary>
   public void GetOffsetZeroPoint(out double pdX,out double pdY,out double pdZ)
   {
      // Has the same structure as GetSize, applied to the three zero-point offsets, and follows
      // the same rules for zero results, reloads and commit.
      try
      {
				double dX = 0.0;
				double dY = 0.0;
				double dZ = 0.0;
         pdX = 0.0;
         pdY = 0.0;
         pdZ = 0.0;
         using (TransactionScope trans = new TransactionScope(SessionInstance))
         {
				Int32 nRetryCount = 0;
     				while(nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
      			{
            			try
            			{
                  				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               					{
               						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
               						continue;
	 			               	}
                  				// The channel fills the X, Y and Z zero-point offsets by ref.
                  				GetChannel().GetOffsetZeroPoint(OID, ref dX, ref dY, ref dZ);
                  				SessionInstance.IsServiceAlive = true;
                  				break;
            				}
            				catch (System.ServiceModel.CommunicationException ex)
            				{
               					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            				}
            				catch(System.Net.Sockets.SocketException ex)
            				{
               					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
            				}
            				// Runs only after a handled communication or socket error, before the
            				// next attempt.
            				this.Reload();
            			}
            			pdX = dX;
            			pdY = dY;
            			pdZ = dZ;
            			trans.Commit();
         }
      }
      catch (Exception ex)
      {
         			Logger.DoLog("LinearFeederType.GetOffsetZeroPoint(): Got exception!",Logger.LogLevel.Error, ex);
			throw;
      }
   }
   #endregion
   #endregion

    #region IProxy Members

    #region GetChannel()
    /// <summary>
    /// Gets the service side interface for the proxy object.
    /// </summary>
    /// <returns>
    /// The service channel.
    /// </returns>
    private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearFeederType GetChannel()
    {
      // The channel is requested from SessionManager by the contract name and this proxy's session
      // on every call. Nothing is kept in a field.
      return (Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearFeederType) SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearFeederType>("ILinearFeederType",SessionInstance);
    }
    #endregion
    #region IProxy.GetProxy()
    /// <summary>
    /// Gets the service side interface for the proxy object.
    /// </summary>
    /// <returns>
    /// The service channel.
    /// </returns>
    object IProxy.GetProxy()
    {
       // Hands the same typed channel out as a plain object to callers that only know IProxy.
       return GetChannel();
    }
    #endregion

    #endregion

    #region IObject Members

    /// <summary>
    /// Finds an object with the given oid, but only in this objects immediate sub-children.  Children that
    /// have sub-children are not recursed.
    /// </summary>
    /// <param name="nOid"></param>
    /// <returns></returns>
    public override IObject FindObject(int nOid)
    {
        // This is a thin wrapper. The start message is written only when debug logging is enabled,
        // while the result message in finally is written on every call.
        IObject objResult = null;
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
        }
        try
        {
            objResult = InternalFindObject(nOid);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
        finally
        {
            // The finally block also runs when the search throws. objResult is then still null, so
            // a "did not find" message is logged before the exception moves on.
            if (null != objResult)
            {
                Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid,
                     objResult.GetType().Name, ToString());
            }
            else
            {
                Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
            }

        }
        return objResult;
    }

    /// <summary>
    /// Finds an object with the given oid, even sub-children of sub-children.  Will recurse through all
    /// children of children.
    /// </summary>
    /// <param name="nOid"></param>
    /// <returns></returns>
    public override IObject FindObjectDeep(int nOid)
    {
        // Same logging wrapper as FindObject, here around the recursive InternalFindObjectDeep.
        IObject objResult = null;
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
        }
        try
        {
            objResult = InternalFindObjectDeep(nOid);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
        finally
        {
            if (null != objResult)
            {
                Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, objResult.GetType().Name, ToString());
            }
            else
            {
                Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
            }

        }
        return objResult;
    }

    /// <summary>
    /// Finds Server Objects, which are hosted using Entity Framework.  Will recurse to the bottom 
    /// of any branch.
    /// </summary>
    /// <param name="bOnlyIncludeLoaded"></param>
    /// <param name="nHierarchyLevel"></param>
    /// <param name="dictServerObjects"></param>
    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
    {
        // The null check comes before any logging. The finally block below reads the dictionary's
        // Count, which needs a non-null dictionary.
        if (dictServerObjects == null)
            throw new ArgumentNullException("dictServerObjects");

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
        }
        try
        {
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
        finally
        {
            // Logs the dictionary's total size, which includes entries the caller put there before
            // this call.
            Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(),dictServerObjects.Count);
        }
    }

    /// <summary>
    /// This will just get custom client objects, which are in the collections that do not have 
    /// a backing store in the Entity Framework.
    /// </summary>
    /// <param name="childObjects"></param>
    public override void GetChildSubObjects(List<IObject> childObjects)
    {
        // Rejects a null list before delegating, with no logging for the null case.
        if (childObjects == null)
            throw new ArgumentNullException("childObjects");

        try
        {
            InternalGetChildSubObjects(childObjects);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
    }

    /// <summary>
    /// Finds an object that has the given nServerObjectId.  The Server Object ID differs
    /// from the OID in that each Entity object has a unique ServerObjectId accross the entire
    /// Entity Framework.
    /// </summary>
    /// <param name="nServerObjectId"></param>
    /// <returns></returns>
    public override IObject FindServerObject(int nServerObjectId)
    {
        // Same logging wrapper as FindObject, around InternalFindServerObject.
        IObject objResult = null;

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
        }
        try
        {
            objResult = InternalFindServerObject(nServerObjectId);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
        finally
        {
            if (null != objResult)
            {
                Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId,
                    objResult.GetType().Name, ToString());
            }
            else
            {
                Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
            }

        }
        return objResult;
    }

    /// <summary>
    /// Determines whether the given nOid is a child or current object.
    /// </summary>
    /// <param name="nOid"></param>
    /// <returns></returns>
    public override bool IsReferencedInHierarchy(Int32 nOid)
    {
        // If the search throws, the finally message still logs false, because bResult keeps its
        // initial value.
        Boolean bResult = false;

        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
        }
        try
        {
            bResult = InternalIsReferencedInHierarchy(nOid);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
        finally
        {
            Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, ToString());
        }
        return bResult;
    }

    #endregion

    #region IUndo Members

    /// <summary>
    /// Rollback to the given operation
    /// </summary>
    /// <param name="operation">The operation to roll back</param>
    void IUndo.Undo(UndoOperation operation)
    {
        // Only the first entry of the operation is read, and nothing beyond index 0 is touched.
        UndoProperty updatedProperty = operation[0];

        Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = updatedProperty.Id;

        Object orgValue = updatedProperty.Value;

        // Each case swaps values: the field takes the stored value, and the value it held is
        // written back into the operation. Applying the same operation again therefore returns to
        // the earlier state. For example, if TrackStep is 3 and the operation holds 6, after Undo
        // the field is 6 and the operation holds 3.
        switch (propertyId)
        {
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_ReserveResources:
                // The log entry is written before the swap, so it shows the current value next to
                // the value about to be restored.
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldReserveResources+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp7 = _fieldReserveResources;

                // This is an unboxing cast. If the stored object cannot be unboxed to Int32,
                // InvalidCastException is thrown before the field or the operation changes.
                _fieldReserveResources = (System.Int32)orgValue;
                orgValue = temp7;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_OffsetTrayTeachingToolY:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldOffsetTrayTeachingToolY+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp9 = _fieldOffsetTrayTeachingToolY;

                _fieldOffsetTrayTeachingToolY = (System.Double)orgValue;
                orgValue = temp9;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_ValidReserveWidth:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldValidReserveWidth+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp11 = _fieldValidReserveWidth;

                _fieldValidReserveWidth = (System.Double)orgValue;
                orgValue = temp11;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_Species:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSpecies+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp13 = _fieldSpecies;

                // The enum fields are unboxed the same way, so the stored object has to be
                // unboxable to FeederSpecies.
                _fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies)orgValue;
                orgValue = temp13;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_Subclass:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSubclass+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp15 = _fieldSubclass;

                _fieldSubclass = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass)orgValue;
                orgValue = temp15;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_Code:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldCode+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp17 = _fieldCode;

                _fieldCode = (System.Int32)orgValue;
                orgValue = temp17;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_TrackStep:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldTrackStep+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp19 = _fieldTrackStep;

                _fieldTrackStep = (System.Int32)orgValue;
                orgValue = temp19;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_TrackCount:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldTrackCount+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp21 = _fieldTrackCount;

                _fieldTrackCount = (System.Int32)orgValue;
                orgValue = temp21;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_OffsetHole1Hole2X:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldOffsetHole1Hole2X+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp23 = _fieldOffsetHole1Hole2X;

                _fieldOffsetHole1Hole2X = (System.Double)orgValue;
                orgValue = temp23;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_OffsetHole1Hole2Y:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldOffsetHole1Hole2Y+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp25 = _fieldOffsetHole1Hole2Y;

                _fieldOffsetHole1Hole2Y = (System.Double)orgValue;
                orgValue = temp25;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_SizeY:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSizeY+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp27 = _fieldSizeY;

                _fieldSizeY = (System.Double)orgValue;
                orgValue = temp27;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_SizeZ:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSizeZ+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp29 = _fieldSizeZ;

                _fieldSizeZ = (System.Double)orgValue;
                orgValue = temp29;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_SizeX:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSizeX+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp31 = _fieldSizeX;

                _fieldSizeX = (System.Double)orgValue;
                orgValue = temp31;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_OffsetZeroPointX:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldOffsetZeroPointX+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp33 = _fieldOffsetZeroPointX;

                _fieldOffsetZeroPointX = (System.Double)orgValue;
                orgValue = temp33;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_OffsetZeroPointY:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldOffsetZeroPointY+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp35 = _fieldOffsetZeroPointY;

                _fieldOffsetZeroPointY = (System.Double)orgValue;
                orgValue = temp35;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_OffsetZeroPointZ:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldOffsetZeroPointZ+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp37 = _fieldOffsetZeroPointZ;

                _fieldOffsetZeroPointZ = (System.Double)orgValue;
                orgValue = temp37;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_HasTrackStep:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldHasTrackStep+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp39 = _fieldHasTrackStep;

                _fieldHasTrackStep = (System.Boolean)orgValue;
                orgValue = temp39;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_Color:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldColor+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp41 = _fieldColor;

                // Color is a struct, so this too is an unbox, and a null stored value throws here.
                _fieldColor = (System.Drawing.Color)orgValue;
                orgValue = temp41;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_Supports0201:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSupports0201+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp43 = _fieldSupports0201;

                _fieldSupports0201 = (System.Boolean)orgValue;
                orgValue = temp43;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_FeederGroup:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldFeederGroup+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp45 = _fieldFeederGroup;

                _fieldFeederGroup = (System.Int32)orgValue;
                orgValue = temp45;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_DeviceSpecies:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldDeviceSpecies+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp47 = _fieldDeviceSpecies;

                _fieldDeviceSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies)orgValue;
                orgValue = temp47;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_FeederGeneration:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldFeederGeneration+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp49 = _fieldFeederGeneration;

                _fieldFeederGeneration = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration)orgValue;
                orgValue = temp49;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_StaticCollisionBorderZ:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldStaticCollisionBorderZ+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp51 = _fieldStaticCollisionBorderZ;

                _fieldStaticCollisionBorderZ = (System.Double)orgValue;
                orgValue = temp51;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_AllowSetupByOptimizer:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldAllowSetupByOptimizer+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp53 = _fieldAllowSetupByOptimizer;

                _fieldAllowSetupByOptimizer = (System.Boolean)orgValue;
                orgValue = temp53;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_Supports01005:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSupports01005+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp55 = _fieldSupports01005;

                _fieldSupports01005 = (System.Boolean)orgValue;
                orgValue = temp55;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_BlockedTracksRight:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldBlockedTracksRight+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp57 = _fieldBlockedTracksRight;

                _fieldBlockedTracksRight = (System.Int32)orgValue;
                orgValue = temp57;
                break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearFeederType_Supports03015:
                Logger.DoLog("Object ["+ObjectTypeName+"] OID [" +OID+ "] PropertyId [" +propertyId+ "] Value ] [" +_fieldSupports03015+ "] "+"Orig Value = ["+orgValue+"].", "Undo");
                Object temp59 = _fieldSupports03015;

                _fieldSupports03015 = (System.Boolean)orgValue;
                orgValue = temp59;
                break;
            default:
            // Ids not handled in this switch go to OnCustomUndo. Its return value is written back
            // exactly as a swapped field's old value would be.
            orgValue = OnCustomUndo(propertyId, orgValue);
                break;
        }

        // This write-back is what lets the operation be reversed. When a cast above throws, it is
        // skipped and the operation keeps its stored value.
        updatedProperty.Value = orgValue;
    }
    #endregion

    #region Overridden Inherited Methods

    /// <summary>
    /// Finds an object with the given oid, but only in this objects immediate sub-children.  Children that
    /// have sub-children are not recursed.
    /// </summary>
    /// <param name="nOid"></param>
    /// <returns></returns>
    public override IObject InternalFindObject(int nOid)
    {
        try
        {
            // The object checks itself first, then the search moves to the base class's sub-object
            // lookup instead of walking the three lists here.
            if (this.OID == nOid)
            {
                return this;
            }

            return InternalFindSubObject(nOid);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
    }

    /// <summary>
    /// Finds an object with the given oid, even sub-children of sub-children.  Will recurse through all
    /// children of children.
    /// </summary>
    /// <param name="nOid"></param>
    /// <returns></returns>
    public override IObject InternalFindObjectDeep(int nOid)
    {
        try
        {
            IObject findResult = null;
            // Self is checked first. Each list is searched deeply before its own OID is compared,
            // and the lists are visited in the order ReserveLocations, AllowedLinearReserveTypes,
            // LinearFixedReserves. When OIDs are duplicated, the first hit in that order wins.
            if (this.OID == nOid)
            {
                return this;
            }

            // A list is null only before LoadData has run, and such a list is skipped.
            if (_fieldReserveLocations != null)
            {
                findResult = ((InternalIObject)_fieldReserveLocations).InternalFindObjectDeep(nOid);
                if (findResult != null)
                    return findResult;

                if (((IObject)_fieldReserveLocations).OID == nOid)
                {
                    return _fieldReserveLocations;
                }
            }
            if (_fieldAllowedLinearReserveTypes != null)
            {
                findResult = ((InternalIObject)_fieldAllowedLinearReserveTypes).InternalFindObjectDeep(nOid);
                if (findResult != null)
                    return findResult;

                if (((IObject)_fieldAllowedLinearReserveTypes).OID == nOid)
                {
                    return _fieldAllowedLinearReserveTypes;
                }
            }
            if (_fieldLinearFixedReserves != null)
            {
                findResult = ((InternalIObject)_fieldLinearFixedReserves).InternalFindObjectDeep(nOid);
                if (findResult != null)
                    return findResult;

                if (((IObject)_fieldLinearFixedReserves).OID == nOid)
                {
                    return _fieldLinearFixedReserves;
                }
            }

            // When nothing above matched, the hook decides, and its result, which may be null, is
            // returned as it is.
            findResult = OnInternalFindObjectDeep(nOid);

            return findResult;
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
    }

    /// <summary>
    /// Finds an object that has the given nServerObjectId.  The Server Object ID differs
    /// from the OID in that each Entity object has a unique ServerObjectId accross the entire
    /// Entity Framework.
    /// </summary>
    /// <param name="nServerObjectId"></param>
    /// <returns></returns>
    public override IObject InternalFindServerObject(int nServerObjectId)
    {
        try
        {
            IObject foundObject = null;
            if (this.OID == nServerObjectId)
            {
                return this;
            }
            // The three lists are asked in the same order as in the deep search. Unlike there, a
            // list's own OID is not compared.
            if (_fieldReserveLocations != null)
            {
                foundObject = ((InternalIObject)_fieldReserveLocations).InternalFindServerObject(nServerObjectId);
                if (foundObject != null)
                    return foundObject;
            }
            if (_fieldAllowedLinearReserveTypes != null)
            {
                foundObject = ((InternalIObject)_fieldAllowedLinearReserveTypes).InternalFindServerObject(nServerObjectId);
                if (foundObject != null)
                    return foundObject;
            }
            if (_fieldLinearFixedReserves != null)
            {
                foundObject = ((InternalIObject)_fieldLinearFixedReserves).InternalFindServerObject(nServerObjectId);
                if (foundObject != null)
                    return foundObject;
            }

            // The hook gets the final say when no list returned an object.
            foundObject = OnInternalFindServerObject(nServerObjectId);

            return foundObject;
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
    }

    /// <summary>
    /// Finds Server Objects, which are hosted using Entity Framework.  Will recurse to the bottom 
    /// of any branch.
    /// </summary>
    /// <param name="bOnlyIncludeLoaded"></param>
    /// <param name="nHierarchyLevel"></param>
    /// <param name="dictServerObjects"></param>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
    {
    }

    /// <summary>
    /// This will just get custom client objects, which are in the collections that do not have 
    /// a backing store in the Entity Framework.
    /// </summary>
    /// <param name="childObjects"></param>
    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
    }

    /// <summary>
    /// Checks if the referenced Oid is part of current object, even if it's one of its
    /// subchildren.
    /// </summary>
    /// <param name="nOid">
    /// The reference oid to look for.  Is the same as OID
    /// </param>
    /// <returns>
    /// true if it is in this hierarchy.  false if not.
    /// </returns>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
        try
        {
            // Follows the same order and rules as InternalFindObjectDeep but only answers yes or
            // no. Each list's contents are checked before its own OID, and the hook decides when
            // nothing here matches.
            if (this.OID == nOid)
                return true;

            if ((null != _fieldReserveLocations) && (((InternalIObject)_fieldReserveLocations).InternalIsReferencedInHierarchy(nOid)))
                return true;
            if ((null != _fieldReserveLocations) && (((IObject)_fieldReserveLocations).OID == nOid))
                return true;
            if ((null != _fieldAllowedLinearReserveTypes) && (((InternalIObject)_fieldAllowedLinearReserveTypes).InternalIsReferencedInHierarchy(nOid)))
                return true;
            if ((null != _fieldAllowedLinearReserveTypes) && (((IObject)_fieldAllowedLinearReserveTypes).OID == nOid))
                return true;
            if ((null != _fieldLinearFixedReserves) && (((InternalIObject)_fieldLinearFixedReserves).InternalIsReferencedInHierarchy(nOid)))
                return true;
            if ((null != _fieldLinearFixedReserves) && (((IObject)_fieldLinearFixedReserves).OID == nOid))
                return true;
            return OnInternalIsReferencedInHierarchy(nOid);
        }
        catch (Exception ex)
        {
            Logger.DoLog("LinearFeederType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
        }
    }
    #endregion
   #region Fields
   /// <summary>
   /// These values apply before any load and stay in force after the parameterless constructor.
   /// Each initialized field matches the DefaultValue attribute on its property.
   /// </summary>
   private Int32 _fieldReserveResources = 0;
   private double _fieldOffsetTrayTeachingToolY = 272.0;
   private double _fieldValidReserveWidth = 0.0;
   private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs _fieldBaseTypeID = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs.Undefined;
   private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies _fieldSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies.Undefined;
   private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass _fieldSubclass = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass.Undefined;
   private Int32 _fieldCode = 0;
   private Int32 _fieldTrackStep = 6;
   private Int32 _fieldTrackCount = 6;
   private double _fieldOffsetHole1Hole2X = 0.0;
   private double _fieldOffsetHole1Hole2Y = 0.0;
   private double _fieldSizeY = 0.0;
   private double _fieldSizeZ = 0.0;
   private double _fieldSizeX = 0.0;
   private double _fieldOffsetZeroPointX = 0.0;
   private double _fieldOffsetZeroPointY = 0.0;
   private double _fieldOffsetZeroPointZ = 0.0;
   private Boolean _fieldHasTrackStep = false;
   /// <summary>
   /// Has no initializer, so it holds the default Color struct value until a load or an Undo sets
   /// it.
   /// </summary>
   private System.Drawing.Color _fieldColor;
   private Boolean _fieldSupports0201 = false;
   private Int32 _fieldFeederGroup = 0;
   private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies _fieldDeviceSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies.Feeder;
   private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration _fieldFeederGeneration = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration.Standard;
   private double _fieldStaticCollisionBorderZ = 0.0;
   private Boolean _fieldAllowSetupByOptimizer = true;
   private Boolean _fieldSupports01005 = false;
   private Int32 _fieldBlockedTracksRight = 0;
   private Boolean _fieldSupports03015 = false;
   #endregion Fields
   /// <summary>
   /// The three linked lists are assigned only in LoadData and are null before it. The lookup
   /// methods skip them while they are null.
   /// </summary>
   ListProxy<Point3d> _fieldReserveLocations;
   ListProxy<LinearReserveType> _fieldAllowedLinearReserveTypes;
   ListProxy<LinearFixedReserve> _fieldLinearFixedReserves;
   }
   #endregion LinearFeederType
}
