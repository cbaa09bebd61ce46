/*
 * Exposes part of a Station's settings as properties that mirror values held by the server,
 * reached through the session's channel. Each value setter ignores a value equal to the current
 * one. Otherwise it opens a TransactionScope on SessionInstance and, inside a retry loop, sends
 * the value to the server, records the old value with RollbackManager, stores the new value
 * locally, marks the service alive and commits the scope. HardwareConfiguration is a lazily
 * resolved reference: it is looked up in the session's object cache by its stored OID, or fetched
 * from the server when no OID is loaded. Comments and ExternalLinks hand out their proxy
 * collections directly. All members share SessionInstance state: IsServiceAlive, IsInitializing
 * and MaxNumberOfRetryAttempts.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ComponentModel;
	using System.Net.Sockets;
	using System.ServiceModel;
	using System.Xml.Serialization;
	
	using Cyretix.As.Oib.Common.Proxy.Logging;
	
	using SiC = Cyretix.As.Oib.SiplacePro.Contracts;
	using SiP = Cyretix.As.Oib.SiplacePro.Proxy;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using SiplaceProObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
	
	using SkipBoardWithUnknownBarcode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SkipBoardWithUnknownBarcode;
	
	/// <summary>Station</summary>
	public sealed partial class Station
		: SiplaceProObjectBase, IDownloadableDevice
	{
		/// <summary>Indicates how the PCB (printed circuit board) will be skipped when its barcode is read.  Reserved for future use.<para>Default: None</para></summary>
		[Documentation("Indicates how the PCB (printed circuit board) will be skipped when its barcode is read.  Reserved for future use.")]
		[Model(true)]
		[DefaultValue(SkipBoardWithUnknownBarcode.None)]
 		public SkipBoardWithUnknownBarcode SkipPCB {
			get {
				return _fieldSkipPCB;
			}
       		set {
				
				// The enum is boxed before Equals, so the check compares enum values, and an
				// unchanged value returns before any transaction or server call is made.
				if (_fieldSkipPCB.Equals((object)value)) return;
				// The scope is disposed whether or not Commit is reached, so an exception rethrown
				// from the loop leaves the transaction uncommitted.
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    // The loop header never increments attempt; only ForceCheckAlive and
					    // HandleCommunicationError advance it through the ref parameter. The loop
					    // therefore ends by break after success, by a rethrow, or when those
					    // helpers push attempt up to MaxNumberOfRetryAttempts.
					    try
					    {
					        // While the session is initializing, the liveness check is skipped and
					        // the call goes straight to the server even if IsServiceAlive is
					        // false.
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            // The continue that follows restarts the loop without a server
					            // call. The next pass then sees the IsServiceAlive value that
					            // ForceCheckAlive left behind.
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // The server receives the enum as its underlying Int32 value. The
					        // server call comes first, so if it throws, neither the rollback
					        // record nor the local field changes.
					        GetChannel().set_SkipPCB_Int(OID, (Int32)value);

					        // RollbackManager is given the old field value, still unchanged at
					        // this point, so an undo can restore what the server held before this
					        // call.
					        RollbackManager.Set(_fieldSkipPCB,PropertyId.Station_SkipPCB,this);
					
					        
					        // The local copy is updated only after the server accepted the value,
					        // which keeps the getter consistent with the server.
					        _fieldSkipPCB = value;
					        
					
					        // A successful call proves the channel works, so the alive flag is
					        // restored before leaving the loop.
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        // Communication and socket failures are retried. The helper decides
					        // how far attempt advances and may throw to stop the retries.
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        // Any other exception is logged and rethrown unchanged. This skips
					        // Commit and abandons the transaction.
					        Logger.DoLog("Station:ProxyBizTypes.SkipBoardWithUnknownBarcode SkipPCB: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					// Commit runs after the loop ends without an exception, including when it
					// ended because attempt reached the retry limit.
					scope.Commit();
				}
			}
		}
		/// <summary>Station computer or 'Host' name.
		///<para>
		///Default: (Empty String)</para></summary>
		[Documentation("Station computer or 'Host' name.")]
		[PropertyStereoType(PropertyType.Primitive)]
		[RangeValue(50)]
		[Model(true)]
		[DefaultValue("")]
 		public string IPName {
			get {
				return _fieldIPName;
			}
       		set {
				
				// The static String.Equals treats two nulls as equal, so assigning null when the
				// name is already null does nothing. A null value can reach the server when the
				// current name is not null.
				if (String.Equals(_fieldIPName, value)) return;
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // The setter does not enforce the 50-character RangeValue itself; the
					        // string goes to the server as given.
					        GetChannel().set_IPName(OID, value);

					        RollbackManager.Set(_fieldIPName,PropertyId.Station_IPName,this);
					
					        
					        _fieldIPName = value;
					        
					
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:string IPName: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					scope.Commit();
				}
			}
		}
		/// <summary>For internal use only (VB Developers).  Refer to PutIPAddressString and GetIPAddressString to work with a station computer's IP address.<para>Default: 0</para></summary>
		[Documentation("For internal use only (VB Developers).  Refer to PutIPAddressString and GetIPAddressString to work with a station computer's IP address.")]
		[PropertyStereoType(PropertyType.Primitive)]
		[Model(true)]
		[DefaultValue(0)]
 		public Int32 IPAddress {
			get {
				return _fieldIPAddress;
			}
       		set {
				
				// The raw Int32 is compared and sent as is; the documentation points callers to
				// the string-based IP address helpers instead of this field.
				if (_fieldIPAddress.Equals(value)) return;
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // The server call precedes RollbackManager.Set and the field write, so
					        // a failed call leaves both untouched.
					        GetChannel().set_IPAddress(OID, value);

					        RollbackManager.Set(_fieldIPAddress,PropertyId.Station_IPAddress,this);
					
					        
					        _fieldIPAddress = value;
					        
					
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:int IPAddress: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					scope.Commit();
				}
			}
		}
		/// <summary>User defined Offset to the static distance Attribute (defined in ResourceManager)Default: 0.0 mm<para>Default: 0</para></summary>
		[Documentation("User defined Offset to the static distance Attribute (defined in ResourceManager)Default: 0.0 mm")]
		[PropertyStereoType(PropertyType.Primitive)]
		[Model(true)]
		[DefaultValue(0)]
 		public Double FixedConveyorRailDefaultDistanceOffset {
			get {
				return _fieldFixedConveyorRailDefaultDistanceOffset;
			}
       		set {
				
				// Double.Equals treats NaN as equal to NaN. For example, assigning double.NaN when
				// the field already holds NaN returns here. Assigning 0.0 when the field holds
				// -0.0 also returns here, because the two compare equal.
				if (_fieldFixedConveyorRailDefaultDistanceOffset.Equals(value)) return;
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // The value is sent in millimetres, as the documentation states, with
					        // no range or sign check in this setter.
					        GetChannel().set_FixedConveyorRailDefaultDistanceOffset(OID, (Double)value);

					        RollbackManager.Set(_fieldFixedConveyorRailDefaultDistanceOffset,PropertyId.Station_FixedConveyorRailDefaultDistanceOffset,this);
					
					        
					        _fieldFixedConveyorRailDefaultDistanceOffset = value;
					        
					
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:double FixedConveyorRailDefaultDistanceOffset: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					scope.Commit();
				}
			}
		}
		/// <summary>Default: False.<para>Default: False</para></summary>
		[Documentation("Default: False.")]
		[PropertyStereoType(PropertyType.Primitive)]
		[Model(true)]
		[DefaultValue(false)]
 		public Boolean Allow407TraceSOKO {
			get {
				return _fieldAllow407TraceSOKO;
			}
       		set {
				
				// A bool can only differ by flipping, so each accepted call toggles the stored
				// flag once on the server and locally.
				if (_fieldAllow407TraceSOKO.Equals(value)) return;
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // Same order as the other setters: server first, then the rollback
					        // record with the old value, then the local field.
					        GetChannel().set_Allow407TraceSOKO(OID, value);

					        RollbackManager.Set(_fieldAllow407TraceSOKO,PropertyId.Station_Allow407TraceSOKO,this);
					
					        
					        _fieldAllow407TraceSOKO = value;
					        
					
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:bool Allow407TraceSOKO: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					scope.Commit();
				}
			}
		}
		/// <summary>Comments</summary>
		[Documentation("Comments")]
		[PropertyStereoType(PropertyType.Collection)]
		[CollectionType("int",CollectionTypeAttribute.PartType.Key,1,ObjectStereotype.Int)]
		[CollectionType("string",CollectionTypeAttribute.PartType.Value,1,ObjectStereotype.String)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
 		public DictionaryProxy<Int32, String> Comments { 
		// The proxy dictionary is returned as is; no server call is made here, and changes go
		// through the collection's own members.
		get { return _fieldComments; }
		}
		/// <summary>If this value is set to non 0, it will override the value in the station type<para>Default: 0</para></summary>
		[Documentation("If this value is set to non 0, it will override the value in the station type")]
		[PropertyStereoType(PropertyType.Primitive)]
		[RangeValue(0,10000)]
		[Model(true)]
		[DefaultValue(0)]
 		public Int32 MaxNumberOfPlacementsPerGantry {
			get {
				return _fieldMaxNumberOfPlacementsPerGantry;
			}
       		set {
				
				// The RangeValue(0, 10000) attribute is not checked here, so any Int32 is sent to
				// the server. By the documentation, 0 leaves the station type's value in effect.
				if (_fieldMaxNumberOfPlacementsPerGantry.Equals(value)) return;
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // The server is updated before the rollback entry is recorded, so an
					        // undo entry exists only for values the server accepted.
					        GetChannel().set_MaxNumberOfPlacementsPerGantry(OID, value);

					        RollbackManager.Set(_fieldMaxNumberOfPlacementsPerGantry,PropertyId.Station_MaxNumberOfPlacementsPerGantry,this);
					
					        
					        _fieldMaxNumberOfPlacementsPerGantry = value;
					        
					
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:int MaxNumberOfPlacementsPerGantry: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					scope.Commit();
				}
			}
		}
		/// <summary>Describes if the traceablitity option is installed on a station. Used for license checking<para>Default: False</para></summary>
		[Documentation("Describes if the traceablitity option is installed on a station. Used for license checking")]
		[PropertyStereoType(PropertyType.Primitive)]
		[Model(true)]
		[DefaultValue(false)]
 		public Boolean TraceabilitySystem {
			get {
				return _fieldTraceabilitySystem;
			}
       		set {
				
				// The documentation says this flag is used for license checking; the setter treats
				// it like any other primitive and sends it to the server.
				if (_fieldTraceabilitySystem.Equals(value)) return;
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // A failure here leaves _fieldTraceabilitySystem at its old value,
					        // because the field is written only after this call returns.
					        GetChannel().set_TraceabilitySystem(OID, value);

					        RollbackManager.Set(_fieldTraceabilitySystem,PropertyId.Station_TraceabilitySystem,this);
					
					        
					        _fieldTraceabilitySystem = value;
					        
					
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:bool TraceabilitySystem: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					scope.Commit();
				}
			}
		}
		/// <summary>This property links to the hardware configuration which is available on the station.</summary>
		[Documentation("This property links to the hardware configuration which is available on the station.")]
		[PropertyStereoType(PropertyType.Reference)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
 		public HardwareConfiguration HardwareConfiguration {
			// The getter opens no TransactionScope, because reading only fills local caches. It
			// resolves the link in up to two steps: first the session's object cache by the stored
			// OID, then the server when no OID is loaded or the cache returned nothing.
			get {
 				// retry loop in case the service is not available
				for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
				    try
				    {
				        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
				        {
				            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
				            continue;
				        }
				        // An already resolved object short-circuits every later call. The cache
				        // and the server are consulted only while the field is null.
				        if (_fieldHardwareConfiguration != null) break;
				        
				        
				        // The false argument is passed through to GetSubObject unchanged; the
				        // result may be null, which falls through to the server query below.
				        if (_fieldHardwareConfigurationId.IsLoaded) {
				        	_fieldHardwareConfiguration = SessionInstance.ObjectCache.GetSubObject<HardwareConfiguration>(_fieldHardwareConfigurationId.OID, false);
				        }

				        // For example, an empty OID skips the cache lookup and goes straight to
				        // the server. A loaded OID that the cache cannot resolve also reaches the
				        // server.
				        if (_fieldHardwareConfigurationId.IsEmpty || _fieldHardwareConfiguration == null) {
				       		SiC.Data.Business.Objects.HardwareConfiguration _ref = GetChannel().get_HardwareConfigurationNi(OID);
				        	          	
				          	// Only this server path marks the service alive; a cache hit leaves
				          	// the flag as it was.
				          	SessionInstance.IsServiceAlive = true;
				          
				        	// A null answer from the server means no configuration is linked. The
				        	// field and OID stay unset, so the getter returns null and asks the
				        	// server again on the next read.
				        	if (_ref != null) {
				        		_fieldHardwareConfigurationId.SetOID(_ref.OID,SessionInstance);
				        		// The OID is stored first, and then the proxy object for the
				        		// server data is obtained or created, with this station as owner
				        		// and ServerParentNamed as the named parent.
				        		_fieldHardwareConfiguration = ObjectInstanceHelper.GetOrCreateNonserverReference<SiC.Data.Business.Objects.HardwareConfiguration, HardwareConfiguration>(SessionInstance, _ref, this, ServerParentNamed);
				        	}
				        }				        
				        
				        // Both the cache path and the server path leave the loop here; only the
				        // exception handlers and ForceCheckAlive keep it going.
				        break;
				    }
				    catch (CommunicationException exception)
				    {
				        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
				    }
				    catch (SocketException exceptionSocket)
				    {
				        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
				    }
				    catch (Exception exception)
				    {
				        Logger.DoLog("Station:ProxyBiz.HardwareConfiguration HardwareConfiguration: Got exception!", Logger.LogLevel.Error, exception);
				        throw;
				    }
				}
				// Returns null when the retries ran out or the server reported no configuration.
				return _fieldHardwareConfiguration;
			}
       		set {
				
				// Two cases return early: the same object is assigned again, or null is assigned
				// while no OID is loaded, meaning there is no link to clear. Because the second
				// case tests the OID and not the object, null is still processed when an OID is
				// loaded but the object was never resolved.
				if ((_fieldHardwareConfiguration != null && _fieldHardwareConfiguration.Equals((object)value)) || !_fieldHardwareConfigurationId.IsLoaded && value == null) return;
				
				// The value's session is checked before any transaction opens, so an object from
				// another session is handled before the server is contacted.
				ValidateObjectSessionInstances(value);
				
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // Resolves the old link for undo before the server changes it.
					        _fieldHardwareConfiguration = HardwareConfiguration;
					        // A non-null value is linked by OID. The OID is stored before
					        // RollbackManager.Set, which receives the old object resolved above,
					        // so an undo can relink the previous configuration.
					        if (value != null) {
					        	GetChannel().set_HardwareConfigurationRef(OID, value.OID);
					        	
					        	_fieldHardwareConfigurationId.SetOID(value.OID,SessionInstance);
					        	
						        RollbackManager.Set(_fieldHardwareConfiguration, PropertyId.Station_HardwareConfiguration, this);
						        
						        _fieldHardwareConfiguration = value;
					        } else {
						        // Clearing uses a different channel method than linking and sends
						        // null. The stored OID is then set to 0, so the next read goes
						        // back to the server.
						        GetChannel().set_HardwareConfiguration(OID, null);
						        
						        _fieldHardwareConfigurationId.SetOID(0,SessionInstance);
						        
						        RollbackManager.Set(_fieldHardwareConfiguration, PropertyId.Station_HardwareConfiguration, this);
						        
						        // The old object is also detached from the named parent's
						        // sub-objects, but only after the rollback record has captured it.
						        if (ServerParentNamed != null) ServerParentNamed.RemoveSubObject(_fieldHardwareConfiguration);
						        
						        _fieldHardwareConfiguration = null;
					        }
					
					        
					        
					
					        // Both branches reach here only after their server call succeeded, so
					        // the alive flag reflects a working channel.
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:ProxyBiz.HardwareConfiguration HardwareConfiguration: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					// As in the other setters, Commit follows the loop; a rethrown exception skips
					// it, and the scope is disposed uncommitted.
					scope.Commit();
				}
			}
		}
		/// <summary>Enables the feature altrenative components for the station.<para>Default: False</para></summary>
		[Documentation("Enables the feature altrenative components for the station.")]
		[PropertyStereoType(PropertyType.Primitive)]
		[Model(true)]
		[DefaultValue(false)]
 		public Boolean EnableAlternativeComponents {
			get {
				return _fieldEnableAlternativeComponents;
			}
       		set {
				
				// An unchanged flag returns before the transaction is opened, so repeated
				// assignments of the same value cost no server round trip.
				if (_fieldEnableAlternativeComponents.Equals(value)) return;
				using (var scope = new TransactionScope(SessionInstance))
				{
					// retry loop in case the service is not available
					for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
					    try
					    {
					        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) // test only if this call is not during initialization
					        {
					            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
					            continue;
					        }
					        // The server call must succeed before the rollback record and the
					        // local field change.
					        GetChannel().set_EnableAlternativeComponents(OID, value);

					        RollbackManager.Set(_fieldEnableAlternativeComponents,PropertyId.Station_EnableAlternativeComponents,this);
					
					        
					        _fieldEnableAlternativeComponents = value;
					        
					
					        SessionInstance.IsServiceAlive = true;
					        break;
					    }
					    catch (CommunicationException exception)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exception, SessionInstance);
					    }
					    catch (SocketException exceptionSocket)
					    {
					        ReliableChannelHelper.HandleCommunicationError(ref attempt, exceptionSocket, SessionInstance);
					    }
					    catch (Exception exception)
					    {
					        Logger.DoLog("Station:bool EnableAlternativeComponents: Got exception!", Logger.LogLevel.Error, exception);
					        throw;
					    }
					}
					scope.Commit();
				}
			}
		}
		/// <summary>Collection which contains references to external documents.</summary>
		[Documentation("Collection which contains references to external documents.")]
		[PropertyStereoType(PropertyType.Collection)]
		[CollectionType("ExternalLink",CollectionTypeAttribute.PartType.Value,1,ObjectStereotype.Object)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
 		public ListProxy<ExternalLink> ExternalLinks { 
		// The list proxy is returned directly without a server call; adding or removing links goes
		// through the ListProxy members.
		get { return _fieldExternalLinks; }
		}
	}
	
}
