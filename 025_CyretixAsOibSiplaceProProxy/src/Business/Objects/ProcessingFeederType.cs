/*
 * Client-side proxy for a processing feeder type held by a remote service. It copies the service's
 * data object into local read-only fields and forwards geometry reads, geometry writes and the
 * pin-to-hole fit to a service channel. Instances start from the constructors: one keeps the
 * defaults, and the others fetch data by OID or path, or take it directly, and pass it to
 * LoadData. LoadData fills the fields, registers the object in the session's object cache and
 * rebuilds the ProcessingDivisions child list. Remote calls run in retry loops that pass
 * communication and socket failures, together with the attempt counter i, to
 * ReliableChannelHelper; they log and rethrow anything else. IUndo.Undo swaps one stored field
 * value with an undo record.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.Serialization;
	using System.ServiceModel;

	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

	using Cyretix.As.Oib.Common.Proxy.Logging;

	using ProcessingFeederTypeData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType;
	using FixedProcessingFeederDivisionData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FixedProcessingFeederDivision;
	using NamedObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
	using ObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;

	/// <summary>
	/// Processing Feeder Type.
	/// </summary>
	[Serializable]
	public sealed class ProcessingFeederType : 
            StaticObjectBase,
            IFeederType,
            IRestrictionObjectBase,
            IObject,
            IDeserializationCallback,
            IProxy,
            IUndo
	{
		#region Non-Model definitions
		#region BusinessRuleReload
		/// <summary>
		/// Called by SetSize only after that method's transaction scope has committed. The three
		/// sizes are ignored; the hook only runs BusinessRuleReload.
		/// </summary>
		private void OnSetSizeBusinessRuleCheck(double dX,double dY,double dZ)
		{
		  BusinessRuleReload();
		}
		#endregion
		#region BusinessRuleReload
		/// <summary>
		/// Called by SetOffsetHole1Hole2 after its transaction scope commits. Both offsets are
		/// ignored and only BusinessRuleReload runs.
		/// </summary>
		private void OnSetOffsetHole1Hole2BusinessRuleCheck(double dX,double dY)
		{
		  BusinessRuleReload();
		}
		#endregion
		#region BusinessRuleReload
		/// <summary>
		/// Called by SetOffsetZeroPoint after its transaction scope commits. The offsets are
		/// ignored and only BusinessRuleReload runs.
		/// </summary>
		private void OnSetOffsetZeroPointBusinessRuleCheck(double dX,double dY,double dZ)
		{
		  BusinessRuleReload();
		}
		#endregion
		#region BusinessRuleReload
		/// <summary>
		/// Called by FitPinToHole after the commit, with the channel's result. It returns
		/// proxyReturn unchanged and never writes pnHole, even though pnHole is passed by ref, so
		/// the caller receives the service's answer as it came back.
		/// </summary>
		private bool OnFitPinToHole_IntBusinessRuleCheck(bool proxyReturn,double dDistLeft,double dDistRight,ref FeederHoleNumber pnHole)
		{
		  BusinessRuleReload();
		  return proxyReturn;
		}
		#endregion

        #region IReserveType Members

        /// <summary>
        /// Always returns null, so any caller asking this feeder type for a reserve-type view must
        /// handle a null result.
        /// </summary>
        public IReserveType ToReserveType()
        {
            return null;
        }

        #endregion

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Must run first, because the cache registration below reads _session. If no session
            // is set, the instance is never added to the object cache.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

			// we actually have to cache ourself here
			// we should do this generically, but see the next comment
            if (_session != null && IsResourceObject)
            {
                // Deserialized instances are registered through AddStaticObject under their OID,
                // while LoadData registers loaded ones through AddNamedObject.
                _session.ObjectCache.AddStaticObject(OID, this);
            }

			// we have to fix the parents for all the children
			// we cannot do this generically as some child properties are
			// simple properties (Oid's) holding onto their parents.
			// see Machine.Robots and Robot.Machine for example
            SetParentsAfterDeserialization();
        }
        #endregion

        #region Constructors
        /// <summary>
		/// Constructor of the proxy. In normal situations from the user interface. The user does not have to call this.
		/// </summary>
		public ProcessingFeederType()
		{
			// No OID or session is supplied, so nothing is fetched from the service. The instance
			// is flagged as loaded and keeps the field defaults declared below, with
			// ProcessingDivisions still null.
			IsLoaded = true;
		}

		/// <summary>
		/// Fetches the data for this OID over the service channel, with retries, before the
		/// constructor returns. If every attempt fails without an exception escaping, the fields
		/// keep their defaults.
		/// </summary>
		internal ProcessingFeederType(int nOid, Session session)
			: base(session)
		{
			Load(nOid);
		}

		/// <summary>
		/// Same as the OID constructor, but the service looks the object up by path, and the loop
		/// does not check IsServiceAlive first.
		/// </summary>
		internal ProcessingFeederType(string strPath, Session session)
			: base(session)
		{
			Load(strPath);
		}

		/// <summary>
		/// Builds the proxy straight from a data object the caller already holds, so no service
		/// call is made.
		/// </summary>
		internal ProcessingFeederType(ProcessingFeederTypeData data, Session session)
			: base(session)
		{
			LoadData(data);
		}

		internal ProcessingFeederType(NamedObjectBaseData data, Session session)
			: base(session)
		{
			// The explicit cast throws InvalidCastException when data is some other
			// NamedObjectBase subtype. LoadDataFromBase uses "as" instead and ignores non-matching
			// data.
			LoadData((ProcessingFeederTypeData)data);
		}
		#endregion

		//initialize the field with its default value
        #region Variables
		private int _fieldSupportedProcessMaterialSubclasses = 0;
		/// <summary>
		/// The initial values here equal the DefaultValue attributes on the matching properties.
		/// They stay in effect until LoadData overwrites them, or for good on an instance made with
		/// the parameterless constructor.
		/// </summary>
		private double _fieldOffsetTrayTeachingToolY = 0;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs _fieldBaseTypeID = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs.Undefined;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies _fieldSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies.Processing;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass _fieldSubclass = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass.Undefined;
		private int _fieldCode = 0;
		/// <summary>
		/// Starts at 1 rather than 0, matching TrackStep's DefaultValue(1).
		/// </summary>
		private int _fieldTrackStep = 1;
		/// <summary>
		/// Starts at 1, the low end of the RangeValue(1,999) declared on TrackCount.
		/// </summary>
		private int _fieldTrackCount = 1;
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
		private double _fieldStaticCollisionBorderZ = 0;
		private bool _fieldAllowSetupByOptimizer = true;
		private bool _fieldSupports01005 = false;
		private int _fieldBlockedTracksRight = 0;
		private bool _fieldSupports03015 = false;
        #endregion

		#region Attributes

		/// <summary>
		/// Like every scalar property in this region, this one has only a getter. Its field is
		/// assigned only by LoadData and IUndo.Undo, so a value changes only through a service
		/// load, a reload or an undo step.
		/// </summary>
		[Documentation("Bit field which codes process material types, which are compatible with this device")]
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int SupportedProcessMaterialSubclasses
		{ 
			get { return _fieldSupportedProcessMaterialSubclasses; } 
		}
		/// <summary>
		/// Child list of divisions, built in LoadData from the data object's ProcessingDivisions.
		/// It is null on an instance made by the parameterless constructor.
		/// </summary>
		[Documentation("Contains the processing divisions of the device")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Collection)]
				[CollectionType("FixedProcessingFeederDivision",CollectionTypeAttribute.PartType.Value,1,ObjectStereotype.Object)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ListProxy<FixedProcessingFeederDivision> ProcessingDivisions
		{ 
			get { return _fieldProcessingDivisions; }
		}

		/// <summary>
		/// LoadData replaces this list with a new instance on every load, so references to an
		/// earlier list are not updated by a reload.
		/// </summary>
		private ListProxy<FixedProcessingFeederDivision> _fieldProcessingDivisions;

		[Documentation("Calculates a pickup location y value relative to feeder origin")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetTrayTeachingToolY
		{ 
			get { return _fieldOffsetTrayTeachingToolY; } 
		}
		/// <summary>
		/// Filled in LoadData by casting the integer BaseTypeID_Int to the proxy enum. An integer
		/// with no named member still produces a value of the enum type.
		/// </summary>
		[Documentation("Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.")]
		[DefaultValue(ResourceIDs.Undefined)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs BaseTypeID
		{ 
			get { return _fieldBaseTypeID; } 
		}
		[Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
		[DefaultValue(FeederSpecies.Processing)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies Species
		{ 
			get { return _fieldSpecies; } 
		}
		[Documentation("Read only. Generic category of available feeder, which is further subdivided by Species.")]
		[DefaultValue(FeederSubclass.Undefined)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass Subclass
		{ 
			get { return _fieldSubclass; } 
		}
		[Documentation("Read-only.  Required for backward compatibility with the Line Computer.")]
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int Code
		{ 
			get { return _fieldCode; } 
		}
		/// <summary>
		/// The value comes from the service in LoadData; the proxy does no track-step checking of
		/// its own.
		/// </summary>
		[Documentation("Read-only.  Different feeders have different widths and, therefore, require different feeder track steps when placing a feeder on a table.  For instance, a 12mm feeder is 6-tracks wide and has a track step of '6' while a 24mm feeder is 9-tracks wide and has a track step of '3.'Used to prevent feeders from being installed on incompatible tracks.")]
		[DefaultValue(1)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int TrackStep
		{ 
			get { return _fieldTrackStep; } 
		}
		[Documentation("Read only. Number of tracks that the feeder will occupy.")]
		[DefaultValue(1)]
		[RangeValue(1,999)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int TrackCount
		{ 
			get { return _fieldTrackCount; } 
		}
		[Documentation("Read-only x values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetHole1Hole2X
		{ 
			get { return _fieldOffsetHole1Hole2X; } 
		}
		[Documentation("Read-only Y values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetHole1Hole2Y
		{ 
			get { return _fieldOffsetHole1Hole2Y; } 
		}
		[Documentation("Y dimension (e.g., width) of an object (in mm's).")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeY
		{ 
			get { return _fieldSizeY; } 
		}
		[Documentation("Read only. Z dimensions (height) of an object.")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeZ
		{ 
			get { return _fieldSizeZ; } 
		}
		[Documentation("X dimension of an object (in mm's).")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeX
		{ 
			get { return _fieldSizeX; } 
		}
		[Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointX
		{ 
			get { return _fieldOffsetZeroPointX; } 
		}
		[Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointY
		{ 
			get { return _fieldOffsetZeroPointY; } 
		}
		[Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
		[DefaultValue((double)(0))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointZ
		{ 
			get { return _fieldOffsetZeroPointZ; } 
		}
		[Documentation("Read-only.  True indicates if the feeder is assigned a track step, which is based on feeder width and assists with positioning a feeder on a table.  Default value: False.")]
		[DefaultValue(false)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool HasTrackStep
		{ 
			get { return _fieldHasTrackStep; } 
		}
		/// <summary>
		/// Backed by a System.Drawing.Color struct, so before LoadData the value is default(Color),
		/// which is Color.Empty, not a null reference.
		/// </summary>
		[Documentation("Changes an object's color in SIPLACE Pro Desk.")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Color Color
		{ 
			get { return _fieldColor; } 
		}

		/// <summary>
		/// Copied from data.Color in LoadData and swapped back in IUndo.Undo through an unboxing
		/// cast to Color.
		/// </summary>
		private Color _fieldColor;

		[Documentation("Returns 'True' if the feeder/nozzle/vision system/camera works with 201 components.  Default: False Notes:   Currently, only nozzles with a length ) 16.5 mm  support 0201 components.    Only MVS 340 supports 0201 components at this time.   DCA Cameras are 0201 capable.   Currently, only feeder 3x8_0201 supports 0201 components.")]
		[DefaultValue(false)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool Supports0201
		{ 
			get { return _fieldSupports0201; } 
		}
		[Documentation("Determines the group of alternative feeders")]
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int FeederGroup
		{ 
			get { return _fieldFeederGroup; } 
		}
		[Documentation("")]
		[DefaultValue(DeviceSpecies.Feeder)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies DeviceSpecies
		{ 
			get { return _fieldDeviceSpecies; } 
		}
		[Documentation("Read-only.  Feeder generation")]
		[DefaultValue(FeederGeneration.Standard)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration FeederGeneration
		{ 
			get { return _fieldFeederGeneration; } 
		}
		[Documentation("Border which the feeder is standing into the machine in mm's.")]
		[DefaultValue((double)(0))]
		[RangeValue(0,500)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double StaticCollisionBorderZ
		{ 
			get { return _fieldStaticCollisionBorderZ; } 
		}
		[Documentation("Defines that the optimizer is allowed to setup a feeder automatically during a free optimization in case its needed to supply a component")]
		[DefaultValue(true)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool AllowSetupByOptimizer
		{ 
			get { return _fieldAllowSetupByOptimizer; } 
		}
		[Documentation("Marks a Feeder Type as part of the 01005 advanced technology")]
		[DefaultValue(false)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool Supports01005
		{ 
			get { return _fieldSupports01005; } 
		}
		[Documentation("Count of tracks, which are additional to the track count blocked on the right side of the feeder.")]
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int BlockedTracksRight
		{ 
			get { return _fieldBlockedTracksRight; } 
		}
		[Documentation("Marks a Feeder Type as part of the 03015 advanced technology")]
		[DefaultValue(false)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool Supports03015
		{ 
			get { return _fieldSupports03015; } 
		}
		#endregion
		#region Proxy implementations
		#region Load
		/// <summary>
		/// Fetches data by OID with retries and hands it to LoadData. Used by the OID constructor.
		/// </summary>
		private void Load(int nOid)
		{
			// The loop header never advances i. The loop ends on a successful break, on a rethrown
			// exception, or when a helper that receives i by reference moves it up to
			// MaxNumberOfRetryAttempts.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					// When the service is marked not alive and the session is not initializing,
					// this attempt only checks liveness; the load itself is tried on a later pass.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Only data that actually arrived from the channel reaches LoadData, so on
						// failure nothing in the object is partly overwritten.
						ProcessingFeederTypeData data = GetChannel().LoadNi(nOid);
						LoadData(data);
						// A successful call marks the session's service as alive, so later calls
						// on any proxy sharing the session skip the liveness check.
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException cex)
				{
					// CommunicationException and SocketException are passed to the helper with the
					// counter and are not rethrown here, which lets the loop retry.
					ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
				}
				catch (Exception EX)
				{
					// Any other exception is logged at error level and rethrown with "throw;",
					// which keeps the original stack trace.
					Logger.DoLog("ProcessingFeederType.Load(int nOid): Got exception!", Logger.LogLevel.Error, EX);
					throw;
				}
			}
		}

		/// <summary>
		/// Path-based load with retries. Unlike Load(int), it calls the channel on every pass
		/// without first checking IsServiceAlive.
		/// </summary>
		private void Load(string strPath)
		{
			// The counter i moves only through the helpers' ref parameter; the header has no
			// increment.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					// A failure in LoadNi or LoadData jumps to a catch block, so the break at the
					// end of the loop body is reached only after a successful load.
					ProcessingFeederTypeData data = GetChannel().LoadNi(strPath);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
					// The continue skips the break below and starts another attempt.
					continue;
				}
				catch (System.Net.Sockets.SocketException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
					continue;
				}
				catch (Exception EX)
				{
					Logger.DoLog("ProcessingFeederType.Load(string strPath): Got exception!", Logger.LogLevel.Error, EX);
					throw;
				}
				// Reached only when the try block completed without an exception.
				break;
			}
		}
		#endregion
		#region LoadDataFromBase
		/// <summary>
		/// Entry point used by the base class with untyped data. Data of any other type is ignored
		/// silently and no field changes.
		/// </summary>
		internal override void LoadDataFromBase(ObjectBaseData data)
		{
			ProcessingFeederTypeData specificData = data as ProcessingFeederTypeData;
			if( specificData != null)
			{
				LoadData(specificData);
			}
		}
		#endregion
		#region LoadData
		/// <summary>
		/// Copies every field of a data object into this proxy and rebuilds the child list. All
		/// callers in this file (constructors, Load, Reload, LoadDataFromBase) pass through here.
		/// </summary>
		internal void LoadData(ProcessingFeederTypeData data)
		{
			// Holding LockObject for the whole copy means no other thread taking the same lock
			// sees a half-filled proxy.
			lock (LockObject)
			{
				// Logs before the early-return check, so the OID is logged even when the data is
				// then skipped.
				Logger.DoLog("Loading ProcessingFeederType with OID: {0}", data.OID);
				// A resource object that is already loaded ignores new data. Reload reaches the
				// service but leaves such an object unchanged.
				if (IsLoaded && IsResourceObject)
					return;
				// IsLoaded stays false while the fields are rewritten and is set to true only at
				// the end. If an exception is thrown partway through, the object remains marked as
				// not loaded.
				IsLoaded = false;
				// A negative OID is looked up in the session's MapOids. When a mapping exists, for
				// example -5 mapped to 1200, both the data object and this proxy take 1200; an
				// unmapped negative OID is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						// This writes the mapped OID back into the caller's data object, so the
						// caller sees the changed OID after the call.
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// The OID has to be set before base.LoadData and the cache registration below,
				// because both use OID.
				SetOid(data.OID);

				_fieldSupportedProcessMaterialSubclasses = data.SupportedProcessMaterialSubclasses;
				_fieldOffsetTrayTeachingToolY = data.OffsetTrayTeachingToolY;
				// The enum properties all travel as integers in the data contract and are cast to
				// proxy enums here without any range check.
				_fieldBaseTypeID = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs)data.BaseTypeID_Int;
				_fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies)data.Species_Int;
				_fieldSubclass = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass)data.Subclass_Int;
				_fieldCode = data.Code;
				_fieldTrackStep = data.TrackStep;
				_fieldTrackCount = data.TrackCount;
				_fieldOffsetHole1Hole2X = data.OffsetHole1Hole2X;
				_fieldOffsetHole1Hole2Y = data.OffsetHole1Hole2Y;
				_fieldSizeY = data.SizeY;
				_fieldSizeZ = data.SizeZ;
				_fieldSizeX = data.SizeX;
				_fieldOffsetZeroPointX = data.OffsetZeroPointX;
				_fieldOffsetZeroPointY = data.OffsetZeroPointY;
				_fieldOffsetZeroPointZ = data.OffsetZeroPointZ;
				_fieldHasTrackStep = data.HasTrackStep;
				_fieldColor = data.Color;
				_fieldSupports0201 = data.Supports0201;
				_fieldFeederGroup = data.FeederGroup;
				_fieldDeviceSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies)data.DeviceSpecies_Int;
				_fieldFeederGeneration = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration)data.FeederGeneration_Int;
				_fieldStaticCollisionBorderZ = data.StaticCollisionBorderZ;
				_fieldAllowSetupByOptimizer = data.AllowSetupByOptimizer;
				_fieldSupports01005 = data.Supports01005;
				_fieldBlockedTracksRight = data.BlockedTracksRight;
				_fieldSupports03015 = data.Supports03015;
				// The base-class fields are loaded after this type's own scalar fields and before
				// the object is registered.
				base.LoadData(data);

				// Marks the object as a resource object, which arms the early return above for any
				// later LoadData call.
				SetAsResourceObject();
				// Registers this instance in the session cache under its final OID.
				SessionInstance.ObjectCache.AddNamedObject(OID, this);

				// A fresh list owned by this object replaces any previous one. A null or empty
				// ProcessingDivisions in the data leaves it empty.
				_fieldProcessingDivisions = new ListProxy<FixedProcessingFeederDivision>(SessionInstance, this, false);
				if (data.ProcessingDivisions != null)
				{
					foreach (FixedProcessingFeederDivisionData dataChildTmp in data.ProcessingDivisions)
					{
						// Each child is looked up or created through ObjectInstanceHelper with the
						// new list passed in, then appended with AddInternal in the order the data
						// supplies.
						FixedProcessingFeederDivision objectTmp = ObjectInstanceHelper.GetOrCreateStaticNonserver<FixedProcessingFeederDivisionData, FixedProcessingFeederDivision>(SessionInstance, dataChildTmp, _fieldProcessingDivisions);
						_fieldProcessingDivisions.AddInternal(objectTmp);
					}
				}

				// Tags the object with its ObjectType only after the fields and children are in
				// place.
				UpdateObjectType(ObjectType.ProcessingFeederType);

				// Hook for extra load work; it runs while the lock is still held and before
				// IsLoaded is set to true.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion
		#region Reload
		/// <summary>
		/// Fetches the current data for this object's OID with the same retry pattern as Load(int).
		/// A loaded resource object discards the data because of the guard in LoadData.
		/// </summary>
		public override void Reload()
		{
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Uses OID, which may already have been remapped from a negative value
						// during an earlier LoadData.
						ProcessingFeederTypeData data = GetChannel().LoadNi(OID);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch( CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
				}
				catch( System.Net.Sockets.SocketException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
				}
				catch( Exception EX )
				{
					Logger.DoLog("ProcessingFeederType.Reload(): Got exception!", Logger.LogLevel.Error, EX);
					throw;
				}
			}
		}
		#endregion
		#region IsCustomObject
		/// <summary>
		/// Excluded from the model by Model(false). Each read is a fresh service round trip;
		/// nothing is cached.
		/// </summary>
		[Model(false)]
		public bool IsCustomObject
		{
			get {	
				bool prop = false;
				// Here the header advances i, and the helpers can also move it through ref, so one
				// pass may count as more than one attempt.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
				
							prop = GetChannel().IsCustomObject(OID);

							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
					}
					catch (Exception EX)
					{
						Logger.DoLog("ProcessingFeederType:bool IsCustomObject: Got exception!", Logger.LogLevel.Error, EX);
						throw;
					}
				}
				// If no attempt succeeds and no exception escapes, the property returns false.
				return prop;
			}
		}
		#endregion
		#region BaseResourceObjectId
		/// <summary>
		/// Excluded from the model by Model(false). Each read asks the service for the integer id
		/// and casts it to ResourceIDs.
		/// </summary>
		[Model(false)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs BaseResourceObjectId
		{
			get {	
				Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs prop = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs.Undefined;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
				
							prop = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs)GetChannel().BaseResourceObjectId_Int(OID);

							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
					}
					catch (Exception EX)
					{
						Logger.DoLog("ProcessingFeederType:ProxyBizTypes.ResourceIDs BaseResourceObjectId: Got exception!", Logger.LogLevel.Error, EX);
						throw;
					}
				}
				// Returns ResourceIDs.Undefined when no attempt succeeded.
				return prop;
			}
		}
		#endregion
		#region GetSize
		/// <summary>
		/// Reads the three sizes from the service rather than from the cached SizeX, SizeY and
		/// SizeZ fields, so the result may differ from those properties until a reload.
		/// </summary>
		public void GetSize(out double pdX,out double  pdY,out double  pdZ)
		{
			try
			{
				double val_pdX = 0;
				double val_pdY = 0;
				double val_pdZ = 0;
				// The out parameters must be assigned on every path, so they are zeroed before
				// anything can throw.
				pdX = 0;
				pdY = 0;
				pdZ = 0;
				// The scope is committed only after the loop. An exception other than a
				// communication or socket error leaves the using block uncommitted and is logged
				// by the outer catch.
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					// The header increments i and the helpers get it by ref, so the number of
					// passes is at most MaxNumberOfRetryAttempts.
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
					
								// Results go into local copies and are copied to the out
								// parameters only after the loop.
								GetChannel().GetSize(OID , out val_pdX , out val_pdY , out val_pdZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
					}
					// When every attempt failed quietly, these are the zeros set above, and the
					// scope still commits.
					pdX = val_pdX;
					pdY = val_pdY;
					pdZ = val_pdZ;
					ts.Commit();
				}
			}
			catch( Exception EX )
			{
				Logger.DoLog("ProcessingFeederType.GetSize(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}

		}
		#endregion
		#region SetSize
		/// <summary>
		/// Sends new sizes to the service for this OID. The local size fields are not updated here;
		/// only LoadData and Undo write them.
		/// </summary>
		public void SetSize(double dX,double  dY,double  dZ)
		{
			try
			{
				// Copies of the arguments are sent to the channel, while the original arguments go
				// to the business-rule hook.
				double val_dX = dX;
				double val_dY = dY;
				double val_dZ = dZ;
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					// As in Load(int), only the helpers' ref parameter moves i.
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
					
								// Once the call succeeds the loop breaks and the scope is
								// committed.
								GetChannel().SetSize(OID  , val_dX  , val_dY  , val_dZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
					}
					// The commit happens inside the using block, so the scope is committed before
					// it is disposed.
					ts.Commit();
				}
				// The business-rule hook runs outside the transaction scope and only once the
				// commit has returned.
				OnSetSizeBusinessRuleCheck(dX , dY , dZ);
			}
			catch( Exception EX )
			{
				Logger.DoLog("ProcessingFeederType.SetSize(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}

		}
		#endregion
		#region GetOffsetHole1Hole2
		/// <summary>
		/// Reads the hole-to-hole offset from the service. The flow is the same as GetSize: zeroed
		/// outputs, a retry loop, a copy-out and a commit.
		/// </summary>
		public void GetOffsetHole1Hole2(out double pdX,out double  pdY)
		{
			try
			{
				double val_pdX = 0;
				double val_pdY = 0;
				pdX = 0;
				pdY = 0;
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
					
								GetChannel().GetOffsetHole1Hole2(OID , out val_pdX , out val_pdY );
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
					}
					// Zeros are returned here if no attempt reached the channel.
					pdX = val_pdX;
					pdY = val_pdY;
					ts.Commit();
				}
			}
			catch( Exception EX )
			{
				Logger.DoLog("ProcessingFeederType.GetOffsetHole1Hole2(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}

		}
		#endregion
		#region SetOffsetHole1Hole2
		/// <summary>
		/// Sends the hole-to-hole offset to the service. The cached OffsetHole1Hole2X and
		/// OffsetHole1Hole2Y fields are not touched here.
		/// </summary>
		public void SetOffsetHole1Hole2(double dX,double  dY)
		{
			try
			{
				double val_dX = dX;
				double val_dY = dY;
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
					
								GetChannel().SetOffsetHole1Hole2(OID  , val_dX  , val_dY );
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
					}
					ts.Commit();
				}
				// The rule hook runs only after the commit; an exception thrown earlier skips it.
				OnSetOffsetHole1Hole2BusinessRuleCheck(dX , dY );
			}
			catch( Exception EX )
			{
				Logger.DoLog("ProcessingFeederType.SetOffsetHole1Hole2(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}

		}
		#endregion
		#region GetOffsetZeroPoint
		/// <summary>
		/// Reads the zero-point offsets from the service, not from the cached OffsetZeroPoint
		/// fields, using the same flow as GetSize.
		/// </summary>
		public void GetOffsetZeroPoint(out double pdX,out double  pdY,out double  pdZ)
		{
			try
			{
				double val_pdX = 0;
				double val_pdY = 0;
				double val_pdZ = 0;
				pdX = 0;
				pdY = 0;
				pdZ = 0;
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
					
								// Values are written to local copies first, so the out parameters
								// never hold half of a result.
								GetChannel().GetOffsetZeroPoint(OID , out val_pdX , out val_pdY , out val_pdZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
					}
					pdX = val_pdX;
					pdY = val_pdY;
					pdZ = val_pdZ;
					ts.Commit();
				}
			}
			catch( Exception EX )
			{
				Logger.DoLog("ProcessingFeederType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}

		}
		#endregion
		#region SetOffsetZeroPoint
		/// <summary>
		/// Sends the zero-point offsets to the service. The local offset fields change only on a
		/// later LoadData or Undo.
		/// </summary>
		public void SetOffsetZeroPoint(double dX,double  dY,double  dZ)
		{
			try
			{
				double val_dX = dX;
				double val_dY = dY;
				double val_dZ = dZ;
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
					
								GetChannel().SetOffsetZeroPoint(OID  , val_dX  , val_dY  , val_dZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
					}
					ts.Commit();
				}
				// Runs after the commit and outside the transaction scope.
				OnSetOffsetZeroPointBusinessRuleCheck(dX , dY , dZ);
			}
			catch( Exception EX )
			{
				Logger.DoLog("ProcessingFeederType.SetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}

		}
		#endregion
		#region FitPinToHole_Int
		/// <summary>
		/// Asks the service whether a pin fits a hole for the given left and right distances, and
		/// returns the hole number. The call runs inside a committed transaction scope and then
		/// passes through the business-rule hook.
		/// </summary>
		public bool FitPinToHole(double dDistLeft,double  dDistRight,out FeederHoleNumber  pnHole)
		{
			try
			{
				double val_dDistLeft = dDistLeft;
				double val_dDistRight = dDistRight;
				int val_pnHole = 0;
				// Preset so the out parameter is assigned even if an exception is thrown before
				// the channel returns.
				pnHole = FeederHoleNumber.Undefined;
				bool proxyReturn = false;
				bool val_proxyReturn = false;
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
					
								// The service returns the hole number as an int and the result as
								// a bool, both into local copies.
								val_proxyReturn = GetChannel().FitPinToHole_Int(OID , val_dDistLeft , val_dDistRight , out val_pnHole);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException cex)
						{
						  ReliableChannelHelper.HandleCommunicationError(ref i, cex, SessionInstance);
						}
					}
					// This cast always overwrites the Undefined preset. When the channel was never
					// reached, pnHole becomes (FeederHoleNumber)0.
					pnHole = (FeederHoleNumber)val_pnHole;
					proxyReturn = val_proxyReturn;
					ts.Commit();
				}
				// The hook gets the committed result and hands it back unchanged.
				proxyReturn = OnFitPinToHole_IntBusinessRuleCheck(proxyReturn ,dDistLeft ,dDistRight , ref pnHole);
				return proxyReturn;
			}
			catch( Exception EX )
			{
				Logger.DoLog("ProcessingFeederType.FitPinToHole_Int(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}

		}
		#endregion
		#region GetChannel
		/// <summary>
		/// Fetches the service channel for the IProcessingFeederType contract from SessionManager,
		/// keyed by the contract name and this session. Every remote call in this class goes
		/// through it.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IProcessingFeederType GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IProcessingFeederType>("IProcessingFeederType" , SessionInstance);
		}
		#endregion
		#region IProxy.GetProxy
		/// <summary>
		/// Exposes the raw service channel as an untyped object for IProxy callers.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion
		#region FindObject
		/// <summary>
		/// Wraps InternalFindObject with logging. The start message is written only at debug level,
		/// but the found or not-found message is written in finally whenever the lookup returns.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject ruleObject = null;
			// Checking IsDebugEnabled first avoids formatting the start message when debug logging
			// is off.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, this);
			}
			try
			{
				ruleObject = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ProcessingFeederType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// Runs on the exception path too. ruleObject is then still null, so a failure is
				// also logged as "did not find Object" before the exception propagates.
				if (ruleObject != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, ruleObject.GetType().Name, this);
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this);
				}
			}
			return ruleObject;
		}
		#endregion
		#region FindObjectDeep
		/// <summary>
		/// Wraps InternalFindObjectDeep with the same start, error and result logging as
		/// FindObject.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject ruleObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this);
			}
			try
			{
				ruleObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ProcessingFeederType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (ruleObject != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, ruleObject.GetType().Name, this);
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this);
				}
			}
			return ruleObject;
		}
		#endregion
		#region GetChildServerObjects
		/// <summary>
		/// Fills dictServerObjects through InternalGetChildServerObjects, which is empty for this
		/// type, so the dictionary comes back with exactly the entries it went in with.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// Checked before logging because the finally block reads dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ProcessingFeederType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The logged count is the dictionary's total size, including entries that were
				// already there before the call.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects." , bOnlyIncludeLoaded, nHierarchyLevel, this, dictServerObjects.Count);
			}
		}
		#endregion
		#region GetChildSubObjects
		/// <summary>
		/// Delegates to InternalGetChildSubObjects, which adds nothing for this type, so the list
		/// is returned as it was passed in.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ProcessingFeederType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion
		#region FindServerObject
		/// <summary>
		/// Wraps InternalFindServerObject with the same logging pattern as FindObject.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject ruleObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this);
			}
			try
			{
				ruleObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ProcessingFeederType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (ruleObject != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, ruleObject.GetType().Name, this);
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this);
				}
			}
			return ruleObject;
		}
		#endregion
		#region IsReferencedInHierarchy
		/// <summary>
		/// Logs and returns InternalIsReferencedInHierarchy. If that call throws, the finally block
		/// still logs the initial false before the exception propagates.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bRet = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this);
			}
			try
			{
				bRet = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ProcessingFeederType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}" , nOid , bRet , this);
			}
			return bRet;
		}
		#endregion
		#endregion
		#region Undo
		/// <summary>
		/// Applies one undo step. Only operation[0] is read: the matching field takes the stored
		/// value, and the field's previous value is written back into the record, so running the
		/// same operation again redoes the change.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// Any UndoProperty entries after the first are not processed by this method.
			UndoProperty up = operation[0];
			PropertyId id = up.Id;
			object value = up.Value;
			switch (id)
			{
				case PropertyId.ProcessingFeederType_SupportedProcessMaterialSubclasses:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSupportedProcessMaterialSubclasses + "] Orig Value = [" + value + "].", "Undo");
					object valueSupportedProcessMaterialSubclasses = _fieldSupportedProcessMaterialSubclasses;
					// Worked example: _fieldTrackCount is 4 and the record holds 2. The field
					// becomes 2 and up.Value becomes 4. The unboxing cast needs a boxed int
					// exactly; a boxed long would throw InvalidCastException.
					_fieldSupportedProcessMaterialSubclasses = (int)value;
					value = valueSupportedProcessMaterialSubclasses;
					break;
				case PropertyId.ProcessingFeederType_OffsetTrayTeachingToolY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldOffsetTrayTeachingToolY + "] Orig Value = [" + value + "].", "Undo");
					object valueOffsetTrayTeachingToolY = _fieldOffsetTrayTeachingToolY;
					_fieldOffsetTrayTeachingToolY = (double)value;
					value = valueOffsetTrayTeachingToolY;
					break;
				case PropertyId.ProcessingFeederType_BaseTypeID:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + value + "].", "Undo");
					object valueBaseTypeID = _fieldBaseTypeID;
					_fieldBaseTypeID = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs)value;
					value = valueBaseTypeID;
					break;
				case PropertyId.ProcessingFeederType_Species:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSpecies + "] Orig Value = [" + value + "].", "Undo");
					object valueSpecies = _fieldSpecies;
					_fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies)value;
					value = valueSpecies;
					break;
				case PropertyId.ProcessingFeederType_Subclass:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSubclass + "] Orig Value = [" + value + "].", "Undo");
					object valueSubclass = _fieldSubclass;
					_fieldSubclass = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass)value;
					value = valueSubclass;
					break;
				case PropertyId.ProcessingFeederType_Code:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldCode + "] Orig Value = [" + value + "].", "Undo");
					object valueCode = _fieldCode;
					_fieldCode = (int)value;
					value = valueCode;
					break;
				case PropertyId.ProcessingFeederType_TrackStep:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldTrackStep + "] Orig Value = [" + value + "].", "Undo");
					object valueTrackStep = _fieldTrackStep;
					_fieldTrackStep = (int)value;
					value = valueTrackStep;
					break;
				case PropertyId.ProcessingFeederType_TrackCount:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldTrackCount + "] Orig Value = [" + value + "].", "Undo");
					object valueTrackCount = _fieldTrackCount;
					_fieldTrackCount = (int)value;
					value = valueTrackCount;
					break;
				case PropertyId.ProcessingFeederType_OffsetHole1Hole2X:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldOffsetHole1Hole2X + "] Orig Value = [" + value + "].", "Undo");
					object valueOffsetHole1Hole2X = _fieldOffsetHole1Hole2X;
					_fieldOffsetHole1Hole2X = (double)value;
					value = valueOffsetHole1Hole2X;
					break;
				case PropertyId.ProcessingFeederType_OffsetHole1Hole2Y:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldOffsetHole1Hole2Y + "] Orig Value = [" + value + "].", "Undo");
					object valueOffsetHole1Hole2Y = _fieldOffsetHole1Hole2Y;
					_fieldOffsetHole1Hole2Y = (double)value;
					value = valueOffsetHole1Hole2Y;
					break;
				case PropertyId.ProcessingFeederType_SizeY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSizeY + "] Orig Value = [" + value + "].", "Undo");
					object valueSizeY = _fieldSizeY;
					_fieldSizeY = (double)value;
					value = valueSizeY;
					break;
				case PropertyId.ProcessingFeederType_SizeZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSizeZ + "] Orig Value = [" + value + "].", "Undo");
					object valueSizeZ = _fieldSizeZ;
					_fieldSizeZ = (double)value;
					value = valueSizeZ;
					break;
				case PropertyId.ProcessingFeederType_SizeX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSizeX + "] Orig Value = [" + value + "].", "Undo");
					object valueSizeX = _fieldSizeX;
					_fieldSizeX = (double)value;
					value = valueSizeX;
					break;
				case PropertyId.ProcessingFeederType_OffsetZeroPointX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + value + "].", "Undo");
					object valueOffsetZeroPointX = _fieldOffsetZeroPointX;
					_fieldOffsetZeroPointX = (double)value;
					value = valueOffsetZeroPointX;
					break;
				case PropertyId.ProcessingFeederType_OffsetZeroPointY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + value + "].", "Undo");
					object valueOffsetZeroPointY = _fieldOffsetZeroPointY;
					_fieldOffsetZeroPointY = (double)value;
					value = valueOffsetZeroPointY;
					break;
				case PropertyId.ProcessingFeederType_OffsetZeroPointZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldOffsetZeroPointZ + "] Orig Value = [" + value + "].", "Undo");
					object valueOffsetZeroPointZ = _fieldOffsetZeroPointZ;
					_fieldOffsetZeroPointZ = (double)value;
					value = valueOffsetZeroPointZ;
					break;
				case PropertyId.ProcessingFeederType_HasTrackStep:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldHasTrackStep + "] Orig Value = [" + value + "].", "Undo");
					object valueHasTrackStep = _fieldHasTrackStep;
					_fieldHasTrackStep = (bool)value;
					value = valueHasTrackStep;
					break;
				case PropertyId.ProcessingFeederType_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
					object valueColor = _fieldColor;
					// Color is a struct, so the record must hold a boxed Color; a null value would
					// make this unboxing cast throw.
					_fieldColor = (Color)value;
					value = valueColor;
					break;
				case PropertyId.ProcessingFeederType_Supports0201:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSupports0201 + "] Orig Value = [" + value + "].", "Undo");
					object valueSupports0201 = _fieldSupports0201;
					_fieldSupports0201 = (bool)value;
					value = valueSupports0201;
					break;
				case PropertyId.ProcessingFeederType_FeederGroup:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldFeederGroup + "] Orig Value = [" + value + "].", "Undo");
					object valueFeederGroup = _fieldFeederGroup;
					_fieldFeederGroup = (int)value;
					value = valueFeederGroup;
					break;
				case PropertyId.ProcessingFeederType_DeviceSpecies:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldDeviceSpecies + "] Orig Value = [" + value + "].", "Undo");
					object valueDeviceSpecies = _fieldDeviceSpecies;
					_fieldDeviceSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies)value;
					value = valueDeviceSpecies;
					break;
				case PropertyId.ProcessingFeederType_FeederGeneration:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldFeederGeneration + "] Orig Value = [" + value + "].", "Undo");
					object valueFeederGeneration = _fieldFeederGeneration;
					_fieldFeederGeneration = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration)value;
					value = valueFeederGeneration;
					break;
				case PropertyId.ProcessingFeederType_StaticCollisionBorderZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldStaticCollisionBorderZ + "] Orig Value = [" + value + "].", "Undo");
					object valueStaticCollisionBorderZ = _fieldStaticCollisionBorderZ;
					_fieldStaticCollisionBorderZ = (double)value;
					value = valueStaticCollisionBorderZ;
					break;
				case PropertyId.ProcessingFeederType_AllowSetupByOptimizer:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldAllowSetupByOptimizer + "] Orig Value = [" + value + "].", "Undo");
					object valueAllowSetupByOptimizer = _fieldAllowSetupByOptimizer;
					_fieldAllowSetupByOptimizer = (bool)value;
					value = valueAllowSetupByOptimizer;
					break;
				case PropertyId.ProcessingFeederType_Supports01005:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSupports01005 + "] Orig Value = [" + value + "].", "Undo");
					object valueSupports01005 = _fieldSupports01005;
					_fieldSupports01005 = (bool)value;
					value = valueSupports01005;
					break;
				case PropertyId.ProcessingFeederType_BlockedTracksRight:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldBlockedTracksRight + "] Orig Value = [" + value + "].", "Undo");
					object valueBlockedTracksRight = _fieldBlockedTracksRight;
					_fieldBlockedTracksRight = (int)value;
					value = valueBlockedTracksRight;
					break;
				case PropertyId.ProcessingFeederType_Supports03015:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +"] Value ] [" + _fieldSupports03015 + "] Orig Value = [" + value + "].", "Undo");
					object valueSupports03015 = _fieldSupports03015;
					_fieldSupports03015 = (bool)value;
					value = valueSupports03015;
					break;
				default:
					// Property ids not handled above, including any base-class properties, go to
					// OnCustomUndo, which returns the value to store back into the record.
					value = OnCustomUndo(id, value);
					break;
			}
			// Writing the swapped value back is what makes the record reusable for redo.
			up.Value = value;
		}
		#endregion

		#region Internal find
		/// <summary>
		/// Matches only this object's own OID and otherwise hands the search to
		/// InternalFindSubObject; the ProcessingDivisions list is not searched here.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				// Returns whatever the sub-object search yields, including null when nothing
				// matches.
				return InternalFindSubObject(nOid);
				}
			catch (Exception EX)
			{
				Logger.DoLog("ProcessingFeederType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}
		}
		#endregion
		#region Internal FindDeep
		/// <summary>
		/// Search order: this object, then the objects inside ProcessingDivisions, then the list's
		/// own OID, then the OnInternalFindObjectDeep hook. The first match wins.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject ret = null;
				if (OID == nOid)
				{
					return this;
				}

				if (_fieldProcessingDivisions != null)
				{
					// The list is searched through the InternalIObject interface, so its children
					// are checked before the list itself is compared by OID.
					ret = ((InternalIObject)_fieldProcessingDivisions).InternalFindObjectDeep(nOid);
					if (ret != null)
					{
						return ret;
					}
					else
					{
						// The collection object has its own OID and can be returned as the match.
						if (_fieldProcessingDivisions.OID == nOid)
						{
							return _fieldProcessingDivisions;
						}
					}
				}

				// Reached when neither this object nor the division list matched; a null from the
				// hook means not found.
				ret = OnInternalFindObjectDeep(nOid);

				return ret;
			}
			catch (Exception EX)
			{
				Logger.DoLog("ProcessingFeederType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}
		}
		#endregion
		#region Internal InternalFindServerObject
		/// <summary>
		/// Like InternalFindObjectDeep, but it never compares the division list's own OID, so the
		/// list itself is never returned here.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject ret = null;
				if (OID == nServerObjectId)
				{
					return this;
				}
				if (_fieldProcessingDivisions != null)
				{
					// A match inside the divisions returns at once and skips the hook.
					ret = ((InternalIObject)_fieldProcessingDivisions).InternalFindServerObject(nServerObjectId);
					if (ret != null)
						return ret;
				}
				// Last chance through the extension hook; null means not found.
				ret = OnInternalFindServerObject(nServerObjectId);
				
				return ret;
			}
			catch (Exception EX)
			{
				Logger.DoLog("ProcessingFeederType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}
		}
		#endregion
		#region Internal InternalGetChildServerObjects
		/// <summary>
		/// Adds nothing, so GetChildServerObjects reports no server children for this type, even
		/// when ProcessingDivisions holds items.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		}
		#endregion
		#region Internal InternalGetChildSubObjects
		/// <summary>
		/// Adds nothing, so GetChildSubObjects leaves the caller's list unchanged.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
		}
		#endregion
		#region Internal IsReferencedInHierarchy
		/// <summary>
		/// Returns true as soon as this object, a division in the list, or the list's own OID
		/// matches nOid. Otherwise the OnInternalIsReferencedInHierarchy hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}
				if (_fieldProcessingDivisions != null)
				{
					if (((InternalIObject)_fieldProcessingDivisions).InternalIsReferencedInHierarchy(nOid))
						return true;
					else
					{
						// The division list counts as part of the hierarchy, so its own OID also
						// gives true.
						if (_fieldProcessingDivisions.OID == nOid)
						{
							return true;
						}
					}
				}
				// Without a match here, the hook's answer is returned as it is.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception EX)
			{
				Logger.DoLog("ProcessingFeederType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, EX);
				throw;
			}
		}
		#endregion
	}
}
