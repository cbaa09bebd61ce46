/*
 * Keeps a client-side proxy of a tray reserve type in step with a remote service that holds the
 * real object, addressed by OID through GetChannel(). Reload pulls the whole object with LoadNi
 * and hands it to LoadData. The collection handlers forward each list or dictionary edit (add,
 * remove, clear, swap, move) to the matching channel call, inside a TransactionScope on the shared
 * SessionInstance. Cached properties return backing fields; their setters send the new value
 * first, record the old one with RollbackManager, and only then overwrite the field. LeftMargin
 * keeps no field, so every read and write is a round trip, and each remote property or reload call
 * sits in the same retry loop bounded by SessionInstance.MaxNumberOfRetryAttempts.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Contracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   public sealed partial class TrayReserveType : ServerObjectBase, IReserveType
   {
      /// <summary>
      /// Refreshes every cached field from the service in one call. The retry counter is passed by
      /// ref to the helpers, so they can change how many attempts remain. If the loop runs out
      /// without a successful load, the method returns without loading and without throwing.
      /// </summary>
      public override void Reload()
      {
         for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; retries++)
         {
            try
            {
               // If the Spi did lost connection, wait until it is reconnected again
               if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
               {
                  // No remote call is attempted in this pass. The helper may move the shared
                  // counter, and continue lets the for condition decide whether another attempt
                  // follows.
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                  continue;
               }

               // LoadNi returns the service's data contract for this OID and LoadData copies it
               // into the backing fields. If LoadNi throws, LoadData is not reached and the cached
               // fields stay as they were.
               var contractCompositeType = GetChannel().LoadNi(OID);
               LoadData(contractCompositeType);

               // Service is alive, we received response the proxy no need to enumerate
               SessionInstance.IsServiceAlive = true;
               return;
            }
            catch (CommunicationException ce)
            {
               // Both transport failures go to the same helper with the ref counter. The for
               // condition then decides whether another attempt is made.
               ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
            }
            catch (SocketException ce)
            {
               ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
            }
            catch (Exception ex)
            {
               // Any other error is not retried: it is logged and rethrown with throw;, which
               // keeps the original stack trace.
               Logger.DoLog("TrayReserveType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
         }
      }

       /// <summary>
       /// Runs ValidateObjectSessionInstances on the item, then sends the new fiducial to the
       /// service by its OID. Returns -1, as do all handlers here except the comment and
       /// pick-up-place-Y adds, which return the index the service gives back.
       /// </summary>
       private int OnFiducialsAdding(object sender, ListChangeArgs args)
      {
         var index = -1;
         // Unlike the property accessors, these handlers have no retry loop, so any channel error
         // skips Commit and propagates to the caller.
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            ValidateObjectSessionInstances(args.Item);
            // The cast chain treats the item as a Fiducial and reads its OID through IObject; an
            // item of another type throws InvalidCastException.
            GetChannel().FiducialsAdd(OID, 
                (((IObject)((Fiducial)(args.Item)))).OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// The service removes by position, not by OID, so the item's index is looked up in the local
      /// Fiducials list and sent instead. That lookup only matches if the local list still holds
      /// the item when this handler runs.
      /// </summary>
      private int OnFiducialsRemoving(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().FiducialsRemove(OID, 
                Fiducials.IndexOf(((Fiducial)(args.Item))));
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Clears all fiducials of this OID on the service; args is not read.
      /// </summary>
      private int OnFiducialsClearing(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().FiducialsClear(OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Value1 and Value2 carry the two positions and are unboxed as int, so a boxed value of any
      /// other type throws InvalidCastException. For example, Value1 = 0 and Value2 = 2 sends
      /// FiducialsSwap(OID, 0, 2).
      /// </summary>
      private int OnFiducialsSwapping(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().FiducialsSwap(OID, (int)args.Value1, (int)args.Value2);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Same argument shape as swapping: Value1 and Value2 go to FiducialsMove as the two int
      /// positions.
      /// </summary>
      private int OnFiducialsMoving(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().FiducialsMove(OID, (int)args.Value1, (int)args.Value2);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Comments are keyed by int. The key and the string text go to CommentsAdd2, and the index
      /// it returns becomes this handler's result instead of -1.
      /// </summary>
      private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            index = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Removal sends only the key; the comment text is not sent.
      /// </summary>
      private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().CommentsRemove(OID, (int)args.Key);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Like the other clear handlers, sends only the OID.
      /// </summary>
      private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().CommentsClear(OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Key and value are both validated before the call. The key goes as the feeder type's OID
      /// and the TrayFeederAssignment value as its own OID, so the service receives two object
      /// references rather than their data.
      /// </summary>
      private int OnAssignedTrayFeederTypesAdding(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            ValidateObjectSessionInstances(args.Key);
            ValidateObjectSessionInstances(args.Value);
            GetChannel().AssignedTrayFeederTypesAdd(OID,
                ((IFeederType)(args.Key)).OID,
                (((IObject)((TrayFeederAssignment)(args.Value)))).OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Removal sends just the key's feeder type OID; the assignment value is not sent.
      /// </summary>
      private int OnAssignedTrayFeederTypesRemoving(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
             GetChannel().AssignedTrayFeederTypesRemove(OID,
                ((IFeederType)(args.Key)).OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Drops every feeder type assignment of this OID on the service.
      /// </summary>
      private int OnAssignedTrayFeederTypesClearing(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().AssignedTrayFeederTypesClear(OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Mirrors the fiducial add: the ExternalLink is validated and then sent by OID.
      /// </summary>
      private int OnExternalLinksAdding(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            ValidateObjectSessionInstances(args.Item);
            GetChannel().ExternalLinksAdd(OID, 
                (((IObject)((ExternalLink)(args.Item)))).OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// As with fiducials, the link is removed by its position in the local ExternalLinks list,
      /// not by OID.
      /// </summary>
      private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().ExternalLinksRemove(OID, 
                ExternalLinks.IndexOf(((ExternalLink)(args.Item))));
            transactionScope.Commit();
         }
         return index;
      }
      
      private int OnExternalLinksClearing(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().ExternalLinksClear(OID);
            transactionScope.Commit();
         }
         return index;
      }
      /// <summary>
      /// Value1 and Value2 are the two positions to exchange, unboxed as int.
      /// </summary>
      private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().ExternalLinksSwap(OID, (int)args.Value1, (int)args.Value2);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Passes Value1 and Value2 to ExternalLinksMove as int positions.
      /// </summary>
      private int OnExternalLinksMoving(object sender, ListChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().ExternalLinksMove(OID, (int)args.Value1, (int)args.Value2);
            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// A rule's key pairs an OperatorPickUpPlaceY with a double, and its dictionary value is
      /// another double. All three are flattened into separate arguments, with the enum sent as its
      /// int value. For example, a key of (operator, 1.5) with value 3.0 sends
      /// PickUpPlaceYRules_IntAdd2(OID, (int)operator, 1.5, 3.0), and the returned index is the
      /// handler's result.
      /// </summary>
      private int OnPickUpPlaceYRulesAdding(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            // Unboxes to this exact KeyValuePair type; a key boxed as any other type throws
            // InvalidCastException.
            var pickUpPlaceYKey = (KeyValuePair<OperatorPickUpPlaceY, double>)args.Key;
            index = GetChannel().PickUpPlaceYRules_IntAdd2(OID,
                (int)pickUpPlaceYKey.Key,
                (double)pickUpPlaceYKey.Value,
                (double)args.Value);

            transactionScope.Commit();
         }
         return index;
      }
      
      /// <summary>
      /// Removal sends the two parts of the composite key; the rule's value is not needed.
      /// </summary>
      private int OnPickUpPlaceYRulesRemoving(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            var pickUpPlaceYKey = (KeyValuePair<OperatorPickUpPlaceY, double>)args.Key;
            GetChannel().PickUpPlaceYRules_IntRemove(OID,
                (int)pickUpPlaceYKey.Key,
                (double)pickUpPlaceYKey.Value);
            transactionScope.Commit();
         }

         return index;
      }
      
      /// <summary>
      /// Removes every pick-up-place-Y rule of this OID on the service.
      /// </summary>
      private int OnPickUpPlaceYRulesClearing(object sender, DictionaryChangeArgs args)
      {
         var index = -1;
         using (var transactionScope = new TransactionScope(SessionInstance))
         {
            GetChannel().PickUpPlaceYRules_IntClear(OID);
            transactionScope.Commit();
         }
         return index;
      }
      
      #region - Properties -

      /// <summary>
      /// Returns the cached list held in _fieldFiducials; the getter makes no service call.
      /// </summary>
      [Documentation(@"Read only.  Link to system-defined collection of fiducials (track-teaching or feeder).")]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Model(true)]
      [CollectionType("Fiducial", CollectionTypeAttribute.PartType.Value, 
        1, ObjectStereotype.Object)]
      [PropertyStereoType(PropertyType.Collection)]
      public ListProxy<Fiducial> Fiducials
      {
         get { return _fieldFiducials; }
      }
      /// <summary>
      /// Returns the cached ReceptacleMatrix field without a service call. There is no setter, so
      /// the reference cannot be replaced through this property.
      /// </summary>
      [Documentation(@"Links to a specified ReceptacleMatrix object, which stores the matrix's size and the separation distance between columns and rows.")]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Model(true)]
      [PropertyStereoType(PropertyType.Composite)]
      public ReceptacleMatrix ReceptacleMatrix
      {
         get { return _fieldReceptacleMatrix; }
      }
      
      /// <summary>
      /// Cached enum property: the getter reads the field, and the setter sends the value to the
      /// service as an int before updating the cache.
      /// </summary>
      [DefaultValue(UsersFirstReceptacle.Undefined)]
      [Documentation(@"Another way (besides MindexFirstReceptacle and NIndexFirstReceptacle) to specify a tray reserve type's first receptacle from which a component will be picked up.")]
      [Model(true)]
      public UsersFirstReceptacle UsersFirstReceptacle
      {
         get
         {
            return _fieldUsersFirstReceptacle;
         }
         // On a resource object the new value is dropped after a warning, with no service call, no
         // transaction and no change to the field.
         set
         {
            // If this was a resource, just discard. 
            if (IsResourceObject)
            {
               Logger.DoLog("TrayReserveType.UsersFirstReceptacle: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
            }
            else
            {
               // An equal value returns before any transaction is opened, so repeated sets cost no
               // round trip.
               if (_fieldUsersFirstReceptacle.Equals(value))
               {
                  return;
               }
               // The transaction wraps the whole retry loop, so all attempts belong to one scope
               // that is committed once afterwards.
               using (var transactionScope = new TransactionScope(SessionInstance))
               {
                  for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; retries++)
                  {
                     try
                     {
                        // If the Spi did lost connection, wait until it is reconnected again
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                           ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                           continue;
                        }

                        // Order matters here. The service is updated first, so if it throws, the
                        // rollback record and the field stay untouched. The old value is then
                        // registered with RollbackManager under this property's id, and only after
                        // that is the field overwritten, so the record holds the previous value
                        // rather than the new one.
                        GetChannel().set_UsersFirstReceptacle_Int(OID, (int)value);
                        RollbackManager.Set(_fieldUsersFirstReceptacle, PropertyId.TrayReserveType_UsersFirstReceptacle, this);
                        _fieldUsersFirstReceptacle = value;

                        // Service is alive, we received response the proxy no need to enumerate
                        SessionInstance.IsServiceAlive = true;

                        break;
                     }
                     catch (CommunicationException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                     }
                     catch (SocketException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                     }
                     catch (Exception ex)
                     {
                        Logger.DoLog("TrayReserveType:ProxyBizTypes.UsersFirstReceptacle UsersFirstReceptacle: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                     }
                  }
                  transactionScope.Commit();
               }
            }
         }
      }
      /// <summary>
      /// Cached double with the same setter flow as UsersFirstReceptacle: resource objects are
      /// ignored, equal values are skipped, and the service is updated before the rollback record
      /// and the field.
      /// </summary>
      [DefaultValue(0)]
      [Documentation(@"Vector from reserve origin to origin of first receptacle, i.e. receptacle nearest to reserve origin.  Necessary for head to know which component to pick up first.  Default: 0.0")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public double FirstReceptacleLocationX
      {
         get
         {
            return _fieldFirstReceptacleLocationX;
         }
         set
         {
            // If this was a resource, just discard. 
            if (IsResourceObject)
            {
               Logger.DoLog("TrayReserveType.FirstReceptacleLocationX: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
            }
            else
            {
               // double.Equals treats two NaN values as equal, so setting NaN over a cached NaN is
               // also skipped.
               if (_fieldFirstReceptacleLocationX.Equals(value))
               {
                  return;
               }
               using (var transactionScope = new TransactionScope(SessionInstance))
               {
                  for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; retries++)
                  {
                     try
                     {
                        // If the Spi did lost connection, wait until it is reconnected again
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                           ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                           continue;
                        }

                        GetChannel().set_FirstReceptacleLocationX(OID, (double)value);
                        // The old X is recorded before the field changes; reversing these two
                        // lines would make the rollback record hold the new value.
                        RollbackManager.Set(_fieldFirstReceptacleLocationX, PropertyId.TrayReserveType_FirstReceptacleLocationX, this);
                        _fieldFirstReceptacleLocationX = value;

                        // Service is alive, we received response the proxy no need to enumerate
                        SessionInstance.IsServiceAlive = true;

                        break;
                     }
                     catch (CommunicationException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                     }
                     catch (SocketException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                     }
                     catch (Exception ex)
                     {
                        Logger.DoLog("TrayReserveType:double FirstReceptacleLocationX: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                     }
                  }
                  transactionScope.Commit();
               }
            }
         }
      }
      /// <summary>
      /// Y counterpart of FirstReceptacleLocationX, sent through set_FirstReceptacleLocationY with
      /// the same resource check, equality skip and rollback order.
      /// </summary>
      [DefaultValue(0)]
      [Documentation(@"Vector from reserve origin to origin of first receptacle, i.e. receptacle nearest to reserve origin. Necessary for head to know which component to pick up first.  Default: 0.0")]
      [Model(true)]
      [PropertyStereoType(PropertyType.Primitive)]
      public double FirstReceptacleLocationY
      {
         get
         {
            return _fieldFirstReceptacleLocationY;
         }
         set
         {
            // If this was a resource, just discard. 
            if (IsResourceObject)
            {
               Logger.DoLog("TrayReserveType.FirstReceptacleLocationY: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
            }
            else
            {
               if (_fieldFirstReceptacleLocationY.Equals(value))
               {
                  return;
               }
               // Same structure as the other cached setters: one scope around all attempts,
               // committed after the loop.
               using (var transactionScope = new TransactionScope(SessionInstance))
               {
                  for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; retries++)
                  {
                     try
                     {
                        // If the Spi did lost connection, wait until it is reconnected again
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                           ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                           continue;
                        }

                        GetChannel().set_FirstReceptacleLocationY(OID, (double)value);
                        // Records the previous Y under its own property id before the cache is
                        // overwritten.
                        RollbackManager.Set(_fieldFirstReceptacleLocationY, PropertyId.TrayReserveType_FirstReceptacleLocationY, this);
                        _fieldFirstReceptacleLocationY = value;

                        // Service is alive, we received response the proxy no need to enumerate
                        SessionInstance.IsServiceAlive = true;

                        break;
                     }
                     catch (CommunicationException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                     }
                     catch (SocketException ce)
                     {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                     }
                     catch (Exception ex)
                     {
                        Logger.DoLog("TrayReserveType:double FirstReceptacleLocationY: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                     }
                  }
                  transactionScope.Commit();
               }
            }
         }
      }
      /// <summary>
      /// Unlike the properties above, LeftMargin has no backing field, so every get and every set
      /// is a service call. The setter has no resource check, equality skip or rollback record, and
      /// the value is passed to the service as given.
      /// </summary>
      [RangeValue(0d, 999.999)]
      [DefaultValue(2.5)]
      [Documentation(@"Gets/Sets the left margin of a waffle pack tray (in mm's).Note: A margin is the portion of a waffle pack tray that measures from the outside edge of the tray to the outside edge of a receptacle; there are four types of margins: top, bottom, left, and right.")]
      [Model(false)]
      [PropertyStereoType(PropertyType.Primitive)]
      public double LeftMargin
      {
         get
         {
            // Stays 0 if every attempt fails with a communication or socket error and the loop
            // runs out, so a 0 result can also mean no answer was received.
            var Value = (double)0;
            for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; retries++)
            {
               try
               {
                  // If the Spi did lost connection, wait until it is reconnected again
                  if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                  {
                     ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                     continue;
                  }

                  // Read straight from the service each time, so repeated reads mean repeated
                  // round trips.
                  Value = (double)GetChannel().get_LeftMargin(OID);

                  // Service is alive, we received response the proxy no need to enumerate
                  SessionInstance.IsServiceAlive = true;

                  break;
               }
               catch (CommunicationException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
               }
               catch (SocketException ce)
               {
                  ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
               }
               catch (Exception ex)
               {
                  Logger.DoLog("TrayReserveType:double LeftMargin: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
               }
            }
            return Value;
         }
         // Setting always opens a transaction and, once the service is reachable, calls it even
         // when the value is unchanged.
         set
         {
            using (var transactionScope = new TransactionScope(SessionInstance))
            {
               for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; retries++)
               {
                  try
                  {
                     // If the Spi did lost connection, wait until it is reconnected again
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        continue;
                     }

                     GetChannel().set_LeftMargin(OID, (double)value);

                     // Service is alive, we received response the proxy no need to enumerate
                     SessionInstance.IsServiceAlive = true;

                     break;
                  }
                  catch (CommunicationException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                  }
                  catch (SocketException ce)
                  {
                     ReliableChannelHelper.HandleCommunicationError(ref retries, ce, SessionInstance);
                  }
                  catch (Exception ex)
                  {
                     Logger.DoLog("TrayReserveType:double LeftMargin: Got exception!", Logger.LogLevel.Error, ex);
                     throw;
                  }
               }
               transactionScope.Commit();
            }
         }
      }
      #endregion
   }
}
