namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
  {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
    using DataObjs = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    /// <summary>
    /// This class encapsulates the FiducialList Proxy.
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class FiducialList : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
      #region Fields

      /// <summary>
      /// Holds the FiducialPlacement children keyed by name. It stays null until a constructor or
      /// the first LoadData creates it, so every search method checks it for null first.
      /// </summary>
      private DictionaryProxy<string, FiducialPlacement> _fieldFiducialPlacements;
      /// <summary>
      /// The three weights start at 50, matching the DefaultValue(50) and RangeValue(0, 100)
      /// attributes on the properties. LoadData overwrites them with the server's values.
      /// </summary>
      private double _fieldAlignWeight = 50d;
      private double _fieldAlignWeightX = 50d;
      private double _fieldAlignWeightY = 50d;

      #endregion

      #region Construction

      /// <summary>
      /// Creates the object on the server with optional initial weights. A null argument leaves
      /// that weight unset in the data object, so the server's value applies. This overload takes
      /// no session, so SessionInstance comes from whatever the base constructor sets up.
      /// </summary>
      [Obsolete ("This constructor only works when connecting to one SPI adapter. " +
                       "Please use FiducialList(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
      public FiducialList (double? dAlignWeight, double? dAlignWeightX, double? dAlignWeightY)
      {
        #region Code
        // Same order as every retry loop in this class: check the service is alive, call the
        // channel, mark the service alive, then break.
        if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting FiducialList(dAlignWeight,dAlignWeightX,dAlignWeightY)");
        }

        using (TransactionScope trxScope = new TransactionScope (SessionInstance)) {
          // To make sure we don't overflow the number of retries.
          for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;) {
            try {
              #region Check if we are offline or just starting.
              // ForceCheckAlive receives the attempt counter by reference. The for loop has no
              // increment, so only the helpers can advance the counter. If they never raise it, an
              // offline server keeps the loop running.
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                // We might have been offline, let's check to see if the server is alive before transacting the
                // request.
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

                // Skips the server call for this pass and re-tests IsServiceAlive at the top of
                // the loop.
                continue;
              }
              #endregion

              // A fresh contract object is built on every pass, so a retry never resends values
              // from an earlier failed attempt.
              var dataFiducialList = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialList();
              if (dAlignWeight != null) {
                dataFiducialList.AlignWeight = (double)dAlignWeight;
              }
              if (dAlignWeightX != null) {
                dataFiducialList.AlignWeightX = (double)dAlignWeightX;
              }
              if (dAlignWeightY != null) {
                dataFiducialList.AlignWeightY = (double)dAlignWeightY;
              }
              // LoadData receives the server's reply, which carries the OID the server assigned.
              LoadData(GetChannel().CreateWithInitialData(dataFiducialList));

              // This is only reached after the server answered, so the flag marks the connection
              // as known to work.
              SessionInstance.IsServiceAlive = true;
              break;
            }
            #region Exception Handling

            catch (System.ServiceModel.CommunicationException cex) {
              // The NetNamedPipeBinding channel times out in 15s.
              ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, cex, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException sex) {
              // The NetTcpBinding channel times out in 3s.
              ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, sex, SessionInstance);
            }
            catch (System.Exception ex) {
              // Any exception that is not a communication or socket error is logged and rethrown
              // straight away, with no retry. The transaction scope is then disposed without
              // Commit.
              Logger.DoLog("FiducialList(" +
                          "double? dAlignWeight," +
                          "double? dAlignWeightX," +
                          "double? dAlignWeightY" +
                          "): Got exception!", Logger.LogLevel.Error, ex);

              // If the retry counter runs out, the loop simply ends and Commit still runs, even
              // though nothing was created on the server.
              throw;
            }
            #endregion
          }
          // Commit is reached both after success and after the retries run out. It is skipped only
          // when an exception escapes the loop.
          trxScope.Commit();
        }
        #endregion
      }

      /// <summary>
      /// Same as the session-less overload, but it binds to the given session, which lets several
      /// adapters be used side by side. Null weights are left at the server default.
      /// </summary>
      public FiducialList (double? dAlignWeight, double? dAlignWeightX, double? dAlignWeightY, Session session)
        : base (session)
      {
        #region Code
        // The log text is the same as in the session-less overload, so the log does not show which
        // overload ran.
        if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting FiducialList(dAlignWeight,dAlignWeightX,dAlignWeightY)");
        }

        // Opens a transaction on the given session. It is committed only if the loop exits without
        // an exception escaping.
        using (TransactionScope trxScope = new TransactionScope (SessionInstance)) {
          // To make sure we don't overflow the number of retries.
          for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;) {
            try {
              #region Check if we are offline or just starting.
              // The offline check runs before each attempt. The helper decides whether this pass
              // counts as a retry.
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                // We might have been offline, let's check to see if the server is alive before transacting the
                // request.
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

                continue;
              }
              #endregion

              // The weights are copied onto a new data object for each attempt, so a retry never
              // sends a value left over from an earlier pass.
              var dataFiducialList = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialList();
              if (dAlignWeight != null) {
                dataFiducialList.AlignWeight = (double)dAlignWeight;
              }
              if (dAlignWeightX != null) {
                dataFiducialList.AlignWeightX = (double)dAlignWeightX;
              }
              if (dAlignWeightY != null) {
                dataFiducialList.AlignWeightY = (double)dAlignWeightY;
              }
              // The server creates the object with these weights, and LoadData copies the server's
              // reply, including the new OID, into this proxy.
              LoadData(GetChannel().CreateWithInitialData(dataFiducialList));

              // The server call succeeded, so the session is marked alive before leaving the loop.
              SessionInstance.IsServiceAlive = true;
              break;
            }
            #region Exception Handling

            catch (System.ServiceModel.CommunicationException cex) {
              // The NetNamedPipeBinding channel times out in 15s.
              ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, cex, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException sex) {
              // The NetTcpBinding channel times out in 3s.
              ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, sex, SessionInstance);
            }
            catch (System.Exception ex) {
              // Errors other than communication or socket errors are logged here and rethrown
              // without a retry.
              Logger.DoLog("FiducialList(" +
                          "double? dAlignWeight," +
                          "double? dAlignWeightX," +
                          "double? dAlignWeightY, " +
                          "ProxyArch.Session session" +
                          "): Got exception!", Logger.LogLevel.Error, ex);

              // Rethrowing skips Commit, so the transaction scope is disposed without committing.
              throw;
            }
            #endregion
          }
          // This runs after success and also after the retry limit is exhausted without success.
          trxScope.Commit();
        }
        #endregion
      }

      /// <summary>
      /// Runs after binary deserialization. The object is rebound to the deserialization session
      /// before it goes into that session's cache, so the cache entry points at the new session.
      /// </summary>
      void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
      {
        #region Code
        // The session must be set first because _session, OID and the cache below all depend on
        // it.
        SetSessionInstance(Session.InitializingSessionForDeserialization);

        // Add this object to the object cache with the new session
        if (_session != null && IsResourceObject) {
          // Only resource objects are cached as static non-server objects. Other objects are
          // reached through their parent.
          _session.ObjectCache.AddStaticNonServer(OID, this);
        }

        // Parent links are rebuilt last, once the object is registered.
        SetParentsAfterDeserialization();
        #endregion
      }
      /// <summary>
      /// Creates a new object on the server with default data. Unlike the overloads that take
      /// weights, this one uses no transaction scope.
      /// </summary>
      [Obsolete ("This constructor only works when connecting to one SPI adapter. " +
                       "Please use FiducialList(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
      public FiducialList()
      {
        #region Code
        // The log text is shared with FiducialList(Session), so the log cannot tell the two apart.
        if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting FiducialList()");
        }

        // To make sure we don't overflow the number of retries.
        for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;) {
          // The retry loop runs without a transaction scope, so nothing is committed or rolled
          // back around the create.
          try {
            #region Check if we are offline or just starting.
            // While the session is initializing, the server call is made even if the service is
            // not yet marked alive.
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
              // We might have been offline, let's check to see if the server is alive before transacting the
              // request.
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

              // Goes back to the loop condition. The helper may have advanced the attempt counter.
              continue;
            }
            #endregion

            // Get the Initial Data and Load
            LoadData(GetChannel().Create());

            // This is reached only after Create returned and LoadData finished.
            SessionInstance.IsServiceAlive = true;
            // One successful create ends the loop. Without this break, the loop would create the
            // object again.
            break;
          }
          #region Exception Handling

          catch (System.ServiceModel.CommunicationException cex) {
            // The NetNamedPipeBinding channel times out in 15s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, cex, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException sex) {
            // The NetTcpBinding channel times out in 3s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, sex, SessionInstance);
          }
          catch (System.Exception ex) {
            // Unexpected errors are not retried. They are logged and then passed up to the caller.
            Logger.DoLog("FiducialList(): " +
                        "Got exception!", Logger.LogLevel.Error, ex);
            // The exception reaches the caller, and the object is left without server data.
            throw;
          }
          #endregion
        }
        #endregion
      }
      /// <summary>
      /// The same create-with-defaults flow as the parameterless constructor, but bound to a
      /// caller-supplied session.
      /// </summary>
      public FiducialList(Session session)
        : base(session)
      {
        #region Code
        // The log text is the same as for the parameterless constructor.
        if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting FiducialList()");
        }

        // To make sure we don't overflow the number of retries.
        for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;) {
          // There is no transaction scope here either, which matches the parameterless
          // constructor.
          try {
            #region Check if we are offline or just starting.
            // The liveness check is skipped during initialization, so the startup create goes
            // straight to the server.
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
              // We might have been offline, let's check to see if the server is alive before transacting the
              // request.
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

              // The server call is skipped for this pass. The loop condition then decides whether
              // another attempt is allowed.
              continue;
            }
            #endregion

            // Get the Initial Data and Load
            LoadData(GetChannel().Create());

            // The server replied, so the session is marked alive again.
            SessionInstance.IsServiceAlive = true;
            // Exits after one successful create, so the server object is not created twice.
            break;
          }
          #region Exception Handling

          catch (System.ServiceModel.CommunicationException cex) {
            // The NetNamedPipeBinding channel times out in 15s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, cex, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException sex) {
            // The NetTcpBinding channel times out in 3s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, sex, SessionInstance);
          }
          catch (System.Exception ex) {
            // The log names the session overload so it can be told apart from the parameterless
            // constructor.
            Logger.DoLog("FiducialList(ProxyArch.Session session): " +
                        "Got exception!", Logger.LogLevel.Error, ex);
            // Rethrows after logging. Only communication and socket errors are retried.
            throw;
          }
          #endregion
        }
        #endregion
      }

      // This constructor is used internally to create the .NET client side representative object
      // based on the data coming from the server.
      internal FiducialList(DataObjs.FiducialList data, IObject parent, Session session) : base(session)
      {
        #region Code
        // The true flag is passed only by this overload. Every other constructor passes false.
        SetParent(parent, true);
        // Data is loaded before the object is registered in the parent's sub-object cache, so the
        // cache entry already has its OID.
        LoadData(data);
        // The parent is registered after the load, so lookups through the parent find a loaded
        // object.
        AddToServerObjectSubObjectCache(parent);
        #endregion
      }

      /// <summary>
      /// Like the overload above, but it records which association of the parent holds this object.
      /// OnUpdatedAssociation later sends that association id to the server.
      /// </summary>
      internal FiducialList(DataObjs.FiducialList data, IObject parent, AssociationId aid, Session session)
        : base(session)
      {
        #region Code
        // The parent is set with false here, unlike the true in the two-argument data constructor.
        SetParent(parent, false);
        // Loads the server data first, then stores the association id.
        LoadData(data);
        // Kept so OnUpdatedAssociation can send it as an int to AssociationChanged_Int.
        _aid = aid;
        // Registration comes last, after both the data and the association id are set.
        AddToServerObjectSubObjectCache(parent);
        #endregion
      }

      // This constructor is used  when objects are created via Create* methods on the server
      internal FiducialList(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
        : base (session, notificationCreate)
      {
        #region Code
        // Used when the server announces a new sub-object. The base constructor receives the
        // notification, and here the parent is linked before any update packets are applied.
        SetParent(parent, false);
        // The type is set before ProcessUpdateNotification runs, so the packets are handled for a
        // FiducialList.
        UpdateObjectType(ObjectType.FiducialList);

        // Process initial data (if any) via the Notification Update object contained in the create object...
        if (notificationCreate.NotificationUpdate != null) {
          // Initial values come as an update packet inside the create notification. Without this
          // call, the weights would stay at 50 until the next update arrives.
          ProcessUpdateNotification(notificationCreate.NotificationUpdate);
        }

        // The list of flags describes the dictionary's value part. The single false says the
        // values are not named objects.
        var spFiducialPlacements = new System.Collections.Generic.List<bool> ();
        spFiducialPlacements.Add (false);  // isNamedObject = false
        // Built here rather than in LoadData, because LoadData is never called on this path.
        _fieldFiducialPlacements = new DictionaryProxy<string, FiducialPlacement> (SessionInstance, this, AssociationId.FiducialList_m_spFiducialPlacements,
          false, spFiducialPlacements);
        // The handlers forward client-side dictionary edits to the server. Each one runs in its
        // own transaction.
        _fieldFiducialPlacements.DictionaryAdding += OnFiducialPlacementsAdding;
        _fieldFiducialPlacements.DictionaryRemoving += OnFiducialPlacementsRemoving;
        _fieldFiducialPlacements.DictionaryClearing += OnFiducialPlacementsClearing;
        // Marked loaded so the object is not treated as needing its data fetched.
        IsLoaded = true;

        // Registered with the parent after the dictionary exists, so lookups through the parent
        // can descend into it.
        AddToServerObjectSubObjectCache(parent);
        #endregion
      }

      /// <summary>
      /// Creates an empty placeholder under a parent association. No server data is loaded, so the
      /// weights keep their defaults of 50.
      /// </summary>
      internal FiducialList(IObject parent, AssociationId aid, Session session) : base(session)
      {
        #region Code
        // Links to the parent without the flag that the two-argument data constructor passes.
        SetParent(parent, false);
        // No data is loaded on this path, so the type is set directly here.
        UpdateObjectType(ObjectType.FiducialList);


        // One entry per generic part. The false marks the values as not named objects.
        var spFiducialPlacements = new System.Collections.Generic.List<bool> ();
        spFiducialPlacements.Add (false);  // isNamedObject = false
        // The association id ties this dictionary to its slot in the parent.
        _fieldFiducialPlacements = new DictionaryProxy<string, FiducialPlacement> (SessionInstance, this, AssociationId.FiducialList_m_spFiducialPlacements,
          false, spFiducialPlacements);
        // Hooked the same way as the notification constructor, so edits are sent to the server.
        _fieldFiducialPlacements.DictionaryAdding += OnFiducialPlacementsAdding;
        _fieldFiducialPlacements.DictionaryRemoving += OnFiducialPlacementsRemoving;
        _fieldFiducialPlacements.DictionaryClearing += OnFiducialPlacementsClearing;
        // Stored so OnUpdatedAssociation can report which association holds this object.
        _aid = aid;
        // Marked loaded even though no data was loaded, because it starts out empty.
        IsLoaded = true;

        // The parent cache entry is added last, once the object has been fully built.
        AddToServerObjectSubObjectCache(parent);
        #endregion
      }

      /// <summary>
      /// A base-typed entry point. Data of any other type is silently ignored.
      /// </summary>
      internal override void LoadDataFromBase(DataArch.BaseClasses.ObjectBase data)
      {
        #region Code
        // A non-null result means the base data really is a FiducialList and can be loaded.
        var dataType = data as DataObjs.FiducialList;
        if (dataType != null) {
          // Data of any other type falls through, so nothing is loaded and no error is raised.
          LoadData(dataType);
        }
        #endregion
      }


      /// <summary>
      /// Copies server data into this proxy and reconciles the placement dictionary. Everything
      /// runs under LockObject so that concurrent loads cannot interleave.
      /// </summary>
      internal void LoadData(DataObjs.FiducialList data)
      {
#region Code
        // The lock covers the whole load, including the loaded check, so two loads cannot run over
        // each other.
        lock (LockObject) {
          // When the object doesn't exist or is null we don't want to load its data (actually
          // it shouldn't happen) if it does in fact happens we just continue the execution
          // without throwing any exceptions since it could have horrible effects on the GuiAdapter
          if (IsLoaded && IsResourceObject) { return; }

          // data must not be null here. A null argument would throw at this line, inside the lock.
          Logger.DoLog("Loading FiducialList with OID: {0}", new object[] {data.OID});

          // Prevent a reload call
          IsLoaded = false;

          #region Transaction Handling

          // A negative OID is a temporary id. It is replaced with the server id from MapOids when
          // a mapping exists, and otherwise kept as is.
          if (data.OID < 0)
          {
            // We only need to take care of mapping session oids if the proxy's oid is still invalid. This simply
            // means that the Create response of a CreateData call is being handled.

            if (SessionInstance.MapOids.ContainsKey(data.OID) == true) {
              // Mapped (temp) oids only apply locally, but have to be mapped in
              // order for loading data from response because they are already mapped
              // on the server side.

              data.OID = SessionInstance.MapOids[data.OID];
            }
          }
          #endregion

          // Set the internal members
          SetOid(data.OID);
          // The weights are overwritten without a version check, unlike in
          // ProcessUpdateNotification.
          _fieldAlignWeight = data.AlignWeight;
          // Whatever value the server sends is taken as is. Nothing here clamps it to the 0 to 100
          // range.
          _fieldAlignWeightX = data.AlignWeightX;
          // The Y weight is replaced together with the other two, so all three always come from
          // the same server reply.
          _fieldAlignWeightY = data.AlignWeightY;
          // The cache entry uses the OID set just above, so it runs after SetOid.
          SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

          // Invoke the base method to handle the base object's data
          base.LoadData(data);

          // The first load builds the dictionary. Later loads take the else branch and merge into
          // the existing entries instead.
          if (_fieldFiducialPlacements == null) {
            // One entry per generic part. The false marks the values as not named objects.
            var spFiducialPlacements = new System.Collections.Generic.List<bool> ();
            // The false here marks the dictionary values as unnamed.
            spFiducialPlacements.Add (false);  // isNamedObject = false
            // Resource objects get a dictionary with no association id and no change handlers, so
            // edits to it are never sent to the server.
            if (IsResourceObject) {
              // This is the resource-object form, which has no server-side hooks.
              _fieldFiducialPlacements = new DictionaryProxy<string, FiducialPlacement>(SessionInstance, this, false,
                spFiducialPlacements);
            } else {
              // Only non-resource objects forward adds, removes and clears to the server.
              _fieldFiducialPlacements = new DictionaryProxy<string, FiducialPlacement>(SessionInstance, this,
                AssociationId.FiducialList_m_spFiducialPlacements, false, spFiducialPlacements);
              // The handlers are attached only after the dictionary is built, and the loop below
              // uses AddInternal. Filling the dictionary from server data therefore does not echo
              // back to the server.
              _fieldFiducialPlacements.DictionaryAdding += OnFiducialPlacementsAdding;
              // Removals made through the public API call FiducialPlacementsRemove on the server.
              _fieldFiducialPlacements.DictionaryRemoving += OnFiducialPlacementsRemoving;
              // A public Clear becomes a FiducialPlacementsClear call on the server.
              _fieldFiducialPlacements.DictionaryClearing += OnFiducialPlacementsClearing;
            }

            // A null collection from the server leaves the new dictionary empty.
            if (data.FiducialPlacements != null) {
              // Each server entry is resolved to a proxy. GetOrCreateNonserver reuses an existing
              // instance where one is known.
              foreach (System.Collections.Generic.KeyValuePair<string, DataObjs.FiducialPlacement> kvp in data.FiducialPlacements) {
                // Server keys are used unchanged as dictionary keys.
                string keyKey = kvp.Key;
                // The key is not transformed, so actualKey is always the same as the server key.
                string actualKey = keyKey;
                // The server's data object for this entry.
                DataObjs.FiducialPlacement value = kvp.Value;
                // Looks up or builds the proxy for this entry, owned by the dictionary under the
                // placements association.
                var newValue = ObjectInstanceHelper.GetOrCreateNonserver<DataObjs.FiducialPlacement,
                    FiducialPlacement> 
                    (SessionInstance, value, _fieldFiducialPlacements, AssociationId.FiducialList_m_spFiducialPlacements, false);
                // AddInternal is used so that loading does not raise DictionaryAdding, which would
                // send the entry back to the server.
                _fieldFiducialPlacements.AddInternal (actualKey, newValue);
              }
            }
          } 
          else 
          {
            // On a reload, the server's map is merged into the existing dictionary. A null map
            // clears it instead.
            if (data.FiducialPlacements != null) {
              // Filled by the helper below. It is used to decide whether an existing key is
              // replaced.
              System.Collections.Generic.Dictionary<string, DataObjs.FiducialPlacement> currentKeys;
              // oldElements holds the local entries that are to be removed, computed from the
              // local dictionary and the server's map.
              var oldElements = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(_fieldFiducialPlacements, data.FiducialPlacements, out currentKeys);
              // Each server entry is either added, replaced or skipped, depending on the key
              // checks below.
              foreach (System.Collections.Generic.KeyValuePair<string, DataObjs.FiducialPlacement> kvp in data.FiducialPlacements) { 
                // The incoming key.
                string keyKey = kvp.Key;
                // Server keys are used as is.
                string key = keyKey;
                // The incoming server data for this key.
                DataObjs.FiducialPlacement value = kvp.Value;
                // The proxy for this entry is resolved before the key checks, whichever branch is
                // taken afterwards.
                var tmpValue = ObjectInstanceHelper.GetOrCreateNonserver<DataObjs.FiducialPlacement, 
                    FiducialPlacement> (SessionInstance, value, _fieldFiducialPlacements, AssociationId.FiducialList_m_spFiducialPlacements, false);

                // avoid adding objects  with the same key
                if (!_fieldFiducialPlacements.ContainsKey (key)) {
                  // New keys are added without notifying the server.
                  _fieldFiducialPlacements.AddInternal (key, tmpValue);
                } else {
                  // check if it was the dirty object with the same key and the updated has been retrieved
                  if (currentKeys.ContainsKey (key)) {
                    // An existing key that also appears in currentKeys is replaced by removing it
                    // and adding the new proxy. Both steps are internal, so nothing is sent to the
                    // server.
                    _fieldFiducialPlacements.RemoveInternal (key);
                    // Re-added with the proxy resolved from the server data.
                    _fieldFiducialPlacements.AddInternal (key, tmpValue);
                  }
                  // the case when the dirty object has got a new key 
                  else if (_fieldFiducialPlacements.ContainsKey (key)) {
                    // The key is already present but not in currentKeys, so the local entry is
                    // kept and the server entry is skipped.
                    continue;
                  }
                }
              }
              // remove old elements
              foreach (System.Collections.Generic.KeyValuePair<string, FiducialPlacement> keyValuePair in oldElements) {
                // Entries in oldElements are removed with RemoveInternal, so the server is not
                // notified.
                _fieldFiducialPlacements.RemoveInternal (keyValuePair.Key);
              }
              // remove the parents of old elements
              foreach (System.Collections.Generic.KeyValuePair<string, FiducialPlacement> keyValuePair in oldElements) {
                // Each removed value that is not null is re-parented to this dictionary and
                // re-registered, after all removals have finished.
                if (keyValuePair.Value != null) {
                  // The parent is set with false, as in most constructors.
                  keyValuePair.Value.SetParent (_fieldFiducialPlacements, false);
                  // Re-registered in the dictionary's sub-object cache.
                  keyValuePair.Value.AddToServerObjectSubObjectCache (_fieldFiducialPlacements);
                }
              }
            }
            else {
              // A null map from the server empties the local dictionary without notifying the
              // server.
              _fieldFiducialPlacements.ClearInternal();
            }
          }

          // Resource objects are also kept in the static cache under their final OID.
          if (IsResourceObject) {
            // Uses the OID that was resolved earlier in this load.
            SessionInstance.ObjectCache.AddStaticNonServer (OID, this);
          }

          // Set on every load, after the base data has been applied.
          UpdateObjectType(ObjectType.FiducialList);

          // The hook runs before IsLoaded becomes true again, so it sees the object as still
          // loading.
          OnLoadDataComplete(data);

          // Loaded
          IsLoaded = true;
        }
#endregion
      }
      #endregion

      #region Instance Methods

      /// <summary>
      /// Fetches this object's current data from the server and loads it. For loaded resource
      /// objects, LoadData returns early without applying anything.
      /// </summary>
      public override void Reload()
      {
        #region Code
        // The same retry pattern as the constructors, but with no transaction scope.
        if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting FiducialList.Reload()");
        }

        // To make sure we don't overflow the number of retries.
        for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;) {
          // Each attempt re-reads the object by OID, parent id and server object id.
          try {
            #region Check if we are offline or just starting.
            // During initialization, the server is called even if the service is not marked alive.
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
              // We might have been offline, let's check to see if the server is alive before transacting the
              // request.
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

              // Moves on to the next attempt without calling Reload on the server.
              continue;
            }
            #endregion

            // Filled by the server call below.
            DataObjs.FiducialList data;

            // The object is identified by three ids. All three must be valid for the server to
            // find it.
            data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);

            // LoadData merges the reply, including the placement dictionary.
            LoadData(data);

            // The server answered, so the session is marked alive.
            SessionInstance.IsServiceAlive = true;
            // Stops after one successful reload.
            break;
          }
          #region Exception Handling

          catch (System.ServiceModel.CommunicationException cex) {
            // The NetNamedPipeBinding channel times out in 15s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, cex, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException sex) {
            // The NetTcpBinding channel times out in 3s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, sex, SessionInstance);
          }
          catch (System.Exception ex) {
            // Unexpected errors are logged and rethrown without a retry.
            Logger.DoLog("FiducialList.Reload(): " +
                        "Got exception!", Logger.LogLevel.Error, ex);

            // The caller receives the exception. The object keeps the data it had before.
            throw;
          }
          #endregion
        }
        #endregion
      }

      #region Map Helpers

      /// <summary>
      /// Forwards a client-side add to the server. The return value is always -1, because the
      /// server call's result is not read.
      /// </summary>
      private int OnFiducialPlacementsAdding(object sender, DictionaryChangeArgs args)
      {
        #region Code
        // This value is never changed and is returned as is.
        int oid = -1;

        // The add runs in its own transaction, which commits only if the server call does not
        // throw.
        using(TransactionScope trxScope = new TransactionScope(SessionInstance))
        {
          // Checks the value's session before the server call, so a value from another session is
          // checked first.
          ValidateObjectSessionInstances(args.Value);

          // The cast assumes args.Value is a FiducialPlacement. Any other type throws
          // InvalidCastException before the server is called.
          this.GetChannel().FiducialPlacementsAdd (OID, ParentId, ServerObjectId,
            (string)(args.Key), (int?)(((FiducialPlacement)args.Value).OID));

          // Reached only if the server call succeeded.
          trxScope.Commit();
        }

        // Always -1.
        return oid;
        #endregion
      }

      /// <summary>
      /// Forwards a removal by key to the server. There is no retry loop, so communication errors
      /// reach the caller.
      /// </summary>
      private int OnFiducialPlacementsRemoving(object sender, DictionaryChangeArgs args)
      {
        #region Code
        // Never changed, so the method always returns -1.
        int oid = -1;

        // A separate transaction for each removal.
        using(TransactionScope trxScope = new TransactionScope(SessionInstance))
        {
          // Only the key is sent, because the server identifies the entry by its key.
          this.GetChannel().FiducialPlacementsRemove (OID, ParentId, ServerObjectId,
            (string)(args.Key));

          // Skipped if the server call throws.
          trxScope.Commit();
        }

        // Always -1.
        return oid;
        #endregion
      }

      /// <summary>
      /// Forwards a clear to the server as a single call, not as one removal per entry.
      /// </summary>
      private int OnFiducialPlacementsClearing(object sender, DictionaryChangeArgs args)
      {
        #region Code
        // Never changed, so the method always returns -1.
        int oid = -1;

        // The clear has its own transaction.
        using(TransactionScope trxScope = new TransactionScope(SessionInstance))
        {
          // The list is identified by its three ids.
          this.GetChannel().FiducialPlacementsClear (OID, ParentId, ServerObjectId);

          // Commits only if the clear succeeded on the server.
          trxScope.Commit();
        }

        // Always -1.
        return oid;
        #endregion
      }

      #endregion
      #endregion
      #region Accessor Methods

      #region Properties-related

      /// <summary>
      /// This object property links to the FiducialPlacementCollection, which lists locations of 
      /// board, panel, local, screen fiducials and inkspots in the context of a FiducialList.
      /// </summary>
      [Model(true)]
      [PropertyStereoType(PropertyType.Collection)]
      [TypeConverterAttribute (typeof(System.ComponentModel.ExpandableObjectConverter))]
      [CollectionType ("string", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
      [CollectionType("FiducialPlacement", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
      [ProxyArch.Attributes.Documentation("This object property links to the FiducialPlacementCollection, " + 
        "which lists locations of board, panel, local, screen fiducials and inkspots " + 
        "in the context of a FiducialList.")]
      public DictionaryProxy<string, FiducialPlacement> FiducialPlacements
      {
        #region Code
        // May be null if the object was built through a path that has not yet created the
        // dictionary.
        get { return _fieldFiducialPlacements; }
        #endregion
      }
      /// <summary>
      /// To be hidden.  Sometimes a board and its corresponding screen image do not align exactly because 
      /// they are not the exact same dimensions, a result of screen stretch or low quality boards.  
      /// AlignWeight helps align normal-sized board and screen images in 2 fiducial mode by working with corresponding board/screen fiducial locations where the best alignment occurs.Note: Two fiducial mode refers to the process during which a printer's vision system examines 2 board fiducials in conjunction with their 2 corresponding screen fiducials.  Set alignment weighting at 100% where the best alignment occurs at fiducial 1.  Set alignment weighting at 0% where the best alignment occurs at fiducial 2.  Use in between percentages when best alignment occurs between the fiducials.
      /// </summary>
      [Model(true)]
      [RangeValue (0, 100)]
      [DefaultValue (50)]
      [PropertyStereoType(PropertyType.Primitive)]
      [ProxyArch.Attributes.Documentation("To be hidden.  Sometimes a board and its corresponding " + 
        "screen image do not align exactly because they are not the exact same dimensions, " + 
        "a result of screen stretch or low quality boards.  AlignWeight helps align normal-sized " + 
        "board and screen images in 2 fiducial mode by working with corresponding board/screen " + 
        "fiducial locations where the best alignment occurs." + 
        "Note: Two fiducial mode refers to the process during which a printer's vision system " +
        "examines 2 board fiducials in conjunction with their 2 corresponding screen fiducials. " +
        "Set alignment weighting at 100% where the best alignment occurs at fiducial 1.  " +
        "Set alignment weighting at 0% where the best alignment occurs at fiducial 2.  " +
        "Use in between percentages when best alignment occurs between the fiducials.")]
      public double AlignWeight
      {
        #region Code
        // Returns the cached value without contacting the server.
        get
        {
          // This value was set by LoadData, a setter, a notification or an undo.
          return _fieldAlignWeight;
        }
  
        // Sends the new weight to the server, records the old value for rollback, then updates the
        // local field. The local value changes only if the server call returned.
        set
        {
          // Equal values return early, with no server call and no rollback entry. Equals treats
          // NaN as equal to NaN, so setting NaN twice also returns early.
          if (_fieldAlignWeight.Equals(value)) { return; }
          // Obtain a transaction scope in the event that communication has been lost.
          using(TransactionScope trxScope = new TransactionScope(SessionInstance))
          {
            // To make sure we don't overflow the number of retries.
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
            {
              // Retry loop for the set.
              try
              {
                #region Check if we are offline or just starting.
                // Initialization skips the liveness check.
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                  // We might have been offline, let's check to see if the server is alive before transacting the
                  // request.
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

                  // The set is skipped for this pass. The counter is moved on by the helper, not
                  // by the loop.
                  continue;
                }
                #endregion

                // The server gets the value first. The RangeValue attribute is metadata only and
                // is not enforced here.
                this.GetChannel().set_AlignWeight(this.OID, this.ParentId, this.ServerObjectId, value);
  
                #region Update Rollback
                // The old value is recorded only after the server accepted the new one, so a
                // failed set leaves no undo entry.
                RollbackManager.Set(_fieldAlignWeight, PropertyId.FiducialList_AlignWeight, this);
                #endregion

                // The local field changes last. If the retries run out, it keeps its old value
                // while the transaction still commits.
                this._fieldAlignWeight = value;
                // The server accepted the change.
                SessionInstance.IsServiceAlive = true;
                // Leaves the loop after the first success.
                break;
              }
              #region Exception Handling

              catch (System.ServiceModel.CommunicationException cex) {
                // The NetNamedPipeBinding channel times out in 15s.
              ReliableChannelHelper.HandleCommunicationError (ref nRetryAttempt, cex, SessionInstance);
              }
              catch (System.Net.Sockets.SocketException sex) {
                // The NetTcpBinding channel times out in 3s.
              ReliableChannelHelper.HandleCommunicationError (ref nRetryAttempt, sex, SessionInstance);
              } catch(System.Exception ex)
              {
                // Unexpected errors are logged and rethrown. The field and rollback state stay
                // untouched.
                Logger.DoLog("FiducialList:" +
                            "double AlignWeight: " +
                            "Got exception!", Logger.LogLevel.Error, ex);  
                // Rethrowing skips Commit.
                throw;
              }
              #endregion
            }
            // Also reached when the retries are exhausted, in which case nothing was changed.
            trxScope.Commit();
          }
        }
        #endregion
      }

      /// <summary>
      /// Sometimes a board and its corresponding screen image do not align exactly because they 
      /// are not the exact same dimensions, a result of screen stretch or low quality boards.  
      /// AlignWeightX helps align large board and screen images along the board's x axis in 3 fiducial 
      /// mode by working with corresponding board/screen locations where the best alignment occurs.Note: In 3 fiducial mode, the printer vision system examines 3 board fiducials in conjunction with their 3 corresponding screen fiducials.  0%X 0%Y indicates best alignment occurs at the board's bottom left corner.   50%X 50%Y indicates best alignment occurs at the center of the board.
      /// </summary>
      [Model(true)]
      [RangeValue (0, 100)]
      [DefaultValue (50)]
      [PropertyStereoType(PropertyType.Primitive)]
      [ProxyArch.Attributes.Documentation("Sometimes a board and its corresponding screen image do not " + 
        "align exactly because they are not the exact same dimensions, a result of screen stretch or " +
        "low quality boards.  AlignWeightX helps align large board and screen images along the board's x " + 
        "axis in 3 fiducial mode by working with corresponding board/screen locations where the best " +
        "alignment occurs." + 
        "Note: In 3 fiducial mode, the printer vision system examines 3 board fiducials in conjunction with " + 
        "their 3 corresponding screen fiducials.  0%X 0%Y indicates best alignment occurs at the board's " + 
        "bottom left corner.   50%X 50%Y indicates best alignment occurs at the center of the board.")]
      public double AlignWeightX
      {
        #region Code
        // Returns the cached X weight without contacting the server.
        get
        {
          // This value was set by LoadData, a setter, a notification or an undo.
          return _fieldAlignWeightX;
        }
  
        // Same order as AlignWeight: server call, rollback record, then the local field.
        set
        {
          // Unchanged values never reach the server.
          if (_fieldAlignWeightX.Equals(value)) { return; }
          // Obtain a transaction scope in the event that communication has been lost.
          using(TransactionScope trxScope = new TransactionScope(SessionInstance))
          {
            // To make sure we don't overflow the number of retries.
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
            {
              // Retry loop for the set.
              try
              {
                #region Check if we are offline or just starting.
                // Liveness is checked only outside initialization.
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                  // We might have been offline, let's check to see if the server is alive before transacting the
                  // request.
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

                  // The server call is skipped for this pass.
                  continue;
                }
                #endregion

                // Sent without a range check.
                this.GetChannel().set_AlignWeightX(this.OID, this.ParentId, this.ServerObjectId, value);
  
                #region Update Rollback
                // The previous X value is recorded for undo only after the server accepted the
                // change.
                RollbackManager.Set(_fieldAlignWeightX, PropertyId.FiducialList_AlignWeightX, this);
                #endregion

                // The field is updated after the rollback entry, so undo holds the older value.
                this._fieldAlignWeightX = value;
                // The server accepted the change.
                SessionInstance.IsServiceAlive = true;
                // Stops after the first success.
                break;
              }
              #region Exception Handling

              catch (System.ServiceModel.CommunicationException cex) {
                // The NetNamedPipeBinding channel times out in 15s.
              ReliableChannelHelper.HandleCommunicationError (ref nRetryAttempt, cex, SessionInstance);
              }
              catch (System.Net.Sockets.SocketException sex) {
                // The NetTcpBinding channel times out in 3s.
              ReliableChannelHelper.HandleCommunicationError (ref nRetryAttempt, sex, SessionInstance);
              } catch(System.Exception ex)
              {
                // Logged and rethrown without a retry.
                Logger.DoLog("FiducialList:" +
                            "double AlignWeightX: " +
                            "Got exception!", Logger.LogLevel.Error, ex);  
                // The caller receives the error, and the field is unchanged.
                throw;
              }
              #endregion
            }
            // Commits on success and also when the retries run out.
            trxScope.Commit();
          }
        }
        #endregion
      }

      /// <summary>
      /// Sometimes a board and its corresponding screen image do not align exactly because they 
      /// are not the exact same dimensions, a result of screen stretch or low quality boards.  
      /// AlignWeightY helps align large board and screen images along the board's y axis in 3 fiducial 
      /// mode by working with corresponding board/screen locations where the best alignment occurs.Note: In 3 fiducial mode, the printer vision system examines 3 board fiducials in conjunction with their 3 corresponding screen fiducials.  0%X 0%Y indicates best alignment occurs at the board's bottom left corner.   50%X 50%Y indicates best alignment occurs at the center of the board.
      /// </summary>
      [Model(true)]
      [RangeValue (0, 100)]
      [DefaultValue (50)]
      [PropertyStereoType(PropertyType.Primitive)]
      [ProxyArch.Attributes.Documentation("Sometimes a board and its corresponding screen image do not " + 
        "align exactly because they are not the exact same dimensions, a result of screen stretch or " +
        "low quality boards.  AlignWeightY helps align large board and screen images along the board's y " + 
        "axis in 3 fiducial mode by working with corresponding board/screen locations where the best " +
        "alignment occurs." + 
        "Note: In 3 fiducial mode, the printer vision system examines 3 board fiducials in conjunction with " + 
        "their 3 corresponding screen fiducials.  0%X 0%Y indicates best alignment occurs at the board's " + 
        "bottom left corner.   50%X 50%Y indicates best alignment occurs at the center of the board.")]
      public double AlignWeightY
      {
        #region Code
        // Returns the cached Y weight.
        get
        {
          // Whatever was last loaded, set, notified or undone.
          return _fieldAlignWeightY;
        }
  
        // Same order as the other two weight setters.
        set
        {
          // An unchanged value skips the server and the rollback.
          if (_fieldAlignWeightY.Equals(value)) { return; }
          // Obtain a transaction scope in the event that communication has been lost.
          using(TransactionScope trxScope = new TransactionScope(SessionInstance))
          {
            // To make sure we don't overflow the number of retries.
            for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
            {
              // Retry loop for the set.
              try
              {
                #region Check if we are offline or just starting.
                // Liveness is checked only outside initialization.
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                  // We might have been offline, let's check to see if the server is alive before transacting the
                  // request.
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

                  // The server call is skipped for this pass.
                  continue;
                }
                #endregion

                // Sent as given, with no range check.
                this.GetChannel().set_AlignWeightY(this.OID, this.ParentId, this.ServerObjectId, value);
  
                #region Update Rollback
                // The previous Y value is recorded for undo only after the server accepted the
                // change.
                RollbackManager.Set(_fieldAlignWeightY, PropertyId.FiducialList_AlignWeightY, this);
                #endregion

                // The local value follows the server's.
                this._fieldAlignWeightY = value;
                // The server accepted the change.
                SessionInstance.IsServiceAlive = true;
                // Stops after the first success.
                break;
              }
              #region Exception Handling

              catch (System.ServiceModel.CommunicationException cex) {
                // The NetNamedPipeBinding channel times out in 15s.
              ReliableChannelHelper.HandleCommunicationError (ref nRetryAttempt, cex, SessionInstance);
              }
              catch (System.Net.Sockets.SocketException sex) {
                // The NetTcpBinding channel times out in 3s.
              ReliableChannelHelper.HandleCommunicationError (ref nRetryAttempt, sex, SessionInstance);
              } catch(System.Exception ex)
              {
                // Logged and rethrown without a retry.
                Logger.DoLog("FiducialList:" +
                            "double AlignWeightY: " +
                            "Got exception!", Logger.LogLevel.Error, ex);  
                // The caller receives the error.
                throw;
              }
              #endregion
            }
            // Commits on success and also when the retries run out.
            trxScope.Commit();
          }
        }
        #endregion
      }
      #endregion

      #region Others

      /// <summary>
      /// Tells the server which parent association now holds this object, using _aid. The first
      /// argument passed is OID, as in the other calls.
      /// </summary>
      protected override void OnUpdatedAssociation()
      {
        #region Code
        // Retry pattern without a transaction scope.
        if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting FiducialList.OnUpdatedAssociation()");
        }

        // To make sure we don't overflow the number of retries.
        for (int nRetryAttempt = 0; nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts;) {
          // Each attempt sends the same association id.
          try {
            #region Check if we are offline or just starting.
            // Initialization skips the liveness check.
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
              // We might have been offline, let's check to see if the server is alive before transacting the
              // request.
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);

              // The server call is skipped for this pass.
              continue;
            }
            #endregion

            // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
            this.GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId,
              (int)_aid);

            // The server answered.
            SessionInstance.IsServiceAlive = true;
            // Exits after one notification.
            break;
          }
          #region Exception Handling

          catch (System.ServiceModel.CommunicationException cex) {
            // The NetNamedPipeBinding channel times out in 15s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, cex, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException sex) {
            // The NetTcpBinding channel times out in 3s.
            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, sex, SessionInstance);
          }
          catch (System.Exception ex) {
            // Logged and rethrown without a retry.
            Logger.DoLog("FiducialList.OnUpdatedAssociation(): " +
                        "Got exception!", Logger.LogLevel.Error, ex);
            // The caller receives the error.
            throw;
          }
          #endregion
        }
        #endregion
      }
      /// <summary>
      /// Each call fetches the channel from SessionManager for this instance's session. Proxies on
      /// different sessions therefore use different channels.
      /// </summary>
      private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFiducialList GetChannel()
      {
        #region Code
        // The string name selects the service contract.
        return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IFiducialList>("IFiducialList",
          SessionInstance);
        #endregion
      }

      /// <summary>
      /// Exposes the raw service channel for this object's session.
      /// </summary>
      object IProxy.GetProxy ()
      {
        // A fresh lookup on every call.
        return GetChannel();
      }
      #endregion
      #endregion

      #region Notifications

      /// <summary>
      /// Routes a create notification by association id. Only the placements association is handled
      /// here, and all others go to the custom hook.
      /// </summary>
      internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
      {
        #region Code
        AssociationId aid;

        // The int from the notification is cast directly. Unknown values fall to the default
        // branch.
        aid = (AssociationId)(notificationCreate.AID_Int);

        switch (aid)
        {
          case AssociationId.FiducialList_m_spFiducialPlacements :
            // _fieldFiducialPlacements must already exist, or this line throws
            // NullReferenceException.
            _fieldFiducialPlacements.ProcessCreateNotification (notificationCreate);
            break;

          default:

            // Associations not handled here are passed to the hook.
            OnCustomProcessCreateNotification(notificationCreate);
            break;
        }
        #endregion
      }

      /// <summary>
      /// Tries the placements first. The custom hook runs only if the placements did not handle the
      /// delete.
      /// </summary>
      internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
      {
        #region Code
        // The dictionary must not be null here.
        if (_fieldFiducialPlacements.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
          return true;
        }

        // This is the fallback for deletes the placements did not handle.
        return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        #endregion
      }

      /// <summary>
      /// Applies each packet in order. Weight packets go through SetVersionAndUpdate, which
      /// receives the packet version along with the value.
      /// </summary>
      internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
      {
        #region Code
        foreach (var notificationUpdatePacket in notificationUpdate.Packets) {

          // The version is handed to SetVersionAndUpdate.
          int nVersion = notificationUpdatePacket.Version;

          // Unknown property ids go to the custom hook.
          PropertyId propertyId = (PropertyId)(notificationUpdatePacket.PropertyId_Int);

          switch (propertyId)
          {
            case PropertyId.FiducialList_AlignWeight :

              {
                // NewValue must be a boxed double. A boxed int or float here throws
                // InvalidCastException.
                this.SetVersionAndUpdate(PropertyId.FiducialList_AlignWeight, nVersion, ref _fieldAlignWeight, (double)(notificationUpdatePacket.NewValue));
              }
              break;

            case PropertyId.FiducialList_AlignWeightX :

              {
                // The same cast rule applies to the X weight.
                this.SetVersionAndUpdate(PropertyId.FiducialList_AlignWeightX, nVersion, ref _fieldAlignWeightX, (double)(notificationUpdatePacket.NewValue));
              }
              break;

            case PropertyId.FiducialList_AlignWeightY :

              {
                // The same cast rule applies to the Y weight.
                this.SetVersionAndUpdate(PropertyId.FiducialList_AlignWeightY, nVersion, ref _fieldAlignWeightY, (double)(notificationUpdatePacket.NewValue));
              }
              break;

            default:

              // Packets for other properties go to the hook.
              OnCustomProcessUpdateNotification(notificationUpdatePacket);
              break;
          };
        }
        #endregion
      }
      #endregion

      #region Find Object

      /// <summary>
      /// Logging wrapper around InternalFindObject. It logs the outcome in finally, even when the
      /// search throws.
      /// </summary>
      public override IObject FindObject(int nOid)
      {
        #region Code
        IObject foundObject = null;

        if (Logger.IsDebugEnabled) {
          Logger.DoLog(
            "Starting FiducialList[{1}]:FindObject({0})",
            nOid, OID);
        }

        // Call Internal Method
        try
        {
          // The actual search.
          foundObject = this.InternalFindObject(nOid);
        }
        // throw exceptions 
        catch(System.Exception ex)
        {
          // Logged here, then rethrown.
          Logger.DoLog(
            "FiducialList.FindObject(): " + 
            "Got exception!", Logger.LogLevel.Error, ex);
            
          throw;
        }
        finally
        {
          // finally runs after an exception too, so a failed search is also logged as "did not
          // find".
          if (foundObject != null)
          {
            Logger.DoLog(
              "FiducialList[{2}].FindObject({0}) found object type: {1}",
              nOid, foundObject.GetType().Name, OID);
          }
          else
          {
            Logger.DoLog(
              "FiducialList[{1}].FindObject({0}) did not find Object",
              nOid, OID);
          }
        }

        // Null when nothing matched.
        return foundObject;
        #endregion
      }

      /// <summary>
      /// Logging wrapper around InternalFindObjectDeep.
      /// </summary>
      public override IObject FindObjectDeep(int nOid)
      {
        #region Code
        IObject foundObject = null;

        if (Logger.IsDebugEnabled) {
          Logger.DoLog(
            "Starting FiducialList[{1}]:FindObjectDeep({0})",
            nOid, OID);
        }

        // Call Internal Method
        try
        {
          // The actual search.
          foundObject = this.InternalFindObjectDeep(nOid);
        }
        // throw exceptions 
        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.FindObjectDeep(): " + 
            "Got exception!", Logger.LogLevel.Error, ex);
            
          throw;
        }
        finally
        {
          // Also runs after an exception.
          if (foundObject != null)
          {
            Logger.DoLog(
              "FiducialList[{2}].FindObjectDeep({0}) found object type: {1}",
              nOid, foundObject.GetType().Name, OID);
          }
          else
          {
            Logger.DoLog(
              "FiducialList[{1}].FindObjectDeep({0}) did not find Object",
              nOid, OID);
          }
        }

        // Null when nothing matched.
        return foundObject;
        #endregion
      }

      /// <summary>
      /// Collects server objects below this object into dictServerObjects. A null dictionary is
      /// rejected before anything else runs.
      /// </summary>
      public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
        System.Collections.Generic.Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
      {
        #region Code
        // Checked first, so the finally block below can safely read Count.
        if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");

        if (Logger.IsDebugEnabled) {
          Logger.DoLog(
            "Starting FiducialList[{2}]:GetChildServerObjects({0},{1})",
            bOnlyIncludeLoaded, nHierarchyLevel, OID);
        }
        
        // The count is logged in finally, even after a failure.
        try
        {
          // Calling Internal Function...
          this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel,
            dictServerObjects);

        }
        // throw exceptions 
        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.GetChildServerObjects(): " + 
            "Got exception!", Logger.LogLevel.Error, ex);
            
          throw;
        }
        finally
        {
          // Reports the dictionary's total size, including entries the caller put in before the
          // call.
          Logger.DoLog(
            "FiducialList[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
            bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
        }
        #endregion
      }

      /// <summary>
      /// Appends this object and its sub-objects to childObjects. A null list is rejected first.
      /// </summary>
      public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
      {
        #region Code
        // Checked first so the internal method can add to the list.
        if (childObjects == null) throw new System.ArgumentNullException("childObjects");

        // Calling Internal Function...
        try
        {
          // The list is changed in place.
          this.InternalGetChildSubObjects(childObjects);
        }
        // throw exceptions 
        catch(System.Exception ex)
        {
          // Logged and rethrown. Entries added before the failure stay in the list.
          Logger.DoLog(
            "FiducialList.GetChildSubObjects(): " + 
            "Got exception!", Logger.LogLevel.Error, ex);
            
          throw;
        }
        #endregion
      }

      /// <summary>
      /// Logging wrapper around InternalFindServerObject.
      /// </summary>
      public override IObject FindServerObject(int nServerObjectId)
      {
        #region Code
        // Stays null unless a match is found.
        IObject foundObject = null;

        // The start is logged only when debug logging is on.
        if (Logger.IsDebugEnabled) {
          Logger.DoLog(
            "Starting FiducialList[{1}]:FindServerObject({0})",
            nServerObjectId, OID);
        }

        // Call Internal Method
        try
        {
          // This object itself is never matched. Only its children and the hook are searched.
          foundObject = this.InternalFindServerObject(nServerObjectId);
        }
        // throw exceptions 
        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.FindServerObject(): " + 
            "Got exception!", Logger.LogLevel.Error, ex);
            
          throw;
        }
        finally
        {
          // Also runs after an exception.
          if (foundObject != null)
          {
            Logger.DoLog(
              "FiducialList[{2}].FindServerObject({0}) found object type: {1}",
              nServerObjectId, foundObject.GetType().Name, OID);
          }
          else
          {
            Logger.DoLog(
              "FiducialList[{1}].FindServerObject({0}) did not find Object",
              nServerObjectId, OID);
          }
        }

        // Null when nothing matched.
        return foundObject;
        #endregion
      }

      /// <summary>
      /// Logging wrapper that reports whether nOid is this object or anything below it.
      /// </summary>
      public override bool IsReferencedInHierarchy(int nOid)
      {
        #region Code
        // False unless the internal check finds a reference.
        bool bReferenced = false;

        // The outer hierarchy only contains resource objects so this function is not going to do much other
        // than loop though the children till it finds a referenced server object then it returns true

        if (Logger.IsDebugEnabled) {
          // The start is logged only when debug logging is on.
          Logger.DoLog(
            "Starting FiducialList[{1}]:IsReferencedInHierarchy({0})",
            nOid, OID);
        }

        // Call Internal Method
        try
        {
          // The actual check.
          bReferenced = this.InternalIsReferencedInHierarchy(nOid);
        }
        // throw exceptions 
        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.IsReferencedInHierarchy(): " + 
            "Got exception!", Logger.LogLevel.Error, ex);
            
          throw;
        }
        finally
        {
          // This always logs, and after an exception it logs false.
          Logger.DoLog(
            "FiducialList[{2}].IsReferencedInHierarchy({0}) returning: {1}",
              nOid, bReferenced, OID);
        }
        // True when nOid is this object or is found below it.
        return bReferenced;
        #endregion
      }
      #endregion

      #region Rollback

      /// <summary>
      /// Swaps the stored value with the current field, so the operation then holds the value it
      /// replaced. Only operation[0] is read.
      /// </summary>
      void IUndo.Undo (UndoOperation operation)
      {
#region Code
        // An operation with no entries would fail here.
        UndoProperty undoProperty = operation[0];

        // Selects which field to swap.
        PropertyId propertyId = undoProperty.Id;

        // The value recorded by RollbackManager.Set.
        object value = undoProperty.Value;

        switch (propertyId)
        {
          // The swap leaves the field and value exchanged, so undoing twice restores the first
          // state.
          case PropertyId.FiducialList_AlignWeight :

            // Logs the current and original values before the swap.
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "]" +
              " PropertyId [" + propertyId + "] Value ]" +
              " [" + _fieldAlignWeight + "]" +
              " Orig Value = [" + value + "].", "Undo");

            #region Code
            {
              // Keeps the current value before it is overwritten.
              double tmpValue = this._fieldAlignWeight;
              // Cast to double, matching what the setter recorded.
              this._fieldAlignWeight = (double)value;
              // value is a local, so this swap does not reach operation[0].
              value = tmpValue;
            }
            #endregion

            // The server is not called, so only the local value changes.
            break;

          // The X weight is swapped the same way as AlignWeight.
          case PropertyId.FiducialList_AlignWeightX :

            // Logs the current and original values before the swap.
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "]" +
              " PropertyId [" + propertyId + "] Value ]" +
              " [" + _fieldAlignWeightX + "]" +
              " Orig Value = [" + value + "].", "Undo");

            #region Code
            {
              // Keeps the current value before it is overwritten.
              double tmpValue = this._fieldAlignWeightX;
              // Cast to double, matching what the setter recorded.
              this._fieldAlignWeightX = (double)value;
              // Only the local copy changes.
              value = tmpValue;
            }
            #endregion
            // Only local state changes.
            break;

          // The Y weight is swapped the same way.
          case PropertyId.FiducialList_AlignWeightY :

            // Logs the current and original values before the swap.
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "]" +
              " PropertyId [" + propertyId + "] Value ]" +
              " [" + _fieldAlignWeightY + "]" +
              " Orig Value = [" + value + "].", "Undo");

            #region Code
            {
              // Keeps the current value before it is overwritten.
              double tmpValue = this._fieldAlignWeightY;
              // Cast to double, matching what the setter recorded.
              this._fieldAlignWeightY = (double)value;
              // Only the local copy changes.
              value = tmpValue;
            }
            #endregion
            // Only local state changes.
            break;

          // Other property ids go to the custom hook.
          default:
            value = OnCustomUndo(propertyId, value);
            break;

        }
        undoProperty.Value = value;
