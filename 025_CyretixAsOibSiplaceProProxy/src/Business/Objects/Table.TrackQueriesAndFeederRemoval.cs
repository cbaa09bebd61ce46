/*
 * Forwards table-level feeder, track and offset operations to a remote service through the channel
 * from GetChannel, passing this table's OID first on every call. Every member runs the same retry
 * loop. While the session is neither alive nor initializing, ReliableChannelHelper.ForceCheckAlive
 * is called instead of the channel. A successful call sets SessionInstance.IsServiceAlive and
 * breaks out. CommunicationException and SocketException go to
 * ReliableChannelHelper.HandleCommunicationError, with the attempt counter passed by reference.
 * The two properties call the channel without a transaction. The methods open a TransactionScope
 * on the session, commit it after the loop, and eight of them then pass their outcome to an
 * On...BusinessRuleCheck call.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using System;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    public sealed partial class Table : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Asks the service whether any component on this table is fixed, with no transaction
        /// around the call. Any exception other than the two communication types is logged and
        /// rethrown from inside the loop, which ends the retries at once.
        /// </summary>
        [Model(false)]
        public bool IsAnyComponentFixed
        {
            get
            {
                // Default result returned when the loop ends without a successful call. For
                // example, with MaxNumberOfRetryAttempts at 0 the body never runs and the getter
                // returns false.
                bool res = false;
                int i = 0;
                // The loop body never increments i itself. The counter only moves through the
                // helpers that receive it by reference, so the loop ends by break, by those
                // helpers pushing i to the limit, or by an exception escaping.
                while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        // While the session is marked dead, no channel call is made; the liveness
                        // check runs instead. During initialization this check is bypassed, so
                        // calls go straight to the channel even though the session is not yet
                        // marked alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // The continue re-tests the loop condition with whatever value of i
                            // ForceCheckAlive left, and then re-checks IsServiceAlive before
                            // trying the channel.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        // A fresh channel is requested on every attempt, so a retry after a
                        // communication error does not reuse the channel object that just failed.
                        res = GetChannel().get_IsAnyComponentFixed(OID);

                        // Marks the shared session as alive after a successful round trip. Later
                        // calls on any object using this session then skip the ForceCheckAlive
                        // branch.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        // Communication failures do not rethrow here. The loop goes on with the
                        // counter the helper hands back, and if the limit is reached the getter
                        // returns the default false.
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        // Socket-level failures take the same path as communication failures, with
                        // the same helper and the same shared counter.
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The message names the runtime type and the property. The bare throw
                        // keeps the original stack trace for the caller.
                        Logger.DoLog($"{GetType().Name}:bool IsAnyComponentFixed: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                // Either the service's answer or false if no attempt succeeded. A caller therefore
                // cannot tell "no fixed component" from "service unreachable" by the value alone.
                return res;
            }
        }

        /// <summary>
        /// Mirror of IsAnyComponentFixed that asks the service about unfixed components instead. It
        /// has the same retry rules, the same false default when attempts run out, and the same
        /// log-and-rethrow for other exceptions.
        /// </summary>
        [Model(false)]
        public bool IsAnyComponentUnfixed
        {
            get
            {
                bool res = false;
                int i = 0;
                while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        res = GetChannel().get_IsAnyComponentUnfixed(OID);

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog($"{GetType().Name}:bool IsAnyComponentUnfixed: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                return res;
            }
        }

        /// <summary>
        /// Asks the service to move feeders off blocked tracks inside a session transaction. The
        /// boolean it gets back is then handed to OnShiftFeedersFromBlockedTracksBusinessRuleCheck,
        /// whose return value becomes the result.
        /// </summary>
        public bool ShiftFeedersFromBlockedTracks()
        {
            try
            {
                // Here res only receives result after the loop. The business rule check may then
                // replace it, so the value returned can differ from what the service said.
                bool res = false;
                bool result = false;
                // The scope is bound to the session for the duration of the remote call. Any
                // exception escaping the loop leaves the using block before Commit is reached.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    // Only communication and socket exceptions are caught inside this loop. Any
                    // other exception goes straight to the outer catch, bypassing Commit.
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            result = GetChannel().ShiftFeedersFromBlockedTracks(OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    // When every attempt fails with a communication error, result is still false
                    // here, and that false is committed and passed on to the rule check.
                    res = result;
                    // Commit runs whether or not the service call succeeded, provided no exception
                    // escaped the loop.
                    transactionScope.Commit();
                }
                // Called after the transaction has been committed and disposed, so whatever it
                // does runs outside that scope.
                res = OnShiftFeedersFromBlockedTracksBusinessRuleCheck(res);
                return res;
            }
            catch (Exception ex)
            {
                // Covers the transaction scope, the retry loop and the rule check alike. Each is
                // logged under the method name and rethrown unchanged.
                Logger.DoLog($"{GetType().Name}.ShiftFeedersFromBlockedTracks(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Sends the fix or unfix request for this table's feeders, and optionally its components,
        /// to the service inside a transaction. Afterwards it runs
        /// OnFixFeedersAndComponentsBusinessRuleCheck with the same two flags; that call returns
        /// nothing and cannot change the outcome.
        /// </summary>
        public void FixFeedersAndComponents(bool bFix, bool bApplyToComponentsAlso)
        {
            try
            {
                // The flags are copied into locals, and those locals are what the retry loop sends
                // on each attempt.
                bool _bFix = bFix;
                bool _bApplyToComponentsAlso = bApplyToComponentsAlso;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // No return value comes back from this channel call. A communication
                            // failure that exhausts the attempts therefore ends the method
                            // silently, and the method still commits and runs the rule check.
                            GetChannel().FixFeedersAndComponents(OID, _bFix, _bApplyToComponentsAlso);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    transactionScope.Commit();
                }
                // Receives the caller's original arguments, not the copies, and runs only after a
                // successful commit path.
                OnFixFeedersAndComponentsBusinessRuleCheck(bFix, bApplyToComponentsAlso);
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.FixFeedersAndComponents(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service for the end track a feeder type would occupy when placed at
        /// nStartTrack. The answer is returned as is, with no business rule check.
        /// </summary>
        public int GetEndTrack(int nStartTrack, IFeederType feederType)
        {
            try
            {
                int _nStartTrack = nStartTrack;
                // The feeder type is sent by OID, which requires it to be an ObjectBase. A null or
                // foreign implementation throws here, before any transaction opens, and is logged
                // by the outer catch.
                int _PT_IN_OID = ((ObjectBase)feederType).OID;
                int res = 0;
                // Stays 0 if no attempt succeeds. For example, GetEndTrack(5, type) with the
                // service unreachable until the limit returns 0, not a track at or after 5.
                int _pEndTrackNumber = 0;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            _pEndTrackNumber = GetChannel().GetEndTrack(OID, _nStartTrack, _PT_IN_OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    // The channel result is copied into res before Commit, so the value is fixed
                    // before the scope is committed.
                    res = _pEndTrackNumber;
                    transactionScope.Commit();
                }
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.GetEndTrack(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Variant of GetEndTrack that calls the service's
        /// GetEndTrackWithOutAdditionalBlockedTracks operation. Unlike GetEndTrack, it lets a
        /// business rule check adjust the returned track number.
        /// </summary>
        public int GetEndTrackWithOutAdditionalBlockedTracks(int nStartTrack, IFeederType feederType)
        {
            try
            {
                int _nStartTrack = nStartTrack;
                // Same OID extraction as in GetEndTrack. It fails before the transaction for a
                // null or non-ObjectBase feeder type.
                int _PT_IN_OID = ((ObjectBase)feederType).OID;
                int res = 0;
                int _pEndTrackNumber = 0;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            _pEndTrackNumber = GetChannel().GetEndTrackWithOutAdditionalBlockedTracks(OID, _nStartTrack, _PT_IN_OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pEndTrackNumber;
                    transactionScope.Commit();
                }
                // Receives the service's track number plus the original start track and feeder
                // type object, and its return value replaces res. A 0 from exhausted retries also
                // passes through this check.
                res = OnGetEndTrackWithOutAdditionalBlockedTracksBusinessRuleCheck(res, nStartTrack, feederType);
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.GetEndTrackWithOutAdditionalBlockedTracks(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service how many tracks the given feeder type takes up from nStartTrack, inside
        /// a transaction. The count is returned without a business rule check, and it is 0 when
        /// every attempt fails with a communication error.
        /// </summary>
        public int GetTrackCount(int nStartTrack, IFeederType feederType)
        {
            try
            {
                int _nStartTrack = nStartTrack;
                // A null or non-ObjectBase feeder type fails here and reaches the outer catch,
                // which logs it as GetTrackCount.
                int _PT_IN_OID = ((ObjectBase)feederType).OID;
                int res = 0;
                int _pTrackCount = 0;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            _pTrackCount = GetChannel().GetTrackCount(OID, _nStartTrack, _PT_IN_OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pTrackCount;
                    transactionScope.Commit();
                }
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.GetTrackCount(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service whether the feeder type may be placed starting at startTrack. The
        /// answer is returned unmodified, with no business rule check. False covers both "not
        /// allowed" and "no successful attempt".
        /// </summary>
        public bool IsFeederAllowed(int startTrack, IFeederType feederType)
        {
            try
            {
                int _startTrack = startTrack;
                // The feeder type must be an ObjectBase for its OID to be read; otherwise the cast
                // throws before the transaction is opened.
                int _PT_IN_OID = ((ObjectBase)feederType).OID;
                bool res = false;
                bool _pIsAllowed = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            _pIsAllowed = GetChannel().IsFeederAllowed(OID, _startTrack, _PT_IN_OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pIsAllowed;
                    transactionScope.Commit();
                }
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.IsFeederAllowed(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Reads this table's X, Y and Z offset from the service inside a transaction. It hands the
        /// three values back through out parameters, with no business rule check.
        /// </summary>
        public void GetOffset(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                // Local copies are needed because the channel takes the values by ref, and out
                // parameters are copied over only once the loop has finished.
                double _pdX = 0.0;
                double _pdY = 0.0;
                double _pdZ = 0.0;
                // The out parameters are given 0.0 up front.
                pdX = 0.0;
                pdY = 0.0;
                pdZ = 0.0;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The service writes all three coordinates into the ref locals in one
                            // call. A retry overwrites whatever an earlier failed attempt may have
                            // left.
                            GetChannel().GetOffset(OID, ref _pdX, ref _pdY, ref _pdZ);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    // Copied before Commit. If every attempt fails with a communication error, the
                    // caller receives 0.0 for all three axes.
                    pdX = _pdX;
                    pdY = _pdY;
                    pdZ = _pdZ;
                    transactionScope.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.GetOffset(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Sends a new X, Y and Z offset for this table to the service inside a transaction. It
        /// then calls OnSetOffsetBusinessRuleCheck with the caller's original values; that call
        /// returns nothing.
        /// </summary>
        public void SetOffset(double dX, double dY, double dZ)
        {
            try
            {
                double _dX = dX;
                double _dY = dY;
                double _dZ = dZ;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The call returns nothing. Exhausted communication retries therefore
                            // look the same to the caller as success, and the rule check still
                            // runs afterwards.
                            GetChannel().SetOffset(OID, _dX, _dY, _dZ);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    transactionScope.Commit();
                }
                // Runs only if nothing threw before it, after the scope has been committed and
                // disposed.
                OnSetOffsetBusinessRuleCheck(dX, dY, dZ);
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.SetOffset(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service to place a feeder on this table at lStartTrack, optionally marked
        /// fixed, inside a transaction. The service's boolean is then passed to
        /// OnLoadFeederBusinessRuleCheck together with the original arguments, and that check's
        /// return value is what the caller gets.
        /// </summary>
        public bool LoadFeeder(IFeeder pFeeder, int lStartTrack, bool bIsFixed)
        {
            try
            {
                // The feeder is identified to the service by its OID. A null or non-ObjectBase
                // feeder throws before the transaction starts.
                int _PT_IN_OID = ((ObjectBase)pFeeder).OID;
                int _lStartTrack = lStartTrack;
                bool _bIsFixed = bIsFixed;
                bool res = false;
                bool _pRetVal = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The feeder OID comes before the start track in the channel call,
                            // unlike the public method's argument order.
                            _pRetVal = GetChannel().LoadFeeder(OID, _PT_IN_OID, _lStartTrack, _bIsFixed);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pRetVal;
                    transactionScope.Commit();
                }
                // The check sees false both when the service refused the placement and when no
                // attempt succeeded.
                res = OnLoadFeederBusinessRuleCheck(res, pFeeder, lStartTrack, bIsFixed);
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.LoadFeeder(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service to clear whatever feeder sits on track lTrack, inside a transaction.
        /// The service's boolean is passed to OnRemoveFeederFromTrackBusinessRuleCheck with the
        /// track number, and the check's return value becomes the result.
        /// </summary>
        public bool RemoveFeederFromTrack(int lTrack)
        {
            try
            {
                int _lTrack = lTrack;
                bool res = false;
                bool _pRemove = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // Only the table OID and the track number are sent; no feeder object
                            // is involved, unlike RemoveFeeder.
                            _pRemove = GetChannel().RemoveFeederFromTrack(OID, _lTrack);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pRemove;
                    transactionScope.Commit();
                }
                // Runs after commit. It receives false when every attempt hit a communication
                // error, the same as a refused removal.
                res = OnRemoveFeederFromTrackBusinessRuleCheck(res, lTrack);
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.RemoveFeederFromTrack(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service which track a feeder occupies on this table. The track comes back
        /// through plTrack and the service's success flag through the return value, with no
        /// business rule check applied.
        /// </summary>
        public bool GetFeederTrack(IFeeder pFeeder, out int plTrack)
        {
            try
            {
                int _PT_IN_OID = ((ObjectBase)pFeeder).OID;
                int _plTrack = 0;
                // The out value starts at 0, and 0 is also what the caller receives when no
                // attempt succeeds.
                plTrack = 0;
                bool res = false;
                bool _pRes = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The service fills the track through a ref local and reports success
                            // separately. Callers should rely on the boolean rather than on
                            // plTrack alone.
                            _pRes = GetChannel().GetFeederTrack(OID, _PT_IN_OID, ref _plTrack);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    // Both outputs are assigned before Commit, taken from the last successful
                    // attempt or left at their zero defaults.
                    plTrack = _plTrack;
                    res = _pRes;
                    transactionScope.Commit();
                }
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.GetFeederTrack(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service whether the given feeder belongs to this table, inside a transaction.
        /// The boolean is returned unmodified, with no rule check, and false also results when
        /// every attempt fails with a communication error.
        /// </summary>
        public bool HasFeeder(IFeeder pFeeder)
        {
            try
            {
                // Throws before the transaction for a null feeder or one that is not an
                // ObjectBase, and the outer catch logs it as HasFeeder.
                int _PT_IN_OID = ((ObjectBase)pFeeder).OID;
                bool res = false;
                bool _pHasFeeder = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            _pHasFeeder = GetChannel().HasFeeder(OID, _PT_IN_OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pHasFeeder;
                    transactionScope.Commit();
                }
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.HasFeeder(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service to remove a tray reserve from this table, inside a transaction. The
        /// service's boolean and the original reserve object go to
        /// OnRemoveTrayReserveBusinessRuleCheck, whose return value is the result.
        /// </summary>
        public bool RemoveTrayReserve(TrayReserve pTrayReserve)
        {
            try
            {
                // Unlike the feeder methods, a null reserve does not throw. It is sent to the
                // service as a null OID, so the service decides what a null reserve means.
                int? _PT_IN_OID = ((pTrayReserve != null) ? new int?(pTrayReserve.OID) : null);
                bool res = false;
                bool _pRemoveReserve = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            _pRemoveReserve = GetChannel().RemoveTrayReserve(OID, _PT_IN_OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pRemoveReserve;
                    transactionScope.Commit();
                }
                // The check gets the original reserve object, which can be null here, rather than
                // the OID that was sent.
                res = OnRemoveTrayReserveBusinessRuleCheck(res, pTrayReserve);
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.RemoveTrayReserve(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service to remove the given feeder from this table, inside a transaction. The
        /// service's boolean then goes through OnRemoveFeederBusinessRuleCheck with the feeder
        /// object, and the check's return value is what the caller receives.
        /// </summary>
        public bool RemoveFeeder(IFeeder pFeeder)
        {
            try
            {
                // A null feeder, or one that is not an ObjectBase, throws here, so no transaction
                // is opened and no removal is requested.
                int _PT_IN_OID = ((ObjectBase)pFeeder).OID;
                bool res = false;
                bool _pRemove = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            _pRemove = GetChannel().RemoveFeeder(OID, _PT_IN_OID);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                        }
                        catch (SocketException exception2)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exception2, SessionInstance);
                        }
                    res = _pRemove;
                    transactionScope.Commit();
                }
                // Runs after the committed scope has been disposed. It sees false for both a
                // refused removal and exhausted communication retries.
                res = OnRemoveFeederBusinessRuleCheck(res, pFeeder);
                return res;
            }
            catch (Exception ex)
            {
                Logger.DoLog($"{GetType().Name}.RemoveFeeder(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
    }
}
