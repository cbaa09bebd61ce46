/*
 * A client-side proxy for one alternative component shape selection rule: a sub-object holding a
 * key tag and a string value, mirrored from a remote service through a channel that the session
 * manager hands out. Every remote operation (create, reload, property set, tag translation,
 * association change) uses the same retry loop. While the retry count is below the session
 * maximum, the loop either forces a liveness check, when the service is marked dead and the
 * session is not initializing, or it makes the call, marks the service alive and breaks. Local
 * fields are filled by LoadData, changed by the setters only after the remote call returns,
 * refreshed from server notifications, and swapped back by IUndo.Undo. Lookup and enumeration
 * methods test this object's own OID and then defer to the On... hooks.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ProxyArch    = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using DataContractArch    = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ProxyTypes   = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using DataContracts   = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using DataContractBiz   = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ServiceContractBiz = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ProxyBiz      = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using DataContractBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using CyretixLogger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;



namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary> 
    /// This enables the user to select alternative component shapes for a specific component.
    /// </summary>
    [Serializable]
    public sealed class AlternativeComponentShapeSelectionRule : ProxyArch.BaseClasses.NonServerObjectBase, IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
    {
        /// <summary>
        /// This is a .NET Deserialization callback. From MSDN:
        /// 
        /// Implements the System.Runtime.Serialization.IDeserializationCallback interface
        /// and receives the callback when deserialization has been completed.
        /// 
        /// This function is summarily called by the .NET serialization mechanism.
        /// It will never need to be called by a normal client application.
        /// </summary>
        /// <param name="sender">the sender for the deserialization callback function call</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {

            // Set the SessionInstance since it is not deserialized

            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);

            // Registration in the static cache needs both an attached session and a resource
            // object; it stores this instance under its OID.
            if (_session != null)
                if (IsResourceObject)
                    _session.ObjectCache.AddStaticNonServer(OID, this);

            // Runs after the deserialization session has been set, so parent linking happens with
            // that session already in place.
            SetParentsAfterDeserialization();
        }
        #region Member Variables    


        /// <summary>
        /// Starts as Extra1 to match the DefaultValue attribute on Tag. LoadData, the Tag setter,
        /// update notifications and Undo overwrite it later.
        /// </summary>
        private DataContractBizTypes.AlternativeSelectionKeyTag _fieldTag = DataContractBizTypes.AlternativeSelectionKeyTag.Extra1;
        /// <summary>
        /// The empty string matches the DefaultValue attribute on Value.
        /// </summary>
        private string _fieldValue = "";


        #endregion

        #region Constructors
        /// <summary>Constructor 1 for AlternativeComponentShapeSelectionRule. </summary>        
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use AlternativeComponentShapeSelectionRule(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AlternativeComponentShapeSelectionRule()
        {
            // This obsolete constructor chains to the base default constructor, so SessionInstance
            // is whatever the base supplies rather than a session passed by the caller.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule()");

            // The loop never increments nNumRetries itself. Only the helpers, which receive it by
            // ref, can move it toward MaxNumberOfRetryAttempts. If the loop ends without reaching
            // break, the constructor returns without LoadData having run, unless a helper throws.
            int nNumRetries = 0;
            while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // A service marked dead outside initialization gets a forced liveness check
                    // instead of a call, and the loop then tests the flag again. During
                    // initialization the call is attempted even if the flag says dead.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                    else
                    {
                        // Create returns a new server-side data contract. LoadData copies its OID,
                        // tag and value into this proxy.
                        LoadData(GetChannel().Create());
                        // The alive flag is set only after the call and the load have both
                        // succeeded.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    // Communication and socket failures stay inside the loop. The helper decides,
                    // through the ref counter, whether another attempt follows.
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (Exception e)
                {
                    // Any other exception type is logged and rethrown at once, which ends the
                    // retry loop without further attempts.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule(): Got exception!", CyretixLogger.LogLevel.Error, e);
                    throw;
                }
            }

        }

        /// <summary>Constructor 1b for AlternativeComponentShapeSelectionRule. </summary>        
        /// <param name ="session">ProxyArch.Session instance where this object is created</param>
        public AlternativeComponentShapeSelectionRule(ProxyArch.Objects.Session session)
            : base(session)
        {
            // Same flow as the obsolete constructor, but base(session) binds the caller's session
            // before the loop reads SessionInstance.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule()");

            int nNumRetries = 0;
            while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule(ProxyArch.Session session): Got exception!", CyretixLogger.LogLevel.Error, e);
                    throw;
                }
            }

        }

        /// <summary>
        /// Polymorphic constructor for AlternativeComponentShapeSelectionRule this is called whenever a proxy is initiated from within the
        /// hierarchy and not by a user request.  This is called when a child proxy initiation occurs.
        /// </summary>        
        /// <param name ="data">DataContractBiz.AlternativeComponentShapeSelectionRule that is used to create and load ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="parent">Parent of this ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="session">ProxyArch.Session instance to which this proxy belongs</param>
        internal AlternativeComponentShapeSelectionRule(DataContractBiz.AlternativeComponentShapeSelectionRule data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session)
            : base(session)
        {
            // This overload passes true as the second argument of SetParent, where every other
            // constructor here passes false. The parent is set before LoadData, and the object
            // joins the parent's sub-object cache only after it is loaded.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Polymorphic constructor for AlternativeComponentShapeSelectionRule this is called whenever a proxy is initiated from within the
        /// hierarchy and not by a user request.  This is called when a child proxy initiation occurs.
        /// </summary>        
        /// <param name ="data">DataContractBiz.AlternativeComponentShapeSelectionRule that is used to create and load ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="parent">Parent of this ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="aid">Association pointing to this ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="session">ProxyArch.Session instance to which this proxy belongs</param>
        internal AlternativeComponentShapeSelectionRule(DataContractBiz.AlternativeComponentShapeSelectionRule data, ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session)
            : base(session)
        {
            // Same sequence as the overload above, except that SetParent gets false and the
            // association id is kept as well.
            SetParent(parent, false);
            LoadData(data);
            // The stored association id is what OnUpdatedAssociation later sends to the service as
            // an int.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Polymorphic constructor for AlternativeComponentShapeSelectionRule this is called whenever a proxy is initiated by a remote client
        /// receiving a connected client notification.  This will create the proxy and load the associated notification update packet.
        /// This is called when a child proxy initiation occurs.
        /// </summary>        
        /// <param name ="parent">Parent of this ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="notificationCreate">NotificationData containing both the create AND update packet information just like is done in the data object constructor</param>
        /// <param name ="session">ProxyArch.Session instance to which this proxy belongs</param>
        internal AlternativeComponentShapeSelectionRule(ProxyArch.Interfaces.IObject parent, DataContractArch.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // No data contract is available in this path, so the object type is set explicitly
            // instead of by LoadData.
            UpdateObjectType(ProxyTypes.ObjectType.AlternativeComponentShapeSelectionRule);
            // With no update packet attached, the fields keep their defaults of Extra1 and the
            // empty string.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // The object counts as loaded without LoadData ever running, because its state comes
            // only from the notification.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary> Constructor used by the factory method CreateAlternativeComponentShapeSelectionRule. </summary>
        /// <param name ="parent">Parent of this ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="aid">Association pointing to this ProxyBiz.AlternativeComponentShapeSelectionRule</param>
        /// <param name ="session">ProxyArch.Session instance to which this proxy belongs</param>
        internal AlternativeComponentShapeSelectionRule(ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session)
            : base(session)
        {
            // Factory path with no remote call. The fields keep their defaults, and the object is
            // marked loaded straight away.
            SetParent(parent, false);
            UpdateObjectType(ProxyTypes.ObjectType.AlternativeComponentShapeSelectionRule);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// A data object of any other type, or null, fails the cast and is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(DataContractArch.BaseClasses.ObjectBase data)
        {
            DataContractBiz.AlternativeComponentShapeSelectionRule castedObject = data as DataContractBiz.AlternativeComponentShapeSelectionRule;
            if (castedObject != null)
            {
                LoadData(castedObject);
            }
        }

        /// <summary>
        /// Copies a data contract into this proxy under LockObject, so that concurrent loads of the
        /// same instance run one at a time.
        /// </summary>
        internal void LoadData(DataContractBiz.AlternativeComponentShapeSelectionRule data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never reloaded. Reload on such an
                // object still calls the service, but the fields stay unchanged.
                if (IsLoaded && IsResourceObject)
                    return;

                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading AlternativeComponentShapeSelectionRule with OID: {0}", data.OID);
                // IsLoaded stays false for the whole load and becomes true only at the end.
                IsLoaded = false;

                // Map the data provided if the session is different
                if (data.OID < 0)
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];

                // After the mapping above, a temporary OID of -5 that MapOids maps to 1234 is
                // written back into data.OID and applied as 1234. A negative OID missing from the
                // map is kept as it is. The caller's data object is modified.
                SetOid(data.OID);


                // The integer is cast to the enum without a range check, so any int from the
                // service is accepted.
                _fieldTag = (DataContractBizTypes.AlternativeSelectionKeyTag)data.Tag_Int;
                // The string is taken as delivered and may be null.
                _fieldValue = data.Value;

                // If this is a new object and has not been committed yet then we need to add it
                // to the session cache (with its temporary oid) so it can be looked up later
                // when the commit occurs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base class loads its own part only after this class's fields are set.
                base.LoadData(data);

                // Resource objects are also kept in the static non-server cache under their final
                // OID.
                if (IsResourceObject)
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);




                // The type is set first, then the completion hook runs while IsLoaded is still
                // false, and IsLoaded is raised last.
                UpdateObjectType(ProxyTypes.ObjectType.AlternativeComponentShapeSelectionRule);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary> Reload the data for the AlternativeComponentShapeSelectionRule. </summary>
        public override void Reload()
        {
            // Fetches fresh server data for this object and loads it through the same retry loop
            // used by the constructors.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule.Reload()");

            int nNumRetries = 0;
            while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                    else
                    {
                        DataContractBiz.AlternativeComponentShapeSelectionRule data;
                        // OID, ParentId and ServerObjectId together identify this sub-object
                        // inside its owning server object on the service.
                        data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        // For a resource object that is already loaded, LoadData returns without
                        // changing anything.
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.Reload(): Got exception!", CyretixLogger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        #endregion
        #region Properties

        /// <summary> Gets or sets the property Tag. </summary>
        [ProxyArch.Attributes.Documentation("The key tag to be scanned")]
        [ProxyArch.Attributes.Model(true)]
        [DefaultValue(DataContractBizTypes.AlternativeSelectionKeyTag.Extra1)]
        public DataContractBizTypes.AlternativeSelectionKeyTag Tag
        {
            // Returns the cached field and makes no remote call.
            get
            {
                return _fieldTag;
            }
            set
            {
                // Assigning the current value returns at once, with no transaction and no remote
                // call.
                if (_fieldTag.Equals(value))
                    return;

                // The transaction scope wraps the remote set and the rollback record, so an undo
                // can restore the previous tag.
                using (ProxyArch.Objects.TransactionScope transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int nNumRetries = 0;
                    while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                            else
                            {
                                // The order matters. The service is updated first, then the old
                                // tag is recorded for rollback, then the local field changes. If
                                // the remote call throws, nothing local changes and nothing is
                                // recorded.
                                GetChannel().set_Tag_Int(OID, ParentId, ServerObjectId, (int)value);
                                this.RollbackManager.Set(_fieldTag, ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Tag, this);
                                _fieldTag = value;
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule:ProxyBizTypes.AlternativeSelectionKeyTag Tag: Got exception!", CyretixLogger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // Commit is reached whenever the loop ends, whether through break or because
                    // the retry count reached the maximum.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary> Gets or sets the property Value. </summary>
        [ProxyArch.Attributes.Documentation("Contains the string value which is checked for the key tag.")]
        [ProxyArch.Attributes.RangeValue(256)]
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        [DefaultValue("")]
        public string Value
        {
            // Returns the cached string without contacting the service.
            get
            {
                return _fieldValue;
            }
            set
            {
                // A null value goes through to the service unless the field is null as well.
                if (string.Equals(_fieldValue, value))
                    return;

                // Same transaction and retry pattern as the Tag setter.
                using (ProxyArch.Objects.TransactionScope transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
                {
                    int nNumRetries = 0;
                    while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                            else
                            {
                                // The setter applies no length check of its own. The string, null
                                // included, is passed to the service unchanged.
                                GetChannel().set_Value(OID, ParentId, ServerObjectId, value);
                                // The previous string is recorded before the field is replaced,
                                // which is the value Undo later restores.
                                this.RollbackManager.Set(_fieldValue, ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Value, this);
                                _fieldValue = value;
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule:string Value: Got exception!", CyretixLogger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // As with Tag, commit follows the loop however it ended.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary> Gets the local translation for property Tag. </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
        public string TagTranslation
        {
            // Every read is a remote call; the translation is never cached in this object.
            get
            {
                // If the loop ends without a successful call, the property returns this null
                // default.
                string result = default(string);

                int nNumRetries = 0;
                while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                        else
                        {
                            result = GetChannel().get_TagTranslation(OID, ParentId, ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule:string TagTranslation: Got exception!", CyretixLogger.LogLevel.Error, e);
                        throw;
                    }
                }

                return result;
            }

        }
        #endregion

        #region Methods

        /// <summary>
        /// Informs the service that this object's association changed, sending the stored
        /// association id converted to int.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule.OnUpdatedAssociation()");

            int nNumRetries = 0;
            while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                    else
                    {
                        // The association id goes over the wire as its integer value, using the
                        // same OID, parent and server object keys as the other calls.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.OnUpdatedAssociation(): Got exception!", CyretixLogger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        /// <summary> Gives the type info of the channel to create the corresponding proxy </summary>
        private ServiceContractBiz.IAlternativeComponentShapeSelectionRule GetChannel()
        {
            // A channel is looked up for each call, by interface name and session. This class
            // holds no channel of its own.
            return ProxyArch.Objects.SessionManager.GetChannel<ServiceContractBiz.IAlternativeComponentShapeSelectionRule>("IAlternativeComponentShapeSelectionRule", SessionInstance);
        }

        /// <summary> Gets the raw proxy object. </summary>
        /// <remarks> This uses the explicit interface implementation (IProxy) </remarks>
        object ProxyArch.Interfaces.IProxy.GetProxy()
        {
            // Hands out the channel itself, typed as object, through the explicit IProxy
            // implementation.
            return GetChannel();
        }


        /// <summary>
        /// All create notifications for this type are passed on to
        /// OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(DataContractArch.Notifications.NotificationCreateSubObject notificationCreate)
        {
            ProxyTypes.AssociationId enumTmpAid = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
            // Allow concrete class to process more notifications if defined in interface.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// The boolean from the custom hook is returned unchanged to the caller.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Packets are applied in list order, so a later packet for the same property is processed
        /// after an earlier one.
        /// </summary>
        internal override void ProcessUpdateNotification(DataContractArch.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (DataContractArch.Notifications.NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
            {
                // The version goes to SetVersionAndUpdate together with the new value, and that
                // method decides whether the field is replaced.
                int nVersion = updatePacket.Version;

                switch ((ProxyTypes.PropertyId)updatePacket.PropertyId_Int)
                {
                    case ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Tag:
                        // The unboxing cast expects NewValue to box this enum or its underlying
                        // int; any other boxed type raises InvalidCastException.
                        SetVersionAndUpdate(ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Tag, nVersion, ref _fieldTag, (DataContractBizTypes.AlternativeSelectionKeyTag)updatePacket.NewValue);
                        break;

                    case ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Value:
                        // The string cast lets a null NewValue through, which can leave the field
                        // null.
                        SetVersionAndUpdate(ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Value, nVersion, ref _fieldValue, (string)updatePacket.NewValue);
                        break;


                    // Property ids that this class does not handle go to the custom update hook.
                    default:
                        // Allow concrete class to process more updates if defined in interface.
                        OnCustomProcessUpdateNotification(updatePacket);
                        break;
                }
            }
        }

        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block also runs after an exception,
        /// and because result is still null then, it logs that nothing was found.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObject(int nOid)
        {
            ProxyArch.Interfaces.IObject result = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule[{1}]:FindObject({0})", nOid, OID);
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.FindObject(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                else
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{1}].FindObject({0}) did not find Object", nOid, OID);
            }

            return result;
        }

        /// <summary>
        /// Same wrapper as FindObject, but around the deep search.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
        {
            ProxyArch.Interfaces.IObject result = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule[{1}]:FindObjectDeep({0})", nOid, OID);

            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.FindObjectDeep(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                else
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }

            return result;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // The null check has to come first, because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.GetChildServerObjects(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The logged count is the total size of the dictionary, including entries that
                // were already there before this call.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Rejects a null list before anything is added to it.
        /// </summary>
        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.GetChildSubObjects(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject, with the same found or not-found
        /// reporting as FindObject.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            ProxyArch.Interfaces.IObject result = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule[{1}]:FindServerObject({0})", nServerObjectId, OID);

            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.FindServerObject(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                else
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }

            return result;
        }

        /// <summary>
        /// Logging wrapper whose finally block logs the result, which is still false if an
        /// exception occurred.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule[{1}]:IsReferencedInHierarchy({0})", nOid, OID);

            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.IsReferencedInHierarchy(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            return result;
        }

        #region IUndo Interface
        /// <summary>
        /// Only the first property of the operation is handled. The change is local only, and no
        /// remote call is made.
        /// </summary>
        void ProxyArch.Interfaces.IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
        {
            ProxyArch.Rollback.UndoProperty undoProperty = operation[0];
            ProxyTypes.PropertyId enumPropertyId = undoProperty.Id;
            object varOriginalValue = undoProperty.Value;

            switch (enumPropertyId)
            {
                case ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Tag:
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + enumPropertyId + "] Value ] [" + this._fieldTag + "] Orig Value = [" + varOriginalValue + "].", "Undo");
                    // This is a swap. For example, if Tag was changed from Extra1 to another tag,
                    // the rollback holds Extra1; Undo puts Extra1 back into the field and stores
                    // the replaced tag in the undo property, so applying the same operation again
                    // swaps the values back.
                    object AlternativeComponentShapeSelectionRule_TagTemp = _fieldTag;
                    this._fieldTag = (DataContractBizTypes.AlternativeSelectionKeyTag)varOriginalValue;
                    varOriginalValue = AlternativeComponentShapeSelectionRule_TagTemp;
                    break;
                case ProxyTypes.PropertyId.AlternativeComponentShapeSelectionRule_Value:
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + enumPropertyId + "] Value ] [" + this._fieldValue + "] Orig Value = [" + varOriginalValue + "].", "Undo");
                    // The same swap for the string: the current value is saved, the recorded
                    // original is restored, and the saved value becomes the undo property's value.
                    object AlternativeComponentShapeSelectionRule_ValueTemp = _fieldValue;
                    this._fieldValue = (string)varOriginalValue;
                    varOriginalValue = AlternativeComponentShapeSelectionRule_ValueTemp;
                    break;

                default:
                    // Unknown property ids go to the custom hook, whose return value is stored as
                    // the new undo value.
                    varOriginalValue = OnCustomUndo(enumPropertyId, varOriginalValue);
                    break;
            }
            // Writing back the swapped value lets the same undo property reverse this undo.
            undoProperty.Value = varOriginalValue;
        }
        #endregion

        /// <summary> Internal FindObject allows sub-classes to add functionality </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                // A matching OID returns this object; otherwise the search is left entirely to the
                // hook.
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    ProxyArch.Interfaces.IObject findObject = null;
                    findObject = OnInternalFindObject(nOid);
                    return findObject;
                }
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.InternalFindObject(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
        }

        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                ProxyArch.Interfaces.IObject findObject = null;
                // Same self check as InternalFindObject, with the deep hook used for everything
                // else.
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    findObject = OnInternalFindObjectDeep(nOid);
                    return findObject;
                }
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.InternalFindObjectDeep(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
        }

        public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // This object itself is never returned as a server object; only the hook can find
                // one.
                ProxyArch.Interfaces.IObject findObject = null;
                findObject = OnInternalFindServerObject(nServerObjectId);
                return findObject;
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.InternalFindServerObject(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level goes up by one before the hook runs, so a call made at level 2 hands
                // the hook level 3.
                nHierarchyLevel += 1;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.InternalGetChildServerObjects(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the list ends up in pre-order, with
                // the current object ahead of its sub-objects.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.InternalGetChildSubObjects(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An exact OID match counts as referenced; anything else is left to the hook.
                if (OID == nOid)
                {
                    return true;
                }
                else
                {
                    return OnInternalIsReferencedInHierarchy(nOid);
                }
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule.InternalIsReferencedInHierarchy(): Got exception!", CyretixLogger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region Constructors
        /// <summary> Constructor 2 for AlternativeComponentShapeSelectionRule. </summary>
        /// <param name = "objTag">This is the value that is used to set the Tag of the object at the time of construction.</param>
        /// <param name = "strValue">This is the value that is used to set the Value of the object at the time of construction.</param>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use AlternativeComponentShapeSelectionRule(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AlternativeComponentShapeSelectionRule(DataContractBizTypes.AlternativeSelectionKeyTag? objTag, string strValue)
        {
            // Obsolete variant that creates the object on the service with initial values, using
            // the base default session.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule((DataContractBizTypes.AlternativeSelectionKeyTag)(int)objTag,strValue)");

            using (ProxyArch.Objects.TransactionScope transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
            {
                int nNumRetries = 0;
                while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                        else
                        {
                            // A null argument leaves the matching data contract field untouched,
                            // so the service receives the contract's own default for it.
                            DataContractBiz.AlternativeComponentShapeSelectionRule newData = new DataContractBiz.AlternativeComponentShapeSelectionRule();
                            if (objTag != null)
                                newData.Tag_Int = (int)objTag.Value;

                            if (strValue != null)
                                newData.Value = strValue;


                            DataContractBiz.AlternativeComponentShapeSelectionRule data;
                            // The service returns the stored object, and that returned object is
                            // loaded, not newData.
                            data = GetChannel().CreateWithInitialData(newData);

                            LoadData(data);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule(ProxyBizTypes.AlternativeSelectionKeyTag? objTag,string strValue): Got exception!", CyretixLogger.LogLevel.Error, e);
                        throw;
                    }
                }
                // The creation runs inside a transaction scope that is committed once the loop
                // ends.
                transactionScope.Commit();
            }

        }

        /// <summary> Constructor 2b for AlternativeComponentShapeSelectionRule. </summary>
        /// <param name = "session">ProxyArch.Session instance where this object is created</param>
        /// <param name = "objTag">This is the value that is used to set the Tag of the object at the time of construction.</param>
        /// <param name = "strValue">This is the value that is used to set the Value of the object at the time of construction.</param>
        public AlternativeComponentShapeSelectionRule(DataContractBizTypes.AlternativeSelectionKeyTag? objTag, string strValue, ProxyArch.Objects.Session session)
            : base(session)
        {
            // Same creation with initial values as the obsolete variant, but on the session the
            // caller passes in through base(session).
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AlternativeComponentShapeSelectionRule((DataContractBizTypes.AlternativeSelectionKeyTag)(int)objTag,strValue)");

            using (ProxyArch.Objects.TransactionScope transactionScope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance))
            {
                int nNumRetries = 0;
                while (nNumRetries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                        else
                        {
                            DataContractBiz.AlternativeComponentShapeSelectionRule newData = new DataContractBiz.AlternativeComponentShapeSelectionRule();
                            if (objTag != null)
                                newData.Tag_Int = (int)objTag.Value;

                            if (strValue != null)
                                newData.Value = strValue;


                            DataContractBiz.AlternativeComponentShapeSelectionRule data;
                            // Whatever values the service assigns, such as the OID, come back in
                            // data and reach this proxy through LoadData.
                            data = GetChannel().CreateWithInitialData(newData);

                            LoadData(data);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AlternativeComponentShapeSelectionRule(ProxyBizTypes.AlternativeSelectionKeyTag? objTag,string strValue, ProxyArch.Session session): Got exception!", CyretixLogger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commits the creation scope once the retry loop ends, however it ended.
                transactionScope.Commit();
            }

        }
        #endregion
    }
}
