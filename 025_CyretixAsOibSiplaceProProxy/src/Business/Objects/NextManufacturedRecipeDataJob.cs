using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Diagnostics.CodeAnalysis;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Proxy Class for Server object NextManufacturedRecipeDataJob
	/// 
	/// This object define the recipe and setup to produce next in automatic changer mode
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
	public sealed class NextManufacturedRecipeDataJob : NonServerObjectBase, IDeserializationCallback, IProxy
,IUndo
	{


//####################Fields Begin##################################


#region Field Declarations
#pragma warning disable 0169, 0414
		private ListProxy<NextManufacturedBoardArrayData> _fieldBoardArray;		
		/// <summary>
		/// The two lists hold the same item type and differ only in the association id they report
		/// to the server. Both stay null until LoadData or an internal constructor creates them,
		/// which is why every lookup below checks them for null first.
		/// </summary>
		private ListProxy<NextManufacturedBoardArrayData> _fieldBoard2Array;		
		/// <summary>
		/// Local copies of the server's scalar values. LoadData replaces them, as do the setters
		/// after a successful server call, update notifications and undo. The getters read them
		/// without any server round trip.
		/// </summary>
		private string _fieldRecipeDisplayPath = "";		
		/// <summary>
		/// This is a bitset. The documented bit values are 1 and 4, so 5 = 1 + 4 means both are
		/// set.
		/// </summary>
		private int _fieldReasonForRecipeSelection = 0;		
		private string _fieldSetupDisplayPath = "";		

#pragma warning restore 0169, 0414
#endregion 


//####################Fields End##################################
//####################Constructor Begin######################
		/// <summary>
		/// Create a new instance for NextManufacturedRecipeDataJob
		/// </summary>
		///<param name="strRecipeDisplayPath"> Display Path of the recipe to produced next.
		///SAMPLE VALUES: Empty String, C:\ProgramData\CYRETIX\Siplace\Placement\Recipes\Automatic\UM140_TOP.rcp
		///DEFAULT VALUE: Empty String, </param>
		///<param name="nReasonForRecipeSelection"> Bitset of reasons for the recipe selection.
		///MINIMUM VALUE: 0
		///SAMPLE VALUES: 5
		///MAXIMUM VALUE: 7
		///DEFAULT VALUE: 0
		///
		///Possible values for the various bit come from RecipeReasonForChange
		///
		/// 
		/// 0  = None,
		/// 1  = ProductChangeover,
		/// 4  = BoardTypeChanged,
		/// </param>
		///<param name="strSetupDisplayPath"> Display Path of the setup to be produced next.
		///SAMPLE VALUES: Empty String, C:\ProgramData\CYRETIX\Siplace\Setups\Automatic\UM140_TOP.set
		///DEFAULT VALUE: Empty String, </param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedRecipeDataJob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public NextManufacturedRecipeDataJob(string strRecipeDisplayPath,int? nReasonForRecipeSelection,string strSetupDisplayPath)
		{
			// The debug check avoids building the log message when debug logging is off.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedRecipeDataJob(strRecipeDisplayPath,nReasonForRecipeSelection,strSetupDisplayPath)");
			}
			// The scope wraps the whole create, so Commit runs once, after the loop. An exception
			// that is not a communication or socket error leaves the using block before Commit is
			// reached.
			using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
			{
				// nRetry is advanced only by the ref calls into ReliableChannelHelper, never by
				// this loop itself. The loop therefore ends by break after a successful create, by
				// a rethrown exception, or when those calls bring the counter to the session's
				// limit.
				int nRetry = 0;
				while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// When the session marks the service as down and is not initializing, no
						// create is tried in this pass. The liveness check runs instead, and the
						// loop comes round again.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
							Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob channelData = new Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob();
							// Only arguments that are not null are copied, so a null path or a
							// null reason leaves the contract object's own starting value in
							// place. An empty string is copied like any other value.
							if (strRecipeDisplayPath != null) 
							{
								channelData.RecipeDisplayPath = strRecipeDisplayPath;
							}
							if (nReasonForRecipeSelection.HasValue) 
							{
								channelData.ReasonForRecipeSelection = nReasonForRecipeSelection.Value;
							}
							if (strSetupDisplayPath != null) 
							{
								channelData.SetupDisplayPath = strSetupDisplayPath;
							}
							// The server returns the created contract data, and LoadData takes the
							// OID, the three fields and both lists from it.
							LoadData(GetChannel().CreateWithInitialData(channelData));
							// Marking the service alive lets later calls in this session skip the
							// liveness check.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cex)
					{
						// Communication and socket errors go to the helper together with the retry
						// counter. Any other exception is logged and rethrown at once, without a
						// retry.
						ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("NextManufacturedRecipeDataJob(string strRecipeDisplayPath,int? nReasonForRecipeSelection,string strSetupDisplayPath): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// Commit runs whether the loop ended by break or because the retry counter reached
				// the limit.
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Create a new instance for NextManufacturedRecipeDataJob
		/// </summary>
		///<param name="strRecipeDisplayPath"> Display Path of the recipe to produced next.
		///SAMPLE VALUES: Empty String, C:\ProgramData\CYRETIX\Siplace\Placement\Recipes\Automatic\UM140_TOP.rcp
		///DEFAULT VALUE: Empty String, </param>
		///<param name="nReasonForRecipeSelection"> Bitset of reasons for the recipe selection.
		///MINIMUM VALUE: 0
		///SAMPLE VALUES: 5
		///MAXIMUM VALUE: 7
		///DEFAULT VALUE: 0
		///
		///Possible values for the various bit come from RecipeReasonForChange
		///
		/// 
		/// 0  = None,
		/// 1  = ProductChangeover,
		/// 4  = BoardTypeChanged,
		///
		///
		/// Possible values for the various bits come from RecipeReasonForChange.
		/// </param>
		///<param name="strSetupDisplayPath"> Display Path of the setup to be produced next.
		///SAMPLE VALUES: Empty String, C:\ProgramData\CYRETIX\Siplace\Setups\Automatic\UM140_TOP.set
		///DEFAULT VALUE: Empty String, </param>
		///<param name="session"> the session to which this object belongs</param>
		public NextManufacturedRecipeDataJob(string strRecipeDisplayPath,int? nReasonForRecipeSelection,string strSetupDisplayPath, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			:base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedRecipeDataJob(strRecipeDisplayPath,nReasonForRecipeSelection,strSetupDisplayPath)");
			}
			// This follows the same create path as the overload above. The difference is that the
			// given session was passed to the base constructor before this body runs, so the retry
			// loop and the channel use that session.
			using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
			{
				int nRetry = 0;
				while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
							Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob channelData = new Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob();
							if (strRecipeDisplayPath != null) 
							{
								channelData.RecipeDisplayPath = strRecipeDisplayPath;
							}
							if (nReasonForRecipeSelection.HasValue) 
							{
								channelData.ReasonForRecipeSelection = nReasonForRecipeSelection.Value;
							}
							if (strSetupDisplayPath != null) 
							{
								channelData.SetupDisplayPath = strSetupDisplayPath;
							}
							LoadData(GetChannel().CreateWithInitialData(channelData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("NextManufacturedRecipeDataJob(string strRecipeDisplayPath,int? nReasonForRecipeSelection,string strSetupDisplayPath, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

	
		/// <summary>
		/// Proxy deserialization callback.
		/// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // A deserialized object is attached to the session's deserialization marker rather
            // than to a live session. A resource object is then registered again in the static
            // cache under its OID, and parent links are restored last.
            this.SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

            if (_session != null && this.IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            this.SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Create a new instance for NextManufacturedRecipeDataJob
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedRecipeDataJob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public NextManufacturedRecipeDataJob()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedRecipeDataJob()");
			}
			// Unlike the overloads with initial values, this create runs outside a transaction
			// scope and leaves the loop with return instead of break. It uses the same liveness
			// check and error handling.
			int nRetry = 0;
			while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
					}
					else
					{
						// Create with no arguments leaves every initial value to the server.
						// LoadData then copies the result, including both lists.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("NextManufacturedRecipeDataJob(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Create a new instance for NextManufacturedRecipeDataJob
		/// </summary>
		///<param name="session"> the session to which this object belongs</param>
		public NextManufacturedRecipeDataJob(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			:base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedRecipeDataJob()");
			}
			// This is the parameterless create path for an explicit session. The session reaches
			// the base constructor before the loop reads SessionInstance.
			int nRetry = 0;
			while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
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
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("NextManufacturedRecipeDataJob(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}



		/// <summary>
		/// Bulk construction Ctor.
		/// </summary>
		/// <param name="data">The initial data used for constructing the object.</param>
		/// <param name="parent">The object's parent.</param>
		/// <param name="session">The session.</param>
		internal NextManufacturedRecipeDataJob(Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base(session)
		{
		    
			// Builds the proxy directly from contract data that was already fetched, with no
			// server call. It is the only constructor here that passes true to SetParent. LoadData
			// runs before the cache registration, so the OID and lists are set by the time
			// AddToServerObjectSubObjectCache(parent) runs.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}


		/// <summary>
		/// Bulk construction Ctor.
		/// </summary>
		/// <param name="data">The initial data used for constructing the object.</param>
		/// <param name="parent">The object's parent.</param>
		/// <param name="aid">The association ID.</param>
		/// <param name="session">The session.</param>
		internal NextManufacturedRecipeDataJob(Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base(session)
		{
		    
			// Same as the bulk constructor above, except that SetParent receives false and the
			// association id is kept.
			SetParent(parent, false);
			LoadData(data);
			// _aid is stored after LoadData. It is the value that OnUpdatedAssociation later sends
			// to the server.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
	    /// Internal Ctor.
	    /// </summary>
		/// <param name="parent">The object's parent.</param>
		/// <param name="notificationCreate">The notification content.</param>
	    internal NextManufacturedRecipeDataJob(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base(session, notificationCreate)
		{
		    
		    SetParent(parent, false);
			// The object type is set by hand because this path skips LoadData, which is where the
			// other constructors set it.
			UpdateObjectType(ObjectType.NextManufacturedRecipeDataJob);

			// Values carried in the notification are applied before the lists exist. The three
			// property cases ProcessUpdateNotification handles touch only scalar fields.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
					
					// Both lists start empty, each with its association id and all five change
					// handlers, so later edits through the lists are forwarded to the server.
					// Items for them can be routed in afterwards through
					// ProcessCreateNotification.
					_fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, AssociationId.NextManufacturedRecipeDataJob_m_spBoardArray, false);
			_fieldBoardArray.ListAdding += OnBoardArrayAdding;
			_fieldBoardArray.ListRemoving += OnBoardArrayRemoving;
			_fieldBoardArray.ListClearing += OnBoardArrayClearing;
			_fieldBoardArray.ListSwapping += OnBoardArraySwapping;
			_fieldBoardArray.ListMoving += OnBoardArrayMoving;
					_fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, AssociationId.NextManufacturedRecipeDataJob_m_spBoard2Array, false);
			_fieldBoard2Array.ListAdding += OnBoard2ArrayAdding;
			_fieldBoard2Array.ListRemoving += OnBoard2ArrayRemoving;
			_fieldBoard2Array.ListClearing += OnBoard2ArrayClearing;
			_fieldBoard2Array.ListSwapping += OnBoard2ArraySwapping;
			_fieldBoard2Array.ListMoving += OnBoard2ArrayMoving;

		    // IsLoaded is set here by hand because LoadData, which normally sets it, is not called
		    // on this path.
		    this.IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Bulk construction Ctor.
		/// </summary>
		/// <param name="parent">The object's parent.</param>
		/// <param name="aid">The association ID.</param>
		/// <param name="session">The session.</param>
		internal NextManufacturedRecipeDataJob(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base(session)
		{
		    
			// Builds an empty, loaded proxy for a given association without contacting the server.
			// The setup matches the notification constructor, except that no values are applied
			// and _aid is stored.
			SetParent(parent, false);
			UpdateObjectType(ObjectType.NextManufacturedRecipeDataJob);
					_fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, AssociationId.NextManufacturedRecipeDataJob_m_spBoardArray, false);
			_fieldBoardArray.ListAdding += OnBoardArrayAdding;
			_fieldBoardArray.ListRemoving += OnBoardArrayRemoving;
			_fieldBoardArray.ListClearing += OnBoardArrayClearing;
			_fieldBoardArray.ListSwapping += OnBoardArraySwapping;
			_fieldBoardArray.ListMoving += OnBoardArrayMoving;
					_fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, AssociationId.NextManufacturedRecipeDataJob_m_spBoard2Array, false);
			_fieldBoard2Array.ListAdding += OnBoard2ArrayAdding;
			_fieldBoard2Array.ListRemoving += OnBoard2ArrayRemoving;
			_fieldBoard2Array.ListClearing += OnBoard2ArrayClearing;
			_fieldBoard2Array.ListSwapping += OnBoard2ArraySwapping;
			_fieldBoard2Array.ListMoving += OnBoard2ArrayMoving;
            _aid = aid;

			this.IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}


		#region IInternalProxy Members


		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
            // Data of any other contract type fails the as-cast and is ignored, and so is a null
            // reference. Only matching data reaches LoadData.
            Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob contractData = data as Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob;
            if (contractData != null)
            {
                LoadData(contractData);
            }
        }


		/// <summary>
		/// Reload data from contract.
		/// </summary>
		/// <param name="data">The contract data to load the object from.</param>
		internal void LoadData(Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob data)
		{

			// LoadData calls that lock the same LockObject are serialized, so field and list
			// updates from two loads cannot interleave.
			lock (LockObject)
			{

                // A resource object that is already loaded is never reloaded, so later data for it
                // is dropped here. Every other object is loaded in full each time this runs.
                if(IsLoaded && this.IsResourceObject)
                  return;

			    // data must not be null, because its OID is read here before any other check.
			    Logger.DoLog("Loading NextManufacturedRecipeDataJob with OID: {0}", data.OID);

				// IsLoaded stays false until the last step, so if any step below throws, the
				// object is left marked as not loaded.
				this.IsLoaded = false; 

				// Negative OIDs are looked up in the session's map and replaced when a match is
				// found. For example, with a mapping from -3 to 812, both data.OID and this
				// object's OID become 812, while an unmapped -3 is kept as it is. The incoming
				// data object itself is changed.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);
				_fieldRecipeDisplayPath = data.RecipeDisplayPath;
				_fieldReasonForRecipeSelection = data.ReasonForRecipeSelection;
				_fieldSetupDisplayPath = data.SetupDisplayPath;




                // This registration happens on every load, reloads included, and it comes before
                // base.LoadData and the list building.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);

				// On the first load the list is created. A resource object gets a proxy without an
				// association id or change handlers. Other objects get the full wiring, so edits
				// are forwarded to the server. Items are then put in with AddInternal rather than
				// through the list's public add.
				if (_fieldBoardArray == null)
				{
					
					if (IsResourceObject)
					{
						_fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, false);
					}
					else 
					{
						_fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, AssociationId.NextManufacturedRecipeDataJob_m_spBoardArray, false);
						_fieldBoardArray.ListAdding += OnBoardArrayAdding;
						_fieldBoardArray.ListRemoving += OnBoardArrayRemoving;
						_fieldBoardArray.ListClearing += OnBoardArrayClearing;
						_fieldBoardArray.ListSwapping += OnBoardArraySwapping;
						_fieldBoardArray.ListMoving += OnBoardArrayMoving;
					}

					// A null list in the data leaves the newly created list empty.
					if (data.BoardArray != null)
					{
						foreach (var itemData in data.BoardArray)
						{
	                        // Each item proxy is fetched or created by ObjectInstanceHelper with
	                        // this list and its association id as context.
	                        NextManufacturedBoardArrayData obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(this.SessionInstance, itemData, _fieldBoardArray, AssociationId.NextManufacturedRecipeDataJob_m_spBoardArray);
							_fieldBoardArray.AddInternal(obj);
						}
					}
				
				}
				else
				{

					// On reload the list is reconciled rather than rebuilt. The map from
					// GetNewIndexesAndObjects is keyed by position: proxies found in it are
					// reloaded in place, and other positions are fetched or created. SyncInternal
					// then receives the whole list in payload order. For example, with three items
					// and keys 0 and 2 in the map, items 0 and 2 keep their proxies and item 1
					// gets a new or cached one.
					if (data.BoardArray != null)
					{
						var changes = _fieldBoardArray.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(data.BoardArray);
						// The new list has one entry per payload item, in the same order, which is
						// what count indexes into the map.
						var newCollection = new List<NextManufacturedBoardArrayData>(data.BoardArray.Count);
						int count = 0;
						foreach (var itemData in data.BoardArray)
						{
							NextManufacturedBoardArrayData obj;
							if (changes.ContainsKey(count))
							{
								obj = changes[count];
								obj.LoadData(itemData);
							}
							else
							{
	                            obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(this.SessionInstance, itemData, _fieldBoardArray, AssociationId.NextManufacturedRecipeDataJob_m_spBoardArray);
							}
							newCollection.Add(obj);
							count++;
						}
						_fieldBoardArray.SyncInternal(newCollection);
					}
					else
					{
						// A null list in reload data empties the existing list.
						_fieldBoardArray.ClearInternal();
					}
				}

				// Board2Array is loaded exactly as BoardArray is, with its own association id and
				// handlers.
				if (_fieldBoard2Array == null)
				{
					
					if (IsResourceObject)
					{
						_fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, false);
					}
					else 
					{
						_fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(this.SessionInstance, this, AssociationId.NextManufacturedRecipeDataJob_m_spBoard2Array, false);
						_fieldBoard2Array.ListAdding += OnBoard2ArrayAdding;
						_fieldBoard2Array.ListRemoving += OnBoard2ArrayRemoving;
						_fieldBoard2Array.ListClearing += OnBoard2ArrayClearing;
						_fieldBoard2Array.ListSwapping += OnBoard2ArraySwapping;
						_fieldBoard2Array.ListMoving += OnBoard2ArrayMoving;
					}

					if (data.Board2Array != null)
					{
						foreach (var itemData in data.Board2Array)
						{
	                        NextManufacturedBoardArrayData obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(this.SessionInstance, itemData, _fieldBoard2Array, AssociationId.NextManufacturedRecipeDataJob_m_spBoard2Array);
							_fieldBoard2Array.AddInternal(obj);
						}
					}
				
				}
				else
				{

					if (data.Board2Array != null)
					{
						var changes = _fieldBoard2Array.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(data.Board2Array);
						var newCollection = new List<NextManufacturedBoardArrayData>(data.Board2Array.Count);
						int count = 0;
						foreach (var itemData in data.Board2Array)
						{
							NextManufacturedBoardArrayData obj;
							if (changes.ContainsKey(count))
							{
								obj = changes[count];
								obj.LoadData(itemData);
							}
							else
							{
	                            obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(this.SessionInstance, itemData, _fieldBoard2Array, AssociationId.NextManufacturedRecipeDataJob_m_spBoard2Array);
							}
							newCollection.Add(obj);
							count++;
						}
						_fieldBoard2Array.SyncInternal(newCollection);
					}
					else
					{
						_fieldBoard2Array.ClearInternal();
					}
				}

				if (IsResourceObject)
				{
    				// Resource objects also go into the static cache, the same cache
    				// OnDeserialization fills.
    				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				// The object type and the completion hook come before IsLoaded is set.
				// OnLoadDataComplete therefore sees the fields and lists already filled while
				// IsLoaded is still false.
				UpdateObjectType(ObjectType.NextManufacturedRecipeDataJob);
                OnLoadDataComplete(data);
                IsLoaded = true;
			}
		}

		#endregion
//####################Constructor End##################################


//####################Public Functions Begin####################		


		public override void Reload()
		{
            if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting NextManufacturedRecipeDataJob.Reload()");
			}
			// Reload runs the same retry loop as creation but without a transaction scope.
			int nRetry = 0;
			while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);						
					}
					else
					{
						// The current state is fetched by OID, parent id and server object id and
						// passed through LoadData. For a loaded resource object, LoadData returns
						// at once, so the reload leaves it unchanged.
						Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob data = GetChannel().Reload( OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);						
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);						
				}				
				catch (Exception ex)
				{
                    Logger.DoLog("NextManufacturedRecipeDataJob.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}			

		}


		/// <summary>
		/// Event handler when Collection item is requested to added in list.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoardArrayAdding(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			// The item is checked against this object's session before the server call, and only
			// the item's OID is sent. The call runs once inside its own scope without the retry
			// loop, so a communication error reaches the caller of the list operation.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().BoardArrayAdd(OID, ParentId, ServerObjectId, ((NextManufacturedBoardArrayData)args.Item).OID);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection item is requested to removed from list.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoardArrayRemoving(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Removal is sent as a position looked up in the current BoardArray, not as the
				// item's OID. If the item is not in the list, IndexOf gives -1 and that is the
				// value the server receives.
				GetChannel().BoardArrayRemove(OID, ParentId, ServerObjectId, BoardArray.IndexOf(((NextManufacturedBoardArrayData)args.Item)));
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection is requested to clear the list.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoardArrayClearing(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Clearing sends only the object's identifiers, with no per-item data.
				GetChannel().BoardArrayClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection is requested to swap list items.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoardArraySwapping(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Value1 and Value2 from the list's event arguments are passed through unchanged
				// as the two positions to swap.
				GetChannel().BoardArraySwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection is requested to move list items.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoardArrayMoving(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// For a move, the two positions are passed in the order the list supplied them.
				GetChannel().BoardArrayMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		/// <summary>
		/// Event handler when Collection item is requested to added in list.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoard2ArrayAdding(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// This matches the BoardArray add, but it calls the Board2Array server operation.
				ValidateObjectSessionInstances(args.Item);
				GetChannel().Board2ArrayAdd(OID, ParentId, ServerObjectId, ((NextManufacturedBoardArrayData)args.Item).OID);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection item is requested to removed from list.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoard2ArrayRemoving(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The removal position is looked up in Board2Array, so the same item can have a
				// different index here than in BoardArray.
				GetChannel().Board2ArrayRemove(OID, ParentId, ServerObjectId, Board2Array.IndexOf(((NextManufacturedBoardArrayData)args.Item)));
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection is requested to clear the list.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoard2ArrayClearing(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Only Board2Array is cleared on the server; BoardArray is not affected.
				GetChannel().Board2ArrayClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection is requested to swap list items.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoard2ArraySwapping(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Swap and move for the second list use the same position arguments as for the
				// first.
				GetChannel().Board2ArraySwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
		
		/// <summary>
		/// Event handler when Collection is requested to move list items.
		/// </summary>
		/// <param name="args">The event data.</param>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		private int OnBoard2ArrayMoving(object sender, ListChangeArgs args)
		{
			int nRetn = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().Board2ArrayMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			
			return nRetn;
		}
//####################Public Functions End######################


//####################Properties Begin##########################




		/// <summary>
		/// Proxy Property for RecipeDisplayPath.
		/// Display Path of the recipe to produced next.
		/// 
		/// 
		/// SAMPLE VALUES: Empty String, C:\ProgramData\CYRETIX\Siplace\Placement\Recipes\Automatic\UM140_TOP.rcp
        /// 
		/// </summary>
		[RangeValue(200)]
		[DefaultValue("")]
		[Documentation("Display Path of the recipe to produced next.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Supporting getter/setter have extra code.")]
		public string RecipeDisplayPath
		{
			get 
			{
				return _fieldRecipeDisplayPath;
			}set
			{
				// Unchanged values return early, so no server call, rollback entry or transaction
				// is made. A null value passed here is compared, not rejected.
				if (string.Equals(_fieldRecipeDisplayPath, value))
				{					
					return;
				}
				// The server is written first. Only after that succeeds is the old value recorded
				// with RollbackManager and the field replaced, so a failed call leaves both the
				// field and the rollback log as they were.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nRetry = 0;
					// If the retry limit is reached without a successful call, the field keeps its
					// old value and the scope is still committed after the loop.
					while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								GetChannel().set_RecipeDisplayPath(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldRecipeDisplayPath, PropertyId.NextManufacturedRecipeDataJob_RecipeDisplayPath, this);
								_fieldRecipeDisplayPath = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
						}
						catch (Exception ex)
                        {
                            Logger.DoLog("NextManufacturedRecipeDataJob:string RecipeDisplayPath: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}						
					transactionScope.Commit();
				}
				
			}
		}
		

		/// <summary>
		/// Proxy Property for ReasonForRecipeSelection.
		/// Bitset of reasons for the recipe selection.
		/// 
		/// 
		/// MINIMUM VALUE: 0
		/// 
		/// SAMPLE VALUES: 5
		/// 
		/// MAXIMUM VALUE: 7
		/// 
		/// 
		/// Possible values for the various bit come from RecipeReasonForChange
		/// 
		///  
		///         0  = None,
		///         1  = ProductChangeover,
		///         4  = BoardTypeChanged,
		///     
		/// 
		/// 
		/// 
		/// 
		/// Possible values for the various bits come from RecipeReasonForChange.
		/// 
		/// 
		/// 
		/// </summary>
		[RangeValue(0,7)]
		[DefaultValue(0)]
		[Documentation("Bitset of reasons for the recipe selection.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Supporting getter/setter have extra code.")]
		public int ReasonForRecipeSelection
		{
			get 
			{
				return _fieldReasonForRecipeSelection;
			}set
			{
				// This is an int comparison, so setting 5 when the field already holds 5 makes no
				// server call and opens no transaction.
				if (_fieldReasonForRecipeSelection.Equals(value))
				{					
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nRetry = 0;
					while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								// The value is sent as given; the 0 to 7 range is stated only by
								// the RangeValue attribute. For example, 5 sends both documented
								// bits, 1 and 4.
								GetChannel().set_ReasonForRecipeSelection(OID, ParentId, ServerObjectId, value);
								// The rollback entry stores the value being replaced, under this
								// property's id, for IUndo.Undo to swap back.
								RollbackManager.Set(_fieldReasonForRecipeSelection, PropertyId.NextManufacturedRecipeDataJob_ReasonForRecipeSelection, this);
								_fieldReasonForRecipeSelection = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
						}
						catch (Exception ex)
                        {
                            Logger.DoLog("NextManufacturedRecipeDataJob:int ReasonForRecipeSelection: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}						
					transactionScope.Commit();
				}
				
			}
		}
		

		/// <summary>
		/// Proxy Property for SetupDisplayPath.
		/// Display Path of the setup to be produced next.
		/// 
		/// 
		/// SAMPLE VALUES: Empty String, C:\ProgramData\CYRETIX\Siplace\Setups\Automatic\UM140_TOP.set
        /// 
		/// </summary>
		[RangeValue(200)]
		[DefaultValue("")]
		[Documentation("Display Path of the setup to be produced next.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Supporting getter/setter have extra code.")]
		public string SetupDisplayPath
		{
			get 
			{
				return _fieldSetupDisplayPath;
			}set
			{
				// Unchanged paths return early.
				if (string.Equals(_fieldSetupDisplayPath, value))
				{					
					return;
				}
				// This uses the same order as the other setters: server write, then rollback
				// record, then field update.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int nRetry = 0;
					while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								GetChannel().set_SetupDisplayPath(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldSetupDisplayPath, PropertyId.NextManufacturedRecipeDataJob_SetupDisplayPath, this);
								_fieldSetupDisplayPath = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
						}
						catch (Exception ex)
                        {
                            Logger.DoLog("NextManufacturedRecipeDataJob:string SetupDisplayPath: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}						
					transactionScope.Commit();
				}
				
			}
		}
		

        /// <summary>
        /// Proxy PyxACT Collection Property for BoardArray (m_spBoardArray).
        /// 
        /// 
        /// 
        /// Board Array that is planed to be produced.
        /// 
        /// 
        /// 
        /// </summary>
		[Documentation("Board Array that is planed to be produced.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("NextManufacturedBoardArrayData", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<NextManufacturedBoardArrayData> BoardArray
		{
			get
			{
				// Returns the live list proxy, which is null until LoadData or an internal
				// constructor creates it. Edits through it reach the OnBoardArray handlers only
				// when those were wired, which a resource object's list does not have.
				return _fieldBoardArray;
			}
		}

        /// <summary>
        /// Proxy PyxACT Collection Property for Board2Array (m_spBoard2Array).
        /// 
        /// 
        /// 
        /// Board Array that is planed to be produced in synchronous dual conveyor.
        /// 
        /// 
        /// 
        /// </summary>
		[Documentation("Board Array that is planed to be produced in synchronous dual conveyor.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("NextManufacturedBoardArrayData", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<NextManufacturedBoardArrayData> Board2Array
		{
			get
			{
				// This is the same kind of list proxy as BoardArray, with its own association id
				// and its own handlers.
				return _fieldBoard2Array;
			}
		}

//####################Properties End##########################


//####################Methods Begin############################


		/// <summary>
		/// Handle associations updates triggered by mediator.
		/// </summary>
		/// <exception cref="System.Net.Sockets.SocketException">Occured due to unreachable service.</exception>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting NextManufacturedRecipeDataJob.OnUpdatedAssociation()");
			}
			// This reports the association stored in _aid using the retry loop. Unlike the
			// setters, it opens no transaction scope.
			int nRetry = 0;
			while (nRetry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);						
					}
					else
					{
						// The object is addressed by its OID with its parent and server object ids,
						// and the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, cex, SessionInstance);						
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);						
				}				
				catch (Exception ex)
				{
                    Logger.DoLog("NextManufacturedRecipeDataJob.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}	

		}


		private Contracts.Service.Business.Objects.INextManufacturedRecipeDataJob GetChannel()  
		{
			// The channel is looked up from SessionManager by contract name on every call, so each
			// remote operation uses whatever channel the session holds at that moment.
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.INextManufacturedRecipeDataJob>("INextManufacturedRecipeDataJob", SessionInstance);
		}


		object IProxy.GetProxy()
		{
			// Returns the service channel, not this proxy object.
			return GetChannel();
		}
		#region IInternalProxy Members



		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			// The notification's integer association id chooses which list receives the new item.
			// Ids that match neither list go to the custom hook. Both lists must already exist
			// when this runs.
			switch ((AssociationId)notificationCreate.AID_Int)
			{

				case AssociationId.NextManufacturedRecipeDataJob_m_spBoardArray:
					_fieldBoardArray.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.NextManufacturedRecipeDataJob_m_spBoard2Array:
					_fieldBoard2Array.ProcessCreateNotification(notificationCreate);
					break;
			
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;

			}
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// Each list is asked in turn, BoardArray first, and the first one that reports
			// handling the OID ends the search. The custom hook runs only when neither list claims
			// it. Both lists must exist here.
			if (_fieldBoardArray.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if (_fieldBoard2Array.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order. Each carries a property id, a version and a new value
			// that is cast to the field's type, so a value of the wrong type throws. The field is
			// passed by reference so that SetVersionAndUpdate can write it together with the
			// version.
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				Int32 version = packet.Version;
				switch((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.NextManufacturedRecipeDataJob_RecipeDisplayPath:
						this.SetVersionAndUpdate(PropertyId.NextManufacturedRecipeDataJob_RecipeDisplayPath, version, ref _fieldRecipeDisplayPath, (string)packet.NewValue);
						break;
					case PropertyId.NextManufacturedRecipeDataJob_ReasonForRecipeSelection:
						this.SetVersionAndUpdate(PropertyId.NextManufacturedRecipeDataJob_ReasonForRecipeSelection, version, ref _fieldReasonForRecipeSelection, (int)packet.NewValue);
						break;
					case PropertyId.NextManufacturedRecipeDataJob_SetupDisplayPath:
						this.SetVersionAndUpdate(PropertyId.NextManufacturedRecipeDataJob_SetupDisplayPath, version, ref _fieldSetupDisplayPath, (string)packet.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		#endregion

		#region IFindObject members

		/// <see cref="IObject.FindObject(int nOid)"/>
		public override IObject FindObject(int nOid)
		{
			IObject returnValue = null;
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting NextManufacturedRecipeDataJob[{1}]:FindObject({0})", nOid, this.OID);
			}

			// The finally block logs the result even while an exception is being rethrown. In that
			// case returnValue is still null, so it logs "did not find".
			try
			{
				returnValue = InternalFindObject(nOid);				
			}
			catch (Exception ex)
			{
                Logger.DoLog("NextManufacturedRecipeDataJob.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (returnValue != null)
				{		
                    Logger.DoLog("NextManufacturedRecipeDataJob[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.OID);
				}
				else
				{				
                    Logger.DoLog("NextManufacturedRecipeDataJob[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}
			return returnValue;
		}


		/// <see cref="IObject.FindObjectDeep(int nOid)"/>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject returnValue = null;

			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting NextManufacturedRecipeDataJob[{1}]:FindObjectDeep({0})", nOid, this.OID);
			}

			try
			{
			    // This is the same wrapper, around the deep search.
			    returnValue = InternalFindObjectDeep(nOid);
				
			}
			catch (Exception ex)
			{
                Logger.DoLog("NextManufacturedRecipeDataJob.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (returnValue != null)
				{		
                    Logger.DoLog("NextManufacturedRecipeDataJob[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.OID);
				}
				else
				{				
                    Logger.DoLog("NextManufacturedRecipeDataJob[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}
			return returnValue;
		}


		/// <see cref="IObject.GetChildServerObjects(bool,int)"/>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
			// The dictionary is required because the finally block reads its Count, even when the
			// traversal throws.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting NextManufacturedRecipeDataJob[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);				
			}
			catch (Exception ex)
			{
                Logger.DoLog("NextManufacturedRecipeDataJob.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
			    Logger.DoLog("NextManufacturedRecipeDataJob[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}


		/// <see cref="IObject.GetChildSubObjects()"/>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				// Unlike the other wrappers, this one writes no debug entry before the traversal.
				InternalGetChildSubObjects(childObjects);				
			}
			catch (Exception ex)
			{
                Logger.DoLog("NextManufacturedRecipeDataJob.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}


		/// <see cref="IObject.FindServerObject(int nServerObjectId)"/>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject returnValue = null;
			
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting NextManufacturedRecipeDataJob[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			}

			try
			{
				// Errors are logged and rethrown, and the finally block logs the outcome by server
				// object id.
				returnValue = InternalFindServerObject(nServerObjectId);
				
			}
			catch (Exception ex)
			{
                Logger.DoLog("NextManufacturedRecipeDataJob.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}

			finally
			{
				if (returnValue != null)
				{		
                    Logger.DoLog("NextManufacturedRecipeDataJob[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, this.OID);
				}
				else
				{				
                    Logger.DoLog("NextManufacturedRecipeDataJob[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}
			return returnValue;
		}


		/// <see cref="IObject.IsReferencedInHierarchy(int nOid)"/>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool blReturn = false;
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting NextManufacturedRecipeDataJob[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}

			try
			{
				blReturn = InternalIsReferencedInHierarchy(nOid);				
			}
			catch (Exception ex)
			{
                Logger.DoLog("NextManufacturedRecipeDataJob.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The result is logged in finally, so a lookup that throws is logged as returning
				// false.
				Logger.DoLog("NextManufacturedRecipeDataJob[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blReturn, this.OID);
			}
			return blReturn;
		}
		#endregion

#region IUndo interface members
	   void IUndo.Undo(UndoOperation operation)
		{
		    // Only the first property of the operation is used. For example, if the field holds 4
		    // and the operation holds 1, then after the call the field is 1 and the operation
		    // holds 4, so running the same operation again restores 4.
		    UndoProperty property = operation[0];
			PropertyId propId = (PropertyId)property.Id;
            object value = property.Value;

			switch (propId)
			{
				case PropertyId.NextManufacturedRecipeDataJob_RecipeDisplayPath:
	                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldRecipeDisplayPath + "] Orig Value = [" + value + "].", "Undo");
					object oldRecipeDisplayPath = _fieldRecipeDisplayPath;
					_fieldRecipeDisplayPath = (string) value;
                    // The displaced current value is handed back to the operation for a later redo.
                    value = oldRecipeDisplayPath;
					break;
				case PropertyId.NextManufacturedRecipeDataJob_ReasonForRecipeSelection:
	                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldReasonForRecipeSelection + "] Orig Value = [" + value + "].", "Undo");
					object oldReasonForRecipeSelection = _fieldReasonForRecipeSelection;
					// (int) unboxes the stored value, so it must be a boxed int or the cast
					// throws.
					_fieldReasonForRecipeSelection = (int) value;
                    value = oldReasonForRecipeSelection;
					break;
				case PropertyId.NextManufacturedRecipeDataJob_SetupDisplayPath:
	                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSetupDisplayPath + "] Orig Value = [" + value + "].", "Undo");
					object oldSetupDisplayPath = _fieldSetupDisplayPath;
					_fieldSetupDisplayPath = (string) value;
                    value = oldSetupDisplayPath;
					break;
				default:
					// Unknown property ids go to OnCustomUndo.
					value = OnCustomUndo(propId, value);
					break;
			}
		    // The write-back happens after the switch in every case, including the value returned
		    // by the custom hook.
		    property.Value = value;
		}

#endregion

        public override IObject InternalFindObject(int nOid)
		{
			try
			{	
				// The search order is this object, then BoardArray's items, then BoardArray
				// itself, then the same two steps for Board2Array, then the custom hook. The first
				// match wins, and a null list is skipped.
				if (this.OID == nOid)
				{
					return this;
				}
				IObject retn = null;
				
				if (_fieldBoardArray != null)
				{
					retn = ((InternalIObject)_fieldBoardArray).InternalFindObject(nOid);
					if(retn != null)
					{
						return retn;
					}
					if(((IObject)_fieldBoardArray).OID == nOid)
					{
						return _fieldBoardArray;
					}
				}
				if (_fieldBoard2Array != null)
				{
					retn = ((InternalIObject)_fieldBoard2Array).InternalFindObject(nOid);
					if(retn != null)
					{
						return retn;
					}
					if(((IObject)_fieldBoard2Array).OID == nOid)
					{
						return _fieldBoard2Array;
					}
				}

				retn = OnInternalFindObject(nOid);
				return retn;
			}
				catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataJob.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{	
				// This uses the same order as InternalFindObject, but each list is asked to search
				// deeply.
				IObject retn = null;
				if (this.OID == nOid)
				{
					return this;
				}
				if (_fieldBoardArray != null)
				{
					retn = ((InternalIObject)_fieldBoardArray).InternalFindObjectDeep(nOid);
					if(retn != null)
					{
						return retn;
					}
					if(((IObject)_fieldBoardArray).OID == nOid)
					{
						return _fieldBoardArray;
					}
				}
				if (_fieldBoard2Array != null)
				{
					retn = ((InternalIObject)_fieldBoard2Array).InternalFindObjectDeep(nOid);
					if(retn != null)
					{
						return retn;
					}
					if(((IObject)_fieldBoard2Array).OID == nOid)
					{
						return _fieldBoard2Array;
					}
				}

				retn = OnInternalFindObjectDeep(nOid);
				return retn;
			}
				catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataJob.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{	
				// Only the two lists and the hook are searched, and this object's own OID is never
				// compared with the server object id.
				IObject retn = null;
				
				if (_fieldBoardArray != null)
				{
					retn = ((InternalIObject)_fieldBoardArray).InternalFindServerObject(nServerObjectId);
					if(retn != null)
					{
						return retn;
					}
				}
				if (_fieldBoard2Array != null)
				{
					retn = ((InternalIObject)_fieldBoard2Array).InternalFindServerObject(nServerObjectId);
					if(retn != null)
					{
						return retn;
					}
				}

				retn = OnInternalFindServerObject(nServerObjectId);
				
				return retn;
			}
				catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataJob.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
			try
			{
				// The level is raised before descending, so the lists and the hook see one more
				// than the caller passed. For example, a call at level 2 reaches both lists at
				// level 3. Lists that are resource objects are skipped.
				nHierarchyLevel ++;
                if(_fieldBoardArray != null && !((IObject)_fieldBoardArray).IsResourceObject)
				{
					((InternalIObject)_fieldBoardArray).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                if(_fieldBoard2Array != null && !((IObject)_fieldBoard2Array).IsResourceObject)
				{
					((InternalIObject)_fieldBoard2Array).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
				catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataJob.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
                // This object is added first, ahead of any list content. Lists that are resource
                // or named objects are left out, and the hook runs last.
                childObjects.Add(this);
				if(_fieldBoardArray != null && !((IObject)_fieldBoardArray).IsResourceObject && !((IObject)_fieldBoardArray).IsNamedObject)
				{
					((InternalIObject)_fieldBoardArray).InternalGetChildSubObjects(childObjects);
				}
				if(_fieldBoard2Array != null && !((IObject)_fieldBoard2Array).IsResourceObject && !((IObject)_fieldBoard2Array).IsNamedObject)
				{
					((InternalIObject)_fieldBoard2Array).InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
				catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataJob.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				bool blReturn = false;
				
				// Returns true if the OID is this object, an item in either list, or either list
				// itself, checked in that order before the custom hook decides.
				if (this.OID == nOid)
				{
					return true;
				}

				if (_fieldBoardArray != null)
				{
					blReturn = ((InternalIObject)_fieldBoardArray).InternalIsReferencedInHierarchy(nOid);
					if(blReturn == true)
					{
						return true;
					}
					if(((IObject)_fieldBoardArray).OID == nOid)
                    {
                        return true;
                    }
                }
				if (_fieldBoard2Array != null)
				{
					blReturn = ((InternalIObject)_fieldBoard2Array).InternalIsReferencedInHierarchy(nOid);
					if(blReturn == true)
					{
						return true;
					}
					if(((IObject)_fieldBoard2Array).OID == nOid)
                    {
                        return true;
                    }
                }

				return OnInternalIsReferencedInHierarchy(nOid);
			}
				catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataJob.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

//####################Methods End##############################


	}
}
