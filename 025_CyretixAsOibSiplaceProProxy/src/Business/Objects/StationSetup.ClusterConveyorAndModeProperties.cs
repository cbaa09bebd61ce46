/*
 * Exposes a group of station setup settings (cluster end, barcode system link, placing areas,
 * conveyor and station modes, software version, arbitrary setup mode, support pins) as proxy
 * properties. Reads return locally held fields. Each setter first sends the new value to the
 * server through GetChannel(), then records the old value with RollbackManager for undo, then
 * updates the field. Every server call runs in a retry loop bounded by
 * SessionInstance.MaxNumberOfRetryAttempts and is wrapped in a TransactionScope that is committed
 * once the loop ends. BarcodeSystem is the only property whose getter also talks to the server: it
 * resolves the linked Scanner lazily and keeps it.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;

	using ProxyBusinessTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

	public sealed partial class StationSetup : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Properties

		[DefaultValue(true)]
		[Documentation("False means that the station is clustered with subsequent stations. " +
			"Individual stations are always the end of a cluster." +
			"Cluster stands for two or more stations that operate logically in parallel. " +
			"Unlike LCU, SIPLACE Pro only supports homogeneous clusters. " +
			"The station types and their setups must be identical. " +
			"95% of the clusters in the field are currently homogeneous." +
			"The last station in the line must have IStationSetup.EndOfCluster = true")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool EndOfCluster
		{
			get
			{
				return _fieldEndOfCluster;
			}

			set
			{
				// An unchanged value returns at once, so no transaction is opened, no server call
				// is made and no undo entry is recorded.
				if (_fieldEndOfCluster.Equals(value))
				{
					return;
				}

				// The scope covers both the server call and the undo record. If an exception
				// escapes, the using block disposes the scope without reaching Commit.
				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					// Only ReliableChannelHelper advances numberOfRetryAttempts, through its ref
					// argument. The loop ends on break after success, when the helpers push the
					// counter to the maximum, or when an exception is rethrown.
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// While the service is flagged as down and the session is not
							// initializing, ForceCheckAlive runs and continue starts a new attempt
							// without calling the server. During initialization the call is made
							// even if the service is flagged as down.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// The server is updated before any local state. A call that throws
							// leaves the field and the undo history as they were.
							GetChannel().set_EndOfCluster(OID, ParentId, ServerObjectId, value);
							// This must run before the field is overwritten, because
							// RollbackManager has to receive the previous value. Swapping the two
							// lines would record the new value and make undo a no-op.
							RollbackManager.Set(_fieldEndOfCluster, PropertyId.StationSetup_EndOfCluster, this);
							_fieldEndOfCluster = value;
							// A completed call proves the channel works, so the alive flag is
							// restored for later property accesses.
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							// Communication and socket failures count as retryable. The helper
							// handles them and adjusts the attempt counter, and the loop then
							// tries again.
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							// Any other failure is logged with the property name and rethrown. The
							// loop and the transaction are left without Commit.
							Logger.DoLog("StationSetup:bool EndOfCluster: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					// Reached whenever the loop exits without an exception.
					transactionScope.Commit();
				}
			}
		}

		[Documentation("Reference to the associated reference object")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Reference)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Scanner BarcodeSystem
		{
			// Resolution goes in three steps: return the already held Scanner, look it up in the
			// session object cache by stored id, and only then ask the server.
			get
			{
				var numberOfRetryAttempts = 0;
				while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
							continue;
						}

						// Once resolved, the Scanner is returned on later reads without any cache
						// or server access.
						if (_fieldBarcodeSystem != null)
							break;

						// A loaded id means the OID is known locally, so the session object cache
						// is tried before going to the server.
						if (_fieldBarcodeSystemId.IsLoaded)
						{
							_fieldBarcodeSystem = SessionInstance.ObjectCache.GetSubObject<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Scanner>(_fieldBarcodeSystemId.OID, false);
						}
						// The server is queried when no id is stored, or when the cache lookup for
						// a stored id returned nothing.
						if (_fieldBarcodeSystemId.IsEmpty || _fieldBarcodeSystem == null)
						{
							var serverObject = GetChannel().get_BarcodeSystemNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							// A null server result leaves both the id and the field untouched, so
							// the getter returns null. The next read will query the server again.
							if (serverObject != null)
							{
								// Storing the OID lets later reads find the object through the
								// cache path above.
								_fieldBarcodeSystemId.SetOID(serverObject.OID, SessionInstance);
								// Turns the server contract Scanner into a proxy Scanner tied to
								// this setup and to ServerParentNamed.
								_fieldBarcodeSystem =
									ObjectInstanceHelper
										.GetOrCreateNonserverReference
										<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Scanner, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Scanner>(
											SessionInstance, serverObject, this, ServerParentNamed);
							}
						}

						// Leaves the loop after either path, including when no barcode system
						// exists.
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("StationSetup:ProxyBiz.Scanner BarcodeSystem: Got exception!",
							Logger.LogLevel.Error,
							ex);
						throw;
					}
				}

				// Null when the server reports no linked barcode system.
				return _fieldBarcodeSystem;
			}

			set
			{
				// `&&` binds tighter than `||`. The setter returns early when the same Scanner is
				// already linked, or when null is assigned while no id is loaded and there is
				// nothing to clear.
				if (_fieldBarcodeSystem != null && _fieldBarcodeSystem.Equals(value) ||
					!_fieldBarcodeSystemId.IsLoaded && value == null)
				{
					return;
				}

				// Runs before the transaction scope opens and before any server call.
				ValidateObjectSessionInstances(value);

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}


							// Resolves the old link for undo before the server changes it.
							_fieldBarcodeSystem = BarcodeSystem;
							// A non-null value is linked on the server by its OID through the Ref
							// call. The local id is then updated to match.
							if (value != null)
							{
								GetChannel().set_BarcodeSystemRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldBarcodeSystemId.SetOID(value.OID, SessionInstance);
								// At this point _fieldBarcodeSystem still holds the old link,
								// resolved just above, so the undo entry stores the previous
								// Scanner, or null if none existed.
								RollbackManager.Set(_fieldBarcodeSystem, PropertyId.StationSetup_BarcodeSystem, this);
								_fieldBarcodeSystem = value;
							}
							else
							{
								// Clearing uses the non-Ref channel method with null, and the
								// local id is reset to 0.
								GetChannel().set_BarcodeSystem(OID, ParentId, ServerObjectId, null);
								_fieldBarcodeSystemId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldBarcodeSystem, PropertyId.StationSetup_BarcodeSystem, this);
								if (ServerParentNamed != null)
								{
									// Removal comes after the undo record, so RollbackManager
									// already holds the old Scanner when it is detached from the
									// parent's sub-objects.
									ServerParentNamed.RemoveSubObject(_fieldBarcodeSystem);
								}
								_fieldBarcodeSystem = null;
							}

							// Marked alive only after whichever branch ran has finished its server
							// call.
							SessionInstance.IsServiceAlive = true;

							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:ProxyBiz.Scanner BarcodeSystem: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}

		[Documentation("Reference to the collection of station placingAreas")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("PlacingArea", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.StaticObject)]
		[CollectionType("SPIPlacingArea", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<PlacingArea, SPIPlacingArea> PlacingAreas
		{
			// Read-only: the dictionary proxy itself is returned without a server call or retry
			// loop. Entries are changed through the collection, not through this property.
			get
			{
				return _fieldPlacingAreas;
			}
		}

		[DefaultValue(false)]
		[Documentation("Whisper down the machine")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool WhisperDownTheMachine
		{
			get
			{
				return _fieldWhisperDownTheMachine;
			}

			// Follows the same pattern as EndOfCluster: skip an equal value, call the server
			// inside a retried transaction, record undo, then store.
			set
			{
				if (_fieldWhisperDownTheMachine.Equals(value))
				{
					return;
				}

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// Server first, then undo record with the old value, then the field.
							// The order matches EndOfCluster for the same reason.
							GetChannel().set_WhisperDownTheMachine(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldWhisperDownTheMachine, PropertyId.StationSetup_WhisperDownTheMachine, this);
							_fieldWhisperDownTheMachine = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:bool WhisperDownTheMachine: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}

		[DefaultValue(false)]
		[Documentation("Slow conveyor mode")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool SlowConveyorMode
		{
			get
			{
				return _fieldSlowConveyorMode;
			}

			// Same guarded, retried, transactional write as the other boolean settings in this
			// file.
			set
			{
				if (_fieldSlowConveyorMode.Equals(value))
				{
					return;
				}

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// If this throws, the catch blocks decide between a retry and a
							// rethrow, and _fieldSlowConveyorMode is left unchanged.
							GetChannel().set_SlowConveyorMode(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldSlowConveyorMode, PropertyId.StationSetup_SlowConveyorMode, this);
							_fieldSlowConveyorMode = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:bool SlowConveyorMode: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}

		[Documentation("Setup Settings for the conveyor system")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public StationConveyorSystemSetup StationConveyorSystemSetup
		{
			// Composite value with no setter. The held instance is returned directly, so its own
			// properties are changed on it.
			get
			{
				return _fieldStationConveyorSystemSetup;
			}
		}

		[DefaultValue(false)]
		[Documentation("In case a station is omitted the optimizer won't assign any placement post ion of fiducial measuring to this station, further line control won't take this station into account while download. This mode has to be also enabled on the station software by setting it in the pass through mode.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool OmitStation
		{
			get
			{
				return _fieldOmitStation;
			}

			// Equal values return early. Otherwise the write uses the same retry loop and
			// transaction as EndOfCluster.
			set
			{
				if (_fieldOmitStation.Equals(value))
				{
					return;
				}

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// The old value is recorded for undo only after the server has
							// accepted the new one.
							GetChannel().set_OmitStation(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldOmitStation, PropertyId.StationSetup_OmitStation, this);
							_fieldOmitStation = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:bool OmitStation: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}

		[DefaultValue(false)]
		[Documentation("Switches the heavy board conveyor mode on and off for the station. The mode includes that the buffer conveyors are left empty and the conveyor is operated with less acceleration.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool HeavyBoardConveyorMode
		{
			get
			{
				return _fieldHeavyBoardConveyorMode;
			}

			// Same write pattern. Only the channel method, the PropertyId and the field differ
			// from the other boolean settings.
			set
			{
				if (_fieldHeavyBoardConveyorMode.Equals(value))
				{
					return;
				}

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// A failed server call leaves the undo history and the field
							// untouched.
							GetChannel().set_HeavyBoardConveyorMode(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldHeavyBoardConveyorMode, PropertyId.StationSetup_HeavyBoardConveyorMode, this);
							_fieldHeavyBoardConveyorMode = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:bool HeavyBoardConveyorMode: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}

		[RangeValue(50)]
		[DefaultValue("")]
		[Documentation("The attribute contains the station software version, which was selected in the station, when the setup was created.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public string SoftwareVersion
		{
			get
			{
				return _fieldSoftwareVersion;
			}

			set
			{
				// The static String.Equals treats two nulls as equal, but null and "" as
				// different. Switching between them therefore does reach the server.
				if (String.Equals(_fieldSoftwareVersion, value))
				{
					return;
				}

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// The string is passed to the server as given. Nothing in this setter
							// checks it before the call.
							GetChannel().set_SoftwareVersion(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldSoftwareVersion, PropertyId.StationSetup_SoftwareVersion, this);
							_fieldSoftwareVersion = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:string SoftwareVersion: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}

		[DefaultValue(ProxyBusinessTypes.ArbitrarySetupMode.ExactPosition)]
		[Documentation("Contains the mode in which way arbitrary setup of components is supported.")]
		[Model(true)]
		public ProxyBusinessTypes.ArbitrarySetupMode ArbitrarySetupMode
		{
			get
			{
				return _fieldArbitrarySetupMode;
			}

			// Enum setting with the same guarded, retried, transactional write.
			set
			{
				if (_fieldArbitrarySetupMode.Equals(value))
				{
					return;
				}

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// The channel receives the enum's underlying integer, while the field
							// and the undo record keep the typed enum value.
							GetChannel().set_ArbitrarySetupMode_Int(OID, ParentId, ServerObjectId, (int)value);
							// The previous enum value goes to RollbackManager before
							// _fieldArbitrarySetupMode is replaced.
							RollbackManager.Set(_fieldArbitrarySetupMode, PropertyId.StationSetup_ArbitrarySetupMode, this);
							_fieldArbitrarySetupMode = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:ProxyBizTypes.ArbitrarySetupMode ArbitrarySetupMode: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}

		[DefaultValue(false)]
		[Documentation("Activates the usage of the support pin feature")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool IsSupportPinModuleActive
		{
			get
			{
				return _fieldIsSupportPinModuleActive;
			}

			// Same equality guard and retried server write as the other boolean settings.
			set
			{
				if (_fieldIsSupportPinModuleActive.Equals(value))
				{
					return;
				}

				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					var numberOfRetryAttempts = 0;
					while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
								continue;
							}

							// Channel call first. Undo and the field change only after it returns.
							GetChannel().set_IsSupportPinModuleActive(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldIsSupportPinModuleActive, PropertyId.StationSetup_IsSupportPinModuleActive, this);
							_fieldIsSupportPinModuleActive = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, e, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StationSetup:bool IsSupportPinModuleActive: Got exception!",
								Logger.LogLevel.Error,
								ex);
							throw;
						}
					}

					// Committed once the loop exits without an exception, just like every other
					// setter in this file.
					transactionScope.Commit();
				}
			}
		}

		#endregion
	}
}
