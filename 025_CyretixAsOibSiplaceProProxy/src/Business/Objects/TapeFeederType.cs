using ITapeFeederType = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITapeFeederType;
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Net.Sockets;
using System.Drawing;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using TapeFeederTypeData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType;
using FiducialData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial;
using Point3dData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d;
using TapeFixedReserveData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserve;
using NamedObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
using ObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
using IFeederTypeData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	/// <summary>
	/// Read-only client copy of one tape feeder type. Values come from the service through
	/// LoadData; the Get methods ask the service each time instead of reading the cached fields.
	/// </summary>
	[Serializable]
	public sealed class TapeFeederType : StaticObjectBase, IFeederType, IRestrictionObjectBase, IObject, IDeserializationCallback, IProxy, IUndo
	{
		private ListProxy<Fiducial> _fieldFiducials;
		private DictionaryProxy<int, Point3d> _fieldReserveLocations;
		private ListProxy<TapeFixedReserve> _fieldTapeFixedReserves;
		private System.Drawing.Color _fieldColor;

public bool IsCustomObject
{
   get { return false; }
}

		/// <summary>
		/// Default constructor
		/// </summary>
		public TapeFeederType()
		{
			IsLoaded = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TapeFeederType" /> class.
		/// </summary>
		/// <param name="nOid">The Object instance ID.</param>
		/// <param name="session">The session context.</param>
		internal TapeFeederType(int nOid, Session session) : base(session)
		{
			Load(nOid);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TapeFeederType" /> class.
		/// </summary>
		/// <param name="strPath">The path to load the object from.</param>
		/// <param name="session">The session context.</param>
		internal TapeFeederType(string strPath, Session session) : base(session)
		{
			Load(strPath);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TapeFeederType" /> class.
		/// </summary>
		/// <param name="data">The object data.</param>
		/// <param name="session">The session context.</param>
		internal TapeFeederType( TapeFeederTypeData data, Session session) : base(session)
		{
			LoadData(data);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TapeFeederType" /> class.
		/// </summary>
		/// <param name="data">die object data.</param>
		/// <param name="session">The session context.</param>
		internal TapeFeederType(NamedObjectBaseData data, Session session) : base(session)
		{
			LoadData((TapeFeederTypeData)data);
		}

		/// <summary>
		/// 272 matches the DefaultValue on the property below; LoadData replaces it.
		/// </summary>
		private double _fieldOffsetTrayTeachingToolY = 272;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs _fieldBaseTypeID = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs.Undefined;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies _fieldSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies.Undefined;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass _fieldSubclass = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass.Undefined;
		private int _fieldCode = 0;
		/// <summary>
		/// The defaults of 6 here match the DefaultValue attributes of TrackStep and TrackCount.
		/// </summary>
		private int _fieldTrackStep = 6;
		private int _fieldTrackCount = 6;
		private double _fieldOffsetHole1Hole2X = 0;
		private double _fieldOffsetHole1Hole2Y = 0;
		private double _fieldSizeY = 0;
		private double _fieldSizeZ = 0;
		private double _fieldSizeX = 0;
		private double _fieldOffsetZeroPointX = 0;
		private double _fieldOffsetZeroPointY = 0;
		private double _fieldOffsetZeroPointZ = 0;
		private bool _fieldHasTrackStep = false;
		private bool _fieldSupports0201 = false;
		private int _fieldFeederGroup = 0;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies _fieldDeviceSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies.Feeder;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration _fieldFeederGeneration = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration.Standard;
		private Double _fieldStaticCollisionBorderZ = 0;
		/// <summary>
		/// True by default, matching the DefaultValue of AllowSetupByOptimizer.
		/// </summary>
		private bool _fieldAllowSetupByOptimizer = true;
		private bool _fieldSupports01005 = false;
		private int _fieldBlockedTracksRight = 0;
		private bool _fieldSupports03015 = false;

		/// <summary>
		/// Only the first fixed reserve is used; an empty list gives null.
		/// </summary>
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType ToReserveType() 
		{
			if (TapeFixedReserves.Count > 0) {
				// The list holds the reserve instances, and their TypeRef is returned, not the
				// reserves themselves.
				return TapeFixedReserves[0].TypeRef;
			}
			
			return null;
		}

		/// <summary>
		/// After binary deserialization the session reference is not restored, so it is bound to
		/// the deserialization session first; every step below depends on it.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
				
			// Only resource objects go into the static cache, keyed by OID, so a deserialized copy
			// can be found the same way as a loaded one.
			if (_session != null && IsResourceObject == true) 
			{ 
				_session.ObjectCache.AddStaticObject(OID, this);
			}

			// Parent links are restored last, after the object has a session and has been cached.
			SetParentsAfterDeserialization();
		}


		/// <summary>
		/// Private load method, that loads the instance from the WCF Service.
		/// </summary>
		/// <param name="nOid">The Object instance ID.</param>
		private void Load(int nOid)
		{
			// The counter is shared with the helper methods; the loop keeps going until it reaches
			// MaxNumberOfRetryAttempts or a load succeeds.
			int nNumRetries = 0;
			while(nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// When the service is known to be down, outside session start-up, no call is
					// made on this pass; the helper checks the link and can change the counter.
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
					else
					{
						LoadData(GetChannel().LoadNi(nOid));
						SessionInstance.IsServiceAlive = true;
						// Leave the loop as soon as one load succeeds; the service is marked alive
						// only after the data has been applied.
						break;
					}

				}
				catch (CommunicationException commEx)
				{
					// Connection failures are handed to the helper and the loop tries again; any
					// other exception is logged and rethrown without retrying.
					ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, commEx,  SessionInstance);
				}

				catch (SocketException socEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, socEx, SessionInstance);
				}

				catch (System.Exception ex)
				{
					// Errors that are not connection errors, including those raised inside
					// LoadData, end the load at once.
					Logger.DoLog("TapeFeederType.Load(int nOid): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		/// <summary>
		/// Private load method, that loads the instance from the WCF Service.
		/// </summary>
		/// <param name="strPath">The path to load the object from.</param>
		private void Load(string strPath)
		{
			// This path load has no alive check: every pass calls the service, and only connection
			// errors lead to another pass.
			int nNumRetries = 0;
			while(nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					LoadData(GetChannel().LoadNi(strPath));
					SessionInstance.IsServiceAlive = true;
				}
				catch (CommunicationException commEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, commEx,  SessionInstance);
					// continue skips the break below, so only a pass without an exception ends the
					// loop.
					continue;
				}

				catch (SocketException socEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, socEx, SessionInstance);
					continue;
				}

				catch (System.Exception ex)
				{
					Logger.DoLog("TapeFeederType.Load(string strPath): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}

				// Reached only after a load without an exception.
				break;
			}
		}		

		/// <summary>
		/// Loads the object base data.
		/// </summary>
		/// <param name="data">The object to load.</param>
		internal override void LoadDataFromBase(ObjectBaseData data)
		{
			// Data of any other type is ignored and nothing changes.
			TapeFeederTypeData dataObject = data as TapeFeederTypeData;
			if (dataObject != null)
				LoadData(dataObject);
		}

		/// <summary>
		/// Loads the specified object data.
		/// </summary>
		/// <param name="data">The object data to load.</param>
		internal void LoadData(TapeFeederTypeData data)
		{ 		
			// The lock keeps two loads of the same object from mixing field values.
			lock (LockObject)
			{
				Logger.DoLog("Loading TapeFeederType with OID: {0}", data.OID);
				// A resource object that is already loaded keeps its current values, so fresh data
				// passed in here is ignored for it; Reload reaches the same return for such an
				// object.
				if (IsLoaded == true && IsResourceObject == true)
					return; // Don't reload Resource Objects unless explicitly requested.  e.g. Call Reload();
				// IsLoaded stays false until the end of this block, so a reader that sees true
				// knows all fields and collections below have been filled.
				IsLoaded = false;
				// A negative OID is rewritten through the session's MapOids table when it has an
				// entry; without one, the negative value is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						// The mapped OID is written back into the data object, so it also changes
						// for any caller that still holds that data.
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// The OID is set before the cache registration below, so the cache entry is keyed
				// by the mapped value.
				SetOid(data.OID);
					_fieldOffsetTrayTeachingToolY = data.OffsetTrayTeachingToolY;
					_fieldBaseTypeID = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs)data.BaseTypeID_Int;
					_fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies)((IFeederTypeData)data).Species_Int;
					_fieldSubclass = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass)((IFeederTypeData)data).Subclass_Int;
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
					_fieldDeviceSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies)((IFeederTypeData)data).DeviceSpecies_Int;
					_fieldFeederGeneration = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration)((IFeederTypeData)data).FeederGeneration_Int;
					_fieldStaticCollisionBorderZ = ((IFeederTypeData)data).StaticCollisionBorderZ;
					_fieldAllowSetupByOptimizer = ((IFeederTypeData)data).AllowSetupByOptimizer;
					_fieldSupports01005 = ((IFeederTypeData)data).Supports01005;
					_fieldBlockedTracksRight = ((IFeederTypeData)data).BlockedTracksRight;
					_fieldSupports03015 = ((IFeederTypeData)data).Supports03015;
				// The base class loads its own part of the data after the typed fields are copied.
				base.LoadData(data);
				// The object is marked as a resource before it is cached, so any later LoadData on
				// it returns early at the guard above.
				SetAsResourceObject();
				// The instance goes into the named-object cache before its collections are built,
				// so a lookup by OID during the collection build can already find it.
				SessionInstance.ObjectCache.AddNamedObject(OID, this);

				// Each load replaces the collections with new instances, so references to the old
				// collections do not see the reloaded items.
				_fieldFiducials = new ListProxy<Fiducial>( SessionInstance, this, false, false);  
				// A null list from the service leaves an empty collection, never a null one.
				if (data.Fiducials != null)
				{
					foreach (FiducialData e in data.Fiducials)
					{
						// Items come from a get-or-create helper, so an item the session already
						// knows can be reused instead of copied.
						Fiducial itemToAdd = (Fiducial) ObjectInstanceHelper.GetOrCreateStaticNonserver<FiducialData, Fiducial>(SessionInstance, e, _fieldFiducials);
						// Passing -1 adds the item after the ones already in the list, which keeps
						// the order the service sent.
						_fieldFiducials.AddInternal(itemToAdd, -1);
					}
				}
            // This single-entry flag list is the per-part setting handed to the dictionary
            // constructor.
            var dicProp2 = new List<bool>() { false };
				_fieldReserveLocations = new DictionaryProxy<int, Point3d>( SessionInstance, this, false, dicProp2);  
				// A null dictionary from the service leaves the locations empty, never null.
				if (data.ReserveLocations != null)
				{
					foreach (var keyValPair in data.ReserveLocations)
					{
						var itemKey = keyValPair.Key;
                  var myKey = itemKey;
						Point3dData itemValue = keyValPair.Value;
						Point3d itemToAdd = (Point3d) ObjectInstanceHelper.GetOrCreateNonserver<Point3dData, Point3d>(SessionInstance, itemValue,  _fieldReserveLocations, false );
						// Each entry is added under the key the service sent, with its value
						// resolved through the session helper.
						_fieldReserveLocations.AddInternal(myKey, itemToAdd, -1);
					}
				}
				// These reserves are what ToReserveType reads; the service's order is kept, so
				// index 0 is the first reserve sent.
				_fieldTapeFixedReserves = new ListProxy<TapeFixedReserve>( SessionInstance, this, false, false);  
				if (data.TapeFixedReserves != null)
				{
					foreach (TapeFixedReserveData e in data.TapeFixedReserves)
					{
						TapeFixedReserve itemToAdd = (TapeFixedReserve) ObjectInstanceHelper.GetOrCreateStaticNonserver<TapeFixedReserveData, TapeFixedReserve>(SessionInstance, e, _fieldTapeFixedReserves);
						_fieldTapeFixedReserves.AddInternal(itemToAdd, -1);
					}
				}
 
			// The object type is set after all the data is copied.
			UpdateObjectType(ObjectType.TapeFeederType);

// The hook runs while the lock is still held and before IsLoaded turns true, so it sees a complete
// object that outside readers treat as not yet loaded.
OnLoadDataComplete(data);
				IsLoaded = true;
			}

		}	

		/// <summary>
		/// Reloads the server object.
		/// </summary>
		public override void Reload()
		{
            // Same retry scheme as Load(int), using the object's current OID.
            int nNumRetries = 0;
			while(nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
				if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
				else
				{
					TapeFeederTypeData data =  GetChannel().LoadNi(OID);
					// For a resource object that is already loaded, LoadData returns at its guard,
					// so the cached values stay.
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}

				}
				catch (CommunicationException commEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, commEx,  SessionInstance);
				}

				catch (SocketException socEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, socEx, SessionInstance);
				}

				catch (System.Exception ex)
				{
					Logger.DoLog("TapeFeederType.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		/// <summary>
		/// Link to system-defined collection of fiducials (track-teaching or feeder).
		/// </summary>
		[Documentation("Read only.  Link to system-defined collection of fiducials (track-teaching or feeder).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("Fiducial", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public ListProxy<Fiducial> Fiducials { get { return _fieldFiducials; } }
		/// <summary>
		/// Link to the Point3dCollection, which works with objects that hold three-dimensional information relating to objects with physical dimensions feeders).
		/// </summary>
		[Documentation("Link to the Point3dCollection, which works with objects that hold three-dimensional information relating to objects with physical dimensions feeders).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public DictionaryProxy<int, Point3d> ReserveLocations { get { return _fieldReserveLocations; } }
		/// <summary>
		/// Link to associated collection of the TapeFixedReserve objects.
		/// </summary>
		[Documentation("Link to associated collection of the TapeFixedReserve objects.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("TapeFixedReserve", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		public ListProxy<TapeFixedReserve> TapeFixedReserves { get { return _fieldTapeFixedReserves; } }
		/// <summary>
		/// Read-only.  Calculates a pickup location y value relative to feeder origin
		/// </summary>
		[DefaultValue(272)]
		[Documentation("Read-only.  Calculates a pickup location y value relative to feeder origin")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetTrayTeachingToolY
		{
			get { return _fieldOffsetTrayTeachingToolY; }
		}
		/// <summary>
		/// Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.
		/// </summary>
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs.Undefined)]
		[Documentation("Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.")]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs BaseTypeID
		{
			get { return _fieldBaseTypeID; }
		}
		/// <summary>
		/// Read-only.  Categorization of feeder types that subdivides SubClass.
		/// </summary>
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies.Undefined)]
		[Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies Species
		{
			get { return _fieldSpecies; }
		}
		/// <summary>
		/// Read only. Generic category of available feeder, which is further subdivided by Species.
		/// </summary>
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass.Undefined)]
		[Documentation("Read only. Generic category of available feeder, which is further subdivided by Species.")]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass Subclass
		{
			get { return _fieldSubclass; }
		}
		/// <summary>
		/// Read-only.  Required for backward compatibility with the Line Computer.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Read-only.  Required for backward compatibility with the Line Computer.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public int Code
		{
			get { return _fieldCode; }
		}
		/// <summary>
		/// Read-only.  Different feeders have different widths and, therefore, require different feeder track steps when placing a feeder on a table.  For instance, a 12mm feeder is 6-tracks wide and has a track step of '6' while a 24mm feeder is 9-tracks wide and has a track step of '3.'Used to prevent feeders from being installed on incompatible tracks.
		/// </summary>
		[RangeValue(3,6)]
		[DefaultValue(6)]
		[Documentation("Read-only.  Different feeders have different widths and, therefore, require different feeder track steps when placing a feeder on a table.  For instance, a 12mm feeder is 6-tracks wide and has a track step of '6' while a 24mm feeder is 9-tracks wide and has a track step of '3.'Used to prevent feeders from being installed on incompatible tracks.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public int TrackStep
		{
			get { return _fieldTrackStep; }
		}
		/// <summary>
		/// Read only. Number of tracks that the feeder will occupy.
		/// </summary>
		[RangeValue(0,120)]
		[DefaultValue(6)]
		[Documentation("Read only. Number of tracks that the feeder will occupy.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public int TrackCount
		{
			get { return _fieldTrackCount; }
		}
		/// <summary>
		/// Read-only x values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Read-only x values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetHole1Hole2X
		{
			get { return _fieldOffsetHole1Hole2X; }
		}
		/// <summary>
		/// Read-only Y values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Read-only Y values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetHole1Hole2Y
		{
			get { return _fieldOffsetHole1Hole2Y; }
		}
		/// <summary>
		/// Y dimension (e.g., width) of an object (in mm's).
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Y dimension (e.g., width) of an object (in mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double SizeY
		{
			get { return _fieldSizeY; }
		}
		/// <summary>
		/// Read only. Z dimensions (height) of an object.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Read only. Z dimensions (height) of an object.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double SizeZ
		{
			get { return _fieldSizeZ; }
		}
		/// <summary>
		/// X dimension of an object (in mm's).
		/// </summary>
		[DefaultValue(0)]
		[Documentation("X dimension of an object (in mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double SizeX
		{
			get { return _fieldSizeX; }
		}
		/// <summary>
		/// Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetZeroPointX
		{
			get { return _fieldOffsetZeroPointX; }
		}
		/// <summary>
		/// Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetZeroPointY
		{
			get { return _fieldOffsetZeroPointY; }
		}
		/// <summary>
		/// Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double OffsetZeroPointZ
		{
			get { return _fieldOffsetZeroPointZ; }
		}
		/// <summary>
		/// Read-only.  True indicates if the feeder is assigned a track step, which is based on feeder width and assists with positioning a feeder on a table.  Default value: False.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Read-only.  True indicates if the feeder is assigned a track step, which is based on feeder width and assists with positioning a feeder on a table.  Default value: False.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public bool HasTrackStep
		{
			get { return _fieldHasTrackStep; }
		}
		/// <summary>
		/// Changes an object's color in SIPLACE Pro Desk.
		/// </summary>
		[DocumentationAttribute("Changes an object's color in SIPLACE Pro Desk.")]
		[DefaultValue(null)]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public System.Drawing.Color Color
		{
			get { return _fieldColor; }
		}
		/// <summary>
		/// Returns 'True' if the feeder/nozzle/vision system/camera works with 201 components.  Default: False Notes:   Currently, only nozzles with a length ) 16.5 mm  support 0201 components.    Only MVS 340 supports 0201 components at this time.   DCA Cameras are 0201 capable.   Currently, only feeder 3x8_0201 supports 0201 components.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Returns 'True' if the feeder/nozzle/vision system/camera works with 201 components.  Default: False Notes:   Currently, only nozzles with a length ) 16.5 mm  support 0201 components.    Only MVS 340 supports 0201 components at this time.   DCA Cameras are 0201 capable.   Currently, only feeder 3x8_0201 supports 0201 components.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public bool Supports0201
		{
			get { return _fieldSupports0201; }
		}
		/// <summary>
		/// Determines the group of alternative feeders
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Determines the group of alternative feeders")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public int FeederGroup
		{
			get { return _fieldFeederGroup; }
		}
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies.Feeder)]
		[Documentation("")]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies DeviceSpecies
		{
			get { return _fieldDeviceSpecies; }
		}
		/// <summary>
		/// Read-only.  Feeder generation
		/// </summary>
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration.Standard)]
		[Documentation("Read-only.  Feeder generation")]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration FeederGeneration
		{
			get { return _fieldFeederGeneration; }
		}
		/// <summary>
		/// Border which the feeder is standing into the machine in mm's.
		/// </summary>
		[RangeValue(0,500)]
		[DefaultValue(0)]
		[Documentation("Border which the feeder is standing into the machine in mm's.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public double StaticCollisionBorderZ
		{
			get { return _fieldStaticCollisionBorderZ; }
		}
		/// <summary>
		/// Defines that the optimizer is allowed to setup a feeder automatically during a free optimization in case its needed to supply a component
		/// </summary>
		[DefaultValue(true)]
		[Documentation("Defines that the optimizer is allowed to setup a feeder automatically during a free optimization in case its needed to supply a component")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public bool AllowSetupByOptimizer
		{
			get { return _fieldAllowSetupByOptimizer; }
		}
		/// <summary>
		/// Marks a Feeder Type as part of the 01005 advanced technology
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Marks a Feeder Type as part of the 01005 advanced technology")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public bool Supports01005
		{
			get { return _fieldSupports01005; }
		}
		/// <summary>
		/// Count of tracks, which are additional to the track count blocked on the right side of the feeder.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Count of tracks, which are additional to the track count blocked on the right side of the feeder.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public int BlockedTracksRight
		{
			get { return _fieldBlockedTracksRight; }
		}
		/// <summary>
		/// Marks a Feeder Type as part of the 03015 advanced technology
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Marks a Feeder Type as part of the 03015 advanced technology")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public bool Supports03015
		{
			get { return _fieldSupports03015; }
		}
		/// <summary>
		/// Returns the size of the tape feeder type.
		/// </summary>
		/// <param name="pdX">Size in X direction.</param>
		/// <param name="pdY">Size in Y direction.</param>
		/// <param name="pdZ">Size in Z direction.</param>
		public void GetSize(out double pdX, out double pdY, out double pdZ) {
			// The outer try only logs and rethrows, so every error still reaches the caller.
			try {
				// The service writes into these locals through ref parameters; the out parameters
				// are copied from them only after the loop.
				Double tempPdX = 0;
				Double tempPdY = 0;
				Double tempPdZ = 0;
				
			// The out parameters get values first, because C# needs them set before the method can
			// return.
			pdX = 0;
			pdY = 0;
			pdZ = 0;
			// The scope is committed only when the method gets through the loop; an exception
			// leaves it uncommitted when it is disposed.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)){
				int nNumRetries = 0;
				while(nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
					else
					{
						// The sizes come from the service, not from the cached SizeX, SizeY and
						// SizeZ.
						GetChannel().GetSize(OID, ref tempPdX, ref tempPdY, ref tempPdZ);
						SessionInstance.IsServiceAlive = true;
						break;
					}

					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, commEx,  SessionInstance);
					}

					catch (SocketException socEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, socEx, SessionInstance);
					}
				}
				// If the loop ends without a successful call, the locals are still 0, so the
				// caller gets 0, 0, 0 and the scope is still committed.
				pdX = tempPdX;
				pdY = tempPdY;
				pdZ = tempPdZ;

				transactionScope.Commit();
			}
			} catch (System.Exception ex) {
				Logger.DoLog("TapeFeederType.GetSize(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Returns Offset of the hole1 hole2 of the tape feeder type. Offset is the vector from the center of the left hole (track1) to the middle center of the right hole..
		/// </summary>
		/// <param name="pdX">X-value of the distance between the hole1 and hole2.</param>
		/// <param name="pdY">Y-value of the distance between the hole1 and hole2.</param>
		public void GetOffsetHole1Hole2(out double pdX, out double pdY) {
			// Same pattern as GetSize, with two values read from the service instead of the cached
			// OffsetHole1Hole2 fields.
			try {
				Double tempPdX = 0;
				Double tempPdY = 0;
				
			pdX = 0;
			pdY = 0;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)){
				int nNumRetries = 0;
				while(nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
					else
					{
						GetChannel().GetOffsetHole1Hole2(OID, ref tempPdX, ref tempPdY);
						SessionInstance.IsServiceAlive = true;
						break;
					}

					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, commEx,  SessionInstance);
					}

					catch (SocketException socEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, socEx, SessionInstance);
					}
				}
				// If no call succeeds, both values stay 0.
				pdX = tempPdX;
				pdY = tempPdY;

				transactionScope.Commit();
			}
			} catch (System.Exception ex) {
				Logger.DoLog("TapeFeederType.GetOffsetHole1Hole2(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Returns the feeder offset value of the basic feeder type.
		/// </summary>
		/// <param name="pdX">Offset of the zero point in X direction.</param>
		/// <param name="pdY">Offset of the zero point in Y direction.</param>
		/// <param name="pdZ">Offset of the zero point in Z direction.</param>
		public void GetOffsetZeroPoint(out double pdX, out double pdY, out double pdZ) {
			// Same pattern as GetSize, read from the service instead of the cached OffsetZeroPoint
			// fields.
			try {
				Double tempPdX = 0;
				Double tempPdY = 0;
				Double tempPdZ = 0;
				
			pdX = 0;
			pdY = 0;
			pdZ = 0;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)){
				int nNumRetries = 0;
				while(nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
					else
					{
						GetChannel().GetOffsetZeroPoint(OID, ref tempPdX, ref tempPdY, ref tempPdZ);
						SessionInstance.IsServiceAlive = true;
						break;
					}

					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, commEx,  SessionInstance);
					}

					catch (SocketException socEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, socEx, SessionInstance);
					}
				}
				// If no call succeeds, all three values stay 0.
				pdX = tempPdX;
				pdY = tempPdY;
				pdZ = tempPdZ;

				transactionScope.Commit();
			}
			} catch (System.Exception ex) {
				Logger.DoLog("TapeFeederType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Returns the PUP value.  Returns invalid PUP if not applicable or allowed.
		/// </summary>
		/// <param name="dComponentLenght">dComponent lenght of the pup</param>
		public int GetPUPValue(double dComponentLenght) {
			// The component length is passed to the service unchanged; the PUP rule is applied by
			// the service.
			try {
				Double tempDComponentLenght = (Double) dComponentLenght;
				int result = 0;
				int tempResult = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance)){
				int nNumRetries = 0;
				while(nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
					else
					{
						// On success result and tempResult hold the same value, so the assignment
						// after the loop changes nothing.
						tempResult = GetChannel().GetPUPValue(OID, tempDComponentLenght);
						SessionInstance.IsServiceAlive = true;
						result = tempResult;
						break;
					}

					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, commEx,  SessionInstance);
					}

					catch (SocketException socEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, socEx, SessionInstance);
					}
				}
				// If no call succeeded, this returns 0, the starting value of tempResult.
				result = tempResult;

				transactionScope.Commit();
			}
			return result;

			} catch (System.Exception ex) {
				Logger.DoLog("TapeFeederType.GetPUPValue(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Each call gets the channel from the session manager by the contract name, so a reconnect
		/// is picked up on the next call.
		/// </summary>
		private ITapeFeederType GetChannel()
		{
			return SessionManager.GetChannel<ITapeFeederType>("ITapeFeederType", SessionInstance);
		}
		/// <summary>
		/// Gives callers the raw service channel for this type.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		/// <summary>
		/// Searches this object and its sub-objects. The result is always logged, even when the
		/// search throws, because the finally block runs in both cases.
		/// </summary>
		public override IObject FindObject (int nOid)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
			}

			try
			{
				obj = InternalFindObject(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("TapeFeederType.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, ToString() );
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
				}
			}

			return obj;
		}
		

/// <summary>
/// The deep search also looks into the three collections; see InternalFindObjectDeep for the order.
/// </summary>
public override IObject FindObjectDeep (int nOid)
{
	IObject result = null;
	if (Logger.IsDebugEnabled)
	{
		Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
	}

	try
	{
		result = InternalFindObjectDeep(nOid);
	}
	catch (System.Exception ex)
	{
		Logger.DoLog("TapeFeederType.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
		throw;
	}
	finally
	{
		if (result != null)
		{
			Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, ToString() );
		}
		else
		{
			Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
		}
	}

	return result;

}

		/// <summary>
		/// Gets all child objects (not including the Object).
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">If true, only include loaded objects.</param>
		/// <param name="nHierarchyLevel">Level of the hierarchy.</param>
		/// <param name="dictServerObjects">A dictionary of ServerObjects of the Objects found.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The check comes before the try, so a null argument throws without the error log
			// entry.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
			}

			try
			{
				InternalGetChildServerObjects( bOnlyIncludeLoaded,  nHierarchyLevel,  dictServerObjects);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("TapeFeederType.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				// Logs the count whether or not the search threw.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Gets all child objects that are not ServerObjects (including the Object).
		/// </summary>
		/// <param name="childObjects">A list of Object instances (not including the Object).</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Checked before the try, so a null list throws without the error log entry.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("TapeFeederType.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		/// Looks for a server object by its id, starting with this object itself.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
			}

			try
			{
				obj = InternalFindServerObject(nServerObjectId);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("TapeFeederType.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, ToString() );
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
				}
			}

			return obj;
		}
		/// <summary>
		/// True when the OID is this object, a collection, or anything inside one.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool fRet = false; 
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
			}

			try
			{
				fRet = InternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("TapeFeederType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				// Logs the answer on every path; after an exception it logs false.
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, fRet, ToString());
			}

			return fRet;
		}

		/// <summary>
		/// Only the first property of the operation is undone; any others are not read.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty undoProperty = operation[0]; 
			PropertyId propertyId = undoProperty.Id;
			// Each case swaps values: the field takes the stored value and the old field value
			// goes back into the log, so undoing twice restores the first state.
			object origValue = undoProperty.Value;
			switch (propertyId)
			{
				case PropertyId.TapeFeederType_OffsetTrayTeachingToolY:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldOffsetTrayTeachingToolY  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetTrayTeachingToolY = _fieldOffsetTrayTeachingToolY;
					// The unboxing cast needs the stored value to be a boxed double; any other
					// type throws InvalidCastException.
					_fieldOffsetTrayTeachingToolY = (double)origValue;
					origValue = tempOffsetTrayTeachingToolY;
					break;
				case PropertyId.TapeFeederType_Species:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSpecies  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSpecies = _fieldSpecies;
					// Enum values must be stored boxed as this enum type to unbox here.
					_fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies)origValue;
					origValue = tempSpecies;
					break;
				case PropertyId.TapeFeederType_Subclass:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSubclass  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSubclass = _fieldSubclass;
					_fieldSubclass = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass)origValue;
					origValue = tempSubclass;
					break;
				case PropertyId.TapeFeederType_Code:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldCode  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempCode = _fieldCode;
					_fieldCode = (int)origValue;
					origValue = tempCode;
					break;
				case PropertyId.TapeFeederType_TrackStep:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldTrackStep  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempTrackStep = _fieldTrackStep;
					_fieldTrackStep = (int)origValue;
					origValue = tempTrackStep;
					break;
				case PropertyId.TapeFeederType_TrackCount:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldTrackCount  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempTrackCount = _fieldTrackCount;
					_fieldTrackCount = (int)origValue;
					origValue = tempTrackCount;
					break;
				case PropertyId.TapeFeederType_OffsetHole1Hole2X:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldOffsetHole1Hole2X  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetHole1Hole2X = _fieldOffsetHole1Hole2X;
					_fieldOffsetHole1Hole2X = (double)origValue;
					origValue = tempOffsetHole1Hole2X;
					break;
				case PropertyId.TapeFeederType_OffsetHole1Hole2Y:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldOffsetHole1Hole2Y  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetHole1Hole2Y = _fieldOffsetHole1Hole2Y;
					_fieldOffsetHole1Hole2Y = (double)origValue;
					origValue = tempOffsetHole1Hole2Y;
					break;
				case PropertyId.TapeFeederType_SizeY:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSizeY  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSizeY = _fieldSizeY;
					_fieldSizeY = (double)origValue;
					origValue = tempSizeY;
					break;
				case PropertyId.TapeFeederType_SizeZ:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSizeZ  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSizeZ = _fieldSizeZ;
					_fieldSizeZ = (double)origValue;
					origValue = tempSizeZ;
					break;
				case PropertyId.TapeFeederType_SizeX:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSizeX  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSizeX = _fieldSizeX;
					_fieldSizeX = (double)origValue;
					origValue = tempSizeX;
					break;
				case PropertyId.TapeFeederType_OffsetZeroPointX:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldOffsetZeroPointX  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetZeroPointX = _fieldOffsetZeroPointX;
					_fieldOffsetZeroPointX = (double)origValue;
					origValue = tempOffsetZeroPointX;
					break;
				case PropertyId.TapeFeederType_OffsetZeroPointY:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldOffsetZeroPointY  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetZeroPointY = _fieldOffsetZeroPointY;
					_fieldOffsetZeroPointY = (double)origValue;
					origValue = tempOffsetZeroPointY;
					break;
				case PropertyId.TapeFeederType_OffsetZeroPointZ:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldOffsetZeroPointZ  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetZeroPointZ = _fieldOffsetZeroPointZ;
					_fieldOffsetZeroPointZ = (double)origValue;
					origValue = tempOffsetZeroPointZ;
					break;
				case PropertyId.TapeFeederType_HasTrackStep:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldHasTrackStep.ToString()  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempHasTrackStep = _fieldHasTrackStep;
					_fieldHasTrackStep = (bool)origValue;
					origValue = tempHasTrackStep;
					break;
				case PropertyId.TapeFeederType_Color:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldColor  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempColor = _fieldColor;
					// Color is a struct, so the old value is copied into its box before the field
					// changes.
					_fieldColor = (System.Drawing.Color)origValue;
					origValue = tempColor;
					break;
				case PropertyId.TapeFeederType_Supports0201:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSupports0201.ToString()  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSupports0201 = _fieldSupports0201;
					_fieldSupports0201 = (bool)origValue;
					origValue = tempSupports0201;
					break;
				case PropertyId.TapeFeederType_FeederGroup:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldFeederGroup  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempFeederGroup = _fieldFeederGroup;
					_fieldFeederGroup = (int)origValue;
					origValue = tempFeederGroup;
					break;
				case PropertyId.TapeFeederType_DeviceSpecies:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldDeviceSpecies  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempDeviceSpecies = _fieldDeviceSpecies;
					_fieldDeviceSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies)origValue;
					origValue = tempDeviceSpecies;
					break;
				case PropertyId.TapeFeederType_FeederGeneration:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldFeederGeneration  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempFeederGeneration = _fieldFeederGeneration;
					_fieldFeederGeneration = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration)origValue;
					origValue = tempFeederGeneration;
					break;
				case PropertyId.TapeFeederType_StaticCollisionBorderZ:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldStaticCollisionBorderZ  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempStaticCollisionBorderZ = _fieldStaticCollisionBorderZ;
					_fieldStaticCollisionBorderZ = (double)origValue;
					origValue = tempStaticCollisionBorderZ;
					break;
				case PropertyId.TapeFeederType_AllowSetupByOptimizer:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldAllowSetupByOptimizer.ToString()  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempAllowSetupByOptimizer = _fieldAllowSetupByOptimizer;
					_fieldAllowSetupByOptimizer = (bool)origValue;
					origValue = tempAllowSetupByOptimizer;
					break;
				case PropertyId.TapeFeederType_Supports01005:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSupports01005.ToString()  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSupports01005 = _fieldSupports01005;
					_fieldSupports01005 = (bool)origValue;
					origValue = tempSupports01005;
					break;
				case PropertyId.TapeFeederType_BlockedTracksRight:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldBlockedTracksRight  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempBlockedTracksRight = _fieldBlockedTracksRight;
					_fieldBlockedTracksRight = (int)origValue;
					origValue = tempBlockedTracksRight;
					break;
				case PropertyId.TapeFeederType_Supports03015:
					Logger.DoLog("Object ["+ObjectTypeName+"] OID ["+OID+"] PropertyId ["+propertyId+"] Value ] ["+_fieldSupports03015.ToString()  +"] Orig Value = [" + origValue + "].", "Undo");
					object tempSupports03015 = _fieldSupports03015;
					_fieldSupports03015 = (bool)origValue;
					origValue = tempSupports03015;
					break;
				// Properties without a case are handed to OnCustomUndo, and its return value is
				// written back as the redo value.
				default:
