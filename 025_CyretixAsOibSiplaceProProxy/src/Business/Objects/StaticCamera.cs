using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using DataContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// SiplacePro.Business.Objects.StaticCamera<br></br>
	/// Contains a type connection for statically placed cameras on placement machines.  Cameras mounted on heads or other objects are dynamic cameras and have their own classes.<br></br>
	/// </summary>
	[Serializable]
	public sealed partial class StaticCamera : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// This method as an alternate for getting rotation angle in degrees
		/// </summary>
		[Documentation("Assign the angle of rotation (degrees)")]
		[DefaultValue(0.0)]
		public double AngleDegrees
		{
			get
			{
				// Converts the stored radian angle to degrees on every read, so it always tracks
				// Angle; for example an Angle of pi/2 reads back as 90 when RADTODEG is 180/pi.
				return Globals.RADTODEG*this.Angle;
			}
		}

		// ReSharper disable once UnusedParameter.Local
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session must be attached before the cache lookup below, because _session is what
			// decides whether the object can be registered at all.
			this.SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Only resource objects go into the static non-server cache; with no session nothing
			// is registered and only the parent links are restored.
			if (this._session != null && this.IsResourceObject)
			{
				this._session.ObjectCache.AddStaticNonServer(this.OID, this);
			}

			// Parent links are rebuilt last, after the object has its session and cache entry.
			this.SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Type path of proxy object referenced by <see cref="Type"/>
		/// </summary>
		private readonly Coupler _fieldTypeId = new Coupler();

		/// <summary>
		/// this is local storage for <see cref="Angle"/>
		/// </summary>
		private double _fieldAngle = default(double);

		/// <summary>
		/// this is local storage for <see cref="OffsetX"/>
		/// </summary>
		private double _fieldOffsetX = default(double);

		/// <summary>
		/// this is local storage for <see cref="OffsetY"/>
		/// </summary>
		private double _fieldOffsetY = default(double);

		/// <summary>
		/// this is local storage for <see cref="OffsetZ"/>
		/// </summary>
		private double _fieldOffsetZ = default(double);

		/// <summary>
		/// this is local storage for <see cref="SubID"/>
		/// </summary>
		private int _fieldSubID = default(int);

		/// <summary>
		/// Initializes a new instance of the <see cref="StaticCamera"/> class.
		/// </summary>
		internal StaticCamera()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StaticCamera"/> class.
		/// A temporary instance created on the client which will be checked back in to the database (new obj)
		/// </summary>
		/// <param name="data">Data contract from the server</param>
		/// <param name="parent">Parent object</param>
		/// <param name="session">Current session object</param>
		internal StaticCamera(DataContract.StaticCamera data, IObject parent, Session session)
			: base(session)
		{
			// The parent is set before LoadData because LoadData and the cache registration that
			// follows rely on the object already sitting in the hierarchy.
			this.SetParent(parent, false);

			// Load the full object from the data contract
			this.LoadData(data);

			this.AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StaticCamera"/> class.
		/// Creates an unlinked object. This is created for internal use only when
		/// navigating from an Association. When properties are called the Association
		/// Id will be used to obtained the property from the server
		/// </summary>
		/// <param name="parent">Parent object</param>
		/// <param name="aid">Association Id</param>.
		/// <param name="session">Current session object</param>
		internal StaticCamera(IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			this.SetParent(parent, false);

			// Not loaded because we would have to make the service call to the server
			// to load the values
			this._aid = aid;
			// Marked as loaded without any field values so that the LoadData guard does not later
			// overwrite it; values come through the association id instead.
			this.IsLoaded = true;

			// Registered with the parent's sub-object cache so that searches from the parent can
			// reach this instance.
			this.AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StaticCamera"/> class.
		/// You would want to use this when you already have data from a service call
		/// and would like to conserve round trips to the service. Useful for loading
		/// children objects from a parents service call
		/// </summary>
		/// <param name="data">Data contract from the server</param>
		/// <param name="parent">Parent object</param>
		/// <param name="aid">Association Id</param>
		/// <param name="session">Current session object</param>
		internal StaticCamera(DataContract.StaticCamera data, IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			this.SetParent(parent, false);

			// Load the full object from the data contract
			this.LoadData(data);

			// The association id is set after LoadData, so the data contract cannot overwrite it.
			this._aid = aid;
			this.AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This is called from the <see cref="IServerObject"/> cast to ObjectBase.
		/// This only happens when data has been returned from the service layer
		/// for a specific object type and has to be loadable as a base object.
		/// </summary>
		/// <param name="data">The data returned from the service layer</param>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// A contract of any other type is ignored silently and the proxy keeps its current
			// values.
			var serverData = data as DataContract.StaticCamera;
			if (serverData != null)
			{
				this.LoadData(serverData);
			}
		}

		/// <summary>
		/// Loads the interface with a data contract
		/// </summary>
		/// <param name="data">StaticCamera data contract properties used to set the proxy properties</param>
		internal void LoadData(DataContract.StaticCamera data)
		{
			// Lock on LockObject for thread safety
			lock (this.LockObject)
			{
				// Logging reads data.OID first, so a null contract throws here, before any state
				// has changed.
				Logger.DoLog("Loading StaticCamera with OID: {0}", data.OID);

				// Do not reload if we are already loaded
				if (this.IsLoaded && this.IsResourceObject)
				{
					// A resource object that is already loaded keeps its values; newer contract
					// data is ignored until IsLoaded is cleared.
					return;
				}

				// We are loading, so set loaded to false
				this.IsLoaded = false;

				// Do not return data for temp client created objects with negative oids
				if (data.OID < 0)
				{
					// SessionInstance.MapOids doesn't know anything about this object so we
					// need to make sure data has a -1 oid so we send it back to the server to be saved in the database
					if (this.SessionInstance.MapOids.ContainsKey(data.OID))
					{
						// A temporary negative OID is swapped for its mapped OID when the session
						// has one; an unmapped negative OID stays as it is and is passed on to
						// SetOid.
						data.OID = this.SessionInstance.MapOids[data.OID];
					}
				}

				this.SetOid(data.OID);
				this._fieldAngle = data.Angle;
				this._fieldOffsetX = data.OffsetX;
				this._fieldOffsetY = data.OffsetY;
				this._fieldOffsetZ = data.OffsetZ;
				this._fieldSubID = data.SubID;

				// Base fields load after this class's own fields and still inside the lock, so
				// readers never see a half-loaded object.
				base.LoadData(data);

				// Add the loaded object to the resource object cache so we can do association lookups
				this.SetAsResourceObject();
				// Registering under this.OID depends on SetOid having already run with the mapped
				// value.
				this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);

				// Initialize the type coupler
				this._fieldTypeId.SetOID(data.Type, this.SessionInstance);

				// Load navigation
				this._fieldType = null;

				// Any exception before this line leaves IsLoaded false, so a later LoadData call
				// will try the load again.
				this.IsLoaded = true;
			}
		}

		/// <summary>
		/// Does nothing on purpose: a static camera's values change only through LoadData.
		/// </summary>
		public override void Reload()
		{
		}

		/// <summary>
		/// Local storage for <see cref="Type"/>
		/// </summary>
		private CameraType _fieldType = null;

		/// <summary>
		/// Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).
		/// </summary>
		[Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		public CameraType Type
		{
			get
			{
				// Return cached local navigation field
				if (this._fieldType != null)
				{
					// Returns the cached navigation object; LoadData clears it so the coupler is
					// resolved again.
					return this._fieldType;
				}

				// Try to Get or Create if the couple IsLinked
				if (this._fieldTypeId.IsLoaded)
				{
					// When the coupler is not loaded the result stays null, and the next read
					// tries to resolve it again.
					this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CameraType>(this.SessionInstance, this._fieldTypeId);
				}

				return this._fieldType;
			}
		}

		/// <summary>
		/// Angle as expressed in radians for offset purposes. Default: 0.0Different objects have different max/min values.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Angle as expressed in radians for offset purposes. Default: 0.0Different objects have different max/min values.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Angle
		{
			get { return this._fieldAngle; }
		}

		/// <summary>
		/// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetX
		{
			get { return this._fieldOffsetX; }
		}

		/// <summary>
		/// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetY
		{
			get { return this._fieldOffsetY; }
		}

		/// <summary>
		/// Offset Z vector relative to the parent object.  Default: 0.0 mm
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Offset Z vector relative to the parent object.  Default: 0.0 mm")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZ
		{
			get { return this._fieldOffsetZ; }
		}

		/// <summary>
		/// For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int SubID
		{
			get { return this._fieldSubID; }
		}

		/// <summary>
		/// Returns the  offset relative to camera
		/// </summary>
		/// <param name="pdX"> X Offset Return Value.</param>
		/// <param name="pdY"> Y Offset Return Value.</param>
		/// <param name="pdZ"> Z Offset Return Value.</param>
		public void GetOffset(out double pdX, out double pdY, out double pdZ)
		{
			try
			{
				var returnVal_pdX = default(double);
				var returnVal_pdY = default(double);
				var returnVal_pdZ = default(double);

				pdX = default(double);
				pdY = default(double);
				pdZ = default(double);
				using (var transactionScope = new TransactionScope(this.SessionInstance))
				{
					// HandleCommunicationError and ForceCheckAlive both take i by ref and may move
					// it, which changes how many attempts are left.
					for (var i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
							{
								// While the service is marked down, this pass only checks whether
								// it is alive and makes no call.
								ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
							}
							else
							{
								this.GetChannel().GetOffset(this.OID, this.ParentId, this.ServerObjectId, ref returnVal_pdX,
									ref returnVal_pdY,
									ref returnVal_pdZ);
								// A successful call marks the service alive again, so later calls
								// skip the alive check.
								this.SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						// Timeout
						catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref i, exception, this.SessionInstance); }
						// Service not available
						catch (System.Net.Sockets.SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref i, exception, this.SessionInstance); }
					}

					// If every retry fails without throwing, the outputs stay 0,0,0 and the
					// transaction is still committed.
					pdX = returnVal_pdX;
					pdY = returnVal_pdY;
					pdZ = returnVal_pdZ;
					transactionScope.Commit();
				}
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticCamera.GetOffset(): Got exception!", Logger.LogLevel.Error, ex);
				// The exception is logged and then rethrown unchanged; any out values already set
				// before the failure are left as they were.
				throw;
			}
		}

		/// <summary>
		/// Gets WCF channel for this object type
		/// </summary>
		/// <returns>The Data service for this object</returns>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticCamera GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticCamera>(
				"IStaticCamera",
				this.SessionInstance);
		}

		#region IProxy Member

		/// <summary>
		/// Gets WCF channel as an object for this object type
		/// </summary>
		/// <returns>The Data service subclass for this data stream as an object</returns>
		object IProxy.GetProxy()
		{
			return this.GetChannel();
		}

		#endregion

		#region InternalIObject Methods

		/// <summary>
		/// Search for objects in this object
		/// </summary>
		/// <param name="nOid">Object Id to find</param>
		/// <returns>An object else null</returns>
		public override IObject FindObject(int nOid)
		{
			IObject retValue = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog(
					"Starting StaticCamera[{1}]:FindObject({0})",
					nOid, this.OID);
			}

			try
			{
				retValue = this.InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticCamera.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (retValue != null)
				{
					Logger.DoLog(
						"StaticCamera[{2}].FindObject({0}) found object type: {1}",
						nOid,
						retValue.GetType().Name,
						this.OID);
				}
				else
				{
					Logger.DoLog(
						"StaticCamera[{1}].FindObject({0}) did not find Object",
						nOid, this.OID);
				}
			}

			return retValue;
		}

		/// <summary>
		/// Search for objects in this object and its child objects
		/// </summary>
		/// <param name="nOid">Object Id to find</param>
		/// <returns>An object else null</returns>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject retValue = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog(
					"Starting StaticCamera[{1}]:FindObjectDeep({0})",
					nOid, this.OID);
			}

			try
			{
				retValue = this.InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticCamera.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (retValue != null)
				{
					Logger.DoLog(
						"StaticCamera[{2}].FindObjectDeep({0}) found object type: {1}",
						nOid,
						retValue.GetType().Name,
						this.OID);
				}
				else
				{
					Logger.DoLog(
					"StaticCamera[{1}].FindObjectDeep({0}) did not find Object",
					nOid, this.OID);
				}
			}

			return retValue;
		}

		/// <summary>
		/// Searches down the hierarchy and finds objects that are loaded or not loaded (does not work like AddToServerObjectCache)
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Only get loaded objects</param>
		/// <param name="nHierarchyLevel">Hierarchy level we are searching at</param>
		/// <param name="dictServerObjects">Search results with an object (<see cref="ServerObjectBase"/>) and hierarchy level (int) we find it at</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{

			if (dictServerObjects == null)
			{
				// Checked before the try block so that the finally block can safely read
				// dictServerObjects.Count.
				throw new ArgumentNullException("dictServerObjects");
			}

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog(
					"Starting StaticCamera[{2}]:GetChildServerObjects({0},{1})",
					bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			}

			try
			{
				this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticCamera.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// Logs the dictionary size including entries added by callers earlier, not only
				// the ones added by this object.
				Logger.DoLog(
					"StaticCamera[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
					bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Adds children sub objects to the array list
		/// e.g., Piece.AddChildSubObjects(List<ISubObject>) calls
		/// PadDevice.AddChildSubObjects(List<ISubObject>), which calls
		/// BaseClasses.Device.AddChildSubObjects(List<ISubObject>) which adds its child
		/// These would only be sub objects
		/// </summary>
		/// <param name="childObjects">Array of ISubObject</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
			{
				throw new ArgumentNullException("childObjects");
			}

			try
			{
				this.InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticCamera.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Search for objects in this object and its child objects based on server objects
		/// </summary>
		/// <param name="nServerObjectId">Object Id to find</param>
		/// <returns>An object else null</returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject retValue = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog(
					"Starting StaticCamera[{1}]:FindServerObject({0})",
					nServerObjectId, this.OID);
			}

			try
			{
				retValue = this.InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticCamera.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (retValue != null)
				{
					Logger.DoLog(
						"StaticCamera[{2}].FindServerObject({0}) found object type: {1}",
						nServerObjectId,
						retValue.GetType().Name,
						this.OID);
				}
				else
				{
					Logger.DoLog(
						"StaticCamera[{1}].FindServerObject({0}) did not find Object",
						nServerObjectId,
						this.OID);
				}
			}

			return retValue;
		}

		/// <summary>
		/// Searches up the hierarchy and determines if this object is pointing to another object
		/// </summary>
		/// <param name="nOid">Object Id to check if we point to this</param>
		/// <returns>True if it is being referenced else false</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			var retValue = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticCamera[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}

			try
			{
				retValue = this.InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticCamera.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("StaticCamera[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retValue, this.OID);
			}

			return retValue;
		}

		#endregion

		#region Undo Method

		/// <summary>
		/// Undo event - Used to undo volatile fields that were changed through coding (e.g., field = "newValue";)
		/// </summary>
		/// <param name="operation">Operation to undo</param>
		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property in the operation is used; any further entries are ignored.
			UndoProperty undoProperty = operation[0];
			var propId = undoProperty.Id;
			object newValue = undoProperty.Value;
			// The custom hook may replace the value, and the result is written back into the
			// operation.
			newValue = this.OnCustomUndo(propId, newValue);
			undoProperty.Value = newValue;
		}

		#endregion
	}
}
