/*
 * Keeps a client-side copy of an adjustable nozzle magazine that lives on a remote service, and
 * forwards its reads, writes and operations over a channel fetched from the session on each call.
 * The local state is the type link (a coupler OID plus a lazily resolved object), the Fixed flag
 * and the Nozzles dictionary. LoadData fills or merges that state from a server data object, and
 * the notification methods apply server-side creates, deletes and updates to the same fields.
 * Nearly every server call runs in one retry loop bounded by the session's attempt count. Writes
 * run inside a session TransactionScope that commits after the loop. Setters of locally cached
 * values record the old value with the RollbackManager, so that IUndo.Undo can swap it back.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
	
	using System.ServiceModel;
	using System.ServiceModel.Description;
	using System.Net.Sockets;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

	/// <summary>
	/// A sealed, serializable proxy. After deserialization it does not fetch anything;
	/// OnDeserialization reattaches it to Session.InitializingSessionForDeserialization and
	/// restores its parents.
	/// </summary>
	[Serializable]
    public sealed class AdjustableNozzleMagazine : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
		/// <summary>
		/// Nozzles keyed by receptacle. This stays null until LoadData or one of the sub-object
		/// constructors creates it. For non-resource objects its Adding, Removing and Clearing
		/// events are wired to handlers that send each edit to the server.
		/// </summary>
		private DictionaryProxy<ReceptacleNC,NozzleLocation> _fieldNozzles;
		/// <summary>
		/// Holds the OID of the linked NozzleMagazineType. The field is readonly, so the same
		/// coupler instance is kept and only its OID changes through SetOID. An OID of 0 is written
		/// when the link is cleared or undone to null.
		/// </summary>
		private readonly Coupler _fieldTypeId = new Coupler();
		/// <summary>
		/// Cache of the object the coupler points to. LoadData resets it to null, so the next read
		/// of Type resolves it again from the coupler; undo and reference updates also write it.
		/// </summary>
		private NozzleMagazineType _fieldType;
		/// <summary>
		/// Local copy of Fixed. The getter reads only this field, so it reflects the last load,
		/// local set, undo or update notification, never a fresh server read.
		/// </summary>
		private Boolean _fieldFixed = false;
		
        /// <summary>
        /// Gets the Nozzles property. 
        /// </summary> 
        /// <value>Gets the Nozzles property. Gets the Magazines Nozzles Collection. </value>
        /// <remarks>
        /// Stereotype: Collection
        /// Version: 5.0 and newer
        /// </remarks>
			[Documentation("Link to existing nozzles in a nozzle changer.")]
			[CollectionType("ReceptacleNC", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.StaticObject)]
			[CollectionType("NozzleLocation", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
			[TypeConverter(typeof(ExpandableObjectConverter))]
			[PropertyStereoType(Architecture.Types.PropertyType.Collection )]
			public DictionaryProxy<ReceptacleNC,NozzleLocation> Nozzles
{
			// Returns the field as it stands. It is null only on an instance for which neither
			// LoadData nor a sub-object constructor has created the dictionary.
			get { return _fieldNozzles; }
        }
		
        /// <summary>
        /// Gets or sets the Type property. 
        /// </summary> 
        /// <value>Gets or sets the Type property. </value>
        /// <remarks>
        /// Stereotype: Coupler
        /// Version: 5.0 and newer
        /// </remarks>
			[Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined physical attributes of an object (e.g., INozzleType for Nozzle) as it exists at the time the link is established (e.g., static copy).")]
			[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
			[DefaultValue(null)]
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
			[TypeConverter(typeof(ExpandableObjectConverter))]
			[PropertyStereoType(Architecture.Types.PropertyType.Coupler )]
			public NozzleMagazineType Type
{
			// Resolves lazily. When nothing is cached and the coupler holds a loaded OID, it gets
			// or creates the server object for that OID and caches it. With an empty cache and no
			// loaded coupler, it returns null without any server call.
			get 
			{
					try
					{
						if (_fieldType == null)
						{
							if (_fieldTypeId.IsLoaded)
							{
								_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleMagazineType>(SessionInstance, _fieldTypeId);
							}
						}
						return _fieldType;
					}
					catch (Exception x)
					{
						// A failure while resolving is logged here and rethrown unchanged to the
						// caller.
						Logger.DoLog("AdjustableNozzleMagazine:ProxyBiz.NozzleMagazineType Type: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
			}
			set
			{
				// Skips the server when the cached object equals the new value, or when no type is
				// linked and null is assigned. If the cache is still empty but the coupler is
				// loaded, the first condition cannot match, so assigning the already linked type
				// still goes to the server.
				if ((_fieldType != null && _fieldType.Equals(value)) || (_fieldTypeId.IsLoaded == false && value == null)) { return; }
				// Checks the new value against this object's session before any transaction is
				// opened or server call made.
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
				// Retry loop used throughout this class. Its bound is the session's
				// MaxNumberOfRetryAttempts, but the counter is passed by reference to the helper
				// calls, so those helpers can change how many passes remain.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// While the session is marked dead and not initializing, no call is
						// attempted. The helper is asked to check the service, and continue starts
						// the next pass.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						if (value != null)
						{
							// Order matters here. The server is updated first, and nothing local
							// changes if that call throws. Reading Type then fetches the old
							// object (resolving it from the still-unchanged coupler if the cache
							// was empty) before SetOID points the coupler at the new OID. Example:
							// the coupler holds A, the cache is empty, and B is assigned; Type
							// resolves A, the coupler takes B's OID, the rollback entry stores A,
							// and the cache becomes B.
							GetChannel().set_TypeRef(OID, ParentId, ServerObjectId, value.OID);
							_fieldType = Type;
							_fieldTypeId.SetOID(value.OID, SessionInstance);
							RollbackManager.Set(_fieldType,PropertyId.AdjustableNozzleMagazine_TypeRef, this);
							_fieldType = value;
						}
						else
						{
							// Clearing uses the plain set_Type call with null instead of the Ref
							// variant, and the coupler is set to OID 0, which the undo path also
							// uses for "no type".
							GetChannel().set_Type(OID, ParentId, ServerObjectId, null);
							_fieldType = Type;
							_fieldTypeId.SetOID(0, SessionInstance);
							RollbackManager.Set(_fieldType,PropertyId.AdjustableNozzleMagazine_TypeRef, this);
							_fieldType = null;
						}
						// Only a call that succeeded marks the service alive; break then leaves
						// the retry loop.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						// Communication and socket failures do not leave the loop. They go to the
						// helper together with the counter, and the loop retries for as long as
						// the counter allows.
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						// Any other exception is logged and rethrown, which leaves the loop. The
						// using block then disposes the scope without reaching Commit.
						Logger.DoLog("AdjustableNozzleMagazine:ProxyBiz.NozzleMagazineType Type: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}
				// Commit also runs when the loop ends because the attempts ran out without one
				// success. In that case the server and the local fields are unchanged.
				transactionScope.Commit();
				}
            }
        }
		
        /// <summary>
        /// Gets or sets the Fixed property. 
        /// </summary> 
        /// <value>Gets or sets the Fixed property. </value>
        /// <remarks>
        /// Stereotype: Primitive
        /// Version: 5.0 and newer
        /// </remarks>
			[DefaultValue(false)]
			[Documentation("If True, the current feeder/nozzle magazine will not be re-positioned during subsequent optimizations. Default: False.")]
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
			[PropertyStereoType(Architecture.Types.PropertyType.Primitive )]
			public Boolean Fixed
{
			get 
			{
					return  _fieldFixed;
			}
			set
			{
				// Setting the value it already has returns at once, so no server call, transaction
				// or rollback entry is made.
				if (_fieldFixed.Equals(value)) { return; }
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							// The server is updated first. Only after that call returns is the old
							// value recorded for rollback and the field replaced, so a throwing
							// call leaves both untouched.
							GetChannel().set_Fixed(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldFixed,PropertyId.AdjustableNozzleMagazine_Fixed, this);
							_fieldFixed = value;
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:bool Fixed: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}
				// Commit is reached after a success or after the attempts are exhausted; an
				// unhandled exception skips it.
				transactionScope.Commit();
				}
            }
        }
		
        /// <summary>
        /// Gets the MagazineTray property. 
        /// </summary> 
        /// <value>Gets the MagazineTray property. Get the Magazine Tray number (starting from 1) in the NozzleChanger</value>
		
			[DefaultValue(1)]
			[Documentation("Get the Magazine Tray number (starting from 1) in the NozzleChanger")]
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
			public Int32 MagazineTray
{
			get 
			{
				 	// Stays 0 if no attempt succeeds without throwing, so a caller cannot tell
				 	// that result from a real tray value of 0.
				 	Int32 returnVal = 0;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							// Nothing is cached: each read of this property is a full server round
							// trip through the retry loop.
							returnVal = GetChannel().get_MagazineTray(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:int MagazineTray: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}

				 return returnVal;
			}
        }
		
        /// <summary>
        /// Gets or sets the MagazineType property. 
        /// </summary> 
        /// <value>Gets or sets the MagazineType property. Get the Magazine Type</value>
		
			[DefaultValue("")]
			[Documentation("Get the Magazine Type")]
			[SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
			[Lookup("NozzleSortList")]
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
			public String MagazineType
{
			get 
			{
				 	// Stays null when every attempt fails without throwing.
				 	String returnVal = null;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							// Read from the server on every access; this class keeps no local copy
							// of the magazine type.
							returnVal = GetChannel().get_MagazineType(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:string MagazineType: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}

				 return returnVal;
			}
			set
			{
				// Unlike Type and Fixed, this setter has no equality check, no rollback entry and
				// no local field. Every assignment, even of the current value, is sent to the
				// server.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							GetChannel().set_MagazineType(OID, ParentId, ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:string MagazineType: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}
				transactionScope.Commit();
				}
				// Runs after the transaction block has closed, and also after attempts ran out. It
				// calls BusinessRuleReload through the hook.
				OnBusinessRuleCheckSetMagazineType();
			}
        }

#region ReadOnly

        /// <summary>
        /// Gets the NozzleSortList property. 
        /// </summary> 
        /// <value>Gets the NozzleSortList property. </value>
		
			
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
			public System.Collections.ArrayList NozzleSortList
{
			get 
			{
				 	// Null unless an attempt succeeds. Each access asks the server for a new
				 	// ArrayList.
				 	System.Collections.ArrayList returnVal = null;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							returnVal = GetChannel().get_NozzleSortList(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:System.Collections.ArrayList NozzleSortList: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}

				 return returnVal;
			}
        }

#endregion

#region ReadWrite

        /// <summary>
        /// Gets or sets the AssignedNozzleToMagazine property. 
        /// </summary> 
        /// <value>Gets or sets the AssignedNozzleToMagazine property. Specify the NozzleType for all the Receptacles. Intended to be used when the NozzlePerReceptacle property is false.</value>
		
			[DefaultValue(null)]
			[Documentation("Specify the NozzleType for all the Receptacles. Intended to be used when the NozzlePerReceptacle property is false.")]
			[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
			[TypeConverter(typeof(ExpandableObjectConverter))]

			public NozzleType AssignedNozzleToMagazine
{
			get
			{
				 	NozzleType returnVal = null;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							// The server returns a data object, not a proxy. A null holder leaves
							// returnVal null; otherwise the matching proxy is fetched or created
							// for this session.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleType holder = GetChannel().get_AssignedNozzleToMagazineNi(OID, ParentId, ServerObjectId);
							if (holder != null)
							{
								returnVal = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleType,NozzleType>(SessionInstance,holder);
							}
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:ProxyBiz.NozzleType AssignedNozzleToMagazine: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}

				 return returnVal;
			}
			set
			{
				// Reading the current value goes through the getter, so the setter makes its own
				// retried server call before it compares. Null against null returns early without
				// writing.
				NozzleType currentValue = AssignedNozzleToMagazine;
				if ((currentValue != null && currentValue.Equals(value)) || (currentValue == null && value == null)) { return; }
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						// A non-null value is sent by OID through the Ref call; null uses the
						// plain call, with null as the value.
						if (value != null)
						{
							GetChannel().set_AssignedNozzleToMagazineRef(OID, ParentId, ServerObjectId, value.OID);
						}
						else
						{
							GetChannel().set_AssignedNozzleToMagazine(OID, ParentId, ServerObjectId, null);
						}
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:ProxyBiz.NozzleType AssignedNozzleToMagazine: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}
				transactionScope.Commit();
				}
				// The reload runs after the transaction has committed, whatever the retry outcome
				// was.
				OnBusinessRuleCheckSetAssignedNozzleToMagazine();
            }
        }

#endregion

#region ReadOnly

        /// <summary>
        /// Gets the FixedEmpty property. 
        /// </summary> 
        /// <value>Gets the FixedEmpty property. </value>
		
			
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
			public Boolean FixedEmpty
{
			get 
			{
				 	// Defaults to false when no attempt succeeds.
				 	Boolean returnVal = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							// Not cached: each read asks the server.
							returnVal = GetChannel().get_FixedEmpty(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:bool FixedEmpty: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}

				 return returnVal;
			}
        }
		
        /// <summary>
        /// Gets the Invalid property. 
        /// </summary> 
        /// <value>Gets the Invalid property. </value>
		
			
			[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
			public Boolean Invalid
{
			get 
			{
				 	// Defaults to false when no attempt succeeds, so a caller cannot tell that
				 	// result from the server answering false.
				 	Boolean returnVal = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

							// Each access is a server round trip.
							returnVal = GetChannel().get_Invalid(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (Exception x)
					{
						Logger.DoLog("AdjustableNozzleMagazine:bool Invalid: Got exception!", Logger.LogLevel.Error, x);
						throw;
					}
				}

				 return returnVal;
			}
        }

#endregion

			/// <summary>
			/// Converts both arguments to nullable OIDs, so a null receptacle or nozzle type is
			/// sent to the server as null rather than failing here.
			/// </summary>
			public void PutNozzleType(ReceptacleNC receptacleNC, NozzleType nozzleType)
{
			try
			{
				int? receptacleNCOid = receptacleNC != null ? (int?) receptacleNC.OID : null;
				int? nozzleTypeOid = nozzleType != null ? (int?) nozzleType.OID : null;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						// The inner loop catches only communication and socket errors. Any other
						// exception skips Commit, is logged by the outer catch and is rethrown.
						GetChannel().PutNozzleType(OID, ParentId, ServerObjectId, receptacleNCOid, nozzleTypeOid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
				}
				transactionScope.Commit();
				}

			// Reached only if the transaction block finished without throwing. The hook ignores
			// its arguments and calls BusinessRuleReload.
			OnPutNozzleTypeBusinessRuleCheck(receptacleNC, nozzleType);
			} 
			catch(Exception x)
			{
						Logger.DoLog("AdjustableNozzleMagazine.PutNozzleType(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
        }    

        /// <summary>
        /// 
        /// Returns TRUE when the magazines are valid and can be swapped. 
        /// </summary>
        /// <param name="magazine">Magazine to swap with.</param>
        /// <returns>System.Boolean</returns> 
		///
			public bool CanSwap(AdjustableNozzleMagazine magazine)
{
			try
			{
				// A null magazine becomes a null OID, and the server decides the answer for it.
				int? magazineOid = magazine != null ? (int?) magazine.OID : default(int?);
				bool bProxyReturn = false;
				bool ret = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						// This query also runs inside a TransactionScope, which commits after the
						// loop even though nothing local is changed.
						ret = GetChannel().CanSwap(OID, ParentId, ServerObjectId, magazineOid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
				}
				bProxyReturn = ret;
				transactionScope.Commit();
				}

				// The hook calls BusinessRuleReload and returns its input unchanged. The result is
				// therefore the server's answer, or false when no attempt succeeded.
				bProxyReturn = OnCanSwapBusinessRuleCheck(bProxyReturn, magazine); 

				return bProxyReturn;
			} 
			catch(Exception x)
			{
						Logger.DoLog("AdjustableNozzleMagazine.CanSwap(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
        }    

        /// <summary>
        /// 
        /// Swaps all of the features between two different magazines and returns TRUE upon success. 
        /// </summary>
        /// <param name="magazine">Magazine to swap with.</param>
        /// <returns>System.Boolean</returns> 
		///
			public bool SwapMagazines(AdjustableNozzleMagazine magazine)
{
			try
			{
				// A null partner is passed as a null OID rather than rejected here.
				int? magazineOid = magazine != null ? (int?) magazine.OID : default(int?);
				bool bProxyReturn = false;
				bool ret = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						// The server performs the swap; this proxy changes no local field
						// directly.
						ret = GetChannel().SwapMagazines(OID, ParentId, ServerObjectId, magazineOid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
					catch (SocketException x)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
					}
				}
				bProxyReturn = ret;
				transactionScope.Commit();
				}

				// The hook calls BusinessRuleReload and returns the server's result as given; a
				// false from exhausted attempts passes through the same way.
				bProxyReturn = OnSwapMagazinesBusinessRuleCheck(bProxyReturn, magazine); 

				return bProxyReturn;
			} 
			catch(Exception x)
			{
						Logger.DoLog("AdjustableNozzleMagazine.SwapMagazines(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
        }    
		
		/// <summary>
		/// Each business-rule hook below only calls BusinessRuleReload. The Boolean ones return the
		/// value they receive, so they never change an operation's result.
		/// </summary>
		private void OnPutNozzleTypeBusinessRuleCheck(ReceptacleNC receptacleNC, NozzleType nozzleType)
		{
            BusinessRuleReload();
		}

		/// <summary>
		/// Called after CanSwap's transaction; it does not use the partner magazine argument.
		/// </summary>
		private Boolean OnCanSwapBusinessRuleCheck(Boolean proxyReturn, AdjustableNozzleMagazine magazine)
		{
            BusinessRuleReload();
			return proxyReturn;
		}

		/// <summary>
		/// Called after SwapMagazines's transaction; it does not use the partner magazine argument
		/// either.
		/// </summary>
		private Boolean OnSwapMagazinesBusinessRuleCheck(Boolean proxyReturn, AdjustableNozzleMagazine magazine)
		{
            BusinessRuleReload();
			return proxyReturn;
		}

		/// <summary>
		/// Called by the MagazineType setter once the transaction block has closed.
		/// </summary>
		private void OnBusinessRuleCheckSetMagazineType()
		{
            BusinessRuleReload();
		}

		/// <summary>
		/// Called by the AssignedNozzleToMagazine setter once the transaction block has closed.
		/// </summary>
		private void OnBusinessRuleCheckSetAssignedNozzleToMagazine()
		{
            BusinessRuleReload();
		}
		

        /// <summary>
        /// 
        /// Creates new instance of the AdjustableNozzleMagazine object class using given data.
        /// </summary>
        /// <param name="objType">1</param>
        /// <param name="bFixed">2</param>
        /// <returns>System.Void</returns> 
		///
			[Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdjustableNozzleMagazine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
			public AdjustableNozzleMagazine(NozzleMagazineType objType, Boolean? bFixed)
{
 			// Runs without a session argument, so it works on whatever SessionInstance the base
 			// class supplies. Apart from that and the log text, it matches the session constructor
 			// below.
 			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AdjustableNozzleMagazine(objType==null?0:objType.OID,bFixed)", new Object[] {});
			}
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// Fills a fresh data object with only the arguments given. A null objType
					// leaves Type at the data default, and a null bFixed leaves Fixed at its
					// default.
					Contracts.Data.Business.Objects.AdjustableNozzleMagazine data = new Contracts.Data.Business.Objects.AdjustableNozzleMagazine();
					if (objType != null)
					{
						data.Type = objType.OID;
					}
						if (bFixed != null)
						{
							data.Fixed = bFixed.Value;
						}
	
					// The server creates the object from the initial data, and LoadData then sets
					// the OID, Fixed, the type coupler and the nozzles from the reply.
					LoadData(GetChannel().CreateWithInitialData(data));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (SocketException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (Exception x)
				{
					Logger.DoLog("AdjustableNozzleMagazine(ProxyBiz.NozzleMagazineType objType,bool? bFixed): Got exception!", Logger.LogLevel.Error, x);
					throw;
				}
			}
			// Commit runs even when the attempts ran out, in which case no data was loaded and the
			// dictionary is still null.
			transactionScope.Commit();
			}
         }  
        /// <summary>
        /// 
        /// Creates new instance of the AdjustableNozzleMagazine object class using given data.
        /// </summary>
        /// <param name="objType">1</param>
        /// <param name="bFixed">2</param>
        /// <param name="session">3</param>
        /// <returns>System.Void</returns> 
		///
			public AdjustableNozzleMagazine(NozzleMagazineType objType, Boolean? bFixed, Session session) : base(session)
{
 			// Session-specific form of the create-with-data constructor; the base constructor
 			// receives the session before any server call.
 			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AdjustableNozzleMagazine(objType==null?0:objType.OID,bFixed)", new Object[] {});
			}
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// The same initial-data rules hold here: only arguments that are not null are
					// copied.
					Contracts.Data.Business.Objects.AdjustableNozzleMagazine data = new Contracts.Data.Business.Objects.AdjustableNozzleMagazine();
					if (objType != null)
					{
						data.Type = objType.OID;
					}
						if (bFixed != null)
						{
							data.Fixed = bFixed.Value;
						}
	
					// LoadData registers the new object in the session's cache of newly created
					// objects under the returned OID.
					LoadData(GetChannel().CreateWithInitialData(data));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (SocketException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (Exception x)
				{
					Logger.DoLog("AdjustableNozzleMagazine(ProxyBiz.NozzleMagazineType objType,bool? bFixed, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, x);
					throw;
				}
			}
			transactionScope.Commit();
			}
         }  
       /// <summary>        
        /// Method used for deserialization callback.
        /// Restores session and adds into cache (if object is resource).
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <returns>void.</returns>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Reattaches the session first, because the cache registration and the parent
            // restoration below both need it.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are put back into the static non-server cache; other objects
            // are not registered here.
            if (_session != null && this.IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, (NonServerObjectBase)this);
			
            // Runs last, after the session is set.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// 
        /// Creates new instance of the AdjustableNozzleMagazine object class using given data.
        /// </summary>
        /// <returns>System.Void</returns> 
		///
			[Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdjustableNozzleMagazine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
			public AdjustableNozzleMagazine()
{
 			// Plain create with no initial data. Unlike the data constructors, it opens no
 			// TransactionScope around the call.
 			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AdjustableNozzleMagazine()", new Object[] {});
			}
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// The server's default data goes through LoadData, just as a reload would.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (SocketException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (Exception x)
				{
					Logger.DoLog("AdjustableNozzleMagazine(): Got exception!", Logger.LogLevel.Error, x);
					throw;
				}
			}
         }  
        /// <summary>
        /// 
        /// Creates new instance of the AdjustableNozzleMagazine object class using given data.
        /// </summary>
        /// <param name="session">object s</param>
        /// <returns>System.Void</returns> 
		///
			public AdjustableNozzleMagazine(Session session) : base(session)
{
 			// Session-specific plain create; this path also has no TransactionScope.
 			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AdjustableNozzleMagazine()", new Object[] {});
			}
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// Default data from the server is loaded exactly as in the obsolete form.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (SocketException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (Exception x)
				{
					Logger.DoLog("AdjustableNozzleMagazine(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, x);
					throw;
				}
			}
         }  
        /// <summary>
        /// 
        /// Creates new instance of the AdjustableNozzleMagazine object class using given data.
        /// </summary>
        /// <param name="data">1</param>
        /// <param name="parent">2</param>
        /// <param name="session">3</param>
        /// <returns>System.Void</returns> 
		internal AdjustableNozzleMagazine(Contracts.Data.Business.Objects.AdjustableNozzleMagazine data,IObject parent,Session session) : base(session)
{
			// Builds from data already received, so no server call is made. The parent is set
			// before LoadData, and the object joins the parent's sub-object cache only after
			// loading.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent); 
         } 

        /// <summary>
        /// 
        /// Creates new instance of the AdjustableNozzleMagazine object class using given data.
        /// </summary>
        /// <param name="data">1</param>
        /// <param name="parent">2</param>
        /// <param name="aid">3</param>
        /// <param name="session">4</param>
        /// <returns>System.Void</returns> 
		internal AdjustableNozzleMagazine(Contracts.Data.Business.Objects.AdjustableNozzleMagazine data,IObject parent,AssociationId aid,Session session) : base(session)
{
			// Same as the constructor above, but the association id is stored after loading, and
			// SetParent receives false instead of true.
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent); 
         } 

		/// <summary>
		/// Used by createSubObject notifications to create an instance of an AdjustableNozzleMagazine
		/// </summary>
		/// <param name="parent">The parent's object</param>
		/// <param name="notificationCreate">The notification create object.</param>
		/// <param name="session">The session of the object.</param>
		internal AdjustableNozzleMagazine(IObject parent,NotificationCreateSubObject notificationCreate,Session session) : base(session,notificationCreate)
{
			// The base constructor receives the notification. Update packets are applied before
			// the dictionary exists; they touch only Type and Fixed, so this order is safe.
			SetParent(parent,false);
			UpdateObjectType(ObjectType.AdjustableNozzleMagazine);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			//Initialize submodels if any
		List<bool> referencedCollectionTypes = new List<bool>();
		referencedCollectionTypes.Add(true);
			// Created with the nozzles association id and wired to the server-forwarding handlers,
			// whatever the resource status, because LoadData is not called here.
			_fieldNozzles = new DictionaryProxy<ReceptacleNC,NozzleLocation>(SessionInstance, this, AssociationId.AdjustableNozzleMagazine_m_spNozzles, false, referencedCollectionTypes);
			_fieldNozzles.DictionaryAdding += OnNozzlesAdding;
			_fieldNozzles.DictionaryRemoving += OnNozzlesRemoving;
			_fieldNozzles.DictionaryClearing += OnNozzlesClearing;
			// Marked loaded without LoadData, so only the fields set by the update packets carry
			// server values.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent); 
        }
	
        /// <summary>
        /// 
        /// Creates new instance of the AdjustableNozzleMagazine object class using given data.
        /// </summary>
        /// <param name="parent">1</param>
        /// <param name="aid">2</param>
        /// <param name="session">3</param>
        /// <returns>System.Void</returns> 
		internal AdjustableNozzleMagazine(IObject parent,AssociationId aid, Session session) : base(session)
{
		 	// Builds an empty object for an association; there is no data and no server call.
		 	SetParent(parent, false);
			UpdateObjectType(ObjectType.AdjustableNozzleMagazine);
			//Initialize submodels if any
		List<bool> referencedCollectionTypes = new List<bool>();
		referencedCollectionTypes.Add(true);
			_fieldNozzles = new DictionaryProxy<ReceptacleNC,NozzleLocation>(SessionInstance, this, AssociationId.AdjustableNozzleMagazine_m_spNozzles, false, referencedCollectionTypes);
			_fieldNozzles.DictionaryAdding += OnNozzlesAdding;
			_fieldNozzles.DictionaryRemoving += OnNozzlesRemoving;
			_fieldNozzles.DictionaryClearing += OnNozzlesClearing;
			// The association id is stored so that OnUpdatedAssociation can send it to the server
			// later.
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent); 
        }


		/// <summary>
		/// Data of any other type makes the `as` cast yield null and is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdjustableNozzleMagazine ret = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdjustableNozzleMagazine;
			if (ret!=(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase)null)
			{
				LoadData(ret);
			}
		}
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdjustableNozzleMagazine data)
		{
			// Loading is serialized on LockObject, so concurrent loads or reloads cannot
			// interleave their dictionary merges.
			lock(LockObject)
			{
				// A resource object that is already loaded ignores every later load, so its cached
				// state is never overwritten, including by Reload.
				if (IsLoaded && IsResourceObject)
					return;
				
				Logger.DoLog("Loading AdjustableNozzleMagazine with OID: {0}", new Object[] { data.OID });
				// Cleared for the duration of the load. If a step below throws, the object stays
				// marked as not loaded.
				IsLoaded = false; 

				// A negative OID found as a key in the session's MapOids is replaced by its mapped
				// value, and the data object itself is changed too. Example: with -5 mapped to
				// 1234, the object loads as 1234. A negative OID without an entry is kept.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}


				SetOid(data.OID);
				
				_fieldFixed = data.Fixed;
				
				// Registered under the final OID before the base data is loaded.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);
				// First load builds the dictionary. Resource objects get one with no association
				// id and no handlers, so edits to their nozzles are not sent to the server by this
				// class.
				if (_fieldNozzles == null)
				{
					List<Boolean> referencedCollectionTypes = new List<Boolean>();
					referencedCollectionTypes.Add(true);
					if (IsResourceObject)
					{
						_fieldNozzles = new DictionaryProxy<ReceptacleNC,NozzleLocation>(SessionInstance, this, false, referencedCollectionTypes);
					}
					else
					{
						_fieldNozzles = new DictionaryProxy<ReceptacleNC,NozzleLocation>(SessionInstance, this, AssociationId.AdjustableNozzleMagazine_m_spNozzles, false, referencedCollectionTypes);
						_fieldNozzles.DictionaryAdding += OnNozzlesAdding;
						_fieldNozzles.DictionaryRemoving += OnNozzlesRemoving;
						_fieldNozzles.DictionaryClearing += OnNozzlesClearing;
					}
					if(data.Nozzles != null)
					{
					foreach (KeyValuePair<Contracts.Data.Business.Objects.ReceptacleNC,Contracts.Data.Business.Objects.NozzleLocation> dataRecord in data.Nozzles)
					{
						// Keys are resolved as static non-server objects and values as non-server
						// objects owned by the dictionary under the nozzles association, so
						// repeated loads reuse existing instances where the helpers find them.
						ReceptacleNC key = (ReceptacleNC)ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleNC, ReceptacleNC>(SessionInstance, dataRecord.Key, _fieldNozzles);
						NozzleLocation value = (NozzleLocation)ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation, NozzleLocation>(SessionInstance, dataRecord.Value, this._fieldNozzles, AssociationId.AdjustableNozzleMagazine_m_spNozzles, false);
						_fieldNozzles.AddInternal(key, value, -1);
					}
					}
				}
				else
				{
					if(data.Nozzles != null)
					{
					// Merge for later loads. The keys to remove are computed before anything is
					// added, then missing keys are added and stale keys removed. An existing key
					// keeps its current value even if the server now sends a different one.
					List<ReceptacleNC> _itemsToBeRemoved = CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Objects.ReceptacleNC,
						Contracts.Data.Business.Objects.NozzleLocation, ReceptacleNC, NozzleLocation>(ref _fieldNozzles, data.Nozzles);
					foreach (KeyValuePair<Contracts.Data.Business.Objects.ReceptacleNC,Contracts.Data.Business.Objects.NozzleLocation> dataRecord in data.Nozzles)
					{
						ReceptacleNC _key = (ReceptacleNC)ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleNC, ReceptacleNC>(SessionInstance, dataRecord.Key, _fieldNozzles);
						NozzleLocation _value = (NozzleLocation)ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation, NozzleLocation>(SessionInstance, dataRecord.Value, this._fieldNozzles, AssociationId.AdjustableNozzleMagazine_m_spNozzles, false);
						if (!_fieldNozzles.ContainsKey(_key))
						{
							_fieldNozzles.AddInternal(_key, _value, -1);
						}
					}
					foreach (ReceptacleNC key in _itemsToBeRemoved)
					{
						_fieldNozzles.RemoveInternal(key);
					}
				}
				else
				{
					// No Nozzles in the data clears the local dictionary instead of leaving the
					// old entries.
					_fieldNozzles.ClearInternal();
				}
				}

				
				

				// The coupler takes the server's type OID and the cache is dropped, so the next
				// Type read resolves the object again rather than returning a stale one.
				_fieldTypeId.SetOID(data.Type, SessionInstance);
				_fieldType = null;

				if (IsResourceObject)
				{
					// Resource objects are also registered in the static cache. That registration
					// is what later lets the early return above skip reloads.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, (NonServerObjectBase)this);
				}
				
				UpdateObjectType(ObjectType.AdjustableNozzleMagazine);
				OnLoadDataComplete(data); 
				// Set last, after the completion hook, so the object is only marked loaded once
				// every step has succeeded.
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches the data of the AdjustableNozzleMagazine again from the server.
		/// </summary>
		public override void Reload()
		{
 			// Fetches fresh data and loads it. Because LoadData returns early for a loaded
 			// resource object, a reload leaves such an object as it was.
 			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AdjustableNozzleMagazine.Reload()", new Object[] {});
			}
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdjustableNozzleMagazine data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (SocketException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (Exception x)
				{
					Logger.DoLog("AdjustableNozzleMagazine.Reload(): Got exception!", Logger.LogLevel.Error, x);
					throw;
				}
			}
		}

		/// <summary>
		/// Sent to the server when a nozzle is added to the dictionary. Both the key and the value
		/// are checked against the session first. There is no retry loop here, so a communication
		/// error goes straight back to the caller that changed the dictionary.
		/// </summary>
		private int OnNozzlesAdding(object sender, DictionaryChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Key);
				ValidateObjectSessionInstances(args.Value);
				GetChannel().NozzlesAdd(OID, ParentId, ServerObjectId, ((ReceptacleNC)args.Key).OID, ((NozzleLocation)args.Value).OID);
				transactionScope.Commit();
			}
			// Returns -1 on every success; a failure surfaces as an exception instead.
			return ret;
		}

		private int OnNozzlesRemoving(object sender, DictionaryChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Removal needs only the receptacle key's OID; the value is not sent.
				GetChannel().NozzlesRemove(OID, ParentId, ServerObjectId, ((ReceptacleNC)args.Key).OID);
				transactionScope.Commit();
			}
			return ret;
		}

		private int OnNozzlesClearing(object sender, DictionaryChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Clears all nozzles on the server in one call inside its own transaction, with no
				// retry.
				GetChannel().NozzlesClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			return ret;
		}

        /// <summary>
        /// Searches in the AdjustableNozzleMagazine for the object with a given OID.
        /// </summary>
        /// <param name="nOid">Oid to find</param>
        /// <returns>Requested object or null, when no such object can be found</returns> 
        public override IObject FindObject(int nOid)
        {
            // Public wrapper around InternalFindObject. The start message is written only when
            // debug logging is on, but the result message in finally is always written. When the
            // search throws, ret is still null, so that message reports not found.
            IObject ret = null;
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting AdjustableNozzleMagazine[{1}]:FindObject({0})", new Object[] { nOid, OID });
			}
			try
			{
                ret = InternalFindObject(nOid);
			}
			catch (Exception x)
			{
                Logger.DoLog("AdjustableNozzleMagazine.FindObject(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
				if (ret != null)
				{
                    Logger.DoLog("AdjustableNozzleMagazine[{2}].FindObject({0}) found object type: {1}", new object[] { nOid, ret.GetType().Name, OID });
				}
				else
				{
                    Logger.DoLog("AdjustableNozzleMagazine[{1}].FindObject({0}) did not find Object", new Object[] { nOid, OID });
				}

			}

            return ret;
        }

        /// <summary>
        /// Searches in the AdjustableNozzleMagazine and all its sub objects for the object with a given OID.
        /// </summary>
        /// <param name="nOid">Oid to find</param>
        /// <returns>Requested object or null, when no such object can be found</returns> 
		 public override IObject FindObjectDeep(int nOid)
        {
            IObject ret = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AdjustableNozzleMagazine[{1}]:FindObjectDeep({0})", new Object[] { nOid, OID });
			}
			try
			{
                ret = InternalFindObjectDeep(nOid);
			}
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
				if (ret != null)
				{
					Logger.DoLog("AdjustableNozzleMagazine[{2}].FindObjectDeep({0}) found object type: {1}", new object[] { nOid, ret.GetType().Name, OID });
				}
				else
				{
					Logger.DoLog("AdjustableNozzleMagazine[{1}].FindObjectDeep({0}) did not find Object", new Object[] {nOid, OID });
				}

			}

            return ret;

        }

        /// <summary>
        /// Collects all child server objects of the AdjustableNozzleMagazine.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Flag that indicates whether only loaded objects should be returned.</param>
        /// <param name="nHierarchyLevel">Hierarchy level of the object</param>
        /// <param name="dictServerObjects">Dictionary of found server objects and their hierarchy level.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before any logging or search, so a null dictionary fails fast with
            // ArgumentNullException.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting AdjustableNozzleMagazine[{2}]:GetChildServerObjects({0},{1})", new Object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID });
			}
			try
			{
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception x)
			{
                Logger.DoLog("AdjustableNozzleMagazine.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
                // The logged count is the dictionary's total size, which includes entries the
                // caller passed in, not only those added by this call.
                Logger.DoLog("AdjustableNozzleMagazine[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", new Object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count });
			}
        }

        /// <summary>
        /// Collects all child sub objects of the AdjustableNozzleMagazine.
        /// </summary>
        /// <param name="childObjects">List receiving the sub objects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {

            // Checked before the search, so a null list is rejected without any logging.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
			}
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
        }

        /// <summary>
        /// Searches in the AdjustableNozzleMagazine for the server object with the given server object ID.
        /// </summary>
        /// <param name="nServerObjectId">Server ObjectId to find</param>
        /// <returns>Requested object or null, when no such object can be found</returns> 
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Wrapper around InternalFindServerObject, with the same logging rules as FindObject.
            IObject ret = null;
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting AdjustableNozzleMagazine[{1}]:FindServerObject({0})", new Object[] { nServerObjectId, OID });
			}
			try
			{
                ret = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.FindServerObject(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
				if (ret != null)
				{
                    Logger.DoLog("AdjustableNozzleMagazine[{2}].FindServerObject({0}) found object type: {1}", new object[] { nServerObjectId, ret.GetType().Name, OID });
				}
				else
				{
                    Logger.DoLog("AdjustableNozzleMagazine[{1}].FindServerObject({0}) did not find Object", new object[] {nServerObjectId, OID } );
				}

			}

			return ret;
        }

        /// <summary>
        /// Determines whether the object with the given OID is referenced in the hierarchy of the AdjustableNozzleMagazine.
        /// </summary>
        /// <param name="nOid">Oid of the object to check.</param>
        /// <returns>true, if the object is referenced, otherwise false.</returns> 
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Wrapper around InternalIsReferencedInHierarchy; the finally block logs the result,
            // or false if the check threw.
            bool ret = false;
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting AdjustableNozzleMagazine[{1}]:IsReferencedInHierarchy({0})", new Object[] { nOid, OID });
			}
			try
			{
                ret = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
                Logger.DoLog("AdjustableNozzleMagazine[{2}].IsReferencedInHierarchy({0}) returning: {1}", new Object[] { nOid, ret, OID });
			}

            return ret;
        }


        void IUndo.Undo(UndoOperation operation)
        {
			// Only the first property of the operation is read; any further entries are ignored
			// here.
			UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
			object origValue = undoProperty.Value;
            switch (propertyId)
            {
                case PropertyId.AdjustableNozzleMagazine_TypeRef:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" +
									_fieldType + "] Orig Value = [" + origValue + "].", new object[] {"Undo"});
					// The value is swapped with the current one, so undoing again would redo.
					object currentValue = (object)_fieldType;
					// The coupler follows the restored object: its OID when one is restored, or 0
					// when the restored value is null.
					_fieldType = (NozzleMagazineType) origValue;
					if (_fieldType != null)
					{
						_fieldTypeId.SetOID(_fieldType.OID,SessionInstance);
					}
					else
					{
					 	_fieldTypeId.SetOID(0,SessionInstance);
					}
					origValue = currentValue;
                    break;
                case PropertyId.AdjustableNozzleMagazine_Fixed:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" +
									_fieldFixed + "] Orig Value = [" + origValue + "].", new object[] {"Undo"});
					object currentFixedValue = (object)_fieldFixed;
					// Fixed is swapped the same way, and its current value goes into the undo
					// entry.
					_fieldFixed = (Boolean) origValue;
					origValue = currentFixedValue;
                    break;
                default:
                    // Properties this class does not handle go to the custom hook, and whatever it
                    // returns is stored as the new undo value.
                    origValue = OnCustomUndo(propertyId, origValue);
                    break;
            }
			// Writing the swapped value back makes the next undo of this entry reverse the change
			// again.
			undoProperty.Value = origValue;
        }	
		
		
		/// <summary>
		/// Sends this object's association id, as an int, to the server through the usual retry
		/// loop; it runs no transaction.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
 			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting AdjustableNozzleMagazine.OnUpdatedAssociation()", new Object[] {});
			}
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) _aid);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (SocketException x)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, x, SessionInstance);
				}
				catch (Exception x)
				{
					Logger.DoLog("AdjustableNozzleMagazine.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, x);
					throw;
				}
			}
		}
		/// <summary>
		/// Looked up on every call by interface name and session; this class keeps no channel of
		/// its own.
		/// </summary>
		private IAdjustableNozzleMagazine GetChannel()
		{
			return SessionManager.GetChannel<IAdjustableNozzleMagazine>("IAdjustableNozzleMagazine", SessionInstance);
		}

		/// <summary>
		/// Exposes a new channel lookup, not a stored proxy.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}



		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			// The notification's association id decides which collection receives the new
			// sub-object.
			AssociationId aid = (AssociationId) notificationCreate.AID_Int;
			switch(aid)
			{
				case AssociationId.AdjustableNozzleMagazine_m_spNozzles :
					// Only the nozzles association is handled here; any other id goes to the
					// custom hook.
					_fieldNozzles.ProcessCreateNotification(notificationCreate);
					return;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		internal override Boolean ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The nozzles dictionary is asked first; only if it does not own the deleted OID does
			// the custom hook decide.
			if (_fieldNozzles.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order, each with its own version number.
			foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.AdjustableNozzleMagazine_TypeRef:
						// NewValue is cast to an int OID and applied to the coupler and the cached
						// type together. A packet carrying a different type would fail the cast
						// and throw.
						SetVersionAndUpdateReference<NozzleMagazineType>(PropertyId.AdjustableNozzleMagazine_TypeRef, version, ref _fieldType, _fieldTypeId, (int) packet.NewValue);
						break;
					case PropertyId.AdjustableNozzleMagazine_Fixed:
						// NewValue must be a Boolean; the cast throws otherwise.
						SetVersionAndUpdate(PropertyId.AdjustableNozzleMagazine_Fixed, version, ref _fieldFixed, (Boolean) packet.NewValue);
						break;
					default:
						// Packets for other properties go to the custom hook.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}	
		
		
		


		/// <summary>
		/// Searches in the AdjustableNozzleMagazine for the object with a given OID .
		/// </summary>
		/// <param name="nOid">Oid to find</param>
		/// <returns>Requested object or null, when no such object can be found</returns>
		public override IObject InternalFindObject(int nOid)
		{
            try
            {
                 // Check whether the AdjustableNozzleMagazine is the desired one
                if (OID == nOid)
				{
					return this;
				}
				// Search order is this object, then the dictionary's contents, then the
				// dictionary's own OID, then the derived hook. The linked type is not searched
				// here, unlike in the deep search.
				IObject ret = null;
				if( _fieldNozzles != null)
				{
					ret = ((InternalIObject)_fieldNozzles).InternalFindObject(nOid);
					if (ret != null)
					{
						return ret;
					}
					else if (((IObject) _fieldNozzles).OID == nOid)
					{
						return _fieldNozzles;
					}
				}
				//Not found so far, check if derived class has it...
				ret = OnInternalFindObject(nOid);
				return ret;
            }
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.InternalFindObject(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
        }

		/// <summary>
		/// Searches in the AdjustableNozzleMagazine  and all its sub objects for the object with a given OID .
		/// </summary>
		/// <param name="nOid">Oid to find</param>
		/// <returns>Requested object or null, when no such object can be found</returns>
		public override IObject InternalFindObjectDeep(int nOid)
		{
            try
            {
				IObject ret = null;
                 // Check whether the AdjustableNozzleMagazine is the desired one
                if (OID == nOid)
				{
					return this;
				}
				if( _fieldNozzles != null)
				{
					ret = ((InternalIObject)_fieldNozzles).InternalFindObjectDeep(nOid);
					if (ret != null)
					{
						return ret;
					}
					else if (((IObject) _fieldNozzles).OID == nOid)
					{
						return _fieldNozzles;
					}
				}

				// The deep search resolves the type from the coupler when it is not cached yet.
				// Searching can therefore create or fetch the type object as a side effect.
				if (_fieldType == null && _fieldTypeId.IsLoaded)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleMagazineType>(SessionInstance, _fieldTypeId);
				}
				if (_fieldType != null)
				{
					// The type's own hierarchy is searched before its own OID is compared, as is
					// done for the dictionary.
					ret = ((InternalIObject)_fieldType).InternalFindObjectDeep(nOid);
					if (ret != null)
					{
						return ret;
					}
					else if (((IObject) _fieldType).OID == nOid)
					{
						return _fieldType;
					}
				}

				//Not found so far, check if derived class has it...
				ret = OnInternalFindObjectDeep(nOid);
				return ret;
            }
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
		}

		/// <summary>
		/// Searches in the AdjustableNozzleMagazine  and all its sub objects on the server for the server object with the given server object ID.
		/// </summary>
		/// <param name="nServerObjectId">Server ObjectId to find</param>
		/// <returns>Requested object or null, when no such object can be found</returns>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
            try
            {
				IObject ret = null;
				// This object's own OID is not compared here. The dictionary is searched first,
				// then the coupler's OID is matched against the id.
				if( _fieldNozzles != null)
				{
					ret = ((InternalIObject)_fieldNozzles).InternalFindServerObject(nServerObjectId);
				 	if (ret != null)
				 	{
				 		return ret;
				 	}
				}
				// A match on the coupler's OID resolves the type if needed and returns it, without
				// searching inside the type.
				if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
				{
					if (_fieldType == null)
					{
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleMagazineType>(SessionInstance, _fieldTypeId);
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", new Object[] {nServerObjectId, _fieldType.ObjectType} );
					return _fieldType;
				}
				//Not found so far, check if derived class has it...
				ret = OnInternalFindServerObject(nServerObjectId);
				return ret;
            }
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
		}

		/// <summary>
		/// Searches in the AdjustableNozzleMagazine and all its sub objects for all child server objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Flag that indicates whether only loaded objects should be returned or objects that are not yet loaded will also be fetched from the server.</param>
		/// <param name="nHierarchyLevel">Hierarchy level of the object</param>
		/// <param name="dictServerObjects">An dictionary of already found ServerObjects. (ServerObjectId,Hierarchy)</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
            try
            {
                // Children are reported one level deeper than this object. Example: when called
                // with level 2, objects from the nozzles dictionary are recorded with level 3.
                nHierarchyLevel++;
				// The dictionary of a resource object is skipped, and the linked type is never
				// reported as a child here.
				if( _fieldNozzles != null && !(_fieldNozzles).IsResourceObject)
				{
					((InternalIObject)_fieldNozzles).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

            }
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
		}

        /// <summary>
        /// Searches in the AdjustableNozzleMagazine and all its sub objects for all child sub objects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
				 // This object is added before its children, so it comes first in the list.
				 childObjects.Add(this);
                // Nozzles are added only when the dictionary is neither a resource object nor a
                // named object.
                if (_fieldNozzles != null && !_fieldNozzles.IsResourceObject && !_fieldNozzles.IsNamedObject)
                {
                    ((InternalIObject)_fieldNozzles).InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
        }

        /// <summary>
        /// Determines whether an object is referenced in the AdjustableNozzleMagazine and all its sub objects or not.
        /// </summary>
        /// <param name="nOid">Oid of the object to check.</param>
        /// <returns>true, if the object is referenced, otherwise false.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
			
            try
            {
                // Check whether the object itself is the desired one.
                if (OID == nOid)
                {
					return true;
                }
				if( _fieldNozzles != null)
				{
					if (((InternalIObject)_fieldNozzles).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					else if (((IObject)_fieldNozzles).OID == nOid)
					{
						return true;
					}
				}
				// Only an already cached type is checked. A coupler link that has not been
				// resolved yet is not loaded here, unlike in InternalFindObjectDeep, so such a
				// type's hierarchy is not checked.
				if (_fieldType != null)
				{
					if (((InternalIObject)_fieldType).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					else if (((IObject)_fieldType).OID == nOid)
					{
						return true;
					}
				}

				
				//Not found so far, check if derived class has it...
				return OnInternalIsReferencedInHierarchy(nOid);
            }
			catch (Exception x)
			{
				Logger.DoLog("AdjustableNozzleMagazine.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
        }


	}
}