#endregion

      }
      #endregion

      #region Internal Object Handling

      /// <summary>
      /// Checks this object first, then the placements, then the dictionary's own OID, and finally
      /// the custom hook.
      /// </summary>
      public override IObject InternalFindObject(int nOid)
      {
        #region Code
        try
        {
          // A match on this object returns before any child is searched.
          if (OID == nOid) {
            return this;
          }

          // Stays null unless a child matches.
          IObject foundObject = null;

          // Skipped while the dictionary has not been created yet.
          if (_fieldFiducialPlacements != null) {
            // Entries are searched before the dictionary itself.
            foundObject = _fieldFiducialPlacements.InternalFindObject(nOid);
            // The first hit wins.
            if (foundObject != null) {
              // Returns the child that matched.
              return foundObject;
            }

            // The dictionary container can also be matched by its own OID.
            if (_fieldFiducialPlacements.OID == nOid) {
              // Returns the container rather than an entry.
              return _fieldFiducialPlacements;
            }
          }

          // The hook is the last resort.
          foundObject = OnInternalFindObject(nOid);

          // Null when nothing matched.
          return foundObject;
        }
        #region Exception Handling

        catch (System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.InternalFindObject(): " +
            "Got exception!", Logger.LogLevel.Error, ex);

          // The caller receives the error.
          throw;
        }
        #endregion
        #endregion
      }

      /// <summary>
      /// Same order as InternalFindObject, but it uses the deep search on the placements.
      /// </summary>
      public override IObject InternalFindObjectDeep(int nOid)
      {
        #region Code
        try
        {
          // Stays null unless a match is found.
          IObject foundObject = null;

          // This object is matched first.
          if (this.OID == nOid) {
            // Returns itself.
            return this;
          }

          // Skipped while the dictionary has not been created yet.
          if (_fieldFiducialPlacements != null) {
            // The deep search descends further into the entries.
            foundObject = _fieldFiducialPlacements.InternalFindObjectDeep(nOid);
            // The first hit wins.
            if (foundObject != null) {
              // Returns the child that matched.
              return foundObject;
            }

            // The container's own OID is checked last.
            if (_fieldFiducialPlacements.OID == nOid) {
              // Returns the container.
              return _fieldFiducialPlacements;
            }
          }

          // Calling OnCustom... for 'children'...
          foundObject = OnInternalFindObjectDeep(nOid);

          // Null when nothing matched.
          return foundObject;
        }
        #region Exception Handling

        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.InternalFindObjectDeep(): " +
            "Got exception!", Logger.LogLevel.Error, ex);

          // The caller receives the error.
          throw;
        }
        #endregion
        #endregion
      }

      /// <summary>
      /// Searches only the placements and the hook. Unlike InternalFindObject, it never tests this
      /// object's own id.
      /// </summary>
      public override IObject InternalFindServerObject(int nServerObjectId)
      {
        #region Code
        try
        {
          // Stays null unless a child or the hook finds a match.
          IObject foundObject = null;

          // Skipped while the dictionary has not been created yet.
          if (_fieldFiducialPlacements != null) {
            // Searched by server object id, not OID.
            foundObject = _fieldFiducialPlacements.InternalFindServerObject(nServerObjectId);
            // The first hit wins.
            if (foundObject != null) {
              // Returns the child that matched.
              return foundObject;
            }
          }

          // Calling OnCustom... for 'children'...
          foundObject = OnInternalFindServerObject(nServerObjectId);

          // Null when nothing matched.
          return foundObject;
        }
        #region Exception Handling

        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.InternalFindServerObject(): " +
            "Got exception!", Logger.LogLevel.Error, ex);

          // The caller receives the error.
          throw;
        }
        #endregion
        #endregion
      }

      /// <summary>
      /// Collects server objects one level below the caller's level. Resource dictionaries are
      /// skipped.
      /// </summary>
      public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
        System.Collections.Generic.Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
      {
        #region Code
        try
        {
          // The increment is local, so the caller's level is unchanged. Children get level + 1.
          nHierarchyLevel++;

          // A resource dictionary is not walked.
          if (_fieldFiducialPlacements != null && !_fieldFiducialPlacements.IsResourceObject) {
            // The dictionary adds its entries to the shared map.
            _fieldFiducialPlacements.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }

          // The hook gets the same increased level.
          OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        #region Exception Handling

        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.InternalGetChildServerObjects(): " +
            "Got exception!", Logger.LogLevel.Error, ex);

          // Entries added before the failure remain in the map.
          throw;
        }
        #endregion
        #endregion
      }

      /// <summary>
      /// Adds this object first, then the placement entries, then whatever the hook adds.
      /// </summary>
      public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
      {
        #region Code
        try
        {
          // This object always comes before its children in the list.
          childObjects.Add(this);

          // Resource dictionaries and named dictionaries are not walked.
          if (_fieldFiducialPlacements != null && !_fieldFiducialPlacements.IsResourceObject
           && !_fieldFiducialPlacements.IsNamedObject
          ) {
            // Appends the dictionary's entries.
            _fieldFiducialPlacements.InternalGetChildSubObjects(childObjects);
          }

          // The hook appends its objects last.
          OnInternalGetChildSubObjects(childObjects);
        }
        #region Exception Handling

        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.InternalGetChildSubObjects(): " +
            "Got exception!", Logger.LogLevel.Error, ex);

          // The list keeps whatever was added before the failure.
          throw;
        }
        #endregion
        #endregion
      }

      /// <summary>
      /// True if nOid is this object, something below the placements, the placements container, or
      /// reported by the hook.
      /// </summary>
      public override bool InternalIsReferencedInHierarchy(int nOid)
      {
        #region Code
        try
        {
          // This object is checked first.
          if (OID == nOid) {
            // This object itself counts as referenced.
            return true;
          }

          // Skipped while the dictionary has not been created yet.
          if (_fieldFiducialPlacements != null) {
            // The entries are checked first.
            if (_fieldFiducialPlacements.InternalIsReferencedInHierarchy(nOid)) {
              // Found among the entries.
              return true;
            }

            // The container's own OID also counts.
            if (_fieldFiducialPlacements.OID == nOid) {
              // The container matched.
              return true;
            }
          }

          // The hook gives the final answer.
          return OnInternalIsReferencedInHierarchy(nOid);
        }
        #region Exception Handling

        catch(System.Exception ex)
        {
          // Logged and rethrown.
          Logger.DoLog(
            "FiducialList.InternalIsReferencedInHierarchy(): " +
            "Got exception!", Logger.LogLevel.Error, ex);

          // The caller receives the error.
          throw;
        }
        #endregion
        #endregion
      }
      #endregion
    }
}
