/*
 * Keeps a client-side copy of a vision data manager object and forwards its vision data operations
 * to a remote service channel. LoadData fills or reconciles a dictionary of camera blob containers
 * under a lock, first swapping a negative temporary OID for the one the session maps it to. On
 * non-resource objects, changes to that dictionary raise handlers that send add, remove and clear
 * calls inside a transaction scope. Each public vision data method turns its proxy arguments into
 * nullable OIDs and its enum into an int, calls the channel in a retry loop tied to the session's
 * service-alive flag, commits the scope and then passes the outcome to an empty private hook. The
 * lookup methods search this object first, then the dictionary, then a custom hook, and public
 * wrappers add logging around each search.
 */
using Cyretix.As.Oib.SiplacePro.Types;
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// This file contains partial code for the VisionDataManager class.
	/// The file is divided into three sections. The first section
	/// ("C-tor") contains the constructor(s) and destructor.
	/// The second section ("Methods") contains methods supported by the object.
	/// The third section ("Method impls") contains the implementations
	/// of the critical methods that the object supports.
	/// </summary>
	[Serializable]
	public sealed partial class VisionDataManager : NamedObjectBase, IProxy, IUndo
	{
		/// <summary>
		/// Maps identities to camera blob containers. It stays null until the first LoadData
		/// creates it. Later loads reconcile its contents in place and never replace it, so the
		/// change handlers are attached only once.
		/// </summary>
		private DictionaryProxy<Proxy.Architecture.Objects.Identity, CameraBlobContainer> _fieldBlobContainers;

		#region VisionDataManager C-tor

		/// <summary>
		/// The base class receives the session, and the data is loaded straight away, so a new
		/// instance already holds its OID and its containers.
		/// </summary>
		internal VisionDataManager(Contracts.Data.Business.Objects.VisionDataManager data, Proxy.Architecture.Objects.Session session) : base(session) 
		{
			LoadData(data);
		}

		/// <summary>
		/// Acts only when the contract is a VisionDataManager contract. Any other contract type is
		/// ignored, and no error is raised.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data) 
		{
			if(data is Contracts.Data.Business.Objects.VisionDataManager vdm)
			{
			LoadData(vdm);
			}
		}

		/// <summary>
		/// The whole load runs under LockObject, so two loads of the same object cannot interleave
		/// their dictionary edits. It has two modes. The first call builds the dictionary from the
		/// contract. Every later call adds, replaces and removes entries until the dictionary
		/// matches the contract.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.VisionDataManager data)
		{
			lock (LockObject)
			{
                // This log line runs before the early-return check, so skipped reloads of resource
                // objects are logged too.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading VisionDataManager with OID: {0}", data.OID);
				// A resource object that has already loaded once ignores every later load, even if
				// the incoming data differs.
				if (IsLoaded && IsResourceObject) return;
				// IsLoaded stays false until the last step. If any step below throws, the object
				// remains marked as not loaded.
				IsLoaded = false;

				// A negative OID is a temporary id. If the session has mapped it, the mapped value
				// replaces it, and it is written back into the caller's contract object as well.
				// For example, OID -5 with MapOids[-5] = 1200 loads as 1200. A negative OID with
				// no map entry is kept as it is.
				if( data.OID < 0 )
				{
					if( SessionInstance.MapOids.ContainsKey(data.OID) )
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				// The resolved OID is set before the base class loads its share of the contract.
				SetOid(data.OID);
				base.LoadData(data);

				// First load only. The dictionary is created here and filled straight from the
				// contract.
				if (_fieldBlobContainers == null)
				{
					// A one-element list holding false is passed to both constructor forms below.
					List<bool> parms = new List<bool>();
					parms.Add(false);

					// A resource object's dictionary has no association id and no change handlers,
					// so edits to it make no service calls from this class. The non-resource form
					// is tied to the blob container association, and its add, remove and clear
					// events are wired to the handlers below.
					if (IsResourceObject)
					{
                        _fieldBlobContainers = new DictionaryProxy<Proxy.Architecture.Objects.Identity, CameraBlobContainer>(SessionInstance, this, false, parms);
					}
					else
					{
                        _fieldBlobContainers = new DictionaryProxy<Proxy.Architecture.Objects.Identity, CameraBlobContainer>(SessionInstance, this, AssociationId.VisionDataManager_m_spBlobContainers, false, parms);
						// VisionDataManager.m_spBlobContainers
						_fieldBlobContainers.DictionaryAdding += OnBlobContainersAdding; 
						// Remove and clear events go to handlers that send only the key's OID, or
						// nothing at all, to the service.
						_fieldBlobContainers.DictionaryRemoving += OnBlobContainersRemoving; 
						_fieldBlobContainers.DictionaryClearing += OnBlobContainersClearing; 
					}

                    // If the contract has no containers on the first load, the dictionary is left
                    // empty rather than null.
                    if (data.BlobContainers != null) {

					foreach(KeyValuePair<Contracts.Data.Architecture.Objects.Identity, Contracts.Data.Business.Objects.CameraBlobContainer> item in data.BlobContainers) 
					{
                        Contracts.Data.Architecture.Objects.Identity oKey = item.Key;
                        // Contract identities go through the session's identity cache, so an
                        // identity that occurs more than once resolves through the same cache.
                        Proxy.Architecture.Objects.Identity keyTmp = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(oKey);
						Contracts.Data.Business.Objects.CameraBlobContainer cameraBlobContainerData = item.Value;
						// Each container is obtained through GetOrCreateNonserver, with the
						// dictionary as its owner and the blob container association id. Entries
						// are then inserted with AddInternal.
						CameraBlobContainer cameraBlobContainer = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlobContainer, CameraBlobContainer>(SessionInstance, cameraBlobContainerData, _fieldBlobContainers,AssociationId.VisionDataManager_m_spBlobContainers,false);
						_fieldBlobContainers.AddInternal(keyTmp,cameraBlobContainer, -1);
					}
                    }
				}
				else 
				{
					if(data.BlobContainers != null) {

						// Before any changes are made, this collects the current keys that the
						// incoming contract no longer lists. The dictionary is passed by ref.
						List<Proxy.Architecture.Objects.Identity> keysToBeRemoved = CollectionHelper.GetItemsToBeRemoved(ref _fieldBlobContainers, data.BlobContainers);
						// Each incoming key is converted and paired with its container in the same
						// way as on the first load.
						foreach( var key in data.BlobContainers.Keys ) 
						{
                            Proxy.Architecture.Objects.Identity keyTmp = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);

							Contracts.Data.Business.Objects.CameraBlobContainer cameraBlobContainerData = data.BlobContainers[key];
							CameraBlobContainer cameraBlobContainer = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlobContainer, CameraBlobContainer>(SessionInstance, cameraBlobContainerData, _fieldBlobContainers,AssociationId.VisionDataManager_m_spBlobContainers,false);

							// Missing keys are added. An existing key whose container instance
							// differs from the one GetOrCreateNonserver returned for the new data
							// has its entry replaced.
							if (! _fieldBlobContainers.ContainsKey(keyTmp))
							{
								_fieldBlobContainers.AddInternal(keyTmp,cameraBlobContainer, -1);
							}
							else if (!ReferenceEquals(_fieldBlobContainers[keyTmp], cameraBlobContainer))
							{
								// The stale entry is removed and the new one is added under the
								// same key, so the dictionary ends up holding the instance that
								// GetOrCreateNonserver returned.
								_fieldBlobContainers.RemoveInternal(keyTmp);
								_fieldBlobContainers.AddInternal(keyTmp,cameraBlobContainer, -1);
							}
						}

						// remove all items from this collection that are not contained in the new collection
						foreach (Proxy.Architecture.Objects.Identity entry in keysToBeRemoved)
						{
							// Runs after the add and replace loop, so only keys that are absent
							// from the new data are removed. Keys that were just added or replaced
							// are kept.
							_fieldBlobContainers.RemoveInternal(entry);
						}
					}
					else {
						// Unlike the first load, a reload whose contract has no containers empties
						// a dictionary that already has entries. For example, three loaded
						// containers followed by a null BlobContainers leaves zero.
						_fieldBlobContainers.ClearInternal();
					}
				}
				// The object type is set and OnLoadDataComplete runs before IsLoaded becomes true,
				// so code run by that callback still sees the object as not loaded.
				UpdateObjectType(ObjectType.VisionDataManager);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}

		}

		/// <summary>
		/// Fetches this object's current data from the service by OID and feeds it to LoadData.
		/// Because the dictionary already exists, that call takes the reconcile branch.
		/// CommunicationException and SocketException are passed to ReliableChannelHelper with the
		/// loop counter by ref, so the helper controls how many attempts remain. Any other
		/// exception is logged and rethrown. If the loop runs out and the helpers throw nothing,
		/// Reload returns normally and keeps the old data.
		/// </summary>
		public override void Reload()
		{
		    // The loop has no braces, so its body is the single try statement that follows.
		    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
		        try
		        {
		            // While the session flags the service as down and is not initializing, no call
		            // is made. ForceCheckAlive runs instead, and the loop moves on to the next
		            // attempt.
		            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
		            {
		                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
		                continue;
		            }

		            LoadData(GetChannel().LoadNi(OID));
		            // A successful load marks the service alive for every object that shares this
		            // session.
		            SessionInstance.IsServiceAlive = true;
		            return;
		        }
		        catch (System.ServiceModel.CommunicationException ce)
		        {
		            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
		        }
		        catch (System.Net.Sockets.SocketException se)
		        {
		            ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		        }
		        catch (Exception ex)
		        {
		            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("VisionDataManager.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, ex);
		            throw;
		        }
		}

		/// <summary>
		/// Handles the dictionary's add event by sending the key's OID and the container's OID to
		/// the service. The cast of the key to Identity and of the value to CameraBlobContainer
		/// fails with InvalidCastException for any other types. The scope commits only if the
		/// channel call returns. If it throws, the scope is disposed without committing. The
		/// handler always returns -1.
		/// </summary>
		private int OnBlobContainersAdding(object sender, DictionaryChangeArgs args)
		{
			int retVal = -1;
			using (TransactionScope scope = new TransactionScope(this.SessionInstance))
			{
				// Both the key and the value are passed to ValidateObjectSessionInstances before
				// anything is sent.
				ValidateObjectSessionInstances((Proxy.Architecture.Objects.Identity)args.Key);
				ValidateObjectSessionInstances(args.Value);
				GetChannel().BlobContainersAdd(((Proxy.Architecture.Objects.Identity)args.Key).OID, ((CameraBlobContainer)args.Value).OID);
				scope.Commit();
			}
			return retVal;
		}

		/// <summary>
		/// Handles the dictionary's remove event by sending only the key's OID, inside its own
		/// transaction scope. It always returns -1.
		/// </summary>
		private int OnBlobContainersRemoving(object sender, DictionaryChangeArgs args)
		{
			int retVal = -1;
			using (TransactionScope scope = new TransactionScope(this.SessionInstance))
			{
				GetChannel().BlobContainersRemove(((Proxy.Architecture.Objects.Identity)args.Key).OID);
				scope.Commit();
			}
			return retVal;
		}

		/// <summary>
		/// Handles the dictionary's clear event with a single BlobContainersClear call. It always
		/// returns -1.
		/// </summary>
		private int OnBlobContainersClearing(object sender, DictionaryChangeArgs args)
		{
			int retVal = -1;
			using (TransactionScope scope = new TransactionScope(this.SessionInstance))
			{
				GetChannel().BlobContainersClear();
				scope.Commit();
			}
			return retVal;
		}

		#endregion
		#region VisionDataManager Finalizer


		#endregion
		#region VisionDataManager Methods

		/// <summary>The BlobContainers contains the two-dimensional matrix to assign a vision data set for a given vision type (teach mode).</summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation(
			@"Collection of Component Shapes and their associated vision data collections.")]
		[CollectionType("Identity", CollectionTypeAttribute.PartType.Key, 1,ObjectStereotype.Identity)]

		[CollectionType("CameraBlobContainer", CollectionTypeAttribute.PartType.Value, 1,ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<Proxy.Architecture.Objects.Identity, CameraBlobContainer> BlobContainers
		{
			// Returns the live dictionary itself. For a non-resource object, any edit that raises
			// its events reaches the service through the handlers attached in LoadData.
			get { return _fieldBlobContainers; }
		}

		#endregion
		#region VisionDataManager Method impls

		/// <summary>
		/// Stores a blob for a line, station, shape, camera type and vision type. Null arguments
		/// travel as null OIDs, and the enum travels as its int value. The call and its retries
		/// share one transaction scope. The empty rule-check hook runs only after that scope has
		/// committed.
		/// </summary>
		public void PutVisionData (Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pLineTmp = pLine != null ? pLine.OID : (int?)null;
			    int? pStationTmp = pStation != null ? pStation.OID : (int?)null;
			    int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
			    int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
				int nVisionTypeTmp = (int)nVisionType;
			    int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;

                // The scope wraps the whole retry loop, and Commit runs once the loop ends,
                // whichever way it ended. Any exception escaping the loop skips Commit, and
                // disposing the scope then ends it without committing.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            // The alive flag is checked before each attempt. ForceCheckAlive gets
                            // the counter by ref, so it can use up or return attempts.
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    GetChannel().PutVisionData_Int(pLineTmp, pStationTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, pCameraBlobTmp);
				    // On success the session is marked alive and the loop is left with break.
				    // Without break, the call would be repeated on every remaining attempt.
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    scope.Commit();
				}

				// Runs outside the scope, after Commit, so anything it throws cannot undo the
				// committed call. It then reaches the logging catch below.
				OnPutVisionData_IntBusinessRuleCheck(pLine, pStation, pCompShape, pCameraType, nVisionType, pCameraBlob);

			}
			catch (Exception ex)
			{
				// Every failure, including those from the retry helpers, is logged here with the
				// channel operation's name and then rethrown unchanged.
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.PutVisionData_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Sends a line-level default blob assignment for a shape, camera type and vision type. It
		/// uses the same conversion, retry loop and commit order as PutVisionData.
		/// </summary>
		public void MakeLineDefault (Line pLine, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
				// A null line becomes a null OID, and the service call is still made.
				int? pLineTmp = pLine != null ? pLine.OID : (int?)null;
				int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
				int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
			int nVisionTypeTmp = (int)nVisionType;
				int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;

				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // A successful attempt marks the session alive and leaves the retry loop.
				    GetChannel().MakeLineDefault_Int(pLineTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, pCameraBlobTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    // Commit runs once the retry loop ends, whether or not any attempt succeeded.
				    scope.Commit();
				}

				OnMakeLineDefault_IntBusinessRuleCheck(pLine, pCompShape, pCameraType, nVisionType, pCameraBlob);

			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.MakeLineDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// The system-wide counterpart of MakeLineDefault. It takes no line or station, and sends
		/// only the shape, camera type, vision type and blob.
		/// </summary>
		public void MakeSystemDefault (ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
				int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
				int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
			int nVisionTypeTmp = (int)nVisionType;
				int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;

				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // Takes four arguments, one fewer than MakeLineDefault, because there is no
				    // line OID.
				    GetChannel().MakeSystemDefault_Int(pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, pCameraBlobTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    scope.Commit();
				}

				// Empty hook, so the method returns nothing extra after the commit.
				OnMakeSystemDefault_IntBusinessRuleCheck(pCompShape, pCameraType, nVisionType, pCameraBlob);

			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.MakeSystemDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Removes the blob stored under a line, station, shape, camera type and vision type key.
		/// There is no blob argument, so only the five key values are sent.
		/// </summary>
		public void RemoveBlob (Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pLineTmp = pLine != null ? pLine.OID : (int?)null;
                int? pStationTmp = pStation != null ? pStation.OID : (int?)null;
                int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
                int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
                int nVisionTypeTmp = (int)nVisionType;

                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // RemoveBlob_Int receives the same five key values that GetVisionData uses to
				    // read the blob.
				    GetChannel().RemoveBlob_Int(pLineTmp, pStationTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    scope.Commit();
				}

				// Called with the original proxy arguments, not with the converted OIDs.
				OnRemoveBlob_IntBusinessRuleCheck(pLine, pStation, pCompShape, pCameraType, nVisionType);

			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.RemoveBlob_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Reads the blob stored under the five key values. After the retry loop it calls Reload
		/// and then wraps the result. A null result from the service, or no successful attempt,
		/// returns null. All of this runs inside one transaction scope.
		/// </summary>
		public CameraBlob GetVisionData (Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pLineTmp = pLine != null ? pLine.OID : (int?)null;
                int? pStationTmp = pStation != null ? pStation.OID : (int?)null;
                int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
                int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
                int nVisionTypeTmp = (int)nVisionType;

                // proxyReturn and retVal start as null, so a loop that never succeeds leaves the
                // method returning null.
                CameraBlob proxyReturn = null;
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob retVal = null;
				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // The contract result is kept in retVal, outside the try, so it is still
				    // available after the loop.
				    retVal = GetChannel().GetVisionData_Int(pLineTmp, pStationTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    // Reload runs its own full retry loop while this scope is still open. It
                    // refreshes this object's data, including its container dictionary, before the
                    // returned blob is wrapped.
                    Reload();
                    
					if (retVal != null)
					{
						// The blob proxy is created or reused with this manager as its owner and
						// true as the last argument. The component-shape results in
						// GetSystemDefaults pass the dictionary and false instead.
						proxyReturn = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(SessionInstance, retVal,this,true);
					}
				    scope.Commit();
				}

				// The hook returns its first argument, so the caller gets exactly the proxy built
				// above.
				proxyReturn = OnGetVisionData_IntBusinessRuleCheck(proxyReturn, pLine, pStation, pCompShape, pCameraType, nVisionType);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.GetVisionData_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Sends a station-level default blob assignment. Apart from taking a station instead of a
		/// line, it matches MakeLineDefault.
		/// </summary>
		public void MakeStationDefault (Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
				// A null station becomes a null OID, and the call still goes ahead.
				int? pStationTmp = pStation != null ? pStation.OID : (int?)null;
				int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
				int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
			int nVisionTypeTmp = (int)nVisionType;
				int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;

				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // Station OID, shape OID, camera type OID, vision type int and blob OID, in
				    // that order.
				    GetChannel().MakeStationDefault_Int(pStationTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, pCameraBlobTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    scope.Commit();
				}

				// Empty hook that runs after the commit.
				OnMakeStationDefault_IntBusinessRuleCheck(pStation, pCompShape, pCameraType, nVisionType, pCameraBlob);

			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.MakeStationDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Asks the service which vision type and camera type hold the given blob as the system
		/// default for a shape. The vision type comes back as an int and is cast to BlobVisionType.
		/// The camera type arrives through an out contract and is turned into a proxy. Reload runs
		/// between the call and the conversion, inside the same scope.
		/// </summary>
		public BlobVisionType FindSystemDefault (CameraBlob pCameraBlob, ComponentShape pCompShape,
            out CameraType ppCameraType)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;
				int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType ppCameraTypeTmp = null;
				// The out parameter is set to null at the start. If a step before the final
				// assignment throws, the caller sees no value, because the exception is rethrown.
				ppCameraType = null;
				BlobVisionType proxyReturn = BlobVisionType.Undefined;
				// ctTmp stays 0 if no attempt succeeds, and that 0 is what gets cast to
				// BlobVisionType below.
				int ctTmp = 0;
				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    	    // The out contract receives the camera type found by the service.
				    	    ctTmp = GetChannel().FindSystemDefault_Int(pCameraBlobTmp, pCompShapeTmp, out ppCameraTypeTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    // Refreshes this object's own data before the out camera type is converted.
                    Reload();
                    
				    // The camera type goes through GetOrCreateServer, which is not the call used
				    // for blobs. When no attempt succeeded, it receives the null contract.
				    ppCameraType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, ppCameraTypeTmp);
					// This overwrites the Undefined set at the start, so Undefined survives only
					// if an exception stops the method before this line.
					proxyReturn = (BlobVisionType)ctTmp;
				    scope.Commit();
				}

				// ppCameraType is passed by ref, so the empty hook could replace it. The shown
				// hook returns both values unchanged.
				proxyReturn = OnFindSystemDefault_IntBusinessRuleCheck(proxyReturn, pCameraBlob, pCompShape, ref ppCameraType);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.FindSystemDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// The line-scoped counterpart of FindSystemDefault. It has the same out handling, the same
		/// Reload, and the same cast of the int result.
		/// </summary>
		public BlobVisionType FindLineDefault (CameraBlob pCameraBlob, ComponentShape pCompShape, Line pLine, out CameraType ppCameraType)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;
				int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
				// A null line is sent as a null OID.
				int? pLineTmp = pLine != null ? pLine.OID : (int?)null;
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType ppCameraTypeTmp = null;
				ppCameraType = null;
				BlobVisionType proxyReturn = BlobVisionType.Undefined;
				int ctTmp = 0;
				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // The result code and the out camera type both come from this one call.
				    ctTmp = GetChannel().FindLineDefault_Int(pCameraBlobTmp, pCompShapeTmp, pLineTmp, out ppCameraTypeTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    Reload();
                    
				    // Converted after Reload, inside the scope, exactly as in FindSystemDefault.
				    ppCameraType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, ppCameraTypeTmp);
					proxyReturn = (BlobVisionType)ctTmp;
				    scope.Commit();
				}

				// Returns the cast vision type unchanged.
				proxyReturn = OnFindLineDefault_IntBusinessRuleCheck(proxyReturn, pCameraBlob, pCompShape, pLine, ref ppCameraType);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.FindLineDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// The station-scoped counterpart of FindSystemDefault. The station OID is sent as the
		/// third argument.
		/// </summary>
		public BlobVisionType FindStationDefault (CameraBlob pCameraBlob, ComponentShape pCompShape, Station pStation, out CameraType ppCameraType)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;
                int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
                int? pStationTmp = pStation != null ? pStation.OID : (int?)null;

				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType ppCameraTypeTmp = null;
				ppCameraType = null;
				BlobVisionType proxyReturn = BlobVisionType.Undefined;
				// As in the other Find methods, 0 is the value cast when no call succeeds.
				int ctTmp = 0;
				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // The station OID follows the blob and shape OIDs.
				    ctTmp = GetChannel().FindStationDefault_Int(pCameraBlobTmp, pCompShapeTmp, pStationTmp, out ppCameraTypeTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    Reload();
                    
				    // The out camera type is set from the contract the service returned, or from
				    // null when no attempt succeeded.
				    ppCameraType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, ppCameraTypeTmp);
					proxyReturn = (BlobVisionType)ctTmp;
				    scope.Commit();
				}

				// The hook leaves both the return value and the out camera type as they are.
				proxyReturn = OnFindStationDefault_IntBusinessRuleCheck(proxyReturn, pCameraBlob, pCompShape, pStation, ref ppCameraType);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.FindStationDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Stores a blob as a system default for a shape, camera type and vision type. Like
		/// MakeSystemDefault, it takes no line or station.
		/// </summary>
		public void PutSystemDefault (ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
                int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
                // The enum always travels as its underlying int value.
                int nVisionTypeTmp = (int)nVisionType;
                int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;

                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // Sends four values in the same order as MakeSystemDefault_Int.
				    GetChannel().PutSystemDefault_Int(pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, pCameraBlobTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    scope.Commit();
				}

				// Empty hook that runs after the commit.
				OnPutSystemDefault_IntBusinessRuleCheck(pCompShape, pCameraType, nVisionType, pCameraBlob);

			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.PutSystemDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Stores a line default. The line parameter is named spLine here, which differs from pLine
		/// in MakeLineDefault, but the call shape is the same.
		/// </summary>
		public void PutLineDefault (Line spLine, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                // A null spLine is sent as a null OID.
                int? spLineTmp = spLine != null ? spLine.OID : (int?)null;
                int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
                int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
                int nVisionTypeTmp = (int)nVisionType;
                int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;

                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // On success the loop is left and the scope commits.
				    GetChannel().PutLineDefault_Int(spLineTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, pCameraBlobTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    scope.Commit();
				}

				// Receives the original proxy arguments.
				OnPutLineDefault_IntBusinessRuleCheck(spLine, pCompShape, pCameraType, nVisionType, pCameraBlob);

			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.PutLineDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Stores a station default, in parallel with PutLineDefault.
		/// </summary>
		public void PutStationDefault (Station spStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                // A null spStation is sent as a null OID.
                int? spStationTmp = spStation != null ? spStation.OID : (int?)null;
                int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
                int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
                int nVisionTypeTmp = (int)nVisionType;
                int? pCameraBlobTmp = pCameraBlob != null ? pCameraBlob.OID : (int?)null;

                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // Sends the station OID first, then the shape, camera type, vision type and
				    // blob.
				    GetChannel().PutStationDefault_Int(spStationTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, pCameraBlobTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    
				    scope.Commit();
				}

				// Empty hook that runs after the commit.
				OnPutStationDefault_IntBusinessRuleCheck(spStation, pCompShape, pCameraType, nVisionType, pCameraBlob);

			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.PutStationDefault_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Reads the blob in effect for the five key values. It also reports, through ostBlobScope,
		/// the level the service found it at, sent back as an int and cast to ObjectServerType.
		/// Reload runs after the call. A null blob returns null.
		/// </summary>
		public CameraBlob GetEffectiveVisionData (Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, out ObjectServerType ostBlobScope)
		{
			// SIDE-EFFECTING METHODS THROW THESE EXCEPTIONS
			// System.Net.WebException
			// System.ServiceModel.ServerTooBusyException
			// System.ServiceModel.EndpointNotFoundException

			try
			{
                int? pLineTmp = pLine != null ? pLine.OID : (int?)null;
                int? pStationTmp = pStation != null ? pStation.OID : (int?)null;
                int? pCompShapeTmp = pCompShape != null ? pCompShape.OID : (int?)null;
                int? pCameraTypeTmp = pCameraType != null ? pCameraType.OID : (int?)null;
                int nVisionTypeTmp = (int)nVisionType;
				// ostTmp defaults to 0. If no attempt succeeds, the 0 is what gets cast, and it
				// replaces the Null set on the next line.
				int ostTmp = 0;
			ostBlobScope = ObjectServerType.Null;
                CameraBlob proxyReturn = null;
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob retVal = null;
				using (TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
                    // Make method robust for WCF Service breakdown.

                    for( int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++ )
                    {
                        try {
                            if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) {
                                ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref i );
                                continue;
                            }

				    // The out int and the blob contract both come from this one call.
				    retVal = GetChannel().GetEffectiveVisionData_Int(pLineTmp, pStationTmp, pCompShapeTmp, pCameraTypeTmp, nVisionTypeTmp, out ostTmp);
				    SessionInstance.IsServiceAlive = true;
				    break;
                        }
                        catch( System.ServiceModel.CommunicationException ce ){
                            ReliableChannelHelper.HandleCommunicationError( ref i, ce, SessionInstance );
                        } catch( System.Net.Sockets.SocketException se ) {
                            ReliableChannelHelper.HandleCommunicationError( ref i, se, SessionInstance );
                        }
                    }
                    // Refreshes this object before the scope and the blob are converted.
                    Reload();
                    
				// The scope value is cast without a range check, so any int the service returns
				// becomes an ObjectServerType.
				ostBlobScope = (ObjectServerType)ostTmp;
					if (retVal != null)
					{
						// Wrapped with this manager as owner and true, as in GetVisionData.
						proxyReturn = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(SessionInstance, retVal,this,true);
					}
				    scope.Commit();
				}

				// The hook returns the blob unchanged and leaves ostBlobScope as set above.
				proxyReturn = OnGetEffectiveVisionData_IntBusinessRuleCheck(proxyReturn, pLine, pStation, pCompShape, pCameraType, nVisionType, ref ostBlobScope);
				return proxyReturn;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.GetEffectiveVisionData_Int(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Fetches the channel from SessionManager by contract name for this session. It is called
		/// again for every use, including each retry attempt, and this object keeps no reference to
		/// it.
		/// </summary>
		private IVisionDataManager GetChannel()
		{
			return SessionManager.GetChannel<IVisionDataManager>("IVisionDataManager", SessionInstance); 
		}

		/// <summary>
		/// The explicit IProxy implementation returns the same channel that GetChannel supplies.
		/// </summary>
		object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
		{
			return this.GetChannel();
		}

		/// <summary>
		/// Notifications for the blob container association are forwarded to the dictionary, and
		/// the method returns. The dictionary is not null-checked here. Every other association id
		/// goes to OnCustomProcessCreateNotification.
		/// </summary>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			switch((AssociationId)notificationCreate.AID_Int)
			{
				case AssociationId.VisionDataManager_m_spBlobContainers:
					_fieldBlobContainers.ProcessCreateNotification(notificationCreate);
				return; 
				default :
					break;

			}
			OnCustomProcessCreateNotification(notificationCreate);
		}
		/// <summary>
		/// The dictionary sees a delete notification first. It reaches the custom hook only when
		/// the dictionary reports that it did not handle it.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if( _fieldBlobContainers.ProcessDeleteSubObjectNotification( nDeleteSubObjectOid ) ) {
				return true;
			}

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// No property id is handled in this class, so each packet is passed in order to
		/// OnCustomProcessUpdateNotification.
		/// </summary>
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int nVersion = packet.Version;

				PropertyId pid = (PropertyId) packet.PropertyId_Int;
				switch (pid)
				{
				}
				// pass on to Down-Classes.
				OnCustomProcessUpdateNotification(packet);
			}
		}

		/// <summary>
		/// Logging wrapper around InternalFindObject. The start message is written only when debug
		/// logging is enabled, but the result line is always logged, in finally. When
		/// InternalFindObject throws, retVal is still null, so the finally block logs "did not
		/// find" before the exception leaves.
		/// </summary>
		public override Architecture.Interfaces.IObject FindObject(int nOid)
		{
			Architecture.Interfaces.IObject retVal = null;

			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
			}

			try
			{
				retVal = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
			finally
			{
				if (retVal != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, ToString());
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
				}
			}

			return retVal;
		}

		/// <summary>
		/// The same logging wrapper, around InternalFindObjectDeep.
		/// </summary>
		public override Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			Architecture.Interfaces.IObject retVal = null;

			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
			}

			try
			{
				retVal = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
			finally
			{
				if (retVal != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, ToString());
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
				}
			}

			return retVal;
		}

		/// <summary>
		/// A null dictionary is rejected before any logging or search. The final log line reports
		/// dictServerObjects.Count after the search, so it counts entries the caller put in before
		/// the call as well.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
			finally 
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}
		/// <summary>
		/// A null list is rejected first. The wrapper only adds error logging and logs nothing when
		/// it succeeds.
		/// </summary>
		public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Logging wrapper around InternalFindServerObject, with the same always-logged result line
		/// in finally.
		/// </summary>
		public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			Architecture.Interfaces.IObject retVal = null;

			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
			}

			try
			{
				retVal = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
			finally
			{
				if (retVal != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, ToString());
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
				}
			}

			return retVal;
		}

		/// <summary>
		/// The result is logged in finally. On an exception, that logged value is the initial
		/// false.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool retVal = false;

			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
			}

			try
			{
				retVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
			finally
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, ToString());
			}

			return retVal;
		}


		/// <summary>
		/// Uses only the first UndoProperty of the operation. No property id is handled in this
		/// class, so its value goes through OnCustomUndo, and whatever that returns is written back
		/// into the UndoProperty.
		/// </summary>
		void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
		{
			UndoProperty undoProperty = operation[0];
			PropertyId pid = undoProperty.Id;
			object val = undoProperty.Value;
			switch (pid)
			{
			}

			val = OnCustomUndo(pid, val);
			undoProperty.Value = val;

		}

		#endregion
		#region VisionDataManager Method impls

		/// <summary>
		/// Matches this object by OID. Otherwise the search goes to InternalFindSubObject.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return this;
				}
					return this.InternalFindSubObject(nOid);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Searches in this order: this object, then everything under the dictionary, then the
		/// dictionary's own OID, then OnInternalFindObjectDeep. The first match wins.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Architecture.Interfaces.IObject retVal = null;

			if (this.OID == nOid)
			{
				return this;
			}
			if (_fieldBlobContainers != null)
			{
				retVal = ((Architecture.Interfaces.InternalIObject)_fieldBlobContainers).InternalFindObjectDeep(nOid);
				if (retVal != null)
				{
					return retVal;
				}
				if (((Architecture.Interfaces.IObject)_fieldBlobContainers).OID == nOid)
				{
					return _fieldBlobContainers;
				}
			}
				retVal = OnInternalFindObjectDeep (nOid);
				return retVal;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Searches this object, then the dictionary's contents, then the hook. Unlike the deep
		/// search, it does not compare the dictionary's own OID.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Architecture.Interfaces.IObject retVal = null;

			if (this.OID == nServerObjectId)
			{
				return this;
			}
			if (_fieldBlobContainers != null)
			{
				retVal = ((Architecture.Interfaces.InternalIObject)_fieldBlobContainers).InternalFindServerObject(nServerObjectId);
				if (retVal != null)
				{
					return retVal;
				}
			}
				retVal = OnInternalFindServerObject (nServerObjectId);
				return retVal;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// The level is raised by one before anything is passed down. A call with level 0 hands
		/// level 1 to the dictionary and to the hook. A resource dictionary is skipped.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Fix the hierarchy level.
				nHierarchyLevel++;

			if (_fieldBlobContainers != null && !((Architecture.Interfaces.IObject)_fieldBlobContainers).IsResourceObject)
			{
				((Architecture.Interfaces.InternalIObject)_fieldBlobContainers).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}
		/// <summary>
		/// A dictionary that is a resource object or a named object is skipped, so its entries are
		/// not listed as sub-objects here. The hook always runs.
		/// </summary>
		public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
			if (_fieldBlobContainers != null && !((Architecture.Interfaces.IObject)_fieldBlobContainers).IsResourceObject && !((Architecture.Interfaces.IObject)_fieldBlobContainers).IsNamedObject)
			{
				((Architecture.Interfaces.InternalIObject)_fieldBlobContainers).InternalGetChildSubObjects(childObjects);
			}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true if nOid is this object, anything under the dictionary, or the dictionary
		/// itself. Otherwise the answer comes from the hook.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (this.OID == nOid)
					{
						return true;
					}
			if (_fieldBlobContainers != null)
			{
				if (((Architecture.Interfaces.InternalIObject)_fieldBlobContainers).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
				if (((Architecture.Interfaces.IObject)_fieldBlobContainers).OID == nOid)
					{
						return true;
					}
			}
				return OnInternalIsReferencedInHierarchy (nOid);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "VisionDataManager.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR,ex);
				throw;
			}
		}

		/// <summary>
		/// Lists the system defaults for a shape as pairs of (camera type, vision type) mapped to a
		/// blob. The channel is called once, with no retry loop and no transaction scope, so a
		/// communication error goes straight to the caller. A null shape sends a null OID.
		/// </summary>
		public List<KeyValuePair<KeyValuePair<CameraType, BlobVisionType>, CameraBlob>> GetSystemDefaults(ComponentShape pCompShape)
		{
            var pCompShapeTmp = pCompShape?.OID;

            var retVal = new List<KeyValuePair<KeyValuePair<CameraType, BlobVisionType>, CameraBlob>>();
			foreach (var entry in GetChannel().GetSystemDefaults_Int(pCompShapeTmp))
			{
				// Camera types are resolved with GetOrCreateStatic, while GetSystemDefaults
				// obtains the blobs through GetOrCreateNonserver with the dictionary as owner.
				CameraType cameraType = Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.CameraType, CameraType>(this.SessionInstance, entry.Key.Key);
				CameraBlob cameraBlob = Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(this.SessionInstance, entry.Value, _fieldBlobContainers, false);
				// Entries whose camera type or blob resolves to null are dropped, so the list can
				// be shorter than the service result.
				if (cameraType != null && cameraBlob != null)
				{
					retVal.Add(new KeyValuePair<KeyValuePair<CameraType, BlobVisionType>, CameraBlob>(
						new KeyValuePair<CameraType, BlobVisionType>(cameraType, (BlobVisionType)entry.Key.Value),
						cameraBlob));
				}
			}
			return retVal;
		}

		#endregion
		#region Attributes





        /// <summary>
        /// Runs after RemoveBlob has committed. It is empty, so nothing further happens.
        /// </summary>
        private void OnRemoveBlob_IntBusinessRuleCheck (Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType)
        {
        }





        /// <summary>
        /// Returns its first argument, so GetVisionData returns exactly the proxy it built.
        /// </summary>
        private CameraBlob OnGetVisionData_IntBusinessRuleCheck(CameraBlob proxyReturn, Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType)
        {
            return proxyReturn;
        }





        /// <summary>
        /// Called after PutVisionData has committed. It has an empty body.
        /// </summary>
        private void OnPutVisionData_IntBusinessRuleCheck (Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
        {
        }





        /// <summary>
        /// Runs after MakeLineDefault has committed. It has an empty body.
        /// </summary>
        private void OnMakeLineDefault_IntBusinessRuleCheck (Line pLine, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
        {
        }





        /// <summary>
        /// Runs after MakeSystemDefault has committed. It has an empty body.
        /// </summary>
        private void OnMakeSystemDefault_IntBusinessRuleCheck (ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
        {
        }





        /// <summary>
        /// Runs after MakeStationDefault has committed. It has an empty body.
        /// </summary>
        private void OnMakeStationDefault_IntBusinessRuleCheck (Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
        {
        }





        /// <summary>
        /// Returns the vision type unchanged and leaves the ref camera type untouched.
        /// </summary>
        private BlobVisionType OnFindSystemDefault_IntBusinessRuleCheck(BlobVisionType proxyReturn, CameraBlob pCameraBlob, ComponentShape pCompShape, ref CameraType ppCameraType)
        {
			return proxyReturn;
        }





        /// <summary>
        /// Returns the vision type unchanged and leaves the ref camera type untouched.
        /// </summary>
        private BlobVisionType OnFindLineDefault_IntBusinessRuleCheck(BlobVisionType proxyReturn, CameraBlob pCameraBlob, ComponentShape pCompShape, Line pLine, ref CameraType ppCameraType)
        {
			return proxyReturn;
        }





        /// <summary>
        /// Runs after PutSystemDefault has committed. It has an empty body.
        /// </summary>
        private void OnPutSystemDefault_IntBusinessRuleCheck (ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
        {
        }





        /// <summary>
        /// Runs after PutLineDefault has committed. It has an empty body.
        /// </summary>
        private void OnPutLineDefault_IntBusinessRuleCheck (Line spLine, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
        {
        }





        /// <summary>
        /// Runs after PutStationDefault has committed. It has an empty body.
        /// </summary>
        private void OnPutStationDefault_IntBusinessRuleCheck (Station spStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionType, CameraBlob pCameraBlob)
        {
        }





        /// <summary>
        /// Returns the vision type unchanged and leaves the ref camera type untouched.
        /// </summary>
        private BlobVisionType OnFindStationDefault_IntBusinessRuleCheck(BlobVisionType proxyReturn, CameraBlob pCameraBlob, ComponentShape pCompShape, Station pStation, ref CameraType ppCameraType)
        {
			return proxyReturn;
        }





        /// <summary>
        /// Returns the blob unchanged and leaves the ref scope value as GetEffectiveVisionData set
        /// it.
        /// </summary>
        private CameraBlob OnGetEffectiveVisionData_IntBusinessRuleCheck(CameraBlob proxyReturn, Line pLine, Station pStation, ComponentShape pCompShape, CameraType pCameraType, BlobVisionType nVisionTyp, ref ObjectServerType ostBlobScopee)
        {
			return proxyReturn;
		}



		#endregion
	}
}
