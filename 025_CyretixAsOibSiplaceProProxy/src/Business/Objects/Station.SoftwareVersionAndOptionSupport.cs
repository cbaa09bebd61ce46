/*
 * Exposes a station's software and option settings as properties that read and write through a
 * remote service channel, with each call keyed by the station's OID. Every accessor that touches
 * the service runs the same retry loop: it checks the session's liveness unless the session is
 * initializing, makes one channel call, and on communication or socket errors hands the shared
 * retry counter to ReliableChannelHelper before trying again. Properties marked Model(true) keep a
 * local field and return it on read. On write they update the service, record the old value with
 * RollbackManager and then set the field, all inside a TransactionScope. The Model(false)
 * properties query the service on every read, and those that have setters write straight through
 * with no local copy and no rollback entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Logging = Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class Station : ServerObjectBase, IDownloadableDevice, IRestrictionTargetBase
	{
		#region Properties

		/// <summary>
		/// Cached property: reads return the local field with no service call, and only writes
		/// reach the service.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Allows the configuration of the licensed odd shaped component package.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool OddShapedComponentOption
		{
			get { return _fieldOddShapedComponentOption; }
			set
			{
				// Skips the transaction and the remote call when the value is unchanged, so
				// setting false over false records no rollback entry and sends nothing.
				if (_fieldOddShapedComponentOption.Equals(value)) return;
				// The scope wraps the whole retry loop. Commit runs only when the loop exits
				// normally, so a rethrown exception leaves the scope disposed without Commit.
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					// The for header has no increment, so retry advances only through the ref
					// argument passed to ForceCheckAlive or HandleCommunicationError. The loop
					// ends by break after a successful call, by a rethrown exception, or when
					// those helpers raise retry to MaxNumberOfRetryAttempts. If
					// MaxNumberOfRetryAttempts is zero or below, the body never runs.
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// The liveness probe is skipped while the session is initializing, so
							// calls made during startup go straight to the channel even if
							// IsServiceAlive is still false.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								// continue re-evaluates the loop condition, so the probe repeats
								// on the next pass until the session reports alive or retry
								// reaches the limit.
								continue;
							}
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							// Communication and socket failures during the probe are passed to the
							// helper together with retry and the session, and then the pass
							// restarts. Any other exception type falls to the last catch, which
							// logs it and rethrows, ending the setter.
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:bool OddShapedComponentOption: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
						try
						{
							// Order matters here. The service is written first, so if this call
							// throws, the old value is neither recorded nor replaced, and the
							// local field still matches the last successful write.
							GetChannel().set_OddShapedComponentOption(OID, value);
							// The old value goes to RollbackManager before the assignment below,
							// because after it the previous value would be gone. The PropertyId
							// tells which property of this station the entry belongs to.
							RollbackManager.Set(_fieldOddShapedComponentOption, PropertyId.Station_OddShapedComponentOption, this);
							_fieldOddShapedComponentOption = value;
							// A successful call marks the session alive, so the next accessor on
							// this session skips ForceCheckAlive.
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							// This catch has no continue, but falling off the end of the loop body
							// has the same effect: the next attempt starts again with the liveness
							// check.
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:bool OddShapedComponentOption: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					// Reached after break, or when retry reaches the limit without a successful
					// write. In the second case Commit still runs while the field keeps its old
					// value.
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Read-only and uncached: each read is a fresh service call, and the result stays Undef if
		/// no attempt succeeds before retry reaches the limit.
		/// </summary>
		[Documentation("Determine the software platform of the placement machine (e.g., one, two, three)")]
		[Model(false)]
		public SWPlatform SoftwarePlatform
		{
			get
			{
				SWPlatform proxyBizTypesSWPlatform = SWPlatform.Undef;
				// Getters use the same probe-then-call loop as the setters but open no
				// transaction, since nothing is written.
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						// Errors other than communication or socket failures are logged with the
						// property name and rethrown, so a read can throw instead of returning
						// Undef.
						Logging.Logger.DoLog("Station:ProxyBizTypes.SWPlatform SoftwarePlatform: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						// The service returns the platform as a number, which is converted to int
						// and cast to SWPlatform. Casting a number that no SWPlatform member has
						// gives an unnamed enum value rather than an error.
						proxyBizTypesSWPlatform = (SWPlatform)(int)GetChannel().get_SoftwarePlatform_Int(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:ProxyBizTypes.SWPlatform SoftwarePlatform: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return proxyBizTypesSWPlatform;
			}
		}

		/// <summary>
		/// RangeValue and DefaultValue are metadata only. The setter sends any string, null
		/// included, to the service without checking its length.
		/// </summary>
		[RangeValue(50)]
		[DefaultValue(" ")]
		[Documentation("Specify the version of the station computer software")]
		[Model(true)]
		public string SoftwareVersion
		{
			// Returns the cached string without a round trip.
			get { return _fieldSoftwareVersion; }
			set
			{
				// String.Equals compares by content and treats two nulls as equal. So assigning
				// null over null, or the same text in another string instance, returns early.
				if (String.Equals(_fieldSoftwareVersion, value)) return;
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:string SoftwareVersion: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
						try
						{
							// Same order as in OddShapedComponentOption: the service is written,
							// then the old string is recorded for rollback, then the field is set.
							// A failure in the service call leaves both the rollback record and
							// the field untouched.
							GetChannel().set_SoftwareVersion(OID, value);
							RollbackManager.Set(_fieldSoftwareVersion, PropertyId.Station_SoftwareVersion, this);
							_fieldSoftwareVersion = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:string SoftwareVersion: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Each read fetches the list from the service. The result is null when no attempt
		/// succeeds, so callers should check for null before iterating.
		/// </summary>
		[Documentation("Returns a static string Array of the available Software Versions for this Station (Type)")]
		[Model(false)]
		public ArrayList SoftwareVersions
		{
			get
			{
				ArrayList systemCollectionsArrayList = null;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:System.Collections.ArrayList SoftwareVersions: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						// The channel's ArrayList is returned as it is; no element type is
						// enforced here.
						systemCollectionsArrayList = GetChannel().get_SoftwareVersions(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:System.Collections.ArrayList SoftwareVersions: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemCollectionsArrayList;
			}
		}

		/// <summary>
		/// Cached like the other Model(true) properties. The DefaultValue attribute names Standard,
		/// but the getter just returns whatever the field holds.
		/// </summary>
		[DefaultValue(StationTopologyConfiguration.Standard)]
		[Documentation("The default station topology configuration is the template for the topology configuration in the station setup. It is copied to the station setup when ever a station setup is created based on this station.")]
		[Lookup("StationTopologyConfigurations")]
		[Model(true)]
		public StationTopologyConfiguration DefaultStationTopologyConfiguration
		{
			get { return _fieldDefaultStationTopologyConfiguration; }
			set
			{
				// Enum Equals compares the underlying values, so reassigning the current
				// configuration skips the round trip and the rollback entry.
				if (_fieldDefaultStationTopologyConfiguration.Equals(value)) return;
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:ProxyBizTypes.StationTopologyConfiguration DefaultStationTopologyConfiguration: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
						try
						{
							// The enum goes over the channel as its int value, while the field and
							// the rollback entry keep the typed enum.
							GetChannel().set_DefaultStationTopologyConfiguration_Int(OID, (int)value);
							RollbackManager.Set(_fieldDefaultStationTopologyConfiguration, PropertyId.Station_DefaultStationTopologyConfiguration, this);
							_fieldDefaultStationTopologyConfiguration = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:ProxyBizTypes.StationTopologyConfiguration DefaultStationTopologyConfiguration: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Not cached: reads always ask the service and writes go straight to it, so there is no
		/// local field to compare against or to record with RollbackManager.
		/// </summary>
		[RangeValue(15)]
		[DefaultValue("255.255.255.255")]
		[Documentation("Specify the IP Address string")]
		[Model(false)]
		public string IPAddressString
		{
			get
			{
				// Stays null if every attempt fails. The DefaultValue attribute above is not
				// applied by this getter.
				string systemString = null;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:string IPAddressString: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						systemString = GetChannel().get_IPAddressString(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:string IPAddressString: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemString;
			}
			set
			{
				// There is no equality guard, so assigning the current address still opens a
				// transaction and calls the service.
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:string IPAddressString: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
						try
						{
							// The string is passed on unchanged. This setter makes no format or
							// length check against the RangeValue of 15.
							GetChannel().set_IPAddressString(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:string IPAddressString: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					// Commit follows the loop as in the cached setters, but no local state or
					// rollback entry was touched, so only the service call happened in this scope.
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// This flag and the next three are read-only queries marked only Model(false). Each read
		/// is a service call and yields false if no attempt succeeds, which callers cannot tell
		/// apart from a real false.
		/// </summary>
		[Model(false)]
		public bool IsOptionalRev12NozzleChangerPerPocket
		{
			get
			{
				// Initial false is the value returned when the loop ends without a successful
				// call.
				bool systemBoolean = false;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsOptionalRev12NozzleChangerPerPocket: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						// Assigned only when the call returns. On failure, systemBoolean keeps its
						// initial false.
						systemBoolean = GetChannel().get_IsOptionalRev12NozzleChangerPerPocket(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsOptionalRev12NozzleChangerPerPocket: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemBoolean;
			}
		}

		/// <summary>
		/// Same pattern as IsOptionalRev12NozzleChangerPerPocket, but it calls
		/// get_IsAlwaysRev12NozzleChangerPerPocket for this OID.
		/// </summary>
		[Model(false)]
		public bool IsAlwaysRev12NozzleChangerPerPocket
		{
			get
			{
				bool systemBoolean = false;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsAlwaysRev12NozzleChangerPerPocket: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						systemBoolean = GetChannel().get_IsAlwaysRev12NozzleChangerPerPocket(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsAlwaysRev12NozzleChangerPerPocket: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemBoolean;
			}
		}

		/// <summary>
		/// Asks the service through get_IsLongBoardOptionSupported on every read. Nothing is
		/// cached, so repeated checks repeat the round trip and the retry loop.
		/// </summary>
		[Model(false)]
		public bool IsLongBoardOptionSupported
		{
			get
			{
				bool systemBoolean = false;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsLongBoardOptionSupported: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						systemBoolean = GetChannel().get_IsLongBoardOptionSupported(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsLongBoardOptionSupported: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemBoolean;
			}
		}

		/// <summary>
		/// Same read-only pattern, calling get_IsAlternativeComponentsOptionSupported. Logged
		/// errors carry this property's name so failures can be traced to it.
		/// </summary>
		[Model(false)]
		public bool IsAlternativeComponentsOptionSupported
		{
			get
			{
				bool systemBoolean = false;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsAlternativeComponentsOptionSupported: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						systemBoolean = GetChannel().get_IsAlternativeComponentsOptionSupported(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool IsAlternativeComponentsOptionSupported: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemBoolean;
			}
		}

		/// <summary>
		/// Read and written through the service on each access, like IPAddressString.
		/// DefaultValue(false) matches what the getter returns when no attempt succeeds, though the
		/// getter does not consult the attribute.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Specify if the machine supports the SOKO to allow per pocket configuration for the Rev 12 Nozzle Changer.")]
		[Model(false)]
		public bool AllowPerPocketRev12NozzleChanger
		{
			get
			{
				bool systemBoolean = false;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool AllowPerPocketRev12NozzleChanger: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						// The service value is the only source. A later read may differ from what
						// was last set if the service changes or rejects it.
						systemBoolean = GetChannel().get_AllowPerPocketRev12NozzleChanger(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool AllowPerPocketRev12NozzleChanger: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemBoolean;
			}
			set
			{
				// No equality guard: every assignment, even of the current value, opens a
				// transaction and calls set_AllowPerPocketRev12NozzleChanger.
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:bool AllowPerPocketRev12NozzleChanger: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
						try
						{
							// No RollbackManager entry is made, since no local field holds the
							// previous value.
							GetChannel().set_AllowPerPocketRev12NozzleChanger(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:bool AllowPerPocketRev12NozzleChanger: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Cached like OddShapedComponentOption. The matching capability is read separately through
		/// SupportsWisperingDownTheLine, and this setter does not consult it before writing.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Specify if the machine is in the 'Whisper-down-the-line' mode")]
		[Model(true)]
		public bool WhisperDownTheLine
		{
			get { return _fieldWhisperDownTheLine; }
			set
			{
				// bool Equals short-circuits an unchanged assignment, so no transaction is opened
				// and no rollback entry is recorded.
				if (_fieldWhisperDownTheLine.Equals(value)) return;
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
							continue;
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:bool WhisperDownTheLine: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
						try
						{
							// Same order as the other cached setters: the service is written, then
							// the old flag is recorded for rollback, then the field is set. A
							// throw here leaves the field as it was.
							GetChannel().set_WhisperDownTheLine(OID, value);
							RollbackManager.Set(_fieldWhisperDownTheLine, PropertyId.Station_WhisperDownTheLine, this);
							_fieldWhisperDownTheLine = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (global::System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (global::System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logging.Logger.DoLog("Station:bool WhisperDownTheLine: Got exception!", Logging.Logger.LogLevel.Error, e);
							throw;
						}
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Read-only, uncached query. Its attributes are metadata and change nothing in the getter,
		/// which returns false when no attempt succeeds.
		/// </summary>
		[Documentation("Specify the station type")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[Model(false)]
		public bool SupportsWisperingDownTheLine
		{
			get
			{
				bool systemBoolean = false;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool SupportsWisperingDownTheLine: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						// The spelling of the channel member matches the property name, Wispering,
						// not the WhisperDownTheLine property.
						systemBoolean = GetChannel().get_SupportsWisperingDownTheLine(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool SupportsWisperingDownTheLine: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemBoolean;
			}
		}

		/// <summary>
		/// SupportsPCBBarcode follows the same read-only pattern, calling get_SupportsPCBBarcode
		/// for this OID on each read.
		/// </summary>
		[Model(false)]
		public bool SupportsPCBBarcode
		{
			get
			{
				bool systemBoolean = false;
				for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							continue;
						}
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
						continue;
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool SupportsPCBBarcode: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
					try
					{
						systemBoolean = GetChannel().get_SupportsPCBBarcode(OID);
						// As in every accessor, success sets IsServiceAlive, so other properties
						// of the same session skip the liveness probe on their next call.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (global::System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logging.Logger.DoLog("Station:bool SupportsPCBBarcode: Got exception!", Logging.Logger.LogLevel.Error, e);
						throw;
					}
				}
				return systemBoolean;
			}
		}
		#endregion Properties
	}
}
