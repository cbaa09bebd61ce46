/*
 * Keeps track of which property ids, association ids and object types a client wants to hear
 * about. It turns incoming create, update, delete, swap and move notifications into event-argument
 * objects for those subscriptions. Each internal Process method calls a matching
 * Get...IfSubscribed builder, which checks the top-level item and each remodeled sub-object
 * against the subscription lists or the All flags. Every args object built this way is appended to
 * the caller's list and raised twice: once on the general event and once on the Local or Remote
 * variant chosen by bLocal. Raising goes through Fire helpers that either invoke the handlers
 * directly or hand a callback to the session when it reports NeedSendOrPostCallback, and they log
 * and swallow exceptions. The session given to the constructor serves the processing and firing
 * paths, and Dispose releases it together with the subscription lists.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.Threading;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.Remodeled;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
    /// <summary>
    /// Subscription Service.
    /// </summary>
    public partial class SubscriptionService : IDisposable, Interfaces.IProxy
    {
        /// <summary>
        /// Session that supplies identities through GetIdentityNoRetry, the object cache used for
        /// version numbers, and the callback dispatch used by the Fire helpers. It is set once by
        /// the constructor and set to null by Dispose, so every processing or firing call must
        /// happen before Dispose.
        /// </summary>
        private Objects.Session m_Session;

        /// <summary>
        /// Subscribes to property update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SubscribeToPropertyUpdate(PropertyId id)
        {
            try
            {
                // The Contains guard keeps each PropertyId in the list at most once, so a single
                // Unsubscribe call is always enough to drop it again, however many times it was
                // subscribed.
                if (!m_setPropertyUpdateSubscriptions.Contains(id))
                    m_setPropertyUpdateSubscriptions.Add(id);
            }
            catch (Exception ex)
            {
                // The exception is logged at Warn and rethrown with a bare throw, so the caller
                // sees the original exception and its stack trace rather than a wrapped one.
                Logger.DoLog("SubscriptionManager:SubscribeToPropertyUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }

        }

        /// <summary>
        /// Is valid property update.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public bool IsValidPropertyUpdate(PropertyId id)
        {
            // Returns true for every id without looking at m_setPropertyUpdateSubscriptions, so
            // ids that were never subscribed are accepted as well.
            return true;
        }

        /// <summary>
        /// Unsubscribes to property update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void UnsubscribeToPropertyUpdate(PropertyId id)
        {
            try
            {
                // List.Remove returns false and leaves the list unchanged when the id is absent,
                // so unsubscribing an id that was never subscribed does nothing and raises
                // nothing.
                m_setPropertyUpdateSubscriptions.Remove(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:UnsubscribeToPropertyUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Subscribes to the association update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SubscribeToAssociationUpdate(AssociationId id)
        {
            try
            {
                // The same at-most-once guard as for properties. An AssociationId in this list
                // admits AssociationUpdate events on create notifications, and it also admits move
                // and swap events for that association.
                if (!m_setAssociationUpdateSubscriptions.Contains(id))
                    m_setAssociationUpdateSubscriptions.Add(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:SubscribeToAssociationUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes to the assocation update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void UnsubscribeToAssociationUpdate(AssociationId id)
        {
            try
            {
                // Removing the id also stops the move and swap events that this id admitted,
                // unless the matching All flag or a per-type move or swap subscription still
                // covers them.
                m_setAssociationUpdateSubscriptions.Remove(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:UnsubscribeToAssociationUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Subscribes to object update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SubscribeToObjectUpdate(ObjectType id)
        {
            try
            {
                // ObjectType.All is never stored in the list. It only sets the flag, and the flag
                // and the per-type list are checked independently. Unlike the property and
                // association methods there is no Contains guard, so calling this twice with the
                // same type stores the type twice.
                if (id == ObjectType.All)
                    _bSubscribeToObjectUpdateAll = true;
                else
                    m_setObjectUpdateSubscriptions.Add(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:SubscribeToObjectUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes to object update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void UnsubscribeToObjectUpdate(ObjectType id)
        {
            try
            {
                // Unsubscribing All clears only the flag and leaves per-type entries in place.
                // Example: Subscribe(X), Subscribe(All), Unsubscribe(All) still fires for X.
                // List.Remove drops only the first occurrence, so Subscribe(X) twice followed by
                // one Unsubscribe(X) leaves X subscribed.
                if (id == ObjectType.All)
                    _bSubscribeToObjectUpdateAll = false;
                else
                    m_setObjectUpdateSubscriptions.Remove(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:UnsubscribeToObjectUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Subscribes to swap update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SubscribeToSwapUpdate(ObjectType id)
        {
            try
            {
                // Works like the object-update version. A swap is also admitted when its
                // AssociationId is in m_setAssociationUpdateSubscriptions, so an empty swap list
                // does not mean that no swap events fire.
                if (id == ObjectType.All)
                    _bSubscribeToSwapUpdateAll = true;
                else
                    m_setSwapUpdateSubscriptionsOt.Add(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:SubscribeToSwapUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes to swap update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void UnsubscribeToSwapUpdate(ObjectType id)
        {
            try
            {
                // Clearing the All flag keeps per-type swap entries. Removal drops one occurrence,
                // so duplicates added by repeated subscribes need the same number of unsubscribes.
                if (id == ObjectType.All)
                    _bSubscribeToSwapUpdateAll = false;
                else
                    m_setSwapUpdateSubscriptionsOt.Remove(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:UnsubscribeToSwapUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Subscribes to move update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SubscribeToMoveUpdate(ObjectType id)
        {
            try
            {
                // The same scheme for moves. The All flag, the per-type list and the
                // association-update list each admit a move independently of the others.
                if (id == ObjectType.All)
                    _bSubscribeToMoveUpdateAll = true;
                else
                    m_setMoveUpdateSubscriptionsOt.Add(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:SubscribeToMoveUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes to move update.
        /// </summary>
        /// <param name="id">The id.</param>
        public void UnsubscribeToMoveUpdate(ObjectType id)
        {
            try
            {
                // Clearing the All flag keeps per-type move entries. One Remove call drops only
                // one duplicate of the type.
                if (id == ObjectType.All)
                    _bSubscribeToMoveUpdateAll = false;
                else
                    m_setMoveUpdateSubscriptionsOt.Remove(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:UnsubscribeToMoveUpdate got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Subscribes to association delete.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SubscribeToAssociationDelete(ObjectServerType id)
        {
            try
            {
                // Stores ObjectServerType values at most once. This overload and the AssociationId
                // overload below write to different lists.
                if (!m_setAssociationDeleteSubscriptions.Contains(id))
                    m_setAssociationDeleteSubscriptions.Add(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:SubscribeToAssociationDelete got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes to the association delete.
        /// </summary>
        /// <param name="id">The id.</param>
        public void UnsubscribeToAssociationDelete(ObjectServerType id)
        {
            try
            {
                // Removing an absent value leaves the list unchanged and raises nothing.
                m_setAssociationDeleteSubscriptions.Remove(id);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:UnsubscribeToAssociationDelete got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Subscribes to association delete.
        /// </summary>
        /// <param name="associationId">The associationId.</param>
        public void SubscribeToAssociationDelete(AssociationId associationId)
        {
            try
            {
                // Fills m_listAssociationDeleteSubscriptions, the list that
                // GetAssociationDeleteArgsArgsIfSubscribed checks for the deleted association and
                // for each of its remodeled sub-objects. The guard keeps each id in the list at
                // most once.
                if (!m_listAssociationDeleteSubscriptions.Contains(associationId))
                    m_listAssociationDeleteSubscriptions.Add(associationId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:SubscribeToAssociationDelete got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes to the association delete.
        /// </summary>
        /// <param name="associationId">The associationId.</param>
        public void UnsubscribeToAssociationDelete(AssociationId associationId)
        {
            try
            {
                // Removal only happens when the id is present, and the list holds at most one
                // copy, so after this call the id is no longer subscribed.
                if (m_listAssociationDeleteSubscriptions.Contains(associationId))
                    m_listAssociationDeleteSubscriptions.Remove(associationId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscriptionManager:UnsubscribeToAssociationDelete got exception: " + ex, Logger.LogLevel.Warn);
                throw;
            }
        }

        /// <summary>
        /// Occurs when [subscribed association delete].
        /// </summary>
        public event SubscribedAssociationDeleteEvent SubscribedAssociationDelete;

        /// <summary>
        /// Occurs when [subscribed association update].
        /// </summary>
        public event SubscribedAssociationUpdateEvent SubscribedAssociationUpdate;

        /// <summary>
        /// Occurs when [subscribed object update].
        /// </summary>
        public event SubscribedObjectUpdateEvent SubscribedObjectUpdate;

        /// <summary>
        /// Occurs when [subscribed property update].
        /// </summary>
        public event SubscribedPropertyUpdateEvent SubscribedPropertyUpdate;

        /// <summary>
        /// Occurs when [subscribed swap update].
        /// </summary>
        public event SubscribedSwapUpdateEvent SubscribedSwapUpdate;

        /// <summary>
        /// Occurs when [subscribed move update].
        /// </summary>
        public event SubscribedMoveUpdateEvent SubscribedMoveUpdate;

        /// <summary>
        /// Occurs when [subscribed association delete remote].
        /// </summary>
        public event SubscribedAssociationDeleteEvent SubscribedAssociationDeleteRemote;

        /// <summary>
        /// Occurs when [subscribed association update remote].
        /// </summary>
        public event SubscribedAssociationUpdateEvent SubscribedAssociationUpdateRemote;

        /// <summary>
        /// Occurs when [subscribed property update remote].
        /// </summary>
        public event SubscribedPropertyUpdateEvent SubscribedPropertyUpdateRemote;

        /// <summary>
        /// Occurs when [subscribed swap update remote].
        /// </summary>
        public event SubscribedSwapUpdateEvent SubscribedSwapUpdateRemote;

        /// <summary>
        /// Occurs when [subscribed move update remote].
        /// </summary>
        public event SubscribedMoveUpdateEvent SubscribedMoveUpdateRemote;

        /// <summary>
        /// Occurs when [subscribed object update remote].
        /// </summary>
        public event SubscribedObjectUpdateEvent SubscribedObjectUpdateRemote;

        /// <summary>
        /// Occurs when [transaction completed remote].
        /// </summary>
        public event TransactionCompleteEvent TransactionCompletedRemote;

        /// <summary>
        /// Occurs when [transaction started remote].
        /// </summary>
        public event TransactionStartedEvent TransactionStartedRemote;

        /// <summary>
        /// Occurs when [subscribed association delete local].
        /// </summary>
        public event SubscribedAssociationDeleteEvent SubscribedAssociationDeleteLocal;

        /// <summary>
        /// Occurs when [subscribed association update local].
        /// </summary>
        public event SubscribedAssociationUpdateEvent SubscribedAssociationUpdateLocal;

        /// <summary>
        /// Occurs when [subscribed property update local].
        /// </summary>
        public event SubscribedPropertyUpdateEvent SubscribedPropertyUpdateLocal;

        /// <summary>
        /// Occurs when [subscribed swap update local].
        /// </summary>
        public event SubscribedSwapUpdateEvent SubscribedSwapUpdateLocal;

        /// <summary>
        /// Occurs when [subscribed move update local].
        /// </summary>
        public event SubscribedMoveUpdateEvent SubscribedMoveUpdateLocal;

        /// <summary>
        /// Occurs when [subscribed object update local].
        /// </summary>
        public event SubscribedObjectUpdateEvent SubscribedObjectUpdateLocal;

        /// <summary>
        /// Occurs when [transaction completed local].
        /// </summary>
        public event TransactionCompleteEvent TransactionCompletedLocal;

        /// <summary>
        /// Occurs when [transaction started local].
        /// </summary>
        public event TransactionStartedEvent TransactionStartedLocal;

        /// <summary>
        /// Property ids checked by GetPropertyUpdateArgsIfSubscribed against both the packet's own
        /// PropertyId and each remodeled packet's PropertyId. It holds no duplicates because of the
        /// Contains guard.
        /// </summary>
        private readonly List<PropertyId> m_setPropertyUpdateSubscriptions = new List<PropertyId>();
        /// <summary>
        /// ObjectServerType delete subscriptions written by the ObjectServerType overloads. It is
        /// emptied by Dispose.
        /// </summary>
        private readonly List<ObjectServerType> m_setAssociationDeleteSubscriptions = new List<ObjectServerType>();
        /// <summary>
        /// Association ids that admit AssociationUpdateArgs on create notifications. The move and
        /// swap builders also accept any aid found here as one of their three alternative
        /// conditions.
        /// </summary>
        private readonly List<AssociationId> m_setAssociationUpdateSubscriptions = new List<AssociationId>();
        /// <summary>
        /// Object types that admit ObjectUpdateArgs on create, delete, move, swap and update
        /// notifications. It may hold duplicates because its subscribe method has no Contains
        /// guard.
        /// </summary>
        private readonly List<ObjectType> m_setObjectUpdateSubscriptions = new List<ObjectType>();
        /// <summary>
        /// Per-type swap subscriptions. ObjectType.All is represented by _bSubscribeToSwapUpdateAll
        /// rather than by an entry here.
        /// </summary>
        private readonly List<ObjectType> m_setSwapUpdateSubscriptionsOt = new List<ObjectType>();
        /// <summary>
        /// Per-type move subscriptions. ObjectType.All is represented by _bSubscribeToMoveUpdateAll
        /// rather than by an entry here.
        /// </summary>
        private readonly List<ObjectType> m_setMoveUpdateSubscriptionsOt = new List<ObjectType>();
        /// <summary>
        /// Association ids whose deletion, either as the deleted association or as a remodeled
        /// sub-object of it, produces AssociationDeleteArgs.
        /// </summary>
        private readonly List<AssociationId> m_listAssociationDeleteSubscriptions = new List<AssociationId>();
        /// <summary>
        /// The All flags. When set, each one admits every item of its kind regardless of the
        /// matching list, and Dispose does not reset them.
        /// </summary>
        private bool _bSubscribeToObjectUpdateAll, _bSubscribeToSwapUpdateAll, _bSubscribeToMoveUpdateAll;

        /// <summary>
        /// Internal, so instances are created only inside this assembly with the owning session.
        /// </summary>
        internal SubscriptionService(Objects.Session session)
        {
            m_Session = session;
        }

        /// <summary>
        /// Builds one AssociationDeleteArgs for the deleted aid, if it is subscribed, and one for
        /// each subscribed remodeled sub-object. Each args carries the other AIDs of the same
        /// delete. Example: aid A with sub-objects B and C, all subscribed, gives A→[B,C], B→[C,A]
        /// and C→[B,A]. Each admitted item asks the session for the identity again, and a null
        /// identity drops only that item.
        /// </summary>
        private List<AssociationDeleteArgs> GetAssociationDeleteArgsArgsIfSubscribed(AssociationId aid,
                   IEnumerable<RemodeledNotificationDeleteSubObject> remodeledNotificationCreateSubObjects, int serverId, int OID, ObjectType ot, bool bLocal)
        {
            var listOfArgsToReturn = new List<AssociationDeleteArgs>();

            // Collects the sub-object AIDs first, because the top-level args must list them before
            // aid itself is added.
            var listOfAIDsInThisDelete = new List<AssociationId>();
            foreach (var remodeledSubObject in remodeledNotificationCreateSubObjects)
            {
                listOfAIDsInThisDelete.Add((AssociationId)remodeledSubObject.AID_Int);
            }

            // The top-level args use the caller's OID and object type, while sub-object args below
            // use each sub-object's own OID and ObjectType_Int.
            if (m_listAssociationDeleteSubscriptions.Contains(aid))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new AssociationDeleteArgs(aid, OID, ot, m_Session, listOfAIDsInThisDelete, bLocal, identity));
            }

            // Appending aid only after the top-level args exist keeps A out of its own list, yet
            // puts it into every sub-object's list.
            listOfAIDsInThisDelete.Add(aid);

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationCreateSubObjects)
            {
                if (m_listAssociationDeleteSubscriptions.Contains((AssociationId)remodeledSubObject.AID_Int))
                {
                    // Each sub-object gets a fresh copy with its own AID removed. Remove drops
                    // only the first match, so if two sub-objects share AID B, each list still
                    // contains one B.
                    var listOfAIDsInThisDeleteMinusThisOne = new List<AssociationId>(listOfAIDsInThisDelete);
                    listOfAIDsInThisDeleteMinusThisOne.Remove((AssociationId)remodeledSubObject.AID_Int);

                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new AssociationDeleteArgs((AssociationId)remodeledSubObject.AID_Int, remodeledSubObject.OID, (ObjectType)remodeledSubObject.ObjectType_Int,
                            m_Session, listOfAIDsInThisDeleteMinusThisOne, bLocal,
                            identity));
                }
            }

            return listOfArgsToReturn;
        }
        /// <summary>
        /// Mirrors the delete builder for create notifications, gated by
        /// m_setAssociationUpdateSubscriptions. Example: created association A with sub-objects B
        /// and C, where only C is subscribed, yields a single args for C carrying [B,A]. The
        /// top-level object type arrives as an int and is cast here.
        /// </summary>
        private List<AssociationUpdateArgs> GetAssociationUpdateArgsIfSubscribed(int originalAid, IEnumerable<RemodeledNotificationCreateSubObject> remodeledNotificationCreateSubObjects, int serverId, int OID, int ot, bool bLocal)
        {
            var listOfArgsToReturn = new List<AssociationUpdateArgs>();

            // The raw int from the notification is cast for the subscription lookup and for the
            // args. A value that matches no subscription simply produces no top-level args.
            var aid = (AssociationId)originalAid;
            var listOfAIDsInThisCreate = new List<AssociationId>();
            foreach (var remodeledSubObject in remodeledNotificationCreateSubObjects)
            {
                listOfAIDsInThisCreate.Add((AssociationId)remodeledSubObject.AID_Int);
            }

            // A top-level match needs the aid itself to be subscribed. Sub-objects are tested
            // separately, so subscribing only to B still fires for B inside a larger create.
            if (m_setAssociationUpdateSubscriptions.Contains(aid))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new AssociationUpdateArgs(aid, OID, (ObjectType)ot, m_Session, listOfAIDsInThisCreate, bLocal, identity));
            }

            // Adding aid after the top-level args are built keeps it out of that args' list and
            // places it in every sub-object's list.
            listOfAIDsInThisCreate.Add(aid);

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationCreateSubObjects)
            {
                if (m_setAssociationUpdateSubscriptions.Contains((AssociationId)remodeledSubObject.AID_Int))
                {
                    var listOfAIDsInThisCreateMinusThisOne = new List<AssociationId>(listOfAIDsInThisCreate);
                    // Each copy removes the first occurrence of this sub-object's AID, so the
                    // sub-object's args list every other AID of the create, the parent included.
                    listOfAIDsInThisCreateMinusThisOne.Remove((AssociationId)remodeledSubObject.AID_Int);

                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new AssociationUpdateArgs((AssociationId)remodeledSubObject.AID_Int, remodeledSubObject.OID, (ObjectType)remodeledSubObject.ObjectType_Int,
                            m_Session, listOfAIDsInThisCreateMinusThisOne, bLocal, identity));
                }
            }

            return listOfArgsToReturn;
        }

        /// <summary>
        /// Builds PropertyUpdateArgs for the packet's own property and for each subscribed
        /// remodeled packet. Each args carries the other PropertyIds of the same packet. Example:
        /// property P with remodeled Q and R, all subscribed, gives P→[Q,R], Q→[R,P] and R→[Q,P].
        /// The top-level args take the caller's OID, type and value, and each remodeled args takes
        /// its own.
        /// </summary>
        private List<PropertyUpdateArgs> GetPropertyUpdateArgsIfSubscribed(PropertyId propertyId, Object objValue,
                             IEnumerable<RemodeledNotificationUpdatePacket> remodeledNotificationUpdatePackets, int serverId, int OID, ObjectType ot, bool bLocal)
        {
            var listOfArgsToReturn = new List<PropertyUpdateArgs>();

            var listOfPropIdsInThisUpdate = new List<PropertyId>();
            foreach (var remodeledUpdatePackets in remodeledNotificationUpdatePackets)
            {
                listOfPropIdsInThisUpdate.Add((PropertyId)remodeledUpdatePackets.PropertyId_Int);
            }

            // objValue is the packet's NewValue and is passed through unchanged into the top-level
            // args.
            if (m_setPropertyUpdateSubscriptions.Contains(propertyId))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new PropertyUpdateArgs(ot, propertyId, objValue, OID, m_Session, listOfPropIdsInThisUpdate, bLocal, identity));
            }

            // P is added only after its own args were built, so it appears in the lists of the
            // remodeled packets but not in its own list.
            listOfPropIdsInThisUpdate.Add(propertyId);

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationUpdatePackets)
            {
                // Remodeled packets are checked only against the property list. There is no All
                // flag for properties, so only explicitly subscribed ids produce args.
                if (m_setPropertyUpdateSubscriptions.Contains((PropertyId)remodeledSubObject.PropertyId_Int))
                {
                    var listOfPropIdsInThisUpdateMinusThisOne = new List<PropertyId>(listOfPropIdsInThisUpdate);
                    // The copy drops this packet's PropertyId once, so a remodeled args lists the
                    // parent property and its siblings.
                    listOfPropIdsInThisUpdateMinusThisOne.Remove((PropertyId)remodeledSubObject.PropertyId_Int);

                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new PropertyUpdateArgs((ObjectType)remodeledSubObject.ObjectType_Int,
                            (PropertyId)remodeledSubObject.PropertyId_Int, remodeledSubObject.NewValue, remodeledSubObject.OID,
                            m_Session, listOfPropIdsInThisUpdateMinusThisOne, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// Builds MoveUpdateArgs for the moved association and for each remodeled sub-object. The
        /// top-level args carry nKeyTo from the caller, while each sub-object carries its own
        /// KeyTo. The AID lists follow the same exclude-self pattern as the association builders.
        /// </summary>
        private List<MoveUpdateArgs> GetMoveUpdateArgsIfSubscribed(AssociationId aid,
                                  IEnumerable<RemodeledNotificationMoveSubObject> remodeledNotificationMoveSubObjects, int serverId, int OID, ObjectType ot, bool bLocal, int nKeyTo)
        {
            var listOfArgsToReturn = new List<MoveUpdateArgs>();

            var listOfAIDsInThisMove = new List<AssociationId>();
            foreach (var remodeledNotificationMoveSubObject in remodeledNotificationMoveSubObjects)
            {
                listOfAIDsInThisMove.Add((AssociationId)remodeledNotificationMoveSubObject.AID_Int);
            }

            // The move gate is the all-moves flag, the association-update subscriptions or the
            // per-type move subscriptions.
            if ((_bSubscribeToMoveUpdateAll) || (m_setAssociationUpdateSubscriptions.Contains(aid)) || m_setMoveUpdateSubscriptionsOt.Contains(ot))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new MoveUpdateArgs(aid, OID, nKeyTo, ot, m_Session, listOfAIDsInThisMove, bLocal, identity));
            }

            // The moved aid joins the list only after the top-level args are built, so it appears
            // in every sub-object's list but not in its own.
            listOfAIDsInThisMove.Add(aid);

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationMoveSubObjects)
            {
                // Sub-objects use the same three-way gate as the parent, checked with their own
                // AID and object type. A sub-object can therefore fire even when the parent did
                // not.
                if ((_bSubscribeToMoveUpdateAll) || (m_setAssociationUpdateSubscriptions.Contains((AssociationId)remodeledSubObject.AID_Int)) || m_setMoveUpdateSubscriptionsOt.Contains((ObjectType)remodeledSubObject.ObjectType_Int))
                {
                    // This sub-object's AID is removed from a copy, so the shared list stays
                    // intact for the next iteration.
                    var listOfAIDsInThisMoveMinusThisOne = new List<AssociationId>(listOfAIDsInThisMove);
                    listOfAIDsInThisMoveMinusThisOne.Remove((AssociationId)remodeledSubObject.AID_Int);

                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new MoveUpdateArgs((AssociationId)remodeledSubObject.AID_Int, remodeledSubObject.OID, remodeledSubObject.KeyTo, (ObjectType)remodeledSubObject.ObjectType_Int,
                            m_Session, listOfAIDsInThisMoveMinusThisOne, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// Builds SwapUpdateArgs like the move builder. The parameter named nKeyTo receives the
        /// swap's OID2 from ProcessSwapSubscriptions, and each remodeled sub-object passes its own
        /// OID2 in the same constructor position.
        /// </summary>
        private List<SwapUpdateArgs> GetSwapUpdateArgsIfSubscribed(AssociationId aid,
                           IEnumerable<RemodeledNotificationSwapSubObject> remodeledNotificationSwapSubObjects, int serverId, int OID, ObjectType ot, bool bLocal, int nKeyTo)
        {
            var listOfArgsToReturn = new List<SwapUpdateArgs>();

            var listOfAIDsInThisSwap = new List<AssociationId>();
            foreach (var remodeledNotificationSwapSubObject in remodeledNotificationSwapSubObjects)
            {
                listOfAIDsInThisSwap.Add((AssociationId)remodeledNotificationSwapSubObject.AID_Int);
            }

            // The swap gate is the all-swaps flag, the association-update subscriptions or the
            // per-type swap subscriptions.
            if ((_bSubscribeToSwapUpdateAll) || (m_setAssociationUpdateSubscriptions.Contains(aid)) || m_setSwapUpdateSubscriptionsOt.Contains(ot))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new SwapUpdateArgs(aid, OID, nKeyTo, ot, m_Session, listOfAIDsInThisSwap, bLocal, identity));
            }

            // The swapped aid is appended after the top-level args are built, so it appears only
            // in the sub-object lists.
            listOfAIDsInThisSwap.Add(aid);

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationSwapSubObjects)
            {
                // The three-way gate is checked per sub-object with its own AID and type. A
                // sub-object therefore fires when, for example, its type is in
                // m_setSwapUpdateSubscriptionsOt even though the parent's type is not.
                if ((_bSubscribeToSwapUpdateAll) || (m_setAssociationUpdateSubscriptions.Contains((AssociationId)remodeledSubObject.AID_Int)) || m_setSwapUpdateSubscriptionsOt.Contains((ObjectType)remodeledSubObject.ObjectType_Int))
                {
                    var listOfAIDsInThisSwapMinusThisOne = new List<AssociationId>(listOfAIDsInThisSwap);
                    listOfAIDsInThisSwapMinusThisOne.Remove((AssociationId)remodeledSubObject.AID_Int);

                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new SwapUpdateArgs((AssociationId)remodeledSubObject.AID_Int, remodeledSubObject.OID, remodeledSubObject.OID2, (ObjectType)remodeledSubObject.ObjectType_Int,
                            m_Session, listOfAIDsInThisSwapMinusThisOne, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// Builds ObjectUpdateArgs for a create: one for the top-level type if it is admitted, and
        /// one for each admitted sub-object type. The same list instance of sub-object AIDs is
        /// handed to every args built here, and nothing is removed from it. Example: sub-objects of
        /// types X and Y where only X is subscribed give one args for X, plus one for the top type
        /// if it is subscribed or All is set.
        /// </summary>
        private List<ObjectUpdateArgs> GetObjectUpdateArgsIfSubscribed(ObjectType originalOt,
                                  IEnumerable<RemodeledNotificationCreateSubObject> remodeledNotificationCreateSubObjects, int serverId, bool bLocal)
        {
            var listOfArgsToReturn = new List<ObjectUpdateArgs>();

            var listOfAIDsInThisCreate = new List<AssociationId>();
            foreach (var remodeledSubObject in remodeledNotificationCreateSubObjects)
            {
                listOfAIDsInThisCreate.Add((AssociationId)remodeledSubObject.AID_Int);
            }

            // The All flag admits every type. Otherwise the type must be in the list. A type
            // subscribed twice still yields only one args here.
            if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains(originalOt))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new ObjectUpdateArgs(originalOt, m_Session, listOfAIDsInThisCreate, bLocal, identity));
            }

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationCreateSubObjects)
            {
                // Sub-objects are matched by their own ObjectType_Int, so several sub-objects of
                // the same subscribed type each produce their own args.
                if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains((ObjectType)remodeledSubObject.ObjectType_Int))
                {
                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new ObjectUpdateArgs((ObjectType)remodeledSubObject.ObjectType_Int,
                            m_Session, listOfAIDsInThisCreate, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// The delete counterpart of the create overload. It collects the remodeled AIDs once and
        /// shares that list with every ObjectUpdateArgs it builds. The deleted association's own id
        /// is not part of the list.
        /// </summary>
        private List<ObjectUpdateArgs> GetObjectUpdateArgsIfSubscribed(ObjectType originalOt,
                     IEnumerable<RemodeledNotificationDeleteSubObject> remodeledNotificationDeleteSubObjects, int serverId, bool bLocal)
        {
            var listOfArgsToReturn = new List<ObjectUpdateArgs>();

            var listOfAIDsInThisDelete = new List<AssociationId>();
            foreach (var remodeledSubObject in remodeledNotificationDeleteSubObjects)
            {
                listOfAIDsInThisDelete.Add((AssociationId)remodeledSubObject.AID_Int);
            }

            // The top-level type is admitted by the All flag or by membership in
            // m_setObjectUpdateSubscriptions.
            if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains(originalOt))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new ObjectUpdateArgs(originalOt, m_Session, listOfAIDsInThisDelete, bLocal, identity));
            }

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationDeleteSubObjects)
            {
                // Each deleted sub-object is tested by its own type, independently of whether the
                // top-level type matched.
                if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains((ObjectType)remodeledSubObject.ObjectType_Int))
                {
                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new ObjectUpdateArgs((ObjectType)remodeledSubObject.ObjectType_Int,
                            m_Session, listOfAIDsInThisDelete, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// The move counterpart. It shares one AID list across every args and applies the same
        /// All-or-listed check to the top type and to each sub-object's type.
        /// </summary>
        private List<ObjectUpdateArgs> GetObjectUpdateArgsIfSubscribed(ObjectType originalOt,
                                  IEnumerable<RemodeledNotificationMoveSubObject> remodeledNotificationMoveSubObjects, int serverId, bool bLocal)
        {
            var listOfArgsToReturn = new List<ObjectUpdateArgs>();

            var listOfAIDsInThisMove = new List<AssociationId>();
            foreach (var remodeledSubObject in remodeledNotificationMoveSubObjects)
            {
                listOfAIDsInThisMove.Add((AssociationId)remodeledSubObject.AID_Int);
            }

            if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains(originalOt))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new ObjectUpdateArgs(originalOt,
                        m_Session, listOfAIDsInThisMove, bLocal, identity));
            }

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationMoveSubObjects)
            {
                // Sub-object types are checked one by one, so one move can produce several
                // ObjectUpdateArgs.
                if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains((ObjectType)remodeledSubObject.ObjectType_Int))
                {
                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new ObjectUpdateArgs((ObjectType)remodeledSubObject.ObjectType_Int,
                            m_Session, listOfAIDsInThisMove, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// The swap counterpart. It uses the same list sharing and type checks as the move
        /// overload.
        /// </summary>
        private List<ObjectUpdateArgs> GetObjectUpdateArgsIfSubscribed(ObjectType originalOt,
                                  IEnumerable<RemodeledNotificationSwapSubObject> remodeledNotificationSwapSubObjects, int serverId, bool bLocal)
        {
            var listOfArgsToReturn = new List<ObjectUpdateArgs>();

            var listOfAIDsInThisSwap = new List<AssociationId>();
            foreach (var remodeledSubObject in remodeledNotificationSwapSubObjects)
            {
                listOfAIDsInThisSwap.Add((AssociationId)remodeledSubObject.AID_Int);
            }

            if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains(originalOt))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new ObjectUpdateArgs(originalOt,
                        m_Session, listOfAIDsInThisSwap, bLocal, identity));
            }

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationSwapSubObjects)
            {
                // Each swapped sub-object whose type is admitted adds one more args that shares
                // the same AID list.
                if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains((ObjectType)remodeledSubObject.ObjectType_Int))
                {
                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new ObjectUpdateArgs((ObjectType)remodeledSubObject.ObjectType_Int,
                        m_Session, listOfAIDsInThisSwap, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// The update-packet overload. Here the shared list holds PropertyIds from the remodeled
        /// packets, not AIDs. It is called once per packet, so an update with three packets on a
        /// subscribed type produces three top-level ObjectUpdateArgs, one per call.
        /// </summary>
        private List<ObjectUpdateArgs> GetObjectUpdateArgsIfSubscribed(ObjectType originalOt,
                           IEnumerable<RemodeledNotificationUpdatePacket> remodeledNotificationUpdatePackets, int serverId, bool bLocal)
        {
            var listOfArgsToReturn = new List<ObjectUpdateArgs>();

            var listOfAIDsInThisUpdate = new List<PropertyId>();
            foreach (var remodeledNotificationMoveSubObject in remodeledNotificationUpdatePackets)
            {
                listOfAIDsInThisUpdate.Add((PropertyId)remodeledNotificationMoveSubObject.PropertyId_Int);
            }

            // originalOt is the notification's type and is the same for every packet, so the
            // top-level check gives the same answer each time this overload is called for one
            // notification.
            if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains(originalOt))
            {
                var identity = m_Session.GetIdentityNoRetry(serverId, true);
                if (identity != null)
                    listOfArgsToReturn.Add(new ObjectUpdateArgs(originalOt,
                    m_Session, listOfAIDsInThisUpdate, bLocal, identity));
            }

            // now treat the sub-sub objects
            foreach (var remodeledSubObject in remodeledNotificationUpdatePackets)
            {
                if (_bSubscribeToObjectUpdateAll || m_setObjectUpdateSubscriptions.Contains((ObjectType)remodeledSubObject.ObjectType_Int))
                {
                    var identity = m_Session.GetIdentityNoRetry(serverId, true);
                    if (identity != null)
                        listOfArgsToReturn.Add(new ObjectUpdateArgs((ObjectType)remodeledSubObject.ObjectType_Int,
                             m_Session, listOfAIDsInThisUpdate, bLocal, identity));
                }
            }
            return listOfArgsToReturn;
        }

        /// <summary>
        /// Handles a create notification. It first builds, records and fires the association-update
        /// args, then the object-update args. As a result, listOfArgs receives the association args
        /// before the object args for the same create.
        /// </summary>
        internal void ProcessCreateSubObjectSubscriptions(NotificationCreateSubObject notificationCreate, bool bLocal, List<UpdateEventArgs> listOfArgs)
        {
            var listOfAssociationUpdateArgsTofire = GetAssociationUpdateArgsIfSubscribed(notificationCreate.AID_Int, notificationCreate.RemodeledNotificationCreateSubObjects, notificationCreate.ServerId, notificationCreate.OID, notificationCreate.ObjectType_Int, bLocal);
            foreach (var createArgs in listOfAssociationUpdateArgsTofire)
            {
                Logger.DoLog("ProcessCreateSubObjecSubscriptions() firing AssociationUpdate events for {0}", createArgs);
                // The args are recorded in the caller's list before firing, so they are kept even
                // if a handler throws, which the Fire helper swallows anyway.
                listOfArgs.Add(createArgs);

                // Each args is raised on the general event first and then on exactly one of Local
                // or Remote. With handlers on both, one create is therefore seen twice.
                FireSubscribedAssociationUpdate(createArgs, SubscribedAssociationUpdate);

                if (bLocal)
                    FireSubscribedAssociationUpdate(createArgs, SubscribedAssociationUpdateLocal);
                else
                    FireSubscribedAssociationUpdate(createArgs, SubscribedAssociationUpdateRemote);
            }
            var originalOt = (ObjectType)notificationCreate.ObjectType_Int;
            // The cast selects the create overload of GetObjectUpdateArgsIfSubscribed, so the
            // sub-object AIDs go into the ObjectUpdateArgs.
            var listOfObjectUpdateArgsTofire = GetObjectUpdateArgsIfSubscribed(originalOt, (IEnumerable<RemodeledNotificationCreateSubObject>)notificationCreate.RemodeledNotificationCreateSubObjects, notificationCreate.ServerId, bLocal);
            if (listOfObjectUpdateArgsTofire != null)
                foreach (var createArgs in listOfObjectUpdateArgsTofire)
                {
                    listOfArgs.Add(createArgs);
                    Logger.DoLog("ProcessCreateSubObjecSubscriptions() firing ObjectUpdate events for {0}", createArgs);

                    FireSubscribedObjectUpdate(createArgs, SubscribedObjectUpdate);

                    if (bLocal)
                        FireSubscribedObjectUpdate(createArgs, SubscribedObjectUpdateLocal);
                    else
                        FireSubscribedObjectUpdate(createArgs, SubscribedObjectUpdateRemote);
                }
        }

        /// <summary>
        /// Entry point for update notifications that also refreshes version numbers. It seeds a
        /// per-call cache with the server object under the server id and passes it on with
        /// bProcessVersionNumbers true. When the server object is not cached, serverObject is null
        /// and the packet loop skips versions but still builds and fires events.
        /// </summary>
        internal void ProcessUpdateSubscriptions(NotificationUpdate notificationUpdate, bool bLocal, List<UpdateEventArgs> listOfArgs)
        {
            var dictObjectCache = new Dictionary<int, ObjectBase>();
            var serverId = notificationUpdate.ServerId;
            var serverObject = m_Session.ObjectCache.GetServerObject(serverId);
            if (serverObject != null)
            {
                // Seeding the cache means a packet whose OID equals the server id resolves to the
                // server object without any sub-object search.
                dictObjectCache.Add(serverId, serverObject);
            }
            ProcessUpdateSubscriptionsPackets(notificationUpdate, bLocal, listOfArgs, true, dictObjectCache, serverObject);
        }

        //Called from the server as NotificationUpdate are processed so that we get updated version numbers
        internal void ProcessVersionNumberUpdates(NotificationUpdate notificationUpdate, bool bLocal, List<UpdateEventArgs> listOfArgs)
        {
            // Only touches version numbers. It builds no args, fires no events and adds nothing to
            // listOfArgs.
            var dictObjectCache = new Dictionary<int, ObjectBase>();
            var serverId = notificationUpdate.ServerId;

            var serverObject = m_Session.ObjectCache.GetServerObject(serverId);
            // When the session's cache has no object for this server id, the whole notification is
            // skipped, so no versions change.
            if (serverObject != null)
            {
                dictObjectCache.Add(serverId, serverObject);
                foreach (var packet in notificationUpdate.Packets)
                {
                    ProcessVersionNumberUpdates(dictObjectCache, serverObject, packet);
                }
            }
        }

        /// <summary>
        /// Finds the object addressed by the packet's OID and records the packet's version for its
        /// property. The dictionary is checked first. On a miss, the search runs under
        /// serverObjectUpdated and the hit is cached. Example: three packets for OID 7 search once
        /// and then hit the cache twice.
        /// </summary>
        internal void ProcessVersionNumberUpdates(Dictionary<int, ObjectBase> dictObjectCache, NamedObjectBase serverObjectUpdated, NotificationUpdatePacket packet)
        {
            var OID = packet.OID;

            ObjectBase astract = null;

            if (dictObjectCache.ContainsKey(OID))
            {
                astract = dictObjectCache[OID];
            }
            else
            {
                var possibleObj = serverObjectUpdated.InternalFindSubObject(OID);
                if (possibleObj != null)
                {
                    // A found object that is not an ObjectBase is neither cached nor updated, so
                    // each later packet for that OID searches again.
                    astract = possibleObj as ObjectBase;
                    if (astract != null)
                    {
                        dictObjectCache.Add(OID, astract);
                    }
                }
            }
            // When the OID matches nothing, the packet's version is dropped without an error.
            if (astract != null)
                astract.UpdateVersion((PropertyId)packet.PropertyId_Int, packet.Version);
        }

        /// <summary>
        /// Can be used to process simple packet update subscriptions.
        /// </summary>
        /// <param name="notificationUpdate">An update from the server to process.</param>
        /// <param name="bLocal">Is this a local update?</param>
        /// <param name="listOfArgs">A list of args to return to the user as notifications.</param>
        /// <param name="bProcessVersionNumbers">Process the version numbers of the updates?</param>
        /// <param name="dictObjectCache">Previously created object cache to use to pull version numbers out of. This will only be used if bProcessVersionNumbers is true. If it is not supplied then a new one will be created in namedObjectBase to process (slower).</param>
        /// <param name="namedObjectBase">Previously obtained IObject to pull version numbers from. This will only be used if bProcessVersionNumbers is true.If it is not supplied then a new one will be created in namedObjectBase to process (slower).</param>

        internal void ProcessUpdateSubscriptionsPackets(NotificationUpdate notificationUpdate, bool bLocal, List<UpdateEventArgs> listOfArgs, bool bProcessVersionNumbers = false,
            Dictionary<int, ObjectBase> dictObjectCache = null, NamedObjectBase namedObjectBase = null)
        {
            // Each packet is handled completely before the next: versions, then property events,
            // then object events. Handlers for one packet therefore run before the next packet's
            // version is recorded.
            foreach (var packet in notificationUpdate.Packets)
            {
                // Versions are updated before this packet's events fire, so handlers invoked
                // directly can read the new version of the changed property.
                if (bProcessVersionNumbers)
                {
                    // Both conditions are needed. A caller that sets the flag but passes no
                    // NamedObjectBase still gets events, just without version updates.
                    if (namedObjectBase != null)
                        ProcessVersionNumberUpdates(dictObjectCache, namedObjectBase, packet);
                }

                var propertyId = (PropertyId)packet.PropertyId_Int;
                var originalOt = (ObjectType)notificationUpdate.ObjectType_Int;
                // The top-level args take the notification's OID and type together with this
                // packet's NewValue. Remodeled packets contribute their own OID, type and value.
                var listOfPropertyUpdateArgsTofire = GetPropertyUpdateArgsIfSubscribed(propertyId, packet.NewValue, packet.RemodeledNotificationUpdatePackets, notificationUpdate.ServerId, notificationUpdate.OID, originalOt, bLocal);
                if (listOfPropertyUpdateArgsTofire != null)
                    foreach (var propertyUpdateArgs in listOfPropertyUpdateArgsTofire)
                    {
                        listOfArgs.Add(propertyUpdateArgs);
                        Logger.DoLog("ProcessUpdateSubscriptions() firing events for {0}", propertyUpdateArgs);
                        // As elsewhere, the args are recorded first and then raised on the general
                        // event and on either Local or Remote.
                        FireSubscribedPropertyUpdate((PropertyUpdateArgs)propertyUpdateArgs, SubscribedPropertyUpdate);

                        if (bLocal)
                            FireSubscribedPropertyUpdate((PropertyUpdateArgs)propertyUpdateArgs, SubscribedPropertyUpdateLocal);
                        else
                            FireSubscribedPropertyUpdate((PropertyUpdateArgs)propertyUpdateArgs, SubscribedPropertyUpdateRemote);
                    }
                // Object-update args are built per packet. Three packets on a subscribed type
                // therefore produce three ObjectUpdateArgs, each listing that packet's remodeled
                // PropertyIds.
                var listOfObjectUpdateArgsTofire = GetObjectUpdateArgsIfSubscribed(originalOt, (IEnumerable<RemodeledNotificationUpdatePacket>)packet.RemodeledNotificationUpdatePackets, notificationUpdate.ServerId, bLocal);
                if (listOfObjectUpdateArgsTofire != null)
                    foreach (var objUpdateArgs in listOfObjectUpdateArgsTofire)
                    {
                        listOfArgs.Add(objUpdateArgs);
                        Logger.DoLog("ProcessUpdateSubscriptions() firing ObjectUpdate events for {0}", objUpdateArgs);
                        FireSubscribedObjectUpdate(objUpdateArgs, SubscribedObjectUpdate);

                        if (bLocal)
                            FireSubscribedObjectUpdate(objUpdateArgs, SubscribedObjectUpdateLocal);
                        else
                            FireSubscribedObjectUpdate(objUpdateArgs, SubscribedObjectUpdateRemote);
                    }
            }
        }

        /// <summary>
        /// Handles one deleted sub-object. It raises AssociationDeleteArgs for subscribed AIDs in
        /// m_listAssociationDeleteSubscriptions, then ObjectUpdateArgs for admitted types.
        /// nServerObjId is used as the server id for identity lookups, and nSubObjectId becomes the
        /// top-level args' OID.
        /// </summary>
        internal void ProcessDeleteSubscriptions(int nServerObjId, int nSubObjectId, AssociationId aid, ObjectType objectType, bool bLocal, List<UpdateEventArgs> listOfArgs, List<RemodeledNotificationDeleteSubObject> remodeledExtensions)
        {
            // The association-delete gate is the AssociationId list only. There is no All flag for
            // association deletes.
            var listOfAssociationDeleteArgsTofire = GetAssociationDeleteArgsArgsIfSubscribed(aid, remodeledExtensions, nServerObjId, nSubObjectId, objectType, bLocal);
            if (listOfAssociationDeleteArgsTofire != null)
                foreach (var deleteArgs in listOfAssociationDeleteArgsTofire)
                {
                    listOfArgs.Add(deleteArgs);
                    Logger.DoLog("ProcessDeleteSubscriptions() firing AssociationDelete events for {0}", deleteArgs);
                    FireSubscribedAssociationDelete(deleteArgs, SubscribedAssociationDelete);
                    if (bLocal)
                        FireSubscribedAssociationDelete(deleteArgs, SubscribedAssociationDeleteLocal);
                    else
                        FireSubscribedAssociationDelete(deleteArgs, SubscribedAssociationDeleteRemote);
                }
            // The cast picks the delete overload of GetObjectUpdateArgsIfSubscribed, so the
            // ObjectUpdateArgs list the remodeled AIDs of this delete.
            var listOfObjectDeleteArgsTofire = GetObjectUpdateArgsIfSubscribed(objectType, (IEnumerable<RemodeledNotificationDeleteSubObject>)remodeledExtensions, nServerObjId, bLocal);
            if (listOfObjectDeleteArgsTofire != null)
                foreach (var objectDeleteArgs in listOfObjectDeleteArgsTofire)
                {
                    listOfArgs.Add(objectDeleteArgs);
                    Logger.DoLog("ProcessDeleteSubscriptions() firing ObjectUpdate events for {0}", objectDeleteArgs);
                    FireSubscribedObjectUpdate(objectDeleteArgs, SubscribedObjectUpdate);

                    if (bLocal)
                        FireSubscribedObjectUpdate(objectDeleteArgs, SubscribedObjectUpdateLocal);
                    else
                        FireSubscribedObjectUpdate(objectDeleteArgs, SubscribedObjectUpdateRemote);
                }
        }

        /// <summary>
        /// Handles one swap. The identity is checked up front, and a null identity returns before
        /// anything is built, so neither swap nor object-type subscribers receive this swap and
        /// listOfArgs stays unchanged.
        /// </summary>
        internal void ProcessSwapSubscriptions(NotificationSwapSubObject swap, AssociationId nAid, ObjectType objectType, bool bLocal, List<UpdateEventArgs> listOfArgs, List<RemodeledNotificationSwapSubObject> remodeledExtensions)
        {
            var identity = m_Session.GetIdentityNoRetry(swap.ServerId, true);
            if (identity == null)
                return;
            // swap.OID2 is passed in the nKeyTo position, so the top-level SwapUpdateArgs carry
            // the second swapped object's id there, just as the remodeled sub-objects do.
            var listOfSwapUpdateArgsTofire = GetSwapUpdateArgsIfSubscribed(nAid, remodeledExtensions, swap.ServerId, swap.OID, objectType, bLocal, swap.OID2);
            if (listOfSwapUpdateArgsTofire != null)
                foreach (var swapUpdateArgs in listOfSwapUpdateArgsTofire)
                {
                    listOfArgs.Add(swapUpdateArgs);
                    Logger.DoLog("ProcessSwapSubscriptions() firing SwapUpdate events for {0}", swapUpdateArgs);
                    FireSubscribedSwapUpdate(swapUpdateArgs, SubscribedSwapUpdate);

                    if (bLocal)
                        FireSubscribedSwapUpdate(swapUpdateArgs, SubscribedSwapUpdateLocal);
                    else
                        FireSubscribedSwapUpdate(swapUpdateArgs, SubscribedSwapUpdateRemote);
                }
            // Object-type subscribers receive ObjectUpdateArgs for the swap only after all swap
            // args were recorded and fired.
            var listOfObjectSwapArgsTofire = GetObjectUpdateArgsIfSubscribed(objectType, (IEnumerable<RemodeledNotificationSwapSubObject>)remodeledExtensions, swap.ServerId, bLocal);
            if (listOfObjectSwapArgsTofire != null)
                foreach (var objectSwapArgs in listOfObjectSwapArgsTofire)
                {
                    listOfArgs.Add(objectSwapArgs);
                    Logger.DoLog("ProcessSwapSubscriptions() firing ObjectUpdate events for {0}", objectSwapArgs);
                    FireSubscribedObjectUpdate(objectSwapArgs, SubscribedObjectUpdate);

                    if (bLocal)
                        FireSubscribedObjectUpdate(objectSwapArgs, SubscribedObjectUpdateLocal);
                    else
                        FireSubscribedObjectUpdate(objectSwapArgs, SubscribedObjectUpdateRemote);
                }
        }

        /// <summary>
        /// Handles one move the same way as a swap. A null identity returns before any args are
        /// built, and otherwise move args are processed before object-update args.
        /// </summary>
        internal void ProcessMoveSubscriptions(NotificationMoveSubObject move, AssociationId nAid, ObjectType objectType, bool bLocal, List<UpdateEventArgs> listOfArgs, List<RemodeledNotificationMoveSubObject> remodeledNotificationMoveSubObjects)
        {
            var identity = m_Session.GetIdentityNoRetry(move.ServerId, true);
            if (identity == null)
                return;
            // move.KeyTo goes to the top-level MoveUpdateArgs, while remodeled sub-objects supply
            // their own KeyTo inside the builder.
            var listOfMoveUpdateArgsTofire = GetMoveUpdateArgsIfSubscribed(nAid, remodeledNotificationMoveSubObjects, move.ServerId, move.OID, objectType, bLocal, move.KeyTo);
            if (listOfMoveUpdateArgsTofire != null)
                foreach (var moveUpdateArgs in listOfMoveUpdateArgsTofire)
                {
                    Logger.DoLog("ProcessMoveSubscriptions() firing MoveUpdate events for {0}", moveUpdateArgs);
                    listOfArgs.Add(moveUpdateArgs);
                    FireSubscribedMoveUpdate(moveUpdateArgs, SubscribedMoveUpdate);

                    if (bLocal)
                        FireSubscribedMoveUpdate(moveUpdateArgs, SubscribedMoveUpdateLocal);
                    else
                        FireSubscribedMoveUpdate(moveUpdateArgs, SubscribedMoveUpdateRemote);
                }
            // The cast selects the move overload, so the ObjectUpdateArgs list the AIDs of the
            // moved sub-objects.
            var listOfObjectMoveArgsTofire = GetObjectUpdateArgsIfSubscribed(objectType, (IEnumerable<RemodeledNotificationMoveSubObject>)remodeledNotificationMoveSubObjects, move.ServerId, bLocal);
            if (listOfObjectMoveArgsTofire != null)
                foreach (var objectMoveArgs in listOfObjectMoveArgsTofire)
                {
                    listOfArgs.Add(objectMoveArgs);
                    Logger.DoLog("ProcessMoveSubscriptions() firing ObjectUpdate events for {0}", objectMoveArgs);
                    FireSubscribedObjectUpdate(objectMoveArgs, SubscribedObjectUpdate);

                    if (bLocal)
                        FireSubscribedObjectUpdate(objectMoveArgs, SubscribedObjectUpdateLocal);
                    else
                        FireSubscribedObjectUpdate(objectMoveArgs, SubscribedObjectUpdateRemote);
                }
        }

        /// <summary>
        /// eventToFire holds the delegate value passed in at call time. Handlers added or removed
        /// afterwards do not change this call, and the null check stays valid inside the lambda.
        /// When the session asks for it, the invocation is wrapped in a SendOrPostCallback and
        /// handed to SendCallback, and its state argument is ignored. Otherwise the handlers run on
        /// the current thread.
        /// </summary>
        private void FireSubscribedAssociationDelete(AssociationDeleteArgs deleteArgs, SubscribedAssociationDeleteEvent eventToFire)
        {
            try
            {
                if (eventToFire != null)
                {
                    if (m_Session.NeedSendOrPostCallback)
                    {
                        var args = deleteArgs;
                        // The closure captures the args and delegate references, so the callback
                        // delivers exactly this args to the handlers captured above, whenever the
                        // session runs it.
                        SendOrPostCallback method = (object b) =>
                        {
                            eventToFire(this, args);
                        };
                        m_Session.SendCallback(method);
                    }
                    else
                        eventToFire(this, deleteArgs);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged at Warn and not rethrown, so the calling Process method
                // goes on to the next args. A throwing handler still stops the handlers after it
                // in the same multicast invocation list.
                Logger.DoLog(Logger.LogLevel.Warn, "{0} callback got exception: {1}", eventToFire, ex);
            }
        }
        /// <summary>
        /// The same dispatch as the delete helper, for AssociationUpdateArgs. It is used only by
        /// create processing.
        /// </summary>
        private void FireSubscribedAssociationUpdate(AssociationUpdateArgs updateArgs, SubscribedAssociationUpdateEvent eventToFire)
        {
            try
            {
                if (eventToFire != null)
                {
                    if (m_Session.NeedSendOrPostCallback)
                    {
                        SendOrPostCallback method = (object b) =>
                        {
                            eventToFire(this, updateArgs);
                        };
                        m_Session.SendCallback(method);
                    }
                    else
                        eventToFire(this, updateArgs);
                }
            }
            catch (Exception ex)
            {
                // Handler or dispatch exceptions are logged at Warn and swallowed, so the
                // remaining create args still fire.
                Logger.DoLog(Logger.LogLevel.Warn, "{0} callback got exception: {1}", eventToFire, ex);
            }
        }
        /// <summary>
        /// As with the other Fire methods, callers add the args to their own lists.
        /// </summary>
        internal void FireSubscribedObjectUpdate(ObjectUpdateArgs args, SubscribedObjectUpdateEvent eventToFire)
        {
            // The same dispatch for ObjectUpdateArgs. It is internal, so it can be called from
            // outside this class as well as by every Process method here.
            try
            {
                if (eventToFire != null)
                {
                    if (m_Session.NeedSendOrPostCallback)
                    {
                        SendOrPostCallback method = (object b) =>
                        {
                            eventToFire(this, args);
                        };
                        m_Session.SendCallback(method);
                    }
                    else
                        eventToFire(this, args);
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog(Logger.LogLevel.Warn, "{0} callback got exception: {1}", eventToFire, ex);
            }
        }
        /// <summary>
        /// The same dispatch for PropertyUpdateArgs, used once per args for the general event and
        /// once for Local or Remote.
        /// </summary>
        internal void FireSubscribedPropertyUpdate(PropertyUpdateArgs updateArgs, SubscribedPropertyUpdateEvent eventToFire)
        {
            try
            {
                if (eventToFire != null)
                {
                    if (m_Session.NeedSendOrPostCallback)
                    {
                        SendOrPostCallback method = (object b) =>
                        {
                            eventToFire(this, updateArgs);
                        };
                        m_Session.SendCallback(method);
                    }
                    else
                        eventToFire(this, updateArgs);
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog(Logger.LogLevel.Warn, "{0} callback got exception: {1}", eventToFire, ex);
            }
        }
        /// <summary>
        /// The same dispatch for SwapUpdateArgs.
        /// </summary>
        internal void FireSubscribedSwapUpdate(SwapUpdateArgs args, SubscribedSwapUpdateEvent eventToFire)
        {
            try
            {
                if (eventToFire != null)
                {
                    if (m_Session.NeedSendOrPostCallback)
                    {
                        SendOrPostCallback method = (object b) =>
                        {
                            eventToFire(this, args);
                        };
                        m_Session.SendCallback(method);
                    }
                    else
                        eventToFire(this, args);
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog(Logger.LogLevel.Warn, "{0} callback got exception: {1}", eventToFire, ex);
            }
        }
        /// <summary>
        /// The same dispatch for MoveUpdateArgs.
        /// </summary>
        internal void FireSubscribedMoveUpdate(MoveUpdateArgs args, SubscribedMoveUpdateEvent eventToFire)
        {
            try
            {
                if (eventToFire != null)
                {
                    if (m_Session.NeedSendOrPostCallback)
                    {
                        SendOrPostCallback method = (object b) =>
                        {
                            eventToFire(this, args);
                        };
                        m_Session.SendCallback(method);
                    }
                    else
                        eventToFire(this, args);
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog(Logger.LogLevel.Warn, "{0} callback got exception: {1}", eventToFire, ex);
            }
        }

        // Fired by the Session but belongs here
        internal void FireTransactionCommit(bool bLocal, List<UpdateEventArgs> args)
        {
            // Raises only one event: TransactionCompletedLocal when bLocal is true, otherwise
            // TransactionCompletedRemote. The general events have no transaction counterpart. The
            // args list is passed to handlers as given, with the same reference in both the direct
            // and the callback path.
            try
            {
                if (bLocal)
                {
                    if (TransactionCompletedLocal != null)
                    {
                        if (m_Session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback method = (object b) =>
                            {
                                TransactionCompletedLocal(this, args);
                            };
                            m_Session.SendCallback(method);
                        }
                        else
                            TransactionCompletedLocal(this, args);
                    }
                }
                else
                {
                    if (TransactionCompletedRemote != null)
                    {
                        if (m_Session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback method = (object b) =>
                            {
                                TransactionCompletedRemote(this, args);
                            };
                            m_Session.SendCallback(method);
                        }
                        else
                            TransactionCompletedRemote(this, args);
                    }
                }
            }
            catch (Exception ex)
            {
                // Completion handler exceptions are logged and not rethrown, so the session's
                // caller continues.
                Logger.DoLog("TransactionCompleted callback got exception: " + ex, Logger.LogLevel.Warn);
            }
        }
        // Fired by the Session but belongs here
        internal void FireTransactionStart(bool bLocal)
        {
            // Raises either TransactionStartedLocal or TransactionStartedRemote, without args,
            // using the same direct or SendCallback dispatch as commit.
            try
            {
                if (bLocal)
                {
                    if (TransactionStartedLocal != null)
                    {
                        if (m_Session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback method = (object b) =>
                            {
                                TransactionStartedLocal(this);
                            };
                            m_Session.SendCallback(method);
                        }
                        else
                            TransactionStartedLocal(this);
                    }
                }
                else
                {
                    if (TransactionStartedRemote != null)
                    {
                        if (m_Session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback method = (object b) =>
                            {
                                TransactionStartedRemote(this);
                            };
                            m_Session.SendCallback(method);
                        }
                        else
                            TransactionStartedRemote(this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Start handler exceptions are logged and swallowed like commit ones.
                Logger.DoLog("TransactionStarted callback got exception: " + ex, Logger.LogLevel.Warn);
            }
        }

        /// <summary>
        /// Dispose order to empty the dictionaries.
        /// </summary>
        public void Dispose()
        {
            // Empties every subscription list so that later notifications match nothing. The three
            // All flags are not reset.
            if (m_setPropertyUpdateSubscriptions != null)
                m_setPropertyUpdateSubscriptions.Clear();
            if (m_setAssociationDeleteSubscriptions != null)
                m_setAssociationDeleteSubscriptions.Clear();
            if (m_setAssociationUpdateSubscriptions != null)
                m_setAssociationUpdateSubscriptions.Clear();
            if (m_setObjectUpdateSubscriptions != null)
                m_setObjectUpdateSubscriptions.Clear();
            if (m_setSwapUpdateSubscriptionsOt != null)
                m_setSwapUpdateSubscriptionsOt.Clear();
            if (m_setMoveUpdateSubscriptionsOt != null)
                m_setMoveUpdateSubscriptionsOt.Clear();
            if (m_listAssociationDeleteSubscriptions != null)
                m_listAssociationDeleteSubscriptions.Clear();
            // The session is released last. Every processing and firing path reads m_Session, so
            // Dispose must come after the last notification has been handled.
            m_Session = null;
        }

        /// <summary>
        /// Explicit IProxy implementation, reachable only through that interface. It returns null.
        /// </summary>
        object Architecture.Interfaces.IProxy.GetProxy()
        {
            return null;
        }
    }
}
