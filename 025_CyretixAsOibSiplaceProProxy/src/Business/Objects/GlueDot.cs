/*
 * Client-side proxy for a glue-dot object held by a remote service. It keeps local copies of seven
 * values (an inspect flag, diameter, diameter tolerance, X and Y offsets and target rectangle
 * sizes) and mirrors changes to the server over a channel fetched from the session. Public
 * constructors ask the server to create the object, optionally with initial values, and pass the
 * returned data through LoadData. Internal constructors attach it to a parent and fill it from
 * supplied data, from a create notification, or not at all. Every server call uses the same retry
 * loop and only goes through while the session is initializing or its service is marked alive.
 * Setters record the old value with RollbackManager before changing a field, and IUndo.Undo swaps
 * stored values back in; server update notifications change fields without calling back to the
 * server.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using Business = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business;
    using DataObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using DataBaseClasses = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

    #endregion

    /// <summary>
    ///   The GlueDot object.
    /// </summary>
    [Serializable]
    public sealed partial class GlueDot : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
        #region Fields

        /// <summary>
        /// These initializers match the DefaultValue attributes on the properties. LoadData
        /// overwrites all seven, so the initializers only last on objects that are marked loaded
        /// without data, such as those built by the internal constructors that take a notification
        /// without an update, or only a parent and an association id.
        /// </summary>
        private bool _fieldInspect = true;
        private double _fieldDiameter = 1d;
        /// <summary>
        /// Together with the Diameter default of 1, a fresh dot describes 1 ± 0.005 in the
        /// millimetres documented on the properties.
        /// </summary>
        private double _fieldDiameterTol = 0.005;
        private double _fieldOffsetX = 0d;
        private double _fieldOffsetY = 0d;
        /// <summary>
        /// Both target rectangle sizes start at zero, the same as their DefaultValue(0) attributes.
        /// </summary>
        private double _fieldTargetRectangleSizeX = 0d;
        private double _fieldTargetRectangleSizeY = 0d;

        #endregion

        #region Construction

        /// <summary>
        ///   Public constructor to Create a new GlueDot.
        /// </summary>
        /// <remarks>
        ///   This constructor only works when connecting to one SPI adapter. Please use GlueDot(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GlueDot(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GlueDot(bool? bInspect, double? dDiameter, double? dDiameterTol, double? dOffsetX, double? dOffsetY, double? dTargetRectangleSizeX, double? dTargetRectangleSizeY) {
            // The start message is written only at debug level, but the error message in the catch
            // below is logged unconditionally.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot(bInspect,dDiameter,dDiameterTol,dOffsetX,dOffsetY,dTargetRectangleSizeX,dTargetRectangleSizeY)");
            }

            // The scope wraps the whole retry loop, so the server create and the commit belong to
            // one transaction. If an exception other than a communication or socket error escapes,
            // the using block disposes the scope without reaching Commit.
            using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                // The counter starts at 0 and the loop header never increments it. Only the
                // helpers that receive it by ref can change it, so each pass ends in a break after
                // success, a rethrow, or a helper call that may advance it. If
                // MaxNumberOfRetryAttempts is 0 or less, the body never runs and no server object
                // is requested.
                for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        // The server is called only while the session is initializing or already
                        // marked alive. Otherwise ForceCheckAlive gets the counter and the loop
                        // goes round again without touching the server.
                        if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                        }
                        else {
                            // A fresh data object is filled only from the non-null arguments. A
                            // null argument leaves that property as the data object initialises
                            // it, so (null, 2.5, null, null, null, null, null) sends Diameter 2.5
                            // and nothing else explicitly set.
                            DataObjects.GlueDot data = new DataObjects.GlueDot();
                            if (bInspect != null) {
                                data.Inspect = bInspect.Value;
                            }

                            if (dDiameter != null) {
                                data.Diameter = dDiameter.Value;
                            }

                            if (dDiameterTol != null) {
                                data.DiameterTol = dDiameterTol.Value;
                            }

                            if (dOffsetX != null) {
                                data.OffsetX = dOffsetX.Value;
                            }

                            if (dOffsetY != null) {
                                data.OffsetY = dOffsetY.Value;
                            }

                            if (dTargetRectangleSizeX != null) {
                                data.TargetRectangleSizeX = dTargetRectangleSizeX.Value;
                            }

                            if (dTargetRectangleSizeY != null) {
                                data.TargetRectangleSizeY = dTargetRectangleSizeY.Value;
                            }

                            // The server creates the object and returns its data. LoadData then
                            // copies the values into the fields, assigns the OID and registers the
                            // proxy in the session caches.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            // The service is marked alive only after the call returned, so later
                            // loops on this session skip ForceCheckAlive.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException exception) {
                        // Communication failures go to the helper with the counter by ref. The
                        // helper decides whether another pass is made, and the loop condition
                        // stops retrying once the counter reaches MaxNumberOfRetryAttempts.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException exception) {
                        // Socket failures are treated exactly like communication failures: no
                        // rethrow here, only the helper call and possibly another pass.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                    }
                    catch (Exception exception) {
                        // Any other exception is logged at error level and rethrown unchanged. It
                        // leaves the loop at once with no retry and skips the commit.
                        Logger.DoLog("GlueDot(bool? bInspect,double? dDiameter,double? dDiameterTol,double? dOffsetX,double? dOffsetY,double? dTargetRectangleSizeX,double? dTargetRectangleSizeY): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                // The commit runs after the loop whether it ended by break or by the counter
                // reaching the limit. Only an escaping exception skips it, and no exception is
                // raised here when the retries run out.
                transaction.Commit();
            }
        }

        /// <summary>
        ///   Public constructor to Create a new GlueDot with a specific Session instance.
        /// </summary>
        public GlueDot(bool? bInspect, double? dDiameter, double? dDiameterTol, double? dOffsetX, double? dOffsetY, double? dTargetRectangleSizeX, double? dTargetRectangleSizeY, Architecture.Objects.Session session) : base(session) {
            // The flow is the same as the obsolete constructor above, but base(session) sets
            // SessionInstance from the argument. The channel lookup, the alive flag and the retry
            // limit therefore all come from that session.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot(bInspect,dDiameter,dDiameterTol,dOffsetX,dOffsetY,dTargetRectangleSizeX,dTargetRectangleSizeY)");
            }

            // The scope is bound to the passed session, so its commit applies to that session
            // only.
            using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                    try {
                        if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                        }
                        else {
                            // The null-skipping here matches the single-session constructor, so
                            // callers can set any subset of the seven values.
                            DataObjects.GlueDot data = new DataObjects.GlueDot();
                            if (bInspect != null) {
                                data.Inspect = bInspect.Value;
                            }

                            if (dDiameter != null) {
                                data.Diameter = dDiameter.Value;
                            }

                            if (dDiameterTol != null) {
                                data.DiameterTol = dDiameterTol.Value;
                            }

                            if (dOffsetX != null) {
                                data.OffsetX = dOffsetX.Value;
                            }

                            if (dOffsetY != null) {
                                data.OffsetY = dOffsetY.Value;
                            }

                            if (dTargetRectangleSizeX != null) {
                                data.TargetRectangleSizeX = dTargetRectangleSizeX.Value;
                            }

                            if (dTargetRectangleSizeY != null) {
                                data.TargetRectangleSizeY = dTargetRectangleSizeY.Value;
                            }

                            // Create-with-data and loading use the channel resolved for this
                            // session at the time of the call.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException exception) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException exception) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                    }
                    catch (Exception exception) {
                        Logger.DoLog("GlueDot(bool? bInspect,double? dDiameter,double? dDiameterTol,double? dOffsetX,double? dOffsetY,double? dTargetRectangleSizeX,double? dTargetRectangleSizeY, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                transaction.Commit();
            }
        }

        #endregion

        #region Deserialization

        /// <summary>
        ///   Runs after deserialization.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender) {
            // Binary deserialization of a [Serializable] type runs no constructor, so the session
            // is attached here from Session.InitializingSessionForDeserialization.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put back into the static non-server cache, and only when a
            // session was found. Other deserialized objects are not re-registered here.
            if ((_session != null) && IsResourceObject) {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after any cache registration.
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Internal Construction

        /// <summary>
        ///   Public constructor to create a new GlueDot.
        /// </summary>
        /// <remarks>
        ///   This constructor only works when connecting to one SPI adapter. Please use GlueDot(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GlueDot(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GlueDot() {
            // The parameterless form uses the default session from the base constructor and has no
            // TransactionScope, unlike the constructors that take initial values.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot()");
            }

            // The retry rules are the same as in the constructors above. If the counter reaches
            // the limit without a successful Create, the constructor returns with the field
            // initializers still in place and IsLoaded as the base left it.
            for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                try {
                    if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                    }
                    else {
                        // Create() takes no values, so the server's data supplies all seven
                        // properties and replaces the field initializers.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (Exception exception) {
                    Logger.DoLog("GlueDot(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        ///   Public constructor to Create a new GlueDot with a specific Session instance.
        /// </summary>
        public GlueDot(Architecture.Objects.Session session) : base(session) {
            // The start message is the same text as the parameterless constructor's, so a log line
            // alone does not show which of the two ran.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot()");
            }

            // This loop matches the obsolete parameterless constructor, except that the session
            // and its retry limit come from the argument.
            for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                try {
                    if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                    }
                    else {
                        // The data returned for this session's channel is loaded, and the alive
                        // flag is set on that session only.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (Exception exception) {
                    Logger.DoLog("GlueDot(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        /// <summary>
        /// Wraps data that was already delivered, with no server call. SetParent gets true here,
        /// while the other internal constructors pass false. The parent-child link is added only
        /// after LoadData, so the cached child is already loaded when the link appears.
        /// </summary>
        internal GlueDot(DataObjects.GlueDot data, IObject parent, Architecture.Objects.Session session) :base(session) {
            SetParent(parent, true);

            // Load the passed data
            LoadData(data);

            // Add the parent-child link
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Like the data constructor above, but SetParent gets false and the association id is
        /// stored. That _aid is what OnUpdatedAssociation later sends to the server.
        /// </summary>
        internal GlueDot(DataObjects.GlueDot data, IObject parent, AssociationId aid, Architecture.Objects.Session session) : base(session) {
            // Parent is a base-object.
            SetParent(parent, false);

            // Load the passed data
            LoadData(data);

            // The association id is assigned after LoadData, which does not touch it.
            _aid = aid;

            // Add the parent-child link
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification handed to the base constructor. Fields
        /// change only if the notification carries an update; otherwise they keep their
        /// initializers.
        /// </summary>
        internal GlueDot(IObject parent, NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session) : base(session, notificationCreate) {
            // Parent is a base-object.
            SetParent(parent, false);

            // Set the type of object we are loading into the cache.
            UpdateObjectType(ObjectType.GlueDot);

            // Load data-------------------------------
            // Are there any update notifications?
            if (notificationCreate.NotificationUpdate != null) {
                // Each update packet goes through the same switch and SetVersionAndUpdate path
                // used for later notifications, so versions are recorded from the start.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // The object is marked loaded even when no update was present, so it is never fetched
            // again just to fill fields.
            IsLoaded = true;

            // Add the parent-child link
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds an empty proxy under a parent with a given association id. It makes no server
        /// call and receives no data, so the fields hold their initializer values (true, 1, 0.005
        /// and zeros).
        /// </summary>
        internal GlueDot(IObject parent, AssociationId aid, Architecture.Objects.Session session) : base(session) {
            // Parent is a base-object.
            SetParent(parent, false);

            // Set the type of object we are loading into the cache.
            UpdateObjectType(ObjectType.GlueDot);

            // The stored id is cast to int when OnUpdatedAssociation reports association changes.
            _aid = aid;

            // This object has been loaded.
            // It's an empty object so make as loaded!
            IsLoaded = true;

            // Add the parent-child link
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Load

        /// <summary>
        /// The base-typed entry point casts with as. Null data or data of another type gives null,
        /// so the call does nothing and raises no error.
        /// </summary>
        internal override void LoadDataFromBase(DataBaseClasses.ObjectBase data) {
            DataObjects.GlueDot castData = data as DataObjects.GlueDot;

            // Only a GlueDot data object reaches the typed LoadData.
            if (castData != null)
                LoadData(castData);
        }

        /// <summary>
        ///   This method assigns the values sent from the server to the properties of this proxy object.
        /// </summary>
        /// <param name="data"> values sent from the server. </param>
        internal void LoadData(DataObjects.GlueDot data) {
            // Loads on this instance are serialised on LockObject, and all field writes and cache
            // registrations happen under it.
            lock (LockObject) {
                // A resource object that is already loaded is never loaded again. Any later data
                // for it, including what Reload fetches, is ignored here.
                if (IsLoaded && IsResourceObject) return;
                // The OID is logged before any mapping, so a negative OID in the log may differ
                // from the one finally stored.
                Logger.DoLog("Loading GlueDot with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are copied. If any later step throws, the
                // final assignment is skipped and the object remains marked unloaded.
                IsLoaded = false;

                // If a new object we save the new->old oid mapping in the object context
                if (data.OID < 0) {
                    // A negative OID is replaced only when the session has a mapping for it, and
                    // the data object itself is rewritten. For example, data.OID -5 with
                    // MapOids[-5] = 120 gives SetOid(120) and leaves data.OID at 120. A negative
                    // OID without a mapping is kept as it is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }

                // Remember the Oid.
                SetOid(data.OID);
                // Set all the data elements. "Inspect" is the name of the element in the Data Access Framework Property
                _fieldInspect = data.Inspect;

                // Set all the data elements. "Diameter" is the name of the element in the Data Access Framework Property
                _fieldDiameter = data.Diameter;

                // Set all the data elements. "DiameterTol" is the name of the element in the Data Access Framework Property
                _fieldDiameterTol = data.DiameterTol;

                // Set all the data elements. "OffsetX" is the name of the element in the Data Access Framework Property
                _fieldOffsetX = data.OffsetX;

                // Set all the data elements. "OffsetY" is the name of the element in the Data Access Framework Property
                _fieldOffsetY = data.OffsetY;

                // Set all the data elements. "TargetRectangleSizeX" is the name of the element in the Data Access Framework Property
                _fieldTargetRectangleSizeX = data.TargetRectangleSizeX;

                // Set all the data elements. "TargetRectangleSizeY" is the name of the element in the Data Access Framework Property
                _fieldTargetRectangleSizeY = data.TargetRectangleSizeY;

                // Add the object to the "newly created cache" if it's a proxy generated object which has not yet being submitted.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // Base Load
                base.LoadData(data);

                // If resource it needs to be added to the static cache
                if (IsResourceObject) {
                    // Resource objects go into the static cache as well. The newly-created
                    // registration above runs for every load that gets this far.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // Set the type of object we are loading into the cache.
                UpdateObjectType(ObjectType.GlueDot);

                // Once complete we may import some custom elements into the proxy.
                OnLoadDataComplete(data);

                // The flag is set only after OnLoadDataComplete, so readers never see a loaded
                // object whose custom elements are still being imported.
                IsLoaded = true;
            }
        }

        #endregion

        #region Reload

        /// <summary>
        /// Reload fetches the current values by OID, ParentId and ServerObjectId and pushes them
        /// through LoadData. No transaction wraps it.
        /// </summary>
        public override void Reload() {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot.Reload()");
            }

            // The retry rules match the constructors. When the counter hits the limit, Reload
            // returns silently with the old field values.
            for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                try {
                    if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                    }
                    else {
                        // Note that when this object was created a temporary object was created server side so we can always be sure that the object will be available.
                        DataObjects.GlueDot data = GetChannel().Reload(OID, ParentId,ServerObjectId);
                        // Because LoadData returns early for loaded resource objects, reloading
                        // one of those still calls the server but leaves its fields unchanged.
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (Exception exception) {
                    Logger.DoLog("GlueDot.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        #endregion

        #region Properties

        #region Inspect

        /// <summary>
        ///   If true the vision system inspects the glue dot
        ///
        /// </summary>
        /// <returns> bool </returns>
        [Documentation("If true the vision system inspects the glue dot")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(true)]
        public bool Inspect {
            // Reads come from the local field only; no server call and no loaded check happen
            // here.
            get {
                return _fieldInspect;
            }
            set {
                // An unchanged value returns before any transaction, server call or rollback
                // entry. Setting true on a default object therefore does nothing.
                if (_fieldInspect.Equals(value)) return;
                // Each property change runs in its own transaction scope on this object's session.
                using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                    for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                            }
                            else {
                                // The server is updated first. If that call throws, no rollback
                                // entry is made and the field keeps its old value.
                                GetChannel().set_Inspect(OID, ParentId, ServerObjectId, value);
                                // The pre-change value is recorded under the property's PropertyId
                                // before the field is overwritten. IUndo.Undo switches on the same
                                // ids.
                                RollbackManager.Set(_fieldInspect, PropertyId.GlueDot_Inspect, this);
                                _fieldInspect = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("GlueDot:bool Inspect: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // The commit follows the loop even if retries ran out without a server call.
                    // In that case the field is unchanged and nothing is recorded for rollback.
                    transaction.Commit();
                }
            }
        }

        #endregion

        #region Diameter

        /// <summary>
        ///   The diameter of the glue dot. (used for inspection) in [mm]
        ///
        /// </summary>
        /// <returns> double </returns>
        [Documentation("The diameter of the glue dot. (used for inspection) in [mm]")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(1)]
        [RangeValue(0,1000)]
        public double Diameter {
            // Returns the cached millimetre value; the last load, set, update notification or undo
            // decides it.
            get {
                return _fieldDiameter;
            }
            set {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so repeating
                // either of those returns early with no server call.
                if (_fieldDiameter.Equals(value)) return;
                using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                    for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                            }
                            else {
                                // The setter does not check RangeValue(0,1000) itself. A value
                                // such as 1500 or -1 is passed to the server as given, and only
                                // what the server call does decides the outcome.
                                GetChannel().set_Diameter(OID, ParentId, ServerObjectId, value);
                                // The rollback entry holds the old diameter. For example, changing
                                // 1 to 2.5 records 1 under GlueDot_Diameter.
                                RollbackManager.Set(_fieldDiameter, PropertyId.GlueDot_Diameter, this);
                                _fieldDiameter = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("GlueDot:double Diameter: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // As in every setter, the commit runs after the field update so the change and
                    // its rollback record share one scope.
                    transaction.Commit();
                }
            }
        }

        #endregion

        #region DiameterTol

        /// <summary>
        ///   The plus minus tolerance of the diameter in [mm].
        ///
        /// </summary>
        /// <returns> double </returns>
        [Documentation("The plus minus tolerance of the diameter in [mm].")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(0.005D)]
        [RangeValue(0,1000)]
        public double DiameterTol {
            // Returns the cached tolerance; no server round trip happens here.
            get {
                return _fieldDiameterTol;
            }
            set {
                // The comparison is exact: 0.005 to 0.005 returns early, but 0.005 to 0.0050000001
                // counts as a change and goes to the server.
                if (_fieldDiameterTol.Equals(value)) return;
                using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                    for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                            }
                            else {
                                // The object is identified to the server by its OID, ParentId and
                                // ServerObjectId, the same triple used by Reload and the other
                                // setters.
                                GetChannel().set_DiameterTol(OID, ParentId, ServerObjectId, value);
                                // The old tolerance is stored before the field changes, so an undo
                                // for GlueDot_DiameterTol gets it back.
                                RollbackManager.Set(_fieldDiameterTol, PropertyId.GlueDot_DiameterTol, this);
                                _fieldDiameterTol = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("GlueDot:double DiameterTol: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // Only an exception other than a communication or socket failure skips this
                    // commit.
                    transaction.Commit();
                }
            }
        }

        #endregion

        #region OffsetX

        /// <summary>
        ///   Position in X of the glue dot, vector relative to the parent object in mm's.
        ///
        /// </summary>
        /// <returns> double </returns>
        [Documentation("Position in X of the glue dot, vector relative to the parent object in mm's.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(0)]
        public double OffsetX {
            // Returns the stored offset relative to the parent; no server call.
            get {
                return _fieldOffsetX;
            }
            set {
                // The early return on an equal value also skips the transaction scope, so no empty
                // transaction is opened.
                if (_fieldOffsetX.Equals(value)) return;
                using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                    for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                            }
                            else {
                                // Communication and socket failures from this call go to the
                                // helper and may retry the whole pass, including the server call.
                                GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                                // The rollback record comes after the server accepted the value,
                                // so a failed call leaves no entry to undo.
                                RollbackManager.Set(_fieldOffsetX, PropertyId.GlueDot_OffsetX, this);
                                _fieldOffsetX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("GlueDot:double OffsetX: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // The commit closes the scope opened for this one assignment.
                    transaction.Commit();
                }
            }
        }

        #endregion

        #region OffsetY

        /// <summary>
        ///   Position in Y of the glue dot, vector relative to the parent object in mm's.
        ///
        /// </summary>
        /// <returns> double </returns>
        [Documentation("Position in Y of the glue dot, vector relative to the parent object in mm's.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(0)]
        public double OffsetY {
            // Returns the stored Y offset; no server call.
            get {
                return _fieldOffsetY;
            }
            set {
                // Repeating the current value, for example 0 on a fresh object, makes no server
                // call.
                if (_fieldOffsetY.Equals(value)) return;
                using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                    for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                            }
                            else {
                                // The server receives the new Y offset before the local field
                                // changes, so the field never shows a value the server call
                                // rejected by throwing.
                                GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                                // The pre-change Y offset is recorded under GlueDot_OffsetY.
                                RollbackManager.Set(_fieldOffsetY, PropertyId.GlueDot_OffsetY, this);
                                _fieldOffsetY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("GlueDot:double OffsetY: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // The commit runs after the loop even when it ended because the retry counter
                    // reached the limit.
                    transaction.Commit();
                }
            }
        }

        #endregion

        #region TargetRectangleSizeX

        /// <summary>
        ///   Size of the target rectangle in X. The target rectangle defines a rectangle around the position of the dot in which the whole dot must fit.
        ///
        /// </summary>
        /// <returns> double </returns>
        [Documentation("Size of the target rectangle in X. The target rectangle defines a rectangle around the position of the dot in which the whole dot must fit.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(0)]
        public double TargetRectangleSizeX {
            // Returns the cached X size of the target rectangle; no server call.
            get {
                return _fieldTargetRectangleSizeX;
            }
            set {
                // Exact double comparison decides whether a change is sent to the server.
                if (_fieldTargetRectangleSizeX.Equals(value)) return;
                using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                    for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                            }
                            else {
                                // As in the other setters, the value is not validated locally; the
                                // server call receives it as given.
                                GetChannel().set_TargetRectangleSizeX(OID, ParentId, ServerObjectId, value);
                                // The old X size is kept for undo under
                                // GlueDot_TargetRectangleSizeX.
                                RollbackManager.Set(_fieldTargetRectangleSizeX, PropertyId.GlueDot_TargetRectangleSizeX, this);
                                _fieldTargetRectangleSizeX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("GlueDot:double TargetRectangleSizeX: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // The scope is committed once per assignment, not once per retry pass.
                    transaction.Commit();
                }
            }
        }

        #endregion

        #region TargetRectangleSizeY

        /// <summary>
        ///   Size of the target rectangle in Y. The target rectangle defines a rectangle around the position of the dot in which the whole dot must fit.
        ///
        /// </summary>
        /// <returns> double </returns>
        [Documentation("Size of the target rectangle in Y. The target rectangle defines a rectangle around the position of the dot in which the whole dot must fit.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(0)]
        public double TargetRectangleSizeY {
            // Returns the cached Y size of the target rectangle; no server call.
            get {
                return _fieldTargetRectangleSizeY;
            }
            set {
                // An equal value returns before any logging, transaction or network activity.
                if (_fieldTargetRectangleSizeY.Equals(value)) return;
                using (TransactionScope transaction = new TransactionScope(SessionInstance)) {
                    for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                        try {
                            if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                            }
                            else {
                                // The server call for the Y size uses the channel looked up for
                                // this object's current session.
                                GetChannel().set_TargetRectangleSizeY(OID, ParentId, ServerObjectId, value);
                                // The old Y size is recorded before assignment, matching the
                                // GlueDot_TargetRectangleSizeY branch in IUndo.Undo.
                                RollbackManager.Set(_fieldTargetRectangleSizeY, PropertyId.GlueDot_TargetRectangleSizeY, this);
                                _fieldTargetRectangleSizeY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException exception) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("GlueDot:double TargetRectangleSizeY: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // The commit finishes the change; a rethrown non-communication exception
                    // leaves the scope uncommitted.
                    transaction.Commit();
                }
            }
        }

        #endregion

        #endregion

        #region Events-Associations-Methods

        /// <summary>
        /// Reports an association change to the server with no local state change, using the same
        /// retry loop as the other server calls.
        /// </summary>
        protected override void OnUpdatedAssociation() {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot.OnUpdatedAssociation()");
            }

            // The loop is the same as elsewhere; if retries run out, the method returns without
            // reporting.
            for (int nRetriesLeft = 0; nRetriesLeft < SessionInstance.MaxNumberOfRetryAttempts;) {
                try {
                    if (!(SessionInstance.IsInitializing || SessionInstance.IsServiceAlive)) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetriesLeft);
                    }
                    else {
                        // The object's own OID is passed with the parent and server object id,
                        // together with the stored association id as an int. No
                        // transaction wraps this call.
                        GetChannel().AssociationChanged_Int(OID, ParentId,ServerObjectId, (int)_aid);
                        // The alive flag is set only after the association call returned.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exception) {
                    // Communication failures here may repeat the association call on the next
                    // pass.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exception) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetriesLeft, exception, SessionInstance);
                }
                catch (Exception exception) {
                    // Other exceptions are logged and rethrown to whoever triggered the
                    // association update.
                    Logger.DoLog("GlueDot.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        #endregion

        #region Channel

        /// <summary>
        /// The proxy channel to communicate with the server.
        /// </summary>
        private Business.Objects.IGlueDot GetChannel() {
            // The channel is looked up on each call by the name "IGlueDot" and this object's
            // session, and nothing is kept in the object. Every server call therefore uses
            // whatever SessionInstance is at that moment.
            return SessionManager.GetChannel<Business.Objects.IGlueDot>("IGlueDot", SessionInstance);
        }

        /// <summary>
        /// Return the WCF proxy associated with the object.
        /// </summary>
        object IProxy.GetProxy() {
            // The proxy returned here is the same kind of channel that the setters, Reload and the
            // constructors use.
            return GetChannel();
        }
        #endregion

        #region Notifications

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
            var aid = (AssociationId)notificationCreate.AID_Int;
            // The create notification is handled entirely by the custom hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
            // Whether a delete was handled is decided by the custom hook; this class adds no logic
            // of its own.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {
            // Packets are applied in order. If two packets target the same property, each goes
            // through SetVersionAndUpdate with its own version.
            foreach (NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets) {
                // The packet version is handed to SetVersionAndUpdate together with the field by
                // ref, so that helper both compares versions and writes the field.
                int nVersion = notificationUpdatePacket.Version;

                // The int property id is cast to PropertyId. Ids without a case here fall to the
                // custom hook rather than being dropped.
                switch ((PropertyId) notificationUpdatePacket.PropertyId_Int) {
                    case PropertyId.GlueDot_Inspect:
                        // NewValue is unboxed with a cast, which needs the exact boxed type.
                        // Unlike a setter, this path makes no server call and no RollbackManager
                        // entry.
                        SetVersionAndUpdate(PropertyId.GlueDot_Inspect, nVersion, ref _fieldInspect, (bool) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.GlueDot_Diameter:
                        // A boxed int in a Diameter packet, such as 1 rather than 1.0, makes this
                        // unboxing throw InvalidCastException. The remaining packets are then not
                        // processed.
                        SetVersionAndUpdate(PropertyId.GlueDot_Diameter, nVersion, ref _fieldDiameter, (double) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.GlueDot_DiameterTol:
                        SetVersionAndUpdate(PropertyId.GlueDot_DiameterTol, nVersion, ref _fieldDiameterTol, (double) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.GlueDot_OffsetX:
                        SetVersionAndUpdate(PropertyId.GlueDot_OffsetX, nVersion, ref _fieldOffsetX, (double) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.GlueDot_OffsetY:
                        SetVersionAndUpdate(PropertyId.GlueDot_OffsetY, nVersion, ref _fieldOffsetY, (double) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.GlueDot_TargetRectangleSizeX:
                        SetVersionAndUpdate(PropertyId.GlueDot_TargetRectangleSizeX, nVersion, ref _fieldTargetRectangleSizeX, (double) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.GlueDot_TargetRectangleSizeY:
                        SetVersionAndUpdate(PropertyId.GlueDot_TargetRectangleSizeY, nVersion, ref _fieldTargetRectangleSizeY, (double) notificationUpdatePacket.NewValue);
                        break;
                    default:
                        // Unknown property ids go to the custom hook one packet at a time.
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }
            }
        }
        #endregion

        #region Association Helper Methods

        /// <summary>
        /// Finds a proxy object by oid.
        /// </summary>
        /// <param name="nOid">The object Oid to find.</param>
        /// <returns>Proxy Object Found.</returns>
        public override IObject FindObject(int nOid) {
            // Debugging information
            IObject foundObject = null;
            // The start message depends on the debug level, but the result messages in finally are
            // always logged.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot[{1}]:FindObject({0})", nOid, OID);
            }
            try {
                // The search itself is in InternalFindObject; this wrapper only adds logging.
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception exception) {
                // The failure is logged and rethrown. The finally block still runs and, with
                // foundObject still null, also logs a not-found message.
                Logger.DoLog("GlueDot.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally {
                if (foundObject != null) {
                    // The found object's runtime type name is logged together with the searched
                    // OID and this object's OID.
                    Logger.DoLog("GlueDot[{2}].FindObject({0}) found object type: {1}", nOid,
                                 foundObject.GetType().Name,OID);
                }
                else {
                    Logger.DoLog("GlueDot[{1}].FindObject({0}) did not find Object", nOid,OID);
                }
            }
            return foundObject;
        }
        /// <summary>
        /// Finds a proxy object by oid.
        /// </summary>
        /// <param name="nOid">The object Oid to find.</param>
        /// <returns>Proxy Object Found.</returns>
        public override IObject FindObjectDeep(int nOid) {
            // Debugging information
            IObject foundObject = null;
            // The deep variant mirrors FindObject but calls InternalFindObjectDeep.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try {
                // Only the object found by the internal deep search is returned; the wrapper adds
                // nothing.
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception) {
                // As in FindObject, an exception is logged, rethrown, and followed by the
                // not-found message from finally.
                Logger.DoLog("GlueDot.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally {
                if (foundObject != null) {
                    Logger.DoLog("GlueDot[{2}].FindObjectDeep({0}) found object type: {1}", nOid,
                                 foundObject.GetType().Name,OID);
                }
                else {
                    Logger.DoLog("GlueDot[{1}].FindObjectDeep({0}) did not find Object", nOid,OID);
                }
            }
            return foundObject;
        }
        /// <summary>
        /// Get All Child Server Object.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only include loaded objects.</param>
        /// <param name="nHierarchyLevel">Depth of the child object to return.</param>
        /// <param name="dictServerObjects">Dictionary of the Server Objects.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            // A null dictionary is rejected before any logging or traversal.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            // Debugging information
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try {
                // Found server objects are added into the caller's dictionary instead of being
                // returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally {
                // The count logged in finally is the dictionary's total size, including entries
                // that were there before the call, and it is logged even after a failure.
                Logger.DoLog("GlueDot[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded,
                             nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        /// <summary>
        /// Get All Child Sub Object.
        /// </summary>
        /// <param name="childObjects">List of child Sub Objects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects) {
            // A null list is rejected before anything is added; unlike its siblings, this wrapper
            // writes no debug log.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try {
                // The internal call adds this object first and then its children.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        /// <summary>
        /// Finds a Sub object by ServerObjectId.
        /// </summary>
        /// <param name="nServerObjectId">The server object id to find.</param>
        /// <returns>Proxy Object Found.</returns>
        public override IObject FindServerObject(int nServerObjectId) {
            // Debugging information
            IObject foundObject = null;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting GlueDot[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try {
                // The search by server object id is left entirely to the internal method and its
                // hook.
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally {
                // A null result, whether from a miss or a thrown exception, gives the not-found
                // message.
                if (foundObject != null) {
                    Logger.DoLog("GlueDot[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId,
                                 foundObject.GetType().Name,OID);
                }
                else {
                    Logger.DoLog("GlueDot[{1}].FindServerObject({0}) did not find Object", nServerObjectId,OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// This function will determine if the object with the specified OID is referenced
        /// in the hierarchy of this particular object.  This is an Optimization method.
        /// </summary>
        /// <param name="nOid">The Oid of the child object to determine if it's in the object's hierarchy.</param>
        /// <returns>True if the Object is referenced in the hierarchy.</returns>
        public override bool IsReferencedInHierarchy(int nOid) {
            // By default we return false
            bool bResult = false;
            // Debugging information
            if (Logger.IsDebugEnabled) {
                // The start message appears only at debug level; the result line in finally is
                // always written.
                Logger.DoLog("Starting GlueDot[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try {
                // The result stays false unless the internal check returns true.
                bResult = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally {
                // After an exception, finally still logs the default false before the exception
                // propagates.
                Logger.DoLog("GlueDot[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult,OID);
            }

            return bResult;
        }
        #endregion

        #region Undo Support

        /// <summary>
        /// This interface function is always called on the root object, and is used to
        /// undo transient data on the client side, navigation from the root to the root
        /// is performed to reach this object to undo.
        /// </summary>
        /// <param name="operation">The undo operation.</param>
        void IUndo.Undo(UndoOperation operation) {
            // Only the first property of the operation is used, so any further entries are not
            // processed here.
            var property = operation[0];
            PropertyId nPropertyId = property.Id;
            object loadedValue = property.Value;

            switch (nPropertyId) {
                case PropertyId.GlueDot_Inspect:
                    // The log shows the current field value and the stored value about to replace
                    // it.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId +
                                 "] Value ] [" + _fieldInspect + "] Orig Value = [" + loadedValue + "].", "Undo");
                    // The current value is swapped with the stored one. For example, with Inspect
                    // true and a stored false, the field becomes false and the operation now holds
                    // true, so running the same operation again restores true.
                    object _inspect_fieldObject = _fieldInspect;
                    // The stored value must unbox as bool; a value of another type throws
                    // InvalidCastException before the field changes.
                    _fieldInspect = (bool)loadedValue;
                    loadedValue = _inspect_fieldObject;
                    break;
                case PropertyId.GlueDot_Diameter:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId +
                                 "] Value ] [" + _fieldDiameter + "] Orig Value = [" + loadedValue + "].", "Undo");
                    object _diameter_fieldObject = _fieldDiameter;
                    // With Diameter 2.5 and a stored 1.0, the field becomes 1.0 and the operation
                    // keeps 2.5 for a later swap back.
                    _fieldDiameter = (double)loadedValue;
                    loadedValue = _diameter_fieldObject;
                    break;
                case PropertyId.GlueDot_DiameterTol:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId +
                                 "] Value ] [" + _fieldDiameterTol + "] Orig Value = [" + loadedValue + "].", "Undo");
                    object _diameterTol_fieldObject = _fieldDiameterTol;
                    // The same swap for the tolerance; the stored value must be a boxed double.
                    _fieldDiameterTol = (double)loadedValue;
                    loadedValue = _diameterTol_fieldObject;
                    break;
                case PropertyId.GlueDot_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId +
                                 "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + loadedValue + "].", "Undo");
                    object _offsetX_fieldObject = _fieldOffsetX;
                    // The X offset swap changes only the local field; Undo makes no server call.
                    _fieldOffsetX = (double)loadedValue;
                    loadedValue = _offsetX_fieldObject;
                    break;
                case PropertyId.GlueDot_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId +
                                 "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + loadedValue + "].", "Undo");
                    object _offsetY_fieldObject = _fieldOffsetY;
                    // The Y offset swap; the displaced value is kept in loadedValue and written
                    // back to the operation below.
                    _fieldOffsetY = (double)loadedValue;
                    loadedValue = _offsetY_fieldObject;
                    break;
                case PropertyId.GlueDot_TargetRectangleSizeX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId +
                                 "] Value ] [" + _fieldTargetRectangleSizeX + "] Orig Value = [" + loadedValue + "].", "Undo");
                    object _targetRectangleSizeX_fieldObject = _fieldTargetRectangleSizeX;
                    // The swap for the target rectangle X size, under the same rules as the other
                    // double fields.
                    _fieldTargetRectangleSizeX = (double)loadedValue;
                    loadedValue = _targetRectangleSizeX_fieldObject;
                    break;
                case PropertyId.GlueDot_TargetRectangleSizeY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId +
                                 "] Value ] [" + _fieldTargetRectangleSizeY + "] Orig Value = [" + loadedValue + "].", "Undo");
                    object _targetRectangleSizeY_fieldObject = _fieldTargetRectangleSizeY;
                    // The swap for the target rectangle Y size.
                    _fieldTargetRectangleSizeY = (double)loadedValue;
                    loadedValue = _targetRectangleSizeY_fieldObject;
                    break;
                default:
                    // Unknown property ids go to the custom hook, whose return value is written
                    // back into the operation.
                    loadedValue = OnCustomUndo(nPropertyId, loadedValue);
                    break;
            }
            // Writing the displaced value back into the operation is what lets the same operation
            // switch the field back later.
            property.Value = loadedValue;
        }

        #endregion
        #region Internal Association Helper Methods

        /// <summary>
        /// Finds a proxy object by oid.
        /// </summary>
        /// <param name="nOid">The object Oid to find.</param>
        /// <returns>Proxy Object Found.</returns>
        public override IObject InternalFindObject(int nOid) {
            try {
                // A match on this object's own OID ends the search at once; otherwise the hook
                // decides, and it may return null.
                if (OID == nOid) {
                    return this;
                }
                IObject foundObject = null;
                // The hook's result is returned as is, so no match gives null.
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        /// <summary>
        /// Finds a proxy object by oid.
        /// </summary>
        /// <param name="nOid">The object Oid to find.</param>
        /// <returns>Proxy Object Found.</returns>
        public override IObject InternalFindObjectDeep(int nOid) {
            try {
                IObject foundObject = null;
                // The deep search also checks this object first before asking the deep hook.
                if (OID == nOid) {
                    return this;
                }
                // Any deeper search below this object is done by the deep hook.
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        /// <summary>
        /// Finds a Sub object by ServerObjectId.
        /// </summary>
        /// <param name="nServerObjectId">The server object id to find.</param>
        /// <returns>Proxy Object Found.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId) {
            try {
                IObject foundObject = null;
                // This object's own server object id is not checked; the result comes only from
                // the hook.
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        /// <summary>
        /// Get  Child Server Object.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only include loaded objects.</param>
        /// <param name="nHierarchyLevel">Depth of the child object to return.</param>
        /// <param name="dictServerObjects">Dictionary of the Server Objects.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            try {
                // Increment the nHierarchyLevel
                nHierarchyLevel++;
                // The level is incremented on the local copy, so a caller passing 0 has the hook
                // see 1 while the caller's value stays 0.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        /// <summary>
        /// Get  Child Sub Objects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects) {
            try {
                // Add current object
                childObjects.Add(this);
                // Children are appended by the hook after this object, so the list order puts this
                // object first.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// This function will determine if the object with the specified OID is referenced
        /// in the hierarchy of this particular object.  This is an Optimization method.
        /// </summary>
        /// <param name="nOid">The Oid of the child object to determine if it's in the object's hierarchy.</param>
        /// <returns>True if the Object is referenced in the hierarchy.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid) {
            try {
                // An object counts as referenced in its own hierarchy, so its own OID returns true
                // without calling the hook.
                if (OID == nOid) {
                    return true;
                }
                // For any other OID the hook's answer is returned as is.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception) {
                Logger.DoLog("GlueDot.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        #endregion
    }
}
