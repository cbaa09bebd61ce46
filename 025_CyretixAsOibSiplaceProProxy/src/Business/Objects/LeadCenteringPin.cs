/*
 * Keeps a client-side copy of one lead centering pin record with five values: Length, Width,
 * SizeTolX, SizeTolY and Color. It keeps that copy in step with the service behind the
 * ILeadCenteringPin channel. The public constructors ask the service to create the record and load
 * the returned data, while the internal constructors wrap data or notifications that arrive with a
 * parent object. Each channel call runs in the same retry loop. An attempt is spent on
 * ForceCheckAlive while the session's service is down and not initializing; otherwise it makes the
 * call, marks the service alive and leaves the loop; communication and socket errors go to
 * ReliableChannelHelper, and any other exception is logged and rethrown. Setters push a new value
 * to the service first, then record the old value with RollbackManager and change the field inside
 * a TransactionScope. IUndo.Undo and ProcessUpdateNotification write the fields directly, and the
 * lookup methods pass through Internal* methods to On* hooks.
 */
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using System.Net.Sockets;
using LeadCenteringPin_DS = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCenteringPin;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Contains the lead centering pin properties.
    /// </summary>
    /// <Stereotype>Primitive</Stereotype>
    [Serializable]
    public sealed class LeadCenteringPin : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Construction and Destruction

        /// <summary>
        /// Public object constructor
        /// This constructor only works when connecting to one SPI adapter.  Please use LeadCenteringPin(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadCenteringPin(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadCenteringPin()
        {
            // No session is passed to the base, so SessionInstance here is whatever the
            // parameterless base constructor supplies; the Obsolete message limits this form to a
            // single adapter.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin()");
            }

            //
            // Adapter communication - BeginInit
            //
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                // Each pass of the enclosing loop is one attempt, bounded by
                // SessionInstance.MaxNumberOfRetryAttempts. The counter i is handed by ref to the
                // helper calls, so they can change how many attempts remain. If the bound is zero
                // or less the loop never runs: LoadData is not called and no exception is raised.
                try
                {
                    // While the service is flagged down and the session is not initializing, this
                    // attempt is spent on ForceCheckAlive instead of the remote call. The create
                    // only happens on a later pass, once this condition no longer holds.
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {

                        // Create asks the service for a new object, and LoadData copies the
                        // returned data into the fields and registers this instance in the
                        // session's object cache.
                        LoadData(GetChannel().Create());
                        // A completed call shows the service is reachable, so the flag is raised
                        // for later calls. The break ends the loop so the create is not repeated
                        // on the next attempt.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    // Communication and socket failures are not rethrown here. If the helper
                    // returns, the loop simply moves on to the next attempt, and after the last
                    // one the constructor returns with no data loaded.
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e)
                {
                    // Any other exception is logged at Fatal level and rethrown unchanged, ending
                    // construction without another attempt.
                    Logger.DoLog("LeadCenteringPin(): Got exception!", Logger.LogLevel.Fatal, e);
                    throw;
                }
            }
            //
            // Adapter communication - EndInit
            //
        }

        /// <summary>
        /// Public object constructor
        /// </summary>
        public LeadCenteringPin(Session session)
            : base(session)
        {
            // Same retry flow as the parameterless form, but SessionInstance is the session given
            // to the base constructor, so GetChannel and the object cache both use that session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin()");
            }

            //
            // Adapter communication - BeginInit
            //
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // The counter goes by ref here as well, so one ForceCheckAlive call may
                        // use up more than one attempt if the helper advances i.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {

                        // The object returned by Create is loaded at once; nothing is kept from a
                        // failed attempt.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadCenteringPin(ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, e);
                    throw;
                }
            }
            //
            // Adapter communication - EndInit
            //
        }

        /// <summary>
        /// Public object constructor
        /// This constructor only works when connecting to one SPI adapter.  Please use LeadCenteringPin(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadCenteringPin(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadCenteringPin(double? dLength, double? dWidth, double? dSizeTolX, double? dSizeTolY, System.Drawing.Color? objColor)
        {
            // The create runs inside a TransactionScope on the session. Commit is reached once the
            // retry loop ends, whether or not an attempt succeeded. An exception rethrown from the
            // loop leaves the using block through Dispose without Commit.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin(dLength,dWidth,dSizeTolX,dSizeTolY,objColor)");
            }

            //
            // Transaction - BeginInit
            //
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                //
                // Adapter communication - BeginInit
                //
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        // Only the else branch builds and sends data, so an attempt used for the
                        // alive check sends nothing to the service.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // A fresh data object is built on each attempt. Arguments without a
                            // value are not copied, so for those the data object keeps whatever
                            // default it carries; for example, passing null for dWidth leaves
                            // ds.Width untouched.
                            LeadCenteringPin_DS ds = new LeadCenteringPin_DS();
                            if(dLength.HasValue)
                            {
                                ds.Length = dLength.Value;
                            }
                            if(dWidth.HasValue)
                            {
                                ds.Width = dWidth.Value;
                            }
                            if(dSizeTolX.HasValue)
                            {
                                ds.SizeTolX = dSizeTolX.Value;
                            }
                            if(dSizeTolY.HasValue)
                            {
                                ds.SizeTolY = dSizeTolY.Value;
                            }
                            if(objColor.HasValue)
                            {
                                ds.Color = objColor.Value;
                            }

                            // CreateWithInitialData sends the partly filled data, and LoadData
                            // then takes the field values from the object the service returns, not
                            // from ds.
                            LoadData(GetChannel().CreateWithInitialData(ds));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // These errors are handed to the helper and the loop continues with the
                        // counter it leaves behind.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // The message names the full parameter list so this overload can be told
                        // apart in the log.
                        Logger.DoLog("LeadCenteringPin(double? dLength,double? dWidth,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor): Got exception!", Logger.LogLevel.Fatal, e);
                        throw;
                    }
                }
                //
                // Adapter communication - EndInit
                //
                scope.Commit();
            }
            //
            // Transaction - EndInit
            //
        }
        /// <summary>
        /// Public object constructor
        /// </summary>
        public LeadCenteringPin(double? dLength, double? dWidth, double? dSizeTolX, double? dSizeTolY, System.Drawing.Color? objColor, Session session)
            : base(session)
        {
            // Session-bound counterpart of the previous constructor: same transaction, same
            // copying of only the supplied arguments, but the channel comes from the given
            // session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin(dLength,dWidth,dSizeTolX,dSizeTolY,objColor)");
            }

            //
            // Transaction - BeginInit
            //
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                //
                // Adapter communication - BeginInit
                //
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Again a new data object per attempt; null arguments are simply
                            // skipped rather than written as zero.
                            LeadCenteringPin_DS ds = new LeadCenteringPin_DS();
                            if(dLength.HasValue)
                            {
                                ds.Length = dLength.Value;
                            }
                            if(dWidth.HasValue)
                            {
                                ds.Width = dWidth.Value;
                            }
                            if(dSizeTolX.HasValue)
                            {
                                ds.SizeTolX = dSizeTolX.Value;
                            }
                            if(dSizeTolY.HasValue)
                            {
                                ds.SizeTolY = dSizeTolY.Value;
                            }
                            if(objColor.HasValue)
                            {
                                ds.Color = objColor.Value;
                            }

                            // The fields end up with the values the service sends back, as loaded
                            // by LoadData.
                            LoadData(GetChannel().CreateWithInitialData(ds));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("LeadCenteringPin(double? dLength,double? dWidth,double? dSizeTolX,double? dSizeTolY,System.Drawing.Color? objColor, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, e);
                        // Rethrowing leaves the using block without Commit, so the transaction
                        // scope is disposed uncommitted.
                        throw;
                    }
                }
                //
                // Adapter communication - EndInit
                //
                scope.Commit();
            }
            //
            // Transaction - EndInit
            //
        }

        /// <summary>
        /// No channel call is made: the state comes from data already received along with the
        /// parent. This overload passes true to SetParent while the AssociationId overloads pass
        /// false. Caching runs last, after LoadData has set the OID.
        /// </summary>
        internal LeadCenteringPin(LeadCenteringPin_DS data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, true);
            LoadData(data);

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Like the previous constructor, but it also stores the AssociationId in _aid, which
        /// OnUpdatedAssociation later sends to the service as an int.
        /// </summary>
        internal LeadCenteringPin(LeadCenteringPin_DS data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification pushed by the service. Because LoadData does
        /// not run here, the object type is set directly. The nested update, when present, is
        /// applied through ProcessUpdateNotification; otherwise the fields keep their initializer
        /// defaults.
        /// </summary>
        internal LeadCenteringPin(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadCenteringPin);

            if(notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // IsLoaded is set by hand because this path skips LoadData, which is what normally
            // sets it.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a proxy from parent and AssociationId alone. The fields keep their initializer
        /// defaults (2, 0.5, 0.2, 0.05 and the default Color), and the proxy is marked loaded
        /// without any service call.
        /// </summary>
        internal LeadCenteringPin(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadCenteringPin);

            _aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Lets base-class code hand over data typed as the contract ObjectBase. Data of any other
        /// type, or null, is ignored, since the as-cast yields null and nothing is loaded.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            LeadCenteringPin_DS leadcenteringpinDs = data as LeadCenteringPin_DS;
            if(leadcenteringpinDs != null)
            {
                LoadData(leadcenteringpinDs);
            }
        }
        #endregion

        #region Private, Internal, and Protected Methods
        /// <summary>
        /// Copies a data object into this proxy. Constructors, Reload and LoadDataFromBase all come
        /// through here, so these steps and their order apply to every load.
        /// </summary>
        internal void LoadData(LeadCenteringPin_DS data)
        {
            // The whole load holds LockObject, so two loads of the same instance cannot interleave
            // their field writes.
            lock(LockObject)
            {
                //
                // Check if we are already loaded -- then just return
                //
                if(IsLoaded && IsResourceObject)
                    return;

                // An already loaded resource object returns before this point, so later loads,
                // Reload included, leave it unchanged; every other object is overwritten on each
                // call.
                Logger.DoLog("Loading LeadCenteringPin with OID: {0}", data.OID);

                // IsLoaded stays false while the fields are replaced and becomes true only at the
                // end; if any step throws, the object is left marked as not loaded.
                IsLoaded = false;

                // A negative OID is looked up in SessionInstance.MapOids and replaced when an
                // entry exists; for example, if MapOids maps -3 to 1042, data.OID becomes 1042
                // before SetOid. Negative OIDs with no entry, and all non-negative ones, pass
                // through unchanged. The incoming data object itself is modified.
                if(data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                //
                // reset OID in case the instance was persisted in an invalid state
                //
                SetOid(data.OID);

                // Fields are assigned directly, bypassing the property setters, so loading sends
                // nothing to the service and records nothing for rollback.
                _fieldLength = data.Length;
                _fieldWidth = data.Width;
                _fieldSizeTolX = data.SizeTolX;
                _fieldSizeTolY = data.SizeTolY;
                _fieldColor = data.Color;

                // Registration uses the OID after the mapping and SetOid above, and it happens
                // before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // Resource objects are also entered in the static cache; OnDeserialization repeats
                // the same registration after deserialization.
                if(IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.LeadCenteringPin);

                // OnLoadDataComplete runs while the lock is still held and IsLoaded is still
                // false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Runs after deserialization of the object graph. The session held by
        /// Session.InitializingSessionForDeserialization at that moment is adopted. Resource
        /// objects are re-added to the static cache only if that session is not null, and
        /// SetParentsAfterDeserialization runs last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            if(_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);

            SetParentsAfterDeserialization();
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Reload properties
        /// </summary>
        public override void Reload()
        {
            // Fetches the current state by OID, ParentId and ServerObjectId and passes it through
            // LoadData. For an already loaded resource object, LoadData returns early and the
            // fetched values are not applied.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin.Reload()");
            }

            //
            // Adapter communication - BeginInit
            //
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {

                        // The identity triple sent here is the same one that the setters and
                        // OnUpdatedAssociation send.
                        LeadCenteringPin_DS data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadCenteringPin.Reload(): Got exception!", Logger.LogLevel.Fatal, e);
                    throw;
                }
            }
            //
            // Adapter communication - EndInit
            //
        }

        /// <summary>
        /// Initial value 2 matches the DefaultValue attribute. It remains only on paths that skip
        /// LoadData, such as the AssociationId constructor, because any load overwrites it.
        /// </summary>
        private double _fieldLength = 2;
        /// <summary>
        /// Overall length of a lead in mm's.
        /// </summary>
        [Documentation("Overall length of a lead in mm's.")]
        [RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(2)]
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
                // Equal values return early, so no transaction, service call or rollback entry is
                // made. double.Equals treats NaN as equal to NaN, so setting NaN when the field
                // already holds NaN is also a no-op.
                if(_fieldLength.Equals(value))
                    return;

                //
                // Transaction - BeginInit
                //
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    //
                    // Adapter communication - BeginInit
                    //
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The order matters: the service is updated first. Only after that
                                // call returns is the old value handed to RollbackManager and the
                                // field changed. If set_Length throws, the local field keeps its
                                // old value.
                                GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldLength, PropertyId.LeadCenteringPin_Length, this);
                                _fieldLength = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            // A failed push leaves the field and the rollback record untouched, so
                            // the next attempt starts from the same state.
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            // Rethrowing leaves the scope without Commit, and the field still
                            // holds its old value.
                            Logger.DoLog("LeadCenteringPin:double Length: Got exception!", Logger.LogLevel.Fatal, e);
                            throw;
                        }
                    }
                    //
                    // Adapter communication - EndInit
                    //
                    scope.Commit();
                }
                //
                // Transaction - EndInit
                //
            }

        }

        /// <summary>
        /// Initial value 0.5, kept only when no data has been loaded.
        /// </summary>
        private double _fieldWidth = 0.5;
        /// <summary>
        /// Overall width of a lead in mm's.
        /// </summary>
        [Documentation("Overall width of a lead in mm's.")]
        [RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(0.5)]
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
                // Same early return as Length: an unchanged value never reaches the service.
                if(_fieldWidth.Equals(value))
                    return;

                //
                // Transaction - BeginInit
                //
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    //
                    // Adapter communication - BeginInit
                    //
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Same push-then-record order as Length.
                                // PropertyId.LeadCenteringPin_Width is the key that IUndo.Undo
                                // switches on to restore this field.
                                GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldWidth, PropertyId.LeadCenteringPin_Width, this);
                                _fieldWidth = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            // Unexpected errors end the setter here with the width unchanged
                            // locally.
                            Logger.DoLog("LeadCenteringPin:double Width: Got exception!", Logger.LogLevel.Fatal, e);
                            throw;
                        }
                    }
                    //
                    // Adapter communication - EndInit
                    //
                    scope.Commit();
                }
                //
                // Transaction - EndInit
                //
            }

        }

        /// <summary>
        /// Initial value 0.2, kept only on paths that never load data.
        /// </summary>
        private double _fieldSizeTolX = 0.2;
        /// <summary>
        /// Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
        /// </summary>
        [Documentation(@"Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
        [RangeValue(0, 100)]
        [System.ComponentModel.DefaultValue(0.2)]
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
                // An unchanged value returns before any transaction is opened.
                if(_fieldSizeTolX.Equals(value))
                    return;

                //
                // Transaction - BeginInit
                //
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    //
                    // Adapter communication - BeginInit
                    //
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The service is updated before the rollback entry is recorded and
                                // the field is changed, as in the other setters.
                                GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldSizeTolX, PropertyId.LeadCenteringPin_SizeTolX, this);
                                _fieldSizeTolX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            // Any exception other than communication or socket errors is logged
                            // and rethrown without changing the field.
                            Logger.DoLog("LeadCenteringPin:double SizeTolX: Got exception!", Logger.LogLevel.Fatal, e);
                            throw;
                        }
                    }
                    //
                    // Adapter communication - EndInit
                    //
                    scope.Commit();
                }
                //
                // Transaction - EndInit
                //
            }

        }

        /// <summary>
        /// Initial value 0.05, kept only on paths that never load data.
        /// </summary>
        private double _fieldSizeTolY = 0.05;
        /// <summary>
        /// Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
        /// </summary>
        [Documentation(@"Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
        [RangeValue(0, 100)]
        [System.ComponentModel.DefaultValue(0.05)]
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
                // An unchanged value returns without contacting the service.
                if(_fieldSizeTolY.Equals(value))
                    return;

                //
                // Transaction - BeginInit
                //
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    //
                    // Adapter communication - BeginInit
                    //
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Push first, then record the old value under
                                // PropertyId.LeadCenteringPin_SizeTolY, then store.
                                GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldSizeTolY, PropertyId.LeadCenteringPin_SizeTolY, this);
                                _fieldSizeTolY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            // Rethrown errors leave the local value as it was.
                            Logger.DoLog("LeadCenteringPin:double SizeTolY: Got exception!", Logger.LogLevel.Fatal, e);
                            throw;
                        }
                    }
                    //
                    // Adapter communication - EndInit
                    //
                    scope.Commit();
                }
                //
                // Transaction - EndInit
                //
            }

        }

        /// <summary>
        /// There is no initializer, so until data is loaded the field holds default(Color), the
        /// empty color; the DefaultValue attribute states null for it.
        /// </summary>
        private System.Drawing.Color _fieldColor;
        /// <summary>
        /// Color of the lead.
        /// </summary>
        [Documentation("Color of the lead.")]
        [System.ComponentModel.DefaultValue((string)null)]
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
                // System.Drawing.Color.Equals compares name and kind as well as ARGB. A known
                // color such as Color.Red and Color.FromArgb(255, 255, 0, 0) therefore count as
                // different, and switching between them still calls the service.
                if(_fieldColor.Equals(value))
                    return;

                //
                // Transaction - BeginInit
                //
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    //
                    // Adapter communication - BeginInit
                    //
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The Color value goes to the service as-is, and it is recorded
                                // for rollback only after the call returns.
                                GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldColor, PropertyId.LeadCenteringPin_Color, this);
                                _fieldColor = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            // The Color setter logs and rethrows like the numeric setters, leaving
                            // the stored color unchanged.
                            Logger.DoLog("LeadCenteringPin:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Fatal, e);
                            throw;
                        }
                    }
                    //
                    // Adapter communication - EndInit
                    //
                    scope.Commit();
                }
                //
                // Transaction - EndInit
                //
            }

        }

        #endregion

        #region Private, Internal, and Protected methods
        /// <summary>
        /// Called when the association positions of this object are changed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Reports a change of association position to the service by sending the stored _aid
            // cast to int, together with the same OID, ParentId and ServerObjectId the setters
            // use. Nothing local changes, and no transaction scope is opened.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin.OnUpdatedAssociation()");
            }

            //
            // Adapter communication - BeginInit
            //
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The cast sends _aid as an int in the same way ProcessCreateNotification
                        // reads AID_Int back as an AssociationId.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadCenteringPin.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Fatal, e);
                    throw;
                }
            }
            //
            // Adapter communication - EndInit
            //
        }

        /// <summary>
        /// Resolves the typed channel from SessionManager by contract name for this object's
        /// session on every call. This class keeps no reference to it, so each attempt in the retry
        /// loops asks for it again.
        /// </summary>
        ILeadCenteringPin GetChannel()
        {
            return (ILeadCenteringPin)SessionManager.GetChannel<ILeadCenteringPin>("ILeadCenteringPin", SessionInstance);
        }

        /// <summary>
        /// Gives IProxy callers the same channel object the other methods use, typed as object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Create notifications are handed on to OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            AssociationId cId = (AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// The result of OnCustomProcessDeleteSubObjectNotification is returned as it is.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies the packets in order and writes fields directly, so no service call or rollback
        /// entry results. The four double properties go through SetVersionAndUpdate with the
        /// packet's version. Color is written straight from packet.ColorValue with no version step,
        /// and unknown property ids go to OnCustomProcessUpdateNotification.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int nVersion = packet.Version;
                switch((PropertyId)(packet.PropertyId_Int))
                {
                    case PropertyId.LeadCenteringPin_Length:
                    {
                        // NewValue is unboxed, so it must hold a boxed double exactly. A boxed int
                        // or float would throw InvalidCastException and skip the remaining
                        // packets.
                        SetVersionAndUpdate<double>(PropertyId.LeadCenteringPin_Length, nVersion, ref _fieldLength, (double)packet.NewValue);
                        break;
                    }
                    case PropertyId.LeadCenteringPin_Width:
                    {
                        SetVersionAndUpdate<double>(PropertyId.LeadCenteringPin_Width, nVersion, ref _fieldWidth, (double)packet.NewValue);
                        break;
                    }
                    case PropertyId.LeadCenteringPin_SizeTolX:
                    {
                        SetVersionAndUpdate<double>(PropertyId.LeadCenteringPin_SizeTolX, nVersion, ref _fieldSizeTolX, (double)packet.NewValue);
                        break;
                    }
                    case PropertyId.LeadCenteringPin_SizeTolY:
                    {
                        SetVersionAndUpdate<double>(PropertyId.LeadCenteringPin_SizeTolY, nVersion, ref _fieldSizeTolY, (double)packet.NewValue);
                        break;
                    }
                    // Color takes ColorValue rather than NewValue, and a later packet for it
                    // simply overwrites an earlier one.
                    case PropertyId.LeadCenteringPin_Color:
                        _fieldColor = packet.ColorValue;
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Uses only the first UndoProperty of the operation. It swaps the current field value with
        /// the stored one and writes the replaced value back into that entry, so applying the same
        /// operation again reverses the undo. For example, if Length is 5 and the entry holds 2,
        /// afterwards the field is 2 and the entry holds 5. Nothing is sent to the service.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty undoProperty = operation[0];
            PropertyId propId = undoProperty.Id;
            object oldValue = undoProperty.Value;

            switch(propId)
            {
                case PropertyId.LeadCenteringPin_Length:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLength + "] Orig Value = [" + oldValue + "].", "Undo");

                    object tmpLength = _fieldLength;
                    // The cast unboxes, so the stored value must be a boxed double, or this throws
                    // before the field changes.
                    _fieldLength = (double)(oldValue);
                    oldValue = tmpLength;
                    break;
                case PropertyId.LeadCenteringPin_Width:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldWidth + "] Orig Value = [" + oldValue + "].", "Undo");

                    object tmpWidth = _fieldWidth;
                    _fieldWidth = (double)(oldValue);
                    oldValue = tmpWidth;
                    break;
                case PropertyId.LeadCenteringPin_SizeTolX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + oldValue + "].", "Undo");

                    object tmpSizeTolX = _fieldSizeTolX;
                    _fieldSizeTolX = (double)(oldValue);
                    oldValue = tmpSizeTolX;
                    break;
                case PropertyId.LeadCenteringPin_SizeTolY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + oldValue + "].", "Undo");

                    object tmpSizeTolY = _fieldSizeTolY;
                    _fieldSizeTolY = (double)(oldValue);
                    oldValue = tmpSizeTolY;
                    break;
                case PropertyId.LeadCenteringPin_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldColor + "] Orig Value = [" + oldValue + "].", "Undo");

                    object tmpColor = _fieldColor;
                    // The stored value must be a boxed System.Drawing.Color for this cast to
                    // succeed.
                    _fieldColor = (System.Drawing.Color)(oldValue);
                    oldValue = tmpColor;
                    break;
                // Property ids not listed above go to OnCustomUndo, and its return value becomes
                // the value stored back in the entry.
                default:
                    oldValue = OnCustomUndo(propId, oldValue);
                    break;
            }
            undoProperty.Value = oldValue;
        }

        /// <summary>
        /// Public wrapper around InternalFindObject. The outcome is logged in the finally block
        /// whether or not debug logging is on, so it appears even when the search throws; in that
        /// case the exception is logged at Fatal and rethrown.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.FindObject(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("LeadCenteringPin[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadCenteringPin[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Same wrapping for the deep search: the start is logged only at debug level, and the
        /// result is always logged.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.FindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("LeadCenteringPin[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadCenteringPin[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// A null dictionary is rejected before anything is logged. The final count is the
        /// dictionary's total size, which includes entries it already held on entry, not only those
        /// added by this call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if(dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.GetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
            finally
            {
                Logger.DoLog("LeadCenteringPin[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// The list is checked for null first; additions are made by InternalGetChildSubObjects,
        /// and no result is logged here.
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            if(childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.GetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
        }

        /// <summary>
        /// Wraps InternalFindServerObject with the same start, Fatal and outcome logging as
        /// FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.FindServerObject(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("LeadCenteringPin[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadCenteringPin[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// The answer is logged in the finally block; if the search throws, it logs the initial
        /// false before the exception propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReferencedInHierarchy = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadCenteringPin[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                bReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
            finally
            {
                Logger.DoLog("LeadCenteringPin[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferencedInHierarchy, OID);
            }
            return bReferencedInHierarchy;
        }

        /// <summary>
        /// Matches this object by OID first; otherwise the search goes to OnInternalFindObject,
        /// whose result, possibly null, is returned.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if(OID == nOid)
                {
                    return this;
                }

                IObject foundObject = null;
                // Check contained single (embedded) references
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.InternalFindObject(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
        }

        /// <summary>
        /// The deep search also checks this object's own OID first and only then asks
        /// OnInternalFindObjectDeep.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;

                if(OID == nOid)
                {
                    return this;
                }

                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
        }

        /// <summary>
        /// This method makes no comparison against this object itself; the lookup is left entirely
        /// to OnInternalFindServerObject.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject = null;

                // Check contained single (embedded) references
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.InternalFindServerObject(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
        }

        /// <summary>
        /// The level is raised before the hook runs, so a call with level 0 reaches
        /// OnInternalGetChildServerObjects with 1. The increment is on a local copy and does not
        /// change the caller's value.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
        }

        /// <summary>
        /// This object is added before its nested sub-objects, so it comes ahead of anything the
        /// hook appends.
        /// </summary>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
        }

        /// <summary>
        /// True when the OID is this object's own; otherwise the answer comes from
        /// OnInternalIsReferencedInHierarchy.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                else
                {
                    return OnInternalIsReferencedInHierarchy(nOid);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadCenteringPin.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, e);
                throw;
            }
        }
        #endregion
    }

}
