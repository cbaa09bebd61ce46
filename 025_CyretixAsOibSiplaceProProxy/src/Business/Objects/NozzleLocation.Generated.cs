/*
 * Client-side proxy for a nozzle location sub-object: it keeps a local copy of a boolean Fixed
 * flag and of a reference to a NozzleType, and sends each creation, change and reload to a remote
 * INozzleLocation service channel. Every channel call uses the same retry loop, driven by the
 * session's alive flag and by a counter that only ReliableChannelHelper advances. The creating
 * constructors with initial values and both property setters also wrap that loop in a
 * TransactionScope and commit after it. LoadData is where incoming data is applied, from a create,
 * a reload, a parent or LoadDataFromBase, and it registers the object in the session's
 * ObjectCache. The NozzleType reference is held twice, as an OID in a coupler and as a lazily
 * resolved object, which the getter and the find and hierarchy walks resolve on demand.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	using System;
    using Cyretix.As.Oib.Common.Proxy.Logging;

	using Cyretix.As.Oib.SiplacePro.Contracts;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;

	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Collections.Generic;

	using System.ServiceModel;
	using System.Net.Sockets;

	using DTOIProperty = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.IProperty;
	
	
	using PBDocumentationAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.DocumentationAttribute;
	using PBPropertyStereoTypeAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoTypeAttribute;
	using PBModelAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.ModelAttribute;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

	/// <summary>
	/// Serializable so the object can go through .NET serialization; after deserialization the
	/// IDeserializationCallback implementation reattaches it to a session and to its parents. IUndo
	/// lets the rollback machinery swap property values back, and IProxy hands out the underlying
	/// service channel.
	/// </summary>
	[Serializable]
	public sealed class NozzleLocation: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
        /// <summary>
        /// Resolved NozzleType object. Null means either that there is no reference or that one has
        /// not yet been resolved from _fieldNozzleTypeId, so code that needs the object reads it
        /// through the NozzleType getter or through the lazy-load checks used below.
        /// </summary>
        private NozzleType _fieldNozzleType;
        /// <summary>
        /// Local copy of the Fixed flag. It is set from data in LoadData, by the setter only after
        /// the server accepted the new value, by update notifications, or by Undo.
        /// </summary>
        private bool _fieldFixed = false;
        /// <summary>
        /// Coupler holding the referenced NozzleType's OID. It is readonly, so this one instance is
        /// re-pointed with SetOID, and OID 0 is written when the reference is cleared. Its IsLoaded
        /// flag decides whether a lazy lookup is attempted.
        /// </summary>
        private readonly Coupler _fieldNozzleTypeId = new Coupler();

        #region IDeserializationCallback Interface
        /// <summary>
        /// Runs after the whole object graph has been deserialized. The session is set first
        /// because the cache registration and parent restoration that follow use it. Only resource
        /// objects go into the static non-server cache, and only when a session was found.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender) {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject) {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        #endregion IDeserializationCallback Declaration

        #region Constructors and Destructors
        /// <summary>
        /// Creates a new nozzle location on the server with optional initial values and loads the
        /// data the server returns. No session is passed, so SessionInstance is whatever the base
        /// class supplies on its own.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleLocation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		/// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class.
		/// </summary>
		public NozzleLocation(bool? bFixed, NozzleType objNozzleType) {
            // Debug-only trace; the logged text is a fixed literal and carries none of the actual
            // argument values.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation(bFixed,objNozzleType==null?0:objNozzleType.OID)");
            }

            // The scope wraps the whole retry loop. Commit below runs once the loop has exited,
            // while an exception rethrown from inside the loop leaves the using block without
            // reaching Commit.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                // The loop header never increments the counter: it is passed by ref to
                // ReliableChannelHelper, which is the only code that moves it, and a successful
                // call leaves the loop through break. If the counter reaches
                // MaxNumberOfRetryAttempts first, the loop ends without LoadData having run.
                for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
				    try {
                        // The following check is an efficiency check after communication error
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                            // When the session is known to be down and not initializing, no
                            // channel call is tried in this pass. The helper checks the connection
                            // with the counter by ref, and continue starts the next pass.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            continue;
                        }

                        // The DTO is built anew on every pass, so each attempt sends only the
                        // values set just below.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation objectData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation();
					    // A null bFixed leaves the DTO's Fixed at its own default, and a null
					    // objNozzleType leaves its NozzleType unset, so those values come from
					    // whatever the server fills in.
					    if (bFixed.HasValue) {
					        objectData.Fixed = bFixed.Value;
					    }
					    if (objNozzleType != null) {
					        objectData.NozzleType = objNozzleType.OID;
					    }

					    // LoadData applies the DTO returned by the server, not objectData, so the
					    // local OID and fields reflect the server's reply.
					    LoadData(GetChannel().CreateWithInitialData(objectData));
                        // Marks the service alive after a successful call, so later calls skip the
                        // liveness check above.
                        SessionInstance.IsServiceAlive = true;
					    break;
				    } catch(CommunicationException ce) {
				        // Communication and socket errors go to the helper together with the
				        // counter, and the loop may try again; any other exception is logged and
				        // rethrown at once with no retry.
				        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
				    } catch(SocketException se) {
				        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
				    } catch(Exception e) {
                        Logger.DoLog("NozzleLocation(bool? bFixed,"+"ProxyBiz." + "NozzleType objNozzleType): Got exception!", Logger.LogLevel.Error, e);
                        throw;
				    }
			    }

                // Commit now as no exceptions have been caught
                transactionScope.Commit();
            }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class.
		/// </summary>
		/// <param name="session">Session instance</param>
		public NozzleLocation(bool? bFixed, NozzleType objNozzleType, Session session) : base(session) {
            // Same create flow as the obsolete overload, but base(session) has already set
            // SessionInstance, so the transaction, the retry limit, the channel and the cache all
            // belong to the given session.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation(bFixed,objNozzleType==null?0:objNozzleType.OID)");
            }

            using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
                for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
				    try {
                        // The following check is an efficiency check after communication error
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            continue;
                        }

                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation objectData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation();
					    if (bFixed.HasValue) {
					        objectData.Fixed = bFixed.Value;
					    }
					    if (objNozzleType != null) {
					        objectData.NozzleType = objNozzleType.OID;
					    }

					    LoadData(GetChannel().CreateWithInitialData(objectData));
                        SessionInstance.IsServiceAlive = true;
					    break;
				    } catch(CommunicationException ce) {
				        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
				    } catch(SocketException se) {
				        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
				    } catch(Exception e) {
                        Logger.DoLog("NozzleLocation(bool? bFixed,"+"ProxyBiz." + "NozzleType objNozzleType"+", ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
				    }
			    }

                // Commit now as no exceptions have been caught
                transactionScope.Commit();
            }
		}

        /// <summary>
        /// Creates an empty nozzle location on the server and loads the result. Unlike the
        /// constructors that take initial values, it uses no TransactionScope, and SessionInstance
        /// comes from the base class's default.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleLocation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		/// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class, using the specified data.
		/// </summary>
		public NozzleLocation() {
			if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation()");
			}

			// Same retry pattern as above: only the helper advances the counter, and success ends
			// the loop through break.
			for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
				try {
                    // The following check is an efficiency check after communication error
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        continue;
                    }

					// Create takes no initial values, so every property starts from what the
					// server returns.
					LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ce) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
				} catch(SocketException se) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
				} catch(Exception e) {
                    Logger.DoLog("NozzleLocation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
				}
			}
		}

        /// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class.
		/// </summary>
		/// <param name="session">Session instance</param>
		public NozzleLocation(Session session) : base(session) {
			// Session-bound form of the empty create; base(session) has set SessionInstance before
			// the loop reads MaxNumberOfRetryAttempts from it.
			if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation()");
			}

			for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
				try {
                    // The following check is an efficiency check after communication error
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        continue;
                    }

					LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ce) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
				} catch(SocketException se) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
				} catch(Exception e) {
                    Logger.DoLog("NozzleLocation(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
				}
			}
		}

        /// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class, using the specified data and parent.
		/// </summary>
		/// <param name="data">Business data transfer object.</param>
		/// <param name="parent">Parent object (of type <see cref="IObject"/>).</param>
        /// <param name="session">Session instance</param>
		internal NozzleLocation(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation data, IObject parent, Session session) : base(session) {
            // Builds a proxy from data already fetched, for a sub-object owned by parent, with no
            // server call. The parent is set before LoadData so it is in place while data is
            // applied, and the object joins the parent's sub-object cache last, after LoadData has
            // set its OID.
            SetParent(parent, true);
			LoadData(data);
            AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class, using the specified data and parent.
		/// </summary>
		/// <param name="data">Business data transfer object.</param>
		/// <param name="parent">Parent object (of type <see cref="IObject"/>).</param>
        /// <param name="aid">Association Id</param>
        /// <param name="session">Session instance</param>        
		internal NozzleLocation(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation data, IObject parent, AssociationId aid, Session session) : base(session) {
            // Like the previous constructor, but for an object reached through an association. It
            // passes false rather than true to SetParent and records the association id in _aid,
            // which OnUpdatedAssociation later sends to the server.
            SetParent(parent, false);
			LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class, using the creation notification and parent.
		/// </summary>
		/// <param name="parent">Parent object (of type <see cref="IObject"/>).</param>
		/// <param name="notificationCreate">Creation notification.</param>
        /// <param name="session">Session instance</param>        
		internal NozzleLocation(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate) {
			// Builds the proxy from a server creation notification. The object type is set
			// explicitly because no LoadData call runs here. A nested update notification, if
			// present, goes through the same packet handling used for later updates, and the
			// object counts as loaded afterwards.
			SetParent(parent, false);
            UpdateObjectType(ObjectType.NozzleLocation);
          	if (notificationCreate.NotificationUpdate != null) {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}
		
        /// <summary>
		/// Initializes a new instance of the <see cref="NozzleLocation"/> class, using the specify identity and parent.
		/// </summary>
		/// <param name="parent">Parent object (of type <see cref="IObject"/>).</param>
        /// <param name="aid">Association Id</param>
        /// <param name="session">Session instance</param>        
        internal NozzleLocation(IObject parent, AssociationId aid, Session session) : base(session) {
			// Creates a placeholder tied to an association id and loads no property data: Fixed
			// keeps its false default and the coupler stays as constructed, yet IsLoaded is set to
			// true.
			SetParent(parent, false);
            UpdateObjectType(ObjectType.NozzleLocation);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructors and Destructors

        #region Methods used by ObjectBase

        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Entry point the base class uses with a generic DTO. Data of any other type, or null,
            // makes the cast yield null and is ignored without error.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation dataIPC =
                data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation;
            if (dataIPC != null)
            {
                LoadData(dataIPC);
            }
        }

        #endregion


        /// <summary>
        /// Loads the data into the object instance.
        /// </summary>
        /// <param name="data">Business data transfer object.</param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation data) {
            // All field updates happen under LockObject, so two loads on the same object cannot
            // interleave their writes.
            lock (LockObject) {
                // Don't allow deserialized resource objects to get reinitialized this way
                if (IsLoaded && IsResourceObject)
                    return;

                // Logged on every load, not only when debug logging is on.
                Logger.DoLog("Loading NozzleLocation with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being replaced and is set back to true
                // only at the end.
                IsLoaded = false;
                // A negative OID is looked up in the session's MapOids, and the DTO is rewritten
                // when a mapping exists. For example, data.OID -3 with MapOids[-3] = 57 gives this
                // object OID 57, while a -3 absent from the map is kept as -3.
                if (data.OID < 0) {
                    if (SessionInstance.MapOids.ContainsKey(data.OID)) {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);

                _fieldFixed = data.Fixed;

                // The object is registered as newly created under its final OID, so the mapping
                // step above must come first.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // Base-class loading runs after the OID and Fixed are set and before the
                // NozzleType coupler is updated.
                base.LoadData(data);


                // The coupler receives the new reference OID and the cached object is dropped, so
                // the next NozzleType read resolves the object again from the coupler instead of
                // returning an instance from before the load.
                _fieldNozzleTypeId.SetOID(data.NozzleType, SessionInstance);
                _fieldNozzleType = null;

                // Resource objects also go into the static non-server cache, which
                // OnDeserialization fills as well.
                if(IsResourceObject) {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.NozzleLocation);
                // The hook receives the DTO after all local fields have been set, while IsLoaded
                // is still false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }



		/// <summary>
        /// Forces a reload of the data for the object instance from the data access tier.
        /// </summary>
        public override void Reload() {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation.Reload()");
            }

            // Fetches current data and applies it through LoadData, without a TransactionScope.
            // For a resource object that is already loaded, LoadData returns at once, so the reply
            // is not applied.
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
                try {
                    // The following check is an efficiency check after communication error
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        continue;
                    }

					// OID, ParentId and ServerObjectId together address the object on the server,
					// the same triple the property setters send.
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation objectData = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(objectData);
                    SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ce) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
				} catch(SocketException se) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
				} catch(Exception e) {
                    Logger.DoLog("NozzleLocation.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
				}
			}

        }


/*******************
 * Generated Properties
 */


 
		[PBDocumentation(@"If True, indicates the configured nozzle is fixed for the optimizer. Default: False.")]
		[PBModel(true)]
		[PBPropertyStereoType(PropertyType.Primitive)][DefaultValue(false)] 
		public bool Fixed {
			get { return _fieldFixed; }
			set {
				// An unchanged value causes no server call, no transaction and no rollback entry.
				if (_fieldFixed.Equals(value)) return;
				
					using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
					    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
						    try {
                                // The following check is an efficiency check after communication error
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                                    continue;
                                }

							    // The server is updated first; if that call throws, the rollback
							    // entry and the local field below are left untouched.
							    GetChannel().set_Fixed(OID, ParentId, ServerObjectId, value);

                                // The old value is recorded for rollback before the field changes,
                                // and IUndo.Undo later swaps it back in.
                                RollbackManager.Set(_fieldFixed, PropertyId.NozzleLocation_Fixed, this);
                                _fieldFixed = value;
                                SessionInstance.IsServiceAlive = true;
						        break;
						    } catch(CommunicationException ce) {
						        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
						    } catch(SocketException se) {
						        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
						    } catch(Exception e) {
                                Logger.DoLog("NozzleLocation:bool Fixed: Got exception!", Logger.LogLevel.Error, e);
                                throw;
						    }
					    }

                        // Commit now as no exceptions have been caught
                        transactionScope.Commit();
                    }
			}
		}

		[PBDocumentation(@"Use NozzleType object property to maintain a connection to a live 'type' object.")]
		[PBModel(true)]
		[PBPropertyStereoType(PropertyType.Coupler)][System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))] 
				[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)] 
		public NozzleType NozzleType {
			get {
				try {
					// Resolves lazily: only when nothing is cached and the coupler holds an OID
					// does ObjectInstanceHelper supply the object, which is then cached. With an
					// unloaded coupler the getter returns null.
					if (_fieldNozzleType == null) {
						if (_fieldNozzleTypeId.IsLoaded) {
							_fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(SessionInstance, _fieldNozzleTypeId);
						}
					}		
					return _fieldNozzleType;
                } catch (Exception e) {
                    Logger.DoLog("NozzleLocation:ProxyBiz." + "NozzleType NozzleType: Got exception!", Logger.LogLevel.Error, e);
                    throw;
				}
			}
			set {
				// Returns early when the cached object already equals value, or when there is no
				// reference and value is null. When the cache is null but the coupler is loaded,
				// the first test does not apply, so such a set still goes to the server.
				if ((_fieldNozzleType != null && _fieldNozzleType.Equals(value)) ||
				    (!_fieldNozzleTypeId.IsLoaded && value == null))  
                {
                    return;
                }
				ValidateObjectSessionInstances(value);
				
					using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
					    for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
						    try {
                                // The following check is an efficiency check after communication error
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                                    continue;
                                }

                                // A non-null value is sent by its OID through set_NozzleTypeRef,
                                // while clearing goes through set_NozzleType with null.
                                if(value != null) {
								    GetChannel().set_NozzleTypeRef(OID, ParentId, ServerObjectId, value.OID);
                                    // Reading the NozzleType getter resolves the old referenced
                                    // object from the coupler if it was not yet cached. This must
                                    // happen before SetOID re-points the coupler, or the rollback
                                    // entry would record the new object instead of the old one.
                                    _fieldNozzleType = NozzleType;
                                    _fieldNozzleTypeId.SetOID(value.OID, SessionInstance);
								    RollbackManager.Set(_fieldNozzleType, PropertyId.NozzleLocation_NozzleTypeRef, this);
                                    // The new object is cached directly, so the next read needs no
                                    // lookup.
                                    _fieldNozzleType = value;
                                }

                                else {
                                    GetChannel().set_NozzleType(OID, ParentId, ServerObjectId, null);
                                    _fieldNozzleType = NozzleType;
                                    // OID 0 marks a cleared reference in the coupler, the same
                                    // value Undo writes when it restores a null reference.
                                    _fieldNozzleTypeId.SetOID(0, SessionInstance);
								    RollbackManager.Set(_fieldNozzleType, PropertyId.NozzleLocation_NozzleTypeRef, this);
                                    _fieldNozzleType = null;
                                }
                                SessionInstance.IsServiceAlive = true;
						        break;
						    } catch(CommunicationException ce) {
						        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
						    } catch(SocketException se) {
						        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
						    } catch(Exception e) {
                                Logger.DoLog("NozzleLocation:ProxyBiz." + "NozzleType NozzleType: Got exception!", Logger.LogLevel.Error, e);
                                throw;
						    }
					    }

                        // Commit now as no exceptions have been caught
                        transactionScope.Commit();
                    }
			}
		}

        /// <summary>
        /// Updates changes in the MultiRef properties to the database after MultiRef has been modified.
        /// </summary>
        protected override void OnUpdatedAssociation() {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation.OnUpdatedAssociation()");
			}

			// Tells the server that an association of this object changed. No transaction is used,
			// and _aid is set in this file only by the association-aware constructors.
			for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; ) {
				try {
                    // The following check is an efficiency check after communication error
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        continue;
                    }

					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
					break;
				} catch(CommunicationException ce) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ce, SessionInstance);
				} catch(SocketException se) {
				    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, se, SessionInstance);
				} catch(Exception e) {
                    Logger.DoLog("NozzleLocation.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
				}
			}
			
        }
        #region Service Channel
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INozzleLocation GetChannel() {
			// The channel is fetched from SessionManager on each call, by contract name and this
			// object's session, so every call goes through that session's channel.
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INozzleLocation>("INozzleLocation", SessionInstance);
		}

        object IProxy.GetProxy() {
            // Gives callers the raw service channel for this object's session.
            return GetChannel();
        }
		#endregion Service Channel

		#region Notification
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            // Creation notifications for child objects are handled entirely by the custom hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
            // Deletion handling is left to the custom hook, whose result is returned unchanged.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {
            // Each packet names one property and carries a version. Known properties are written
            // into the backing fields through the base helpers rather than through the public
            // setters, so these writes do not pass through the setters' channel calls.
            foreach (NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets) {
				int version = notificationUpdatePacket.Version;
				switch((PropertyId)notificationUpdatePacket.PropertyId_Int) {
					case PropertyId.NozzleLocation_Fixed:
					    SetVersionAndUpdate(PropertyId.NozzleLocation_Fixed, version, ref _fieldFixed, (bool)notificationUpdatePacket.NewValue);
					    break;
					case PropertyId.NozzleLocation_NozzleTypeRef:
					    // The reference update passes both the cached object and the coupler
					    // together with the new OID as an int, so the two views of the reference
					    // are updated by one helper.
					    SetVersionAndUpdateReference(PropertyId.NozzleLocation_NozzleTypeRef, version, ref _fieldNozzleType, _fieldNozzleTypeId, (int)notificationUpdatePacket.NewValue);
					    break;
					default:
					    // Property ids not handled here go to the custom hook.
					    OnCustomProcessUpdateNotification(notificationUpdatePacket);
					    break;
				}
			}
		}
		#endregion Notification


        /// <summary>
	    /// Finds the object with the specified OID in the hierarchy and returns it, if it exists.
	    /// </summary>
	    /// <param name="nOid">The OID of the object to find.</param>
	    /// <returns>Return the object.</returns>
		public override IObject FindObject(int nOid) {
            // Public wrapper around InternalFindObject that adds logging. The result is logged in
            // finally even when debug logging is off, and exceptions are logged and rethrown.
            IObject foundObject = null;

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation["+"{1}]:FindObject(" + "{0})", nOid, OID);
            }

            try {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                if (foundObject != null) {
                    Logger.DoLog("NozzleLocation" + "[{2}].FindObject(" + "{0})" + " found object type: " + "{1}", nOid, foundObject.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("NozzleLocation" + "[{1}].FindObject(" + "{0})" + " did not find Object", nOid, OID);
                }
            }

            return foundObject;
        }
        
        /// <summary>
	    /// Finds the object with the specified OID in the hierarchy and returns it, if it exists.
	    /// </summary>
	    /// <param name="nOid">The OID of the object to find.</param>
	    /// <returns>Return the object.</returns>
		public override IObject FindObjectDeep(int nOid) {
            // Same wrapper shape as FindObject, but the deep search also follows the NozzleType
            // reference and may resolve it.
            IObject foundObject = null;

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation["+"{1}]:FindObjectDeep(" + "{0})", nOid, OID);
            }

            try {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                if (foundObject != null) {
                    Logger.DoLog("NozzleLocation" + "[{2}].FindObjectDeep(" + "{0})" + " found object type: " + "{1}", nOid, foundObject.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("NozzleLocation" + "[{1}].FindObjectDeep(" + "{0})" + " did not find Object", nOid, OID);
                }
            }

            return foundObject;
        }

        /// <summary>
	    /// Gets the child serverObject objects associated with this serverObject and populates the input dictionary argument with the objects and their hierarchical level.
	    /// </summary>
	    /// <param name="bOnlyIncludeLoaded">True, if only loaded objects should be added to the dictionary, otherwise false will force loading of the objects.</param>
	    /// <param name="nHierarchyLevel">The hierarchy level.</param>
	    /// <param name="dictServerObjects">The child serverObject dictionary.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            // A null dictionary is rejected before any work, which also keeps the finally block
            // below from reading Count on null.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation["+"{2}]:GetChildServerObjects(" + "{0}" + "," + "{1}" + ")", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e) {
                Logger.DoLog("NozzleLocation.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                // The count is the dictionary's size after the walk, so it includes any entries
                // the caller passed in.
                Logger.DoLog("NozzleLocation" + "[{2}]:GetChildServerObjects(" + "{0}" + "," + "{1}" + ") returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
	    /// Gets the child subObject objects associated with this serverObject and populates the input list argument with the objects.
	    /// </summary>
	    /// <param name="childObjects">The list to populate with the child subObject objects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects) {
            // A null list is rejected before the walk; otherwise this object and anything the hook
            // adds are appended to it.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
            try {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
	    /// Finds the serverObject object, descendant of this serverObject, with the specified OID and returns it, if it is loaded.
	    /// </summary>
	    /// <param name="nServerObjectId">The serverObject OID.</param>
	    /// <returns>The serverObject object with the OID, if found, otherwise null.</returns>
		public override IObject FindServerObject(int nServerObjectId) {
            // Wrapper around InternalFindServerObject with the same logging pattern as FindObject.
            IObject foundObject = null;

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation["+"{1}]:FindServerObject(" + "{0})", nServerObjectId, OID);
            }

            try {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                if (foundObject != null) {
                    Logger.DoLog("NozzleLocation" + "[{2}].FindServerObject(" + "{0})" + " found object type: " + "{1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("NozzleLocation" + "[{1}].FindServerObject(" + "{0})" + " did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }


        /// <summary>
        /// Determines if the current object is referenced anywhere within its hierarchy.
        /// </summary>
        /// <param name="nOid">The entire hierarchy is checked for references to this OID.</param>
        /// <returns>True if a reference if found, otherwise false.</returns>
        public override bool IsReferencedInHierarchy(int nOid) {
            // Wrapper around InternalIsReferencedInHierarchy; the result is logged in finally on
            // every call.
            bool isReferenced = false;

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting NozzleLocation["+"{1}]:IsReferencedInHierarchy(" + "{0})", nOid, OID);
            }

            try {
                isReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception e) {
                Logger.DoLog("NozzleLocation.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                Logger.DoLog("NozzleLocation" + "[{2}].IsReferencedInHierarchy(" + "{0})" + " returning: " + "{1}", nOid, isReferenced, OID);
            }

            return isReferenced;
        }

        void IUndo.Undo(UndoOperation operation) {
			// Only the first UndoProperty of the operation is read and updated.
			UndoProperty undoProperty = operation[0];
			PropertyId id = undoProperty.Id;
			object value = undoProperty.Value;

			// Each case swaps the stored value with the current field and writes the previous
			// field value back into undoProperty, so applying the same operation again swaps them
			// back. For example, Fixed true with a stored false leaves Fixed false and the stored
			// value true. Only local fields change here.
			switch(id) {
				case PropertyId.NozzleLocation_Fixed:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFixed + "] Orig Value = [" + value + "].", "Undo");
					object oldfixed = _fieldFixed;
					_fieldFixed = (bool)value;
					value = oldfixed;
					break;
				case PropertyId.NozzleLocation_NozzleTypeRef:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldNozzleType + "] Orig Value = [" + value + "].", "Undo");
					object oldNozzleType = _fieldNozzleType;
					_fieldNozzleType = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleType)value;
                    // The coupler is kept in step with the restored object, using OID 0 for a null
                    // reference.
                    if(_fieldNozzleType != null) {
					    _fieldNozzleTypeId.SetOID(_fieldNozzleType.OID, SessionInstance);
                    }
                    else {
                        _fieldNozzleTypeId.SetOID(0, SessionInstance);
                    }
					value = oldNozzleType;
					break;

				default:
					// Other property ids go to the custom hook, whose return value becomes the
					// stored value.
					value = OnCustomUndo(id, value);
					break;
			}
			undoProperty.Value = value;
		}



		public override IObject InternalFindObject(int nOid) {
            // Checks this object's own OID, then defers to the custom hook; unlike the deep
            // variant, it does not search the NozzleType reference.
            try {

                // First check to see if OID is for this object
                if (OID == nOid) {
                    return this;
                }

                IObject foundObject = null;
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid) {
            try {

                IObject foundObject = null;

                // First check to see if OID is for this object
                if (OID == nOid) {
                    return this;
                }


                // Resolving the reference here can create the NozzleType object, so a deep search
                // may load an object that a plain find does not.
                if (_fieldNozzleType == null && _fieldNozzleTypeId.IsLoaded) {
                    _fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleType>(SessionInstance, _fieldNozzleTypeId);
                }				
                if (_fieldNozzleType != null) {
                    // Objects inside the referenced NozzleType are checked before the NozzleType's
                    // own OID.
                    foundObject = ((InternalIObject)_fieldNozzleType).InternalFindObjectDeep(nOid);
                    if (foundObject != null) {
                        return foundObject;
                    }

                    // Now check referenced object's OID
                    if (_fieldNozzleType.OID == nOid) {
                        return _fieldNozzleType;
                    }
                }
                // Reached only when neither this object nor the reference matched.
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId) {
            try {
                IObject foundObject = null;

                // Compares against the coupler's OID, so the NozzleType object is resolved only
                // when it is the one requested.
                if (_fieldNozzleTypeId.IsLoaded && _fieldNozzleTypeId.OID == nServerObjectId) {
                    if (_fieldNozzleType == null) {
                        _fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleType>(SessionInstance, _fieldNozzleTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldNozzleType.ObjectType);
                    return _fieldNozzleType;
                }
                // If no match is found, the custom hook decides the result.
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch(Exception e) {
                Logger.DoLog("NozzleLocation.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }

        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            try {
                // Example: a parent that passes level 0 gives the referenced NozzleType level 1,
                // and level 1 is what is passed on down its own walk.
                nHierarchyLevel++;	// Increment hierarchyLevel by one as input is from parent to this level

                // With bOnlyIncludeLoaded false, an unresolved reference is resolved and may be
                // created; with true, an unresolved reference is skipped.
                if (!bOnlyIncludeLoaded) {
                    if (_fieldNozzleType == null && _fieldNozzleTypeId.IsLoaded) {
                        _fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleType>(SessionInstance, _fieldNozzleTypeId);
                    }
                }

                // Only a NozzleType that is a server object is added. ContainsKey keeps the first
                // level recorded for an object reached twice, but its children are still walked
                // each time.
                if (_fieldNozzleType != null && _fieldNozzleType.IsServerObject) {
                    if (!dictServerObjects.ContainsKey(_fieldNozzleType)) {
                        dictServerObjects.Add(_fieldNozzleType, nHierarchyLevel);
                    }
                    ((InternalIObject)_fieldNozzleType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The custom hook sees the level already incremented for this object.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e) {
                Logger.DoLog("NozzleLocation.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects) {
            try {
                // This object adds itself first, then the custom hook may append further
                // sub-objects.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        public override bool InternalIsReferencedInHierarchy(int nOid) {
            try {
                // check if we are the one referenced
                if (OID == nOid) {
                    return true;
                }

                // Only an already resolved NozzleType is searched. This walk never resolves the
                // coupler, so a reference that has not been resolved yet is not reported.
                if (_fieldNozzleType != null) {
                    if (((InternalIObject)_fieldNozzleType).InternalIsReferencedInHierarchy(nOid)) {
                        return true;
                    }

                    // Now check referenced object's OID
                    if (_fieldNozzleType.OID == nOid) {
                        return true;
                    }
                }


		        // Falls back to the custom hook when neither this object nor its reference
		        // matches.
		        return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("NozzleLocation.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

	}
}
#pragma warning restore 1591
