#region using...
#region

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

#endregion

#endregion using...

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Generated class: LeadPolygonCircle
    /// </summary>
    [Serializable]
    public sealed class LeadPolygonCircle : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Private fields...

        /// <summary>
        /// Proposal for Technical Comment 5012 :Color of the lead (L)
        /// (Not validated for changes...)
        /// </summary>
        private Color _fieldColor;

        /// <summary>
        /// Specifies if lead is brighter than background (contrast)
        /// (Not validated for changes...)
        /// </summary>
        private bool _fieldFeatureIsBright = true;

        /// <summary>
        /// Diameter of the lead.
        /// (Not validated for changes...)
        /// </summary>
        private double _fieldDiameter = 0.15;

        /// <summary>
        /// Permissible diameter tolerance of a component's leads permitted by the vision
        /// system (in mm's).  Excessively small tolerances result in unusually high
        /// rejection rates while larger tolerances can result in skewing.
        /// (Not validated for changes...)
        /// </summary>
        private double _fieldDiameterTol = 0.005;

        #endregion Private fields...

        #region Constructor...

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use LeadPolygonCircle(ProxyArch.Session session) if you are
        /// connecting to more than one adapter.
        /// </summary>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use LeadPolygonCircle(ProxyArch.Session session) if you are " +
            "connecting to more than one adapter.")]
        public LeadPolygonCircle(bool? bFeatureIsBright, double? dDiameter, double? dDiameterTol, Color? objColor)
        {
            // The obsolete constructors take their session from SessionInstance without one being
            // passed in, so they only fit a setup with a single adapter connection.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle(bFeatureIsBright,dDiameter,dDiameterTol,objColor)");
            }

            // The create call runs inside a transaction scope. If a non-communication exception
            // escapes, the scope is disposed without Commit being reached.
            using (var scope = new TransactionScope(SessionInstance))
            {
                int index = 0;
                // Retry loop shared by every remote call in this class. The index is advanced only
                // through the ReliableChannelHelper calls, which take it by ref. The loop ends
                // either on the break after success or once index reaches
                // MaxNumberOfRetryAttempts.
                while (index < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // call Reset in case we faulted.
                        if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                        {
                            // A dead service is probed first and the attempt is restarted with
                            // continue, so the create call is never sent over a channel already
                            // known to be down. Any counting of this attempt happens inside the
                            // helper through the ref index.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                            continue;
                        }

                        // A fresh contract object carries the contract's own defaults. Each
                        // argument below overwrites one field only when it is non-null, so passing
                        // null for a parameter keeps that default instead of forcing a value.
                        var bl = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle();

                        if (bFeatureIsBright != null)
                        {
                            bl.FeatureIsBright = (bool) bFeatureIsBright;
                        }

                        if (dDiameter != null)
                        {
                            bl.Diameter = (double) dDiameter;
                        }

                        if (dDiameterTol != null)
                        {
                            bl.DiameterTol = (double) dDiameterTol;
                        }

                        if (objColor != null)
                        {
                            bl.Color = (Color) objColor;
                        }


                        // The server creates the object and returns its state, which LoadData
                        // copies into this proxy. This includes the OID the rest of the class uses
                        // to address the object.
                        LoadData(GetChannel().CreateWithInitialData(bl));

                        // Reaching this line means the round trip worked, so the session is marked
                        // alive again for later calls that test IsServiceAlive.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        // Communication failures are not rethrown here. The helper decides whether
                        // another attempt is made by how it moves index.
                        ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                    }
                        //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                    catch (SocketException e)
                    {
                        // SocketException is handled the same way as CommunicationException, so a
                        // host that cannot be reached counts as a retryable communication failure.
                        ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is logged as critical and rethrown unchanged. It
                        // leaves the loop and the using block, so the scope is not committed.
                        Logger.DoLog(
                            "LeadPolygonCircle(bool? bFeatureIsBright,double? dDiameter,double? dDiameterTol,System.Drawing.Color? objColor): Got " +
                            "exception!", Logger.LogLevel.Critical, e);
                        throw;
                    }
                }

                // Reached after the loop ends, whether by a successful break or by index reaching
                // the retry limit.
                scope.Commit();
            }
        }

        /// <summary>
        /// Creates the object with initial data on the given session.
        /// </summary>
        public LeadPolygonCircle(bool? bFeatureIsBright, double? dDiameter, double? dDiameterTol, Color? objColor, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle(bFeatureIsBright,dDiameter,dDiameterTol,objColor)");
            }

            // Same create sequence as the obsolete constructor above. SessionInstance here is the
            // session passed to the base constructor, so several adapter sessions can coexist.
            using (var scope = new TransactionScope(SessionInstance))
            {
                int index = 0;
                while (index < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // call Reset in case we faulted.
                        if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                            continue;
                        }

                        // Null arguments leave the contract defaults in place, the same as in the
                        // constructor above.
                        var bl = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle();

                        if (bFeatureIsBright != null)
                        {
                            bl.FeatureIsBright = (bool) bFeatureIsBright;
                        }

                        if (dDiameter != null)
                        {
                            bl.Diameter = (double) dDiameter;
                        }

                        if (dDiameterTol != null)
                        {
                            bl.DiameterTol = (double) dDiameterTol;
                        }

                        if (objColor != null)
                        {
                            bl.Color = (Color) objColor;
                        }


                        // LoadData assigns the OID, copies the fields and registers this proxy in
                        // the session caches.
                        LoadData(GetChannel().CreateWithInitialData(bl));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                    }
                        //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog(
                            "LeadPolygonCircle(bool? bFeatureIsBright,double? dDiameter,double? dDiameterTol,System.Drawing.Color? objColor, " +
                            "ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, e);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Should only be used when deserializing. Used to fix up the _session member.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // Deserialization leaves no session attached, so one is set before anything touches
            // _session or the cache. Resource objects are then re-registered under their OID.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            if ((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after the session and cache entries exist.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use LeadPolygonCircle(ProxyArch.Session session) if you are
        /// connecting to more than one adapter.
        /// </summary>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use LeadPolygonCircle(ProxyArch.Session session) if you are " +
            "connecting to more than one adapter.")]
        public LeadPolygonCircle()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle()");
            }
            // Unlike the constructors with initial data, the bare create does not open a
            // transaction scope.
            int index = 0;
            while (index < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // call Reset in case we faulted.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                        continue;
                    }

                    // Create takes no initial data, so the field values come back entirely from
                    // the server's defaults.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                    //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadPolygonCircle(): Got exception!", Logger.LogLevel.Critical, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// This is the only public constructor which gets called when creating the object.
        /// </summary>
        public LeadPolygonCircle(Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle()");
            }

            // Bare create on an explicit session, without a transaction scope.
            int index = 0;
            while (index < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // call Reset in case we faulted.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                        continue;
                    }

                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                    //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadPolygonCircle(ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// This constructor is only called on the server side.
        /// </summary>
        internal LeadPolygonCircle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle data, IObject parent,
                                   Session session) : base(session)
        {
            // The second argument to SetParent is true only in this server-side overload. The
            // overload below, which takes an AssociationId, passes false.
            SetParent(parent, true);
            LoadData(data);
            // Cache registration under the parent happens after LoadData, so the OID is set by the
            // time the entry is made.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor is only called on the server side.
        /// </summary>
        internal LeadPolygonCircle(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle data, IObject parent,
                                   AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is assigned after LoadData.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor creates a temporary copy of the 'object' on the client, since the 'object' was created
        /// on the server.  The notificationCreate is used to set the AssociationId and ObjectId.
        /// </summary>
        internal LeadPolygonCircle(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // No data is loaded from the server here. The object type is set explicitly because
            // LoadData, which normally sets it, is not called.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadPolygonCircle);

            // A create notification may carry the initial property values. When present, they are
            // applied through the normal update path.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // The object is marked loaded even though no Load call ran, so LoadData's early return
            // for loaded resource objects can apply to it.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor creates a temporary copy of the 'object' on the client. So it only sets the AssociationId and the
        /// ObjectId.
        /// Used for mapping connections for this object when the copy is needed. SCR #696
        /// </summary>
        internal LeadPolygonCircle(IObject parent, AssociationId aid, Session session) : base(session)
        {
            // This placeholder holds only the parent, type and association id. Its property fields
            // keep the initialiser defaults, for example a Diameter of 0.15 and a DiameterTol of
            // 0.005.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadPolygonCircle);
            _aid = aid;

            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        #endregion Constructor...

        #region Methods...

        /// <summary>
        /// This method is called by overridden method to load the contract data from derived class.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of another contract type is ignored silently, not treated as an error.
            var l = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle;
            if (l != null)
            {
                LoadData(l);
            }
        }


        /// <summary>
        /// Load the contract specific class to the proxy.
        /// This method assumes that the caller is handling any exceptions that occur.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle data)
        {
            // Loading is serialised on LockObject so that a notification thread and a caller
            // cannot interleave field copies.
            lock (LockObject)
            {
                //If the object is already loaded and resides in the cache, we don't need to load it again
                if (IsLoaded && IsResourceObject)
                {
                    // A resource object already loaded keeps its current state. A repeated load,
                    // including the one from Reload, does not overwrite it while both flags are
                    // true.
                    return;
                }

                Logger.DoLog("Loading LeadPolygonCircle with OID: {0}", data.OID);

                // Once we start loading data, we're no longer considered loaded
                IsLoaded = false;

                //Subclasses frequently use their oid to check if they're in the
                //cache and will incorectly re-load themselves.  We should set it yet
                if (data.OID < 0)
                {
                    // Negative OIDs are temporary client ids. When the session has already mapped
                    // one to a server OID, the mapped value is written back into data before
                    // SetOid. For example, a data.OID of -5 with MapOids[-5] = 1234 loads as OID
                    // 1234. Unmapped negative ids are kept as they are.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                } // if( OID < 0 )...

                SetOid(data.OID);

                // Fields are copied before the cache and base-class steps below, so any code
                // reached from those steps already sees the new values.
                _fieldFeatureIsBright = data.FeatureIsBright;
                _fieldDiameter = data.Diameter;
                _fieldDiameterTol = data.DiameterTol;
                _fieldColor = data.Color;

                // The proxy is registered as newly created under the OID set just above. That is
                // why SetOid must come first.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                //Call the base class to load it's data into the proxy.
                base.LoadData(data);

                //Add this loaded object to the cache if it is a plain resource object...by that I mean not a Job or Collaboration.
                if (IsResourceObject)
                {
                    // The static cache is filled only after base.LoadData, so the entry refers to
                    // a fully based object.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // The type is set again on every load, so placeholders and deserialized objects
                // end up with the same type.
                UpdateObjectType(ObjectType.LeadPolygonCircle);

                //Call OnLoadDataComplete last. This will call the virtual method, OnXXXLoadDataComplete().
                OnLoadDataComplete(data);

                // IsLoaded is set true only at the very end. If an exception is thrown part way,
                // it stays false from the reset above.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Forces the proxy object to reload its state from the Siplace system (all contained child proxies will be reloaded)
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle.Reload()");
            }

            int index = 0;
            while (index < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // call Reset in case we faulted.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                        continue;
                    }

                    // The server is addressed by OID, parent id and server object id together. The
                    // result goes through LoadData, so its early return for loaded resource
                    // objects applies here as well.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle data = GetChannel().Reload(OID, ParentId,
                                                                                                                        ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                    //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadPolygonCircle.Reload(): Got exception!", Logger.LogLevel.Critical, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Get property FeatureIsBright (1).
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Specifies if lead is brighter than background (contrast)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Boolean FeatureIsBright
        {
            get { return _fieldFeatureIsBright; }

            set
            {
                // Setting the current value again returns before any transaction or server call is
                // made.
                if (_fieldFeatureIsBright == value)
                {
                    return;
                }

                using (var scope = new TransactionScope(SessionInstance))
                {
                    int index = 0;
                    while (index < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // call Reset in case we faulted.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                                continue;
                            }

                            // Order matters. The server is updated first, then the old value is
                            // handed to RollbackManager, then the local field changes. If the
                            // server call throws, neither the rollback entry nor the field is
                            // touched.
                            GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
                            // The value recorded for rollback is the one before the change.
                            // IUndo.Undo later restores it by PropertyId.
                            RollbackManager.Set(_fieldFeatureIsBright, PropertyId.LeadPolygonCircle_FeatureIsBright, this);
                            _fieldFeatureIsBright = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                            //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadPolygonCircle:bool FeatureIsBright: Got exception!", Logger.LogLevel.Critical, e);
                            throw;
                        }
                    }

                    // Committed after the loop ends, whether it succeeded or ran out of attempts.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Get property Diameter (2).
        /// </summary>
        [RangeValue(0, 1000)]
        [DefaultValue(0.15)]
        [Documentation("Diameter of the lead.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double Diameter
        {
            get { return _fieldDiameter; }

            set
            {
                // Equals is used instead of ==. Under Equals a NaN counts as equal to a stored
                // NaN, so setting NaN twice returns early the second time.
                if (_fieldDiameter.Equals(value))
                {
                    return;
                }

                using (var scope = new TransactionScope(SessionInstance))
                {
                    int index = 0;
                    while (index < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // call Reset in case we faulted.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                                continue;
                            }

                            // Server first, then the rollback entry, then the field, as in
                            // FeatureIsBright. A failing call leaves the old diameter in place.
                            GetChannel().set_Diameter(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldDiameter, PropertyId.LeadPolygonCircle_Diameter, this);
                            _fieldDiameter = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                            //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadPolygonCircle:double Diameter: Got exception!", Logger.LogLevel.Critical, e);
                            throw;
                        }
                    }

                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Get property DiameterTol (3).
        /// </summary>
        [RangeValue(0, 100)]
        [DefaultValue(0.005)]
        [Documentation(
            "Permissible diameter tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing."
            )]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double DiameterTol
        {
            get { return _fieldDiameterTol; }

            set
            {
                // Equals comparison. Identical values, including a repeated NaN, skip the server
                // round trip.
                if (_fieldDiameterTol.Equals(value))
                {
                    return;
                }

                using (var scope = new TransactionScope(SessionInstance))
                {
                    int index = 0;
                    while (index < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // call Reset in case we faulted.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                                continue;
                            }

                            // Same order as the other setters: server, then rollback record of the
                            // old tolerance, then the local field.
                            GetChannel().set_DiameterTol(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldDiameterTol, PropertyId.LeadPolygonCircle_DiameterTol, this);
                            _fieldDiameterTol = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                            //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadPolygonCircle:double DiameterTol: Got exception!", Logger.LogLevel.Critical, e);
                            throw;
                        }
                    }

                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Get property Color (4).
        /// </summary>
        [Documentation("Color of the lead.")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            get { return _fieldColor; }

            set
            {
                // Color equality compares the name and known-colour state as well as ARGB. A named
                // colour and an ARGB colour with the same components therefore differ, and the
                // change is sent.
                if (_fieldColor == value)
                {
                    return;
                }

                using (var scope = new TransactionScope(SessionInstance))
                {
                    int index = 0;
                    while (index < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // call Reset in case we faulted.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                                continue;
                            }

                            // Server first, then rollback, then the field, matching the other
                            // setters.
                            GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldColor, PropertyId.LeadPolygonCircle_Color, this);
                            _fieldColor = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                            //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("LeadPolygonCircle:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Critical, e);
                            throw;
                        }
                    }

                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// This method can be used when the user has called SetAssociationId(). This will cause
        /// the association to instantly change in the Siplace Software.  SetAssociationId() allows
        /// the user to make several changes a time.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle.OnUpdatedAssociation()");
            }

            int index = 0;
            while (index < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // call Reset in case we faulted.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                        continue;
                    }

                    // OID is sent as the first argument, as in the other calls. The association
                    // id goes as its int value.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) _aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                    //I'll sometimes see SocketException if the TCP channel can't connect (i.e. the host is unavailable)
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("LeadPolygonCircle.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Critical, e);
                    throw;
                } // catch( Exception e )...
            }
        }

        /// <summary>
        /// This method is called to obtain the corresponding contract service object.
        /// </summary>
        private ILeadPolygonCircle GetChannel()
        {
            // A channel is looked up on every call, not stored, so each retry gets whatever
            // channel the session currently holds.
            return SessionManager.GetChannel<ILeadPolygonCircle>("ILeadPolygonCircle", SessionInstance);
        }

        /// <summary>
        /// Method for proxy to allow easy access to its contract service objects.
        /// This method assumes that the caller is handling any exceptions that occur.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// This method is used to handle the creation of child objects.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id is only converted here. All handling is left to
            // OnCustomProcessCreateNotification.
            var aid = (AssociationId) notificationCreate.AID_Int;

            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Only to be used for non-server object sub-objects.  It is used to remove the client's reference to the notificationDelete object.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// This method is used to handle the update notification.
        /// The goal of this method is build a consistent object state using
        /// any and all notifications without requesting another state load (reload) from the server.
        /// This can only be done from another asynchronous thread.
        /// Also, this is will only be supported for non-server objects
        ///  (i.e. Non-Collaborative and Non-Subscriber-based)
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order they arrive. Each one updates only the property its
            // PropertyId names.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                var version = packet.Version;
                switch ((PropertyId) packet.PropertyId_Int)
                {
                    case PropertyId.LeadPolygonCircle_FeatureIsBright :
                        // SetVersionAndUpdate receives the packet version together with a ref to
                        // the field, so the write goes through the version handling rather than
                        // being assigned directly.
                        SetVersionAndUpdate(PropertyId.LeadPolygonCircle_FeatureIsBright, version, ref _fieldFeatureIsBright,
                                            (Boolean) packet.NewValue);
                        break;

                    case PropertyId.LeadPolygonCircle_Diameter :
                        SetVersionAndUpdate(PropertyId.LeadPolygonCircle_Diameter, version, ref _fieldDiameter, (Double) packet.NewValue);
                        break;

                    case PropertyId.LeadPolygonCircle_DiameterTol :
                        SetVersionAndUpdate(PropertyId.LeadPolygonCircle_DiameterTol, version, ref _fieldDiameterTol,
                                            (Double) packet.NewValue);
                        break;

                    case PropertyId.LeadPolygonCircle_Color :
                        // Color is read from the packet's ColorValue rather than NewValue, and it
                        // is assigned directly without a version check.
                        _fieldColor = packet.ColorValue;
                        break;

                    default:
                        {
                            // Property ids not handled here go to the custom hook, so unknown
                            // packets are passed on, not dropped.
                            OnCustomProcessUpdateNotification(packet);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Used to find a child object based on a known object id.  This method does
        /// not perform any service call to find the object.  This method assumes that the
        /// caller is handling any exceptions that occur.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {
            // Stays null unless the search finds something, so the finally block below can tell
            // the two outcomes apart.
            IObject returnVal = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                returnVal = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.FindObject(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                // The log in finally also runs on the path that rethrows. It then reports "did not
                // find", because returnVal is still null.
                if (returnVal != null)
                {
                    Logger.DoLog("LeadPolygonCircle[{2}].FindObject({0}) found object type: {1}", nOid, returnVal.GetType().Name,
                                 OID);
                }
                else
                {
                    Logger.DoLog("LeadPolygonCircle[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// This method is used to search for a child object based on a known OID.
        /// The method will find parent objects relative to the current object as well
        /// as child objects.  This method does not perform any service call to find the
        /// object.  However, all child objects must be loaded in order to find the object
        /// (i.e. So if it is known that the object will be a child of this object, all objects
        /// in-between this object and the find object must be loaded)
        /// This method assumes that the caller is handling any exceptions that occur.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject returnVal = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                returnVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.FindObjectDeep(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                if (returnVal != null)
                {
                    Logger.DoLog("LeadPolygonCircle[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnVal.GetType().Name,
                                 OID);
                }
                else
                {
                    Logger.DoLog("LeadPolygonCircle[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// This method is used to return all child server objects based on load status and hierarchy level
        /// This method assumes that the caller is handling any exceptions that occur.
        /// </summary>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel,
                                                   Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            // Checked before the try, so the finally below can read dictServerObjects.Count
            // without meeting a null.
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.GetChildServerObjects(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                // Logged on every exit, including after an exception. The count includes entries
                // the caller had already put in the dictionary.
                Logger.DoLog("LeadPolygonCircle[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded,
                             nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// This method is used to return all childs or referenced objects.
        /// The objects added here are only proxy objects, in order to be considered for further checks, for example,
        /// check if proxy is bound to any object (collaborative or job)
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Checked up front so the internal walk can call Add without a null check of its own.
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.GetChildSubObjects(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
        }

        /// <summary>
        /// This method is used to search for a child object based on a known ServerObjectId.
        /// This method does not perform any service call to find the object.  This method
        /// assumes that the caller is handling any exceptions that occur.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject returnVal = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                returnVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.FindServerObject(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                if (returnVal != null)
                {
                    Logger.DoLog("LeadPolygonCircle[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId,
                                 returnVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("LeadPolygonCircle[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// This method is used to look into the parent hierarchy to determine if an object is part of the
        /// parent hierarchy.
        /// </summary>
        public override Boolean IsReferencedInHierarchy(Int32 nOid)
        {
            Boolean returnVal = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LeadPolygonCircle[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                returnVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
            finally
            {
                // Logged even when an exception is rethrown, in which case it reports false.
                Logger.DoLog("LeadPolygonCircle[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnVal, OID);
            }

            return returnVal;
        }

        /// <summary>
        /// This is used to support undoing an operation within a transaction.
        /// Not all Object types, Object properties or Sub-Object properties support this
        /// method operation. This only works to undo changes made on the
        /// opened object that was committed and with the operation that was previously committed.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is read. Any further entries are
            // ignored by this method.
            UndoProperty undo = operation[0];
            var id = undo.Id;
            // tempVal starts as the value recorded by RollbackManager.Set, which is the value
            // before the change.
            object tempVal = undo.Value;

            switch (id)
            {
                case PropertyId.LeadPolygonCircle_FeatureIsBright :
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" +
                                     _fieldFeatureIsBright + "] Orig Value = [" + tempVal + "].", "Undo");

                        object oldOjbect = _fieldFeatureIsBright;
                        // The field is restored with no server call and no rollback entry. Only
                        // the local proxy state changes.
                        _fieldFeatureIsBright = (Boolean) tempVal;
                        tempVal = oldOjbect;
                        break;
                    }

                case PropertyId.LeadPolygonCircle_Diameter :
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldDiameter +
                                     "] Orig Value = [" + tempVal + "].", "Undo");

                        object oldOjbect = _fieldDiameter;
                        _fieldDiameter = (Double) tempVal;
                        tempVal = oldOjbect;
                        break;
                    }

                case PropertyId.LeadPolygonCircle_DiameterTol :
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" +
                                     _fieldDiameterTol + "] Orig Value = [" + tempVal + "].", "Undo");

                        object oldOjbect = _fieldDiameterTol;
                        _fieldDiameterTol = (Double) tempVal;
                        tempVal = oldOjbect;
                        break;
                    }

                case PropertyId.LeadPolygonCircle_Color :
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldColor +
                                     "] Orig Value = [" + tempVal + "].", "Undo");

                        object oldOjbect = _fieldColor;
                        _fieldColor = (Color) tempVal;
                        tempVal = oldOjbect;
                        break;
                    }

                default:
                    {
                        // Property ids not listed above go to OnCustomUndo.
                        tempVal = OnCustomUndo(id, tempVal);
                        break;
                    }
            } // switch( undo.Id )...
            undo.Value = tempVal;
        }

        /// <summary>
        /// This method is used to search for an object given an OID; it is one of two methods used
        /// to find an object deep within the object hierarchy.  This method will only find objects
        /// within this current hierarchy.  It will not go further down or up the hierarchy chain.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // The object's own OID counts as a match before the hook is asked about children.
                if (OID == nOid)
                {
                    return this;
                }

                IObject returnVal = null;

                returnVal = OnInternalFindObject(nOid);

                return returnVal;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.InternalFindObject(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
        }

        /// <summary>
        /// This method is used to search for an object deep within the object hierarchy (see InternalFindObject).
        /// This method will go further up the parent hierarchy as well as down the child hierarchy to find the given
        /// OID
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject returnVal = null;

                if (OID == nOid)
                {
                    return this;
                }

                returnVal = OnInternalFindObjectDeep(nOid);

                return returnVal;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
        }

        /// <summary>
        /// This method is used to search for an object deep within the object hierarchy.  It is used
        /// while searching for automation collaborative and job-based sub-objects.  It searches based on
        /// the server object id.  A server object id is considered to be any object who is set up in the
        /// object heirarchy to communicate information to the SIPlace Software (i.e. to the host,
        /// scanner, etc.)
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject returnVal = null;

                // This object is never returned as its own server-object match. Only the hook can
                // produce a result.
                returnVal = OnInternalFindServerObject(nServerObjectId);

                return returnVal;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.InternalFindServerObject(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
        }

        /// <summary>
        /// This method is used to return all child server objects based on load status and hierarchy level
        /// </summary>
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel,
                                                           Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                // The level is raised by one before handing down, so the hook sees this object's
                // children one level deeper. For example, a call with level 0 passes 1. The
                // caller's variable is unchanged because the int is passed by value.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
        }

        /// <summary>
        /// This method is used to return all childs or referenced objects.
        /// The objects added here are only proxy objects, in order to be considered for further checks, for example,
        /// check if proxy is bound to any object (collaborative or job)
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the list is in parent-first order.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
        }

        /// <summary>
        /// This method is used to return a boolean to indicate if an object is referenced in
        /// the specified hierarchy for the current object.
        /// </summary>
        public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                // An OID equal to this object's own counts as referenced without consulting the
                // hook.
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadPolygonCircle.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, e);
                throw;
            }
        }

        #endregion Methods...
    }
}
