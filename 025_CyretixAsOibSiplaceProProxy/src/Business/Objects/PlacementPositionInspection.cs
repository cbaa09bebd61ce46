/*
 * Client-side proxy for a placement-position inspection record. It keeps local copies of length,
 * width, two offsets and an omit flag, plus a dictionary of camera blobs keyed by a camera type
 * and blob vision type pair, and sends changes made through its setters and dictionary handlers to
 * a remote service channel. Constructors either ask the service to create a record through Create
 * or CreateWithInitialData, or build the proxy from data, an association id or a create
 * notification the service already sent. Each remote call sits in a retry loop that checks the
 * session's liveness flag, passes communication and socket errors to ReliableChannelHelper and
 * rethrows anything else. Setters record the old value with RollbackManager so IUndo.Undo can swap
 * it back, while server notifications update fields through versioned updates. The Find and
 * GetChild methods check this object and its dictionary before handing off to overridable hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

    /// <summary>
    /// Sealed, serializable proxy that caches its scalar values in fields. Reading Length, Width,
    /// OffsetX, OffsetY or Omit never contacts the service, while DisplayLength and DisplayWidth
    /// make a remote call on every read.
    /// </summary>
    [Serializable]
    public sealed class PlacementPositionInspection : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Camera blobs keyed by a (CameraType, BlobVisionType) pair. The field stays null until a
        /// constructor or LoadData builds it, and LoadData uses that null check to choose between a
        /// first fill and a merge with the existing entries.
        /// </summary>
        private DictionaryProxy<KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>, CameraBlob> _fieldCameraBlobs;
        /// <summary>
        /// These five fields hold the local values behind the scalar properties. They are written
        /// by LoadData, by each setter after its remote call succeeds, by update notifications
        /// through SetVersionAndUpdate and by IUndo.Undo, and no getter refreshes them from the
        /// service.
        /// </summary>
        private double _fieldLength = 0d;
        private double _fieldWidth = 0d;
        private double _fieldOffsetX = 0d;
        private double _fieldOffsetY = 0d;
        private bool _fieldOmit = false;

        /// <summary>
        /// Creates a new record on the service with whichever initial values are given; a null
        /// argument leaves that property at the value the contract data object starts with. No
        /// session is passed, so SessionInstance is whatever the implicit parameterless base
        /// constructor set up.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementPositionInspection(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PlacementPositionInspection(
            double? dLength,
            double? dWidth,
            double? dOffsetX,
            double? dOffsetY,
            bool? bOmit)            
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection(dLength,dWidth,dOffsetX,dOffsetY,bOmit)");

            // Creation runs inside a transaction scope that is committed after the loop. If an
            // exception other than the two communication types escapes, the using block disposes
            // the scope without Commit having run.
            using (TransactionScope ts = new TransactionScope(this.SessionInstance))
            {
                // The retry counter is passed by reference to ReliableChannelHelper so the helper
                // can advance it. The loop ends when the counter reaches MaxNumberOfRetryAttempts
                // or when a successful call breaks out.
                int nRetries = 0;

                // If MaxNumberOfRetryAttempts is zero or less, the body never runs, no create call
                // is made and the scope still commits.
                while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the session is marked as not alive and is not initializing, this
                        // pass only probes the connection. The create is tried on a later pass,
                        // once the flag allows it.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                        }
                        else
                        {
                            // Contract-side data object sent to the service. Only the properties
                            // whose argument has a value are copied onto it.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection createData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection();

                            // For example, passing (12.5, null, null, null, true) sets Length to
                            // 12.5 and Omit to true, and leaves Width, OffsetX and OffsetY at the
                            // contract object's initial values.
                            if (dLength.HasValue) createData.Length = dLength.Value;
                            if (dWidth.HasValue) createData.Width = dWidth.Value;
                            if (dOffsetX.HasValue) createData.OffsetX = dOffsetX.Value;
                            if (dOffsetY.HasValue) createData.OffsetY = dOffsetY.Value;
                            if (bOmit.HasValue) createData.Omit = bOmit.Value;

                            // The service returns the created record and LoadData copies it into
                            // this proxy. The local fields therefore hold what the service
                            // returned, not the raw arguments.
                            LoadData(GetChannel().CreateWithInitialData(createData));
                            // A successful call sets the session's liveness flag again, so later
                            // calls on this session skip the probe branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
					catch (System.ServiceModel.CommunicationException ce)
                    {
						// Communication and socket failures go to the helper together with the
						// retry counter. Unless the helper throws, the loop goes round again and
						// the counter decides whether another attempt is made.
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
					}
					catch (Exception exc)
                    {
                        // Any other exception is logged and rethrown unchanged. This leaves the
                        // retry loop and skips the commit below.
                        Logger.DoLog("PlacementPositionInspection(double? dLength,double? dWidth,double? dOffsetX,double? dOffsetY,bool? bOmit): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                // Commit runs after the loop whether or not a create call succeeded, provided no
                // exception escaped.
                ts.Commit();
            }
        }

        /// <summary>
        /// Same creation path as the obsolete constructor, but bound to the given session through
        /// the base constructor. The retry limit, the liveness flag, the channel and the
        /// transaction all come from that session.
        /// </summary>
        public PlacementPositionInspection(
            double? dLength,
            double? dWidth,
            double? dOffsetX,
            double? dOffsetY,
            bool? bOmit, ProxyArch.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection(dLength,dWidth,dOffsetX,dOffsetY,bOmit)");

            using (TransactionScope ts = new TransactionScope(this.SessionInstance))
            {
                int nRetries = 0;

                while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                        }
                        else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection createData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection();

                            if (dLength.HasValue) createData.Length = dLength.Value;
                            if (dWidth.HasValue) createData.Width = dWidth.Value;
                            if (dOffsetX.HasValue) createData.OffsetX = dOffsetX.Value;
                            if (dOffsetY.HasValue) createData.OffsetY = dOffsetY.Value;
                            if (bOmit.HasValue) createData.Omit = bOmit.Value;

                            LoadData(GetChannel().CreateWithInitialData(createData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
					catch (System.ServiceModel.CommunicationException ce)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
					}
					catch (Exception exc)
                    {
                        Logger.DoLog("PlacementPositionInspection(double? dLength,double? dWidth,double? dOffsetX,double? dOffsetY,bool? bOmit, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                ts.Commit();
            }
        }

		/// <summary>
		/// Runs after the serializer has restored the fields. The restored object is bound to
		/// Session.InitializingSessionForDeserialization, not to any session it was created under.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// The session is set before the cache check below, which reads _session.
			SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Resource objects are registered in that session's cache under their OID so they can
			// be found there. The null check covers the case where no session was set.
			if (this._session != null && base.IsResourceObject)
			{
				this._session.ObjectCache.AddStaticNonServer(this.OID, this);
			}

			// Parent links are restored last, after the session binding and cache registration.
			SetParentsAfterDeserialization();
		}

        /// <summary>
        /// Obsolete creation without initial values: the service's Create call decides every
        /// property value. Unlike the constructors that take values, this loop has no transaction
        /// scope around it.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementPositionInspection(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PlacementPositionInspection()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection()");

            int nRetries = 0;

            while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                    }
                    else
                    {
                        // LoadData fills the fields and builds the camera blob dictionary from the
                        // record the service returns.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
				catch (System.ServiceModel.CommunicationException ce)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
				}
				catch (Exception exc)
                {
                    Logger.DoLog("PlacementPositionInspection(): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Session-bound form of the empty creation. Its retry and error handling match the other
        /// creation constructors.
        /// </summary>
        public PlacementPositionInspection(ProxyArch.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection()");

            int nRetries = 0;

            while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
				catch (System.ServiceModel.CommunicationException ce)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
				}
				catch (Exception exc)
                {
                    Logger.DoLog("PlacementPositionInspection(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a proxy from data the service has already sent, without any remote call. The
        /// parent is set before LoadData, and the object is added to the parent's sub-object cache
        /// afterwards.
        /// </summary>
        internal PlacementPositionInspection(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection data, IObject parent, Session session)
            : base(session)
        {
            // This is the only constructor that passes true as the second argument to SetParent.
            SetParent(parent, true);
            LoadData(data);
            // Adding to the parent's sub-object cache after LoadData means the entry uses the OID
            // that LoadData set, including any MapOids replacement.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor, but it also stores the association id that
        /// OnUpdatedAssociation later sends to the service.
        /// </summary>
        internal PlacementPositionInspection(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid is assigned after LoadData; LoadData in this class does not read it.
            this._aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a server create notification without contacting the service. The
        /// base constructor receives the notification, and any update packets it carries are
        /// applied through ProcessUpdateNotification.
        /// </summary>
        internal PlacementPositionInspection(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // The object type is set here because this path does not call LoadData, which is where
            // it would otherwise be set.
            UpdateObjectType(ObjectType.PlacementPositionInspection);

            // The embedded update is optional. Without it, the scalar fields keep their initial
            // values of 0 and false.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            //Create collection objects too
            List<Boolean> ownerOnUndeleteFlags = new List<Boolean>();
            ownerOnUndeleteFlags.Add(false);//don't unlock the owner when rolling back a delete of this object.
			ownerOnUndeleteFlags.Add(false);
			
            // The dictionary is built with the camera blob association id and the three change
            // handlers. No data record is loaded on this path, so it starts with no entries.
            this._fieldCameraBlobs = new DictionaryProxy<KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>, CameraBlob>(this.SessionInstance, this, AssociationId.PlacementPositionInspection_m_spCameraBlobs, false, ownerOnUndeleteFlags);
            // The handlers send local dictionary edits to the service. They are attached on every
            // path that builds the dictionary except the resource-object branch of LoadData.
            this._fieldCameraBlobs.DictionaryAdding += OnCameraBlobsAdding;
            this._fieldCameraBlobs.DictionaryRemoving += OnCameraBlobsRemoving;
            this._fieldCameraBlobs.DictionaryClearing += OnCameraBlobsClearing;

            // IsLoaded is set directly because LoadData does not run here. If this is a resource
            // object, a later LoadData will therefore return early.
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty proxy tied to a parent and an association id, without any service data.
        /// This constructor itself does not call SetOid.
        /// </summary>
        internal PlacementPositionInspection(IObject parent, AssociationId aid, Session session) 
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.PlacementPositionInspection);

            //Create collection objects too
            List<Boolean> ownerOnUndeleteFlags = new List<Boolean>();
            ownerOnUndeleteFlags.Add(false);//don't unlock the owner when rolling back a delete of this object.
			ownerOnUndeleteFlags.Add(false);
            this._fieldCameraBlobs = new DictionaryProxy<KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>, CameraBlob>(this.SessionInstance, this, AssociationId.PlacementPositionInspection_m_spCameraBlobs, false, ownerOnUndeleteFlags);
            this._fieldCameraBlobs.DictionaryAdding += OnCameraBlobsAdding;
            this._fieldCameraBlobs.DictionaryRemoving += OnCameraBlobsRemoving;
            this._fieldCameraBlobs.DictionaryClearing += OnCameraBlobsClearing;

            this._aid = aid;
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point for callers that hold a base-typed data record. Anything that is not a
        /// PlacementPositionInspection record, including null, makes the `as` cast yield null and
        /// is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection cData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection;

            if (cData != null)
            {
                LoadData(cData);
            }
        }

        /// <summary>
        /// Copies a service record into the proxy under LockObject: the OID, the scalar fields and
        /// the base data, then the camera blob dictionary, which is either built and filled or
        /// merged with the new entries. IsLoaded is false while this runs and is set true at the
        /// end, so an exception partway through leaves it false.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection data)
        {
            lock (this.LockObject)
            {
                // The early return happens only when the object is both loaded and a resource
                // object. Any other object, loaded or not, is overwritten from data.
                if (this.IsLoaded && this.IsResourceObject)//Since all objects are locally cached, don't update them if already loaded. EXCEPT when we have the resource.
                    return;

                Logger.DoLog("Loading PlacementPositionInspection with OID: {0}", data.OID);
                // The lock makes a second LoadData on this object wait until this one has
                // finished.
                this.IsLoaded = false;

                // A negative OID that has an entry in MapOids is replaced by its mapped value, and
                // the data record itself is changed. For example, with MapOids[-3] = 4711, a
                // record with OID -3 is stored as 4711. A negative OID with no entry is kept as it
                // is.
                if ((data.OID < 0) && (SessionInstance.MapOids.ContainsKey(data.OID)))
                {
                    data.OID = this.SessionInstance.MapOids[data.OID];
                }

                // SetOid receives the OID after any remapping.
                this.SetOid(data.OID);
                this._fieldLength = data.Length;
                this._fieldWidth = data.Width;
                this._fieldOffsetX = data.OffsetX;
                this._fieldOffsetY = data.OffsetY;
                this._fieldOmit = data.Omit;

                // The cache key is the OID after the remapping above, not the raw value that
                // arrived in data.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

                // Base data is loaded after this class's own fields and before the dictionary is
                // touched.
                base.LoadData(data);

                #region Fill the DictionaryProxys
                // A null dictionary means a first load, so it is built and every entry is added.
                // Otherwise the existing instance is merged in place, so anyone already holding
                // the CameraBlobs reference keeps seeing the same dictionary.
                if (_fieldCameraBlobs == null)
                {
                    List<Boolean> ownerOnUndeleteFlags = new List<Boolean>();
                    ownerOnUndeleteFlags.Add(false);//don't unlock the owner when rolling back a delete of this object.
					ownerOnUndeleteFlags.Add(false);
                    // A resource object's dictionary gets no association id and no change
                    // handlers, so this class does not send edits to it to the service. Other
                    // objects get both.
                    if (IsResourceObject )
                    {
                        _fieldCameraBlobs = new DictionaryProxy<System.Collections.Generic.KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>, CameraBlob>(this.SessionInstance, this, false, ownerOnUndeleteFlags);
                    }
                    else
                    {
                        _fieldCameraBlobs = new DictionaryProxy<System.Collections.Generic.KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>, CameraBlob>(this.SessionInstance, this, AssociationId.PlacementPositionInspection_m_spCameraBlobs, false, ownerOnUndeleteFlags);
                        _fieldCameraBlobs.DictionaryAdding += OnCameraBlobsAdding;
                        _fieldCameraBlobs.DictionaryRemoving += OnCameraBlobsRemoving;
                        _fieldCameraBlobs.DictionaryClearing += OnCameraBlobsClearing;
                    }

                    // A null collection in the record leaves the new dictionary empty.
                    if (data.CameraBlobs_Int != null)
                    {
                        foreach (KeyValuePair<KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType, System.Int32>, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob> pair in data.CameraBlobs_Int)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType key_part1Data = pair.Key.Key;
                            // The CameraType half of the key is turned into a proxy-side
                            // CameraType for this session through GetOrCreateServer.
                            CameraType key_part1 = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, key_part1Data);

                            System.Int32 key_part2_int = pair.Key.Value;
                            // The integer half is cast straight to the enum. C# does not check
                            // such casts, so an integer with no named member still becomes a key.
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType key_part2 = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType)key_part2_int;
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob value_data = pair.Value;
                            CameraBlob value = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(SessionInstance, value_data, _fieldCameraBlobs, AssociationId.PlacementPositionInspection_m_spCameraBlobs, false);//false:SetNewlyCreated
                            // Because the key is a pair, the same CameraType with two different
                            // BlobVisionType values gives two separate entries.
                            _fieldCameraBlobs.AddInternal(new KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>(key_part1, key_part2), value, -1);
                        }
                    }
                }
                else
                {
                    // The merge has three steps: collect the keys to drop, add the keys that are
                    // new, then remove the collected keys. The remove list is computed against the
                    // dictionary as it was before this merge.
                    if (data.CameraBlobs_Int != null)
                    {
                        //Get list of items to be removed, removing causes enumeration failure.
                        List<KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>> removeList = CollectionHelper.GetItemsToBeRemovedIObjectKeyAndEnumKey<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType, CameraBlob, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType, Int32, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob>(ref this._fieldCameraBlobs, data.CameraBlobs_Int);

                        foreach (KeyValuePair<KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType, System.Int32>, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob> pair in data.CameraBlobs_Int)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType key_part1Data = pair.Key.Key;
                            CameraType key_part1 = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, key_part1Data);

                            System.Int32 key_part2_int = pair.Key.Value;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType key_part2 = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType)key_part2_int;
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob value_data = pair.Value;
                            CameraBlob value = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(SessionInstance, value_data, _fieldCameraBlobs, AssociationId.PlacementPositionInspection_m_spCameraBlobs, false);//false:SetNewlyCreated
                            KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType> key = new KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>(key_part1, key_part2);

                            //Now update the value
                            if (!_fieldCameraBlobs.ContainsKey(key))
                            {
                                // Example: the dictionary holds keys A and B, the data holds B and
                                // C, and the helper returns [A]. C is added here, B is left as it
                                // is, and A is removed below, which ends with B and C.
                                _fieldCameraBlobs.AddInternal(key, value, -1);
                            }
                            else
                            {
                                //do nothing for now we don't have a way to update associated Items.
                            }
                        }

                        //Now do the removes
                        foreach (KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType> key in removeList)
                        {
                            // Removals run only after the add loop has finished, so the dictionary
                            // is not changed while the data collection is being enumerated.
                            _fieldCameraBlobs.RemoveInternal(key);
                        }
                    }
                    else//No data in new, so clear this
                    {
                        // On an existing dictionary, a null collection clears every entry. On a
                        // first load, a null collection only leaves the new dictionary empty.
                        _fieldCameraBlobs.ClearInternal();
                    }
                }
                #endregion

                // Resource objects are also registered as static non-server objects, the same
                // registration OnDeserialization makes.
                if (this.IsResourceObject)
                {
                    this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }

                UpdateObjectType(ObjectType.PlacementPositionInspection);
                OnLoadDataComplete(data);
                // The flag is set last, after OnLoadDataComplete, so the early-return check at the
                // top treats the object as loaded only once every step has finished.
                this.IsLoaded = true;
            }	// End of lock (this.LockObject)
        }

        /// <summary>
        /// Fetches the record again and runs it through LoadData. For an object that is already
        /// loaded and is a resource object, LoadData returns at once and the fetched data is not
        /// applied. Unlike the setters, no transaction scope is opened here.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection.Reload()");

            int nRetries = 0;

            while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                    }
                    else
                    {
                        // The record is addressed by OID, ParentId and ServerObjectId, the same
                        // three values that every per-object remote call in this class sends.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection data = GetChannel().Reload(OID, ParentId, ServerObjectId);

                        LoadData(data);

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
				catch (System.ServiceModel.CommunicationException ce)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
				}
				catch (Exception exc)
                {
                    Logger.DoLog("PlacementPositionInspection.Reload(): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }

        #region Collection Getters/Setters
        /// <summary>
        /// Runs when an entry is added through the dictionary. It checks that the CameraType key
        /// and the blob value belong to this session, then sends the camera OID, the enum as an
        /// integer and the blob OID. There is no retry loop here, so a communication error reaches
        /// the caller of the dictionary operation and the scope is disposed without commit.
        /// </summary>
        private Int32 OnCameraBlobsAdding(object sender, DictionaryChangeArgs args)
        {
            using (TransactionScope ts = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType> key = (KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>)args.Key;
                ValidateObjectSessionInstances(key.Key);
                ValidateObjectSessionInstances(args.Value);

                // The value is cast to CameraBlob, so a value of another type throws
                // InvalidCastException before anything is sent.
                GetChannel().CameraBlobs_IntAdd(OID, ParentId, ServerObjectId,
                                                key.Key.OID, (Int32)key.Value, ((CameraBlob)args.Value).OID);

                ts.Commit();
            }

            // The -1 is passed back to DictionaryProxy; all three handlers return this same value.
            return -1;
        }

        /// <summary>
        /// Removal runs the same way as adding, but does no session validation before the call.
        /// </summary>
        private Int32 OnCameraBlobsRemoving(object sender, DictionaryChangeArgs args)
        {
            using (TransactionScope ts = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType> key = (KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>)args.Key;
                // Only the two key parts are sent; the removed blob's OID is not.
                GetChannel().CameraBlobs_IntRemove(OID, ParentId, ServerObjectId,
                                                key.Key.OID, (Int32)key.Value);

                ts.Commit();
            }

            return -1;
        }

        /// <summary>
        /// Clearing is a single call that carries only this object's three identifiers and no
        /// per-entry data.
        /// </summary>
        private Int32 OnCameraBlobsClearing(object sender, DictionaryChangeArgs args)
        {
            using (TransactionScope ts = new TransactionScope(this.SessionInstance))
            {
                GetChannel().CameraBlobs_IntClear(OID, ParentId, ServerObjectId);

                ts.Commit();
            }

            return -1;
        }

        /// <summary>
        /// Locally cached length. The RangeValue attribute declares 0 to 9999, but the setter
        /// itself does not check this, and any double, including a negative one, is sent to the
        /// service as given.
        /// </summary>
        [RangeValue(0, 9999)]
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Length of the inspection area in [mm].")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double Length
        {
            get
            {
                //Always return the field value, and on set, update the field
                return this._fieldLength;
            }
            set
            {
                // Setting the current value returns at once, with no remote call and no rollback
                // entry. double.Equals treats two NaN values as equal, so setting NaN over NaN
                // does nothing either.
                if (this._fieldLength.Equals(value))
                    return;

                // The setter's retry loop runs inside a transaction scope, so an exception that
                // escapes leaves the scope uncommitted.
                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    int nRetries = 0;

                    while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                            }
                            else
                            {
                                // Order matters here. The service is updated first, and only after
                                // that call returns is the old value given to RollbackManager and
                                // the field overwritten. If the call throws, neither the field nor
                                // the rollback record changes.
                                GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
                                // RollbackManager receives the value from before the change, which
                                // IUndo.Undo later swaps back into _fieldLength.
                                RollbackManager.Set(this._fieldLength, PropertyId.PlacementPositionInspection_Length, this);
                                this._fieldLength = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
						catch (System.ServiceModel.CommunicationException ce)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
						}
						catch (Exception exc)
                        {
                            Logger.DoLog("PlacementPositionInspection:double Length: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Same cached pattern as Length: an equality check, the remote set, the rollback record,
        /// then the field update.
        /// </summary>
        [RangeValue(0, 9999)]
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Width of the inspection area in [mm].")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double Width
        {
            get
            {
                //Always return the field value, and on set, update the field
                return this._fieldWidth;
            }
            set
            {
                // Width follows the same no-op rule as Length, so setting the current value sends
                // nothing.
                if (this._fieldWidth.Equals(value))
                    return;

                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    int nRetries = 0;

                    while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                            }
                            else
                            {
                                GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(this._fieldWidth, PropertyId.PlacementPositionInspection_Width, this);
                                this._fieldWidth = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
						catch (System.ServiceModel.CommunicationException ce)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
						}
						catch (Exception exc)
                        {
                            Logger.DoLog("PlacementPositionInspection:double Width: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// OffsetX has no RangeValue attribute, so no range is declared for it; the setter follows
        /// the Length pattern.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Offset in X of the inspection area, relative to the placement position in [mm].")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX
        {
            get
            {
                //Always return the field value, and on set, update the field
                return this._fieldOffsetX;
            }
            set
            {
                if (this._fieldOffsetX.Equals(value))
                    return;

                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    int nRetries = 0;

                    while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                            }
                            else
                            {
                                GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(this._fieldOffsetX, PropertyId.PlacementPositionInspection_OffsetX, this);
                                this._fieldOffsetX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
						catch (System.ServiceModel.CommunicationException ce)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
						}
						catch (Exception exc)
                        {
                            Logger.DoLog("PlacementPositionInspection:double OffsetX: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Cached Y offset. Like OffsetX, it has no declared range, and its setter follows the
        /// Length pattern.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Offset in Y of the inspection area, relative to the placement position in [mm].")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY
        {
            get
            {
                //Always return the field value, and on set, update the field
                return this._fieldOffsetY;
            }
            set
            {
                if (this._fieldOffsetY.Equals(value))
                    return;

                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    int nRetries = 0;

                    while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                            }
                            else
                            {
                                GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(this._fieldOffsetY, PropertyId.PlacementPositionInspection_OffsetY, this);
                                this._fieldOffsetY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
						catch (System.ServiceModel.CommunicationException ce)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
						}
						catch (Exception exc)
                        {
                            Logger.DoLog("PlacementPositionInspection:double OffsetY: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Boolean counterpart of the cached numeric properties. Setting the value it already has
        /// returns without a remote call.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [Documentation("If omit is set, the inspection will be skipped.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Omit
        {
            get
            {
                //Always return the field value, and on set, update the field
                return this._fieldOmit;
            }
            set
            {
                if (this._fieldOmit.Equals(value))
                    return;

                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    int nRetries = 0;

                    while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                            }
                            else
                            {
                                // The remote set comes before the rollback record and the field
                                // update, as in the other setters, so a failed call leaves Omit
                                // unchanged locally.
                                GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(this._fieldOmit, PropertyId.PlacementPositionInspection_Omit, this);
                                this._fieldOmit = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
						catch (System.ServiceModel.CommunicationException ce)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
						}
						catch (Exception exc)
                        {
                            Logger.DoLog("PlacementPositionInspection:bool Omit: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary instance, not a copy; adds, removes and clears on it go
        /// through the handlers when they are attached. There is no setter, so the instance is
        /// replaced only by the constructors and by a first LoadData.
        /// </summary>
        [Documentation("Contains the data, which was taught at the station.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("CameraType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.StaticObject)]
        [CollectionType("BlobVisionType", CollectionTypeAttribute.PartType.Key, 2, ObjectStereotype.Enum)]
        [CollectionType("CameraBlob", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<KeyValuePair<CameraType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BlobVisionType>, CameraBlob> CameraBlobs
        {
            get
            {
                return (_fieldCameraBlobs);
            }
        }
 
        /// <summary>
        /// Not cached: each get and each set is a separate remote call, and the property is marked
        /// Model(false), unlike the cached properties. The setter has no equality check and records
        /// nothing with RollbackManager, so IUndo.Undo cannot restore this value.
        /// </summary>
        [RangeValue(0, 9999)]
        [Documentation("Length of the inspection area in [mm]. if not taught the property returns the length of the component shape")]
        [Model(false)]
        public double DisplayLength
        {
            get
            {
                // retVal stays 0 when the loop ends without a successful call, and 0 is then what
                // the getter returns.
                double retVal = 0;

                int nRetries = 0;

                while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                        }
                        else
                        {
                            retVal = (double)GetChannel().get_DisplayLength(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
					catch (System.ServiceModel.CommunicationException ce)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
					}
					catch (Exception exc)
                    {
                        Logger.DoLog("PlacementPositionInspection:double DisplayLength: Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                return retVal;
            }
            set
            {
                // The setter wraps its retry loop in a transaction scope; the getter does not.
                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    int nRetries = 0;

                    while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                            }
                            else
                            {
                                GetChannel().set_DisplayLength(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
						catch (System.ServiceModel.CommunicationException ce)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
						}
						catch (Exception exc)
                        {
                            Logger.DoLog("PlacementPositionInspection:double DisplayLength: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Same uncached pattern as DisplayLength: a remote call on every get and set, with no
        /// rollback record.
        /// </summary>
        [RangeValue(0, 9999)]
        [Documentation("Width of the inspection area in [mm].")]
        [Model(false)]
        public double DisplayWidth
        {
            get
            {
                double retVal = 0;

                int nRetries = 0;

                while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                        }
                        else
                        {
                            retVal = (double)GetChannel().get_DisplayWidth(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
					catch (System.ServiceModel.CommunicationException ce)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
					}
					catch (Exception exc)
                    {
                        Logger.DoLog("PlacementPositionInspection:double DisplayWidth: Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }

                return retVal;
            }
            set
            {
                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    int nRetries = 0;

                    while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                            }
                            else
                            {
                                GetChannel().set_DisplayWidth(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
						catch (System.ServiceModel.CommunicationException ce)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
                        {
							ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
						}
						catch (Exception exc)
                        {
                            Logger.DoLog("PlacementPositionInspection:double DisplayWidth: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        #endregion

        /// <summary>
        /// Tells the service that this object's association changed, using the id held in _aid.
        /// Within this class, _aid is assigned only by the constructors that take an AssociationId.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection.OnUpdatedAssociation()");

            int nRetries = 0;

            while (nRetries < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetries);
                    }
                    else
                    {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
				catch (System.ServiceModel.CommunicationException ce)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
                {
					ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, this.SessionInstance);
				}
				catch (Exception exc)
                {
                    Logger.DoLog("PlacementPositionInspection.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Looks up the channel from SessionManager by interface name and this session on each
        /// call. Nothing is stored on the object, so the channel is looked up again for every
        /// remote operation.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPlacementPositionInspection GetChannel()
        {
            return (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPlacementPositionInspection>
                ("IPlacementPositionInspection", this.SessionInstance));
        }

        /// <summary>
        /// Gives IProxy callers the same session channel that this class uses for its own calls.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Dispatches a create notification by its association id. Camera blob notifications go to
        /// the dictionary and the method returns; any other id falls through to
        /// OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The integer is cast to AssociationId without a check, so an undefined value does not
            // match the case and reaches the custom hook.
            AssociationId associationId = (AssociationId)notificationCreate.AID_Int;

            switch (associationId)
            {
                case AssociationId.PlacementPositionInspection_m_spCameraBlobs:
                    this._fieldCameraBlobs.ProcessCreateNotification(notificationCreate);
                    return;
            }

            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// The dictionary gets the first chance to handle the deleted OID. Only if it returns false
        /// does the custom hook decide the result.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            if (_fieldCameraBlobs.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return (true);
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet in order through SetVersionAndUpdate, passing the packet's version
        /// and the field by reference. Unlike the setters, nothing is sent to the service and no
        /// rollback record is made.
        /// </summary>
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
            {
                System.Int32 iVersion = updatePacket.Version;

                switch ((PropertyId)updatePacket.PropertyId_Int)
                {
                    case PropertyId.PlacementPositionInspection_Length:
                        {
                            // NewValue is unboxed with a direct cast, which needs the exact boxed
                            // type. A boxed float or int here would throw InvalidCastException.
                            double newValue = (double)updatePacket.NewValue;
                            SetVersionAndUpdate<double>(PropertyId.PlacementPositionInspection_Length, iVersion, ref this._fieldLength, newValue);
                            break;
                        }
                    case PropertyId.PlacementPositionInspection_Width:
                        {
                            double newValue = (double)updatePacket.NewValue;
                            SetVersionAndUpdate<double>(PropertyId.PlacementPositionInspection_Width, iVersion, ref this._fieldWidth, newValue);
                            break;
                        }
                    case PropertyId.PlacementPositionInspection_OffsetX:
                        {
                            double newValue = (double)updatePacket.NewValue;
                            SetVersionAndUpdate<double>(PropertyId.PlacementPositionInspection_OffsetX, iVersion, ref this._fieldOffsetX, newValue);
                            break;
                        }
                    case PropertyId.PlacementPositionInspection_OffsetY:
                        {
                            double newValue = (double)updatePacket.NewValue;
                            SetVersionAndUpdate<double>(PropertyId.PlacementPositionInspection_OffsetY, iVersion, ref this._fieldOffsetY, newValue);
                            break;
                        }
                    case PropertyId.PlacementPositionInspection_Omit:
                        {
                            bool newValue = (bool)updatePacket.NewValue;
                            SetVersionAndUpdate<bool>(PropertyId.PlacementPositionInspection_Omit, iVersion, ref this._fieldOmit, newValue);
                            break;
                        }
                    default:
                        {
                            // Unknown property ids go to the custom hook, and the loop then
                            // carries on with the remaining packets in the same notification.
                            OnCustomProcessUpdateNotification(updatePacket);
                            break;
                        }
                }
            }
        }

        #region FindObjectsAndChildren Methods
        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block logs the outcome even when an
        /// exception is rethrown, and in that case it reports that nothing was found, because
        /// objResult is still null.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {
            IObject objResult = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection[{1}]:FindObject({0})", nOid, this.OID);

            try
            {
                objResult = InternalFindObject(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.FindObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                if (objResult != null)
                    Logger.DoLog("PlacementPositionInspection[{2}].FindObject({0}) found object type: {1}", nOid, objResult.GetType().Name, this.OID);
                else
                    Logger.DoLog("PlacementPositionInspection[{1}].FindObject({0}) did not find Object", nOid, this.OID);
            }

            return (objResult);
        }

        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep, with the same exception and result
        /// logging as FindObject.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject objResult = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection[{1}]:FindObjectDeep({0})", nOid, this.OID);

            try
            {
                objResult = InternalFindObjectDeep(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                if (objResult != null)
                    Logger.DoLog("PlacementPositionInspection[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objResult.GetType().Name, this.OID);
                else
                    Logger.DoLog("PlacementPositionInspection[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
            }

            return (objResult);
        }

        /// <summary>
        /// The null check runs before the try block, so a null dictionary throws
        /// ArgumentNullException without the error log. Without the check, the finally block's
        /// count log would dereference null.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                Logger.DoLog("PlacementPositionInspection[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Same null guard as GetChildServerObjects, but this wrapper writes no start or result
        /// log.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject; on a rethrown exception the finally log
        /// reports that nothing was found.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject objResult = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection[{1}]:FindServerObject({0})", nServerObjectId, this.OID);

            try
            {
                objResult = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.FindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                if (objResult != null)
                    Logger.DoLog("PlacementPositionInspection[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objResult.GetType().Name, this.OID);
                else
                    Logger.DoLog("PlacementPositionInspection[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
            }

            return (objResult);
        }

        /// <summary>
        /// Logging wrapper. When an exception is rethrown, the finally log shows false, because
        /// bResult keeps its initial value.
        /// </summary>
        public override bool IsReferencedInHierarchy(Int32 nOid)
        {
            bool bResult = false;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PlacementPositionInspection[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);

            try
            {
                bResult = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                Logger.DoLog("PlacementPositionInspection[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, this.OID);
            }

            return (bResult);
        }
        #endregion

        #region IUndo Members
        /// <summary>
        /// Only the first property of the operation is read. The field and the undo value are
        /// swapped, and the swapped value is stored back into the operation.
        /// </summary>
        void IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty p = operation[0];
            PropertyId id = p.Id;
            object val = p.Value;
            // The swap changes only the local field; no remote call is made here.
            switch (id)
            {
                case PropertyId.PlacementPositionInspection_Length:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" +
                           this._fieldLength + "] Orig Value = [" + val + "].", "Undo");

                        // Example: the Length field is 7.0 and the stored value is 5.0. After Undo
                        // the field is 5.0 and the operation holds 7.0, so a second Undo puts 7.0
                        // back.
                        object temp = this._fieldLength;
                        // The unboxing cast needs a boxed double. A value of another type throws
                        // InvalidCastException before the field changes.
                        this._fieldLength = (double)val;
                        val = temp;
                        break;
                    }
                case PropertyId.PlacementPositionInspection_Width:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" +
                           this._fieldWidth + "] Orig Value = [" + val + "].", "Undo");

                        object temp = this._fieldWidth;
                        this._fieldWidth = (double)val;
                        val = temp;
                        break;
                    }
                case PropertyId.PlacementPositionInspection_OffsetX:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" +
                           this._fieldOffsetX + "] Orig Value = [" + val + "].", "Undo");

                        object temp = this._fieldOffsetX;
                        this._fieldOffsetX = (double)val;
                        val = temp;
                        break;
                    }
                case PropertyId.PlacementPositionInspection_OffsetY:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" +
                           this._fieldOffsetY + "] Orig Value = [" + val + "].", "Undo");

                        object temp = this._fieldOffsetY;
                        this._fieldOffsetY = (double)val;
                        val = temp;
                        break;
                    }
                case PropertyId.PlacementPositionInspection_Omit:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" +
                           this._fieldOmit + "] Orig Value = [" + val + "].", "Undo");

                        object temp = this._fieldOmit;
                        this._fieldOmit = (bool)val;
                        val = temp;
                        break;
                    }
                default:
                    {
                        // Property ids not handled in this class go to OnCustomUndo, and its
                        // return value becomes the value stored back into the operation.
                        val = OnCustomUndo(id, val);
                        break;
                    }
            }
            p.Value = val;
        }
        #endregion
        /// <summary>
        /// Search order: this object, then the dictionary's contents, then the dictionary itself by
        /// its own OID, and last OnInternalFindObject. The first match is returned.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return (this);
                }

                IObject objResult = null;

                if (_fieldCameraBlobs != null)
                {
                    objResult = ((InternalIObject)_fieldCameraBlobs).InternalFindObject(nOid);
                    if (objResult != null)
                    {
                        return (objResult);
                    }
                    if (((IObject)_fieldCameraBlobs).OID == nOid)//Just in case this sub collection is empty.
                    {
                        return (_fieldCameraBlobs);
                    }
                }

                // When nothing local matches, the hook's result is returned as it is, which may be
                // null.
                objResult = OnInternalFindObject(nOid);
                return (objResult);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Same order as InternalFindObject, but the dictionary is asked for a deep search.
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject objResult = null;

                if (this.OID == nOid)
                {
                    return (this);
                }

                if (_fieldCameraBlobs != null)
                {
                    objResult = ((InternalIObject)_fieldCameraBlobs).InternalFindObjectDeep(nOid);
                    if (objResult != null)
                    {
                        return objResult;
                    }
                    if (((IObject)_fieldCameraBlobs).OID == nOid)//Just in case this sub collection is empty.
                    {
                        return (_fieldCameraBlobs);
                    }
                }

                objResult = OnInternalFindObjectDeep(nOid);
                return (objResult);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Unlike the other searches, this one does not compare this object's id or the
        /// dictionary's own id; it asks the dictionary and then the hook.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject objResult = null;

                if (_fieldCameraBlobs != null)
                {
                    objResult = ((InternalIObject)_fieldCameraBlobs).InternalFindServerObject(nServerObjectId);

                    if (objResult != null)
                    {
                        return objResult;
                    }
                }

                objResult = OnInternalFindServerObject(nServerObjectId);
                return (objResult);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Collects the server objects below this one into dictServerObjects. The camera blob
        /// dictionary is skipped when it is itself a resource object.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                // nHierarchyLevel is a value parameter, so the increment only changes what this
                // call passes down. Called with 2, the dictionary and the hook receive 3, and the
                // caller's variable stays 2.
                nHierarchyLevel++;

                //For the sub-objects, include them in the aggregation, but not in the extras list.
                if (_fieldCameraBlobs != null && !((IObject)_fieldCameraBlobs).IsResourceObject)
                {
                    ((InternalIObject)_fieldCameraBlobs).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The hook receives the incremented level and the same dictionary whether or not
                // the camera blobs were visited.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added first, so it comes before its descendants in the list. The
                // dictionary is skipped when it is a resource or named object.
                childObjects.Add(this);

                if (_fieldCameraBlobs != null && !((IObject)_fieldCameraBlobs).IsResourceObject && !((IObject)_fieldCameraBlobs).IsNamedObject)
                {
                    ((InternalIObject)_fieldCameraBlobs).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Returns true when nOid is this object, anything inside the dictionary, or the dictionary
        /// itself.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return (true);
                }

                if (_fieldCameraBlobs != null)
                {
                    if (((InternalIObject)_fieldCameraBlobs).InternalIsReferencedInHierarchy(nOid))
                    {
                        return (true);
                    }
                    if (((IObject)_fieldCameraBlobs).OID == nOid)//Just in case this sub collection is empty.
                    {
                        return (true);
                    }
                }

                // The hook decides only when neither this object nor the dictionary matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("PlacementPositionInspection.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }
    }
}
