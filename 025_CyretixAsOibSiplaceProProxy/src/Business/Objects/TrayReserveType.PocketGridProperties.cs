/*
 * Exposes the pocket-grid settings of a tray reserve type as properties: the grid dimensions, the
 * pocket spacing and size, the margin settings and a read-only tray feeder list. Each read or
 * write is forwarded to a remote channel operation, addressed by this object's OID. Every accessor
 * runs the same bounded loop over SessionInstance.MaxNumberOfRetryAttempts. It calls the channel
 * only while the session is marked alive or initializing, and otherwise asks ReliableChannelHelper
 * to check liveness. Communication and socket failures go to that helper, which moves the shared
 * attempt counter by reference; any other exception is logged as fatal and rethrown. Setters wrap
 * the loop in a TransactionScope on the same session and commit after it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Tray reserveType
    /// evaluates information about mounting offsets on a tray configuration
    /// </summary>
    public sealed partial class TrayReserveType : ServerObjectBase, IReserveType
    {
        /// <summary>
        /// Specify the number of Columns of the Waffle Pack Tray
        /// </summary>
        [DefaultValue(1)]
        [Documentation("Specify the number of Columns of the Waffle Pack Tray")]
        [Model(false)]
        public int Columns
        {
            // Reads the column count from the service. The value comes only from get_Columns on
            // the channel that GetChannel returns, addressed by this object's OID.
            get
            {
                // Fallback result: if the loop ends without a successful call, the getter returns
                // 0, not the declared DefaultValue of 1.
                var columns = 0;

                // The header has no increment, so n changes only through ForceCheckAlive and
                // HandleCommunicationError, which take it by reference. Those helpers decide when
                // the attempt limit is reached. With MaxNumberOfRetryAttempts of 0 the body never
                // runs and 0 is returned.
                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // The remote call is attempted only while the session counts as alive or
                        // is still initializing. During initialization the call goes ahead even
                        // when IsServiceAlive is false.
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            columns = GetChannel().get_Columns(OID);

                            // A successful call sets the shared liveness flag on the session, so
                            // later accessors on the same session go straight to the channel
                            // instead of a liveness check.
                            SessionInstance.IsServiceAlive = true;

                            // Leaving at once on success keeps each property access to a single
                            // remote read.
                            break;
                        }

                        // Reached only when the session is neither alive nor initializing. The
                        // liveness check is delegated, and the counter is passed by reference so
                        // the helper can move the loop toward its limit.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // Communication failures are not rethrown here. The helper receives the
                        // counter, the exception and the session, and the loop runs again while n
                        // stays below the limit.
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        // Socket failures get the same treatment as communication failures. Both
                        // specific catch clauses must stay ahead of the general Exception clause,
                        // as C# requires.
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is logged at Fatal level with the property name in the
                        // message, and it ends the retry loop.
                        Logger.DoLog("TrayReserveType:int Columns: Got exception!", Logger.LogLevel.Fatal, ex);

                        // A bare throw rethrows the original exception with its stack trace
                        // intact, so callers see the channel's own error rather than a wrapped
                        // one.
                        throw;
                    }
                }

                // The value is either the last successful channel result or the 0 fallback;
                // nothing here distinguishes the two for the caller.
                return columns;
            }

            // Writes the column count through set_Columns, running the getter's attempt loop
            // inside a session transaction.
            set
            {
                // The scope is created on the same SessionInstance that the channel calls use. The
                // using block disposes it even when an exception escapes the loop.
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    // As in the getter, n advances only inside the helper calls, never in the loop
                    // header.
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The value is forwarded as given; no check for zero or negative
                                // column counts happens in this accessor.
                                GetChannel().set_Columns(OID, value);

                                // Marks the session alive after a successful write, exactly as a
                                // successful read does.
                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("TrayReserveType:int Columns: Got exception!", Logger.LogLevel.Fatal, ex);

                            // Rethrowing leaves the using block before Commit is reached, so the
                            // scope is disposed without a commit.
                            throw;
                        }
                    }

                    // Commit runs once the loop exits, whether by break after a successful write
                    // or by n reaching MaxNumberOfRetryAttempts. Only an exception rethrown from
                    // the general catch skips it.
                    transaction.Commit();
                }

            }
        }

        /// <summary>
        /// Specify the number of Rows of the Waffle Pack Tray
        /// </summary>
        [DefaultValue(1)]
        [Documentation("Specify the number of Rows of the Waffle Pack Tray")]
        [Model(false)]
        public int Rows
        {
            // Reads the row count through get_Rows using the same attempt rules as Columns.
            get
            {
                // The fallback is 0 when no attempt succeeds, while the declared DefaultValue is
                // 1.
                var rows = 0;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // If the session is not marked alive and is not initializing, this pass
                        // skips the channel and goes to the liveness check below.
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            rows = GetChannel().get_Rows(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The log text names Rows, so failures in this accessor can be told apart
                        // from Columns in the fatal log.
                        Logger.DoLog("TrayReserveType:int Rows: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                return rows;
            }

            // Writes the row count with set_Rows inside its own transaction. Setting Rows and
            // Columns together costs two transactions and two round trips.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The value is passed on unchanged, with no local check of its
                                // range.
                                GetChannel().set_Rows(OID, value);

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("TrayReserveType:int Rows: Got exception!", Logger.LogLevel.Fatal, ex);

                            throw;
                        }
                    }

                    // Commit follows the loop as in Columns. It is bypassed only when the general
                    // catch rethrows.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// SeperationDistance (in x) from first to last pocket
        /// </summary>
        [DefaultValue(0)]
        [Documentation("SeperationDistance (in x) from first to last pocket")]
        [Model(false)]
        public double SeperationDistanceX
        {
            // Reads the X separation as a double through get_SeperationDistanceX. The property
            // name uses the same spelling as the channel operation it calls.
            get
            {
                // The fallback 0.0 matches the declared DefaultValue of 0, so an exhausted loop
                // looks like an unset distance.
                var seperationDistanceX = 0.0;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            // The double from the channel is returned as is; no unit conversion or
                            // rounding is applied here.
                            seperationDistanceX = GetChannel().get_SeperationDistanceX(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType:double SeperationDistanceX: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                return seperationDistanceX;
            }

            // Sends the X separation through set_SeperationDistanceX in a transaction of its own.
            // X and Y are written and committed separately.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The value reaches the channel unchanged; negative distances are
                                // not filtered in this accessor.
                                GetChannel().set_SeperationDistanceX(OID, value);

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("TrayReserveType:double SeperationDistanceX: Got exception!", Logger.LogLevel.Fatal, ex);

                            throw;
                        }
                    }

                    // Commits the X write alone; a later failure while writing Y does not undo
                    // this commit here.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// SeperationDistance (in y) from first to last pocket
        /// </summary>
        [DefaultValue(0)]
        [Documentation("SeperationDistance (in y) from first to last pocket")]
        [Model(false)]
        public double SeperationDistanceY
        {
            // Mirror of SeperationDistanceX for the Y axis, reading through
            // get_SeperationDistanceY.
            get
            {
                // Falls back to 0.0 when no attempt reaches the channel successfully.
                var seperationDistanceY = 0.0;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            seperationDistanceY = GetChannel().get_SeperationDistanceY(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        // Same liveness path as the other getters; the shared counter is again
                        // advanced only by the helper.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType:double SeperationDistanceY: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                return seperationDistanceY;
            }

            // Writes the Y separation with set_SeperationDistanceY under the same transaction and
            // retry rules as the X setter.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                GetChannel().set_SeperationDistanceY(OID, value);

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("TrayReserveType:double SeperationDistanceY: Got exception!", Logger.LogLevel.Fatal, ex);

                            throw;
                        }
                    }

                    // Commits after the loop; a rethrown non-communication exception skips it.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// PocketWidth of Receptacle
        /// </summary>
        [DefaultValue(0)]
        [Documentation("PocketWidth of Receptacle")]
        [Model(false)]
        public double PocketWidth
        {
            // Reads the pocket width through get_PocketWidth with the shared retry rules.
            get
            {
                // Returns 0.0 if every attempt fails or the loop never runs.
                var pocketWidth = 0.0;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            pocketWidth = GetChannel().get_PocketWidth(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The fatal log text names PocketWidth to identify this accessor.
                        Logger.DoLog("TrayReserveType:double PocketWidth: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                return pocketWidth;
            }

            // Writes the pocket width with set_PocketWidth inside a session transaction.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The width is forwarded as given; zero or negative values are not
                                // rejected here.
                                GetChannel().set_PocketWidth(OID, value);

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("TrayReserveType:double PocketWidth: Got exception!", Logger.LogLevel.Fatal, ex);

                            throw;
                        }
                    }

                    // Commit runs after the loop ends by success or by exhausting the attempts.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// PocketLength of Receptacle
        /// </summary>
        [DefaultValue(0)]
        [Documentation("PocketLength of Receptacle")]
        [Model(false)]
        public double PocketLength
        {
            // Reads the pocket length through get_PocketLength, following the same pattern as
            // PocketWidth.
            get
            {
                // The fallback 0.0 is returned when no channel call succeeds.
                var pocketLength = 0.0;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            pocketLength = GetChannel().get_PocketLength(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType:double PocketLength: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                return pocketLength;
            }

            // Writes the pocket length with set_PocketLength. Width and length are separate round
            // trips, each committed on its own.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                GetChannel().set_PocketLength(OID, value);

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("TrayReserveType:double PocketLength: Got exception!", Logger.LogLevel.Fatal, ex);

                            throw;
                        }
                    }

                    // Commits the length write after the attempt loop.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Specify if the margin is symmetric
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Specify if the margin is symmetric")]
        [Model(false)]
        public bool SymmetricMargins
        {
            // Reads the symmetric-margin flag through get_SymmetricMargins.
            get
            {
                // The fallback is false while the declared DefaultValue is true, so an exhausted
                // loop and a stored false return the same value.
                var symmetricMargins = false;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            // The flag is taken from the channel as is; no margin values are read
                            // or adjusted alongside it.
                            symmetricMargins = GetChannel().get_SymmetricMargins(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType:bool SymmetricMargins: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                return symmetricMargins;
            }

            // Writes the flag through set_SymmetricMargins under a session transaction. No other
            // margin property is changed by this accessor.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // Passes the flag unchanged to the channel for this OID.
                                GetChannel().set_SymmetricMargins(OID, value);

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("TrayReserveType:bool SymmetricMargins: Got exception!", Logger.LogLevel.Fatal, ex);

                            throw;
                        }
                    }

                    // Commits after the loop as the other setters do.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns a string Array of the available Tray Feeders
        /// </summary>
        [Documentation("Returns a string Array of the available Tray Feeders")]
        [Model(false)]
        public ArrayList TrayFeederList
        {
            // Read-only: with no setter, the list can come only from get_TrayFeederList.
            get
            {
                // Stays null if no attempt succeeds, so callers must handle null as well as an
                // empty list.
                ArrayList trayFeederList = null;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            // The ArrayList returned by the channel is handed back to the caller
                            // directly, with no filtering.
                            trayFeederList = GetChannel().get_TrayFeederList(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The log text carries the full ArrayList type name, unlike the shorter
                        // type names used by the other accessors.
                        Logger.DoLog("TrayReserveType:System.Collections.ArrayList TrayFeederList: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                // Returns either the channel's list or null; the getter never builds an empty list
                // itself.
                return trayFeederList;
            }
        }


        /// <summary>
        /// Specify the margin definition to describe additional offset on the left of reserves
        /// </summary>
        [RangeValue(0, 999.999)]
        [DefaultValue(2.5)]
        [Documentation("Specify the margin definition to describe additional offset on the left of reserves")]
        [Model(false)]
        public double LeftMarginEx
        {
            // Reads the left margin through get_LeftMarginEx with the shared retry rules.
            get
            {
                // Falls back to 0.0, which differs from the declared DefaultValue of 2.5 and lies
                // at the lower edge of the declared range.
                var leftMarginEx = 0.0;

                for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            leftMarginEx = GetChannel().get_LeftMarginEx(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }

                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TrayReserveType:double LeftMarginEx: Got exception!", Logger.LogLevel.Fatal, ex);

                        throw;
                    }
                }

                return leftMarginEx;
            }

            // Writes the left margin through set_LeftMarginEx inside a session transaction.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (var n = 0; n < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The value is forwarded as given. The RangeValue bounds of 0 to
                                // 999.999 are not checked in this accessor; for example, 1000.0
                                // reaches set_LeftMarginEx unchanged.
                                GetChannel().set_LeftMarginEx(OID, value);

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Logs and rethrows, so the using block is left without reaching
                            // Commit.
                            Logger.DoLog("TrayReserveType:double LeftMarginEx: Got exception!", Logger.LogLevel.Fatal, ex);

                            throw;
                        }
                    }

                    // Commit runs after the loop, including when the attempts ran out without a
                    // successful write.
                    transaction.Commit();
                }
            }
        }
    }
}
