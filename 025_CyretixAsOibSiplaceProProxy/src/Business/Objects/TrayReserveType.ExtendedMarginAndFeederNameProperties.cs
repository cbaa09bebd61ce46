/*
 * Wraps one remote tray reserve type object, addressed by OID, so that its margin, feeder,
 * receptacle index, format and size values are read or written through the service channel
 * returned by GetChannel. Every remote call runs inside the same retry loop: while the session
 * reports the service as down and is not initializing, ReliableChannelHelper.ForceCheckAlive is
 * called instead, and otherwise the call is made and the session is marked alive. Communication
 * and socket failures go to ReliableChannelHelper, which gets the attempt counter by reference,
 * while any other exception is logged and rethrown. Setters and both size methods run inside a
 * TransactionScope on the session that is committed after the loop. The two receptacle index
 * properties keep a local copy of their value and record the previous one with RollbackManager.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   public sealed partial class TrayReserveType : ServerObjectBase, IReserveType
   {
      #region Get/Set
      /// <summary>
      /// Specify the margin definition to describe additional offset on the right of reserves
      /// </summary>
      [RangeValue(0.0, 999.999)]
      [DefaultValue(2.5)]
      [Documentation("Specify the margin definition to describe additional offset on the right of reserves")]
      [Model(false)]
      public double RightMarginEx
      {
         // The value is fetched from the channel on every read and no local copy is kept, so each
         // read costs a remote call.
         get
         {
            // Returned unchanged when the loop ends without a successful call and without an
            // escaping exception, so the caller then sees 0.0 instead of an error.
            var ret = 0.0;
            // The counter is only changed by the helpers that take it by reference. The loop
            // therefore ends either at the break after a successful call or once the helpers have
            // raised it to MaxNumberOfRetryAttempts. With a maximum of zero or less the body never
            // runs and 0.0 is returned.
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  // A call is skipped only if both conditions hold, so during initialization the
                  // call is attempted even when the service is flagged as not alive.
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     // No remote call is made on this pass, and the loop continues with whatever
                     // counter value the helper leaves behind.
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     // OID identifies the remote object this proxy stands for on the channel.
                     ret = GetChannel().get_RightMarginEx(OID);
                     // A successful call counts as proof that the service is reachable, so the
                     // flag is set for later calls made through the same session.
                     SessionInstance.IsServiceAlive = true;
                     // Leaves the loop at once. Without this break, the read would repeat until
                     // the attempts are used up.
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  // Communication failures do not end the read here. The helper decides, through
                  // the counter, whether another pass is made.
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  // Any failure other than a communication or socket error ends the read at once.
                  // It is logged with the property name and rethrown with "throw;", which keeps
                  // the original stack trace for the caller.
                  Logger.DoLog("TrayReserveType:double RightMarginEx: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
         // The value is not checked against the 0.0 to 999.999 range declared above. RangeValue
         // and DefaultValue only describe the property, and the value goes to the channel as
         // given.
         set
         {
            // The scope is disposed when the block is left. That includes the case where an
            // exception is rethrown before Commit is reached.
            using (var tr = new TransactionScope(SessionInstance))
            {
               int i = 0;
               while (i < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // The write goes straight to the remote object. Unlike the receptacle
                        // indexes, there is no equality check and no rollback record, so writing
                        // the current value still makes a call.
                        GetChannel().set_RightMarginEx(OID, value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                  }
                  catch (Exception e)
                  {
                     Logger.DoLog("TrayReserveType:double RightMarginEx: Got exception!", Logger.LogLevel.Error, e);
                     throw;
                  }
               }
               // Reached after a successful write and also when the attempts run out without an
               // escaping exception. Only a rethrown exception skips it.
               tr.Commit();
            }
         }
      }

      /// <summary>
      /// Specify the margin definition to describe additional offset at the top of reserves
      /// </summary>
      [RangeValue(0.0, 999.999)]
      [DefaultValue(2.5)]
      [Documentation("Specify the margin definition to describe additional offset at the top of reserves")]
      [Model(false)]
      public double TopMarginEx
      {
         // Each read goes to the channel through the same retry loop as RightMarginEx, with no
         // caching.
         get
         {
            // This default is returned when no attempt succeeds.
            var ret = 0.0;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     ret = GetChannel().get_TopMarginEx(OID);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  // The log text names TopMarginEx, so failures can be told apart from those of
                  // the other two margins.
                  Logger.DoLog("TrayReserveType:double TopMarginEx: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
         set
         {
            // The transaction is opened before the retry loop, so every attempt for this write
            // falls within one scope.
            using (var tr = new TransactionScope(SessionInstance))
            {
               int i = 0;
               while (i < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // No range check is made before sending, and out-of-range values reach the
                        // channel unchanged.
                        GetChannel().set_TopMarginEx(OID, value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                  }
                  catch (Exception e)
                  {
                     Logger.DoLog("TrayReserveType:double TopMarginEx: Got exception!", Logger.LogLevel.Error, e);
                     throw;
                  }
               }
               // Commits once the loop ends without an escaping exception, whether or not a call
               // went through.
               tr.Commit();
            }
         }
      }

      /// <summary>
      /// Specify the margin definition to describe additional offset at the bottom of reserves
      /// </summary>
      [RangeValue(0.0, 999.999)]
      [DefaultValue(2.5)]
      [Documentation("Specify the margin definition to describe additional offset at the bottom of reserves")]
      [Model(false)]
      public double BottomMarginEx
      {
         // The three margins are independent remote values with no shared state in this proxy, so
         // reading one never touches the others.
         get
         {
            // Falls back to 0.0 when no attempt succeeds, the same fallback the other margins use.
            var ret = 0.0;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     ret = GetChannel().get_BottomMarginEx(OID);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  Logger.DoLog("TrayReserveType:double BottomMarginEx: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
         set
         {
            // Each margin setter opens its own transaction, so changing all three margins means
            // three separate scopes and commits.
            using (var tr = new TransactionScope(SessionInstance))
            {
               int i = 0;
               while (i < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // Only the bottom margin is sent, and the other margins are left as they
                        // are on the remote side.
                        GetChannel().set_BottomMarginEx(OID, value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                  }
                  catch (Exception e)
                  {
                     Logger.DoLog("TrayReserveType:double BottomMarginEx: Got exception!", Logger.LogLevel.Error, e);
                     throw;
                  }
               }
               // Committed after the loop, just as in the other margin setters.
               tr.Commit();
            }
         }
      }

      /// <summary>
      /// Returns a string Array of the available Tray Feeders
      /// </summary>
      [Documentation("Returns a string Array of the available Tray Feeders")]
      [Model(false)]
      public ArrayList TrayFeederListShortName
      {
         // The property is read-only here, with no setter, so the list can only come from the
         // channel.
         get
         {
            // Stays null when no attempt succeeds, so callers must handle null as well as an empty
            // list.
            ArrayList ret = null;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     // The ArrayList from the channel is returned as is, without copying it or
                     // checking its elements.
                     ret = GetChannel().get_TrayFeederListShortName(OID);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  // The log text carries the full type name of the property, as the other messages
                  // do with their types.
                  Logger.DoLog("TrayReserveType:System.Collections.ArrayList TrayFeederListShortName: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
      }

      /// <summary>
      /// Get the default feeder short name
      /// </summary>
      [Documentation("Get the default feeder short name")]
      [Model(false)]
      public string DefaultFeederShortName
      {
         // Read remotely on each access, like the margins. The full name, DefaultFeederName, is a
         // separate remote value.
         get
         {
            // A null result can mean either that the remote value is null or that no attempt
            // succeeded, and the caller cannot tell which.
            string ret = null;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     ret = GetChannel().get_DefaultFeederShortName(OID);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  Logger.DoLog("TrayReserveType:string DefaultFeederShortName: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
         // The setter does not check the name against TrayFeederListShortName. The value is passed
         // on as given, null included.
         set
         {
            using (var tr = new TransactionScope(SessionInstance))
            {
               int i = 0;
               while (i < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // The name is sent in one call, and the loop repeats it only after a
                        // communication or socket failure.
                        GetChannel().set_DefaultFeederShortName(OID, value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                  }
                  catch (Exception e)
                  {
                     Logger.DoLog("TrayReserveType:string DefaultFeederShortName: Got exception!", Logger.LogLevel.Error, e);
                     throw;
                  }
               }
               // Commits the short-name write. DefaultFeederName is not updated by this setter.
               tr.Commit();
            }
         }
      }

      /// <summary>
      /// The full default feeder name is read and written through its own channel calls. Nothing
      /// here keeps it consistent with DefaultFeederShortName.
      /// </summary>
      [Model(false)]
      public string DefaultFeederName
      {
         get
         {
            // Null is returned if the retry loop ends without a successful call.
            string ret = null;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     ret = GetChannel().get_DefaultFeederName(OID);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  Logger.DoLog("TrayReserveType:string DefaultFeederName: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
         set
         {
            using (var tr = new TransactionScope(SessionInstance))
            {
               int i = 0;
               while (i < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // Sent as is, with no checks on value, and no local copy is kept.
                        GetChannel().set_DefaultFeederName(OID, value);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                  }
                  catch (Exception e)
                  {
                     Logger.DoLog("TrayReserveType:string DefaultFeederName: Got exception!", Logger.LogLevel.Error, e);
                     throw;
                  }
               }
               // Committed after the loop, as the other setters do.
               tr.Commit();
            }
         }
      }

      /// <summary>
      /// Pickup Column of Receptacle
      /// </summary>
      [DefaultValue(1)]
      [Documentation("Pickup Column of Receptacle")]
      [Model(true)]
      public int NIndexFirstReceptacle
      {
         // Served from _fieldNIndexFirstReceptacle without any channel call. Unlike the
         // Model(false) properties, a read does not reflect remote changes made outside this
         // setter.
         get
         {
            return _fieldNIndexFirstReceptacle;
         }
         set
         {
            // For resource objects, the setter only logs a warning. Neither the local field nor
            // the remote value is changed, and no exception is raised.
            if (IsResourceObject)
               Logger.DoLog("TrayReserveType.NIndexFirstReceptacle: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
            else
            {
               // Writing the current value returns before a transaction is opened. For example,
               // with the field at 1, setting 1 makes no remote call and adds no rollback entry.
               if (_fieldNIndexFirstReceptacle.Equals(value))
                  return;
               using (var tr = new TransactionScope(SessionInstance))
               {
                  int i = 0;
                  while (i < SessionInstance.MaxNumberOfRetryAttempts)
                  {
                     try
                     {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                           ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                           // The remote write comes first. If it fails, the field and the rollback
                           // record are left untouched, so the cache never holds a value the
                           // channel did not accept.
                           GetChannel().set_NIndexFirstReceptacle(OID, value);
                           // The old value is recorded before the field is overwritten, so a
                           // rollback can restore it. For example, with the field at 1 and a set
                           // to 3, RollbackManager gets 1 and the field then becomes 3. Swapping
                           // these two lines would record 3 instead.
                           RollbackManager.Set(_fieldNIndexFirstReceptacle, PropertyId.TrayReserveType_NIndexFirstReceptacle, this);
                           // The cache changes only here, after the remote call and the rollback
                           // record.
                           _fieldNIndexFirstReceptacle = value;
                           SessionInstance.IsServiceAlive = true;
                           break;
                        }
                     }
                     catch (CommunicationException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                     }
                     catch (SocketException se)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                     }
                     catch (Exception e)
                     {
                        Logger.DoLog("TrayReserveType:int NIndexFirstReceptacle: Got exception!", Logger.LogLevel.Error, e);
                        throw;
                     }
                  }
                  // When the attempts run out, Commit is still reached, but the field keeps its
                  // old value because it is assigned only after a successful call.
                  tr.Commit();
               }
            }
         }
      }

      /// <summary>
      /// Pickup Row of Receptacle
      /// </summary>
      [DefaultValue(1)]
      [Documentation("Pickup Row of Receptacle")]
      [Model(true)]
      public int MIndexFirstReceptacle
      {
         // The row index is cached separately from the column index, and setting each one is its
         // own transaction with its own rollback entry.
         get
         {
            return _fieldMIndexFirstReceptacle;
         }
         set
         {
            // Like the column setter, a resource object only logs a warning here and returns.
            if (IsResourceObject)
               Logger.DoLog("TrayReserveType.MIndexFirstReceptacle: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
            else
            {
               // An unchanged value returns early with no channel call and no rollback entry.
               if (_fieldMIndexFirstReceptacle.Equals(value))
                  return;
               using (var tr = new TransactionScope(SessionInstance))
               {
                  int i = 0;
                  while (i < SessionInstance.MaxNumberOfRetryAttempts)
                  {
                     try
                     {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                           ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                           // If this call throws, the cached row stays as it was.
                           GetChannel().set_MIndexFirstReceptacle(OID, value);
                           // The previous row is recorded under its own PropertyId before the
                           // field changes.
                           RollbackManager.Set(_fieldMIndexFirstReceptacle, PropertyId.TrayReserveType_MIndexFirstReceptacle, this);
                           _fieldMIndexFirstReceptacle = value;
                           SessionInstance.IsServiceAlive = true;
                           break;
                        }
                     }
                     catch (CommunicationException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                     }
                     catch (SocketException se)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                     }
                     catch (Exception e)
                     {
                        Logger.DoLog("TrayReserveType:int MIndexFirstReceptacle: Got exception!", Logger.LogLevel.Error, e);
                        throw;
                     }
                  }
                  // Commit is reached even if no attempt succeeded. In that case the cached row is
                  // unchanged.
                  tr.Commit();
               }
            }
         }
      }

      /// <summary>
      /// A read-only flag fetched remotely on each access. False is both a possible remote answer
      /// and the fallback when no attempt succeeds, so the two cases cannot be told apart.
      /// </summary>
      [Model(false)]
      public Boolean IsFlipChipWafer
      {
         get
         {
            var ret = false;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     ret = GetChannel().get_IsFlipChipWafer(OID);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  Logger.DoLog("TrayReserveType:bool IsFlipChipWafer: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
      }

      [Model(false)]
      public TrayReserveTypeFormat ReserveFormat
      {
         get
         {
            // Undefined is returned when no attempt succeeds.
            var ret = TrayReserveTypeFormat.Undefined;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
               try
               {
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                  }
                  else
                  {
                     // The channel returns an int that is cast straight to the enum. C# allows any
                     // int in such a cast, so a number with no matching member passes through
                     // unchecked.
                     ret = (TrayReserveTypeFormat)GetChannel().get_ReserveFormat_Int(OID);
                     SessionInstance.IsServiceAlive = true;
                     break;
                  }
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
               }
               catch (SocketException se)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
               }
               catch (Exception e)
               {
                  Logger.DoLog("TrayReserveType:ProxyBizTypes.TrayReserveTypeFormat ReserveFormat: Got exception!", Logger.LogLevel.Error, e);
                  throw;
               }
            }
            return ret;
         }
      }
      #endregion

      #region Methods

      /// <summary>
      /// Reads both dimensions in one channel call inside a transaction. The outer try logs every
      /// exception under the method name and rethrows it, including one raised while the
      /// transaction is created or committed.
      /// </summary>
      public void GetSize(out double pdX, out double pdY)
      {
         try
         {
            // The channel fills these locals by reference, and the out parameters are copied from
            // them only after the loop.
            double nativeX = 0;
            double nativeY = 0;
            // C# requires out parameters to be assigned on every normal return, so they start at
            // zero.
            pdX = 0;
            pdY = 0;
            using (var tr = new TransactionScope(SessionInstance))
            {
               int i = 0;
               while (i < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // Width and height arrive in one call, so both come from the same remote
                        // state.
                        GetChannel().GetSize(OID, ref nativeX, ref nativeY);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ce)
                  {
                     // There is no inner catch for other exceptions. Those leave the loop straight
                     // away and are logged and rethrown by the outer catch.
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                  }
               }
               // If no attempt succeeded, both outputs stay at 0 and the caller gets (0, 0) rather
               // than an error.
               pdX = nativeX;
               pdY = nativeY;
               // The read is committed like a write.
               tr.Commit();
            }
         }
         catch (Exception e)
         {
            Logger.DoLog("TrayReserveType.GetSize(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <summary>
      /// Sends both dimensions in one transaction, then calls the OnSetSizeBusinessRuleCheck hook
      /// with the values as passed in.
      /// </summary>
      public void SetSize(double dX, double dY)
      {
         try
         {
            var nativeX = (double)dX;
            var nativeY = (double)dY;
            using (var tr = new TransactionScope(SessionInstance))
            {
               int i = 0;
               while (i < SessionInstance.MaxNumberOfRetryAttempts)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // Both dimensions are sent together, so the remote width and height change
                        // in one call.
                        GetChannel().SetSize(OID, nativeX, nativeY);
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ce)
                  {
                     // Communication failures are retried at the helper's discretion. Other
                     // exceptions go to the outer catch.
                     ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                  }
                  catch (SocketException se)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                  }
               }
               // Committed whether or not a call went through, as long as no exception escaped the
               // loop.
               tr.Commit();
            }

            // Runs after the transaction has been committed and disposed, and also when the
            // attempts ran out without a successful call. An exception raised here is logged and
            // rethrown by the outer catch, after the size has already been committed.
            OnSetSizeBusinessRuleCheck(dX, dY);
         }
         catch (Exception e)
         {
            // The message names SetSize, whether the failure came from the channel, the
            // transaction or the rule check.
            Logger.DoLog("TrayReserveType.SetSize(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }
      #endregion
   }
}
