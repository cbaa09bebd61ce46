using Cyretix.As.Oib.SiplacePro.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Client-side copy of one station's conveyor setup. The clearance and placement mode are
    /// cached in fields, while the front and back placing-area modes are read from the server on
    /// every access. Each setter sends the change to the server first and only then updates the
    /// local field. Server notifications and Reload feed new data back in through LoadData and
    /// ProcessUpdateNotification.
    /// </summary>
    [Serializable]
    public sealed class StationConveyorSystemSetup : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region ReSharper Generated Fields
        DictionaryProxy<int, double> _fieldFixedRailPositions;
        /// <summary>
        /// The initial 40 matches the DefaultValue(40) attribute on ConveyorClearanceUnderBoard.
        /// </summary>
        double _fieldConveyorClearanceUnderBoard = 40;
        StationPlacementMode _fieldPlacementMode;
        #endregion
        #region ReSharper Generated Constructors
        /**
      * \if UNRESTRICTED
      * <summary>
      * Constructor for a StationConveyorSystemSetup used when creating a new StationConveyorSystemSetup from the Resource/Instance Constructor:
      * <pre>StationConveyorSystemSetup  objStationConveyorSystemSetup = new StationConveyorSystemSetup();</pre>
      * </summary>
      *	
      * \endif
      * <remarks>May 12, 2023</remarks>
      */
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationConveyorSystemSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationConveyorSystemSetup(double? dConveyorClearanceUnderBoard, StationPlacementMode? objPlacementMode)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup(dConveyorClearanceUnderBoard,(DataContractBizTypes.StationPlacementMode)(int)objPlacementMode)");
            }

            // This constructor has no session parameter, so SessionInstance is the one the
            // parameterless base constructor picked.
            using (var objTransactionScope = new TransactionScope(SessionInstance))
            {
                // The retry counter advances only through ForceCheckAlive and
                // HandleCommunicationError, which receive it by ref. The continue re-runs the
                // alive check without making the server call.
                for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // While the service is marked dead, no call is attempted unless the
                        // session is in the middle of initializing.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            // Service is dead and we are not in force reconnect

                            // Force a check if we are connected or not
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                            // Go back to the top
                            continue;
                        }

                        // Only arguments that have a value are copied. A null argument leaves the
                        // contract's own default for that field.
                        var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup();

                        if (dConveyorClearanceUnderBoard.HasValue)
                        {
                            data.ConveyorClearanceUnderBoard = dConveyorClearanceUnderBoard.Value;
                        }

                        if (objPlacementMode.HasValue)
                        {
                            data.PlacementMode_Int = (int) objPlacementMode.Value;
                        }


                        // The server creates the object from this initial data, and the object it
                        // returns is loaded into this proxy, including its server-assigned OID.
                        LoadData(GetChannel().CreateWithInitialData(data));

                        // A successful round trip marks the service alive again for every other
                        // caller on this session.
                        SessionInstance.IsServiceAlive = true;

                        // Break on success
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                    }
                    catch (Exception exp)
                    {
                        Logger.DoLog("StationConveyorSystemSetup(double? dConveyorClearanceUnderBoard,ProxyBizTypes.StationPlacementMode? objPlacementMode): Got exception!", Logger.LogLevel.Error, exp);
                        throw;
                    }
                }

                // Commit runs when the loop ends, whether it ended by break or by using up all the
                // attempts.
                objTransactionScope.Commit();
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Constructor for a StationConveyorSystemSetup used when creating a new StationConveyorSystemSetup from the Resource/Instance Constructor:
      * <pre>StationConveyorSystemSetup  objStationConveyorSystemSetup = new StationConveyorSystemSetup( session: session);</pre>
      * </summary>
      *	
      * \endif
      * <remarks>May 12, 2023</remarks>
      */
        public StationConveyorSystemSetup(double? dConveyorClearanceUnderBoard, StationPlacementMode? objPlacementMode, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup(dConveyorClearanceUnderBoard,(DataContractBizTypes.StationPlacementMode)(int)objPlacementMode)");
            }

            using (var objTransactionScope = new TransactionScope(SessionInstance))
            {
                for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            // Service is dead and we are not in force reconnect

                            // Force a check if we are connected or not
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                            // Go back to the top
                            continue;
                        }

                        var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup();

                        if (dConveyorClearanceUnderBoard.HasValue)
                        {
                            data.ConveyorClearanceUnderBoard = dConveyorClearanceUnderBoard.Value;
                        }

                        if (objPlacementMode.HasValue)
                        {
                            data.PlacementMode_Int = (int) objPlacementMode.Value;
                        }


                        // The server creates the object from the initial data, and the returned
                        // object is loaded into this proxy on the given session.
                        LoadData(GetChannel().CreateWithInitialData(data));

                        SessionInstance.IsServiceAlive = true;

                        // Break on success
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                    }
                    catch (Exception exp)
                    {
                        Logger.DoLog("StationConveyorSystemSetup(double? dConveyorClearanceUnderBoard,ProxyBizTypes.StationPlacementMode? objPlacementMode, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exp);
                        throw;
                    }
                }

                objTransactionScope.Commit();
            }
        }

        /// <summary>
        /// After deserialization the session is reattached from the session that is currently
        /// initializing. A resource object is then put back into the static cache, and parent links
        /// are restored.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Call the session to set it back after serialization
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Add the resource object to the cache if the proxy is still new
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            SetParentsAfterDeserialization();
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Constructor for a StationConveyorSystemSetup used when creating a new StationConveyorSystemSetup from the Resource/Instance Constructor:
      * <pre>StationConveyorSystemSetup  objStationConveyorSystemSetup = new StationConveyorSystemSetup();</pre>
      * </summary>
      *	
      * \endif
      * <remarks>May 12, 2023</remarks>
      */
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationConveyorSystemSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationConveyorSystemSetup()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup()");
            }

            for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Service is dead and we are not in force reconnect

                        // Force a check if we are connected or not
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                        // Go back to the top
                        continue;
                    }

                    // The server creates an object with default values, and the proxy is filled
                    // from its reply.
                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

                    // Break on success
                    break;
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception exp)
                {
                    Logger.DoLog("StationConveyorSystemSetup(): Got exception!", Logger.LogLevel.Error, exp);
                    throw;
                }
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Constructor for a StationConveyorSystemSetup used when creating a new StationConveyorSystemSetup from the Resource/Instance Constructor:
      * <pre>StationConveyorSystemSetup  objStationConveyorSystemSetup = StationConveyorSystemSetup();</pre>
      * </summary>
      *	
      * \endif
      * <remarks>May 12, 2023</remarks>
      */
        public StationConveyorSystemSetup(Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup()");
            }

            for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Service is dead and we are not in force reconnect

                        // Force a check if we are connected or not
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                        // Go back to the top
                        continue;
                    }

                    // Same creation path as the parameterless constructor, but against the session
                    // that is passed in.
                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

                    // Break on success
                    break;
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception exp)
                {
                    Logger.DoLog("StationConveyorSystemSetup(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exp);
                    throw;
                }
            }
        }

        /**
    * \if UNRESTRICTED
    * <summary>
    * Constructor for a StationConveyorSystemSetup used when a client callback is invoked:
    * <pre>AMC_AM.OIB.SiplacePro_2016.Proxy.Model OmParent = new AMC_AM.OIB.SiplacePro_2016.Proxy.Model();	// We create the parent object as we have to have this if we want to initialize a StationConveyorSystemSetup
    * Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup data = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup();
    * StationConveyorSystemSetup  objStationConveyorSystemSetup = new StationConveyorSystemSetup(data, OmParent);	</pre>
    * </summary>
    * \endif
    * <param name="data">StationConveyorSystemSetup data for initialization </param>
    * <param name="objParent">Parent object - must be a object derived from Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ProxyArch.BaseClasses.NonServerObjectBase</param>
    * <remarks>May 12, 2023</remarks>
    */
        internal StationConveyorSystemSetup(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup data, IObject parent, Session session) : base(session)
        {
            // Assume the parent is set correctly we are initializing
            SetParent(parent, true);

            // Loading has to come before caching, so the sub-object is registered under its final
            // OID.
            LoadData(data);

            AddToServerObjectSubObjectCache(parent);
        }

        /**
    * \if UNRESTRICTED
    * <summary>
    * Constructor for a StationConveyorSystemSetup used when a client callback is invoked:
    * <pre>AMC_AM.OIB.SiplacePro_2016.Proxy.Model OmParent = new AMC_AM.OIB.SiplacePro_2016.Proxy.Model();	// We create the parent object as we have to have this if we want to initialize a StationConveyorSystemSetup
    * Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup data = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup();
    * StationConveyorSystemSetup  objStationConveyorSystemSetup = new StationConveyorSystemSetup(data, OmParent);	</pre>
    * </summary>
    * \endif
    * <param name="data">StationConveyorSystemSetup data for initialization </param>
    * <param name="objParent">Parent object - must be a object derived from Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ProxyArch.BaseClasses.NonServerObjectBase</param>
    * <param name="aid">Parent AID (AssociationID) used to determine which collection the object should be placed in</param>
    * <remarks>May 12, 2023</remarks>
    */
        internal StationConveyorSystemSetup(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Assume the parent is not set correctly we are initializing.
            // THIS WILL BE CORRECTED IN THE FUNCTION SetParentProxyFromServer
            SetParent(parent, false);

            LoadData(data);

            // The association id is stored so OnUpdatedAssociation can tell the server which
            // collection of the parent this object belongs to.
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        /**
    * \if UNRESTRICTED
    * <summary>
    * Constructor for StationConveyorSystemSetup called created child from client callback.
    * </summary>
    * \endif
    * <param name="parent">Parent object</param>
    * <param name="notificationCreate">Create notification message</param>
    */
        internal StationConveyorSystemSetup(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
            // The parent object doesn't exist on the proxy so lets set it
            SetParent(parent, false);

            // Made a note that is is a resource object
            UpdateObjectType(ObjectType.StationConveyorSystemSetup);

            // The update notification is applied before the collection exists. This only works
            // because ProcessUpdateNotification writes the scalar fields alone.
            if (notificationCreate.NotificationUpdate != null)
            {
                // Apply the update notification if update notification exists
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // Create the collection proxy DictionaryProxy<Int32, Double> FixedRailPositions
            _fieldFixedRailPositions =
                new DictionaryProxy<int, double>
                    (SessionInstance,
                        this,
                        AssociationId.StationConveyorSystemSetup_m_spFixedRailPositions,
                        false,
                        new List<bool>
                        {
                            false
                        });
            _fieldFixedRailPositions.DictionaryAdding += OnFixedRailPositionsAdding;
            _fieldFixedRailPositions.DictionaryRemoving += OnFixedRailPositionsRemoving;
            _fieldFixedRailPositions.DictionaryClearing += OnFixedRailPositionsClearing;



            // The create notification already carries the data, so the object counts as loaded
            // without a server round trip.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Constructor for StationConveyorSystemSetup called when creating a new AssociationProxy.
      * </summary>
      * \endif
      * <param name="parent">Parent object</param>
      * <param name="aid">Parent AID (AssociationID) used to determine which collection the object should be placed in</param>
      */
        internal StationConveyorSystemSetup(IObject parent, AssociationId aid, Session session) : base(session)
        {
            // The parent object doesn't exist on the proxy so lets set it
            SetParent(parent, false);

            // Made a note that is is a resource object
            UpdateObjectType(ObjectType.StationConveyorSystemSetup);

            // Create the collection proxy DictionaryProxy<Int32, Double> FixedRailPositions
            _fieldFixedRailPositions =
                new DictionaryProxy<int, double>
                    (SessionInstance,
                        this,
                        AssociationId.StationConveyorSystemSetup_m_spFixedRailPositions,
                        false,
                        new List<bool>
                        {
                            false
                        });
            _fieldFixedRailPositions.DictionaryAdding += OnFixedRailPositionsAdding;
            _fieldFixedRailPositions.DictionaryRemoving += OnFixedRailPositionsRemoving;
            _fieldFixedRailPositions.DictionaryClearing += OnFixedRailPositionsClearing;


            // The association id is kept for OnUpdatedAssociation.
            _aid = aid;

            // The collection starts empty and is marked loaded with no server data at all.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region ReSharper Generated Methods
        /**
      * \if UNRESTRICTED
      * <summary>
      * Load the StationConveyorSystemSetup class with specified BaseClasses.ProxyArch . BaseClasses.ObjectBase typed data:
      * <pre>LoadDataFromBase(data);</pre>
      * </summary>
      * 
      * \endif
      * <param name="data">ObjectBase data for base initialization </param>
      */
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type is ignored silently, and nothing is loaded.
            var doData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup;

            if (doData != null)
            {
                LoadData(doData);
            }
        }

        /**
   * \if UNRESTRICTED
   * <summary>
   * Load the StationConveyorSystemSetup class with specified StationConveyorSystemSetup typed data:
   * <pre>LoadData(data);</pre>
   * </summary>
   * 
   * \endif
  * <param name="data">StationConveyorSystemSetup data for initialization </param>
   * <remarks>May 12, 2023</remarks>
   */
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup data)
        {
            lock (LockObject)
            {
                // All functions that may modify the object will check if we are already loaded
                // In that case we assume that it does not have to be loaded again and just return the object
                // In ops resource file load will be done for "static" and frequently used resources
                //    - IsLoaded==false  signals that the object still needs to be loaded from server
                //    - IsLoaded==true   signals that the object data is loaded
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading StationConveyorSystemSetup with OID: {0}", data.OID);

                // IsLoaded stays false for the whole load and only becomes true at the very end.
                // If anything in between throws, the object remains marked as not loaded.
                IsLoaded = false;

                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // A negative OID is a temporary client-side id. If the session already
                        // knows the server id it maps to, the data is rewritten to that id so the
                        // cache and every later server call use the real one. An unmapped negative
                        // id is kept as it is.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);


                _fieldConveyorClearanceUnderBoard = data.ConveyorClearanceUnderBoard;
                // The contract carries the mode as an int. It is cast straight to the enum, and
                // values outside the enum are not checked.
                _fieldPlacementMode = (StationPlacementMode) data.PlacementMode_Int;

                // Add the newly created object to the cache
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base class loads its own part of the data only after the OID and the fields
                // above are in place.
                base.LoadData(data);


                // On the first load the collection is built and filled from the data. On later
                // loads the existing instance is merged in place, so references that callers
                // already hold stay valid.
                if (_fieldFixedRailPositions == null)
                {
                    // Create the collection proxy DictionaryProxy<Int32, Double> FixedRailPositions
                    if (IsResourceObject)
                    {
                        // A resource object's collection is created without an association id and
                        // without change handlers. Edits to it are therefore never forwarded to
                        // the server through OnFixedRailPositions*.
                        _fieldFixedRailPositions =
                            new DictionaryProxy<int, double>(SessionInstance,
                                this,
                                false,
                                new List<bool>
                                {
                                    false
                                });
                    }
                    else
                    {
                        _fieldFixedRailPositions =
                            new DictionaryProxy<int, double>
                                (SessionInstance,
                                    this,
                                    AssociationId.StationConveyorSystemSetup_m_spFixedRailPositions,
                                    false,
                                    new List<bool>
                                    {
                                        false
                                    });
                        // These handlers forward local Add, Remove and Clear on the map to the
                        // server for this object.
                        _fieldFixedRailPositions.DictionaryAdding +=
                            new DictionaryChangeEvent(OnFixedRailPositionsAdding);
                        _fieldFixedRailPositions.DictionaryRemoving +=
                            new DictionaryChangeEvent(OnFixedRailPositionsRemoving);
                        _fieldFixedRailPositions.DictionaryClearing +=
                            new DictionaryChangeEvent(OnFixedRailPositionsClearing);
                    }

                    // Update the collection with the values from data
                    if (data.FixedRailPositions_CR != null)
                    {
                        foreach (var keyValuePair in data.FixedRailPositions_CR)
                        {
                            var nOid = keyValuePair.Key;
                            var key = nOid;
                            // In each collection record, the pair's Key is the version and its
                            // Value is the lane offset. The outer key is the lane id.
                            var value = (double) keyValuePair.Value.Value;
                            var version = keyValuePair.Value.Key;
                            var item = value;

                            // AddInternal stores the entry together with its server version. It is
                            // used here to fill the collection from server data rather than from a
                            // user edit.
                            _fieldFixedRailPositions.AddInternal(key, item, version);
                        }
                    }
                }
                else
                {
                    // Lets check for item to be removed
                    if (data.FixedRailPositions_CR != null)
                    {
                        // Get a list of the current items that is in collection that may need to be removed after update
                        var listOfKeysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<double, int, double, int>(ref _fieldFixedRailPositions, data.FixedRailPositions_CR);

                        // We have some data that should go in the collection
                        foreach (var keyValuePair in data.FixedRailPositions_CR)
                        {
                            var nOid = keyValuePair.Key;
                            var key = nOid;
                            var value = (double) keyValuePair.Value.Value;
                            var version = keyValuePair.Value.Key;
                            var item = value;

                            // A record with the same key and the same version is treated as
                            // unchanged and left alone, which avoids churn on every reload.
                            if (_fieldFixedRailPositions.ContainsCollectionRecord(key, version))
                            {
                                // It is unchanged most likely lets keep it
                            }
                            else
                            {
                                // Are one or more objects in the collection but at a older version ?
                                // If so remove this to maked sure it is get in the collection with
                                // corrected version.
                                //
                                // NOTE: collection have to be correct before we call AddInternal
                                // because otherwise the Dictionary can not be used.
                                if (_fieldFixedRailPositions.ContainsKey(key))
                                {
                                    _fieldFixedRailPositions.RemoveInternal(key);
                                    // This key has just been refreshed, so it must not be deleted
                                    // again by the leftover pass below.
                                    listOfKeysToBeRemoved.Remove(key);
                                }

                                _fieldFixedRailPositions.AddInternal(key, item, version);
                            }
                        }

                        // Remove left over unused items in the collection.
                        foreach (var key in listOfKeysToBeRemoved)
                        {
                            _fieldFixedRailPositions.RemoveInternal(key);
                        }
                    }
                    else
                    {
                        // If the server sends no collection record at all, the local map is
                        // emptied rather than left with stale lanes.
                        _fieldFixedRailPositions.ClearInternal();
                    }
                }


                // If this is a resource object that has been created then lets
                // cache it so that is easily available
                if (IsResourceObject)
                {
                    // Resource objects are also cached as static entries so later lookups can find
                    // them without going to the server.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // Made a note that this is a resource object
                UpdateObjectType(ObjectType.StationConveyorSystemSetup);

                // This hook runs while the lock is still held and before IsLoaded becomes true.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Reload all data for the StationConveyorSystemSetup class directly from the server via a call to reload the data:
      * <pre>objStationConveyorSystemSetup.Reload();</pre>
      * </summary>
      * 
      * \endif
      * <remarks>May 12, 2023</remarks>
      */
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup.Reload()");
            }

            for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Service is dead and we are not in force reconnect

                        // Force a check if we are connected or not
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                        // Go back to the top
                        continue;
                    }

                    // Reload uses the object's OID together with its parent and server-object ids.
                    // The reply goes through the normal LoadData merge, so for a loaded resource
                    // object it has no effect.
                    var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);

                    SessionInstance.IsServiceAlive = true;

                    // Break on success
                    break;
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception exp)
                {
                    Logger.DoLog("StationConveyorSystemSetup.Reload(): Got exception!", Logger.LogLevel.Error, exp);
                    throw;
                }
            }
        }

        int OnFixedRailPositionsAdding(object sender, DictionaryChangeArgs args)
        {
            var nErrorCode = -1;
            using (var objTransactionScope = new TransactionScope(SessionInstance))
            {
                // The int the server returns is passed back to the collection as the result of the
                // add.
                nErrorCode = GetChannel().FixedRailPositionsAdd2(OID, ParentId, ServerObjectId, (int) args.Key, (double) args.Value);
                objTransactionScope.Commit();
            }
            return nErrorCode;
        }

        int OnFixedRailPositionsRemoving(object sender, DictionaryChangeArgs args)
        {
            var nErrorCode = -1;
            using (var objTransactionScope = new TransactionScope(SessionInstance))
            {
                // The server call's result is not used, and the method always returns -1.
                GetChannel().FixedRailPositionsRemove(OID, ParentId, ServerObjectId, (int) args.Key);
                objTransactionScope.Commit();
            }
            return nErrorCode;
        }

        int OnFixedRailPositionsClearing(object sender, DictionaryChangeArgs args)
        {
            var nErrorCode = -1;
            using (var objTransactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().FixedRailPositionsClear(OID, ParentId, ServerObjectId);
                objTransactionScope.Commit();
            }
            return nErrorCode;
        }
        #endregion
        #region ReSharper Generated Properties
        /**
      * \if UNRESTRICTED
      * <summary>
      * Gets attribute FixedRailPositions: 
      * <pre>DictionaryProxy<Int32, Double> objFixedRailPositions = StationConveyorSystemSetup.FixedRailPositions;</pre>
      * <para>Description: Map which stores the positions for the fixed rail for each conveyor lane. Key: Lane Id; Value: Offset.</para>
      * </summary>
      * 
      * \endif
      * <value type="DictionaryProxy`2">DictionaryProxy[Int32,Double]</value>
      * <returns>DictionaryProxy[Int32,Double]</returns>
      * <remarks>May 12, 2023</remarks>
      */
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Double)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Map which stores the positions for the fixed rail for each conveyor lane. Key: Lane Id; Value: Offset.")]
        public DictionaryProxy<int, double> FixedRailPositions => _fieldFixedRailPositions;

        /**
      * \if UNRESTRICTED
      * <summary>
      * Gets attribute ConveyorClearanceUnderBoard: 
      * <pre>objConveyorClearanceUnderBoard = StationConveyorSystemSetup.ConveyorClearanceUnderBoard;</pre>
      * <para>Description: Value for the Conveyor clearance under board, the former TransportSpace.</para>
      * </summary>
      * <pre>StationConveyorSystemSetup.ConveyorClearanceUnderBoard = objConveyorClearanceUnderBoard;</pre>
      * \endif
      * <value type="double">double</value>
      * <returns>double</returns>
      * <remarks>May 12, 2023</remarks>
      */
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Value for the Conveyor clearance under board, the former TransportSpace.")]
        [DefaultValue(40)]
        public double ConveyorClearanceUnderBoard
        {
            get
            {
                return _fieldConveyorClearanceUnderBoard;
            }
            set
            {
                // An exact double comparison is used. Setting the same value makes no server call
                // and adds no rollback entry, but a value that differs even slightly does go to
                // the server.
                if (_fieldConveyorClearanceUnderBoard == value)
                {
                    return;
                }

                using (var objTransactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                // Service is dead and we are not in force reconnect

                                // Force a check if we are connected or not
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                                // Go back to the top
                                continue;
                            }

                            // The order here matters. The server is updated first, then the old
                            // value is recorded for rollback, and only then is the field changed.
                            // If the server call throws, neither the field nor the rollback log is
                            // touched.
                            GetChannel().set_ConveyorClearanceUnderBoard(OID, ParentId, ServerObjectId, (double) value);
                            // The value recorded is the one from before this change, so an undo
                            // can put it back.
                            RollbackManager.Set(_fieldConveyorClearanceUnderBoard, PropertyId.StationConveyorSystemSetup_ConveyorClearanceUnderBoard, this);
                            _fieldConveyorClearanceUnderBoard = value;

                            SessionInstance.IsServiceAlive = true;

                            // Break on success
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception exp)
                        {
                            Logger.DoLog("StationConveyorSystemSetup:double ConveyorClearanceUnderBoard: Got exception!", Logger.LogLevel.Error, exp);
                            throw;
                        }
                    }

                    objTransactionScope.Commit();
                }
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Gets attribute PlacementMode: 
      * <pre>objPlacementMode = StationConveyorSystemSetup.PlacementMode;</pre>
      * </summary>
      * <pre>StationConveyorSystemSetup.PlacementMode = objPlacementMode;</pre>
      * \endif
      * <value type="ProxyBizTypes.StationPlacementMode">ProxyBizTypes.StationPlacementMode</value>
      * <returns>ProxyBizTypes.StationPlacementMode</returns>
      * <remarks>May 12, 2023</remarks>
      */
        [Model(true)]
        public StationPlacementMode PlacementMode
        {
            get
            {
                return _fieldPlacementMode;
            }
            set
            {
                // Assigning the current mode again is a no-op, with no server call and no rollback
                // entry.
                if (_fieldPlacementMode == value)
                {
                    return;
                }

                using (var objTransactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                // Service is dead and we are not in force reconnect

                                // Force a check if we are connected or not
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                                // Go back to the top
                                continue;
                            }

                            // The mode is sent as its int value, matching the PlacementMode_Int
                            // contract field.
                            GetChannel().set_PlacementMode_Int(OID, ParentId, ServerObjectId, (int) value);
                            // As with the clearance, the server is updated before the old mode is
                            // recorded and the field is overwritten.
                            RollbackManager.Set(_fieldPlacementMode, PropertyId.StationConveyorSystemSetup_PlacementMode, this);
                            _fieldPlacementMode = value;

                            SessionInstance.IsServiceAlive = true;

                            // Break on success
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception exp)
                        {
                            Logger.DoLog("StationConveyorSystemSetup:ProxyBizTypes.StationPlacementMode PlacementMode: Got exception!", Logger.LogLevel.Error, exp);
                            throw;
                        }
                    }

                    objTransactionScope.Commit();
                }
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Gets attribute FrontPlacingAreaPlacementMode: 
      * <pre>objFrontPlacingAreaPlacementMode = StationConveyorSystemSetup.FrontPlacingAreaPlacementMode;</pre>
      * </summary>
      * <pre>StationConveyorSystemSetup.FrontPlacingAreaPlacementMode = objFrontPlacingAreaPlacementMode;</pre>
      * \endif
      * <value type="ProxyBizTypes.PlacementAreaPlacementMode">ProxyBizTypes.PlacementAreaPlacementMode</value>
      * <returns>ProxyBizTypes.PlacementAreaPlacementMode</returns>
      * <remarks>May 12, 2023</remarks>
      */
        [Model(false)]
        public PlacementAreaPlacementMode FrontPlacingAreaPlacementMode
        {
            // This property is not cached: every read is a round trip to the server. It also has
            // no equality short-circuit and no rollback entry.
            get
            {
                // Undefined is what comes back if the loop ends without a successful call.
                var ret = PlacementAreaPlacementMode.Undefined;

                for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            // Service is dead and we are not in force reconnect

                            // Force a check if we are connected or not
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                            // Go back to the top
                            continue;
                        }

                        // The server returns an int, which is cast to the enum without a range
                        // check.
                        ret = (PlacementAreaPlacementMode) GetChannel().get_FrontPlacingAreaPlacementMode_Int(OID, ParentId, ServerObjectId);

                        SessionInstance.IsServiceAlive = true;

                        // Break on success
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                    }
                    catch (Exception exp)
                    {
                        Logger.DoLog("StationConveyorSystemSetup:ProxyBizTypes.PlacementAreaPlacementMode FrontPlacingAreaPlacementMode: Got exception!", Logger.LogLevel.Error, exp);
                        throw;
                    }
                }
                return ret;
            }
            set
            {
                using (var objTransactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                // Service is dead and we are not in force reconnect

                                // Force a check if we are connected or not
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                                // Go back to the top
                                continue;
                            }

                            // The mode is written to the server only, since there is no local
                            // field for it.
                            GetChannel().set_FrontPlacingAreaPlacementMode_Int(OID, ParentId, ServerObjectId, (int) value);

                            SessionInstance.IsServiceAlive = true;

                            // Break on success
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception exp)
                        {
                            Logger.DoLog("StationConveyorSystemSetup:ProxyBizTypes.PlacementAreaPlacementMode FrontPlacingAreaPlacementMode: Got exception!", Logger.LogLevel.Error, exp);
                            throw;
                        }
                    }

                    objTransactionScope.Commit();
                }
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Gets attribute BackPlacingAreaPlacementMode: 
      * <pre>objBackPlacingAreaPlacementMode = StationConveyorSystemSetup.BackPlacingAreaPlacementMode;</pre>
      * </summary>
      * <pre>StationConveyorSystemSetup.BackPlacingAreaPlacementMode = objBackPlacingAreaPlacementMode;</pre>
      * \endif
      * <value type="ProxyBizTypes.PlacementAreaPlacementMode">ProxyBizTypes.PlacementAreaPlacementMode</value>
      * <returns>ProxyBizTypes.PlacementAreaPlacementMode</returns>
      * <remarks>May 12, 2023</remarks>
      */
        [Model(false)]
        public PlacementAreaPlacementMode BackPlacingAreaPlacementMode
        {
            get
            {
                // Like the front mode, this is fetched from the server on each read. Undefined
                // comes back if all attempts are used up.
                var ret = PlacementAreaPlacementMode.Undefined;

                for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            // Service is dead and we are not in force reconnect

                            // Force a check if we are connected or not
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                            // Go back to the top
                            continue;
                        }

                        ret = (PlacementAreaPlacementMode) GetChannel().get_BackPlacingAreaPlacementMode_Int(OID, ParentId, ServerObjectId);

                        SessionInstance.IsServiceAlive = true;

                        // Break on success
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                    }
                    catch (Exception exp)
                    {
                        Logger.DoLog("StationConveyorSystemSetup:ProxyBizTypes.PlacementAreaPlacementMode BackPlacingAreaPlacementMode: Got exception!", Logger.LogLevel.Error, exp);
                        throw;
                    }
                }
                return ret;
            }
            set
            {
                using (var objTransactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                // Service is dead and we are not in force reconnect

                                // Force a check if we are connected or not
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                                // Go back to the top
                                continue;
                            }

                            // The mode is written to the server only, and no rollback entry is
                            // recorded for it.
                            GetChannel().set_BackPlacingAreaPlacementMode_Int(OID, ParentId, ServerObjectId, (int) value);

                            SessionInstance.IsServiceAlive = true;

                            // Break on success
                            break;
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception exp)
                        {
                            Logger.DoLog("StationConveyorSystemSetup:ProxyBizTypes.PlacementAreaPlacementMode BackPlacingAreaPlacementMode: Got exception!", Logger.LogLevel.Error, exp);
                            throw;
                        }
                    }

                    objTransactionScope.Commit();
                }
            }
        }
        #endregion
        #region ReSharper Generated Methods
        /**
          * \if UNRESTRICTED
          * <summary>
          * Call the UpdateAssociation method on the server to update AMC(M) object when proxy has been added to the server side AMC(M)
          * </summary>
          * 
          * \endif
          * <exceptions cref="Exception">Exception</exceptions>
          * <exceptions cref="FaultException">FaultException</exceptions>
          * <exceptions cref="CommunicationException">CommunicationException</exceptions>
          * <exceptions cref="SocketException">SocketException</exceptions>
          */
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup.OnUpdatedAssociation()");
            }

            for (var nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Service is dead and we are not in force reconnect

                        // Force a check if we are connected or not
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);

                        // Go back to the top
                        continue;
                    }

                    // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) _aid);

                    SessionInstance.IsServiceAlive = true;

                    // Break on success
                    break;
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception exp)
                {
                    Logger.DoLog("StationConveyorSystemSetup.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exp);
                    throw;
                }
            }
        }

        IStationConveyorSystemSetup GetChannel()
        {
            // The channel is looked up by interface name for this session, so every call uses the
            // session's current connection.
            return SessionManager.GetChannel<IStationConveyorSystemSetup>("IStationConveyorSystemSetup", SessionInstance);
        }

        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion
        #region ReSharper Generated Indexers
        /**
      * \if UNRESTRICTED
      * <summary>
      * Processes the create NotificationCreateSubObject
      * </summary>
      * \endif
      * <remarks>May 12, 2023</remarks>
      * <param name="notificationCreate">NotificationCreateSubObject to be processed.</param>
      */
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Create notifications for the fixed-rail map go to that collection. Anything else
            // goes to the custom hook.
            var aid = (AssociationId) notificationCreate.AID_Int;

            switch (aid)
            {
                case AssociationId.StationConveyorSystemSetup_m_spFixedRailPositions:
                    _fieldFixedRailPositions.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /**
     * \if UNRESTRICTED
     * <summary>
     * Processes the delete notification
     * </summary>
     * \endif
     * <remarks>May 12, 2023</remarks>
     * <param name="nDeleteSubObjectOid">OID of object to be deleted</param>
     */
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The fixed-rail collection gets the first chance to handle a deletion. The custom
            // hook is asked only if the collection does not claim the OID.
            if (_fieldFixedRailPositions.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Process update notification into StationConveyorSystemSetup
      * </summary>
      * \endif
      * <param name="notificationUpdate">AMC_AM.OIB.NotificationUpdate that has to be processed</param>
      */
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (var notificationUpdatePacket in notificationUpdate.Packets)
            {
                // Each packet carries its own version, which SetVersionAndUpdate uses to decide
                // whether the new value applies.
                var version = notificationUpdatePacket.Version;

                switch ((PropertyId) notificationUpdatePacket.PropertyId_Int)
                {
                    case PropertyId.StationConveyorSystemSetup_ConveyorClearanceUnderBoard:
                        // The field is passed by ref, so an accepted update changes the cached
                        // clearance directly, without a server call or a rollback entry.
                        SetVersionAndUpdate(PropertyId.StationConveyorSystemSetup_ConveyorClearanceUnderBoard, version, ref _fieldConveyorClearanceUnderBoard, (double) notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.StationConveyorSystemSetup_PlacementMode:
                        // The packet value is cast straight to the enum.
                        SetVersionAndUpdate(PropertyId.StationConveyorSystemSetup_PlacementMode, version, ref _fieldPlacementMode, (StationPlacementMode) notificationUpdatePacket.NewValue);
                        break;
                    default:
                        // Properties not held in fields here, such as the front and back
                        // placing-area modes, go to the custom hook.
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }
            }
        }
        #endregion
        #region ReSharper Generated methods for Find
        /**
      * \if UNRESTRICTED
      * <summary>
      * Recursive find the object with the specified OID 
      * </summary>
      * \endif
      * <remarks>May 12, 2023</remarks>
      * <returns>Found ProxyArch.Interfaces.IObject object</returns>
      * <exception cref="Exception">Exception</exception>
      * <exception cref="FaultException">FaultException</exception>
      * <exception cref="CommunicationException">CommunicationException</exception>
      * <exception cref="SocketException">SocketException</exception>
      */
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                // All searching is done by InternalFindObject. This wrapper only adds logging.
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.FindObject(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StationConveyorSystemSetup[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorSystemSetup[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return foundObject;
        }

        /**
   * \if UNRESTRICTED
   * <summary>
   * Recursive find the object with the specified OID including named resource objects
   * </summary>
   * \endif
   * <remarks>May 12, 2023</remarks>
   * <returns>Found ProxyArch.Interfaces.IObject object</returns>
   * <exception cref="Exception">Exception</exception>
   * <exception cref="FaultException">FaultException</exception>
   * <exception cref="CommunicationException">CommunicationException</exception>
   * <exception cref="SocketException">SocketException</exception>
   */
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StationConveyorSystemSetup[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorSystemSetup[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Get all the child objects with the specified parameters
      * </summary>
      * \endif
      * <remarks>May 12, 2023</remarks>
      * <param name="bOnlyIncludeLoaded">True if only loaded object should be included</param>
      * <param name="nHierarchyLevel">The hierarchy level into the object tree</param>
      * <param name="dictServerObjects">A ref to a dictionary that is populated with info about all the "ServerObjectBase" (Level -1) objects found</param>
      * <exception cref="Exception">Exception</exception>
      * <exception cref="FaultException">FaultException</exception>
      * <exception cref="CommunicationException">CommunicationException</exception>
      * <exception cref="SocketException">SocketException</exception>*/
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // This check sits outside the try because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
            finally
            {
                Logger.DoLog("StationConveyorSystemSetup[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Get all the child sub objects with the specified parameters
      * </summary>
      * \endif
      * <remarks>May 12, 2023</remarks>
      * <param name="childObjects">Object list to be filled with child objects</param>
      * <exception cref="Exception">Exception</exception>
      * <exception cref="FaultException">FaultException</exception>
      * <exception cref="CommunicationException">CommunicationException</exception>
      * <exception cref="SocketException">SocketException</exception>*/
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected before any traversal starts.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Find the server object
      * </summary>
      * \endif
      * <remarks>May 12, 2023</remarks>
      * <returns>proxy Interfaces.IObject</returns>
      * <exception cref="Exception">Exception</exception>
      * <exception cref="FaultException">FaultException</exception>
      * <exception cref="CommunicationException">CommunicationException</exception>
      * <exception cref="SocketException">SocketException</exception>
      */
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.FindServerObject(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StationConveyorSystemSetup[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorSystemSetup[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Check if the specified OID is referenced by this object or contained by any of the child objects
      * </summary>
      * \endif
      * <remarks>May 12, 2023</remarks>
      * <param name="nOid">Integer with OID to check</param>
      * <exception cref="Exception">Exception</exception>
      * <exception cref="FaultException">FaultException</exception>
      * <exception cref="CommunicationException">CommunicationException</exception>
      * <exception cref="SocketException">SocketException</exception>
      * <returns>true if OID is referenced</returns>
      */
        public override bool IsReferencedInHierarchy(int nOid)
        {
            var bRet = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystemSetup[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                bRet = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
            finally
            {
                Logger.DoLog("StationConveyorSystemSetup[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, OID);
            }
            return bRet;
        }

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the undo operation is handled here.
            var undoProperty = operation[0];

            var nPropertyId = undoProperty.Id;

            var item = undoProperty.Value;

            switch (nPropertyId)
            {
                case PropertyId.StationConveyorSystemSetup_ConveyorClearanceUnderBoard:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId + "] Value ] [" + _fieldConveyorClearanceUnderBoard + "] Orig Value = [" + item + "].", "Undo");
                    // The current value is saved into item before the field takes the recorded
                    // value, so item ends up holding the value that was just replaced.
                    var ConveyorClearanceUnderBoard = _fieldConveyorClearanceUnderBoard;
                    // The field is written directly, without any server call. The undo changes
                    // only the local copy.
                    _fieldConveyorClearanceUnderBoard = (double) item;
                    item = ConveyorClearanceUnderBoard;
                    break;
                case PropertyId.StationConveyorSystemSetup_PlacementMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId + "] Value ] [" + _fieldPlacementMode + "] Orig Value = [" + item + "].", "Undo");
                    var PlacementMode = _fieldPlacementMode;
                    _fieldPlacementMode = (StationPlacementMode) item;
                    item = PlacementMode;
                    break;
                default:
                    // Properties this class does not know are handed to the custom undo hook.
                    item = OnCustomUndo(nPropertyId, item);
                    break;
            }
            undoProperty.Value = item;
        }

        /**
          * \if UNRESTRICTED
          * <summary>
          * Recursive find the Object object with the specified OID
          * </summary>
          * \endif
          * <remarks>May 12, 2023</remarks>
          * <returns>Found ProxyArch.Interfaces.IObject object</returns>
          */
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                //
                // Check if we ourself is the OID we are looking for
                //
                if (OID == nOid)
                {
                    return this;
                }

                IObject findObject = null;

                //
                // Lets check if we have a FixedRailPositions is the OID we are looking for
                //
                if (_fieldFixedRailPositions != null)
                {
                    // Send the call down to the member
                    findObject = ((InternalIObject) _fieldFixedRailPositions).InternalFindObject(nOid);

                    // Check if the find is successful the find object will no be null any more and we will jump out of the function here
                    if (findObject != null)
                    {
                        return findObject;
                    }

                    // lets just check ourself
                    if (((IObject) _fieldFixedRailPositions).OID == nOid)
                    {
                        return _fieldFixedRailPositions;
                    }
                }


                //
                // Have we not found the object yet lets ask the new Find functions to search for some named resources (findObject STILL == NULL)
                //
                findObject = OnInternalFindObject(nOid);

                return findObject;
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }

        /**
     * \if UNRESTRICTED
     * <summary>
     * Recursive find the Object object with the specified OID
     * </summary>
     * \endif
     * <remarks>May 12, 2023</remarks>
     * <returns>Found ProxyArch.Interfaces.IObject object</returns>
     */
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject findObject = null;

                //
                // Check if we ourself is the OID we are looking for
                //
                if (OID == nOid)
                {
                    return this;
                }

                //
                // Lets check if we have a FixedRailPositions that is the OID we are looking for
                //
                if (_fieldFixedRailPositions != null)
                {
                    // Send the call down to the member
                    findObject = ((InternalIObject) _fieldFixedRailPositions).InternalFindObjectDeep(nOid);

                    // Check if the find is successful the find object will no be null any more and we will jump out of the function here
                    if (findObject != null)
                    {
                        return findObject;
                    }

                    // lets just check ourself
                    if (((IObject) _fieldFixedRailPositions).OID == nOid)
                    {
                        return _fieldFixedRailPositions;
                    }
                }


                //
                // Have we not found the object yet lets ask the new Find functions to search for some named resources (findObject STILL == NULL)
                //
                findObject = OnInternalFindObjectDeep(nOid);

                return findObject;
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }

        /**
          * \if UNRESTRICTED
          * <summary>
          * Recursive find the Object object with the specified OID
          * </summary>
          * \endif
          * <remarks>May 12, 2023</remarks>
          * <returns>Found ProxyArch.Interfaces.IObject object</returns>
          */
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject findObject = null;

                //
                // Lets check if we have a FixedRailPositions that is the OID we are looking for
                //
                if (_fieldFixedRailPositions != null)
                {
                    // Send the call down to the member
                    findObject = ((InternalIObject) _fieldFixedRailPositions).InternalFindServerObject(nServerObjectId);

                    // Check if the find is successful the find object will no be null any more and we will jump out of the function here
                    if (findObject != null)
                    {
                        return findObject;
                    }
                }


                //
                // Have we not found the object yet lets ask the new Find functions to search for some named resources (findObject STILL == NULL)
                //
                findObject = OnInternalFindServerObject(nServerObjectId);

                return findObject;
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }

        /**
    * \if UNRESTRICTED
    * <summary>
    * Recursive get all child serverObjects
    * </summary>
    * \endif
    * <remarks>May 12, 2023</remarks>
    * <param name="bOnlyIncludeLoaded">Only go into object that are loaded</param>
    * <param name="nHierarchyLevel">The current tree hierarchy level</param>
    * <param name="dictServerObjects">Dictionary to be filled with ProxyArch.BaseClasses.ServerObjectBase objects</param>
    */
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once for this object before descending into its children.
                nHierarchyLevel++;

                //
                // Lets go down in hierarchy if the object are loaded
                //
                if (_fieldFixedRailPositions != null && !((IObject) _fieldFixedRailPositions).IsResourceObject)
                {
                    ((InternalIObject) _fieldFixedRailPositions).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                //
                // Let's give custom code a chance to do something
                //      
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }

        /**
      * \if UNRESTRICTED
      * <summary>
      * Recursive get all child objects including the proxy objects itself
      * </summary>
      * \endif
      * <remarks>May 12, 2023</remarks>
      * <param name="childObjects">Object list to be filled with child objects</param>
      */
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // The object adds itself before its children, so the list is in parent-first
                // order.
                childObjects.Add(this);

                //
                // Lets go down in hierarchy if the object are loaded
                //
                if (_fieldFixedRailPositions != null && !((IObject) _fieldFixedRailPositions).IsResourceObject && !((IObject) _fieldFixedRailPositions).IsNamedObject)
                {
                    ((InternalIObject) _fieldFixedRailPositions).InternalGetChildSubObjects(childObjects);
                }


                //
                // Let's give custom code a chance to do something
                //      
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }

        /**
          * \if UNRESTRICTED
          * <summary>
          * Recursive check if the specified OID is used for some of the child objects
          * </summary>
          * \endif
          * <remarks>May 12, 2023</remarks>
          * <returns>true if OID was found</returns>
          */
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldFixedRailPositions != null)
                {
                    // The collection's contents are checked first, then the collection's own OID,
                    // and only then the custom hook.
                    if (((InternalIObject) _fieldFixedRailPositions).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject) _fieldFixedRailPositions).OID == nOid) return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("StationConveyorSystemSetup.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exp);
                throw;
            }
        }
        #endregion

    }
}
