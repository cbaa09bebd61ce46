/*
 * Sends feeder placement requests and feeder type queries for a table to the remote ITable
 * service. It also keeps the table's child collections in step with create and delete
 * notifications from the server. Each public call turns its proxy arguments into OIDs where it
 * takes any and opens a TransactionScope on the session. It then retries the channel call up to
 * the session's attempt limit, passing the loop counter by reference to ReliableChannelHelper on
 * failures and while the service is not marked alive. Server objects that come back are turned
 * into proxies through ObjectInstanceHelper, and several mutating calls pass their result through
 * On...BusinessRuleCheck hooks after the scope closes.
 */
#region Using directives

using System;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;


using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   public sealed partial class Table : ServerObjectBase,
      IDeserializationCallback, IProxy, IUndo
	{
      #region Interface method defintion

      #region Read-only properties

      #endregion

      #region Methods

      /// <param name="lStartTrack">  in</param>
      /// <param name="ppTrackArea"> out</param>
      public bool GetEmptyTrackArea(int lStartTrack, out TrackArea ppTrackArea)
      {
         // Asks the server for an empty track area of this table, starting from lStartTrack, and
         // wraps the returned area in a proxy owned by this table. The boolean is the server's
         // answer. ppTrackArea can be null even when it is true, because the proxy is only built
         // when ServerParentNamed is set and the server returned an area.
         try
         {

            int _lStartTrack = lStartTrack;
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea _ppTrackArea = null;
            // The out parameter is set before any call, so it holds null if every attempt fails or
            // the proxy step below is skipped.
            ppTrackArea = null;

            Boolean returnValue = default(Boolean);


            // executeServiceMethod
            Boolean _returnValue = false;

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               // Runs at most MaxNumberOfRetryAttempts times, and the helper gets the counter by
               // reference, so it may change how many attempts remain. If the loop ends without a
               // successful call, _returnValue keeps its false default and the method still
               // commits and returns it.
               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     // The call is skipped while the session is marked not alive, unless the
                     // session is still initializing. In that case the helper checks liveness
                     // instead, and the iteration still uses up an attempt unless the helper
                     // adjusts i.
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // GetChannel is called again on every attempt, so a retry asks
                        // SessionManager for the channel afresh rather than reusing the one from a
                        // failed attempt. The area comes back through the ref argument.
                        _returnValue = GetChannel().GetEmptyTrackArea(OID, _lStartTrack, ref _ppTrackArea);

                        // Reaching this line means the call returned without throwing, so the
                        // session is marked alive for later calls and the loop stops.
                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     // Communication failures are absorbed here rather than passed up, and the
                     // helper decides through i whether more attempts follow. Exceptions of other
                     // types leave the loop, skip Commit and reach the outer catch.
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     // SocketException gets its own catch because it does not derive from
                     // CommunicationException, yet it is handled the same way.
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Both conditions must hold for a proxy to be built; a true result with a null
               // server area still returns a null ppTrackArea.
               if (ServerParentNamed != null && _ppTrackArea != null)
               {
                  // GetOrCreateNonserver receives this table as the parent and false as its last
                  // flag, while LoadFeederOnFirstAvailableTrack passes true in the same position.
                  ppTrackArea = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.TrackArea, Proxy.Business.Objects.TrackArea>(SessionInstance, _ppTrackArea, this, false);
               }
               // Save return value.
               returnValue = _returnValue;


               // Commit is reached only when nothing escaped the loop; an exception leaves the
               // using block through Dispose without Commit.
               _spiTransaction.Commit();
            }


            return returnValue;



         }
         catch (Exception e)
         {
            // Logs with the method name, then uses a bare throw so the caller sees the original
            // exception and stack trace.
            Logger.DoLog("Table.GetEmptyTrackArea(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="pFeeder">  in</param>
      /// <param name="lOldStartTrack">  in</param>
      public bool ChangeFeeder(IFeeder pFeeder, int lOldStartTrack)
      {
         // Asks the server to change the given feeder on this table, named by its former start
         // track. The server's answer is passed through OnChangeFeederBusinessRuleCheck before it
         // is returned.
         try
         {

            // The feeder must be an ObjectBase proxy. A null argument throws
            // NullReferenceException and any other implementation throws InvalidCastException,
            // both before any server call, and the outer catch logs and rethrows them.
            int _pFeeder = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)pFeeder).OID;
            int _lOldStartTrack = lOldStartTrack;

            Boolean returnValue = default(Boolean);


            // executeServiceMethod
            Boolean _returnValue = false;

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // Argument order is the table OID first, then the feeder OID, then the old
                        // start track.
                        _returnValue = GetChannel().ChangeFeeder(OID, _pFeeder, _lOldStartTrack);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Save return value.
               returnValue = _returnValue;


               _spiTransaction.Commit();
            }

            // Runs after the scope has been committed and disposed, and its result replaces the
            // server's. The caller gets whatever the hook returns, even when every attempt failed
            // and the server value stayed false.
            returnValue = OnChangeFeederBusinessRuleCheck(returnValue, pFeeder, lOldStartTrack);
            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.ChangeFeeder(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="pFeeder">  in</param>
      /// <param name="plStartTrack"> out</param>
      public bool GetFirstPossibleStartTrack(IFeeder pFeeder, out int plStartTrack)
      {
         // Asks for the first start track on this table where the given feeder could go. The track
         // comes back through plStartTrack, and the boolean is the server's answer with no
         // business rule hook applied.
         try
         {

            int _pFeeder = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)pFeeder).OID;
            // The local copy goes to the channel by ref and is copied to the out parameter only
            // after the loop, so plStartTrack is 0 when no attempt succeeds.
            int _plStartTrack = 0;
            plStartTrack = 0;

            Boolean returnValue = default(Boolean);


            // executeServiceMethod
            Boolean _returnValue = false;

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        _returnValue = GetChannel().GetFirstPossibleStartTrack(OID, _pFeeder, ref _plStartTrack);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               plStartTrack = _plStartTrack;
               // Save return value.
               returnValue = _returnValue;


               _spiTransaction.Commit();
            }


            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.GetFirstPossibleStartTrack(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="bSetFeedersFixed">  in</param>
      /// <param name="bSetComponentsFixed">  in</param>
      public void SetAllFixed(bool bSetFeedersFixed, bool bSetComponentsFixed)
      {
         // Sets the fixed state of feeders and/or components on this table as chosen by the two
         // flags, then runs OnSetAllFixedBusinessRuleCheck with the same flags. Nothing is
         // returned, so the caller cannot tell from this method whether any attempt reached the
         // server.
         try
         {

            Boolean _bSetFeedersFixed = bSetFeedersFixed;
            Boolean _bSetComponentsFixed = bSetComponentsFixed;




            // executeServiceMethod

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // Passing false for both flags still makes the server call, since nothing
                        // here cuts that case short.
                        GetChannel().SetAllFixed(OID, _bSetFeedersFixed, _bSetComponentsFixed);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }





               _spiTransaction.Commit();
            }

            // Runs whether or not a call succeeded, since nothing after the loop checks the
            // outcome.
            OnSetAllFixedBusinessRuleCheck(bSetFeedersFixed, bSetComponentsFixed);


         }
         catch (Exception e)
         {
            Logger.DoLog("Table.SetAllFixed(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="bSetFeedersUnFixed">  in</param>
      /// <param name="bSetComponentsUnFixed">  in</param>
      public void SetAllUnFixed(bool bSetFeedersUnFixed, bool bSetComponentsUnFixed)
      {
         // Mirrors SetAllFixed: it clears the fixed state through the channel's SetAllUnFixed and
         // then runs OnSetAllUnFixedBusinessRuleCheck with the same flags.
         try
         {

            Boolean _bSetFeedersUnFixed = bSetFeedersUnFixed;
            Boolean _bSetComponentsUnFixed = bSetComponentsUnFixed;




            // executeServiceMethod

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        GetChannel().SetAllUnFixed(OID, _bSetFeedersUnFixed, _bSetComponentsUnFixed);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }





               _spiTransaction.Commit();
            }

            OnSetAllUnFixedBusinessRuleCheck(bSetFeedersUnFixed, bSetComponentsUnFixed);


         }
         catch (Exception e)
         {
            Logger.DoLog("Table.SetAllUnFixed(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="pFeeder">  in</param>
      /// <param name="lStartTrack">  in</param>
      /// <param name="bIsFixed">  in</param>
      public bool AssignFeeder(IFeeder pFeeder, int lStartTrack, bool bIsFixed)
      {
         // Places an existing feeder on this table at lStartTrack, fixed or not as bIsFixed says.
         // The server result is returned after OnAssignFeederBusinessRuleCheck, which also
         // receives the original arguments.
         try
         {

            // The feeder proxy is reduced to its OID for the wire, while the hook later receives
            // the proxy itself.
            int _pFeeder = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)pFeeder).OID;
            int _lStartTrack = lStartTrack;
            Boolean _bIsFixed = bIsFixed;

            Boolean returnValue = default(Boolean);


            // executeServiceMethod
            Boolean _returnValue = false;

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        _returnValue = GetChannel().AssignFeeder(OID, _pFeeder, _lStartTrack, _bIsFixed);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Save return value.
               returnValue = _returnValue;


               // Commit happens before the hook runs, so whatever the hook does lies outside this
               // transaction scope.
               _spiTransaction.Commit();
            }

            returnValue = OnAssignFeederBusinessRuleCheck(returnValue, pFeeder, lStartTrack, bIsFixed);
            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.AssignFeeder(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }



      /// <param name="pFeederType">  in</param>
      /// <param name="plStartTrack"> out</param>
      public bool GetFirstPossibleStartTrack(IFeederType pFeederType, out int plStartTrack)
      {
         // This overload takes a feeder type instead of a concrete feeder and calls the channel's
         // GetFirstPossibleStartTrack2. Its log text names that operation, so log entries tell the
         // two overloads apart.
         try
         {

            int _pFeederType = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)pFeederType).OID;
            // As in the feeder overload, plStartTrack stays 0 unless a call succeeds and the
            // server writes a track into the ref local.
            int _plStartTrack = 0;
            plStartTrack = 0;

            Boolean returnValue = default(Boolean);


            // executeServiceMethod
            Boolean _returnValue = false;

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        _returnValue = GetChannel().GetFirstPossibleStartTrack2(OID, _pFeederType, ref _plStartTrack);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               plStartTrack = _plStartTrack;
               // Save return value.
               returnValue = _returnValue;


               _spiTransaction.Commit();
            }


            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.GetFirstPossibleStartTrack2(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="feederType">  in</param>
      /// <param name="lStartTrack">  in</param>
      /// <param name="bIsFixed">  in</param>
      public bool LoadFeeder(IFeederType feederType, int lStartTrack, bool bIsFixed)
      {
         // Asks the server through LoadFeeder2 to load a feeder of the given type at lStartTrack
         // and returns the hook-adjusted boolean. Unlike LoadFeederOnFirstAvailableTrack, it
         // neither reloads the table nor returns the feeder.
         try
         {

            int _feederType = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)feederType).OID;
            int _lStartTrack = lStartTrack;
            Boolean _bIsFixed = bIsFixed;

            Boolean returnValue = default(Boolean);


            // executeServiceMethod
            Boolean _returnValue = false;

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        // The channel operation is LoadFeeder2, and the log message below uses
                        // that name rather than the public method name.
                        _returnValue = GetChannel().LoadFeeder2(OID, _feederType, _lStartTrack, _bIsFixed);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Save return value.
               returnValue = _returnValue;


               _spiTransaction.Commit();
            }

            returnValue = OnLoadFeeder2BusinessRuleCheck(returnValue, feederType, lStartTrack, bIsFixed);
            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.LoadFeeder2(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="feederType">  in</param>
      public IFeeder LoadFeederOnFirstAvailableTrack(IFeederType feederType)
      {
         // Asks the server to load a feeder of the given type on the first available track and
         // returns a proxy for the feeder it reports, or null. Unlike the other calls here, it
         // reloads the table before building the proxy. It then hands the proxy to
         // OnLoadFeederOnFirstAvailableTrackBusinessRuleCheck after the scope closes.
         try
         {

            int _feederType = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)feederType).OID;

           // Starts as null, so a failed call, a null server result or an unmatched runtime type
           // all yield null before the hook.
           IFeeder returnValue = default(IFeeder);


            // executeServiceMethodWithReturnValue
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder _returnValue = null;

            // Send command to server and receive return values.
            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        _returnValue = GetChannel().LoadFeederOnFirstAvailableTrack(OID, _feederType);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Reload runs inside the scope after the loop, whether or not a call succeeded or a
               // feeder came back.
               Reload();

               // Get the proxy object for the server instance.
               if (_returnValue != null)
               {
                  // The server result is typed as the contract IFeeder interface, so its runtime
                  // type picks the proxy class to create. The checks run in the written order and
                  // stop at the first match, and a type matching none of the five leaves
                  // returnValue null.
                  if (_returnValue is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeeder)
                  {
                     // For example, a contract TapeFeeder from the server becomes a Proxy
                     // TapeFeeder whose parent is this table, created with true as the last flag.
                     returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeeder, Proxy.Business.Objects.TapeFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeeder)_returnValue, this, true);
                  }
                  else if (_returnValue is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeeder)
                  {
                     returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeeder, Proxy.Business.Objects.LinearFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeeder)_returnValue, this, true);
                  }
                  else if (_returnValue is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeeder)
                  {
                     returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeeder, Proxy.Business.Objects.TrayFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeeder)_returnValue, this, true);
                  }
                  else if (_returnValue is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeeder)
                  {
                     returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeeder, Proxy.Business.Objects.MatrixTrayFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeeder)_returnValue, this, true);
                  }
                  else if (_returnValue is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder)
                  {
                     returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder, Proxy.Business.Objects.ProcessingFeeder>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder)_returnValue, this, true);
                  }
               }


               _spiTransaction.Commit();
            }

            // The hook receives the proxy, possibly null, together with the original type
            // argument, and its return value is what the caller gets.
            returnValue = OnLoadFeederOnFirstAvailableTrackBusinessRuleCheck(returnValue, feederType);
            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.LoadFeederOnFirstAvailableTrack(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="feeder">  in</param>
      public bool LoadFeederOnFirstAvailableTrack(IFeeder feeder)
      {
         // This overload is for an existing feeder. It calls LoadFeederOnFirstAvailableTrack2 and
         // returns only a boolean, without Reload or proxy mapping, and then applies
         // OnLoadFeederOnFirstAvailableTrack2BusinessRuleCheck.
         try
         {

            int _feeder = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)feeder).OID;

           Boolean returnValue = default(Boolean);


            // executeServiceMethodWithReturnValue
            Boolean _returnValue = false;

            // Send command to server and receive return values.
            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        _returnValue = GetChannel().LoadFeederOnFirstAvailableTrack2(OID, _feeder);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Save return value.
               returnValue = _returnValue;


               _spiTransaction.Commit();
            }

            returnValue = OnLoadFeederOnFirstAvailableTrack2BusinessRuleCheck(returnValue, feeder);
            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.LoadFeederOnFirstAvailableTrack2(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="feederType">  in</param>
      public bool IsFeederTypeAllowed(IFeederType feederType)
      {
         // Asks whether the given feeder type is allowed on this table and returns the server's
         // answer directly. False also covers the case where no attempt succeeded. It still runs
         // inside a transaction scope like the mutating calls.
         try
         {

            int _feederType = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)feederType).OID;

           Boolean returnValue = default(Boolean);


            // executeServiceMethodWithReturnValue
            Boolean _returnValue = false;

            // Send command to server and receive return values.
            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        _returnValue = GetChannel().IsFeederTypeAllowed(OID, _feederType);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Save return value.
               returnValue = _returnValue;


               _spiTransaction.Commit();
            }


            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.IsFeederTypeAllowed(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      /// <param name="feederType">  in</param>
      /// <param name="targetStartTrack">  in</param>
      public bool AcceptFeederType(IFeederType feederType, int targetStartTrack)
      {
         // Asks whether this table accepts the feeder type at targetStartTrack. Like
         // IsFeederTypeAllowed, it returns the server's boolean directly with no hook, so a false
         // answer looks the same as exhausted retries.
         try
         {

            int _feederType = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)feederType).OID;
            int _targetStartTrack = targetStartTrack;

            Boolean returnValue = default(Boolean);


            // executeServiceMethod
            Boolean _returnValue = false;

            // Send command to Server and receive return values.

            using (TransactionScope _spiTransaction = new TransactionScope(SessionInstance))
            {


               for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
               {
                  try
                  {
                     if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                     }
                     else
                     {
                        _returnValue = GetChannel().AcceptFeederType(OID, _feederType, _targetStartTrack);

                        SessionInstance.IsServiceAlive = true;
                        break;
                     }
                  }
                  catch (CommunicationException ex)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException e)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
               }

               // Save return value.
               returnValue = _returnValue;


               _spiTransaction.Commit();
            }


            return returnValue;



         }
         catch (Exception e)
         {
            Logger.DoLog("Table.AcceptFeederType(): Got exception!", Logger.LogLevel.Error, e);
            throw;
         }
      }

      #endregion
      #endregion

      #region Implementation of IProxy
      /// <summary>
      /// Gets the appropriate Channel of the service.
      /// </summary>
      private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITable GetChannel()
      {

         // Looks up the typed channel by the key "ITable" for this session. Every retry attempt in
         // this class calls it again rather than caching a channel.
         return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ITable>("ITable", SessionInstance);
      }

      /// <summary>
      /// Gets the appropriate Channel of the service.
      /// </summary>
      object IProxy.GetProxy()
      {
         // Hands out the same typed service channel as object through IProxy, so IProxy callers
         // get the service contract rather than this proxy.
         return GetChannel();
      }

      #endregion

      /// <summary>
      /// Called by the object manager if a create notification should be processed.
      /// </summary>
      /// <param name="notificationCreate">Callback which is triggered on server side.</param>
      internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
      {
         // The notification's integer AID_Int is cast to AssociationId. Each of the four table
         // associations goes to the collection field that holds that kind of child, and any other
         // value goes to OnCustomProcessCreateNotification.
         switch ((AssociationId)notificationCreate.AID_Int)
         {
               case AssociationId.Table_m_spTrackAreas:
					_fieldTrackAreas.ProcessCreateNotification(notificationCreate);
					break;
               case AssociationId.Table_m_spComments:
					_fieldComments.ProcessCreateNotification(notificationCreate);
					break;
               case AssociationId.Table_m_spTrackInformations:
					_fieldTrackInformations.ProcessCreateNotification(notificationCreate);
					break;
               case AssociationId.Table_m_spExternalLinks:
					_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
					break;
            default:
               OnCustomProcessCreateNotification (notificationCreate);
               break;
         }
      }
      
      /// <summary>
      /// Process delete sub object notifications.
      /// </summary>
      /// <param name="nDeleteSubObjectOid"> [in] Deleted subobject id.</param>
      /// <returns>True: Notification object processed;False: OID not found </returns>
      internal override bool ProcessDeleteSubObjectNotification (int nDeleteSubObjectOid)
      {
         // Offers the deleted OID to each child collection in turn. The first one that reports it
         // handled ends the search, so later collections are not consulted.
         if (_fieldTrackAreas.ProcessDeleteSubObjectNotification (nDeleteSubObjectOid)) 
         { 
            return true;
         }
         else if (_fieldComments.ProcessDeleteSubObjectNotification (nDeleteSubObjectOid)) 
         { 
            return true;
         }
         else if (_fieldTrackInformations.ProcessDeleteSubObjectNotification (nDeleteSubObjectOid)) 
         { 
            return true;
         }
         else if (_fieldExternalLinks.ProcessDeleteSubObjectNotification (nDeleteSubObjectOid)) 
         { 
            return true;
         }
         else
         {
            // Only when no collection claims the OID does the custom hook decide, and its return
            // becomes this method's return. False therefore means neither a collection nor the
            // hook took the OID.
            return OnCustomProcessDeleteSubObjectNotification (nDeleteSubObjectOid);
         }
      }
   }
}
