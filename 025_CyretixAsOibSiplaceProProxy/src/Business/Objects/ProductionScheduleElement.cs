/*
 * Client-side proxy for one production schedule element that lives on a remote service. It creates
 * the element through a channel, keeps local copies of most of its values, and sends each change
 * back over that channel. Plain values sit in cached fields that LoadData fills. The recipe and
 * optimized target setup links are each held as an OID in a Coupler plus an object that is only
 * resolved when needed. Remote calls run in a retry loop that passes communication and socket
 * failures to ReliableChannelHelper and logs and rethrows anything else; most of them first test
 * the session's liveness flag. The cached-value setters record the old value with RollbackManager
 * after the server accepts a change, Undo swaps it back, notifications update the same fields, and
 * the Find and GetChild methods search the object graph through the two links.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using AssociationId = Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId;
    using ProductionScheduleElementData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionScheduleElement;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Serializable proxy type: after deserialization the IDeserializationCallback hook reattaches
    /// it to a session and its caches, and IUndo lets the rollback machinery swap cached values
    /// back without any server call.
    /// </summary>
    [Serializable]
    public sealed class ProductionScheduleElement : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Resolved Recipe object. It is null while unresolved or when no recipe is linked. The
        /// Recipe getter and the Find methods fill it from _fieldRecipeId when needed, and LoadData
        /// resets it to null whenever it reloads the coupler OID.
        /// </summary>
        private Recipe _fieldRecipe;
        /// <summary>
        /// Resolved optimized target setup. It follows the same lazy rules as _fieldRecipe but is
        /// driven by _fieldOptimizedTargetSetupId.
        /// </summary>
        private Setup _fieldOptimizedTargetSetup;
        /// <summary>
        /// Cached download timestamp. It starts at DateTime's default and is replaced by LoadData,
        /// the setter, Undo or a notification packet.
        /// </summary>
        private DateTime _fieldDownloadDateTime;
        /// <summary>
        /// Holds the OID of the linked recipe as received from the server. Its IsLoaded flag
        /// decides whether the getter tries to resolve an object at all. The field is readonly, so
        /// only the coupler's contents change, never the instance.
        /// </summary>
        private readonly Coupler _fieldRecipeId = new Coupler();
        /// <summary>
        /// Local default that holds until LoadData runs. Each default here and in the fields below
        /// matches the DefaultValue attribute on the matching property.
        /// </summary>
        private ProductionScheduleConveyor _fieldPSConveyor = ProductionScheduleConveyor.RightLane;
        private string _fieldOrderID = "";
        private string _fieldOrderID2 = "";
        /// <summary>
        /// OID holder for the optimized target setup link. It plays the same role for
        /// OptimizedTargetSetup that _fieldRecipeId plays for Recipe.
        /// </summary>
        private readonly Coupler _fieldOptimizedTargetSetupId = new Coupler();
        /// <summary>
        /// Has no public setter. Only LoadData and LotSizeCountUnit update notifications change it.
        /// </summary>
        private LotSizeCountUnit _fieldLotSizeCountUnit = LotSizeCountUnit.CountBoards;
        private bool _fieldMarkedForDelete = false;
        private ProductionMode _fieldMode = ProductionMode.Production;

        /// <summary>
        /// Creates a new element on the server from the given values and loads the returned data
        /// into this proxy. No session is passed to the base constructor, so SessionInstance is
        /// whatever the base class provides without one. Null arguments are left out of the
        /// request, so the data contract's own defaults apply to those values.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProductionScheduleElement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProductionScheduleElement(Recipe objRecipe, ProductionScheduleConveyor? objPSConveyor, string strOrderID, string strOrderID2, Setup objOptimizedTargetSetup)
        {
            // The guard writes the debug entry only when debug logging is on. The text is a fixed
            // literal that lists the parameter expressions.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement(objRecipe==null?0:objRecipe.OID,(DataContractBizTypes.ProductionScheduleConveyor)(int)objPSConveyor,strOrderID,strOrderID2,objOptimizedTargetSetup==null?0:objOptimizedTargetSetup.OID)");
            }
            // Creation runs inside a transaction scope that is committed once the loop is done. If
            // an exception escapes the loop, the using block disposes the scope without reaching
            // Commit.
            using (var transactionScope = new TransactionScope(SessionInstance))
            {
                // Retry loop. ReliableChannelHelper gets the counter by reference, so after a
                // failure it decides how many attempts remain. If the loop ends without a
                // successful call, no data is loaded and the scope below is still committed.
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        // If the session has flagged the service as down and is not initializing,
                        // no call is attempted. ForceCheckAlive probes the service and may adjust
                        // the counter, and continue starts the next pass.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        // A fresh data contract is filled only from non-null arguments. For
                        // example, a null strOrderID leaves OrderID at whatever the contract type
                        // sets it to.
                        var productionScheduleElement = new ProductionScheduleElementData();
                        if (objRecipe != null)
                        {
                            productionScheduleElement.Recipe = objRecipe.OID;
                        }
                        // The nullable enum is cast to its integer value, because in this overload
                        // the contract takes the conveyor through PSConveyor_Int.
                        if (objPSConveyor != null)
                        {
                            productionScheduleElement.PSConveyor_Int = (int)objPSConveyor;
                        }
                        if (strOrderID != null)
                        {
                            productionScheduleElement.OrderID = strOrderID;
                        }
                        if (strOrderID2 != null)
                        {
                            productionScheduleElement.OrderID2 = strOrderID2;
                        }
                        if (objOptimizedTargetSetup != null)
                        {
                            productionScheduleElement.OptimizedTargetSetup = objOptimizedTargetSetup.OID;
                        }
                        // CreateWithInitialData makes the server create the element and returns
                        // its data. LoadData then assigns the OID, copies the values into the
                        // cached fields and registers the proxy in the session's object cache.
                        LoadData(GetChannel().CreateWithInitialData(productionScheduleElement));
                        // A successful round trip sets the liveness flag back to true, so later
                        // calls skip the ForceCheckAlive path.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        // Communication faults do not propagate from here. They go to the helper,
                        // and the loop continues with whatever counter value the helper leaves.
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is not retried. It is logged at error level and
                        // rethrown with its original stack, which also skips Commit.
                        Logger.DoLog("ProductionScheduleElement(ProxyBiz.Recipe objRecipe,ProxyBizTypes.ProductionScheduleConveyor? objPSConveyor,string strOrderID,string strOrderID2,ProxyBiz.Setup objOptimizedTargetSetup): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Reached either after a successful break or after the attempts run out; the
                // commit happens in both cases.
                transactionScope.Commit();
            }
        }
        /// <summary>
        /// Same creation sequence as the overload without a session. Here the given Session goes to
        /// the base constructor, so SessionInstance, the channel lookup and the object cache all
        /// belong to that session.
        /// </summary>
        public ProductionScheduleElement(Recipe objRecipe, ProductionScheduleConveyor? objPSConveyor, string strOrderID, string strOrderID2, Setup objOptimizedTargetSetup, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement(objRecipe==null?0:objRecipe.OID,(DataContractBizTypes.ProductionScheduleConveyor)(int)objPSConveyor,strOrderID,strOrderID2,objOptimizedTargetSetup==null?0:objOptimizedTargetSetup.OID)");
            }
            using (var transactionScope = new TransactionScope(SessionInstance))
            {
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        var productionScheduleElement = new ProductionScheduleElementData();
                        if (objRecipe != null)
                        {
                            productionScheduleElement.Recipe = objRecipe.OID;
                        }
                        if (objPSConveyor != null)
                        {
                            productionScheduleElement.PSConveyor_Int = (int)objPSConveyor;
                        }
                        if (strOrderID != null)
                        {
                            productionScheduleElement.OrderID = strOrderID;
                        }
                        if (strOrderID2 != null)
                        {
                            productionScheduleElement.OrderID2 = strOrderID2;
                        }
                        if (objOptimizedTargetSetup != null)
                        {
                            productionScheduleElement.OptimizedTargetSetup = objOptimizedTargetSetup.OID;
                        }
                        LoadData(GetChannel().CreateWithInitialData(productionScheduleElement));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProductionScheduleElement(ProxyBiz.Recipe objRecipe,ProxyBizTypes.ProductionScheduleConveyor? objPSConveyor,string strOrderID,string strOrderID2,ProxyBiz.Setup objOptimizedTargetSetup, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Variant that also sends a scheduled lot size. A null nScheduledLotSize is left out of
        /// the request just like the other optional arguments.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProductionScheduleElement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProductionScheduleElement(Recipe objRecipe, ProductionScheduleConveyor? objPSConveyor, int? nScheduledLotSize, string strOrderID, string strOrderID2, Setup objOptimizedTargetSetup)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement(objRecipe==null?0:objRecipe.OID,(DataContractBizTypes.ProductionScheduleConveyor)(int)objPSConveyor,nScheduledLotSize,strOrderID,strOrderID2,objOptimizedTargetSetup==null?0:objOptimizedTargetSetup.OID)");
            }
            using (var transactionScope = new TransactionScope(SessionInstance))
            {
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        var productionScheduleElement = new ProductionScheduleElementData();
                        if (objRecipe != null)
                        {
                            productionScheduleElement.Recipe = objRecipe.OID;
                        }
                        if (objPSConveyor != null)
                        {
                            // This overload assigns the enum value to the contract's PSConveyor
                            // property instead of writing PSConveyor_Int.
                            productionScheduleElement.PSConveyor = objPSConveyor.Value;
                        }
                        if (nScheduledLotSize != null)
                        {
                            // The cast unwraps the nullable, so 250 becomes the plain int 250. It
                            // cannot throw, because the line above has ruled out null.
                            productionScheduleElement.ScheduledLotSize = (int)nScheduledLotSize;
                        }
                        if (strOrderID != null)
                        {
                            productionScheduleElement.OrderID = strOrderID;
                        }
                        if (strOrderID2 != null)
                        {
                            productionScheduleElement.OrderID2 = strOrderID2;
                        }
                        if (objOptimizedTargetSetup != null)
                        {
                            productionScheduleElement.OptimizedTargetSetup = objOptimizedTargetSetup.OID;
                        }
                        LoadData(GetChannel().CreateWithInitialData(productionScheduleElement));
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProductionScheduleElement(ProxyBiz.Recipe objRecipe,ProxyBizTypes.ProductionScheduleConveyor? objPSConveyor,int? nScheduledLotSize,string strOrderID,string strOrderID2,ProxyBiz.Setup objOptimizedTargetSetup): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-bound variant with a lot size. Values go into the contract as in the other
        /// overloads, with the conveyor sent through PSConveyor_Int.
        /// </summary>
        public ProductionScheduleElement(Recipe objRecipe, ProductionScheduleConveyor? objPSConveyor, int? nScheduledLotSize, string strOrderID, string strOrderID2, Setup objOptimizedTargetSetup, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement(objRecipe==null?0:objRecipe.OID,(DataContractBizTypes.ProductionScheduleConveyor)(int)objPSConveyor,nScheduledLotSize,strOrderID,strOrderID2,objOptimizedTargetSetup==null?0:objOptimizedTargetSetup.OID)");
            }
            using (var transactionScope = new TransactionScope(SessionInstance))
            {
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        var productionScheduleElement = new ProductionScheduleElementData();
                        if (objRecipe != null)
                        {
                            productionScheduleElement.Recipe = objRecipe.OID;
                        }
                        if (objPSConveyor != null)
                        {
                            productionScheduleElement.PSConveyor_Int = (int)objPSConveyor;
                        }
                        if (nScheduledLotSize != null)
                        {
                            productionScheduleElement.ScheduledLotSize = (int)nScheduledLotSize;
                        }
                        if (strOrderID != null)
                        {
                            productionScheduleElement.OrderID = strOrderID;
                        }
                        if (strOrderID2 != null)
                        {
                            productionScheduleElement.OrderID2 = strOrderID2;
                        }
                        if (objOptimizedTargetSetup != null)
                        {
                            productionScheduleElement.OptimizedTargetSetup = objOptimizedTargetSetup.OID;
                        }
                        LoadData(GetChannel().CreateWithInitialData(productionScheduleElement));
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProductionScheduleElement(ProxyBiz.Recipe objRecipe,ProxyBizTypes.ProductionScheduleConveyor? objPSConveyor,int? nScheduledLotSize,string strOrderID,string strOrderID2,ProxyBiz.Setup objOptimizedTargetSetup, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Read-only element ID that is never cached. Each read makes a get_ID call with this
        /// proxy's OID, ParentId and ServerObjectId, the same three values sent with every
        /// per-element call in this class.
        /// </summary>
        [DefaultValue("")]
        [Documentation("Unique element ID of the production schedule element. This is read only and initialized by the SPI to a UUID.")]
        [RangeValue(200)]
        public string ID
        {
            get
            {
                var strID = string.Empty;
                // This loop has no liveness check. Every attempt goes straight to the channel, and
                // only exceptions reach the helper.
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        strID = GetChannel().get_ID(OID, ParentId, ServerObjectId);
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProductionScheduleElement:string ID: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // If no attempt succeeded, the initial string.Empty is returned, not null.
                return strID;
            }
        }

        /// <summary>
        /// The lot size is kept only on the server. The getter fetches it on every read. The setter
        /// writes it straight through with no equality check and no RollbackManager entry, so
        /// nothing here records the previous value.
        /// </summary>
        [Documentation("Assign the number of boards to produce.")]
        [Model(false)]
        public int ScheduledLotSize
        {
            get
            {
                // If the loop ends without a successful call, the initial 0 is returned.
                var nScheduledLotSize = 0;
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        nScheduledLotSize = GetChannel().get_ScheduledLotSize(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProductionScheduleElement:int ScheduledLotSize: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return nScheduledLotSize;
            }
            set
            {
                // Writing goes through a transaction scope like the other setters. Every
                // assignment costs a server call, even when it assigns the current value.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            GetChannel().set_ScheduledLotSize(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:int ScheduledLotSize: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Runs after deserialization. The proxy first attaches to the session marked for
        /// deserialization, because the cache registration below reads _session.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // A resource object is put back into the session's static non-server cache under its
            // OID, so lookups by OID find this instance. Nothing is registered when no session is
            // attached.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after the object is reachable through the cache.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Creates an empty element on the server with no initial values. No transaction scope is
        /// opened here. A successful call leaves through return, so falling out of the loop means
        /// no data was loaded.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProductionScheduleElement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProductionScheduleElement()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement()");
            }
            for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }
                    // Create returns the server's data for the new element. LoadData assigns the
                    // OID and fills the cached fields from it.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProductionScheduleElement(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Session-bound form of the empty constructor. The liveness flag, the channel and the
        /// cache all come from the given session.
        /// </summary>
        public ProductionScheduleElement(Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement()");
            }
            for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProductionScheduleElement(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data already fetched from the server. The parent is set before LoadData so the
        /// load runs with the parent link in place. The sub-object cache entry is added last, once
        /// LoadData has assigned the OID.
        /// </summary>
        internal ProductionScheduleElement(ProductionScheduleElementData data, IObject parent, Session session) : base(session)
        {
            SetParent(parent, true);

            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
    
        /// <summary>
        /// Same as the constructor above, but it also stores the association id under which the
        /// parent holds this element; OnUpdatedAssociation later sends that value to the server.
        /// Here and in the constructors below, SetParent is called with false.
        /// </summary>
        internal ProductionScheduleElement(ProductionScheduleElementData data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);

            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
    
        /// <summary>
        /// Builds the proxy from a create notification instead of a server round trip. The base
        /// constructor receives the notification. Any update notification embedded in it is applied
        /// to the fields before the object is marked loaded.
        /// </summary>
        internal ProductionScheduleElement(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.ProductionScheduleElement);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // LoadData never runs on this path, so IsLoaded is set by hand. As a result, a later
            // LoadData returns at once if this is a resource object.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Creates a placeholder that has only a parent and an association id. No data is loaded,
        /// so the fields keep their initializer defaults and both couplers stay empty, yet IsLoaded
        /// is set to true.
        /// </summary>
        internal ProductionScheduleElement(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.ProductionScheduleElement);

            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point for the base data type. Data of any other type is ignored without error, and
        /// a matching instance goes to the typed LoadData.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var productionScheduleElementData = data as ProductionScheduleElementData;
            if (productionScheduleElementData != null)
            {
                LoadData(productionScheduleElementData);
            }
        }

        /// <summary>
        /// Copies one server data snapshot into this proxy while holding LockObject, so two loads
        /// cannot interleave their field writes. The order is: map a negative OID, set the OID,
        /// copy the values, register in the caches, let the base class load its part, reset the
        /// couplers, run the completion hook, then mark the object loaded.
        /// </summary>
        internal void LoadData(ProductionScheduleElementData data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten. This also means
                // Reload changes nothing locally for such an object.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading ProductionScheduleElement with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being replaced. If an exception
                // escapes partway through, it remains false.
                IsLoaded = false;
                // A negative OID that has an entry in the session's MapOids is replaced by the
                // mapped value, and the data object is changed in place. Example: data.OID is -7
                // and MapOids[-7] is 5012, so SetOid(5012) runs and data.OID is also 5012
                // afterwards. A negative OID with no entry is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

                // Enum values arrive as integers and are cast without a range check, so an integer
                // the enum does not define is stored as is.
                _fieldPSConveyor = (ProductionScheduleConveyor)data.PSConveyor_Int;
                _fieldOrderID = data.OrderID;
                _fieldOrderID2 = data.OrderID2;
                _fieldLotSizeCountUnit = (LotSizeCountUnit)data.LotSizeCountUnit_Int;
                _fieldDownloadDateTime = data.DownloadDateTime;
                _fieldMarkedForDelete = data.MarkedForDelete;
                _fieldMode = (ProductionMode)data.Mode_Int;
            
                // The proxy is registered as a newly created non-server object before
                // base.LoadData runs, so the cache entry already exists while the base class
                // loads.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);

                // The couplers take the new OIDs and the resolved objects are dropped, so the next
                // getter or search resolves them again. An object resolved for an old OID cannot
                // outlive a load.
                _fieldRecipeId.SetOID(data.Recipe, SessionInstance);
                _fieldRecipe = null;
                _fieldOptimizedTargetSetupId.SetOID(data.OptimizedTargetSetup, SessionInstance);
                _fieldOptimizedTargetSetup = null;

                // A resource object is also placed in the static non-server cache, the same cache
                // OnDeserialization uses.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.ProductionScheduleElement);
                // The completion hook receives the raw data while IsLoaded is still false. The
                // flag is raised only after the hook returns.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches a fresh snapshot using the current OID, ParentId and ServerObjectId, and passes
        /// it to LoadData. It returns nothing and does not use a transaction scope.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement.Reload()");
            }
            for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }
                    // The snapshot is fetched before LoadData takes LockObject, so the network
                    // call does not hold the lock.
                    var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProductionScheduleElement.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Link to the recipe. It is stored as an OID in _fieldRecipeId and resolved to an object
        /// only when read.
        /// </summary>
        [Documentation("Link to associated Recipe object. Recipe that shall be produced.")]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Recipe Recipe
        {
            get
            {
                try
                {
                    // Lazy resolution. Nothing is fetched while a resolved object is cached.
                    // Nothing is attempted while the coupler holds no OID, and in that case the
                    // getter returns null.
                    if (_fieldRecipe == null)
                    {
                        if (_fieldRecipeId.IsLoaded)
                        {
                            // GetOrCreateServerFromCoupler turns the stored OID into a Recipe
                            // instance for this session. The result is kept in _fieldRecipe for
                            // later reads.
                            _fieldRecipe = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Recipe>(SessionInstance, _fieldRecipeId);
                        }
                    }
                    return _fieldRecipe;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProductionScheduleElement:ProxyBiz.Recipe Recipe: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            set
            {
                // The early return covers two cases that need no work: the resolved recipe already
                // equals the new value, or no recipe is linked and null is assigned. If a recipe
                // is linked but not yet resolved, assigning that same recipe still calls the
                // server.
                if ((_fieldRecipe != null) && _fieldRecipe.Equals(value) || (!_fieldRecipeId.IsLoaded) && (value == null))
                {
                    return;
                }
                // The new recipe is checked against this element's session before any transaction
                // scope is opened.
                ValidateObjectSessionInstances(value);
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // Linking and unlinking use different channel calls. A recipe is sent
                            // by OID through set_RecipeRef. Clearing sends null through set_Recipe
                            // and sets the coupler OID to 0.
                            if (value != null)
                            {
                                GetChannel().set_RecipeRef(OID, ParentId, ServerObjectId, value.OID);
                                _fieldRecipeId.SetOID(value.OID, SessionInstance);
                                // The rollback entry is recorded after the server accepts the
                                // change and before the field is overwritten, so it holds the
                                // previous object. If the server call throws, neither the field
                                // nor the rollback state is touched.
                                RollbackManager.Set(_fieldRecipe, PropertyId.ProductionScheduleElement_RecipeRef, this);
                                _fieldRecipe = value;
                            }
                            else
                            {
                                GetChannel().set_Recipe(OID, ParentId, ServerObjectId, null);
                                _fieldRecipeId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldRecipe, PropertyId.ProductionScheduleElement_RecipeRef, this);
                                _fieldRecipe = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:ProxyBiz.Recipe Recipe: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Conveyor lane cached locally; reads never contact the server.
        /// </summary>
        [DefaultValue(ProductionScheduleConveyor.RightLane), Documentation("The value should be initialized based on the value in IRecipe-)m_nConveyorLane when assigning a Recipe!"), Model(true)]
        public ProductionScheduleConveyor PSConveyor
        {
            get
            {
                return _fieldPSConveyor;
            }
            set
            {
                // Assigning the current value returns at once, with no transaction and no server
                // call.
                if (_fieldPSConveyor.Equals(value))
                {
                    return;
                }
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The enum is sent as its integer, which matches how LoadData reads
                            // PSConveyor_Int back.
                            GetChannel().set_PSConveyor_Int(OID, ParentId, ServerObjectId, (int)value);
                            // Order of steps: server first, then the rollback record with the old
                            // lane, then the field. If set_PSConveyor_Int throws, the cached value
                            // is unchanged.
                            RollbackManager.Set(_fieldPSConveyor, PropertyId.ProductionScheduleElement_PSConveyor, this);
                            _fieldPSConveyor = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:ProxyBizTypes.ProductionScheduleConveyor PSConveyor: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Order ID written through with the same pattern as PSConveyor: compare, send, record the
        /// old value, then cache.
        /// </summary>
        [DefaultValue(""), RangeValue(200), Documentation("ID that can be read/write by external system. Valid for 1st board of recipe."), Model(true), PropertyStereoType(PropertyType.Primitive)]
        public string OrderID
        {
            get
            {
                return _fieldOrderID;
            }
            set
            {
                // The static string.Equals is used, so a cached field that is null, which can
                // happen after LoadData or Undo, compares without throwing.
                if (string.Equals(_fieldOrderID, value))
                {
                    return;
                }
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The value goes to the server unchanged, whether null, empty or
                            // longer than the RangeValue attribute states. This setter does not
                            // check the attribute.
                            GetChannel().set_OrderID(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOrderID, PropertyId.ProductionScheduleElement_OrderID, this);
                            _fieldOrderID = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:string OrderID: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Second order ID. It follows the same flow as OrderID but has its own channel call and
        /// property id, so rolling back one never touches the other.
        /// </summary>
        [DefaultValue(""), RangeValue(200), Documentation("ID that can be read/write by external system. Valid for 2nd  board of recipe."), Model(true), PropertyStereoType(PropertyType.Primitive)]
        public string OrderID2
        {
            get
            {
                return _fieldOrderID2;
            }
            set
            {
                if (string.Equals(_fieldOrderID2, value))
                {
                    return;
                }
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            GetChannel().set_OrderID2(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOrderID2, PropertyId.ProductionScheduleElement_OrderID2, this);
                            _fieldOrderID2 = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:string OrderID2: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Optimized target setup link, handled like Recipe: the OID is kept in
        /// _fieldOptimizedTargetSetupId and the object is resolved when read.
        /// </summary>
        [Documentation("The optimized target setup in case the production schedule is selected for random setup."), SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework"), DefaultValue(null), Model(true), PropertyStereoType(PropertyType.Coupler), TypeConverter(typeof(ExpandableObjectConverter))]
        public Setup OptimizedTargetSetup
        {
            get
            {
                try
                {
                    if (_fieldOptimizedTargetSetup == null)
                    {
                        if (_fieldOptimizedTargetSetupId.IsLoaded)
                        {
                            _fieldOptimizedTargetSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Setup>(SessionInstance, _fieldOptimizedTargetSetupId);
                        }
                    }
                    return _fieldOptimizedTargetSetup;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProductionScheduleElement:ProxyBiz.Setup OptimizedTargetSetup: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            set
            {
                // Same two no-work cases as the Recipe setter, applied to the setup link.
                if ((_fieldOptimizedTargetSetup != null) && _fieldOptimizedTargetSetup.Equals(value) || (!_fieldOptimizedTargetSetupId.IsLoaded) && (value == null))
                {
                    return;
                }
                ValidateObjectSessionInstances(value);
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            if (value != null)
                            {
                                // set_OptimizedTargetSetupRef links the setup by OID. The null
                                // branch below calls set_OptimizedTargetSetup with null instead
                                // and sets the coupler OID to 0.
                                GetChannel().set_OptimizedTargetSetupRef(OID, ParentId, ServerObjectId, value.OID);
                                _fieldOptimizedTargetSetupId.SetOID(value.OID, SessionInstance);
                                RollbackManager.Set(_fieldOptimizedTargetSetup, PropertyId.ProductionScheduleElement_OptimizedTargetSetupRef, this);
                                _fieldOptimizedTargetSetup = value;
                            }
                            else
                            {
                                GetChannel().set_OptimizedTargetSetup(OID, ParentId, ServerObjectId, null);
                                _fieldOptimizedTargetSetupId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldOptimizedTargetSetup, PropertyId.ProductionScheduleElement_OptimizedTargetSetupRef, this);
                                _fieldOptimizedTargetSetup = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:ProxyBiz.Setup OptimizedTargetSetup: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Read-only from outside; its value comes only from LoadData or a LotSizeCountUnit update
        /// notification. Undo has no case for this property id, so such an entry would go to
        /// OnCustomUndo.
        /// </summary>
        [DefaultValue(LotSizeCountUnit.CountBoards), Documentation("Defines the unit, which is used to count the lot size. Default is counting boards."), Model(true)]
        public LotSizeCountUnit LotSizeCountUnit
        {
            get => _fieldLotSizeCountUnit;
        }

        /// <summary>
        /// Timestamp cached locally and written through like the other value properties.
        /// </summary>
        [DefaultValue(null), Documentation("Time Stamp from current  time when last download occurred."), Model(true), PropertyStereoType(PropertyType.Primitive)]
        public DateTime DownloadDateTime
        {
            get
            {
                return _fieldDownloadDateTime;
            }
            set
            {
                // DateTime.Equals compares ticks only, so a new value with the same ticks but a
                // different Kind counts as unchanged and is not sent.
                if (_fieldDownloadDateTime.Equals(value))
                {
                    return;
                }
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            GetChannel().set_DownloadDateTime(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldDownloadDateTime, PropertyId.ProductionScheduleElement_DownloadDateTime, this);
                            _fieldDownloadDateTime = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:System.DateTime DownloadDateTime: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Cached flag written through to the server. Assigning the current value does nothing.
        /// </summary>
        [DefaultValue(false), Documentation("Determines whether the production schedule element will be deleted automatically after a successful download."), Model(true), PropertyStereoType(PropertyType.Primitive)]
        public bool MarkedForDelete
        {
            get
            {
                return _fieldMarkedForDelete;
            }
            set
            {
                if (_fieldMarkedForDelete.Equals(value))
                {
                    return;
                }
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            GetChannel().set_MarkedForDelete(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldMarkedForDelete, PropertyId.ProductionScheduleElement_MarkedForDelete, this);
                            _fieldMarkedForDelete = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:bool MarkedForDelete: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Production mode cached locally and sent as its integer value, the same way PSConveyor
        /// is.
        /// </summary>
        [DefaultValue(ProductionMode.Production), Documentation("Context of the production. (NPI ,...)"), Model(true)]
        public ProductionMode Mode
        {
            get
            {
                return _fieldMode;
            }
            set
            {
                if (_fieldMode.Equals(value))
                {
                    return;
                }
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            GetChannel().set_Mode_Int(OID, ParentId, ServerObjectId, (int)value);
                            RollbackManager.Set(_fieldMode, PropertyId.ProductionScheduleElement_Mode, this);
                            _fieldMode = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:ProxyBizTypes.ProductionMode Mode: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Lot size in boards, kept only on the server and handled like ScheduledLotSize. It is
        /// fetched on every read and written on every assignment, with no comparison and no
        /// rollback record.
        /// </summary>
        [Model(false), Documentation("Assign the number of boards to produce.")]
        public int ScheduledLotSizeBoards
        {
            get
            {
                // If the loop ends without a successful call, 0 is returned.
                var nScheduledLotSizeBoards = 0;
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        nScheduledLotSizeBoards = GetChannel().get_ScheduledLotSizeBoards(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProductionScheduleElement:int ScheduledLotSizeBoards: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return nScheduledLotSizeBoards;
            }
            set
            {
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            GetChannel().set_ScheduledLotSizeBoards(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:int ScheduledLotSizeBoards: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Lot size counted in assembled PCBs. It uses the same uncached read and write pattern as
        /// ScheduledLotSizeBoards.
        /// </summary>
        [Model(false), Documentation("Assign the number of assembled PCBs to produce.")]
        public int ScheduledLotSizeAssembledPCBs
        {
            get
            {
                var nScheduledLotSizeAssembledPCBs = 0;
                for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }
                        nScheduledLotSizeAssembledPCBs = GetChannel().get_ScheduledLotSizeAssembledPCBs(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProductionScheduleElement:int ScheduledLotSizeAssembledPCBs: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return nScheduledLotSizeAssembledPCBs;
            }
            set
            {
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            GetChannel().set_ScheduledLotSizeAssembledPCBs(OID, ParentId, ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProductionScheduleElement:int ScheduledLotSizeAssembledPCBs: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        /// <summary>
        /// Sends the association id stored in _aid to the server. It opens no transaction scope and
        /// returns as soon as one call succeeds.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement.OnUpdatedAssociation()");
            }
            for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }
                    // The association id goes out as its integer value, together with the
                    // element's OID, ParentId and ServerObjectId.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProductionScheduleElement.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Looks up the channel for the IProductionScheduleElement contract in this proxy's session
        /// on every call. All remote members go through it, so the lookup always uses the current
        /// SessionInstance.
        /// </summary>
        IProductionScheduleElement GetChannel()
        {
            return SessionManager.GetChannel<IProductionScheduleElement>("IProductionScheduleElement", SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel through IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Passes a create notification for a sub-object on to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            var aid = (AssociationId)notificationCreate.AID_Int;

            OnCustomProcessCreateNotification(notificationCreate);
        }
        /// <summary>
        /// Delete notifications for sub-objects are left entirely to the custom hook, and its
        /// result is returned.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet of a server update notification to the matching cached field, in
        /// packet order. Reference packets update both the object and its coupler, and value
        /// packets update one field.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            for (var i = 0; i < notificationUpdate.Packets.Count; i++)
            {
                // The packet version goes to SetVersionAndUpdate together with the property id and
                // the new value.
                var ver = notificationUpdate.Packets[i].Version;
                switch ((PropertyId)notificationUpdate.Packets[i].PropertyId_Int)
                {
                    case PropertyId.ProductionScheduleElement_RecipeRef:
                    {
                        // Reference packets carry the new OID as an int. The helper receives both
                        // the cached object and its coupler so it can update them together.
                        SetVersionAndUpdateReference(PropertyId.ProductionScheduleElement_RecipeRef, ver, ref _fieldRecipe, _fieldRecipeId, (int)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_PSConveyor:
                    {
                        // NewValue is unboxed directly to the field's type, so a packet whose
                        // boxed value has a different type throws InvalidCastException here.
                        SetVersionAndUpdate(PropertyId.ProductionScheduleElement_PSConveyor, ver, ref _fieldPSConveyor, (ProductionScheduleConveyor)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_OrderID:
                    {
                        SetVersionAndUpdate(PropertyId.ProductionScheduleElement_OrderID, ver, ref _fieldOrderID, (string)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_OrderID2:
                    {
                        SetVersionAndUpdate(PropertyId.ProductionScheduleElement_OrderID2, ver, ref _fieldOrderID2, (string)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_OptimizedTargetSetupRef:
                    {
                        SetVersionAndUpdateReference(PropertyId.ProductionScheduleElement_OptimizedTargetSetupRef, ver, ref _fieldOptimizedTargetSetup, _fieldOptimizedTargetSetupId, (int)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_LotSizeCountUnit:
                    {
                        SetVersionAndUpdate(PropertyId.ProductionScheduleElement_LotSizeCountUnit, ver, ref _fieldLotSizeCountUnit, (LotSizeCountUnit)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_DownloadDateTime:
                    {
                        // This case reads the packet's DateTimeValue instead of NewValue and
                        // assigns it directly, without passing the version to SetVersionAndUpdate.
                        _fieldDownloadDateTime = notificationUpdate.Packets[i].DateTimeValue;
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_MarkedForDelete:
                    {
                        SetVersionAndUpdate(PropertyId.ProductionScheduleElement_MarkedForDelete, ver, ref _fieldMarkedForDelete, (bool)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    case PropertyId.ProductionScheduleElement_Mode:
                    {
                        SetVersionAndUpdate(PropertyId.ProductionScheduleElement_Mode, ver, ref _fieldMode, (ProductionMode)notificationUpdate.Packets[i].NewValue);
                        break;
                    }
                    // Property ids with no case here go to the custom update hook one packet at a
                    // time.
                    default:
                    {
                        OnCustomProcessUpdateNotification(notificationUpdate.Packets[i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Public wrapper that adds logging around InternalFindObject. The found and not-found
        /// entries are written whether or not debug logging is on. If an exception is thrown, the
        /// finally block also logs "did not find", because objObject is still null at that point.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject objObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                objObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objObject != null)
                {
                    Logger.DoLog("ProductionScheduleElement[{2}].FindObject({0}) found object type: {1}", nOid, objObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ProductionScheduleElement[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objObject;
        }
        /// <summary>
        /// Same logging wrapper as FindObject, placed around the deep search that also looks inside
        /// the linked recipe and setup.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                objObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objObject != null)
                {
                    Logger.DoLog("ProductionScheduleElement[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ProductionScheduleElement[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return objObject;
        }
        /// <summary>
        /// Collects the server objects reachable from this element into dictServerObjects, each
        /// mapped to its hierarchy level. A null dictionary is rejected before anything is logged.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The count is logged even when an exception escapes, and then reflects whatever
                // was added before the failure.
                Logger.DoLog("ProductionScheduleElement[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        /// <summary>
        /// Collects this element and any custom sub-objects into childObjects. A null list is
        /// rejected first.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        /// <summary>
        /// Logging wrapper around InternalFindServerObject, which compares the id with the two
        /// coupler OIDs.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                objObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objObject != null)
                {
                    Logger.DoLog("ProductionScheduleElement[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ProductionScheduleElement[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return objObject;
        }
        /// <summary>
        /// Logging wrapper around the reference check. When an exception is thrown, the finally
        /// block logs false before the exception propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            var blnReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ProductionScheduleElement[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                blnReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("ProductionScheduleElement[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blnReferenced, OID);
            }
            return blnReferenced;
        }

        /// <summary>
        /// Reverts one property change locally, without any server call. Only the first entry of
        /// the operation is read. Each case swaps the stored value with the cached field and writes
        /// the replaced value back into the entry. Example: OrderID is "B" and the entry holds "A";
        /// after Undo the field is "A" and the entry holds "B", so a second Undo with the same
        /// operation would bring back "B".
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            var up = operation[0];
            var idProp = up.Id;
            var objProp = up.Value;
            switch (idProp)
            {
                case PropertyId.ProductionScheduleElement_RecipeRef:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldRecipe + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldRecipe;
                    // The stored value is cast back to Recipe. A value of another type throws
                    // InvalidCastException before the field changes.
                    _fieldRecipe = (Recipe)objProp;
                    if (_fieldRecipe != null)
                    {
                        // The coupler is kept in step with the restored object: it takes the
                        // object's OID, or 0 when the restored value is null, so later getters and
                        // searches find the same recipe.
                        _fieldRecipeId.SetOID(_fieldRecipe.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldRecipeId.SetOID(0, SessionInstance);
                    }
                    // objProp now holds the value that was replaced.
                    objProp = objTmp;
                    break;
                }
                case PropertyId.ProductionScheduleElement_PSConveyor:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldPSConveyor + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldPSConveyor;
                    _fieldPSConveyor = (ProductionScheduleConveyor)objProp;
                    objProp = objTmp;
                    break;
                }
                case PropertyId.ProductionScheduleElement_OrderID:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldOrderID + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldOrderID;
                    _fieldOrderID = (string)objProp;
                    objProp = objTmp;
                    break;
                }
                case PropertyId.ProductionScheduleElement_OrderID2:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldOrderID2 + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldOrderID2;
                    _fieldOrderID2 = (string)objProp;
                    objProp = objTmp;
                    break;
                }
                case PropertyId.ProductionScheduleElement_OptimizedTargetSetupRef:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldOptimizedTargetSetup + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldOptimizedTargetSetup;
                    _fieldOptimizedTargetSetup = (Setup)objProp;
                    if (_fieldOptimizedTargetSetup != null)
                    {
                        // Same coupler sync as the recipe case, applied to the setup link.
                        _fieldOptimizedTargetSetupId.SetOID(_fieldOptimizedTargetSetup.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldOptimizedTargetSetupId.SetOID(0, SessionInstance);
                    }
                    objProp = objTmp;
                    break;
                }
                case PropertyId.ProductionScheduleElement_DownloadDateTime:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldDownloadDateTime + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldDownloadDateTime;
                    _fieldDownloadDateTime = (DateTime)objProp;
                    objProp = objTmp;
                    break;
                }
                case PropertyId.ProductionScheduleElement_MarkedForDelete:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldMarkedForDelete + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldMarkedForDelete;
                    _fieldMarkedForDelete = (bool)objProp;
                    objProp = objTmp;
                    break;
                }
                case PropertyId.ProductionScheduleElement_Mode:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + idProp + "] Value ] [" + _fieldMode + "] Orig Value = [" + objProp + "].", "Undo");
                    var objTmp = _fieldMode;
                    _fieldMode = (ProductionMode)objProp;
                    objProp = objTmp;
                    break;
                }
                default:
                {
                    // Ids with no case here, such as LotSizeCountUnit, go to the custom hook. The
                    // hook returns the value that is stored back into the entry.
                    objProp = OnCustomUndo(idProp, objProp);
                    break;
                }
            }
            // After this line the entry holds the value that was in effect before Undo ran.
            up.Value = objProp;
        }
        /// <summary>
        /// Shallow search. It matches only this element's OID and otherwise defers to the hook; the
        /// linked recipe and setup are not searched.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                IObject objObject = null;
                objObject = OnInternalFindObject(nOid);
                return objObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Deep search in a fixed order: this element, then the recipe's own tree, then the recipe
        /// itself, then the same two steps for the setup, and finally the custom hook. Unresolved
        /// links are resolved along the way, so a search can create proxy objects and fill the
        /// cached fields.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                if ((_fieldRecipe == null) && _fieldRecipeId.IsLoaded)
                {
                    _fieldRecipe = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Recipe>(SessionInstance, _fieldRecipeId);
                }
                if (_fieldRecipe != null)
                {
                    // A match inside the recipe's tree is returned before the setup is examined,
                    // so when an OID occurs under both links, the recipe's match is the one
                    // returned.
                    objObject = _fieldRecipe.InternalFindObjectDeep(nOid);
                    if (objObject != null)
                    {
                        return objObject;
                    }
                    // Checked only after the recipe's subtree search returns null, so a match on
                    // the recipe itself still succeeds when that search does not return it.
                    if (_fieldRecipe.OID == nOid)
                    {
                        return _fieldRecipe;
                    }
                }
                if ((_fieldOptimizedTargetSetup == null) && _fieldOptimizedTargetSetupId.IsLoaded)
                {
                    _fieldOptimizedTargetSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Setup>(SessionInstance, _fieldOptimizedTargetSetupId);
                }
                if (_fieldOptimizedTargetSetup != null)
                {
                    objObject = _fieldOptimizedTargetSetup.InternalFindObjectDeep(nOid);
                    if (objObject != null)
                    {
                        return objObject;
                    }
                    if (_fieldOptimizedTargetSetup.OID == nOid)
                    {
                        return _fieldOptimizedTargetSetup;
                    }
                }
                objObject = OnInternalFindObjectDeep(nOid);
                return objObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Compares nServerObjectId with the OIDs held by the two couplers and resolves only the
        /// link that matches. Example: with recipe OID 40 and setup OID 41, asking for 41 skips the
        /// recipe, resolves the setup if it is not cached yet, and returns it.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objObject = null;
                if (_fieldRecipeId.IsLoaded && _fieldRecipeId.OID == nServerObjectId)
                {
                    if (_fieldRecipe == null)
                    {
                        _fieldRecipe = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Recipe>(SessionInstance, _fieldRecipeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldRecipe.ObjectType);
                    return _fieldRecipe;
                }
                if (_fieldOptimizedTargetSetupId.IsLoaded && _fieldOptimizedTargetSetupId.OID == nServerObjectId)
                {
                    if (_fieldOptimizedTargetSetup == null)
                    {
                        _fieldOptimizedTargetSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Setup>(SessionInstance, _fieldOptimizedTargetSetupId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldOptimizedTargetSetup.ObjectType);
                    return _fieldOptimizedTargetSetup;
                }
                // Neither coupler matched, so the result comes from the custom hook.
                objObject = OnInternalFindServerObject(nServerObjectId);
                return objObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        /// <summary>
        /// Adds the linked recipe and setup to the dictionary one level deeper than the caller's
        /// level, then recurses into each. Example: when called with level 0, the recipe is stored
        /// at level 1 and passes 1 on to its own search.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;

                // When bOnlyIncludeLoaded is false, unresolved links are resolved first. When it
                // is true, only objects already cached in the fields are considered.
                if (!bOnlyIncludeLoaded)
                {
                    if ((_fieldRecipe == null) && _fieldRecipeId.IsLoaded)
                    {
                        _fieldRecipe = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Recipe>(SessionInstance, _fieldRecipeId);
                    }
                }
                // Only server objects are recorded and walked. A linked object whose
                // IsServerObject is false is skipped together with everything beneath it.
                if ((_fieldRecipe != null) && _fieldRecipe.IsServerObject)
                {
                    // The first level recorded for an object is kept. A duplicate reached through
                    // another path is not added again, but its children are still walked.
                    if (!dictServerObjects.ContainsKey(_fieldRecipe))
                    {
                        dictServerObjects.Add(_fieldRecipe, nHierarchyLevel);
                    }
                    _fieldRecipe.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (!bOnlyIncludeLoaded)
                {
                    if ((_fieldOptimizedTargetSetup == null) && _fieldOptimizedTargetSetupId.IsLoaded)
                    {
                        _fieldOptimizedTargetSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Setup>(SessionInstance, _fieldOptimizedTargetSetupId);
                    }
                }
                if ((_fieldOptimizedTargetSetup != null) && _fieldOptimizedTargetSetup.IsServerObject)
                {
                    if (!dictServerObjects.ContainsKey(_fieldOptimizedTargetSetup))
                    {
                        dictServerObjects.Add(_fieldOptimizedTargetSetup, nHierarchyLevel);
                    }
                    _fieldOptimizedTargetSetup.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds this element before the hook adds anything, so the element comes before its custom
        /// sub-objects in the list.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks this element's OID and then its links, but only links that are already resolved;
        /// a link held only as a coupler OID is not examined. For each link, its subtree is asked
        /// first and then its own OID is compared.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldRecipe != null)
                {
                    if (_fieldRecipe.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldRecipe.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldOptimizedTargetSetup != null)
                {
                    if (_fieldOptimizedTargetSetup.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldOptimizedTargetSetup.OID == nOid)
                    {
                        return true;
                    }
                }
                // Falls back to the custom hook when neither this element nor its resolved links
                // match.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProductionScheduleElement.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
    }
}