// Property not found
origValue = OnCustomUndo(propertyId, origValue);
					break;
			}
			// Insert the values back into the undo log so they can be redone.
			undoProperty.Value = origValue;


		}

		/// <summary>
		/// Checks this object, then hands off to the base sub-object search.
		/// </summary>
		public override IObject InternalFindObject (int nOid)
		{
			try {
				if (OID == nOid)
				{
					return this;
				}

				return InternalFindSubObject(nOid);
			} catch (System.Exception ex) {
				Logger.DoLog("TapeFeederType.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}




/// <summary>
/// Search order: this object, then fiducials, reserve locations and fixed reserves, and then the
/// hook. The first match wins, so an OID found in an earlier collection hides any later one.
/// </summary>
public override IObject InternalFindObjectDeep(int nOid)
{
	try {
		IObject result = null;
		if (OID == nOid)
		{
			return this;
		}
		if (_fieldFiducials != null)
		{
			// The collection's contents are searched before the collection's own OID is compared.
			result = ((InternalIObject)_fieldFiducials).InternalFindObjectDeep(nOid);
			if (result != null)
			{
				return result;
			}
			if (_fieldFiducials.OID == nOid)
			{
				return _fieldFiducials;
			}
		}
		if (_fieldReserveLocations != null)
		{
			result = ((InternalIObject)_fieldReserveLocations).InternalFindObjectDeep(nOid);
			if (result != null)
			{
				return result;
			}
			if (_fieldReserveLocations.OID == nOid)
			{
				return _fieldReserveLocations;
			}
		}
		if (_fieldTapeFixedReserves != null)
		{
			result = ((InternalIObject)_fieldTapeFixedReserves).InternalFindObjectDeep(nOid);
			if (result != null)
			{
				return result;
			}
			if (_fieldTapeFixedReserves.OID == nOid)
			{
				return _fieldTapeFixedReserves;
			}
		}
		// Called only when nothing above matched; its result, null included, is returned.
		result = OnInternalFindObjectDeep(nOid);

		return result;
	} catch (System.Exception ex) {
		Logger.DoLog("TapeFeederType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
		throw;
	}
}

		/// <summary>
		/// Unlike the deep search, the collections' own OIDs are not compared here; only what each
		/// collection reports is used.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try {
				
				IObject foundObject = null;
				

				if (OID == nServerObjectId)
				{
					return this;
				}
				
	
				if (_fieldFiducials != null)
				{
					foundObject = ((InternalIObject)_fieldFiducials).InternalFindServerObject(nServerObjectId);
					if (foundObject != null)
					{
						return foundObject;
					}
				}
				if (_fieldReserveLocations != null)
				{
					foundObject = ((InternalIObject)_fieldReserveLocations).InternalFindServerObject(nServerObjectId);
					if (foundObject != null)
					{
						return foundObject;
					}
				}
				if (_fieldTapeFixedReserves != null)
				{
					foundObject = ((InternalIObject)_fieldTapeFixedReserves).InternalFindServerObject(nServerObjectId);
					if (foundObject != null)
					{
						return foundObject;
					}
				}
				// The hook gets the last chance when no collection has a match.
				foundObject = OnInternalFindServerObject(nServerObjectId);

				return foundObject;
			} catch (System.Exception ex) {
				Logger.DoLog("TapeFeederType.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns a list of child ServerObjects that are owned by my hierarchy.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if set to <c>true</c> [b only include loaded].</param>
		/// <param name="nHierarchyLevel">Level of the hierarchy.</param>
		/// <param name="dictServerObjects">A dictionary of ServerObjects that the object can communicate with..</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		}
		/// <summary>
		/// Returns a list of child Objects that are owned by my hierarchy.
		/// </summary>
		/// <param name="childObjects"></param>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
		}
		/// <summary>
		/// Same order as InternalFindObjectDeep, returning true at the first match.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try {
				if (OID == nOid)
				{
					return true;
				}
				
	
				if (_fieldFiducials != null)
				{
					if (((InternalIObject)_fieldFiducials).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldFiducials.OID == nOid)
					{
						return true;
					}
				}
				if (_fieldReserveLocations != null)
				{
					if (((InternalIObject)_fieldReserveLocations).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldReserveLocations.OID == nOid)
					{
						return true;
					}
				}
				if (_fieldTapeFixedReserves != null)
				{
					if (((InternalIObject)_fieldTapeFixedReserves).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldTapeFixedReserves.OID == nOid)
					{
						return true;
					}
				}

				// Only reached when nothing above matched.
				return OnInternalIsReferencedInHierarchy(nOid);
			} catch (System.Exception ex) {
				Logger.DoLog("TapeFeederType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
	}
}
