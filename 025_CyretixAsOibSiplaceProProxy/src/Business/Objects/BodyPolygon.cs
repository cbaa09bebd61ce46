/*
 * Keeps a local copy of one body polygon in step with a remote service: its angle, color,
 * reflectivity, height and ordered list of polygon points. Construction either asks the service to
 * create the object or builds it from service data or a create notification, and service data goes
 * through LoadData, which fills the fields and registers the instance in the session's object
 * cache. Setters, list edits and geometry queries each call the IBodyPolygon channel, keyed by
 * OID, ParentId and ServerObjectId, in a retry loop whose counter ReliableChannelHelper advances.
 * Notifications from the service update the fields and list, and setters record prior values with
 * RollbackManager so IUndo.Undo can swap them back.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using ContractsData = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {

	/// <summary>
	/// The body polygon is a surface of a component body in a user-defined orientation.
	/// </summary>
	[Serializable]
	public sealed class BodyPolygon : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {

		/// <summary>
		/// Ordered point list. LoadData or the sub-object constructors create it, so it stays null
		/// until one of them runs. For non-resource objects its change events forward each edit to
		/// the service.
		/// </summary>
		private ListProxy<PolygonPoint> _fieldPolygonPoints;
		private Color _fieldColor;
		/// <summary>
		/// Stored in radians. AngleDegrees converts on the fly and keeps no field of its own.
		/// </summary>
		private double _fieldAngle = 0.0;
		/// <summary>
		/// Starts at -1, matching the DefaultValue and the lower end of the RangeValue on
		/// Reflectivity. LoadData overwrites it with the service's value.
		/// </summary>
		private int _fieldReflectivity = -1;
		/// <summary>
		/// Starts at 1.0, matching the DefaultValue on Height. LoadData overwrites it with the
		/// service's value.
		/// </summary>
		private double _fieldHeight = 1.0;

		/// <summary>
		/// Constructor (SPI internal use only)
		/// 
		/// Note: This constructor only works when connecting to one SPI adapter.
		/// 	Please use BodyPolygon(ProxyArch.Session session) if you are connecting
		///		to more than one adapter.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
			"Please use BodyPolygon(ProxyArch.Session session) if you are connecting " +
			"to more than one adapter.")]
		public BodyPolygon(double? dAngle, Color? objColor, int? nReflectivity, double? dHeight) {
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "" + "BodyPolygon(dAngle,objColor,nReflectivity,dHeight)");
			// The whole creation runs in one transaction scope. Commit is reached only when the
			// loop ends without an uncaught exception.
			using(TransactionScope scope = new TransactionScope(SessionInstance)) {
				// The loop header never increments nAttemptCounter. ForceCheckAlive and
				// HandleCommunicationError receive it by ref and are what move it toward
				// MaxNumberOfRetryAttempts. Only the successful path leaves through break.
				for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
					try {
						// When the service is marked dead and the session is not initializing, no
						// call is made. The helper checks liveness, may advance the counter, and
						// the loop starts over.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
							continue;
						}
						ContractsData.Business.Objects.BodyPolygon data;
						data = new ContractsData.Business.Objects.BodyPolygon();
						// Only arguments that have a value are copied into the data object. A null
						// argument leaves whatever the data object's own default is, so the
						// service decides that property.
						if(dAngle.HasValue) {
							data.Angle = dAngle.Value;
						}
						if(objColor.HasValue) {
							data.Color = objColor.Value;
						}
						if(nReflectivity.HasValue) {
							data.Reflectivity = nReflectivity.Value;
						}
						if(dHeight.HasValue) {
							data.Height = dHeight.Value;
						}
						// The service returns the created object's data, and LoadData adopts its
						// OID and values. The nullable arguments are therefore not read back
						// directly.
						LoadData(GetChannel().CreateWithInitialData(data));
						// A successful call marks the service alive again, so later calls skip the
						// liveness check.
						SessionInstance.IsServiceAlive = true;
						break;
					} catch(CommunicationException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
                    } catch(SocketException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
					}  catch(Exception exp) {
						Logger.DoLog("BodyPolygon(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dHeight): Got exception!", Logger.LogLevel.Error, exp);
						throw;
					} 
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Constructor (SPI internal use only)
		/// </summary>
		public BodyPolygon(double? dAngle, Color? objColor, int? nReflectivity, double? dHeight, Session session)
				: base(session) {
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "" + "BodyPolygon(dAngle,objColor,nReflectivity,dHeight)");
			// Same flow as the obsolete overload, but it uses the given session, so it works when
			// several adapters are connected.
			using(TransactionScope scope = new TransactionScope(SessionInstance))  {
				for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
					try {
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
							continue;
						}
						ContractsData.Business.Objects.BodyPolygon data;
						data = new ContractsData.Business.Objects.BodyPolygon();
						if(dAngle.HasValue) {
							data.Angle = dAngle.Value;
						}
						if(objColor.HasValue) {
							data.Color = objColor.Value;
						}
						if(nReflectivity.HasValue) {
							data.Reflectivity = nReflectivity.Value;
						}
						if(dHeight.HasValue) {
							data.Height = dHeight.Value;
						}
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
					} catch(CommunicationException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
					} catch(SocketException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
					} catch(Exception exp)  {
						Logger.DoLog("BodyPolygon(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dHeight, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exp);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Assign the angle of rotation (degrees)
		/// </summary>
		[Documentation("Assign the angle of rotation (degrees)")]
		[DefaultValue(0.0)]
		public double AngleDegrees {
			// The getter converts the stored radians on every read. The setter goes through Angle,
			// so a degree assignment costs one server call and one rollback entry, just like
			// setting Angle.
			get { return Globals.RADTODEG * Angle; } // return angle in degrees as opposite to default radian
			set { Angle = value * Globals.DEGTORAD; }
		}

		/// <summary>
		/// Called by SetCenter after its transaction commits. It reloads business rules, since
		/// centering can change values held by the service.
		/// </summary>
		private void OnSetCenterBusinessRuleCheck() {
			BusinessRuleReload();
		}

		/// <summary>
		/// Runs after binary deserialization. The object has no session yet, so it attaches the
		/// session set aside for deserialization before anything touches the cache.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender) {
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Resource objects are registered as static non-server entries under their OID, the
			// same cache LoadData uses for them, so lookups by OID find the deserialized instance.
			if(_session != null && IsResourceObject) {
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, once the session and cache entry are in place.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Constructor (SPI internal use only)
		/// 
		/// Note: This constructor only works when connecting to one SPI adapter.
		/// 	Please use BodyPolygon(ProxyArch.Session session) if you are connecting
		///		to more than one adapter.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
			"Please use BodyPolygon(ProxyArch.Session session) if you are connecting " +
			"to more than one adapter.")]
		public BodyPolygon() {
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "" + "BodyPolygon()");
			// Unlike the parameterised constructors, this path has no transaction scope. It asks
			// the service to create an object with default values and loads what comes back.
			for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
				try {
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
						continue;
					}
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
				} catch(SocketException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
				}  catch(Exception exp) {
					Logger.DoLog("BodyPolygon(): Got exception!", Logger.LogLevel.Error, exp);
					throw;
				} 
			}
		}

		/// <summary>
		/// Constructor (SPI internal use only)
		/// </summary>
		public BodyPolygon(Session session)
				: base(session) {
			// Session-aware counterpart of the parameterless constructor, with the same retry flow
			// against the given session's channel.
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "" + "BodyPolygon()");
			for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
				try {
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
						continue;
					}
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
                } catch(SocketException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
				}  catch(Exception exp) {
					Logger.DoLog("BodyPolygon(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exp);
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps service data that already exists, for example a child object delivered inside its
		/// parent's data. Nothing is sent to the service.
		/// </summary>
		internal BodyPolygon(ContractsData.Business.Objects.BodyPolygon data, IObject parent, Session session)
				: base(session)  {
			// The second argument to SetParent is true only in this overload. The overloads that
			// also take an association id, or that come from a notification, pass false.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		internal BodyPolygon(ContractsData.Business.Objects.BodyPolygon data, IObject parent, AssociationId aid, Session session)
				: base(session) {
			SetParent(parent, false);
			LoadData(data);
			// The association id is stored after LoadData, so it is set on the object that has
			// already been loaded and cached. OnUpdatedAssociation later sends this value.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification pushed by the service, not from a data
		/// object, so LoadData never runs here.
		/// </summary>
		internal BodyPolygon(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
				: base(session, notificationCreate) {
			SetParent(parent, false);
			UpdateObjectType(ObjectType.BodyPolygon);
			// An embedded update notification is applied straight away, filling angle, color,
			// reflectivity and height through the same switch as later updates.
			if(notificationCreate.NotificationUpdate != null) {
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
            // The point list starts empty and is wired to forward edits. Later create
            // notifications for the points association are routed into it by
            // ProcessCreateNotification.
            _fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, AssociationId.BodyPolygon_m_spPolygonPoints, false, false);
			_fieldPolygonPoints.ListAdding += OnPolygonPointsAdding;
			_fieldPolygonPoints.ListRemoving += OnPolygonPointsRemoving;
			_fieldPolygonPoints.ListClearing += OnPolygonPointsClearing;
			_fieldPolygonPoints.ListSwapping += OnPolygonPointsSwapping;
			_fieldPolygonPoints.ListMoving += OnPolygonPointsMoving;
            // IsLoaded is set directly because no LoadData call happens on this path.
            IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty, loaded shell for a given association without calling the service. Its
		/// fields keep their initial values until notifications or a reload fill them.
		/// </summary>
		internal BodyPolygon(IObject parent, AssociationId aid, Session session)
				: base(session) {
			SetParent(parent, false);
			UpdateObjectType(ObjectType.BodyPolygon);
            _fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, AssociationId.BodyPolygon_m_spPolygonPoints, false, false);
			_fieldPolygonPoints.ListAdding += OnPolygonPointsAdding;
			_fieldPolygonPoints.ListRemoving += OnPolygonPointsRemoving;
			_fieldPolygonPoints.ListClearing += OnPolygonPointsClearing;
			_fieldPolygonPoints.ListSwapping += OnPolygonPointsSwapping;
			_fieldPolygonPoints.ListMoving += OnPolygonPointsMoving;
			_aid = aid;
            IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Typed entry point used by base-class code. Data of any other contract type is ignored
		/// without error.
		/// </summary>
		internal override void LoadDataFromBase(ContractsData.Architecture.BaseClasses.ObjectBase data) {
			ContractsData.Business.Objects.BodyPolygon lData  = data as ContractsData.Business.Objects.BodyPolygon;
			if(lData != null) {
				LoadData(lData);
			}
		}
		
		internal void LoadData(ContractsData.Business.Objects.BodyPolygon data) {
			// The lock keeps concurrent loads, such as a reload racing a notification, from
			// interleaving field writes and list reconciliation.
			lock(LockObject) {
				// A resource object is loaded once. Later calls return before touching fields,
				// cache or list.
				if(IsLoaded && IsResourceObject) {
					return;
				}
				Logger.DoLog("Loading BodyPolygon with OID: {0}", data.OID);
				IsLoaded = false;
				// Negative OIDs are temporary ids. If the session has mapped one to a permanent
				// id, the data is rewritten first; for example, -5 with MapOids[-5] = 1200 leads
				// to SetOid(1200). An unmapped negative id is kept as it is.
				if(data.OID < 0) {
					if(SessionInstance.MapOids.ContainsKey(data.OID)) {
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldAngle = (double)data.Angle;
				_fieldColor = (Color)data.Color;
				_fieldReflectivity = (int)data.Reflectivity;
				_fieldHeight = (double)data.Height;
				
				// Registration happens before base.LoadData and before the children are built, so
				// child lookups during loading can already find this object by its OID.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);
				// First load: the list is created and filled in service order. Later loads
				// reconcile the existing list in place, so the proxies held by callers stay valid.
				if(_fieldPolygonPoints == null) {
					// A resource object's list gets no association id and no event handlers, so
					// its edits are never forwarded to the service.
					if(IsResourceObject) {
						_fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, false, false);
					} else {
                        _fieldPolygonPoints = new ListProxy<PolygonPoint>(SessionInstance, this, AssociationId.BodyPolygon_m_spPolygonPoints, false, false);
						_fieldPolygonPoints.ListAdding += OnPolygonPointsAdding;
						_fieldPolygonPoints.ListRemoving += OnPolygonPointsRemoving;
						_fieldPolygonPoints.ListClearing += OnPolygonPointsClearing;
						_fieldPolygonPoints.ListSwapping += OnPolygonPointsSwapping;
						_fieldPolygonPoints.ListMoving += OnPolygonPointsMoving;
					}
					// AddInternal with -1 appends without raising ListAdding, so filling the list
					// does not echo the points back to the service.
					if(data.PolygonPoints != null) {
						foreach(ContractsData.Business.Objects.PolygonPoint dataChild in data.PolygonPoints) {
							PolygonPoint objChild = ObjectInstanceHelper.GetOrCreateNonserver<ContractsData.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, dataChild, _fieldPolygonPoints, AssociationId.BodyPolygon_m_spPolygonPoints, false);
							_fieldPolygonPoints.AddInternal(objChild, -1);
						}
					}
				} else {
					// Reconciles by position. Proxies that already match an incoming point are
					// reloaded in place, and the rest are fetched from the cache or created.
					if(data.PolygonPoints != null) {
						// The dictionary maps positions in the incoming data to proxies that
						// already exist in the list. A position missing from it needs a new or
						// cached proxy.
						Dictionary<int, PolygonPoint > dictIndicesValues = CollectionHelper.GetNewIndexesAndObjects<ContractsData.Business.Objects.PolygonPoint, PolygonPoint>(_fieldPolygonPoints, data.PolygonPoints);
						List<PolygonPoint > listProxy = new List<PolygonPoint>(data.PolygonPoints.Count);
						int nIndex = 0;
						foreach (ContractsData.Business.Objects.PolygonPoint dataChild in data.PolygonPoints) {
							PolygonPoint objChild = null;
							// For example, with existing points A and B and incoming data for A, C
							// and B, positions that map to A or B reuse those proxies, and
							// position 1 gets a proxy for C. SyncInternal then sets the order to
							// A, C, B.
							if (dictIndicesValues.ContainsKey(nIndex)) {
								objChild = dictIndicesValues[nIndex];
								objChild.LoadData(dataChild);
							} else {
								objChild = ObjectInstanceHelper.GetOrCreateNonserver<ContractsData.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, dataChild, _fieldPolygonPoints, AssociationId.BodyPolygon_m_spPolygonPoints, false);
							}
							listProxy.Add(objChild);
							nIndex++;
						}
						// The list is replaced with the rebuilt order through the internal path,
						// so no change events reach the service.
						_fieldPolygonPoints.SyncInternal(listProxy);
					} else {
						// A null point list from the service means the polygon has no points, so
						// the local list is emptied rather than left unchanged.
						_fieldPolygonPoints.ClearInternal();
					}
				}

				// Resource objects are also kept in the static cache, which the early return above
				// relies on for later loads.
				if(IsResourceObject) {
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(ObjectType.BodyPolygon);
				OnLoadDataComplete(data);
				// IsLoaded turns true only after the list, cache and completion hook are all done.
				// While loading it stays false, so the resource guard cannot skip a half-finished
				// load.
				IsLoaded = true;
            }
		}

		public override void Reload() {
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "" + "BodyPolygon.Reload()");
			for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
				try {
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
						continue;
					}
					// Fetches the full current state from the service and overwrites the fields
					// and point list through LoadData. A resource object that is already loaded
					// ignores the reload because of LoadData's guard.
					ContractsData.Business.Objects.BodyPolygon data = GetChannel().Reload((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId));
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
				} catch(SocketException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
				}  catch(Exception exp) {
					Logger.DoLog("BodyPolygon.Reload(): Got exception!", Logger.LogLevel.Error, exp);
					throw;
				}
			}
		}

		/// <summary>
		/// Runs when a point is added through the public list. It sends the point's OID to the
		/// service inside a transaction and returns -1 whether or not the item was accepted.
		/// </summary>
		private int OnPolygonPointsAdding(object sender, ListChangeArgs args) {
			int result = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))  {
				// The new point is validated against this object's session before its OID is sent.
				ValidateObjectSessionInstances(args.Item);
				GetChannel().PolygonPointsAdd((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId), ((PolygonPoint)args.Item).OID);

				scope.Commit();
			}
			return result;
		}

		private int OnPolygonPointsRemoving(object sender, ListChangeArgs args) {
			int result = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))  {
				// Removal is identified by the item's current position in PolygonPoints. The
				// server receives an index, whereas adding sends the OID.
				GetChannel().PolygonPointsRemove((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId), PolygonPoints.IndexOf((PolygonPoint)args.Item));

				scope.Commit();
			}
			return result;
		}

		/// <summary>
		/// Forwards a full clear to the service inside its own transaction scope.
		/// </summary>
		private int OnPolygonPointsClearing(object sender, ListChangeArgs args) {
			int result = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))  {
				GetChannel().PolygonPointsClear((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId));

				scope.Commit();
			}
			return result;
		}

		private int OnPolygonPointsSwapping(object sender, ListChangeArgs args) {
			int result = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))  {
				// Value1 and Value2 carry the two positions being swapped and are passed through
				// as integers.
				GetChannel().PolygonPointsSwap((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId), (int)args.Value1, (int)args.Value2);

				scope.Commit();
			}
			return result;
		}

		/// <summary>
		/// Forwards a move, with Value1 and Value2 as the two positions the channel receives,
		/// inside a transaction scope.
		/// </summary>
		private int OnPolygonPointsMoving(object sender, ListChangeArgs args) {
			int result = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))  {
				GetChannel().PolygonPointsMove((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId), (int)args.Value1, (int)args.Value2);

				scope.Commit();
			}
			return result;
		}

		/// <summary>
		/// Reference to the interface of PolygonPointCollection.

        /// A Polygon Point object holds three-dimensional information relating to
        /// a point in the representation of a package form (ComponentShape) in the
        /// Package Form editor of the Desk.  Only X and Y information is currently used.
		/// </summary>
		[CollectionType("PolygonPoint", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[Documentation("Reference to the interface of PolygonPointCollection. "
			+ "A Polygon Point object holds three-dimensional information relating to "
			+ "a point in the representation of a package form (ComponentShape) in the "
			+ "Package Form editor of the Desk.  Only X and Y information is currently used.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Collection)]
        public ListProxy<PolygonPoint> PolygonPoints {
			// No setter: callers change the points through the list, whose events forward each
			// edit.
			get { return _fieldPolygonPoints; }
		}

		/// <summary>
		/// Angle the body is rotated about the z-axis
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Body angle, as expressed in radians for offset purposes. Default: 0.0")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Angle {
			get { return _fieldAngle; }
			set {
				// Setting the value it already holds skips the server call and adds no rollback
				// entry.
				if(_fieldAngle.Equals(value)) {
					return;
				}
				using(TransactionScope scope = new TransactionScope(SessionInstance))  {
					for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
						try {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
								continue;
							}
							// The server is updated first. RollbackManager records the old value
							// and the field changes only after the call returns. A failure here
							// therefore leaves both the field and the rollback history untouched.
							GetChannel().set_Angle((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId), (double)value);
							RollbackManager.Set(_fieldAngle, PropertyId.BodyPolygon_Angle, this);
							_fieldAngle = value;
							SessionInstance.IsServiceAlive = true;
							break;
						} catch(CommunicationException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} catch(SocketException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						}  catch(Exception exp) {
							Logger.DoLog("BodyPolygon:double Angle: Got exception!", Logger.LogLevel.Error, exp);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Color to use when displaying this object in SIPLACE Pro Desk.
		/// </summary>
		[DefaultValue(null)]
		[Documentation("Changes an object's color in SIPLACE Pro Desk.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Color Color {
			get { return _fieldColor; }
			set {
				// Equality uses Color.Equals, so a known color and an ARGB color with the same
				// components can still count as a change.
				if(_fieldColor.Equals(value)) {
					return;
				}
				using(TransactionScope scope = new TransactionScope(SessionInstance))  {
					for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
						try {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
								continue;
							}
							GetChannel().set_Color((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId), (System.Drawing.Color)value);
							RollbackManager.Set(_fieldColor, PropertyId.BodyPolygon_Color, this);
							_fieldColor = value;
							SessionInstance.IsServiceAlive = true;
							break;
						} catch(CommunicationException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} catch(SocketException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						}  catch(Exception exp) {
							Logger.DoLog("BodyPolygon:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, exp);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

        /// <summary>
        /// Lighting for Vision (illumination)
        /// </summary>
        [RangeValue(-1, 100)]
        [DefaultValue(-1)]
        [Documentation("Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int Reflectivity {
            get { return _fieldReflectivity; }
            set {
                // Same pattern as Angle. The RangeValue of -1 to 100 is not checked here, so any
                // int goes to the service as it is.
                if (_fieldReflectivity.Equals(value)) {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    for (int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
                                continue;
                            }
                            GetChannel().set_Reflectivity((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId), (int)value);
                            RollbackManager.Set(_fieldReflectivity, PropertyId.BodyPolygon_Reflectivity, this);
                            _fieldReflectivity = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        } catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
                        } catch (SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
                        } catch (Exception exp) {
                            Logger.DoLog("BodyPolygon:int Reflectivity: Got exception!", Logger.LogLevel.Error, exp);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

		/// <summary>
		/// Height of the object in mm.
		/// </summary>
		[RangeValue(0, 300)]
		[DefaultValue(1)]
		[Documentation("Height of specified object in mm's.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Height {
			get { return _fieldHeight; }
			set {
				// The RangeValue of 0 to 300 is not checked locally. Whatever value is given goes
				// to the service.
				if(_fieldHeight.Equals(value)) {
					return;
				}
				using(TransactionScope scope = new TransactionScope(SessionInstance))  {
					for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
						try {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
								continue;
							}
							GetChannel().set_Height((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId), (double)value);
							RollbackManager.Set(_fieldHeight, PropertyId.BodyPolygon_Height, this);
							_fieldHeight = value;
							SessionInstance.IsServiceAlive = true;
							break;
						} catch(CommunicationException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} catch(SocketException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						}  catch(Exception exp) {
							Logger.DoLog("BodyPolygon:double Height: Got exception!", Logger.LogLevel.Error, exp);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Get the body length (x direction)
		/// </summary>
		[Documentation("Determine the total lenght")]
		[Model(false)]
		public double Length {
			get {
				// Length is computed by the service on every read and is not cached. It stays 0.0
				// if the loop ends without a successful call.
				double result = 0.0;
				for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
					try {
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
							continue;
						}
						// The channel returns a numeric result that is converted to double for
						// callers.
						result = (double)GetChannel().get_Length((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId));
						SessionInstance.IsServiceAlive = true;
						break;
					} catch(CommunicationException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
					} catch(SocketException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
                    } catch(Exception exp) {
						Logger.DoLog("BodyPolygon:double Length: Got exception!", Logger.LogLevel.Error, exp);
						throw;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Get the body width (y direction)
		/// </summary>
		[Documentation("Determine the total width")]
		[Model(false)]
		public double Width {
			get {
				// Like Length, but it asks the service for the extent in y.
				double result = 0.0;
				for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
					try {
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
							continue;
						}
						result = (double)GetChannel().get_Width((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId));
						SessionInstance.IsServiceAlive = true;
						break;
					} catch(CommunicationException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
					} catch(SocketException ex) {
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
                    } catch(Exception exp) {
						Logger.DoLog("BodyPolygon:double Width: Got exception!", Logger.LogLevel.Error, exp);
						throw;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Set the center values of the body
		/// </summary>
		public void SetCenter(){
			// Unlike the other methods, the inner try catches only communication errors. Anything
			// else escapes the loop and the scope, and the outer catch logs it and rethrows.
			try {
				using(TransactionScope scope = new TransactionScope(SessionInstance))  {
					for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
						try {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
								continue;
							}
							GetChannel().SetCenter((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId));
							SessionInstance.IsServiceAlive = true;
							break;
						} catch(CommunicationException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} catch(SocketException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} 
					}
					scope.Commit();
				}
				// The business-rule reload runs only after the centering transaction has
				// committed.
				OnSetCenterBusinessRuleCheck();
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.SetCenter(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			}
		}

		/// <summary>
		/// Get a polygon point containing the center of the body.  Use FindExtrema to find polygon area
		/// </summary>
		public PolygonPoint GetCenter(){
			try {
				PolygonPoint result = null;
				// Stays null if no call succeeds or if the service returns null. In both cases the
				// method returns null rather than a point.
				ContractsData.Business.Objects.PolygonPoint data = default(ContractsData.Business.Objects.PolygonPoint);
				using(TransactionScope scope = new TransactionScope(SessionInstance))  {
					for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
						try {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
								continue;
							}
							data = GetChannel().GetCenter((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId));
							SessionInstance.IsServiceAlive = true;
							break;
						} catch(CommunicationException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} catch(SocketException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						}
					}
					// The center point is wrapped as a non-server proxy parented to this body. It
					// is not added to PolygonPoints.
					if(data != null) {
						result = ObjectInstanceHelper.GetOrCreateNonserver<ContractsData.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, data, this, true);
					}
					scope.Commit();
				}
				return result;
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.GetCenter(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			}
		}

        /// <summary>
		/// Find the body extremas
		/// </summary>
		public void FindExtrema(ref double dXLo, ref double dXHi, ref double dYLo, ref double dYHi){
			try {
                // The ref arguments are copied to locals so that retries update only the locals.
                // The caller's variables are written once, after the loop.
                double ldXLo = (double)dXLo;
                double ldXHi = (double)dXHi;
                double ldYLo = (double)dYLo;
                double ldYHi = (double)dYHi;
				using(TransactionScope scope = new TransactionScope(SessionInstance))  {
					for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
						try {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
								continue;
							}
							// The channel receives the current bounds as inputs and overwrites
							// them with the extrema it computes.
							GetChannel().FindExtrema((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId), ref ldXLo, ref ldXHi, ref ldYLo, ref ldYHi);
							SessionInstance.IsServiceAlive = true;
							break;
						} catch(CommunicationException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} catch(SocketException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						}
					}
					// The write-back happens after the loop whether or not a call succeeded. If
					// none did, the caller gets back its own starting values.
					dXLo = ldXLo;
					dXHi = ldXHi;
					dYLo = ldYLo;
					dYHi = ldYHi;
					scope.Commit();
				}
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.FindExtrema(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			}
		}

		/// <summary>
		/// Find the body extremas
		/// </summary>
		public void FindExtrema(ref double dXLo, ref double dXHi, ref double dYLo, ref double dYHi, PolygonPoint newPoint, double newValue, bool bNewXVal){
			try {
                int? lnewPoint;
                // A null point is sent as a null OID, so the service gets no candidate point and
                // only the bounds and the other arguments.
                if (newPoint != null) lnewPoint = newPoint.OID; else lnewPoint = default(int?);
                double lnewValue = (double)newValue;
                bool lbNewXVal = bNewXVal;
                double ldXLo = (double)dXLo;
                double ldXHi = (double)dXHi;
                double ldYLo = (double)dYLo;
                double ldYHi = (double)dYHi;
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
					for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
						try {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
								continue;
							}
							// Extends the plain FindExtrema with a candidate point and a value.
							// bNewXVal tells the service whether that value is an x or a y
							// coordinate.
							GetChannel().FindExtrema2((int)OID,(int)ParentId, Convert.ToInt32(ServerObjectId), ref ldXLo, ref ldXHi, ref ldYLo, ref ldYHi, lnewPoint, lnewValue, lbNewXVal);
							SessionInstance.IsServiceAlive = true;
							break;
						} catch(CommunicationException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						} catch(SocketException ex) {
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
						}  
					}
					dXLo = ldXLo;
					dXHi = ldXHi;
					dYLo = ldYLo;
					dYHi = ldYHi;
					scope.Commit();
				}
            } catch (Exception exp) {
				Logger.DoLog("BodyPolygon.FindExtrema2(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			}
		}

		/// <summary>
		/// Sends the stored association id to the service after the association changes. The enum
		/// value goes over the wire as an int.
		/// </summary>
		protected override void OnUpdatedAssociation() {
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "" + "BodyPolygon.OnUpdatedAssociation()");
			for(int nAttemptCounter = 0; (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts); ) {
				try {
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
						continue;
					}
					GetChannel().AssociationChanged_Int((int)OID, (int)ParentId, Convert.ToInt32(ServerObjectId), (int)_aid);
					SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
				} catch(SocketException ex) {
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCounter, ex, SessionInstance);
				}  catch(Exception exp) {
					Logger.DoLog("BodyPolygon.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exp);
					throw;
				}
			}
		}

        private IBodyPolygon GetChannel() {
			// The channel is fetched from SessionManager on every call for this object's session,
			// so each request uses whatever channel the session currently provides.
			return SessionManager.GetChannel<IBodyPolygon>("IBodyPolygon", SessionInstance);
		}

		#region Framework

		/// <summary>
		/// Exposes the typed service channel to framework code that works through IProxy.
		/// </summary>
		object IProxy.GetProxy() {
			return GetChannel();
		}

		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
			System.Diagnostics.Debug.Assert(notificationCreate != null);
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			// Only the points association is handled here. Any other association id falls through
			// to the custom hook.
			switch(aid) {
				case AssociationId.BodyPolygon_m_spPolygonPoints:
					_fieldPolygonPoints.ProcessCreateNotification(notificationCreate);
					return;
				default:
					break;
			}

			/* regular object - custom processing */

			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
			System.Diagnostics.Debug.Assert(nDeleteSubObjectOid >= 0);
			// The point list gets the first chance to claim the deleted OID. The custom hook sees
			// the deletion only if no point matched.
			if(	_fieldPolygonPoints.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
				return true;
			}

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {
			System.Diagnostics.Debug.Assert(notificationUpdate != null);
			// Each packet updates one property. Angle, reflectivity and height go through
			// SetVersionAndUpdate with the packet's version, while color is assigned directly from
			// ColorValue.
			foreach(ContractsData.Architecture.Notifications.NotificationUpdatePacket packetUpdate in notificationUpdate.Packets) {
				int nPropertyVersion = packetUpdate.Version;
				switch((PropertyId)packetUpdate.PropertyId_Int) {
					case PropertyId.BodyPolygon_Angle:
						SetVersionAndUpdate(PropertyId.BodyPolygon_Angle, nPropertyVersion, ref _fieldAngle, (double)packetUpdate.NewValue);
						break;
                    case PropertyId.BodyPolygon_Color:
                        // Color is not passed through SetVersionAndUpdate, so the packet's version
                        // is not used for it.
                        _fieldColor = packetUpdate.ColorValue;
						break;
					case PropertyId.BodyPolygon_Reflectivity:
						SetVersionAndUpdate(PropertyId.BodyPolygon_Reflectivity, nPropertyVersion, ref _fieldReflectivity, (int)packetUpdate.NewValue);
						break;
					case PropertyId.BodyPolygon_Height:
						SetVersionAndUpdate(PropertyId.BodyPolygon_Height, nPropertyVersion, ref _fieldHeight, (double)packetUpdate.NewValue);
						break;
					default:
						/* regular object - custom processing */
						OnCustomProcessUpdateNotification(packetUpdate);
						break;
				}
			}
		}

		#region FindObject

		public override IObject FindObject(int nOid) {
			IObject objResult = null;
			// The public lookups delegate to the internal versions and log the outcome in finally,
			// so a found or not-found line is written even when the lookup throws.
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "BodyPolygon[{1}]:FindObject(" + "{0})", nOid, OID);
			try {
                objResult = ((InternalIObject)this).InternalFindObject(nOid);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.FindObject(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} finally {
				if(objResult != null) {
					Logger.DoLog("BodyPolygon[{2}].FindObject({0}) found object type: {1}", nOid, objResult.GetType().Name, OID);
				} else {
					Logger.DoLog("BodyPolygon[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return objResult;
		}

		public override IObject FindObjectDeep(int nOid) {
			IObject objResult = null;
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "BodyPolygon[{1}]:FindObjectDeep(" + "{0})", nOid, OID);
			try {
                objResult = ((InternalIObject)this).InternalFindObjectDeep(nOid);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} finally {
				if(objResult != null) {
					Logger.DoLog("BodyPolygon[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objResult.GetType().Name, OID);
				} else {
					Logger.DoLog("BodyPolygon[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return objResult;
		}
        #endregion

        #region GetChildServerObjects

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int > dictServerObjects) {
			// The null check runs before the try because the finally block reads
			// dictServerObjects.Count.
			if(dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "BodyPolygon[{2}]:GetChildServerObjects(" + "{0},{1}"
				+ ")", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			try {
				((InternalIObject)this).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} finally {
				Logger.DoLog("BodyPolygon[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		#endregion

		#region GetChildSubObjects
		public override void GetChildSubObjects(List<IObject> childObjects) {
			// The null check comes first because the internal version adds to the list straight
			// away.
			if(childObjects == null) throw new ArgumentNullException("childObjects");
			try {
				((InternalIObject)this).InternalGetChildSubObjects(childObjects);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			}
		}
		#endregion

		#region FindServerObject
		public override IObject FindServerObject(int nServerObjectId) {
			IObject objResult = null;
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "BodyPolygon[{1}]:FindServerObject(" + "{0})", nServerObjectId, OID);
			try {
                objResult = ((InternalIObject)this).InternalFindServerObject(nServerObjectId);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.FindServerObject(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} finally {
				if(objResult != null) {
					Logger.DoLog("BodyPolygon[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objResult.GetType().Name, OID);
				} else {
					Logger.DoLog("BodyPolygon[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return objResult;
		}
		#endregion
		#region IsReferencedInHierarchy
		public override bool IsReferencedInHierarchy(int nOid) {
			bool bResult = false;
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting " + "BodyPolygon[{1}]:IsReferencedInHierarchy(" + "{0})", nOid, OID);
			try {
				bResult = ((InternalIObject)this).InternalIsReferencedInHierarchy(nOid);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} finally {
				Logger.DoLog("BodyPolygon[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
			}
			return bResult;
        }

		#endregion

		#endregion

		#region Undo Support

		void IUndo.Undo(UndoOperation operation) {
			// Only the first property of the operation is handled. Each case swaps the stored
			// value with the current field.
			UndoProperty undoProperty = operation[0];
			PropertyId propertyId = undoProperty.Id;
			object objectValue = undoProperty.Value;
			switch(propertyId) {
				case PropertyId.BodyPolygon_Angle:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + objectValue + "].", "Undo");
					// For example, with the field at 0.5 and a stored value of 0.2, the field
					// becomes 0.2 and the operation then holds 0.5. Running the same operation
					// again restores 0.5.
					object tempAngle = _fieldAngle;
					_fieldAngle = (double)objectValue;
					objectValue = tempAngle;
					break;
				case PropertyId.BodyPolygon_Color:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + objectValue + "].", "Undo");
					object tempColor = _fieldColor;
					_fieldColor = (Color)objectValue;
					objectValue = tempColor;
					break;
				case PropertyId.BodyPolygon_Reflectivity:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldReflectivity + "] Orig Value = [" + objectValue + "].", "Undo");
					object tempReflectivity = _fieldReflectivity;
					_fieldReflectivity = (int)objectValue;
					objectValue = tempReflectivity;
					break;
				case PropertyId.BodyPolygon_Height:
					Logger.DoLog(
						"Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldHeight + "] Orig Value = [" + objectValue + "].", "Undo");
					object tempHeight = _fieldHeight;
					_fieldHeight = (double)objectValue;
					objectValue = tempHeight;
					break;
				default:
					objectValue = OnCustomUndo(propertyId, objectValue);
					break;
			}
			// The swapped-out value is written back into the operation so the same entry can later
			// reverse this undo.
			undoProperty.Value = objectValue;
		}
		#endregion

		#region Internal Framework

		#region FindObject
		override public IObject InternalFindObject(int nOid) {
			try {
				IObject objResult = null;
				// Search order: this object, then the points, then the list's own OID, then the
				// custom hook. The first match wins.
				if(OID == nOid) {
					return this;
				}
				if(_fieldPolygonPoints != null) {
					objResult = ((InternalIObject)_fieldPolygonPoints).InternalFindObject(nOid);
					if(objResult != null) {
						return objResult;
					}
					// The list is itself an addressable object with its own OID. It is checked
					// after its contents.
					if(_fieldPolygonPoints.OID == nOid) {
						return _fieldPolygonPoints;
					}
				}
				objResult = OnInternalFindObject(nOid);
				return objResult;
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} 
		}
		override public IObject InternalFindObjectDeep(int nOid) {
			try {
				IObject objResult = null;
				if(OID == nOid) {
					return this;
				}

				if(_fieldPolygonPoints != null) {
					objResult = ((InternalIObject)_fieldPolygonPoints).InternalFindObjectDeep(nOid);
					if(objResult != null) {
						return objResult;
					}
					if(_fieldPolygonPoints.OID == nOid) {
						return _fieldPolygonPoints;
					}
				}
				objResult = OnInternalFindObjectDeep(nOid);
				return objResult;
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} 
		}
		/// <summary>
		/// No check against this object's own id, since it is a non-server object. Only the point
		/// list and the custom hook are searched.
		/// </summary>
		override public IObject InternalFindServerObject(int nServerObjectId) {
			try {
				IObject objResult = null;
				if(_fieldPolygonPoints != null) {
					objResult = ((InternalIObject)_fieldPolygonPoints).InternalFindServerObject(nServerObjectId);
					if(objResult != null) {
						return objResult;
					}
				}
				objResult = OnInternalFindServerObject(nServerObjectId);
				return objResult;
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} 
		}
        #endregion

		#region InternalGetChildServerObjects
		override public void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int > dictServerObjects) {
			try {
				// The level is raised once before descending, so objects found in the point list
				// are recorded one level below this body.
				nHierarchyLevel++;
				// Resource lists are skipped, so shared resource points are not reported as
				// children of this body.
				if(_fieldPolygonPoints != null && !_fieldPolygonPoints.IsResourceObject) {
					((InternalIObject)_fieldPolygonPoints).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} 
		}
		#endregion

        #region InternalGetChildSubObjects
		override public void InternalGetChildSubObjects(List<IObject> childObjects) {
			try {
				// This object is added before its children, giving a parent-first order.
				childObjects.Add(this);
				// Named and resource lists are left out, so only points owned by this body are
				// collected.
				if(_fieldPolygonPoints != null && !_fieldPolygonPoints.IsResourceObject && !_fieldPolygonPoints.IsNamedObject) {
					((InternalIObject)_fieldPolygonPoints).InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} 
		}
		#endregion

		#region InternalIsReferencedInHierarchy
		override public bool InternalIsReferencedInHierarchy(int nOid) {
			try {
				// Uses the same order as InternalFindObject: self, then the point list's contents,
				// then the list's own OID, then the custom hook.
				if(OID == nOid) {
					return true;
				}
				if(_fieldPolygonPoints != null) {
					if(((InternalIObject)_fieldPolygonPoints).InternalIsReferencedInHierarchy(nOid)) {
						return true;
					}
					if(_fieldPolygonPoints.OID == nOid) {
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			} catch(Exception exp) {
				Logger.DoLog("BodyPolygon.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exp);
				throw;
			} 
		}
		#endregion

		#endregion
	}
}
