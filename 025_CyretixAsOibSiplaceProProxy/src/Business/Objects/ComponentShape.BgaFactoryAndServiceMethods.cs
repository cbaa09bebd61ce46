/*
 * Client-side proxy calls for a ComponentShape object on the server: static factories that create
 * a new shape, and instance methods that query or change an existing one. Each call takes a
 * service channel from SessionManager, runs inside a TransactionScope and repeats in a retry loop
 * bounded by the session's MaxNumberOfRetryAttempts. The loop body never increments nRetryCounter
 * itself; it ends on the first successful call or when ForceCheckAlive or
 * HandleCommunicationError, which receive the counter by reference, move it to the limit. After
 * the loop the scope is committed, and an optional business-rule hook then runs outside it. Any
 * exception is logged and rethrown. The two notification handlers keep the cached sub-object
 * fields in step with create and delete notifications from the server.
 */
using System;
using System.ServiceModel;
using System.Net.Sockets;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>Proxy class representing business object ComponentShape</summary>
    /// <remarks>Provides the client-side proxy functionality for business object <see cref="ComponentShape"/> (ID_ COMPONENTSHAPE ) </remarks>
    /// <seealso cref="ComponentShape"/>
    public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase, IProxy
    {
        /// <summary>Create function of the object component shape </summary>
        public static ComponentShape CreateLcc4(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        {
            // Any exception from the scope, the channel or the rule hook reaches the outer catch.
            // There it is logged and rethrown, so callers still see the original exception.
            try
            {
                // Stays null unless the service returns a shape, so a null can reach the rule hook
                // and the caller.
                ComponentShape pbusinessObject = null;
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape componentShape = null;

                // The scope is bound to the caller's session. Commit is called only when the block
                // runs to its end; an exception leaving the block disposes the scope without
                // committing it.
                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope lock_transactionScope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(session))
                {
                    int nRetryCounter = 0;
                    // Retry loop, repeated in every service call in this class. It exits through
                    // break after a success, or when a helper has advanced nRetryCounter to the
                    // limit. Example: with a limit of 3, the loop runs at most until the helpers
                    // have raised the counter from 0 to 3.
                    while (nRetryCounter < session.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // A dead service is probed only outside initialization. While the
                            // session is initializing, the call is attempted even if
                            // IsServiceAlive is false.
                            if (!session.IsServiceAlive && session.IsInitializing == false)
                            {
                                // ForceCheckAlive gets the counter by reference. The continue then
                                // restarts the loop, so the limit check sees whatever the probe
                                // did to the counter.
                                ReliableChannelHelper.ForceCheckAlive(session, ref nRetryCounter);
                                continue;
                            }

                            // The channel is looked up again on every attempt by the contract name
                            // "IComponentShape". A retry after a communication error therefore
                            // gets whatever channel the session holds at that moment.
                            componentShape = SessionManager.GetChannel<global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentShape>("IComponentShape", session).CreateLcc4();
                            // Marks the service alive after a successful call, so later calls skip
                            // the probe until something clears the flag.
                            session.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException genEx)
                        {
                            // Only CommunicationException and SocketException are retried. Any
                            // other exception leaves the loop and goes to the outer catch.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, genEx, session);
                        }
                        catch (SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, sEx, session);
                        }
                    }

                    // componentShape is null when the loop ends without success or the service
                    // returned null. In that case no proxy is built and pbusinessObject stays
                    // null.
                    if (componentShape != null)
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape componentShapeRetLocal = componentShape;
                        // Converts the contract data object returned by the service into this
                        // session's ComponentShape proxy.
                        pbusinessObject = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape, ComponentShape>(session, componentShapeRetLocal);
                    }

                    lock_transactionScope.Commit();
                }

                // The rule hook runs after the transaction scope has closed. It can replace the
                // object returned to the caller, including a null one.
                pbusinessObject = OnCreateLcc4BusinessRuleCheck(pbusinessObject);

                return pbusinessObject;
            }
            catch (Exception exception)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape.CreateLcc4(): Got exception!", Logger.LogLevel.Error, exception);
                // A bare throw rethrows the same exception with its original stack trace after
                // logging.
                throw;
            }
        }

        /// <summary>Create function of the object component shape</summary>
        [Obsolete("This method only works when connecting to one SPI adapter. Please use 'public static ProxyBiz.ComponentShape CreateBGA( Session session)' if you are connecting to more than one adapter.")]
        public static ComponentShape CreateBGA()
        {
            // The ambient Session.CurrentSession replaces an explicit session argument. Apart from
            // that and the rule hook's argument spacing, the body matches the session overload
            // below.
            Session session = Session.CurrentSession;

            try
            {
                ComponentShape pbusinessObject = null;
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape componentShape = null;

                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope lock_transactionScope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(session))
                {
                    int nRetryCounter = 0;
                    while (nRetryCounter < session.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!session.IsServiceAlive && session.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(session, ref nRetryCounter);
                                continue;
                            }

                            // Calls CreateBGA on the service; only the service operation differs
                            // from CreateLcc4 above.
                            componentShape = SessionManager.GetChannel<global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentShape>("IComponentShape", session).CreateBGA();
                            session.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException genEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, genEx, session);
                        }
                        catch (SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, sEx, session);
                        }
                    }

                    if (componentShape != null)
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape componentShapeRetLocal = componentShape;
                        // Same mapping from contract data to a session proxy as in the other
                        // factories.
                        pbusinessObject = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape, ComponentShape>(session, componentShapeRetLocal);
                    }

                    lock_transactionScope.Commit();
                }

                // Runs even when creation failed after all retries, receiving null in that case.
                pbusinessObject = OnCreateBGABusinessRuleCheck( pbusinessObject);

                return pbusinessObject;
            }
            catch (Exception exception)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape.CreateBGA(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>Create function of the object component shape</summary>
        public static ComponentShape CreateBGA( global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        {
            try
            {
                ComponentShape pbusinessObject = null;
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape componentShape = null;

                // Uses the explicitly passed session for the scope, the retry limit, the alive
                // flags and the channel. Callers with several sessions can therefore target a
                // specific one.
                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope lock_transactionScope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(session))
                {
                    int nRetryCounter = 0;
                    while (nRetryCounter < session.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!session.IsServiceAlive && session.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(session, ref nRetryCounter);
                                continue;
                            }

                            // Same CreateBGA service operation as the obsolete overload, reached
                            // through the given session's channel.
                            componentShape = SessionManager.GetChannel<global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentShape>("IComponentShape", session).CreateBGA();
                            session.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException genEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, genEx, session);
                        }
                        catch (SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, sEx, session);
                        }
                    }

                    if (componentShape != null)
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape componentShapeRetLocal = componentShape;
                        pbusinessObject = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape, ComponentShape>(session, componentShapeRetLocal);
                    }

                    lock_transactionScope.Commit();
                }

                // Shares its rule hook with the parameterless CreateBGA, so both overloads apply
                // the same post-creation check.
                pbusinessObject = OnCreateBGABusinessRuleCheck(pbusinessObject);

                return pbusinessObject;
            }
            catch (Exception exception)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape.CreateBGA(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>Function getMaxLeads</summary>
        public int GetMaxLeadCount(double val, double dPitch, double leadWidth)
        {
            try
            {
                double local_val = (double)val;
                double local_dPitch = (double)dPitch;
                double local_leadWidth = (double)leadWidth;

                // OIDReturnValue1 holds the service result and is copied to OIDReturnValue after
                // the loop. If no attempt succeeds without an exception, both stay 0 and 0 is
                // returned.
                int OIDReturnValue = 0;
                int OIDReturnValue1 = 0;

                // Instance methods use SessionInstance, the session this proxy belongs to, instead
                // of a session parameter.
                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope lock_transactionScope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Service call with retry functionality
                    int nRetryCounter = 0;
                    while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                                continue;
                            }

                            // Passes this object's OID so the server knows which shape to
                            // evaluate, together with the three values unchanged.
                            OIDReturnValue1 = GetChannel().GetMaxLeadCount(OID, local_val, local_dPitch, local_leadWidth);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException genEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, genEx, SessionInstance);
                        }
                        catch (SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, sEx, SessionInstance);
                        }
                    }
                    // Copied after the loop, so a value from a partial attempt never reaches the
                    // caller.
                    OIDReturnValue = OIDReturnValue1;
                    lock_transactionScope.Commit();
                }
                return OIDReturnValue;
            }
            catch (Exception exception)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape.GetMaxLeadCount(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }// GetMaxLeadCount

        /// <summary>Removes the package of the given reserve type</summary>
        public void RemovePackage(IReserveType reserveType)
        {
            try
            {
                // Converts the reserve type to its OID before any service call. A null argument
                // raises NullReferenceException and a type not derived from ObjectBase raises
                // InvalidCastException; either one is logged and rethrown without contacting the
                // service.
                int reserveTypeOID = ((ObjectBase)reserveType).OID;

                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope lock_transactionScope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Service call with retry functionality
                    int nRetryCounter = 0;
                    while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                                continue;
                            }

                            // Sends both OIDs to the server. The reserve type OID is widened to
                            // int? to fit the service parameter, but it is never null here.
                            GetChannel().RemovePackage(OID, (int?)reserveTypeOID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException genEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, genEx, SessionInstance);
                        }
                        catch (SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, sEx, SessionInstance);
                        }
                    }
                    lock_transactionScope.Commit();
                }
                // The rule hook gets the original reserve type object, not its OID. It runs only
                // after the scope committed without an exception.
                OnRemovePackageBusinessRuleCheck(reserveType);
            }
            catch (Exception exception)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape.RemovePackage(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }// RemovePackage

        /// <summary>Retrieve Tape Feeder Pitch</summary>
        public int RetrieveEffectiveTapeFeederPitch(TapeFixedReserveType pTapeFixedReserveType)
        {
            try
            {
                // Unlike RemovePackage, a null reserve type is allowed here and is sent to the
                // service as a null OID.
                int? pTapeFixedReserveTypeOID = pTapeFixedReserveType == null ? (int?)null : pTapeFixedReserveType.OID;

                int OIDReturnValue = 0;
                int OIDReturnValue1 = 0;

                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope lock_transactionScope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Service call with retry functionality
                    int nRetryCounter = 0;
                    while (nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                                continue;
                            }

                            // Result of the server-side computation for this shape's OID and the
                            // given reserve type, or null OID.
                            OIDReturnValue1 = GetChannel().RetrieveEffectiveTapeFeederPitch(OID, pTapeFixedReserveTypeOID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException genEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, genEx, SessionInstance);
                        }
                        catch (SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, sEx, SessionInstance);
                        }
                    }
                    OIDReturnValue = OIDReturnValue1;
                    lock_transactionScope.Commit();
                }
                // Returns 0 when no attempt completed the call without an exception.
                return OIDReturnValue;
            }
            catch (Exception exception)
            {
                global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape.RetrieveEffectiveTapeFeederPitch(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }// RetrieveEffectiveTapeFeederPitch

        /// <summary>Helper function to access the channel (service reference proxy class)</summary>
        private global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentShape GetChannel()
        {
            // Resolves the channel from the session on each call instead of caching it, so the
            // instance methods pick up the session's current channel.
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentShape>("IComponentShape", SessionInstance);
        }

        // Implementation of IProxy
        object IProxy.GetProxy()
        {
            // Exposes the raw service channel through IProxy, bypassing the retry and transaction
            // handling used by the methods above.
            return GetChannel();
        }

        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Dispatches on the association id carried by the notification, cast to the
            // AssociationId enum, to find which sub-object or collection the new server object
            // belongs to.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.ComponentShape_m_spDIPF:             // Object "DIPF"
                    // A single-valued sub-object is created only if the field is empty or still
                    // has OID 0. A field already holding a server object, for example one with OID
                    // 57, is kept and the notification is ignored for it.
                    if ((_fieldDIPF == null) || (_fieldDIPF.OID == 0))
                        _fieldDIPF = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<DIPF>(SessionInstance, notificationCreate, (IObject)this);
                    break;
                case AssociationId.ComponentShape_m_spReserveTypes:
                    // Collection associations pass the notification on to their collection, which
                    // adds the element itself.
                    _fieldReserveTypes.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.ComponentShape_m_spNozzleCameraRel: // Object "NozzleCameraRel"
                    if ((_fieldNozzleCameraRel == null) || (_fieldNozzleCameraRel.OID == 0))
                        _fieldNozzleCameraRel = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<NozzleCameraRel>(SessionInstance, notificationCreate, (IObject)this);
                    break;
                case AssociationId.ComponentShape_m_spMTCAccel:         // Object "MTCAccel"
                    if ((_fieldMTCAccel == null) || (_fieldMTCAccel.OID == 0))
                        _fieldMTCAccel = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<MTCAcceleration>(SessionInstance, notificationCreate, (IObject)this);
                    break;
                case AssociationId.ComponentShape_m_spDipHandlingInfo:  // Object "DipHandlingInfo"
                    if ((_fieldDipHandlingInfo == null) || (_fieldDipHandlingInfo.OID == 0))
                        _fieldDipHandlingInfo = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<DipHandlingInfo>(SessionInstance, notificationCreate, (IObject)this);
                    break;
                case AssociationId.ComponentShape_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.ComponentShape_m_spGlueHandlingInfo: // Object "GlueHandlingInfo"
                    if ((_fieldGlueHandlingInfo == null) || (_fieldGlueHandlingInfo.OID == 0))
                        _fieldGlueHandlingInfo = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<GlueHandlingInfo>(SessionInstance, notificationCreate, (IObject)this);
                    break;
                case AssociationId.ComponentShape_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    // Association ids not handled here go to the custom hook. Notifications for
                    // other associations are still processed there rather than dropped.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }// ProcessCreateNotification

        /// <summary>
        /// Looks for the deleted OID among the cached sub-objects and collections in a fixed order,
        /// and stops at the first match with true. DefaultReserveType and DefaultFeederType are
        /// checked here even though creation has no case for them.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldDIPF != null)
            {
                if (((IObject)_fieldDIPF).OID == nDeleteSubObjectOid)
                {
                    // Detaches the sub-object from the named server parent, when there is one,
                    // before clearing the field, so the parent no longer lists a deleted child.
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldDIPF);
                    _fieldDIPF = null;
                    // Returning at the first match means one notification clears at most one field
                    // or collection entry.
                    return true;
                }
            }

            // The collection reports whether it held the OID. Only a true result ends the search,
            // otherwise the later fields are checked.
            if (_fieldReserveTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;

            if (_fieldNozzleCameraRel != null)
            {
                if (((IObject)_fieldNozzleCameraRel).OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldNozzleCameraRel);
                    _fieldNozzleCameraRel = null;
                    return true;
                }
            }

            if (_fieldMTCAccel != null)
            {
                if (((IObject)_fieldMTCAccel).OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldMTCAccel);
                    _fieldMTCAccel = null;
                    return true;
                }
            }

            if (_fieldDipHandlingInfo != null)
            {
                if (((IObject)_fieldDipHandlingInfo).OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldDipHandlingInfo);
                    _fieldDipHandlingInfo = null;
                    return true;
                }
            }

            if (_fieldDefaultReserveType != null)
            {
                if (((IObject)_fieldDefaultReserveType).OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldDefaultReserveType);
                    _fieldDefaultReserveType = null;
                    return true;
                }
            }

            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;

            if (_fieldGlueHandlingInfo != null)
            {
                if (((IObject)_fieldGlueHandlingInfo).OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldGlueHandlingInfo);
                    _fieldGlueHandlingInfo = null;
                    return true;
                }
            }

            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;

            if (_fieldDefaultFeederType != null)
            {
                if (((IObject)_fieldDefaultFeederType).OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldDefaultFeederType);
                    _fieldDefaultFeederType = null;
                    return true;
                }
            }

            // Reached only when no field or collection matched. The custom hook decides the
            // result, and with it whether the deletion counts as handled.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }// ProcessDeleteSubObjectNotification
    }//class
}//namespace
