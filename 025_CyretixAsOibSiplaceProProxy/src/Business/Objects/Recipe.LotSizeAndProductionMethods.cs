/*
 * Forwards a recipe's lot-size properties and its production, geometry, locking and PCB-count
 * operations to a remote service channel, addressing the recipe by its OID. Each property accessor
 * and public method repeats one loop: while the session's retry budget lasts, it does a liveness
 * check when the service is marked down and the session is not initializing; otherwise it calls
 * the channel, marks the service alive and stops. Communication and socket errors go to a shared
 * handler that gets the retry counter by reference. The public methods also wrap the loop in a
 * TransactionScope that commits after it, and several pass the outcome through a business-rule
 * hook after the commit. Create notifications from the server are routed by association id to the
 * matching child collection or reference.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using SproSCD = Cyretix.As.Oib.SiplacePro.Contracts.Data;






using SproSCSBO = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;


using SproPAC = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;


using SproPAE = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using SproPAI = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using SproPAO = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;





using SproPBO = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;







namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class Recipe : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReferableNamedObject, SproPAI.IObject, System.Runtime.Serialization.IDeserializationCallback, SproPAI.IProxy, SproPAI.IUndo
	{
		/****** XML comments for constructed interface. ******/
		/// <summary>
		/// Get and Set the lot size based on the number of boards.
		/// </summary>
		[Model(false)]
		public int LotSizeBoards
		{
#region Property get
			// Nothing is cached locally, so every read of LotSizeBoards is a fresh service round
			// trip, and two reads in a row can differ if the server value changed in between.
			get
			{
				// Starts at 0, and 0 is what the getter returns if the loop ends without a
				// successful call.
				int Result = 0;
				int lRetryCnt = 0;
				// The limit is read from the session on every pass, so the number of attempts is
				// set per session, not per property.
				while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// A call is skipped only when the service is marked down and the session
						// is not initializing. During initialization the call is tried even if the
						// flag says down. After the check, continue restarts the loop and tests
						// the flag again.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							// The counter is passed by reference, so how the loop moves toward its
							// limit while the service is down depends on ForceCheckAlive.
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
							continue;
						}
						// GetChannel is called again on every attempt rather than held across
						// attempts, so a retry uses whatever channel the session manager returns
						// at that moment.
						Result = GetChannel().get_LotSizeBoards(OID);
						// This flag lives on the session, not on the recipe, so one successful
						// call clears the down state for every proxy that shares the session.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						// The loop goes on after this handler returns. Whether a communication
						// failure ends the retries is decided by how the handler changes the
						// counter passed by reference, or by the handler throwing.
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
					}
					catch (Exception ex)
					{
						// Any error that is not a communication or socket error is logged with the
						// member name and rethrown unchanged. The loop ends at once and such
						// errors are never retried.
						Logger.DoLog("Recipe:int LotSizeBoards: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return(Result);
			}
#endregion
#region Property set
			// Unlike the getter, the write runs inside a TransactionScope bound to the session.
			set
			{
				// If an exception is rethrown inside the loop, control leaves this using block
				// before Commit, so the scope is disposed without being committed.
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The new value goes straight to the server. Nothing is stored on this
							// object, so the next get reads the value back from the service.
							GetChannel().set_LotSizeBoards(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Recipe:int LotSizeBoards: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Commit runs whenever the loop ends without throwing, both after a successful
					// break and when the counter reaches its limit.
					trans.Commit();
				}
			}
#endregion
		}

		/****** XML comments for constructed interface. ******/
		/// <summary>
		/// Get and Set the lot size in number of assembled PCBS.
		/// </summary>
		[Model(false)]
		public int LotSizeAssembledPCBs
		{
#region Property get
			// Same retry pattern as LotSizeBoards, but it reads the lot size counted in assembled
			// PCBs, which the service keeps as its own value.
			get
			{
				// 0 is returned if no attempt succeeds, the same as for the board-based lot size.
				int Result = 0;
				int lRetryCnt = 0;
				while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
							continue;
						}
						// Reading this property twice makes two separate service calls, each with
						// its own retry loop.
						Result = GetChannel().get_LotSizeAssembledPCBs(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Recipe:int LotSizeAssembledPCBs: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return(Result);
			}
#endregion
#region Property set
			set
			{
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The server receives this recipe's OID with the value, and any link
							// to the board-based lot size is handled on the server side.
							GetChannel().set_LotSizeAssembledPCBs(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Recipe:int LotSizeAssembledPCBs: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// This commit belongs only to this setter's scope; other setters on the same
					// recipe each open and commit their own.
					trans.Commit();
				}
			}
#endregion
		}

		/****** XML comments for constructed interface. ******/
		/// <summary>
		/// Test to see if recipe panel count equals n x panel count.
		/// </summary>
		[Model(false)]
		public bool IsMatchingPanelCount
		{
#region Property get
			// Read-only; the comparison of panel counts is evaluated by the server on each access.
			get
			{
				// false is also the result when no attempt succeeds, so a false value alone does
				// not show that the server was reached.
				bool Result = false;
				int lRetryCnt = 0;
				while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
							continue;
						}
						// The server computes the boolean from this recipe's current data,
						// identified only by OID.
						Result = GetChannel().get_IsMatchingPanelCount(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Recipe:bool IsMatchingPanelCount: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return(Result);
			}
#endregion
		}

		/****** XML comments for constructed interface. ******/
		/// <summary>
		/// Test to see if any panel count is 0.
		/// </summary>
		[Model(false)]
		public bool IsAnyPanelCountZero
		{
#region Property get
			// Read-only check with no setter; the server evaluates it on each read.
			get
			{
				// As with IsMatchingPanelCount, the starting false is returned if the loop ends
				// without a successful call.
				bool Result = false;
				int lRetryCnt = 0;
				while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
							continue;
						}
						Result = GetChannel().get_IsAnyPanelCountZero(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Recipe:bool IsAnyPanelCountZero: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return(Result);
			}
#endregion
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Calculates the production time which includes all known different measures until now with preference for real measurements.
		/// </summary>
		/// <returns>Production time in seconds</returns>
		public double GetProductionTime()
		{
			// The outer try covers scope creation, the retry loop and the commit, so this method
			// logs in one place. The inner loop has no general catch, so any non-communication
			// error leaves both the loop and the transaction scope at once and is logged below.
			try
			{
				double dResult = 0.0;
				double baseSProResult = 0.0;
				// Even this read-only query runs inside a TransactionScope, matching every other
				// public method in this class.
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							baseSProResult = GetChannel().GetProductionTime(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					dResult = Convert.ToDouble(baseSProResult);
					trans.Commit();
				}
				// The value is returned only after the commit has completed.
				return(dResult);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.GetProductionTime(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Returns the placement rate in seconds per board.
		/// </summary>
		/// <returns>Placement rate in seconds per board</returns>
		public double GetPlacementRate()
		{
			// Same structure as GetProductionTime, with a different channel call and log text.
			try
			{
				double dResult = 0.0;
				double baseSProResult = 0.0;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The server returns the rate for this recipe; no local calculation
							// takes place.
							baseSProResult = GetChannel().GetPlacementRate(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					// If no attempt succeeded, this copies the starting 0.0.
					dResult = Convert.ToDouble(baseSProResult);
					trans.Commit();
				}
				return(dResult);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.GetPlacementRate(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Returns the PCB entry position regarding the placement nest.
		/// </summary>
		/// <param name="bRightSideFixed">in: True if right side support is fixed hence stays at job start position</param>
		/// <param name="pdX">out: Entry position X in micrometers</param>
		/// <param name="pdY">out: Entry position Y in micrometers</param>
		/// <param name="pdZ">out: Entry position Z in micrometers</param>
		/// <param name="pbReturn">out: True if successful</param>
		public void GetPCBOffsetToPlacementNest(bool bRightSideFixed, out double pdX, out double pdY, out double pdZ, out bool pbReturn)
		{
			try
			{
				// The caller's flag is copied into a local, and the local is what goes to the
				// channel.
				bool baseSProbRightSideFixed = bRightSideFixed;
				double baseSProdX = 0.0;
				double baseSProdY = 0.0;
				double baseSProdZ = 0.0;
				bool baseSPropbReturn = false;
				// Out parameters have to be assigned before any normal return, so they are zeroed
				// first. If no call succeeds, callers get 0, 0, 0 and false.
				pdX = 0.0;
				pdY = 0.0;
				pdZ = 0.0;
				pbReturn = false;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The channel fills the local variables by reference. The out
							// parameters are written only after the loop, so callers never see
							// values from a failed attempt.
							GetChannel().GetPCBOffsetToPlacementNest(OID, baseSProbRightSideFixed, ref baseSProdX, ref baseSProdY, ref baseSProdZ, ref baseSPropbReturn);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					pdX = Convert.ToDouble(baseSProdX);
					pdY = Convert.ToDouble(baseSProdY);
					pdZ = Convert.ToDouble(baseSProdZ);
					// pbReturn carries the server's own success flag, which is separate from
					// whether the communication succeeded; a reachable server can still report
					// false.
					pbReturn = baseSPropbReturn;
					trans.Commit();
				}
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.GetPCBOffsetToPlacementNest(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Sets all feeders / components to LockState.Fixed.
		/// </summary>
		public void SetAllFixed(bool bSetFeedersFixed, bool bSetComponentsFixed)
		{
			try
			{
				// The two flags are copied unchanged and act independently, so feeders,
				// components, both or neither can be affected by one call.
				bool baseSProbSetFeedersFixed = bSetFeedersFixed;
				bool baseSProbSetComponentsFixed = bSetComponentsFixed;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// One server call applies both flags for this recipe.
							GetChannel().SetAllFixed(OID, baseSProbSetFeedersFixed, baseSProbSetComponentsFixed);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					trans.Commit();
				}
				// The hook runs after the commit and outside the transaction scope, with the
				// caller's original arguments. An exception from it is logged and rethrown by the
				// catch below, but the server change is already committed.
				OnSetAllFixedBusinessRuleCheck(bSetFeedersFixed, bSetComponentsFixed);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.SetAllFixed(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Sets all feeders / components to LockState.UnFixed.
		/// </summary>
		public void SetAllUnFixed(bool bSetFeedersUnFixed, bool bSetComponentsUnFixed)
		{
			try
			{
				// Mirror of SetAllFixed; the flags select whether feeders, components or both are
				// unfixed.
				bool baseSProbSetFeedersUnFixed = bSetFeedersUnFixed;
				bool baseSProbSetComponentsUnFixed = bSetComponentsUnFixed;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							GetChannel().SetAllUnFixed(OID, baseSProbSetFeedersUnFixed, baseSProbSetComponentsUnFixed);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					trans.Commit();
				}
				// As with SetAllFixed, this hook runs only after a commit, so a failure inside it
				// cannot undo the server-side change.
				OnSetAllUnFixedBusinessRuleCheck(bSetFeedersUnFixed, bSetComponentsUnFixed);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.SetAllUnFixed(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Returns width of PCB with all panels.
		/// </summary>
		public double GetCombinedBoardWidth()
		{
			try
			{
				double dResult = 0.0;
				double baseSProResult = 0.0;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The width is computed by the server from the recipe's board and
							// panels.
							baseSProResult = GetChannel().GetCombinedBoardWidth(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					dResult = Convert.ToDouble(baseSProResult);
					trans.Commit();
				}
				// The value passes through the business-rule hook, and the hook's return value
				// replaces the server result, so callers get whatever the hook returns.
				dResult = OnGetCombinedBoardWidthBusinessRuleCheck(dResult);
				return(dResult);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.GetCombinedBoardWidth(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Returns length of PCB with all panels.
		/// </summary>
		public double GetCombinedBoardLength()
		{
			try
			{
				double dResult = 0.0;
				double baseSProResult = 0.0;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The server computes the length in the same way as the width.
							baseSProResult = GetChannel().GetCombinedBoardLength(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					dResult = Convert.ToDouble(baseSProResult);
					trans.Commit();
				}
				// As with the width, the hook can replace the server value before it is returned.
				dResult = OnGetCombinedBoardLengthBusinessRuleCheck(dResult);
				return(dResult);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.GetCombinedBoardLength(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Calculates lot size of assembled PCBs from lot size of boards.
		/// </summary>
		/// <param name="lLotsizeBoards">in: Lot size of boards.</param>
		/// <returns>Lot size of assembled PCBs</returns>
		public int CalculateLotsizeAssembledPCBsFromBoard(int lLotsizeBoards)
		{
			try
			{
				// The board count is passed to the server as given. It is not checked here, so
				// zero or negative values reach the server unchanged.
				int baseSProlLotsizeBoards = lLotsizeBoards;
				int nResult = 0;
				Int32 baseSProResult = 0;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The server does the conversion for this recipe's layout; no
							// arithmetic happens in this proxy.
							baseSProResult = GetChannel().CalculateLotsizeAssembledPCBsFromBoard(OID, baseSProlLotsizeBoards);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					// Int32 and int are the same type, so this is a plain copy.
					nResult = baseSProResult;
					trans.Commit();
				}
				return(nResult);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.CalculateLotsizeAssembledPCBsFromBoard(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Calculates lot size of boards from lot size of assembled PCBs.
		/// </summary>
		/// <param name="lLotsizeAssembledPCBs">in: Lot size of assembled PCBs</param>
		/// <returns>Lot size of boards</returns>
		public int CalculateLotsizeBoardFromAssembledPCBs(int lLotsizeAssembledPCBs)
		{
			try
			{
				// Inverse of CalculateLotsizeAssembledPCBsFromBoard; the count of assembled PCBs
				// is sent unchanged.
				int baseSProlLotsizeAssembledPCBs = lLotsizeAssembledPCBs;
				int nResult = 0;
				Int32 baseSProResult = 0;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// As with the other conversion, the result comes entirely from the
							// server.
							baseSProResult = GetChannel().CalculateLotsizeBoardFromAssembledPCBs(OID, baseSProlLotsizeAssembledPCBs);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					nResult = baseSProResult;
					trans.Commit();
				}
				return(nResult);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.CalculateLotsizeBoardFromAssembledPCBs(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/****** XML comments for implemented interface. ******/
		/// <summary>
		/// Does the pcb count of all pcb's match nCompare
		/// </summary>
		/// <param name="nCompare">Count to compare</param>
		/// <returns> If one pcb doesn't match false is returned</returns>
		public bool DoesPCBCountMatch(int nCompare)
		{
			try
			{
				// nCompare is copied for the channel call. The original value is also passed to
				// the hook later, so both see the same number.
				int baseSPRnCompare = nCompare;
				bool bResult = false;
				Boolean baseSProResult = false;
				using(var trans = new TransactionScope(SessionInstance))
				{
					int lRetryCnt = 0;
					while (lRetryCnt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref lRetryCnt);
								continue;
							}
							// The server compares nCompare with every PCB's count and returns a
							// single boolean.
							baseSProResult = GetChannel().DoesPCBCountMatch(OID, baseSPRnCompare);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref lRetryCnt, se, SessionInstance);
						}
					}
					bResult = baseSProResult;
					trans.Commit();
				}
				// The hook gets both the server's answer and nCompare, and its return value is
				// what callers receive, so it can override the server result.
				bResult = OnDoesPCBCountMatchBusinessRuleCheck(bResult, nCompare);
				return(bResult);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Recipe.DoesPCBCountMatch(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		/// <summary>
		/// Each call asks SessionManager for a channel typed as the recipe contract under the key
		/// "IRecipe" for this object's session. Nothing is cached here, and every retry attempt
		/// calls this again.
		/// </summary>
		private SproSCSBO.IRecipe GetChannel()
		{
			return(SessionManager.GetChannel<SproSCSBO.IRecipe>("IRecipe", SessionInstance));
		}

		/// <summary>
		/// Explicit interface implementation, reachable only through IProxy; it exposes the raw
		/// channel as object, with no retry or logging.
		/// </summary>
		object SproPAI.IProxy.GetProxy()
		{
			return GetChannel();
		}

        /// <summary>
        /// Handles a server notice that a sub-object was created under this recipe; AID_Int says
        /// which association the new object belongs to.
        /// </summary>
        internal override void ProcessCreateNotification(SproSCD.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {

            // The integer id is compared with AssociationId values cast to int, so each case
            // matches exactly one association.
            switch(notificationCreate.AID_Int)
            {
                case (int)Proxy.Types.AssociationId.Recipe_m_spComments:
                    // Each collection handles the notification itself, so adding to the collection
                    // is decided inside the collection, not here.
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case (int)Proxy.Types.AssociationId.Recipe_m_spBoardElements:
                    _fieldBoardElements.ProcessCreateNotification(notificationCreate);
                    break;
                case (int)Proxy.Types.AssociationId.Recipe_m_spBoard2Elements:
                    _fieldBoard2Elements.ProcessCreateNotification(notificationCreate);
                    break;
                case (int)Proxy.Types.AssociationId.Recipe_m_spAdditionalOperationInformation:
                    // Additional operation information is a single reference, not a collection. A
                    // new instance is made only when the field is empty or holds an object with
                    // OID 0; an existing one with a non-zero OID is kept, and the notification has
                    // no effect for this case.
                    if ((_fieldAdditionalOperationInformation == null)||(_fieldAdditionalOperationInformation.OID==0))
                    {
                        // The helper gets the session, the notification and this recipe as owner,
                        // and its result replaces the field.
                        _fieldAdditionalOperationInformation = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<AdditionalOperationInformation>(SessionInstance, notificationCreate, this);
                    }
                    break;
                case (int)Proxy.Types.AssociationId.Recipe_m_spWaferLevelPackageBoardElements:
                    _fieldWaferLevelPackageBoardElements.ProcessCreateNotification(notificationCreate);
                    break;
                case (int)Proxy.Types.AssociationId.Recipe_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                // Association ids not listed in this switch are passed to
                // OnCustomProcessCreateNotification instead of being dropped.
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
	}
}
