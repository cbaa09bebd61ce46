/*
 * Client-side proxy for one gull-wing lead record that a remote service holds. It keeps local
 * copies of nine lead properties, creates or reloads the record over an ILeadGullwing channel, and
 * sends each property change to the server before it updates the local field. Every remote call
 * runs in the same retry loop. When the session is flagged as not alive, the loop first asks
 * ReliableChannelHelper to check the service. Communication and socket failures go back to that
 * helper, and any other exception is logged and rethrown. Full data objects enter through
 * LoadData, single property changes arrive through ProcessUpdateNotification or IUndo.Undo without
 * a server call, and the hierarchy search methods test this object's own OID and pass the rest to
 * base-class hooks.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
#endregion Using

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Sealed, serializable proxy. IDeserializationCallback restores its session, cache entry and
    /// parent links after deserialization. IUndo lets rollback swap field values back. IProxy hands
    /// out the raw service channel.
    /// </summary>
    [Serializable]
    public sealed class LeadGullwing : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Private Fields
        /// <summary>
        /// Has no initializer, so it holds default(Color), which equals Color.Empty, until
        /// LoadData, a notification or the setter assigns it.
        /// </summary>
        private System.Drawing.Color _fieldColor;

        /// <summary>
        /// The initial values of these fields match each property's DefaultValue attribute, e.g. -1
        /// for Reflectivity and 0.2 for SizeTolX. An object built without server data, such as the
        /// AssociationId-only constructor, therefore reports these values.
        /// </summary>
        private int _fieldReflectivity = -1;
        private double _fieldSizeTolX = Convert.ToDouble(0.2);
        private double _fieldSizeTolY = Convert.ToDouble(0.05);
        private double _fieldLength = Convert.ToDouble(2);
        private double _fieldWidth = Convert.ToDouble(0.5);
        private double _fieldContactY = Convert.ToDouble(0.5);
        private double _fieldContactX = Convert.ToDouble(1);
        private double _fieldNotchWidth = Convert.ToDouble(0);
        #endregion Private Fields


        #region Constructors

        #region LeadGullwing
        /// <summary>
        /// Obsolete value constructor. It chains to the parameterless base constructor, so
        /// SessionInstance is whatever that constructor sets up rather than a session chosen by the
        /// caller. Apart from that and its log text, the body matches the session-taking
        /// constructor below.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadGullwing(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadGullwing(int? nReflectivity, double? dSizeTolX, double? dSizeTolY, double? dLength, double? dWidth, double? dContactY, double? dContactX, System.Drawing.Color? objColor, double? dNotchWidth) : base()
		{
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing(nReflectivity,dSizeTolX,dSizeTolY,dLength,dWidth,dContactY,dContactX,objColor,dNotchWidth)");
            }

            // The create call runs inside a TransactionScope on the session. Commit is reached
            // only when the loop finishes without an exception escaping. Otherwise the using block
            // disposes the scope without Commit.
            using(TransactionScope transaction = new TransactionScope(SessionInstance)) 
            {
				// Create the data object.
                for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts ; retryCount++)
                {
					// Each pass of the loop is one attempt. retryCount is passed by ref to the
					// helper methods, so they can change how many attempts remain. If
					// MaxNumberOfRetryAttempts is 0, no attempt runs and the fields keep their
					// initializer defaults.
					try
					{
                        // When the session is flagged as not alive and is not initializing, this
                        // pass only runs the liveness check and makes no create call. The next
                        // pass tries again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
						    ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref retryCount);
                        }
                        else
                        {
							// Only non-null arguments are copied into the request. A null argument
							// leaves that member at whatever value a new data object starts with.
							// For example, passing only dLength = 3 sends a record whose Length is
							// 3 and leaves every other member untouched.
							Contracts.Data.Business.Objects.LeadGullwing data = new Contracts.Data.Business.Objects.LeadGullwing();
							if (nReflectivity != null)
							{
								data.Reflectivity = nReflectivity.Value;
							}
							if (dSizeTolX != null)
							{
								data.SizeTolX = dSizeTolX.Value;
							}
							if (dSizeTolY != null)
							{
								data.SizeTolY = dSizeTolY.Value;
							}
							if (dLength != null)
							{
								data.Length = dLength.Value;
							}
							if (dWidth != null)
							{
								data.Width = dWidth.Value;
							}
							if (dContactY != null)
							{
								data.ContactY = dContactY.Value;
							}
							if (dContactX != null)
							{
								data.ContactX = dContactX.Value;
							}
							if (objColor != null)
							{
								data.Color = objColor.Value;
							}
							if (dNotchWidth != null)
							{
								data.NotchWidth = dNotchWidth.Value;
							}

						    // The server's reply replaces the local request object. LoadData then
						    // copies the reply's OID and values into the fields and caches, so the
						    // proxy reflects what the server stored rather than the raw arguments.
						    data = GetChannel().CreateWithInitialData(data);
						    LoadData(data);
						    // A successful call marks the service alive, so later calls on this
						    // session skip the check-alive branch until something clears the flag.
						    SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
					catch (CommunicationException cex)
					{
						// Communication and socket failures are not rethrown here. The helper
						// receives the counter by ref, and the loop moves on to its next pass.
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException soex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
					}
                    catch (Exception e)
                    {
                        // Any other exception is logged with the full signature and rethrown. This
                        // ends construction, and the transaction is disposed without Commit.
                        Logger.DoLog("LeadGullwing(int? nReflectivity,double? dSizeTolX,double? dSizeTolY,double? dLength,double? dWidth,double? dContactY,double? dContactX,System.Drawing.Color? objColor,double? dNotchWidth): Got exception!",Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                // Reached after a successful break, and also when the loop runs out of attempts
                // without an exception escaping. In that second case no server record was loaded
                // into this proxy.
                transaction.Commit();
            }
		}
        /// <summary>
        /// Same creation sequence as the obsolete constructor, but the caller's session goes to the
        /// base constructor. SessionInstance, the channel lookup and the caches therefore all
        /// belong to that session.
        /// </summary>
        public LeadGullwing(int? nReflectivity, double? dSizeTolX, double? dSizeTolY, double? dLength, double? dWidth, double? dContactY, double? dContactX, System.Drawing.Color? objColor, double? dNotchWidth, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing(nReflectivity,dSizeTolX,dSizeTolY,dLength,dWidth,dContactY,dContactX,objColor,dNotchWidth)");
            }

            using(TransactionScope transaction = new TransactionScope(SessionInstance)) 
            {
				// Create the data object.
                for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts ; retryCount++)
                {
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
						    ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref retryCount);
                        }
                        else
                        {
							Contracts.Data.Business.Objects.LeadGullwing data = new Contracts.Data.Business.Objects.LeadGullwing();
							if (nReflectivity != null)
							{
								data.Reflectivity = nReflectivity.Value;
							}
							if (dSizeTolX != null)
							{
								data.SizeTolX = dSizeTolX.Value;
							}
							if (dSizeTolY != null)
							{
								data.SizeTolY = dSizeTolY.Value;
							}
							if (dLength != null)
							{
								data.Length = dLength.Value;
							}
							if (dWidth != null)
							{
								data.Width = dWidth.Value;
							}
							if (dContactY != null)
							{
								data.ContactY = dContactY.Value;
							}
							if (dContactX != null)
							{
								data.ContactX = dContactX.Value;
							}
							if (objColor != null)
							{
								data.Color = objColor.Value;
							}
							if (dNotchWidth != null)
							{
								data.NotchWidth = dNotchWidth.Value;
							}

						    // As above, the server reply overwrites data before loading, so OID
						    // and values come from the server.
						    data = GetChannel().CreateWithInitialData(data);
						    LoadData(data);
						    SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException soex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
					}
                    catch (Exception e)
                    {
                        Logger.DoLog("LeadGullwing(int? nReflectivity,double? dSizeTolX,double? dSizeTolY,double? dLength,double? dWidth,double? dContactY,double? dContactX,System.Drawing.Color? objColor,double? dNotchWidth, ProxyArch.Session session): Got exception!",Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                transaction.Commit();
            }
		}
        #endregion LeadGullwing

        #region LeadGullwing
        /// <summary>
        /// Read-only and constant: it returns 90 on every call, whatever the lead data holds. No
        /// field in this class stores an angle.
        /// </summary>
        [Documentation("Assign the angle of rotation (degrees)")]
        [DefaultValue(90d)]
        public double AngleDegrees
        {
            get { return Convert.ToDouble(90); }
        }
        #endregion LeadGullwing

        #region LeadGullwing
        [Documentation("Assign the angle of rotation (degrees)"), DefaultValue(1.570796326795)]
        public double Angle
	     {
            // Also constant: it returns π/2 to twelve decimals, which is the 90 degrees of
            // AngleDegrees expressed in radians.
            get { return Convert.ToDouble(1.570796326795); }
        }
        #endregion LeadGullwing

        #region LeadGullwing
        // ReSharper disable once InconsistentNaming
        void IDeserializationCallback.OnDeserialization(object _)
        {
            // Runs after the formatter has rebuilt the object graph. The session is set to the
            // deserialization session first, because the cache registration that follows reads
            // _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put back into the static non-server cache, keyed by the
            // OID that was deserialized with the object.
            if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}

            // Parent links are restored last, once the session and cache entry are in place.
            SetParentsAfterDeserialization();
        }
        #endregion LeadGullwing

        #region LeadGullwing
        /// <summary>
        /// Obsolete empty constructor. It asks the server for a fresh record through Create and
        /// loads it, using the session from the parameterless base constructor. Unlike the value
        /// constructors, it opens no TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadGullwing(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadGullwing(): base()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing()");
            }

            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts ; retryCount++)
            {
				try
				{
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref retryCount);
                    }
                    else
                    {
					// return, rather than break, ends the constructor right after a successful
					// load. If the loop runs out of attempts instead, the constructor finishes
					// with initializer defaults and no OID from the server.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return;
					}
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException soex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
				}
                catch (Exception e)
                {
                    Logger.DoLog("LeadGullwing(): Got exception!",Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        /// <summary>
        /// Session-aware form of the empty constructor. It runs the same retry and load sequence
        /// against the session passed in.
        /// </summary>
        public LeadGullwing(Architecture.Objects.Session session): base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing()");
            }

            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts ; retryCount++)
            {
				try
				{
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref retryCount);
                    }
                    else
                    {
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return;
					}
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException soex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
				}
                catch (Exception e)
                {
                    Logger.DoLog("LeadGullwing(ProxyArch.Session session): Got exception!",Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        #endregion LeadGullwing

        #region LeadGullwing
        /// <summary>
        /// Wraps data that was already fetched for a parent, with no server call. The parent is set
        /// first, the data is loaded, and then the object is added to the sub-object cache through
        /// the parent.
        /// </summary>
        internal LeadGullwing(Contracts.Data.Business.Objects.LeadGullwing data, IObject parent, Architecture.Objects.Session session) : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the data-and-parent constructor, except that SetParent gets false and the
        /// association id is stored after loading. OnUpdatedAssociation later sends this _aid to
        /// the server.
        /// </summary>
        internal LeadGullwing(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadGullwing data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a create notification, without a server round trip. The base constructor
        /// receives the notification, the object type is set explicitly, and any update packets
        /// carried with it are applied through ProcessUpdateNotification. Properties with no packet
        /// keep their initializer defaults.
        /// </summary>
        internal LeadGullwing(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadGullwing);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);

            }

            // IsLoaded is set directly because LoadData never runs on this path.
            IsLoaded = true;
         
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Association-only placeholder. No data is loaded, so every property reads its initializer
        /// default, e.g. Length 2 and Reflectivity -1, until an update notification or Reload
        /// changes it. The object is still marked loaded and cached under the parent.
        /// </summary>
        internal LeadGullwing(IObject parent, AssociationId aid, Architecture.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadGullwing);
            _aid = aid;
           
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion LeadGullwing

        #endregion Constructors

        #region LoadDataFromBase
		/// <summary>
		/// Entry point for base-class code that holds a generic data object. Only a LeadGullwing
		/// data object is loaded. Any other type, or null, is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var specificData = data as Contracts.Data.Business.Objects.LeadGullwing;
            if (specificData != null)
            {
				LoadData(specificData);
            }
        }
        #endregion LoadDataFromBase

        /// <summary>
        /// Copies a full data object into this proxy while holding LockObject, so two loads of the
        /// same object do not interleave. A resource object that is already loaded returns at once,
        /// which also means Reload and later loads do not refresh its fields.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadGullwing data)
        {
            lock (LockObject)
            {
                if (IsLoaded && IsResourceObject)
                    return;
                Logger.DoLog("Loading LeadGullwing with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being replaced. If any later step
                // throws, it stays false after the lock is released.
                IsLoaded = false;

                // A negative OID is looked up in the session's MapOids and replaced when an entry
                // exists. For example, with MapOids holding -7 mapped to 1520, data.OID becomes
                // 1520 and the proxy is cached under 1520. An unmapped negative OID is kept as it
                // is. Note that the caller's data object is modified.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);



                // All nine fields are overwritten from data with no per-field comparison, so a
                // load replaces every local value, Color included.
                _fieldReflectivity = data.Reflectivity;
                _fieldSizeTolX = data.SizeTolX;
                _fieldSizeTolY = data.SizeTolY;
                _fieldLength = data.Length;
                _fieldWidth = data.Width;
                _fieldContactY = data.ContactY;
                _fieldContactX = data.ContactX;
                _fieldColor = data.Color;
                _fieldNotchWidth = data.NotchWidth;
                // Registered in the newly-created cache before base.LoadData runs, under the
                // possibly remapped OID.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

				// Resource objects are also kept in the static cache. This is the same condition
				// that the early return above and the deserialization callback use.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

                UpdateObjectType(ObjectType.LeadGullwing);

                // OnLoadDataComplete sees the data while IsLoaded is still false. IsLoaded becomes
                // true only after the hook returns.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }// LoadData(...)


        #region Methods and overriden Methods
        #region Reload

        // ReSharper disable once UnusedMember.Global
        public override void Reload()
        {
            // Fetches the current record by OID, ParentId and ServerObjectId and passes it through
            // LoadData, using the shared retry loop but no TransactionScope. For a resource object
            // that is already loaded, LoadData returns early, so the fields stay as they were.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing.Reload()");
            }

            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts ; retryCount++)
            {
				try
				{
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref retryCount);
                    }
                    else
                    {
						Contracts.Data.Business.Objects.LeadGullwing data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException soex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
				}
                catch (Exception e)
                {
                    Logger.DoLog("LeadGullwing.Reload(): Got exception!",Logger.LogLevel.Error, e);
                    throw;
                }
            }
            
        }
        #endregion Reload

        #region Reflectivity Property

        /// <summary>
        /// The range and default are metadata only. The setter below does not compare value against
        /// -1 or 100 before sending it to the server.
        /// </summary>
        [RangeValue(-1, 100), DefaultValue(-1)]
        [Documentation("Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public int Reflectivity
        {
            get
            {
                // Returns the local copy. The getter never contacts the server, so the value is
                // only as fresh as the last load, write or notification.
                return _fieldReflectivity;
            }
            set
            {
                // An unchanged value returns before any transaction, server call or rollback entry
                // is made.
                if (_fieldReflectivity.Equals(value)) return;

                // The scope covers the server write and the rollback entry. An exception other
                // than a communication or socket failure escapes the loop and leaves the scope
                // disposed without Commit.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The order matters. The server is written first, and only after
                                // it succeeds is the old value handed to RollbackManager and the
                                // field overwritten. If the server call throws, neither the field
                                // nor the rollback state has changed.
                                GetChannel().set_Reflectivity(OID, ParentId, ServerObjectId, value);
                                // The previous value must be read before the assignment that
                                // follows. It is recorded under the same PropertyId that
                                // IUndo.Undo switches on.
                                RollbackManager.Set(_fieldReflectivity, PropertyId.LeadGullwing_Reflectivity, this);
                                _fieldReflectivity = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:int Reflectivity: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    // Also reached when every attempt ended in communication failures. In that
                    // case the field still holds its old value.
                    transaction.Commit();
                }
            }
        }



        #endregion Reflectivity Property
        #region SizeTolX Property

        /// <summary>
        /// Same write sequence as Reflectivity: the server first, then RollbackManager with the old
        /// value, then the field. The 0 to 100 range is not checked in the setter.
        /// </summary>
        [RangeValue(0, 100), DefaultValue(0.2)]
        [Documentation("Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double SizeTolX
        {
            get
            {
                return _fieldSizeTolX;
            }
            set
            {
                // double.Equals treats two NaN values as equal and 0.0 as equal to -0.0, so
                // neither of those changes reaches the server.
                if (_fieldSizeTolX.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldSizeTolX, PropertyId.LeadGullwing_SizeTolX, this);
                                _fieldSizeTolX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:double SizeTolX: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion SizeTolX Property
        #region SizeTolY Property

        /// <summary>
        /// Width-direction tolerance. It follows the same equality check, server-first write and
        /// rollback recording as SizeTolX.
        /// </summary>
        [RangeValue(0, 100), DefaultValue(0.05)]
        [Documentation("Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double SizeTolY
        {
            get
            {
                return _fieldSizeTolY;
            }
            set
            {
                if (_fieldSizeTolY.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldSizeTolY, PropertyId.LeadGullwing_SizeTolY, this);
                                _fieldSizeTolY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:double SizeTolY: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion SizeTolY Property
        #region Length Property

        /// <summary>
        /// RangeValue allows up to 300 here, wider than the 0 to 100 of the tolerance and contact
        /// properties. The setter enforces neither bound.
        /// </summary>
        [RangeValue(0, 300), DefaultValue(2)]
        [Documentation("Overall length of a lead in mm's.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double Length
        {
            get
            {
                return _fieldLength;
            }
            set
            {
                if (_fieldLength.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldLength, PropertyId.LeadGullwing_Length, this);
                                _fieldLength = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:double Length: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion Length Property
        #region Width Property

        /// <summary>
        /// Shares the 0 to 300 range metadata with Length. The write path is identical to the other
        /// numeric properties.
        /// </summary>
        [RangeValue(0, 300), DefaultValue(0.5)]
        [Documentation("Overall width of a lead, which connects a component to a pad, in mm's.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double Width
        {
            get
            {
                return _fieldWidth;
            }
            set
            {
                if (_fieldWidth.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldWidth, PropertyId.LeadGullwing_Width, this);
                                _fieldWidth = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:double Width: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion Width Property
        #region ContactY Property

        /// <summary>
        /// The documentation ties this value to Width, but the two setters are independent.
        /// Changing one does not touch the other locally or on the server.
        /// </summary>
        [RangeValue(0, 100), DefaultValue(0.5)]
        [Documentation("Lead width in mm's that contacts the circuit board when placed.  This value will typically be equal to lead width.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double ContactY
        {
            get
            {
                return _fieldContactY;
            }
            set
            {
                if (_fieldContactY.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_ContactY(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldContactY, PropertyId.LeadGullwing_ContactY, this);
                                _fieldContactY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:double ContactY: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion ContactY Property
        #region ContactX Property

        /// <summary>
        /// Written independently of Length. Each setter sends only its own property to the server.
        /// </summary>
        [RangeValue(0, 100), DefaultValue(1)]
        [Documentation("Lead length in mm's that contacts the circuit board when placed.  This value will always be less than total lead length.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double ContactX
        {
            get
            {
                return _fieldContactX;
            }
            set
            {
                if (_fieldContactX.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_ContactX(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldContactX, PropertyId.LeadGullwing_ContactX, this);
                                _fieldContactX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:double ContactX: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion ContactX Property
        #region Color Property

        /// <summary>
        /// DefaultValue is a null string because a Color has no literal default. The backing field
        /// starts as default(Color).
        /// </summary>
        [Documentation("Color of the lead."), DefaultValue((string)null)]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public System.Drawing.Color Color
        {
            get
            {
                return _fieldColor;
            }
            set
            {
                // Color.Equals compares name and known-colour state as well as the ARGB value.
                // Assigning Color.FromArgb(255, 0, 0) while the field holds Color.Red is therefore
                // not treated as unchanged, and it goes to the server.
                if (_fieldColor.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldColor, PropertyId.LeadGullwing_Color, this);
                                _fieldColor = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion Color Property
        #region NotchWidth Property

        /// <summary>
        /// Same server-first write and rollback recording as the other numeric properties. A value
        /// of 0 is stored and sent like any other.
        /// </summary>
        [RangeValue(0, 100), DefaultValue(0)]
        [Documentation("LeadGullwing and LeadWrapAround may have a notch or a hole that should be considered by image processing. In this case, the 'Notch Width' attribute can be used to specify the approximate width of the notch.")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double NotchWidth
        {
            get
            {
                return _fieldNotchWidth;
            }
            set
            {
                if (_fieldNotchWidth.Equals(value)) return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_NotchWidth(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldNotchWidth, PropertyId.LeadGullwing_NotchWidth, this);
                                _fieldNotchWidth = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException soex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadGullwing:double NotchWidth: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }



        #endregion NotchWidth Property

        #region OnUpdatedAssociation Methods
        /// <summary>
        /// Sends the stored association id to the server as an int. It uses the shared retry loop
        /// without a TransactionScope and returns right after a successful call.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing.OnUpdatedAssociation()");
            }

            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts ; retryCount++)
            {
				try
				{
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
					// When _aid was never assigned by a constructor, the enum's default value, 0,
					// is what gets sent.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;
					return;
					}
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException soex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
				}
                catch (Exception e)
                {
                    Logger.DoLog("LeadGullwing.OnUpdatedAssociation(): Got exception!",Logger.LogLevel.Error, e);
                    throw;
                }
            }
            
        }
        #endregion OnUpdatedAssociation Methods
        #endregion Methods and overriden Methods

		#region My Methods
		/// <summary>
		/// Looks the channel up from SessionManager on every call, keyed by the contract name and
		/// this object's session. Nothing is cached in this class, and each remote method above
		/// calls it anew.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILeadGullwing GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILeadGullwing>("ILeadGullwing", SessionInstance);
		}

		// ReSharper disable once InconsistentNaming
		object IProxy.GetProxy()
		{
			// Gives IProxy callers the same channel that GetChannel returns, fetched fresh.
			return GetChannel();
		}

        /// <summary>
        /// Create notifications for sub-objects go straight to the custom hook. This class declares
        /// no child collections of its own.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            var associationType = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId) notificationCreate.AID_Int;

            OnCustomProcessCreateNotification(notificationCreate);

        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The hook's answer is returned unchanged. This class has no sub-object fields to
            // remove.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied one by one in list order. Unlike the setters, these updates make
            // no server call and record nothing with RollbackManager.
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                switch((PropertyId) packet.PropertyId_Int)
				{
                    case PropertyId.LeadGullwing_Reflectivity:
                        // NewValue is unboxed with a direct cast, so it must hold exactly an int
                        // here and exactly a double in the cases below. A boxed value of any other
                        // numeric type throws InvalidCastException.
                        SetVersionAndUpdate(PropertyId.LeadGullwing_Reflectivity, version, ref _fieldReflectivity, (int) packet.NewValue);
                        break;
                    case PropertyId.LeadGullwing_SizeTolX:
                        SetVersionAndUpdate(PropertyId.LeadGullwing_SizeTolX, version, ref _fieldSizeTolX, (double) packet.NewValue);
                        break;
                    case PropertyId.LeadGullwing_SizeTolY:
                        SetVersionAndUpdate(PropertyId.LeadGullwing_SizeTolY, version, ref _fieldSizeTolY, (double) packet.NewValue);
                        break;
                    case PropertyId.LeadGullwing_Length:
                        SetVersionAndUpdate(PropertyId.LeadGullwing_Length, version, ref _fieldLength, (double) packet.NewValue);
                        break;
                    case PropertyId.LeadGullwing_Width:
                        SetVersionAndUpdate(PropertyId.LeadGullwing_Width, version, ref _fieldWidth, (double) packet.NewValue);
                        break;
                    case PropertyId.LeadGullwing_ContactY:
                        SetVersionAndUpdate(PropertyId.LeadGullwing_ContactY, version, ref _fieldContactY, (double) packet.NewValue);
                        break;
                    case PropertyId.LeadGullwing_ContactX:
                        SetVersionAndUpdate(PropertyId.LeadGullwing_ContactX, version, ref _fieldContactX, (double) packet.NewValue);
                        break;
                    case PropertyId.LeadGullwing_Color:
                        // Color bypasses SetVersionAndUpdate. The packet's version is read but not
                        // used for this property, and the value is taken from ColorValue rather
                        // than NewValue.
                        _fieldColor = packet.ColorValue;
                        break;
                    case PropertyId.LeadGullwing_NotchWidth:
                        SetVersionAndUpdate(PropertyId.LeadGullwing_NotchWidth, version, ref _fieldNotchWidth, (double) packet.NewValue);
                        break;

                    default:
                        // Property ids not listed above, including those of other types, are
                        // passed to the custom hook one packet at a time.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }





        #region FindObject
        // ReSharper disable once IdentifierTypo
        public override IObject FindObject(int nOid)
        {
            // Public wrapper that logs the search, delegates to InternalFindObject and logs the
            // outcome in finally. The start message depends on IsDebugEnabled, but the result
            // message is always written. When an exception escapes, that message reports that
            // nothing was found before the rethrow.
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.FindObject(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("LeadGullwing[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadGullwing[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        #endregion

        #region FindObjectDeep
        // ReSharper disable once IdentifierTypo
        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper shape as FindObject, around InternalFindObjectDeep. It follows the same
            // logging rules.
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.FindObjectDeep(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("LeadGullwing[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadGullwing[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        #endregion

        #region GetChildServerObjects
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
                // A null dictionary throws before any logging or traversal starts.
                if( dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                // The dictionary is filled in place. The base hook receives a hierarchy level one
                // higher than the one passed here.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.GetChildServerObjects(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // Count is the dictionary's total size, including any entries the caller had added
                // before this call.
                Logger.DoLog("LeadGullwing[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        #endregion

        #region GetChildSubObjects
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
                // A null list is rejected up front. The internal method appends to the caller's
                // list in place rather than building a new one.
                if( childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects( childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.GetChildSubObjects(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region FindServerObject
        /// <summary>
        /// Searches by server object id rather than OID. This object's own OID is not compared on
        /// this path, and the whole search is left to the hook.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                foundObject = InternalFindServerObject( nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.FindServerObject(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("LeadGullwing[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadGullwing[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }
        #endregion

        #region IsReferencedInHierarchy
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Starts false. If an exception escapes, the finally block logs false before the
            // rethrow.
            bool _bAnswer = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadGullwing[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                _bAnswer = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.IsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("LeadGullwing[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, _bAnswer, OID);
            }
            return _bAnswer;
        }
        #endregion

        /// <summary>
        /// Swaps rather than overwrites: the field takes the stored value, and the stored value
        /// becomes the field's former value. For example, Length 3 with a stored 2 gives Length 2
        /// and a stored 3, so a second call on the same operation brings back 3. Only the first
        /// entry of the operation is read, and no server call is made.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty lastOne = operation[0];
            PropertyId id = lastOne.Id;
            object value = lastOne.Value;
            switch (id)
            {
                case PropertyId.LeadGullwing_Reflectivity:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldReflectivity + "] Orig Value = [" + value + "].", "Undo");
                    // The current value is boxed into a temporary before the field changes,
                    // because the field is overwritten on the next step.
                    object tempReflectivityValue = _fieldReflectivity;
                    // Unboxing cast: the stored object must be exactly an int here, a double for
                    // the numeric cases and a Color for Color. Otherwise InvalidCastException is
                    // thrown before the field changes.
                    _fieldReflectivity = (int)value;
                    value = tempReflectivityValue;
                    break;
                case PropertyId.LeadGullwing_SizeTolX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + value + "].", "Undo");
                    object tempSizeTolXValue = _fieldSizeTolX;
                    _fieldSizeTolX = (double)value;
                    value = tempSizeTolXValue;
                    break;
                case PropertyId.LeadGullwing_SizeTolY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + value + "].", "Undo");
                    object tempSizeTolYValue = _fieldSizeTolY;
                    _fieldSizeTolY = (double)value;
                    value = tempSizeTolYValue;
                    break;
                case PropertyId.LeadGullwing_Length:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLength + "] Orig Value = [" + value + "].", "Undo");
                    object tempLengthValue = _fieldLength;
                    _fieldLength = (double)value;
                    value = tempLengthValue;
                    break;
                case PropertyId.LeadGullwing_Width:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldWidth + "] Orig Value = [" + value + "].", "Undo");
                    object tempWidthValue = _fieldWidth;
                    _fieldWidth = (double)value;
                    value = tempWidthValue;
                    break;
                case PropertyId.LeadGullwing_ContactY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldContactY + "] Orig Value = [" + value + "].", "Undo");
                    object tempContactYValue = _fieldContactY;
                    _fieldContactY = (double)value;
                    value = tempContactYValue;
                    break;
                case PropertyId.LeadGullwing_ContactX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldContactX + "] Orig Value = [" + value + "].", "Undo");
                    object tempContactXValue = _fieldContactX;
                    _fieldContactX = (double)value;
                    value = tempContactXValue;
                    break;
                case PropertyId.LeadGullwing_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
                    object tempColorValue = _fieldColor;
                    _fieldColor = (System.Drawing.Color)value;
                    value = tempColorValue;
                    break;
                case PropertyId.LeadGullwing_NotchWidth:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldNotchWidth + "] Orig Value = [" + value + "].", "Undo");
                    object tempNotchWidthValue = _fieldNotchWidth;
                    _fieldNotchWidth = (double)value;
                    value = tempNotchWidthValue;
                    break;
                default: 
                    // For ids not handled here, the hook applies the undo itself. Its return value
                    // is written back into the entry, just like the swapped values above.
                    value = OnCustomUndo(id,value);
                    break;
            }
            // Writing the former value back into the entry is what lets a later call on the same
            // operation restore the value that was just undone.
            lastOne.Value = value;
        }


        #region Internal Hierarchy Methods

        #region InternalFindObject
        /// <summary>
        /// Matches this object by OID first. Otherwise the base hook searches further, and its
        /// result, possibly null, is returned as is.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
				if (OID == nOid)
				{
					return this;
				}

				IObject _foundObject = null;

				_foundObject = OnInternalFindObject( nOid);

				return _foundObject;
				
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.InternalFindObject(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion InternalFindObject

        #region InternalFindObjectDeep
        /// <summary>
        /// Same self-check by OID as InternalFindObject, followed by the deep-search hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;
                
				if( OID == nOid)
				{
					return this;
				}

				foundObject = OnInternalFindObjectDeep( nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.InternalFindObjectDeep(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion InternalFindObjectDeep

        #region InternalFindServerObject
        /// <summary>
        /// No self-check here. The server-object search is left entirely to the hook, and the local
        /// variable only passes its result through.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject = null;
                

				foundObject = OnInternalFindServerObject( nServerObjectId);
				return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.InternalFindServerObject(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion InternalFindServerObject

        #region InternalGetChildServerObjects
        /// <summary>
        /// nHierarchyLevel is passed by value, so only the hook sees the increment. For example,
        /// when called with 2, the hook receives 3 while the caller's variable stays 2.
        /// </summary>
        public override void InternalGetChildServerObjects (bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
			try
			{
                nHierarchyLevel++;

				OnInternalGetChildServerObjects(  bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.InternalGetChildServerObjects(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion InternalGetChildServerObjects

        #region InternalGetChildSubObjects
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the list comes out parent first. No
                // check for an existing entry is made, so a second call adds the object again.
                childObjects.Add(this);

				OnInternalGetChildSubObjects( childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.InternalGetChildSubObjects(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
		}

        #endregion InternalGetChildSubObjects

        #region InternalIsReferencedInHierarchy
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
				// Returns true as soon as the OID matches, without asking the hook. Otherwise the
				// hook's answer is returned.
				if( OID == nOid)
				{
					return true;
				}

				bool boolContinue = OnInternalIsReferencedInHierarchy( nOid);
                return boolContinue;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadGullwing.InternalIsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion InternalIsReferencedInHierarchy

        #endregion
		#endregion My Methods
    }// LeadGullwing
}//Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
