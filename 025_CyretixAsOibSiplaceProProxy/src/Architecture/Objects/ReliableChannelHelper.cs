/*
 * Runs WCF proxy calls inside retry loops that are bounded by the Session's
 * MaxNumberOfRetryAttempts and paced by RetryFrequencyInt. The ExecuteDelegate overloads first
 * probe a session flagged dead through ForceCheckAlive. The ExecuteInitializing overloads instead
 * open the proxy's IClientChannel while it is still in the Created state. The first attempt calls
 * the delegate directly, and later attempts invoke its MethodInfo by reflection on whatever
 * iproxy.GetProxy() returns at that moment. Failures go to HandleCommunicationError or
 * HandleOpenError, which log, have SessionManager remove the endpoint's channels, mark the session
 * dead, fire its unreachable event and sleep. Service faults and non-communication errors
 * propagate at once, and an exhausted budget ends in a general Exception.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// Has no fields of its own: all retry state lives in the Session passed in (IsServiceAlive,
    /// MaxNumberOfRetryAttempts, RetryFrequencyInt) and in the channel cache SessionManager
    /// manages, so every caller sharing one Session sees the alive flag the others set.
    /// </summary>
    internal static class ReliableChannelHelper
    {
        #region Internal methods

        #region ExecuteDelegate(s)

        /// <summary>
        /// Runs a parameterless void call with retries. Each pass checks liveness, calls, and
        /// returns on success. On failure it hands the exception to the by-value
        /// HandleCommunicationError, which either throws or sleeps, and then the pass advances
        /// count. The delegate's Method must be an instance method that can be invoked on the proxy
        /// object, because retries call it by reflection on that object rather than through the
        /// delegate.
        /// </summary>
        internal static void ExecuteDelegateVoid(IProxy iproxy, Session session, ReliableMethodDelegate delegateMethod)
        {
            // Runs once before the first attempt, not again on retries, so a session disposed
            // during the sleeps is not rechecked here.
            session.CheckDisposed();
            // Counts attempts for this one call only; ForceCheckAlive may also advance it through
            // the ref argument.
            int count = 0;

            // The <= bound allows up to MaxNumberOfRetryAttempts + 1 passes, e.g. count 0, 1, 2
            // and 3 when the maximum is 3.
            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // When an earlier call left the session flagged dead, the probe runs before
                    // any call; if the probe fails, count is raised inside ForceCheckAlive and
                    // again at the bottom of this pass.
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    // The flag is read again after the probe; if it is still false, this pass
                    // makes no call and falls through to the increment.
                    if (session.IsServiceAlive)
                    {
                        // count is still 0 only when nothing has failed during this call, so the
                        // original delegate with its bound target is used.
                        if (count == 0)
                        {
                            delegateMethod();
                        }
                        else
                        {
                            // Retries bind to the object iproxy.GetProxy() hands out after the
                            // failure handler has asked SessionManager to remove the endpoint's
                            // channels, not to the object the delegate was created on.
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[0]);
                        }
                        // Returning here is the only way out of the loop other than an exception.
                        return;
                    }
                }
                catch (Exception ex2)
                {
                    // The handler receives count by value, rethrows service faults and
                    // non-communication errors, throws once count has reached the maximum, and
                    // otherwise sleeps RetryFrequencyInt before the increment below.
                    HandleCommunicationError(count, ex2, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            // Reached only when the loop ends without the handler throwing, which happens when
            // failed liveness probes push count past the maximum.
            Logger.DoLog("ExecuteDelegateVoid: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// One-argument variant of the same loop. The argument is boxed into an object array on
        /// reflective retries, so the same value, or the same reference for reference types, is
        /// sent again on every attempt.
        /// </summary>
        internal static void ExecuteDelegateVoid<P>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P> delegateMethod, P param)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {

                        if (count == 0)
                        {
                            delegateMethod(param);
                        }
                        else
                        {
                            // MethodInfo.Invoke wraps anything the target throws in a
                            // TargetInvocationException; the handler unwraps it before deciding
                            // whether to retry.
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Two-argument variant. Trace with the service down throughout and a maximum of 2: pass 0
        /// probes, fails, count goes to 1 and it sleeps, then the bottom increment makes 2. Pass 2
        /// probes, fails and goes to 3, then 4. The loop exits after two probes and two sleeps, and
        /// the final log and throw follow.
        /// </summary>
        internal static void ExecuteDelegateVoid<P1, P2>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P1, P2> delegateMethod, P1 param1, P2 param2)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {

                        if (count == 0)
                        {
                            delegateMethod(param1, param2);
                        }
                        else
                        {
                            // The array order must match the target method's parameter order,
                            // since reflection binds positionally.
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2 });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P1, P2>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Four-argument variant. Trace with a maximum of 2 and communication errors on every call:
        /// pass 0 calls directly and fails, so the handler logs the long first message, marks the
        /// session dead, fires the event and sleeps, and count becomes 1. Pass 1 probes; if the
        /// probe succeeds it retries by reflection, fails, logs retry #1 and sleeps. At count 2 the
        /// next failure makes the handler throw.
        /// </summary>
        internal static void ExecuteDelegateVoid<P1, P2, P3, P4>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P1, P2, P3, P4> delegateMethod, P1 param1, P2 param2, P3 param3, P4 param4)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            delegateMethod(param1, param2, param3, param4);
                        }
                        else
                        {
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3, param4 });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P1, P2, P3, P4>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Five-argument variant. A FaultException&lt;SiplaceProInterfaceFault&gt; raised by the
        /// service is not retried: already on pass 0 the handler converts it into a
        /// SiplaceProInterfaceException carrying the fault's Detail.
        /// </summary>
        internal static void ExecuteDelegateVoid<P1, P2, P3, P4, P5>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P1, P2, P3, P4, P5> delegateMethod, P1 param1, P2 param2, P3 param3, P4 param4, P5 param5)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            delegateMethod(param1, param2, param3, param4, param5);
                        }
                        else
                        {
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3, param4, param5 });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P1, P2, P3, P4, P5>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Ten-argument variant. With a maximum of 0 there is one pass. A failed call then throws
        /// from the handler at once because 0 &gt;= 0, while a failed probe raises count to 1, then
        /// 2, and the loop ends in the final throw without any call.
        /// </summary>
        internal static void ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10> delegateMethod, P1 param1, P2 param2, P3 param3, P4 param4, P5 param5, P6 param6, P7 param7, P8 param8, P9 param9, P10 param10)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            delegateMethod(param1, param2, param3, param4, param5, param6, param7, param8, param9, param10);
                        }
                        else
                        {
                            // With ten arguments the array is built fresh on each reflective
                            // retry, holding the values captured when this helper was called.
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3, param4, param5, param6, param7, param8, param9, param10 });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Fourteen-argument variant. If MaxNumberOfRetryAttempts is negative the loop body never
        /// runs, and the method logs and throws without calling the service or probing it.
        /// </summary>
        internal static void ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14> delegateMethod, P1 param1, P2 param2, P3 param3, P4 param4, P5 param5, P6 param6, P7 param7, P8 param8, P9 param9, P10 param10, P11 param11, P12 param12, P13 param13, P14 param14)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            delegateMethod(param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12, param13, param14);
                        }
                        else
                        {
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12, param13, param14 });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Fifteen-argument variant. The liveness probe sits inside the try, so an exception raised
        /// while probing is classified and counted by the handler exactly like a failed service
        /// call.
        /// </summary>
        internal static void ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15> delegateMethod, P1 param1, P2 param2, P3 param3, P4 param4, P5 param5, P6 param6, P7 param7, P8 param8, P9 param9, P10 param10, P11 param11, P12 param12, P13 param13, P14 param14, P15 param15)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            delegateMethod(param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12, param13, param14, param15);
                        }
                        else
                        {
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12, param13, param14, param15 });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Sixteen-argument variant, the widest one here. The handler's log lines name the failing
        /// call as the proxy's runtime type name plus the delegate's method name.
        /// </summary>
        internal static void ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15, P16>(IProxy iproxy, Session session, ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15, P16> delegateMethod, P1 param1, P2 param2, P3 param3, P4 param4, P5 param5, P6 param6, P7 param7, P8 param8, P9 param9, P10 param10, P11 param11, P12 param12, P13 param13, P14 param14, P15 param15, P16 param16)
        {
            session.CheckDisposed();

            int count = 0;
            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            delegateMethod(param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12, param13, param14, param15, param16);
                        }
                        else
                        {
                            // Sixteen boxed values go through one reflective Invoke; a count or
                            // order mismatch with the target signature surfaces as a reflection
                            // exception handled by the catch below.
                            delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12, param13, param14, param15, param16 });
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15, P16>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Variant returning R with one input and one out argument. The out value comes back either
        /// through the direct delegate call or, on retries, from the argument array that reflection
        /// writes to.
        /// </summary>
        internal static R ExecuteDelegate<R, P1, OP2>(IProxy iproxy, Session session, ReliableMethodDelegateOut<R, P1, OP2> delegateMethod, P1 param1, out OP2 param2)
        {
            session.CheckDisposed();
            // The out parameter must be definitely assigned before it can be read into the
            // argument array below, so it starts as the default for OP2.
            param2 = default(OP2);
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            return delegateMethod(param1, out param2);
                        }
                        // The second slot only reserves room for the out argument; its default
                        // value is not an input.
                        object[] parameters = new object[] { param1, param2 };
                        R result = (R)delegateMethod.Method.Invoke(iproxy.GetProxy(), parameters);
                        // MethodInfo.Invoke stores out values back into the array it was given, so
                        // the result is copied from slot 1 into the caller's out parameter.
                        param2 = (OP2)parameters[1];
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegate<R, P1, OP2>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// One-argument call returning R, retried the same way as the void variants.
        /// </summary>
        internal static R ExecuteDelegate<R, P>(IProxy iproxy, Session session, ReliableMethodDelegate<R, P> delegateMethod, P param)
        {
            session.CheckDisposed();

            int count = 0;
            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            return delegateMethod(param);
                        }
                        // Invoke returns object, so the cast unboxes value-type results and
                        // down-casts reference results to R.
                        return (R)delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param });
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegate<R, P>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Parameterless call returning R. A successful reflective retry returns the value produced
        /// by the proxy obtained on that pass.
        /// </summary>
        internal static R ExecuteDelegate<R>(IProxy iproxy, Session session, ReliableMethodDelegate<R> delegateMethod)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            return delegateMethod();
                        }
                        // An empty array matches a parameterless target method.
                        return (R)delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[0]);
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }

                count++;
            }
                Logger.DoLog("ExecuteDelegate<R>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
                throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
            }

        /// <summary>
        /// Two-argument call returning R. Trace with a maximum of 1: a communication failure on
        /// pass 0 sleeps once, and pass 1 either succeeds by reflection or the handler throws
        /// because 1 &gt;= 1.
        /// </summary>
        internal static R ExecuteDelegate<R, P1, P2>(IProxy iproxy, Session session, ReliableMethodDelegate<R, P1, P2> delegateMethod, P1 param1, P2 param2)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            return delegateMethod(param1, param2);
                        }
                        return (R)delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2 });
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegate<R, P1, P2>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Three-argument call returning R. Only a CommunicationException or SocketException (after
        /// unwrapping) leads to another pass; for example, an ArgumentException from the call ends
        /// the method on its first occurrence.
        /// </summary>
        internal static R ExecuteDelegate<R, P1, P2, P3>(IProxy iproxy, Session session, ReliableMethodDelegate<R, P1, P2, P3> delegateMethod, P1 param1, P2 param2, P3 param3)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            return delegateMethod(param1, param2, param3);
                        }
                        return (R)delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3 });
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegate<R, P1, P2, P3>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }

        /// <summary>
        /// Four-argument call returning R. Each retry repeats the whole pass: liveness check,
        /// optional probe, reflective call.
        /// </summary>
        internal static R ExecuteDelegate<R, P1, P2, P3, P4>(IProxy iproxy, Session session, ReliableMethodDelegate<R, P1, P2, P3, P4> delegateMethod, P1 param1, P2 param2, P3 param3, P4 param4)
        {
            session.CheckDisposed();
            int count = 0;

            while (count <= session.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!session.IsServiceAlive)
                    {
                        ForceCheckAlive(session, ref count);
                    }
                    if (session.IsServiceAlive)
                    {
                        if (count == 0)
                        {
                            return delegateMethod(param1, param2, param3, param4);
                        }
                        return (R)delegateMethod.Method.Invoke(iproxy.GetProxy(), new object[] { param1, param2, param3, param4 });
                    }
                }
                catch (Exception ex)
                {
                    HandleCommunicationError(count, ex, delegateMethod.Method.Name, iproxy.GetProxy().GetType().Name, session);
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegate<R, P1, P2, P3, P4>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.");
        }
        #endregion

        #region ExecuteInitializingDelegate(s)

        /// <summary>
        /// Variant used while a channel is being set up. It performs no disposal check and no
        /// IsServiceAlive probe; instead it opens the proxy channel when still Created. Trace with
        /// a maximum of 2 and Open failing every time: passes 0, 1 and 2 each log, sleep and
        /// continue, so there are three opens and three sleeps, and the final exception carries the
        /// last Open failure as its inner exception.
        /// </summary>
        internal static void ExecuteInitializingDelegateVoid(IProxy iproxy, ReliableMethodDelegate delegateMethod, Session session)
        {
            // Keeps the most recent failure so the final exception can carry it as its inner
            // exception.
            Exception exceptionResult = null;
            int count = 0;
            while (count <= session.MaxNumberOfRetryAttempts)
            {
   

                // The proxy is fetched again on every pass. If it is not an IClientChannel, the
                // pass does nothing except advance count, with no sleep, so repeated misses use up
                // the budget immediately and the final exception has no inner exception.
                IClientChannel proxy = iproxy.GetProxy() as IClientChannel;
                if (proxy != null)
                {
                    try
                    {
                        // Only a channel in the Created state is opened here; a channel in any
                        // other state is called as it is, and a failure of that call goes to the
                        // communication handler.
                        if (proxy.State == CommunicationState.Created)
                        {
                            try
                            {
                                proxy.Open();
                            }
                            catch (Exception exOpen)
                            {
                                // HandleOpenError contains no throw of its own and ignores the
                                // limit, so Open failures are never cut short and the loop bound
                                // alone ends them.
                                HandleOpenError(count, exOpen, delegateMethod.Method.Name, proxy.GetType().Name, session);
                                exceptionResult = exOpen;
                                count++;
                                // The continue skips the increment at the bottom, so a failed Open
                                // advances count only once.
                                continue;
                            }
                        }
                        if (count == 0)
                        {
                            delegateMethod();
                        }
                        else
                        {
                            // On retries the method is invoked on the channel fetched in this
                            // pass.
                            delegateMethod.Method.Invoke(proxy, new object[0]);
                        }
                        return;
                    }
                    catch (Exception ex2)
                    {
                        // The handler may throw (for faults, non-communication errors, or once
                        // count has reached the maximum); the exception is recorded only when it
                        // returns.
                        HandleCommunicationError(count, ex2, delegateMethod.Method.Name, proxy.GetType().Name, session);
                        exceptionResult = ex2;
                    }
                }
                count++;
            }
            Logger.DoLog("ExecuteInitializingDelegateVoid: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            // Reached after Open failures or channel misses exhaust the passes, because
            // communication failures at the limit already throw from the handler.
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.", exceptionResult);
        }

        /// <summary>
        /// One-argument initializing variant; note that the session comes last here, unlike in the
        /// ExecuteDelegate overloads. Trace with a maximum of 1: Open succeeds on pass 0 but the
        /// call fails with a communication error, so the handler sleeps. On pass 1 the channel from
        /// GetProxy is opened only if it is in Created state, then called by reflection, and a
        /// second communication failure throws from the handler.
        /// </summary>
        internal static void ExecuteInitializingDelegateVoid<P>(IProxy iproxy, ReliableMethodDelegateVoid<P> delegateMethod, P param
            , Session session)
        {
            Exception exceptionResult = null;
            int count = 0;
            while (count <= session.MaxNumberOfRetryAttempts)
            {
                

                IClientChannel proxy = iproxy.GetProxy() as IClientChannel;
                if (proxy != null)
                {
                    try
                    {
                        if (proxy.State == CommunicationState.Created)
                        {
                            try
                            {
                                proxy.Open();
                            }
                            catch (Exception exOpen)
                            {
                                HandleOpenError(count, exOpen, delegateMethod.Method.Name, proxy.GetType().Name, session);
                                exceptionResult = exOpen;
                                count++;
                                continue;
                            }
                        }
                        if (count == 0)
                        {
                            delegateMethod(param);
                        }
                        else
                        {
                            // The argument is boxed for reflection on the channel object itself.
                            delegateMethod.Method.Invoke(proxy, new object[] { param });
                        }
                        return;
                    }
                    catch (Exception ex2)
                    {
                        HandleCommunicationError(count, ex2, delegateMethod.Method.Name, proxy.GetType().Name, session);
                        exceptionResult = ex2;
                    }
                }
                count++;
            }
            Logger.DoLog("ExecuteInitializingDelegateVoid<P>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.", exceptionResult);
        }

        /// <summary>
        /// Two-argument initializing variant with the same Open handling, counting and final
        /// exception as the ones above.
        /// </summary>
        internal static void ExecuteInitializingDelegateVoid<P1, P2>(IProxy iproxy, ReliableMethodDelegateVoid<P1, P2> delegateMethod, P1 param1, P2 param2
            , Session session)
        {
            Exception exceptionResult = null;
            int count = 0;
            while (count <= session.MaxNumberOfRetryAttempts)
            {
                

                IClientChannel proxy = iproxy.GetProxy() as IClientChannel;
                if (proxy != null)
                {
                    try
                    {
                        if (proxy.State == CommunicationState.Created)
                        {
                            try
                            {
                                proxy.Open();
                            }
                            catch (Exception exOpen)
                            {
                                HandleOpenError(count, exOpen, delegateMethod.Method.Name, proxy.GetType().Name, session);
                                exceptionResult = exOpen;
                                count++;
                                continue;
                            }
                        }
                        if (count == 0)
                        {
                            delegateMethod(param1, param2);
                        }
                        else
                        {
                            // Both arguments are passed positionally to the method invoked on the
                            // channel.
                            delegateMethod.Method.Invoke(proxy, new object[] { param1, param2 });
                        }
                        return;
                    }
                    catch (Exception ex2)
                    {
                        HandleCommunicationError(count, ex2, delegateMethod.Method.Name, proxy.GetType().Name, session);
                        exceptionResult = ex2;
                    }
                }
                count++;
            }
            Logger.DoLog("ExecuteInitializingDelegateVoid<P1, P2>: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.", exceptionResult);
        }

        /// <summary>
        /// Calls the delegate exactly once, with no retries, no session and no error handling, so
        /// any exception reaches the caller unchanged.
        /// </summary>
        internal static R ExecuteReinitialize<R>(IProxy iproxy, ReliableMethodDelegate<R> delegateMethod)
        {
            return delegateMethod();
        }

        /// <summary>
        /// Initializing variant that returns R. The value comes from the direct call on pass 0, or
        /// from the reflective call on the channel in later passes.
        /// </summary>
        internal static R ExecuteInitializingDelegate<R>(IProxy iproxy, ReliableMethodDelegate<R> delegateMethod, Session session)
        {
            Exception exceptionResult = null;
            int count = 0;
            while (count <= session.MaxNumberOfRetryAttempts)
            {


                IClientChannel proxy = iproxy.GetProxy() as IClientChannel;
                if (proxy != null)
                {
                    try
                    {
                        if (proxy.State == CommunicationState.Created)
                        {
                            try
                            {
                                proxy.Open();
                            }
                            catch (Exception exOpen)
                            {
                                HandleOpenError(count, exOpen, delegateMethod.Method.Name, proxy.GetType().Name, session);
                                exceptionResult = exOpen;
                                count++;
                                continue;
                            }
                        }
                        if (count == 0)
                        {
                            return delegateMethod();
                        }
                        // The cast converts Invoke's object result back to R; an exception thrown
                        // inside Invoke is caught below.
                        return (R)delegateMethod.Method.Invoke(proxy, new object[0]);
                    }
                    catch (Exception ex2)
                    {
                        HandleCommunicationError(count, ex2, delegateMethod.Method.Name, proxy.GetType().Name, session);
                        exceptionResult = ex2;
                    }
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.", exceptionResult);
        }

        /// <summary>
        /// One-argument initializing variant returning R, combining the Open step with a returned
        /// result.
        /// </summary>
        internal static R ExecuteInitializingDelegate<R, P>(IProxy iproxy, ReliableMethodDelegate<R, P> delegateMethod, P param, Session session)
        {
            Exception exceptionResult = null;
            int count = 0;
            while (count <= session.MaxNumberOfRetryAttempts)
            {
                


                IClientChannel proxy = iproxy.GetProxy() as IClientChannel;
                if (proxy != null)
                {
                    try
                    {
                        if (proxy.State == CommunicationState.Created)
                        {
                            try
                            {
                                proxy.Open();
                            }
                            catch (Exception exOpen)
                            {
                                HandleOpenError(count, exOpen, delegateMethod.Method.Name, proxy.GetType().Name, session);
                                exceptionResult = exOpen;
                                count++;
                                continue;
                            }
                        }
                        if (count == 0)
                        {
                            return delegateMethod(param);
                        }
                        // The argument is boxed into a new array on every reflective retry.
                        return (R)delegateMethod.Method.Invoke(proxy, new object[] { param });
                    }
                    catch (Exception ex2)
                    {
                        HandleCommunicationError(count, ex2, delegateMethod.Method.Name, proxy.GetType().Name, session);
                        exceptionResult = ex2;
                    }
                }
                count++;
            }
            Logger.DoLog("ExecuteDelegateVoid: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
            throw new Exception(delegateMethod.Method + ": Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service.", exceptionResult);
        }
        #endregion

        #region HandleCommunicationError(s)

        /// <summary>
        /// Based on the exception type, retries will try to occur until count reaches
        /// <code>MaxNumberOfRetryAttempts</code>. After which time or immediately if not a communication exception,
        /// an exception is thrown.
        /// </summary>
        internal static void HandleCommunicationError(ref int count, Exception ce, Session session)
        {
            // FaultException derives from CommunicationException, so it is tested first to keep
            // faults sent by the service out of the retry path. An EndpointNotFoundException or a
            // SocketException passes through to the retry handling, while an ArgumentException is
            // rethrown here.
            if ((ce is FaultException) || !((ce is CommunicationException) || (ce is SocketException)))
            {
                // A typed service fault is converted into SiplaceProInterfaceException, carrying
                // the fault Detail and the original exception.
                var foe = ce as FaultException<SiplaceProInterfaceFault>;
                if (foe != null)
                {
                    var fe = foe;
                    Logger.DoLog(Logger.LogLevel.FatalIntegrationError, "Re-throwing SiplaceProInterfaceFault: {0}", foe);
                    throw new SiplaceProInterfaceException(fe.Detail, ce);
                }
                Logger.DoLog(Logger.LogLevel.FatalIntegrationError, "Throwing exception: {0}", ce);
                //general exception thrown by the WCF service -> not a technical communication error -> rethrow
                throw ce; 
            }

            // The first failure gets the long message with the retry settings, and later failures
            // get a short message with the retry number.
            if (count == 0)
            {

                Logger.DoLog(Logger.LogLevel.Error, "HandleCommunicationError: There was a communication error with the service on computer '{0}'. " +
                    "Please verify that the SIPLACE Pro SPI Adapter service is running. The proxy will retry the call as configured in the Session(MaxNumberOfRetryAttempts: {1} , RetryFrequency: {2} .  " +
                    "When all retries have failed an error will be thrown. Exception Details: {3}",
                    session.AdapterHostName, session.MaxNumberOfRetryAttempts, session.RetryFrequency, ce);
            }
            else
            {
                Logger.DoLog(Logger.LogLevel.Error, "HandleCommunicationError: There was a communication error with the service on computer '{0}'. Please verify that " +
                    "the SIPLACE Pro SPI Adapter service is running. This is retry #{1}. Exception Details: {2}",
                    session.AdapterHostName, count, ce);
            }
            // Asks SessionManager to remove the channels for this endpoint before the next
            // attempt; this is done on every communication failure, not only the first.
            SessionManager.RemoveEndpointChannels(session.EndpointAddress, null);
            // The flag test means the unreachable event fires only on the change from alive to
            // dead; further failures while already dead raise no further event.
            if (session.IsServiceAlive)
            {
                session.IsServiceAlive = false;
                session.FireServiceUnreachableEvent(ce.ToString());
            }
   

            // If count is equal or greater to retry attempts, go ahead and throw the exception up. Number of retries has been exceeded.
            if (count >= session.MaxNumberOfRetryAttempts)
            {
                Logger.DoLog("HandleCommunicationError: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
                throw new Exception("Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service: " + ce);
            }

            // Unlike the by-value overload, this one advances the caller's counter itself. For
            // example, with a maximum of 3 a failure at count 2 moves it to 3 and sleeps, and the
            // next failure throws.
            count++;
            // Thread.Sleep takes milliseconds, so RetryFrequencyInt sets the pause between
            // attempts in ms.
            Thread.Sleep(session.RetryFrequencyInt);
        }

        /// <summary>
        /// Logs the dead state, runs the Session's own probe and, on failure, advances the caller's
        /// count and waits; on success count is left unchanged so the caller goes on at its current
        /// attempt.
        /// </summary>
        internal static void ForceCheckAlive(Session session, ref int count)
        {
            if (count == 0)
            {
                // Only the first occurrence captures a stack trace; the empty catch makes a
                // capture failure fall back to the placeholder text instead of stopping the log.
                string stackTrace = "Unknown stack trace";
                try
                {
                    var st = new System.Diagnostics.StackTrace(true);
                    stackTrace = st.ToString();
                }
                catch
                {
                }

                Logger.DoLog(Logger.LogLevel.Error, 
                             "SessionInstance.IsServiceAlive is false, now we will try to re-establish connection (Session.ForceCheckAlive).  Please verify that the SIPLACE Pro SPI Adapter service is running.  The proxy will retry the call as configured: MaxNumberOfRetryAttempts: {0}, RetryFrequency: {1}. When all retries have failed an error will be thrown. Stack trace:\n{2}",
                             session.MaxNumberOfRetryAttempts, session.RetryFrequency, stackTrace);
            }
            else
            {
                Logger.DoLog("SessionInstance.IsServiceAlive is false, now we will try to re-establish connection (Session.ForceCheckAlive)." +
                             "  Please verify that the SIPLACE Pro SPI Adapter service is running." +
                             "  This is retry #" + count + ".", Logger.LogLevel.Error);
            }

            // Callers decide what to do by reading session.IsServiceAlive again after this
            // returns; only the local result decides whether to count and wait.
            bool bIsAlive = session.ForceCheckAlive(false, true);
            if (!bIsAlive)
            {
                // Together with the caller's own increment, a failed probe advances count by two
                // for that pass.
                count++;
                Thread.Sleep(session.RetryFrequencyInt);
            }
        }

        /// <summary>
        /// Counterpart used by the retry loops: count is by value and is not changed here, so
        /// callers increment it. The method rethrows non-retryable errors, throws when count has
        /// reached the maximum, and otherwise sleeps before returning.
        /// </summary>
        internal static void HandleCommunicationError(int count, Exception ex, string strMethodName, string strInterfaceName, Session session)
        {
            Exception innerEx = ex;
            // Reflective retries deliver the real failure as the InnerException of a
            // TargetInvocationException; without an inner exception the wrapper itself is
            // rethrown.
            if (innerEx is System.Reflection.TargetInvocationException)
            {
                innerEx = ex.InnerException;
                if (innerEx == null)
                    throw ex;
            }

            // Classifies the unwrapped exception with the same rule as the ref overload, so a
            // fault thrown during a reflective retry is treated like one from a direct call.
            if ((innerEx is FaultException) || !((innerEx is CommunicationException) || (innerEx is SocketException)))
            {
                var foe = innerEx as FaultException<SiplaceProInterfaceFault>;
                if (foe != null)
                {
                    var fe = foe;
                    Logger.DoLog(Logger.LogLevel.FatalIntegrationError, "Re-throwing SiplaceProInterfaceFault: {0}", foe);
                    throw new SiplaceProInterfaceException(fe.Detail, innerEx);
                }
                Logger.DoLog(Logger.LogLevel.FatalIntegrationError, "Throwing exception: {0}", innerEx);
                //general exception thrown by the WCF service -> not a technical communication error -> rethrow
                throw innerEx;
            }

            // A stack trace is taken for the first failure only; the empty catch keeps logging
            // going if capturing it fails.
            if (count == 0)
            {
                string stackTrace = "Unknown stack trace";
                try
                {
                    var st = new System.Diagnostics.StackTrace(true);
                    stackTrace = st.ToString();
                }
                catch
                {
                }

                Logger.DoLog(Logger.LogLevel.Error, "HandleCommunicationError: {1}.{0}: There was a communication error with the service on computer '{2}'. " +
                             "Please verify that the SIPLACE Pro SPI Adapter service is running. The proxy will retry the call as configured: MaxNumberOfRetryAttempts: {3}, RetryFrequency: {4}. " +
                             "When all retries have failed an error will be thrown.\nCall stack: {5}\nException Details: {6}",
                             strMethodName, strInterfaceName, session.AdapterHostName, session.MaxNumberOfRetryAttempts, session.RetryFrequency, stackTrace, innerEx);
            }
            else
            {
                Logger.DoLog(Logger.LogLevel.Error, "HandleCommunicationError: {1}.{0}: There was a communication error with the service on computer '{2}'. Please verify that " +
                             "the SIPLACE Pro SPI Adapter service is running. This is retry #{3}.\nException Details: {4}",
                             strMethodName, strInterfaceName, session.AdapterHostName, count, innerEx);
            }

            // Channel removal, the alive flag change and the event happen before the limit check,
            // so even the final failing attempt leaves the session marked dead.
            SessionManager.RemoveEndpointChannels(session.EndpointAddress, null);
            if (session.IsServiceAlive)
            {
                session.IsServiceAlive = false;
                // The event text comes from the original exception, so after a reflective call it
                // includes the TargetInvocationException wrapper as well as the inner failure.
                session.FireServiceUnreachableEvent(ex.ToString());
            }

            // With a maximum of 2, failures at count 0 and 1 sleep and return, and a failure at
            // count 2 throws here with the unwrapped exception as inner.
            if (count >= session.MaxNumberOfRetryAttempts)
            {
                Logger.DoLog("HandleCommunicationError: All attempts to reconnect to the service have failed.  Please check the SIPLACE Pro SPI Adapter service status.", Logger.LogLevel.FatalIntegrationError);
                throw new Exception("Number of retries (" + session.MaxNumberOfRetryAttempts + ") exceeded to reconnect to the SIPLACE Pro Service. ", innerEx);
            }

            // The pause happens only on the retry path, after the limit check has passed.
            Thread.Sleep(session.RetryFrequencyInt);
        }

        /// <summary>
        /// Handles a failed channel Open: it logs, removes the endpoint's channels, marks the
        /// session dead and sleeps. It does not classify the exception, does not check the limit
        /// and contains no throw of its own, leaving counting and giving up to the initializing
        /// loop.
        /// </summary>
        internal static void HandleOpenError(int count, Exception ex, string strMethodName, string strInterfaceName, Session session)
        {
            Exception innerEx = ex;
            // The first failure gets the full message with the retry settings and the call stack,
            // and later ones get the retry number only.
            if (count == 0)
            {
                string stackTrace = "Unknown stack trace";
                try
                {
                    var st = new System.Diagnostics.StackTrace(true);
                    stackTrace = st.ToString();
                }
                catch
                {
                }


                Logger.DoLog(Logger.LogLevel.Error, "HandleOpenError: {1}.{0}: There was a communication error with the service on computer '{2}'. " +
                             "Please verify that the SIPLACE Pro SPI Adapter service is running. The proxy will retry the call as configured: MaxNumberOfRetryAttempts: {3}, RetryFrequency: {4}. " +
                             "When all retries have failed an error will be thrown.\nCall stack: {5}\nException Details: {6}",
                             strMethodName, strInterfaceName, session.AdapterHostName, session.MaxNumberOfRetryAttempts, session.RetryFrequency, stackTrace, innerEx);
            }
            else
            {
                Logger.DoLog(Logger.LogLevel.Error, "HandleOpenError: {1}.{0}: There was a communication error with the service on computer '{2}'. Please verify that " +
                             "the SIPLACE Pro SPI Adapter service is running. This is retry #{3}.\nException Details: {4}",
                             strMethodName, strInterfaceName, session.AdapterHostName, count, innerEx);
            }

            // Removing the endpoint's channels here lets the next pass call GetProxy without
            // reusing the channel whose Open just failed.
            SessionManager.RemoveEndpointChannels(session.EndpointAddress, null);
            if (session.IsServiceAlive)
            {
                session.IsServiceAlive = false;
                session.FireServiceUnreachableEvent(ex.ToString());
            }

            // Every Open failure waits the full RetryFrequencyInt, including the last one before
            // the caller's loop ends.
            Thread.Sleep(session.RetryFrequencyInt);
        }
        #endregion

        #endregion
    }
}
