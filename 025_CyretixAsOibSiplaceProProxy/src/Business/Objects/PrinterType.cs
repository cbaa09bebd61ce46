using Cyretix.As.Oib.SiplacePro.Types;
#pragma warning disable CS1591, CS1584, CS1711, CS1572, CS1581, CS1580
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using System.ServiceModel;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using System.ServiceModel.Description;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.Common.Proxy;
    using System.ComponentModel.Design;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
    
    
    // ReSharper disable UseNameofExpression
        
	/// <summary>
	/// PrinterType Class wraps the ISIPLACEProX Service contract.
	/// </summary>
	[Serializable]
    public sealed class PrinterType : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.StaticObjectBase, IDeserializationCallback, IProxy, IUndo {

		void IDeserializationCallback.OnDeserialization(object sender) {
			// Deserialization has no constructor-supplied session, so the session that is
			// initializing deserialization is attached first. Caching and parent links depend on
			// it.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects go into the static object cache. Without a session, caching is
			// skipped but parents are still restored.
			if (_session != null && IsResourceObject) {
				_session.ObjectCache.AddStaticObject(OID, this);
			}
			SetParentsAfterDeserialization();
		}
		
		private double _fieldSizeX = 0.0;
		private double _fieldSizeY = 0.0;
		private double _fieldSizeZ = 0.0;
		private double _fieldOffsetZeroPointX = 0.0;
		private double _fieldOffsetZeroPointY = 0.0;
		private double _fieldOffsetZeroPointZ = 0.0;
		private DictionaryProxy<int, Point3d> _fieldDrawPoints;
		private string _fieldDefaultSoftwareVersion;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public PrinterType() {
			// The public constructor has no server data. Marking it loaded means a later LoadData
			// into it is skipped once it becomes a resource object.
			IsLoaded = true;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		internal PrinterType(int nOid, Session session) : base(session) {
			// Loading by OID goes to the server with retries. On a non-communication error,
			// construction fails with that exception.
			Load(nOid);
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		internal PrinterType(string strPath, Session session) : base(session) {
			Load(strPath);
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		internal PrinterType(SiplacePro.Contracts.Data.Business.Objects.PrinterType data, Session session) : base(session) {
			LoadData(data);
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		internal PrinterType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session) {
			// The cast throws InvalidCastException when data is not a PrinterType contract.
			LoadData((SiplacePro.Contracts.Data.Business.Objects.PrinterType)data);
		}
		
		/// <summary>
		/// Load the object based on a unique Object ID.
		/// </summary>
		private void Load(int nOid) {
			var nAttempts = 0;
			while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
				try {
					// When the service is known to be down and the session is not initializing,
					// the channel is re-checked instead of calling it. ForceCheckAlive takes the
					// attempt counter by reference, so these checks count against the retry limit.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// Execute the CheckAlive to reestablish communication with the proper endpoint.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
						// Retries the load against the channel that the alive check may have
						// re-established.
						continue;
					}

					LoadData(this.GetChannel().LoadNi(nOid));
					// A successful call marks the service alive again, so later calls skip the
					// alive check.
					SessionInstance.IsServiceAlive = true;
					break;
				} catch (CommunicationException ex) {
					// Communication and socket errors are retried. The helper advances nAttempts,
					// which bounds the loop by MaxNumberOfRetryAttempts.
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, ex, SessionInstance);
				} catch (System.Net.Sockets.SocketException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, ex, SessionInstance);
				} catch (Exception ex) {
					Logger.DoLog("PrinterType.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Load the object based on a read-only string path.
		/// </summary>
		private void Load(string strPath) {
			// Same retry scheme as loading by OID, except that no alive check runs before each
			// call.
			var nAttempts = 0;
			while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
				try {
					LoadData(GetChannel().LoadNi(strPath));
					SessionInstance.IsServiceAlive = true;
					break;
				} catch (CommunicationException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, ex, SessionInstance);
					continue;
				} catch (System.Net.Sockets.SocketException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, ex, SessionInstance);
					continue;
				} catch (Exception ex) {
					Logger.DoLog("PrinterType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Load the object data from an object instance.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
			// Data of any other contract type is ignored without an error.
			SiplacePro.Contracts.Data.Business.Objects.PrinterType objectData = data as SiplacePro.Contracts.Data.Business.Objects.PrinterType;
			if (objectData != null) {
				LoadData(objectData);
			}
		}
		
		/// <summary>
		/// Load the object data from a data contract instance.
		/// </summary>
		internal void LoadData(SiplacePro.Contracts.Data.Business.Objects.PrinterType data) {
			lock (LockObject) {
				Logger.DoLog("Loading PrinterType with OID: {0}", data.OID);
				// A resource object that is already loaded is never overwritten, so Reload and a
				// repeated LoadData leave its cached values as they are.
				if (IsLoaded && IsResourceObject) {return;}
				// IsLoaded stays false until the very end, so an exception part-way through leaves
				// the object marked as not loaded.
				IsLoaded = false;
				// A negative OID is one the server has mapped to a permanent OID in this session.
				// If that mapping is known, it is written back into the incoming data, so the
				// cache and the base class see the permanent OID.
				if (data.OID < 0) {
					if (SessionInstance.MapOids.ContainsKey(data.OID)) {
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// The OID is set before the cache registration further down, because the cache is
				// keyed by OID.
				SetOid(data.OID);
				_fieldSizeX = data.SizeX;
				_fieldSizeY = data.SizeY;
				_fieldSizeZ = data.SizeZ;
				_fieldOffsetZeroPointX = data.OffsetZeroPointX;
				_fieldOffsetZeroPointY = data.OffsetZeroPointY;
				_fieldOffsetZeroPointZ = data.OffsetZeroPointZ;
				_fieldDefaultSoftwareVersion = data.DefaultSoftwareVersion;
				// The base class loads the shared named-object fields from the same data before
				// the object is marked as a resource and cached.
				base.LoadData(data);
				SetAsResourceObject();
				// The object is cached before its draw points are built, so a lookup by this OID
				// during element creation finds this instance.
				SessionInstance.ObjectCache.AddNamedObject(OID, this);
				// The single false entry is the write-operation flag passed to the proxy
				// dictionary. Filling it from the server is done through AddInternal rather than
				// as a user write.
				var _initialWriteOperation = new List<bool>();
				_initialWriteOperation.Add(false);
				// The dictionary is always recreated, so after a load DrawPoints is never null,
				// even when the server sends none. Any earlier collection instance is dropped.
				_fieldDrawPoints = new DictionaryProxy<int, Point3d>(SessionInstance, this, false, _initialWriteOperation);
				// A null DrawPoints from the server leaves the new dictionary empty.
				if (data.DrawPoints != null) {
					foreach (var kvp in data.DrawPoints) {
						int key = kvp.Key;
						int keyAS = key;
						var dataElement = kvp.Value;
						// Each Point3d data element is wrapped in a client-side non-server object
						// owned by the draw-point dictionary.
						var mappedObject = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, dataElement, _fieldDrawPoints, false);
						// Keys are copied unchanged. The -1 is the position argument of
						// AddInternal.
						_fieldDrawPoints.AddInternal(keyAS, mappedObject, -1);
					}
				}
				// The object type is set after all fields and collections are filled, and the
				// completion hook runs last but one, so overrides see a fully populated object.
				UpdateObjectType(ObjectType.PrinterType);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		
		/// <summary>
		/// The Reload() API function reloads the entire object tree 
		/// from the SIPLACE database server.
		/// </summary>
		public override void Reload() {
			// Reload uses the same bounded retry loop as loading by OID, including the alive
			// check. For a resource object already loaded, the fresh data is fetched, but LoadData
			// keeps the cached values.
			var nAttempts = 0;
			while (nAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
				try {
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// Execute the CheckAlive to reestablish communication with the proper endpoint.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
						continue;
					}

					var data = GetChannel().LoadNi(OID);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				} catch (CommunicationException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, ex, SessionInstance);
				} catch (System.Net.Sockets.SocketException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttempts, ex, SessionInstance);
				} catch (Exception ex) {
					Logger.DoLog("PrinterType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		
		/// <summary>
		/// X dimension of an object (in mm's).
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("X dimension of an object (in mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double SizeX {
			 get {return _fieldSizeX;}
		}
		
		/// <summary>
		/// Y dimension (e.g., width) of an object (in mm's).
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Y dimension (e.g., width) of an object (in mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double SizeY {
			 get {return _fieldSizeY;}
		}
		
		/// <summary>
		/// Read only. Z dimensions (height) of an object.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Read only. Z dimensions (height) of an object.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double SizeZ {
			 get {return _fieldSizeZ;}
		}
		
		/// <summary>
		/// Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointX {
			 get {return _fieldOffsetZeroPointX;}
		}
		
		/// <summary>
		/// Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointY {
			 get {return _fieldOffsetZeroPointY;}
		}
		
		/// <summary>
		/// Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZeroPointZ {
			 get {return _fieldOffsetZeroPointZ;}
		}
		
		/// <summary>
		/// Read only.  Additional drawing points to display referenced object in SIPLACE Pro Desk.
		/// </summary>
		[Documentation("Read only.  Additional drawing points to display referenced object in SIPLACE Pro Desk.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<int, Point3d> DrawPoints {
			 get {return _fieldDrawPoints;}
		}
		
		[Model(true)]
		public string DefaultSoftwareVersion {
			 get {return _fieldDefaultSoftwareVersion;}
		}
		
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPrinterType GetChannel() {
			// The channel is looked up by contract name in the session on every call rather than
			// being stored, so a channel replaced after a reconnect is picked up.
			return SessionManager.GetChannel<SiplacePro.Contracts.Service.Business.Objects.IPrinterType>("IPrinterType", SessionInstance);
		}
		
		/// <summary>
		/// Exposes the raw service channel for callers that work against the contract directly.
		/// </summary>
		object IProxy.GetProxy() {
			return GetChannel();
		}
		
		/// <summary>
	 	/// This function searches for and returns an object with the given object id (OID). 
		/// </summary>
		/// <param name="nOid">OID of the object to be retrieved.</param>
		/// <returns>Returns the object with the given OID.</returns>
		public override IObject FindObject(int nOid) {
			// objFound stays null if the search throws, so the finally block then logs "did not
			// find" before the exception propagates.
			IObject objFound = null;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
			}
			try {
				objFound = InternalFindObject(nOid);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (objFound != null) {
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, this.ToString());
				}
			  	else {
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
			    }
			}
			return objFound;
		}
		
		/// <summary>
	 	/// This function searches for and returns an object with the given object id (OID),
	 	/// searching deep in the hierarchy.  This includes pseudo subobjects.
		/// </summary>
		/// <param name="nOid">OID of the object to be retrieved.</param>
		/// <returns>Returns the object with the given OID.</returns>
		public override IObject FindObjectDeep(int nOid) {
			IObject objFound = null;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
			}
			try {
				objFound = InternalFindObjectDeep(nOid);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (objFound != null) {
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, this.ToString());
				}
			  	else {
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
			    }
			}
			return objFound;
		}
		
		/// <summary>
	 	/// Recursively gets the child server objects of this and all child objects in the hierarchy.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Pass true only load objects that have already been loaded into the client cache or false to recursively request all objects from the server.</param>
		/// <param name="dictServerObjects">Dictionary to return the resultant ServerObjectDictionary. The key is the server object and the value is the hiearchy level relative to this object where 0 represents the immediate children. A negative number represents a parent above this object in the hierarchy. </param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
			// The null check comes before logging, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
			}
			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				// Count includes entries the caller put in before the call, not only those added
				// here.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
			}
		}
		
		/// <summary>
		/// Recursively gets the server objects by adding them to the childObjects List object.
		/// </summary>
	    /// <param name="childObjects">List object containing the child objects.</param>
	    public override void GetChildSubObjects(List<IObject> childObjects) {
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try {
				InternalGetChildSubObjects(childObjects);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		/// <summary>
	 	/// This function iterates through all server objects in the hierarchy looking for an object by it's object id.
		/// </summary>
		/// <param name="ServerObjectOid">The OID to search for.</param>
		/// <returns>The first object found that matches the OID passed.</returns>
		public override IObject FindServerObject(int nServerObjectId) {
			IObject objFound = null;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
			}
			try {
				objFound = InternalFindServerObject(nServerObjectId);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (objFound != null) {
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, this.ToString());
				}
			  	else {
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
			    }
			}
			return objFound;
		}
		
		/// <summary>
	 	/// This function determines if an object is referenced somewhere else in the same proxy instance's hierarchy.
		/// </summary>
		/// <param name="nOid">OID of the object to check for references.</param>
		/// <returns>Returns true if referenced, false if not.</returns>
		public override bool IsReferencedInHierarchy(int nOid) {
			bool blnReferenced = false;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
			}
			try {
				blnReferenced = InternalIsReferencedInHierarchy(nOid);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, blnReferenced, this.ToString());
			} 
			return blnReferenced;
		}
		
		/// <summary>
		/// Only the first property of the operation is undone. There are no settable properties
		/// here, so every id goes to the custom undo hook, whose result replaces the stored value.
		/// </summary>
		void IUndo.Undo(UndoOperation operation) {
			UndoProperty prop = operation[0];
			PropertyId id = prop.Id;
			object v = prop.Value;
			switch (id) {
				default:
					v = OnCustomUndo(id, v);
				break;
			}
			prop.Value = v;
		}
		
		/// <summary>
		/// Public internal overridable find function for internal use.
		/// </summary>
		/// <param name="nOid">OID to find.</param>
		/// <returns>IObject found.</returns>
		public override IObject InternalFindObject(int nOid) {
			try {
				// Matches this object first, then delegates to sub-objects. Draw points are not
				// searched here, only in the deep search.
				if (OID == nOid) {
					return this;
				}
				return InternalFindSubObject(nOid);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		/// <summary>
	 	/// This function searches for and returns an object with the given object id (OID),
	 	/// searching deep in the hierarchy.  This includes pseudo subobjects.
		/// </summary>
		/// <param name="nOid">OID of the object to be retrieved.</param>
		/// <returns>Returns the object with the given OID.</returns>
		public override IObject InternalFindObjectDeep(int nOid) {
			try {
				IObject objFound = null;
				if (OID == nOid) {
					return this;
				}
				// Draw-point elements are searched before the dictionary's own OID, so an element
				// with an equal OID wins. The custom hook is asked last.
				if (_fieldDrawPoints != null) {
					objFound = ((InternalIObject)_fieldDrawPoints).InternalFindObjectDeep(nOid);
					if (objFound != null) {
						return (objFound);
					}
					else if (_fieldDrawPoints.OID == nOid) {
						return _fieldDrawPoints;
					}
				}
				objFound = OnInternalFindObjectDeep(nOid);
				return objFound;
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		/// <summary>
	 	/// This function iterates through all server objects in the hierarchy looking for an object by it's object id.
		/// </summary>
		/// <param name="ServerObjectOid">The OID to search for.</param>
		/// <returns>The first object found that matches the OID passed.</returns>
		public override IObject InternalFindServerObject(int nServerObjectId) {
			try {
				IObject objFound = null;
				if (OID == nServerObjectId) {
					return this;
				}
				// Unlike the deep search, the dictionary's own OID is not compared here, only the
				// server objects inside it.
				if (_fieldDrawPoints != null) {
					objFound = ((InternalIObject)_fieldDrawPoints).InternalFindServerObject(nServerObjectId);
					if (objFound != null) {
						return (objFound);
					}
				}
				objFound = OnInternalFindServerObject(nServerObjectId);
				return objFound;
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		/// <summary>
	 	/// Recursively gets the child server objects of this and all child objects in the hierarchy.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Pass true only load objects that have already been loaded into the client cache or false to recursively request all objects from the server.</param>
		/// <param name="dictServerObjects">Dictionary to return the resultant ServerObjectDictionary. The key is the server object and the value is the hiearchy level relative to this object where 0 represents the immediate children. A negative number represents a parent above this object in the hierarchy. </param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
		}
		
		public override void InternalGetChildSubObjects(List<IObject> childObjects) {
		}
		
		/// <summary>
		/// True when this object, any draw-point element or the draw-point dictionary itself has
		/// the OID. Otherwise the custom hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid) {
			try {
				if (OID == nOid) {
					return true;
				}
				if (_fieldDrawPoints != null) {
					if (((InternalIObject)_fieldDrawPoints).InternalIsReferencedInHierarchy(nOid)) {
						return true;
					}
					else if (_fieldDrawPoints.OID == nOid) {
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			} catch (Exception ex) {
				Logger.DoLog("PrinterType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
	}
}
#pragma warning restore CS1591, CS1584, CS1711, CS1572, CS1581, CS1580
