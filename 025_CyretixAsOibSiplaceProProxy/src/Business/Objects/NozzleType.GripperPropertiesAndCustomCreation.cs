/*
 * Exposes part of a nozzle type proxy whose state lives on a remote service. Editable settings are
 * held in local fields, while the other properties ask the service on every read. Each setter
 * skips resource objects and unchanged values, then opens a transaction scope on the session,
 * sends the value over the channel, records the old value with the rollback manager, and only then
 * updates the field. Every remote call uses the same retry loop, which checks the session's
 * liveness flag, hands communication and socket failures to the reliable-channel helper, and logs
 * and rethrows anything else. Two static methods ask the service for a custom copy of a nozzle
 * type in a folder.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyArchAtt = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ProxyArchIf = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyArchBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyBizIf = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using ProxyComIf = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;






using ComMicrosoft = Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class NozzleType : ProxyArchBase.ServerObjectBase , IDeserializationCallback
		, ProxyBizIf.ICustomizableResourceObject
	{
		#region public properties

		/// <summary>
		/// Cached setting. The getter reads only the local field, with no service call, so it shows
		/// the value this setter last wrote successfully.
		/// </summary>
		[DefaultValue(false)]
		[ProxyArchAtt.Model(true)]
		[ProxyArchAtt.Documentation("Defines if a nozzle is a mechanical gripper. Is this the case, vacuum check and height check will be disabled, Nozzle cannot be rejected component presence and absence checks will be disabled. Additionally a set of component shape handling parameters will be set to compatible values.")]
		[ProxyArchAtt.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
		public Boolean IsMechanicalGripper
		{
			get
			{
				return _fieldIsMechanicalGripper;
			}
			set
			{
				// Resource objects are read-only here. The setter logs a warning and returns
				// without touching the service, the field or any transaction.
				if (IsResourceObject)
				{
					ComMicrosoft.Logging.Logger.DoLog("NozzleType.IsMechanicalGripper: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.",ComMicrosoft.Logging.Logger.LogLevel.Warn);
					return;
				}
				// Writing the current value again is a no-op, so no transaction is opened and no
				// rollback entry is recorded.
				if (_fieldIsMechanicalGripper.Equals(value)) return;
				// The scope wraps the whole retry loop, so the remote write and its rollback
				// record belong to one transaction on this object's session.
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance as ProxyArch.Session))
				{
					//attempt to reconnect the service a few times
					Int32 attempt = 0;
					// The loop ends on break after a successful call, or once attempt reaches the
					// limit. The attempt counter is changed only through the helper calls that
					// take it by ref.
					while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//before making calls to the Service must first check if
							//the service is alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								// No remote call is made while the session is marked dead and not
								// initializing. The helper checks liveness and may change attempt,
								// and continue restarts the loop to test the flag again.
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							var channel = GetChannel();
							// The remote write comes first. If it throws, the rollback record and
							// the field assignment below are skipped, so this proxy does not show
							// a value the service did not take.
							channel.set_IsMechanicalGripper( OID , value );
							// The old value is recorded before the field is overwritten. Swapping
							// these two lines would make the rollback entry hold the new value
							// instead.
							RollbackManager.Set( _fieldIsMechanicalGripper, ProxyTypes.PropertyId.NozzleType_IsMechanicalGripper, this );
							_fieldIsMechanicalGripper = value;

							// A successful call marks the service alive, so later calls skip the
							// liveness check at the top of the loop.
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exc)
						{
							// Communication and socket failures go to the helper, which gets
							// attempt by ref. The loop then starts again from the liveness check.
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (System.Net.Sockets.SocketException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (Exception exc)
						{
							// Any other exception is logged as fatal and rethrown. It leaves the
							// using block before Commit, so the scope is disposed uncommitted.
							ComMicrosoft.Logging.Logger.DoLog("NozzleType:bool IsMechanicalGripper: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
							throw;
						}

					}
					// If the loop runs out of attempts without an exception escaping, the field
					// keeps its old value and this commit still runs.
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Not cached. Every read makes a fresh service call for this OID, so reading it repeatedly
		/// costs one round trip each time.
		/// </summary>
		[ProxyArchAtt.Model(false)]
		public Boolean IsCustomObject
		{
			get
			{
				// new Boolean() is false, and that is what the getter returns if every attempt is
				// used up without a successful call.
				Boolean local_value = new Boolean();
				//attempt to reconnect the service a few times
				Int32 attempt = 0;
				while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//before making calls to the Service must first check if
						//the service is alive
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							continue;
						}
						var channel = GetChannel();
						local_value = channel.get_IsCustomObject( OID );
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (System.Net.Sockets.SocketException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (Exception exc)
					{
						ComMicrosoft.Logging.Logger.DoLog("NozzleType:bool IsCustomObject: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
						throw;
					}
				}
				return local_value;
			}
		}

		/// <summary>
		/// The service sends the ID as an integer. The cast turns it into the enum without checking
		/// it, so an integer with no matching member comes back as that raw value.
		/// </summary>
		[ProxyArchAtt.Model(false)]
		public ProxyBizTypes.ResourceIDs BaseResourceObjectId
		{
			get
			{
				// Undefined is what callers get when no attempt succeeds.
				ProxyBizTypes.ResourceIDs local_value = ProxyBizTypes.ResourceIDs.Undefined;
				//attempt to reconnect the service a few times
				Int32 attempt = 0;
				while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//before making calls to the Service must first check if
						//the service is alive
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							continue;
						}
						var channel = GetChannel();
						local_value = (ProxyBizTypes.ResourceIDs)channel.get_BaseResourceObjectId_Int( OID );
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (System.Net.Sockets.SocketException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (Exception exc)
					{
						ComMicrosoft.Logging.Logger.DoLog("NozzleType:ProxyBizTypes.ResourceIDs BaseResourceObjectId: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
						throw;
					}
				}
				return local_value;
			}
		}

		/// <summary>
		/// The list comes back untyped, so callers cast each element from object. It stays null if
		/// no attempt succeeds.
		/// </summary>
		[ProxyArchAtt.Documentation("MC-compatible nozzle number List (type of int) depending on the Nozzle Series (type)")]
		[ProxyArchAtt.Model(false)]
		public ArrayList MCNumberList
		{
			get
			{
				ArrayList local_value = null;
				//attempt to reconnect the service a few times
				Int32 attempt = 0;
				while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//before making calls to the Service must first check if
						//the service is alive
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							continue;
						}
						var channel = GetChannel();
						// Each read returns the list the channel produced for this call. Nothing
						// is stored on the proxy between reads.
						local_value = channel.get_MCNumberList( OID );
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (System.Net.Sockets.SocketException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (Exception exc)
					{
						ComMicrosoft.Logging.Logger.DoLog("NozzleType:System.Collections.ArrayList MCNumberList: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
						throw;
					}
				}
				return local_value;
			}
		}

		/// <summary>
		/// Fetched remotely on every read, like the other read-only properties here.
		/// </summary>
		[ProxyArchAtt.Model(false)]
		public Int32 DefaultMCNumber
		{
			get
			{
				// new Int32() is 0. A result of 0 can therefore mean either the service's value or
				// that every attempt failed.
				Int32 local_value = new Int32();
				//attempt to reconnect the service a few times
				Int32 attempt = 0;
				while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//before making calls to the Service must first check if
						//the service is alive
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							continue;
						}
						var channel = GetChannel();
						local_value = channel.get_DefaultMCNumber( OID );
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (System.Net.Sockets.SocketException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (Exception exc)
					{
						ComMicrosoft.Logging.Logger.DoLog("NozzleType:int DefaultMCNumber: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
						throw;
					}
				}
				return local_value;
			}
		}

		/// <summary>
		/// The RangeValue attribute states 0 to 300, but this setter does not check it. Any double,
		/// such as 350 or -1, is sent to the service as given.
		/// </summary>
		[ProxyArchAtt.RangeValue(0,300)]
		[DefaultValue(0)]
		[ProxyArchAtt.Model(true)]
		[ProxyArchAtt.Documentation("Nozzle height information used for depicting nozzles in SIPLACE Pro Desk.Note: With a caliper, a user can distinguish the specific nozzle by nozzle height.  We recommend using nozzle ring colors as the primary means of identifying nozzles.")]
		public Double NominalHeight
		{
			get
			{
				return _fieldNominalHeight;
			}
			set
			{
				if (IsResourceObject)
				{
					ComMicrosoft.Logging.Logger.DoLog("NozzleType.NominalHeight: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.",ComMicrosoft.Logging.Logger.LogLevel.Warn);
					return;
				}
				// Double.Equals treats NaN as equal to NaN, and 0.0 as equal to -0.0. Setting NaN
				// when the field already holds NaN, or -0.0 over 0.0, returns here with no call.
				if (_fieldNominalHeight.Equals(value)) return;
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance as ProxyArch.Session))
				{
					//attempt to reconnect the service a few times
					Int32 attempt = 0;
					while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//before making calls to the Service must first check if
							//the service is alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							var channel = GetChannel();
							// The double goes to the service as is; only after this call succeeds
							// is the old height recorded for rollback.
							channel.set_NominalHeight( OID , value );
							RollbackManager.Set( _fieldNominalHeight, ProxyTypes.PropertyId.NozzleType_NominalHeight, this );
							_fieldNominalHeight = value;

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (System.Net.Sockets.SocketException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (Exception exc)
						{
							ComMicrosoft.Logging.Logger.DoLog("NozzleType:double NominalHeight: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
							throw;
						}

					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Read-only and fetched on each read. Unlike IsMechanicalGripper, it has no local field or
		/// setter in this part.
		/// </summary>
		[ProxyArchAtt.Model(false)]
		public Boolean IsHeavyGripper
		{
			get
			{
				// false is returned when all attempts fail.
				Boolean local_value = new Boolean();
				//attempt to reconnect the service a few times
				Int32 attempt = 0;
				while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						//before making calls to the Service must first check if
						//the service is alive
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
							continue;
						}
						var channel = GetChannel();
						local_value = channel.get_IsHeavyGripper( OID );
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (System.Net.Sockets.SocketException exc)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
					}
					catch (Exception exc)
					{
						ComMicrosoft.Logging.Logger.DoLog("NozzleType:bool IsHeavyGripper: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
						throw;
					}
				}
				return local_value;
			}
		}

		/// <summary>
		/// The declared default is Check. The enum crosses the channel as its Int32 value, while
		/// the local field keeps the enum.
		/// </summary>
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleMeasureMode.Check)]
		[ProxyArchAtt.Model(true)]
		[ProxyArchAtt.Documentation("Determines if the vaccum is measured and checked at the station")]
		public ProxyBizTypes.NozzleMeasureMode NozzleMeasureModeVacuum
		{
			get
			{
				return _fieldNozzleMeasureModeVacuum;
			}
			set
			{
				if (IsResourceObject)
				{
					ComMicrosoft.Logging.Logger.DoLog("NozzleType.NozzleMeasureModeVacuum: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.",ComMicrosoft.Logging.Logger.LogLevel.Warn);
					return;
				}
				if (_fieldNozzleMeasureModeVacuum.Equals(value)) return;
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance as ProxyArch.Session))
				{
					//attempt to reconnect the service a few times
					Int32 attempt = 0;
					while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//before making calls to the Service must first check if
							//the service is alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							var channel = GetChannel();
							// The _Int channel method takes the numeric code. For example, Check
							// is sent as whatever integer that enum member holds.
							channel.set_NozzleMeasureModeVacuum_Int( OID , (Int32)value );
							RollbackManager.Set( _fieldNozzleMeasureModeVacuum, ProxyTypes.PropertyId.NozzleType_NozzleMeasureModeVacuum, this );
							_fieldNozzleMeasureModeVacuum = value;

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (System.Net.Sockets.SocketException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (Exception exc)
						{
							ComMicrosoft.Logging.Logger.DoLog("NozzleType:ProxyBizTypes.NozzleMeasureMode NozzleMeasureModeVacuum: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
							throw;
						}

					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Same write path as the vacuum mode. The Int32 value goes to the service, then the old
		/// mode is recorded for rollback before the field changes.
		/// </summary>
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleMeasureMode.Check)]
		[ProxyArchAtt.Model(true)]
		[ProxyArchAtt.Documentation("Determines if the nozzle length is measured and checked at the station")]
		public ProxyBizTypes.NozzleMeasureMode NozzleMeasureModeHeight
		{
			get
			{
				return _fieldNozzleMeasureModeHeight;
			}
			set
			{
				if (IsResourceObject)
				{
					ComMicrosoft.Logging.Logger.DoLog("NozzleType.NozzleMeasureModeHeight: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.",ComMicrosoft.Logging.Logger.LogLevel.Warn);
					return;
				}
				if (_fieldNozzleMeasureModeHeight.Equals(value)) return;
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance as ProxyArch.Session))
				{
					//attempt to reconnect the service a few times
					Int32 attempt = 0;
					while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//before making calls to the Service must first check if
							//the service is alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							var channel = GetChannel();
							// Height mode and vacuum mode are written by separate calls, each with
							// its own transaction scope and rollback entry.
							channel.set_NozzleMeasureModeHeight_Int( OID , (Int32)value );
							RollbackManager.Set( _fieldNozzleMeasureModeHeight, ProxyTypes.PropertyId.NozzleType_NozzleMeasureModeHeight, this );
							_fieldNozzleMeasureModeHeight = value;

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (System.Net.Sockets.SocketException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (Exception exc)
						{
							ComMicrosoft.Logging.Logger.DoLog("NozzleType:ProxyBizTypes.NozzleMeasureMode NozzleMeasureModeHeight: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
							throw;
						}

					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Declared default is true, unlike the gripper flag. The setter follows the same guarded,
		/// retried, rollback-recorded write.
		/// </summary>
		[DefaultValue(true)]
		[ProxyArchAtt.Model(true)]
		[ProxyArchAtt.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
		[ProxyArchAtt.Documentation("Defines whether the nozzle can be rejected in the reject bin at the station.")]
		public Boolean RejectPossible
		{
			get
			{
				return _fieldRejectPossible;
			}
			set
			{
				if (IsResourceObject)
				{
					ComMicrosoft.Logging.Logger.DoLog("NozzleType.RejectPossible: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.",ComMicrosoft.Logging.Logger.LogLevel.Warn);
					return;
				}
				if (_fieldRejectPossible.Equals(value)) return;
				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(this.SessionInstance as ProxyArch.Session))
				{
					//attempt to reconnect the service a few times
					Int32 attempt = 0;
					while (attempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							//before making calls to the Service must first check if
							//the service is alive
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							var channel = GetChannel();
							// Only the flag is sent here. Other settings are not changed by this
							// setter.
							channel.set_RejectPossible( OID , value );
							RollbackManager.Set( _fieldRejectPossible, ProxyTypes.PropertyId.NozzleType_RejectPossible, this );
							_fieldRejectPossible = value;

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (System.Net.Sockets.SocketException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,SessionInstance);
						}
						catch (Exception exc)
						{
							ComMicrosoft.Logging.Logger.DoLog("NozzleType:bool RejectPossible: Got exception!",ComMicrosoft.Logging.Logger.LogLevel.Fatal,exc);
							throw;
						}

					}
					scope.Commit();
				}
			}
		}

		#endregion
		#region public methods

		#region static: CreateCustomNozzleType

		/// <summary>
		/// Uses the ambient Session.CurrentSession, cast to Session, instead of a session given by
		/// the caller. Otherwise it matches the overload below step for step.
		/// </summary>
		[Obsolete ( "This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.NozzleType CreateCustomNozzleType( ProxyBiz.Folder folder,ProxyBiz.NozzleType sourceNozzleType,out ProxyArch.Identity identity, Session session)' if you are connecting to more than one adapter." )]
		public static NozzleType CreateCustomNozzleType (
			ProxyBiz.Folder folder,
			ProxyBiz.NozzleType sourceNozzleType,
			out ProxyArch.Identity identity)
		{
			ProxyArch.Session session = ProxyArch.Session.CurrentSession as ProxyArch.Session;
			try
			{
				#region parameter id's

				// A null folder or source becomes a null OID, which is passed to the service
				// unchanged. Nothing in this method rejects it.
				int? p_folderOID = (folder == null)? null: (int?)folder.OID;
				int? p_sourceNozzleTypeOID = (sourceNozzleType == null)? null: (int?)sourceNozzleType.OID;

				#endregion

				Contracts.Data.Architecture.Objects.Identity responseIdentity = null;
				// The out parameter is assigned at once, so it is definitely set on every return
				// path.
				identity = null;
				ProxyBiz.NozzleType return_out = null;
				Contracts.Data.Business.Objects.NozzleType response = null;

				using (ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope(session))
				{
					//attempt to reconnect the service a few times
					Int32 attempt = 0;
					while (attempt < session.MaxNumberOfRetryAttempts)
					{
						try
						{
							//before making calls to the Service must first check if
							//the service is alive
							if (!session.IsServiceAlive && !session.IsInitializing)
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(session, ref attempt);
								continue;
							}
							// The service returns the new data contract and fills responseIdentity
							// through ref. A channel is fetched from the session manager on each
							// attempt.
							response = ProxyArch.SessionManager.GetChannel<Contracts.Service.Business.Objects.INozzleType>("INozzleType", session).CreateCustomNozzleType(p_folderOID,p_sourceNozzleTypeOID, ref responseIdentity);

							session.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exc)
						{
							// Only communication and socket errors are retried here. Other
							// exceptions leave the loop and reach the outer catch.
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,session);
						}
						catch (System.Net.Sockets.SocketException exc)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref attempt,exc,session);
						}
					}
					// The identity is converted through the session's cache after the loop,
					// whether or not the call succeeded.
					identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(responseIdentity);
					// response stays null when no attempt succeeds, and the result handed to the
					// hook is then null.
					if (response != null)
					{
						var resp = response;
						// Turns the returned contract into a NozzleType proxy for this session.
						return_out = ProxyArch.ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.NozzleType, NozzleType>(session, resp);
					}

					scope.Commit();
				}

				// The business-rule hook runs after the transaction has committed. It may replace
				// both the returned object and the identity, which it gets by ref.
				return_out = OnCreateCustomNozzleTypeBusinessRuleCheck( return_out , folder , sourceNozzleType , ref identity );
				return return_out;
			}
			catch (Exception exc)
			{
				// Every failure that escapes, including one from the hook, is logged as fatal and
				// rethrown unchanged.
				ComMicrosoft.Logging.Logger.DoLog("NozzleType.CreateCustomNozzleType(): Got exception!", ComMicrosoft.Logging.Logger.LogLevel.Fatal, exc);
				throw;
			}
		}

		/// <summary>
		/// All channel, identity-cache and transaction work uses the given session, so a caller
		/// holding several sessions chooses which one is used.
		/// </summary>
		public static NozzleType CreateCustomNozzleType (
			ProxyBiz.Folder folder,
			ProxyBiz.NozzleType sourceNozzleType,
			out ProxyArch.Identity identity,
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
		{
			try
			{
				#region parameter id's

				int? p_folderOID = (folder == null)? null: (int?)folder.OID;
				int? p_sourceNozzleTypeOID = (sourceNozzleType == null)? null: (int?)sourceNozzleType.OID;

				#endregion

				Contracts.Data.Architecture.Objects.Identity responseIdentity = null;
				identity = null;
				ProxyBiz.NozzleType return_out = null;
				Contracts.Data.Business.Objects.NozzleType response = null;

				using ( ProxyArch.TransactionScope scope = new ProxyArch.TransactionScope( session ) )
				{
					//attempt to reconnect the service a few times
					Int32 attempt = 0;
					while ( attempt < session.MaxNumberOfRetryAttempts )
					{
						try
						{
							//before making calls to the Service must first check if
							//the service is alive
							if ( !session.IsServiceAlive && !session.IsInitializing )
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive( session , ref attempt );
								continue;
							}
							// Same service call as the obsolete overload, but the channel is taken
							// from the given session.
							response = ProxyArch.SessionManager.GetChannel<Contracts.Service.Business.Objects.INozzleType>("INozzleType", session).CreateCustomNozzleType(p_folderOID,p_sourceNozzleTypeOID, ref responseIdentity);

							session.IsServiceAlive = true;
							break;
						}
						catch ( CommunicationException exc )
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError( ref attempt , exc , session );
						}
						catch ( System.Net.Sockets.SocketException exc )
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError( ref attempt , exc , session );
						}
					}
					// The identity comes from this session's cache, so it belongs to the same
					// session as the returned proxy.
					identity = session.IdentityCache.GetOrCreateIdentityFromDataContract( responseIdentity );
					if ( response != null )
					{
						var resp = response;
						return_out = ProxyArch.ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.NozzleType , NozzleType>( session , resp );
					}

					scope.Commit();
				}

				// The hook gets the original folder and source objects, not just their OIDs.
				return_out = OnCreateCustomNozzleTypeBusinessRuleCheck( return_out , folder , sourceNozzleType , ref identity );
				return return_out;
			}
			catch ( Exception exc )
			{
				// The log text is the same as in the obsolete overload, so the two overloads
				// cannot be told apart in the log.
				ComMicrosoft.Logging.Logger.DoLog( "NozzleType.CreateCustomNozzleType(): Got exception!" , ComMicrosoft.Logging.Logger.LogLevel.Fatal , exc );
				throw;
			} 
		}

		#endregion

		#endregion
	}

}
