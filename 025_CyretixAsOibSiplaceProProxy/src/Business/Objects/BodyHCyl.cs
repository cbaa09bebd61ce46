/*
 * Keeps a client-side copy of one body object's five values (angle in radians, color,
 * reflectivity, length and diameter), which are owned by a remote service reached through a typed
 * channel from the session. Creating, reloading and each property write run the same retry loop:
 * check service health, call the channel, then cache the result locally. Server data enters the
 * cached fields through LoadData. Later remote changes arrive through ProcessUpdateNotification.
 * Undo swaps cached values with stored ones without calling the server. The find and traversal
 * overrides log around an internal step that checks this object's own OID and then hands off to
 * overridable hooks.
 */
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Drawing;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Services;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
				/// <summary>
				/// Serializable so it can travel with its parent. After deserialization,
				/// OnDeserialization must reattach a session before any channel call can work. The
				/// five private fields are the only local state and are written by LoadData, the
				/// property setters, update notifications and Undo.
				/// </summary>
				[Serializable]
				public sealed class BodyHCyl : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
				{
								#region Member Variables
								/// <summary>
								/// Has no initializer, so it holds default(Color) until LoadData, a
								/// setter or a notification assigns it.
								/// </summary>
								private Color _fieldColor;
								/// <summary>
								/// Stored in radians. The initializers here match the DefaultValue
								/// attributes on the properties, so an object marked loaded without
								/// data reports those defaults.
								/// </summary>
								private Double _fieldAngle = 0.0;
								/// <summary>
								/// -1 is also the lower end of the RangeValue(-1, 100) on
								/// Reflectivity.
								/// </summary>
								private Int32 _fieldReflectivity = -1;
								private Double _fieldLength = 10.0;
								private Double _fieldDiameter = 5.0;
								#endregion
								
								#region Constructors
								/// <summary>
								/// Creates the object on the server with only the supplied values.
								/// Because no session is passed, SessionInstance comes from the
								/// base class's parameterless constructor. Example: (null, null,
								/// 50, null, null) sends a data object where only Reflectivity is
								/// set to 50.
								/// </summary>
								[Obsolete("This constructor only works when connecting to one SPI adapter. Please use BodyHCyl(ProxyArch.Session session) if you are connecting to more than one adapter.")]
								public BodyHCyl(Nullable<Double> dAngle, Nullable<Color> objColor, Nullable<Int32> nReflectivity, Nullable<Double> dLength, Nullable<Double> dDiameter)
								{
												if (Logger.IsDebugEnabled)
												{
																Logger.DoLog("Starting BodyHCyl(dAngle,objColor,nReflectivity,dLength,dDiameter)");
												}
												// Groups the creation in one session transaction. An
												// exception that escapes the loop skips Commit, and
												// the scope is then disposed uncommitted.
												using (var ts = new TransactionScope(SessionInstance))
												{
																// Each attempt either runs a health check or tries
																// the create. retryCount is passed by ref to the
																// helpers, so they can change how many attempts
																// remain.
																for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
																{
																				try
																				{
																								// check service state
																								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																								{
																												// Used when the service is known to be down and the
																												// session is not initializing. This pass does no
																												// create work, and the next loop pass tries again.
																												ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																								}
																								else
																								{
																									// A fresh contract object. Properties whose
																									// arguments are null keep whatever that contract
																									// type starts with.
																									var data = new Contracts.Data.Business.Objects.BodyHCyl();
																									if(dAngle.HasValue) { data.Angle = dAngle.Value; }
																									if(objColor.HasValue) { data.Color = objColor.Value; }
																									if(nReflectivity.HasValue) { data.Reflectivity = nReflectivity.Value; }
																									if(dLength.HasValue) { data.Length = dLength.Value; }
																									if(dDiameter.HasValue) { data.Diameter = dDiameter.Value; }

																									// The server returns the created object with its
																									// assigned OID and values. LoadData copies them into
																									// the fields and registers this proxy in the session
																									// cache.
																									LoadData(GetChannel().CreateWithInitialData(data));
																									// Marks the service healthy after a successful round
																									// trip, so later calls skip the health check until
																									// something clears it.
																									SessionInstance.IsServiceAlive = true;
																									break;
																								}
																				}
																				catch (CommunicationException e)
																				{
																								// Communication and socket failures are handed to
																								// the helper together with the retry counter instead
																								// of ending the constructor directly.
																								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																				}
																				catch (SocketException e)
																				{
																								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																				}
																				catch (Exception e)
																				{
																								Logger.DoLog("BodyHCyl(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dLength,double? dDiameter): Got exception!", Logger.LogLevel.Error, e);
																								// Any other exception is logged and rethrown, which
																								// also leaves the transaction uncommitted.
																								throw;
																				}

																}
																// Reached after a break or after the loop runs out
																// of attempts.
																ts.Commit();
												}
								}
								
								
								/// <summary>
								/// Same flow as the obsolete constructor, but bound to an explicit
								/// session through the base constructor. This is the form to use
								/// when several adapters are connected.
								/// </summary>
								public BodyHCyl(Nullable<Double> dAngle, Nullable<Color> objColor, Nullable<Int32> nReflectivity, Nullable<Double> dLength, Nullable<Double> dDiameter, Session session)
												: base(session)
								{
												if (Logger.IsDebugEnabled)
												{
																Logger.DoLog("Starting BodyHCyl(dAngle,objColor,nReflectivity,dLength,dDiameter)");
												}
												using (var ts = new TransactionScope(SessionInstance))
												{
																for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
																{
																				try
																				{
																								// check service state
																								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																								{
																												ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																								}
																								else
																								{
																									var data = new Contracts.Data.Business.Objects.BodyHCyl();
																									if(dAngle.HasValue) { data.Angle = dAngle.Value; }
																									if(objColor.HasValue) { data.Color = objColor.Value; }
																									if(nReflectivity.HasValue) { data.Reflectivity = nReflectivity.Value; }
																									if(dLength.HasValue) { data.Length = dLength.Value; }
																									if(dDiameter.HasValue) { data.Diameter = dDiameter.Value; }

																									// Loads the server's reply so the OID and values
																									// match what the server stored.
																									LoadData(GetChannel().CreateWithInitialData(data));
																									SessionInstance.IsServiceAlive = true;
																									break;
																								}
																				}
																				catch (CommunicationException e)
																				{
																								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																				}
																				catch (SocketException e)
																				{
																								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																				}
																				catch (Exception e)
																				{
																								Logger.DoLog("BodyHCyl(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dLength,double? dDiameter, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
																								throw;
																				}

																}
																ts.Commit();
												}
								}
								#endregion

								#region Properties
								// New Public Attributes

								[Documentation("Assign the angle of rotation (degrees)")]
				[DefaultValue(0.000)]
								public double AngleDegrees
								{
												get
												{
																// Angle is kept in radians. This getter converts on
																// each read and stores nothing itself.
																return Globals.RADTODEG * Angle;
												}

												set
												{
																// Goes through the Angle setter, so a change in
																// degrees also gets the server call, transaction and
																// rollback record. A value that converts to the
																// current radian value is a no-op.
																Angle = value * Globals.DEGTORAD;
												}
								}

								#endregion

								#region Methods
								#region Public

								#region Internal Framework Methods

					/// <summary>
					/// Runs after binary deserialization, when no session is attached yet. The
					/// session is set first, so the cache registration and parent restore below
					/// have a session to work with.
					/// </summary>
					void IDeserializationCallback.OnDeserialization(object sender)
								{
												// Recreate session
												SetSessionInstance(Session.InitializingSessionForDeserialization);

												// Only resource objects are put back into the
												// session's static non-server cache, keyed by OID.
												if (_session != null && IsResourceObject)
												{
																_session.ObjectCache.AddStaticNonServer(OID, this);
												}
												// Parent links are restored last, after the session
												// is in place.
												SetParentsAfterDeserialization();
								}

					#endregion

					#region Proxy Interface Methods
						/// <summary>
						/// Asks the server for a new object with server-side defaults. Unlike the
						/// constructors that take values, this creation is not wrapped in a
						/// transaction scope.
						/// </summary>
						[Obsolete("This constructor only works when connecting to one SPI adapter. Please use BodyHCyl(ProxyArch.Session session) if you are connecting to more than one adapter.")]
					public BodyHCyl()
					{
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl()");
						}
						for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
						{
							try
							{
								// check service state
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
									// The server creates and returns the object. LoadData then
									// fills the fields and assigns the OID.
									LoadData(GetChannel().Create());
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
							}
							catch (SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("BodyHCyl(): Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
					}

					/// <summary>
					/// Same as the parameterless constructor, but for an explicit session.
					/// </summary>
					public BodyHCyl(Session session)
						: base(session)
					{
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl()");
						}
						for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
						{
							try
							{
								// check service state
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
									LoadData(GetChannel().Create());
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
							}
							catch (SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("BodyHCyl(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
					}



					/// <summary>
					/// Wraps data already fetched from the server as a child of parent, with no
					/// remote call. It passes true to SetParent, whereas the other internal
					/// constructors pass false.
					/// </summary>
					internal BodyHCyl(Contracts.Data.Business.Objects.BodyHCyl data, IObject parent, Session session)
						: base(session)
					{

						SetParent(parent, true);
						// The parent must be set before LoadData so that the base loading code
						// sees it.
						LoadData(data);

						// Registers this object in the parent's sub-object cache only after its
						// OID and values are loaded.
						AddToServerObjectSubObjectCache(parent);

					}

					/// <summary>
					/// Same as the previous constructor, but it also records which association of
					/// the parent holds this object. OnUpdatedAssociation later sends this id to
					/// the server.
					/// </summary>
					internal BodyHCyl(Contracts.Data.Business.Objects.BodyHCyl data, IObject parent, AssociationId aid, Session session)
						: base(session)
					{

						SetParent(parent, false);
						LoadData(data);
						_aid = aid;

						AddToServerObjectSubObjectCache(parent);

					}

					/// <summary>
					/// Builds the object from a create notification pushed by the server. No
					/// LoadData call is made; the fields start at their initializers unless the
					/// embedded update changes them.
					/// </summary>
					internal BodyHCyl(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
						: base(session, notificationCreate)
					{

						SetParent(parent, false);
						// Sets the type explicitly, because LoadData, which normally does this, is
						// not called here.
						UpdateObjectType(ObjectType.BodyHCyl);

						// A create notification may carry initial property values as an update.
						// These go through the same versioned path as later updates.
						if (notificationCreate.NotificationUpdate != null)
						{
							ProcessUpdateNotification(notificationCreate.NotificationUpdate);
						}
						// Marked loaded so that a later LoadData on a resource object will not
						// overwrite these values.
						IsLoaded = true;

						AddToServerObjectSubObjectCache(parent);

					}

					/// <summary>
					/// Creates a placeholder child with no data. All five fields keep their
					/// initializer defaults (angle 0, reflectivity -1, length 10, diameter 5, empty
					/// color) and the object counts as loaded.
					/// </summary>
					internal BodyHCyl(IObject parent, AssociationId aid, Session session)
						: base(session)
					{

						SetParent(parent, false);
						UpdateObjectType(ObjectType.BodyHCyl);
						_aid = aid;
						IsLoaded = true;

						AddToServerObjectSubObjectCache(parent);

					}

								/// <summary>
								/// Entry point for base-typed data. Data of any other concrete type
								/// is ignored without an error.
								/// </summary>
								internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
								{
									Contracts.Data.Business.Objects.BodyHCyl dataObject1 = data as Contracts.Data.Business.Objects.BodyHCyl;
									if (dataObject1 != null)
									{
										LoadData(dataObject1);
									}
								}


								/// <summary>
								/// Copies server data into this proxy under LockObject, so
								/// concurrent loads of the same object do not interleave.
								/// </summary>
								internal void LoadData(Contracts.Data.Business.Objects.BodyHCyl data)
								{
												// check if object is already loaded
												lock (LockObject)
												{
																// A resource object that is already loaded keeps its
																// current values. This means Reload has no local
																// effect on such an object.
																if (IsLoaded && IsResourceObject) return;

																Logger.DoLog("Loading BodyHCyl with OID: {0}", data.OID);

																// Cleared while loading, so code that checks
																// IsLoaded does not treat a half-filled object as
																// ready.
																IsLoaded = false;

																// A negative OID is a temporary id that the session
																// may already have mapped to a real one. Example: if
																// MapOids holds -3 to 1042, both data.OID and this
																// proxy get 1042. An unmapped -3 is kept as is. The
																// passed data object is changed in place.
																if (data.OID < 0)
																{
																				if (SessionInstance.MapOids.ContainsKey(data.OID))
																				{
																								data.OID = SessionInstance.MapOids[data.OID];
																				}
																}

																// The OID is set before the cache calls below,
																// because they key this object by OID.
																SetOid(data.OID);

															// The fields are assigned directly, not through the
															// properties, so loading makes no server calls and
															// no rollback records.
															_fieldAngle = data.Angle;
								_fieldColor = data.Color;
								_fieldReflectivity = data.Reflectivity;
								_fieldLength = data.Length;
								_fieldDiameter = data.Diameter;

															// Registers this proxy as newly created in the
															// session cache before the base class loads its own
															// part.
															SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID,this);

															base.LoadData(data);

															// Resource objects are also kept in the static
															// cache, where OnDeserialization puts them back
															// after deserialization.
															if (IsResourceObject)
															{
																				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
															}

															// Set after base.LoadData, so this object type is
															// the one that stays in effect.
															UpdateObjectType(ObjectType.BodyHCyl);

															OnLoadDataComplete(data);
															// Set last, after OnLoadDataComplete, so the object
															// counts as loaded only once every step has
															// finished.
															IsLoaded = true;
												}
								}

								/// <summary>
								/// Fetches fresh values by OID, parent id and server object id,
								/// using the same retry loop as creation but with no transaction.
								/// </summary>
								public override void Reload()
								{
												if (Logger.IsDebugEnabled)
												{
																Logger.DoLog("Starting BodyHCyl.Reload()");
												}
												for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
												{
																try
																{
																				// check service state
																				if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																				{
																								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																				}
																				else
																				{
																								var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
																								// Goes through LoadData, so the OID mapping and
																								// cache registration run again. A loaded resource
																								// object returns early and keeps its old values.
																								LoadData(data);
																								SessionInstance.IsServiceAlive = true;
																								break;
																				}
																}
																catch (CommunicationException e)
																{
																				ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																}
																catch (SocketException e)
																{
																				ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																}
																catch (Exception e)
																{
																				Logger.DoLog("BodyHCyl.Reload(): Got exception!", Logger.LogLevel.Error, e);
																				throw;
																}

												}
								}
					#endregion

					#endregion

					#region Private

					#region Internal Framework Methods

					#endregion

					#region Property Implementation Methods

								/// <summary>
								/// Writes go to the server first. The local field and the rollback
								/// entry are updated only after that call returns without throwing.
								/// </summary>
								[Model(true)]
								[PropertyStereoType(PropertyType.Primitive)]
								[Documentation("Body angle, as expressed in radians for offset purposes. Default: 0.0")]
				[DefaultValue(0)]
								public double Angle
								{
												get
												{
																return _fieldAngle;
												}
												set
												{
																// An equal value returns at once, with no round
																// trip, no transaction and no rollback entry.
																if (_fieldAngle.Equals(value)) return;


																using (var ts = new TransactionScope(SessionInstance))
																{
																				for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
																				{
																								try
																								{
																												// check service state
																												if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																												{
																																ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																												}
																												else
																												{
																																// Sends the new value before any local change. If
																																// this throws, the field and the rollback manager
																																// are left untouched.
																																GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
																																// Records the old value, which is still in the field
																																// at this point, so the transaction can restore it.
																																// This must come before the assignment below.
																																RollbackManager.Set(_fieldAngle, PropertyId.BodyHCyl_Angle, this);
																																_fieldAngle = value;
																																SessionInstance.IsServiceAlive = true;
																																break;
																												}
																								}
																								catch (CommunicationException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (SocketException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (Exception e)
																								{
																												Logger.DoLog("BodyHCyl:double Angle: Got exception!", Logger.LogLevel.Error, e);
																												throw;
																								}

																				}
																				// Commits the session transaction that holds the
																				// rollback record.
																				ts.Commit();
																}
												}
								}

								/// <summary>
								/// Same write pattern as Angle: server call, then rollback record,
								/// then the cached field.
								/// </summary>
								[PropertyStereoType(PropertyType.Primitive)]
								[Documentation("Changes an object's color in SIPLACE Pro Desk.")]
				[DefaultValue(null)]
								[Model(true)]
								public Color Color
								{
												get
												{
																return _fieldColor;
												}
												set
												{
																// Color.Equals also compares the named-color state,
																// so Color.Red and Color.FromArgb(255, 255, 0, 0)
																// are not equal here and still cause a server call.
																if (_fieldColor.Equals(value)) return;


																using (var ts = new TransactionScope(SessionInstance))
																{
																				for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
																				{
																								try
																								{
																												// check service state
																												if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																												{
																																ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																												}
																												else
																												{
																																GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
																																RollbackManager.Set(_fieldColor, PropertyId.BodyHCyl_Color  , this);
																																_fieldColor = value;
																																SessionInstance.IsServiceAlive = true;
																																break;
																												}
																								}
																								catch (CommunicationException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (SocketException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (Exception e)
																								{
																												Logger.DoLog("BodyHCyl:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, e);
																												throw;
																								}

																				}
																				ts.Commit();
																}
												}
								}

								/// <summary>
								/// Same write pattern as Angle. The setter sends the value as given
								/// and does not compare it with the RangeValue bounds.
								/// </summary>
								[RangeValue(-1, 100)]
								[Documentation("Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.")]
				[DefaultValue(-1)]
								[Model(true)]
								[PropertyStereoType(PropertyType.Primitive)]
								public int Reflectivity
								{
												get
												{
																return _fieldReflectivity;
												}
												set
												{
																// Int32.Equals is an exact comparison, so any
																// different value triggers the server call.
																if (_fieldReflectivity.Equals(value)) return;


																using (var ts = new TransactionScope(SessionInstance))
																{
																				for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
																				{
																								try
																								{
																												// check service state
																												if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																												{
																																ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																												}
																												else
																												{
																																GetChannel().set_Reflectivity(OID, ParentId, ServerObjectId, value);
																																RollbackManager.Set(_fieldReflectivity, PropertyId.BodyHCyl_Reflectivity, this);
																																_fieldReflectivity = value;
																																SessionInstance.IsServiceAlive = true;
																																break;
																												}
																								}
																								catch (CommunicationException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (SocketException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (Exception e)
																								{
																												Logger.DoLog("BodyHCyl:int Reflectivity: Got exception!", Logger.LogLevel.Error, e);
																												throw;
																								}

																				}
																				ts.Commit();
																}
												}
								}

								/// <summary>
								/// Same write pattern as Angle. The value is compared with
								/// Double.Equals, so even a tiny difference such as 10.0 against
								/// 10.0000001 counts as a change.
								/// </summary>
								[RangeValue(0, 300)]
								[Documentation("Component body length (not including leads) as expressed in mm's.")]
				[DefaultValue(10)]
								[Model(true)]
								[PropertyStereoType(PropertyType.Primitive)]
								public double Length
								{
												get
												{
																return _fieldLength;
												}
												set
												{
																if (_fieldLength.Equals(value)) return;


																using (var ts = new TransactionScope(SessionInstance))
																{
																				for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
																				{
																								try
																								{
																												// check service state
																												if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																												{
																																ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																												}
																												else
																												{
																																GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
																																RollbackManager.Set(_fieldLength, PropertyId.BodyHCyl_Length, this);
																																_fieldLength = value;
																																SessionInstance.IsServiceAlive = true;
																																break;
																												}
																								}
																								catch (CommunicationException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (SocketException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (Exception e)
																								{
																												Logger.DoLog("BodyHCyl:double Length: Got exception!", Logger.LogLevel.Error, e);
																												throw;
																								}

																				}
																				ts.Commit();
																}
												}
								}

								/// <summary>
								/// Same write pattern as Angle, using the Diameter channel call and
								/// rollback id.
								/// </summary>
								[RangeValue(0, 300)]
								[Documentation("Object diameter as expressed in mm's")]
				[DefaultValue(5)]
								[Model(true)]
								[PropertyStereoType(PropertyType.Primitive)]
								public double Diameter
								{
												get
												{
																return _fieldDiameter;
												}
												set
												{
																if (_fieldDiameter.Equals(value)) return;


																using (var ts = new TransactionScope(SessionInstance))
																{
																				for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
																				{
																								try
																								{
																												// check service state
																												if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
																												{
																																ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
																												}
																												else
																												{
																																GetChannel().set_Diameter(OID, ParentId, ServerObjectId, value);
																																RollbackManager.Set(_fieldDiameter, PropertyId.BodyHCyl_Diameter, this);
																																_fieldDiameter = value;
																																SessionInstance.IsServiceAlive = true;
																																break;
																												}
																								}
																								catch (CommunicationException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (SocketException e)
																								{
																												ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
																								}
																								catch (Exception e)
																								{
																												Logger.DoLog("BodyHCyl:double Diameter: Got exception!", Logger.LogLevel.Error, e);
																												throw;
																								}

																				}
																				ts.Commit();
																}
												}
								}
								#endregion

								#region Association Implementation Methods
					/// <summary>
					/// Tells the server that this object's association id has changed. It sends the
					/// stored _aid as an int, with the same retry loop but no transaction.
					/// </summary>
					protected override void OnUpdatedAssociation()
					{
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl.OnUpdatedAssociation()");
						}
						for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; ++retryCount)
						{
							try
							{
								// check service state
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
								}
								else
								{
									// Identifies the object by OID, parent id and server object
									// id, like every other channel call in this class.
									GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
							}
							catch (SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("BodyHCyl.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
								throw;
							}

						}
					}
					#endregion
					#endregion

					#endregion

					#region IProxy implementations
					/// <summary>
					/// Each call asks the session manager for the IBodyHCyl channel of this
					/// object's session. No channel is kept in a field.
					/// </summary>
					private IBodyHCyl GetChannel()
					{
						return SessionManager.GetChannel<IBodyHCyl>("IBodyHCyl", SessionInstance);
					}

					/// <summary>
					/// Exposes the same typed channel as an untyped object through IProxy.
					/// </summary>
					object IProxy.GetProxy()
					{
						return GetChannel();
					}
					#endregion

					#region Notification Methods

					/// <summary>
					/// Create notifications for this type get no built-in handling here and are
					/// passed on to the custom hook.
					/// </summary>
					internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
					{
						AssociationId aid = (AssociationId) notificationCreate.AID_Int;
						OnCustomProcessCreateNotification(notificationCreate);
					}

					/// <summary>
					/// The result comes straight from the custom hook.
					/// </summary>
					internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
					{
						return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
					}

					/// <summary>
					/// Applies server-pushed changes packet by packet, in the order given. Each
					/// packet names one property and carries a version number.
					/// </summary>
					internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
					{
						foreach (NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
						{
							int version = notificationPacket.Version;

							// The packet's integer id is cast to PropertyId. Ids not listed here
							// go to the custom hook.
							switch ((PropertyId) notificationPacket.PropertyId_Int)
							{
											case PropertyId.BodyHCyl_Angle:
												// SetVersionAndUpdate receives the field by ref and
												// the packet version, so the base class decides
												// whether to overwrite the field. NewValue must box
												// a Double exactly, or the unboxing cast throws
												// InvalidCastException.
												SetVersionAndUpdate(PropertyId.BodyHCyl_Angle, version, ref _fieldAngle, (Double) notificationPacket.NewValue);
												break;
											case PropertyId.BodyHCyl_Color:
												// Color is assigned straight from the packet's
												// ColorValue. Unlike the other properties, this does
												// not go through SetVersionAndUpdate and uses no
												// version number.
												_fieldColor = notificationPacket.ColorValue;
												break;
											case PropertyId.BodyHCyl_Reflectivity:
												// NewValue must box an Int32 here. A boxed Double
												// would make this cast throw.
												SetVersionAndUpdate(PropertyId.BodyHCyl_Reflectivity, version, ref _fieldReflectivity, (Int32) notificationPacket.NewValue);
												break;
											case PropertyId.BodyHCyl_Length:
												SetVersionAndUpdate(PropertyId.BodyHCyl_Length, version, ref _fieldLength, (Double) notificationPacket.NewValue);
												break;
											case PropertyId.BodyHCyl_Diameter:
												SetVersionAndUpdate(PropertyId.BodyHCyl_Diameter, version, ref _fieldDiameter, (Double) notificationPacket.NewValue);
												break;
										default:
												OnCustomProcessUpdateNotification(notificationPacket);
												break;
							}
						}
					}
					#endregion

					#region Server Traversal Methods
					/// <summary>
					/// Logs around InternalFindObject. The start message depends on the debug flag,
					/// but the result message in finally is always written, and it reports "did not
					/// find" if an exception was thrown.
					/// </summary>
					public override IObject FindObject(int nOid)
					{
						IObject findObject = null;
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl[{1}]:FindObject({0})", nOid, OID);
						}
						// An exception is logged and rethrown, so callers still see it.
						try
						{
							findObject = InternalFindObject(nOid);
						}
						catch (Exception e)
						{
							Logger.DoLog("BodyHCyl.FindObject(): Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
						finally
						{
							if (findObject != null)
							{
								Logger.DoLog("BodyHCyl[{2}].FindObject({0}) found object type: {1}", nOid, findObject.GetType().Name,OID);
							}
							else
							{
								Logger.DoLog("BodyHCyl[{1}].FindObject({0}) did not find Object", nOid, OID);
							}
						}
						return findObject;
					}

					/// <summary>
					/// Same wrapper pattern as FindObject, but around the deep search.
					/// </summary>
					public override IObject FindObjectDeep(int nOid)
					{
						IObject findObject = null;
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl[{1}]:FindObjectDeep({0})", nOid, OID);
						}
						try
						{
							findObject = InternalFindObjectDeep(nOid);
						}
						catch (Exception e)
						{
							Logger.DoLog("BodyHCyl.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
						finally
						{
							if (findObject != null)
							{
								Logger.DoLog("BodyHCyl[{2}].FindObjectDeep({0}) found object type: {1}", nOid, findObject.GetType().Name, OID);
							}
							else
							{
								Logger.DoLog("BodyHCyl[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
							}
						}
						return findObject;
					}

					/// <summary>
					/// Adds server objects found below this one to dictServerObjects, mapping each
					/// to its hierarchy level.
					/// </summary>
					public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
					{
						// Checked first, because the finally block reads dictServerObjects.Count.
						if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
						}
						try
						{
							InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
						}
						catch (Exception e)
						{
							Logger.DoLog("BodyHCyl.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
						finally
						{
							// The count logged is the dictionary's total size, including any
							// entries the caller added before this call.
							Logger.DoLog("BodyHCyl[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel,OID,dictServerObjects.Count);
						}
					}

					/// <summary>
					/// Appends this object and then its sub-objects to childObjects. A null list is
					/// rejected before any work is done.
					/// </summary>
					public override void GetChildSubObjects(List<IObject> childObjects)
					{
						if (childObjects == null) throw new ArgumentNullException("childObjects");
						{
							try
							{
								InternalGetChildSubObjects(childObjects);
							}
							catch (Exception e)
							{
								Logger.DoLog("BodyHCyl.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
					}

					/// <summary>
					/// Same wrapper pattern as FindObject, but searches by server object id.
					/// </summary>
					public override IObject FindServerObject(int nServerObjectId)
					{
						IObject findObject = null;
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl[{1}]:FindServerObject({0})", nServerObjectId, OID);
						}
						try
						{
							findObject = InternalFindServerObject(nServerObjectId);
						}
						catch (Exception e)
						{
							Logger.DoLog("BodyHCyl.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
						finally
						{
							if (findObject != null)
							{
								Logger.DoLog("BodyHCyl[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, findObject.GetType().Name, OID);
							}
							else
							{
								Logger.DoLog("BodyHCyl[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
							}
						}
						return findObject;
					}

					/// <summary>
					/// Same wrapper pattern as FindObject. The logged result is false if an
					/// exception was thrown.
					/// </summary>
					public override bool IsReferencedInHierarchy(int nOid)
					{
						bool isReferenced = false;
						if (Logger.IsDebugEnabled)
						{
							Logger.DoLog("Starting BodyHCyl[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
						}
						try
						{
							isReferenced = InternalIsReferencedInHierarchy(nOid);
						}
						catch (Exception e)
						{
							Logger.DoLog("BodyHCyl.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
						finally
						{
							Logger.DoLog("BodyHCyl[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced,OID);
						}
						return isReferenced;
					}
					#endregion

					#region Undo Methods

					/// <summary>
					/// Swaps the stored value with the current field value. The field takes the
					/// recorded value, and the value it had before is stored back into the operation.
					/// Only the first entry of the operation is read. The field is changed locally
					/// only, with no server call and no transaction.
					/// </summary>
					void IUndo.Undo(UndoOperation operation)
					{
						//Only one change could happen at a time
						UndoProperty change = operation[0];

						// The undo entry holds the property id and the value to restore. Its Value
						// is overwritten at the end.
						PropertyId property = change.Id;
						object value = change.Value;

						switch (property)
						{
											case PropertyId.BodyHCyl_Angle:  //(PropertyType.Primitive,Double)
																Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + property + "] Value ] [" + _fieldAngle + "] Orig Value = [" + value + "].", "Undo");
																// The current value is kept so it can be stored
																// back. Example: Length is 12 and the entry holds
																// 10, so afterwards the field is 10 and the entry
																// holds 12. Applying the same entry again gives back
																// 12.
																var currentAngle = _fieldAngle;
																// The stored object must box a Double, or the cast
																// throws before the field changes.
																_fieldAngle = (Double) value;
																value = currentAngle;
																break;
											case PropertyId.BodyHCyl_Color:  //(PropertyType.Primitive,Color)
																Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + property + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
																var currentColor = _fieldColor;
																_fieldColor = (Color) value;
																value = currentColor;
																break;
											case PropertyId.BodyHCyl_Reflectivity:  //(PropertyType.Primitive,Int32)
																Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + property + "] Value ] [" + _fieldReflectivity + "] Orig Value = [" + value + "].", "Undo");
																var currentReflectivity = _fieldReflectivity;
																_fieldReflectivity = (Int32) value;
																value = currentReflectivity;
																break;
											case PropertyId.BodyHCyl_Length:  //(PropertyType.Primitive,Double)
																Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + property + "] Value ] [" + _fieldLength + "] Orig Value = [" + value + "].", "Undo");
																var currentLength = _fieldLength;
																_fieldLength = (Double) value;
																value = currentLength;
																break;
											case PropertyId.BodyHCyl_Diameter:  //(PropertyType.Primitive,Double)
																Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + property + "] Value ] [" + _fieldDiameter + "] Orig Value = [" + value + "].", "Undo");
																var currentDiameter = _fieldDiameter;
																_fieldDiameter = (Double) value;
																value = currentDiameter;
																break;
										default:
																// Properties not listed here go to the custom hook.
																// Its return value is what gets stored back into the
																// entry.
																value = OnCustomUndo(property, value);
																break;
						}
						// Writing the previous value back is what lets the same operation be used
						// to reverse this undo.
						change.Value = value;
					}
					#endregion

	                #region Internal Server Traversal or Invalidation

	                /// <summary>
	                /// Matches on this object's own OID first. Only a miss falls through to the
	                /// overridable hook, which returns null when nothing is found.
	                /// </summary>
	                public override IObject InternalFindObject(int nOid)
	                {
		                try
		                {
			                if (OID == nOid)
			                {
				                return this;
			                }

			                IObject returnObject = null;

			                returnObject = OnInternalFindObject(nOid);

			                return returnObject;
		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("BodyHCyl.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }
	                }

	                /// <summary>
	                /// Same as InternalFindObject, but falls through to the deep-search hook.
	                /// </summary>
	                public override IObject InternalFindObjectDeep(int nOid)
	                {
		                try
		                {
			                IObject returnObject = null;
			                if (OID == nOid)
			                {
				                return this;
			                }

			                returnObject = OnInternalFindObjectDeep(nOid);

			                return returnObject;
		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("BodyHCyl.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }

	                }

	                /// <summary>
	                /// Goes straight to the hook, without comparing any id of this object.
	                /// </summary>
	                public override IObject InternalFindServerObject(int nServerObjectId)
	                {

		                try
		                {
			                IObject returnObject = null;

			                returnObject = OnInternalFindServerObject(nServerObjectId);
			                return returnObject;
		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("BodyHCyl.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }
	                }

	                /// <summary>
	                /// Child objects sit one level deeper than this one. Example: called with level
	                /// 2, the hook receives 3, while the caller's own variable stays 2 because the
	                /// int is passed by value.
	                /// </summary>
	                public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
	                {

		                try
		                {
			                nHierarchyLevel++;
			                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("BodyHCyl.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }

	                }

	                /// <summary>
	                /// This object is added before the hook runs, so it always comes before any
	                /// sub-objects the hook appends.
	                /// </summary>
	                public override void InternalGetChildSubObjects(List<IObject> childObjects)
	                {
		                try
		                {

			                childObjects.Add(this);
			                OnInternalGetChildSubObjects(childObjects);

		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("BodyHCyl.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }
	                }

	                /// <summary>
	                /// Returns true when the OID is this object's own. Otherwise the hook decides.
	                /// </summary>
	                public override bool InternalIsReferencedInHierarchy(int nOid)
	                {
		                try
		                {
			                if (OID == nOid)
			                {
				                return true;
			                }
			                return OnInternalIsReferencedInHierarchy(nOid);
		                }
		                catch (Exception e)
		                {
			                Logger.DoLog("BodyHCyl.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
			                throw;
		                }
	                }


	                #endregion
				}
}
