/*
 * Client-side proxy for a pattern feature that lives on a remote service. It keeps local copies of
 * SizeX, SizeY, Color, PointPairDistance and a list of PatternFeatureEdgel objects, and sends
 * changes to the server through an IPatternFeature channel that is looked up per session.
 * Constructors either ask the server to create the object or build it from data or notifications
 * already received, and all of them register the instance in the session caches. Setters and
 * edgel-list handlers call the server before touching local state, and setters record the old
 * value with RollbackManager so IUndo.Undo can swap it back. Server calls share a retry loop
 * driven by the session's alive flag and ReliableChannelHelper.
 */
using Cyretix.As.Oib.SiplacePro.Types;
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.ServiceModel;
    using System.Collections.Generic;
    using System.Drawing;

	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
	using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Marked serializable and paired with IDeserializationCallback, so a deserialized instance
    /// gets its session and cache entries restored in OnDeserialization.
    /// </summary>
    [Serializable]
	public sealed class PatternFeature : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Private Fields
		/// <summary>
		/// Backing value for Color. LoadData, the Color setter, update notifications and Undo all
		/// write it.
		/// </summary>
		private System.Drawing.Color _fieldColor;
		/// <summary>
		/// Stays null until LoadData or a notification constructor creates the list. LoadData
		/// treats null as a first load and non-null as a reload that must sync existing edgels.
		/// </summary>
		private ListProxy<PatternFeatureEdgel> _fieldEdgels = null;
		/// <summary>
		/// Backing value for SizeX. It stays 0.0 until LoadData copies the server value.
		/// </summary>
		private double _fieldSizeX = 0.0;
		private double _fieldSizeY = 0.0;
		private double _fieldPointPairDistance = 0.0;
		#endregion

		#region Public Constructors

        /// <summary>
        /// Constructor called 
        /// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. " +
		  "Please use PatternFeature(ProxyArch.Session session) if " +
		  "you are connecting to more than one adapter.")]
		public PatternFeature(double? dSizeX, double? dSizeY, System.Drawing.Color? objColor, double? dPointPairDistance)
		{
			// Same creation flow as the session overload below, except that no session is passed
			// to the base constructor.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature(dSizeX,dSizeY,objColor,dPointPairDistance)");
			}

			//We wrap eveything in a transaction, since we might create several objects.
			using (var txscope = new TransactionScope(SessionInstance))
			{
				// The for header never increments i. Only ForceCheckAlive and
				// HandleCommunicationError change it, through ref, so the loop ends on break after
				// a successful create or when those helpers move i to MaxNumberOfRetryAttempts.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						//if the previous create attempt timed out waiting for the server
						//remove the channel from the cache and wait for the server to come alive
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							// While the session marks the service as down and is not initializing,
							// no create is sent. The helper handles the channel, and continue
							// re-tests the flag before any server call.
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						//Call: Create
                        var initialData = new Contracts.Data.Business.Objects.PatternFeature();
                        // Only arguments the caller actually supplied are copied. A null argument
                        // leaves the contract object's own default for that value.
                        if (dSizeX.HasValue)
                        {
                            initialData.SizeX = dSizeX.Value;
                        }
                        
                        if (dSizeY.HasValue)
                        {
                            initialData.SizeY = dSizeY.Value;
                        }
                        
                        if (objColor.HasValue)
                        {
                            initialData.Color = objColor.Value;
                        }
                        
                        if (dPointPairDistance.HasValue)
                        {
                            initialData.PointPairDistance = dPointPairDistance.Value;
                        }
                        
						// The server returns the created object's data. LoadData copies the OID,
						// the scalar values and any edgels from it into this proxy.
						var pfinitialData = GetChannel().CreateWithInitialData(initialData);
						LoadData(pfinitialData);

						//We managed to reach the server
						SessionInstance.IsServiceAlive = true;
						// Reaching here means the server answered, so the alive flag is set and
						// the retry loop ends.
						break;
					}
					catch (CommunicationException ex)
					{
						// Communication and socket failures count as retryable and go to the
						// shared retry handling. Any other exception is logged and rethrown, which
						// leaves the using block before txscope.Commit runs.
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("PatternFeature(double? dSizeX,double? dSizeY,System.Drawing.Color? objColor,double? dPointPairDistance): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				//End transaction
				txscope.Commit();
			}
		}

        /// <summary>
        /// Constructor called 
        /// </summary>
		public PatternFeature(double? dSizeX, double? dSizeY, System.Drawing.Color? objColor, double? dPointPairDistance, Session session) : base(session)
		{
			// Creates the object on the server with optional initial values under the given
			// session. The transaction scope groups the create with any objects created while
			// loading the result.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature(dSizeX,dSizeY,objColor,dPointPairDistance)");
			}

			//We wrap eveything in a transaction, since we might create several objects.
			using (var txscope = new TransactionScope(SessionInstance))
			{
				// Retry loop with the same contract as above: i only changes inside the ref helper
				// calls.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						//if the previous create attempt timed out waiting for the server
						//remove the channel from the cache and wait for the server to come alive
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						//Call: Create
                        var initialData = new Contracts.Data.Business.Objects.PatternFeature();
                        if (dSizeX.HasValue)
                        {
                            initialData.SizeX = dSizeX.Value;
                        }

                        if (dSizeY.HasValue)
                        {
                            initialData.SizeY = dSizeY.Value;
                        }

                        if (objColor.HasValue)
                        {
                            initialData.Color = objColor.Value;
                        }

                        if (dPointPairDistance.HasValue)
                        {
                            initialData.PointPairDistance = dPointPairDistance.Value;
                        }

						// The data returned by the server, not the arguments, becomes the local
						// state. This includes the OID the server assigns.
						var pfinitialData = GetChannel().CreateWithInitialData(initialData);
						LoadData(pfinitialData);

						//We managed to reach the server
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("PatternFeature(double? dSizeX,double? dSizeY,System.Drawing.Color? objColor,double? dPointPairDistance, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				//End transaction
				txscope.Commit();
			}
		}

		/// <summary>
		/// Deserialization relies on Session.InitializingSessionForDeserialization being set at
		/// that moment, because that is the session this object attaches to. Resource objects are
		/// re-registered in the static non-server cache under their OID before parents are
		/// restored.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            if (_session != null &&
                IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

			SetParentsAfterDeserialization();
		}



        /// <summary>
        /// Constructor called 
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PatternFeature(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PatternFeature()
		{
			// Creates the object on the server with default values through Create(). Unlike the
			// initial-data constructors, this one opens no transaction scope.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature()");
			}

			// Same retry contract: the loop exits on break or when the ref helpers move i past the
			// limit.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
                    //If the previous create attempt timed out while waiting for the server,
                    //remove the channel from the cache and wait for the server to come alive.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
 
					//Call: Create
					var pfinitialData = GetChannel().Create();
					LoadData(pfinitialData);

					//Signal that the client has reestablished connectivity with the server.
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("PatternFeature(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

        /// <summary>
        /// Constructor called 
        /// </summary>
		public PatternFeature(Session session) : base(session)
		{
			// Session-specific counterpart of the parameterless constructor. It runs the same
			// Create-and-load loop against the given session.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature()");
			}

			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					//if the previous create attempt timed out waiting for the server
					//remove the channel from the cache and wait for the server to come alive
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
 
					//Call: Create
					var pfinitialData = GetChannel().Create();
					LoadData(pfinitialData);
					
					//We managed to reach the server
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("PatternFeature(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion

		#region Internal Constructors
		/// <summary>
		/// Builds a proxy from data already received as a child of parent. The parent is set before
		/// LoadData, and the object is added to the parent's sub-object cache only after loading,
		/// once its OID is known.
		/// </summary>
		internal PatternFeature(Contracts.Data.Business.Objects.PatternFeature data, IObject parent,Session session) : base(session)
		{
            SetParent(parent, true);
			LoadData(data);

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the constructor above, but it also stores the association id. OnUpdatedAssociation
		/// later sends that id to the server.
		/// </summary>
		internal PatternFeature(Contracts.Data.Business.Objects.PatternFeature data, IObject parent, AssociationId aid,Session session) : base(session)
		{
            SetParent(parent, false);
			LoadData(data);

			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}

		//Used when dealing with notification for Named2AndObject creations
		internal PatternFeature(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
		{
            // Builds the proxy from a create notification instead of a server call. Embedded
            // update packets are applied first, and they only touch scalar fields or the custom
            // hook, before the edgel list exists.
            SetParent(parent, false);

            UpdateObjectType(ObjectType.PatternFeature);

			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

// Each list mutation event is routed to a handler that sends the matching Edgels call to the
// server.
_fieldEdgels = new ListProxy<PatternFeatureEdgel>(SessionInstance, this, AssociationId.PatternFeature_m_spEdgels, false, false);
			_fieldEdgels.ListAdding += OnEdgelsAdding;
			_fieldEdgels.ListRemoving += OnEdgelsRemoving;
			_fieldEdgels.ListClearing += OnEdgelsClearing;
			_fieldEdgels.ListSwapping += OnEdgelsSwapping;
			_fieldEdgels.ListMoving += OnEdgelsMoving;

			// IsLoaded is set here without LoadData. A later LoadData on a resource object built
			// this way returns at once.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		//Used when dealing with notification for ObjectRoot or ObjectBase objects
		internal PatternFeature(IObject parent, AssociationId aid, Session session) : base(session)
		{
            // Used for notifications on ObjectRoot or ObjectBase parents. It creates an empty,
            // wired edgel list and records the association id, and no data is loaded.
            SetParent(parent, false);

            UpdateObjectType(ObjectType.PatternFeature);

_fieldEdgels = new ListProxy<PatternFeatureEdgel>(SessionInstance, this, AssociationId.PatternFeature_m_spEdgels, false, false);
			_fieldEdgels.ListAdding += OnEdgelsAdding;
			_fieldEdgels.ListRemoving += OnEdgelsRemoving;
			_fieldEdgels.ListClearing += OnEdgelsClearing;
			_fieldEdgels.ListSwapping += OnEdgelsSwapping;
			_fieldEdgels.ListMoving += OnEdgelsMoving;
			_aid = aid;
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Type-filtering entry point for base-class callers. Data of any other type is ignored
		/// without error.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
            Contracts.Data.Business.Objects.PatternFeature typedData = data as Contracts.Data.Business.Objects.PatternFeature;
			if (typedData != null)
			{
				LoadData(typedData);
			}
		}

		/// <summary>
		/// Copies server data into this proxy while holding LockObject. A resource object that is
		/// already loaded is left unchanged, and IsLoaded stays false while the copy is in
		/// progress.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.PatternFeature data)
		{
			lock (LockObject)
			{
				if (IsLoaded && IsResourceObject)
					return;

				Logger.DoLog("Loading PatternFeature with OID: {0}", data.OID);
				
				IsLoaded = false;
				
				// Negative OIDs are looked up in the session's MapOids and replaced when a mapping
				// exists; for example, -5 mapped to 1234 becomes 1234 in both the data object and
				// the proxy. A negative OID with no mapping is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

                // Force set the OID since the property Setter contains logic that the LoadData is not supposed to do.
                SetOid(data.OID);

_fieldSizeX = data.SizeX;
_fieldSizeY = data.SizeY;
_fieldColor = data.Color;
_fieldPointPairDistance = data.PointPairDistance;

                // The proxy is registered in the newly-created cache under the final OID before
                // base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);

// The first load builds the list. Resource objects get a list with no association id and no
// handlers attached here, while other objects get one whose mutations are forwarded to the server.
if (_fieldEdgels == null)
				{
					if (IsResourceObject)
					{
_fieldEdgels = new ListProxy<PatternFeatureEdgel>(SessionInstance, this, false, false);
					}
					else
					{
						_fieldEdgels = new ListProxy<PatternFeatureEdgel>(SessionInstance, this, AssociationId.PatternFeature_m_spEdgels, false, false);
                        _fieldEdgels.ListAdding += OnEdgelsAdding;
						_fieldEdgels.ListRemoving += OnEdgelsRemoving;
						_fieldEdgels.ListClearing += OnEdgelsClearing;
						_fieldEdgels.ListSwapping += OnEdgelsSwapping;
						_fieldEdgels.ListMoving += OnEdgelsMoving;
					}

					if (data.Edgels != null)
					{
						// Each incoming edgel is resolved through GetOrCreateNonserver and
						// appended at index -1, in the order the data lists them.
						foreach (var t in data.Edgels)
						{
							var newObject = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.PatternFeatureEdgel, PatternFeatureEdgel>(SessionInstance, t, _fieldEdgels, AssociationId.PatternFeature_m_spEdgels, false);
							_fieldEdgels.AddInternal(newObject, -1);
						}
					}
				}
				else
				{										
if (data.Edgels != null)
					{
                        // On reload, GetNewIndexesAndObjects maps positions in data.Edgels to
                        // proxies that already exist. Those proxies are refreshed in place, and
                        // other positions get an instance from GetOrCreateNonserver.
                        Dictionary<int, PatternFeatureEdgel> newIndexesAndObjects = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.PatternFeatureEdgel, PatternFeatureEdgel>(_fieldEdgels, data.Edgels);
						
						var newList = new List<PatternFeatureEdgel>(data.Edgels.Count);
                        
                        int dataIndex = 0;
						foreach (var edgel in data.Edgels)
						{
							PatternFeatureEdgel newPatternFeatureEdgel = null;

                            // Example: with three incoming edgels and existing proxies mapped at
                            // indexes 0 and 2, those two are reloaded, index 1 is resolved through
                            // the helper, and newList ends with three entries in data order.
                            if (newIndexesAndObjects.ContainsKey(dataIndex))
							{
                                newPatternFeatureEdgel = newIndexesAndObjects[dataIndex];
                                newPatternFeatureEdgel.LoadData(edgel);
							}
							else
							{
								newPatternFeatureEdgel = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.PatternFeatureEdgel, PatternFeatureEdgel>(SessionInstance, edgel, _fieldEdgels, AssociationId.PatternFeature_m_spEdgels, false);
							}
							newList.Add(newPatternFeatureEdgel);
                            
                            dataIndex++;
						}

						// The rebuilt list replaces the local contents in one SyncInternal call,
						// not one add or remove per edgel.
						_fieldEdgels.SyncInternal(newList);
					}
					else
					{
						// If the server sends no edgel list on reload, the local list is emptied.
						_fieldEdgels.ClearInternal();	
					}
				}
				
				// Resource objects are also kept in the static non-server cache under their OID.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
                
                UpdateObjectType(ObjectType.PatternFeature);
                
                OnLoadDataComplete(data);

				// IsLoaded is set only after every step above, including OnLoadDataComplete, has
				// finished.
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches the current server state by OID, ParentId and ServerObjectId and loads it.
		/// Because LoadData returns early for loaded resource objects, this does not refresh those.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature.Reload()");
			}

			// Same retry contract as the constructors: i only changes through the ref helper
			// calls.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					//if the previous create attempt timed out waiting for the server
					//remove the channel from the cache and wait for the server to come alive
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}

					//Call: Reload
					var result = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(result);

					//We managed to reach the server
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("PatternFeature.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Runs when an edgel is added to Edgels. It checks that the item belongs to a compatible
		/// session and tells the server the added edgel's OID. It always returns -1.
		/// </summary>
		private int OnEdgelsAdding(object sender, ListChangeArgs args)
		{
			int nResult = -1;
			
			using (var txscope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().EdgelsAdd(OID, ParentId, ServerObjectId, ((PatternFeatureEdgel)args.Item).OID);
				txscope.Commit();
			}
			
			return (nResult);
		}
		
		/// <summary>
		/// Identifies the removed edgel to the server by its position in Edgels at the moment the
		/// event is raised, not by OID. It always returns -1.
		/// </summary>
		private int OnEdgelsRemoving(object sender, ListChangeArgs args)
		{
			int nResult = -1;
			
			using (var txscope = new TransactionScope(SessionInstance))
			{
				GetChannel().EdgelsRemove(OID, ParentId, ServerObjectId, Edgels.IndexOf((PatternFeatureEdgel)args.Item));
				txscope.Commit();
			}
			return (nResult);
		}

		/// <summary>
		/// Forwards a clear of the whole edgel list to the server. It always returns -1.
		/// </summary>
		private int OnEdgelsClearing(object sender, ListChangeArgs args)
		{
			int nResult = -1;
			
			using (var txscope = new TransactionScope(SessionInstance))
			{
				GetChannel().EdgelsClear(OID, ParentId, ServerObjectId);
				txscope.Commit();
			}
			return (nResult);
		}

		/// <summary>
		/// Passes the two positions from args.Value1 and Value2 to the server unchanged. It always
		/// returns -1.
		/// </summary>
		private int OnEdgelsSwapping(object sender, ListChangeArgs args)
		{
			int nResult = -1;
			
			using (var txscope = new TransactionScope(SessionInstance))
			{
				GetChannel().EdgelsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				txscope.Commit();
			}
			return (nResult);
		}

		/// <summary>
		/// Forwards a move using args.Value1 and Value2 as given. It always returns -1.
		/// </summary>
		private int OnEdgelsMoving(object sender, ListChangeArgs args)
		{
			int nResult = -1;
			
			using (var txscope = new TransactionScope(SessionInstance))
			{
				GetChannel().EdgelsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				txscope.Commit();
			}
			return (nResult);
		}
		#endregion

		#region Public Properties
		#region SizeX
		/// <summary>
		/// DefaultValue and RangeValue are metadata only. The setter below does not check the 0 to
		/// 1000 range.
		/// </summary>
		[DefaultValue(0)]
        [Documentation("Length of the feature")]
		[RangeValue(0, 1000)]
		[Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double SizeX
		{
			get
			{
				return _fieldSizeX;
			}
			set
			{
				// Setting a value equal to the current one makes no server call and no rollback
				// entry. Because double.Equals treats NaN as equal to NaN, assigning NaN twice is
				// also a no-op.
				if (_fieldSizeX.Equals(value))
				{
					return;
				}
				using (var txscope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							//if the previous create attempt timed out waiting for the server
							//remove the channel from the cache and wait for the server to come alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}

							//Call: set_SizeX
							GetChannel().set_SizeX(OID, ParentId, ServerObjectId, value);
							// RollbackManager receives the value from before the change.
							// IUndo.Undo later swaps it back in.
							RollbackManager.Set(_fieldSizeX, PropertyId.PatternFeature_SizeX, this);
							_fieldSizeX = value;

							//We managed to reach the server
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("PatternFeature:double SizeX: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					txscope.Commit();
				}
			}
		}
		#endregion //SizeX
		
		#region SizeY
		[DefaultValue(0)]
        [Documentation("Width of the feature.")]
		[RangeValue(0, 1000)]
		[Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double SizeY
		{
			get
			{
				return _fieldSizeY;
			}
			set
			{
				// Unchanged values return early, with no server call and no rollback entry.
				if (_fieldSizeY.Equals(value))
				{
					return;
				}
				using (var txscope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							//if the previous create attempt timed out waiting for the server
							//remove the channel from the cache and wait for the server to come alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}

							//Call: set_SizeY
							GetChannel().set_SizeY(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldSizeY, PropertyId.PatternFeature_SizeY, this);
							_fieldSizeY = value;

							//We managed to reach the server
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("PatternFeature:double SizeY: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					txscope.Commit();
				}
			}
		}
		#endregion //SizeY
		
		#region Color
		[DefaultValue(null)]
        [Documentation("Color of the feature.")]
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
				// System.Drawing.Color equality compares the name and kind as well as ARGB. So
				// replacing Color.Red with Color.FromArgb(255, 0, 0) counts as a change and
				// reaches the server.
				if (_fieldColor.Equals(value))
				{
					return;
				}
				using (var txscope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							//if the previous create attempt timed out waiting for the server
							//remove the channel from the cache and wait for the server to come alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}

							//Call: set_Color
							GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldColor, PropertyId.PatternFeature_Color, this);
							_fieldColor = value;

							//We managed to reach the server
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("PatternFeature:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					txscope.Commit();
				}
			}
		}
		#endregion //Color
		
		#region PointPairDistance
		[DefaultValue(0)]
        [Documentation("Distance of points of each point pair")]
		[RangeValue(0, 1000)]
		[Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public double PointPairDistance
		{
			get
			{
				return _fieldPointPairDistance;
			}
			set
			{
				// Unchanged values return early, and the range in the attribute is not checked
				// here.
				if (_fieldPointPairDistance.Equals(value))
				{
					return;
				}
				using (var txscope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							//if the previous create attempt timed out waiting for the server
							//remove the channel from the cache and wait for the server to come alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}

							//Call: set_PointPairDistance
							GetChannel().set_PointPairDistance(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldPointPairDistance, PropertyId.PatternFeature_PointPairDistance, this);
							_fieldPointPairDistance = value;

							//We managed to reach the server
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("PatternFeature:double PointPairDistance: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					txscope.Commit();
				}
			}
		}
		#endregion //PointPairDistance
		#region Edgels
		/// <summary>
		/// Read-only: callers change the edgels through the returned list, whose events reach the
		/// server through the handlers above. It is null until the list has been built.
		/// </summary>
		[Documentation("Vector of edgels (point pairs).")]
		[Model(true)]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		[CollectionType("PatternFeatureEdgel", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Architecture.Types.PropertyType.Collection)]
		public ListProxy<PatternFeatureEdgel> Edgels
		{
			get
			{
				return _fieldEdgels;
			}
		}
		#endregion

		#region AID

		/// <summary>
		/// Tells the server about the current association id, stored in _aid, as an integer. This
		/// uses the retry loop but no transaction scope.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature.OnUpdatedAssociation()");
			}

			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					//if the previous create attempt timed out waiting for the server
					//remove the channel from the cache and wait for the server to come alive
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}

					//Call: AssociationChanged
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

					//We managed to reach the server
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("PatternFeature.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}


		#endregion

		#endregion

		#region Internal Methods

		/// <summary>
		/// Looks the channel up through SessionManager by contract name and session on every call.
		/// Nothing is cached in this class.
		/// </summary>
		IPatternFeature GetChannel()
		{
			return SessionManager.GetChannel<IPatternFeature>("IPatternFeature", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Create notifications for the edgel association go to the edgel list. All other
		/// association ids go to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			var aid = (AssociationId)notificationCreate.AID_Int;
			switch (aid)
			{
case AssociationId.PatternFeature_m_spEdgels:
_fieldEdgels.ProcessCreateNotification(notificationCreate);
break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// The edgel list gets the first chance to handle the delete. The custom hook runs only if
		/// the list reports that it did not handle it.
		/// </summary>
		internal override Boolean ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldEdgels.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return (true);
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Applies each packet in order. The double properties go through SetVersionAndUpdate
			// with the packet's version, and NewValue must hold a boxed double for these casts.
			foreach (var packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
case PropertyId.PatternFeature_SizeX:
this.SetVersionAndUpdate(PropertyId.PatternFeature_SizeX, version, ref _fieldSizeX, (double)packet.NewValue);
break;
case PropertyId.PatternFeature_SizeY:
this.SetVersionAndUpdate(PropertyId.PatternFeature_SizeY, version, ref _fieldSizeY, (double)packet.NewValue);
break;
case PropertyId.PatternFeature_Color:
// Color is taken from ColorValue and assigned directly, with no version check, unlike the double
// properties.
_fieldColor = packet.ColorValue;
break;
case PropertyId.PatternFeature_PointPairDistance:
this.SetVersionAndUpdate(PropertyId.PatternFeature_PointPairDistance, version, ref _fieldPointPairDistance, (double)packet.NewValue);
break;
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		#region Find methods
		/// <summary>
		/// Logging wrapper around InternalFindObject. The finally block logs the result even when
		/// an exception is rethrown, and in that case it reports that nothing was found.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject objectFound = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				objectFound = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objectFound != null)
				{
					Logger.DoLog("PatternFeature[{2}].FindObject({0}) found object type: {1}", nOid, objectFound.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PatternFeature[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return (objectFound);
		}

		/// <summary>
		/// Logging wrapper around InternalFindObjectDeep, with the same finally-block logging.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject objectFound = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				objectFound = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objectFound != null)
				{
					Logger.DoLog("PatternFeature[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectFound.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PatternFeature[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return (objectFound);
		}

		public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check runs before the try, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("PatternFeature[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Rejects null before InternalGetChildSubObjects tries to add to the list.
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Logging wrapper around InternalFindServerObject.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject objectFound = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				objectFound = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objectFound != null)
				{
					Logger.DoLog("PatternFeature[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objectFound.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PatternFeature[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return (objectFound);
		}

		/// <summary>
		/// Logging wrapper around InternalIsReferencedInHierarchy. The finally block logs the
		/// returned flag.
		/// </summary>
		public override Boolean IsReferencedInHierarchy(int nOid)
		{
			Boolean bIsReferenced = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeature[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				bIsReferenced = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("PatternFeature[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
			}

			return (bIsReferenced);
		}

		#endregion

		#region Undo
		/// <summary>
		/// Only the first property of the operation is handled. It swaps the stored value with the
		/// current field, so prop.Value then holds the value from before the undo; for example,
		/// SizeX 5 with stored 3 becomes 3 and the operation keeps 5. Applying the operation again
		/// swaps them back. No server call is made here.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty prop = operation[0];
			PropertyId propertyId = prop.Id;
			object origValue = prop.Value;

			switch(propertyId)
			{
case PropertyId.PatternFeature_SizeX:
			Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSizeX + "] Orig Value = [" + origValue + "].", "Undo");
			
var tempX = _fieldSizeX;
_fieldSizeX = (double)origValue;
origValue = tempX;
break;
case PropertyId.PatternFeature_SizeY:
			Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSizeY + "] Orig Value = [" + origValue + "].", "Undo");
			
var tempY = _fieldSizeY;
_fieldSizeY = (double)origValue;
origValue = tempY;
break;
case PropertyId.PatternFeature_Color:
			Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + origValue + "].", "Undo");
			
var tempColor = _fieldColor;
_fieldColor = (System.Drawing.Color)origValue;
origValue = tempColor;
break;
case PropertyId.PatternFeature_PointPairDistance:
			Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPointPairDistance + "] Orig Value = [" + origValue + "].", "Undo");
			
var tempPointPairDistance = _fieldPointPairDistance;
_fieldPointPairDistance = (double)origValue;
origValue = tempPointPairDistance;
break;
				default:
					// Unknown property ids go to the custom hook, whose return value is stored
					// back into the operation.
					origValue = OnCustomUndo(propertyId, origValue);
					break;
			}
			prop.Value = origValue;
		}
		#endregion
		#endregion

		#region Protected Methods

		/// <summary>
		/// The search order is this object's OID, then the items in the edgel list, then the list's
		/// own OID, then the custom hook. The first match wins.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}

				IObject dataObject = null;

if (_fieldEdgels != null)
				{
					dataObject = ((InternalIObject)_fieldEdgels).InternalFindObject(nOid);

					if (dataObject != null)
					{
						return dataObject;
					}

					if (((IObject)_fieldEdgels).OID == nOid)
					{
						return _fieldEdgels;
					}
				}

				dataObject = OnInternalFindObject(nOid);

				return dataObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but it asks the edgel list for a deep search.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject dataObject = null;

				if (OID == nOid)
				{
					return this;
				}

if (_fieldEdgels != null)
				{
					dataObject = ((InternalIObject)_fieldEdgels).InternalFindObjectDeep(nOid);

					if (dataObject != null)
					{
						return dataObject;
					}

					if (((IObject)_fieldEdgels).OID == nOid)
					{
						return _fieldEdgels;
					}
				}			
			
				dataObject = OnInternalFindObjectDeep(nOid);

				return dataObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This object's own OID is never compared here. Only the edgel list and then the custom
		/// hook are searched for the server object id.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject dataObject = null;

if (_fieldEdgels != null)
				{
					dataObject = ((InternalIObject)_fieldEdgels).InternalFindServerObject(nServerObjectId);

					if (dataObject != null)
					{
						return dataObject;
					}
				}

				dataObject = OnInternalFindServerObject(nServerObjectId);

				return dataObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised by one before descending, so each child list sees a depth
				// one greater than this object's.
				nHierarchyLevel += 1;

// Resource edgel lists are not searched for child server objects.
if (_fieldEdgels != null && !((IObject)_fieldEdgels).IsResourceObject)
				{
((InternalIObject)_fieldEdgels).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the list is in parent-first order.
				childObjects.Add(this);

// The edgel list is descended into only when it is neither a resource object nor a named object.
if (_fieldEdgels != null && !((IObject)_fieldEdgels).IsResourceObject && !((IObject)_fieldEdgels).IsNamedObject)
				{
((InternalIObject)_fieldEdgels).InternalGetChildSubObjects(childObjects);
				}
				
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true if nOid is this object, anything inside the edgel list, or the list itself.
		/// Otherwise the custom hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

if (_fieldEdgels != null)
				{
					if (((InternalIObject)_fieldEdgels).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}

					if (((IObject)_fieldEdgels).OID == nOid)
					{
						return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("PatternFeature.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion
	}
}
