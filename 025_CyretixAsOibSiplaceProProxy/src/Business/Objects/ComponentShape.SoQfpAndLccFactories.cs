/*
 * Creates new ComponentShape server objects of several shape kinds by calling the matching
 * operation on a remote IComponentShape service channel and wrapping the data object it returns.
 * Each kind has two entry points: an obsolete one that uses Session.CurrentSession and one that
 * takes an explicit session; apart from that the bodies match. Every call runs inside a
 * TransactionScope bound to the session and retries the remote call up to the session's retry
 * limit. The retries share the session's IsServiceAlive and IsInitializing flags with the channel
 * helpers, and the result then goes to a per-kind business rule check. Any exception that escapes
 * is logged at error level and rethrown.
 */
using System;
using System.ServiceModel;
using FactoryDataProxy = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using FactoryServiceProxy = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using System.Net.Sockets;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	    public sealed partial class ComponentShape
        : ServerObjectBase, IRestrictionObjectBase
    {

       /// <summary>
       /// Parameterless overload bound to whatever Session.CurrentSession holds at call time. Once
       /// the session is read it behaves exactly like CreateSO2(Session) below, so the two bodies
       /// must be changed together.
       /// </summary>
       [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateSO2( Session session)' if you are connecting to more than one adapter.")]        
       public static ComponentShape CreateSO2()
        {
            // Read before the try block, so an exception thrown while getting the current session
            // propagates without the error log entry that the catch below writes.
            Session session = Session.CurrentSession;
            try
            {
                // Stays null unless a remote call returns an object, so failure paths that do not
                // throw still reach the rule check, with null.
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                // The scope covers both the remote call and the wrapping step. If an exception
                // leaves this block, the scope is disposed without Commit having been called.
                using (TransactionScope scope = new TransactionScope( session ))
                {
                    // The counter is passed by reference to both helpers, so they can move it and
                    // change how many passes remain. Example with a limit of 3 and helpers that
                    // leave the counter alone: pass 0 throws CommunicationException, pass 1 throws
                    // SocketException, pass 2 succeeds and breaks. If all three throw, the loop
                    // ends with the counter at 3 and factoryObject still null. A limit of 0 or
                    // less skips the loop entirely.
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            // The remote call is attempted only when the session reports the
                            // service alive or is still initializing. Otherwise this pass is spent
                            // on the alive check, and the next pass reads both flags again.
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                // Looks up the channel for the IComponentShape contract on the
                                // session and calls its CreateSO2 operation. Exceptions of the two
                                // caught types, from either the lookup or the call, land in the
                                // catch blocks below.
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateSO2();

                                // Sets the shared session flag, so later calls through this
                                // session, from any method here, skip the alive check while the
                                // flag stays true.
                                session.IsServiceAlive = true;
                                // A null result from the service also counts as success here, so
                                // no further attempts are made and the method goes on with null.
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            // Only communication and socket failures are retried. Any other
                            // exception type leaves the loop at once, skips Commit and reaches the
                            // outer catch.
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            // Socket failures use the same handler and the same counter, so mixed
                            // failure types count against one retry limit together.
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    // Wrapping is skipped when no pass produced an object, which leaves
                    // returnObject null.
                    if ( factoryObject != null )
                    {
                        // The session and the data object returned by the service go to the
                        // helper, and its result is the proxy object this method hands on.
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    // Reached whenever no exception escaped the loop, including the case where
                    // every attempt failed and nothing was created.
                    scope.Commit();
                }

                // Runs after the scope has been disposed, so it is outside the transaction. Its
                // return value replaces returnObject, so it sees null when nothing was created and
                // decides what the caller receives.
                returnObject = OnCreateSO2BusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                // The message names CreateSO2() for both overloads, so a log entry does not show
                // which overload failed.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateSO2(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                // A bare throw rethrows the original exception with its stack trace, so callers
                // see the failure raised by the loop, the helpers or the rule check.
                throw;
            }
        }

        /// <summary>
        /// Same steps as the parameterless CreateSO2, but on the session passed in, so the caller
        /// chooses whose channel, retry limit and flags are used. The session is used without a
        /// null check: a null argument leads to an exception inside the try, which is logged and
        /// rethrown.
        /// </summary>
        public static ComponentShape CreateSO2(Session session)
        {
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    // The retry limit comes from the given session, so different sessions can
                    // allow different numbers of attempts.
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                // The channel is looked up on the passed session, which ties this
                                // call to that session's connection rather than the current one.
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateSO2();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                // Same rule check as the parameterless CreateSO2, so both overloads give callers
                // identical results for identical service replies.
                returnObject = OnCreateSO2BusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                // Logs under the same message as the parameterless overload.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateSO2(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

       /// <summary>
       /// Obsolete SO2J overload. Apart from the service operation and the rule check it calls, it
       /// matches CreateSO2().
       /// </summary>
       [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateSO2J( Session session)' if you are connecting to more than one adapter.")]        
       public static ComponentShape CreateSO2J()
        {
            // As in the other parameterless overloads, the session is captured once and used for
            // every pass, so a change to Session.CurrentSession during the retries does not affect
            // this call.
            Session session = Session.CurrentSession;
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                // Only this call and the rule check below differ from the SO2
                                // methods. The retry and transaction handling around it must stay
                                // in step with them.
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateSO2J();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                // SO2J has its own rule check, separate from the SO2 one, applied to the wrapped
                // object or to null.
                returnObject = OnCreateSO2JBusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateSO2J(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

        /// <summary>
        /// Explicit-session SO2J overload. Exceptions from the rule check are also logged and
        /// rethrown, because the check sits inside the outer try but outside the transaction scope.
        /// </summary>
        public static ComponentShape CreateSO2J(Session session)
        {
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            // If the session stays neither alive nor initializing for every pass,
                            // all passes go to the alive check, no remote call happens, and null
                            // reaches the rule check.
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateSO2J();

                                session.IsServiceAlive = true;
                                // Break leaves only the for loop. The null test, Commit and
                                // disposal of the scope still follow.
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                returnObject = OnCreateSO2JBusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateSO2J(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

       /// <summary>
       /// Obsolete QFP overload, following the same flow as CreateSO2() but with the QFP service
       /// operation and rule check.
       /// </summary>
       [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateQFP( Session session)' if you are connecting to more than one adapter.")]        
       public static ComponentShape CreateQFP()
        {
            Session session = Session.CurrentSession;
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                // The channel is fetched from the session again on each pass that
                                // reaches here, rather than being held across passes.
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateQFP();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    // Commit is called once per method call, after the loop, not once per attempt.
                    scope.Commit();
                }

                returnObject = OnCreateQFPBusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateQFP(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

        /// <summary>
        /// Explicit-session QFP overload. The caller's session supplies the transaction scope, the
        /// retry limit, the flags and the channel.
        /// </summary>
        public static ComponentShape CreateQFP(Session session)
        {
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateQFP();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            // A failed pass leaves factoryObject as it was. The assignment happens
                            // only when the call returns, so it stays null after a failure.
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                // Whatever the QFP rule check returns is passed straight to the caller, null
                // included.
                returnObject = OnCreateQFPBusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateQFP(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

       /// <summary>
       /// Obsolete Lcc2 overload, following the same flow as CreateSO2() with the Lcc2 service
       /// operation and rule check.
       /// </summary>
       [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateLcc2( Session session)' if you are connecting to more than one adapter.")]        
       public static ComponentShape CreateLcc2()
        {
            Session session = Session.CurrentSession;
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                // Only a return from this call sets the alive flag and ends the
                                // retries. An exception of either caught type keeps the loop
                                // going.
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateLcc2();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                // The Lcc2 rule check receives the wrapped object, or null when no pass produced
                // one.
                returnObject = OnCreateLcc2BusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateLcc2(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

        /// <summary>
        /// Explicit-session Lcc2 overload, for callers that hold more than one session.
        /// </summary>
        public static ComponentShape CreateLcc2(Session session)
        {
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateLcc2();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    // Wrapping goes through the same helper and generic arguments as the other
                    // kinds, because every operation here returns the same data type.
                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                returnObject = OnCreateLcc2BusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateLcc2(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

       /// <summary>
       /// Obsolete Plcc4 overload, following the same flow as CreateSO2() with the Plcc4 service
       /// operation and rule check.
       /// </summary>
       [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreatePlcc4( Session session)' if you are connecting to more than one adapter.")]        
       public static ComponentShape CreatePlcc4()
        {
            Session session = Session.CurrentSession;
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                // While the session is initializing, this call is tried even if
                                // the alive flag is false, so startup calls are not held back by
                                // the alive check.
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreatePlcc4();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                // Plcc4 has its own rule check, called after the transaction scope has closed.
                returnObject = OnCreatePlcc4BusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreatePlcc4(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

        /// <summary>
        /// Explicit-session Plcc4 overload. Its retry, commit and logging steps match the other
        /// explicit-session methods.
        /// </summary>
        public static ComponentShape CreatePlcc4(Session session)
        {
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreatePlcc4();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    // Committed even when factoryObject is null, as long as no exception escaped
                    // the loop.
                    scope.Commit();
                }

                returnObject = OnCreatePlcc4BusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreatePlcc4(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

       /// <summary>
       /// Obsolete Lcc4 overload, following the same flow as CreateSO2() with the Lcc4 service
       /// operation and rule check. No explicit-session Lcc4 overload appears in this file.
       /// </summary>
       [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateLcc4( Session session)' if you are connecting to more than one adapter.")]        
       public static ComponentShape CreateLcc4()
        {
            Session session = Session.CurrentSession;
            try
            {
                ComponentShape returnObject = null;
                FactoryDataProxy.ComponentShape factoryObject = null;

                using (TransactionScope scope = new TransactionScope( session ))
                {
                    for ( int retryAttempts = 0; retryAttempts < session.MaxNumberOfRetryAttempts; retryAttempts++ )
                    {
                        try
                        {
                            if ( session.IsServiceAlive == false && session.IsInitializing == false )
                            {
                                ReliableChannelHelper.ForceCheckAlive( session, ref retryAttempts );
                            }
                            else
                            {
                                // After this call returns, the alive flag is set and the loop
                                // ends, even if the service returned null.
                                factoryObject = SessionManager.GetChannel<FactoryServiceProxy.IComponentShape>( "IComponentShape", session ).CreateLcc4();

                                session.IsServiceAlive = true;
                                break;                       //success, so break out of the retry loop
                            }
                        }
                        catch ( CommunicationException communicationException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, communicationException, session );
                        }
                        catch ( SocketException socketException )
                        {
                            ReliableChannelHelper.HandleCommunicationError( ref retryAttempts, socketException, session );
                        }
                    }

                    if ( factoryObject != null )
                    {
                        returnObject = ObjectInstanceHelper.GetOrCreateServer<FactoryDataProxy.ComponentShape, ComponentShape>( session, factoryObject );
                    }

                    scope.Commit();
                }

                // The Lcc4 rule check gets null when every pass failed or the service returned
                // nothing.
                returnObject = OnCreateLcc4BusinessRuleCheck( returnObject );

                return returnObject;
            }
            catch ( System.Exception exception )
            {
                // The message names CreateLcc4(), so failures from this method can be told apart
                // from the other kinds in the log.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog( "ComponentShape.CreateLcc4(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, exception );
                throw;
            }
        }

    }
}
