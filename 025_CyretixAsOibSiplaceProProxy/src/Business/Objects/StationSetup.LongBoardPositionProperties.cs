/*
 * Exposes the StationSetup long-board settings: the rear stopper offset, six LBO position values
 * and two LBO use-option flags. Each value is read or written straight through the channel from
 * GetChannel(), with no local caching. Every accessor runs the same bounded retry loop. The loop
 * first tests the session's IsServiceAlive and IsInitializing flags, then either forces a liveness
 * check or makes the remote call. Setters also wrap that loop in a TransactionScope bound to the
 * same SessionInstance and call Commit once it ends. All accessors share the session flags and the
 * retry limit, so one accessor's outcome changes how the next one starts.
 */
#pragma warning disable CS1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    
    
    /// <summary>
    /// There are no comments for StationSetup in the schema.
    /// </summary>
    public sealed partial class StationSetup : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo {

        /// <summary>
        /// Returns the LongBoard Stopper position in the Rear of the machine.
        /// </summary>
        [Documentation("Returns the LongBoard Stopper position in the Rear of the machine.")]
        [Model(false)]
        public double LongBoardStopperOffsetRear {
            // The getter never returns a cached value. Each read goes to the remote object named
            // by OID, ParentId and ServerObjectId, and returns the value from the first call that
            // finishes without an exception.
            get {
                // This default is what the getter returns if the loop ends without a successful
                // call. For example, if MaxNumberOfRetryAttempts casts to 0, the loop body never
                // runs and the caller gets 0d with no remote call at all.
                double result = 0d;
                // The loop body never increments this counter itself. It changes only through the
                // ref arguments passed to ForceCheckAlive and HandleCommunicationError, so the
                // number of passes depends entirely on those helpers.
                int timesRetried = 0;
                // The limit is read again from the session on every pass. A change to
                // MaxNumberOfRetryAttempts during the loop therefore affects the remaining passes
                // of this call.
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // The remote call is attempted when the service is marked alive, or when
                        // the session is initializing even if it is not marked alive. Only the
                        // case where both flags are false diverts to ForceCheckAlive. For example,
                        // IsServiceAlive false with IsInitializing true still goes straight to the
                        // channel.
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            // No value is fetched on this pass. The loop re-evaluates both session
                            // flags on the next pass, using whatever state and counter value the
                            // helper left behind.
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // GetChannel() is called on every attempt rather than once before the
                            // loop. Any channel replaced by the helpers between passes is
                            // therefore used on the next try.
                            result = GetChannel().get_LongBoardStopperOffsetRear(this.OID, this.ParentId, this.ServerObjectId);

                            // The alive flag is set only after the call has returned normally.
                            // Later accessors on this session then skip the ForceCheckAlive branch
                            // until something clears the flag.
                            this.SessionInstance.IsServiceAlive = true;
                            // Leaving here is the only way out of the loop with a fetched value.
                            // Every other pass ends by the counter reaching the limit or by a
                            // rethrown exception.
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        // A WCF communication failure is not rethrown here. The helper receives
                        // the counter and the session, and control falls back to the loop
                        // condition for another pass.
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        // Socket-level failures get the same treatment as communication failures,
                        // so network drops below WCF also lead to a retry instead of an exception
                        // for the caller.
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // Any other exception is logged at ERROR with the property name and type.
                        // It is then rethrown with a bare throw, which keeps the original stack
                        // trace and abandons the remaining attempts.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:double LongBoardStopperOffsetRear: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                // This value is 0d unless the channel call succeeded before the loop ended.
                return result;
            }
            // The setter sends the value to the remote object and returns nothing. A failure is
            // visible to the caller only through an exception from the general catch.
            set {
                    // The scope is created with this accessor's SessionInstance, and the using
                    // block disposes it on every exit path. That includes the rethrow below, which
                    // leaves before Commit is reached.
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        // As in the getter, this counter advances only through the ref calls to
                        // the two helper methods.
                        int retriedTimes = 0;

                        // If the limit casts to zero or less, no remote call is made, but
                        // execution still reaches Commit after the loop.
                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                // This is the same gate as the getter: the call goes ahead when
                                // the service is alive or the session is initializing.
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    // The value is not sent on this pass. The loop rechecks the
                                    // flags and the counter before trying again.
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // The value is forwarded unchanged together with the three
                                    // object identifiers. No validation or conversion happens in
                                    // this setter.
                                    GetChannel().set_LongBoardStopperOffsetRear(this.OID, this.ParentId, this.ServerObjectId, value);

                                    // Marking the service alive after a successful write lets
                                    // following reads and writes on the same session go directly
                                    // to the channel.
                                    this.SessionInstance.IsServiceAlive = true;
                                    // The break skips the remaining attempts and continues at
                                    // Commit.
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                // The exception is handed to the helper and swallowed here, so the
                                // write is retried while the counter stays below the limit.
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                // Socket errors follow the same retry path as
                                // CommunicationException.
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                // An unexpected exception is logged and rethrown. The using block
                                // then disposes the scope without calling Commit.
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:double LongBoardStopperOffsetRear: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit is reached after the loop ends, whether it ended through the
                        // break on success or through the counter reaching the limit.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// The attribute declares a range of -2000 to 2000. The setter shown here does not check
        /// the value against it before sending it.
        /// </summary>
        [RangeValue(-2000, 2000)]
        [Model(false)]
        public double LBOPosition11 {
            // The reads are the same as for the stopper offset. Only the remote getter name and
            // the log text differ, and the result defaults to 0d when no call succeeds.
            get {
                double result = 0d;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // A call is made when the service is alive or the session is initializing.
                        // Otherwise ForceCheckAlive runs and no value is read on that pass.
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // The value comes from the remote object named by the three
                            // identifiers. The fresh channel is fetched on each attempt.
                            result = GetChannel().get_LBOPosition11(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // The log text names LBOPosition11, so errors from the different accessors
                        // can be told apart in the log.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition11: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // The write runs inside a TransactionScope bound to this accessor's SessionInstance,
            // with the same retry rules as the getter.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // The value is passed through as given, even if it lies
                                    // outside the declared -2000 to 2000 range.
                                    GetChannel().set_LBOPosition11(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition11: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // This Commit also runs if every attempt failed with communication or
                        // socket errors and the counter reached the limit.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// Same declared range of -2000 to 2000 as the other LBO position values, with no check in
        /// this accessor.
        /// </summary>
        [RangeValue(-2000, 2000)]
        [Model(false)]
        public double LBOPosition12 {
            // Reads LBOPosition12 remotely with the shared retry pattern. It returns 0d if the
            // loop runs out of passes.
            get {
                double result = 0d;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // Only a call that returns normally reaches the alive flag and the
                            // break that follow.
                            result = GetChannel().get_LBOPosition12(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // Unexpected exceptions are logged with this property's name and then
                        // rethrown unchanged.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition12: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // The setter mirrors the getter's retry loop inside a session-bound TransactionScope.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // Writes the value to the remote object identified by OID,
                                    // ParentId and ServerObjectId.
                                    GetChannel().set_LBOPosition12(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition12: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit runs after the loop, whichever way the loop ended, except when an
                        // exception escapes.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// The declared range is -2000 to 2000. This property is the first of the second pair of
        /// LBO position values.
        /// </summary>
        [RangeValue(-2000, 2000)]
        [Model(false)]
        public double LBOPosition21 {
            // Reads LBOPosition21 through the shared retry loop and defaults to 0d.
            get {
                double result = 0d;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // The channel is fetched again on each pass, so a replacement made by
                            // the helpers is picked up by the next try.
                            result = GetChannel().get_LBOPosition21(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // Only exceptions other than CommunicationException and SocketException
                        // reach this handler. They end the read immediately.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition21: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // The write is retried under the same conditions as the read and then committed on the
            // session's scope.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // The value is sent unchanged. The three identifiers select
                                    // the remote object.
                                    GetChannel().set_LBOPosition21(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition21: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit follows the loop. An exception escaping the loop skips it.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// Same declared range of -2000 to 2000, with no check in this setter.
        /// </summary>
        [RangeValue(-2000, 2000)]
        [Model(false)]
        public double LBOPosition22 {
            // Reads LBOPosition22 with the shared retry pattern and returns 0d when no call
            // succeeds.
            get {
                double result = 0d;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // A successful return here sets the session alive for every later
                            // accessor.
                            result = GetChannel().get_LBOPosition22(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // The error is logged with this property's name before the bare rethrow.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition22: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // The setter has the same structure as the other setters, and only the remote method
            // name differs.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // Forwards the caller's value to the remote setter.
                                    GetChannel().set_LBOPosition22(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPosition22: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit runs once the loop has ended without an escaping exception.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// Same declared range of -2000 to 2000. The value is passed through the same way as the
        /// numbered LBO positions.
        /// </summary>
        [RangeValue(-2000, 2000)]
        [Model(false)]
        public double LBOPositionReverseArea1 {
            // Reads LBOPositionReverseArea1 remotely and returns 0d if no attempt succeeds.
            get {
                double result = 0d;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // With neither flag set, this pass only runs the liveness check.
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // The three identifiers locate the remote object for this reverse-area
                            // value.
                            result = GetChannel().get_LBOPositionReverseArea1(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // The log message names this property before the exception is rethrown to
                        // the caller.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPositionReverseArea1: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // Sends the value through the retrying channel call inside a session-bound
            // TransactionScope.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // The value is passed unchanged. The declared range is not
                                    // enforced here.
                                    GetChannel().set_LBOPositionReverseArea1(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPositionReverseArea1: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit is reached after success or after the counter hits the limit.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// Same declared range of -2000 to 2000 as the first reverse-area value.
        /// </summary>
        [RangeValue(-2000, 2000)]
        [Model(false)]
        public double LBOPositionReverseArea2 {
            // Reads LBOPositionReverseArea2 with the shared retry loop and defaults to 0d.
            get {
                double result = 0d;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // A normal return stores the result, marks the service alive and
                            // leaves the loop.
                            result = GetChannel().get_LBOPositionReverseArea2(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // Non-communication exceptions are logged here and stop the read.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPositionReverseArea2: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // Write path for the second reverse-area value, with the same retry and commit
            // sequence.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // Forwards the value with the object identifiers to the remote
                                    // setter.
                                    GetChannel().set_LBOPositionReverseArea2(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:double LBOPositionReverseArea2: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit runs after the loop unless an exception escaped.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// This flag has no declared range. Only the Model attribute is applied.
        /// </summary>
        [Model(false)]
        public bool LBOUseOpt11 {
            // Reads the LBOUseOpt11 flag remotely. Reads of this flag and the bool path below
            // start from false instead of 0d.
            get {
                // If no attempt succeeds, or the limit casts to zero or less, callers receive
                // false. That looks the same as a real false value from the server.
                bool result = false;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // The boolean is fetched from the remote object named by the three
                            // identifiers.
                            result = GetChannel().get_LBOUseOpt11(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // The log text names the bool LBOUseOpt11 property before the rethrow.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt11: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // Writes the flag through the same retrying, session-scoped sequence used by the
            // double setters.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // The caller's true or false is forwarded as given.
                                    GetChannel().set_LBOUseOpt11(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt11: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit runs after the loop, whichever way the loop ended, unless an
                        // exception escaped.
                        tr.Commit();
                    }
            }
        }

        /// <summary>
        /// This second use-option flag also has only the Model attribute and no range.
        /// </summary>
        [Model(false)]
        public bool LBOUseOpt12 {
            // Reads LBOUseOpt12 remotely and returns false when the loop ends without a successful
            // call.
            get {
                bool result = false;
                int timesRetried = 0;
                while (timesRetried < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref timesRetried);
                        }
                        else
                        {
                            // A successful call here marks the session alive and ends the loop.
                            result = GetChannel().get_LBOUseOpt12(this.OID, this.ParentId, this.ServerObjectId);

                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (global::System.ServiceModel.CommunicationException e1)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e1, this.SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException e2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref timesRetried, e2, this.SessionInstance);
                    }
                    catch(global::System.Exception exc)
                    {
                        // Unexpected exceptions are logged with this property's name and rethrown,
                        // ending the read.
                        Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt12: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                        throw;
                    }
                }
                return result;
            }
            // The last setter in the class, using the same transaction and retry sequence as the
            // others.
            set {
                    using(TransactionScope tr = new TransactionScope(this.SessionInstance)) {
                        int retriedTimes = 0;

                        while (retriedTimes < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retriedTimes);
                                }
                                else
                                {
                                    // Sends the flag value unchanged to the remote object.
                                    GetChannel().set_LBOUseOpt12(this.OID, this.ParentId, this.ServerObjectId, value);

                                    this.SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (global::System.ServiceModel.CommunicationException e1)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e1, this.SessionInstance);
                            }
                            catch (global::System.Net.Sockets.SocketException e2)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriedTimes, e2, this.SessionInstance);
                            }
                            catch(global::System.Exception exc)
                            {
                                Common.Proxy.Logging.Logger.DoLog("StationSetup:bool LBOUseOpt12: Got exception!", Common.Proxy.Logging.Logger.LogLevel.ERROR, exc);
                                throw;
                            }
                        }

                        // Commit follows the loop, including when every attempt failed with a
                        // handled communication or socket error.
                        tr.Commit();
                    }
            }
        }
    }
}
