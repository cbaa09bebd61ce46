/*
 * Exposes ComponentShape settings as properties whose changes go to the remote service over a
 * channel, each call wrapped in a retry loop bounded by SessionInstance.MaxNumberOfRetryAttempts.
 * The five properties marked Model(true) keep a local copy in a backing field. Their getters
 * return that copy. Their setters skip unchanged values, call the remote setter, pass the old
 * value to RollbackManager and then update the copy. The five Model(false) flags have no local
 * copy, so every read and every write is a round trip to the service. Every setter runs inside a
 * TransactionScope on SessionInstance, and every accessor shares the session's IsServiceAlive flag
 * with the rest of the session.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

using Types = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Implements the server side object ComponentShape.
	/// </summary>
	public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase
		{

#region Properties

		/// <summary>
		/// Cached, transactional flag. Reads come from the backing field. A write is sent to the
		/// service and recorded with RollbackManager before the field changes, so the cache only
		/// moves after the remote call succeeds.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Enables the measurement function for odd shaped components in SIPLACE Vision. These functions require a separate license.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public Boolean EnableOddShapedHandling
		{
			// Returns the local copy without contacting the service, so a value changed on the
			// server by another path is not seen here.
			get
			{
				return _fieldEnableOddShapedHandling;
			}
			set
			{
				// An assignment equal to the cached value returns at once: no transaction is
				// opened and no remote call or rollback entry is made.
				if (_fieldEnableOddShapedHandling.Equals(value))
				{
					return;
				}
				// The scope is opened before the first attempt and disposed by the using block. If
				// an exception escapes the loop, Commit is never reached.
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					// Counts attempts for this one assignment. It is passed by ref to the helper
					// methods, which are the only code here that can change it.
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								// The service is marked dead and no initialization is running, so
								// liveness is checked again through the helper before any channel
								// call. The continue then re-tests the retry limit with whatever
								// count the helper left.
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// Remote write first. If it throws, the rollback entry and the cache
							// update below are skipped, so local state stays as it was.
							GetChannel().set_EnableOddShapedHandling(OID, value);
							// Runs before the assignment below, so RollbackManager is handed the
							// old field value together with this property's PropertyId and this
							// object.
							RollbackManager.Set(_fieldEnableOddShapedHandling, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentShape_EnableOddShapedHandling, this);
							// The cache changes only after both the remote call and the rollback
							// entry have succeeded.
							_fieldEnableOddShapedHandling = value;
							// A successful call marks the whole session as alive again, which lets
							// later accessors skip the liveness check.
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							// Communication and socket failures are passed to the helper with the
							// attempt counter, and the loop then tries again while the count stays
							// under the limit.
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							// Any other exception is logged with the property name and rethrown
							// unchanged, which ends the loop without a retry.
							Logger.DoLog(@"ComponentShape:bool EnableOddShapedHandling: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Runs once the loop is left, either after a successful attempt breaks out or
					// when the attempt count reaches the limit.
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Cached, transactional flag with the same flow as EnableOddShapedHandling. Its
		/// documentation ties it to SnapInCheckZThreshold, but the two are stored and sent
		/// separately.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Activates a check at the station for to verify that a component with board locks is snapped in correctly. Used in conjunction with SnapInCheckZThreshold.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public Boolean CheckBoardLockSnapIn
		{
			get
			{
				return _fieldCheckBoardLockSnapIn;
			}
			set
			{
				// Boolean comparison. Assigning false to a field that is already false returns
				// before any service traffic.
				if (_fieldCheckBoardLockSnapIn.Equals(value))
				{
					return;
				}
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// Sends the flag keyed by this object's OID. The rollback entry and
							// the cache update follow only if this call returns normally.
							GetChannel().set_CheckBoardLockSnapIn(OID, value);
							RollbackManager.Set(_fieldCheckBoardLockSnapIn, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentShape_CheckBoardLockSnapIn, this);
							_fieldCheckBoardLockSnapIn = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:bool CheckBoardLockSnapIn: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Threshold in millimetres with a default of 0.5. The 0 to 100 range is stated only in the
		/// attribute; the setter below passes any double through to the service as it is.
		/// </summary>
		[RangeValue(0,100)]
		[DefaultValue(0.5)]
		[Documentation("Defines a threshold value for the Z axis in [mm], which is used to verify the correct snap in of a component with board locks.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public Double SnapInCheckZThreshold
		{
			get
			{
				return _fieldSnapInCheckZThreshold;
			}
			set
			{
				// Double.Equals treats two NaN values as equal, so assigning NaN twice in a row
				// makes only one remote call. 0.0 and -0.0 also compare equal, so switching
				// between them is skipped.
				if (_fieldSnapInCheckZThreshold.Equals(value))
				{
					return;
				}
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// Same order as the other cached setters: remote write, rollback entry
							// with the old threshold, then the cache update.
							GetChannel().set_SnapInCheckZThreshold(OID, (double)value);
							RollbackManager.Set(_fieldSnapInCheckZThreshold, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentShape_SnapInCheckZThreshold, this);
							_fieldSnapInCheckZThreshold = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:double SnapInCheckZThreshold: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Signed Z distance with a default of 0.05. The attribute allows -100 to 100, so a
		/// negative value such as -0.2 is passed through unchanged.
		/// </summary>
		[RangeValue(-100,100)]
		[DefaultValue(0.05)]
		[Documentation("Distance in Z Direction where the Z Axis targets to drop the component. Used only for touchless placement.")]
		[Model(true)]
		[PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
		public Double TouchlessPlacementZDistance
		{
			get
			{
				return _fieldTouchlessPlacementZDistance;
			}
			set
			{
				if (_fieldTouchlessPlacementZDistance.Equals(value))
				{
					return;
				}
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// The value goes to the service as a double. Only after this call
							// returns are the old distance handed to RollbackManager and the new
							// one cached.
							GetChannel().set_TouchlessPlacementZDistance(OID, (double)value);
							RollbackManager.Set(_fieldTouchlessPlacementZDistance, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentShape_TouchlessPlacementZDistance, this);
							_fieldTouchlessPlacementZDistance = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:double TouchlessPlacementZDistance: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Cached enum property. Unlike the others it carries no PropertyStereoType attribute, and
		/// its value goes over the channel as an integer.
		/// </summary>
		[DefaultValue(ProxyBizTypes.PlacementForceSetting.Standard)]
		[Documentation("Special settings for the placement force.")]
		[Model(true)]
		public ProxyBizTypes.PlacementForceSetting PlacementForceSetting
		{
			get
			{
				return _fieldPlacementForceSetting;
			}
			set
			{
				if (_fieldPlacementForceSetting.Equals(value))
				{
					return;
				}
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// The enum is cast to Int32 for the _Int channel method, so the
							// service receives the enum's underlying numeric value rather than its
							// name.
							GetChannel().set_PlacementForceSetting_Int(OID, (Int32)value);
							RollbackManager.Set(_fieldPlacementForceSetting, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentShape_PlacementForceSetting, this);
							_fieldPlacementForceSetting = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:ProxyBizTypes.PlacementForceSetting PlacementForceSetting: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Uncached flag. Each get and each set is a live call to the service, and no
		/// RollbackManager entry is made for a change.
		/// </summary>
		[Model(false)]
		public Boolean IsVacuumCheck
		{
			get
			{
				// Starts as false. If the loop ends without a successful read, false is what gets
				// returned.
				Boolean result = default(Boolean);
				int retryAttempt = 0;
				while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// check if the service is alive, if not:
						// enter critical section, check again and initiate reestablishment if required
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
							continue;
						}
						// The value read from the service is returned as is, and the read also
						// restores the session's alive flag.
						result = GetChannel().get_IsVacuumCheck(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
					}
					catch (System.Exception ex) 
					{
						Logger.DoLog(@"ComponentShape:bool IsVacuumCheck: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// Returns either the service's answer or the initial false, and the caller cannot
				// tell these two cases apart.
				return result;
			}

			// There is no equality check, so every assignment, even of the current value, opens a
			// transaction and calls the service.
			set
			{
				// A write inside a transaction but without a rollback entry or a local field, so
				// nothing local changes if the call fails.
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// Only the remote write happens. A later get fetches the value again
							// from the service instead of trusting this assignment.
							GetChannel().set_IsVacuumCheck(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:bool IsVacuumCheck: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Uncached flag with the same read and write pattern as IsVacuumCheck, using its own
		/// channel methods keyed by OID.
		/// </summary>
		[Model(false)]
		public Boolean IsVacuumCheckOverPosition
		{
			get
			{
				Boolean result = default(Boolean);
				int retryAttempt = 0;
				while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// check if the service is alive, if not:
						// enter critical section, check again and initiate reestablishment if required
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
							continue;
						}
						// Fetched fresh on every get. Reading this property in a loop costs one
						// service call per access, plus the retries.
						result = GetChannel().get_IsVacuumCheckOverPosition(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
					}
					catch (System.Exception ex) 
					{
						Logger.DoLog(@"ComponentShape:bool IsVacuumCheckOverPosition: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}

			set
			{
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							GetChannel().set_IsVacuumCheckOverPosition(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:bool IsVacuumCheckOverPosition: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Uncached flag with the same pattern as IsVacuumCheck. There is no local field and no
		/// rollback entry.
		/// </summary>
		[Model(false)]
		public Boolean IsAutoCorrection
		{
			get
			{
				Boolean result = default(Boolean);
				int retryAttempt = 0;
				while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// check if the service is alive, if not:
						// enter critical section, check again and initiate reestablishment if required
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
							continue;
						}
						// Live read of the current server value. On repeated communication failure
						// the getter can return its initial false without throwing.
						result = GetChannel().get_IsAutoCorrection(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
					}
					catch (System.Exception ex) 
					{
						Logger.DoLog(@"ComponentShape:bool IsAutoCorrection: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}

			set
			{
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// Every assignment is sent, even when the value is unchanged, because
							// this setter has no equality short-circuit.
							GetChannel().set_IsAutoCorrection(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:bool IsAutoCorrection: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Uncached flag with the same live get and transactional set pattern as the other
		/// Model(false) properties.
		/// </summary>
		[Model(false)]
		public Boolean IsEnableCentering
		{
			get
			{
				Boolean result = default(Boolean);
				int retryAttempt = 0;
				while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// check if the service is alive, if not:
						// enter critical section, check again and initiate reestablishment if required
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
							continue;
						}
						// Each access reads from the service and marks the session alive once the
						// read succeeds.
						result = GetChannel().get_IsEnableCentering(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
					}
					catch (System.Exception ex) 
					{
						Logger.DoLog(@"ComponentShape:bool IsEnableCentering: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}

			set
			{
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							GetChannel().set_IsEnableCentering(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:bool IsEnableCentering: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tx.Commit();
				}
			}
		}

		/// <summary>
		/// Uncached flag. Reads and writes go straight to the service through its get_ and
		/// set_IsReduceOpticalWidth channel methods.
		/// </summary>
		[Model(false)]
		public Boolean IsReduceOpticalWidth
		{
			get
			{
				Boolean result = default(Boolean);
				int retryAttempt = 0;
				while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// check if the service is alive, if not:
						// enter critical section, check again and initiate reestablishment if required
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
							continue;
						}
						// Re-read from the service on every access, so consecutive reads can
						// differ if the server value changes in between.
						result = GetChannel().get_IsReduceOpticalWidth(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
					}
					catch (System.Exception ex) 
					{
						Logger.DoLog(@"ComponentShape:bool IsReduceOpticalWidth: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}

			set
			{
				using (TransactionScope tx = new TransactionScope(SessionInstance))
				{
					int retryAttempt = 0;
					while(retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// check if the service is alive, if not:
							// enter critical section, check again and initiate reestablishment if required
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
								continue;
							}
							// Plain remote write. No cache and no rollback entry are updated here,
							// unlike in the Model(true) setters.
							GetChannel().set_IsReduceOpticalWidth(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, sex, SessionInstance);
						}
						catch (System.Exception ex) 
						{
							Logger.DoLog(@"ComponentShape:bool IsReduceOpticalWidth: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Commits the session transaction for this single flag change after the retry
					// loop has ended.
					tx.Commit();
				}
			}
		}

		#endregion
	}
}
