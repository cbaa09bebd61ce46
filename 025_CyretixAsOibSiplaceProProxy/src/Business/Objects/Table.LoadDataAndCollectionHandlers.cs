/*
 * Loads server data into a Table proxy, reloads it over the channel, and turns edits to its
 * collections and its X offset into server calls. LoadData runs under LockObject. It remaps a
 * negative OID, registers the object in the session cache and copies the primitive fields. It then
 * builds the four collection proxies, or on a later load reconciles them in place. Reload fetches
 * the data with retries and passes it to LoadData. The change handlers wired onto non-resource
 * proxies send each edit to the server in its own TransactionScope, except the track area
 * handlers, which reject edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// A Table object is the physical object to hold a tray or many other types of fixtures. 
    /// A tray only occupies one table. The tables can be used to describe palletized feeder 
    /// racks which are transferred in and out of the machine. The table definition allows the 
    /// component to take itself into account and automatically prevent collisions. The tables 
    /// are defined by an origin offset from the board origin and offsets of each of the four 
    /// corners of the table. At the platform level the tables are defined in two groups left 
    /// and right which are used in a mirrored configuration.
    /// </summary>
    public sealed partial class Table : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region --- Methods ---

        /// <summary>
        /// Copies a data contract into this proxy; data must be non-null because its OID is read at
        /// once. A second call on a non-resource object keeps the existing collection proxies and
        /// brings their contents in line with the new data.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table data)
        {
            // The whole load, including collection reconciliation, happens inside one lock on
            // LockObject.
            lock(LockObject)
			{
        		Logger.DoLog("Loading Table with OID: {0}", data.OID);

			    // A resource object is loaded once; a non-resource object is fully reloaded on
			    // every call.
			    if(IsLoaded && IsResourceObject)
					return;
			    
			    // IsLoaded is set back to true only at the very end, so a load that throws part
			    // way leaves it false.
			    IsLoaded = false;

            	// A negative OID is replaced from SessionInstance.MapOids when a mapping exists,
            	// and the data contract itself is changed. For example, a mapping of -5 to 1234
            	// registers this object under 1234; an unmapped negative OID is kept as it is.
            	if(data.OID < 0)
			    {
			        if (SessionInstance.MapOids.ContainsKey(data.OID))
			        {
			            data.OID = SessionInstance.MapOids[data.OID];
			        }
			    }

                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);


				// The fields are assigned directly instead of through the property setters, so
				// loading makes no server call and adds no rollback entry.
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				_fieldOffsetZ = data.OffsetZ;
				_fieldFrozen = data.Frozen;
				_fieldSplitLevel = data.SplitLevel;


				base.LoadData(data);
				// The first load creates the proxy and fills it from data. Later loads keep the
				// same DictionaryProxy instance and reconcile it.
				if( _fieldTrackAreas == null)
				{
					var arguments = new List<bool>
					{
						false
					};
					// A resource object gets a proxy with no association id and no handlers. A
					// non-resource object gets the association id and has add, remove and clear
					// wired to the handlers below.
					if (IsResourceObject)
					{
						_fieldTrackAreas = new DictionaryProxy<int,TrackArea>(SessionInstance, this, false, arguments);
					}
					else
					{
						_fieldTrackAreas = new DictionaryProxy<int,TrackArea>(SessionInstance, this, AssociationId.Table_m_spTrackAreas, false, arguments);
        				_fieldTrackAreas.DictionaryAdding += new DictionaryChangeEvent (OnTrackAreasAdding);
				        _fieldTrackAreas.DictionaryRemoving += new DictionaryChangeEvent (OnTrackAreasRemoving);
				        _fieldTrackAreas.DictionaryClearing += new DictionaryChangeEvent (OnTrackAreasClearing);
					}
					// A null TrackAreas on the first load leaves the new dictionary empty.
					if(data.TrackAreas != null)
					{
						foreach(KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea> pair in data.TrackAreas)
						{
							int key = pair.Key;
							int tempInt = key;
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea value = pair.Value;
							// GetOrCreateNonserver gives a TrackArea proxy for the contract, tied
							// to _fieldTrackAreas and this association.
							TrackArea tempTrackArea = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea, TrackArea>(SessionInstance, value, _fieldTrackAreas, AssociationId.Table_m_spTrackAreas, false);
							_fieldTrackAreas.AddInternal(tempInt, tempTrackArea);
						}
					}
				}
				else
				{
					if(data.TrackAreas != null)
					{
						// removedItems lists the entries to delete after the loop. newItems
						// decides which keys that already exist get a fresh proxy.
						var removedItems = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<int, TrackArea, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea>(_fieldTrackAreas, data.TrackAreas, out System.Collections.Generic.Dictionary<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea> newItems);

						foreach (var pair in data.TrackAreas)
						{
							var key = pair.Key;
							var tempInt = key;
							var value = pair.Value;
							var tempTrackArea = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea, TrackArea>(SessionInstance, value, _fieldTrackAreas, AssociationId.Table_m_spTrackAreas, false);
							// Traced per key: a missing key is added; an existing key found in
							// newItems is removed and re-added with the new proxy; an existing key
							// not in newItems keeps its current proxy.
							if (!_fieldTrackAreas.ContainsKey(tempInt))
							{
								_fieldTrackAreas.AddInternal(tempInt, tempTrackArea);
							}
							else
							{
								if (newItems.ContainsKey(tempInt))
								{
									_fieldTrackAreas.RemoveInternal(tempInt);
									_fieldTrackAreas.AddInternal(tempInt, tempTrackArea);
								}
							}
						}

						// Removals run after all adds and replacements.
						foreach(var pair in removedItems)
						{
							_fieldTrackAreas.RemoveInternal(pair.Key);
						}

						// Each removed item that is not null is given the collection as parent
						// again and added back to the sub-object cache.
						foreach(var pair in removedItems)
						{
							if(pair.Value != null)
							{
								pair.Value.SetParent(_fieldTrackAreas, false);
								pair.Value.AddToServerObjectSubObjectCache(_fieldTrackAreas);
							}
						}
					}
                    else
					{
						_fieldTrackAreas.ClearInternal();
					}
				}


								// Comments_CR maps each key to a pair of collection rank and text.
								// For example, {3: (7, "abc")} adds key 3 with the value "abc" and
								// rank 7.
								if( _fieldComments == null)
				{
					var arguments = new List<bool>
					{
						false
					};
					if (IsResourceObject)
					{
						_fieldComments = new DictionaryProxy<int,string>(SessionInstance, this, false, arguments);
					}
					else
					{
						_fieldComments = new DictionaryProxy<int,string>(SessionInstance, this, AssociationId.Table_m_spComments, false, arguments);
        				_fieldComments.DictionaryAdding += new DictionaryChangeEvent (OnCommentsAdding);
				        _fieldComments.DictionaryRemoving += new DictionaryChangeEvent (OnCommentsRemoving);
				        _fieldComments.DictionaryClearing += new DictionaryChangeEvent (OnCommentsClearing);
					}
					if(data.Comments_CR != null)
					{
						foreach(KeyValuePair<int, KeyValuePair<int, string>> pair in data.Comments_CR)
						{
							int key = pair.Key;
							int tempInt = key;
							string temp = pair.Value.Value;
							int collectionRank = pair.Value.Key;
							string value = temp;
							_fieldComments.AddInternal(tempInt, value, collectionRank);
						}
					}
				}
				else
				{
					if(data.Comments_CR != null)
					{
						// The helper takes the field by ref and returns the keys that are
						// candidates for removal.
						var itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);

						foreach(KeyValuePair<int, KeyValuePair<int, string>> pair in data.Comments_CR)
						{
							int key = pair.Key;
							int tempInt = key;
							string temp = pair.Value.Value;
							int collectionRank = pair.Value.Key;
							string value = temp;
							// Only key and rank are checked here, not the text. Key 3 with rank 7
							// already stored is left alone, but data holding key 3 with rank 8
							// replaces it.
							if(!_fieldComments.ContainsCollectionRecord(tempInt, collectionRank))
							{
								if (_fieldComments.ContainsKey(tempInt))
								{
									_fieldComments.RemoveInternal(tempInt);
									// Dropping the key from itemsToBeRemoved stops the final loop
									// from deleting the entry that was just re-added.
									itemsToBeRemoved.Remove(tempInt);
								}
								_fieldComments.AddInternal(tempInt, value, collectionRank);
							}
						}
						
						foreach(var removeKey in itemsToBeRemoved)
						{
							_fieldComments.RemoveInternal(removeKey);
						}
					}
                    else
					{
						_fieldComments.ClearInternal();
					}
				}


								// Track informations follow the same create-or-reconcile pattern
								// as track areas, but their handlers send changes to the server.
								if( _fieldTrackInformations == null)
				{
					var arguments = new List<bool>
					{
						false
					};
					if (IsResourceObject)
					{
						_fieldTrackInformations = new DictionaryProxy<int,TrackInformation>(SessionInstance, this, false, arguments);
					}
					else
					{
						_fieldTrackInformations = new DictionaryProxy<int,TrackInformation>(SessionInstance, this, AssociationId.Table_m_spTrackInformations, false, arguments);
        				_fieldTrackInformations.DictionaryAdding += new DictionaryChangeEvent (OnTrackInformationsAdding);
				        _fieldTrackInformations.DictionaryRemoving += new DictionaryChangeEvent (OnTrackInformationsRemoving);
				        _fieldTrackInformations.DictionaryClearing += new DictionaryChangeEvent (OnTrackInformationsClearing);
					}
					if(data.TrackInformations != null)
					{
						foreach(KeyValuePair<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation> pair in data.TrackInformations)
						{
							int key = pair.Key;
							int tempInt = key;
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation value = pair.Value;
							TrackInformation tempTrackInformation = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation, TrackInformation>(SessionInstance, value, _fieldTrackInformations, AssociationId.Table_m_spTrackInformations, false);
							_fieldTrackInformations.AddInternal(tempInt, tempTrackInformation);
						}
					}
				}
				else
				{
					if(data.TrackInformations != null)
					{
						var removedItems = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<int, TrackInformation, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation>(_fieldTrackInformations, data.TrackInformations, out System.Collections.Generic.Dictionary<int, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation> newItems);

						foreach (var pair in data.TrackInformations)
						{
							var key = pair.Key;
							var tempInt = key;
							var value = pair.Value;
							var tempTrackInformation = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation, TrackInformation>(SessionInstance, value, _fieldTrackInformations, AssociationId.Table_m_spTrackInformations, false);
							if (!_fieldTrackInformations.ContainsKey(tempInt))
							{
								_fieldTrackInformations.AddInternal(tempInt, tempTrackInformation);
							}
							else
							{
								if (newItems.ContainsKey(tempInt))
								{
									_fieldTrackInformations.RemoveInternal(tempInt);
									_fieldTrackInformations.AddInternal(tempInt, tempTrackInformation);
								}
							}
						}

						foreach(var pair in removedItems)
						{
							_fieldTrackInformations.RemoveInternal(pair.Key);
						}

						foreach(var pair in removedItems)
						{
							if(pair.Value != null)
							{
								pair.Value.SetParent(_fieldTrackInformations, false);
								pair.Value.AddToServerObjectSubObjectCache(_fieldTrackInformations);
							}
						}
					}
                    else
					{
						_fieldTrackInformations.ClearInternal();
					}
				}


								// External links are an ordered list, so besides add, remove and
								// clear, the non-resource proxy also wires swap and move handlers.
								if(_fieldExternalLinks == null)
				{
					if (IsResourceObject)
					{
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false);
					}
					else
					{
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.Table_m_spExternalLinks, false);
        				_fieldExternalLinks.ListAdding += new ListChangeEvent (OnExternalLinksAdding);
				        _fieldExternalLinks.ListRemoving += new ListChangeEvent (OnExternalLinksRemoving);
				        _fieldExternalLinks.ListClearing += new ListChangeEvent (OnExternalLinksClearing);
				        _fieldExternalLinks.ListSwapping += new ListChangeEvent (OnExternalLinksSwapping);
				        _fieldExternalLinks.ListMoving += new ListChangeEvent (OnExternalLinksMoving);
					}
					if(data.ExternalLinks != null)
					{
						foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink item in data.ExternalLinks)
						{
							ExternalLink tempExternalLink  = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.Table_m_spExternalLinks, false);
							_fieldExternalLinks.AddInternal(tempExternalLink);
						}
					}
				}
				else
				{
					if(data.ExternalLinks != null)
					{
						// newItems maps a position in data.ExternalLinks to an ExternalLink proxy.
						// Those proxies are reused and refreshed with LoadData, and every other
						// position is filled through GetOrCreateNonserver.
						var newItems = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);

						// temp is built in data order. For example, with three links and newItems
						// holding positions 0 and 2, positions 0 and 2 reuse and reload proxies,
						// and position 1 comes from GetOrCreateNonserver.
						List<ExternalLink> temp = new List<ExternalLink>(data.ExternalLinks.Count);
						int i = 0;
						foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink item in data.ExternalLinks)
						{
							ExternalLink tempExternalLink = null;
							if(newItems.ContainsKey(i))
							{
								tempExternalLink = newItems[i];
								tempExternalLink.LoadData(item);
							}
							else
							{
								tempExternalLink = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.Table_m_spExternalLinks, false);
							}
							
							temp.Add(tempExternalLink);
							i++;
						}
						
                        // SyncInternal receives the whole ordered list at once, rather than item
                        // by item as in the dictionary cases.
                        _fieldExternalLinks.SyncInternal(temp);
                    }
                    else
                    {
						_fieldExternalLinks.ClearInternal();
                    }
                }


								// Only the type's OID is stored, and _fieldType is set to null so
								// that any type object held from before the id changed is no
								// longer kept.
								_fieldTypeId.SetOID(data.Type, SessionInstance);
				_fieldType = null;

				UpdateObjectType(ObjectType.Table);

				// OnLoadDataComplete runs while IsLoaded is still false; IsLoaded turns true only
				// after it returns.
				OnLoadDataComplete(data);
				IsLoaded = true;
            }
        }

		/// <summary>
		/// Sends a forcefully request to the server to reload all data of this business
		/// object.
		/// </summary>
		/// <exception cref="CommunicationException" />
		public override void Reload()
		{
			// retryAttempts is advanced only inside the ReliableChannelHelper calls, which take it
			// by ref. The loop repeats until a load succeeds or the count reaches
			// MaxNumberOfRetryAttempts.
			int retryAttempts = 0;
			while(retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// While the service is marked dead and the session is not initializing, a
					// liveness check is forced, and continue tests the loop condition again
					// without fetching.
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
						continue;
					}
					
					// LoadNi fetches by the current OID, and the result goes through the same
					// LoadData path as the first load. The service is marked alive only after that
					// succeeds.
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table data = GetChannel().LoadNi(OID);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					return;
				}
				catch(System.ServiceModel.CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch(System.Exception ex)
				{
					Logger.DoLog("Table.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Each of the three track area handlers throws NotSupportedException, so any add, remove
		/// or clear that raises these events fails.
		/// </summary>
		private static int OnTrackAreasAdding (object sender, DictionaryChangeArgs args)
		{
		    throw new System.NotSupportedException ("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
		}
		
		private static int OnTrackAreasRemoving (object sender, DictionaryChangeArgs args)
		{
		    throw new System.NotSupportedException ("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
		}
		
		private static int OnTrackAreasClearing (object sender, DictionaryChangeArgs args)
		{
		    throw new System.NotSupportedException ("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
		}

		
		/// <summary>
		/// Each comment change is sent to the server inside its own TransactionScope. Commit is
		/// reached only if the channel call returns, so a throwing call leaves the scope disposed
		/// without committing.
		/// </summary>
		private int OnCommentsAdding (object sender, DictionaryChangeArgs args)
		{
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// Only the add handler returns a value from the server, the result of
				// CommentsAdd2. The other comment, track information and external link handlers
				// return -1.
				returnValue = GetChannel().CommentsAdd2(OID, (int) args.Key, (string) args.Value);
				scope.Commit();
			}
			
			return returnValue;
		}
		
		private int OnCommentsRemoving (object sender, DictionaryChangeArgs args)
		{
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsRemove(OID, (int) args.Key);
				scope.Commit();
			}
			
			return returnValue;
		}
		
		private int OnCommentsClearing (object sender, DictionaryChangeArgs args)
		{
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsClear(OID);
				scope.Commit();
			}
			
			return returnValue;
		}

		
		/// <summary>
		/// The value is checked by ValidateObjectSessionInstances before its OID is sent. It must
		/// be a TrackInformation, or the cast throws InvalidCastException.
		/// </summary>
		private int OnTrackInformationsAdding (object sender, DictionaryChangeArgs args)
		{
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Value);
				GetChannel().TrackInformationsAdd(OID, (int) args.Key, ((TrackInformation) args.Value).OID);
				scope.Commit();
			}
			
			return returnValue;
		}
		
		private int OnTrackInformationsRemoving (object sender, DictionaryChangeArgs args)
		{
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().TrackInformationsRemove(OID, (int) args.Key);
				scope.Commit();
			}
			
			return returnValue;
		}
		
		private int OnTrackInformationsClearing (object sender, DictionaryChangeArgs args)
		{
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().TrackInformationsClear(OID);
				scope.Commit();
			}
			
			return returnValue;
		}

		
		private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// As with track informations, the item is validated and then sent by OID, so it
				// must be an ExternalLink.
				ValidateObjectSessionInstances(args.Item);
				GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
				scope.Commit();
			}
			
			return returnValue;
        }
        
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// The server is given the item's index, looked up in ExternalLinks at the moment
				// the event is handled, not a reference to the item.
				GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
				scope.Commit();
			}
						
			return returnValue;
        }
        
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().ExternalLinksClear(OID);
				scope.Commit();
			}
			
			return returnValue;
        }
        
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// Swap and move pass Value1 and Value2 to the channel unchanged, in the order
				// received.
				GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
				scope.Commit();
			}

			return returnValue;
        }
        
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
			int returnValue = -1;
			using(TransactionScope scope = new TransactionScope(SessionInstance))
			{
				GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
				scope.Commit();
			}

			return returnValue;
        }

        #endregion
        
        #region --- Properties ---
		/// <summary>
		///  Link to TrackAreaCollection
		/// </summary>
		[Documentation("Link to TrackAreaCollection")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
		[CollectionType("TrackArea", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[PropertyStereoType(Architecture.Types.PropertyType.Collection)]
						public DictionaryProxy<int,TrackArea> TrackAreas
		{
		    get
		    {
				return _fieldTrackAreas;
		    }
		}
		
		/// <summary>
				/// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.
				/// </summary>
		[DefaultValue(0)]
		[Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
						public double OffsetX
		{
		    get
		    {
				return _fieldOffsetX;
		    }
		    
		    set
		    {
				// Assigning the current value returns at once, with no transaction and no server
				// call. double.Equals also counts NaN as equal to NaN.
				if(_fieldOffsetX.Equals(value))
				    return;
				
				using(TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int retryAttempts = 0;
			        while(retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			        {
			            try
			            {
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
								continue;
							}

							// The server is updated first, then the old value goes to
							// RollbackManager, then the field changes. A server call that throws
							// therefore leaves both the field and the rollback record untouched.
							GetChannel().set_OffsetX(OID, value);
							RollbackManager.Set(_fieldOffsetX, PropertyId.Table_OffsetX, this);
							_fieldOffsetX = value;
							SessionInstance.IsServiceAlive = true;
							break;
			            }
			            catch(System.ServiceModel.CommunicationException ex)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
			            }
			            catch(System.Net.Sockets.SocketException ex)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
			            }
			            catch(System.Exception ex)
			            {
			                Logger.DoLog("Table:double OffsetX: Got exception!", Logger.LogLevel.Error, ex);
			                throw;
			            }
			        }
					// Commit runs once the retry loop ends, whether it ended by break or by
					// running out of attempts.
					scope.Commit();
				}
		    }
		}
        #endregion
    }
}
