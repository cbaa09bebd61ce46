/*
 * Exposes one server-side component shape object to client code, plus static factories that create
 * chip, MELF, tantalum and ECS shapes on the server. Every member follows the same retry loop on a
 * session. While the service is marked dead and the session is not initializing, the loop calls
 * ReliableChannelHelper.ForceCheckAlive. Otherwise it makes the channel call, marks the service
 * alive and stops. Communication and socket errors go to HandleCommunicationError, while any other
 * exception is logged and rethrown. Writes and factories run inside a TransactionScope that is
 * committed after the loop and then invoke a business-rule hook.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	using Contracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

	public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase {

		/// <summary>
		/// The attributes only describe the property (range 0 to 100, default 2); the getter
		/// returns whatever the server sends and the setter forwards the value unchanged, so no
		/// range check or default is applied in this code.
		/// </summary>
		[RangeValue(0, 100)]
		[DefaultValue(2)]
		[Documentation("Force to place a component on a board.  The placement force depends on the following parameters: material and size of the component, nozzle material, and composition (consistency) of the adhesive or solder paste used to place the component.Does not take the UseStandardForcePickUp into account. And returns the raw force value.")]
		[Model( false )]
		public int PlacementForceInteger {
			get {
				// Stays 0 if the loop ends without a successful call, so callers cannot tell a
				// real force of 0 from exhausted retries.
				int placementForce = 0;
				int i = 0;
			    // The counter i is never incremented in this loop body; it only advances by
			    // reference inside ForceCheckAlive and HandleCommunicationError, so the loop ends
			    // through break, a rethrown exception, or those helpers moving i to
			    // MaxNumberOfRetryAttempts.
			    while (i < SessionInstance.MaxNumberOfRetryAttempts) {
					try {
						// The remote call is skipped only when the service is known to be down and
						// the session is not initializing; during initialization the call is
						// attempted even if IsServiceAlive is false.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else {
							// A completed call is treated as proof the service is reachable, so
							// IsServiceAlive is set back to true before leaving the loop.
							placementForce = GetChannel().get_PlacementForceInteger(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
                    catch (CommunicationException ex) {
                        // The exception is not rethrown here; the helper gets the counter by
                        // reference and the loop then tries again or ends.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
					catch (Exception e) {
						// Errors other than communication and socket failures are not retried:
						// they are logged with the member name and rethrown to the caller.
						Logger.DoLog("ComponentShape:int PlacementForceInteger: Got exception!", Logger.LogLevel.Exception, e);
						throw;
					}
				}
				return placementForce;
			}
			set {
				// The write runs inside a transaction on the session; if an exception leaves the
				// loop, Commit is skipped and the scope is only disposed.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
					int i = 0;
				    while (i < SessionInstance.MaxNumberOfRetryAttempts) {
						try {
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else {
								GetChannel().set_PlacementForceInteger(OID, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
						catch (Exception e) {
							Logger.DoLog("ComponentShape:int PlacementForceInteger: Got exception!", Logger.LogLevel.Exception, e);
							throw;
						}
					}
					// Reached only when no exception escaped the loop, whether the loop ended by a
					// successful write or by the counter running out.
					transactionScope.Commit();
				}
				// The rule check runs after the transaction scope has been committed and disposed,
				// so it sees the value only after the write has been committed.
				OnBusinessRuleCheckSetPlacementForceInteger();
			}
		}

		[Model( false )]
		public bool NeedsComponentSensor {
			get {
				// Returned as false when every attempt fails without an escaping exception.
				bool needsSensor = false;
				int i = 0;
			    while (i < SessionInstance.MaxNumberOfRetryAttempts) {
					try {
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else {
							needsSensor = GetChannel().get_NeedsComponentSensor(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
                    catch (CommunicationException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
					catch (Exception e) {
						Logger.DoLog("ComponentShape:bool NeedsComponentSensor: Got exception!", Logger.LogLevel.Exception, e);
						throw;
					}
				}
				return needsSensor;
			}
		}

		[Model( false )]
		public int[] PredefindedPlacementAccuracyValues {
			get {
				// values is null here and only becomes non-null through the copy below, so a null
				// server answer or exhausted retries yields null.
				int[] values = null;
				int[] serverValues = null;
				int i = 0;
			    while (i < SessionInstance.MaxNumberOfRetryAttempts) {
					try {
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else {
							serverValues = GetChannel().get_PredefindedPlacementAccuracyValues(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
                    catch (CommunicationException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
					catch (Exception e) {
						Logger.DoLog("ComponentShape:int[] PredefindedPlacementAccuracyValues: Got exception!", Logger.LogLevel.Exception, e);
						throw;
					}
				}
				// The server array is copied into a new array, so the caller gets its own
				// instance; for example server values {10, 25, 50} come back as a separate array
				// {10, 25, 50}.
				if (serverValues != null) {
				    if (values != null) 
                        return values;
				    var list = new List<int>();
				    foreach (var item in serverValues) {
				        list.Add(item);
				    }
				    values = list.ToArray();
				}
				return values;
			}
		}

		public bool GetIfHandlingInfo(HandlingInfo nHandlingInfo) {
			try {
				// The enum is sent as its underlying integer; a member whose value is 3 reaches
				// the server as 3.
				int handlingInfoValue = (int)nHandlingInfo;
				bool result = false;
				bool serverResult = false;
				// Unlike the property getters, this read runs inside a transaction scope that is
				// committed once the loop ends.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
					int i = 0;
				    // Only communication and socket errors are caught inside the loop; any other
				    // exception skips Commit and reaches the outer catch, which logs and rethrows
				    // it.
				    while (i < SessionInstance.MaxNumberOfRetryAttempts) {
						try {
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else {
								serverResult = GetChannel().GetIfHandlingInfo_Int(OID, handlingInfoValue);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
					}
					// If no attempt succeeded, serverResult is still false and that is what the
					// caller receives.
					result = serverResult;
					transactionScope.Commit();
				}
				return result;
			}
			catch (Exception e) {
				// The log text names GetIfHandlingInfo_Int, the channel operation, rather than
				// this method's own name.
				Logger.DoLog("ComponentShape.GetIfHandlingInfo_Int(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		/// <summary>
		/// Uses Session.CurrentSession instead of a caller-supplied session; otherwise identical to
		/// the overload taking a session.
		/// </summary>
		[Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateChip( Session session)' if you are connecting to more than one adapter.")]
		public static ComponentShape CreateChip() {
			var session = Architecture.Objects.Session.CurrentSession;
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                // The channel is requested by name on each attempt, so a retry
                                // after a communication error gets the channel from SessionManager
                                // again instead of reusing the previous one.
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    componentShape = channel.CreateChip();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					// When the server returned null or no attempt succeeded, result stays null and
					// null is passed on to the rule check.
					if (componentShape != null) {
						var proxyObject = componentShape;
						// Converts the server's contract object into a proxy ComponentShape bound
						// to this session.
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
				// The hook runs after the transaction is committed and its return value replaces
				// result, so the hook decides what the caller finally receives.
				result = OnCreateChipBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
				// Any failure, including one thrown by the rule check, is logged and rethrown.
				Logger.DoLog("ComponentShape.CreateChip(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		/// <summary>
		/// Preferred form when several adapters are connected: the caller chooses the session that
		/// both the transaction and the channel use.
		/// </summary>
		public static ComponentShape CreateChip(Architecture.Objects.Session session) {
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    componentShape = channel.CreateChip();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					if (componentShape != null) {
						var proxyObject = componentShape;
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
				// The hook receives the same result as in the parameterless overload, so both
				// forms return the same kind of value for the same server answer.
				result = OnCreateChipBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
				Logger.DoLog("ComponentShape.CreateChip(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		/// <summary>
		/// MELF variant of the factory bound to Session.CurrentSession; it differs from CreateChip
		/// only in the channel operation and the business-rule hook.
		/// </summary>
		[Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateMelf( Session session)' if you are connecting to more than one adapter.")]
		public static ComponentShape CreateMelf() {
			var session = Architecture.Objects.Session.CurrentSession;
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    // The server creates the MELF shape; null here leaves the returned
							    // proxy null.
							    componentShape = channel.CreateMelf();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					if (componentShape != null) {
						var proxyObject = componentShape;
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
				// The MELF hook runs after commit and can replace the proxy returned to the
				// caller.
				result = OnCreateMelfBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
				Logger.DoLog("ComponentShape.CreateMelf(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		/// <summary>
		/// Session-explicit MELF factory; the given session drives the retry checks, the channel
		/// lookup and the transaction.
		/// </summary>
		public static ComponentShape CreateMelf(Architecture.Objects.Session session) {
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    componentShape = channel.CreateMelf();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					if (componentShape != null) {
						var proxyObject = componentShape;
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
				// The hook result is returned as is, including null.
				result = OnCreateMelfBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
				Logger.DoLog("ComponentShape.CreateMelf(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		/// <summary>
		/// Tantalum variant bound to Session.CurrentSession; same retry, transaction and mapping
		/// steps as the other factories.
		/// </summary>
		[Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateTantal( Session session)' if you are connecting to more than one adapter.")]
		public static ComponentShape CreateTantal() {
			var session = Architecture.Objects.Session.CurrentSession;
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    // A successful call marks the service alive even when it returns
							    // null.
							    componentShape = channel.CreateTantal();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					if (componentShape != null) {
						var proxyObject = componentShape;
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
				// The tantalum hook runs after the transaction scope is gone, so anything it
				// changes is not part of that committed transaction.
				result = OnCreateTantalBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
				Logger.DoLog("ComponentShape.CreateTantal(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

		/// <summary>
		/// Session-explicit tantalum factory; every retry decision reads IsServiceAlive and
		/// IsInitializing from this session, not from CurrentSession.
		/// </summary>
		public static ComponentShape CreateTantal(Architecture.Objects.Session session) {
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    componentShape = channel.CreateTantal();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					if (componentShape != null) {
						var proxyObject = componentShape;
						// The server object is mapped to a proxy for the given session before the
						// transaction is committed.
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
				result = OnCreateTantalBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
				Logger.DoLog("ComponentShape.CreateTantal(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

        /// <summary>
        /// ECS variant bound to Session.CurrentSession; the same pattern as the chip, MELF and
        /// tantalum factories.
        /// </summary>
        [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateECS( Session session)' if you are connecting to more than one adapter.")]
        public static ComponentShape CreateECS() {
			var session = Architecture.Objects.Session.CurrentSession;
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    // Only this channel operation and the hook below differ from the
							    // other parameterless factories.
							    componentShape = channel.CreateECS();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					if (componentShape != null) {
						var proxyObject = componentShape;
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
                // Runs after commit; its return value, possibly null, is what the caller receives.
                result = OnCreateECSBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
                Logger.DoLog("ComponentShape.CreateECS(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}

        /// <summary>
        /// Session-explicit ECS factory; mapping and hook follow the same order as the other
        /// session overloads.
        /// </summary>
        public static ComponentShape CreateECS(Architecture.Objects.Session session) {
			try {
				ComponentShape result = null;
				Contracts.ComponentShape componentShape = null;
				using (TransactionScope transactionScope = new TransactionScope(session)) {
					int i = 0;
				    while (i < session.MaxNumberOfRetryAttempts) {
						try {
							if (!session.IsServiceAlive && !session.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(session, ref i);
							}
							else {
                                var channel = SessionManager.GetChannel<IComponentShape>("IComponentShape", session);
							    componentShape = channel.CreateECS();
							    session.IsServiceAlive = true;
								break;
							}
						}
                        catch (CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, session);
                        }
					}
					if (componentShape != null) {
						var proxyObject = componentShape;
						// The contract object is converted to a proxy only when the server
						// actually returned one.
						result = ObjectInstanceHelper.GetOrCreateServer<Contracts.ComponentShape, ComponentShape>(session, proxyObject);
					}
					transactionScope.Commit();
				}
                // The ECS hook gets the proxy, or null when creation did not succeed, and its
                // return becomes the result.
                result = OnCreateECSBusinessRuleCheck(result);
				return result;
			}
			catch (Exception e) {
                // Logs under CreateECS and rethrows, so the caller still sees the original
                // exception.
                Logger.DoLog("ComponentShape.CreateECS(): Got exception!", Logger.LogLevel.Exception, e);
				throw;
			}
		}
	}
}
