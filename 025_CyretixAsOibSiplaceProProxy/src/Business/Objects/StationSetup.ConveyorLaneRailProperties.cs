/*
 * Exposes a StationSetup's conveyor-lane rail positions, board widths, placement modes and
 * placement permissions as properties that each read or write one value through a remote service
 * channel. Every accessor runs the same retry loop, bounded by
 * SessionInstance.MaxNumberOfRetryAttempts. If the session marks the service as not alive and not
 * initializing, the loop hands control to ReliableChannelHelper.ForceCheckAlive. Otherwise it
 * calls GetChannel, marks the session alive and stops. Communication and socket failures go to
 * ReliableChannelHelper.HandleCommunicationError with the attempt counter passed by reference,
 * while any other exception is logged and rethrown. Setters wrap the loop in a TransactionScope on
 * the same session and commit after it, so the session's IsServiceAlive and IsInitializing flags
 * are state shared by every accessor.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   using System;
   using System.Net.Sockets;
   using System.Runtime.Serialization;
   using System.ServiceModel;

   using Cyretix.As.Oib.Common.Proxy.Logging;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
   using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
   using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

   using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

   public sealed partial class StationSetup : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
   {
      /// <summary>
      /// Gets or sets the fixed rail position right conveyor lane.
      /// </summary>
      /// <value>The fixed rail position right conveyor lane.</value>
      [Model(false)]
      public double FixedRailPositionRightConveyorLane
      {
         // Reads the right lane's fixed rail position from the service. If no attempt completes a
         // channel call, the getter falls out of the loop and returns its initial 0 instead of
         // throwing.
         get
         {
            // Stays 0 unless the channel call completes. For example, with
            // MaxNumberOfRetryAttempts at 0 the loop body never runs and 0 is returned without
            // contacting the service.
            Double x = 0;
            // The counter is passed by reference to the helpers below, so they can change how many
            // iterations remain. The bound is reread from SessionInstance on every pass.
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  // The channel is skipped only when the service is marked down and the session is
                  // not initializing. While IsInitializing is true, calls go through even if
                  // IsServiceAlive is false.
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     // No value is fetched on this pass. The next iteration rechecks
                     // IsServiceAlive, so the channel is reached only once that flag is true or
                     // the session is initializing.
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // OID, ParentId and ServerObjectId are passed together to address this object
                     // on the channel, and the result is cast to double before being stored.
                     x = (double)GetChannel().get_FixedRailPositionRightConveyorLane(OID, ParentId, ServerObjectId);
                     // Setting the flag after a success lets later accessors on the same session
                     // go straight to the channel instead of taking the liveness branch.
                     SessionInstance.IsServiceAlive = true;
                     // Leaving the loop here keeps a successful read from being repeated on the
                     // remaining attempts.
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  // A communication fault does not end the property. Control returns to the loop
                  // with whatever counter value the helper leaves behind.
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  // SocketException does not derive from CommunicationException, so it needs its
                  // own catch to get the same retry handling.
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  // Any exception other than the two network types is treated as final: it is
                  // logged at Error level with the property name, then rethrown.
                  Logger.DoLog("StationSetup:double FixedRailPositionRightConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  // A bare throw keeps the original stack trace for the caller.
                  throw;
               }
            }
            return x;
         }
         // Writes the right lane's fixed rail position through the same retry loop as the getter,
         // inside a transaction scope bound to the session.
         set
         {
            // The using block disposes the scope on every exit path. That includes the rethrow
            // from the general catch, which leaves before Commit is reached.
            using (var t = new TransactionScope(SessionInstance))
            {
               // With a bound of 0 or below, no write is sent; the loop ends at once and Commit
               // still runs.
               for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
               {
                  try
                  {
                     // Same gate as the getter: while the service is marked down outside
                     // initialization, no write is attempted on this pass.
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                     }
                     else
                     {
                        // value is already a double, so the cast does not change it. The three
                        // identifiers select the same server object the getter reads.
                        GetChannel().set_FixedRailPositionRightConveyorLane(OID, ParentId, ServerObjectId,
                           (double)value);
                        SessionInstance.IsServiceAlive = true;
                        // Ends the loop so the write is sent only once after it succeeds.
                        break;
                     }
                  }
                  catch (CommunicationException e1)
                  {
                     // Communication faults stay inside the transaction scope; the loop continues
                     // with the counter as the helper leaves it.
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
                  }
                  catch (SocketException e2)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
                  }
                  catch (Exception E)
                  {
                     // The logged text matches the getter's, so a log entry alone does not show
                     // whether a read or a write failed.
                     Logger.DoLog("StationSetup:double FixedRailPositionRightConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                     throw;
                  }
               }
               // Reached when the loop ends, whether through a successful break or by running out
               // of attempts. Only an exception escaping the loop skips it.
               t.Commit();
            }
         }
      }
      /// <summary>
      /// Gets the default fixed rail position right conveyor lane.
      /// </summary>
      /// <value>The default fixed rail position right conveyor lane.</value>
      [Model(false)]
      public double DefaultFixedRailPositionRightConveyorLane
      {
         // Read-only: there is no setter, so the default right-lane rail position can only be
         // fetched from the service, never written through this class.
         get
         {
            // Returned as 0 if no attempt reaches the channel.
            double x = 0;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // Fetches the default value for the same right-lane position that
                     // FixedRailPositionRightConveyorLane reads and writes, cast to double.
                     x = (double)GetChannel().get_DefaultFixedRailPositionRightConveyorLane(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  // The property name in the message is what separates this failure from the other
                  // rail-position accessors in the log.
                  Logger.DoLog("StationSetup:double DefaultFixedRailPositionRightConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets whether the fixed rail position right conveyor lane is enabled.
      /// </summary>
      /// <value>Fixed rail position right conveyor lane enabled.</value>
      [Model(false)]
      public bool FixedRailPositionRightConveyorLaneEnabled
      {
         // If no attempt succeeds, the result stays false. A false return therefore cannot tell
         // "disabled" apart from "never read".
         get
         {
            bool x = false;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // No cast is applied; the channel result is assigned straight to the bool.
                     x = GetChannel().get_FixedRailPositionRightConveyorLaneEnabled(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  // The message names the bool type so it can be told apart from the double
                  // rail-position entries.
                  Logger.DoLog("StationSetup:bool FixedRailPositionRightConveyorLaneEnabled: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets the default maximum board width right conveyor lane.
      /// </summary>
      /// <value>Default Maximum board width right conveyor lane.</value>
      [Model(false)]
      public double DefaultMaxBoardWidthRightConveyorLane
      {
         // Read-only default for the right lane's maximum board width. It follows the same retry
         // rules and returns 0 when no attempt succeeds.
         get
         {
            double x = 0;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // Each access makes a fresh channel call; nothing is cached on this object
                     // between reads.
                     x = (double)GetChannel().get_DefaultMaxBoardWidthRightConveyorLane(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:double DefaultMaxBoardWidthRightConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets the maximum board width right conveyor lane.
      /// </summary>
      /// <value>Maximum board width right conveyor lane.</value>
      [Model(false)]
      public double MaxBoardWidthRightConveyorLane
      {
         // Unlike the rail positions, the right lane's maximum board width is exposed here without
         // a setter.
         get
         {
            double x = 0;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // Cast to double and stored only on success. A failure on every attempt
                     // leaves the earlier 0.
                     x = (double)GetChannel().get_MaxBoardWidthRightConveyorLane(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:double MaxBoardWidthRightConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets or sets the fixed rail position left conveyor lane.
      /// </summary>
      /// <value>The fixed rail position left conveyor lane.</value>
      [Model(false)]
      public double FixedRailPositionLeftConveyorLane
      {
         // Left-lane counterpart of FixedRailPositionRightConveyorLane, with the same loop, gate
         // and 0 fallback, but calling the left-lane channel method.
         get
         {
            Double x = 0;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // Reads the left lane's position with the same three identifiers used
                     // throughout this class.
                     x = (double)GetChannel().get_FixedRailPositionLeftConveyorLane(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:double FixedRailPositionLeftConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
         // Writes the left lane's fixed rail position inside its own transaction scope,
         // independent of any right-lane write.
         set
         {
            using (var t = new TransactionScope(SessionInstance))
            {
               for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                     }
                     else
                     {
                        // value is sent to the left-lane channel method with the same object
                        // identifiers as the read.
                        GetChannel().set_FixedRailPositionLeftConveyorLane(OID, ParentId, ServerObjectId,
                           (double)value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException e1)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
                  }
                  catch (SocketException e2)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
                  }
                  catch (Exception E)
                  {
                     Logger.DoLog("StationSetup:double FixedRailPositionLeftConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                     throw;
                  }
               }
               // Runs after the loop exits by success or exhaustion; a rethrown exception leaves
               // the scope without committing.
               t.Commit();
            }
         }
      }
      /// <summary>
      /// Gets the default fixed rail position left conveyor lane.
      /// </summary>
      /// <value>The default fixed rail position left conveyor lane.</value>
      [Model(false)]
      public double DefaultFixedRailPositionLeftConveyorLane
      {
         // Read-only default for the left lane's fixed rail position, returning 0 when the service
         // never answers.
         get
         {
            double x = 0;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // Each call goes to the channel again, so repeated reads cost one remote call
                     // apiece.
                     x = (double)GetChannel().get_DefaultFixedRailPositionLeftConveyorLane(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:double DefaultFixedRailPositionLeftConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets whether the fixed rail position left conveyor lane is enabled.
      /// </summary>
      /// <value>Fixed rail position left conveyor lane enabled.</value>
      [Model(false)]
      public bool FixedRailPositionLeftConveyorLaneEnabled
      {
         // Left-lane enabled flag; as on the right, false is also the result when every attempt
         // fails.
         get
         {
            bool x = false;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // The bool comes straight from the channel without conversion.
                     x = GetChannel().get_FixedRailPositionLeftConveyorLaneEnabled(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:bool FixedRailPositionLeftConveyorLaneEnabled: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets the default maximum board width left conveyor lane.
      /// </summary>
      /// <value>Default Maximum board width left conveyor lane.</value>
      [Model(false)]
      public double DefaultMaxBoardWidthLeftConveyorLane
      {
         // Read-only default for the left lane's maximum board width, with the same retry and
         // fallback rules.
         get
         {
            double x = 0;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     x = (double)GetChannel().get_DefaultMaxBoardWidthLeftConveyorLane(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:double DefaultMaxBoardWidthLeftConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets the maximum board width left conveyor lane.
      /// </summary>
      /// <value>Maximum board width left conveyor lane.</value>
      [Model(false)]
      public double MaxBoardWidthLeftConveyorLane
      {
         // Read-only maximum board width for the left lane; 0 is returned if no attempt succeeds.
         get
         {
            double x = 0;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // The remote value is cast to double and stored before the session is marked
                     // alive.
                     x = (double)GetChannel().get_MaxBoardWidthLeftConveyorLane(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:double MaxBoardWidthLeftConveyorLane: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }

      /// <summary>
      /// Gets or sets the placement mode area front.
      /// </summary>
      /// <value>The placement mode area front.</value>
      [Lookup("PlacementModeAreaList")]
      [Model(false)]
      public ProxyBizTypes.PlacementAreaPlacementMode PlacementModeAreaFront
      {
         // Reads the front area's placement mode as an integer from the channel and converts it to
         // PlacementAreaPlacementMode.
         get
         {
            // Undefined is what the caller gets if every attempt fails or the loop never runs.
            var x = ProxyBizTypes.PlacementAreaPlacementMode.Undefined;
            for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // Casting an integer to an enum does not check membership, so a number with
                     // no named member still yields a PlacementAreaPlacementMode value.
                     x = (ProxyBizTypes.PlacementAreaPlacementMode)GetChannel().get_PlacementModeAreaFront_Int(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:ProxyBizTypes.PlacementAreaPlacementMode PlacementModeAreaFront: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
         // Writes the front area's placement mode as its underlying integer, inside a session
         // transaction scope.
         set
         {
            using (var t = new TransactionScope(SessionInstance))
            {
               for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                     }
                     else
                     {
                        // The (int) cast sends the enum's underlying number, and the getter casts
                        // it back. For example, a member backed by 2 is sent as 2 and read back as
                        // that same member.
                        GetChannel().set_PlacementModeAreaFront_Int(OID, ParentId, ServerObjectId, (int)value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException e1)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
                  }
                  catch (SocketException e2)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
                  }
                  catch (Exception E)
                  {
                     Logger.DoLog("StationSetup:ProxyBizTypes.PlacementAreaPlacementMode PlacementModeAreaFront: Got exception!", Logger.LogLevel.Error, E);
                     throw;
                  }
               }
               // Commit follows the loop whether the write succeeded or the attempts ran out.
               t.Commit();
            }
         }
      }
      /// <summary>
      /// Gets or sets the placement mode area rear.
      /// </summary>
      /// <value>The placement mode area rear.</value>
      [Lookup("PlacementModeAreaList")]
      [Model(false)]
      public ProxyBizTypes.PlacementAreaPlacementMode PlacementModeAreaRear
      {
         // Rear-area counterpart of PlacementModeAreaFront, using the rear channel methods with
         // the same Undefined fallback.
         get
         {
            var x = ProxyBizTypes.PlacementAreaPlacementMode.Undefined;
            for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // The enum cast here is unchecked in the same way as the front-area read.
                     x = (ProxyBizTypes.PlacementAreaPlacementMode)GetChannel().get_PlacementModeAreaRear_Int(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:ProxyBizTypes.PlacementAreaPlacementMode PlacementModeAreaRear: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
         // Writes the rear area's placement mode through its own transaction scope, separate from
         // the front area's.
         set
         {
            using (var t = new TransactionScope(SessionInstance))
            {
               for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                     }
                     else
                     {
                        // Sends the rear mode's underlying integer together with the three object
                        // identifiers.
                        GetChannel().set_PlacementModeAreaRear_Int(OID, ParentId, ServerObjectId, (int)value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException e1)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
                  }
                  catch (SocketException e2)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
                  }
                  catch (Exception E)
                  {
                     Logger.DoLog("StationSetup:ProxyBizTypes.PlacementAreaPlacementMode PlacementModeAreaRear: Got exception!", Logger.LogLevel.Error, E);
                     throw;
                  }
               }
               // Reached after the loop exits normally; an exception rethrown from the general
               // catch skips it.
               t.Commit();
            }
         }
      }
      /// <summary>
      /// Gets the APlacementIsAllowed.
      /// </summary>
      /// <value>Whether A placement is allowed.</value>
      [Model(false)]
      public bool APlacementIsAllowed
      {
         // Read-only flag fetched from the channel. false is returned both when the service
         // reports false and when no attempt succeeds.
         get
         {
            bool x = false;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // The channel's bool result is stored directly, and the session is marked
                     // alive on the next line.
                     x = GetChannel().get_APlacementIsAllowed(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:bool APlacementIsAllowed: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            return x;
         }
      }
      /// <summary>
      /// Gets the IPlacementIsAllowed.
      /// </summary>
      /// <value>Whether I placement is allowed.</value>
      [Model(false)]
      public bool IPlacementIsAllowed
      {
         // Read-only flag with the same retry loop and false fallback as APlacementIsAllowed, but
         // calling its own channel method.
         get
         {
            bool x = false;
            for (Int32 attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; ++attempt)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                  }
                  else
                  {
                     // Stored only after a completed call; a failure on every attempt leaves
                     // false.
                     x = GetChannel().get_IPlacementIsAllowed(OID, ParentId, ServerObjectId);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException e1)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e1, SessionInstance);
               }
               catch (SocketException e2)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref attempt, e2, SessionInstance);
               }
               catch (Exception E)
               {
                  Logger.DoLog("StationSetup:bool IPlacementIsAllowed: Got exception!", Logger.LogLevel.Error, E);
                  throw;
               }
            }
            // Returns false if the loop ended without a successful read.
            return x;
         }
      }
   }

}
