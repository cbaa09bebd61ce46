using System;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using System.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// Property wrapper class
  /// </summary>
  public sealed partial class StationSetup : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
  {
	#region Properties

	/// <summary>
	/// LBOUseOpt21 type bool
	/// </summary>
	[Model(false)]
	public bool LBOUseOpt21
	{
		get
		{
			// The starting value is what the getter returns when no attempt succeeds.
			bool _ret_value_ = default(bool);
			// The count starts at zero for each access, so retries are never shared between calls.
			int _retry_ = 0;
			// With a MaxNumberOfRetryAttempts of zero or less the loop never runs and the getter
			// returns the default value without contacting the service.
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Calls are skipped while the session is marked dead, unless it is still
					// initializing, so an initializing session can reach the service before
					// liveness is confirmed.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						// This goes back to the loop test without calling the service.
						// ForceCheckAlive receives _retry_ by reference, so only that helper can
						// move this path toward MaxNumberOfRetryAttempts.
						continue;
					}

					// The object is identified to the service by all three ids together: OID,
					// ParentId and ServerObjectId.
					_ret_value_ = GetChannel().get_LBOUseOpt21(this.OID, this.ParentId, this.ServerObjectId);
					// A successful call marks the shared session as alive again. This lets later
					// calls on any object of the session skip the liveness check at the top of the
					// loop.
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					// Connection errors are not rethrown here. The helper takes _retry_ by
					// reference and decides how far the count advances before the loop test runs
					// again.
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt21: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					// Any other exception is logged at Verbose and rethrown unchanged, so only
					// connection-level failures are retried.
					throw; 
				}
			}//while _retry_

			// If the loop ends without a successful call, this is still default(bool), which is
			// false. A caller then cannot tell it apart from a real false.
			return _ret_value_;
		}//get

		set
		{
			// The write and its retries all run inside one scope tied to the session. Leaving the
			// using block disposes the scope whether or not Commit was reached.
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				// The retry count belongs to this single write. It is not shared with the scope or
				// with other properties.
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// This is the same liveness gate as in the getter, but here it sits inside
						// the open transaction.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						// The new value is sent with the same three ids used by the getter.
						GetChannel().set_LBOUseOpt21(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt21: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						// A non-connection error leaves the block before Commit, so the scope is
						// only disposed and never committed.
						throw; 
					}
				}//while _retry_
				// Commit runs after the loop however it ended without an exception, including when
				// every attempt was used up by connection errors.
				_scope.Commit();
			}//using
		}//set
	}//LBOUseOpt21

	/// <summary>
	/// LBOUseOpt22 type bool
	/// </summary>
	[Model(false)]
	public bool LBOUseOpt22
	{
		get
		{
			bool _ret_value_ = default(bool);
			int _retry_ = 0;
			// This retry loop works like the one in LBOUseOpt21: only CommunicationException and
			// SocketException are retried.
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					_ret_value_ = GetChannel().get_LBOUseOpt22(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt22: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					throw; 
				}
			}//while _retry_

			// After exhausted attempts this returns false.
			return _ret_value_;
		}//get

		set
		{
			// The write runs in its own scope, so setting several flags one after another gives
			// separate transactions, not a shared one.
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						GetChannel().set_LBOUseOpt22(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt22: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						throw; 
					}
				}//while _retry_
				// This is reached both on success and when attempts run out.
				_scope.Commit();
			}//using
		}//set
	}//LBOUseOpt22

	/// <summary>
	/// LBOUseOptReverseArea1 type bool
	/// </summary>
	[Model(false)]
	public bool LBOUseOptReverseArea1
	{
		get
		{
			bool _ret_value_ = default(bool);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// The getter returns false when the session never becomes usable within the
					// retry limit.
					_ret_value_ = GetChannel().get_LBOUseOptReverseArea1(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOptReverseArea1: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					throw; 
				}
			}//while _retry_

			return _ret_value_;
		}//get

		set
		{
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						// This property's write is retried on connection errors within the open
						// scope.
						GetChannel().set_LBOUseOptReverseArea1(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOptReverseArea1: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						throw; 
					}
				}//while _retry_
				_scope.Commit();
			}//using
		}//set
	}//LBOUseOptReverseArea1

	/// <summary>
	/// LBOUseOptReverseArea2 type bool
	/// </summary>
	[Model(false)]
	public bool LBOUseOptReverseArea2
	{
		get
		{
			bool _ret_value_ = default(bool);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// Each read is a remote call. Nothing is cached, so reading the property twice
					// contacts the service twice.
					_ret_value_ = GetChannel().get_LBOUseOptReverseArea2(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOptReverseArea2: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					throw; 
				}
			}//while _retry_

			return _ret_value_;
		}//get

		set
		{
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						// A failure other than a connection error leaves the scope uncommitted.
						GetChannel().set_LBOUseOptReverseArea2(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOptReverseArea2: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						throw; 
					}
				}//while _retry_
				_scope.Commit();
			}//using
		}//set
	}//LBOUseOptReverseArea2

	/// <summary>
	/// StopperInfo12 type bool
	/// </summary>
	[Model(false)]
	public bool StopperInfo12
	{
		get
		{
			bool _ret_value_ = default(bool);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// The service is asked for the stopper flag of this object by its three ids.
					_ret_value_ = GetChannel().get_StopperInfo12(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfo12: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					throw; 
				}
			}//while _retry_

			return _ret_value_;
		}//get

		set
		{
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						// The value is written through the shared channel inside the scope opened
						// above.
						GetChannel().set_StopperInfo12(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfo12: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						throw; 
					}
				}//while _retry_
				_scope.Commit();
			}//using
		}//set
	}//StopperInfo12

	/// <summary>
	/// StopperInfo22 type bool
	/// </summary>
	[Model(false)]
	public bool StopperInfo22
	{
		get
		{
			bool _ret_value_ = default(bool);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// As in the other getters, false is returned when no attempt succeeds.
					_ret_value_ = GetChannel().get_StopperInfo22(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfo22: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					throw; 
				}
			}//while _retry_

			return _ret_value_;
		}//get

		set
		{
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						// This setter uses the same retry and commit pattern as the others.
						GetChannel().set_StopperInfo22(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfo22: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						throw; 
					}
				}//while _retry_
				_scope.Commit();
			}//using
		}//set
	}//StopperInfo22

	/// <summary>
	/// StopperInfoArea1Reverse type bool
	/// </summary>
	[Model(false)]
	public bool StopperInfoArea1Reverse
	{
		get
		{
			bool _ret_value_ = default(bool);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// The reverse-area stopper flag is read remotely on every access.
					_ret_value_ = GetChannel().get_StopperInfoArea1Reverse(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfoArea1Reverse: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					throw; 
				}
			}//while _retry_

			return _ret_value_;
		}//get

		set
		{
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						// Only connection failures are retried. Other errors propagate out of the
						// setter.
						GetChannel().set_StopperInfoArea1Reverse(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfoArea1Reverse: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						throw; 
					}
				}//while _retry_
				_scope.Commit();
			}//using
		}//set
	}//StopperInfoArea1Reverse

	/// <summary>
	/// StopperInfoArea2Reverse type bool
	/// </summary>
	[Model(false)]
	public bool StopperInfoArea2Reverse
	{
		get
		{
			bool _ret_value_ = default(bool);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// The value falls back to false when attempts run out.
					_ret_value_ = GetChannel().get_StopperInfoArea2Reverse(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfoArea2Reverse: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					throw; 
				}
			}//while _retry_

			return _ret_value_;
		}//get

		set
		{
			using(TransactionScope _scope = new TransactionScope(SessionInstance))
			{
				int _retry_ = 0;
				while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//Must first check if connection is up to rescue the transaction by aborting it
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
							continue;
						}

						// The setter commits after the loop unless an exception escaped it.
						GetChannel().set_StopperInfoArea2Reverse(this.OID, this.ParentId, this.ServerObjectId, value);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException _e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
					}
					catch (Exception _e)
					{
						//any generic error
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:bool StopperInfoArea2Reverse: Got exception!",
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
						throw; 
					}
				}//while _retry_
				_scope.Commit();
			}//using
		}//set
	}//StopperInfoArea2Reverse

	/// <summary>
	/// LocationNameList 
	/// Returns a static string Array of the Location Names in this Setup
	/// type System.Collections.ArrayList
	/// </summary>
	[Documentation("Returns a static string Array of the Location Names in this Setup")]
	[Model(false)]
	public ArrayList LocationNameList
	{
		get
		{
			// This starts as null, not an empty list, so a caller gets null when every attempt
			// fails and must check for it.
			ArrayList _ret_value_ = default(ArrayList);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// The list object comes straight from the channel call. The property offers
					// only a getter, so it is read-only through this wrapper.
					_ret_value_ = GetChannel().get_LocationNameList(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:System.Collections.ArrayList LocationNameList: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					// A non-connection error is logged with the full return type in the message
					// and then rethrown.
					throw; 
				}
			}//while _retry_

			return _ret_value_;
		}//get
	}//LocationNameList

	/// <summary>
	/// FixedConveyorRailDistance type double
	/// </summary>
	[Model(false)]
	public double FixedConveyorRailDistance
	{
		get
		{
			// If no attempt succeeds, 0.0 is returned. A caller cannot tell this apart from a real
			// distance of zero.
			double _ret_value_ = default(double);
			int _retry_ = 0;
			while (_retry_ < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						//Must first check if connection is up to rescue the transaction by aborting it
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retry_);
						continue;
					}

					// The cast converts whatever numeric type the channel returns into double for
					// callers. An int of 450, for example, becomes 450.0.
					_ret_value_ = (double)GetChannel().get_FixedConveyorRailDistance(this.OID, this.ParentId, this.ServerObjectId);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException _e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref _retry_, _e, SessionInstance);
				}
				catch (Exception _e)
				{
					//any generic error
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationSetup:double FixedConveyorRailDistance: Got exception!",
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Verbose, _e);
					// Only connection errors are retried. Anything else, including a failed
					// conversion, reaches the caller.
					throw; 
				}
			}//while _retry_

			// This property has no setter, so it can only be read through this wrapper.
			return _ret_value_;
		}//get
	}//FixedConveyorRailDistance

		#endregion Properties
	}//StationSetup
}
