using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Service;
using Cyretix.As.Oib.Common.Proxy;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.CommonQueries
{
    /// <summary>
    /// The CommonQueries class provides general queries on Siplace Pro data, e.g. boards which use a given component,
    /// component shapes, feeders, setups, placement lists, recipes and lines.
    /// 
    /// Most of the methods return a result object which contains a table where the rows mostly correspond 
    /// to an object (eg. one board) and the columns to related information.
    /// </summary>
    public class CommonQueries
    {
        /// <summary>
        /// The session supplies the retry limit, the alive and initializing flags, identity lookup
        /// by OID and the key for the SessionManager channel lookup. It is assigned once in the
        /// constructor and read through SessionInstance everywhere else, so every query and every
        /// channel lookup of this instance works against the same session and its shared flags.
        /// </summary>
        private readonly Session _session; 

        /// <summary>
        /// Internal, so instances are created only inside this assembly and are handed an existing
        /// Session. A null session is not rejected here; it is only reported later, when
        /// SessionInstance is read.
        /// </summary>
        internal CommonQueries(Session session)
        {
            _session = session;
            // Initialize runs after _session is assigned because GetChannel reads SessionInstance;
            // swapping these two lines would look the channel up with a null session. Initialize
            // catches and logs every exception itself, so the constructor does not throw because
            // of a channel problem.
            Initialize();
        }

        /// <summary>
        /// The single access path to the session for all queries and for GetChannel.
        /// </summary>
        public Session SessionInstance
        {
            get
            {
                // A missing session is only written to the log at Error level; the null is still
                // returned, so the query that reads SessionInstance.MaxNumberOfRetryAttempts next
                // throws NullReferenceException.
                if (_session == null)
                {
                    Logger.DoLog("Session Instance not initialized for CommonQueries.", Logger.LogLevel.Error);
                }
                return _session;
            }
        }

        /// <summary>
        /// Returns the Siplace Pro components together with their alternative component shapes.
        /// </summary>
        public QueryForAllComponentsWithAllAlternativeComponentShapesResult QueryForAllComponentsWithAllAlternativeComponentShapes()
        {
            // Counts attempts against SessionInstance.MaxNumberOfRetryAttempts and starts at 0 on
            // every call, so no retry count carries over between queries. The loop body never
            // increments it itself; it changes only when ForceCheckAlive or
            // HandleCommunicationError update it through the ref parameter. With a limit of 0 the
            // loop never runs and null is returned without touching the service.
            int retries = 0;
            // Stays null unless a call succeeds, so callers must treat null as the outcome of a
            // loop in which every pass ended on the alive check or on a communication error.
            QueryForAllComponentsWithAllAlternativeComponentShapesResult result = null;
            // The limit is read from the session again before every pass, so a change to
            // MaxNumberOfRetryAttempts while the loop runs takes effect at the next check.
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The query is sent when the service is flagged alive or the session is still
                    // initializing. Example: IsServiceAlive false and IsInitializing true sends
                    // the query; both false takes the ForceCheckAlive branch, sends nothing on
                    // this pass and loops again; IsServiceAlive true sends the query whatever
                    // IsInitializing says.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // Runs in place of the query on this pass and builds no result, so the
                        // loop carries on until the helper's effect on retries or on the session's
                        // alive flag lets a later pass reach the call or end the loop.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // The channel is fetched again on every attempt instead of being kept in a
                        // field, so each try uses whatever channel SessionManager returns for this
                        // session at that moment. The raw reply and the session are handed to the
                        // result constructor together.
                        result = new QueryForAllComponentsWithAllAlternativeComponentShapesResult(GetChannel().QueryForAllComponentsWithAllAlternativeComponentShapes(), SessionInstance);
                        // Set only after the result object has been built, so an exception while
                        // wrapping the reply leaves the flag as it was. Other queries on the same
                        // session read this flag, so one success lets them skip the alive check.
                        SessionInstance.IsServiceAlive = true;
                        // Leaving the loop here is the only way a non-null result comes back from
                        // this method.
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    // FaultException derives from CommunicationException in WCF, so service faults
                    // land here as well as transport errors. The helper receives the counter by
                    // reference and decides how the retry state moves before the next pass.
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    // SocketException does not derive from CommunicationException, so without this
                    // clause a raw socket failure would fall through to the general handler below
                    // and end the query with an exception instead of another pass.
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    // Everything else ends the query: System.TimeoutException, which WCF raises on
                    // call timeouts and which is not a CommunicationException, arguments the
                    // service rejects locally, and errors inside the result constructor. The
                    // exception is logged with the query name first.
                    Logger.DoLog("QueryForAllComponentsWithAllAlternativeComponentShapesResult(): Got exception!", Logger.LogLevel.Error, e);
                    // The bare throw keeps the original stack trace for the caller.
                    throw;
                }
            }
            // Null here means the attempts ran out without a successful call.
            return result;
        }

        public List<Identity> QueryAllComponentsHavingBarcode(string barcode)
        {
            // Unlike the other queries this one returns an empty list rather than null when the
            // attempts run out. The list is filled only in the success branch, directly before
            // break, so a retried pass never adds entries twice.
            var result = new List<Identity>();
            int retries = 0;
            // Holds the contract-level identities as the service sends them, before they are
            // mapped to the proxy's own Identity objects.
            List<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity> tempResult;

            // Same loop as the other queries; only the success branch differs, because the reply
            // is a plain list instead of a result object.
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // The barcode string is forwarded as given, with no null or empty check on
                        // this side, and there is no request contract for this query, only the
                        // bare parameter.
                        tempResult = GetChannel().QueryAllComponentsHavingBarcode(barcode);

                        // Marked alive before the mapping step below, so the flag is set even if
                        // the mapping then throws.
                        SessionInstance.IsServiceAlive = true;

                        // Each service identity is replaced by SessionInstance.GetIdentity for its
                        // OID, keeping the service's order; a reply with OIDs 7 and 12 yields the
                        // session's identities for 7 and then 12. A null reply makes Select throw
                        // ArgumentNullException, and that, like any exception from GetIdentity,
                        // goes to the general handler and is rethrown.
                        result.AddRange(tempResult.Select(identity => SessionInstance.GetIdentity(identity.OID)));

                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
                // Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
                // Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryAllComponentsHavingBarcode(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            // Empty both when no component carries the barcode and when every attempt failed; the
            // list alone does not tell these two cases apart.
            return result;
        }

        /// <summary>
        /// Returns the components of a board together with their coplanarity values.
        /// </summary>
        public QueryBoardForComponentsWithCoplanarityResult QueryBoardForComponentsWithCoplanarity(Identity boardIdentity)
        {
            // Runs before the retry loop, so a null or non-Board identity throws ArgumentException
            // straight to the caller, with no log entry and no service traffic.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryBoardForComponentsWithCoplanarityResult result = null;
            // Built once and reused unchanged by every attempt; only its single Identity slot is
            // filled.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // Converted to the service's data contract once, outside the loop, so a retry sends
            // exactly the same request.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // The reply for this one board is wrapped together with the session; the
                        // parameter object is the same on every attempt, so a retried call repeats
                        // the identical request.
                        result = new QueryBoardForComponentsWithCoplanarityResult(GetChannel().QueryBoardForComponentsWithCoplanarity(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryBoardForComponentsWithCoplanarity(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            // Null only when no attempt reached a successful call; a validation failure never gets
            // here because it throws earlier.
            return result;
        }

        /// <summary>        
        /// Returns for one input board the component shapes and quantities of components which are placed on this board. 
        /// </summary>
        /// <param name="boardIdentity">The Identity of the board looked on.</param>
        public QueryBoardForCompWithCompShapeAndQuantityResult QueryBoardForCompWithCompShapeAndQuantity(Identity boardIdentity)
        {
            // Same Board check as the coplanarity query; an identity of another type fails with a
            // message naming both, for example expected 'Board' while the identity type is
            // 'PlacementList'.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryBoardForCompWithCompShapeAndQuantityResult result = null;
            // CommonQueriesInputOneObject carries one identity, and this board is its only
            // content.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Nothing about the board is cached between attempts; each successful pass
                        // builds a fresh result object from the reply of that pass.
                        result = new QueryBoardForCompWithCompShapeAndQuantityResult(GetChannel().QueryBoardForCompWithCompShapeAndQuantity(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    // The log text names this query so the entry can be traced to it; the
                    // exception itself travels on unchanged.
                    Logger.DoLog("QueryBoardForCompWithCompShapeAndQuantity(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns for the input component all Siplace Pro boards which are using this component. 
        /// </summary>
        public QueryBoardsForComponentResult QueryBoardsForComponent(Identity componentIdentity)
        {
            // Requires a Component identity; a board or component shape identity is rejected here
            // before the request is built, even though it would fit the same contract shape.
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryBoardsForComponentResult result = null;
            // The same single-identity contract as the board queries; only the ObjectServerType
            // checked above differs.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            param.Identity = componentIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Asks the service for the boards using this component and wraps the reply
                        // with the session; a second pass happens only after a communication error
                        // or an alive check.
                        result = new QueryBoardsForComponentResult(GetChannel().QueryBoardsForComponent(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    // Exceptions that are not communication errors stop the loop at once, so no
                    // further attempt is made even when retries are left.
                    Logger.DoLog("QueryBoardsForComponent(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the cameras for the input component shape. 
        /// </summary>
        public QueryCamerasForComponentShapeResult QueryCamerasForComponentShape(Identity componentShapeIdentity)
        {
            // Accepts only a ComponentShape identity; a Component identity is rejected here with
            // ArgumentException.
            CheckIdentityForObjectType(componentShapeIdentity, ObjectServerType.ComponentShape);

            int retries = 0;
            QueryCamerasForComponentShapeResult result = null;
            // Holds the shape identity as the only entry of the request.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            param.Identity = componentShapeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // The shape's cameras come back in the raw reply that the result
                        // constructor receives together with the session.
                        result = new QueryCamerasForComponentShapeResult(GetChannel().QueryCamerasForComponentShape(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryCamerasForComponentShape(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            // Null after all attempts failed; a shape without cameras still yields a result
            // object, because any successful reply is wrapped.
            return result;
        }

        /// <summary>
        /// Returns for the input component shape all Siplace Pro components which are using this component shape. 
        /// </summary>
        public QueryComponentsForComponentShapeResult QueryComponentsForComponentShape(Identity componentShapeIdentity)
        {
            // Also a ComponentShape check, the reverse direction of the component-to-shape
            // queries; a Component identity is rejected.
            CheckIdentityForObjectType(componentShapeIdentity, ObjectServerType.ComponentShape);

            int retries = 0;
            QueryComponentsForComponentShapeResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // Converted once before the loop so that every retry sends the same contract.
            param.Identity = componentShapeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Looks up the components that use this shape; success sets the shared
                        // alive flag for later queries on this session.
                        result = new QueryComponentsForComponentShapeResult(GetChannel().QueryComponentsForComponentShape(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    // The log entry is written before rethrowing, so the failure appears in the
                    // log even when the caller catches and ignores it.
                    Logger.DoLog("QueryComponentsForComponentShape(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>        
        /// Returns the components for the input feeder or reserve type. 
        /// </summary>
        public QueryComponentsForFeederResult QueryComponentsForFeeder(Identity feederOrReserveTypeIdentity)
        {
            // Flags (true, false, true) admit LinearFeederType, TapeFeederType, TrayReserveType
            // and ProcessingFeederType; TrayFeederType and MatrixTrayFeederType are rejected with
            // ArgumentException.
            CheckIdentityForFeederOrReserveType(feederOrReserveTypeIdentity, true, false, true);

            int retries = 0;
            QueryComponentsForFeederResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // Any of the admitted feeder or reserve types travels in the same single Identity
            // slot; the service receives its type as part of the contract.
            param.Identity = feederOrReserveTypeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // One call covers both feeders and reserve types, because the identity's
                        // own type tells them apart.
                        result = new QueryComponentsForFeederResult(GetChannel().QueryComponentsForFeeder(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryComponentsForFeeder(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns for the input camera type the component shapes which can be processed by the camera. 
        /// </summary>
        public QueryComponentShapesForCameraResult QueryComponentShapesForCamera(Identity cameraTypeIdentity)
        {
            // Expects a CameraType identity, the reverse direction of
            // QueryCamerasForComponentShape.
            CheckIdentityForObjectType(cameraTypeIdentity, ObjectServerType.CameraType);

            int retries = 0;
            QueryComponentShapesForCameraResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The camera type is the request's only identity.
            param.Identity = cameraTypeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the service's list of shapes for this camera type together with
                        // the session.
                        result = new QueryComponentShapesForCameraResult(GetChannel().QueryComponentShapesForCamera(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryComponentShapesForCamera(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>        
        /// Returns the component shapes for the input feeder or reserve type. 
        /// </summary>
        public QueryComponentShapesForFeederResult QueryComponentShapesForFeeder(Identity feederOrReserveTypeIdentity)
        {
            // Flags (true, false, false) are narrower than in QueryComponentsForFeeder: only
            // LinearFeederType, TapeFeederType and TrayReserveType pass, so a ProcessingFeederType
            // identity accepted there is rejected here.
            CheckIdentityForFeederOrReserveType(feederOrReserveTypeIdentity, true, false, false);

            int retries = 0;
            QueryComponentShapesForFeederResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // Converted once; a rejected type never reaches this line, because the check above
            // throws first.
            param.Identity = feederOrReserveTypeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Component shapes for the feeder or reserve type, wrapped with the
                        // session after a successful call.
                        result = new QueryComponentShapesForFeederResult(GetChannel().QueryComponentShapesForFeeder(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryComponentShapesForFeeder(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns for the input nozzle type the component shapes which can be picked by the nozzle. 
        /// </summary>
        public QueryComponentShapesForNozzleResult QueryComponentShapesForNozzle(Identity nozzleTypeIdentity)
        {
            // Expects a NozzleType identity; any other type throws ArgumentException before the
            // request is built.
            CheckIdentityForObjectType(nozzleTypeIdentity, ObjectServerType.NozzleType);

            int retries = 0;
            QueryComponentShapesForNozzleResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The nozzle type is the single identity of the request.
            param.Identity = nozzleTypeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // The shapes this nozzle type can pick come back in the reply that the
                        // result wraps.
                        result = new QueryComponentShapesForNozzleResult(GetChannel().QueryComponentShapesForNozzle(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryComponentShapesForNozzle(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all component shapes which are not assigned to a component.
        /// </summary>
        public QueryForAllComponentShapesNotAssignedToComponentResult QueryForAllComponentShapesNotAssignedToComponent()
        {
            // Takes no input, so nothing is validated and the channel method has no parameter;
            // only the session's flags and retry limit decide whether and how often it runs.
            int retries = 0;
            QueryForAllComponentShapesNotAssignedToComponentResult result = null;
            // Each pass re-reads the session flags, so a session that finishes initializing or is
            // marked alive by another query between passes is picked up on the next pass.
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Lists shapes with no component; the whole set comes back in one reply
                        // and is wrapped in one result object.
                        result = new QueryForAllComponentShapesNotAssignedToComponentResult(GetChannel().QueryForAllComponentShapesNotAssignedToComponent(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForAllComponentShapesNotAssignedToComponent(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            // Null after exhausted attempts, otherwise the wrapped reply.
            return result;
        }

        /// <summary>
        /// Returns all component shapes which have comments.
        /// </summary>
        public QueryForAllComponentShapesWithCommentsResult QueryForAllComponentShapesWithComments()
        {
            // No-argument query: no validation and no request contract, so the only failures are
            // session, channel or reply errors.
            int retries = 0;
            QueryForAllComponentShapesWithCommentsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Shapes with comments, fetched in a single call and wrapped with the
                        // session.
                        result = new QueryForAllComponentShapesWithCommentsResult(GetChannel().QueryForAllComponentShapesWithComments(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    // Any exception other than the two communication types is logged here under
                    // this query's name and rethrown.
                    Logger.DoLog("QueryForAllComponentShapesWithComments(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all components with a component shape which are not contained in placement lists.
        /// </summary>
        public QueryForAllComponentsWithComponentShapeNotInPlacementListsResult QueryForAllComponentsWithComponentShapeNotInPlacementLists()
        {
            // No input; the same retry limit and alive handling as the parameterised queries
            // apply.
            int retries = 0;
            QueryForAllComponentsWithComponentShapeNotInPlacementListsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Components whose shape is not in any placement list, returned as one
                        // result object.
                        result = new QueryForAllComponentsWithComponentShapeNotInPlacementListsResult(GetChannel().QueryForAllComponentsWithComponentShapeNotInPlacementLists(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    // Rethrown unchanged after logging, so callers see the original exception
                    // type.
                    Logger.DoLog("QueryForAllComponentsWithComponentShapeNotInPlacementLists(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all component shapes with their dimensions.
        /// </summary>
        public QueryForAllCompShapesWithDimensionsResult QueryForAllCompShapesWithDimensions()
        {
            // No input, no validation; retries begins at zero on every call.
            int retries = 0;
            QueryForAllCompShapesWithDimensionsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Every shape with its dimensions in one call; a failure on this call goes
                        // to the catch clauses below and, for communication errors, to another
                        // pass.
                        result = new QueryForAllCompShapesWithDimensionsResult(GetChannel().QueryForAllCompShapesWithDimensions(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForAllCompShapesWithDimensions(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all components with the comments and dimensions of their component shapes. 
        /// </summary>
        public QueryForAllCompsWithCompShapeCommentAndDimensionsResult QueryForAllCompsWithCompShapeCommentAndDimensions()
        {
            // No input; result stays null unless a pass reaches the call and succeeds.
            int retries = 0;
            QueryForAllCompsWithCompShapeCommentAndDimensionsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Components combined with their shapes' comments and dimensions, wrapped
                        // in one result object.
                        result = new QueryForAllCompsWithCompShapeCommentAndDimensionsResult(GetChannel().QueryForAllCompsWithCompShapeCommentAndDimensions(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForAllCompsWithCompShapeCommentAndDimensions(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the board attributes of the input recipe. 
        /// </summary>
        public QueryForBoardAttributesOfRecipeResult QueryForBoardAttributesOfRecipe(Identity recipeIdentity)
        {
            // Requires a Recipe identity; the check runs before any network work.
            CheckIdentityForObjectType(recipeIdentity, ObjectServerType.Recipe);

            int retries = 0;
            QueryForBoardAttributesOfRecipeResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The recipe is the request's only identity.
            param.Identity = recipeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Board attributes of this recipe, wrapped with the session after a
                        // successful call.
                        result = new QueryForBoardAttributesOfRecipeResult(GetChannel().QueryForBoardAttributesOfRecipe(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForBoardAttributesOfRecipe(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns for the input placement list all Siplace Pro boards which are using this placement list. 
        /// </summary>
        public QueryForBoardsUsingPlacementListResult QueryForBoardsUsingPlacementList(Identity placementListIdentity)
        {
            // Requires a PlacementList identity, the reverse direction of
            // QueryForPlacementListsOfBoard.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);

            int retries = 0;
            QueryForBoardsUsingPlacementListResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // Converted once before the loop; retries reuse it unchanged.
            param.Identity = placementListIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Boards using the placement list, wrapped with the session.
                        result = new QueryForBoardsUsingPlacementListResult(GetChannel().QueryForBoardsUsingPlacementList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForBoardsUsingPlacementList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the component shapes which are used on some of the input boards but not on all of them.
        /// The (nearly) inverse operation is provided by QueryForComponentShapesUsedOnSeveralBoards. 
        /// </summary>
        public QueryForComponentShapesNotUsedOnSeveralBoardsResult QueryForComponentShapesNotUsedOnSeveralBoards(List<Identity> boardIdentities)
        {
            // CommonQueriesInputMultipleObjects is created first so that the helper below can
            // append the checked identities to its Identities list.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Checks and copies the boards in list order; a null list or any non-Board entry
            // throws before the loop. An empty list passes and sends a request with no identities.
            CheckIdentitiesForObjectTypeAndCopyToParam(boardIdentities, param, ObjectServerType.Board);

            QueryForComponentShapesNotUsedOnSeveralBoardsResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Shapes used on some but not all of the given boards; the request keeps
                        // the caller's board order.
                        result = new QueryForComponentShapesNotUsedOnSeveralBoardsResult(GetChannel().QueryForComponentShapesNotUsedOnSeveralBoards(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentShapesNotUsedOnSeveralBoards(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            // Null when the attempts ran out; an ArgumentException from the check above never
            // reaches this line.
            return result;
        }

        /// <summary>
        /// Returns for the input setups the set of component shapes belonging to these setups.
        /// </summary>
        public QueryForComponentShapesOfSetupsResult QueryForComponentShapesOfSetups(List<Identity> setupIdentities)
        {
            // Same multi-identity contract as the board set queries, here filled with setups.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Every entry must be a Setup identity; for setups [S1, S2] the request holds S1 and
            // then S2, and a duplicate entry is sent twice.
            CheckIdentitiesForObjectTypeAndCopyToParam(setupIdentities, param, ObjectServerType.Setup);

            QueryForComponentShapesOfSetupsResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Shapes belonging to the given setups, wrapped with the session.
                        result = new QueryForComponentShapesOfSetupsResult(GetChannel().QueryForComponentShapesOfSetups(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentShapesOfSetups(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Returns the component shapes which are used on the input boards.
        /// The (nearly) inverse operation is provided by QueryForComponentShapesNotUsedOnSeveralBoards. 
        /// </summary>
        public QueryForComponentShapesUsedOnSeveralBoardsResult QueryForComponentShapesUsedOnSeveralBoards(List<Identity> boardIdentities)
        {
            // Same contract and board check as the complementary NotUsed query, so the two can be
            // called with the same list.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Throws on a null list or a non-Board entry before anything is sent; an empty list
            // passes.
            CheckIdentitiesForObjectTypeAndCopyToParam(boardIdentities, param, ObjectServerType.Board);

            QueryForComponentShapesUsedOnSeveralBoardsResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Shapes used on the given boards, returned as one result object.
                        result = new QueryForComponentShapesUsedOnSeveralBoardsResult(GetChannel().QueryForComponentShapesUsedOnSeveralBoards(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentShapesUsedOnSeveralBoards(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the component shapes together with the camera types by which they can be processed.
        /// </summary>
        public QueryForComponentShapesWithCamerasResult QueryForComponentShapesWithCameras()
        {
            // No input; all shapes with their cameras come back in one reply.
            int retries = 0;
            QueryForComponentShapesWithCamerasResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the shape-to-camera reply with the session; the loop leaves at
                        // once after this success.
                        result = new QueryForComponentShapesWithCamerasResult(GetChannel().QueryForComponentShapesWithCameras(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    // Logged under this query's name and rethrown when the failure is not a
                    // communication error.
                    Logger.DoLog("QueryForComponentShapesWithCameras(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the component shapes together with the nozzles by which they can be picked.
        /// </summary>
        public QueryForComponentShapesWithNozzlesResult QueryForComponentShapesWithNozzles()
        {
            // No input; the nozzle counterpart of the camera query above, with the same loop.
            int retries = 0;
            QueryForComponentShapesWithNozzlesResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Shapes with the nozzles that can pick them, wrapped with the session.
                        result = new QueryForComponentShapesWithNozzlesResult(GetChannel().QueryForComponentShapesWithNozzles(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentShapesWithNozzles(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the components which are used on some of the input boards but not on all of them.
        /// The (nearly) inverse operation is provided by QueryForComponentsUsedOnSeveralBoards. 
        /// </summary>
        public QueryForComponentsNotUsedOnSeveralBoardsResult QueryForComponentsNotUsedOnSeveralBoards(List<Identity> boardIdentities)
        {
            // The helper below appends the validated boards to this request object.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Boards only, checked and copied in the caller's order; the first invalid entry
            // throws and the partly filled request is discarded.
            CheckIdentitiesForObjectTypeAndCopyToParam(boardIdentities, param, ObjectServerType.Board);

            QueryForComponentsNotUsedOnSeveralBoardsResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Components used on some but not all of the given boards.
                        result = new QueryForComponentsNotUsedOnSeveralBoardsResult(GetChannel().QueryForComponentsNotUsedOnSeveralBoards(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsNotUsedOnSeveralBoards(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the components of the input setups.
        /// </summary>
        public QueryForComponentsOfSetupsResult QueryForComponentsOfSetups(List<Identity> setupIdentities)
        {
            // Multi-identity request for the setups whose components are wanted.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Setup check for each entry; a null list throws ArgumentException with its own
            // message, different from the one for a null entry.
            CheckIdentitiesForObjectTypeAndCopyToParam(setupIdentities, param, ObjectServerType.Setup);

            QueryForComponentsOfSetupsResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Components of the given setups, wrapped with the session.
                        result = new QueryForComponentsOfSetupsResult(GetChannel().QueryForComponentsOfSetups(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsOfSetups(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the components of the input setups which are not used on boards.
        /// </summary>
        public QueryForComponentsOfSetupsNotUsedOnBoardsResult QueryForComponentsOfSetupsNotUsedOnBoards(List<Identity> setupIdentities)
        {
            // Request object that the helper below fills with the setups.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Setup identities only; an empty list passes the check and is sent as an empty
            // request.
            CheckIdentitiesForObjectTypeAndCopyToParam(setupIdentities, param, ObjectServerType.Setup);

            QueryForComponentsOfSetupsNotUsedOnBoardsResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Components of these setups that are not used on boards, wrapped with the
                        // session.
                        result = new QueryForComponentsOfSetupsNotUsedOnBoardsResult(GetChannel().QueryForComponentsOfSetupsNotUsedOnBoards(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsOfSetupsNotUsedOnBoards(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the components of the input setups together with the boards on which they are used.
        /// </summary>
        public QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsedResult QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsed(List<Identity> setupIdentities)
        {
            // Request object for the setups, filled by the helper below.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Checks each setup and copies it in order before the loop starts.
            CheckIdentitiesForObjectTypeAndCopyToParam(setupIdentities, param, ObjectServerType.Setup);

            QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsedResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Setup components together with the boards using them, in one result
                        // object.
                        result = new QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsedResult(GetChannel().QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsed(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsed(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the locations of the input component in the input setups.
        /// </summary>
        public QueryForComponentsOfSetupsWithLocationResult QueryForComponentsOfSetupsWithLocation(List<Identity> setupIdentities, Identity componentIdentity)
        {
            // One request carries both inputs: the setups in Identities and the component in a
            // separate slot.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // The setups are checked first, so an invalid setup throws before the component is
            // looked at.
            CheckIdentitiesForObjectTypeAndCopyToParam(setupIdentities, param, ObjectServerType.Setup);
            // The component must be a Component identity; a null component throws
            // ArgumentException here, after the setups have already been copied into the local
            // request.
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);
            // The component goes into AdditionalIdentitiy, not into Identities, so the Identities
            // list holds setups only.
            param.AdditionalIdentitiy = componentIdentity.ToDataContract();

            QueryForComponentsOfSetupsWithLocationResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Locations of the component in the given setups, wrapped with the
                        // session.
                        result = new QueryForComponentsOfSetupsWithLocationResult(GetChannel().QueryForComponentsOfSetupsWithLocation(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsOfSetupsWithLocation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the components which are used on the input boards.
        /// The (nearly) inverse operation is provided by QueryForComponentsNotUsedOnSeveralBoards. 
        /// </summary>
        public QueryForComponentsUsedOnSeveralBoardsResult QueryForComponentsUsedOnSeveralBoards(List<Identity> boardIdentities)
        {
            // Board set request, the complement of QueryForComponentsNotUsedOnSeveralBoards.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Board check per entry; duplicates are passed through unchanged.
            CheckIdentitiesForObjectTypeAndCopyToParam(boardIdentities, param, ObjectServerType.Board);

            QueryForComponentsUsedOnSeveralBoardsResult result = null;

            int retries = 0;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Components used on the given boards.
                        result = new QueryForComponentsUsedOnSeveralBoardsResult(GetChannel().QueryForComponentsUsedOnSeveralBoards(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsUsedOnSeveralBoards(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the components together with their component shapes.
        /// </summary>
        public QueryForComponentsWithComponentShapeResult QueryForComponentsWithComponentShape()
        {
            // No input; components with their shapes come back in one reply.
            int retries = 0;
            QueryForComponentsWithComponentShapeResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the whole reply with the session once the call succeeds.
                        result = new QueryForComponentsWithComponentShapeResult(GetChannel().QueryForComponentsWithComponentShape(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsWithComponentShape(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the component quantities which are placed on one (input) board. 
        /// </summary>
        /// <param name="boardIdentity">The Identity of the board looked on.</param>
        public QueryForComponentsWithQuantityOnBoardResult QueryForComponentsWithQuantityOnBoard(Identity boardIdentity)
        {
            // Requires a Board identity; thrown before the loop, so no log entry is written for a
            // wrong type.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryForComponentsWithQuantityOnBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is the request's only identity.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Component quantities on this board, wrapped with the session.
                        result = new QueryForComponentsWithQuantityOnBoardResult(GetChannel().QueryForComponentsWithQuantityOnBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForComponentsWithQuantityOnBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the component shapes with reduced acceleration.
        /// </summary>
        public QueryForCompShapesWithReducedAccelerationResult QueryForCompShapesWithReducedAcceleration()
        {
            // No input; result stays null unless a pass succeeds.
            int retries = 0;
            QueryForCompShapesWithReducedAccelerationResult result = null;

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Shapes with reduced acceleration, returned in one result object.
                        result = new QueryForCompShapesWithReducedAccelerationResult(GetChannel().QueryForCompShapesWithReducedAcceleration(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForCompShapesWithReducedAcceleration(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the component shapes with reduced acceleration together with the boards on which they are used.
        /// </summary>
        public QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsedResult QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsed()
        {
            // No input, same loop; this variant also returns the boards where the shapes are used.
            int retries = 0;
            QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsedResult result = null;

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the combined reply of shapes and boards with the session.
                        result = new QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsedResult(GetChannel().QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsed(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsed(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the cycletime of one recipe. 
        /// </summary>
        public QueryForCycleTimeOfRecipeResult QueryForCycleTimeOfRecipe(Identity recipeIdentity)
        {
            // Requires a Recipe identity before any request is built.
            CheckIdentityForObjectType(recipeIdentity, ObjectServerType.Recipe);

            int retries = 0;
            QueryForCycleTimeOfRecipeResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The recipe is the only identity sent.
            param.Identity = recipeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Cycle time of this recipe, wrapped with the session.
                        result = new QueryForCycleTimeOfRecipeResult(GetChannel().QueryForCycleTimeOfRecipe(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForCycleTimeOfRecipe(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the cycletimes of the input board. 
        /// </summary>
        /// <param name="boardIdentity">The Identity of the board looked on.</param>
        public QueryForCycleTimesOfBoardResult QueryForCycleTimesOfBoard(Identity boardIdentity)
        {
            // Requires a Board identity; the line-specific variant follows below.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryForCycleTimesOfBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is the request's only identity.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Cycle times of the board without any line restriction.
                        result = new QueryForCycleTimesOfBoardResult(GetChannel().QueryForCycleTimesOfBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForCycleTimesOfBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }
        
        /// <summary> 
        /// Returns the cycletimes of the input board in the input line. 
        /// </summary>
        public QueryForCycleTimesOfBoardInLineResult QueryForCycleTimesOfBoardInLine(Identity boardIdentity, Identity lineIdentity)
        {
            // The board is checked before the line, so when both are wrong the error names the
            // board.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);
            // Requires a Line identity as the second input.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QueryForCycleTimesOfBoardInLineResult result = null;
            // Uses the multi-identity contract rather than the one-object contract, because two
            // identities travel together.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Board goes in first, at position 0.
            param.Identities.Add(boardIdentity.ToDataContract());
            // Line goes in second, at position 1; no separate field marks which entry is which, so
            // swapping these two Adds changes what arrives at each position.
            param.Identities.Add(lineIdentity.ToDataContract());

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Cycle times of the board in this line, wrapped with the session.
                        result = new QueryForCycleTimesOfBoardInLineResult(GetChannel().QueryForCycleTimesOfBoardInLine(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForCycleTimesOfBoardInLine(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the feeder information of all components. 
        /// </summary>
        public QueryForFeederInformationOfAllComponentsResult QueryForFeederInformationOfAllComponents()
        {
            // No input; feeder information for all components in one call.
            int retries = 0;
            QueryForFeederInformationOfAllComponentsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the reply with the session once the call succeeds.
                        result = new QueryForFeederInformationOfAllComponentsResult(GetChannel().QueryForFeederInformationOfAllComponents(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForFeederInformationOfAllComponents(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the feeder information of all component shapes. 
        /// </summary>
        public QueryForFeederInformationOfAllComponentShapesResult QueryForFeederInformationOfAllComponentShapes()
        {
            // No input; the shape-level counterpart of the query above.
            int retries = 0;
            QueryForFeederInformationOfAllComponentShapesResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Feeder information per component shape, in one result object.
                        result = new QueryForFeederInformationOfAllComponentShapesResult(GetChannel().QueryForFeederInformationOfAllComponentShapes(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForFeederInformationOfAllComponentShapes(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the feeder information of all components without component shapes. 
        /// </summary>
        public QueryForFeederInformationOfAllComponentsWithoutComponentShapesResult QueryForFeederInformationOfAllComponentsWithoutComponentShapes()
        {
            // No input; covers only components without a component shape.
            int retries = 0;
            QueryForFeederInformationOfAllComponentsWithoutComponentShapesResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the reply with the session after a successful call.
                        result = new QueryForFeederInformationOfAllComponentsWithoutComponentShapesResult(GetChannel().QueryForFeederInformationOfAllComponentsWithoutComponentShapes(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForFeederInformationOfAllComponentsWithoutComponentShapes(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the feeder information of all trays. 
        /// </summary>
        public QueryForFeederInformationOfAllTraysResult QueryForFeederInformationOfAllTrays()
        {
            // No input; feeder information for every tray.
            int retries = 0;
            QueryForFeederInformationOfAllTraysResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Tray feeder information, returned as one result object.
                        result = new QueryForFeederInformationOfAllTraysResult(GetChannel().QueryForFeederInformationOfAllTrays(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForFeederInformationOfAllTrays(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the feeder information of the input component. 
        /// </summary>
        public QueryForFeederInformationOfComponentResult QueryForFeederInformationOfComponent(Identity componentIdentity)
        {
            // Requires a Component identity; the all-components variant above takes no input.
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryForFeederInformationOfComponentResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The component is the only identity of the request.
            param.Identity = componentIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Feeder information of this one component.
                        result = new QueryForFeederInformationOfComponentResult(GetChannel().QueryForFeederInformationOfComponent(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForFeederInformationOfComponent(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns for one input setup the feeders together with their components. 
        /// </summary>
        public QueryForFeedersWithComponentOfSetupResult QueryForFeedersWithComponentOfSetup(Identity setupIdentity)
        {
            // Requires a Setup identity; a single setup, unlike the setup list queries that use
            // the multi-identity contract.
            CheckIdentityForObjectType(setupIdentity, ObjectServerType.Setup);

            int retries = 0;
            QueryForFeedersWithComponentOfSetupResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The setup is the only identity sent.
            param.Identity = setupIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // The setup's feeders with their components, wrapped with the session.
                        result = new QueryForFeedersWithComponentOfSetupResult(GetChannel().QueryForFeedersWithComponentOfSetup(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForFeedersWithComponentOfSetup(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the jobs and production schedules which use the input recipes. 
        /// </summary>
        public QueryForJobsAndProductionSchedulesUsingRecipeResult QueryForJobsAndProductionSchedulesUsingRecipe(List<Identity> recipeIdentities)
        {
            // Multi-identity request for the recipes, filled by the helper below.
            var param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Recipe check for each entry; a null list or a non-Recipe entry throws before any
            // call.
            CheckIdentitiesForObjectTypeAndCopyToParam(recipeIdentities, param, ObjectServerType.Recipe);

            int retries = 0;
            QueryForJobsAndProductionSchedulesUsingRecipeResult result = null;

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Jobs and production schedules using any of the given recipes.
                        result = new QueryForJobsAndProductionSchedulesUsingRecipeResult(GetChannel().QueryForJobsAndProductionSchedulesUsingRecipe(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForJobsAndProductionSchedulesUsingRecipe(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the nozzles in the heads of the setups. 
        /// </summary>
        public QueryForNozzlesInHeadsOfSetupsResult QueryForNozzlesInHeadsOfSetups()
        {
            // No input; nozzles in the heads of the setups.
            int retries = 0;
            QueryForNozzlesInHeadsOfSetupsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the nozzle reply with the session.
                        result = new QueryForNozzlesInHeadsOfSetupsResult(GetChannel().QueryForNozzlesInHeadsOfSetups(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNozzlesInHeadsOfSetups(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the nozzles in the nozzle changers of the setups. 
        /// </summary>
        public QueryForNozzlesInNozzleChangersOfSetupsResult QueryForNozzlesInNozzleChangersOfSetups()
        {
            // No input; the nozzle changer counterpart of the heads query above.
            int retries = 0;
            QueryForNozzlesInNozzleChangersOfSetupsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Nozzles in the nozzle changers of the setups, in one result object.
                        result = new QueryForNozzlesInNozzleChangersOfSetupsResult(GetChannel().QueryForNozzlesInNozzleChangersOfSetups(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNozzlesInNozzleChangersOfSetups(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the quantities of placed and omitted components on one (input) board. 
        /// </summary>
        /// <param name="boardIdentity">The Identity of the board looked on.</param>
        public QueryForNumberOfPlacedAndOmittedComponentsOnBoardResult QueryForNumberOfPlacedAndOmittedComponentsOnBoard(Identity boardIdentity)
        {
            // Requires a Board identity before the request is built.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryForNumberOfPlacedAndOmittedComponentsOnBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is the request's only identity.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Placed and omitted counts for this board, wrapped with the session.
                        result = new QueryForNumberOfPlacedAndOmittedComponentsOnBoardResult(GetChannel().QueryForNumberOfPlacedAndOmittedComponentsOnBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNumberOfPlacedAndOmittedComponentsOnBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the quantities of placed and omitted components of one (input) placement list. 
        /// </summary>
        /// <param name="placementListIdentity">The Identity of the placement list looked on.</param>
        public QueryForNumberOfPlacedAndOmittedComponentsOnPlacementListResult QueryForNumberOfPlacedAndOmittedComponentsOnPlacementList(Identity placementListIdentity)
        {
            // Requires a PlacementList identity; the board-level variant is the query above.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);

            int retries = 0;
            QueryForNumberOfPlacedAndOmittedComponentsOnPlacementListResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The placement list is the only identity sent.
            param.Identity = placementListIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Placed and omitted counts for this placement list.
                        result = new QueryForNumberOfPlacedAndOmittedComponentsOnPlacementListResult(GetChannel().QueryForNumberOfPlacedAndOmittedComponentsOnPlacementList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNumberOfPlacedAndOmittedComponentsOnPlacementList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the component shape quantities which are placed on one (input) board. 
        /// </summary>
        /// <param name="boardIdentity">The Identity of the board looked on.</param>
        public QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoardResult QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoard(Identity boardIdentity)
        {
            // Requires a Board identity; counts are grouped by component shape type.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is converted once and reused by every attempt.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // The call and the wrapping span two lines but are one expression; if the
                        // call throws, result keeps its previous value.
                        result = new QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoardResult(
                            GetChannel().QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        
        /// <summary> 
        /// Returns the component shape quantities of one (input) placement list. 
        /// </summary>
        /// <param name="placementListIdentity">The Identity of the placement list looked on.</param>
        public QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceListResult QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceList(Identity placementListIdentity)
        {
            // Requires a PlacementList identity; the shape counts are taken per placement list.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);

            int retries = 0;
            QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceListResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The placement list is the only identity sent.
            param.Identity = placementListIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Shape quantities of this placement list, wrapped with the session.
                        result = new QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceListResult(GetChannel().QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }
        

        /// <summary> 
        /// Returns the component quantities which are placed on one (input) board. 
        /// </summary>
        /// <param name="boardIdentity">The Identity of the board looked on.</param>
        public QueryForNumberOfPlacedCompsPerCompTypeOnBoardResult QueryForNumberOfPlacedCompsPerCompTypeOnBoard(Identity boardIdentity)
        {
            // Requires a Board identity; counts are grouped by component type rather than by shape
            // type.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryForNumberOfPlacedCompsPerCompTypeOnBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is the request's only identity.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Component quantities per component type on this board.
                        result = new QueryForNumberOfPlacedCompsPerCompTypeOnBoardResult(GetChannel().QueryForNumberOfPlacedCompsPerCompTypeOnBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNumberOfPlacedCompsPerCompTypeOnBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the component quantities of one (input) placement list. 
        /// </summary>
        /// <param name="placementListIdentity">The Identity of the placement list looked on.</param>
        public QueryForNumberOfPlacedCompsPerCompTypeOnPlacementListResult QueryForNumberOfPlacedCompsPerCompTypeOnPlacementList(Identity placementListIdentity)
        {
            // Requires a PlacementList identity for the per-component-type counts.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);

            int retries = 0;
            QueryForNumberOfPlacedCompsPerCompTypeOnPlacementListResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The placement list is the only identity sent.
            param.Identity = placementListIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Component quantities per type on this placement list.
                        result = new QueryForNumberOfPlacedCompsPerCompTypeOnPlacementListResult(GetChannel().QueryForNumberOfPlacedCompsPerCompTypeOnPlacementList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForNumberOfPlacedCompsPerCompTypeOnPlacementList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the overall quantity of placed and omitted components on one (input) board. 
        /// </summary>
        /// <param name="boardIdentity">The Identity of the board looked on.</param>
        public QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoardResult QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoard(Identity boardIdentity)
        {
            // Requires a Board identity; returns one overall figure rather than per-type counts.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is converted once outside the loop.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Overall placed and omitted quantity, wrapped with the session.
                        result = new QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoardResult(GetChannel().QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the placement lists of the input board. 
        /// </summary>
        public QueryForPlacementListsOfBoardResult QueryForPlacementListsOfBoard(Identity boardIdentity)
        {
            // Requires a Board identity, the reverse direction of
            // QueryForBoardsUsingPlacementList.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryForPlacementListsOfBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is the request's only identity.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Placement lists of this board, wrapped with the session.
                        result = new QueryForPlacementListsOfBoardResult(GetChannel().QueryForPlacementListsOfBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForPlacementListsOfBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the quantity of the input component on the input placement list. 
        /// </summary>
        public QueryForQuantityOfComponentOnPlacementListResult QueryForQuantityOfComponentOnPlacementList(Identity placementListIdentity, Identity componentIdentity)
        {
            // The placement list is checked before the component, so with two wrong inputs the
            // error names the placement list.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);
            // Requires a Component identity as the second input.
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryForQuantityOfComponentOnPlacementListResult result = null;
            // Two identities travel together, so the multi-identity contract is used.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Placement list at position 0.
            param.Identities.Add(placementListIdentity.ToDataContract());
            // Component at position 1; the position is the only thing that separates the two
            // entries in the request.
            param.Identities.Add(componentIdentity.ToDataContract());

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Quantity of this component on this placement list.
                        result = new QueryForQuantityOfComponentOnPlacementListResult(GetChannel().QueryForQuantityOfComponentOnPlacementList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForQuantityOfComponentOnPlacementList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns for one placement list and one component the ref designators. 
        /// </summary>
        public QueryForRefDesignatorsOfComponentOnPlaceListResult QueryForRefDesignatorsOfComponentOnPlaceList(Identity placementListIdentity, Identity componentIdentity)
        {
            // Same two checks and order as the quantity query above: placement list first, then
            // component.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryForRefDesignatorsOfComponentOnPlaceListResult result = null;
            // Multi-identity request with the two inputs in fixed positions.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Placement list at position 0.
            param.Identities.Add(placementListIdentity.ToDataContract());
            // Component at position 1.
            param.Identities.Add(componentIdentity.ToDataContract());

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Reference designators of the component on the placement list, wrapped
                        // with the session.
                        result = new QueryForRefDesignatorsOfComponentOnPlaceListResult(GetChannel().QueryForRefDesignatorsOfComponentOnPlaceList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForRefDesignatorsOfComponentOnPlaceList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns for one placement list and one component the ref designators with place coordinates and angle. 
        /// </summary>
        public QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceListResult QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceList(Identity placementListIdentity, Identity componentIdentity)
        {
            // Placement list check first, component second, both before any network work.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceListResult result = null;
            // Same two-identity layout as the other placement list and component queries.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects();
            // Placement list at position 0.
            param.Identities.Add(placementListIdentity.ToDataContract());
            // Component at position 1.
            param.Identities.Add(componentIdentity.ToDataContract());

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Designators with coordinates and angle for this component on this
                        // placement list.
                        result = new QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceListResult(GetChannel().QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns for one placement list the ref designators with place coordinates. 
        /// </summary>
        public QueryForRefDesignatorsWithPlaceCoordOfPlaceListResult QueryForRefDesignatorsWithPlaceCoordOfPlaceList(Identity placementListIdentity)
        {
            // Requires a PlacementList identity; unlike the queries above, no component narrows
            // the result.
            CheckIdentityForObjectType(placementListIdentity, ObjectServerType.PlacementList);

            int retries = 0;
            QueryForRefDesignatorsWithPlaceCoordOfPlaceListResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The placement list is the only identity sent.
            param.Identity = placementListIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Every reference designator of the list with its coordinates.
                        result = new QueryForRefDesignatorsWithPlaceCoordOfPlaceListResult(GetChannel().QueryForRefDesignatorsWithPlaceCoordOfPlaceList(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForRefDesignatorsWithPlaceCoordOfPlaceList(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the tables which are not referenced by any setup. 
        /// </summary>
        public QueryForTablesNotReferencedBySetupsResult QueryForTablesNotReferencedBySetups()
        {
            // No input; tables without any referencing setup.
            int retries = 0;
            QueryForTablesNotReferencedBySetupsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the reply with the session after a successful call.
                        result = new QueryForTablesNotReferencedBySetupsResult(GetChannel().QueryForTablesNotReferencedBySetups(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForTablesNotReferencedBySetups(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns for one component the nozzles which match the component. 
        /// </summary>
        public QueryNozzlesForComponentResult QueryNozzlesForComponent(Identity componentIdentity)
        {
            // Requires a Component identity before the request is built.
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryNozzlesForComponentResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The component is the only identity sent.
            param.Identity = componentIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Nozzles matching this component, wrapped with the session.
                        result = new QueryNozzlesForComponentResult(GetChannel().QueryNozzlesForComponent(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryNozzlesForComponent(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        
        /// <summary> 
        /// Returns the placement lists for the input component. 
        /// </summary>
        public QueryPlacementListsForComponentResult QueryPlacementListsForComponent(Identity componentIdentity)
        {
            // Requires a Component identity; the shape-based variant follows below.
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryPlacementListsForComponentResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The component is the request's only identity.
            param.Identity = componentIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Placement lists using this component.
                        result = new QueryPlacementListsForComponentResult(GetChannel().QueryPlacementListsForComponent(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryPlacementListsForComponent(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }
        

        /// <summary> 
        /// Returns the placement lists for the input component shape. 
        /// </summary>
        public QueryPlacementListsForComponentShapeResult QueryPlacementListsForComponentShape(Identity componentShapeIdentity)
        {
            // Requires a ComponentShape identity; a Component identity belongs to the query above.
            CheckIdentityForObjectType(componentShapeIdentity, ObjectServerType.ComponentShape);

            int retries = 0;
            QueryPlacementListsForComponentShapeResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The shape is the only identity sent.
            param.Identity = componentShapeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Placement lists using this shape, wrapped with the session.
                        result = new QueryPlacementListsForComponentShapeResult(GetChannel().QueryPlacementListsForComponentShape(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryPlacementListsForComponentShape(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the production schedules for the input line. 
        /// </summary>
        public QueryProductionSchedulesForLineResult QueryProductionSchedulesForLine(Identity lineIdentity)
        {
            // Requires a Line identity before the request is built.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QueryProductionSchedulesForLineResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The line is the request's only identity.
            param.Identity = lineIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Production schedules of this line.
                        result = new QueryProductionSchedulesForLineResult(GetChannel().QueryProductionSchedulesForLine(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryProductionSchedulesForLine(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the recipes for the input board.
        /// </summary>
        public QueryRecipesForBoardResult QueryRecipesForBoard(Identity boardIdentity)
        {
            // Requires a Board identity, the reverse direction of the recipe-to-board queries.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QueryRecipesForBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is the only identity sent.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Recipes for this board, wrapped with the session.
                        result = new QueryRecipesForBoardResult(GetChannel().QueryRecipesForBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryRecipesForBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns for the input line the recipes with the values of the input custom data extension key.
        /// </summary>
        /// <param name="lineIdentity">The Identity of the input line.</param>
        /// <param name="customDataExtensionKey">The key of the custom data extension.</param>
        public QueryRecipesForCustomDataExtensionResult QueryRecipesForCustomDataExtension(Identity lineIdentity, string customDataExtensionKey)
        {
            // Only the line is validated; the key string below is passed on without any check.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QueryRecipesForCustomDataExtensionResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The line fills the request's Identity slot.
            param.Identity = lineIdentity.ToDataContract();
            // The custom data extension key travels in AdditionalStringParameter, so one request
            // carries both inputs; a null or empty key is sent as given.
            param.AdditionalStringParameter = customDataExtensionKey;

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Recipes of the line with the values for the given key.
                        result = new QueryRecipesForCustomDataExtensionResult(GetChannel().QueryRecipesForCustomDataExtension(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryRecipesForCustomDataExtension(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the recipes for the input line.
        /// </summary>        
        /// <param name="lineIdentity">The Identity of the input line.</param>
        public QueryRecipesForLineResult QueryRecipesForLine(Identity lineIdentity)
        {
            // Requires a Line identity before any network work.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QueryRecipesForLineResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The line is the request's only identity.
            param.Identity = lineIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Recipes for this line, wrapped with the session.
                        result = new QueryRecipesForLineResult(GetChannel().QueryRecipesForLine(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryRecipesForLine(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the recipes for the input line (second variant).
        /// </summary>
        /// <param name="lineIdentity">The Identity of the input line.</param>
        public QueryRecipesForLine2Result QueryRecipesForLine2(Identity lineIdentity)
        {
            // Same Line check and request as QueryRecipesForLine; only the channel method and the
            // result type differ.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QueryRecipesForLine2Result result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The line is the only identity sent.
            param.Identity = lineIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Calls the second recipe-for-line operation and wraps its reply in the
                        // matching result type.
                        result = new QueryRecipesForLine2Result(GetChannel().QueryRecipesForLine2(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryRecipesForLine2(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the setups which are using the input board. 
        /// </summary>
        public QuerySetupsForBoardResult QuerySetupsForBoard(Identity boardIdentity)
        {
            // Requires a Board identity before the request is built.
            CheckIdentityForObjectType(boardIdentity, ObjectServerType.Board);

            int retries = 0;
            QuerySetupsForBoardResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The board is the only identity sent.
            param.Identity = boardIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Setups using this board.
                        result = new QuerySetupsForBoardResult(GetChannel().QuerySetupsForBoard(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QuerySetupsForBoard(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the setups which are using the input feeder or reserve type. 
        /// </summary>
        public QuerySetupsForFeederResult QuerySetupsForFeeder(Identity feederOrReserveTypeIdentity)
        {
            // Flags (true, true, true) open every group, so all six feeder and reserve types pass:
            // linear, tape, tray reserve, tray, matrix tray and processing.
            CheckIdentityForFeederOrReserveType(feederOrReserveTypeIdentity, true, true, true);

            int retries = 0;
            QuerySetupsForFeederResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // Whatever admitted type it is, the identity goes into the same single slot.
            param.Identity = feederOrReserveTypeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Setups using this feeder or reserve type, wrapped with the session.
                        result = new QuerySetupsForFeederResult(GetChannel().QuerySetupsForFeeder(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QuerySetupsForFeeder(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the setups of the input line. 
        /// </summary>
        public QuerySetupsForLineResult QuerySetupsForLine(Identity lineIdentity)
        {
            // Requires a Line identity before the request is built.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QuerySetupsForLineResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The line is the only identity sent.
            param.Identity = lineIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Setups of this line.
                        result = new QuerySetupsForLineResult(GetChannel().QuerySetupsForLine(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QuerySetupsForLine(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the stations of the input line. 
        /// </summary>
        public QueryStationsForLineResult QueryStationsForLine(Identity lineIdentity)
        {
            // Requires a Line identity before any network work.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QueryStationsForLineResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The line is the request's only identity.
            param.Identity = lineIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Stations of this line, wrapped with the session.
                        result = new QueryStationsForLineResult(GetChannel().QueryStationsForLine(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryStationsForLine(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the stations of the setups which use the input component. 
        /// </summary>
        public QueryStationsOfSetupsForComponentResult QueryStationsOfSetupsForComponent(Identity componentIdentity)
        {
            // Requires a Component identity before the request is built.
            CheckIdentityForObjectType(componentIdentity, ObjectServerType.Component);

            int retries = 0;
            QueryStationsOfSetupsForComponentResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The component is the only identity sent.
            param.Identity = componentIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Stations of the setups that use this component.
                        result = new QueryStationsOfSetupsForComponentResult(GetChannel().QueryStationsOfSetupsForComponent(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryStationsOfSetupsForComponent(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the trays for the input tray feeder type. 
        /// </summary>
        public QueryTraysForFeederResult QueryTraysForFeeder(Identity feederTypeIdentity)
        {
            // Flags (false, true, false) admit only TrayFeederType and MatrixTrayFeederType;
            // linear, tape, tray reserve and processing types are rejected.
            CheckIdentityForFeederOrReserveType(feederTypeIdentity, false, true, false);

            int retries = 0;
            QueryTraysForFeederResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The tray feeder type is the request's only identity.
            param.Identity = feederTypeIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Trays for this tray feeder type, wrapped with the session.
                        result = new QueryTraysForFeederResult(GetChannel().QueryTraysForFeeder(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryTraysForFeeder(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary> 
        /// Returns the process tags of the board bottom side.
        /// </summary>
        public QueryForProcessTagsOfBoardBottomSideResult QueryForProcessTagsOfBoardBottomSide()
        {
            // No input; process tags of the bottom side.
            int retries = 0;
            QueryForProcessTagsOfBoardBottomSideResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the bottom side tags with the session.
                        result = new QueryForProcessTagsOfBoardBottomSideResult(GetChannel().QueryForProcessTagsOfBoardBottomSide(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForProcessTagsOfBoardBottomSide(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        
        /// <summary> 
        /// Returns the process tags of the board top side.
        /// </summary>
        public QueryForProcessTagsOfBoardTopSideResult QueryForProcessTagsOfBoardTopSide()
        {
            // No input; the top side counterpart of the query above.
            int retries = 0;
            QueryForProcessTagsOfBoardTopSideResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Top side process tags in one result object.
                        result = new QueryForProcessTagsOfBoardTopSideResult(GetChannel().QueryForProcessTagsOfBoardTopSide(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForProcessTagsOfBoardTopSide(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }


        /// <summary> 
        /// Returns the process tags of the lines.
        /// </summary>
        public QueryForProcessTagsOfLineResult QueryForProcessTagsOfLine()
        {
            // No input; process tags of the lines.
            int retries = 0;
            QueryForProcessTagsOfLineResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the line tags with the session after a successful call.
                        result = new QueryForProcessTagsOfLineResult(GetChannel().QueryForProcessTagsOfLine(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForProcessTagsOfLine(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the dimensions of the boards.
        /// </summary>
        public QueryForBoardDimensionsResult QueryForBoardDimensions()
        {
            // No input; dimensions of the boards in one call.
            int retries = 0;
            QueryForBoardDimensionsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Board dimensions, wrapped with the session.
                        result = new QueryForBoardDimensionsResult(GetChannel().QueryForBoardDimensions(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryForBoardDimensions(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the jobs for the input line.
        /// </summary>
        public QueryJobsForLineResult QueryJobsForLine(Identity lineIdentity)
        {
            // Requires a Line identity before the request is built.
            CheckIdentityForObjectType(lineIdentity, ObjectServerType.Line);

            int retries = 0;
            QueryJobsForLineResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The line is the only identity sent.
            param.Identity = lineIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Jobs of this line, wrapped with the session.
                        result = new QueryJobsForLineResult(GetChannel().QueryJobsForLine(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryJobsForLine(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the recipes for the setups.
        /// </summary>
        public QueryRecipesForSetupsResult QueryRecipesForSetups()
        {
            // No input; recipes for the setups.
            int retries = 0;
            QueryRecipesForSetupsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the recipe reply with the session once the call succeeds.
                        result = new QueryRecipesForSetupsResult(GetChannel().QueryRecipesForSetups(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryRecipesForSetup(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the recipes for the printer setups.
        /// </summary>
        public QueryRecipesForPrinterSetupsResult QueryRecipesForPrinterSetups()
        {
            // No input; the printer setup counterpart of the query above.
            int retries = 0;
            QueryRecipesForPrinterSetupsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Recipes for the printer setups, in one result object.
                        result = new QueryRecipesForPrinterSetupsResult(GetChannel().QueryRecipesForPrinterSetups(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryRecipesForPrinterSetups(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the jobs for the setups.
        /// </summary>
        public QueryJobsForSetupsResult QueryJobsForSetups()
        {
            // No input; jobs for the setups.
            int retries = 0;
            QueryJobsForSetupsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the job reply with the session after a successful call.
                        result = new QueryJobsForSetupsResult(GetChannel().QueryJobsForSetups(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryJobsForSetups(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the jobs for the input printer setup.
        /// </summary>
        public QueryJobsForPrinterSetupResult QueryJobsForPrinterSetup(Identity printerSetupIdentity)
        {
            // No type check runs for this input; the identity is converted and sent whatever its
            // ObjectServerType.
            int retries = 0;
            QueryJobsForPrinterSetupResult result = null;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject param = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputOneObject();
            // The printer setup identity fills the single Identity slot of the request.
            param.Identity = printerSetupIdentity.ToDataContract();

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Jobs for this printer setup, wrapped with the session.
                        result = new QueryJobsForPrinterSetupResult(GetChannel().QueryJobsForPrinterSetup(param), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryJobsForPrinterSetup(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the boards together with their vacuum tool types.
        /// </summary>
        public QueryBoardsForVacuumToolTypeResult QueryBoardsForVacuumToolType()
        {
            // No input; boards with their vacuum tool types.
            int retries = 0;
            QueryBoardsForVacuumToolTypeResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Wraps the reply with the session once the call succeeds.
                        result = new QueryBoardsForVacuumToolTypeResult(GetChannel().QueryBoardsForVacuumToolType(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryBoardsForVacuumToolType(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the boards together with their height measurement points.
        /// </summary>
        public QueryBoardsForHeightMeasurementPointsResult QueryBoardsForHeightMeasurementPoints()
        {
            // No input; boards with their height measurement points.
            int retries = 0;
            QueryBoardsForHeightMeasurementPointsResult result = null;
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Height measurement point data, wrapped with the session.
                        result = new QueryBoardsForHeightMeasurementPointsResult(GetChannel().QueryBoardsForHeightMeasurementPoints(), SessionInstance);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                }
// Patch START
                catch (System.Net.Sockets.SocketException soeX)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, soeX, SessionInstance);
                }
// Patch END
                catch (Exception e)
                {
                    Logger.DoLog("QueryBoardsForHeightMeasurementPoints(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Calls the channel's own Initialize once per instance, from the constructor. Unlike the
        /// queries it has no retry loop and no alive check: one attempt is made, and any exception,
        /// communication errors included, is logged and dropped.
        /// </summary>
        private void Initialize()
        {
            try
            {
                // Fetches the channel through the same GetChannel path as the queries, so it needs
                // the session to be assigned already.
                GetChannel().Initialize();
            }
            catch (Exception e)
            {
                // A failed initialization shows only in the log; the first query afterwards still
                // goes through its own alive check and retries.
                Logger.DoLog("Initialize(): Got exception!", Logger.LogLevel.Error, e);
            }
        }

        /// <summary>
        /// Checks each identity against one expected type and appends its data contract to
        /// param.Identities in input order. Example: boards [A, B] yield Identities [A', B'];
        /// [board A, setup S] appends A' and then throws on S, and the half-filled param is
        /// discarded because the exception propagates out of the calling query.
        /// </summary>
        private void CheckIdentitiesForObjectTypeAndCopyToParam(List<Identity> identities, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries.CommonQueriesInputMultipleObjects param, ObjectServerType objectServerType)
        {
            // A null list is rejected explicitly; an empty list passes and adds nothing.
            if (identities == null)
            {
                throw new ArgumentException("List<Identity> passed in must not be null!");
            }

            // Checking and copying happen in the same pass, so entries before a failing one are
            // already appended when the exception is thrown.
            foreach (Identity i in identities)
            {
                // Also rejects null entries, since CheckIdentityForObjectType throws on null
                // before ToDataContract is reached.
                CheckIdentityForObjectType(i, objectServerType);
                // Duplicates are not filtered; an identity given twice is sent twice.
                param.Identities.Add(i.ToDataContract());
            }
        }

        /// <summary>
        /// Common precondition for every typed query input: the identity must exist and its
        /// ObjectServerType must equal the expected value exactly, with no grouping of related
        /// types. Feeder inputs use CheckIdentityForFeederOrReserveType instead because several
        /// types are allowed there.
        /// </summary>
        private void CheckIdentityForObjectType(Identity identity, ObjectServerType objectServerType)
        {
            // Checked first so that the type comparison below never reads a null identity.
            if (identity == null)
            {
                throw new ArgumentException("Identity passed in must not be null!");
            }

            if (identity.ObjectServerType != objectServerType)
            {
                // The message names both enum values; a Setup identity passed where a Board is
                // expected reads expected type 'Board' and identity type 'Setup'.
                throw new ArgumentException(string.Format("Identity passed in does not match the expected type '{0}' identity type: '{1}' !", objectServerType, identity.ObjectServerType));
            }
        }

        /// <summary>
        /// Accepts an identity when its type belongs to a group whose flag is true: the first flag
        /// covers LinearFeederType, TapeFeederType and TrayReserveType, the second TrayFeederType
        /// and MatrixTrayFeederType, the third ProcessingFeederType. The checks return at the first
        /// match and fall through to the throw otherwise.
        /// </summary>
        private void CheckIdentityForFeederOrReserveType(Identity identity, bool normalFeedersAndTrayReservesAllowed, bool trayFeedersAllowed, bool processingFeedersAllowed)
        {
            if (identity == null)
            {
                // Checked before any type comparison, so a null identity gets this message
                // whatever the flags are.
                throw new ArgumentException("Identity passed in must not be null!");
            }

            // The single & is the non-short-circuit logical AND on bool; both sides are plain
            // reads, so the result equals &&. With the first flag false, a LinearFeederType
            // identity matches none of the later checks and reaches the throw.
            if (identity.ObjectServerType == ObjectServerType.LinearFeederType & normalFeedersAndTrayReservesAllowed) return;
            if (identity.ObjectServerType == ObjectServerType.TapeFeederType & normalFeedersAndTrayReservesAllowed) return;
            if (identity.ObjectServerType == ObjectServerType.TrayReserveType & normalFeedersAndTrayReservesAllowed) return;

            // Tray group, opened by QueryTraysForFeeder with (false, true, false) and by
            // QuerySetupsForFeeder with (true, true, true).
            if (identity.ObjectServerType == ObjectServerType.TrayFeederType & trayFeedersAllowed) return;
            if (identity.ObjectServerType == ObjectServerType.MatrixTrayFeederType & trayFeedersAllowed) return;

            // Processing feeders are admitted only by QueryComponentsForFeeder and
            // QuerySetupsForFeeder, the two callers that pass true as the third flag.
            if (identity.ObjectServerType == ObjectServerType.ProcessingFeederType & processingFeedersAllowed) return;

            // Reached for any type outside the three groups and for a listed type whose group flag
            // is false; the message names the type actually passed.
            throw new ArgumentException(string.Format("Identity passed in does not match a feeder or reserve type! Identity type: '{0}' !", identity.ObjectServerType));
        }

        /// <summary>
        /// Looks the ICommonQueries channel up through SessionManager with the contract name and
        /// the current session; every service call in this class, Initialize included, goes through
        /// here.
        /// </summary>
        private ICommonQueries GetChannel()
        {
            // The key is passed as a literal string next to the generic type argument, and
            // SessionInstance is read on each call, so the lookup always uses this instance's
            // session.
            return SessionManager.GetChannel<ICommonQueries>("ICommonQueries", SessionInstance);
        }
    }
}
