/*
 * Client-side proxy for one fixed processing feeder division: an ID, X/Y/Z offsets, X/Y sizes, a
 * 2D shape and a color, kept on a remote service that is reached through a session channel. The
 * public constructors ask the service to create the object and pass the returned data contract to
 * LoadData, which copies the values into private fields and registers the instance in the
 * session's object cache. Getters read the local fields. Each setter first sends the new value to
 * the service, then records the old value with the rollback manager, and only then updates its
 * field, all inside a session transaction and a retry loop. Server update notifications and
 * IUndo.Undo write the same fields directly without calling the service, while the find and
 * child-collection methods delegate to base-class hooks and add logging.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FixedProcessingFeederDivision;

using Notifications = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// Serializable, and implements IDeserializationCallback, so a deserialized instance can reattach
  /// to a session; IUndo lets the rollback machinery restore the field values the setters recorded
  /// before each change.
  /// </summary>
  [Serializable]
  public sealed class FixedProcessingFeederDivision : NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, IUndo
  {
        #region Private members

        //: int
        private int _fieldID = 1;
        //: double
        private double _fieldOffsetX;
        //: double
        private double _fieldOffsetY;
        //: double
        private double _fieldOffsetZ;
        //: double
        private double _fieldSizeX;
        //: double
        private double _fieldSizeY;
        //-: Shape2D
        private ProxyBizTypes.Shape2D _fieldShape = ProxyBizTypes.Shape2D.Rectangle;
        //-: Color
        private Color _fieldColor;

        #endregion

        #region Constructors and finalizers

        #region Public

        /// <summary>
        /// Calls the parameterless base constructor, so SessionInstance is whatever the base class
        /// provides without an explicit session. The Obsolete attribute only produces a
        /// compile-time warning; the code runs the same as the session overload.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FixedProcessingFeederDivision(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FixedProcessingFeederDivision(int? nID, double? dOffsetX, double? dOffsetY, double? dOffsetZ, double? dSizeX, double? dSizeY, ProxyBizTypes.Shape2D? objShape, Color? objColor)
            : base()
        {
            // The start message is written only at debug level. The error log in the catch below
            // is written at every level.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision(nID,dOffsetX,dOffsetY,dOffsetZ,dSizeX,dSizeY,(DataContractBizTypes.Shape2D)(int)objShape,objColor)");

            // The create runs inside a session transaction. If an exception escapes the loop, the
            // using block disposes the scope before Commit is reached.
            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                // The loop has no increment. It ends through break after a successful call, or
                // when the helper calls, which take nRetryNumber by ref, raise it to
                // MaxNumberOfRetryAttempts.
                for (int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // When the service is marked dead and the session is not initializing,
                        // this pass only runs a liveness check. The create is tried again on the
                        // next pass.
                        if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

                        else
                        {
                            // Only non-null arguments are copied, and the others keep the
                            // contract's own defaults. For example, nID null and dOffsetX 4.0 set
                            // only OffsetX = 4.0 on the data sent.
                            Data data = new Data();

                            if (nID != null)
                                data.ID = (int)nID.Value;
                            if (dOffsetX != null)
                                data.OffsetX = (double)dOffsetX.Value;
                            if (dOffsetY != null)
                                data.OffsetY = (double)dOffsetY.Value;
                            if (dOffsetZ != null)
                                data.OffsetZ = (double)dOffsetZ.Value;
                            if (dSizeX != null)
                                data.SizeX = (double)dSizeX.Value;
                            if (dSizeY != null)
                                data.SizeY = (double)dSizeY.Value;
                            // The shape crosses the channel as its underlying int, through
                            // Shape_Int.
                            if (objShape != null)
                                data.Shape_Int = (int)objShape.Value;
                            if (objColor != null)
                                data.Color = (Color)objColor.Value;

                            // The service returns the data of the created object, and LoadData
                            // copies that data into the fields. The local state therefore reflects
                            // what the service stored, which is not necessarily the arguments
                            // passed.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            // A successful round trip marks the service alive, so later calls skip
                            // the liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication failures are handed to the helper, which advances the
                        // retry counter by ref, and the loop tries again.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        // Socket errors are retried in the same way as WCF communication errors.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged with the full signature and rethrown. It
                        // leaves the loop, and the transaction is not committed.
                        Logger.DoLog("FixedProcessingFeederDivision(int? nID,double? dOffsetX,double? dOffsetY,double? dOffsetZ,double? dSizeX,double? dSizeY,ProxyBizTypes.Shape2D? objShape,System.Drawing.Color? objColor): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Commit is reached after a successful create, and also when the retries run out
                // without an exception escaping the loop.
                trans.Commit();
            }
        }
        /// <summary>
        /// Same create-with-values flow as the overload above, but bound to the session the caller
        /// passes, through base(session).
        /// </summary>
        public FixedProcessingFeederDivision(int? nID, double? dOffsetX, double? dOffsetY, double? dOffsetZ, double? dSizeX, double? dSizeY, ProxyBizTypes.Shape2D? objShape, Color? objColor, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision(nID,dOffsetX,dOffsetY,dOffsetZ,dSizeX,dSizeY,(DataContractBizTypes.Shape2D)(int)objShape,objColor)");

            using (TransactionScope trans = new TransactionScope(SessionInstance))
            {
                for (int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

                        else
                        {
                            Data data = new Data();

                            if (nID != null)
                                data.ID = (int)nID.Value;
                            if (dOffsetX != null)
                                data.OffsetX = (double)dOffsetX.Value;
                            if (dOffsetY != null)
                                data.OffsetY = (double)dOffsetY.Value;
                            if (dOffsetZ != null)
                                data.OffsetZ = (double)dOffsetZ.Value;
                            if (dSizeX != null)
                                data.SizeX = (double)dSizeX.Value;
                            if (dSizeY != null)
                                data.SizeY = (double)dSizeY.Value;
                            if (objShape != null)
                                data.Shape_Int = (int)objShape.Value;
                            if (objColor != null)
                                data.Color = (Color)objColor.Value;

                            // The created object's data comes back from the service channel of
                            // this explicit session and replaces the local field values.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        // The retry counter is advanced by the helper through ref. Without that,
                        // this loop would not end while errors repeat.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FixedProcessingFeederDivision(int? nID,double? dOffsetX,double? dOffsetY,double? dOffsetZ,double? dSizeX,double? dSizeY,ProxyBizTypes.Shape2D? objShape,System.Drawing.Color? objColor, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Commits the session transaction opened for this create.
                trans.Commit();
            }
        }

        #endregion

        #region Private/Protected

        #endregion

        #endregion
        #region IDeserializationCallback Members

        /// <summary>
        /// Runs after the whole object graph has been deserialized, so the session and parent links
        /// are restored only once every object exists.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The instance takes the session that is marked as initializing for deserialization.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Resource objects are registered again in the static non-server cache under their
            // OID, provided a session was set.
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);
            // Parent references are rebuilt now that the rest of the graph is available.
            SetParentsAfterDeserialization();
        }

        #endregion

        #region [Auto generated] Constructors and finalplizer code

        #region Public

        /// <summary>
        /// Creates an empty object on the service with default values. Unlike the valued
        /// constructors, it opens no transaction scope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FixedProcessingFeederDivision(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FixedProcessingFeederDivision()
            : base()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision()");

            for (int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);
                    else
                    {
                        // Create takes no initial data, so every field comes from what the service
                        // returns.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FixedProcessingFeederDivision(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Session-bound version of the default create. It uses the same retry handling, and it
        /// also opens no transaction.
        /// </summary>
        public FixedProcessingFeederDivision(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision()");

            for (int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FixedProcessingFeederDivision(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Server Obbject
        /// </summary>
		internal FixedProcessingFeederDivision(Data data, IObject parent, Session session)
			: base(session)
        {
            // Builds the proxy from data already received. No service call is made; the object is
            // parented with the flag set to true and added to the parent's sub-object cache.
            SetParent(parent, true);
            LoadData(data);

            AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Same as the data constructor above, but it passes false to SetParent and records the
		/// association id used by OnUpdatedAssociation.
		/// </summary>
		internal FixedProcessingFeederDivision(Data data, IObject parent, AssociationId aid, Session session)
			: base(session)
        {
            SetParent(parent, false);
            LoadData(data);

            // _aid is stored after LoadData and before the cache registration.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Subobject
        /// </summary>
        internal FixedProcessingFeederDivision(IObject parent, Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // Created from a server create notification. The values come from the embedded update
            // notification, if there is one, rather than from a service call.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FixedProcessingFeederDivision);

            // Without an update notification, the fields keep their initializer defaults, for
            // example ID 1 and Shape Rectangle.
            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);

            // Marked loaded even though nothing was fetched, so later LoadData calls on a resource
            // object return early.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Creates a loaded placeholder with default field values and the given association id. No
		/// data is loaded and no service call is made.
		/// </summary>
		internal FixedProcessingFeederDivision(IObject parent, AssociationId aid, Session session)
			: base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FixedProcessingFeederDivision);

            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Base-class entry point for loading. A contract of any other type fails the as-cast and
		/// is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Data objData = data as Data;

            if (objData != null)
                LoadData(objData);
        }

		/// <summary>
		/// Copies a data contract into the fields and registers the object in the session caches.
		/// The whole load runs under LockObject, so concurrent loads of the same instance are
		/// serialized.
		/// </summary>
		internal void LoadData(Data data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten, which also covers
                // Reload on such an object.
                if (IsLoaded && IsResourceObject)
                    return;
                
                Logger.DoLog("Loading FixedProcessingFeederDivision with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being replaced and is set back to true
                // at the end.
                IsLoaded = false;

                // Negative OIDs are looked up in the session's MapOids. For example, if MapOids
                // holds -5 → 1234, data.OID becomes 1234 before SetOid; an unmapped negative OID
                // is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }
                // The fields are copied in the order below. Shape arrives as an int and is cast to
                // the enum without any range check.
                SetOid(data.OID);
                this._fieldID = data.ID;
                this._fieldOffsetX = data.OffsetX;
                this._fieldOffsetY = data.OffsetY;
                this._fieldOffsetZ = data.OffsetZ;
                this._fieldSizeX = data.SizeX;
                this._fieldSizeY = data.SizeY;
                this._fieldShape = (ProxyBizTypes.Shape2D)data.Shape_Int;
                this._fieldColor = data.Color;
                // Registered as a newly created non-server object under the final OID before the
                // base class loads its own part.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);

                // Resource objects are also placed in the static non-server cache.
                if (IsResourceObject)
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                // Type update and the completion hook run before IsLoaded is set back to true.
                UpdateObjectType(ObjectType.FixedProcessingFeederDivision);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Fetches current data from the service, addressed by OID, parent and server object id,
        /// and loads it with the same retry handling as the constructors. It opens no transaction.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision.Reload()");

            for (int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

					else
					{
						// The returned data goes through LoadData, so a loaded resource object
						// keeps its existing values.
						Data data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);

						SessionInstance.IsServiceAlive = true;
						break;
					}
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FixedProcessingFeederDivision.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
        #region Properties

        #region Public

		#region ID

		/// <summary>
		/// The DefaultValue of 1 matches the initializer of _fieldID.
		/// </summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Id")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(1)]
		public int ID
		{
			get
			{
				return this._fieldID;
			}
			// Setter pattern shared by every property: it returns early on an equal value, then,
			// inside a transaction and a retry loop, calls the service, records the old value for
			// rollback, updates the field, and commits.
			set
			{
				// An unchanged value causes no service call and no rollback entry. For example,
				// setting ID to 1 when it is already 1 returns immediately.
				if(_fieldID.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// The service call comes first. If it throws, neither the rollback
								// manager nor the field has been touched.
								GetChannel().set_ID(OID, ParentId, ServerObjectId, (int)value);
												// The previous value is recorded under its property
												// id, so IUndo.Undo can swap it back.
												RollbackManager.Set(this._fieldID, PropertyId.FixedProcessingFeederDivision_ID, this);
												// The local field changes only after the service has
												// accepted the value.
												this._fieldID = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:int ID: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// Commits after success, and also after the retries run out without an
					// exception escaping the loop.
					trans.Commit();
				}
			}
		}

		#endregion

		#region OffsetX

		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Offset in X")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		public double OffsetX
		{
			get
			{
				return this._fieldOffsetX;
			}
			set
			{
				// Uses double.Equals, so an exact match returns early; NaN is also treated as
				// equal to NaN here.
				if(_fieldOffsetX.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// Sends the offset to the service before any local change is made.
								GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, (double)value);
												// The old OffsetX is recorded before it is
												// overwritten.
												RollbackManager.Set(this._fieldOffsetX, PropertyId.FixedProcessingFeederDivision_OffsetX, this);
												this._fieldOffsetX = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:double OffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					trans.Commit();
				}
			}
		}

		#endregion

		#region OffsetY

		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Offset in Y")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		public double OffsetY
		{
			get
			{
				return this._fieldOffsetY;
			}
			set
			{
				// Identical value: no round trip and no rollback entry.
				if(_fieldOffsetY.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// The service update precedes the rollback record and the field
								// write.
								GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, (double)value);
												RollbackManager.Set(this._fieldOffsetY, PropertyId.FixedProcessingFeederDivision_OffsetY, this);
												this._fieldOffsetY = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:double OffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					trans.Commit();
				}
			}
		}

		#endregion

		#region OffsetZ

		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Offset in Z")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		public double OffsetZ
		{
			get
			{
				return this._fieldOffsetZ;
			}
			set
			{
				// Identical value: no round trip and no rollback entry.
				if(_fieldOffsetZ.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// The Z offset goes to the service before any local change is
								// made.
								GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, (double)value);
												RollbackManager.Set(this._fieldOffsetZ, PropertyId.FixedProcessingFeederDivision_OffsetZ, this);
												this._fieldOffsetZ = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:double OffsetZ: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					trans.Commit();
				}
			}
		}

		#endregion

		#region SizeX

		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Size in X")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		public double SizeX
		{
			get
			{
				return this._fieldSizeX;
			}
			set
			{
				// Identical value: no round trip and no rollback entry.
				if(_fieldSizeX.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// The X size is sent first, and only a successful call reaches the
								// rollback record below.
								GetChannel().set_SizeX(OID, ParentId, ServerObjectId, (double)value);
												RollbackManager.Set(this._fieldSizeX, PropertyId.FixedProcessingFeederDivision_SizeX, this);
												this._fieldSizeX = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:double SizeX: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					trans.Commit();
				}
			}
		}

		#endregion

		#region SizeY

		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Size in Y")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		public double SizeY
		{
			get
			{
				return this._fieldSizeY;
			}
			set
			{
				// Identical value: no round trip and no rollback entry.
				if(_fieldSizeY.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// The Y size is sent first, and only a successful call reaches the
								// rollback record below.
								GetChannel().set_SizeY(OID, ParentId, ServerObjectId, (double)value);
												RollbackManager.Set(this._fieldSizeY, PropertyId.FixedProcessingFeederDivision_SizeY, this);
												this._fieldSizeY = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:double SizeY: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					trans.Commit();
				}
			}
		}

		#endregion

		#region Shape

		/// <summary>
		/// The DefaultValue of Rectangle matches the initializer of _fieldShape.
		/// </summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Defines the shape of the processing division")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[DefaultValue(ProxyBizTypes.Shape2D.Rectangle)]
		public ProxyBizTypes.Shape2D Shape
		{
			get
			{
				return this._fieldShape;
			}
			set
			{
				// Compares enum values, so the same shape returns early.
				if(_fieldShape.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// The enum is sent as its int value through set_Shape_Int.
								GetChannel().set_Shape_Int(OID, ParentId, ServerObjectId, (int)value);
												// The enum value itself is recorded, and Undo casts
												// it back to Shape2D.
												RollbackManager.Set(this._fieldShape, PropertyId.FixedProcessingFeederDivision_Shape, this);
												this._fieldShape = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:ProxyBizTypes.Shape2D Shape: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					trans.Commit();
				}
			}
		}

		#endregion

		#region Color

		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Color of the division")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(null)]
		public Color Color
		{
			get
			{
				return this._fieldColor;
			}
			set
			{
				// Color.Equals compares the ARGB value and the name or known-color state, so two
				// colors with the same ARGB but different origins are not equal and will trigger a
				// call.
				if(_fieldColor.Equals(value))
					return;
				using(TransactionScope trans = new TransactionScope(SessionInstance))
				{
					for(int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

							else
							{
								// Color is passed to the service as it is, without conversion.
								GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
												// The old Color is recorded for rollback before the
												// field is replaced.
												RollbackManager.Set(this._fieldColor, PropertyId.FixedProcessingFeederDivision_Color, this);
												this._fieldColor = value;
												SessionInstance.IsServiceAlive = true;
												break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("FixedProcessingFeederDivision:System.Drawing.Color Color: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					trans.Commit();
				}
			}
		}

		#endregion

        #endregion

        #region Internal

        #endregion

        #endregion
        /// <summary>
        /// Reports the current association id to the service, as an int, using the same retry
        /// handling and no transaction.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision.OnUpdatedAssociation()");

            for (int nRetryNumber = 0; nRetryNumber < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing))
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryNumber);

                    else
                    {
                        // The value sent is the _aid stored by the aid constructors, or whatever
                        // the base class set.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryNumber, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FixedProcessingFeederDivision.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        #region Private

        #endregion

        #region Internal

        /// <summary>
        /// Returns this instance when the OID matches, and otherwise lets the base hook search
        /// further.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return this;

                IObject result = OnInternalFindObject(nOid);
                return result;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Deep variant: the own OID is checked first, then the base hook searches deeper.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return this;

                IObject result = OnInternalFindObjectDeep(nOid);
                return result;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Goes straight to the base hook, with no comparison against this object's own ids.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject result = OnInternalFindServerObject(nServerObjectId);
                return result;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Collects server objects below this one into the dictionary, keyed with their hierarchy
        /// level.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Level is raised by one before descending. For example, a call at level 2 passes
                // level 3 to the hook.
                nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// This object is added before its children, so the list begins with this instance followed
        /// by the hook's results.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// True when the OID is this object's own; otherwise the base hook decides.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return true;

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        #endregion

        #region IContract Members

        /// <summary>
        /// Resolves the service channel by contract name for this object's session on every call,
        /// so a re-established session channel is picked up.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFixedProcessingFeederDivision GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFixedProcessingFeederDivision>("IFixedProcessingFeederDivision", SessionInstance);
        }

        /// <summary>
        /// Exposes the raw service channel through IProxy.
        /// </summary>
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region IBaseDataContract Members

		/// <summary>
		/// Create notifications are passed to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Notifications.NotificationCreateSubObject notificationCreate)
        {
			AssociationId aidCreate = (AssociationId)notificationCreate.AID_Int;

			OnCustomProcessCreateNotification(notificationCreate);
        }

		/// <summary>
		/// The result comes entirely from the custom hook.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

		/// <summary>
		/// Applies server-side property changes to the local fields without calling the service or
		/// recording rollback entries.
		/// </summary>
		internal override void ProcessUpdateNotification(Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order received, so a later packet for the same property
            // overwrites an earlier one.
            foreach (Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int nPacketVersion = packet.Version;
                // The packet's property id is cast to PropertyId to choose the field to update.
                switch ((PropertyId)packet.PropertyId_Int)
                {
					case PropertyId.FixedProcessingFeederDivision_ID:
                        // SetVersionAndUpdate receives the packet version together with the field
                        // by ref, so the base class controls whether the new value is stored.
                        SetVersionAndUpdate(PropertyId.FixedProcessingFeederDivision_ID, nPacketVersion, ref this._fieldID, (int)packet.NewValue);
                        break;
					case PropertyId.FixedProcessingFeederDivision_OffsetX:
                        SetVersionAndUpdate(PropertyId.FixedProcessingFeederDivision_OffsetX, nPacketVersion, ref this._fieldOffsetX, (double)packet.NewValue);
                        break;
					case PropertyId.FixedProcessingFeederDivision_OffsetY:
                        SetVersionAndUpdate(PropertyId.FixedProcessingFeederDivision_OffsetY, nPacketVersion, ref this._fieldOffsetY, (double)packet.NewValue);
                        break;
					case PropertyId.FixedProcessingFeederDivision_OffsetZ:
                        SetVersionAndUpdate(PropertyId.FixedProcessingFeederDivision_OffsetZ, nPacketVersion, ref this._fieldOffsetZ, (double)packet.NewValue);
                        break;
					case PropertyId.FixedProcessingFeederDivision_SizeX:
                        SetVersionAndUpdate(PropertyId.FixedProcessingFeederDivision_SizeX, nPacketVersion, ref this._fieldSizeX, (double)packet.NewValue);
                        break;
					case PropertyId.FixedProcessingFeederDivision_SizeY:
                        SetVersionAndUpdate(PropertyId.FixedProcessingFeederDivision_SizeY, nPacketVersion, ref this._fieldSizeY, (double)packet.NewValue);
                        break;
					case PropertyId.FixedProcessingFeederDivision_Shape:
                        // NewValue is cast to Shape2D before the versioned update.
                        SetVersionAndUpdate(PropertyId.FixedProcessingFeederDivision_Shape, nPacketVersion, ref this._fieldShape, (ProxyBizTypes.Shape2D)packet.NewValue);
                        break;
					case PropertyId.FixedProcessingFeederDivision_Color:
                        // Color takes packet.ColorValue directly, with no version argument, unlike
                        // the other properties.
                        this._fieldColor = packet.ColorValue;
                        break;
                    default:
                        // Property ids not handled here go to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion

        #region INonServerObject Members

        /// <summary>
        /// Public wrapper around InternalFindObject that logs the search. The outcome log in the
        /// finally block is written at every log level.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision[{1}]:FindObject({0})", nOid, OID);
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // The finally block runs after a rethrow as well, so a failed search is also
                // logged as "did not find".
                if (result != null)
                    Logger.DoLog("FixedProcessingFeederDivision[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                else
                    Logger.DoLog("FixedProcessingFeederDivision[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
            return result;
        }

        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep, with the same outcome logging in finally.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (result != null)
                    Logger.DoLog("FixedProcessingFeederDivision[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                else
                    Logger.DoLog("FixedProcessingFeederDivision[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return result;
        }
        /// <summary>
        /// Validates the dictionary and then delegates. The level is incremented inside the
        /// internal method, not here.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Null is rejected up front because the finally block reads dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // Count is the size of the whole dictionary, so it includes entries the caller
                // added before this call.
                Logger.DoLog("FixedProcessingFeederDivision[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        /// <summary>
        /// Validates the list and then delegates. This object is included in the result by the
        /// internal method.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Null is rejected before the internal method calls Add on the list.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (result != null)
                    Logger.DoLog("FixedProcessingFeederDivision[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                else
                    Logger.DoLog("FixedProcessingFeederDivision[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
            return result;
        }

        /// <summary>
        /// Logging wrapper around InternalIsReferencedInHierarchy. The result starts as false, so
        /// false is logged if the internal call throws.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting FixedProcessingFeederDivision[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FixedProcessingFeederDivision.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // Logged at every level, including after an exception.
                Logger.DoLog("FixedProcessingFeederDivision[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            return result;
        }
		#endregion

		#region IUndo Members

		/// <summary>
		/// Swaps a field with the value recorded by a setter. Only the first property of the
		/// operation is read.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// operation[0] holds the property id and the value saved before the change.
			UndoProperty property = operation[0];
			PropertyId eProperty = property.Id;
			object fieldObject = property.Value;

			switch (eProperty)
			{
				case PropertyId.FixedProcessingFeederDivision_ID:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldID + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						// The current value is kept in temp so it can be written back into the
						// operation. For example, OffsetX 3.0 with a saved 1.0 gives the field 1.0
						// and property.Value 3.0.
						object temp = (object)this._fieldID;
						this._fieldID = (int)fieldObject;
						fieldObject = temp;
					}
					break;
				case PropertyId.FixedProcessingFeederDivision_OffsetX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldOffsetX + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						object temp = (object)this._fieldOffsetX;
						this._fieldOffsetX = (double)fieldObject;
						fieldObject = temp;
					}
					break;
				case PropertyId.FixedProcessingFeederDivision_OffsetY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldOffsetY + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						object temp = (object)this._fieldOffsetY;
						this._fieldOffsetY = (double)fieldObject;
						fieldObject = temp;
					}
					break;
				case PropertyId.FixedProcessingFeederDivision_OffsetZ:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldOffsetZ + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						object temp = (object)this._fieldOffsetZ;
						this._fieldOffsetZ = (double)fieldObject;
						fieldObject = temp;
					}
					break;
				case PropertyId.FixedProcessingFeederDivision_SizeX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldSizeX + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						object temp = (object)this._fieldSizeX;
						this._fieldSizeX = (double)fieldObject;
						fieldObject = temp;
					}
					break;
				case PropertyId.FixedProcessingFeederDivision_SizeY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldSizeY + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						object temp = (object)this._fieldSizeY;
						this._fieldSizeY = (double)fieldObject;
						fieldObject = temp;
					}
					break;
				case PropertyId.FixedProcessingFeederDivision_Shape:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldShape + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						object temp = (object)this._fieldShape;
						this._fieldShape = (ProxyBizTypes.Shape2D)fieldObject;
						fieldObject = temp;
					}
					break;
				case PropertyId.FixedProcessingFeederDivision_Color:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + this._fieldColor + "] Orig Value = [" + fieldObject + "].", "Undo");
					{
						object temp = (object)this._fieldColor;
						this._fieldColor = (Color)fieldObject;
						fieldObject = temp;
					}
					break;
				default:
					// Unhandled property ids go to OnCustomUndo, whose return value replaces the
					// stored value.
					fieldObject = OnCustomUndo(eProperty, fieldObject);
					break;
			}
			// Writes the pre-undo value back, so applying the same operation again swaps the two
			// values back.
			property.Value = fieldObject;
		}

		#endregion
    }
}
