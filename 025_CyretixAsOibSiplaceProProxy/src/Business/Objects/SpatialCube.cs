namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    #region Using Directives
    using System;
	using System.Collections.Generic;
	using Cyretix.As.Oib.Common.Proxy.Logging; // logging
    #endregion

  	/// <summary>
    ///    This class is used to describe the working area of Assembly Machine.
    ///    For some objects of the Assembly Machine model - ConveyerLane and StaticAttachableHead -
    ///    this area is limited. The ConveyerLane might not be able to move the carrier outside this area.
    ///    The StaticyAttachableHead might not be able to reach outside this area.
    /// </summary>
    [Serializable]
public sealed class SpatialCube : Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, Proxy.Architecture.Interfaces.IProxy, Proxy.Architecture.Interfaces.IUndo
    {
		/// <summary>
		/// Called during the Deserialization of this instance of SpatialCube.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
			// Deserialized instances have no session of their own, so they attach to the session
			// that is doing the deserialization. This must happen before the cache check below
			// reads _session.
			SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects go into the static cache. This matches the registration
			// LoadData does after SetAsResourceObject.
			if( (_session != null) && (IsResourceObject) ){
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, once the session and cache entry exist.
			SetParentsAfterDeserialization();
		}
		
		#region Private Fields

		/// <summary>
		/// All six values default to 0.0. They stay 0.0 for an instance built with only a parent
		/// and an association id, because that path never calls LoadData.
		/// </summary>
		private double _fieldDeltaX = 0.0;
		private double _fieldDeltaY = 0.0;
		private double _fieldDeltaZ = 0.0;
		private double _fieldCornerX = 0.0;
		private double _fieldCornerY = 0.0;
		private double _fieldCornerZ = 0.0;
		#endregion

		#region ctor/dtor

        /// <summary>
        /// Constructor for deserialization
        /// </summary>
		internal SpatialCube() {
		}

		internal SpatialCube(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube data, Architecture.Interfaces.IObject parent, Architecture.Objects.Session session)
			: base(session) {

			// The parent is set before LoadData so that base.LoadData and the cache registration
			// see a connected object.
			SetParent(parent, false);

			LoadData(data);

            // Registration with the parent's sub-object cache comes last, after the OID is known
            // from the data.
            AddToServerObjectSubObjectCache(parent);
		}

		internal SpatialCube(Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Architecture.Objects.Session session)
			: base(session) {

            SetParent(parent, false);

			// This path loads no data yet is marked loaded. The cube then reports zero corner and
			// size until LoadData runs. Because IsLoaded is already true, a later LoadData returns
			// early once the object is a resource object.
			_aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
		}

		internal SpatialCube(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube data, Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Architecture.Objects.Session session)
			: base(session) {

			SetParent(parent, false);

			LoadData(data);
			// The association id is set after LoadData. LoadData never reads _aid, so the order
			// only matters if that changes.
			_aid = aid;

            AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		#region data transfer

		/// <summary>
		/// Data of any other contract type is ignored silently. The object keeps its current values
		/// and load state.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data) {

			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube temp = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube;

			if (temp != null) {
				LoadData(temp);
			}
		}

		/// <summary>
		/// The whole load runs under LockObject, so concurrent loads of the same instance are
		/// serialized. A null data argument throws at the log call, before the lock body changes
		/// any state.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube data) {

			lock (LockObject) {
                Logger.DoLog("Loading SpatialCube with OID: {0}", data.OID);
				// A resource object that is already loaded is never overwritten. Fresh server data
				// for it is dropped, and the registration below is not repeated.
				if (IsLoaded && IsResourceObject) return; // already loaded, nothing to do.

				// IsLoaded stays false for the rest of the load. If a step below throws, the
				// object is left marked as not loaded.
				IsLoaded = false;

				// check to see if the Oid exists in the maporids!
				if (data.OID < 0) {
					// Negative OIDs are temporary client-side ids. When the session has a mapping
					// to a real id, the mapping is applied to the incoming data object itself, so
					// the caller's data also changes. An unmapped negative OID is kept as is.
					if (SessionInstance.MapOids.ContainsKey(data.OID)) {
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				
				// The OID is set before base.LoadData and before the cache registration, because
				// both use the final, possibly remapped, id.
				SetOid(data.OID);
				_fieldDeltaX = data.DeltaX;
				_fieldDeltaY = data.DeltaY;
				_fieldDeltaZ = data.DeltaZ;
				_fieldCornerX = data.CornerX;
				_fieldCornerY = data.CornerY;
				_fieldCornerZ = data.CornerZ;

				base.LoadData(data);
				// The object must be marked as a resource before it is cached. The early-return
				// check above and OnDeserialization both depend on that flag.
				SetAsResourceObject();

                // Registration happens on every full load. A second load with the same OID after a
                // failed earlier one registers again under that id.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                // This is set only after every field and the cache entry are in place, so a true
                // IsLoaded means a complete object.
                IsLoaded = true;
            }
		}

		#endregion

		/// <summary>
		/// Loads all properties of this instance from the server.
		/// </summary>
		public override void Reload() {
		}

		#region IProperties
		

		/// <summary>
		///	Read only.
		/// X dimension of a vector that traverses the entire ISpatialCube area
		/// from the bottom front left corner (origin) to the top back right
		/// corner.  Useful for determining if a particular head could reach a
		/// particular point.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Proxy.Architecture.Attributes.Documentation("Read only.  X dimension of a vector that traverses the entire ISpatialCube area from the bottom front left corner (origin) to the top back right corner.  Useful for determining if a particular head could reach a particular point.")]
		[Proxy.Architecture.Attributes.Model(true)]
		[Proxy.Architecture.Attributes.PropertyStereoType(Proxy.Architecture.Types.PropertyType.Primitive)]
		public Double DeltaX {
			get {
				return _fieldDeltaX;
			}
		}

		/// <summary>
		///	Read only.
		/// Y dimension of a vector that traverses the entire ISpatialCube area
		/// from the bottom front left corner (origin) to the top back right
		/// corner.  Useful for determining if a particular head could reach a
		/// particular point.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Proxy.Architecture.Attributes.Documentation("Read only.  Y dimension of a vector that traverses the entire ISpatialCube area from the bottom front left corner (origin) to the top back right corner.  Useful for determining if a particular head could reach a particular point.")]
		[Proxy.Architecture.Attributes.Model(true)]
		[Proxy.Architecture.Attributes.PropertyStereoType(Proxy.Architecture.Types.PropertyType.Primitive)]
		public Double DeltaY {
			get {
				return _fieldDeltaY;
			}
		}

		/// <summary>
		///	Read only.
		/// Z dimension of a vector that traverses the entire ISpatialCube area
		/// from the bottom front left corner (origin) to the top back right
		/// corner.  Useful for determining if a particular head could reach a
		/// particular point.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Proxy.Architecture.Attributes.Documentation("Read only.  Z dimension of a vector that traverses the entire ISpatialCube area from the bottom front left corner (origin) to the top back right corner.  Useful for determining if a particular head could reach a particular point.")]
		[Proxy.Architecture.Attributes.Model(true)]
		[Proxy.Architecture.Attributes.PropertyStereoType(Proxy.Architecture.Types.PropertyType.Primitive)]
		public Double DeltaZ {
			get {
				return _fieldDeltaZ;
			}
		}

		/// <summary>
		///	Read only.
		/// Describes the X coordinate of the origin of an ISpatialCube object, a
		/// three-dimensional area useful for describing the working area of
		/// IConveyerLane or IStaticAttachableHead, relative to a
		/// station's origin.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Proxy.Architecture.Attributes.Documentation("Read only.  Describes the X coordinate of the origin of an ISpatialCube object, a three-dimensional area useful for describing the working area of IConveyerLane or IStaticAttachableHead, relative to a station's origin.")]
		[Proxy.Architecture.Attributes.Model(true)]
		[Proxy.Architecture.Attributes.PropertyStereoType(Proxy.Architecture.Types.PropertyType.Primitive)]
		public Double CornerX {
			get {
				return _fieldCornerX;
			}
		}

		/// <summary>
		///	Read only.
		/// Describes the Y coordinate of the origin of an ISpatialCube object, a
		/// three-dimensional area useful for describing the working area of
		/// IConveyerLane or IStaticAttachableHead, relative to a
		/// station's origin.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Proxy.Architecture.Attributes.Documentation("Read only.  Describes the Y coordinate of the origin of an ISpatialCube object, a three-dimensional area useful for describing the working area of IConveyerLane or IStaticAttachableHead, relative to a station's origin.")]
		[Proxy.Architecture.Attributes.Model(true)]
		[Proxy.Architecture.Attributes.PropertyStereoType(Proxy.Architecture.Types.PropertyType.Primitive)]
		public Double CornerY {
			get {
				return _fieldCornerY;
			}
		}

		/// <summary>
		///	Read only.
		/// Describes the Z coordinate of the origin of an ISpatialCube object, a
		/// three-dimensional area useful for describing the working area of
		/// IConveyerLane or IStaticAttachableHead, relative to a
		/// station's origin.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Proxy.Architecture.Attributes.Documentation("Read only.  Describes the Z coordinate of the origin of an ISpatialCube object, a three-dimensional area useful for describing the working area of IConveyerLane or IStaticAttachableHead, relative to a station's origin.")]
		[Proxy.Architecture.Attributes.Model(true)]
		[Proxy.Architecture.Attributes.PropertyStereoType(Proxy.Architecture.Types.PropertyType.Primitive)]
		public Double CornerZ {
			get {
				return _fieldCornerZ;
			}
		}
		#endregion



		#region IMethods

		/// <summary>
		///	Read only.
		/// </summary>
		public void GetDelta(out double pdX, out double pdY, out double pdZ) {

			try {
				// The server call writes into locals, not the out parameters. The out parameters
				// are assigned only after the retry loop, which keeps them at 0 while attempts are
				// failing.
				double tempX = 0; double tempY = 0; double tempZ = 0;
				// These are assigned up front so every out parameter is definitely assigned on any
				// return path.
				pdX = 0; pdY = 0; pdZ = 0;

				using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
					// ForceCheckAlive and HandleCommunicationError receive the loop counter by
					// reference and can change how many attempts remain. If no attempt succeeds
					// without throwing, the loop ends and the results stay 0.
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
						try {
							// While the service is marked down and the session is not
							// initializing, an attempt only probes liveness and makes no call.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else {
								GetChannel().GetDelta(OID, ParentId, ServerObjectId, out tempX, out tempY, out tempZ);
								// A successful call marks the service alive again, so later calls
								// skip the liveness probe.
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex) {
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						} catch (System.Net.Sockets.SocketException ex1) {
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
						}
					}

					// These values come from the server. They are not copied into the cached
					// fields behind DeltaX, DeltaY and DeltaZ.
					pdX = tempX;
					pdY = tempY;
					pdZ = tempZ;
					
					// The scope commits even when all attempts were used up and the results are
					// still 0.
					scope.Commit();
				}
			} catch (Exception ex) {
				Logger.DoLog("SpatialCube.GetDelta(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		///	Read only.
		/// </summary>
		public void GetCorner(out double pdX, out double pdY, out double pdZ) {

			try {
				// Same pattern as GetDelta: the call fills locals, and the out parameters are
				// written once after the loop.
				double tempX = 0; double tempY = 0; double tempZ = 0;
				pdX = 0; pdY = 0; pdZ = 0;

				using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
					// The counter is passed by reference to the helpers, which decide how many
					// attempts remain. A run with no successful call returns zeros.
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
						try {
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else {
								GetChannel().GetCorner(OID, ParentId, ServerObjectId, out tempX, out tempY, out tempZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex) {
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						} catch (System.Net.Sockets.SocketException ex1) {
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
						}
					}

					// Server values are returned only and do not update CornerX, CornerY or
					// CornerZ.
					pdX = tempX;
					pdY = tempY;
					pdZ = tempZ;
					
					scope.Commit();
				}
			} catch (Exception ex) {
				Logger.DoLog("SpatialCube.GetCorner(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		///	Read only.
		/// </summary>
		public void GetCube(out double pdCornerX, out double pdCornerY, out double pdCornerZ, out double pdDeltaX, out double pdDeltaY, out double pdDeltaZ) {

			try {
				// A single round trip returns the corner and the size together, so the six values
				// come from the same server state. Separate GetCorner and GetDelta calls give no
				// such guarantee.
				double tempCornerX = 0; double tempCornerY = 0; double tempCornerZ = 0;
				double tempDeltaX = 0; double tempDeltaY = 0; double tempDeltaZ = 0;
				pdCornerX = 0; pdCornerY = 0; pdCornerZ = 0;
				pdDeltaX = 0; pdDeltaY = 0; pdDeltaZ = 0;

				using (Architecture.Objects.TransactionScope scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
					// The retry rules are the same as in GetDelta. Success sets IsServiceAlive and
					// ends the loop.
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++) {
						try {
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else {
								GetChannel().GetCube(OID, ParentId, ServerObjectId, out tempCornerX, out tempCornerY, out tempCornerZ, out tempDeltaX, out tempDeltaY, out tempDeltaZ);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex) {
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						} catch (System.Net.Sockets.SocketException ex1) {
							Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, ex1, SessionInstance);
						}
					}

					// The corner outputs come first and the size outputs second, matching the
					// parameter order of the server call.
					pdCornerX = tempCornerX;
					pdCornerY = tempCornerY;
					pdCornerZ = tempCornerZ;
					pdDeltaX = tempDeltaX;
					pdDeltaY = tempDeltaY;
					pdDeltaZ = tempDeltaZ;
					
					scope.Commit();
				}
			} catch (Exception ex) {
				Logger.DoLog("SpatialCube.GetCube(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#region Private GetChannel
		// This method will return the reliable channel from the Session's ClientObjectCache,
		// given the ObjectId and session pointer. If it has not been cached, it will then set the Proxy from the ChannelPool, insert into the cache and return
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ISpatialCube GetChannel() {
			// The channel is looked up by the contract name "ISpatialCube" for this session on
			// each call, not stored on the instance.
			return Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ISpatialCube>("ISpatialCube", this.SessionInstance);
		}
		#endregion
		#region IProxy Members
		object Proxy.Architecture.Interfaces.IProxy.GetProxy() {
			return GetChannel();
		}

		#endregion

        #region FindObject
        /// <summary>
        /// This method will Recursively find the object with the nOid oid from the current point in the object model.
        /// </summary>
        /// <param name="nOid">The OID of the object we are looking for.</param>
        /// <returns>The object with the matching OID if it is found, null otherwise.</returns>
        public override Architecture.Interfaces.IObject FindObject(int nOid) {
            Architecture.Interfaces.IObject returnObject = null;

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting SpatialCube[{1}]:FindObject({0})", nOid, this.OID);
            }

			try {
				returnObject = InternalFindObject(nOid);
			}
            catch (Exception ex) {
				Logger.DoLog("SpatialCube.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally {
                if (returnObject != null) {
                    // The result is logged at the default level on every call, even when debug
                    // logging is off. Only the start message depends on IsDebugEnabled.
                    Logger.DoLog("SpatialCube[{2}].FindObject({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("SpatialCube[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return returnObject;
        }
        #endregion

        #region FindObjectDeep
        /// <summary>
        /// This method will Recursively find the object with the nOid oid from the current point and all the way down the hierarchy in the object model.
        /// </summary>
        /// <param name="nOid">The OID of the object we are looking for.</param>
        /// <returns>The object with the matching OID if it is found, null otherwise.</returns>
        public override Architecture.Interfaces.IObject FindObjectDeep(int nOid) {
            Architecture.Interfaces.IObject returnObject = null;

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting SpatialCube[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }

			try {
                returnObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("SpatialCube.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally {
                if (returnObject != null) {
                    Logger.DoLog("SpatialCube[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("SpatialCube[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return returnObject;
        }
        #endregion

        #region GetChildServerObjects
        /// <summary>
        /// This method will add the ServerObjects that are a child of this one to the supplied dictionary.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects) {

            // The null check sits outside the try, so this exception is thrown without the error
            // log entry. It also keeps the finally block from reading Count on null.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting SpatialCube[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("SpatialCube.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
            finally {
                // The count logged is the total in the dictionary, including entries the caller
                // added before this call.
                Logger.DoLog("SpatialCube[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

		public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects) {

			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try {
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("SpatialCube.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
        }
        #endregion

        #region FindServerObject
        /// <summary>
        /// This method will Recursively find the ServerObject with the supplied ServerObjectid from the current point in the hierarchy of the object model.
        /// </summary>
        /// <param name="nServerObjectId">The ServerObjectid of the object we are looking for.</param>
        /// <returns>The ServerObject with the matching Serverobject id if it is found, null otherwise.</returns>
        public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId) {
            Architecture.Interfaces.IObject returnObject = null;

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting SpatialCube[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }

			try {
                returnObject = InternalFindServerObject(nServerObjectId);
			}
            catch (Exception ex) {
				Logger.DoLog("SpatialCube.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally {
                if (returnObject != null) {
                    Logger.DoLog("SpatialCube[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnObject.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("SpatialCube[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return returnObject;
        }
        #endregion

		/// <summary>
		/// The cube counts as referenced when its own OID matches. Otherwise the answer comes from
		/// the base hierarchy search.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid) {
			bool res = false;

			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting SpatialCube[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}

			try {
                res = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("SpatialCube.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally {
                Logger.DoLog("SpatialCube[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, res, OID);
			}

			return res;
		}
		#region IUndo Members

		void Proxy.Architecture.Interfaces.IUndo.Undo(Architecture.Rollback.UndoOperation operation) {
			// Only the first property of the operation is undone. Any further entries are ignored
			// here.
			Architecture.Rollback.UndoProperty up = operation[0];
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId id = up.Id;
			object value = up.Value;
			// There are no cube-specific properties, so every id goes to the base handler. The
			// value it returns replaces the stored undo value.
			switch (id) {
				default:
					value = base.OnCustomUndo(id, value);
					break;
			}

			up.Value = value;
		}

		#endregion

		#region Internal FindObject
        /// <summary>
        /// This method will Recursively find the object with the nOid oid from the current point in the object model.
        /// </summary>
        /// <param name="nOid">The OID of the object we are looking for.</param>
        /// <returns>The object with the matching OID if it is found, null otherwise.</returns>
        public override Architecture.Interfaces.IObject InternalFindObject(int nOid) {
			try {
				// The cube's own OID is checked before the base search, so the cube itself is
				// found without descending.
				if (OID == nOid) {
					return this;
				}

				Architecture.Interfaces.IObject returnObject = null;

				returnObject = OnInternalFindObject(nOid);

				return returnObject;
			}
			catch (Exception ex) {
				Logger.DoLog("SpatialCube.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
        }
        #endregion

        #region Internal FindObjectDeep
        /// <summary>
        /// This method will Recursively find the object with the nOid oid from the current point in the object model.
        /// </summary>
        /// <param name="nOid">The OID of the object we are looking for.</param>
        /// <returns>The object with the matching OID if it is found, null otherwise.</returns>
        public override Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid) {

			try {
				Architecture.Interfaces.IObject returnObject = null;

				// check this first so higher level sessions will cache it first
				if (OID == nOid) {
					return this;
				}

				returnObject = OnInternalFindObjectDeep(nOid);

				return returnObject;
			}
			catch (Exception ex) {
				Logger.DoLog("SpatialCube.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

        #region Internal FindServerObject
        /// <summary>
        /// This method will Recursively find the ServerObject with the supplied ServerObjectid from the current point in the hierarchy of the object model.
        /// </summary>
        /// <param name="nServerObjectId">The ServerObjectid of the object we are looking for.</param>
        /// <returns>The ServerObject with the matching Serverobject id if it is found, null otherwise.</returns>
        public override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId) {
			try {
				Architecture.Interfaces.IObject returnObject = null;
				
				// There is no self-check here, unlike InternalFindObject, so a lookup by server
				// object id never returns this cube itself.
				returnObject = OnInternalFindServerObject(nServerObjectId);

				return returnObject;
			}
			catch (Exception ex) {
				Logger.DoLog("SpatialCube.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
        }
        #endregion


        #region InternalGetChildServerObjects
        /// <summary>
        /// The cube has no child server objects, so the dictionary is left unchanged.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects) {
        }
        #endregion

		/// <summary>
		/// The cube has no sub-objects, so the list is left unchanged.
		/// </summary>
		public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects) {
		}

		public override bool InternalIsReferencedInHierarchy(int nOid) {
			try {

				// check this first so higher level sessions will cache it first
				if (OID == nOid) {
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			} catch (Exception ex) {
				Logger.DoLog("SpatialCube.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
    }
}
